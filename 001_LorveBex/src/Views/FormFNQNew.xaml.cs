/*
 * Shows a searchable list of FAQ entries. On construction the page fetches the list from the Faq
 * REST service, replaces every local TableFaqNew row with the fetched items, then reads the rows
 * back ordered by ID and binds them to listView through FaqListViewCell. Typing in the search box
 * re-queries only the local table, while pull-to-refresh repeats the full fetch. Both paths show
 * either the list panel or the no-data panel depending on whether any row came back. The
 * constructor also asks the User service whether the session is still valid; if it is not, the
 * page clears the current user and local data and returns to the login page.
 */
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LorveBex.Views
{
	public partial class FormFNQNew : ContentPage
    {
        /// <summary>
        /// Rows currently bound to listView; it is reassigned after every fetch or search.
        /// </summary>
        List<TableFaqNew> DataSource;
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only Android with major OS version 15 or higher gets the inset, and the height falls
            // back to 24 when DependencyService finds no IStatusBarService.
            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                var statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                
                // Aktifkan padding hanya jika belum ada edge-to-edge
                if (this.Padding.Top < 10)
                {
                    // Only the top edge is padded, so a page whose top padding is already 10 or
                    // more keeps it.
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }
        public FormFNQNew()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            // With the navigation bar hidden, the header and back image from the XAML serve as the
            // page's own bar.
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            // GetNews starts here and runs until its first await before the handlers below are
            // attached; the list fills in when it finishes.
            this.InitData();

            listView.ItemSelected += (sender, e) =>
            {
                // Clearing the selection below re-enters this handler with SelectedItem null, and
                // this check turns that second call into a no-op.
                if (listView.SelectedItem != null)
                {
                    //On tapping
                    TableFaqNew model = e.SelectedItem as TableFaqNew;
                    var page = new DetailFAQ();
                    Navigation.PushModalAsync(page);
                    // The tapped TableFaqNew row becomes the detail page's BindingContext.
                    page.BindingContext = model;
                }
                // Resetting the selection lets the same row be tapped again.
                listView.SelectedItem = null;
            };
            listView.Refreshing += ListView_Refreshing;

            layoutBack.IsVisible = true;
            var gestureRecognizerBack = new TapGestureRecognizer();
            gestureRecognizerBack.Tapped += (s, e) =>
            {
                // Back pops the modal stack, not the navigation stack.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(gestureRecognizerBack);

            // Setting the text before subscribing keeps this assignment from firing a search and
            // ensures GetDate never calls Trim on a null Text.
            this.txtSearch.Text = "";
            this.txtSearch.TextChanged += TxtSearch_TextChanged;

            updateBadge();
            getCek();
        }
        /// <summary>
        /// Calls the ceklogin endpoint with the stored token and user id. Only the exact reply "0"
        /// counts as invalid, so a null reply leaves the session as it is.
        /// </summary>
        public async Task getCek()
        {
            HttpRequest request = new HttpRequest();
            var valid = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin",
                     string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID),
                     typeof(string))
             as string;

            if (valid == "0")
            {
                App.Page = this;
                App.CurrentUser = null;

                // While App.SERVICE_IS_RUNNING is set the user is only told to log out; local data
                // and navigation are left untouched.
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                    // Clears the local Users table and four other cached tables, writes user.json
                    // with an empty token and resets the in-memory starter-kit lists.
                    App.CARDatabase.Connection.DeleteAll<Users>();
                    App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                    ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");
                    App.TABLE_STATERKIT = new List<TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                    var log = new LogIn();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // LogIn is placed beneath the current root, and popping to root then
                        // leaves LogIn as the root page. This runs on the main thread because it
                        // changes navigation.
                        this.Navigation.InsertPageBefore(log, this.Navigation.NavigationStack[0]);
                        this.Navigation.PopToRootAsync();
                    });
                }
            }
        }
        /// <summary>
        /// Sends the current user id to the UpdateJmlBadge endpoint; the reply is not inspected.
        /// </summary>
        private async void updateBadge()
        {
            HttpRequest request = new HttpRequest();
            var news = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "UpdateJmlBadge",
                     string.Format("UserId={0}", App.CurrentUser.USERID),
                     typeof(string))
             as string;
        }
        /// <summary>
        /// Each text change re-runs the local query with the new text and rebuilds the list behind
        /// a wait dialog; no request goes to the server.
        /// </summary>
        private async void TxtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            this.DataSource = this.GetDate();
            this.listView.HasUnevenRows = true;
            this.listView.IsPullToRefreshEnabled = true;
            this.listView.ItemTemplate = new DataTemplate(typeof(FaqListViewCell));
            this.listView.ItemsSource = this.DataSource;
            this.listView.EndRefresh();
            PanelListView.IsVisible = false;
            PanelNoData.IsVisible = true;
            // Exactly one panel ends up visible: the list when at least one row matched, the
            // no-data panel otherwise.
            if (this.DataSource.Count > 0)
            {
                PanelListView.IsVisible = true;
                PanelNoData.IsVisible = false;
            }
            else
            {
                PanelListView.IsVisible = false;
                PanelNoData.IsVisible = true;
            }
            App.PageHome.HideDialog();
        }
        private async void ListView_Refreshing(object sender, EventArgs e)
        {
            // Pull-to-refresh repeats the full server fetch, and IsRefreshing is cleared once it
            // completes.
            await GetNews();
            this.listView.IsRefreshing = false;

        }
        public void InitData()
        {
            GetNews();
        }
        /// <summary>
        /// Blank or whitespace-only text returns every row ordered by ID. The filter uses the
        /// untrimmed text, so " abc" only matches where a space comes before abc.
        /// </summary>
        public List<TableFaqNew> GetDate()
        {
            if (this.txtSearch.Text.Trim() == "")
            {
                return new Database().Connection.Table<TableFaqNew>().OrderBy(p => p.ID).ToList();

            }

            // Matching is case-insensitive and looks at KONTEN and TITLE.
            return new Database().Connection.Table<TableFaqNew>().Where(p => p.KONTEN.ToUpper().Contains(this.txtSearch.Text.ToUpper()) || p.TITLE.ToUpper().Contains(this.txtSearch.Text.ToUpper())).OrderBy(p => p.ID).ToList();

        }
        /// <summary>
        /// Fetches the FAQ list with the user's token and rewrites the local table only when the
        /// reply has Status true and a non-null Result. On any other reply the list is rebuilt from
        /// the rows already stored. The rebind goes through GetDate, so the current search text
        /// still applies. It always returns true.
        /// </summary>
        public async Task<bool> GetNews()
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            var ret = true;
            HttpRequest request = new HttpRequest();
            var news = await request.RequestJSONObject(HttpRequest.RESTServices.Faq, HttpRequest.METHOD.GET, "ListNew",
                     string.Format("Token={0}", App.CurrentUser.TOKEN),
                     typeof(Models.FaqBindingViewModel))
             as Models.FaqBindingViewModel;

            if (news != null)
            {
                if (news.Status)
                {
                    if (news.Result != null)
                    {
                        #region hapus di table berita terlebih dahulu kemduian insert ulang
                        // Rows are deleted one at a time; any exception while clearing is
                        // swallowed, and the inserts below still run.
                        try
                        {
                            foreach (var delitem in new Database().Connection.Table<TableFaqNew>().Select(p => p).ToList())
                            {
                                new Database().Connection.Delete(delitem);
                            }
                        }
                        catch { }

                        #endregion

                        #region untuk insert ketika di tablelnya kosong
                        foreach (var item in news.Result)
                        {
                            // Each server item is mapped field by field onto a new row; ID is not
                            // assigned here.
                            var result = new TableFaqNew
                            {
                                TITLE = item.Title,
                                TGL = item.Tanggal,
                                DESKRIPSI = item.Deskripsi,
                                KONTEN = item.Konten,
                                PUBLISH = item.Publish
                            };
                            new Database().Connection.Insert(result);
                        }

                        #endregion
                    }
                }
                else if (!news.Message.Equals(""))
                {
                    await DisplayAlert("FAQ", news.Message, "Ok");
                }
            }

            // This rebind runs whether or not the fetch succeeded, so the wait dialog is always
            // hidden at the end.
            this.DataSource = this.GetDate();
            this.listView.HasUnevenRows = true;
            this.listView.IsPullToRefreshEnabled = true;
            this.listView.ItemTemplate = new DataTemplate(typeof(FaqListViewCell));
            this.listView.ItemsSource = this.DataSource;
            this.listView.EndRefresh();
            PanelListView.IsVisible = false;
            PanelNoData.IsVisible = true;
            if (this.DataSource.Count > 0)
            {
                PanelListView.IsVisible = true;
                PanelNoData.IsVisible = false;
            }
            else
            {
                PanelListView.IsVisible = false;
                PanelNoData.IsVisible = true;
            }
            App.PageHome.HideDialog();

            return ret;

        }
    }

    #region Custom Control
    /// <summary>
    /// Row layout for listView: TITLE in large black text, DESKRIPSI in gray below it and a fixed
    /// blue italic prompt line. The bindings need a BindingContext with TITLE and DESKRIPSI
    /// properties, such as TableFaqNew.
    /// </summary>
    public class FaqListViewCell : ViewCell
    {
        public FaqListViewCell()
        {
            var titleLabel = new Label
            {
                FontSize = App.PixelRatioTextSize * 20,
                TextColor = Color.Black
            };
            titleLabel.SetBinding(Label.TextProperty, "TITLE");

            var tglLabel = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray
            };
            tglLabel.SetBinding(Label.TextProperty, "DESKRIPSI");

            var klikLabel = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Blue,
                FontAttributes = FontAttributes.Italic
            };
            klikLabel.Text = "Selanjutnya klik disini ...";

            var stackLayout1 = new StackLayout
            {
                Children = { titleLabel, tglLabel, klikLabel },
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The outer horizontal stack only adds padding around the inner column.
            var stackLayoutMain = new StackLayout
            {
                Children = { stackLayout1 },
                Padding = new Thickness(10, 5, 10, 5),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            View = stackLayoutMain;
        }
    }


    #endregion
}
