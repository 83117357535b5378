/*
 * Shows an agent the state of their AASI exam registration and lets them ask for a payment virtual
 * account. The constructor starts two requests without awaiting either one. caridata fetches the
 * registration record, turns it into an HTML table chosen by the submission and exam status, and
 * loads it into the web view. getCek checks that the login token is still valid. Both paths treat
 * a session in use on another device the same way: they clear the user and, unless the background
 * service is running, wipe local data and restart at the LogIn page. caridata records in adava
 * whether a virtual account number was shown, and webviewNavigated reads it to decide whether to
 * ask the server to generate one, reopening this page on success so the new number is fetched.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EAF.Utils;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace LorveBex.Views
{
    public partial class FormJadwalAASI : ContentPage
    {
        /// <summary>
        /// Response of the ujianAASI request. caridata branches on STATUS: 1 renders the
        /// registration tables, 2 means the session is in use elsewhere and logs out, and 3 or any
        /// other value shows MESSAGE as page HTML. STATUSPENGAJUAN picks the layout and is compared
        /// in lower case against submit and approve.
        /// </summary>
        public class ModelUjianAASI
        {
            public Int32 STATUS { get; set; }
            public string MESSAGE{ get; set;}
            public string STATUSPENGAJUAN { get; set; }
            public string TANGGAPENGAJUAN { get; set; }
            /// <summary>
            /// Exam details. caridata reads them whenever STATUS is 1, with no null check. If
            /// Jadwal is null, the exception is caught there and no new content is loaded.
            /// </summary>
            public ModelJadwalAASI Jadwal{ get; set;}
        }

        /// <summary>
        /// Exam schedule and outcome. STATUSUJIAN, compared in lower case with failed, pass, ready
        /// and absent, selects the block caridata appends. USERNAME and PASSWORD fill the login
        /// table, and AASILISENSI with EXPAASILISENSI fill the license table.
        /// </summary>
        public class ModelJadwalAASI
        {
            public Int32 IDREQUEST { get; set; }
            public string HARIUJIAN { get; set; }
            /// <summary>
            /// An unset DateTime formats as 01/01/0001, which caridata shows as -, the same as
            /// 01/01/1900.
            /// </summary>
            public DateTime TGLUJIAN { get; set; }
            public string STATUSUJIAN { get; set; }
            public string KETERANGAN { get; set; }
            public string AASILISENSI { get; set; }
            public DateTime EXPAASILISENSI { get; set; }
            public string STATUAASI { get; set; }
            public string USERNAME { get; set; }
            public string PASSWORD { get; set; }
            public string KODEAGEN { get; set; }
            /// <summary>
            /// Read for failed and absent exams and for the trailing payment table. In the failed
            /// and absent branches, a non-empty IDTAGIHAN is what makes caridata read the other
            /// payment fields.
            /// </summary>
            public ModelPembayaran PEMBAYARAN { get; set; }
            
        }

        /// <summary>
        /// Bill and virtual account of the exam fee. TGLBAYAR is text, parsed with DateTime.Parse
        /// only when non-empty. An empty value is shown as it is, so the Tanggal Bayar cell stays
        /// blank.
        /// </summary>
        public class ModelPembayaran
        {
            public string IDTAGIHAN { get; set; }            
            public string TGLBAYAR { get; set; }
            public string STATUSBAYAR { get; set; }
            public string NOMORVA { get; set; }
        }

        /// <summary>
        /// Reply of UjianGenerateVA. webviewNavigated treats STATUS 0 as success and shows MESSAGE
        /// in an alert for any other status.
        /// </summary>
        public class modelreturnva
        {
            public string IDTAGIHAN { get; set; }            
            public string IDMEMBER { get; set; }
            public Int32 STATUS { get; set; }
            public string MESSAGE { get; set; }
        }

        public string hari_ujian;
        public string tgl_ujian_fix;
        public string metode_awal;
        /// <summary>
        /// Set by caridata when it draws the VA button: 0 for Request VA Number and 1 for Check
        /// Pembayaran. It starts at 0, and webviewNavigated calls UjianGenerateVA only while it is
        /// 0.
        /// </summary>
        public int adava;

        /// <summary>
        /// Every server string placed into the generated HTML goes through this, so markup
        /// characters appear as text; for example, a value of &lt;b&gt; becomes &amp;lt;b&amp;gt;.
        /// Dates formatted in this class and tglujian_fix are added without it.
        /// </summary>
        private static string EncodeHtml(string value)
        {
            return System.Net.WebUtility.HtmlEncode(value);
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Pads the top of the page by the status bar height, but only on Android with a major
            // version of 15 or higher. When no IStatusBarService is registered, Get returns null
            // and 24 is used.
            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                int statusBarHeight = DependencyService.Get<LorveBex.Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // The padding is replaced rather than added to, and only while the top is under
                // 10, so later appearances keep the padding set the first time. Left, right and
                // bottom become 0.
                if (this.Padding.Top < 10) this.Padding = new Thickness(0, statusBarHeight, 0, 0);
            }
        }

        public string cat_admin = "";
        public string cat_agen = "";
        /// <summary>
        /// HTML fragment that caridata assembles and wraps in html and body tags before loading it
        /// into viewKontent. It is restarted from its opening table tag on each STATUS 1 response.
        /// </summary>
        public string table_va = "";
        public string end_tag = "";

        public FormJadwalAASI()
		{
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            // The page draws its own header and back control, so the system navigation bar and
            // back button are hidden.
            NavigationPage.SetHasNavigationBar(this, false);
            // Header text scales with App.PixelRatioTextSize from a base size of 20.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;

            var tap_gesture = new TapGestureRecognizer();
            tap_gesture.Tapped += (s, e) =>
            {
                // Every opening of this page in this class is a modal push, so back pops the modal
                // stack.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tap_gesture);

            // Both buttons push their page onto App.PageHome's navigation, not this page's, so the
            // new modal opens over the home page.
            btnDaftar.Clicked += BtnDaftar_Clicked;
            btnDaftar.FontSize = App.RatioTextSize;

            btnJadwal.Clicked += BtnJadwal_Clicked;
            btnJadwal.FontSize = App.RatioTextSize;

            // Neither call is awaited, so the record fetch and the token check run at the same
            // time, and either one may start the logout flow.
            caridata();
            getCek();
		}
        /// <summary>
        /// Asks the ceklogin service whether the current token and user id are still valid. Only a
        /// string result of exactly 0 logs out; any other value, including null, leaves the session
        /// as it is.
        /// </summary>
        public async Task getCek()
        {
            HttpRequest http_request = new HttpRequest();
            var Results = await http_request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string));
            if (Results as string == "0")
            {
                App.Page = this;
                // App.Page is pointed at this page and CurrentUser is cleared in both cases. Local
                // data is wiped here only when the background service is not running.
                App.CurrentUser = null;
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                    // Removes the user's local data: the cached tables are emptied, user.json is
                    // overwritten with an empty-token user, and the in-memory starter kit lists
                    // are reset.
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableTransaksiStaterKit>();
                    LorveBex.Utils.ServiceWellario.SaveFile(new LorveBex.Utils.Tables.Users() { TOKEN = "" }, "user.json");

                    App.TABLE_STATERKIT = new List<LorveBex.Utils.Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<LorveBex.Utils.Tables.TableTransaksiStaterKit>();

                    var page = new LogIn();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Inserting LogIn below the current root and then popping to root leaves
                        // LogIn as the only page in the stack. This runs through
                        // BeginInvokeOnMainThread because navigation must happen on the UI thread.
                        Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
                        Navigation.PopToRootAsync();
                    });
                }
            }
        }
        /// <summary>
        /// Opens a fresh instance of this page as a modal over the home page; its constructor
        /// fetches the record again.
        /// </summary>
        private async void BtnJadwal_Clicked(object sender, EventArgs e)
        {
            var page = new FormJadwalAASI();
            var nav_page = new NavigationPage(page) { Title = "Pendaftaran AASI", BarTextColor = Color.White };
            await App.PageHome.Navigation.PushModalAsync(nav_page, true);
        }
        /// <summary>
        /// Opens the AASI agent registration form modally over the home page.
        /// </summary>
        private async void BtnDaftar_Clicked(object sender, EventArgs e)
        {
            var page = new FormDaftarAgenAASI();
            var nav_page = new NavigationPage(page) { Title = "Pendaftaran AASI", BarTextColor = Color.White };

            await App.PageHome.Navigation.PushModalAsync(nav_page, true);
        }
        /// <summary>
        /// Fetches the AASI record for the current user and renders it into viewKontent as HTML.
        /// The loading dialog is shown first and hidden after the try block. Any exception, whether
        /// from the request, a null Jadwal or PEMBAYARAN, or an unparsable TGLBAYAR, is swallowed
        /// and the web view is left as it was.
        /// </summary>
        public async void caridata()
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            try
            {
            // The payment fields start as -, so a record without a bill still renders Nomor VA and
            // Status Bayar as -, and the nomorva check below reads - as having no virtual account.
            string statusbayar = "-";
            string nomorva = "-";
            string tglbayar = "-";
            // muncul_va becomes 1 only in branches that draw a login or license table; it requests
            // the trailing payment table after the status switch. The failed and absent branches
            // draw their own payment table and leave it at 0, so that table never appears twice.
            int muncul_va = 0;
            HttpRequest http_request = new HttpRequest();
            // The third format argument has no placeholder and is ignored.
            var Results = await http_request.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "ujianAASI", string.Format("token={0}&id_member={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID, ""), typeof(ModelUjianAASI));
            if (Results != null)
            {
                if ((Results as ModelUjianAASI).STATUS == 1)
                {
                    var user_cat = ((Results as ModelUjianAASI) as ModelUjianAASI);
                    // The first table holds registration status, exam status and remarks. Its
                    // closing tag is added by whichever branch below handles STATUSPENGAJUAN,
                    // after any extra rows.
                    table_va = "<table cellpadding=3 cellspacing=3 border=0 > ";
                    table_va = table_va + "<tr><td><font size=3>&nbsp;&nbsp;</font></td><td><font size=3>&nbsp;&nbsp;&nbsp;&nbsp</font></td><td><font size=3></font></td></tr>" +
                        "<tr><td><font size=3>Status Pendaftaran</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + EncodeHtml((user_cat as ModelUjianAASI).STATUSPENGAJUAN) + "</font></td></tr>";
                    table_va = table_va + "<tr><td><font size=3>Status Ujian</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.STATUSUJIAN) + "</font></td></tr>";
                    table_va = table_va + "<tr><td><font size=3>Keterangan</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.KETERANGAN) + "</font></td></tr>";
                    // A submitted request is still pending, so the credentials table shows the
                    // agent code with blank Username and Password cells. A null STATUSPENGAJUAN
                    // fails at ToLower and ends in the catch.
                    if ((user_cat as ModelUjianAASI).STATUSPENGAJUAN.ToLower() == "submit")
                    {
                        table_va = table_va + "</table>";
                        table_va = table_va + "<br /><br /><div align=center>Mohon menunggu dalam 4 hari kerja untuk mendapatkan Username dan Password agar dapat login di aplikasi AASI</div><br />";
                        table_va = table_va + "<div align=center><table cellpadding=0 cellspacing=0 border=1 > ";
                        table_va = table_va + "<tr bgcolor=#D3D3D3><td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Kode Agen&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                        table_va = table_va + "<td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Username&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                        table_va = table_va + "<td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Password&nbsp;&nbsp;&nbsp;&nbsp;</font></td></tr>";
                        table_va = table_va + "<tr><td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.KODEAGEN) + "&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                        table_va = table_va + "<td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                        table_va = table_va + "<td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</font></td></tr>";
                        table_va = table_va + "</table></div>";
                    }
                    else if ((user_cat as ModelUjianAASI).STATUSPENGAJUAN.ToLower() == "approve")
                    {
                        // Example: a TGLUJIAN left at the DateTime default formats as 01/01/0001
                        // and is shown as -; 01/01/1900 is treated the same way.
                        var tglujian_fix = (user_cat as ModelUjianAASI).Jadwal.TGLUJIAN.ToString("dd/MM/yyyy");
                        if (tglujian_fix == "01/01/1900")
                        {
                            tglujian_fix = "-";
                        }
                        else if (tglujian_fix == "01/01/0001")
                        {
                            tglujian_fix = "-";
                        }

                        // An absent exam shows an empty Tanggal Ujian cell. The null-conditional
                        // operator lets a null status reach this check without throwing.
                        if ((user_cat as ModelUjianAASI).Jadwal.STATUSUJIAN?.ToLower() == "absent")
                        {
                            tglujian_fix = "";
                        }

                        // The date row is added before the first table is closed, so it appears
                        // under Keterangan.
                        table_va = table_va + "<tr><td><font size=3>Tanggal Ujian</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + tglujian_fix + "</font></td></tr>";

                        table_va = table_va + "</table>";

                        // A null or empty exam status skips the status switch and shows the
                        // username and password table.
                        if ((!string.IsNullOrEmpty((user_cat as ModelUjianAASI).Jadwal.STATUSUJIAN)))
                        {
                            if ((user_cat as ModelUjianAASI).Jadwal.STATUSUJIAN.ToLower() == "failed")
                            {
                                // VA details are read only when a bill exists. Otherwise nomorva
                                // keeps "-", and "Request VA Number" is offered as for an empty one.
                                if (!string.IsNullOrEmpty((user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.IDTAGIHAN))
                                {
                                    var idtagihan = (user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.IDTAGIHAN;
                                    nomorva = (user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.NOMORVA;
                                    statusbayar = (user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.STATUSBAYAR;
                                    // An empty TGLBAYAR is copied as it is, leaving the cell
                                    // blank. Otherwise it is parsed and reformatted, and a parsed
                                    // DateTime.MinValue becomes -.
                                    if (string.IsNullOrEmpty((user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.TGLBAYAR))
                                    {
                                        tglbayar = (user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.TGLBAYAR;
                                    }
                                    else
                                    {
                                        var convertDate1 = DateTime.Parse((user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.TGLBAYAR);
                                        tglbayar = convertDate1.ToString("dd/MM/yyyy");
                                    }
                                    if (tglbayar == "01/01/0001")
                                    {
                                        tglbayar = "-";
                                    }
                                }
                                // A null, empty or - number offers Request VA Number and sets
                                // adava to 0, so webviewNavigated will ask for a new account. A
                                // real number offers Check Pembayaran and sets adava to 1. Both
                                // buttons are links to #openStack inside the web view.
                                if (string.IsNullOrEmpty(nomorva) || nomorva == "-")
                                {
                                    table_va = table_va + "<br /><div align=center><a href=#openStack><button type=button style=height:50px;width:150px;background-color:#008CBA;color:white>Request VA Number</button></a></div><br /><br /><br />";
                                    adava = 0;
                                }
                                else
                                {
                                    table_va = table_va + "<br /><div align=center><a href=#openStack><button type=button style=height:50px;width:150px;background-color:#008CBA;color:white>Check Pembayaran</button></a></div><br /><br /><br />";
                                    adava = 1;
                                }
                                // Payment details follow the button, using the - defaults when no
                                // bill exists.
                                table_va = table_va + "<table cellpadding=3 cellspacing=3 border=0 > ";
                                table_va = table_va + "<tr><td><font size=3>&nbsp;&nbsp;</font></td><td><font size=3>&nbsp;&nbsp;&nbsp;&nbsp</font></td><td><font size=3></font></td></tr>" +
                        "<tr><td><font size=3>Nomor VA</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + EncodeHtml(nomorva) + "</font></td></tr>";
                                table_va = table_va + "<tr><td><font size=3>Status Bayar</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + EncodeHtml(statusbayar) + "</font></td></tr>";
                                table_va = table_va + "<tr><td><font size=3>Tanggal Bayar</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + tglbayar + "</font></td></tr>";
                                table_va = table_va + "</table>";
                            }
                            else if ((user_cat as ModelUjianAASI).Jadwal.STATUSUJIAN.ToLower() == "pass")
                            {
                                table_va = table_va + "<br /><div align=center></div><br />";
                                table_va = table_va + "<div align=center><table cellpadding=0 cellspacing=0 border=1 > ";
                                table_va = table_va + "<tr bgcolor=#D3D3D3><td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Kode Agen&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;No Lisensi&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Tanggal Expired&nbsp;&nbsp;&nbsp;&nbsp;</font></td></tr>";
                                table_va = table_va + "<tr><td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.KODEAGEN) + "&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.AASILISENSI) + "&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + (user_cat as ModelUjianAASI).Jadwal.EXPAASILISENSI.ToString("dd/MM/yyyy") + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</font></td></tr>";
                                table_va = table_va + "</table></div>";
                                muncul_va = 1;
                            }
                            else if ((user_cat as ModelUjianAASI).Jadwal.STATUSUJIAN.ToLower() == "ready")
                            {
                                table_va = table_va + "<br /><div align=center>Berikut Username Password untuk login ke website AASI</div><br />";
                                table_va = table_va + "<div align=center><table cellpadding=0 cellspacing=0 border=1 > ";
                                table_va = table_va + "<tr bgcolor=#D3D3D3><td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Kode Agen&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Username&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Password&nbsp;&nbsp;&nbsp;&nbsp;</font></td></tr>";
                                table_va = table_va + "<tr><td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.KODEAGEN) + "&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.USERNAME) + "&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.PASSWORD) + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</font></td></tr>";
                                table_va = table_va + "</table></div>";
                                muncul_va = 1;
                            }
                            else if ((user_cat as ModelUjianAASI).Jadwal.STATUSUJIAN.ToLower() == "absent")
                            {
                                if (!string.IsNullOrEmpty((user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.IDTAGIHAN))
                                {
                                    var idtagihan = (user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.IDTAGIHAN;
                                    nomorva = (user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.NOMORVA;
                                    statusbayar = (user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.STATUSBAYAR;
                                    if (string.IsNullOrEmpty((user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.TGLBAYAR))
                                    {
                                        tglbayar = (user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.TGLBAYAR;
                                    }
                                    else
                                    {
                                        var convertDate1 = DateTime.Parse((user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.TGLBAYAR);
                                        tglbayar = convertDate1.ToString("dd/MM/yyyy");
                                    }
                                    if (tglbayar == "01/01/0001")
                                    {
                                        tglbayar = "-";
                                    }
                                }
                                if (string.IsNullOrEmpty(nomorva) || nomorva == "-")
                                {
                                    table_va = table_va + "<br /><div align=center><a href=#openStack><button type=button style=height:50px;width:150px;background-color:#008CBA;color:white>Request VA Number</button></a></div><br /><br /><br />";
                                    adava = 0;
                                }
                                else
                                {
                                    table_va = table_va + "<br /><div align=center><a href=#openStack><button type=button style=height:50px;width:150px;background-color:#008CBA;color:white>Check Pembayaran</button></a></div><br /><br /><br />";
                                    adava = 1;
                                }
                                table_va = table_va + "<table cellpadding=3 cellspacing=3 border=0 > ";
                                table_va = table_va + "<tr><td><font size=3>&nbsp;&nbsp;</font></td><td><font size=3>&nbsp;&nbsp;&nbsp;&nbsp</font></td><td><font size=3></font></td></tr>" +
                        "<tr><td><font size=3>Nomor VA</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + EncodeHtml(nomorva) + "</font></td></tr>";
                                table_va = table_va + "<tr><td><font size=3>Status Bayar</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + EncodeHtml(statusbayar) + "</font></td></tr>";
                                table_va = table_va + "<tr><td><font size=3>Tanggal Bayar</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + tglbayar + "</font></td></tr>";
                                table_va = table_va + "</table>";
                            }
                            else if ((user_cat as ModelUjianAASI).Jadwal != null)
                            {
                                table_va = table_va + "<br /><div align=center></div><br />";
                                table_va = table_va + "<div align=center><table cellpadding=0 cellspacing=0 border=1 > ";
                                table_va = table_va + "<tr bgcolor=#D3D3D3><td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Kode Agen&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;No Lisensi&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Tanggal Expired&nbsp;&nbsp;&nbsp;&nbsp;</font></td></tr>";
                                table_va = table_va + "<tr><td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.KODEAGEN) + "&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.AASILISENSI) + "&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + (user_cat as ModelUjianAASI).Jadwal.EXPAASILISENSI.ToString("dd/MM/yyyy") + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</font></td></tr>";
                                table_va = table_va + "</table></div>";
                                muncul_va = 1;
                            }
                            else
                            {
                                table_va = table_va + "<br /><div align=center>Berikut Username Password untuk login ke website AASI</div><br />";
                                table_va = table_va + "<div align=center><table cellpadding=0 cellspacing=0 border=1 > ";
                                table_va = table_va + "<tr bgcolor=#D3D3D3><td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Kode Agen&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Username&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Password&nbsp;&nbsp;&nbsp;&nbsp;</font></td></tr>";
                                table_va = table_va + "<tr><td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.KODEAGEN) + "&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.USERNAME) + "&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                                table_va = table_va + "<td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.PASSWORD) + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</font></td></tr>";
                                table_va = table_va + "</table></div>";
                                muncul_va = 1;
                            }
                        }
                        else
                        {
                            table_va = table_va + "<br /><div align=center>Berikut Username Password untuk login ke website AASI</div><br />";
                            table_va = table_va + "<div align=center><table cellpadding=0 cellspacing=0 border=1 > ";
                            table_va = table_va + "<tr bgcolor=#D3D3D3><td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Kode Agen&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                            table_va = table_va + "<td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Username&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                            table_va = table_va + "<td valign=center><font size=4>&nbsp;&nbsp;&nbsp;&nbsp;Password&nbsp;&nbsp;&nbsp;&nbsp;</font></td></tr>";
                            table_va = table_va + "<tr><td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.KODEAGEN) + "&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                            table_va = table_va + "<td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.USERNAME) + "&nbsp;&nbsp;&nbsp;&nbsp;</font></td>";
                            table_va = table_va + "<td valign=center><font size=3>&nbsp;&nbsp;&nbsp;&nbsp;" + EncodeHtml((user_cat as ModelUjianAASI).Jadwal.PASSWORD) + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</font></td></tr>";
                            table_va = table_va + "</table></div>";
                            muncul_va = 1;
                        }
                    }
                    else
                    {
                        // A submission status other than submit or approve only closes the first
                        // table, so no credentials or payment data is shown.
                        table_va = table_va + "</table>";
                    }

                    // Adds the payment table after the status switch, only for branches that set
                    // muncul_va and only when NOMORVA is non-empty. A null PEMBAYARAN here throws
                    // into the catch.
                    if ((muncul_va == 1) && (!string.IsNullOrEmpty((user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.NOMORVA)))
                    {
                        var idtagihan = (user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.IDTAGIHAN;
                        nomorva = (user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.NOMORVA;
                        statusbayar = (user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.STATUSBAYAR;
                        if (string.IsNullOrEmpty((user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.TGLBAYAR))
                        {
                            tglbayar = (user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.TGLBAYAR;
                        }
                        else
                        {
                            var convertDate1 = DateTime.Parse((user_cat as ModelUjianAASI).Jadwal.PEMBAYARAN.TGLBAYAR);
                            tglbayar = convertDate1.ToString("dd/MM/yyyy");
                        }
                        if (tglbayar == "01/01/0001")
                        {
                            tglbayar = "-";
                        }
                        table_va = table_va + "<table cellpadding=3 cellspacing=3 border=0 > ";
                        table_va = table_va + "<tr><td><font size=3>&nbsp;&nbsp;</font></td><td><font size=3>&nbsp;&nbsp;&nbsp;&nbsp</font></td><td><font size=3></font></td></tr>" +
                    "<tr><td><font size=3>Nomor VA</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + EncodeHtml(nomorva) + "</font></td></tr>";
                        table_va = table_va + "<tr><td><font size=3>Status Bayar</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + EncodeHtml(statusbayar) + "</font></td></tr>";
                        table_va = table_va + "<tr><td><font size=3>Tanggal Bayar</font></td><td><font size=3 valign=top>&nbsp;&nbsp:&nbsp;&nbsp</font></td><td><font size=3>" + tglbayar + "</font></td></tr>";
                        table_va = table_va + "</table>";
                    }

                    // The fragment is wrapped in a zero-margin body and set as the web view
                    // source, replacing whatever was shown before.
                    var webContent1 = new HtmlWebViewSource();
                    webContent1.Html = "<html><body style='margin:0px;padding:0px;'>" + table_va + "<br/></body></html>";
                    this.viewKontent.Source = webContent1;
                }
                else if ((Results as ModelUjianAASI).STATUS == 3)
                {
                    var webContent1 = new HtmlWebViewSource();
                    webContent1.Html = "<html><body style='margin:0px;padding:0px;'>" + (Results as ModelUjianAASI).MESSAGE + "<br/></body></html>";
                    this.viewKontent.Source = webContent1;
                }
                else if ((Results as ModelUjianAASI).STATUS == 2)
                {
                    App.Page = this;
                    App.CurrentUser = null;
                    if (App.SERVICE_IS_RUNNING)
                    {
                        await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                        App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.Users>();
                        App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableDaftar>();
                        App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableJaringan>();
                        App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableStaterKit>();
                        App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableTransaksiStaterKit>();
                        LorveBex.Utils.ServiceWellario.SaveFile(new LorveBex.Utils.Tables.Users() { TOKEN = "" }, "user.json");

                        App.TABLE_STATERKIT = new List<LorveBex.Utils.Tables.TableStaterKit>();
                        App.TABLE_TRANSAKSI_STATERKIT = new List<LorveBex.Utils.Tables.TableTransaksiStaterKit>();

                        var page = new LogIn();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
                            Navigation.PopToRootAsync();
                        });
                    }
                }
                else
                {
                    var webContent1 = new HtmlWebViewSource();
                    webContent1.Html = "<html><body style='margin:0px;padding:0px;'>" + (Results as ModelUjianAASI).MESSAGE + "<br/></body></html>";
                    this.viewKontent.Source = webContent1;
                }
            }
            }
            catch (Exception)
            {
            }
            // Runs both after success and after a caught exception, so the loading dialog opened
            // above is dismissed on both paths.
            App.PageHome.HideDialog();
        }
        /// <summary>
        /// Handles a navigation of the content web view. While adava is 0, it posts the token and
        /// id_member to UjianGenerateVA. With adava at 1, it only shows and then hides the loading
        /// dialog.
        /// </summary>
        public async void webviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            if (adava == 0)
            {
                var http_content = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("token", App.CurrentUser.TOKEN), new KeyValuePair<string, string>("id_member", App.CurrentUser.USERID) });
                HttpRequest http_request = new HttpRequest();
                var Results = await http_request.RequestJSONObject(HttpRequest.RESTServices.Agen, "UjianGenerateVA", http_content, typeof(modelreturnva));

                if (Results != null)
                {
                    // On STATUS 0, a new instance of this page is pushed modally so caridata
                    // fetches the record again with the generated number. This page stays beneath
                    // it.
                    if ((Results as modelreturnva).STATUS == 0)
                    {
                        var page = new FormJadwalAASI();
                        var nav_page = new NavigationPage(page) { Title = "Pendaftaran AASI", BarTextColor = Color.White };
                        await App.PageHome.Navigation.PushModalAsync(nav_page, true);
                    }
                    else
                    {
                        await DisplayAlert("Generate VA AASI", (Results as modelreturnva).MESSAGE, "Ok");
                    }
                }
                else
                {
                    // A null reply is reported as the exam schedule and result not being available
                    // yet.
                    await DisplayAlert("Generate VA AASI", "Jadwal dan hasil ujian AASI belum tersedia, silahkan coba kembali.", "Ok");
                }
            }
            // Reached on every path through the method, including when adava is 1, so the dialog
            // shown at the start is hidden.
            App.PageHome.HideDialog();
        }
    }
}
