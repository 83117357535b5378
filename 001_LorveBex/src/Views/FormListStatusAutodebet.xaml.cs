/*
 * Shows the auto-debit history for one policy number passed to the constructor. On each appearance
 * the page shows a wait dialog and calls GetStatus, which clears the local TableHistoryAutodebet
 * table, fetches "HistoryADPolis" for the current user's token and that number, and stores each
 * returned row with a label prefix on every field. GetData then reads the table back, newest text
 * first, and binds it to the list, where ListStatusViewCell draws each row. Pull-to-refresh
 * rereads only the local table, and the prev/next taps move a page counter kept in PAGE and
 * TOTAL_PAGING.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormListStatusAutodebet : ContentPage
    {
        /// <summary>
        /// Shaped like the stored history row, but holds TANGGAL as a DateTime rather than the
        /// prefixed text GetStatus writes.
        /// </summary>
        public class viewTableHistoryAutodebet
        {
            public int ID { get; set; }
            public string NOPOLIS { get; set; }
            public DateTime TANGGAL { get; set; }
            public string STATUS { get; set; }
            public string KETERANGAN { get; set; }
        }
        /// <summary>
        /// Each enumeration runs a new query over every TableHistoryAutodebet row, through
        /// App.CARDatabase rather than a fresh Database instance.
        /// </summary>
        public static IEnumerable<TableHistoryAutodebet> TABLE_STATUS_AUTODEBET
        {
            get
            {
                return App.CARDatabase.Connection.Table<TableHistoryAutodebet>().Select(p => p);
            }
        }

        /// <summary>
        /// List row template: four labels stacked vertically, bound by property name to the item's
        /// NOPOLIS, TANGGAL, STATUS and KETERANGAN; the stored values already carry their captions,
        /// so the cell adds none.
        /// </summary>
        public class ListStatusViewCell : ViewCell
        {
            ExtendLabel lblNoPolis;
            ExtendLabel lblTglPengajuan;
            ExtendLabel lblStatus;
            ExtendLabel lblKeterangan;

            protected override void OnAppearing()
            {
                base.OnAppearing();

            }

            public ListStatusViewCell()
            {
                lblNoPolis = new Controls.ExtendLabel() { FontSize = App.RatioTextSize, TextColor = Color.Black };
                // The binding path must match the item's property name exactly; a misspelt name
                // shows an empty label instead of failing.
                lblNoPolis.SetBinding(Label.TextProperty, "NOPOLIS");

                lblTglPengajuan = new Controls.ExtendLabel() { FontSize = App.RatioTextSize, TextColor = Color.Black };
                lblTglPengajuan.SetBinding(Label.TextProperty, "TANGGAL");

                lblStatus = new Controls.ExtendLabel() { FontSize = App.RatioTextSize, TextColor = Color.Black };
                lblStatus.SetBinding(Label.TextProperty, "STATUS");

                lblKeterangan = new Controls.ExtendLabel() { FontSize = App.RatioTextSize, TextColor = Color.Black };
                lblKeterangan.SetBinding(Label.TextProperty, "KETERANGAN");


                // The inner stack adds a 10-unit left indent on top of the outer stack's 10-unit
                // side padding.
                var content = new StackLayout
                {
                    Padding = new Thickness(10, 0,0,0),
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = {
                        lblNoPolis,
                        lblTglPengajuan,
                        lblStatus,
                        lblKeterangan
                    }
                };

                var layoutRoot = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(10,5,10,5),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = {
                        content
                    }
                };
                View = layoutRoot;
            }
        }

        List<TableHistoryAutodebet> DataSource;
        public string nopolis_global;
        /// <summary>
        /// Starts at 1; the tap handlers keep it between 1 and TOTAL_PAGING whenever TOTAL_PAGING
        /// is non-zero.
        /// </summary>
        private int PAGE { get; set; }
        private int TOTAL_PAGING { get; set; } 

        public FormListStatusAutodebet (string nopolis)
		{
            // Set before InitializeComponent so the page counter has its first value before any of
            // the page's own code runs.
            PAGE = 1;
            InitializeComponent();

            // Sent as NoPolis in every GetStatus request for this page's lifetime.
            nopolis_global = nopolis;

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            // The system bar is hidden, so btnBack's tap handler is the on-screen way out and
            // closes this page as a modal.
            NavigationPage.SetHasNavigationBar(this, false);


            layoutBack.IsVisible = true;
            TapGestureRecognizer tap_back = new TapGestureRecognizer();
            tap_back.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tap_back);
            lblPaging.FontSize = App.PixelRatioTextSize * 18;

            TapGestureRecognizer img_prev_tap = new TapGestureRecognizer();
            img_prev_tap.Tapped += TapPrev_Tapped;
            imgPrev.GestureRecognizers.Add(img_prev_tap);

            TapGestureRecognizer img_next_tap = new TapGestureRecognizer();
            img_next_tap.Tapped += TapNext_Tapped;
            imgNext.GestureRecognizers.Add(img_next_tap);

            lblNoData.HeightRequest = 1000;
            lblNoDataKomplain.FontSize = App.PixelRatioTextSize * 24;
            lblNoDataKomplain.IsVisible = true;

            // Registers this instance as the app's current page.
            App.Page = this;
        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            // Returning true tells the platform the hardware back press is handled, so only the
            // modal pop runs.
            return true;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();


            // The wait dialog stays up until GetStatus finishes, including any alert it awaits.
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data.");
            await GetStatus();
            App.PageHome.HideDialog();

            // Only on Android 15 or later; the page is moved down by the status bar height so
            // content is not drawn under it.
            if ((Device.RuntimePlatform == "Android" && DeviceInfo.Version.Major >= 15)) //Android Versi 15 keatas
            {
                // Falls back to 24 when no IStatusBarService implementation is registered.
                int StatusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // Padding is only set while the top padding is below 10, so later appearances keep
                // whatever padding is already there.
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, StatusBarHeight, 0, 0);
                }
            }
        }

        public void InitData()
        {
            GetStatus();
            
        }

        /// <summary>
        /// Always returns true. The caller learns the outcome only from the list contents or the
        /// alert shown.
        /// </summary>
        public async Task<bool> GetStatus()
        {
            bool ret = true;
            // Clears the cached history before the request, so a failed call leaves the table
            // empty. Database errors here are swallowed.
            try
            {
                Utils.Database db = new Utils.Database();
                var data_ = db.Connection.Table<TableHistoryAutodebet>().Select(p => p).ToList();
                foreach (var x in data_)
                {
                    db.Connection.Delete(x);
                }
            }
            catch { }

            // The query string carries the session token and the policy number, e.g.
            // Token=abc&NoPolis=123.
            ModelResHistoryADPolis response = await new HttpRequest().RequestJSONObject(
                    HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "HistoryADPolis",
                    string.Format("Token={0}&NoPolis={1}", App.CurrentUser.TOKEN, nopolis_global, ""),
                    typeof(ModelResHistoryADPolis)
                ) as ModelResHistoryADPolis;

            if (response != null)
            {
                // STATUS "0" means the data can be stored. "1" shows the server message, "2" shows
                // a token alert, and any other value shows nothing.
                if (response.STATUS == "0")
                {
                    try
                    {
                        Utils.Database db = new Utils.Database();
                        var data_ = db.Connection.Table<TableHistoryAutodebet>().Select(p => p).ToList();
                        foreach (var x in data_)
                        {
                            db.Connection.Delete(x);
                        }
                    }
                    catch { }


                    foreach (var content in response.DATA)
                    {
                        // Each field is stored with its caption already prepended, e.g. STATUS
                        // "Aktif" is stored as "Status : Aktif".
                        var obj = new TableHistoryAutodebet()
                        {
                            KETERANGAN = "Keterangan : " + content.KETERANGAN,
                            NOPOLIS = "No Polis : " + content.NOPOLIS,
                            STATUS = "Status : " + content.STATUS,
                            TANGGAL = "Tanggal Pengajuan : " + content.TANGGAL
                        };
                        var db = new Database();
                        db.Connection.Insert(obj);
                    }

                    // Rows are read back from the table, not taken from the response, so the list
                    // shows exactly what was inserted.
                    DataSource = GetData();

                    listViewStatus.SeparatorVisibility = SeparatorVisibility.Default;
                    listViewStatus.SeparatorColor = Color.Silver;
                    listViewStatus.HasUnevenRows = true;
                    // The cell type is set as a template, so the list creates one
                    // ListStatusViewCell per visible row.
                    listViewStatus.ItemTemplate = new DataTemplate(typeof(ListStatusViewCell));
                    listViewStatus.ItemsSource = DataSource;

                    listViewStatus.Refreshing += ListViewStatus_Refreshing;
                    listViewStatus.ItemSelected += (s, e) =>
                    {
                        var item = e.SelectedItem;
                        // Clearing the selection right away keeps rows from staying highlighted
                        // after a tap.
                        listViewStatus.SelectedItem = null;
                    };
                }
                else if (response.STATUS == "1")
                {
                    await DisplayAlert("Status e-Autodebet", response.MESSAGE, "Ok");

                }
                else if (response.STATUS == "2")
                {
                    await DisplayAlert("Status e-Autodebet", "Token not valid", "Ok");
                }

            }
            else
            {
                await DisplayAlert("Status e-Autodebet", "Kendala teknis, harap coba kembali beberapa saat lagi.", "Ok");
            }

            return ret;
        }

        public List<TableHistoryAutodebet> GetData()
        {
            var database = new Database();

            var table = database.Connection.Table<TableHistoryAutodebet>();
            // TANGGAL holds the prefixed text, so the sort is by string, not by date; rows come
            // out by the text after "Tanggal Pengajuan : ", highest first.
            return table.OrderByDescending(p => p.TANGGAL).ToList();
        }

        private async void TapNext_Tapped(object sender, EventArgs e)
        {
            // With no page count the counter is reset to 1 and no other change is made.
            if (TOTAL_PAGING == 0)
            {
                PAGE = 1;
                return;
            }

            // Stops at the last page, e.g. with TOTAL_PAGING 3 a tap on page 3 leaves PAGE at 3.
            if (PAGE == TOTAL_PAGING)
            {
                return;
            }
            PAGE = PAGE + 1;
            

           
        }

        private async void TapPrev_Tapped(object sender, EventArgs e)
        {
            if (TOTAL_PAGING == 0)
            {
                PAGE = 1;
                return;
            }

            // Both branches step back by one whenever PAGE is above 1, so page 1 stays at 1.
            if (PAGE == TOTAL_PAGING && PAGE > 1)
            {
                PAGE = PAGE - 1;
            }
            else if(PAGE > 1)
            {
                PAGE = PAGE - 1;
            }
            
        }

        /// <summary>
        /// Rereads only the local table; no server request is made, so a refresh shows what the
        /// last GetStatus stored.
        /// </summary>
        private void ListViewStatus_Refreshing(object sender, EventArgs e)
        {
            DataSource = GetData();
            listViewStatus.ItemsSource = DataSource;
            // Ends the list's refresh indicator once the new source is set.
            listViewStatus.EndRefresh();
        }
    }
}
