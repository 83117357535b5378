/*
 * Shows a one-entry list of AASI facilities and, as soon as the page is built, asks the User REST
 * service whether the saved login is still valid. The constructor fills DataSource, binds it to
 * listAASI and then starts getCek without waiting for it. When the server answers "0", getCek
 * either only warns the user or, if App.SERVICE_IS_RUNNING is false, wipes the local user data and
 * makes a LogIn page the navigation root. Both the on-screen back button and the hardware back
 * button close the page with PopModalAsync.
 */
using LorveBex.Utils;
using EAF.Utils;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormListAASI : ContentPage
    {
        /// <summary>
        /// Backing list for listAASI. After changing it in place, call Refresh so the list shows
        /// the change.
        /// </summary>
        public List<DataListAASI> DataSource;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Adjust padding untuk status bar Android 15 jika diperlukan
            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                // Falls back to 24 when DependencyService finds no IStatusBarService. The padding
                // is only forced when the current top padding is under 10, so a larger padding
                // that is already set is kept.
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;

                // Jika padding.Top masih 0 atau sangat kecil, tambahkan forcefull
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }
        public FormListAASI()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);

            NavigationPage.SetHasNavigationBar(this, false);

            #region HEADER
            this.lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            this.layoutBack.IsVisible = true;
            #endregion

            TapGestureRecognizer tap_back = new TapGestureRecognizer();
            tap_back.Tapped += (s, e) =>
            {
                this.Navigation.PopModalAsync();
            };
            this.btnBack.GestureRecognizers.Add(tap_back);

            this.listAASI.HasUnevenRows = true;
            this.listAASI.SeparatorVisibility = SeparatorVisibility.Default;
            this.listAASI.SeparatorColor = Color.Silver;
            this.listAASI.ItemTemplate = new DataTemplate(typeof(ListBarisAASI));
            // ListAASI_ItemSelected clears the selection at once, so rows never stay highlighted
            // and tapping the same row again raises the event again.
            this.listAASI.ItemSelected += ListAASI_ItemSelected;

            this.DataSource = new List<DataListAASI>();

            // Only one entry, of type DAFTAR. Its PAGE and DETAIL are left null.
            DataSource.Add(new DataListAASI()
            {
                JUDUL = "Pendaftaran AASI",
                KETERANGAN = "Fasilitas untuk pendaftaran sertifikasi AASI",
                TIPE = TipeListAASI.DAFTAR
            });


            this.listAASI.ItemsSource = DataSource;

            // Not awaited: the constructor finishes and the page can appear while the login check
            // is still in flight.
            this.getCek();
        }
        public async Task getCek()
        {
            HttpRequest http2 = new HttpRequest();
            // The response is read as a plain string. Only the exact value "0" starts the logout
            // handling; any other value or a null result leaves the user signed in.
            var json2 = await http2.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;

            if (json2 == "0")
            {
                App.Page = this;

                // CurrentUser is cleared before either alert, so code that reads App.CurrentUser
                // after this point sees null in both branches.
                App.CurrentUser = null;

                if (App.SERVICE_IS_RUNNING)
                {
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                    // The local tables, the saved user.json (rewritten with an empty token) and
                    // the in-memory starter-kit lists are all reset, so no stored copy of this
                    // session's data is left.
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();
                    ServiceWellario.SaveFile(new Utils.Tables.Users() { TOKEN = "" }, "user.json");
                    App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();
                    LogIn login = new LogIn();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Inserting LogIn before the current root and then popping to root leaves
                        // LogIn as the only page on the stack. This runs through
                        // BeginInvokeOnMainThread because navigation changes must happen on the UI
                        // thread.
                        Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                        Navigation.PopToRootAsync();
                    });
                }
            }
        }
        public void Refresh()
        {
            // Setting ItemsSource to null first forces the ListView to rebuild its rows, since a
            // plain List raises no change notifications.
            this.listAASI.ItemsSource = null;
            this.listAASI.ItemsSource = this.DataSource;
        }

        private void ListAASI_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            this.listAASI.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            this.Navigation.PopModalAsync();
            // Returning true marks the hardware back press as handled, so only the modal pop runs.
            return true;
        }
    }

    /// <summary>
    /// One item bound to listAASI and drawn by ListBarisAASI.
    /// </summary>
    public class DataListAASI
    {
        public TipeListAASI TIPE { get; set; }
        public string JUDUL { get; set; }
        public string KETERANGAN { get; set; }
        public Page PAGE { get; set; }


        public List<DataListAASI> DETAIL { get; set; }
    }

}
