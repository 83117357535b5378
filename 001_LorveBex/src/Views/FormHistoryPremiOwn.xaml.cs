/*
 * Shows a user's premium payment history for one policy number over a month range within a single
 * year, and can fetch the same range as a file to open as a PDF. The constructor sets up the
 * header and buttons, then starts CariNoPolis, which fills the month, year and policy pickers and
 * runs the first "HistoryPremi" query. It also starts getCek, which asks the server whether this
 * login is still valid. BtnSubmit_Clicked reruns the list query and BtnDw_Clicked calls
 * "HistoryPremiShow"; like CariNoPolis, both turn the picker selections into "yyyy-MM-dd" strings:
 * the first day of the from-month and the last day of the to-month, both in the chosen year. The
 * picker selections, App.CurrentUser (whose token goes into every request, and which getCek may
 * set to null) and the wait dialog on App.PageHome are shared by all of them.
 */
using System;
using System.Collections.Generic;
using LorveBex.Controls;
using Xamarin.Forms;
using LorveBex.Models;
using LorveBex.Utils.Tables;
using EAF.Utils;
using LorveBex.Utils;
using Syncfusion.Pdf;

namespace LorveBex.Views
{
    public partial class FormHistoryPremiOwn : ContentPage
    {
        /// <summary>
        /// Builds the page and immediately starts both server calls, so the list begins loading and
        /// the session is checked as soon as the page is constructed.
        /// </summary>
        public FormHistoryPremiOwn()
        {
            InitializeComponent();


            // The platform navigation bar and back button are hidden, so the only way back is the
            // custom btnBack tap set up below.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Every header and filter label uses the same base size of 20, multiplied by
            // App.PixelRatioTextSize so text scales with the device's pixel ratio.
            lblHeaderMenu.FontSize = (App.PixelRatioTextSize * 20);
            lblTotalPembayaranPremi.FontSize = (App.PixelRatioTextSize * 20);
            lblTotalOutstandingPremi.FontSize = (App.PixelRatioTextSize * 20);
            lblBlnPeriode.FontSize = (App.PixelRatioTextSize * 20);
            lblBlnPeriodeTo.FontSize = (App.PixelRatioTextSize * 20);
            lblThnPeriode.FontSize = (App.PixelRatioTextSize * 20);
            lblNoPolis.FontSize = (App.PixelRatioTextSize * 20);

            layoutBack.IsVisible = true;

            // btnBack gets a tap gesture rather than a Clicked handler; the tap pops the top modal
            // page, which assumes this page was pushed modally.
            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) => Navigation.PopModalAsync();
            btnBack.GestureRecognizers.Add(tapBack);

            // Submit reloads the on-screen list for the current filter, while btnDw asks the
            // server for a file for the same filter; both buttons share App.RatioTextSize.
            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;

            btnDw.Clicked += BtnDw_Clicked;
            btnDw.FontSize = App.RatioTextSize;

            // Neither call is awaited. CariNoPolis runs synchronously up to its first await,
            // reading App.CurrentUser.NOPOLIS and TOKEN, before getCek starts; getCek can later
            // set App.CurrentUser to null, which the button handlers check for.
            CariNoPolis();

            getCek();
        }

