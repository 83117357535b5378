/*
 * Shows the user's portfolio on a page that has no navigation bar, with a back tap that pops the
 * modal stack and two buttons that each open a modal page through App.PageHome's navigation.
 * InitData fetches the portfolio with a GET that carries the current user's token. It then
 * switches the page into one of three states: the list, an empty-data message with Refresh, or a
 * connection message with Retry. A reply holding one record with STATUS 2 clears App.CurrentUser
 * and hands off to IsServiceStop. IsServiceStop either only alerts or wipes local data and makes a
 * new login page the navigation root.
 */
using LorveBex.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using EAF.Utils;

namespace LorveBex.Views
{
	public partial class FormPortofolio : ContentPage
	{
        public FormPortofolio()
		{
			InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // Header size scales with the app-wide ratio, e.g. a PixelRatioTextSize of 1.5 gives
            // 20 * 1.5 = 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var backTapped = new TapGestureRecognizer();
            backTapped.Tapped += (s, e) =>
            {
                // The pop is not awaited, so the tap handler returns before the page is gone.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(backTapped);
            // Publishes this page as the app-wide current page.
            App.Page = this;

            lblNab.TextColor = Color.Black;
            lblNab.FontSize = 18 * App.PixelRatioTextSize;
            btnNab.FontSize = App.RatioTextSize;
            btnNab.Clicked += BtnNab_Clicked;

            lblHis.TextColor = Color.Black;
            lblHis.FontSize = 18 * App.PixelRatioTextSize;
            btnHis.FontSize = App.RatioTextSize;
            btnHis.Clicked += BtnHis_Clicked;
        }

        private async void BtnHis_Clicked(object sender, EventArgs e)
        {
            var page = new NavigationPage(new FormHistoryTransaksi());
            page.Title = "History Transaksi";
            page.BarTextColor = Color.White;
            // Pushed on App.PageHome's Navigation, not this page's own.
            await App.PageHome.Navigation.PushModalAsync(page, true);
        }

        private async void BtnNab_Clicked(object sender, EventArgs e)
        {
            var page = new NavigationPage(new FormNAB());
            page.Title = "Nilai Aktiva Bersih (NAB) ";
            page.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(page, true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public async Task InitData()
        {
            // Stays false for a null Result, an empty Result and the single STATUS 2 record, so
            // all three end in the empty-data message below.
            bool ListData = false;
            var http = new HttpRequest();
            var data = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "Portofolio", string.Format("Token={0}", App.CurrentUser.TOKEN, ""), typeof(Models.BindingGetPortofolio)) as Models.BindingGetPortofolio;
            if (data != null)
            {
                if (data.Result != null && data.Result.Count > 0)
                {
                    // Example: Result = [{STATUS = 2}] sets App.CurrentUser to null, runs
                    // IsServiceStop, then still shows "no data" because ListData is false.
                    if (data.Result.Count == 1 && data.Result[0].STATUS == 2)
                    {
                        App.Page = this;
                        App.CurrentUser = null;
                        IsServiceStop();
                    }
                    else
                    {
                        ListData = true;
                    }
                }
            }
            else
            {
                // A null reply means the request or parsing gave nothing; the early return leaves
                // the list's visibility as it was.
                NoData.IsVisible = true;
                LayoutIndicator.IsVisible = false;
                lblMessage.Text = "Tidak dapat terhubung ke server.";
                btnRefresh.Text = "Retry";
                return;
            }
            if (ListData)
            {
                LayoutIndicator.IsVisible = false;
                // Binds the returned records directly as the list source.
                ListViewPortofolio.ItemsSource = data.Result;
                ListViewPortofolio.IsVisible = true;
            }
            else
            {
                LayoutIndicator.IsVisible = false;
                ListViewPortofolio.IsVisible = false;
                NoData.IsVisible = true;
                lblMessage.Text = "Tidak ada data yang dapat ditampilkan.";
                btnRefresh.Text = "Refresh";
            }
        }

        public void IsServiceStop()
        {
            // While the service runs, only the alert is shown and local data is kept.
            if (App.SERVICE_IS_RUNNING == true)
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
            }
            else
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                // Removes every row of these five local tables.
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();
                // Overwrites user.json with a Users record whose TOKEN is empty.
                ServiceWellario.SaveFile(new Utils.Tables.Users { TOKEN = "" }, "user.json");
                App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();
                var login = new LogIn();
                // Navigation is changed on the UI thread; the login page goes in front of the
                // current root, and popping to root then leaves it as the only page.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                    Navigation.PopToRootAsync();
                });
            }
        }
    }
}
