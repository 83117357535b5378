/*
 * Shows HTML built from a service response inside a web view, with a no-data panel for empty or
 * failed responses. The constructor wires the back tap to close the modal and starts the load
 * through getdata, which only awaits InitData. InitData toggles the indicator, the no-data panel
 * and the shared wait dialog on App.PageHome around one GET request. On a status that is neither
 * success nor a plain error, it drops the current user and hands off to IsServiceStop, which
 * either just warns or wipes local session data and rebuilds navigation around a LogIn page.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Threading.Tasks;
using LorveBex.Models;
using EAF.Utils;
using LorveBex.Utils;
using Plugin.Permissions.Abstractions;

namespace LorveBex.Views
{
    public partial class FormDefinisi : ContentPage
    {
        public FormDefinisi()
		{
			InitializeComponent();

            // The navigation bar is hidden, so btnBack is the only way back; its tap pops this
            // page off the modal stack.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += (s, e) => {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizer2);
            // The returned task is not awaited, so the constructor returns while the request is
            // still running, and InitData updates the UI later.
            getdata();


		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // On Android with an OS major version of 15 or higher, the top padding becomes the
            // status bar height, or 24 if no IStatusBarService is registered. The Top < 10 check
            // keeps padding set on an earlier appearance from being applied again.
            if (Device.RuntimePlatform == Device.Android)
            {
                var majorVersion = DeviceInfo.Version.Major;
                if (majorVersion >= 15)
                {
                    var height = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;

                    if (this.Padding.Top < 10)
                    {
                        this.Padding = new Thickness(0, height, 0, 0);
                    }
                }
            }
        }

        public async Task getdata()
        {
            await InitData();
        }

        public async Task InitData()
        {
            // The page starts in the loading state. ListData records whether any item arrived and
            // picks the final panel state below.
            NoData.IsVisible = false;
            LayoutIndicator.IsVisible = true;
            var ListData = false;
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            // This is a GET on PEMBINAAN with the user's token and jenis=DEFINISI. Any result that
            // is not a ModelPembinaan arrives as null through the as cast.
            var res = await new HttpRequest().RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.Agen, EAF.Utils.HttpRequest.METHOD.GET, "PEMBINAAN", string.Format("Token={0}&jenis={1}", App.CurrentUser.TOKEN, "DEFINISI", ""), typeof(ModelPembinaan)) as ModelPembinaan;
            if (res != null)
            {
                // Only STATUS 1 can set ListData. If DATA is empty it stays false, and the no-data
                // message is shown below.
                if (res.STATUS == 1)
                {
                    if (res.DATA.Count > 0)
                    {
                        ListData = true;
                        // Each item replaces viewKontent.Source, so with several items only the
                        // last item's DESC stays on screen. Zero margin and padding let the HTML
                        // fill the view.
                        foreach (var item in res.DATA)
                        {
                            var htmlSource = new HtmlWebViewSource();
                            htmlSource.Html = "<html><body style='margin:0px;padding:0px;'>"
                                        + "<div>" + item.DESC + "</div>" + "</body></html>";
                            viewKontent.Source = htmlSource;
                        }
                    }
                }
                else if (res.STATUS == 2 && res.MESSAGE != "Token Not Valid.")
                {
                    await App.PageHome.DisplayAlert("3iWellario", res.MESSAGE, "Ok");
                    App.PageHome.HideDialog();
                    await Navigation.PopModalAsync();
                }
                else
                {
                    App.Page = this;
                    App.CurrentUser = null;
                    IsServiceStop();
                }
            }
            else
            {
                // A null result means no response was parsed. The method returns early, after
                // hiding the wait dialog.
                App.PageHome.HideDialog();
                NoData.IsVisible = true;
                LayoutIndicator.IsVisible = false;
                lblMessage.Text = "Tidak dapat terhubung ke server.";
                btnRefresh.Text = "Retry";
                return;
            }

            if (ListData == false)
            {
                LayoutIndicator.IsVisible = false;
                NoData.IsVisible = true;
                lblMessage.Text = "Tidak ada data yang dapat ditampilkan.";
                btnRefresh.Text = "Refresh";
            }
            else
            {
                LayoutIndicator.IsVisible = false;
            }

            App.PageHome.HideDialog();
        }


        /// <summary>
        /// If App.SERVICE_IS_RUNNING is set, only an alert asking to log out is shown. Otherwise
        /// all rows of five local tables are deleted, a Users record with an empty TOKEN is saved
        /// to user.json, and App.TABLE_STATERKIT and App.TABLE_TRANSAKSI_STATERKIT become empty
        /// lists. The alerts are not awaited, so this cleanup runs while the alert is still open.
        /// </summary>
        public void IsServiceStop()
        {
            if (App.SERVICE_IS_RUNNING)
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");

            }
            else
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();

                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();

                ServiceWellario.SaveFile(new Utils.Tables.Users
                {
                    TOKEN = ""
                }, "user.json");
                App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();

                var login = new LogIn();
                // LogIn is inserted beneath the bottom page, then the stack is popped to root,
                // which leaves LogIn as the root. Both navigation changes are queued on the main
                // thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                    this.Navigation.PopToRootAsync();
                });
            }
        }
    }
}
