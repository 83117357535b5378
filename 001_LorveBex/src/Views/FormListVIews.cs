/*
 * Builds the registration menu page and its row cell. The page fills a fixed two-entry list of
 * DataListformDaftar, binds it to listFormDaftar, and starts a server check of the login session;
 * if that check reports the session as taken, it can wipe local data and reroute to LogIn. Each
 * row is a ListFormDaftar cell. The cell's View button routes by TIPE, after access,
 * license-parameter and e-polis checks, to a registration flow or the additional SPAJ list. All of
 * these are pushed modally on App.PageHome. DataListPembinaan is declared here with the same
 * shape.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Security.Cryptography;
using EAF.Utils;
using Xamarin.Essentials;
using System.Collections.Generic;
using LorveBex.Utils.Tables;
using LorveBex.Utils;

namespace LorveBex.Views
{
    #region FormListDaftar
    /// <summary>
    /// Row model for the registration menu; the page constructor below sets only TIPE, JUDUL and
    /// KETERANGAN.
    /// </summary>
    public class DataListformDaftar
    {
        public TipeListFormDaftar TIPE { get; set; }
        public String JUDUL { get; set; }
        public String KETERANGAN { get; set; }
        public Page PAGE { get; set; }
        public List<DataListformDaftar> DETAIL { get; set; }
    }
    public partial class FormListDaftar : ContentPage
    {
        /// <summary>
        /// Backing list for listFormDaftar; Refresh rebinds this same instance, so edits to it show
        /// only after Refresh.
        /// </summary>
        public List<DataListformDaftar> DataSource;
        
        public FormListDaftar()
        {
            // InitializeComponent creates lblHeaderMenu, layoutBack, btnBack and listFormDaftar,
            // so it must run before any line below touches them.
            InitializeComponent();

            // The system navigation bar and back button are hidden; layoutBack/btnBack act as the
            // page's own back control.
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Header size scales with App.PixelRatioTextSize, e.g. a ratio of 1.5 gives 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var gestureRecognizer = new TapGestureRecognizer();
            // Tapping the custom back button closes this page the same way the hardware back
            // button does in OnBackButtonPressed.
            gestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(gestureRecognizer);

            listFormDaftar.HasUnevenRows = true;
            listFormDaftar.SeparatorVisibility = SeparatorVisibility.Default;
            listFormDaftar.SeparatorColor = Color.Silver;
            // Rows are built in code by ListFormDaftar, which reads its BindingContext as
            // DataListformDaftar.
            listFormDaftar.ItemTemplate = new DataTemplate(typeof(ListFormDaftar));
            listFormDaftar.ItemSelected += ListFormDaftar_ItemSelected;

            // The list order here is the display order: registration first, then additional SPAJ.
            DataSource = new List<DataListformDaftar>();
            DataSource.Add(new DataListformDaftar
            {
                JUDUL = "Daftar Calon Pemegang Polis",
                KETERANGAN = "Fasilitas untuk daftar Calon Pemegang Polis",
                TIPE = TipeListFormDaftar.DAFTAR
            });
            DataSource.Add(new DataListformDaftar
            {
                JUDUL = "SPAJ Tambahan",
                KETERANGAN = "Fasilitas untuk SPAJ Tambahan Diri Sendiri",
                TIPE = TipeListFormDaftar.SPAJTAMBAHAN
            });

            // Assigned after both entries are added, so the list shows them on first layout.
            listFormDaftar.ItemsSource = DataSource;

            // A constructor cannot await, so the session check is started here and the constructor
            // returns before the reply arrives.
            getCek();

        }

        /// <summary>
        /// Sends token and userid to the User service's ceklogin endpoint and expects a string
        /// reply; only "0" is acted on, as the messages below describe a login in use on another
        /// device. Any other reply, including null when the result is not a string, leaves the page
        /// as it is.
        /// </summary>
        public async Task getCek()
        {
            HttpRequest request = new HttpRequest();
            var result = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin",
                string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;
            if (result == "0")
            {
                // The current user is cleared before any alert, so no later code sees the old
                // session while the dialog is open.
                App.Page = this;
                App.CurrentUser = null;

                // With SERVICE_IS_RUNNING set, the user is only told to log out; local tables and
                // the saved file are kept.
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                    return;
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                    // Local tables for users, registrations, network, starter kits and their
                    // transactions are emptied.
                    App.CARDatabase.Connection.DeleteAll<Users>();
                    App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();

                    // user.json is overwritten with an empty TOKEN, so the stored file no longer
                    // carries the old token.
                    ServiceWellario.SaveFile(new Users
                    {
                        TOKEN = "",
                    }, "user.json");

                    // In-memory starter-kit caches are reset to empty lists to match the emptied
                    // tables.
                    App.TABLE_STATERKIT = new List<TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                    LogIn page = new LogIn();
                    // Navigation changes run on the UI thread. Inserting LogIn before
                    // NavigationStack[0] makes it the new root, and PopToRootAsync then drops
                    // every page above it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.Navigation.InsertPageBefore(page, this.Navigation.NavigationStack[0]);
                        this.Navigation.PopToRootAsync();
                    });
                }
            }
        }

        /// <summary>
        /// Setting ItemsSource to null first forces the ListView to rebuild its rows; assigning the
        /// same list reference again would not.
        /// </summary>
        public void Refresh()
        {
            listFormDaftar.ItemsSource = null;
            listFormDaftar.ItemsSource = DataSource;
        }

        /// <summary>
        /// Selection is cleared at once so no row stays highlighted; rows act only through their
        /// View button. Clearing raises ItemSelected again with null, which just clears it again.
        /// </summary>
        private void ListFormDaftar_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            listFormDaftar.SelectedItem = null;
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so only PopModalAsync closes
        /// the page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == "Android")
            {
                // Only Android with major version 15 or higher gets the extra top padding.
                var majorVersion = DeviceInfo.Version.Major;

                if (majorVersion >= 15)
                {
                    // If no IStatusBarService implementation is registered, Get returns null and
                    // the null-conditional chain falls through to 24.
                    int statusBarHeight = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24; // Default 24dp
                    // Sadece Padding ayarlanmamışsa ekle
                    if (Padding.Top < 10) // Sayfa zaten padding almışsa, tekrar ekleme
                    {
                        // Worked case: first appearance with Padding.Top 0 and height 24 sets top
                        // padding to 24. Later appearances see 24, which is not below 10, and
                        // leave it unchanged.
                        Padding = new Thickness(0, statusBarHeight, 0, 0);                   
                    }
                }
            }
        }
    }
    /// <summary>
    /// Row cell for DataListformDaftar. It shows an icon, a title and a description, and its View
    /// button starts the flow chosen by TIPE.
    /// </summary>
    public class ListFormDaftar : ViewCell
    {
        private Image img;
        private Label lblJudul, lblDeskripsi;
        private Button btnView;

        protected override void OnAppearing()
        {
            // Labels are filled by hand from BindingContext here, not through bindings. Both known
            // TIPE values use the same icon.
            DataListformDaftar listData = BindingContext as DataListformDaftar;
            if (listData != null)
            {
                lblJudul.Text = listData.JUDUL;
                lblDeskripsi.Text = listData.KETERANGAN;

                switch (listData.TIPE)
                {
                    case TipeListFormDaftar.DAFTAR:
                        img.Source = "attachment.png";
                        break;
                    case TipeListFormDaftar.SPAJTAMBAHAN:
                        img.Source = "attachment.png";
                        break;
                    default: break;
                }
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Layout is horizontal: the 32x32 icon, a text column that expands to take free width, and
        /// the button pinned to the end.
        /// </summary>
        public ListFormDaftar()
        {
            img = new Image
            {
                WidthRequest = 32,
                HeightRequest = 32,
            };
            lblJudul = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };
            lblDeskripsi = new Label
            {
                TextColor = Color.Gray,
                FontSize = App.RatioTextSize
            };

            btnView = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "View",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest=70,
                FontSize = App.RatioTextSize,
                TextColor = Color.White
            };

            btnView.Clicked += BtnView_Clicked;

            var content = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Children =
                {
                    new StackLayout
                    {
                        Children =
                        {
                            img,
                        }
                    },
                    
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10,0,0,0),
                        Children =
                        {
                            lblJudul,lblDeskripsi
                        }
                    },
                    
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            btnView,
                        }
                    },
                }
            };

            View = content;
        }

        /// <summary>
        /// Acts only when the row has DataListformDaftar data and a user is logged in; otherwise
        /// the tap does nothing.
        /// </summary>
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            DataListformDaftar listData = BindingContext as DataListformDaftar;
            if (listData != null && App.CurrentUser != null)
            {
                lblJudul.Text = listData.JUDUL;
                lblDeskripsi.Text = listData.KETERANGAN;

                switch (listData.TIPE)
                {
                    case TipeListFormDaftar.DAFTAR:

                        // When AKSES_USER is 1, no license or e-polis checks apply and the
                        // registration tabs open directly.
                        if (App.CurrentUser.AKSES_USER == 1)
                        {
                            // IsFromListPendaftaran stays true only while the registration page is
                            // pushed, then it is reset.
                            App.IsFromListPendaftaran = true;
                            // Takes the first stored starter kit. With no rows, CurrentIDStaterKit
                            // keeps whatever value it already had.
                            var staterkit = App.CARDatabase.Connection.Table<TableStaterKit>().Select(p => p).FirstOrDefault();
                            if (staterkit != null) App.CurrentIDStaterKit = staterkit.ID_STATERKIT;

                            var page = new NavigationPage(new TabPagePendaftaran());
                            page.BarTextColor = Color.FromHex("#0394B9");
                            await App.PageHome.Navigation.PushModalAsync(page);
                            // NoID is set on the first FormPendaftaran entry only after the push
                            // completes.
                            var fp = App.FormPendaftaran[0] as FormFormulirNetwork;
                            fp.NoID = App.CurrentIDStaterKit;

                            App.IsFromListPendaftaran = false;

                            return;
                        }
                        else
                        {
                            //ParameterAAJI
                            HttpRequest request = new HttpRequest();

                            // The ParameterAAJI reply decides whether the license check applies:
                            // "0" skips it, as does App.CurrentStatusAAJI being "1". Example:
                            // reply "1", CurrentStatusAAJI null and STATUSAAJI "0" blocks the
                            // user; STATUSAAJI "1" lets them through.
                            string status = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                            "ParameterAAJI", string.Format("Tanggal={0}", DateTime.Now), typeof(string)) as string;

                            if (status != "0" && App.CurrentStatusAAJI != "1")
                            {
                                if (App.CurrentUser.STATUSAAJI == null)
                                {
                                    await App.PageHome.DisplayAlert("3iWellario", "Bapak/ibu tidak dapat akses menu daftar karena belum terdaftar sebagai agen berlisensi AAJI. Silahkan mengajukan pendaftaran sertifikasi AAJI dan mengikuti ujian lisensi pada menu layanan > sertifikasi AAJI.", "Ok");
                                    return;
                                }
                                else
                                {
                                    if (App.CurrentUser.STATUSAAJI != "1")
                                    {
                                        await App.PageHome.DisplayAlert("3iWellario", "Bapak/ibu tidak dapat akses menu daftar karena belum terdaftar sebagai agen berlisensi AAJI. Silahkan mengajukan pendaftaran sertifikasi AAJI dan mengikuti ujian lisensi pada menu layanan > sertifikasi AAJI.", "Ok");
                                        return;
                                    }
                                }
                            }

                            HttpRequest request2 = new HttpRequest();

                            // Asks Cekepolis with Type notconfirm. Only "true" or "True" blocks
                            // entry; any other reply, including null, continues to ListDaftar.
                            var cekEpolis = await request2.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                            "Cekepolis", string.Format("Token={0}&Type={1}", App.CurrentUser.TOKEN, "notconfirm",""), typeof(string)) as string;
                            if (cekEpolis == "true" || cekEpolis == "True")
                            {
                                await App.PageHome.DisplayAlert("3iWellario", "Untuk dapat masuk ke menu Daftar silahkan bapak/ibu mempelajari dan menyetujui epolis terlebih dahulu.", "Ok");
                                return;
                            }

                            var page = new NavigationPage(new ListDaftar());

                            page.Title = "Pendaftaran Agen";
                            page.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(page, true);
                            break;
                        }
                    case TipeListFormDaftar.SPAJTAMBAHAN:

                        // Additional SPAJ uses the same license gate with its own message, but it
                        // has no AKSES_USER branch and no e-polis check.
                        HttpRequest request3 = new HttpRequest();
                        string status2 = await request3.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                        "ParameterAAJI", string.Format("Tanggal={0}", DateTime.Now), typeof(string)) as string;

                        if (status2 != "0" && App.CurrentStatusAAJI != "1")
                        {
                            if (App.CurrentUser.STATUSAAJI == null)
                            {
                                await App.PageHome.DisplayAlert("3iWellario", "Anda belum mempunyai lisensi AAJI. Untuk mengajukan SPAJ Tambahan silakan masuk ke Menu Layanan pilih kategori Penambahan Polis Kedua untuk pengajuan SPAJ manual.", "Ok");
                                return;
                            }
                            else
                            {
                                if (App.CurrentUser.STATUSAAJI != "1")
                                {
                                    await App.PageHome.DisplayAlert("3iWellario", "Anda belum mempunyai lisensi AAJI. Untuk mengajukan SPAJ Tambahan silakan masuk ke Menu Layanan pilih kategori Penambahan Polis Kedua untuk pengajuan SPAJ manual.", "Ok");
                                    return;
                                }
                            }
                        }
                        var page2 = new NavigationPage(new ListSpajTambahan());
                        page2.Title = "SPAJ Tambahan";
                        page2.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page2, true);
                        break;
                    default: break;
                }
            }
        }
    }
    #endregion

    #region ListPembinaan
    /// <summary>
    /// Row model with the same shape as DataListformDaftar but typed by TipeListPembinaan; no code
    /// in this file reads it.
    /// </summary>
    public class DataListPembinaan
    {
        public TipeListPembinaan TIPE { get; set; }
        public String JUDUL { get; set; }
        public String KETERANGAN { get; set; }
        public Page PAGE { get; set; }
        public List<DataListPembinaan> DETAIL { get; set; }
    }
    #endregion
}
