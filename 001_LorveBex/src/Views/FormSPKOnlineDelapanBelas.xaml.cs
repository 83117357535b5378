/*
 * Shows one section of an agency agreement as fixed HTML in a web view, with a checkbox the agent
 * must tick before going on. The constructor builds the page and starts cek, which asks the User
 * service whether this user already agreed to section 18 and mirrors the answer in the checkbox.
 * The submit handler records agreement for section 18. Only after the server confirms does it open
 * the next section's page modally on the home page's navigation stack.
 */
using LorveBex.Models;
using EAF.Utils;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineDelapanBelas : ContentPage
    {
        public string judul;
        public FormSPKOnlineDelapanBelas()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // The navigation bar and its back button are hidden, so the page supplies its own back
            // control through layoutBack and btnBack.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The header size scales with the device text ratio: with App.PixelRatioTextSize at
            // 1.5, the label gets 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                // The pop is not awaited, so the tap handler returns at once while the topmost
                // modal page is removed.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizer);
            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;
            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";
            HtmlWebViewSource source = new HtmlWebViewSource();
            // The agreement wording is static markup held in this string, so changing the text
            // means editing it here.
            source.Html = @"<html><body style='margin:0px;padding:0px;text-align:justify;'><table><tr><td valign=top>&nbsp;6.&nbsp;</td><td align=justify valign=top><strong>Perilaku Tindak Pantas</strong> sebagaimana tercantum dalam SPKE.</td></tr></table><div><p align=center><strong>PASAL 22<br>HUKUM YANG BERLAKU DAN PENYELESAIAN SENGKETA</strong></p></div><div><p align=justify>Perjanjian Keagenan ini ditafsirkan menurut hukum Republik Indonesia dan penyelesaian atas sengketa yang timbul akibat Perjanjian Keagenan ini maka para Pihak setuju untuk memilih kedudukan hukum di Kantor Panitera Pengadilan Negeri Jakarta Barat, Indonesia atau pengadilan lain yang menurut hukum yang berwenang untuk menerima dan mengadili sengketa yang timbul akibat pelaksanaan Perjanjian Keagenan ini.</p></div><p align=center><strong>PASAL 23<br>PENUTUP</strong></p></div><table><tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify valign=top>Lampiran dalam Perjanjian Keagenan merupakan satu kesatuan dengan Perjanjian Keagenan dan semua yang tercantum dalam lampiran tersebut hanya dapat diubah, diperbaiki, dihapus atau diperbaharui secara tertulis atas persetujuan Direksi <strong>Perusahaan</strong>.</td></tr><tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify valign=top>Perjanjian Keagenan ini hanya dapat diubah, diperbaiki, ditambah, diperbaharui atas persetujuan Direksi <strong>Perusahaan</strong> dengan cara memperbaharui Perjanjian Keagenan atau membuat addendum/perubahan yang merupakan satu kesatuan dan bagian yang tidak terpisahkan dari Perjanjian Keagenan, kecuali disebutkan lain</td></tr><tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify valign=top>SPKE merupakan bagian tidak terpisahkan dari Perjanjian Keagenan ini.</td></tr><tr><td valign=top>&nbsp;4.&nbsp;</td><td align=justify valign=top>Hal-hal yang belum diatur dalam Perjanjian Keagenan ini apabila dikemudian hari dipandang perlu akan ditetapkan tersendiri secara musyawarah sebagai dalam suatu addendum dan/atau perubahan Perjanjian yang merupakan satu kesatuan yang tak terpisahkan dari Perjanjian Keagenan ini.</td></tr></table></p></div></body></html>";
            viewKontent.Source = source;
            btnSubmit.Clicked += BtnSubmit_Clicked;
            // cek is async void and is not awaited, so the constructor returns and the page can
            // appear before the checkbox reflects the server's answer.
            cek();
        }

        /// <summary>
        /// Fetches the stored agreement flags for the current user from CekSetujuSPK and sets chk1
        /// from setuju_18 alone.
        /// </summary>
        public async void cek()
        {
            HttpRequest request = new HttpRequest();
            SPKOnline item = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
               "CekSetujuSPK", String.Format("UserId={0}", App.CurrentUser.USERID), typeof(SPKOnline)) as SPKOnline;
            // If the request yields null, or an object that is not SPKOnline, the `as` cast gives
            // null and the checkbox keeps its current state.
            if (item != null)
            {
                // Only the value 1 counts as agreed; 0, 2 or any other number leaves the box
                // unticked.
                if (item.setuju_18 == 1)
                {
                    chk1.Checked = true;
                }
                else
                {
                    chk1.Checked = false;
                }
            }
        }

        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // The checkbox is the only gate here: with it unticked, no request is sent and the
            // warning below is shown.
            if (chk1.Checked)
            {
                HttpRequest request = new HttpRequest();
                // The section number 18 must match the setuju_18 field read in cek. Navigation goes
                // ahead only when the server replies "1".
                var result = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                    "SetujuSPK", String.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, 18), typeof(string));
                // A null result, or any string other than exactly "1" (for example "0"), ends the
                // handler with an error alert and no navigation.
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }
                // The next section is pushed on App.PageHome's navigation, wrapped in its own
                // NavigationPage, and the wait dialog stays up until the animated push has
                // completed.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                NavigationPage navPage = new NavigationPage(new FormSPKOnlineSembilanBelas());
                await App.PageHome.Navigation.PushModalAsync(navPage, true);
                App.PageHome.HideDialog();
            }
            else
            {
                await this.DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }
        }
    }
}
