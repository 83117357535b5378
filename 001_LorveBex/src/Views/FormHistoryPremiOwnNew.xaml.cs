/*
 * Shows a policy holder's premium payment history as HTML tables in a WebView, paged ten rows at a
 * time. The constructor fills the policy combo box from the current user's NOPOLIS list, starts a
 * session check and loads the first policy's history. submit fetches the records, builds every
 * page's row HTML into isi_html and shows page 0; the Back and Next handlers then rebuild the
 * table around another stored page. status_next, status_awal and sisa_awal are the shared paging
 * state, so the buttons are only meaningful after a successful submit has set them.
 */
using LorveBex.Models;
using LorveBex.Utils;
using Tables = LorveBex.Utils.Tables;
using EAF.Utils;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    public partial class FormHistoryPremiOwnNew : ContentPage
    {
        public int status_back = 0;
        /// <summary>
        /// Zero-based index of the page now shown. submit resets it to 0, and Next and Back move it
        /// by one within the valid range.
        /// </summary>
        public int status_next = 0;
        /// <summary>
        /// Number of full ten-row pages, count_row / 10. Together with sisa_awal it gives the page
        /// count: status_awal when sisa_awal is 0, otherwise status_awal + 1.
        /// </summary>
        public int status_awal = 0;
        /// <summary>
        /// Index of the isi_html slot that submit is filling. It advances after every tenth row.
        /// </summary>
        public int counter_baris = 0;
        /// <summary>
        /// Rows left over after the full pages, count_row % 10. A non-zero value means one extra,
        /// shorter last page.
        /// </summary>
        public int sisa_awal = 0;

        /// <summary>
        /// The assembled table markup (header row, one page of rows, closing tag). It is rebuilt
        /// from scratch each time a page is shown.
        /// </summary>
        public string table_va = "";
        /// <summary>
        /// Appended after the table in each page's HTML. submit sets it to an empty string.
        /// </summary>
        public string end_tag = "";
        /// <summary>
        /// Row HTML per page, one slot for each ten-row page, so page indexes must stay within
        /// 0..99.
        /// </summary>
        public String[] isi_html = new String[100];

        /// <summary>
        /// On Android with a major version of 15 or higher, pads the page top by the status bar
        /// height. It falls back to 24 when no IStatusBarService is registered.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // Padding is only applied while the top padding is under 10, so later appearances
                // keep the value already set.
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }
        /// <summary>
        /// Hides the navigation bar and scales header fonts. The back tap closes this page as a
        /// modal. The paging controls stay hidden until submit has data to page through.
        /// </summary>
        public FormHistoryPremiOwnNew()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            lblTotalPembayaranPremi.FontSize = App.PixelRatioTextSize * 20;
            lblTotalOutstandingPremi.FontSize = App.PixelRatioTextSize * 20;
            lblNoPolis.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;

            var tap_btnBack = new TapGestureRecognizer();
            tap_btnBack.Tapped += delegate
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tap_btnBack);

            btnSubmit.FontSize = App.RatioTextSize;
            btnSubmit.IsVisible = false;

            btnDw.FontSize = App.RatioTextSize;
            btnDw.IsVisible = false;

            btnTestBack.Clicked += BtnTestBack_Clicked;
            btnTestNext.Clicked += BtnTestNext_Clicked;

            btnTestBack.IsVisible = false;
            btnTestNext.IsVisible = false;
            this.lblHalaman.IsVisible = false;

            
            // CariNoPolis has no await inside, so it finishes synchronously and the combo box
            // holds a selection before submit reads cboNoPolis.SelectedText. getCek and submit are
            // started without awaiting, so the session check and the history request run
            // concurrently.
            CariNoPolis();
            getCek();
            submit();
            // The handler is attached after the first selection and the explicit submit call, so
            // the initial load comes from that call. Each later policy change reloads the history.
            cboNoPolis.ValueChanged += CboNoPolis_ValueChanged;
        }

        /// <summary>
        /// Reloads the whole history for the newly selected policy, which also resets paging to
        /// page 1.
        /// </summary>
        private void CboNoPolis_ValueChanged(object sender, EventArgs e)
        {
            submit();
        }

        /// <summary>
        /// Moves to the next stored page and redraws the WebView with the header row plus that
        /// page's rows from isi_html.
        /// </summary>
        private void BtnTestNext_Clicked(object sender, EventArgs e)
        {
            int count_isi = 0;

            if (!String.IsNullOrEmpty(table_va))
            {
                table_va = "";
            }

            // count_isi is the last valid page index. For 25 rows, status_awal=2 and sisa_awal=5,
            // so there are three pages and count_isi=2. For 20 rows, status_awal=2 and
            // sisa_awal=0, so count_isi=1.
            if (sisa_awal == 0)
            {
                count_isi = status_awal - 1;
            }
            else
            {
                count_isi = status_awal;
            }

            status_next = status_next + 1;
                
            // Beyond the last page the increment is undone in the else branch, so repeated taps on
            // the last page leave it showing.
            if (status_next <= count_isi)
            {
                table_va = "<table cellpadding=0 cellspacing=0 border=0 style=width:100% > ";
                table_va = table_va + "<tr bgcolor=#080856><td height=30>" +
                    "<font color=white size=2><center>No.</center></font>" +
                    "</td>" +
                    "<td><font color=white size=2><center>&nbsp;&nbsp;Jatuh Tempo</center></font>" +
                    "</td>" +
                    "<td><font color=white size=2><center>&nbsp;&nbsp;Tanggal Pembayaran</center></font>" +
                    "</td>" +
                    "<td><font color=white size=2><center>Jumlah</center></font>" +
                    "</td>" +
                    "<td><font color=white size=2><center>&nbsp;&nbsp;&nbsp;Status</center></font>" +
                    "</td></tr>";

                table_va = table_va + isi_html[status_next];

                table_va = table_va + "</table>";

                var formfield2 = new HtmlWebViewSource();
                formfield2.Html = "<html><body style='margin:0px;padding:0px;'>" +
                    "<div><font color=black size=2>Informasi Pembayaran Premi</font><br/></div>" +
                    table_va + "</div><br/>" + end_tag + "<br/></body></html>";


                viewKontent.Source = formfield2;
            }
            else
            {
                status_next = status_next - 1;
            }

            // The label shows a 1-based page number over the total page count, using the same rule
            // submit uses.
            if (sisa_awal == 0)
            {
                this.lblHalaman.Text = "Halaman " + (status_next+1) + " dari " + status_awal + " halaman";
            }
            else
            {
                this.lblHalaman.Text = "Halaman " + (status_next+1) + " dari " + (status_awal+1) + " halaman";
            }
            
        }

        /// <summary>
        /// Moves to the previous stored page. It uses the same table markup as Next, and the label
        /// rule is shared with it.
        /// </summary>
        private void BtnTestBack_Clicked(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(table_va))
            {
                table_va = "";
            }

            status_next = status_next - 1;
            
            // Below page 0 the decrement is reverted, so the index never goes negative and page 1
            // stays displayed.
            if (status_next >= 0)
            {
                table_va = "<table cellpadding=0 cellspacing=0 border=0 style=width:100% > ";
                table_va = table_va + "<tr bgcolor=#080856><td height=30>" +
                    "<font color=white size=2><center>No.</center></font>" +
                    "</td>" +
                    "<td><font color=white size=2><center>&nbsp;&nbsp;Jatuh Tempo</center></font>" +
                    "</td>" +
                    "<td><font color=white size=2><center>&nbsp;&nbsp;Tanggal Pembayaran</center></font>" +
                    "</td>" +
                    "<td><font color=white size=2><center>Jumlah</center></font>" +
                    "</td>" +
                    "<td><font color=white size=2><center>&nbsp;&nbsp;&nbsp;Status</center></font>" +
                    "</td></tr>";

                table_va = table_va + isi_html[status_next];

                table_va = table_va + "</table>";

                var formfield = new HtmlWebViewSource();
                formfield.Html = "<html><body style='margin:0px;padding:0px;'>" +
                    "<div><font color=black size=2>Informasi Pembayaran Premi</font><br/></div>" +
                    table_va + "</div><br/>" + end_tag + "<br/></body></html>";


                viewKontent.Source = formfield;
            }
            else
            {
                status_next = status_next + 1;
            }

            if (sisa_awal == 0)
            {
                this.lblHalaman.Text = "Halaman " + (status_next + 1) + " dari " + status_awal + " halaman";
            }
            else
            {
                this.lblHalaman.Text = "Halaman " + (status_next + 1) + " dari " + (status_awal+1) + " halaman";
            }

        }

        /// <summary>
        /// Asks the server whether this token and user id are still valid for the session. Only the
        /// answer "0" triggers any action; any other reply leaves the page as it is.
        /// </summary>
        public async Task getCek()
        {
            LogIn login;
            HttpRequest request = new HttpRequest();
            var isCek = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin",
                String.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;

            if (isCek == "0")
            {
                // The current user is cleared before the alert is shown, so a later submit call
                // sees a null user and returns without a request.
                App.Page = this;
                App.CurrentUser = null;

                // While App.SERVICE_IS_RUNNING is set, the user is only told to log out. Otherwise
                // the stored session and cached data are wiped and the app returns to the login
                // page.
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                    // Deletes every row from the local user, registration, network and starter-kit
                    // tables. user.json is then overwritten with a blank token, and the in-memory
                    // starter-kit lists are replaced with empty ones.
                    App.CARDatabase.Connection.DeleteAll<Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<Tables.TableTransaksiStaterKit>();
                    ServiceWellario.SaveFile(new Tables.Users() { TOKEN = "" }, "user.json");
                    App.TABLE_STATERKIT = new List<Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<Tables.TableTransaksiStaterKit>();
                    login = new LogIn();
                    // Inserting LogIn before the current root and then popping to root leaves
                    // LogIn as the only page on the stack. This runs on the main thread because it
                    // changes navigation.
                    Device.BeginInvokeOnMainThread(delegate
                    {
                        this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                        this.Navigation.PopToRootAsync();
                    });
                }

            }
        }

        /// <summary>
        /// Splits App.CurrentUser.NOPOLIS on commas and adds each policy number to the combo box
        /// with keys starting at 1. It then selects the first entry, all between showing and hiding
        /// the wait dialog.
        /// </summary>
        public async void CariNoPolis()
        {
            string value = "";
            int i = 1;
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            var aw = App.CurrentUser.NOPOLIS.Split(',');
            foreach (var node in aw)
            {
                // The first entry is used as it is. Each later entry loses its first character,
                // which is the separator after a comma. For example, "A1, B2" gives "A1" and "B2".
                if (i == 1)
                {
                    cboNoPolis.ItemSource.Add(i, node);
                }
                else
                {
                    value = node.Substring(1, node.Length - 1);
                    cboNoPolis.ItemSource.Add(i, value);
                }
                i = i + 1;
            }

            cboNoPolis.SelectedIndex = 0;

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Requests the premium history for the selected policy, shows the totals, and splits the
        /// rows into ten-row pages of HTML. Page 0 is displayed at once; any status other than "1"
        /// shows an empty frame and the server's message.
        /// </summary>
        async void submit()
        {
            string startdate = "";
            string todate = "";

            // The query window runs from a fixed start date to today. The dates are sent as-is in
            // FromDate/ToDate and do not depend on the selected policy.
            startdate = "2015-01-01";
            todate = DateTime.Now.ToString("yyyy-MM-dd");

            // Returns before the wait dialog is shown, so no dialog is left open when there is no
            // user.
            if (App.CurrentUser == null)
            {
                return;
            }

            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            HttpRequest request = new HttpRequest();
                        
            // The policy number is the combo box's selected text, so CariNoPolis must have filled
            // and selected the box first.
            Models.ModelHistoryPremi data = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "HistoryPremi",
                String.Format("Token={0}&NoPolis={1}&FromDate={2}&ToDate={3}", App.CurrentUser.TOKEN, cboNoPolis.SelectedText, startdate, todate, ""), typeof(Models.ModelHistoryPremi)) as Models.ModelHistoryPremi;

            // When the request yields null, the previous content stays in place and only the wait
            // dialog is closed at the end.
            if (data != null)
            {
                // The paging controls are hidden first, so after any non-"1" status the old pages
                // in isi_html cannot be browsed.
                this.btnTestBack.IsVisible = false;
                this.btnTestNext.IsVisible = false;
                this.lblHalaman.IsVisible = false;

                if (data.STATUS == "1")
                {
                    this.lblTotalPembayaranPremi.Text = "Total Pembayaran Premi : " + data.TOTALPREMIPAY;
                    this.lblTotalOutstandingPremi.Text = "Total Outstanding Premi : " + data.TOTALOUTSTANDING;

                    Models.ModelRincianPremi[] isi_data = null;
                    isi_data = data.HISTORYPREMI;
                    int count_row = isi_data.Count();

                    // For example, 25 rows give status_awal=2 and sisa_awal=5, which makes three
                    // pages of 10, 10 and 5 rows.
                    status_awal = (count_row / 10);
                    sisa_awal = (count_row % 10);
                    
                    this.btnTestBack.IsVisible = true;
                    this.btnTestNext.IsVisible = true;
                    this.lblHalaman.IsVisible = true;

                    if (sisa_awal == 0)
                    {
                        this.lblHalaman.Text = "Halaman 1 dari " + status_awal + " halaman";
                    }
                    else
                    {
                        this.lblHalaman.Text = "Halaman 1 dari " + (status_awal + 1) + " halaman";
                    }

                    List<Models.ModelRincianPremi> modeldata = new List<Models.ModelRincianPremi>();

                    string dd = "";
                    string mm = "";
                    string yy = "";
                    string row = "";

                    string d = "";
                    string m = "";
                    string y = "";
                    string rowp = "";

                    var chk = "";
                   
                    if (!String.IsNullOrEmpty(table_va))
                    {
                        table_va = "";
                    }

                    // Clears slots 0..status_awal, one more than the full pages, so the short last
                    // page starts empty too. Slots beyond that are not read with the new page
                    // count.
                    for (int i = 0; i <= status_awal; i++)
                    {
                        isi_html[i] = "";
                    }

                    // Paging restarts at page 0 for every load, including after a policy change.
                    counter_baris = 0;
                    status_back = 0;
                    status_next = 0;

                    // counter is the 1-based position of the current record. It chooses the row
                    // shading and marks every tenth row as the end of a page.
                    int counter = 1;
                    table_va = "<table cellpadding=0 cellspacing=0 border=0 style=width:100% > ";
                    table_va = table_va + "<tr bgcolor=#080856><td height=30>" +
                        "<font color=white size=2><center>No.</center></font>" +
                        "</td>" +
                        "<td><font color=white size=2><center>&nbsp;&nbsp;Jatuh Tempo</center></font>" +
                        "</td>" +
                        "<td><font color=white size=2><center>&nbsp;&nbsp;Tanggal Pembayaran</center></font>" +
                        "</td>" +
                        "<td><font color=white size=2><center>Jumlah</center></font>" +
                        "</td>" +
                        "<td><font color=white size=2><center>&nbsp;&nbsp;&nbsp;Status</center></font>" +
                        "</td></tr>";

                    // Records are processed in the order the server returns them. Each one is
                    // copied into modeldata and formatted into one table row.
                    foreach (var x in isi_data)
                    {
                        modeldata.Add(new Models.ModelRincianPremi
                        {
                            JUMLAH = x.JUMLAH,
                            NOPOLIS = x.NOPOLIS,
                            TANGGAL = x.TANGGAL,
                            STATUSBAYAR = x.STATUSBAYAR,
                            DUEDATE = x.DUEDATE
                        });

                        // Both dates are written as day, Indonesian month abbreviation and year
                        // without zero padding. For example, a due date of 5 August 2023 becomes
                        // "5 Ags 2023".
                        dd = x.DUEDATE.Day.ToString();
                        if (x.DUEDATE.Month.ToString() == "1")
                        {
                            mm = "Jan";
                        }
                        else if (x.DUEDATE.Month.ToString() == "2")
                        {
                            mm = "Feb";
                        }
                        else if (x.DUEDATE.Month.ToString() == "3")
                        {
                            mm = "Mar";
                        }
                        else if (x.DUEDATE.Month.ToString() == "4")
                        {
                            mm = "Apr";
                        }
                        else if (x.DUEDATE.Month.ToString() == "5")
                        {
                            mm = "Mei";
                        }
                        else if (x.DUEDATE.Month.ToString() == "6")
                        {
                            mm = "Jun";
                        }
                        else if (x.DUEDATE.Month.ToString() == "7")
                        {
                            mm = "Jul";
                        }
                        else if (x.DUEDATE.Month.ToString() == "8")
                        {
                            mm = "Ags";
                        }
                        else if (x.DUEDATE.Month.ToString() == "9")
                        {
                            mm = "Sep";
                        }
                        else if (x.DUEDATE.Month.ToString() == "10")
                        {
                            mm = "Okt";
                        }
                        else if (x.DUEDATE.Month.ToString() == "11")
                        {
                            mm = "Nov";
                        }
                        else if (x.DUEDATE.Month.ToString() == "12")
                        {
                            mm = "Des";
                        }
                        yy = x.DUEDATE.Year.ToString();
                        row = dd + " " + mm + " " + yy;

                        d = x.TANGGAL.Day.ToString();
                        if (x.TANGGAL.Month.ToString() == "1")
                        {
                            m = "Jan";
                        }
                        else if (x.TANGGAL.Month.ToString() == "2")
                        {
                            m = "Feb";
                        }
                        else if (x.TANGGAL.Month.ToString() == "3")
                        {
                            m = "Mar";
                        }
                        else if (x.TANGGAL.Month.ToString() == "4")
                        {
                            m = "Apr";
                        }
                        else if (x.TANGGAL.Month.ToString() == "5")
                        {
                            m = "Mei";
                        }
                        else if (x.TANGGAL.Month.ToString() == "6")
                        {
                            m = "Jun";
                        }
                        else if (x.TANGGAL.Month.ToString() == "7")
                        {
                            m = "Jul";
                        }
                        else if (x.TANGGAL.Month.ToString() == "8")
                        {
                            m = "Ags";
                        }
                        else if (x.TANGGAL.Month.ToString() == "9")
                        {
                            m = "Sep";
                        }
                        else if (x.TANGGAL.Month.ToString() == "10")
                        {
                            m = "Okt";
                        }
                        else if (x.TANGGAL.Month.ToString() == "11")
                        {
                            m = "Nov";
                        }
                        else if (x.TANGGAL.Month.ToString() == "12")
                        {
                            m = "Des";
                        }
                        y = x.TANGGAL.Year.ToString();
                        rowp = d + " " + m + " " + y;

                        // The amount text loses its last three characters and gets ",00" with dots
                        // between thousands. For example, the text 150000.00 (9 characters)
                        // becomes 150.000,00, 1500000.00 (10) becomes 1.500.000,00, and 15000.00
                        // (8) becomes 15.000,00. Any other length is shown unchanged.
                        if ((x.JUMLAH.ToString().Length - 3) == 6)
                        {
                            chk = x.JUMLAH.ToString().Substring(0, 3) + "." + x.JUMLAH.ToString().Substring(3, 3) + ",00";
                        }
                        else if ((x.JUMLAH.ToString().Length - 3) == 7)
                        {
                            chk = x.JUMLAH.ToString().Substring(0, 1) + "." + x.JUMLAH.ToString().Substring(1, 3) + "." + x.JUMLAH.ToString().Substring(4, 3) + ",00";
                        }
                        else if ((x.JUMLAH.ToString().Length - 3) == 5)
                        {
                            chk = x.JUMLAH.ToString().Substring(0, 2) + "." + x.JUMLAH.ToString().Substring(2, 3) + ",00";
                        }
                        else
                        {
                            chk = x.JUMLAH.ToString();
                        }

                        // With at most ten rows (one full page or less), every row goes into page
                        // 0 and counter_baris is not used.
                        if ((status_awal == 1 && sisa_awal == 0) || status_awal == 0)
                        {
                            // Odd positions get a background colour and even positions none, which
                            // alternates the row shading. The No. column shows count_row, so the
                            // first record is numbered with the total and the numbers count down
                            // to 1.
                            if (counter % 2 != 0)
                            {
                                isi_html[0] = isi_html[0] +
                                    "<tr bgcolor=#c6e2f><td height=25><font size=2><center>" + count_row + "</center></font>" +
                                    "</td><td><font size=2><center>&nbsp;&nbsp;" + row + "</center></font>" +
                                    "</td><td><font size=2><center>&nbsp;&nbsp;" + rowp + "</center></font>" +
                                    "</td><td><font size=2><center>Rp " + chk + "</center></font>" +
                                    "</td><td><font size=2><center>&nbsp;&nbsp;&nbsp;" + x.STATUSBAYAR + "</center></font>" +
                                    "</td></tr>";
                            }
                            else
                            {
                                isi_html[0] = isi_html[0] +
                                    "<tr><td height=25><font size=2><center>" + count_row + "</center></font>" +
                                    "</td><td><font size=2><center>&nbsp;&nbsp;" + row + "</center></font>" +
                                    "</td><td><font size=2><center>&nbsp;&nbsp;" + rowp + "</center></font>" +
                                    "</td><td><font size=2><center>Rp " + chk + "</center></font>" +
                                    "</td><td><font size=2><center>&nbsp;&nbsp;&nbsp;" + x.STATUSBAYAR + "</center></font>" +
                                    "</td></tr>";
                            }
                        }
                        else
                        {
                            // Rows are appended to the page being filled. For 25 rows, rows 1-10
                            // go to slot 0, 11-20 to slot 1 and 21-25 to slot 2.
                            if (counter_baris <= status_awal)
                            {
                                if (counter % 2 != 0)
                                {
                                    isi_html[counter_baris] = isi_html[counter_baris] +
                                        "<tr bgcolor=#c6e2f><td height=25><font size=2><center>" + count_row + "</center></font>" +
                                        "</td><td><font size=2><center>&nbsp;&nbsp;" + row + "</center></font>" +
                                        "</td><td><font size=2><center>&nbsp;&nbsp;" + rowp + "</center></font>" +
                                        "</td><td><font size=2><center>Rp " + chk + "</center></font>" +
                                        "</td><td><font size=2><center>&nbsp;&nbsp;&nbsp;" + x.STATUSBAYAR + "</center></font>" +
                                        "</td></tr>";
                                }
                                else
                                {
                                    isi_html[counter_baris] = isi_html[counter_baris] +
                                        "<tr><td height=25><font size=2><center>" + count_row + "</center></font>" +
                                        "</td><td><font size=2><center>&nbsp;&nbsp;" + row + "</center></font>" +
                                        "</td><td><font size=2><center>&nbsp;&nbsp;" + rowp + "</center></font>" +
                                        "</td><td><font size=2><center>Rp " + chk + "</center></font>" +
                                        "</td><td><font size=2><center>&nbsp;&nbsp;&nbsp;" + x.STATUSBAYAR + "</center></font>" +
                                        "</td></tr>";
                                }
                            }

                            // After the tenth, twentieth and later rows, the next rows start a new
                            // page.
                            if (counter % 10 == 0)
                            {
                                counter_baris = counter_baris + 1;
                            }
                        }
                        
                        counter = counter + 1;
                        // Counting down gives the descending row numbers. For 25 rows the numbers
                        // run 25, 24, …, 1.
                        count_row = count_row - 1;
                    }

                    // Only page 0 is shown now. The other pages wait in isi_html for the Next and
                    // Back buttons.
                    table_va = table_va + isi_html[0];

                    table_va = table_va + "</table>";

                    end_tag = "";
                    
                    var formfield2 = new HtmlWebViewSource();
                    formfield2.Html = "<html><body style='margin:0px;padding:0px;'>" +
                            "<div><font color=black size=2>Informasi Pembayaran Premi</font><br/>" +
                            "<div>" + table_va + "</div>" +
                            "<br/>" + end_tag + "<br/></body></html>";

                    viewKontent.Source = formfield2;

                }
                else if (data.STATUS == "2")
                {
                    
                    // Statuses "2", "3", "4" and any other value are handled the same way. The
                    // WebView is cleared to an empty frame, then the server's MESSAGE is shown in
                    // an alert on App.PageHome.
                    var formfield_dua = new HtmlWebViewSource();
                    formfield_dua.Html = "<html><body style='margin:0px;padding:0px;'>" +
                            "<div><font color=black size=2>Informasi Pembayaran Premi</font><br/></div>" +
                            "<br/><div></div><br/>" +
                            "<br/></body></html>";

                    viewKontent.Source = formfield_dua;

                    await App.PageHome.DisplayAlert("History Pembayaran Premi", data.MESSAGE, "Ok");
                }
                else if(data.STATUS=="3")
                {
                    
                    var formfield_tiga = new HtmlWebViewSource();
                    formfield_tiga.Html = "<html><body style='margin:0px;padding:0px;'>" +
                            "<div><font color=black size=2>Informasi Pembayaran Premi</font><br/></div>" +
                            "<br/><div></div><br/>" +
                            "<br/></body></html>";

                    viewKontent.Source = formfield_tiga;

                    await App.PageHome.DisplayAlert("History Pembayaran Premi", data.MESSAGE, "Ok");
                }
                else if (data.STATUS == "4")
                {
                    
                    var formfield_empat = new HtmlWebViewSource();
                    formfield_empat.Html = "<html><body style='margin:0px;padding:0px;'>" +
                            "<div><font color=black size=2>Informasi Pembayaran Premi</font><br/></div>" +
                            "<br/><div></div><br/>" +
                            "<br/></body></html>";

                    viewKontent.Source = formfield_empat;

                    await App.PageHome.DisplayAlert("History Pembayaran Premi", data.MESSAGE, "Ok");
                }
                else
                {
                    
                    var formfield_frm = new HtmlWebViewSource();
                    formfield_frm.Html = "<html><body style='margin:0px;padding:0px;'>" +
                            "<div><font color=black size=2>Informasi Pembayaran Premi</font><br/></div>" +
                            "<br/><div></div><br/>" +
                            "<br/></body></html>";

                    viewKontent.Source = formfield_frm;

                    await App.PageHome.DisplayAlert("History Pembayaran Premi", data.MESSAGE, "Ok");
                }
            }

            // Runs for every outcome, including a null response. It closes the dialog opened
            // before the request.
            App.PageHome.HideDialog();
        }
    }
}
