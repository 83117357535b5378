/*
 * Shows a page with four fixed entries in the XAML ListView, using ListPortofolio as the row
 * template and DataPortofolio as the row model. The constructor fills DataSource, binds it, and
 * then starts getCek without awaiting it. getCek asks the ceklogin endpoint whether the current
 * token and user id are still valid. On a reply of "0" it clears App.CurrentUser and then either
 * only shows an alert, when SERVICE_IS_RUNNING is true, or wipes the local tables and user.json
 * and returns to LogIn.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using LorveBex.Utils;
using EAF.Utils;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    /// <summary>
    /// Row model: TIPE, JUDUL and KETERANGAN describe an entry, PAGE holds a page, and DETAIL holds
    /// child entries of the same type. The entries built below set only the first three.
    /// </summary>
    public class DataPortofolio
    {
        public TipePortofolio TIPE { get; set; }
        public string JUDUL { get; set; }
        public string KETERANGAN { get; set; }
        public Page PAGE { get; set; }
        public List<DataPortofolio> DETAIL { get; set; }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormListPortofolio : ContentPage
    {
        /// <summary>
        /// Menu rows in display order. Changes to this list appear only after Refresh rebinds it.
        /// </summary>
        public List<DataPortofolio> DataSource;
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Adds status-bar padding once on Android 15 or higher. After the first pass Top is
            // the status bar height (24 when no IStatusBarService is found), so later appearances
            // skip this step. Left, right and bottom padding become 0.
            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 15)
            {
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        public FormListPortofolio()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            TapGestureRecognizer backRecognizer = new TapGestureRecognizer();
            backRecognizer.Tapped += (s, e) =>
            {
                this.Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(backRecognizer);

            listPortofolio.HasUnevenRows = true;
            listPortofolio.SeparatorVisibility = SeparatorVisibility.Default;
            listPortofolio.SeparatorColor = Color.Silver;
            listPortofolio.ItemTemplate = new DataTemplate(typeof(ListPortofolio));
            listPortofolio.ItemSelected += ListPortofolio_ItemSelected;

            // Four fixed entries, shown in the order they are added, each with a distinct TIPE.
            DataSource = new List<DataPortofolio>();
            DataSource.Add(new DataPortofolio()
            {
                JUDUL = "Saldo Investasi",
                KETERANGAN = "Fasilitas untuk melihat saldo investasi",
                TIPE = TipePortofolio.SALDO
            });
            DataSource.Add(new DataPortofolio()
            {
                JUDUL = "History Transaksi",
                KETERANGAN = "Fasilitas untuk melihat history transaksi",
                TIPE = TipePortofolio.TRANSAKSI
            });

            DataSource.Add(new DataPortofolio()
            {
                JUDUL = "History Pembayaran Premi Pribadi",
                KETERANGAN = "Fasilitas untuk melihat history pembayaran premi pribadi",
                TIPE = TipePortofolio.PREMIOWN
            });

            DataSource.Add(new DataPortofolio()
            {
                JUDUL = "History Pembayaran Premi",
                KETERANGAN = "Fasilitas untuk melihat history pembayaran premi",
                TIPE = TipePortofolio.PREMI
            });
            listPortofolio.ItemsSource = DataSource;
            getCek();
        }

        public async System.Threading.Tasks.Task getCek()
        {

            HttpRequest rs = new HttpRequest();
            object respon = await rs.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "ceklogin",
                string.Format("token={0}&userid={1}",
                App.CurrentUser.TOKEN,
                 App.CurrentUser.USERID), typeof(string));
            // Only a string reply of "0" ends the session, and null or any other reply leaves
            // everything unchanged. CurrentUser is cleared before the alert is shown.
            if (respon as string == "0")
            {
                App.Page = this;
                App.CurrentUser = null;
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                    // Empties five local tables, overwrites user.json with a Users object whose
                    // TOKEN is empty, then resets the two matching in-memory lists.
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableTransaksiStaterKit>();
                    LorveBex.Utils.ServiceWellario.SaveFile(new LorveBex.Utils.Tables.Users()
                    {
                        TOKEN = "",
                    }, "user.json");
                    App.TABLE_STATERKIT = new List<LorveBex.Utils.Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<LorveBex.Utils.Tables.TableTransaksiStaterKit>();
                    LogIn login = new LogIn();
                    // On the main thread, this puts LogIn in front of the current root and pops to
                    // it, leaving LogIn as the root.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                        this.Navigation.PopToRootAsync();
                    });
                }

            }
        }
        public void Refresh()
        {
            // Nulling ItemsSource first makes the ListView rebuild its rows, because reassigning
            // the same reference alone is not a change.
            listPortofolio.ItemsSource = null;
            listPortofolio.ItemsSource = DataSource;
        }

        private void ListPortofolio_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clears the selection at once so rows never stay highlighted.
            listPortofolio.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so only this modal pop runs.
            this.Navigation.PopModalAsync();
            return true;
        }
    }
}
