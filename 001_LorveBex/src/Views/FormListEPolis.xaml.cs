/*
 * Shows a fixed menu of four e-policy entries and, as soon as the page is built, asks the server
 * whether the current login is still valid. The constructor fills DataSource, binds it to
 * listEPolis and then starts getCek without awaiting it. If the server answers "0", getCek clears
 * App.CurrentUser. Unless App.SERVICE_IS_RUNNING is set, it also wipes the local tables and the
 * saved user file and makes a LogIn page the navigation root. Selecting a row only clears the
 * selection, and both back paths pop the modal.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EAF.Utils;
using LorveBex.Controls;
using LorveBex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Utils.Tables;

namespace LorveBex.Views
{
    /// <summary>
    /// One menu row: TIPE identifies the entry and JUDUL and KETERANGAN are the displayed texts;
    /// PAGE and DETAIL are never set in this file.
    /// </summary>
    public class DataListEPolis
    {
        public TipeListEPolis TIPE { get; set; }
        public string JUDUL { get; set; }
        public string KETERANGAN { get; set; }
        public Page PAGE { get; set; }
        public List<DataListEPolis> DETAIL { get; set; }
    }

    public partial class FormListEPolis : ContentPage
    {
        public List<DataListEPolis> DataSource;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Adds top padding equal to the status bar height on Android 15 or later, using 24
            // when no IStatusBarService is registered; the Padding.Top < 10 test keeps later
            // appearances from applying it again.
            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                int statusBarHeight = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        public FormListEPolis()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;

            TapGestureRecognizer backTapped = new TapGestureRecognizer();
            backTapped.Tapped += (s, e) => { Navigation.PopModalAsync();  };
            btnBack.GestureRecognizers.Add(backTapped);

            listEPolis.HasUnevenRows = true;
            listEPolis.SeparatorVisibility = SeparatorVisibility.None;
            listEPolis.SeparatorColor = Color.Silver;
            listEPolis.ItemTemplate = new DataTemplate(typeof(ListDaftarEPolis));
            // The handler only resets the selection, so the same row can raise ItemSelected again
            // on the next tap.
            listEPolis.ItemSelected += ListEPolis_ItemSelected;

            DataSource = new List<DataListEPolis>();

            DataSource.Add(new DataListEPolis() { JUDUL = "ePolis", KETERANGAN = "Fasilitas untuk melihat ePolis", TIPE = TipeListEPolis.EPOLIS });
            DataSource.Add(new DataListEPolis() { JUDUL = "Pembayaran Premi", KETERANGAN = "Fasilitas untuk melakukan pembayaran", TIPE = TipeListEPolis.BAYAR_EPOLIS });
            DataSource.Add(new DataListEPolis() { JUDUL = "Pendaftaran e-Autodebet", KETERANGAN = "Fasilitas untuk melakukan pendaftaran e-Autodebet", TIPE = TipeListEPolis.AUTODEBET });
            DataSource.Add(new DataListEPolis() { JUDUL = "eForm Top Up", KETERANGAN = "Fasilitas untuk melakukan mengisi eForm Top Up", TIPE = TipeListEPolis.EFORM });

            this.listEPolis.ItemsSource = this.DataSource;
            // Not awaited, so the constructor returns before the server answers and any exception
            // inside getCek is not observed here.
            this.getCek();
        }

        public async Task getCek()
        {
            HttpRequest request = new HttpRequest();
            
            // The answer is cast with "as string", so a failed or non-string response gives null
            // and leaves the session untouched.
            String cek = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;
            if (cek == "0")
            {
                App.Page = this;
                App.CurrentUser = null;
                // With the service running only the alert is shown; local data stays, though
                // CurrentUser is already null.
                if (App.SERVICE_IS_RUNNING) {
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else {
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                    App.CARDatabase.Connection.DeleteAll<Users>();
                    App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();

                    // Overwrites user.json with a user whose token is empty.
                    Utils.ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");
                    App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();
                    LogIn llog = new LorveBex.Views.LogIn();
                    // Inserting LogIn before the current root and then popping to root leaves
                    // LogIn as the page at the root.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.InsertPageBefore(llog, Navigation.NavigationStack[0]);
                        Navigation.PopToRootAsync();
                    });
                }
                
            }
        }
        public void Refresh()
        {
            // Setting ItemsSource to null first makes the ListView rebuild its rows even though
            // DataSource is the same list object.
            this.listEPolis.ItemsSource = null;
            this.listEPolis.ItemsSource = this.DataSource;
        }

        private void ListEPolis_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            this.listEPolis.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            return true;
        }
    }
}
