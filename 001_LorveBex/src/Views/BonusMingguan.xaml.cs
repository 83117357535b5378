/*
 * Shows a page where the user picks a month and year and an ID, then requests that period's weekly
 * bonus statement and opens the returned PDF. The constructor fills the month and year pickers,
 * preselects a default period based on today's day of month, and pre-fills the ID with the current
 * user's ID. BtnSubmit_Clicked builds a yyyyMM period string and sends it with the user's ID,
 * token and search ID to the "BonusMingguan" endpoint. It then branches on the returned STATUS: it
 * opens the PDF, shows a message, or clears the local session and returns to login.
 */
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class BonusMingguan : ContentPage
    {

        /// <summary>
        /// On Android with a major OS version of 15 or higher, adds top padding equal to the status
        /// bar height so content is not drawn under the status bar.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 15)
            {
                var statusBar = DependencyService.Get<IStatusBarService>();
                // Falls back to 24 when no IStatusBarService is registered with DependencyService.
                var statusBarHeight = statusBar?.GetStatusBarHeight() ?? 24;

                // Padding is only set while the top padding is still under 10, so repeated
                // appearances do not keep resetting it once a real height has been applied.
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        public BonusMingguan()
        {
            InitializeComponent();
            // The navigation bar and its back button are hidden, so the custom btnBack tap below
            // is the only back control.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var recBack = new TapGestureRecognizer();
            // Pops a modal page, so the back button works only when this page was pushed with
            // PushModalAsync.
            recBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(recBack);

            // Keys 0–11 match SelectedIndex, so SelectedIndex + 1 gives the calendar month used to
            // build the period in BtnSubmit_Clicked.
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

            // Adds one entry per year from 2014 up to the current year, with index 0 for 2014.
            // Afterwards index holds the entry count, so index - 1 is the current year.
            int index = 0;
            for (int yyyy = 2014; yyyy <= DateTime.Now.Year; yyyy++)
            {
                cboTahun.ItemSource.Add(index, yyyy.ToString());
                index++;
            }

            cboTahun.SelectedIndex = index - 1;

            var current = DateTime.Now;

            // Picks the default statement month from the day of month. On day 25 or later it steps
            // back one month, otherwise two. For example, on day 10 of March the default becomes
            // January.
            if (current.Day >= 25)
            {
                current = current.AddMonths(-1);
            }
            else if (current.Day >= 1 && current.Day < 25)
            {
                current = current.AddMonths(-2);
            }

            // current.Month - 1 turns the calendar month into the picker key, so January maps to
            // 0.
            cboBulan.SelectedIndex = current.Month - 1;

            // Stepping back can cross into the previous year. For example, day 10 of January gives
            // November of last year, so the year picker moves to the second-to-last entry.
            if (DateTime.Now.Year != current.Year)
            {
                cboTahun.SelectedIndex = index - 2;
            }

            lblBulan.FontSize = App.RatioTextSize;
            lblTahun.FontSize = App.RatioTextSize;

            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;

            lblID.FontSize = App.RatioTextSize;
            
            // Defaults the search ID to the logged-in user's own ID. This reads
            // App.CurrentUser.USERID, so a user must already be set when the page is built.
            if (string.IsNullOrEmpty( txtID.Text))
            {
                txtID.Text = App.CurrentUser.USERID;
            }
        }

        /// <summary>
        /// Sends the request for the selected period and ID and handles each STATUS value. The wait
        /// dialog shown before the request is hidden once a branch finishes.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // Checked before the wait dialog opens, so returning here leaves no dialog to hide.
            if (App.CurrentUser == null)
            {
                await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                return;
            }

            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            string Periode = "";

            // Builds the yyyyMM period by zero-padding one-digit months. For example, month index
            // 2 gives "3", which becomes year + "03", while index 10 gives year + "11".
            if (Convert.ToString(cboBulan.SelectedIndex + 1).Length != 2)
                Periode = Convert.ToString(cboTahun.SelectedText) + "0" + Convert.ToString(cboBulan.SelectedIndex + 1);
            else
                Periode = Convert.ToString(cboTahun.SelectedText) + Convert.ToString(cboBulan.SelectedIndex + 1);

            var request = new HttpRequest();
            BindingFile PDF = null;

            // With an empty ID box the user's own ID is sent as SearchID; otherwise the typed ID
            // is sent, so another person's statement can be requested.
            if (string.IsNullOrEmpty(txtID.Text))
            {
                PDF = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                  "BonusMingguan",
                  string.Format("UserID={0}&Periode={1}&token={2}&SearchID={3}",
                      App.CurrentUser.USERID, Periode, App.CurrentUser.TOKEN, App.CurrentUser.USERID)
                  , typeof(BindingFile)) as BindingFile;
            }
            else
            {
                PDF = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                  "BonusMingguan",
                  string.Format("UserID={0}&Periode={1}&token={2}&SearchID={3}",
                      App.CurrentUser.USERID, Periode, App.CurrentUser.TOKEN, txtID.Text)
                  , typeof(BindingFile)) as BindingFile;
            }

            // A null result, including a response that is not a BindingFile, is reported as a
            // failure to reach the server.
            if (PDF != null)
            {
                if (PDF.STATUS == 0)
                {
                    // A STATUS of 0 carrying this exact .NET null-reference message is treated
                    // like STATUS 2: the session is dropped and the user is sent to log in again.
                    if (PDF.MESSAGE == "Object reference not set to an instance of an object.")
                    {
                        App.Page = this;
                        App.CurrentUser = null;
                        // While App.SERVICE_IS_RUNNING is set, only the logout message is shown
                        // and no local data is cleared.
                        if (App.SERVICE_IS_RUNNING)
                        {
                            await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                        }
                        else
                        {
                            await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                            // Wipes the locally stored user and cached tables, saves a user file
                            // with an empty token, and resets the in-memory lists, so nothing from
                            // the old session survives.
                            App.CARDatabase.Connection.DeleteAll<Users>();
                            App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                            App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                            App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                            App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                            ServiceWellario.SaveFile(new Users() { TOKEN = "" }, "user.json");
                            App.TABLE_STATERKIT = new List<TableStaterKit>();
                            App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                            var page = new LogIn();
                            // Inserting LogIn before the current root and then popping to root
                            // leaves LogIn as the only page on the stack.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
                                Navigation.PopToRootAsync();
                            });
                        }
                    }
                    else
                    {
                        // Any other STATUS 0 message is handled like STATUS 1: DATA is opened as a
                        // PDF if present, otherwise a "no statement" message is shown.
                        if (PDF.DATA != null)
                        {
                            try
                            {
                                // Any exception thrown while opening the PDF is caught and its
                                // message is shown in an alert instead of escaping the async void
                                // handler.
                                await App.OpenPdfBinary(PDF.DATA);
                            }
                            catch (Exception ex)
                            {
                                await DisplayAlert("test", ex.Message, "Ok");
                            }
                        }
                        else
                        {
                            await DisplayAlert("Income Statement Mingguan", "Tidak ada Income Statement Mingguan yang dapat ditampilkan.", "Ok");
                        }
                    }
                }
                else if (PDF.STATUS == 1)
                {
                    if (PDF.DATA != null)
                    {
                        try
                        {
                            await App.OpenPdfBinary(PDF.DATA);
                        }
                        catch (Exception ex)
                        {
                            await DisplayAlert("test", ex.Message, "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Income Statement Mingguan", "Tidak ada Income Statement Mingguan yang dapat ditampilkan.", "Ok");
                    }
                }
                else if (PDF.STATUS == 6)
                {
                    await DisplayAlert("Income Statement Mingguan", "Posisi atau peringkat mitra anda sama atau lebih tinggi", "Ok");
                }
                else if (PDF.STATUS == 10)
                {
                    // STATUS 10 shows the server's own MESSAGE text rather than a fixed string.
                    await DisplayAlert("Income Statement Mingguan", PDF.MESSAGE, "Ok");
                }
                else if (PDF.STATUS == 4)
                {
                    await DisplayAlert("Income Statement Mingguan", "Mitra anda sudah berlisensi AAJI", "Ok");
                }
                else if (PDF.STATUS == 5)
                {
                    await DisplayAlert("Income Statement Mingguan", "Tidak terdaftar sebagai mitra anda dalam struktur", "Ok");
                }
                else if (PDF.STATUS == 2)
                {
                    // Same session-reset flow as the STATUS 0 null-reference case above.
                    App.Page = this;
                    App.CurrentUser = null;
                    if (App.SERVICE_IS_RUNNING)
                    {
                        await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                        App.CARDatabase.Connection.DeleteAll<Users>();
                        App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                        App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                        App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                        App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                        ServiceWellario.SaveFile(new Users() { TOKEN = "" }, "user.json");
                        App.TABLE_STATERKIT = new List<TableStaterKit>();
                        App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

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
                    // Any STATUS value not handled above is reported as an expired login session.
                    await DisplayAlert("Income Statement Mingguan", "Session Login Expired", "Ok");
                }
            }
            else
            {
                await DisplayAlert("Income Statement Mingguan", "Tidak dapat terhubung ke server.", "Ok");
            }

            App.PageHome.HideDialog();
        }
    }
}
