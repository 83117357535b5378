/*
 * Fetches the files under one parent id from the Agen service's getfilepembinaan action with jenis
 * CPD, opens each one in turn, then closes itself. The page shows no list. The constructor starts
 * InitData without awaiting it, and InitData awaits each open call in DATA order. Only after the
 * last one does it hide the wait dialog and pop this modal page.
 */
using LorveBex.Utils;
using LorveBex.Models;
using EAF.Utils;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class PembinaanCPDFileAuto : ContentPage
    {
        /// <summary>
        /// parentid is sent as idparent. The back tap pops a modal page, so this page is expected
        /// to be pushed with PushModalAsync.
        /// </summary>
        public PembinaanCPDFileAuto(int parentid)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var btnbackGesture = new TapGestureRecognizer();
            btnbackGesture.Tapped += (s, e) => Navigation.PopModalAsync();

            btnBack.GestureRecognizers.Add(btnbackGesture);
            // Not awaited, so the constructor returns while the request and the file openings are
            // still running.
            getdata(parentid);
        }
        public async Task getdata(int parentid)
        {
            await InitData(parentid);
        }

        public async Task InitData(int parentid)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            HttpRequest requestReward = new HttpRequest();
            // For parentid 7 the query ends with &jenis=CPD&idparent=7. Any result that is not a
            // ModelPembinaan becomes null through the as cast.
            var rewardsContent = await requestReward.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "getfilepembinaan", string.Format("Token={0}&jenis={1}&idparent={2}", App.CurrentUser.TOKEN, "CPD", parentid), typeof(ModelPembinaan)) as ModelPembinaan;
            if (rewardsContent != null)
            {
                // DATA is enumerated without a null check. A null response skips the loop, and
                // the page closes at once.
                foreach (var data in rewardsContent.DATA)
                {
                    // JENISFILE is compared exactly, case included, so ".PDF" or ".PPTX" fall
                    // through to the final else and go to OpenFileAsync. Each name passed is
                    // TITLE, a hyphen and a fresh GUID, so two entries with the same TITLE get
                    // different names.
                    if (data.JENISFILE == ".ppt")
                    {
                        await App.OpenPptAsync(data.FILE, data.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (data.JENISFILE == ".pptx")
                    {
                        await App.OpenPptxAsync(data.FILE, data.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (data.JENISFILE == ".doc")
                    {
                        await App.OpenDocAsync(data.FILE, data.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (data.JENISFILE == ".docx")
                    {
                        await App.OpenDocxAsync(data.FILE, data.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (data.JENISFILE == ".xls")
                    {
                        await App.OpenXlsAsync(data.FILE, data.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (data.JENISFILE == ".xlsx")
                    {
                        await App.OpenXlsxAsync(data.FILE, data.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (data.JENISFILE == ".pps")
                    {
                        await App.OpenPpsAsync(data.FILE, data.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (data.JENISFILE == ".ppsx")
                    {
                        await App.OpenPpsxAsync(data.FILE, data.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (data.JENISFILE == ".pdf")
                    {
                        // ".pdf" and every unmatched extension use the same OpenFileAsync call.
                        await App.OpenFileAsync(data.FILE, data.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else
                    {
                        await App.OpenFileAsync(data.FILE, data.TITLE + "-" + Guid.NewGuid().ToString());
                    }

                   
                }
            }
            // Reached after the loop or on a null response, so the page closes even when nothing
            // was opened. PopModalAsync is not awaited.
            App.PageHome.HideDialog();
            Navigation.PopModalAsync();
        }
    }
}
