/*
 * Shows a policy's premium payment history as an HTML table in a web view, ten rows to a page. The
 * constructor fills the policy field with the first number from the current user's comma-separated
 * list, starts a login check and requests the history, and later edits of that field request it
 * again. submit builds every page's rows at once into isi_html and sets status_awal and sisa_awal.
 * The Next and Back handlers read those fields together with status_next to rebuild the table for
 * the chosen page without another request. getCek runs alongside and, when the server answers "0",
 * clears the signed-in user and, unless a service flag is set, wipes local tables and returns to
 * the login page.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using LorveBex.Utils.Tables;
using LorveBex.Models;
using EAF.Utils;
using LorveBex.Utils;

namespace LorveBex.Views
{
    public partial class FormHistoryPremiNew : ContentPage
    {
        public int status_back;
        /// <summary>
        /// Zero-based index of the page now shown; submit resets it to 0 and the Next and Back
        /// handlers move it by one within range.
        /// </summary>
        public int status_next;
        /// <summary>
        /// Number of full ten-row pages, the row count divided by 10; for 25 rows it is 2.
        /// </summary>
        public int status_awal;
        /// <summary>
        /// Page index that submit is filling while it walks the rows; it moves up after every tenth
        /// row.
        /// </summary>
        public int counter_baris;
        /// <summary>
        /// Rows left over after the full pages, the row count modulo 10; when nonzero, one more
        /// page is counted, so 25 rows give 2 full pages plus 5 rows, three pages in all.
        /// </summary>
        public int sisa_awal;
        /// <summary>
        /// HTML table being assembled; each handler empties it and rebuilds header, one page of
        /// rows and closing tag.
        /// </summary>
        public string table_va = "";
        /// <summary>
        /// Markup placed after the table in every rendered page; submit sets it to empty.
        /// </summary>
        public string end_tag = "";
        /// <summary>
        /// Row markup per page, indexed by page number; submit fills it and the paging handlers
        /// read one entry at a time.
        /// </summary>
        public String[] isi_html = new String[100];
        /// <summary>
        /// Hides the navigation bar and back title, scales header text to the device and wires the
        /// custom back button and the paging buttons, which stay hidden until a history loads.
        /// </summary>
        public FormHistoryPremiNew()
        {
            InitializeComponent();


            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // Label sizes are 20 scaled by App.PixelRatioTextSize, so a ratio of 1.5 gives 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            lblNoPolis.FontSize = App.PixelRatioTextSize * 20;
            lblTotalOutstandingPremi.FontSize = App.PixelRatioTextSize * 20;
            lblTotalPembayaranPremi.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var gestureRecognizerBack = new TapGestureRecognizer();

            // Tapping the back image pops the top modal page; the returned task is not awaited.
            gestureRecognizerBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(gestureRecognizerBack);

            // btnSubmit and btnDw are sized but kept hidden on this page.
            btnSubmit.FontSize = App.RatioTextSize;
            btnSubmit.IsVisible = false;
            btnDw.FontSize = App.RatioTextSize;
            btnDw.IsVisible = false;
            btnTestBack.Clicked += BtnTestBack_Clicked;
            btnTestNext.Clicked += BtnTestNext_Clicked;
            btnTestBack.IsVisible = false;
            btnTestNext.IsVisible = false;
            lblHalaman.IsVisible = false;

            // Runs first so the policy field holds a number before submit reads txtNoPolis.Text
            // for the request.
            CariNoPolis();
            // The returned task is not awaited, so the login check and the history request below
            // run at the same time with no fixed order between their replies.
            getCek();
            submit();

            // Attached only after the initial text is set and submit has started, so filling the
            // field in CariNoPolis does not fire a second request.
            txtNoPolis.TextChanged += TxtNoPolis_TextChanged;
        }
        /// <summary>
        /// Every change to the field, each typed character included, starts a new history request
        /// with the current text.
        /// </summary>
        private void TxtNoPolis_TextChanged(object sender, EventArgs e)
        {
            submit();
        }
        /// <summary>
        /// Shows the next page of rows from isi_html; on the last page the index is stepped back so
        /// the view stays put.
        /// </summary>
        private void BtnTestNext_Clicked(object sender, EventArgs e)
        {
            int batas_maju = 0;
            if (!String.IsNullOrEmpty(table_va))
            {
                table_va = "";
            }
            // batas_maju is the last valid page index: with no remainder the pages run 0 to
            // status_awal-1, otherwise an extra partial page sits at index status_awal. For 20
            // rows it is 1, for 25 rows it is 2.
            if (sisa_awal == 0)
            {
                batas_maju = status_awal - 1;
            }
            else
            {
                batas_maju = status_awal;
            }
            // Steps forward first; the else branch undoes this if it passes the last page.
            status_next++;
            if (status_next <= batas_maju)
            {
                table_va = "<table cellpadding=0 cellspacing=0 border=0 style=width:100% > ";
                table_va += "<tr bgcolor=#080856><td height=30><font color=white size=2><center>No.</center></font></td><td><font color=white size=2><center>&nbsp;&nbsp;Jatuh Tempo</center></font></td><td><font color=white size=2><center>&nbsp;&nbsp;Tanggal Pembayaran</center></font></td><td><font color=white size=2><center>Jumlah</center></font></td><td><font color=white size=2><center>&nbsp;&nbsp;&nbsp;Status</center></font></td></tr>";
                table_va += isi_html[status_next];
                table_va += "</table>";
                var mapWebSource = new HtmlWebViewSource();
                mapWebSource.Html =
                   "<html><body style='margin:0px;padding:0px;'>" +
                    "<div>" +
                        "<font color=black size=2>Informasi Pembayaran Premi</font><br/>" +
                    "</div>" +
                   table_va +
                   "</div>" +
                    "<br/>" +
                    end_tag +
                   "<br/></body></html>";
                viewKontent.Source = mapWebSource;
            }
            else
            {
                // Past the last page: the index is restored so the label and the view still match
                // the page shown.
                status_next--;
            }
            // The page count matches the one submit wrote: status_awal when rows divide evenly by
            // ten, one more otherwise; on the third page of 25 rows it reads "Halaman 3 dari 3
            // halaman".
            if (sisa_awal == 0)
            {
                lblHalaman.Text = "Halaman " + (status_next + 1) + " dari " + status_awal + " halaman";
            }
            else
            {
                lblHalaman.Text = "Halaman " + (status_next + 1) + " dari " + (status_awal + 1) + " halaman";
            }

        }
        /// <summary>
        /// Shows the previous page; at page 0 the index is restored and the view is left unchanged.
        /// </summary>
        private void BtnTestBack_Clicked(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(table_va))
            {
                table_va = "";
            }
            status_next--;
            if (status_next >= 0)
            {
                table_va = "<table cellpadding=0 cellspacing=0 border=0 style=width:100%> ";
                table_va += "<tr bgcolor=#080856><td height=30><font color=white size=2><center>No.</center></font></td><td><font color=white size=2><center>&nbsp;&nbsp;Jatuh Tempo</center></font></td><td><font color=white size=2><center>&nbsp;&nbsp;Tanggal Pembayaran</center></font></td><td><font color=white size=2><center>Jumlah</center></font></td><td><font color=white size=2><center>&nbsp;&nbsp;&nbsp;Status</center></font></td></tr>";
                table_va += isi_html[status_next];
                table_va += "</table>";
                var mapWebSource = new HtmlWebViewSource();
                mapWebSource.Html =
                   "<html><body style='margin:0px;padding:0px;'>" +
                    "<div>" +
                        "<font color=black size=2>Informasi Pembayaran Premi</font><br/>" +
                    "</div>" +
                   table_va +
                   "</div>" +
                    "<br/>" +
                    end_tag +
                   "<br/></body></html>";
                viewKontent.Source = mapWebSource;
            }
            else
            {
                // Went below page 0, so the index goes back to 0.
                status_next++;
            }
            if (sisa_awal == 0)
            {
                lblHalaman.Text = "Halaman " + (status_next + 1) + " dari " + status_awal + " halaman";
            }
            else
            {
                lblHalaman.Text = "Halaman " + (status_next + 1) + " dari " + (status_awal + 1) + " halaman";
            }
        }
        /// <summary>
        /// Asks the User service whether the stored token and user id still form a valid session;
        /// only the string reply "0" triggers any action, and any other reply leaves everything as
        /// it is.
        /// </summary>
        public async Task getCek()
        {
            HttpRequest request = new HttpRequest();
            // The reply is read as a plain string, which the check below compares with "0".
            var result_cekLogin = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin",
            string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;
            if (result_cekLogin == "0")
            {
                // CurrentUser is cleared, so any later submit call, such as one from a text
                // change, returns at its null check without a request.
                App.Page = this;
                App.CurrentUser = null;
                // With SERVICE_IS_RUNNING set, the user is only told to log out and no local data
                // is removed.
                if (App.SERVICE_IS_RUNNING == true)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {

                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                    // Clears the cached user and the stored tables, writes a user file with an
                    // empty token and resets the in-memory starter kit lists, so no data from the
                    // old session remains.
                    App.CARDatabase.Connection.DeleteAll<Users>();
                    App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                    ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");
                    App.TABLE_STATERKIT = new System.Collections.Generic.List<TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new System.Collections.Generic.List<TableTransaksiStaterKit>();
       
                    var Login = new LogIn();

                    // Navigation changes run on the main thread; placing LogIn before the current
                    // root and then popping to the root leaves LogIn as the only page on the
                    // stack.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.InsertPageBefore(Login, Navigation.NavigationStack[0]);
                        Navigation.PopToRootAsync();
                    });
                }
            }
        }     
        /// <summary>
        /// Puts the first entry of the user's comma-separated policy list into the field; for
        /// "A1,B2" it shows "A1". The wait dialog is shown and hidden within the same synchronous
        /// call.
        /// </summary>
        public void CariNoPolis()
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            string[] polis = App.CurrentUser.NOPOLIS.Split(',');
            txtNoPolis.Text = polis[0];
            App.PageHome.HideDialog();
        }
        /// <summary>
        /// Fetches the history for the policy in the field and renders page one; the result also
        /// sets the page counts and page contents the Next and Back handlers use. Declared async
        /// void, so callers cannot await it and its exceptions do not reach them.
        /// </summary>
        private async void submit()
        {
            string _fromDateString = "";
            string _toDateString = "";
            // The query runs from a fixed start date to today, whatever the policy is.
            _fromDateString = "2015-01-01";
            _toDateString = DateTime.Now.ToString("yyyy-MM-dd");
            // Checked before the wait dialog opens, so returning here leaves no dialog to hide.
            if (App.CurrentUser == null)
            {
                return;
            }
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            var http = new HttpRequest();
            Models.ModelHistoryPremi result = null;
            // The query string carries the token, the policy number from the field and the date
            // range above.
            result = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "HistoryPremi"
            , string.Format("Token={0}&NoPolis={1}&FromDate={2}&ToDate={3}", App.CurrentUser.TOKEN, txtNoPolis.Text, _fromDateString, _toDateString,""), typeof(Models.ModelHistoryPremi)) as ModelHistoryPremi;

            if (result != null)
            {
                // Only STATUS "1" fills the table. Every other status shows just the title with an
                // empty body, leaves the totals as they were and hides the paging controls.
                btnTestBack.IsVisible = false;
                btnTestNext.IsVisible = false;
                lblHalaman.IsVisible = false;
                // The totals come from the result itself, not from summing the rows.
                if (result.STATUS == "1")
                {
                    lblTotalPembayaranPremi.Text = "Total Pembayaran Premi : " + result.TOTALPREMIPAY;
                    lblTotalOutstandingPremi.Text = "Total Outstanding Premi : " + result.TOTALOUTSTANDING;
                    ModelRincianPremi[] ModelRincianPremi = null;
                    ModelRincianPremi = result.HISTORYPREMI;
                    // 25 rows give status_awal 2 and sisa_awal 5, so three pages; 20 rows give 2
                    // and 0, so two pages.
                    int jum = ModelRincianPremi.Count();
                    status_awal = jum / 10;
                    sisa_awal = jum % 10;
                    btnTestBack.IsVisible = true;
                    btnTestNext.IsVisible = true;
                    lblHalaman.IsVisible = true;
                    if (sisa_awal == 0)
                    {
                        lblHalaman.Text = "Halaman 1 dari " + status_awal + " halaman";
                    }
                    else
                    {
                        lblHalaman.Text = "Halaman 1 dari " + (status_awal + 1) + " halaman";
                    }
                    var ModelRincian = new System.Collections.Generic.List<ModelRincianPremi>();
                    string _date2 = "";
                    string _month = "";
                    string _year = "";
                    string _final_date = "";

                    string _date_aktif = "";
                    string _month_aktif = "";
                    string _year_aktif = "";
                    string _final_date_aktif = "";
                    string _final_jumlahdata = "";
                    if (!String.IsNullOrEmpty(table_va))
                    {
                        table_va = "";
                    }
                    // Rows are appended to these entries, so the pages this result uses are
                    // emptied first; otherwise rows from an earlier request would stay in front of
                    // the new ones.
                    for (int a = 0; a <= status_awal; a++)
                    {
                        isi_html[a] = "";
                    }
                    // Paging restarts at the first page for every new result.
                    counter_baris = 0;
                    status_back = 0;
                    status_next = 0;
                    // noUrut counts rows from 1 and drives both the stripes and the ten-row page
                    // breaks; jum counts down from the total and fills the No. column, so with 25
                    // rows the first row reads 25 and the last reads 1.
                    int noUrut = 1;
                    // The table starts with a dark header row naming the columns: number, due
                    // date, payment date, amount and status.
                    table_va = "<table cellpadding=0 cellspacing=0 border=0 style=width:100%> ";
                    table_va += "<tr bgcolor=#080856><td height=30><font color=white size=2><center>No.</center></font></td><td><font color=white size=2><center>&nbsp;&nbsp;Jatuh Tempo</center></font></td><td><font color=white size=2><center>&nbsp;&nbsp;Tanggal Pembayaran</center></font></td><td><font color=white size=2><center>Jumlah</center></font></td><td><font color=white size=2><center>&nbsp;&nbsp;&nbsp;Status</center></font></td></tr>";
                    foreach (var item in ModelRincianPremi)
                    {
                        ModelRincian.Add(new ModelRincianPremi { JUMLAH = item.JUMLAH, NOPOLIS = item.NOPOLIS, TANGGAL = item.TANGGAL, STATUSBAYAR = item.STATUSBAYAR, DUEDATE = item.DUEDATE});
                        // Dates are written as day, short Indonesian month name and year, so a due
                        // date of 5 March 2021 becomes "5 Mar 2021"; the payment date below is
                        // formatted the same way.
                        _date2 = item.DUEDATE.Day.ToString();
                        if (item.DUEDATE.Month.ToString() == "1")
                        {
                            _month = "Jan";
                        }
                        else if (item.DUEDATE.Month.ToString() == "2")
                        {
                            _month = "Feb";
                        }
                        else if (item.DUEDATE.Month.ToString() == "3")
                        {
                            _month = "Mar";
                        }
                        else if (item.DUEDATE.Month.ToString() == "4")
                        {
                            _month = "Apr";
                        }
                        else if (item.DUEDATE.Month.ToString() == "5")
                        {
                            _month = "Mei";
                        }
                        else if (item.DUEDATE.Month.ToString() == "6")
                        {
                            _month = "Jun";
                        }
                        else if (item.DUEDATE.Month.ToString() == "7")
                        {
                            _month = "Jul";
                        }
                        else if (item.DUEDATE.Month.ToString() == "8")
                        {
                            _month = "Ags";
                        }
                        else if (item.DUEDATE.Month.ToString() == "9")
                        {
                            _month = "Sep";
                        }
                        else if (item.DUEDATE.Month.ToString() == "10")
                        {
                            _month = "Okt";
                        }
                        else if (item.DUEDATE.Month.ToString() == "11")
                        {
                            _month = "Nov";
                        }
                        else if (item.DUEDATE.Month.ToString() == "12")
                        {
                            _month = "Des";
                        }
                        _year = item.DUEDATE.Year.ToString();
                        _final_date = _date2 + " " + _month + " " + _year;
                        // TANGGAL is the payment date shown in the third column.
                        _date_aktif = item.TANGGAL.Day.ToString();
                        if (item.TANGGAL.Month.ToString() == "1")
                        {
                            _month_aktif = "Jan";
                        }
                        else if (item.TANGGAL.Month.ToString() == "2")
                        {
                            _month_aktif = "Feb";
                        }
                        else if (item.TANGGAL.Month.ToString() == "3")
                        {
                            _month_aktif = "Mar";
                        }
                        else if (item.TANGGAL.Month.ToString() == "4")
                        {
                            _month_aktif = "Apr";
                        }
                        else if (item.TANGGAL.Month.ToString() == "5")
                        {
                            _month_aktif = "Mei";
                        }
                        else if (item.TANGGAL.Month.ToString() == "6")
                        {
                            _month_aktif = "Jun";
                        }
                        else if (item.TANGGAL.Month.ToString() == "7")
                        {
                            _month_aktif = "Jul";
                        }
                        else if (item.TANGGAL.Month.ToString() == "8")
                        {
                            _month_aktif = "Ags";
                        }
                        else if (item.TANGGAL.Month.ToString() == "9")
                        {
                            _month_aktif = "Sep";
                        }
                        else if (item.TANGGAL.Month.ToString() == "10")
                        {
                            _month_aktif = "Okt";
                        }
                        else if (item.TANGGAL.Month.ToString() == "11")
                        {
                            _month_aktif = "Nov";
                        }
                        else if (item.TANGGAL.Month.ToString() == "12")
                        {
                            _month_aktif = "Des";
                        }
                        _year_aktif = item.TANGGAL.Year.ToString();
                        _final_date_aktif = _date_aktif + " " + _month_aktif + " " + _year_aktif;
                        // Groups the amount's text by length, drops its last three characters and
                        // adds ",00". A nine-character text such as "150000.00" gives
                        // "150.000,00", ten characters such as "1250000.00" give "1.250.000,00",
                        // and eight such as "50000.00" give "50.000,00". Any other length is shown
                        // as it is.
                        if (item.JUMLAH.ToString().Length - 3 == 6)
                        {
                            _final_jumlahdata = item.JUMLAH.ToString().Substring(0, 3) + "." + item.JUMLAH.ToString().Substring(3, 3) + ",00";
                        }
                        else if (item.JUMLAH.ToString().Length - 3 == 7)
                        {
                            _final_jumlahdata = item.JUMLAH.ToString().Substring(0, 1) + "." + item.JUMLAH.ToString().Substring(1, 3) + "." + item.JUMLAH.ToString().Substring(4, 3) + ",00";
                        }
                        else if (item.JUMLAH.ToString().Length - 3 == 5)
                        {
                            _final_jumlahdata = item.JUMLAH.ToString().Substring(0, 2) + "." + item.JUMLAH.ToString().Substring(2, 3) + ",00";
                        }
                        else
                        {
                            _final_jumlahdata = item.JUMLAH.ToString();
                        }

                        // && binds before ||, so this is the single-page case: under ten rows
                        // (status_awal 0) or exactly ten (status_awal 1, no remainder), with every
                        // row going into page 0.
                        if (status_awal == 1 && sisa_awal == 0 || status_awal == 0)
                        {
                            // Odd-numbered rows get a background colour and even rows none, giving
                            // alternating stripes.
                            if (noUrut % 2 != 0)
                            {
                                isi_html[0] = isi_html[0] + "<tr bgcolor=#c6e2f><td height=25><font size=2><center>" + jum + "</center></font></td><td><font size=2><center>&nbsp;&nbsp;" + _final_date + "</center></font></td><td><font size=2><center>&nbsp;&nbsp;" + _final_date_aktif + "</center></font></td><td><font size=2><center>Rp " + _final_jumlahdata + "</center></font></td><td><font size=2><center>&nbsp;&nbsp;&nbsp;" + item.STATUSBAYAR + "</center></font></td></tr>";
                            }
                            else
                            {
                                isi_html[0] = isi_html[0] + "<tr><td height=25><font size=2><center>" + jum + "</center></font></td><td><font size=2><center>&nbsp;&nbsp;" + _final_date + "</center></font></td><td><font size=2><center>&nbsp;&nbsp;" + _final_date_aktif + "</center></font></td><td><font size=2><center>Rp " + _final_jumlahdata + "</center></font></td><td><font size=2><center>&nbsp;&nbsp;&nbsp;" + item.STATUSBAYAR + "</center></font></td></tr>";
                            }
                        }
                        else
                        {
                            // With more than one page, each row goes into the page at
                            // counter_baris, so with 25 rows, rows 1 to 10 land in page 0, 11 to
                            // 20 in page 1 and 21 to 25 in page 2.
                            if (counter_baris <= status_awal)
                            {
                                if (noUrut % 2 != 0)
                                {
                                    isi_html[counter_baris] = isi_html[counter_baris] + "<tr bgcolor=#c6e2f><td height=25><font size=2><center>" + jum + "</center></font></td><td><font size=2><center>&nbsp;&nbsp;" + _final_date + "</center></font></td><td><font size=2><center>&nbsp;&nbsp;" + _final_date_aktif + "</center></font></td><td><font size=2><center>Rp " + _final_jumlahdata + "</center></font></td><td><font size=2><center>&nbsp;&nbsp;&nbsp;" + item.STATUSBAYAR + "</center></font></td></tr>";
                                }
                                else
                                {
                                    isi_html[counter_baris] = isi_html[counter_baris] + "<tr><td height=25><font size=2><center>" + jum + "</center></font></td><td><font size=2><center>&nbsp;&nbsp;" + _final_date + "</center></font></td><td><font size=2><center>&nbsp;&nbsp;" + _final_date_aktif + "</center></font></td><td><font size=2><center>Rp " + _final_jumlahdata + "</center></font></td><td><font size=2><center>&nbsp;&nbsp;&nbsp;" + item.STATUSBAYAR + "</center></font></td></tr>";
                                }

                            }
                            // The break comes after the row is added, so the tenth row still
                            // belongs to the page it completes.
                            if (noUrut % 10 == 0)
                            {
                                counter_baris++;
                            }
                        }
                        noUrut++;
                        jum--;
                    }
                    // Only page 0 is rendered now; the paging buttons wrap the other pages in a
                    // table when they are pressed.
                    table_va += isi_html[0];
                    table_va = table_va + "</table>";
                    end_tag = "";
                    var mapWebSource2 = new HtmlWebViewSource();
                    mapWebSource2.Html =
                        "<html><body style='margin:0px;padding:0px;'>" +
                         "<div>" +
                             "<font color=black size=2>Informasi Pembayaran Premi</font><br/>" +
                        "<div>" +
                        table_va +
                        "</div>" +
                         "<br/>" +
                         end_tag +
                        "<br/></body></html>";
                    viewKontent.Source = mapWebSource2;
                }
                else if (result.STATUS == "2")
                {
                    var mapWebSource2 = new HtmlWebViewSource();
                    mapWebSource2.Html =
                 "<html><body style='margin:0px;padding:0px;'>" +
                  "<div>" +
                      "<font color=black size=2>Informasi Pembayaran Premi</font><br/>" +
                  "</div>" +
                  "<br/>" +
                 "<div></div>" +
                  "<br/>" +
                 "<br/></body></html>";
                    viewKontent.Source = mapWebSource2;
                }
                else if (result.STATUS == "3")
                {
                    var mapWebSource2 = new HtmlWebViewSource();
                    mapWebSource2.Html =
                        "<html><body style='margin:0px;padding:0px;'>" +
                         "<div>" +
                             "<font color=black size=2>Informasi Pembayaran Premi</font><br/>" +
                         "</div>" +
                         "<br/>" +
                        "<div></div>" +
                         "<br/>" +
                        "<br/></body></html>";
                    viewKontent.Source = mapWebSource2;
                }
                else if (result.STATUS == "4")
                {
                    var mapWebSource2 = new HtmlWebViewSource();
                    mapWebSource2.Html =
                        "<html><body style='margin:0px;padding:0px;'>" +
                         "<div>" +
                             "<font color=black size=2>Informasi Pembayaran Premi</font><br/>" +
                         "</div>" +
                         "<br/>" +
                        "<div></div>" +
                         "<br/>" +
                        "<br/></body></html>";
                    viewKontent.Source = mapWebSource2;
                }
                else
                {
                    var mapWebSource1 = new HtmlWebViewSource();
                    mapWebSource1.Html =
                        "<html><body style='margin:0px;padding:0px;'>" +
                         "<div>" +
                           "<font color=black size=2>Informasi Pembayaran Premi</font><br/>" +
                         "</div>" +
                           "<br/>" +
                        "<div></div>" +
                         "<br/>" +
                        "<br/></body></html>";
                    viewKontent.Source = mapWebSource1;
                }
            }
            else
            {
                // A null result hides the dialog and returns.
                App.PageHome.HideDialog();
                return;
            }
            // Reached after every non-null result, whatever its STATUS, so the dialog opened above
            // is closed on each of those paths.
            App.PageHome.HideDialog();
        }
        /// <summary>
        /// On Android with a major OS version of 15 or higher, adds top padding equal to the status
        /// bar height so content starts below the status bar, since this page hides the navigation
        /// bar.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                // If no IStatusBarService is registered, the ?. yields null and 24 is used
                // instead.
                int resourceHeight = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // Applied only while the top padding is under 10, so later appearances keep a
                // padding already set.
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, resourceHeight, 0, 0);
                }
            }
        }
    }
}
