/*
 * Shows a swipeable set of EPolis pages and keeps the local session in step with the server. The
 * constructor puts in the first page; each time the page appears, InitData asks the EPolis
 * endpoint with the current user's token and adds one page per extra result, and only then do base
 * appearing and the Android status-bar padding run. A single result with STATUS 2 clears
 * App.CurrentUser and hands over to IsServiceStop, which either only warns or wipes the local user
 * data and makes the login page the root of navigation.
 */
using System.Threading.Tasks;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using LorveBex.Views;
using EAF.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormCarouselEPolis : CarouselPage
    {
        public FormCarouselEPolis()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // InitData numbers new pages from the count of Children, so this page stands for
            // number 1; its total stays 0.
            Children.Add(new FormCarouselEPolisSatu(status: 1, total: 0));
        }

        protected override async void OnAppearing()
        {
            // Awaited first so that pages from the server are in place before base.OnAppearing
            // runs.
            await InitData();
            base.OnAppearing();
            if (Device.RuntimePlatform == Device.Android)
            {
                if (Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
                {
                    // Falls back to 24 when no IStatusBarService is registered.
                    int statusBarHeight = Xamarin.Forms.DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                    // Padding already set, for example on an earlier appearance, is kept.
                    if (Padding.Top < 10)
                    {
                        Padding = new Thickness(0, statusBarHeight, 0, 0);
                    }

                }
            }
        }


        #region -----------------= FUNCTIONS =-----------------

        public async Task InitData()
        {
            // Without a signed-in user there is no token to send, so no pages are added.
            if (App.CurrentUser == null) return;
            int i = Children.Count;
            var RequestService = new HttpRequest();
            var DataFromService = await RequestService.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "EPolis", string.Format("Token={0}", App.CurrentUser.TOKEN, ""), typeof(BindingGetPortofolio)) as BindingGetPortofolio;
            if (DataFromService != null)
            {
                if (DataFromService.Result != null)
                {
                    if (DataFromService.Result.Count > 0)
                    {
                        // With exactly one result no page is added; only a STATUS of 2 there ends
                        // the session.
                        if (DataFromService.Result.Count == 1)
                        {
                            if (DataFromService.Result[0].STATUS == 2)
                            {
                                // Cleared before IsServiceStop, so a later InitData returns at
                                // once.
                                App.CurrentUser = null;
                                IsServiceStop();
                            }
                        }
                        else if (DataFromService.Result.Count > 1)
                        {
                            int count = DataFromService.Result.Count;
                            // i starts at the pages already there (page 1, and those added when the
                            // page appeared before). For example, with 3 results the first
                            // appearance adds NUM 2 and NUM 3, each told the total of 3.
                            while (i < count)
                            {
                                Children.Add(new FormCarouselEPolisSatu(status: i + 1, total: DataFromService.Result.Count));
                                i++;
                            }
                        }
                    }
                }
            }
        }

        public void IsServiceStop()
        {
            // While the service runs the user is only told to log out and no local data is
            // removed.
            if (App.SERVICE_IS_RUNNING)
            {
                // DisplayAlert is not awaited here or below, so the method goes on while the
                // message shows.
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
            }
            else
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                // Removes the stored user and cached tables, saves a user with an empty token as
                // user.json and empties the in-memory starter kit lists.
                App.CARDatabase.Connection.DeleteAll<Users>();
                App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");
                App.TABLE_STATERKIT = new System.Collections.Generic.List<TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new System.Collections.Generic.List<TableTransaksiStaterKit>();
                var LogInPage = new LogIn();
                // The login page goes under the current root and everything above it is popped,
                // leaving the login page as the only page.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.InsertPageBefore(LogInPage, Navigation.NavigationStack[0]);
                    Navigation.PopToRootAsync();
                });

            }
        }
        #endregion
    }
}