        /// <summary>
        /// Asks the "ceklogin" endpoint whether this token and user id are still the active login;
        /// a reply of "0" forces a sign-out, and any other reply, including null, leaves everything
        /// as it is.
        /// </summary>
        public async System.Threading.Tasks.Task getCek()
        {
            EAF.Utils.HttpRequest http = new EAF.Utils.HttpRequest();

            // The reply is read as a plain string and compared to "0" below; the request carries
            // the current token and user id as query parameters.
            string resErrCek = await http.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET,"ceklogin",
            string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;

            if (resErrCek == "0")
            {
                // App.Page is set to this page and the current user is cleared before either
                // message is shown, so the button handlers return early from here on even if the
                // alert is still open.
                App.Page = this;
                App.CurrentUser = null;
                // With the background service running, the user only gets a message asking them to
                // log out; no local data is removed on this path.
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                    // Removes the locally stored user, registration, network, starter-kit and
                    // starter-kit transaction rows from the SQLite connection, so nothing from
                    // this login remains in the local database.
                    App.CARDatabase.Connection.DeleteAll<Users>();
                    App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();

                    // Overwrites user.json with a fresh Users object whose TOKEN is empty,
                    // replacing the stored login data.
                    Users users = new Users();
                    users.TOKEN = "";
                    ServiceWellario.SaveFile(users, "user.json");

                    // The in-memory starter-kit caches on App are replaced with empty lists to
                    // match the cleared tables.
                    App.TABLE_STATERKIT = new List<TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                    LogIn home = new LogIn();

                    // InsertPageBefore places the login page below the current root, making it the
                    // new root, and PopToRootAsync then removes every page above it. The work is
                    // posted to the main thread because it changes the navigation stack.
                    Device.BeginInvokeOnMainThread(() => {
                        Navigation.InsertPageBefore(home, Navigation.NavigationStack[0]);
                        Navigation.PopToRootAsync();
                    });

                }

            }


        }


        /// <summary>
        /// Fills the filter pickers, selects the current month and year and the first policy, then
        /// loads the history list for that selection. The wait dialog is shown first and hidden on
        /// both the null and non-null reply paths.
        /// </summary>
        public async void CariNoPolis()
        {
            // Running key for the policy picker items, starting at 1; it also tells the loop
            // whether the entry is the first one after splitting.
            int nNamedLayout = 1;
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            string dateDataFixNoPolisForm = "";
            string dateDataFixNoPolisTo = "";

            string dateDataFix1 = "";
            string dateDataFix2 = "";

            // Month items are keyed 1 to 12 in calendar order, so a picker index is the month
            // number minus one; the date chains below rely on this ordering.
            cboBulan.ItemSource.Add(1, "Januari");
            cboBulan.ItemSource.Add(2, "Februari");
            cboBulan.ItemSource.Add(3, "Maret");
            cboBulan.ItemSource.Add(4, "April");
            cboBulan.ItemSource.Add(5, "Mei");
            cboBulan.ItemSource.Add(6, "Juni");
            cboBulan.ItemSource.Add(7, "Juli");
            cboBulan.ItemSource.Add(8, "Agustus");
            cboBulan.ItemSource.Add(9, "September");
            cboBulan.ItemSource.Add(10, "Oktober");
            cboBulan.ItemSource.Add(11, "November");
            cboBulan.ItemSource.Add(12, "Desember");

            cboBulanTo.ItemSource.Add(1, "Januari");
            cboBulanTo.ItemSource.Add(2, "Februari");
            cboBulanTo.ItemSource.Add(3, "Maret");
            cboBulanTo.ItemSource.Add(4, "April");
            cboBulanTo.ItemSource.Add(5, "Mei");
            cboBulanTo.ItemSource.Add(6, "Juni");
            cboBulanTo.ItemSource.Add(7, "Juli");
            cboBulanTo.ItemSource.Add(8, "Agustus");
            cboBulanTo.ItemSource.Add(9, "September");
            cboBulanTo.ItemSource.Add(10, "Oktober");
            cboBulanTo.ItemSource.Add(11, "November");
            cboBulanTo.ItemSource.Add(12, "Desember");

            // Both pickers start on the current month, index = DateTime.Now.Month - 1; in May, for
            // example, both get index 4. As a result the first load covers only the current month.
            if (DateTime.Now.Month == 1)
            {
                cboBulan.SelectedIndex = 0;
                cboBulanTo.SelectedIndex = 0;
            }
            else if (DateTime.Now.Month == 2)
            {
                cboBulan.SelectedIndex = 1;
                cboBulanTo.SelectedIndex = 1;
            }
            else if (DateTime.Now.Month == 3)
            {
                cboBulan.SelectedIndex = 2;
                cboBulanTo.SelectedIndex = 2;
            }
            else if (DateTime.Now.Month == 4)
            {
                cboBulan.SelectedIndex = 3;
                cboBulanTo.SelectedIndex = 3;
            }
            else if (DateTime.Now.Month == 5)
            {
                cboBulan.SelectedIndex = 4;
                cboBulanTo.SelectedIndex = 4;
            }
            else if (DateTime.Now.Month == 6)
            {
                cboBulan.SelectedIndex = 5;
                cboBulanTo.SelectedIndex = 5;
            }
            else if (DateTime.Now.Month == 7)
            {
                cboBulan.SelectedIndex = 6;
                cboBulanTo.SelectedIndex = 6;
            }
            else if (DateTime.Now.Month == 8)
            {
                cboBulan.SelectedIndex = 7;
                cboBulanTo.SelectedIndex = 7;
            }
            else if (DateTime.Now.Month == 9)
            {
                cboBulan.SelectedIndex = 8;
                cboBulanTo.SelectedIndex = 8;
            }
            else if (DateTime.Now.Month == 10)
            {
                cboBulan.SelectedIndex = 9;
                cboBulanTo.SelectedIndex = 9;
            }
            else if (DateTime.Now.Month == 11)
            {
                cboBulan.SelectedIndex = 10;
                cboBulanTo.SelectedIndex = 10;
            }
            else if (DateTime.Now.Month == 12)
            {
                cboBulan.SelectedIndex = 11;
                cboBulanTo.SelectedIndex = 11;
            }

            // Counts the years added so the last one, the current year, can be selected
            // afterwards.
            int nYears = 0;
            // Years run from 2014 up to and including the current year. In 2024 that adds 2014 to
            // 2024, 11 items, so nYears is 11 and index 10 selects 2024.
            for (int i = 2014; i <= DateTime.Now.Year; i++)
            {
                cboTahun.ItemSource.Add(i, i.ToString());
                nYears++;
            }
            cboTahun.SelectedIndex = nYears - 1;
            cboTahun.WidthRequest = 245;

            // NOPOLIS is a comma-separated list. For "A1, B2, C3" the split gives "A1", " B2" and
            // " C3"; the first is used unchanged and each later one loses its first character.
            string[] nPolisAll = App.CurrentUser.NOPOLIS.Split(',');
            string nPolisFix = "";
            foreach (string nPolis in nPolisAll)
            {
                if (nNamedLayout == 1)
                {
                    cboNoPolis.ItemSource.Add(nNamedLayout, nPolis);
                }
                else
                {
                    // Substring(1, Length - 1) drops the leading character, the space after the
                    // comma in the example above, turning " B2" into "B2". An empty later entry,
                    // as in "A1,,B2", makes this call throw ArgumentOutOfRangeException.
                    nPolisFix = nPolis.Substring(1, nPolis.Length - 1);
                    cboNoPolis.ItemSource.Add(nNamedLayout, nPolisFix);
                }
                nNamedLayout++;

            }
            // The first policy in the list is the one queried on load; its SelectedText is what
            // goes into the request's NoPolis parameter.
            cboNoPolis.SelectedIndex = 0;

            // Builds the from-date as the chosen year plus the first day of the from-month. With
            // year 2024 and index 2 this gives "2024-03-01". If the index is outside 0 to 11,
            // dateDataFix1 stays empty.
            if (cboBulan.SelectedIndex == 0)
            {
                dateDataFixNoPolisForm = "-01-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 1)
            {
                dateDataFixNoPolisForm = "-02-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 2)
            {
                dateDataFixNoPolisForm = "-03-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 3)
            {
                dateDataFixNoPolisForm = "-04-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 4)
            {
                dateDataFixNoPolisForm = "-05-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 5)
            {
                dateDataFixNoPolisForm = "-06-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 6)
            {
                dateDataFixNoPolisForm = "-07-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 7)
            {
                dateDataFixNoPolisForm = "-08-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 8)
            {
                dateDataFixNoPolisForm = "-09-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 9)
            {
                dateDataFixNoPolisForm = "-10-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 10)
            {
                dateDataFixNoPolisForm = "-11-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 11)
            {
                dateDataFixNoPolisForm = "-12-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }

            // Builds the to-date as the last day of the to-month in the same year as the
            // from-date, so a range cannot cross a year boundary. Index 3 with 2024 gives
            // "2024-04-30".
            if (cboBulanTo.SelectedIndex == 0)
            {
                dateDataFixNoPolisTo = "-01-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 1)
            {
                // February's last day depends on whether the year divides by 4. 2024 % 4 == 0
                // gives "2024-02-29", while 2023 gives "2023-02-28".
                if (Convert.ToInt32(cboTahun.SelectedText) % 4 == 0)
                {
                    dateDataFixNoPolisTo = "-02-29";
                }
                else
                {
                    dateDataFixNoPolisTo = "-02-28";
                }
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 2)
            {
                dateDataFixNoPolisTo = "-03-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 3)
            {
                dateDataFixNoPolisTo = "-04-30";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 4)
            {
                dateDataFixNoPolisTo = "-05-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 5)
            {
                dateDataFixNoPolisTo = "-06-30";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 6)
            {
                dateDataFixNoPolisTo = "-07-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 7)
            {
                dateDataFixNoPolisTo = "-08-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 8)
            {
                dateDataFixNoPolisTo = "-09-30";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 9)
            {
                dateDataFixNoPolisTo = "-10-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 10)
            {
                dateDataFixNoPolisTo = "-11-30";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 11)
            {
                dateDataFixNoPolisTo = "-12-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }

            // Requests the history for the selected policy and date range; the reply is
            // deserialised into ModelHistoryPremi, and the cast yields null if the result is of
            // another type or missing.
            HttpRequest http = new HttpRequest();
            ModelHistoryPremi resErrCek = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                "HistoryPremi", string.Format("Token={0}&NoPolis={1}&FromDate={2}&ToDate={3}", App.CurrentUser.TOKEN, cboNoPolis.SelectedText,
                dateDataFix1, dateDataFix2, ""), typeof(ModelHistoryPremi)) as ModelHistoryPremi;

            // A null reply hides the wait dialog and returns at once.
            if (resErrCek != null)
            {
                // STATUS is compared as a string. "1" shows the list and totals, "4" shows only
                // lblError2, and "2", "3" or any other value shows lblNoData; on this initial load
                // no alert is shown for any status.
                if (resErrCek.STATUS == "1")
                {
                    this.lblNoData.IsVisible = false;
                    this.listViewPremi.IsVisible = true;

                    this.lblError1.IsVisible = false;
                    this.lblError2.IsVisible = false;

                    // On the initial load the totals are prefixed with "Rp. ", while
                    // BtnSubmit_Clicked writes them without that prefix.
                    this.lblTotalPembayaranPremi.Text = "Total Pembayaran Premi : Rp. " + resErrCek.TOTALPREMIPAY;
                    this.lblTotalOutstandingPremi.Text = "Total Outstanding Premi : Rp. " + resErrCek.TOTALOUTSTANDING;
                    ModelRincianPremi[] listresErrCek = resErrCek.HISTORYPREMI;

                    // Each row is copied into a new ModelRincianPremi with only JUMLAH, NOPOLIS,
                    // TANGGAL and STATUSBAYAR set. The foreach needs HISTORYPREMI to be non-null
                    // whenever STATUS is "1".
                    List<ModelRincianPremi> listClaim = new List<ModelRincianPremi>();
                    foreach (ModelRincianPremi listClaimStatus in listresErrCek)
                    {
                        listClaim.Add(new ModelRincianPremi()
                        {
                            JUMLAH = listClaimStatus.JUMLAH,
                            NOPOLIS = listClaimStatus.NOPOLIS,
                            TANGGAL = listClaimStatus.TANGGAL,
                            STATUSBAYAR = listClaimStatus.STATUSBAYAR
                        });
                    }

                    // The list is rebuilt on every load: the item source, separators and template
                    // are assigned each time, and pull-to-refresh is turned off.
                    this.listViewPremi.ItemsSource = listClaim;
                    this.listViewPremi.SeparatorVisibility = SeparatorVisibility.Default;
                    this.listViewPremi.SeparatorColor = Color.Silver;
                    this.listViewPremi.IsPullToRefreshEnabled = false;
                    this.listViewPremi.HasUnevenRows = true;
                    // Initial rows use the ListViewCellPremiOwn cell, whereas BtnSubmit_Clicked
                    // renders rows with ListViewCellPremi.
                    this.listViewPremi.ItemTemplate = new DataTemplate(typeof(ListViewCellPremiOwn));
                    this.listViewPremi.EndRefresh();
                }
                else if (resErrCek.STATUS == "2")
                {
                    // Statuses "2" and "3" produce the same view here: the no-data label is shown,
                    // and the list and both error labels are hidden.
                    this.lblNoData.IsVisible = true;
                    this.listViewPremi.IsVisible = false;

                    this.lblError1.IsVisible = false;
                    this.lblError2.IsVisible = false;
                }
                else if (resErrCek.STATUS == "3")
                {
                    this.lblNoData.IsVisible = true;
                    this.listViewPremi.IsVisible = false;

                    this.lblError1.IsVisible = false;
                    this.lblError2.IsVisible = false;
                }
                else if (resErrCek.STATUS == "4")
                {
                    // Status "4" hides both the list and the no-data label and shows only
                    // lblError2.
                    this.lblNoData.IsVisible = false;
                    this.listViewPremi.IsVisible = false;

                    this.lblError1.IsVisible = false;
                    this.lblError2.IsVisible = true;
                }
                else
                {
                    // Any unrecognised status falls back to the no-data view.
                    this.lblNoData.IsVisible = true;
                    this.listViewPremi.IsVisible = false;

                    this.lblError1.IsVisible = false;
                    this.lblError2.IsVisible = false;
                }
            }
            else
            {
                App.PageHome.HideDialog();
                return;
            }

            // Hides the wait dialog after the list or labels have been updated for a non-null
            // reply.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Fetches the selected policy's history as a file for the current picker selection and
        /// opens it as a PDF. Results and failures are reported through alerts on App.PageHome.
        /// </summary>
        async void BtnDw_Clicked(object sender, EventArgs e)
        {
            // Returns before showing the wait dialog when getCek has cleared the user, so no
            // dialog is left open.
            if (App.CurrentUser == null) return;
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            string dateDataFixNoPolisForm = "";
            string dateDataFixNoPolisTo = "";

            string dateDataFix1 = "";
            string dateDataFix2 = "";

            // Derives the same date strings as CariNoPolis from the pickers' state at click time;
            // with from-month March, to-month May and year 2023 the range is "2023-03-01" to
            // "2023-05-31".
            if (cboBulan.SelectedIndex == 0)
            {
                dateDataFixNoPolisForm = "-01-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 1)
            {
                dateDataFixNoPolisForm = "-02-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 2)
            {
                dateDataFixNoPolisForm = "-03-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 3)
            {
                dateDataFixNoPolisForm = "-04-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 4)
            {
                dateDataFixNoPolisForm = "-05-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 5)
            {
                dateDataFixNoPolisForm = "-06-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 6)
            {
                dateDataFixNoPolisForm = "-07-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 7)
            {
                dateDataFixNoPolisForm = "-08-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 8)
            {
                dateDataFixNoPolisForm = "-09-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 9)
            {
                dateDataFixNoPolisForm = "-10-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 10)
            {
                dateDataFixNoPolisForm = "-11-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 11)
            {
                dateDataFixNoPolisForm = "-12-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }

            if (cboBulanTo.SelectedIndex == 0)
            {
                dateDataFixNoPolisTo = "-01-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 1)
            {
                if (Convert.ToInt32(cboTahun.SelectedText) % 4 == 0)
                {
                    dateDataFixNoPolisTo = "-02-29";
                }
                else
                {
                    dateDataFixNoPolisTo = "-02-28";
                }
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 2)
            {
                dateDataFixNoPolisTo = "-03-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 3)
            {
                dateDataFixNoPolisTo = "-04-30";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 4)
            {
                dateDataFixNoPolisTo = "-05-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 5)
            {
                dateDataFixNoPolisTo = "-06-30";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 6)
            {
                dateDataFixNoPolisTo = "-07-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 7)
            {
                dateDataFixNoPolisTo = "-08-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 8)
            {
                dateDataFixNoPolisTo = "-09-30";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 9)
            {
                dateDataFixNoPolisTo = "-10-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 10)
            {
                dateDataFixNoPolisTo = "-11-30";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 11)
            {
                dateDataFixNoPolisTo = "-12-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }

            HttpRequest http = new HttpRequest();

            // Calls "HistoryPremiShow" with the same parameters as the list query, but reads the
            // reply as BindingFile, whose STATUS is compared as a number rather than a string.
            BindingFile resErrCek = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                "HistoryPremiShow", string.Format("Token={0}&NoPolis={1}&FromDate={2}&ToDate={3}", App.CurrentUser.TOKEN, cboNoPolis.SelectedText,
                dateDataFix1, dateDataFix2), typeof(BindingFile)) as BindingFile;

            if (resErrCek != null)
            {
                // Only status 1 with non-null DATA opens a document. Status 1 without DATA reports
                // that there is no history to show, and any other status is reported as an expired
                // session.
                if (resErrCek.STATUS == 1)
                {
                    if (resErrCek.DATA != null)
                    {
                        // Any exception from App.OpenPdfBinary is discarded, so the handler still
                        // reaches HideDialog and the wait dialog does not stay on screen.
                        try
                        {
                            await App.OpenPdfBinary(resErrCek.DATA);
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("History Pembayaran Premi", "Tidak ada History Pembayaran Premi yang dapat ditampilkan.", "Ok");
                    }
                }
                else
                {
                    // Every status other than 1 produces the same expired-session message,
                    // whatever the server's actual code was.
                    await App.PageHome.DisplayAlert("History Pembayaran Premi", "Session Login Expired", "Ok");
                }
            }
            else
            {
                // A null reply is treated as no connection to the server. This path still
                // reaches HideDialog.
                await App.PageHome.DisplayAlert("History Pembayaran Premi", "Tidak dapat terhubung ke server.", "Ok");
            }
            // The alerts above are awaited, so the wait dialog stays visible until the user
            // dismisses them, then is hidden here on every path after the early return.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Reloads the history list for the current picker selection. Unlike the initial load, it
        /// shows the server's MESSAGE in an alert for every status other than "1".
        /// </summary>
        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // Returns before any dialog is shown when getCek has cleared the user.
            if (App.CurrentUser == null) return;
            string dateDataFixNoPolisForm = "";
            string dateDataFixNoPolisTo = "";

            string dateDataFix1 = "";
            string dateDataFix2 = "";

            // The dates are derived before the wait dialog appears; the rules are the same as in
            // CariNoPolis, for example from-month January in 2022 gives "2022-01-01".
            if (cboBulan.SelectedIndex == 0)
            {
                dateDataFixNoPolisForm = "-01-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 1)
            {
                dateDataFixNoPolisForm = "-02-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 2)
            {
                dateDataFixNoPolisForm = "-03-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 3)
            {
                dateDataFixNoPolisForm = "-04-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 4)
            {
                dateDataFixNoPolisForm = "-05-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 5)
            {
                dateDataFixNoPolisForm = "-06-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 6)
            {
                dateDataFixNoPolisForm = "-07-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 7)
            {
                dateDataFixNoPolisForm = "-08-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 8)
            {
                dateDataFixNoPolisForm = "-09-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 9)
            {
                dateDataFixNoPolisForm = "-10-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 10)
            {
                dateDataFixNoPolisForm = "-11-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }
            else if (cboBulan.SelectedIndex == 11)
            {
                dateDataFixNoPolisForm = "-12-01";
                dateDataFix1 = cboTahun.SelectedText + dateDataFixNoPolisForm;
            }

            if (cboBulanTo.SelectedIndex == 0)
            {
                dateDataFixNoPolisTo = "-01-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 1)
            {
                if (Convert.ToInt32(cboTahun.SelectedText) % 4 == 0)
                {
                    dateDataFixNoPolisTo = "-02-29";
                }
                else
                {
                    dateDataFixNoPolisTo = "-02-28";
                }
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 2)
            {
                dateDataFixNoPolisTo = "-03-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 3)
            {
                dateDataFixNoPolisTo = "-04-30";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 4)
            {
                dateDataFixNoPolisTo = "-05-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 5)
            {
                dateDataFixNoPolisTo = "-06-30";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 6)
            {
                dateDataFixNoPolisTo = "-07-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 7)
            {
                dateDataFixNoPolisTo = "-08-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 8)
            {
                dateDataFixNoPolisTo = "-09-30";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 9)
            {
                dateDataFixNoPolisTo = "-10-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 10)
            {
                dateDataFixNoPolisTo = "-11-30";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }
            else if (cboBulanTo.SelectedIndex == 11)
            {
                dateDataFixNoPolisTo = "-12-31";
                dateDataFix2 = cboTahun.SelectedText + dateDataFixNoPolisTo;
            }

            // The wait dialog is shown only once the request parameters are ready.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest http = new HttpRequest();
            // Uses the same "HistoryPremi" endpoint and parameters as the initial load, so the two
            // differ only in how the reply is displayed.
            ModelHistoryPremi resErrCek = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                "HistoryPremi", string.Format("Token={0}&NoPolis={1}&FromDate={2}&ToDate={3}", App.CurrentUser.TOKEN, cboNoPolis.SelectedText,
                dateDataFix1, dateDataFix2, ""), typeof(ModelHistoryPremi)) as ModelHistoryPremi;

            if (resErrCek != null)
            {
                // Handles the reply with the same status codes as the initial load, but the
                // display differs in labels and alerts.
                if (resErrCek.STATUS == "1")
                {
                    this.lblNoData.IsVisible = false;
                    this.listViewPremi.IsVisible = true;

                    this.lblError1.IsVisible = false;
                    this.lblError2.IsVisible = false;

                    // These totals carry no "Rp. " prefix, unlike the text set by CariNoPolis.
                    this.lblTotalPembayaranPremi.Text = "Total Pembayaran Premi : " + resErrCek.TOTALPREMIPAY;
                    this.lblTotalOutstandingPremi.Text = "Total Outstanding Premi : " + resErrCek.TOTALOUTSTANDING;
                    ModelRincianPremi[] listresErrCek = resErrCek.HISTORYPREMI;

                    // The rows are copied field by field as on the initial load; HISTORYPREMI must
                    // be non-null when STATUS is "1".
                    List<ModelRincianPremi> listClaim = new List<ModelRincianPremi>();
                    foreach (ModelRincianPremi listClaimStatus in listresErrCek)
                    {
                        listClaim.Add(new ModelRincianPremi()
                        {
                            JUMLAH = listClaimStatus.JUMLAH,
                            NOPOLIS = listClaimStatus.NOPOLIS,
                            TANGGAL = listClaimStatus.TANGGAL,
                            STATUSBAYAR = listClaimStatus.STATUSBAYAR
                        });
                    }

                    this.listViewPremi.ItemsSource = listClaim;
                    this.listViewPremi.SeparatorVisibility = SeparatorVisibility.Default;
                    this.listViewPremi.SeparatorColor = Color.Silver;
                    this.listViewPremi.IsPullToRefreshEnabled = false;
                    this.listViewPremi.HasUnevenRows = true;
                    // Rows from a submit use the ListViewCellPremi cell, so the list can look
                    // different from the initial load.
                    this.listViewPremi.ItemTemplate = new DataTemplate(typeof(ListViewCellPremi));
                    this.listViewPremi.EndRefresh();
                }
                else if (resErrCek.STATUS == "2")
                {
                    // Status "2" shows the no-data label together with lblError1; the initial load
                    // does not show lblError1 for this status.
                    this.lblNoData.IsVisible = true;
                    this.listViewPremi.IsVisible = false;

                    this.lblError1.IsVisible = true;
                    this.lblError2.IsVisible = false;

                    // The alert is awaited while the wait dialog is still shown; the dialog is
                    // only hidden at the end, after the user taps Ok.
                    await App.PageHome.DisplayAlert("History Pembayaran Premi", resErrCek.MESSAGE, "Ok");
                }
                else if (resErrCek.STATUS == "3")
                {
                    // Status "3" shows the no-data view without either error label, then reports
                    // the server's message.
                    this.lblNoData.IsVisible = true;
                    this.listViewPremi.IsVisible = false;

                    this.lblError1.IsVisible = false;
                    this.lblError2.IsVisible = false;

                    await App.PageHome.DisplayAlert("History Pembayaran Premi", resErrCek.MESSAGE, "Ok");
                }
                else if (resErrCek.STATUS == "4")
                {
                    // Status "4" hides both the list and the no-data label and shows lblError2, as
                    // on the initial load, then reports the server's message.
                    this.lblNoData.IsVisible = false;
                    this.listViewPremi.IsVisible = false;

                    this.lblError1.IsVisible = false;
                    this.lblError2.IsVisible = true;

                    await App.PageHome.DisplayAlert("History Pembayaran Premi", resErrCek.MESSAGE, "Ok");
                }
                else
                {
                    // Unrecognised statuses fall back to the no-data view and still show whatever
                    // MESSAGE the server returned.
                    this.lblNoData.IsVisible = true;
                    this.listViewPremi.IsVisible = false;

                    this.lblError1.IsVisible = false;
                    this.lblError2.IsVisible = false;

                    await App.PageHome.DisplayAlert("History Pembayaran Premi", resErrCek.MESSAGE, "Ok");
                }
            }
            else
            {
                // On a null reply the dialog is hidden before the connection alert, and the method
                // returns so the final HideDialog is not reached twice.
                App.PageHome.HideDialog();
                await App.PageHome.DisplayAlert("History Pembayaran Premi", "Tidak dapat terhubung ke server.", "Ok");
                return;
            }
            // Hides the wait dialog for every non-null reply once any status alert has been
            // dismissed.
            App.PageHome.HideDialog();
        }



    }
}
