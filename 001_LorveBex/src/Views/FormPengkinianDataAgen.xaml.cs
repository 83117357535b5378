/*
 * Shows a list of agent data-update submissions fetched from the Agen REST service and cached in
 * the local TablePengkinianDataAgen table. On appearing, GetPengkinianDataAgen clears the table,
 * downloads the list with the current user's token, stores each row with a display label in front
 * of every field, and binds the list view to the table. The status picker either fetches again
 * from the server (index 0) or filters the cached rows by status text without a network call. The
 * toolbar item and the button both open FormPengkinianDataAgenIsi as a modal page, and the back
 * control pops this modal page.
 */
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormPengkinianDataAgen : ContentPage
    {
        /// <summary>
        /// Rows currently bound to the list view; replaced on every load, filter or refresh.
        /// </summary>
        List<TablePengkinianDataAgen> DataSource;
        /// <summary>
        /// Reads the table through the shared App.CARDatabase connection rather than a new Database
        /// instance; the query runs each time the result is enumerated.
        /// </summary>
        public static IEnumerable<TablePengkinianDataAgen> TABLE_PENGKINIAN_DATA_AGEN
        {
            get
            {
                return from p in App.CARDatabase.Connection.Table<TablePengkinianDataAgen>()
                       select p;
            }
        }

        /// <summary>
        /// Number of rows in the last successful server response; GetDataTotalKomplain reads it to
        /// work out the page count.
        /// </summary>
        int jml_list = 0;
        /// <summary>
        /// Current page number, starting at 1; TapPrev_Tapped, TapNext_Tapped and
        /// GetDataTotalKomplain keep it within 1..TOTAL_PAGING.
        /// </summary>
        int PAGE { get; set; }
        /// <summary>
        /// Page count at 20 rows per page, set by GetDataTotalKomplain; 0 means no rows.
        /// </summary>
        int TOTAL_PAGING { get; set; }

        /// <summary>
        /// Status text for the row being converted; a field, so a code other than "0", "1" or "2"
        /// leaves the text from the previous row in place.
        /// </summary>
        string stat = "";
        public FormPengkinianDataAgen()
        {
            this.PAGE = 1;
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The keys 0–3 match the SelectedIndex branches in CboStatus_ValueChanged, and the
            // texts "New", "Approve" and "Reject" are the same words written into
            // STATUS_PENGAJUAN, so GetDataStatus can match on them.
            cboStatus.ItemSource.Add(0, "Semua");
            cboStatus.ItemSource.Add(1, "New");
            cboStatus.ItemSource.Add(2, "Approve");
            cboStatus.ItemSource.Add(3, "Reject");
            cboStatus.SelectedIndex = 0;
            // Subscribing after SelectedIndex is set means that assignment cannot reach the
            // handler; the first load comes from OnAppearing instead.
            cboStatus.ValueChanged += CboStatus_ValueChanged;
            this.ToolbarItems.Add(new ToolbarItem { Text = "Pengkinian Data Agen", Order = ToolbarItemOrder.Primary });
            // The toolbar item and btnBukaTiketBaru share one handler, so either opens the same
            // form.
            this.ToolbarItems[0].Clicked += BtnBukaTiketBaru_Clicked;

            this.btnBukaTiketBaru.IsVisible = true;
            this.btnBukaTiketBaru.FontSize = App.PixelRatioTextSize * 18;
            this.btnBukaTiketBaru.Clicked += BtnBukaTiketBaru_Clicked;
            this.lblNoDataPengkinianAgen.FontSize = App.PixelRatioTextSize * 24;
            this.lblNoDataPengkinianAgen.IsVisible = true;
            this.lblNoData.HeightRequest = 1000;
            this.lblPaging.FontSize = App.PixelRatioTextSize * 18;
            this.lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            TapGestureRecognizer onTapGestureRecognizerPrev = new TapGestureRecognizer();
            onTapGestureRecognizerPrev.Tapped += TapPrev_Tapped;
            this.imgPrev.GestureRecognizers.Add(onTapGestureRecognizerPrev);

            TapGestureRecognizer onTapGestureRecognizerNext = new TapGestureRecognizer();
            onTapGestureRecognizerNext.Tapped += TapNext_Tapped;
            this.imgNext.GestureRecognizers.Add(onTapGestureRecognizerNext);

            this.layoutBack.IsVisible = true;
            TapGestureRecognizer onTapGestureRecognizerBack = new TapGestureRecognizer();
            // The returned task is not awaited, so the tap handler returns right away while the
            // modal page closes.
            onTapGestureRecognizerBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            this.btnBack.GestureRecognizers.Add(onTapGestureRecognizerBack);
            

            this.lblNoDataPengkinianAgen.FontSize = App.PixelRatioTextSize * 24;
            this.lblNoDataPengkinianAgen.IsVisible = true;
            this.CriteriaFilter.Padding = new Thickness(10.0);
            this.lblNoData.HeightRequest = 1000;
            // BtnBukaTiketBaru_Clicked pushes the new form through App.Page, so this assignment
            // must run before that button can be used.
            App.Page = this;
        }

        /// <summary>
        /// Index 0 ("Semua") downloads the list again; the other indices only filter rows already
        /// cached by an earlier download. The dialog is hidden only after the awaited load
        /// finishes.
        /// </summary>
        async void CboStatus_ValueChanged(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil daftar pengkinian data.");
            if (cboStatus.SelectedIndex == 0)
            {
                await GetPengkinianDataAgenSesudah();
            }
            else if (cboStatus.SelectedIndex == 1)
            {
                await GetPengkinianDataAgenStatus("New");
            }
            else if (cboStatus.SelectedIndex == 2)
            {
                await GetPengkinianDataAgenStatus("Approve");
            }
            else if (cboStatus.SelectedIndex == 3)
            {
                await GetPengkinianDataAgenStatus("Reject");
            }


            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Moves forward one page and stops at TOTAL_PAGING; with no pages, resets to page 1.
        /// Example: TOTAL_PAGING 3, PAGE 3 stays 3; PAGE 2 becomes 3.
        /// </summary>
        private void TapNext_Tapped(object sender, EventArgs e)
        {
            if (this.TOTAL_PAGING == 0)
            {
                this.PAGE = 1;
                return;
            }
            if (this.PAGE == this.TOTAL_PAGING)
            {
                return;
            }
            this.PAGE++;
        }

        /// <summary>
        /// Moves back one page and never goes below 1; with no pages, resets to page 1. Example:
        /// PAGE 3 of 3 becomes 2, PAGE 1 stays 1.
        /// </summary>
        private void TapPrev_Tapped(object sender, EventArgs e)
        {
            if (this.TOTAL_PAGING == 0)
            {
                this.PAGE = 1;
                return;
            }
            if (this.PAGE == this.TOTAL_PAGING && this.PAGE > 1)
            {
                this.PAGE--;
                return;
            }
            if (this.PAGE > 1)
            {
                this.PAGE--;
                return;
            }
        }

        /// <summary>
        /// Rounds jml_list up to whole pages of 20 and pulls PAGE back if it is past the last page.
        /// Example: 45 rows gives 45 / 20 = 2 with remainder 5, so 3 pages, and PAGE 5 becomes 3.
        /// With 0 rows the count is 0 and PAGE is not changed. The wait dialog shown here is not
        /// hidden within this method.
        /// </summary>
        async Task GetDataTotalKomplain()
        {
            this.lblNoData.IsVisible = false;
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil daftar pengkinian data.");

            int total = this.jml_list;
            int num = total / 20;
            if (total % 20 != 0)
            {
                num++;
            }
            this.TOTAL_PAGING = num;
            if (this.TOTAL_PAGING > 0 && this.PAGE > this.TOTAL_PAGING)
            {
                this.PAGE = this.TOTAL_PAGING;
            }
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the back press is handled, so only the modal pop
        /// runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();

            return true;
        }

        /// <summary>
        /// The wait dialog stays up until the server fetch and list binding finish, because
        /// GetPengkinianDataAgen is awaited.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil daftar pengkinian data.");
            await GetPengkinianDataAgen();
            App.PageHome.HideDialog();

            // Adds top padding equal to the status bar height on Android with a major OS version
            // of 15 or higher. If no IStatusBarService is registered, 24 is used.
            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                int height = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // Only applied while the top padding is below 10, so a padding of at least 10
                // stays as it is when the page appears again.
                if (this.Padding.Top < 10)
                    this.Padding = new Thickness(0, height, 0, 0);
            }
        }

        /// <summary>
        /// Starts the download without awaiting it, so the call returns before the list is updated.
        /// </summary>
        public void InitData()
        {
            GetPengkinianDataAgen();
        }

        /// <summary>
        /// Clears the cache, downloads the list and rebuilds the cache, then binds the view. Always
        /// returns true; the outcome shows only in the list and the alerts.
        /// </summary>
        public async Task<bool> GetPengkinianDataAgen()
        {
            // Any exception while clearing the cache is swallowed, so the download still runs.
            try
            {
                Database db = new Database();
                foreach (TablePengkinianDataAgen komp in (from p in db.Connection.Table<TablePengkinianDataAgen>() select p).ToList())
                {
                    db.Connection.Delete(komp);
                }
            }
            catch { }

            bool ret = true;
            HttpRequest req = new HttpRequest();
            object o = await req.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET,
                        "ListPengkinianAgen", String.Format("token={0}", App.CurrentUser.TOKEN), typeof(resModelListPengkinianDataAgen));
            resModelListPengkinianDataAgen BindStaterKit = o as resModelListPengkinianDataAgen;
            if (BindStaterKit != null)
            {
                // "00" is the only status whose rows are stored; any other status with a non-empty
                // MESSAGE is shown in an alert.
                if (BindStaterKit.STATUS == "00")
                {
                    if (BindStaterKit.DATA != null)
                    {
                        jml_list = BindStaterKit.DATA.Count();
                        try
                        {
                            Database dbKomp = new Database();
                            // The table is cleared a second time, right before inserting, so the
                            // rows stored match this response only.
                            foreach (TablePengkinianDataAgen tb in (from p in dbKomp.Connection.Table<TablePengkinianDataAgen>() select p).ToList())
                            {
                                dbKomp.Connection.Delete(tb);
                            }
                        }
                        catch { }

                        foreach (DataPengkininanAgen dp in BindStaterKit.DATA)
                        {                            
                            if (dp.STATUS_PENGAJUAN == "0")
                            {
                                stat = "New";
                            }
                            else if (dp.STATUS_PENGAJUAN == "1")
                            {
                                stat = "Approve";
                            }
                            else if (dp.STATUS_PENGAJUAN == "2")
                            {
                                stat = "Reject";
                            }

                            // Most fields are stored with a label in front, for example NIK "123"
                            // becomes "No KTP : 123", so the view cell can show them as they are.
                            // FILE_SPK, FILE_FOTO, PROVINSI_CODE and the social-media fields are
                            // stored unchanged.
                            TablePengkinianDataAgen tb = new TablePengkinianDataAgen
                            {
                                ALAMAT = "Alamat : " + dp.ALAMAT,
                                FILE_SPK = dp.FILE_SPK,
                                HP = "HP : " + dp.HP,
                                IDMEMBER = "Id Member : " + dp.IDMEMBER,
                                KAB_KOTA = "Kota : " + dp.KAB_KOTA,
                                KECAMATAN = "Kecamatan : " + dp.KECAMATAN,
                                KELURAHAN = "Kelurahan : " + dp.KELURAHAN,
                                KETERANGAN = "Keterangan : " + dp.KETERANGAN,
                                KODEAGEN = "Kode Agen : " + dp.KODEAGEN,
                                KODEPOS = "Kodepos : " + dp.KODEPOS,
                                NAMAAGEN = "Nama Agen : " + dp.NAMAAGEN,
                                NIK = "No KTP : " + dp.NIK,
                                NOPENGAJUAN = "No Pengajuan : " + dp.NOPENGAJUAN,
                                PROVINSI = "Propinsi : " + dp.PROVINSI,
                                PROVINSI_CODE = dp.PROVINSI_CODE,
                                RT = "RT : " + dp.RT,
                                RW = "RW : " + dp.RW,
                                STATUS_PENGAJUAN = "Status Pengajuan : " + stat,
                                TGLPENGAJUAN = "Tanggal Pengajuan : " + dp.TGLPENGAJUAN,
                                EMAIL = "Email : " + dp.EMAIL,
                                FACEBOOK = dp.FACEBOOK,
                                FILE_FOTO = dp.FILE_FOTO,
                                INSTAGRAM = dp.INSTAGRAM,
                                LAINNYA = dp.LAINNYA,
                                MOTIVASI = dp.MOTIVASI,
                                TWITTER = dp.TWITTER
                            };
                            // Each row is inserted through its own new Database connection.
                            new Database().Connection.Insert(tb);
                        }
                    }
                }
                else if (!BindStaterKit.MESSAGE.Equals("") && BindStaterKit.STATUS != "00")
                {
                    await DisplayAlert("Pengkinian Data Agen", BindStaterKit.MESSAGE, "Ok");
                                       
                    // Status "02" hides the button for opening a new form; the toolbar item is
                    // left as it is.
                    if (BindStaterKit.STATUS == "02")
                    {
                        this.btnBukaTiketBaru.IsVisible = false;
                    }
                }
            }

            // Binds whatever the local table now holds. Because the table was cleared at the
            // start, a response other than "00" normally leaves it empty, and lblNoData is shown
            // instead.
            DataSource = GetData();
            if (DataSource.Count == 0)
            {
                this.lblNoData.IsVisible = true;
                this.IsiContent.BackgroundColor = Color.White;
            }
            else
            {
                this.lblNoData.IsVisible = false;
                this.IsiContent.BackgroundColor = Color.FromHex("#11C0EC"); ;
            }
            this.listViewPengkinianDataAgen.SeparatorVisibility = SeparatorVisibility.Default;
            this.listViewPengkinianDataAgen.SeparatorColor = Color.Silver;
            this.listViewPengkinianDataAgen.HasUnevenRows = true;
            this.listViewPengkinianDataAgen.ItemTemplate = new DataTemplate(typeof(PengkinianDataAgenViewCell));
            this.listViewPengkinianDataAgen.ItemsSource = DataSource;
            this.listViewPengkinianDataAgen.Refreshing += listViewPengkinianDataAgen_Refreshing;
            // Clearing the selection right away means tapping a row opens nothing and leaves no
            // row highlighted.
            this.listViewPengkinianDataAgen.ItemSelected += (s, e) =>
            {
                var SelectedItem = e.SelectedItem;
                this.listViewPengkinianDataAgen.SelectedItem = null;
            };

            return ret;
        }

        /// <summary>
        /// Repeats GetPengkinianDataAgen for the "Semua" filter, with these differences: it goes
        /// ahead when MESSAGE is not null, does not update jml_list, and does not hide the button
        /// on status "02".
        /// </summary>
        public async Task<bool> GetPengkinianDataAgenSesudah()
        {
            try
            {
                Database db = new Database();
                foreach (TablePengkinianDataAgen komp in (from p in db.Connection.Table<TablePengkinianDataAgen>() select p).ToList())
                {
                    db.Connection.Delete(komp);
                }
            }
            catch { }
            bool ret = true;
            HttpRequest req = new HttpRequest();
            object o = await req.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET,
                        "ListPengkinianAgen", String.Format("token={0}", App.CurrentUser.TOKEN), typeof(resModelListPengkinianDataAgen));
            resModelListPengkinianDataAgen BindStaterKit = o as resModelListPengkinianDataAgen;

            if (BindStaterKit != null)
            {
                if (BindStaterKit.STATUS == "00")
                {
                    if (BindStaterKit.MESSAGE != null)
                    {
                        try
                        {
                            Database dbKomp = new Database();
                            foreach (TablePengkinianDataAgen tb in (from p in dbKomp.Connection.Table<TablePengkinianDataAgen>() select p).ToList())
                            {
                                dbKomp.Connection.Delete(tb);
                            }
                        }
                        catch { }

                        foreach (DataPengkininanAgen dp in BindStaterKit.DATA)
                        {
                            if (dp.STATUS_PENGAJUAN == "0")
                            {
                                stat = "New";
                            }
                            else if (dp.STATUS_PENGAJUAN == "1")
                            {
                                stat = "Approve";
                            }
                            else if (dp.STATUS_PENGAJUAN == "2")
                            {
                                stat = "Reject";
                            }

                            TablePengkinianDataAgen tb = new TablePengkinianDataAgen
                            {
                                ALAMAT = "Alamat : " + dp.ALAMAT,
                                FILE_SPK = dp.FILE_SPK,
                                HP = "HP : " + dp.HP,
                                IDMEMBER = "Id Member : " + dp.IDMEMBER,
                                KAB_KOTA = "Kota : " + dp.KAB_KOTA,
                                KECAMATAN = "Kecamatan : " + dp.KECAMATAN,
                                KELURAHAN = "Kelurahan : " + dp.KELURAHAN,
                                KETERANGAN = "Keterangan : " + dp.KETERANGAN,
                                KODEAGEN = "Kode Agen : " + dp.KODEAGEN,
                                KODEPOS = "Kodepos : " + dp.KODEPOS,
                                NAMAAGEN = "Nama Agen : " + dp.NAMAAGEN,
                                NIK = "No KTP : " + dp.NIK,
                                NOPENGAJUAN = "No Pengajuan : " + dp.NOPENGAJUAN,
                                PROVINSI = "Propinsi : " + dp.PROVINSI,
                                PROVINSI_CODE = dp.PROVINSI_CODE,
                                RT = "RT : " + dp.RT,
                                RW = "RW : " + dp.RW,
                                STATUS_PENGAJUAN = "Status Pengajuan : " + stat,
                                TGLPENGAJUAN = "Tanggal Pengajuan : " + dp.TGLPENGAJUAN,
                                EMAIL = "Email : " + dp.EMAIL,
                                FACEBOOK = dp.FACEBOOK,
                                FILE_FOTO = dp.FILE_FOTO,
                                INSTAGRAM = dp.INSTAGRAM,
                                LAINNYA = dp.LAINNYA,
                                MOTIVASI = dp.MOTIVASI,
                                TWITTER = dp.TWITTER
                            };
                            new Database().Connection.Insert(tb);
                        }
                    }
                }
                else if (!BindStaterKit.MESSAGE.Equals("") && BindStaterKit.STATUS != "00")
                {
                    await DisplayAlert("Pengkinian Data Agen", BindStaterKit.MESSAGE, "Ok");

                   
                }
            }

            DataSource = GetData();
            if (DataSource.Count == 0)
            {
                this.lblNoData.IsVisible = true;
                this.IsiContent.BackgroundColor = Color.White;
            }
            else
            {
                this.lblNoData.IsVisible = false;
                this.IsiContent.BackgroundColor = Color.FromHex("#11C0EC"); ;
            }
            this.listViewPengkinianDataAgen.SeparatorVisibility = SeparatorVisibility.Default;
            this.listViewPengkinianDataAgen.SeparatorColor = Color.Silver;
            this.listViewPengkinianDataAgen.HasUnevenRows = true;
            this.listViewPengkinianDataAgen.ItemTemplate = new DataTemplate(typeof(PengkinianDataAgenViewCell));
            this.listViewPengkinianDataAgen.ItemsSource = DataSource;
            this.listViewPengkinianDataAgen.Refreshing += listViewPengkinianDataAgen_Refreshing;
            this.listViewPengkinianDataAgen.ItemSelected += (s, e) =>
            {
                var SelectedItem = e.SelectedItem;
                this.listViewPengkinianDataAgen.SelectedItem = null;
            };

            return ret;
        }

        /// <summary>
        /// Works only on rows already cached by a previous download; no network request is made.
        /// </summary>
        public async Task<bool> GetPengkinianDataAgenStatus(string Status)
        {
            bool ret = true;

            // The filter uses Contains on the stored label text. Example: "Status Pengajuan :
            // Approve" contains "Approve", so it matches index 2.
            DataSource = GetDataStatus(Status);
            if (DataSource.Count == 0)
            {
                this.lblNoData.IsVisible = true;
                this.IsiContent.BackgroundColor = Color.White;
            }
            else
            {
                this.lblNoData.IsVisible = false;
                this.IsiContent.BackgroundColor = Color.FromHex("#11C0EC"); ;
            }
            this.listViewPengkinianDataAgen.SeparatorVisibility = SeparatorVisibility.Default;
            this.listViewPengkinianDataAgen.SeparatorColor = Color.Silver;
            this.listViewPengkinianDataAgen.HasUnevenRows = true;
            this.listViewPengkinianDataAgen.ItemTemplate = new DataTemplate(typeof(PengkinianDataAgenViewCell));
            this.listViewPengkinianDataAgen.ItemsSource = DataSource;
            this.listViewPengkinianDataAgen.Refreshing += listViewPengkinianDataAgen_Refreshing;
            this.listViewPengkinianDataAgen.ItemSelected += (s, e) =>
            {
                var SelectedItem = e.SelectedItem;
                this.listViewPengkinianDataAgen.SelectedItem = null;
            };


            return ret;
        }

        /// <summary>
        /// Reloads every cached row, with no status filter and no server call, then calls
        /// EndRefresh so the list view's refresh indicator stops.
        /// </summary>
        private void listViewPengkinianDataAgen_Refreshing(object sender, EventArgs e)
        {
            DataSource = GetData();
            this.listViewPengkinianDataAgen.ItemsSource = DataSource;
            this.listViewPengkinianDataAgen.EndRefresh();
        }


        /// <summary>
        /// Opens a new Database connection for each call and lists the highest ID first.
        /// </summary>
        public List<TablePengkinianDataAgen> GetData()
        {
            return (from p in new Database().Connection.Table<TablePengkinianDataAgen>()
                    orderby p.ID descending
                    select p).ToList<TablePengkinianDataAgen>();
        }

        /// <summary>
        /// Matches on the labelled text written during a download, so Status has to be one of the
        /// texts stored there ("New", "Approve", "Reject").
        /// </summary>
        public List<TablePengkinianDataAgen> GetDataStatus(string Status)
        {
            return (from p in new Database().Connection.Table<TablePengkinianDataAgen>()
                    where p.STATUS_PENGAJUAN.Contains(Status)
                    orderby p.ID descending
                    select p).ToList<TablePengkinianDataAgen>();
        }

        /// <summary>
        /// Runs the pull-to-refresh reload directly, so other code can reload the list from the
        /// local cache.
        /// </summary>
        public void RefreshListView()
        {
            listViewPengkinianDataAgen_Refreshing(listViewPengkinianDataAgen, new EventArgs());
        }

        /// <summary>
        /// The form is wrapped in a NavigationPage so it has its own navigation stack while shown
        /// modally. The wait dialog is hidden only after the push finishes.
        /// </summary>
        async void BtnBukaTiketBaru_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            FormPengkinianDataAgenIsi PengkinianDataAgen = new FormPengkinianDataAgenIsi();
            await App.Page.Navigation.PushModalAsync(new NavigationPage(PengkinianDataAgen));

            App.PageHome.HideDialog();
        }
    }
}
