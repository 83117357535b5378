/*
 * Loads the "kontesumroh" content for the signed-in user from the User REST service and shows it
 * as HTML in viewKontent. InitData sends the current token. Status 1 renders the HTML. Status 2
 * with any message other than "Token Not Valid." is shown as an alert and closes the page. Status
 * 2 with that message, or any other status, clears App.CurrentUser and runs IsServiceStop.
 * IsServiceStop wipes local data and returns to LogIn unless the service is running. OnAppearing,
 * the header and the back button work as on LoyaltyProgram.
 */
using System;
using Xamarin.Forms;
using LorveBex.Models;
using EAF.Utils;
using static LorveBex.Utils.ServiceWellario;
using LorveBex.Utils;
using Syncfusion.SfChart.XForms;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using LorveBex.Utils.Tables;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Essentials;

namespace LorveBex.Views
{
	public partial class LoyaltyProgramDetail : ContentPage
	{
        public int initial_nav = 0;
        public string judul;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.Android &&
                DeviceInfo.Version.Major >= 15)
            {
                // Same status-bar inset as LoyaltyProgram: applied once on Android 15 or higher,
                // with 24 as the fallback height.
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(
                        0,
                        statusBarHeight,
                        0,
                        0
                    );
                }
            }
        }

        public LoyaltyProgramDetail ()
        {
			InitializeComponent ();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var tapGestureRecognizerBack = new TapGestureRecognizer();
            tapGestureRecognizerBack.Tapped += (s, e) => {
                // Closes this page, which is expected to be shown modally.
                this.Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizerBack);

            // Fill-and-expand gives the web view room; without it the HTML content can collapse.
            viewKontent.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;

            // Not awaited: the constructor returns at the first await (the HTTP request) and the
            // rest of InitData continues when the response arrives.
            InitData();
        }

        public async Task InitData()
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest request = new HttpRequest();
            // The token goes into the query as "token=...". The result is cast with as, so a
            // failed request and a response of another type both give null; that path only hides
            // the dialog and leaves viewKontent empty.
            DataLoyalty ADData = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "kontesumroh", "token=" + App.CurrentUser.TOKEN + "", typeof(DataLoyalty)) as DataLoyalty;

            if (ADData != null)
            {
                if(ADData.STATUS == 1)
                {
                    var html = ADData.DATA;
                    // DATA is placed as-is into a body with zero margin and padding and justified
                    // text.
                    var viewHtml = new HtmlWebViewSource { Html = "<html><body style='margin:0px;padding:0px;text-align:justify;'> " + html + "</body></html>" };

                    viewKontent.Source = viewHtml;
                }
                else
                {
                    // Only the exact string "Token Not Valid." counts as a token failure. For
                    // example, status 2 with "Kontes belum dibuka" is alerted and the page closes,
                    // while status 0 goes to the logout path.
                    if (ADData.STATUS == 2 && ADData.MESSAGE != "Token Not Valid.")
                    {
                        await App.PageHome.DisplayAlert(
                            "3iWellario",
                            ADData.MESSAGE,
                            "Ok");
                        // Needed here because the return skips the HideDialog at the end.
                        App.PageHome.HideDialog();
                        this.Navigation.PopModalAsync();
                        return;
                    }
                    // App.Page is set and App.CurrentUser cleared before the wipe; later code
                    // reading App.CurrentUser will find null.
                    App.Page = this;
                    App.CurrentUser = null;
                    IsServiceStop();
                }
            }
            // Reached after a successful render, after a null response and after the logout path.
            App.PageHome.HideDialog();
        }

        public void IsServiceStop()
        {
            // When the service is running only an alert is shown; otherwise the local tables and
            // user.json are wiped and LogIn becomes the root, as on LoyaltyProgram.
            if (App.SERVICE_IS_RUNNING)
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                return;
            }
            else
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
            }
            App.CARDatabase.Connection.DeleteAll<Users>();
            App.CARDatabase.Connection.DeleteAll<TableDaftar>();
            App.CARDatabase.Connection.DeleteAll<TableJaringan>();
            App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
            App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
            SaveFile(new LorveBex.Utils.Tables.Users() { TOKEN = "" }, "user.json");
            App.TABLE_STATERKIT = new List<TableStaterKit>();
            App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

            LogIn login = new LogIn();
            Device.BeginInvokeOnMainThread(() =>
            {
                this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                this.Navigation.PopToRootAsync();
            });
        }

    }
}
