/*
 * Shows a policyholder's investment transaction history for a chosen policy and month range, and
 * can download the same period as a PDF. The constructor fills the pickers and then starts two
 * async jobs that are not awaited. CariNoPolis loads the policy list and fetches the current month
 * for the first policy. getCek checks whether the login is still valid. BtnSubmit_Clicked and
 * BtnDw_Clicked each turn the picker state into a "year-MM-DD" from/to pair and call the User REST
 * service. They share the App-wide current user token and the App.PageHome wait dialog, which
 * every path is meant to hide again.
 */
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using System;
using System.Collections.Generic;

using Syncfusion.Pdf;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Plugin.Media;
using LorveBex.Models;
using Plugin.Media.Abstractions;

namespace LorveBex.Views
{
    public partial class FormHistoryTransaksi : ContentPage
    {
        /// <summary>
        /// Runs each time the page becomes visible. On Android with OS major version 15 or higher,
        /// it pushes content below the status bar by giving the page a top padding equal to the
        /// status bar height.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Android specific: Adjust padding for the status bar
            if (Xamarin.Forms.Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                // The platform service is resolved through DependencyService and may not be
                // registered, hence the null-conditional call on the next line.
                var statusBarService = Xamarin.Forms.DependencyService.Get<LorveBex.Utils.IStatusBarService>();
                // Falls back to 24 when the service is absent, so the padding is still a sensible
                // height rather than zero.
                int statusBarHeight = statusBarService?.GetStatusBarHeight() ?? 24;
                
                // Only add padding if it's not already handled
                if (this.Padding.Top < 10) 
                {
                    // Replaces the whole padding rather than adding to it. Once the top padding is
                    // 10 or more, later appearances skip this branch, so the padding is set at
                    // most once per page instance.
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }
        /// <summary>
        /// Builds the page, hides the stock navigation chrome, and wires the custom back button and
        /// both action buttons. It then kicks off data loading and the session check.
        /// </summary>
        public FormHistoryTransaksi()
        {

            InitializeComponent();
            // The navigation bar and its back button are hidden, so the only way back is the
            // custom btnBack tap handler wired below.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Scales the header text by the app-wide pixel ratio so it keeps a consistent size
            // across screen densities.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            TapGestureRecognizer gestureBack = new TapGestureRecognizer();
            gestureBack.Tapped += (s, e) =>
            {
                // Uses PopModalAsync, so this page is expected to be shown with PushModalAsync.
                // The returned task is not awaited by the tap handler.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(gestureBack);

            // Key 0 is a placeholder entry. CariNoPolis later adds the real policy numbers from
            // key 1 upward, which is why it selects index 1 for the first policy.
            cboNoPolis.ItemSource.Add(0, "Pilih : ");

            // CariNoPolis is async void and runs synchronously until its first await. The month
            // and year pickers are therefore filled before the constructor continues, but the list
            // fetch completes later.
            CariNoPolis();

            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;

            btnDw.Clicked += BtnDw_Clicked;
            btnDw.FontSize = App.RatioTextSize;
            // The returned task is discarded, so the session check runs alongside CariNoPolis. Its
            // result is acted on whenever the request finishes.
            getCek();

        }

        /// <summary>
        /// Asks the "ceklogin" endpoint whether the current token and user id are still valid. Only
        /// a literal "0" reply triggers the logged-out handling. Any other string, or a null
        /// result, leaves the session untouched.
        /// </summary>
        public async Task getCek()
        {
            HttpRequest request = new HttpRequest();
            var res = (await request.RequestJSONObject
                    (HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}",
                                                                                                         App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string))) as string;

            // A "0" reply means this login is now in use on another device, per the alert text
            // below.
            if (res == "0")
            {
                // Records this page as the app's current page and drops the current user before
                // showing any alert. Later code reading App.CurrentUser.TOKEN will therefore find
                // it null.
                App.Page = this;
                App.CurrentUser = null;
                    // When the background service is running, the user is only told to log out.
                    // Local data is kept and no navigation happens.
                    if (App.SERVICE_IS_RUNNING)
                    {
                        await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                    }
                    else
                    {
                        await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                        // Wipes every locally cached table listed here so the next login starts
                        // from an empty database.
                        App.CARDatabase.Connection.DeleteAll<Users>();
                        App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                        App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                        App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                        App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                        // Overwrites the stored user file with an empty token, so a restart does
                        // not restore this session.
                        ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");
                        // Resets the in-memory caches to empty lists to match the tables just
                        // cleared.
                        App.TABLE_STATERKIT = new List<TableStaterKit>();
                        App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
                        var LogInss = new LogIn();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Inserts the login page before the current root and then pops to
                            // root, which leaves LogIn as the only page in the stack. This runs on
                            // the main thread because navigation must happen on the UI thread.
                            this.Navigation.InsertPageBefore(LogInss, this.Navigation.NavigationStack[0]);
                            this.Navigation.PopToRootAsync();
                        });
                    }
            }
        }

        /// <summary>
        /// Downloads the transaction history for the selected policy and month range as a file and
        /// opens it. The range logic matches BtnSubmit_Clicked, except for how the February year
        /// check parses the year.
        /// </summary>
        private async void BtnDw_Clicked(object sender, EventArgs e)
        {
            // The wait dialog is shown before any work, and it is hidden at the end on every reply
            // branch.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            string bln_dari = "";
            string bln_to = "";
            string periode_dari = "";
            string periode_sampai = "";
            // Clears any previous "premium received" message, because a download does not
            // recompute it.
            lblStatusBayar.Text = "";

            // Maps the zero-based month index to the first day of that month. For example, index 2
            // with year text YYYY gives "YYYY-03-01". An index outside 0–11, such as -1 for no
            // selection, leaves periode_dari empty.
            if (cboBulan.SelectedIndex == 0)//01-01
            {
                bln_dari = "-01-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 1)//02-01
            {
                bln_dari = "-02-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 2)//03-01
            {
                bln_dari = "-03-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 3)//04-01
            {
                bln_dari = "-04-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 4)//05-01
            {
                bln_dari = "-05-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 5)//06-01
            {
                bln_dari = "-06-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 6)//07-01
            {
                bln_dari = "-07-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 7)//08-01
            {
                bln_dari = "-08-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 8)//09-01
            {
                bln_dari = "-09-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 9)//10-01
            {
                bln_dari = "-10-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 10)//11-01
            {
                bln_dari = "-11-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 11)//12-01
            {
                bln_dari = "-12-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            // Maps the end-month index to the last day of that month, using the same year as the
            // start. For example, index 10 gives "YYYY-11-30".
            if (cboBulanTo.SelectedIndex == 0)//31-01
            {
                bln_to = "-01-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 1)//28-02
            {
                // Convert.ToInt32 parses the selected year text, and a year divisible by 4 gets
                // the 29th as February's last day. Non-numeric text makes Convert.ToInt32 throw
                // rather than fall through.
                if (Convert.ToInt32(cboTahun.SelectedText) % 4 == 0)
                {
                    bln_to = "-02-29";
                }
                else
                {
                    bln_to = "-02-28";
                }
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 2)//31-03
            {
                bln_to = "-03-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 3)//30-04
            {
                bln_to = "-04-30";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 4)//31-05
            {
                bln_to = "-05-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 5)//30-06
            {
                bln_to = "-06-30";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 6)//31-07
            {
                bln_to = "-07-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 7)//31-08
            {
                bln_to = "-08-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 8)//30-09
            {
                bln_to = "-09-30";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 9)//31-10
            {
                bln_to = "-10-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 10)//30-11
            {
                bln_to = "-11-30";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 11)//31-12
            {
                bln_to = "-12-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }
            // Calls "HistoryTransaksiShow" with the token, the selected policy text, and both
            // dates. The reply is deserialized as a BindingFile, whose STATUS is numeric here,
            // unlike the string status of the list endpoint.
            HttpRequest request = new HttpRequest();
            var res = (await request.RequestJSONObject
                    (HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "HistoryTransaksiShow", string.Format("Token={0}&NoPolis={1}&FromDate={2}&ToDate={3}",
                                                                                                         App.CurrentUser.TOKEN, cboNoPolis.SelectedText, periode_dari, periode_sampai), typeof(BindingFile))) as BindingFile;
            // A null result is treated as a connection failure, and the last else branch reports
            // it.
            if (res != null)
            {
                if (res.STATUS == 1)
                {
                    if (res.DATA != null)
                    {
                        try
                        {
                            // Opens the returned binary content through the app helper. Any
                            // exception while opening is swallowed, so the user gets no message if
                            // the viewer fails.
                            await App.OpenPdfBinary(res.DATA);
                        }
                        catch { }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("History Transaksi", "Tidak ada History Transaksi yang dapat ditampilkan.", "Ok");
                    }
                }
                else
                {
                    // Any status other than 1 is reported as an expired login, whatever the actual
                    // code.
                    await App.PageHome.DisplayAlert("History Transaksi", "Session Login Expired", "Ok");
                }
            }
            else
            {
                await App.PageHome.DisplayAlert("History Transaksi", "Tidak dapat terhubung ke server.", "Ok");
            }

            // Reached on every reply branch, so the dialog opened at the start is always closed
            // once the request returns.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Fills the month and year pickers and the policy picker, then fetches and shows the
        /// current month's transactions for the first policy only. The fetch and display steps
        /// match BtnSubmit_Clicked.
        /// </summary>
        public async void CariNoPolis()
        {
            // Policy keys start at 1 because key 0 is the constructor's placeholder. The key also
            // marks which policy gets the initial fetch.
            int key = 1;
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            string bln_dari = "";
            string bln_to = "";
            string periode_dari = "";
            string periode_sampai = "";
            // Becomes 1 as soon as any returned row is a premium-type transaction, which then
            // drives the "premium received" label.
            int stat_byr = 0;

            // The month keys run 1–12, but the range code reads SelectedIndex. Index 0 is
            // therefore Januari and index 11 is Desember.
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

            // The end-month picker gets the same twelve entries, so both pickers share the same
            // index-to-month mapping.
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

            // Preselects the current month in both pickers, so the initial range covers exactly
            // this month. Calendar month m becomes index m − 1.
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

            int list = 0;
            // Adds one entry per year from 2014 to the current year, keyed and labelled by the
            // year. If the current year is 2014 + n, the loop adds n + 1 items.
            for (int i = 2014; i <= DateTime.Now.Year; i++)
            {
                cboTahun.ItemSource.Add(i, i.ToString());
                list++;
            }
            // Because list equals the number of years added, list − 1 selects the last entry,
            // which is the current year.
            cboTahun.SelectedIndex = list - 1;
            cboTahun.WidthRequest = 245;

            // The user's policy numbers arrive as one comma-separated string, and each piece
            // becomes a picker entry.
            string[] words = App.CurrentUser.NOPOLIS.Split(',');
            string noPolisini = "";
            foreach (string word in words)
            {
                // The first piece is added as it is.
                if (key == 1)
                {
                    cboNoPolis.ItemSource.Add(key, word);
                }
                else
                {
                    // Every later piece loses its first character. For a stored value like "P1,
                    // P2", the second entry becomes "P2" rather than " P2".
                    noPolisini = word.Substring(1, word.Length - 1);
                    cboNoPolis.ItemSource.Add(key, noPolisini);
                }

                // Only the first policy triggers a fetch. Later policies are just added to the
                // picker for the user to choose and submit.
                if (key == 1)
                {
                    // Selects the first real policy, because index 0 is the placeholder added in
                    // the constructor. The request below reads cboNoPolis.SelectedText, so this
                    // must happen before it.
                    cboNoPolis.SelectedIndex = 1;
                    if (cboBulan.SelectedIndex == 0)//01-01
                    {
                        bln_dari = "-01-01";
                        periode_dari = cboTahun.SelectedText + bln_dari;
                    }

                    else if (cboBulan.SelectedIndex == 1)//02-01
                    {
                        bln_dari = "-02-01";
                        periode_dari = cboTahun.SelectedText + bln_dari;
                    }

                    else if (cboBulan.SelectedIndex == 2)//03-01
                    {
                        bln_dari = "-03-01";
                        periode_dari = cboTahun.SelectedText + bln_dari;
                    }

                    else if (cboBulan.SelectedIndex == 3)//04-01
                    {
                        bln_dari = "-04-01";
                        periode_dari = cboTahun.SelectedText + bln_dari;
                    }

                    else if (cboBulan.SelectedIndex == 4)//05-01
                    {
                        bln_dari = "-05-01";
                        periode_dari = cboTahun.SelectedText + bln_dari;
                    }

                    else if (cboBulan.SelectedIndex == 5)//06-01
                    {
                        bln_dari = "-06-01";
                        periode_dari = cboTahun.SelectedText + bln_dari;
                    }

                    else if (cboBulan.SelectedIndex == 6)//07-01
                    {
                        bln_dari = "-07-01";
                        periode_dari = cboTahun.SelectedText + bln_dari;
                    }

                    else if (cboBulan.SelectedIndex == 7)//08-01
                    {
                        bln_dari = "-08-01";
                        periode_dari = cboTahun.SelectedText + bln_dari;
                    }

                    else if (cboBulan.SelectedIndex == 8)//09-01
                    {
                        bln_dari = "-09-01";
                        periode_dari = cboTahun.SelectedText + bln_dari;
                    }

                    else if (cboBulan.SelectedIndex == 9)//10-01
                    {
                        bln_dari = "-10-01";
                        periode_dari = cboTahun.SelectedText + bln_dari;
                    }

                    else if (cboBulan.SelectedIndex == 10)//11-01
                    {
                        bln_dari = "-11-01";
                        periode_dari = cboTahun.SelectedText + bln_dari;
                    }

                    else if (cboBulan.SelectedIndex == 11)//12-01
                    {
                        bln_dari = "-12-01";
                        periode_dari = cboTahun.SelectedText + bln_dari;
                    }

                    if (cboBulanTo.SelectedIndex == 0)//31-01
                    {
                        bln_to = "-01-31";
                        periode_sampai = cboTahun.SelectedText + bln_to;
                    }

                    else if (cboBulanTo.SelectedIndex == 1)//28-02
                    {
                        int tahun;
                        // If the year text parses and is not divisible by 4, February ends on the
                        // 28th. Otherwise it ends on the 29th, which also covers text that fails
                        // to parse.
                        if (int.TryParse(cboTahun.SelectedText, out tahun) && tahun % 4 != 0)
                        {
                            bln_to = "-02-28";
                        }
                        else
                        {
                            bln_to = "-02-29";
                        }
                        periode_sampai = cboTahun.SelectedText + bln_to;
                    }

                    else if (cboBulanTo.SelectedIndex == 2)//31-03
                    {
                        bln_to = "-03-31";
                        periode_sampai = cboTahun.SelectedText + bln_to;
                    }

                    else if (cboBulanTo.SelectedIndex == 3)//30-04
                    {
                        bln_to = "-04-30";
                        periode_sampai = cboTahun.SelectedText + bln_to;
                    }

                    else if (cboBulanTo.SelectedIndex == 4)//31-05
                    {
                        bln_to = "-05-31";
                        periode_sampai = cboTahun.SelectedText + bln_to;
                    }

                    else if (cboBulanTo.SelectedIndex == 5)//30-06
                    {
                        bln_to = "-06-30";
                        periode_sampai = cboTahun.SelectedText + bln_to;
                    }

                    else if (cboBulanTo.SelectedIndex == 6)//31-07
                    {
                        bln_to = "-07-31";
                        periode_sampai = cboTahun.SelectedText + bln_to;
                    }

                    else if (cboBulanTo.SelectedIndex == 7)//31-08
                    {
                        bln_to = "-08-31";
                        periode_sampai = cboTahun.SelectedText + bln_to;
                    }

                    else if (cboBulanTo.SelectedIndex == 8)//30-09
                    {
                        bln_to = "-09-30";
                        periode_sampai = cboTahun.SelectedText + bln_to;
                    }

                    else if (cboBulanTo.SelectedIndex == 9)//31-10
                    {
                        bln_to = "-10-31";
                        periode_sampai = cboTahun.SelectedText + bln_to;
                    }

                    else if (cboBulanTo.SelectedIndex == 10)//30-11
                    {
                        bln_to = "-11-30";
                        periode_sampai = cboTahun.SelectedText + bln_to;
                    }

                    else if (cboBulanTo.SelectedIndex == 11)//31-12
                    {
                        bln_to = "-12-31";
                        periode_sampai = cboTahun.SelectedText + bln_to;
                    }
                    // Requests "TransaksiPortofolio" for the chosen range. The format string has
                    // four placeholders, so the trailing empty fifth argument never reaches the
                    // query.
                    HttpRequest request = new HttpRequest();
                    var res = (await request.RequestJSONObject
                            (HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "TransaksiPortofolio", string.Format("Token={0}&NoPolis={1}&FromDate={2}&ToDate={3}",
                                                                                                                 App.CurrentUser.TOKEN, cboNoPolis.SelectedText, periode_dari, periode_sampai, ""), typeof(ModelHistoryTrans))) as ModelHistoryTrans;
                    // A null reply hides the dialog and returns at once, leaving any policies not
                    // yet processed out of the picker.
                    if (res != null)
                    {
                        // STATUS is compared as a string. "1" means rows are available, while "2",
                        // "3" and "4" are the no-data and range-limit cases below.
                        if (res.STATUS == "1")
                        {
                            lblNoData.IsVisible = false;
                            listViewTransaksi.IsVisible = true;
                            lblError1.IsVisible = false;
                            lblError2.IsVisible = false;

                            ModelRincianTrans[] data = null;
                            data = res.HISTORYTRANS;

                            List<ModelRincianTrans> hasil = new List<ModelRincianTrans>();

                            string stat_jnstrs = "";
                            try
                            {
                                // Clears the local history table before the rows are processed. A
                                // failure here, such as the table being absent, is ignored so the
                                // list still renders.
                                App.CARDatabase.Connection.DeleteAll<TableHistoryTransaksi>();
                            }
                            catch
                            {

                            }
                            // Copies each server row into a new item, so the list binds to these
                            // copies rather than the deserialized array.
                            foreach (ModelRincianTrans str_data in data)
                            {
                                // The server label "TARGET PREMIUM INS" is shown as "PREMI". Every
                                // other transaction type keeps its text.
                                if (str_data.JENISTRANSAKSI == "TARGET PREMIUM INS")
                                {
                                    stat_jnstrs = "PREMI";
                                }
                                else
                                {
                                    stat_jnstrs = str_data.JENISTRANSAKSI;
                                }

                                hasil.Add(new ModelRincianTrans
                                {
                                    JENISINVESTASI = str_data.JENISINVESTASI,
                                    JENISTRANSAKSI = stat_jnstrs,
                                    JUMLAHUNIT = str_data.JUMLAHUNIT,
                                    JUMLAHTRANSAKSI = str_data.JUMLAHTRANSAKSI,
                                    NAB = str_data.NAB,
                                    TANGGAL = str_data.TANGGAL,
                                });

                                // Any of these five raw type strings counts as a premium payment.
                                // The check uses the original JENISTRANSAKSI, so the renamed
                                // "TARGET PREMIUM INS" still matches.
                                if (str_data.JENISTRANSAKSI == "TARGET PREMIUM INS" || str_data.JENISTRANSAKSI == "Premi Lanjutan" || str_data.JENISTRANSAKSI == "Premi Galridor" || str_data.JENISTRANSAKSI == "PREMI FLEXI SAFE" || str_data.JENISTRANSAKSI == "PREMI")
                                {
                                    stat_byr = 1;
                                }
                            }

                            // The list's look and cell template are set again on every load, with
                            // ListViewCellTransaksi drawing each row and rows allowed different
                            // heights.
                            listViewTransaksi.ItemsSource = hasil;
                            listViewTransaksi.SeparatorVisibility = Xamarin.Forms.SeparatorVisibility.None;
                            listViewTransaksi.SeparatorColor = Color.Silver;
                            listViewTransaksi.IsPullToRefreshEnabled = false;
                            listViewTransaksi.HasUnevenRows = true;
                            listViewTransaksi.ItemTemplate = new DataTemplate(typeof(ListViewCellTransaksi));
                            listViewTransaksi.EndRefresh();

                            // The message names only the start month and the year, even when the
                            // range spans several months.
                            if (stat_byr == 1)
                            {
                                lblStatusBayar.IsVisible = true;
                                lblStatusBayar.Text = "Premi Bulan " + cboBulan.SelectedText + " " + cboTahun.SelectedText + " sudah diterima.";
                            }
                            else
                            {
                                lblStatusBayar.IsVisible = false;
                                lblStatusBayar.Text = "";
                            }
                        }
                        else if (res.STATUS == "2")
                        {
                            lblNoData.IsVisible = false;
                            listViewTransaksi.IsVisible = false;
                            lblError1.IsVisible = false;
                            lblError2.IsVisible = false;
                            await App.PageHome.DisplayAlert("History Transaksi", "Data tidak ada.", "Ok");
                        }
                        else if (res.STATUS == "3")
                        {
                            // Status "3" shows the inline no-data label as well as the alert.
                            // Status "2" just above hides everything and only alerts.
                            lblNoData.IsVisible = true;
                            listViewTransaksi.IsVisible = false;
                            lblError1.IsVisible = false;
                            lblError2.IsVisible = false;
                            await App.PageHome.DisplayAlert("History Transaksi", "Data tidak ada.", "Ok");
                        }
                        else if (res.STATUS == "4")
                        {
                            // Status "4" is the server's range limit reply, and lblError2 is the
                            // inline notice for it.
                            lblNoData.IsVisible = false;
                            listViewTransaksi.IsVisible = false;
                            lblError1.IsVisible = false;
                            lblError2.IsVisible = true;
                            await App.PageHome.DisplayAlert("History Transaksi", "Cannot Processed more than 6 month.", "Ok");
                        }
                    }
                    else
                    {
                        // This early return skips the final HideDialog below, so the dialog must
                        // be closed here.
                        App.PageHome.HideDialog();
                        return;
                    }
                }

                key = key + 1;
            } //noPolis

            // Closes the dialog after all policies are added, whether the fetch showed rows, no
            // data, or an error status.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Reloads the transaction list for the policy and month range the user picked. The flow is
        /// the same as the initial load in CariNoPolis, but it runs for whichever policy is
        /// currently selected.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            string bln_dari=""; 
            string bln_to="";
            string periode_dari="";
            string periode_sampai="";
            // Starts at 0 on every submit, so the "premium received" message reflects only this
            // result.
            int stat_byr = 0;
            lblStatusBayar.Text = "";

            if (cboBulan.SelectedIndex == 0)//01-01
            {
                bln_dari = "-01-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 1)//02-01
            {
                bln_dari = "-02-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 2)//03-01
            {
                bln_dari = "-03-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 3)//04-01
            {   
                bln_dari = "-04-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 4)//05-01
            {
                bln_dari = "-05-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 5)//06-01
            {
                bln_dari = "-06-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 6)//07-01
            {
                bln_dari = "-07-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 7)//08-01
            {
                bln_dari = "-08-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 8)//09-01
            {
                bln_dari = "-09-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 9)//10-01
            {
                bln_dari = "-10-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 10)//11-01
            {
                bln_dari = "-11-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            else if (cboBulan.SelectedIndex == 11)//12-01
            {
                bln_dari = "-12-01";
                periode_dari = cboTahun.SelectedText + bln_dari;
            }

            if (cboBulanTo.SelectedIndex == 0)//31-01
            {
                bln_to = "-01-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 1)//28-02
            {
                int tahun;
                // A year that parses and is not divisible by 4 gives the 28th. Unparsable year
                // text falls to the 29th instead of throwing.
                if (int.TryParse(cboTahun.SelectedText, out tahun) && tahun % 4 != 0)
                {
                    bln_to = "-02-28";
                }
                else
                {
                    bln_to = "-02-29";
                }
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 2)//31-03
            {
                bln_to = "-03-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 3)//30-04
            {
                bln_to = "-04-30";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 4)//31-05
            {
                bln_to = "-05-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 5)//30-06
            {
                bln_to = "-06-30";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 6)//31-07
            {
                bln_to = "-07-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 7)//31-08
            {
                bln_to = "-08-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 8)//30-09
            {
                bln_to = "-09-30";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 9)//31-10
            {
                bln_to = "-10-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 10)//30-11
            {
                bln_to = "-11-30";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }

            else if (cboBulanTo.SelectedIndex == 11)//31-12
            {
                bln_to = "-12-31";
                periode_sampai = cboTahun.SelectedText + bln_to;
            }
            // Unlike the download handler, the wait dialog appears only after the range is built,
            // right before the request.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            HttpRequest request = new HttpRequest();
            // The query is the same as the initial load, so the server applies the same status
            // codes, including the range limit reported as "4".
            var res = (await request.RequestJSONObject
                    (HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "TransaksiPortofolio", string.Format("Token={0}&NoPolis={1}&FromDate={2}&ToDate={3}",
                                                                                                         App.CurrentUser.TOKEN, cboNoPolis.SelectedText, periode_dari, periode_sampai,""), typeof(ModelHistoryTrans))) as ModelHistoryTrans;
            // A null reply means no usable response arrived. The else branch only closes the
            // dialog and shows no message.
            if (res != null)
            {
                if (res.STATUS == "1")
                {
                    lblNoData.IsVisible = false;
                    listViewTransaksi.IsVisible = true;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = false;

                    ModelRincianTrans[] data = null;
                    data = res.HISTORYTRANS;

                    List<ModelRincianTrans> hasil = new List<ModelRincianTrans>();

                    string stat_jnstrs = "";
                    try
                    {
                        App.CARDatabase.Connection.DeleteAll<TableHistoryTransaksi>();
                    }
                    catch
                    {
                        
                    }
                    // Each row is copied with "TARGET PREMIUM INS" relabelled as "PREMI", and
                    // stat_byr records whether any premium-type row exists.
                    foreach (ModelRincianTrans str_data in data)
                    {
                        if (str_data.JENISTRANSAKSI == "TARGET PREMIUM INS")
                        {
                            stat_jnstrs = "PREMI";
                        }
                        else
                        {
                            stat_jnstrs = str_data.JENISTRANSAKSI;
                        }

                        hasil.Add(new ModelRincianTrans
                        {
                            JENISINVESTASI = str_data.JENISINVESTASI,
                            JENISTRANSAKSI = stat_jnstrs,
                            JUMLAHUNIT = str_data.JUMLAHUNIT,
                            JUMLAHTRANSAKSI = str_data.JUMLAHTRANSAKSI,
                            NAB = str_data.NAB,
                            TANGGAL = str_data.TANGGAL,
                        });

                        // The check uses the raw server type, so the relabelled target-premium row
                        // still counts as paid.
                        if (str_data.JENISTRANSAKSI == "TARGET PREMIUM INS" || str_data.JENISTRANSAKSI == "Premi Lanjutan" || str_data.JENISTRANSAKSI == "Premi Galridor" || str_data.JENISTRANSAKSI == "PREMI FLEXI SAFE" || str_data.JENISTRANSAKSI == "PREMI")
                        {
                            stat_byr = 1;
                        }
                    }

                    listViewTransaksi.ItemsSource = hasil;
                    listViewTransaksi.SeparatorVisibility = Xamarin.Forms.SeparatorVisibility.None;
                    listViewTransaksi.SeparatorColor = Color.Silver;
                    listViewTransaksi.IsPullToRefreshEnabled = false;
                    listViewTransaksi.HasUnevenRows = true;
                    listViewTransaksi.ItemTemplate = new DataTemplate(typeof(ListViewCellTransaksi));
                    listViewTransaksi.EndRefresh();

                    // This label uses the start month and year. For example, picking Maret to Mei
                    // shows "Premi Bulan Maret YYYY sudah diterima." when any row in that range is
                    // a premium.
                    if (stat_byr == 1)
                    {
                        lblStatusBayar.IsVisible = true;
                        lblStatusBayar.Text = "Premi Bulan " + cboBulan.SelectedText + " " + cboTahun.SelectedText + " sudah diterima.";
                    }
                    else
                    {
                        lblStatusBayar.IsVisible = false;
                        lblStatusBayar.Text = "";
                    }
                }
                else if (res.STATUS == "2")
                {
                    // Here status "2" shows lblError1 inline as well as the alert. The initial
                    // load instead keeps lblError1 hidden for this status.
                    lblNoData.IsVisible = false;
                    listViewTransaksi.IsVisible = false;
                    lblError1.IsVisible = true;
                    lblError2.IsVisible = false;
                    await App.PageHome.DisplayAlert("History Transaksi", "Data tidak tersedia.", "Ok");
                }
                else if (res.STATUS == "3")
                {
                    // Status "3" switches to the inline no-data label and hides the list.
                    lblNoData.IsVisible = true;
                    listViewTransaksi.IsVisible = false;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = false;
                    await App.PageHome.DisplayAlert("History Transaksi", "Data tidak ada.", "Ok");
                }
                else if (res.STATUS == "4")
                {
                    // Status "4" hides the list and shows lblError2 together with the range-limit
                    // alert.
                    lblNoData.IsVisible = false;
                    listViewTransaksi.IsVisible = false;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = true;
                    await App.PageHome.DisplayAlert("History Transaksi", "Cannot Processed more than 6 month.", "Ok");
                }
            }
            else
            {
                // This early return skips the final HideDialog, so the dialog is closed here
                // first.
                App.PageHome.HideDialog();
                return;
            }
            // Reached for statuses "1" to "4" and for any other status string. An unknown status
            // leaves the previous list and labels as they were.
            App.PageHome.HideDialog();
        }

    }
}
