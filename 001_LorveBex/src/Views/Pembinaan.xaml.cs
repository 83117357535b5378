/*
 * Shows a modal page listing learning material, where each row's View button acts on the entry's
 * TIPE. The constructor builds a fixed list of DataPembinaan entries and binds it to a list whose
 * rows are ListPembinaan cells; each cell shows an icon, title, description and View and Video
 * buttons. PDF and POWERPOINT entries copy a bundled asset into memory and pass it to a platform
 * save service, DETAIL opens another Pembinaan over the entry's child list, and TAB opens a
 * simulation form. At construction the page also asks the user service whether the stored login is
 * still valid; an answer of "0" clears the current user and may wipe local data and return to a
 * login page. Assigning DataSource must be followed by Refresh, because the list keeps the
 * instance it was first given.
 */
using LorveBex.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Pembinaan : ContentPage
    {
         /// <summary>
         /// Filled by the constructor with the default entries; a caller that assigns another list
         /// must then call Refresh, since ItemsSource still points at the earlier list.
         /// </summary>
         public List<DataPembinaan> DataSource;
        public Pembinaan()
        {
            InitializeComponent();
            // The back button and the navigation bar are hidden, so btnBack, made visible below,
            // is the only way off this page.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            TapGestureRecognizer tapshare = new TapGestureRecognizer();
            tapshare.Tapped += ((s, e) =>
            {
                // Pops this page off the modal stack, which matches how BtnView_Clicked pushes
                // nested pages; the returned task is not awaited.
                this.Navigation.PopModalAsync();
            });
            
            btnBack.GestureRecognizers.Add(tapshare);

            // Uneven rows let each cell size itself to the length of its wrapped title and
            // description.
            listPembinaan.HasUnevenRows = true;
            listPembinaan.SeparatorVisibility = SeparatorVisibility.Default;
            listPembinaan.SeparatorColor = Color.Silver;
           
            // A new ListPembinaan is made per row, and it reads its DataPembinaan from
            // BindingContext when it appears.
            listPembinaan.ItemTemplate = new DataTemplate(typeof(ListPembinaan));
            // Rows are not acted on when selected; only the buttons inside a cell do anything.
            listPembinaan.ItemSelected += ListPembinaan_ItemSelected;
            DataSource = new List<DataPembinaan>();
            DataSource.Add(new DataPembinaan { JUDUL = "Cara Menggunakan Layanan Wellario", KETERANGAN = "Cara Menggunakan Layanan Wellario", PATH="BukuPanduanCS.pdf", TIPE=TipePembinaan.PDF, PAGE=this });
            // Entries with AVAIABLE_VIDEO set get a visible Video button, which opens URL_VIDEO.
            DataSource.Add(new DataPembinaan { JUDUL = "Cara Menggunakan Wellario", KETERANGAN = "Pembelian eStarterKit, Pembayaran eStarterKit dan Konfirmasi Pembelian eStarterKit", PATH = "Pandu3iWellario.pdf", TIPE = TipePembinaan.PDF, PAGE = this, AVAIABLE_VIDEO=true, URL_VIDEO= "https://www.youtube.com/watch?v=MgG4glLHYH0" });
            DataSource.Add(new DataPembinaan { JUDUL = "Cara Menggunakan CAR Mobile SPAJ", KETERANGAN = "Cara Login CAR Mobile SPAJ, Login Form SPAJ, Kode Akses SPAJ dan submit Form SPAJ", PATH = "PanduCARSPAJ.pdf", TIPE = TipePembinaan.PDF, PAGE = this, AVAIABLE_VIDEO = true, URL_VIDEO = "https://www.youtube.com/watch?v=9lJ5upJSZQs" });
            DataSource.Add(new DataPembinaan { JUDUL = "Bonus Plan", KETERANGAN = "Bonus Plan.", PATH = "plan.pdf", TIPE = TipePembinaan.PDF, PAGE = this });
            // For a DETAIL entry, View does not load PATH; it opens a nested Pembinaan listing the
            // four child PDF entries below.
            DataSource.Add(new DataPembinaan { JUDUL = "Form Auto Debet", KETERANGAN = "Download Formulir Auto Debet untuk Bank BCA, Mandiri, BRI, Kartu Kredit.", PATH = "cara_daftar.pdf", 
                TIPE = TipePembinaan.DETAIL, DETAIL= new List<DataPembinaan> {
                    new DataPembinaan {TIPE = TipePembinaan.PDF, JUDUL ="Formulir Auto Debet Bank BCA",PATH="bca.pdf" },
                    new DataPembinaan {TIPE = TipePembinaan.PDF, JUDUL ="Formulir Auto Debet Bank Mandiri",PATH="kuasa_mandiri.pdf" },
                    new DataPembinaan {TIPE = TipePembinaan.PDF, JUDUL ="Formulir Auto Debet Kartu Kredit",PATH="DebitKartuKredit.pdf" },
                    new DataPembinaan {TIPE = TipePembinaan.PDF, JUDUL ="Formulir Auto Debet Bank BRI",PATH="Format_Form_Kuasa_Auto_Debet_BRI_CAR.pdf" }
                    } });
            DataSource.Add(new DataPembinaan { JUDUL = "Surat Pernyataan Pengecualian Hobi", KETERANGAN = "Surat Pernyataan Pengecualian Hobi.", PATH = "SURAT_PERNYATAAN_PENGECUALIAN_HOBI.pdf", TIPE = TipePembinaan.PDF });
            DataSource.Add(new DataPembinaan { JUDUL = "Surat Pernyataan Pengecualian Resiko Pekerjaan", KETERANGAN = "Surat Pernyataan Pengecualian Resiko Pekerjaan.", PATH = "SURAT_PERNYATAAN_PENGECUALIAN_RISIKO_PEKERJAAN.pdf", TIPE = TipePembinaan.PDF });
            DataSource.Add(new DataPembinaan { JUDUL = "Presentasi 3i-Networks", KETERANGAN = "Presentasi 3i-Networks.", PATH = "Slide_Presentasi_Marketing_Plan_3i_Networks_2017.pdf", TIPE = TipePembinaan.PDF });
            DataSource.Add(new DataPembinaan { JUDUL = "Slide Presentasi Galridor Pro Mixed 2017", KETERANGAN = "Slide Presentasi Galridor Pro Mixed 2017.", PATH = "Slide_Presentasi_Galridor_Pro_Mixed_2017.pdf", TIPE = TipePembinaan.PDF });
            DataSource.Add(new DataPembinaan { JUDUL = "Tutorial Ujian AAJI", KETERANGAN = "Tutorial Ujian AAJI.", PATH = "SoalAAJITutorial201012.pdf", TIPE = TipePembinaan.PDF });
            DataSource.Add(new DataPembinaan { JUDUL = "Brosur 3i-Networks", KETERANGAN = "Brosur 3i-Networks.", PATH = "Brosur_3i_Networks.pdf", TIPE = TipePembinaan.PDF });
            DataSource.Add(new DataPembinaan { JUDUL = "Brosur GalriDor Pro Mixed 3i - Networks", KETERANGAN = "Brosur GalriDor Pro Mixed 3i - Networks.", PATH = "GalriDor_Pro_Mixed_3i_Networks.pdf", TIPE = TipePembinaan.PDF });
            DataSource.Add(new DataPembinaan { JUDUL = "Company Profile", KETERANGAN = "Company Profile CAR", PATH = "CompanyProfile.pdf", TIPE = TipePembinaan.PDF,PAGE=this});
            // A TAB entry makes View open FormSimulasiIlustrasi instead of loading a file.
            DataSource.Add(new DataPembinaan { JUDUL = "Simulasi Ilustrasi Manfaat", KETERANGAN = "Simulasi Ilustrasi Manfaat GalriDor Pro - Mixed 100%", PATH = "CompanyProfile.pdf", TIPE = TipePembinaan.TAB });
            listPembinaan.ItemsSource = DataSource;

            // The task is not awaited, so the constructor returns and the list shows while the
            // login check is still in flight; nested pages built for DETAIL entries run this check
            // too.
            getCek();
        }
        /// <summary>
        /// Asks the user service whether the current token and user id are still valid, and logs
        /// the user out locally when they are not.
        /// </summary>
        public async Task getCek()
        {
            var request = new EAF.Utils.HttpRequest();
            // GET request to "ceklogin" with the token and user id as query values; the result is
            // read as a string.
            var status = (await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID),typeof(string))) as string;
            // Only the exact string "0" triggers logout; any other result, including null, leaves
            // the state unchanged.
            if (status == "0")
            {
                // The current user is cleared before either alert is shown, so code that runs
                // later sees no logged-in user.
                App.Page = this;
                App.CurrentUser = null;
                // While the background service flag is set, the user only gets the alert; nothing
                // is deleted and no navigation happens.
                if (App.SERVICE_IS_RUNNING)
                {
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                    // Removes every row from the five local tables that hold user and transaction
                    // data.
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();
                    // Overwrites user.json with a Users record whose TOKEN is empty, so the saved
                    // login no longer holds a token.
                    ServiceWellario.SaveFile(new Utils.Tables.Users { TOKEN = "" }, "user.json");
                    // The in-memory lists are reset to empty so they match the cleared tables.
                    App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();

                    var login = new LogIn();
                    // Navigation changes are posted to the main thread, because this method
                    // resumes after awaits.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Puts LogIn below the current root, then PopToRootAsync removes
                        // everything above it; for example, a stack of [Home, X] becomes [LogIn,
                        // Home, X] and then [LogIn].
                        Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);

                        Navigation.PopToRootAsync();
                    });
                }
            }


        }
        /// <summary>
        /// Setting ItemsSource to null first forces the list to rebind, even when DataSource is the
        /// same instance as before.
        /// </summary>
        public void Refresh()
        {
            listPembinaan.ItemsSource = null;
            listPembinaan.ItemsSource = DataSource;
        }
        /// <summary>
        /// Clearing the selection stops a tapped row from staying highlighted and lets the same row
        /// raise the event again.
        /// </summary>
        private void ListPembinaan_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            listPembinaan.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
    /// <summary>
    /// List cell that lays out one DataPembinaan as an icon, a title and description, and View and
    /// Video buttons, and handles those buttons.
    /// </summary>
    public class ListPembinaan : ViewCell
    {
         Image img;
        Label lblJudul;
        Label lblDeskripsi;
        
        Button btnView;
        Button btnYoutube;
        
        /// <summary>
        /// Fills the controls from BindingContext each time the cell appears; with no DataPembinaan
        /// bound, the controls keep their current values.
        /// </summary>
        protected override void OnAppearing()
        {
            var data = BindingContext as DataPembinaan;
            if(data!=null)
            {
                lblJudul.Text = data.JUDUL;
                lblDeskripsi.Text = data.KETERANGAN;
                // DETAIL, ATTACHMENT and TAB share the attachment icon; a TIPE not listed here
                // leaves the image source as it was.
                switch (data.TIPE)
                {
                    case TipePembinaan.PDF:
                        img.Source = "pdf.png";
                        break;
                    case TipePembinaan.DETAIL:
                        img.Source = "attachment.png";
                        break;
                    case TipePembinaan.ATTACHMENT:
                        img.Source = "attachment.png";
                        break;
                    case TipePembinaan.POWERPOINT:
                        img.Source = "ppt.png";
                        break;
                    case TipePembinaan.TAB:
                        img.Source = "attachment.png";
                        break;
                }

                // The Video button is shown only for entries with AVAIABLE_VIDEO set, and hidden
                // otherwise.
                if(data.AVAIABLE_VIDEO)
                {
                    btnYoutube.IsVisible = true;
                }
                else
                {
                    btnYoutube.IsVisible = false;
                }
            }
            base.OnAppearing();
        }
        /// <summary>
        /// Builds the controls once per cell; their content is set later in OnAppearing, when
        /// BindingContext is available.
        /// </summary>
        public ListPembinaan()
        {
            img = new Image { WidthRequest = 32, HeightRequest = 32 };
            lblJudul = new Label { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblDeskripsi = new Label { TextColor = Color.Gray, FontSize = App.RatioTextSize };
            btnView = new Button {
                HorizontalOptions =LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "View",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = App.RatioTextSize
            };
            btnView.Clicked += BtnView_Clicked;
            btnYoutube = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Video",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = App.RatioTextSize
            };
            btnYoutube.Clicked += BtnYoutube_Clicked;
            // Three horizontal columns: the icon, the expanding text column, and the button stack
            // aligned to the end.
            StackLayout layout = new StackLayout()
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { new StackLayout()
                {
                    Children = {img}
                },
            new StackLayout()
            {
                HorizontalOptions= LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10,0,0,0),
                Children = {lblJudul,lblDeskripsi}
            },
            new StackLayout{
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Start,
            Orientation = StackOrientation.Vertical,
            Children = {btnView,btnYoutube}
            } }
            };
            View = layout;
        }

        /// <summary>
        /// Refreshes the labels from the bound entry, then hands URL_VIDEO to the device's default
        /// URI handler.
        /// </summary>
        private void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            var data = BindingContext as DataPembinaan;
            if (data != null)
            {
                lblJudul.Text = data.JUDUL;
                lblDeskripsi.Text = data.KETERANGAN;

                Device.OpenUri(new System.Uri(data.URL_VIDEO));
            }
        }

        /// <summary>
        /// Async void click handler that branches on the bound entry's TIPE; any alerts are shown
        /// on App.PageHome rather than on the page that holds this cell.
        /// </summary>
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            var data = BindingContext as DataPembinaan;
            if (data != null)
            {
                lblJudul.Text = data.JUDUL;
                lblDeskripsi.Text = data.KETERANGAN;
                switch (data.TIPE)
                {
                    case TipePembinaan.PDF:
                        // Any exception thrown while loading, copying or saving sets the flag, and
                        // a single alert is then shown after the try block.
                        int Isexceptions = 0;
                        try
                        {
                            // Opens the bundled asset named by PATH through the platform's
                            // ILoadAsset service.
                            System.IO.Stream stream = await DependencyService.Get<ILoadAsset>().LoadStreamAsync(data.PATH);
                            System.IO.MemoryStream ms = new System.IO.MemoryStream();
                            stream.CopyTo(ms);
                            // Passes the copied bytes to the platform ISave service, using PATH as
                            // the file name and the PDF MIME type.
                            await DependencyService.Get<ISave>().Save(data.PATH, "application/pdf", ms);
                            ms.Dispose();
                            stream.Dispose();
                        }
                        catch
                        {
                            Isexceptions = 1;
                        }
                        if (Isexceptions == 1)
                        {
                            await App.PageHome.DisplayAlert("Pembinaan", "Failed to open document or File Not Found.", "Ok");
                        }
                        break;

                    // Follows the same load, copy and save steps as the PDF branch, but uses the
                    // "application/ppt" MIME type.
                    case TipePembinaan.POWERPOINT:
                        int Isexceptions2 = 0;
                        try
                        {
                            System.IO.Stream stream = await DependencyService.Get<ILoadAsset>().LoadStreamAsync(data.PATH);
                            System.IO.MemoryStream ms = new System.IO.MemoryStream();
                            stream.CopyTo(ms);
                            await DependencyService.Get<ISave>().Save(data.PATH, "application/ppt", ms);
                            ms.Dispose();
                            stream.Dispose();
                        }
                        catch
                        {
                            Isexceptions2 = 1;
                        }
                        if (Isexceptions2 == 1)
                        {
                            await App.PageHome.DisplayAlert("Pembinaan", "Failed to open document or File Not Found.", "Ok");
                        }
                        break;
                    // ATTACHMENT entries show the failure alert straight away, without loading
                    // anything.
                    case TipePembinaan.ATTACHMENT:
                        await App.PageHome.DisplayAlert("Pembinaan", "Failed to open document or File Not Found.", "Ok");
                        break;
                    case TipePembinaan.DETAIL:
                        // The new page's constructor first binds the default list and starts its
                        // own login check; the next two lines then swap in the children, so for
                        // "Form Auto Debet" only the four form PDFs are shown.
                        var page = new Pembinaan();
                        var navi = new NavigationPage(page);
                        
                        page.DataSource = data.DETAIL;
                        page.Refresh();

                        navi.Title = "Pembinaan - " + data.JUDUL;
                        navi.BarTextColor = Color.White;
                        // The page is pushed modally onto App.PageHome's navigation, and its own
                        // btnBack pops it again.
                        await App.PageHome.Navigation.PushModalAsync(navi,true);
                        break;
                    // Opens the simulation form in its own modal navigation page, titled with the
                    // entry's JUDUL.
                    case TipePembinaan.TAB:
                        var pageForm = new FormSimulasiIlustrasi();
                        var naviForm = new NavigationPage(pageForm);

                        naviForm.Title = "Pembinaan - " + data.JUDUL;
                        naviForm.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(naviForm, true);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Entry type with the same property set used for DataPembinaan on this page, but TIPE is a
    /// TipePembinaanAgen and DETAIL nests a list of DataPembinaanAgen.
    /// </summary>
    public class DataPembinaanAgen
    {
        public TipePembinaanAgen TIPE { get; set; }
        public String JUDUL { get; set; }
        public String KETERANGAN { get; set; }
        public String PATH { get; set; }
        public String URL_VIDEO { get; set; }
        public Boolean AVAIABLE_VIDEO { get; set; }
        public Page PAGE { get; set; }
        public List<DataPembinaanAgen> DETAIL { get; set; }

    }
}
