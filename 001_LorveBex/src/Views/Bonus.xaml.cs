/*
 * Code-behind for a page where a signed-in user picks a month and year and a user ID, then
 * downloads either an income statement PDF ("Bonus" service) or a tax withholding slip ("pph"
 * service). The constructor fills the month and year pickers and preselects a default period. Each
 * button handler shows the home page's wait dialog, calls the User REST service, branches on the
 * returned status and message, and hides the dialog at the end. Both handlers share a
 * forced-logout routine for a session taken over on another device, which clears the local
 * database and cached lists and makes the login page the navigation root. getBanner and
 * DataIsValid are public helpers that no code here calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using LorveBex.Controls;
using EAF.Utils;
using LorveBex;
using LorveBex.Models;
using LorveBex.Utils;
using System.Net.Http;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Xamarin;
using System.Runtime.InteropServices;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    public partial class Bonus : ContentPage
    {
        #region -------------- CONSTRUCTOR --------------------
        /// <summary>
        /// Sets up navigation chrome, pickers, text sizes and button handlers; requires
        /// App.CurrentUser to be set when txtID starts empty, because its USERID is read at the
        /// end.
        /// </summary>
        public Bonus()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20.0;

            layoutBack.IsVisible = true;

            // The back control pops this page as a modal, so the page is expected to be shown with
            // PushModalAsync.
            TapGestureRecognizer tap_back = new TapGestureRecognizer();
            tap_back.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tap_back);

            // Picker keys are zero-based, so the month number sent to the server is always
            // SelectedIndex + 1.
            cboBulan.ItemSource.Add(0, "Januari");
            cboBulan.ItemSource.Add(1, "Februari");
            cboBulan.ItemSource.Add(2, "Maret");
            cboBulan.ItemSource.Add(3, "April");
            cboBulan.ItemSource.Add(4, "Mei");
            cboBulan.ItemSource.Add(5, "Juni");
            cboBulan.ItemSource.Add(6, "Juli");
            cboBulan.ItemSource.Add(7, "Agustus");
            cboBulan.ItemSource.Add(8, "September");
            cboBulan.ItemSource.Add(9, "Oktober");
            cboBulan.ItemSource.Add(10, "November");
            cboBulan.ItemSource.Add(11, "Desember");
            cboBulan.SelectedIndex = 0;

            // Year keys run from 0 for 2014 up to the current year, so key k means year 2014 + k
            // and index ends as the number of years.
            int index = 0;
            DateTime dt;
            for (int i = 2014; i <= DateTime.Now.Year; i++)
            {
                cboTahun.ItemSource.Add(index, i.ToString());
                index++;
            }

            // Start on the current year; the month default below may move this back one entry.
            cboTahun.SelectedIndex = index - 1;
            // Default period: from the 25th onward the previous month, otherwise two months back.
            // For example, 10 March 2024 selects January 2024, and 26 January 2024 selects
            // December 2023.
            dt = DateTime.Now;
            if (dt.Day >= 25)
            {
                dt = dt.AddMonths(-1);
            }
            else if (dt.Day >= 1 && dt.Day < 25)
            {
                dt = dt.AddMonths(-2);
            }
            cboBulan.SelectedIndex = dt.Month - 1;
            // When the default month falls in the previous year, select the second-to-last year
            // entry.
            if (DateTime.Now.Year != dt.Year)
            {
                cboTahun.SelectedIndex = index - 2;
            }
            lblBulan.FontSize = App.RatioTextSize;
            lblTahun.FontSize = App.RatioTextSize;

            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;
            btnBuktiPot.Clicked += BtnBuktiPot_Clicked;
            btnBuktiPot.FontSize = App.RatioTextSize;
            lblID.FontSize = App.RatioTextSize;

            // An empty ID field means the search targets the signed-in user.
            if (string.IsNullOrEmpty(txtID.Text))
            {
                txtID.Text = App.CurrentUser.USERID;
            }
        }

        /// <summary>
        /// Requests the tax slip for the chosen period and ID; on success opens the returned file,
        /// otherwise shows the server message or a connection error. Does nothing if nobody is
        /// signed in.
        /// </summary>
        private async void BtnBuktiPot_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser == null)
            {
                return;
            }
            // Every path below reaches HideDialog at the end, so the wait dialog stays up through
            // all the alerts.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            // Pad the month to two digits so the period is always six characters, for example 2024
            // with index 2 gives "202403".
            string bulan;
            if ((cboBulan.SelectedIndex + 1).ToString().Length == 1)
            {
                bulan = "0" + (cboBulan.SelectedIndex + 1).ToString();
            }
            else
            {
                bulan = (cboBulan.SelectedIndex + 1).ToString();
            }

            var periode = cboTahun.SelectedText + bulan;


            HttpRequest request = new HttpRequest();
            var RESULT = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "pph",
               string.Format("Token={0}&periode={1}&searchid={2}", App.CurrentUser.TOKEN, periode, txtID.Text),
               typeof(BindingPph));
            if (RESULT != null)
            {
                BindingPph gbj = RESULT as BindingPph;
                if (gbj != null)
                {
                    // For this service STATUS 1 is the normal reply; any other status just shows
                    // the server message.
                    if (gbj.STATUS == 1)
                    {
                        // The server reports a session taken on another device by returning this
                        // exact exception text as MESSAGE, so the check is a plain string match.
                        if (gbj.MESSAGE == "Object reference not set to an instance of an object.")
                        {
                            App.Page = this;
                            App.CurrentUser = null;
                            // While the background service runs, the user is only told to log out;
                            // local data is wiped only when it is not running.
                            if (App.SERVICE_IS_RUNNING)
                            {
                                await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                            }
                            else
                            {
                                await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                                // Clear every locally stored table tied to the user, then save a
                                // user file with an empty token, so a restart does not reuse the
                                // old session.
                                App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.Users>();
                                App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableDaftar>();
                                App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableJaringan>();
                                App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableStaterKit>();
                                App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableTransaksiStaterKit>();
                                ServiceWellario.SaveFile(new LorveBex.Utils.Tables.Users() { TOKEN = "" }, "user.json");
                                App.TABLE_STATERKIT = new List<LorveBex.Utils.Tables.TableStaterKit>();
                                App.TABLE_TRANSAKSI_STATERKIT = new List<LorveBex.Utils.Tables.TableTransaksiStaterKit>();

                                // The login page is inserted beneath the current root and the
                                // stack is popped to root, which leaves LogIn as the new root with
                                // no way back.
                                LogIn l = new LogIn();

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    this.Navigation.InsertPageBefore(l, this.Navigation.NavigationStack[0]);

                                    this.Navigation.PopToRootAsync();
                                });
                            }
                        }
                        else if (gbj.MESSAGE == "Sukses")
                        {
                            // A Sukses reply without FILE means there is no slip for that period.
                            if (gbj.FILE != null)
                            {
                                try
                                {
                                    
                                    // A new GUID in the file name keeps repeated downloads of the
                                    // same period from clashing; any failure while opening the
                                    // file is ignored.
                                    await App.OpenFileAsync(gbj.FILE, "Bukti Potong Pajak-" + gbj.PERIODE+"-"+Guid.NewGuid().ToString());
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                await DisplayAlert("PPH", "Tidak ada bukti potong pajak yang dapat ditampilkan.", "Ok");
                            }
                        }
                        else
                        {
                            await DisplayAlert("PPH", gbj.MESSAGE, "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("PPH", gbj.MESSAGE, "Ok");
                    }
                }
                else
                {
                    // A reply that parses but is not a BindingPph is reported the same way as no
                    // reply.
                    await DisplayAlert("PPH", "Tidak dapat terhubung ke server.", "Ok");
                }
            }
            else
            {
                await DisplayAlert("PPH", "Tidak dapat terhubung ke server.", "Ok");
            }

            App.PageHome.HideDialog();
        }
        #endregion CONSTRUCTOR


        #region ---------------- GET BINDING --------------
        /// <summary>
        /// Fetches a count string, derives a banner id from the current second, loads that banner,
        /// shows its image in ImgBanner and makes a tap open its link through the platform ISave
        /// service.
        /// </summary>
        public async Task getBanner()
        {
            HttpRequest req = new HttpRequest();
            var RESULT = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "IdBannerBonus", "", typeof(string));
            var Count = RESULT as string;

            string banner_url, link_url, Id;
            // Take the current second as text and cut it to the length of the count string. For
            // example, second 47 with count "5" keeps "4" and gives id 4, while a count of two or
            // more characters keeps 47.
            string strId = Convert.ToString(DateTime.Now.Second);

            int len = strId.Length;
            Int64 uniqueKey;
            if (Count.Length >= len)
                uniqueKey = Convert.ToInt64(strId);
            else
            {
                var lenRemove = len - Count.Length;
                var result = strId.Substring(0, lenRemove);
                uniqueKey = Convert.ToInt64(result);
            }
            var RESULT2 = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "BannerBonus",
                string.Format("id={0}", uniqueKey),
                typeof(BannerBinding));
            
            // If the banner reply is missing or of another type, both URLs fall back to empty
            // strings.
            BannerBinding gbj2 = RESULT2 as BannerBinding;
            if (gbj2 != null)
            {
                banner_url = gbj2.Banner_Url;
                link_url = gbj2.Link_Url;
                Id = gbj2.Id.ToString();
            }
            else
            {
                banner_url = "";
                link_url = "";
            }

            // The tap action uses link_url, which is fixed when getBanner runs.
            var tap_page = new TapGestureRecognizer()
            {
                TappedCallback = new Action<View, object>((v, o) =>
                {
                    DependencyService.Get<LorveBex.Utils.ISave>().ShowPDF(link_url);
                }),
                NumberOfTapsRequired = 1
            };
            ImgBanner.GestureRecognizers.Add(tap_page);
            ImgBanner.Source = banner_url;
        }
        #endregion GET BINDING

        #region ---------------- METHOD--------------------------

        /// <summary>
        /// Runs every time the page appears; once the top padding is set to the status bar height,
        /// the guard keeps later calls from changing it.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Adjust padding for Android 15+ EdgeToEdge display
            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 15)
            {
                // Uses 24 as the height when no IStatusBarService is registered or it returns
                // null.
                var statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (Padding.Top < 10) // Only adjust if not already set
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        /// <summary>
        /// Requests the income statement PDF for the chosen month, year and search ID, then maps
        /// the reply status to an action or alert. Does nothing if nobody is signed in.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser == null)
            {
                return;
            }
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest request = new HttpRequest();
            BindingFile RESULT;
            // Both requests are the same except searchid, which falls back to the user's own ID
            // when the field is empty; here Bulan is sent as an unpadded month number from 1 to
            // 12.
            if (string.IsNullOrEmpty(txtID.Text))
            {
                RESULT = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "Bonus",
                   string.Format("Token={0}&UserID={1}&Bulan={2}&Tahun={3}&searchid={4}", App.CurrentUser.TOKEN, App.CurrentUser.USERID, cboBulan.SelectedIndex + 1, cboTahun.SelectedText, App.CurrentUser.USERID),
                   typeof(BindingFile)) as BindingFile;
            }
            else
            {
                RESULT = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "Bonus",
                   string.Format("Token={0}&UserID={1}&Bulan={2}&Tahun={3}&searchid={4}", App.CurrentUser.TOKEN, App.CurrentUser.USERID, cboBulan.SelectedIndex + 1, cboTahun.SelectedText, txtID.Text),
                   typeof(BindingFile)) as BindingFile;
            }

            if (RESULT != null)
            {
                BindingFile gbj = RESULT as BindingFile;
                if (gbj != null)
                {
                    // Unlike the tax slip, the Bonus service uses STATUS 0 for a normal reply and
                    // other codes for specific refusals.
                    switch (gbj.STATUS)
                    {
                        case 0:
                            // Even with status 0, this exact exception text means the session
                            // moved to another device and starts the forced-logout routine.
                            if (gbj.MESSAGE == "Object reference not set to an instance of an object.")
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
                                    ServiceWellario.SaveFile(new LorveBex.Utils.Tables.Users() { TOKEN = "" }, "user.json");
                                    App.TABLE_STATERKIT = new List<LorveBex.Utils.Tables.TableStaterKit>();
                                    App.TABLE_TRANSAKSI_STATERKIT = new List<LorveBex.Utils.Tables.TableTransaksiStaterKit>();

                                    LogIn l = new LogIn();

                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        this.Navigation.InsertPageBefore(l, this.Navigation.NavigationStack[0]);

                                        this.Navigation.PopToRootAsync();
                                    });
                                }
                            }
                            else if (gbj.DATA != null)
                            {
                                try
                                {

                                    // DATA holds the PDF content, which App.OpenPdfBinary opens;
                                    // any failure is shown in an alert with the exception message.
                                    await App.OpenPdfBinary(gbj.DATA);
                                }
                                catch (Exception e1)
                                {
                                    await DisplayAlert("test", e1.Message, "Ok");
                                }
                            }
                            else
                            {
                                await DisplayAlert("Income Statement", "Tidak ada Income Statement yang dapat ditampilkan.", "Ok");
                            }
                            break;
                        // Statuses 6, 4 and 5 are refusals about the partner named by searchid,
                        // each shown with its own message.
                        case 6:
                            await DisplayAlert("Income Statement", "Posisi atau peringkat mitra anda sama atau lebih tinggi", "Ok");
                            break;
                        case 4:
                            await DisplayAlert("Income Statement", "Mitra anda sudah berlisensi AAJI", "Ok");
                            break;
                        case 5:
                            await DisplayAlert("Income Statement", "Tidak terdaftar sebagai mitra anda dalam struktur", "Ok");
                            break;
                        // Status 2 runs the same forced logout as the message check, without
                        // looking at the message.
                        case 2:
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
                                ServiceWellario.SaveFile(new LorveBex.Utils.Tables.Users() { TOKEN = "" }, "user.json");
                                App.TABLE_STATERKIT = new List<LorveBex.Utils.Tables.TableStaterKit>();
                                App.TABLE_TRANSAKSI_STATERKIT = new List<LorveBex.Utils.Tables.TableTransaksiStaterKit>();

                                LogIn l = new LogIn();

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    this.Navigation.InsertPageBefore(l, this.Navigation.NavigationStack[0]);

                                    this.Navigation.PopToRootAsync();
                                });
                            }
                            break;
                        // Any other status code is shown as an expired login session.
                        default:
                            await DisplayAlert("Income Statement", "Session Login Expired", "Ok");
                            break;
                    }
                }
                else
                {
                    await DisplayAlert("Income Statement", "Tidak dapat terhubung ke server.", "Ok");
                }
            }
            else
            {

                await DisplayAlert("Income Statement", "Tidak dapat terhubung ke server.", "Ok");

            }

            // Reached on every path, including the forced logout, so the wait dialog is always
            // hidden.
            App.PageHome.HideDialog();
        }
        #endregion

        #region ---------- VALIDATE -----------------
        /// <summary>
        /// Checks the chosen month and year against today and against the join date of the locally
        /// stored user, shows an alert for the first rule broken and returns false; returns true if
        /// no rule applies.
        /// </summary>
        public async Task<bool> DataIsValid()
        {
            bool isValid = true;
            // The pickers are read through BindingContext, so it must be a Bonus page, or the cast
            // throws.
            Bonus p = (Bonus)BindingContext;

            // Starts at now and stays there if the Users table is empty, so the join-date rules
            // then compare against the current month.
            DateTime tanggalJoin = DateTime.Now;

            Database _conn = new Database();

            var a = from cp in _conn.Connection.Table<LorveBex.Utils.Tables.Users>()

                    select cp;

            List<LorveBex.Utils.Tables.Users> usr_login = a.ToList<LorveBex.Utils.Tables.Users>();

            // If several user rows exist, the last one read gives the join date.
            foreach (LorveBex.Utils.Tables.Users user in usr_login)
            {
                tanggalJoin = Convert.ToDateTime(user.TGL_JOIN);
            }

            // The checks run in order and only the first match alerts: a future month in this
            // year, a later month or same month in a later year, a year before joining, then a
            // month before joining within the join year.
            if (p.cboBulan.SelectedIndex + 1 > DateTime.Now.Month && p.cboTahun.SelectedText == DateTime.Now.Year.ToString())
            {
                await DisplayAlert("Bonus", "Bulan dan tahun bonus yang anda masukkan salah", "Ok");
                isValid = false;
            }
            else if (p.cboBulan.SelectedIndex + 1 > DateTime.Now.Month & Convert.ToInt32(p.cboTahun.SelectedText) > DateTime.Now.Year)
            {
                await DisplayAlert("Bonus", "Bulan dan tahun bonus yang anda masukkan salah", "Ok");
                isValid = false;
            }
            else if (p.cboBulan.SelectedIndex + 1 == DateTime.Now.Month & Convert.ToInt32(p.cboTahun.SelectedText) > DateTime.Now.Year)
            {
                await DisplayAlert("Bonus", "Bulan dan tahun bonus yang anda masukkan salah", "Ok");
                isValid = false;
            }
            else if (Convert.ToInt32(p.cboTahun.SelectedText) < tanggalJoin.Year)
            {
                // With a join year of 2016, choosing any month of 2015 fails here.
                await DisplayAlert("Bonus", "Tahun bonus yang anda masukkan sebelum tahun anda mulai bergabung", "Ok");
                isValid = false;
            }
            else if (Convert.ToInt32(p.cboTahun.SelectedText) == tanggalJoin.Year & p.cboBulan.SelectedIndex + 1 < tanggalJoin.Month)
            {
                // Reached only when the year equals the join year, so with a join in May 2016,
                // April 2016 fails and May 2016 passes.
                await DisplayAlert("Bonus", "Bulan bonus yang anda masukkan sebelum bulan anda mulai bergabung", "Ok");
                isValid = false;
            }

            return isValid;
        }
        #endregion
    }
}
