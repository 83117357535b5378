/*
 * Shows one member's network structure for a chosen month: a header with that member's figures and
 * a list of up to three levels of members beneath them. Every load goes through InitData, which
 * asks the SearchID service for the period picked in the month and year pickers, flattens the
 * returned tree into the local TableJaringan table through InsertJaringan, and reads the rows back
 * through GetData, which also gates the list on the user's license expiry dates. The static Level
 * and the JaringanLevel list together track how deep the user has gone: each load that reaches the
 * structure view appends the shown member's ID, and the back, top and refresh handlers trim that
 * list before reloading. Searches, period changes and each appearance reset the depth first. When
 * the server rejects the session, the page wipes local data and makes the login page the
 * navigation root.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    public partial class FormJaringan : ContentPage
    {
        /// <summary>
        /// Static, so shared by every FormJaringan instance; while true it stops the back, top and
        /// refresh handlers from starting a second load. The constructor resets it to false.
        /// </summary>
        public static bool IsLoadingJaringan = false;
        /// <summary>
        /// Depth of the member now shown, 1 being the first member loaded; static, and reset by the
        /// constructor, OnAppearing, searches and period changes. It appears in the title and
        /// indexes JaringanLevel as Level - 1.
        /// </summary>
        public static int Level = 1;
        /// <summary>
        /// When true, the hardware back button at level 1 returns from the structure view to the ID
        /// pick list instead of leaving the page, and the flag is cleared after that one use.
        /// </summary>
        public static bool FromSearch = false;
        /// <summary>
        /// Maps the picker's zero-based index to a calendar month: index 0 gives 1, index 11 gives
        /// 12.
        /// </summary>
        public int MONTH { get { return cboMonth.SelectedIndex + 1; } }
        /// <summary>
        /// Index 0 is 2016, matching how the constructor fills cboYear; index 3 gives 2019.
        /// </summary>
        public int YEAR { get { return cboYear.SelectedIndex + 2016; } }

        /// <summary>
        /// Returning true consumes the back press. Above level 1 it goes up one level through the
        /// same handler as the Kembali menu item, and that handler does nothing while a load is
        /// running.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Level > 1)
            {
                FormJaringan_Clicked(null, null);
                return true;
            }
            else
            {
                if (FromSearch)
                {

                    layoutPilihId.IsVisible = true;
                    layoutJaringan.IsVisible = false;
                    FromSearch = false;

                    return true;
                }
                else return base.OnBackButtonPressed();
            }
        }



        /// <summary>
        /// IDs of the member shown at each depth, oldest first. After loads of A and then B the
        /// list is [A, B] with Level 2; the back, top and refresh handlers cut it back to the level
        /// they reload, and InitData appends that member again.
        /// </summary>
        public List<string> JaringanLevel = new List<string>();
        /// <summary>
        /// Debounce counter for the search box, driven by CheckTimer: typing sets it to 0, each
        /// tick raises it, and the search starts when it reaches 2. Values of 3 or more mean no
        /// search is pending, so the starting value 4 keeps the box idle until the user types.
        /// </summary>
        public int TIMEOUT_SEARCH = 4;
        public FormJaringan()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);

            // The built-in navigation bar is hidden, so the page's own back button and the menu
            // buttons set up below take over its navigation roles.
            NavigationPage.SetHasNavigationBar(this, false);

            layoutBack.IsVisible = true;



            ListViewJaringan.ItemSelected += ListViewJaringan_ItemSelected;
            ListViewJaringan.Refreshing += ListViewJaringan_Refreshing;

            // These statics may still hold values left by an earlier instance, so each new page
            // starts at level 1 with no load marked in progress.
            IsLoadingJaringan = false;
            Level = 1;

            App.Page = this;



            btnRefresh.FontSize = App.RatioTextSize;


            // The two secondary items land at toolbar indexes 0 and 1 in this order, which the
            // next two lines rely on when attaching handlers.
            ToolbarItems.Add(new ToolbarItem { Text = "Awal", Order = ToolbarItemOrder.Secondary });
            ToolbarItems.Add(new ToolbarItem { Text = "Kembali", Order = ToolbarItemOrder.Secondary });
            ToolbarItems[0].Clicked += KembaliAwal_Click;
            ToolbarItems[1].Clicked += FormJaringan_Clicked;

            btnMenuFind.Clicked += BtnMenuFind_Clicked;

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            btnMenuKembali.FontSize = App.PixelRatioTextSize * 18;
            btnMenuKembali.Clicked += FormJaringan_Clicked;
            btnMenuAwal.FontSize = App.PixelRatioTextSize * 18;
            btnMenuAwal.Clicked += KembaliAwal_Click;

            lblPeriode.FontSize = App.PixelRatioTextSize * 18;
            lblPeriode.TextColor = Color.White;
            lblNoIdMember.FontSize = App.PixelRatioTextSize * 18;
            lblNoIdMember.TextColor = Color.White;

            txtNoIdMember.TextChanged += TxtNoIdMember_TextChanged;

            // btnBack is an element given a tap recognizer; a tap closes this page from the modal
            // stack.
            var g = new TapGestureRecognizer();
            g.Tapped += TapBackButton_Tapped;
            btnBack.GestureRecognizers.Add(g);



            lblNamaCaption.TextColor = Color.Black;
            lblNoIdCaption.TextColor = Color.Black;
            lblNoPolisCaption.TextColor = Color.Black;

            lblPremiPribadiCaption.TextColor = Color.Black;
            lblPremiGrupCaption.TextColor = Color.Black;
            lblPeringkatLaluCaption.TextColor = Color.Black;
            lblKualifikasiCaption.TextColor = Color.Black;
            lblJmlDownlineCaption.TextColor = Color.Black;
            lblSponsorCaption.TextColor = Color.Black;
            lblNamaValue.TextColor = Color.Black;
            lblNoIdValue.TextColor = Color.Black;
            lblNoPolisValue.TextColor = Color.Black;
            lblPremiPribadiValue.TextColor = Color.Black;
            lblPremiGrupValue.TextColor = Color.Black;
            lblPeringkatLaluValue.TextColor = Color.Black;
            lblKualifikasiValue.TextColor = Color.Black;
            lblJmlDownlineValue.TextColor = Color.Black;
            lblSponsorValue.TextColor = Color.Black;

            lblPremiPribadiSystemCaption.TextColor = Color.Black;
            lblPremiPribadiSystemValue.TextColor = Color.Black;
            lblPremiGrupSystemCaption.TextColor = Color.Black;
            lblPremiGrupSystemValue.TextColor = Color.Black;
            lblStatusAgenCaption.TextColor = Color.Black;
            lblStatusAgenValue.TextColor = Color.Black;
            lblKodeAgenCaption.TextColor = Color.Black;
            lblKodeAgenValue.TextColor = Color.Black;
            lblNoLisensiCaption.TextColor = Color.Black;
            lblNolisensiValue.TextColor = Color.Black;

            lblNamaCaption.FontSize = App.PixelRatioTextSize * 18;
            lblNamaValue.FontSize = App.PixelRatioTextSize * 18;
            lblNoIdCaption.FontSize = App.PixelRatioTextSize * 18;
            lblNoIdValue.FontSize = App.PixelRatioTextSize * 18;
            lblNoPolisValue.FontSize = App.PixelRatioTextSize * 18;
            lblPremiPribadiCaption.FontSize = App.PixelRatioTextSize * 18;
            lblPremiPribadiValue.FontSize = App.PixelRatioTextSize * 18;
            lblPremiGrupCaption.FontSize = App.PixelRatioTextSize * 18;
            lblPremiGrupValue.FontSize = App.PixelRatioTextSize * 18;
            lblPeringkatLaluCaption.FontSize = App.PixelRatioTextSize * 18;
            lblPeringkatLaluValue.FontSize = App.PixelRatioTextSize * 18;
            lblKualifikasiCaption.FontSize = App.PixelRatioTextSize * 18;
            lblKualifikasiValue.FontSize = App.PixelRatioTextSize * 18;
            lblJmlDownlineCaption.FontSize = App.PixelRatioTextSize * 18;
            lblSponsorCaption.FontSize = App.PixelRatioTextSize * 18;
            lblJmlDownlineValue.FontSize = App.PixelRatioTextSize * 18;
            lblSponsorValue.FontSize = App.PixelRatioTextSize * 18;

            lblPremiPribadiSystemCaption.FontSize = App.PixelRatioTextSize * 18;
            lblPremiPribadiSystemValue.FontSize = App.PixelRatioTextSize * 18;
            lblPremiGrupSystemCaption.FontSize = App.PixelRatioTextSize * 18;
            lblPremiGrupSystemValue.FontSize = App.PixelRatioTextSize * 18;
            lblStatusAgenCaption.FontSize = App.PixelRatioTextSize * 18;
            lblStatusAgenValue.FontSize = App.PixelRatioTextSize * 18;
            lblKodeAgenCaption.FontSize = App.PixelRatioTextSize * 18;
            lblKodeAgenValue.FontSize = App.PixelRatioTextSize * 18;
            lblNoLisensiCaption.FontSize = App.PixelRatioTextSize * 18;
            lblNolisensiValue.FontSize = App.PixelRatioTextSize * 18;

            lblKetScrollDetail.FontSize = App.PixelRatioTextSize * 18;
            lblKetScrollDetail.TextColor = Color.Blue;
            lblOrAgen.TextColor = Color.Black;

            btnDashboard.Clicked += BtnDashboard_Clicked;

            // Keys equal the zero-based index, so the selected index converts back to a month
            // number through MONTH.
            cboMonth.ItemSource.Add(0, "Januari");
            cboMonth.ItemSource.Add(1, "Februari");
            cboMonth.ItemSource.Add(2, "Maret");
            cboMonth.ItemSource.Add(3, "April");
            cboMonth.ItemSource.Add(4, "Mei");
            cboMonth.ItemSource.Add(5, "Juni");
            cboMonth.ItemSource.Add(6, "Juli");
            cboMonth.ItemSource.Add(7, "Agustus");
            cboMonth.ItemSource.Add(8, "September");
            cboMonth.ItemSource.Add(9, "Oktober");
            cboMonth.ItemSource.Add(10, "November");
            cboMonth.ItemSource.Add(11, "Desember");


            // Adds one entry per year from 2016 up to the current year: the loop runs Now.Year -
            // 2015 times, so the last index is Now.Year - 2016, which YEAR maps back to the
            // current year.
            for (int i = 0; i < DateTime.Now.Year - 2015; i++)
            {
                cboYear.ItemSource.Add(i, (i + 2016).ToString());
            }

            // Picks the default period: up to the 25th the previous month, after it the current
            // month. In January up to the 25th the previous month is December of the year before,
            // so the year index is one below the current year's.
            if (DateTime.Now.Month == 1 && DateTime.Now.Day <= 25)
            {
                cboMonth.SelectedIndex = 11;
                cboYear.SelectedIndex = DateTime.Now.Year - 2017;
            }
            else
            {
                if (DateTime.Now.Day <= 25)
                {
                    // Index Month - 2 is the previous month, since MONTH adds 1 back: on the 10th
                    // of March the index is 1 and MONTH gives 2.
                    cboMonth.SelectedIndex = DateTime.Now.Month - 2;
                    cboYear.SelectedIndex = DateTime.Now.Year - 2016;
                }
                else
                {
                    // In December after the 25th, the month index is set to 11 (Desember), and the
                    // year index stays on the current year.
                    if (DateTime.Now.Month == 12)
                    {
                        cboMonth.SelectedIndex = 11;
                    }
                    else
                    {
                        // Index Month - 1 is the current month: on the 26th of March the index is
                        // 2 and MONTH gives 3.
                        cboMonth.SelectedIndex = DateTime.Now.Month - 1;
                    }
                    cboYear.SelectedIndex = DateTime.Now.Year - 2016;
                }
            }

            // Handlers are attached only after the defaults are chosen, so setting the defaults
            // does not itself start a reload through the ValueChanged handlers.
            cboMonth.ValueChanged += CboMonth_ValueChanged;
            cboYear.ValueChanged += CboYear_ValueChanged;
            // The returned task is not awaited, so the constructor finishes before the session
            // check does; that check may still show an alert and switch to the login page
            // afterwards.
            getCek();
        }

        /// <summary>
        /// Opens the dashboard as a modal for the member in this page's BindingContext, or, when
        /// that is null, for the member InitData last put in the header through App.no_id_jaringan
        /// and App.nama_jaringan.
        /// </summary>
        private void BtnDashboard_Clicked(object sender, EventArgs e)
        {
            var backdata = (LorveBex.Utils.Tables.TableJaringan)this.BindingContext;

            var ddashboard = new DetailDashboard();

            if (backdata != null)
            {
                ddashboard.BindingContext = backdata;
            }
            else
            {
                // Only the ID and name are filled here; every other field of the record keeps its
                // default.
                var backdatasameuplinedownline = new TableJaringan { ID_ANGGOTA = App.no_id_jaringan, NAMA_ANGGOTA = App.nama_jaringan };
                ddashboard.BindingContext = backdatasameuplinedownline;
            }
            
            

            var page = new NavigationPage(ddashboard);
            page.Title = "Dashboard";
            page.BarTextColor = Color.White;
            this.Navigation.PushModalAsync(page, true);
        }

        /// <summary>
        /// Asks the ceklogin service whether the stored token still belongs to this user; a reply
        /// of "0" means it does not. Any other reply, null included, leaves the page alone.
        /// </summary>
        public async Task getCek()
        {
            var check = new HttpRequest();
            var getCheck = await check.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;
            if (getCheck == "0")
            {
                App.Page = this;
                // Clearing the current user comes before either alert, so both branches leave the
                // app signed out in memory.
                App.CurrentUser = null;
                // With the background service running only the logout message is shown; otherwise
                // the local tables, the saved token and the cached starter-kit lists are wiped and
                // the login page is shown.
                if (App.SERVICE_IS_RUNNING)
                {
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                    App.CARDatabase.Connection.DeleteAll<Users>();
                    App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                    ServiceWellario.SaveFile(new Users() { TOKEN = "" }, "user.json");
                    App.TABLE_STATERKIT = new List<TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                    var login = new LogIn();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Inserting the login page before the first page of the stack and then
                        // popping to root leaves the login page as the only page, so back
                        // navigation cannot return here.
                        this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                        this.Navigation.PopToRootAsync();
                    });
                }
            }
        }

        private void TapBackButton_Tapped(object sender, EventArgs e)
        {
            this.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Starts a fresh search: depth and the ID list are reset and every cached structure row is
        /// deleted, so rows from an earlier member or period cannot mix into the new tree. An empty
        /// search box searches for the logged-in user.
        /// </summary>
        private void BtnMenuFind_Clicked(object sender, EventArgs e)
        {
            FormJaringan.Level = 1;
            JaringanLevel.Clear();

            App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableJaringan>();
            // InitData changes controls, so it runs on the main thread; any exception from it, a
            // lookup miss included, becomes one fixed message and the loading indicator is hidden.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if(string.IsNullOrWhiteSpace(txtNoIdMember.Text))
                    {
                        await InitData(App.CurrentUser.USERID);
                    }
                    else
                    {
                        await InitData(txtNoIdMember.Text);
                    }
                    
                }
                catch (Exception ex)
                {
                    await this.DisplayAlert("Struktur", "No. ID atau No Polis tidak ditemukan untuk di periode ini atau beda struktur.", "Ok");

                    LayoutIndicator.IsVisible = false;
                }
            });

        }

        /// <summary>
        /// Debounce step for the search box. After a keystroke the counter moves from 0 to 1 to 2
        /// on successive ticks; the tick that sees 2 moves it to 3 and starts the same search as
        /// BtnMenuFind, and later ticks leave 3 alone, so each pause after typing searches once. It
        /// always returns true, the value with which a Device.StartTimer callback keeps being
        /// called.
        /// </summary>
        private bool CheckTimer()
        {
            if (TIMEOUT_SEARCH < 2)
            {
                TIMEOUT_SEARCH++;
            }
            else if (TIMEOUT_SEARCH == 2)
            {
                TIMEOUT_SEARCH++;

                FormJaringan.Level = 1;
                JaringanLevel.Clear();

                App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableJaringan>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (string.IsNullOrWhiteSpace(txtNoIdMember.Text))
                        {
                            await InitData(App.CurrentUser.USERID);
                        }
                        else
                        {
                            await InitData(txtNoIdMember.Text);
                        }
                    }
                    catch (Exception ex)
                    {
                        await this.DisplayAlert("Struktur", "No. ID atau No Polis tidak ditemukan untuk di periode ini atau beda struktur.", "Ok");

                        LayoutIndicator.IsVisible = false;
                    }
                });
            }
            return true;
        }

        /// <summary>
        /// Any edit restarts the debounce: with the counter at 0 the search starts on the third
        /// CheckTimer tick after the last keystroke.
        /// </summary>
        private async void TxtNoIdMember_TextChanged(object sender, EventArgs e)
        {
            if (TIMEOUT_SEARCH > 0)
            {
                TIMEOUT_SEARCH = 0;
            }
        }
        /// <summary>
        /// Reloads the tree for the new year. Cached rows are deleted first because they were
        /// loaded for the old period and InsertJaringan only replaces rows whose ID comes back
        /// again.
        /// </summary>
        private async void CboYear_ValueChanged(object sender, EventArgs e)
        {
            FormJaringan.Level = 1;
            JaringanLevel.Clear();

            App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableJaringan>();
            try
            {
                if (string.IsNullOrWhiteSpace(txtNoIdMember.Text))
                {
                    await InitData(App.CurrentUser.USERID);
                }
                else
                {
                    await InitData(txtNoIdMember.Text);
                }
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("Struktur", "No. ID atau No Polis tidak ditemukan untuk di periode ini atau beda struktur.", "Ok");

                LayoutIndicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Same reload as CboYear_ValueChanged, for a change of month.
        /// </summary>
        private async void CboMonth_ValueChanged(object sender, EventArgs e)
        {
            FormJaringan.Level = 1;
            JaringanLevel.Clear();

            App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableJaringan>();
            try
            {
                if (string.IsNullOrWhiteSpace(txtNoIdMember.Text))
                {
                    await InitData(App.CurrentUser.USERID);
                }
                else
                {
                    await InitData(txtNoIdMember.Text);
                }
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("Struktur", "No. ID atau No Polis tidak ditemukan untuk di periode ini atau beda struktur.", "Ok");

                LayoutIndicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Returns to the first member loaded since the last reset; it does nothing at level 1 or
        /// while another load runs.
        /// </summary>
        private async void KembaliAwal_Click(object sender, EventArgs e)
        {

            if (Level > 1 && !IsLoadingJaringan)
            {
                // Setting the text raises TextChanged, which zeroes the debounce counter; writing
                // 3 right after stops CheckTimer from starting a second search for the emptied
                // box.
                txtNoIdMember.Text = "";
                TIMEOUT_SEARCH = 3;
                Level = 1;
                IsLoadingJaringan = true;

                // With Level forced to 1 this reads JaringanLevel[0], the first member loaded; the
                // list is then emptied and InitData appends that ID again, leaving one entry to
                // match level 1.
                string ParentIDAnggota = JaringanLevel[Level - 1];

                JaringanLevel.RemoveRange(Level - 1, JaringanLevel.Count - (Level - 1));
                JaringanLevel.Clear();
                try
                {
                    await InitData(ParentIDAnggota);
                }
                catch (Exception err)
                {
                    await this.DisplayAlert("Struktur", "No. ID atau No Polis tidak ditemukan untuk di periode ini atau beda struktur.", "Ok");

                    LayoutIndicator.IsVisible = false;
                }
                // Reset after success or failure, so a failed load does not lock the navigation
                // handlers.
                IsLoadingJaringan = false;



            }
        }

        /// <summary>
        /// Reloads from level 1 every time the page appears, for the search box's ID or else the
        /// user's own. Unlike the other handlers, the alert here shows the exception's own message,
        /// and cached rows are not deleted first.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                Level = 1;
                JaringanLevel.Clear();
                if (string.IsNullOrWhiteSpace(txtNoIdMember.Text))
                {
                    await InitData(App.CurrentUser.USERID);
                }
                else
                {
                    await InitData(txtNoIdMember.Text);
                }
            }
            catch (Exception err)
            {
                await this.DisplayAlert("Struktur", err.Message, "Ok");
                LayoutIndicator.IsVisible = false;
            }

            base.OnAppearing();

            // On Android with a major OS version of 15 or above, the page gets top padding equal
            // to the status bar height, or 24 when no IStatusBarService is registered.
            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 15)
            {
                var statusBarService = DependencyService.Get<IStatusBarService>();
                int statusBarHeight = statusBarService?.GetStatusBarHeight() ?? 24;
                // Applied only while the top padding is under 10, so a padding set by an earlier
                // appearance or elsewhere is kept.
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        /// <summary>
        /// Goes up one level. With JaringanLevel [A, B, C] at level 3, Level becomes 2, the ID read
        /// is B, RemoveRange(1, 2) leaves [A], and InitData(B) appends B for [A, B].
        /// </summary>
        private async void FormJaringan_Clicked(object sender, EventArgs e)
        {
            if (Level > 1 && !IsLoadingJaringan)
            {
                IsLoadingJaringan = true;
                Level = JaringanLevel.Count - 1;

                string ParentIDAnggota = JaringanLevel[Level - 1];

                JaringanLevel.RemoveRange(Level - 1, JaringanLevel.Count - (Level - 1));

                try
                {
                    await InitData(ParentIDAnggota);
                }
                catch (Exception err)
                {
                    await this.DisplayAlert("Struktur", "No. ID atau No Polis tidak ditemukan untuk di periode ini atau beda struktur.", "Ok");

                    LayoutIndicator.IsVisible = false;
                }
                // When InitData throws before appending, the list is one short of Level; re-adding
                // the parent ID keeps JaringanLevel[Level - 1] valid for the next back or refresh.
                if (JaringanLevel.Count < Level)
                    JaringanLevel.Add(ParentIDAnggota);
                IsLoadingJaringan = false;
            }
        }

        /// <summary>
        /// Pull-to-refresh reloads the member at the current depth: with [A, B] at level 2 it reads
        /// B, trims the list to [A] and reloads B, which appends it again.
        /// </summary>
        private async void ListViewJaringan_Refreshing(object sender, EventArgs e)
        {
            if (Level > 1 && !IsLoadingJaringan)
            {
                IsLoadingJaringan = true;
                string ParentIDAnggota = JaringanLevel[Level - 1];
                JaringanLevel.RemoveRange(Level - 1, JaringanLevel.Count - (Level - 1));
                try
                {
                    await InitData(ParentIDAnggota);
                }
                catch (Exception err)
                {
                    await this.DisplayAlert("Struktur", "No. ID atau No Polis tidak ditemukan untuk di periode ini atau beda struktur.", "Ok");

                    LayoutIndicator.IsVisible = false;
                }
                if (JaringanLevel.Count < Level)
                    JaringanLevel.Add(ParentIDAnggota);
                IsLoadingJaringan = false;
            }
            else
            {
                // At level 1 or during a load no reload runs to end the refresh, so the spinner is
                // stopped here.
                ListViewJaringan.EndRefresh();
            }
        }

        /// <summary>
        /// Both branches clear the selection, so no row stays highlighted and tapping the same row
        /// raises the event again; clearing it raises the event once more with a null item, which
        /// takes the else branch.
        /// </summary>
        private async void ListViewJaringan_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                ListViewJaringan.SelectedItem = null;

            }
            else
            {
                ListViewJaringan.SelectedItem = null;
            }

            
        }
        /// <summary>
        /// Flattens a returned tree into TableJaringan rows. Each row takes the depth passed in
        /// LevelJaringan, 0 for the top of the reply, and a stored row with the same ID_ANGGOTA is
        /// deleted first so each ID keeps one row. Null entries are skipped.
        /// </summary>
        private void InsertJaringan(Jaringan[] jaringan, int LevelJaringan)
        {
            foreach (var detail in jaringan)
            {


                if (detail != null)
                {
                    var cek = App.CARDatabase.Connection.Table<TableJaringan>().Where(p => p.ID_ANGGOTA == detail.ID).FirstOrDefault();
                    if (cek != null)
                    {
                        App.CARDatabase.Connection.Delete(cek);
                    }

                    var Jaringan = new TableJaringan()
                    {
                        ID_ANGGOTA = detail.ID,
                        ID_PARENT_ANGGOTA = detail.PARENTID,
                        NAMA_ANGGOTA = detail.NAMA,
                        STATUS = detail.STATUS,
                        FPREMIGROUP = detail.FPREMIGROUP,
                        FPREMIGROUPSYSTEM = detail.FPREMIGROUPSYSTEM,
                        FPREMIPRIBADI = detail.FPREMIPRIBADI,
                        FPREMIPRIBADISYSTEM = detail.FPREMIPRIBADISYSTEM,
                        LEVEL_JARINGAN = LevelJaringan,
                        STATUSMEMBER = detail.STATUSMEMBER,
                        BONUSPOSISI = detail.BONUSPOSISI,
                        JUMLAHDOWNLINE = detail.JUMLAHDOWNLINE,
                        PERINGKAT = detail.PERINGKAT,
                        NOPOLIS = detail.NOPOLIS,
                        SPONSOR = detail.SPONSOR,
                        KODEAGEN = detail.KODEAGEN,
                        NOLISENSI = detail.NOLISENSI,
                        STATUSAGEN = detail.STATUSAGEN
                    };
                    // Children are stored before their parent, since the recursion runs before the
                    // parent's Insert: a root R with child C and grandchild G is written as G at
                    // level 2, C at level 1, then R at level 0.
                    if (detail.CHILDREN != null)
                    {
                        int temp_lvl_jaringan = LevelJaringan + 1;
                        InsertJaringan(detail.CHILDREN, temp_lvl_jaringan);

                    }
                    App.CARDatabase.Connection.Insert(Jaringan);
                }
            }
        }

        /// <summary>
        /// Loads the structure for a member ID or policy number. The header, list, title and
        /// JaringanLevel are updated only when the service returns a tree; a pick list, a missing
        /// result or a rejected session returns earlier without touching JaringanLevel.
        /// </summary>
        public async Task InitData(string ParentIDAnggota)
        {
            // Substring(0, 2) throws for an ID shorter than two characters, before any control
            // changes; each caller here wraps InitData in a try and shows its own message.
            string NEW_ID =
                ParentIDAnggota.Substring(0, 2) + "-" +
                ParentIDAnggota.Substring(2, ParentIDAnggota.Length - 2);

            // The loading indicator replaces both the list and the no-data label while the request
            // runs.
            NoData.IsVisible = false;
            LayoutIndicator.IsVisible = true;
            ListViewJaringan.IsVisible = false;

            var test = App.CARDatabase.Connection.Table<TableJaringan>().Where(p => p.ID_PARENT_ANGGOTA == ParentIDAnggota || p.NOPOLIS == ParentIDAnggota).ToList();
            var request = new HttpRequest();

            // The period is the first day of the picked month written as yyyyMM, so MONTH 3
            // becomes 03 after the four-digit year; it is also kept in App.periode_jaringan.
            var month = new DateTime(this.YEAR, this.MONTH, 1);
            var Periode = month.ToString("yyyyMM");

            App.periode_jaringan = Periode;

            var json = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SearchID", string.Format("Token={0}&Periode={1}&UserId={2}", App.CurrentUser.TOKEN, Periode, ParentIDAnggota), typeof(BindingGetNetworkViewModel)) as BindingGetNetworkViewModel;
            // The structure layout is shown before the reply is examined; the pick-list branch
            // below switches back to the ID list.
            layoutJaringan.IsVisible = true;
            layoutPilihId.IsVisible = false;
            if (json != null)
            {
                // Status false means the session was rejected; this follows the same path as a "0"
                // reply in getCek, but returns in both branches so nothing below runs.
                if (json.Status == false)
                {
                    App.Page = this;
                    App.CurrentUser = null;
                    if (App.SERVICE_IS_RUNNING)
                    {
                        await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                        return;
                    }
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                    App.CARDatabase.Connection.DeleteAll<Users>();
                    App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                    ServiceWellario.SaveFile(new Users() { TOKEN = "" }, "user.json");
                    App.TABLE_STATERKIT = new List<TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                    var login = new LogIn();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                        this.Navigation.PopToRootAsync();
                    });
                    return;
                }

                if (json.Result != null)
                {
                    if (json.Result.Length > 0)
                    {
                        // Only the first entry's CHILDREN is checked. When it is null the reply is
                        // taken as a list of candidate members, shown in ListViewId sorted by ID
                        // for the user to pick, and nothing is stored in TableJaringan.
                        var children = json.Result.FirstOrDefault().CHILDREN;
                        if (json.Result.Length >= 1 && children == null)
                        {
                            layoutJaringan.IsVisible = false;
                            layoutPilihId.IsVisible = true;
                            var dt = new List<TableJaringan>();
                            foreach (var item in json.Result)
                            {
                                dt.Add(new TableJaringan()
                                {
                                    RECNUM = 0,
                                    ID_ANGGOTA = item.ID,
                                    NAMA_ANGGOTA = item.NAMA,
                                    FPREMIGROUP = item.FPREMIGROUP,
                                    FPREMIGROUPSYSTEM = item.FPREMIGROUPSYSTEM,
                                    FPREMIPRIBADI = item.FPREMIPRIBADI,
                                    FPREMIPRIBADISYSTEM = item.FPREMIPRIBADISYSTEM,
                                    LEVEL_JARINGAN = 0,
                                    BONUSPOSISI = item.BONUSPOSISI,
                                    JUMLAHDOWNLINE = item.JUMLAHDOWNLINE,
                                    NOPOLIS = item.NOPOLIS,
                                    PERINGKAT = item.PERINGKAT,
                                    STATUSMEMBER = item.STATUSMEMBER,
                                    SPONSOR = item.SPONSOR,
                                    KODEAGEN = item.KODEAGEN,
                                    NOLISENSI = item.NOLISENSI,
                                    STATUSAGEN = item.STATUSAGEN
                                });
                            }
                            ListViewId.ItemsSource = dt.OrderBy(p => p.ID_ANGGOTA);
                            ListViewId.SeparatorVisibility = SeparatorVisibility.Default;
                            ListViewId.SeparatorColor = Color.Silver;
                            ListViewId.IsPullToRefreshEnabled = false;
                            ListViewId.HasUnevenRows = true;
                            ListViewId.ItemTemplate = new DataTemplate(typeof(JaringanListViewIdSelectCell));
                            ListViewId.EndRefresh();
                            return;
                        }
                    }


                    // Otherwise the reply is a tree, stored from depth 0; a reply with an empty
                    // Result array stores nothing here.
                    InsertJaringan(json.Result, 0);
                    var parent_id_fix = App.CARDatabase.Connection.Table<TableJaringan>().Where(p => p.ID_ANGGOTA == ParentIDAnggota || p.NOPOLIS == ParentIDAnggota).FirstOrDefault();
                    App.CARDatabase.Connection.Table<TableJaringan>().Where(p => p.ID_PARENT_ANGGOTA == parent_id_fix.ID_ANGGOTA).ToList();






                }
                else
                {
                    // A null Result or null reply shows the no-data label; the list stays hidden
                    // from the start of this method.
                    NoData.IsVisible = true;
                    LayoutIndicator.IsVisible = false;
                    return;
                }

            }
            else
            {
                NoData.IsVisible = true;
                LayoutIndicator.IsVisible = false;
                return;
            }
            var data = new List<TableJaringan>();
            // The header member is looked up by ID or by policy number, so a search by policy
            // number still finds the member's own row; it is copied into a new record at level 0
            // to form the first row of the list.
            var dummy = App.CARDatabase.Connection.Table<TableJaringan>().Where(p => p.ID_ANGGOTA == ParentIDAnggota || p.NOPOLIS == ParentIDAnggota).FirstOrDefault();

            data.Add(new TableJaringan()
            {
                RECNUM = 0,
                ID_ANGGOTA = dummy.ID_ANGGOTA,
                NAMA_ANGGOTA = dummy.NAMA_ANGGOTA,
                FPREMIGROUP = dummy.FPREMIGROUP,
                FPREMIGROUPSYSTEM = dummy.FPREMIGROUPSYSTEM,
                FPREMIPRIBADI = dummy.FPREMIPRIBADI,
                FPREMIPRIBADISYSTEM = dummy.FPREMIPRIBADISYSTEM,
                LEVEL_JARINGAN = 0,
                BONUSPOSISI = dummy.BONUSPOSISI,
                JUMLAHDOWNLINE = dummy.JUMLAHDOWNLINE,
                NOPOLIS = dummy.NOPOLIS,
                PERINGKAT = dummy.PERINGKAT,
                STATUSMEMBER = dummy.STATUSMEMBER,
                SPONSOR = dummy.SPONSOR,
                KODEAGEN = dummy.KODEAGEN,
                NOLISENSI = dummy.NOLISENSI,
                STATUSAGEN = dummy.STATUSAGEN
            });

            lblNamaValue.Text = data[0].NAMA_ANGGOTA;
            lblNoIdValue.Text = data[0].ID_ANGGOTA;

            // Kept on App so the dashboard button can rebuild this member when the page has no
            // BindingContext.
            App.no_id_jaringan = data[0].ID_ANGGOTA;
            App.nama_jaringan = data[0].NAMA_ANGGOTA;

            lblNoPolisValue.Text = data[0].NOPOLIS;
            // "n0" formats with the current culture's group separator and no decimals, then commas
            // become dots: 1234567 shows as 1.234.567 under a culture that groups with commas.
            lblPremiPribadiValue.Text = data[0].FPREMIPRIBADI.ToString("n0").Replace(",", ".");
            lblPremiGrupValue.Text = data[0].FPREMIGROUP.ToString("n0").Replace(",", ".");
            lblPeringkatLaluValue.Text = data[0].PERINGKAT;
            lblKualifikasiValue.Text = data[0].BONUSPOSISI;
            lblJmlDownlineValue.Text = data[0].JUMLAHDOWNLINE.ToString("n0").Replace(",", ".");
            lblSponsorValue.Text = data[0].SPONSOR;

            lblPremiPribadiSystemValue.Text = data[0].FPREMIPRIBADISYSTEM.ToString("n0").Replace(",", ".");
            lblPremiGrupSystemValue.Text = data[0].FPREMIGROUPSYSTEM.ToString("n0").Replace(",", ".");
            lblStatusAgenValue.Text = data[0].STATUSAGEN;
            lblKodeAgenValue.Text = data[0].KODEAGEN;
            lblNolisensiValue.Text = data[0].NOLISENSI;

            if (string.IsNullOrEmpty(data[0].KODEAGEN))
            {
                lblKodeAgenCaption.IsVisible = false;
                lblKodeAgenValue.IsVisible = false;
                KodeAgenTab.IsVisible = false;
            }
            else
            {
                lblKodeAgenCaption.IsVisible = true;
                lblKodeAgenValue.IsVisible = true;
                KodeAgenTab.IsVisible = true;
            }
            // KodeAgenTab is set again here, so its final visibility follows NOLISENSI, whatever
            // the KODEAGEN check above chose.
            if (string.IsNullOrEmpty(data[0].NOLISENSI))
            {
                lblNoLisensiCaption.IsVisible = false;
                lblNolisensiValue.IsVisible = false;
                KodeAgenTab.IsVisible = false;
            }
            else
            {
                lblNoLisensiCaption.IsVisible = true;
                lblNolisensiValue.IsVisible = true;
                KodeAgenTab.IsVisible = true;
            }
            if (string.IsNullOrEmpty(data[0].STATUSAGEN))
            {
                lblStatusAgenCaption.IsVisible = false;
                lblStatusAgenValue.IsVisible = false;
                StatusAgenTab.IsVisible = false;
            }
            else
            {
                lblStatusAgenCaption.IsVisible = true;
                lblStatusAgenValue.IsVisible = true;
                StatusAgenTab.IsVisible = true;
            }
            // The status dot takes a fixed color for each of three STATUSMEMBER codes; any other
            // value, null included, gives red.
            switch (data[0].STATUSMEMBER)
            {
                case "5":
                    roundStatus.BackgroundColor = Color.Blue;
                    break;
                case "10":
                    roundStatus.BackgroundColor = Color.Yellow;
                    break;
                case "13":
                    roundStatus.BackgroundColor = Color.Black;
                    break;
                default:
                    roundStatus.BackgroundColor = Color.Red;
                    break;
            }

            // Descendants come back depth-first, each member followed by its own subtree, from
            // level 1 down to level 3; with no valid license date the list is empty and only the
            // header row is shown.
            var result = GetData(data[0].ID_ANGGOTA, null, 1);

            data.AddRange(result);

            ListViewJaringan.ItemsSource = data;
            ListViewJaringan.SeparatorVisibility = SeparatorVisibility.Default;
            ListViewJaringan.SeparatorColor = Color.Silver;
            ListViewJaringan.IsPullToRefreshEnabled = true;
            ListViewJaringan.HasUnevenRows = true;
            ListViewJaringan.ItemTemplate = new DataTemplate(typeof(JaringanListViewCell));
            ListViewJaringan.EndRefresh();

            // The title carries the depth, for example "Struktur - 2" at level 2.
            this.Title = "Struktur" + " - " + FormJaringan.Level;
            lblHeaderMenu.Text = this.Title;

            // Appended last, after all controls are set, so a load that throws earlier leaves
            // JaringanLevel unchanged.
            JaringanLevel.Add(data[0].ID_ANGGOTA);

            LayoutIndicator.IsVisible = false;
            ListViewJaringan.IsVisible = true;
        }


        /// <summary>
        /// Collects the descendants of ID from TableJaringan into dataChildren, which is created on
        /// the first call and passed down and returned by each recursive call. Rows are read only
        /// when one of the user's two license expiry dates parses and is not earlier than now;
        /// otherwise an alert is shown and the list comes back as passed in.
        /// </summary>
        private List<TableJaringan> GetData(string ID, List<TableJaringan> dataChildren, int LevelJaringan)
        {
            if (dataChildren == null)
                dataChildren = new List<TableJaringan>();
            if (!string.IsNullOrEmpty(App.CurrentUser.EXPIREDLISENSI))
            {
                DateTime expLisensiAAJI;
                int KriteriaAAJI;
                // The stored date is read as day in characters 0-1, month in 3-4 and year in 6-9,
                // and rebuilt as MM/dd/yyyy, so any separator at positions 2 and 5 is accepted; a
                // string shorter than ten characters makes Substring throw. The parsed value is
                // midnight of that day, so on the expiry day itself Compare is already negative.
                if (DateTime.TryParseExact(App.CurrentUser.EXPIREDLISENSI.Substring(3, 2) + "/" + App.CurrentUser.EXPIREDLISENSI.Substring(0, 2) + "/" + App.CurrentUser.EXPIREDLISENSI.Substring(6, 4), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out expLisensiAAJI))
                {
                    KriteriaAAJI = DateTime.Compare(expLisensiAAJI, DateTime.Now);
                }
                else KriteriaAAJI = -1;
                // A non-negative comparison means the license runs until now or later; a parse
                // failure counts as expired.
                if(KriteriaAAJI >= 0)
                {
                    foreach (var item in App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.TableJaringan>().Where(p => p.ID_PARENT_ANGGOTA == ID).ToList())
                    {
                        // Each row's level is set relative to the member being displayed,
                        // replacing the depth InsertJaringan stored; only the in-memory object is
                        // changed here.
                        item.LEVEL_JARINGAN = LevelJaringan;

                        dataChildren.Add(item);
                        var nextLevelJaringan = LevelJaringan + 1;
                        // Recursion stops at level 3: a level 1 row pulls in level 2 rows, a level
                        // 2 row pulls in level 3 rows, and level 3 rows pull in nothing more.
                        if (LevelJaringan < 3)
                            dataChildren = GetData(item.ID_ANGGOTA, dataChildren, nextLevelJaringan);
                    }
                }
                else if (!string.IsNullOrEmpty(App.CurrentUser.EXPIREDLISENSISYARIAH))
                {
                    DateTime expLisensiSYARIAH;
                    int KriteriaSYARIAH;
                    if (DateTime.TryParseExact(App.CurrentUser.EXPIREDLISENSISYARIAH.Substring(3, 2) + "/" + App.CurrentUser.EXPIREDLISENSISYARIAH.Substring(0, 2) + "/" + App.CurrentUser.EXPIREDLISENSISYARIAH.Substring(6, 4), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out expLisensiSYARIAH))
                    {
                        KriteriaSYARIAH = DateTime.Compare(expLisensiSYARIAH, DateTime.Now);
                    }
                    else KriteriaSYARIAH = -1;
                    if(KriteriaSYARIAH >= 0)
                    {
                        foreach (var item in App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.TableJaringan>().Where(p => p.ID_PARENT_ANGGOTA == ID).ToList())
                        {
                            item.LEVEL_JARINGAN = LevelJaringan;

                            dataChildren.Add(item);
                            var nextLevelJaringan = LevelJaringan + 1;
                            if (LevelJaringan < 3)
                                dataChildren = GetData(item.ID_ANGGOTA, dataChildren, nextLevelJaringan);
                        }
                    }
                    else
                    {
                        // The alert is not awaited, so the method returns the list without any
                        // rows at once while the message is still on screen.
                        DisplayAlert("Struktur", "Mohon Maaf, Bapak/Ibu tidak dapat melihat Struktur karena Lisensi AAJI/AASI tidak aktif.\n\nSilahkan mengajukan pendaftaran sertifikasi AAJI/AASI atau melakukan perpanjangan Lisensi AAJI/AASI.\n\nUntuk informasi lebih jelas, dapat menghubungi team lisensi melalui email lisensi@asuransi.example atau no WA di 080000000000", "ok");
                    }
                }
                else
                {
                    DisplayAlert("Struktur", "Mohon Maaf, Bapak/Ibu tidak dapat melihat Struktur karena Lisensi AAJI/AASI tidak aktif.\n\nSilahkan mengajukan pendaftaran sertifikasi AAJI/AASI atau melakukan perpanjangan Lisensi AAJI/AASI.\n\nUntuk informasi lebih jelas, dapat menghubungi team lisensi melalui email lisensi@asuransi.example atau no WA di 080000000000", "ok");
                }
                
            }
            else if (!string.IsNullOrEmpty(App.CurrentUser.EXPIREDLISENSISYARIAH))
            {
                DateTime expLisensiSYARIAH2;
                int KriteriaSYARIAH2;
                if (DateTime.TryParseExact(App.CurrentUser.EXPIREDLISENSISYARIAH.Substring(3, 2) + "/" + App.CurrentUser.EXPIREDLISENSISYARIAH.Substring(0, 2) + "/" + App.CurrentUser.EXPIREDLISENSISYARIAH.Substring(6, 4), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out expLisensiSYARIAH2))
                {
                    KriteriaSYARIAH2 = DateTime.Compare(expLisensiSYARIAH2, DateTime.Now);
                }
                else KriteriaSYARIAH2 = -1;
                if(KriteriaSYARIAH2 >= 0)
                {
                    foreach (var item in App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.TableJaringan>().Where(p => p.ID_PARENT_ANGGOTA == ID).ToList())
                    {
                        item.LEVEL_JARINGAN = LevelJaringan;

                        dataChildren.Add(item);
                        var nextLevelJaringan = LevelJaringan + 1;
                        if (LevelJaringan < 3)
                            dataChildren = GetData(item.ID_ANGGOTA, dataChildren, nextLevelJaringan);
                    }
                }
                else
                {
                    DisplayAlert("Struktur", "Mohon Maaf, Bapak/Ibu tidak dapat melihat Struktur karena Lisensi AAJI/AASI tidak aktif.\n\nSilahkan mengajukan pendaftaran sertifikasi AAJI/AASI atau melakukan perpanjangan Lisensi AAJI/AASI.\n\nUntuk informasi lebih jelas, dapat menghubungi team lisensi melalui email lisensi@asuransi.example atau no WA di 080000000000", "ok");
                }
            }
            else
            {
                // Neither license date is set, so no rows are read.
                DisplayAlert("Struktur", "Mohon Maaf, Bapak/Ibu tidak dapat melihat Struktur karena Lisensi AAJI/AASI tidak aktif.\n\nSilahkan mengajukan pendaftaran sertifikasi AAJI/AASI atau melakukan perpanjangan Lisensi AAJI/AASI.\n\nUntuk informasi lebih jelas, dapat menghubungi team lisensi melalui email lisensi@asuransi.example atau no WA di 080000000000", "ok");
            }

            // Recursive calls extend and return the same list, which each caller reassigns.
            return dataChildren;
        }
    }
}
