/*
 * Fetches e-learning content for the signed-in user from the Agen REST service and shows it as
 * HTML in a web view on a modal page. The constructor wires the back tap to close the modal and
 * starts the load. InitData then switches between the loading indicator, the content and a NoData
 * panel with a message and button label. Status 1 shows content. Status 2 shows the service's
 * message and closes the page. Any other status, or the token-invalid message, clears the user and
 * goes to IsServiceStop. OnAppearing adds top padding for the Android status bar.
 */
using System;
using System.Collections.Generic;

using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Models;
using LorveBex.Utils;
using Xamarin.Essentials;
using LorveBex.Utils.Tables;
using EAF.Utils;

namespace LorveBex.Views
{
    public partial class FormElearning : ContentPage
    {
        public FormElearning()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var gesturebackbutton = new TapGestureRecognizer();
            gesturebackbutton.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(gesturebackbutton);
            getdata();
        }
        protected override void OnAppearing()
        {

            base.OnAppearing();
            #region MASK OS STATUS BAR
            if (Device.RuntimePlatform == Device.Android)
            {
                if (DeviceInfo.Version.Major >= 15)  // Android 15+
                {
                    var statusBarService = DependencyService.Get<IStatusBarService>();
                    int statusBarHeight = statusBarService?.GetStatusBarHeight() ?? 24; // Menggunakan nilai default 24 jika null
                    if (Padding.Top < 10) // Hindari menerapkan padding berkali-kali
                    {
                        // With a height of 24 this gives Thickness(0,24,0,0), and Padding.Top is
                        // then at least 10, so later appearances skip it.
                        Padding = new Thickness(0, statusBarHeight, 0, 0);
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// The constructor calls this without awaiting, so the page finishes building while the
        /// request is still running.
        /// </summary>
        public async Task getdata()
        {
            await InitData();
        }

        public async Task InitData()
        {
            NoData.IsVisible = false;
            LayoutIndicator.IsVisible = true;
            // Set only when status is 1 and DATA has items; after the branches it chooses between
            // showing content and the "no data" panel.
            bool ListData = false;

            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest httpRequest = new HttpRequest();
            // The query is Token=<token>&jenis=ELEARNING. The as-cast gives null for any result
            // that is not a ModelPembinaan, which lands in the connection-failure branch.
            var list = await httpRequest.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "PEMBINAAN", string.Format("Token={0}&jenis={1}", App.CurrentUser.TOKEN, "ELEARNING", ""), typeof(ModelPembinaan)) as ModelPembinaan;

            if (list != null)
            {
                if (list.STATUS == 1)//Sukses
                {
                    if (list.DATA.Count > 0)
                    {
                        ListData = true;
                        foreach (var item in list.DATA)
                        {
                            // Each item's DESC is wrapped in an html body with zero margin and
                            // padding and set as the web view's source.
                            var htmlSource = new HtmlWebViewSource();
                            htmlSource.Html = "<html><body style='margin:0px;padding:0px;'><div>" + item.DESC + "</div></body></html>";

                            viewKontent.Source = htmlSource;
                        }
                    }

                }
                else if (list.STATUS == 2 && list.MESSAGE != "Token Not Valid.") //Pesan dari service
                {
                    await App.PageHome.DisplayAlert("renlaVan", list.MESSAGE, "Ok");
                    App.PageHome.HideDialog();
                    // After the pop, execution falls through to the ListData check, which is false
                    // here, so the NoData panel is also set and the dialog hidden again.
                    await Navigation.PopModalAsync();
                }
                else //Service is stop / Invalid Token
                {
                    // ListData stays false on this path, so the NoData panel is shown after
                    // IsServiceStop returns.
                    App.Page = this;
                    App.CurrentUser = null;
                    IsServiceStop();
                }
            }
            else
            {
                NoData.IsVisible = true;
                LayoutIndicator.IsVisible = false;
                lblMessage.Text = "Tidak dapat terhubung ke server.";
                btnRefresh.Text = "Retry";
                App.PageHome.HideDialog();
                // Returning early keeps the check below from replacing the "Retry" connection
                // message with the "no data" one.
                return;
            }

            if (ListData)
                LayoutIndicator.IsVisible = false;
            else
            {
                LayoutIndicator.IsVisible = false;
                NoData.IsVisible = true;
                lblMessage.Text = "Tidak ada data yang dapat ditampilkan.";
                btnRefresh.Text = "Refresh";
            }
            App.PageHome.HideDialog();
        }

        public void IsServiceStop()
        {
            // When the service is running, only an alert asking to log out is shown. Otherwise the
            // local tables, the saved user file and the cached starter-kit lists are cleared and
            // LogIn is shown. The alerts are not awaited, so cleanup runs while they are on
            // screen.
            if (App.SERVICE_IS_RUNNING)
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
            }
            else
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                App.CARDatabase.Connection.DeleteAll<Users>();
                App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();

                ServiceWellario.SaveFile(new Users() { TOKEN = "" }, "user.json");
                App.TABLE_STATERKIT = new List<TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                var LogIn = new LogIn();

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Inserting LogIn before the current root and then popping to root makes LogIn
                    // the only page left on the stack.
                    Navigation.InsertPageBefore(LogIn, Navigation.NavigationStack[0]);
                    Navigation.PopToRootAsync();
                });
            }
        }
    }
}
