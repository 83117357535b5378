/*
 * Lists the user's vouchers from the "ListVoucher" service. Every appearance resets DataSource and
 * runs getdata, which awaits InitData: it shows a wait dialog, requests the list with the session
 * token, and binds the rows to RoyaltyProgramViewCell when any come back. An empty list with
 * STATUS 2 and a message other than "Token Not Valid." is shown as an alert and the page closes.
 * Any other empty result clears App.CurrentUser and calls IsServiceStop.
 */
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListRoyaltyProgram : ContentPage
    {
        private List<DataVoucher> DataSource;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            DataSource = new List<DataVoucher>();
            try
            {
                // Any exception from the request or binding only hides the wait dialog, so the
                // page stays open with whatever it showed before.
                await getdata();
            }
            catch (Exception)
            {
                App.PageHome.HideDialog();
            }
        }
        public ListRoyaltyProgram()
		{
			InitializeComponent ();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            TapGestureRecognizer tap_back = new TapGestureRecognizer();
            tap_back.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tap_back);
        }
        public async Task getdata()
        {
            await InitData();
        }

        public async Task InitData()
        {
            bool ListData = false;
            // Every path below that does not throw ends by hiding this dialog.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            var response = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ListVoucher",
                string.Format("token={0}", App.CurrentUser.TOKEN, ""), typeof(resListVoucher)) as resListVoucher;

            // A null response leaves ListData false, so the list is hidden and no alert is shown.
            if (response != null)
            {
                // Reads DATA.Count before STATUS, so a response with null DATA throws;
                // OnAppearing's catch handles that.
                if (response.DATA.Count > 0)
                {
                    ListData = true;
                }
                else
                {
                    // STATUS 2 with any other message counts as an ordinary server message: it is
                    // shown, then the page closes before the session code below runs.
                    if (response.STATUS == 2 && response.MESSAGE != "Token Not Valid.")
                    {
                        await App.PageHome.DisplayAlert("3iWellario", response.MESSAGE, "Ok");
                        App.PageHome.HideDialog();
                        Navigation.PopModalAsync();
                        return;
                    }
                    App.Page = this;
                    App.CurrentUser = null;
                    IsServiceStop();
                }
            }

            if(ListData)
            {
                // OnAppearing has just emptied DataSource, so this takes the server list. A list
                // already held is kept rather than replaced.
                if(DataSource.Count == 0)
                {
                    DataSource = response.DATA;
                }
                listRoyaltyProgram.ItemsSource = DataSource;
                listRoyaltyProgram.SeparatorVisibility = SeparatorVisibility.Default;
                listRoyaltyProgram.SeparatorColor = Color.Silver;
                listRoyaltyProgram.IsPullToRefreshEnabled = false;
                listRoyaltyProgram.HasUnevenRows = true;
                listRoyaltyProgram.ItemTemplate = new DataTemplate(typeof(RoyaltyProgramViewCell));
                // Stops any running refresh indicator, even though pull-to-refresh is turned off
                // just above.
                listRoyaltyProgram.EndRefresh();
            }
            else
            {
                listRoyaltyProgram.IsVisible = false;
            }
            App.PageHome.HideDialog();
        }
        /// <summary>
        /// If the service flag is set, only tells the user to log out. Otherwise it wipes the local
        /// session: five tables emptied, user.json rewritten with an empty token, cached lists
        /// reset, and LogIn made the root page.
        /// </summary>
        public void IsServiceStop()
        {
            if (App.SERVICE_IS_RUNNING)
            {
                // The alert is not awaited, so the method returns while the message is still on
                // screen.
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
            }
            else
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                App.CARDatabase.Connection.DeleteAll<Users>();
                App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();

                // Writing a Users record with an empty TOKEN replaces the saved session, so the
                // stored token is no longer there.
                ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");

                App.TABLE_STATERKIT = new List<TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                LogIn LogIn = new LogIn();
                Device.BeginInvokeOnMainThread(() =>
                {
                    // LogIn is inserted before the current root and then everything is popped,
                    // which leaves LogIn as the only page on the stack.
                    Navigation.InsertPageBefore(LogIn, Navigation.NavigationStack[0]);
                    Navigation.PopToRootAsync();
                });
            }
        }
        public void Refresh(List<DataVoucher> Data)
        {
            // Setting ItemsSource to null first makes the list rebuild its rows even when Data is
            // the same instance it already shows.
            listRoyaltyProgram.ItemsSource = null;
            listRoyaltyProgram.ItemsSource = Data;
            DataSource = Data;
        }
    }
}
