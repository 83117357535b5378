/*
 * Shows the current user's stater-kit records as a paged list, filtered by a status drop-down and
 * an optional date filter. Most reloads go through GetDataTotalStaterKit: it fetches per-status
 * totals from the "TotalStaterKit" REST call into StaterKitStatus and recomputes paging. It then
 * has GetStokStaterKit replace the local TableStaterKit rows, and their drafts, with one page of
 * records for the selected status. Finally InitData reads those local rows through
 * ListStaterKitData.GetData and binds them to the list. PAGE, TOTAL_PAGING and StaterKitStatus are
 * shared by all handlers, and InitPaging keeps PAGE inside the page count. When the server reports
 * the session as invalid, the current user is cleared; unless a service is running, local data is
 * also wiped and the app returns to a LogIn page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using EAF.Utils;
using LorveBex.Utils;
using LorveBex.Controls;
using LorveBex.Utils.Tables;
using LorveBex.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    public partial class FormStaterKit : ContentPage
    {
        /// <summary>
        /// Each read builds a fresh query over every TableStaterKit row in the local database; the
        /// identity Select yields the rows unchanged. UpdateStokByDatabase counts these rows by
        /// STATUS.
        /// </summary>
        public static IEnumerable<LorveBex.Utils.Tables.TableStaterKit> TABLE_STATERKIT
        {
            get { return App.CARDatabase.Connection.Table<TableStaterKit>().Select(p => { return p; }); }
        }
        /// <summary>
        /// One-based page number sent to the server. Status changes reset it to 1, and InitPaging
        /// clamps it to TOTAL_PAGING.
        /// </summary>
        private int PAGE { get; set; }
        /// <summary>
        /// Number of 20-row pages for the selected status, as computed by InitPaging; 0 when that
        /// status has no records.
        /// </summary>
        private int TOTAL_PAGING { get; set; }

        /// <summary>
        /// The constructor replaces this instance with the ListView that is actually added to
        /// IsiContent.
        /// </summary>
        private ListView listViewStaterKit = new ListView(ListViewCachingStrategy.RecycleElement);

		private DropDown dropDown;
		/// <summary>
		/// Last list returned by ListStaterKitData.GetData. It is null until InitData first runs
		/// and is bound as the list's ItemsSource.
		/// </summary>
		private IEnumerable<ViewListStaterKit> DataSource;
        /// <summary>
        /// Record count per status code, keyed 0 (Stok), 1 (Booking) and 6 (Transfer), following
        /// the labels built in UpdateStok. It is replaced wholesale by the server's dictionary.
        /// UpdateStok and InitPaging index those three keys directly, so a dictionary missing one
        /// of them throws KeyNotFoundException.
        /// </summary>
        public Dictionary<int, int> StaterKitStatus = new Dictionary<int, int>();
        /// <summary>
        /// Date filter whose IsToggle and Date are passed to ListStaterKitData.GetData, so it
        /// filters only rows already stored locally.
        /// </summary>
        private DropDownEdit dateEdit;

        public FormStaterKit()
        {
            PAGE = 1;
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // The built-in navigation bar is hidden; btnBack inside layoutBack provides the back
            // action instead.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            layoutBack.IsVisible = true;

            // Sizes scale with App.PixelRatioTextSize; for example, a ratio of 1.5 gives the
            // header a font size of 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            btnMenuBeli.FontSize = App.PixelRatioTextSize * 18;
            btnMenuTransfer.FontSize = App.PixelRatioTextSize * 18;
            lblPaging.FontSize = App.PixelRatioTextSize * 18;

            TapGestureRecognizer tapPrev = new TapGestureRecognizer();
            tapPrev.Tapped += TapPrev_Tapped;
            imgPrev.GestureRecognizers.Add(tapPrev);

            TapGestureRecognizer tapNext = new TapGestureRecognizer();
            tapNext.Tapped += TapNext_Tapped;
            imgNext.GestureRecognizers.Add(tapNext);

            lblNoDataStaterKit.FontSize = App.PixelRatioTextSize * 24;
            lblNoDataStaterKit.IsVisible = true;
            CriteriaFilter.Padding = new Thickness(10);

            #region Toolbar Item
            // The handlers wired below look these items up by position, so "Beli" must stay at
            // index 0 and "Transfer" at index 1.
            this.ToolbarItems.Add(new ToolbarItem()
            {
                Text = "Beli",
                Order = ToolbarItemOrder.Primary
            });
            this.ToolbarItems.Add(new ToolbarItem()
            {
                Text = "Transfer",
                Order = ToolbarItemOrder.Primary
            });

            this.ToolbarItems[0].Clicked += BeliStaterKit_Clicked;
            this.ToolbarItems[1].Clicked += TransferStaterKit_Clicked;

            btnMenuBeli.Clicked += BeliStaterKit_Clicked;
            btnMenuTransfer.Clicked += TransferStaterKit_Clicked;
            #endregion

            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            tapBack.Tapped += TapBackButton_Tapped;
            btnBack.GestureRecognizers.Add(tapBack);

            // Zero counts for the three keys let UpdateStok build labels, and InitPaging divide,
            // before any server response arrives.
            StaterKitStatus = new Dictionary<int, int>();
            StaterKitStatus.Add(0, 0);
            StaterKitStatus.Add(1, 0);
            StaterKitStatus.Add(6, 0);

            cboStatus.DialogTitle = "Sort Status Stok";
            // The drop-down items must exist before SelectedIndex is set. ValueChanged is
            // subscribed only afterwards, so this first assignment does not reach
            // DropDown_ValueChanged and start a server fetch.
            UpdateStok();
            cboStatus.SelectedIndex = 0;
            cboStatus.ValueChanged += DropDown_ValueChanged;
            dateEdit = new DropDownEdit(this) { HorizontalOptions = LayoutOptions.EndAndExpand };
            // A date change reloads only while the filter is switched on. Turning the toggle on or
            // off always reloads. Both paths call InitData, which re-reads local rows without
            // contacting the server.
            dateEdit.ValueChanged += async (s, e) =>
            {
                if (dateEdit.IsToggle)
                {
                    await InitData();
                }
            };
            dateEdit.ToggleChanged += async (s, e) => { await InitData(); };

            lblNoData.HeightRequest = 1000;

            App.Page = this;

            listViewStaterKit = new ListView() { VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.White };
            listViewStaterKit.SeparatorVisibility = SeparatorVisibility.Default;
            listViewStaterKit.SeparatorColor = Color.Silver;
            listViewStaterKit.HasUnevenRows = true;
            listViewStaterKit.ItemTemplate = new DataTemplate(typeof(StaterKitListViewCell));
            // DataSource is still null here; InitData sets the real items later.
            listViewStaterKit.ItemsSource = DataSource;

            IsiContent.Children.Add(listViewStaterKit);

            listViewStaterKit.Refreshing += ListViewStaterKit_Refreshing;
            // Clearing the selection keeps a tapped row from staying highlighted, so the same row
            // can be tapped again.
            listViewStaterKit.ItemSelected += (s, e) =>
            {
                listViewStaterKit.SelectedItem = null;
            };

            btnRefresh.Clicked += BtnRefresh_Clicked;
        }

        private void TapBackButton_Tapped(object sender, EventArgs e)
        {
            // Not awaited. It closes this page as a modal page.
            this.Navigation.PopModalAsync();
        }

        /// <summary>
        /// With no pages it goes back to page 1 and still reloads. On the last page it does
        /// nothing; otherwise it advances. For example, with TOTAL_PAGING 3, page 2 becomes 3 and
        /// page 3 stays put without a request. Each move refetches the totals as well as the page.
        /// </summary>
        private async void TapNext_Tapped(object sender, EventArgs e)
        {
            if (TOTAL_PAGING == 0)
            {
                PAGE = 1;
            }
            else
            {
                if (PAGE == TOTAL_PAGING)
                {
                    return;
                }
                PAGE++;
            }

            await GetDataTotalStaterKit();
        }

        /// <summary>
        /// Both decrement branches have the same effect: any page above 1 steps back by one, and
        /// page 1 returns without reloading. With no pages it resets to 1 and reloads.
        /// </summary>
        private async void TapPrev_Tapped(object sender, EventArgs e)
        {
            if (TOTAL_PAGING == 0)
            {
                PAGE = 1;
            }
            else
            {
                if (PAGE == TOTAL_PAGING && PAGE > 1)
                {
                    PAGE--;
                }
                else if (PAGE > 1)
                {
                    PAGE--;
                }
                else
                {
                    return;
                }
            }

            await GetDataTotalStaterKit();
        }

        /// <summary>
        /// Builds the drop-down labels from the server totals. Keys are drop-down indexes 0 to 3,
        /// which map to status codes 0, 1 and 6 plus their sum. Counts use the "n0" format and any
        /// comma is replaced with a dot; for example, 1234 shown as "1,234" becomes "Stok (1.234)".
        /// "Semua" adds only keys 0, 1 and 6, so any other key from the server is left out.
        /// </summary>
        protected void UpdateStok()
        {
            Dictionary<int, string> All = new Dictionary<int, string>();
            int[] AllStatus = { 0, 1, 6 };

            All.Add(0, "Stok (" + StaterKitStatus[0].ToString("n0").Replace(",", ".") + ")");
            All.Add(1, "Booking (" + StaterKitStatus[1].ToString("n0").Replace(",", ".") + ")");
            All.Add(2, "Transfer (" + StaterKitStatus[6].ToString("n0").Replace(",", ".") + ")");
            All.Add(3, "Semua (" + StaterKitStatus.Where(p => AllStatus.Contains(p.Key)).Sum(p => p.Value).ToString("n0").Replace(",", ".") + ")");
            cboStatus.ItemSource = All;
        }

        /// <summary>
        /// Same labels as UpdateStok, but the currently selected status counts rows in the local
        /// table rather than using the server totals. GetStokStaterKit empties that table before
        /// storing a page, so the local count covers only the rows from the last fetch.
        /// </summary>
        public void UpdateStokByDatabase()
        {
            var stk = TABLE_STATERKIT.Select(p => { return p; });
            Dictionary<int, string> All = new Dictionary<int, string>();
            int[] AllStatus = { 0, 1, 6 };

            if (cboStatus.SelectedIndex == 0)
            {
                All.Add(0, "Stok (" + stk.Where(p => p.STATUS == 0).Count().ToString("n0").Replace(",", ".") + ")");
            }
            else
            {
                All.Add(0, "Stok (" + StaterKitStatus[0].ToString("n0").Replace(",", ".") + ")");
            }

            if (cboStatus.SelectedIndex == 1)
            {
                All.Add(1, "Booking (" + stk.Where(p => p.STATUS == 1).Count().ToString("n0").Replace(",", ".") + ")");
            }
            else
            {
                All.Add(1, "Booking (" + StaterKitStatus[1].ToString("n0").Replace(",", ".") + ")");
            }

            if (cboStatus.SelectedIndex == 2)
            {
                All.Add(2, "Transfer (" + stk.Where(p => p.STATUS == 6).Count().ToString("n0").Replace(",", ".") + ")");
            }
            else
            {
                All.Add(2, "Transfer (" + StaterKitStatus[6].ToString("n0").Replace(",", ".") + ")");
            }
            
            // "Semua" always uses the server totals, whichever status is selected.
            All.Add(3, "Semua (" + StaterKitStatus.Where(p => AllStatus.Contains(p.Key)).Sum(p => p.Value).ToString("n0").Replace(",", ".") + ")");
            cboStatus.ItemSource = All;
        }

        private async void BtnRefresh_Clicked(object sender, EventArgs e)
        {
            // The button reuses the list's Refreshing handler, so both trigger the same full
            // reload.
            ListViewStaterKit_Refreshing(listViewStaterKit, new EventArgs());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The wait dialog opened here is closed when GetDataTotalStaterKit finishes.
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data.");
            // A one-shot timer starts the load one second after the page appears. Returning false
            // stops it from repeating. The inner Task only posts the load back to the main thread,
            // where UI and dialog calls run.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                Task t = new Task(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await GetDataTotalStaterKit();
                    });
                });
                t.Start();
                return false;
            });

            // Applies only on Android with a major OS version of 15 or higher. When
            // IStatusBarService is not registered, the ?? falls back to a height of 24.
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android && DeviceInfo.Version.Major >= 15)
            {
                // Ensure status bar height is non-zero
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;

                // A top padding of 10 or more is kept as it is. A smaller one is replaced, not
                // added to, so appearing again does not stack padding.
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        /// <summary>
        /// Main reload path, used by OnAppearing, the paging arrows, the status drop-down and
        /// refresh. The order matters: totals come first, then paging, then the page fetch into the
        /// local table, then labels, then binding from local data.
        /// </summary>
        private async Task GetDataTotalStaterKit()
        {
            lblNoData.IsVisible = false;
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data.");
            // Without a logged-in user nothing is fetched and the list keeps whatever it showed
            // before.
            if (App.CurrentUser == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            var rest = new HttpRequest();
            // The result is cast with as, so a failed request or a different response type gives
            // null and takes the else branch.
            var data = await rest.RequestJSONObject(HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "TotalStaterKit", String.Format("Token={0}", App.CurrentUser.TOKEN), typeof(BindingTotalStaterkitViewModel)) as BindingTotalStaterkitViewModel;

            if (data != null)
            {
                // The counts are replaced before InitPaging so that PAGE is clamped against the
                // new totals before it is sent in the page request.
                StaterKitStatus = data.StaterKitStatus;
                InitPaging();
                
                // Turns the drop-down index into the server status code: 0→0, 1→1, 2→6, 3→7. For
                // example, "Transfer" (index 2) requests status 6, and "Semua" requests 7. An
                // index outside 0 to 3, such as -1, is sent unchanged.
                int _Status = 0;
                int.TryParse(Convert.ToString(cboStatus.SelectedIndex), out _Status);
                switch (_Status)
                {
                    case 0: _Status = 0; break;
                    case 1: _Status = 1; break;
                    case 2: _Status = 6; break;
                    case 3: _Status = 7; break;
                }

                await GetStokStaterKit(PAGE, _Status);
                UpdateStok();
                await InitData();
            }
            else
            {
                // Zeroed counts keep UpdateStok and InitPaging working after a failed totals
                // request. The list is hidden in favour of lblNoData.
                StaterKitStatus = new Dictionary<int, int>();
                StaterKitStatus.Add(0, 0);
                StaterKitStatus.Add(1, 0);
                StaterKitStatus.Add(6, 0);
                lblNoData.IsVisible = true;
                listViewStaterKit.IsVisible = false;
                UpdateStok();
            }

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Fetches one page of records for a server status code and stores it in the local
        /// database.
        /// </summary>
        private async Task GetStokStaterKit(int Page, int Status)
        {
            var rest = new HttpRequest();
            var all = await rest.RequestJSONObject(HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "StaterKitPage", String.Format("Token={0}&Page={1}&StatusStaterKit={2}", App.CurrentUser.TOKEN, Page, Status), typeof(BindingStaterkitViewModel)) as BindingStaterkitViewModel;

            // Every local TableStaterKit row is deleted before the response is checked. After a
            // null response the table stays empty and InitData shows no data.
            foreach (var d in App.CARDatabase.Connection.Table<TableStaterKit>().Select(p => { return p; }))
            {
                App.CARDatabase.Connection.Delete(d);
            }

            if (all != null)
            {
                if (all.Result != null)
                {
                    // Status false means the server rejected the token: the user has signed in on
                    // another device.
                    if (!all.Status)
                    {
                        App.Page = this;
                        App.CurrentUser = null;

                        // In both cases App.CurrentUser becomes null, so later calls to
                        // GetDataTotalStaterKit stop at its user check.
                        if (LorveBex.App.SERVICE_IS_RUNNING == true) //jika LogOut
                        {
                            await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                        }
                        else //jika Login
                        {
                            await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                            // Clears every local table this flow fills and saves user.json with an
                            // empty TOKEN. The in-memory App lists are also reset so nothing
                            // cached survives.
                            App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.Users>();
                            App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                            App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                            App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                            App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                            ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");
                            App.TABLE_STATERKIT = new List<TableStaterKit>();
                            App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                            var login = new LogIn();
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // Putting LogIn beneath the current root and then popping to root
                                // makes LogIn the only page left on this navigation stack.
                                this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                                this.Navigation.PopToRootAsync();
                            });
                        }
                    }
                    else
                    {
                        // Upserts each record by ID_STATERKIT. Because the table was just emptied,
                        // a row is found here only if the same IdStaterkit appeared earlier in
                        // this response; the later record then updates it.
                        foreach (var staterKit in all.Result)
                        {
                            var lastData = App.CARDatabase.Connection.Table<TableStaterKit>()
                            .Where(p => p.ID_STATERKIT == staterKit.IdStaterkit)
                            .FirstOrDefault();

                            if (lastData == null) //insert
                            {
                                // Server status 8 is stored as 4, and every other value is kept;
                                // for example, 8→4 and 6→6. Dates are stored as "yyyy/MM/dd"
                                // strings.
                                var data = new TableStaterKit
                                {
                                    ID_STATERKIT = staterKit.IdStaterkit,
                                    STATUS = staterKit.Status == 8 ? 4 : staterKit.Status,
                                    PIN_LOGIN = staterKit.PINLogin,
                                    TGL_STATERKIT = staterKit.TglStaterKit.ToString("yyyy/MM/dd"),
                                    NAMA_BOOKING = staterKit.NamaBooking,
                                    DATA_DRAFT = staterKit.DataDraft,
                                    ID_SPAJ = staterKit.IdSpaj,
                                    NO_TRANSAKSI = staterKit.NoTransaksi,
                                    ID_TUJUAN_TRANSFER = staterKit.IdTujuanTransfer,
                                    NO_VA = staterKit.NoVA,
                                    MESSAGE_PENDING = staterKit.MessagePending,
                                    APPROVAL_AAJI = staterKit.ApprovalAAJI,
                                    NAMA_TRANSFER = staterKit.NamaTujuanTransfer,
                                    NO_SPAJ_VALID = staterKit.NoSPAJValid,
                                    TGL_PERTAMA_SUBMIT = staterKit.TglPertamaSubmit.ToString("yyyy/MM/dd"),
                                    PROMO = staterKit.promo,
                                };

                                App.CARDatabase.Connection.Insert(data);

                                // DATA_DRAFT holds Base64 of UTF-8 JSON. The same JSON is read
                                // twice: once as a TableDaftar that replaces the draft with the
                                // matching IDSTATERKIT, and once as DetailPenerimaManfaat for its
                                // beneficiary list.
                                if (data.DATA_DRAFT != "")
                                {
                                    var bytes = Convert.FromBase64String(data.DATA_DRAFT);
                                    var decoded = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                                    var draft = JsonConvert.DeserializeObject(decoded, typeof(TableDaftar)) as TableDaftar;
                                    var oldDraft = App.CARDatabase.Connection.Table<TableDaftar>().Where(p => p.IDSTATERKIT == data.ID_STATERKIT).FirstOrDefault();
                                    if (oldDraft != null)
                                    {
                                        App.CARDatabase.Connection.Delete(oldDraft);
                                    }
                                    App.CARDatabase.Connection.Insert(draft);

                                    // Beneficiaries already stored for this ID_SPAJ are removed
                                    // first, so the draft's list replaces them rather than adding
                                    // to them.
                                    var oldSambutan = App.CARDatabase.Connection.Table<PenerimaManfaat>().Where(p => p.NOSPAJ == data.ID_SPAJ).ToList();
                                    foreach (var f in oldSambutan)
                                    {
                                        App.CARDatabase.Connection.Delete(f);
                                    }

                                    var detail = new DetailPenerimaManfaat();
                                    detail = JsonConvert.DeserializeObject(decoded, typeof(DetailPenerimaManfaat)) as DetailPenerimaManfaat;
                                    // Any exception while inserting beneficiaries is swallowed,
                                    // including one from a null PENERIMA_MANFAAT list. Rows
                                    // inserted before the failure remain, and the old rows are
                                    // already deleted.
                                    try
                                    {
                                        if (detail != null)
                                        {
                                            foreach (var a in detail.PENERIMA_MANFAAT)
                                            {
                                                App.CARDatabase.Connection.Insert(a);
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }
                            else //update
                            {
                                // Only these fields are refreshed. ID_STATERKIT, TGL_STATERKIT,
                                // NAMA_BOOKING, NO_TRANSAKSI and ID_TUJUAN_TRANSFER keep the
                                // values from the first insert.
                                lastData.DATA_DRAFT = staterKit.DataDraft;
                                lastData.STATUS = (staterKit.Status == 8) ? 4 : staterKit.Status;
                                lastData.NO_VA = staterKit.NoVA;
                                lastData.MESSAGE_PENDING = staterKit.MessagePending;
                                lastData.APPROVAL_AAJI = staterKit.ApprovalAAJI;
                                lastData.ID_SPAJ = staterKit.IdSpaj;
                                lastData.PIN_LOGIN = staterKit.PINLogin;
                                lastData.NAMA_TRANSFER = staterKit.NamaTujuanTransfer;
                                lastData.NO_SPAJ_VALID = staterKit.NoSPAJValid;
                                lastData.TGL_PERTAMA_SUBMIT = staterKit.TglPertamaSubmit.ToString("yyyy/MM/dd");
                                lastData.PROMO = staterKit.promo;

                                if (lastData.DATA_DRAFT != "")
                                {
                                    var bytes = Convert.FromBase64String(lastData.DATA_DRAFT);
                                    var decoded = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                                    var draft = JsonConvert.DeserializeObject(decoded, typeof(TableDaftar)) as TableDaftar;
                                    var oldDraft = App.CARDatabase.Connection.Table<TableDaftar>().Where(p => p.IDSTATERKIT == lastData.ID_STATERKIT).FirstOrDefault();
                                    if (oldDraft != null)
                                    {
                                        App.CARDatabase.Connection.Delete(oldDraft);
                                    }
                                    App.CARDatabase.Connection.Insert(draft);

                                    var oldSambutan = App.CARDatabase.Connection.Table<PenerimaManfaat>().Where(p => p.NOSPAJ == lastData.ID_SPAJ).ToList();
                                    foreach (var f in oldSambutan)
                                    {
                                        App.CARDatabase.Connection.Delete(f);
                                    }

                                    var detail = new DetailPenerimaManfaat();
                                    detail = JsonConvert.DeserializeObject(decoded, typeof(DetailPenerimaManfaat)) as DetailPenerimaManfaat;
                                    try
                                    {
                                        if (detail != null)
                                        {
                                            foreach (var a in detail.PENERIMA_MANFAAT)
                                            {
                                                App.CARDatabase.Connection.Insert(a);
                                            }
                                        }
                                    }
                                    catch { }
                                }
                                // The row is written back after its draft and beneficiaries have
                                // been replaced.
                                App.CARDatabase.Connection.Update(lastData);
                            }
                        }
                    }
                }
                else
                {
                    // A response with no Result still goes through the session check. If Status is
                    // true, nothing is stored and the local table stays empty.
                    if (!all.Status)
                    {
                        App.Page = this;
                        App.CurrentUser = null;

                        if (LorveBex.App.SERVICE_IS_RUNNING == true) //jika LogOut
                        {
                            await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                        }
                        else //jika Login
                        {
                            await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");

                            App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.Users>();
                            App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                            App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                            App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                            App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                            ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");
                            App.TABLE_STATERKIT = new List<TableStaterKit>();
                            App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                            var login = new LogIn();
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                                this.Navigation.PopToRootAsync();
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The page is reset because page counts differ per status. For example, page 4 of "Stok"
        /// may not exist under "Booking".
        /// </summary>
        private async void DropDown_ValueChanged(object sender, EventArgs e)
        {
            PAGE = 1;
            await GetDataTotalStaterKit();
        }

        private bool UpdateDataDaftar()
        {
            return false;
        }

        private async void ListViewStaterKit_Refreshing(object sender, EventArgs e)
        {
            await GetDataTotalStaterKit();
        }

        private void TransferStaterKit_Clicked(object sender, EventArgs e)
        {
            // Pushed modally inside a NavigationPage so the transfer form has its own navigation
            // stack. Not awaited.
            var tf = new FormTransferStaterKitPaging();
            this.Navigation.PushModalAsync(new NavigationPage(tf));
        }

        private async void BeliStaterKit_Clicked(object sender, EventArgs e)
        {
            var rest = new HttpRequest();
            // Asks the server, for the current date, whether the STATUSAAJI check applies. A
            // response of "0" skips the check. Any other value, including a null response,
            // enforces it.
            var response = await rest.RequestJSONObject(HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "ParameterAAJI", String.Format("Tanggal={0}", DateTime.Now), typeof(string)) as string;

            if (response != ("0"))
            {
                if (App.CurrentUser.STATUSAAJI == null)
                {

                    await this.DisplayAlert("3iWellario", "Anda tidak bisa akses menu ini karena belum terdaftar sebagai agen AAJI.", "Ok");
                    return;
                }
                else
                {
                    // Only the value "1" passes. For example, "0" or "2" shows the same refusal as
                    // null does.
                    if (App.CurrentUser.STATUSAAJI != "1")
                    {
                        await this.DisplayAlert("3iWellario", "Anda tidak bisa akses menu ini karena belum terdaftar sebagai agen AAJI.", "Ok");
                        return;
                    }
                }
            }
            var fb = new FormBeliStaterKit();
            // Pushed modally without a NavigationPage wrapper. Not awaited.
            this.Navigation.PushModalAsync(fb);
        }

        /// <summary>
        /// Works out the page count for the selected status with 20 records per page, rounding up.
        /// For example, 45 records give 45/20 = 2 with a remainder of 5, so 3 pages; 40 give 2
        /// pages; 0 give 0. An index outside 0 to 3 leaves TOTAL_PAGING unchanged.
        /// </summary>
        public void InitPaging()
        {
            int Status = (int)cboStatus.SelectedIndex;
            switch (Status)
            {
                case 0: //STATUS INI STOK
                    int totPageAva = 0;
                    totPageAva = StaterKitStatus[0] / 20;
                    if (StaterKitStatus[0] % 20 != 0)
                    {
                        totPageAva++;
                    }
                    TOTAL_PAGING = totPageAva;
                    break;

                case 1: //STATUS INI BOOKING
                    int totPageBok = 0;
                    totPageBok = StaterKitStatus[1] / 20;
                    if (StaterKitStatus[1] % 20 != 0)
                    {
                        totPageBok++;
                    }
                    TOTAL_PAGING = totPageBok;
                    break;

                case 2: //STATUS INI TRANSFER
                    int totPageDel = 0;
                    totPageDel = StaterKitStatus[6] / 20;
                    if (StaterKitStatus[6] % 20 != 0)
                    {
                        totPageDel++;
                    }
                    TOTAL_PAGING = totPageDel;
                    break;

                case 3: //ALL STATUS
                    // "Semua" pages over the sum of the three counts; for example, 10 + 5 + 30 =
                    // 45 gives 3 pages.
                    int total = StaterKitStatus[0] + StaterKitStatus[1] + StaterKitStatus[6];
                    int totPageAll = 0;
                    totPageAll = total / 20;
                    if (total % 20 != 0)
                    {
                        totPageAll++;
                    }
                    TOTAL_PAGING = totPageAll;
                    break;
            }

            // Clamps PAGE when totals shrink; for example, page 3 with a new total of 2 pages
            // becomes page 2. With no pages PAGE is left as it is, and the arrow handlers reset it
            // to 1.
            if (TOTAL_PAGING > 0 && PAGE > TOTAL_PAGING)
            {
                PAGE = TOTAL_PAGING;
            }
        }

        /// <summary>
        /// Rebinds the list from local data only. The read runs off the UI thread, and binding
        /// happens after the await. It is also called directly by the date filter, with no server
        /// request.
        /// </summary>
        public async Task InitData()
        {
            InitPaging();
            List<ViewListStaterKit> data = null;
            await Task.Run(() =>
            {
                data = ListStaterKitData.GetData(cboStatus.SelectedIndex, dateEdit.IsToggle, dateEdit.Date);
                DataSource = data;
            });

            listViewStaterKit.ItemsSource = DataSource;
            listViewStaterKit.EndRefresh();

            // The paging bar appears only with two or more pages; for example, "Halaman 2 - 3".
            if (TOTAL_PAGING <= 1)
            {
                layoutPaging.IsVisible = false;
            }
            else
            {
                layoutPaging.IsVisible = true;
                lblPaging.Text = "Halaman " + PAGE.ToString().Replace(",", ".") + " - " + TOTAL_PAGING.ToString("n0").Replace(",", ".");
            }

            lblNoData.IsVisible = false;
            listViewStaterKit.IsVisible = true;
            // An empty result swaps the list for lblNoData, reversing the visibility set just
            // above.
            if(data.Count == 0)
            {
                lblNoData.IsVisible = true;
                listViewStaterKit.IsVisible = false;
            }
            IsiContent.BackgroundColor = Color.FromHex("#11C0EC");
        }
    }
}
