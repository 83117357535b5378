/*
 * Builds a tabbed page with no navigation bar or back button, and rebuilds its three child pages
 * with fixed titles each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using Xamarin.Essentials;
using Newtonsoft.Json;
using System.Net.Http;
using Syncfusion.Pdf;
using Syncfusion.SfChart.XForms;


using XLabs.Forms.Controls;

using ImageTools.IO.Gif;
using ImageTools.IO.Bmp;
using ImageTools.IO.Jpeg;
using ImageTools.IO.Png;
using ImageTools.IO;

using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Plugin.Media;

namespace LorveBex.Views
{
    public partial class FormTabbedPendaftaranAAJI : TabbedPage
    {
        public FormTabbedPendaftaranAAJI ()
		{
			InitializeComponent ();
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
            // Hiding the back button and the bar means the user cannot leave this page through the
            // navigation bar.
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // Clearing first keeps exactly three tabs; without it, each reappearance would append
            // another set.
            Children.Clear();
            Children.Add(new FormDaftarAgenAASI(true));
            // Titles are set by index, so they rely on this add order.
            Children[0].Title = "Daftar AAJI";
            Children.Add(new FormJadwalAAJI());
            Children[1].Title = "Jadwal Sertifikasi";
            Children.Add(new FormHasilUjianAAJI());
            Children[2].Title = "Hasil";
        }
    }
}
