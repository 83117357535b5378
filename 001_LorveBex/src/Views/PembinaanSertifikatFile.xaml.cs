/*
 * Fetches one certificate file for a parent id, hands it to an App opener chosen by its extension,
 * then closes itself. The constructor hides the navigation bar and back button, wires the custom
 * back area to pop this modal page, and starts the load without awaiting it, so the page is shown
 * while the request runs. InitData shows the wait dialog, requests the file, dispatches on the
 * extension, hides the dialog and pops the page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EAF.Utils;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;

namespace LorveBex.Views
{
	public partial class PembinaanSertifikatFile : ContentPage
	{
        public PembinaanSertifikatFile(int parentid, string fileext, string namafile)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The header font scales with the app-wide ratio; at a ratio of 1.5 the size is 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var btnbackR = new TapGestureRecognizer();
            btnbackR.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(btnbackR);
            getdata(parentid, fileext, namafile);
        }

        /// <summary>
        /// Awaits InitData with the same arguments; the constructor calls it without awaiting.
        /// </summary>
        public async Task getdata(int parentid, string fileext, string namafile)
        {
            await InitData(parentid, fileext, namafile);
        }

        public async Task InitData(int parentid, string fileext, string namafile)
        {
            // If data is null nothing is opened, and the wait dialog is hidden and the page closed
            // all the same.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            var http = new HttpRequest();
            // Sends Token and IDS (the parent id) in the query and asks for a string reply; any
            // reply that is not a string becomes null through the as cast.
            string data = await http.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "FileSertifikat", string.Format("Token={0}&IDS={1}", App.CurrentUser.TOKEN, parentid), typeof(string)) as string;
            if (data != null)
            {
                // Extensions are matched exactly and case-sensitively, so ".PPTX" or "pptx" skips
                // the dedicated openers and reaches the final branch.
                if (fileext == ".ppt")
                {
                    // Appending a new GUID gives each open its own name, so opening the same
                    // namafile twice passes two different names.
                    await App.OpenPptAsync(data, namafile + "-" + Guid.NewGuid());
                }
                else if (fileext == ".pptx")
                {
                    await App.OpenPptxAsync(data, namafile + "-" + Guid.NewGuid());
                }
                else if (fileext == ".doc")
                {
                    await App.OpenDocAsync(data, namafile + "-" + Guid.NewGuid());
                }
                else if (fileext == ".docx")
                {
                    await App.OpenDocxAsync(data, namafile + "-" + Guid.NewGuid());
                }
                else if (fileext == ".xls")
                {
                    await App.OpenXlsAsync(data, namafile + "-" + Guid.NewGuid());
                }
                else if (fileext == ".xlsx")
                {
                    await App.OpenXlsxAsync(data, namafile + "-" + Guid.NewGuid());
                }
                else if (fileext == ".pps")
                {
                    await App.OpenPpsAsync(data, namafile + "-" + Guid.NewGuid());
                }
                else if (fileext == ".ppsx")
                {
                    await App.OpenPpsxAsync(data, namafile + "-" + Guid.NewGuid());
                }
                else if (fileext == ".pdf")
                {
                    // ".pdf" and every unmatched extension both go to OpenFileAsync.
                    await App.OpenFileAsync(data, namafile + "-" + Guid.NewGuid());
                }
                else
                {
                    await App.OpenFileAsync(data, namafile + "-" + Guid.NewGuid());
                }
            }
            App.PageHome.HideDialog();
            await this.Navigation.PopModalAsync();
        }
    }
}
