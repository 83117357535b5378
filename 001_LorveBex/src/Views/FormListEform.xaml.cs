/*
 * Lists top-up premium submissions for the current user's policy. Each time the page appears it
 * empties the local TableTopUpPremi table, asks the top-up REST service for the policy's
 * submissions, stores each returned row with display strings, and binds the list to the stored
 * rows, newest first. Search, pull-to-refresh and RefreshListView re-read only the local table, so
 * they see whatever the last GetTopUpPremi call stored. Picking a row opens a detail page bound to
 * that row, and the new button opens a top-up form in a modal navigation page.
 */
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using Newtonsoft.Json;
using Plugin.Permissions;
using SQLite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    public partial class FormListEform : ContentPage
    {
        /// <summary>
        /// The list last bound to listNoPengajuan; a fetch, a refresh or a search replaces it.
        /// </summary>
        private List<TableTopUpPremi> DataSource;
        /// <summary>
        /// GetTopUpPremi runs on every appearance, so this flag keeps the Refreshing and
        /// ItemSelected handlers from being added more than once. Without it, one tap would push
        /// one detail page per earlier appearance.
        /// </summary>
        private bool listHandlersAttached;
        public static IEnumerable<TableTopUpPremi> TABLE_TOPUPPREMI
        {
            get
            {
                // Goes through App.CARDatabase rather than a new Database like the rest of this
                // page. The Select makes the query run again each time the result is enumerated.
                return App.CARDatabase.Connection.Table<TableTopUpPremi>().Select(p => p);
            }
        }
        /// <summary>
        /// PAGE is the 1-based current page; TOTAL_PAGING is the page count that
        /// GetDataTotalKomplain derives from TOTAL_ELEMENT.
        /// </summary>
        private int PAGE { get; set; }
        private int TOTAL_PAGING { get; set; }
        private int TOTAL_ELEMENT { get; set; }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The wait dialog stays up for the whole fetch and store and is hidden only after
            // GetTopUpPremi completes.
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data.");
            await GetTopUpPremi();
            App.PageHome.HideDialog();

            // Only on Android with a major OS version of 15 or more: the top padding becomes the
            // status bar height, or 24 when the service is missing or returns null. The below-10
            // check means padding that is already set is not replaced on later appearances.
            if (Device.RuntimePlatform == "Android" && DeviceInfo.Version.Major >= 15)
            {
                int statusBarHeight = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        /// <summary>
        /// The JSON envelope returned by listtopup. A STATUS of 200 leads to storing DATA; any
        /// other status leads to showing MESSAGE.
        /// </summary>
        public class RootGetlist
        {
            public content DATA { get; set; }
            public string MESSAGE { get; set; }
            public int STATUS { get; set; }
            public string code { get; set; }
            public string path { get; set; }
            public string timestamp { get; set; }
        }

        /// <summary>
        /// The paging wrapper. This page reads only Content and totalElements.
        /// </summary>
        public class content
        {
            public List<Content> Content { get; set; }
            public string empty { get; set; }
            public string first { get; set; }
            public string last { get; set; }
            public string number { get; set; }
            public string numberOfElements { get; set; }
            public string size { get; set; }
            public int totalElements { get; set; }
            public string totalPages { get; set; }
        }

        /// <summary>
        /// One submission as the server sends it. createddt is parsed as a DateTime, which later
        /// gives both the display text and the sort key.
        /// </summary>
        public class Content
        {
            public string accountemail { get; set; }
            public string accountmobileno { get; set; }
            public string clientemail { get; set; }
            public string clientmobiletelno { get; set; }
            public string clienttelno { get; set; }
            public string clproamt { get; set; }
            public string clproprcnt { get; set; }
            public string clult1amt { get; set; }
            public string clult1prcnt { get; set; }
            public string clult2amt { get; set; }
            public string clult2prcnt { get; set; }
            public string clult3amt { get; set; }
            public string clult3prcnt { get; set; }
            public DateTime createddt { get; set; }
            public string dpaymentdate { get; set; }
            public string ftotftuamt { get; set; }
            public string holdernationalcode { get; set; }
            public string holname { get; set; }
            public string id { get; set; }
            public string insname { get; set; }
            public string no { get; set; }
            public string note { get; set; }
            public string saddr1 { get; set; }
            public string saddr2 { get; set; }
            public string saddr3 { get; set; }
            public string salttype { get; set; }
            public string sformtype { get; set; }
            public string spaymentstat { get; set; }
            public string splannarrative { get; set; }
            public string splname { get; set; }
            public string spolno { get; set; }
            public string sproductcode { get; set; }
            public string ssourcetopup { get; set; }
            public string sstatus { get; set; }
            public string stranstype { get; set; }
            public string username { get; set; }
        }

        public void InitData()
        {
            // Starts the fetch without awaiting it, so this returns before the list is rebound.
            GetTopUpPremi();
        }

        /// <summary>
        /// Returns ret, which is always true, so the result does not show whether the request
        /// worked. The list is rebound from the local table in every case.
        /// </summary>
        public async Task<bool> GetTopUpPremi()
        {
            // The table is emptied before the request, so a failed or non-200 reply leaves an
            // empty list instead of old rows. Any error while deleting is swallowed.
            try
            {
                Database db = new Database();
                foreach (TableTopUpPremi item in db.Connection.Table<TableTopUpPremi>().Select(p => p).ToList())
                {
                    db.Connection.Delete(item);
                }
            }
            catch { }

            bool ret = true;

            HttpRequest http = new HttpRequest();
            // The query carries the policy number and the session token. The "as" cast gives null
            // when the reply is not a RootGetlist, and that skips straight to the rebinding.
            RootGetlist jsonData = await http.RequestJSONObject(HttpRequest.RESTServices.topuppremi, HttpRequest.METHOD.GET, "listtopup", String.Format("spolno={0}&token={1}", App.CurrentUser.NOPOLIS_FORTOPUP, App.CurrentUser.TOKEN, ""), typeof(RootGetlist)) as RootGetlist;
            if (jsonData != null)
            {
                if (jsonData.STATUS == 200)
                {
                    if (jsonData.DATA != null)
                    {
                        try
                        {
                            // The table is emptied a second time right before the new rows are
                            // inserted.
                            Database db = new Database();
                            foreach (TableTopUpPremi item in db.Connection.Table<TableTopUpPremi>().Select(p => p).ToList())
                            {
                                db.Connection.Delete(item);
                            }
                        }
                        catch { }
                        // This is the server's total across all pages, not the number of rows in
                        // this reply.
                        TOTAL_ELEMENT = jsonData.DATA.totalElements;
                        foreach (Content row in jsonData.DATA.Content)
                        {
                            // For id "123", NO_PENGAJUAN becomes "TOPUP (Nomor Pengajuan : 123)".
                            // TGL_PENGAJUAN_ASLI_BGT keeps the raw DateTime because the day-first
                            // display strings do not sort in date order.
                            TableTopUpPremi data = new TableTopUpPremi()
                            {
                                NO_PENGAJUAN = "TOPUP (Nomor Pengajuan : " + row.id + ")",
                                NO_POLIS = row.spolno,
                                STATUS = row.sstatus,
                                TGL_PENGAJUAN = "Tanggal Pengajuan : " + row.createddt.ToString("dd/MM/yyyy HH:mm"),
                                NO_PENGAJUAN_ASLI = row.id,
                                TGL_PENGAJUAN_ASLI = row.createddt.ToString("dddd, dd MMMM yyyy HH:mm"),
                                SSOURCETOPUP = row.ssourcetopup,
                                FT0TFUAMT = row.ftotftuamt,
                                CLPROAMT = row.clproamt,
                                CLPROPRCNT = row.clproprcnt,
                                SPAYMENTSTAT = row.spaymentstat,
                                DPAYMENTDATE = row.dpaymentdate,
                                TGL_PENGAJUAN_ASLI_BGT = Convert.ToDateTime(row.createddt)
                            };
                            // Every insert opens its own Database instance.
                            new Database().Connection.Insert(data);
                        }
                    }
                }
                else
                {
                    // When the message is empty, no alert is shown.
                    if (!jsonData.MESSAGE.Equals(""))
                    {
                        await DisplayAlert("Top Up Premi", jsonData.MESSAGE, "Ok");
                    }
                }
            }

            DataSource = GetData();
            listNoPengajuan.SeparatorVisibility = SeparatorVisibility.Default;
            listNoPengajuan.SeparatorColor = Color.Silver;
            listNoPengajuan.HasUnevenRows = true;
            // Each row is shown by PengajuanTopUpPremiListViewCell.
            listNoPengajuan.ItemTemplate = new DataTemplate(typeof(PengajuanTopUpPremiListViewCell));
            listNoPengajuan.ItemsSource = DataSource;
            if (!listHandlersAttached)
            {
                listHandlersAttached = true;
                listNoPengajuan.Refreshing += this.listNoPengajuan_Refreshing;
                // The detail page is pushed without awaiting and gets the row as its
                // BindingContext. Clearing SelectedItem afterwards lets the same row be tapped
                // again. The clearing fires this handler once more with null, and the null check
                // ignores that call.
                listNoPengajuan.ItemSelected += (s, e) =>
                {
                    if (e.SelectedItem != null)
                    {
                        TableTopUpPremi data = e.SelectedItem as TableTopUpPremi;

                        DetailTopUpPremi frmShow = new DetailTopUpPremi();
                        Navigation.PushModalAsync(frmShow);
                        frmShow.BindingContext = data;

                    }
                    listNoPengajuan.SelectedItem = null;
                };
            }

            return ret;
        }

        /// <summary>
        /// Re-reads only the local table and does not call the server. EndRefresh stops the
        /// pull-to-refresh spinner.
        /// </summary>
        private void listNoPengajuan_Refreshing(object sender, EventArgs e)
        {
            DataSource = GetData();
            listNoPengajuan.ItemsSource = DataSource;
            listNoPengajuan.EndRefresh();
        }

        public List<TableTopUpPremi> GetData()
        {
            // Sorted newest first by the stored DateTime.
            return new Database().Connection.Table<TableTopUpPremi>().OrderByDescending(p => p.TGL_PENGAJUAN_ASLI_BGT).ToList();
        }

        public void RefreshListView()
        {
            // Gives other code a way to run the same reload as a pull-to-refresh.
            listNoPengajuan_Refreshing(listNoPengajuan, new EventArgs());
        }

        protected override bool OnBackButtonPressed()
        {
            // Closes this modal page. Returning true stops the default back handling.
            Navigation.PopModalAsync();
            return true;
        }

        /// <summary>
        /// Hides the navigation bar and back button, so closing the page depends on btnBack or the
        /// hardware back button. Font sizes scale with App.PixelRatioTextSize; with a ratio of 1.5,
        /// the header is 30.
        /// </summary>
        public FormListEform()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            lblNoDataPengajuan.FontSize = App.PixelRatioTextSize * 24;
            lblNoDataPengajuan.IsVisible = true;
            lblNoData.HeightRequest = 1000;

            lblPaging.FontSize = App.PixelRatioTextSize * 18;
            TapGestureRecognizer tapPrev = new TapGestureRecognizer();
            tapPrev.Tapped += TapPrev_Tapped;
            imgPrev.GestureRecognizers.Add(tapPrev);
            TapGestureRecognizer tapNext = new TapGestureRecognizer();
            tapNext.Tapped += TapNext_Tapped;
            imgNext.GestureRecognizers.Add(tapNext);

            layoutBack.IsVisible = true;
            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) =>
            {
                // Closes the page the same way as the hardware back button.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);

            lblNoDataPengajuan.FontSize = App.PixelRatioTextSize * 24;
            lblNoDataPengajuan.IsVisible = true;
            lblNoData.HeightRequest = 1000;

            // Records this page as App.Page.
            App.Page = this;

            txtSearch.Text = "";
            txtSearch.TextChanged += TxtSearch_TextChanged;

            btnNew.Clicked += BtnNew_Clicked;
        }

        /// <summary>
        /// Empties the NegaraPajakWNA table before the form opens, so the new form starts with no
        /// rows from an earlier one. Any error while deleting is swallowed.
        /// </summary>
        private async void BtnNew_Clicked(object sender, EventArgs e)
        {
            try
            {
                Database db = new Database();
                foreach (NegaraPajakWNA item in db.Connection.Table<NegaraPajakWNA>().Select(p => p).ToList())
                {
                    db.Connection.Delete(item);
                }
            }
            catch { }

            FromTopUpPremi frmShow = new FromTopUpPremi();
            var frmShowPage = new NavigationPage(frmShow)
            {
                Title = "e-Form",
                BarTextColor = Color.White
            };
            await App.PageHome.Navigation.PushModalAsync(frmShowPage, true);
            // Stored only after the modal push has completed.
            App.FormTopUpPremi[1] = frmShow;
        }

        /// <summary>
        /// Every keystroke re-queries the local table with the current text, under a wait dialog,
        /// and rebinds the list.
        /// </summary>
        private async void TxtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            DataSource = GetDate();
            listNoPengajuan.HasUnevenRows = true;
            listNoPengajuan.IsPullToRefreshEnabled = true;
            this.listNoPengajuan.ItemTemplate = new DataTemplate(typeof(PengajuanTopUpPremiListViewCell));
            this.listNoPengajuan.ItemsSource = DataSource;
            listNoPengajuan.EndRefresh();
            App.PageHome.HideDialog();
        }

        public List<TableTopUpPremi> GetDate()
        {
            // A case-insensitive substring match on either the submission number or the policy
            // number, newest first.
            return new Database().Connection.Table<TableTopUpPremi>().Where
            (p => p.NO_PENGAJUAN_ASLI.ToUpper().Contains(this.txtSearch.Text.ToUpper())
            || p.NO_POLIS.ToUpper().Contains(this.txtSearch.Text.ToUpper())
            ).OrderByDescending(p => p.TGL_PENGAJUAN_ASLI_BGT).ToList();
        }

        /// <summary>
        /// Moves forward one page and stops at the last. With TOTAL_PAGING 3, PAGE goes from 2 to 3
        /// and then stays at 3. With no pages, PAGE resets to 1.
        /// </summary>
        private void TapNext_Tapped(object sender, EventArgs e)
        {
            if (TOTAL_PAGING == 0)
            {
                PAGE = 1;
                return;
            }

            if (PAGE == TOTAL_PAGING) { return; }

            PAGE = PAGE + 1;
        }

        /// <summary>
        /// Moves back one page and stops at 1. Both branches lower PAGE only while it is above 1.
        /// </summary>
        private void TapPrev_Tapped(object sender, EventArgs e)
        {
            if (TOTAL_PAGING == 0)
            {
                PAGE = 1;
                return;
            }

            if (PAGE == TOTAL_PAGING && PAGE > 1)
            {
                PAGE = PAGE - 1;
                return;
            }

            if (PAGE > 1)
            {
                PAGE = PAGE - 1;
                return;
            }
        }

        /// <summary>
        /// Ceiling division by a page size of 20: 45 elements give 2 pages plus a remainder of 5,
        /// so 3 pages, while 40 give exactly 2. PAGE is then clamped to the last page. Nothing here
        /// is awaited, so the method runs synchronously.
        /// </summary>
        private async Task GetDataTotalKomplain()
        {
            var totalElementsTemp = TOTAL_ELEMENT;
            var numberOfPageTemp = totalElementsTemp / 20;
            if (totalElementsTemp % 20 != 0)
                numberOfPageTemp++;

            TOTAL_PAGING = numberOfPageTemp;

            if (TOTAL_PAGING > 0 && PAGE > TOTAL_PAGING)
            {
                PAGE = TOTAL_PAGING;
            }
        }

        public void IsServiceStop()
        {
            // While the service is running, only the logout alert appears and no local data is
            // cleared.
            if (App.SERVICE_IS_RUNNING)
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                return;
            }
            else
            {
                // The alert is not awaited, so the clearing below goes ahead while it is on
                // screen.
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
            }

            App.CARDatabase.Connection.DeleteAll<Users>();
            App.CARDatabase.Connection.DeleteAll<TableDaftar>();
            App.CARDatabase.Connection.DeleteAll<TableJaringan>();
            App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
            App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();

            Users users = new Users();
            users.TOKEN = "";
            // Overwrites user.json with a user whose token is empty.
            Utils.ServiceWellario.SaveFile(users, "user.json");
            App.TABLE_STATERKIT = new List<TableStaterKit> { };
            App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit> { };

            LogIn login = new LogIn();
            Device.BeginInvokeOnMainThread(() =>
            {
                // Putting the login page before the current root and then popping to root makes
                // login the new root page. This is marshalled to the main thread because
                // navigation must run there.
                Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                Navigation.PopToRootAsync();
            });
        }
    }
}
