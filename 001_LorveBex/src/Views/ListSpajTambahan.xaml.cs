/*
 * Shows the user's additional SPAJ records from the REST service "ListSPAJTambahan", with a status
 * filter. Each fetch first empties the local SQLite table TableSPAJTambahan, then refills it with
 * display-ready rows, and the list view binds to a query over that table, so the table always
 * holds the result of the latest request. The constructor builds the UI and starts InitData, which
 * calls GetKomplain: it fetches every status, writes per-status counts into the filter labels, and
 * shows only Stok rows. Choosing a filter later calls GetKomplainStatus with the server's status
 * code and shows every row that request returned. The page keeps PAGE and TOTAL_PAGING for 20-row
 * paging, moved by the arrow taps and bounded by GetDataTotalKomplain.
 */
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    public partial class ListSpajTambahan : ContentPage
    {
        /// <summary>
        /// Each read runs a fresh query on the App.CARDatabase connection, while the rest of the
        /// page opens a new Database for each call; Select(p =&gt; p) returns the rows unchanged.
        /// </summary>
        public static IEnumerable<TableSPAJTambahan> TABLE_SPAJ_TAMBAHAN =>
        App.CARDatabase.Connection.Table<TableSPAJTambahan>().Select(p => p);
        /// <summary>
        /// Rows bound to the list view, replaced on every fetch or pull-to-refresh.
        /// </summary>
        List<TableSPAJTambahan> DataSource;
        /// <summary>
        /// Starts with the RecycleElement strategy, but GetKomplain replaces it with a ListView
        /// built with default settings.
        /// </summary>
        ListView listViewSPAJ = new ListView(ListViewCachingStrategy.RecycleElement);
        /// <summary>
        /// Seeded in the constructor with keys 0, 1, 2, 3, 4, 7 and 5, each set to zero.
        /// </summary>
        public Dictionary<int, int> StaterKitStatus = new Dictionary<int, int>();
        /// <summary>
        /// One-based page number; the tap handlers and GetDataTotalKomplain keep it between 1 and
        /// TOTAL_PAGING.
        /// </summary>
        private int PAGE { get; set; }
        /// <summary>
        /// Page count for 20 rows per page, computed in GetDataTotalKomplain; zero means no rows.
        /// </summary>
        private int TOTAL_PAGING { get; set; }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Check this directly on every appear if we're needing to fix padding
            if (Device.RuntimePlatform == "Android" && DeviceInfo.Version.Major >= 15)
            {
                // If no IStatusBarService is registered, the ?. yields null and the height falls
                // back to 24.
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // The padding is set only while the top padding is still under 10, so an appear
                // after the first keeps the padding already applied.
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }
        public ListSpajTambahan()
        {
            // Paging starts on the first page.
            this.PAGE = 1;
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
                // The toolbar item and btnBukaTiketBaru use the same handler, so both open the
                // new-request form.
                this.ToolbarItems.Add(new ToolbarItem()
                {
                    Text = "SPAJ Tambahan Baru",
                    Order = ToolbarItemOrder.Primary
                });
                this.ToolbarItems[0].Clicked += BtnBukaTiketBaru_Clicked;
            // Font sizes are scaled by App.PixelRatioTextSize so text keeps its size relative to
            // the screen density.
            btnBukaTiketBaru.FontSize = App.PixelRatioTextSize * 18d;
            btnBukaTiketBaru.Clicked += BtnBukaTiketBaru_Clicked;

            lblNoDataKomplain.FontSize = App.PixelRatioTextSize * 24d;
            lblNoDataKomplain.IsVisible = true;
            // Tall height request so the no-data label fills the space under the header.
            lblNoData.HeightRequest = 1000;
            lblPaging.FontSize = App.PixelRatioTextSize * 18d;

            var tapGestureRecognizerUp = new TapGestureRecognizer();
            tapGestureRecognizerUp.Tapped += TapPrev_Tapped;
            imgPrev.GestureRecognizers.Add(tapGestureRecognizerUp);

            var tapGestureRecognizerDown = new TapGestureRecognizer();
            tapGestureRecognizerDown.Tapped += TapNext_Tapped;
            imgNext.GestureRecognizers.Add(tapGestureRecognizerDown);

            // This replaces the dictionary built in the field initializer.
            StaterKitStatus = new Dictionary<int, int>();
            StaterKitStatus.Add(0, 0);
            StaterKitStatus.Add(1, 0);
            StaterKitStatus.Add(2, 0);
            StaterKitStatus.Add(3, 0);
            StaterKitStatus.Add(4, 0);
            StaterKitStatus.Add(7, 0);
            StaterKitStatus.Add(5, 0);

            // Keys are the combo indexes that CboStatusAndroid_ValueChanged maps to server codes;
            // GetKomplain later rebuilds these labels with counts, keeping the same keys.
            Dictionary<int, string> ItemSourceStatus = new Dictionary<int, string>();
            ItemSourceStatus.Add(0, "Stok");
            ItemSourceStatus.Add(1, "Draft");
            ItemSourceStatus.Add(2, "Submit");
            ItemSourceStatus.Add(3, "Pending");
            ItemSourceStatus.Add(4, "In Progress");
            ItemSourceStatus.Add(5, "Approve");
            ItemSourceStatus.Add(6, "Semua");
            cboStatusAndroid.ItemSource = ItemSourceStatus;
            // The handler is attached before SelectedIndex is set, so it is already in place when
            // that assignment is made.
            cboStatusAndroid.ValueChanged += CboStatusAndroid_ValueChanged;
            cboStatusAndroid.SelectedIndex = 0;

            layoutBack.IsVisible = true;
            var tapGestureRecognizerBack = new TapGestureRecognizer();
            tapGestureRecognizerBack.Tapped += (s, e) => {
                // Back from the header closes this modal page, the same as the hardware back
                // button.
                this.Navigation.PopModalAsync();
            };
            layoutBack.GestureRecognizers.Add(tapGestureRecognizerBack);

            lblNoDataKomplain.FontSize = App.PixelRatioTextSize * 24d;
            lblNoDataKomplain.IsVisible = true;

            lblNoData.HeightRequest = 1000;

            // Registers this page as the app's current page before the first fetch starts.
            App.Page = this;
            // Not awaited: the constructor returns at once and the list is added when GetKomplain
            // finishes.
            InitData();
        }

        /// <summary>
        /// Translates the combo index into the server's status code and reloads. The codes do not
        /// follow the indexes: for example, index 4 ("In Progress") sends "9" and index 5
        /// ("Approve") sends "5". Index 6 ("Semua") sends an empty status, the same value
        /// GetKomplain sends to get every record. The wait dialog stays up until the fetch and the
        /// rebind finish.
        /// </summary>
        private async void CboStatusAndroid_ValueChanged(object sender, EventArgs e)
        {
            // GetKomplainStatus shows no dialog of its own, so the wait message is raised here
            // around it.
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data SPAJ Tambahan.");
            if (cboStatusAndroid.SelectedIndex == 0)
                await GetKomplainStatus("0");
            else if (cboStatusAndroid.SelectedIndex == 1)
                await GetKomplainStatus("2");
            else if (cboStatusAndroid.SelectedIndex == 2)
                await GetKomplainStatus("3");
            else if (cboStatusAndroid.SelectedIndex == 3)
                await GetKomplainStatus("4");
            else if (cboStatusAndroid.SelectedIndex == 4)
                await GetKomplainStatus("9");
            else if (cboStatusAndroid.SelectedIndex == 5)
                await GetKomplainStatus("5");
            else if (cboStatusAndroid.SelectedIndex == 6)
                await GetKomplainStatus("");
            App.PageHome.HideDialog();
        }

        private void TapNext_Tapped(object sender, EventArgs e)
        {
            // With no pages, PAGE is reset to 1 and nothing else happens.
            if(TOTAL_PAGING == 0)
            {
                PAGE = 1;
                return;
            }

            // Stops at the last page: with TOTAL_PAGING 3 and PAGE 3, PAGE stays at 3.
            if (PAGE == TOTAL_PAGING)
                return;

            // Only PAGE changes here; the bound list is not re-queried in this handler.
            PAGE++;
        }

        private void TapPrev_Tapped(object sender, EventArgs e)
        {
            if (TOTAL_PAGING == 0)
            {
                PAGE = 1;
                return;
            }

            // This if governs only the nested if that follows it. Both branches decrement once and
            // return, so in every case PAGE drops by one when above 1 and stays put at 1.
            if (PAGE == TOTAL_PAGING)
            if(PAGE > 1)
            {
                PAGE--;
                return;
            }

            if(PAGE > 1)
            {
                PAGE--;
                return;
            }
        }

        /// <summary>
        /// Counts the rows in the local table and turns the count into a number of 20-row pages. It
        /// then clamps PAGE so it never points past the last page.
        /// </summary>
        private async Task GetDataTotalKomplain()
        {
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data.");
            lblNoData.IsVisible = false;
            // Counts every row in the local table, so the count follows the latest fetch,
            // whichever filter it used.
            int totalData = Convert.ToInt32(new Database().Connection.Table<TableSPAJTambahan>().Select(p => p.TGLREQUEST).ToList().Count.ToString());

            // Ceiling division: 45 rows gives 45 / 20 = 2, plus 1 for the remainder of 5, so 3
            // pages; 40 rows gives exactly 2; 0 rows gives 0.
            int jumlah = (totalData / 20);
            if (totalData % 20 != 0)
                jumlah += 1;

            TOTAL_PAGING = jumlah;

            // PAGE is clamped only when pages exist, so with zero pages it keeps its value.
            if (TOTAL_PAGING > 0 && PAGE > TOTAL_PAGING)
                PAGE = TOTAL_PAGING;
            App.PageHome.HideDialog();
        }

        protected override bool OnBackButtonPressed()
        {
            // Pops the modal and returns true so the platform's default back handling does not run
            // as well.
            this.Navigation.PopModalAsync();
            return true;
        }

        /// <summary>
        /// Entry point used by the constructor for the first load.
        /// </summary>
        public async Task InitData()
        {
            await GetKomplain();
        }

        /// <summary>
        /// First load. It clears the local table, requests every status, and stores each record as
        /// label-prefixed display text. It counts records per status for the filter labels. It then
        /// binds a new list view to the Stok rows only, which matches the combo's default index 0.
        /// </summary>
        public async Task<bool> GetKomplain()
        {

            string status = "";
            string MessageSPAJ = "";
            string NoSPAJ = "";
            string Nopolis = "";
            string NoVA = "";
            string TGLSTR = "";
            string TGLEND = "";
            string TGLAPV = "";
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data SPAJ Tambahan.");
            // The table is emptied before the request, so a failed or empty response leaves no old
            // rows behind and the Stok list comes out empty.
            try
            {
                Database db = new Database();
                foreach (var y in db.Connection.Table<TableSPAJTambahan>().Select(p => p).ToList())
                {
                    db.Connection.Delete(y);
                }
            }
            catch { }

            bool ret = true;
            HttpRequest request = new HttpRequest();
            // An empty status asks for records of every status; the filter is applied locally by
            // GetDataAwal.
            var req = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ListSPAJTambahan",
                string.Format("token={0}&userid={1}&status={2}", App.CurrentUser.TOKEN, App.CurrentUser.USERID, ""),
                typeof(ModelDataSPAJTambahan)) as ModelDataSPAJTambahan;

            
            // A null response skips all updates, but the list view is still built and bound from
            // the emptied table below.
            if (req != null)
            {
                if (req.STATUS == "1")
                {
                    if (req.DATASPAJTAMBAHAN != null)
                    {

                        // Cleared again just before the inserts, so only this response's records
                        // end up in the table.
                        try
                        {
                            Database db = new Database();
                            foreach (var y in db.Connection.Table<TableSPAJTambahan>().Select(p => p).ToList())
                            {
                                db.Connection.Delete(y);
                            }
                        }
                        catch { }

                        // TotalCount counts only records with one of the six known codes below, so
                        // the "Semua" label shows their sum.
                        int StokCount = 0, DraftCount = 0, SubmitCount = 0, PendingCount = 0, ApproveCount = 0, TotalCount = 0 , InProgressCount = 0;
                        foreach (ListDataSPAJTambahan chk in req.DATASPAJTAMBAHAN)
                        {
                            if (chk.STATUS_SPAJ == "0")
                            {
                                status = "Stok";
                                StokCount++;
                                TotalCount++;
                            }
                            else if (chk.STATUS_SPAJ == "2")
                            {
                                status = "Draft";
                                DraftCount++;
                                TotalCount++;
                            }
                            else if (chk.STATUS_SPAJ == "3")
                            {
                                status = "Submit";
                                SubmitCount++;
                                TotalCount++;
                            }
                            else if (chk.STATUS_SPAJ == "4")
                            {
                                status = "Pending";
                                PendingCount++;
                                TotalCount++;
                            }

                            else if (chk.STATUS_SPAJ == "5")
                            {
                                status = "Approve";
                                ApproveCount++;
                                TotalCount++;
                            }

                            else if (chk.STATUS_SPAJ == "9")
                            {
                                status = "In Progress";
                                InProgressCount++;
                                TotalCount++;
                            }

                            // Empty or null text fields are stored as "-" so every row shows a
                            // value after its label.
                            if (String.IsNullOrEmpty(chk.MESSAGE_SPAJ))
                                MessageSPAJ = "-";
                            else
                                MessageSPAJ = chk.MESSAGE_SPAJ;

                            if (String.IsNullOrEmpty(chk.NOPOLIS))
                                Nopolis = "-";
                            else
                                Nopolis = chk.NOPOLIS;

                            if (String.IsNullOrEmpty(chk.NOSPAJ))
                                NoSPAJ = "-";
                            else
                                NoSPAJ = chk.NOSPAJ;

                            if (String.IsNullOrEmpty(chk.NOVA))
                                NoVA = "-";
                            else
                                NoVA = chk.NOVA;

                            // A date left at the DateTime default, year 1, formats as "01/01/0001"
                            // and is shown as "-"; TGLREQUEST is always formatted without this
                            // check.
                            if (chk.TGL_SUBMIT_AWAL.ToString("dd/MM/yyyy") == "01/01/0001")
                                TGLSTR = "-";
                            else
                                TGLSTR = chk.TGL_SUBMIT_AWAL.ToString("dd/MM/yyyy");

                            if (chk.TGL_SUBMIT_AKHIR.ToString("dd/MM/yyyy") == "01/01/0001")
                                TGLEND = "-";
                            else
                                TGLEND = chk.TGL_SUBMIT_AKHIR.ToString("dd/MM/yyyy");

                            if (chk.TGLAPPROVE.ToString("dd/MM/yyyy") == "01/01/0001")
                                TGLAPV = "-";
                            else
                                TGLAPV = chk.TGLAPPROVE.ToString("dd/MM/yyyy");

                            // Every column except FLAG_MEDIA and METODESPAJ is stored with its
                            // display label in front, for example "No SPAJ : -". Queries such as
                            // GetDataAwal must therefore match the full labelled text.
                            TableSPAJTambahan komp = new TableSPAJTambahan()
                            {
                                KDAKSES = "Kode Akses : " + chk.KDAKSES,
                                MESSAGE_SPAJ = "Message : " + MessageSPAJ,
                                NOPOLIS = "No Polis : " + Nopolis,
                                NOSPAJ = "No SPAJ : " + NoSPAJ,
                                NOVA = "No VA : " + NoVA,
                                STATUS_SPAJ = "Status SPAJ : " + status,
                                TGLREQUEST = "Tanggal Request : " + chk.TGLREQUEST.ToString("dd/MM/yyyy"),
                                TGL_SUBMIT_AWAL = "Tanggal Submit Awal : " + TGLSTR,
                                TGL_SUBMIT_AKHIR = "Tanggal Submit Akhir : " + TGLEND,
                                TGLAPPROVE = "Tanggal Approve : " + TGLAPV,
                                LEADERID = "Leader ID : " + chk.LEADERID,
                                ID = "ID : " + chk.ID,
								FLAG_MEDIA = chk.FLAG_MEDIA,
								METODESPAJ = chk.METODESPAJ

							};
                            // Each insert opens its own Database instance.
                            Database db = new Database();

                            db.Connection.Insert(komp);
                        }

                        // The new labels carry counts, for example "Draft (3)", and keep the keys
                        // 0 to 6 used by the index-to-code mapping.
                        Dictionary<int, string> ItemSourceStatus = new Dictionary<int, string>();
                        ItemSourceStatus.Add(0, "Stok (" + StokCount.ToString() + ")");
                        ItemSourceStatus.Add(1, "Draft (" + DraftCount.ToString() + ")");
                        ItemSourceStatus.Add(2, "Submit (" + SubmitCount.ToString() + ")");
                        ItemSourceStatus.Add(3, "Pending (" + PendingCount.ToString() + ")");
                        ItemSourceStatus.Add(4, "In Progress (" + InProgressCount.ToString() + ")");
                        ItemSourceStatus.Add(5, "Approve (" + ApproveCount.ToString() + ")");
                        ItemSourceStatus.Add(6, "Semua (" + TotalCount.ToString() + ")");
                        cboStatusAndroid.ItemSource = ItemSourceStatus;
                    }
                }
                else if (!req.MESSAGE.Equals(""))
                {
                    await DisplayAlert("SPAJ Tambahan", req.MESSAGE, "Ok");
                }
            }


            // Starts on the Stok rows, the same rows as combo index 0.
            DataSource = GetDataAwal();

                this.listViewSPAJ = new ListView()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White
                };

            listViewSPAJ.SeparatorVisibility = SeparatorVisibility.Default;
            listViewSPAJ.SeparatorColor = Color.Silver;
            listViewSPAJ.HasUnevenRows = true;
            listViewSPAJ.ItemTemplate = new DataTemplate(typeof(SPAJTambahanListViewCell));
            listViewSPAJ.ItemsSource = DataSource;

            // The Contains check keeps the same list view instance from being added to IsiContent
            // twice.
            if (!IsiContent.Children.Contains(listViewSPAJ))
            {
                IsiContent.Children.Add(listViewSPAJ);
            }

            listViewSPAJ.Refreshing += this.listViewSPAJ_Refreshing;
            // Clearing the selection stops a row from staying highlighted and lets the same row be
            // selected again.
            listViewSPAJ.ItemSelected += (s, e) =>
            {
                listViewSPAJ.SelectedItem = null;
            };
            App.PageHome.HideDialog();
            return ret;
        }

        /// <summary>
        /// Fetch for one filter, with Status as the server's code ("" for all). It works like
        /// GetKomplain but keeps no counts and leaves the combo labels unchanged. It binds every
        /// stored row, since the server has already filtered them, and reuses the list view that
        /// GetKomplain created.
        /// </summary>
        public async Task<bool> GetKomplainStatus(string Status)
        {
            string status = "";
            string MessageSPAJ = "";
            string NoSPAJ = "";
            string Nopolis = "";
            string NoVA = "";
            string TGLSTR = "";
            string TGLEND = "";
            string TGLAPV = "";
            // The table is emptied before the request, as in GetKomplain, so a failed request
            // shows an empty list.
            try
            {
                Database db = new Database();
                foreach (var y in db.Connection.Table<TableSPAJTambahan>().Select(p => p).ToList())
                {
                    db.Connection.Delete(y);
                }
            }
            catch { }
            bool ret = true;
            HttpRequest request = new HttpRequest();
            var req = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ListSPAJTambahan",
                string.Format("token={0}&userid={1}&status={2}", App.CurrentUser.TOKEN, App.CurrentUser.USERID, Status),
                typeof(ModelDataSPAJTambahan)) as ModelDataSPAJTambahan;

            if (req != null)
            {
                if (req.STATUS == "1")
                {
                    if (req.DATASPAJTAMBAHAN != null)
                    {

                        try
                        {
                            Database db = new Database();
                            foreach (var y in db.Connection.Table<TableSPAJTambahan>().Select(p => p).ToList())
                            {
                                db.Connection.Delete(y);
                            }
                        }
                        catch { }
                        // The same record-to-row mapping as in GetKomplain, so GetDataAwal and the
                        // list cell read the same labelled format.
                        foreach (ListDataSPAJTambahan chk in req.DATASPAJTAMBAHAN)
                        {
                            if (chk.STATUS_SPAJ == "0")
                            {
                                status = "Stok";
                            }
                            else if (chk.STATUS_SPAJ == "2")
                            {
                                status = "Draft";
                            }
                            else if (chk.STATUS_SPAJ == "3")
                            {
                                status = "Submit";
                            }
                            else if (chk.STATUS_SPAJ == "4")
                            {
                                status = "Pending";
                            }

                            else if (chk.STATUS_SPAJ == "5")
                            {
                                status = "Approve";
                            }

                            else if (chk.STATUS_SPAJ == "9")
                            {
                                status = "In Progress";
                            }

                            if (String.IsNullOrEmpty(chk.MESSAGE_SPAJ))
                                MessageSPAJ = "-";
                            else
                                MessageSPAJ = chk.MESSAGE_SPAJ;

                            if (String.IsNullOrEmpty(chk.NOPOLIS))
                                Nopolis = "-";
                            else
                                Nopolis = chk.NOPOLIS;

                            if (String.IsNullOrEmpty(chk.NOSPAJ))
                                NoSPAJ = "-";
                            else
                                NoSPAJ = chk.NOSPAJ;

                            if (String.IsNullOrEmpty(chk.NOVA))
                                NoVA = "-";
                            else
                                NoVA = chk.NOVA;

                            if (chk.TGL_SUBMIT_AWAL.ToString("dd/MM/yyyy") == "01/01/0001")
                                TGLSTR = "-";
                            else
                                TGLSTR = chk.TGL_SUBMIT_AWAL.ToString("dd/MM/yyyy");

                            if (chk.TGL_SUBMIT_AKHIR.ToString("dd/MM/yyyy") == "01/01/0001")
                                TGLEND = "-";
                            else
                                TGLEND = chk.TGL_SUBMIT_AKHIR.ToString("dd/MM/yyyy");

                            if (chk.TGLAPPROVE.ToString("dd/MM/yyyy") == "01/01/0001")
                                TGLAPV = "-";
                            else
                                TGLAPV = chk.TGLAPPROVE.ToString("dd/MM/yyyy");

                            TableSPAJTambahan komp = new TableSPAJTambahan()
                            {
                                KDAKSES = "Kode Akses : " + chk.KDAKSES,
                                MESSAGE_SPAJ = "Message : " + MessageSPAJ,
                                NOPOLIS = "No Polis : " + Nopolis,
                                NOSPAJ = "No SPAJ : " + NoSPAJ,
                                NOVA = "No VA : " + NoVA,
                                STATUS_SPAJ = "Status SPAJ : " + status,
                                TGLREQUEST = "Tanggal Request : " + chk.TGLREQUEST.ToString("dd/MM/yyyy"),
                                TGL_SUBMIT_AWAL = "Tanggal Submit Awal : " + TGLSTR,
                                TGL_SUBMIT_AKHIR = "Tanggal Submit Akhir : " + TGLEND,
                                TGLAPPROVE = "Tanggal Approve : " + TGLAPV,
                                LEADERID = "Leader ID : " + chk.LEADERID,
                                ID = "ID : " + chk.ID,
								FLAG_MEDIA = chk.FLAG_MEDIA,
								METODESPAJ = chk.METODESPAJ
							};
                            Database db = new Database();

                            db.Connection.Insert(komp);
                        }
                    }
                }
                else if (!req.MESSAGE.Equals(""))
                {
                    await DisplayAlert("SPAJ Tambahan", req.MESSAGE, "Ok");
                }
            }
            // GetData, not GetDataAwal: every row this request returned is shown, ordered by
            // request date.
            DataSource = GetData();
            
                listViewSPAJ.SeparatorVisibility = SeparatorVisibility.Default;
                listViewSPAJ.SeparatorColor = Color.Silver;
                listViewSPAJ.HasUnevenRows = true;
                listViewSPAJ.ItemTemplate = new DataTemplate(typeof(SPAJTambahanListViewCell));
                listViewSPAJ.ItemsSource = DataSource;

                if (listViewSPAJ == null)
                {
                    IsiContent.Children.Add(listViewSPAJ);
            }
            listViewSPAJ.Refreshing += this.listViewSPAJ_Refreshing;
            listViewSPAJ.ItemSelected += (s, e) =>
            {
                listViewSPAJ.SelectedItem = null;
            };

            return ret;
        }

        /// <summary>
        /// Pull-to-refresh reloads from the local table only, without calling the server.
        /// EndRefresh stops the refresh indicator.
        /// </summary>
        void listViewSPAJ_Refreshing(object sender, EventArgs e)
        {
            DataSource = GetData();
            listViewSPAJ.ItemsSource = DataSource;
            listViewSPAJ.EndRefresh();
        }

        public List<TableSPAJTambahan> GetData()
        {
            
            // Orders descending by the stored TGLREQUEST text, which begins with the label
            // "Tanggal Request : " followed by dd/MM/yyyy.
            return new Database().Connection.Table<TableSPAJTambahan>().OrderByDescending(p => p.TGLREQUEST).ToList();
        }

        public List<TableSPAJTambahan> GetDataAwal()
        {
            // Matches the full labelled status written during mapping, so this returns rows only
            // while that label text is exactly "Status SPAJ : Stok".
            return new Database().Connection.Table<TableSPAJTambahan>().Where(p => p.STATUS_SPAJ == "Status SPAJ : Stok").OrderByDescending(p => p.TGLREQUEST).ToList();
        }

        /// <summary>
        /// Runs the same handler as a user's pick, so the wait dialog and the index-to-code mapping
        /// are the same. The async void handler is only started here and is not awaited.
        /// </summary>
        public void RefreshListView()
        {
            // After a new request: read the list from the server again, with the filter shown.
            CboStatusAndroid_ValueChanged(cboStatusAndroid, new EventArgs());
        }

        /// <summary>
        /// Opens the form for a new additional SPAJ request as an animated modal on App.PageHome's
        /// navigation stack, inside a NavigationPage so it has a titled bar.
        /// </summary>
        private async void BtnBukaTiketBaru_Clicked(object sender, EventArgs e)
        {
            await App.PageHome.Navigation.PushModalAsync(new NavigationPage(new FormInputIdSPAJTambahan()) { Title = "ID Nasabah SPAJ Tambahan", BarTextColor = Color.White }, true);
        }
    }

}
