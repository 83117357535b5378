/*
 * Shows the customer-coaching menu fetched from the server as a list of PembinaanNasabahViewCell
 * rows. The constructor sets up the header and the back tap, then starts InitData through getdata
 * without awaiting it. InitData shows a wait dialog and requests PEMBINAAN with the current user's
 * token and jenis=NASABAH. It then fills the list, shows the server's error, or clears the session
 * through IsServiceStop when the token is invalid. Refresh lets other code swap in a different
 * list later.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Newtonsoft.Json;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using LorveBex.Models;
using EAF.Utils;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    public partial class PembinaanNasabahAuto : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // On Android with a major OS version of 15 or higher, the top padding is set to the
            // status-bar height from IStatusBarService, falling back to 24 when the service isn't
            // registered. It is applied only while the existing top padding is below 10, so a
            // larger padding set elsewhere is kept. Example: with Padding.Top 0 and no service,
            // the top becomes 24.
            if (Device.RuntimePlatform == "Android" && DeviceInfo.Version.Major >= 15)
            {
                var topInset = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, topInset, 0, 0);
                }
            }
        }
        /// <summary>
        /// Stays empty until the first successful load or a Refresh call; InitData adopts fetched
        /// data only while this list is empty.
        /// </summary>
        List<DataPembinaanAuto> DataSource;

        public PembinaanNasabahAuto()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var tapGestureRecognizerns = new TapGestureRecognizer();
            // Tapping the back element closes this page with PopModalAsync, which expects the page
            // to have been shown modally.
            tapGestureRecognizerns.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();

            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizerns);

            DataSource = new List<DataPembinaanAuto>();
            getdata();
        }


        public async Task getdata()
        {
            await InitData();
        }

        public async Task InitData()
        {
            bool ListData = false;

            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest http = new HttpRequest();
            // The query string is built as Token=<token>&jenis=NASABAH, so App.CurrentUser must be
            // set before this line runs.
            ModelPembinaan data = await http.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "PEMBINAAN", String.Format("{0}={1}&{2}={3}", "Token", App.CurrentUser.TOKEN, "jenis", "NASABAH"), typeof(ModelPembinaan)) as ModelPembinaan;

            if (data != null)
            {
                // A non-empty DATA list means success. Otherwise, STATUS 2 with any message other
                // than "Token Not Valid." is shown to the user as a plain error; an empty reply with
                // "Token Not Valid." is treated as an invalid session.
                if (data.DATA.Count > 0)
                {
                    ListData = true;
                }
                else
                {
                    if (data.STATUS == 2 && data.MESSAGE != "Token Not Valid.")
                    {
                        App.PageHome.HideDialog();
                        await App.PageHome.DisplayAlert("3iWellario", data.MESSAGE, "Ok");
                        return;
                    }
                    else if (data.MESSAGE == "Token Not Valid.")
                    {
                        // After the session is cleared, ListData stays false, so the code below
                        // hides the list and closes the wait dialog.
                        App.Page = this;
                        App.CurrentUser = null;
                        IsServiceStop();
                    }
                }
            }

            if (ListData == true)
            {
                // If DataSource already holds items, for example after Refresh, the fetched DATA
                // is discarded and the existing list stays bound.
                if (DataSource.Count == 0)
                {
                    DataSource = data.DATA;
                }
                listPembinaanNasabah.ItemsSource = DataSource;
                listPembinaanNasabah.SeparatorVisibility = SeparatorVisibility.Default;
                listPembinaanNasabah.SeparatorColor = Color.Silver;
                listPembinaanNasabah.IsPullToRefreshEnabled = false;
                listPembinaanNasabah.HasUnevenRows = true;
                // Each item is rendered by PembinaanNasabahViewCell, which casts its binding
                // context to DataPembinaanAuto.
                listPembinaanNasabah.ItemTemplate = new DataTemplate(typeof(PembinaanNasabahViewCell));
                listPembinaanNasabah.EndRefresh();

            }
            else
            {
                // A null reply, an empty DATA list and an invalid token all end here with the list
                // hidden.
                listPembinaanNasabah.IsVisible = false;
            }
            App.PageHome.HideDialog();
        }
        /// <summary>
        /// When the background service is running, only a logout prompt is shown. Otherwise the
        /// local session is wiped and the app returns to the login page.
        /// </summary>
        public void IsServiceStop()
        {
            if (App.SERVICE_IS_RUNNING == true)
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
            }
            else
            {
                // open login page 
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                // Clears the stored user and cached tables, writes user.json with an empty TOKEN,
                // and resets the in-memory starter-kit lists before navigating.
                App.CARDatabase.Connection.DeleteAll<Users>();
                App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");

                App.TABLE_STATERKIT = new List<TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
                LogIn logIn = new LogIn();
                Device.BeginInvokeOnMainThread(() => {
                    // LogIn is inserted below the current root and the stack is popped to it, so
                    // it becomes the only page left.
                    Navigation.InsertPageBefore(logIn, Navigation.NavigationStack[0]);
                    Navigation.PopToRootAsync();
                });


            }
        }
        public void Refresh(List<DataPembinaanAuto> Data)
        {
            // Setting ItemsSource to null first makes the ListView rebind even when Data is the
            // instance already shown.
            listPembinaanNasabah.ItemsSource = null;
            listPembinaanNasabah.ItemsSource = Data;
            DataSource = Data;
        }
    }
}
