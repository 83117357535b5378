/*
 * Shows the signed-in user's inbox as a pull-to-refresh list that is backed by a local database
 * table. GetInbox runs when the page is built and again on each pull. It asks the User REST
 * service for the message list using the user's token, replaces every stored TableInbox row with
 * the response, then re-reads the table sorted by date and importance and binds it to the list. A
 * response status of "2" ends the session; if no background service is running, it also wipes the
 * cached tables and returns to the login page. InboxListViewCell draws each row, and selecting a
 * row opens DetailInbox modally with that row as its binding context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using Newtonsoft.Json;
using LorveBex.Models;
using System.Threading.Tasks;
using Xamarin.Essentials;
using EAF.Utils;

namespace LorveBex.Views
{
    public partial class FormInbox : ContentPage
    {
        /// <summary>
        /// Rows last read from the local inbox table; GetInbox rebuilds this list on every call and
        /// uses it as the list's ItemsSource.
        /// </summary>
        private List<TableInbox> DataSource;
        public FormInbox()
        {
            InitializeComponent();
            // The navigation bar and back button are hidden, so the page relies on its own btnBack
            // control and on OnBackButtonPressed to close itself.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The header size scales with App.PixelRatioTextSize; for example, a ratio of 1.5
            // gives a font size of 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            // InitData is async void, so the constructor returns before the request finishes, and
            // the list is filled later when GetInbox completes.
            InitData();

            listView.ItemSelected += (sender, e) =>
            {
                // Setting SelectedItem to null below raises ItemSelected again with no item, and
                // this check keeps that second event from opening another detail page.
                if (listView.SelectedItem != null)
                {
                    var item = e.SelectedItem as TableInbox;
                    var detailPage = new DetailInbox();
                    Navigation.PushModalAsync(detailPage);
                    // The push is not awaited, so DetailInbox receives the selected TableInbox as
                    // its binding context only after the modal push has started.
                    detailPage.BindingContext = item;
                }
                // Clearing the selection lets the same row raise ItemSelected again the next time
                // it is tapped.
                listView.SelectedItem = null;
            };


            // A pull gesture runs GetInbox again through ListView_Refreshing.
            listView.Refreshing += ListView_Refreshing;

            layoutBack.IsVisible = true;

            var tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) =>
            {
                // The page is shown modally, so closing it means popping the modal stack.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.Android)
            {
                var osVersion = DeviceInfo.Version;
                // The status-bar padding applies only on Android with an OS major version of 15 or
                // higher; it falls back to 24 when no IStatusBarService is registered or the
                // service returns null.
                if (osVersion.Major >= 15)
                {
                    var statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                    // Top padding is replaced only while it is below 10, so a page that already
                    // has top padding keeps it.
                    if (this.Padding.Top < 10)
                    {
                        // Sesuaikan padding dengan tinggi status bar perangkat
                        this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                    }
                }
            }
        }

        // back
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the default back
            // navigation does not run as well as the modal pop.
            Navigation.PopModalAsync();
            return true;
        }

        private async void ListView_Refreshing(object sender, EventArgs e)
        {
            // The spinner is stopped only after GetInbox has finished reloading the rows.
            await GetInbox();
            listView.IsRefreshing = false;
        }

        public async void InitData()
        {
            await GetInbox();
        }

        public List<TableInbox> GetDate()
        {
            // Rows are ordered by newest TGLPESAN first, and ties are broken by PENTING
            // descending; for two messages on the same date, the one stored as "PENTING" sorts
            // before the one stored as "" because the empty string is the smaller value.
            return new Database().Connection.Table<TableInbox>().OrderByDescending(p => p.TGLPESAN).ThenByDescending(p => p.PENTING).ToList();
        }

        /// <summary>
        /// Returns true on every path, and it always rebinds the list from the local table, even
        /// when the request was skipped or failed.
        /// </summary>
        public async Task<bool> GetInbox()
        {
            var ret = true;

            var RequestData = new HttpRequest();

            // With no signed-in user the request is skipped and RespondObject stays null, so only
            // the stored rows are shown.
            var RespondObject = App.CurrentUser == null ? null : await RequestData.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "msginbox", String.Format("Token={0}", App.CurrentUser.TOKEN), typeof(ModelMsgInbox));

            if (RespondObject != null)
            {
                var Respond = RespondObject as ModelMsgInbox;

                // Status "1" means success, "2" means the account is in use on another device, and
                // any other value shows the server's ERR text.
                if (Respond.STATUS == "1")
                {
                    // A successful response with no DATAMSG leaves the stored rows untouched.
                    if (Respond.DATAMSG != null)
                    {
                        // Every existing row is deleted before the new ones are inserted, so the
                        // table mirrors the latest response; any exception while clearing is
                        // ignored and the inserts below still run.
                        try
                        {
                            var Inboxes = new Database();
                            var DataInboxes = (from p in Inboxes.Connection.Table<TableInbox>() select p).ToList();

                            foreach (var itemInbox in DataInboxes)
                            {
                                Inboxes.Connection.Delete(itemInbox);
                            }
                        }
                        catch { }

                        foreach (var itemData in Respond.DATAMSG)
                        {
                            var penting = "";
                            // The server flag "1" becomes the text "PENTING", which
                            // InboxListViewCell checks to show the exclamation icon and GetDate
                            // uses in its sort; any other value is stored as an empty string.
                            if (itemData.PENTING == "1")
                            {
                                penting = "PENTING";
                            }
                            else
                            {
                                penting = "";
                            }

                            TableInbox data = new TableInbox
                            {
                                DESCPESAN = itemData.DESCPESAN,
                                FLAGBACA = itemData.FLAGBACA,
                                NOPESAN = itemData.NOPESAN,
                                PENTING = penting,
                                SUBJECTPESAN = itemData.SUBJECTPESAN,
                                TGLPESAN = itemData.TGLPESAN,
                                TIPEPESAN = itemData.TIPEPESAN
                            };

                            new Database().Connection.Insert(data);
                        }
                    }
                }
                else if (Respond.STATUS == "2")
                {
                    // App.Page is pointed at this page so the alert appears here.
                    App.Page = this;
                    App.CurrentUser = null;
                    // When the background service is running the user is only told to log out and
                    // local data is kept; otherwise the cached tables are cleared, user.json is
                    // overwritten with an empty token, the in-memory lists are reset, and the
                    // login page is shown.
                    if (App.SERVICE_IS_RUNNING)
                    {
                        await App.Page.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                    }
                    else {
                        await App.Page.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                        App.CARDatabase.Connection.DeleteAll<Users>();
                        App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                        App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                        App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                        App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                        ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");
                        App.TABLE_STATERKIT = new List<TableStaterKit>();
                        App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
                        var login = new LogIn();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The login page is inserted in front of the current root and the
                            // stack is popped to it, which makes LogIn the new root; this is done
                            // on the main thread because it changes the navigation stack.
                            Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                            Navigation.PopToRootAsync();
                        });
                    }
                }
                else if (Respond.STATUS != "1")
                {
                    await DisplayAlert("Inbox", Respond.ERR, "Ok");
                }
            }

            // This is reached in every case, so the list always reflects what is stored locally.
            DataSource = GetDate();

            listView.HasUnevenRows = true;
            listView.SeparatorVisibility = SeparatorVisibility.Default;
            listView.SeparatorColor = Color.Silver;
            listView.IsPullToRefreshEnabled = true;
            // The template and list settings are reassigned on each call, along with the new
            // ItemsSource.
            listView.ItemTemplate = new DataTemplate(typeof(InboxListViewCell));
            listView.ItemsSource = DataSource;
            // EndRefresh stops the pull-to-refresh spinner even when GetInbox was called from
            // InitData.
            listView.EndRefresh();

            // The no-data panel is the default and is swapped for the list only when at least one
            // row exists.
            PanelListView.IsVisible = false;
            PanelNoData.IsVisible = true;

            if (DataSource.Count > 0)
            {
                PanelListView.IsVisible = true;
                PanelNoData.IsVisible = false;
            }

            return ret;
        }
    }

    /// <summary>
    /// A row for a TableInbox item; the hidden PENTING and FLAGBACA labels exist only to carry
    /// bound values that OnBindingContextChanged reads to style the row.
    /// </summary>
    public class InboxListViewCell : ViewCell
    {
        public InboxListViewCell()
        {
            namaJudul = new Label
            {
                FontSize = App.PixelRatioTextSize * 20,
                TextColor = Color.Black,
            };
            namaJudul.SetBinding(Label.TextProperty, "SUBJECTPESAN");

            lblTanggal = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray
            };
            // The message date is shown as day/month/year.
            lblTanggal.SetBinding(Label.TextProperty, "TGLPESAN", stringFormat: "{0:dd/MM/yyyy}");

            lblDeskripsi = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
            };
            lblDeskripsi.SetBinding(Label.TextProperty, "DESCPESAN");

            lblPenting = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                IsVisible = false
            };
            lblPenting.SetBinding(Label.TextProperty, "PENTING");

            lblFlagBaca = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                IsVisible = false
            };
            lblFlagBaca.SetBinding(Label.TextProperty, "FLAGBACA");

            lblLinkDetail = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Blue,
                FontAttributes = FontAttributes.Bold
            };
            // This is fixed text rather than a binding; selecting the row is what opens the detail
            // page.
            lblLinkDetail.Text = "Selanjutnya klik disini ...";

            ImgExc = new Image
            {
                Source = "exclamation.png",
                IsVisible = false
            };

            vetDetailsLayout = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new StackLayout
                    {
                        Padding = new Thickness(10, 0, 0, 0),
                        Spacing = 5,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            namaJudul,
                            ImgExc
                        }
                    },
                    new StackLayout
                    {
                        Padding = new Thickness(10, 0, 0, 0),
                        Spacing = 0,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Children = {
                            lblTanggal,
                            lblPenting,
                            lblFlagBaca,
                            lblLinkDetail
                        }
                    }
                }
            };

            var viewLayout = new StackLayout
            {
                Padding = new Thickness(10, 5, 10, 5),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    vetDetailsLayout
                }
            };

            View = viewLayout;
        }

        /// <summary>
        /// The base call applies the bindings first, so the hidden labels already hold the new
        /// item's values when they are read. A "PENTING" value shows ImgExc, and a FLAGBACA of "1"
        /// paints the row aqua.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var penting = (string)lblPenting.GetValue(Label.TextProperty);
            if (penting != null)
            {
                if (lblPenting.Text == "PENTING")
                {
                    ImgExc.IsVisible = true;
                }
            }

            var flagbaca = (string)lblFlagBaca.GetValue(Label.TextProperty);
            if (flagbaca != null)
            {
                if (lblFlagBaca.Text == "1")
                {
                    namaJudul.BackgroundColor = Color.Aqua;
                    lblTanggal.BackgroundColor = Color.Aqua;
                    lblDeskripsi.BackgroundColor = Color.Aqua;
                    lblLinkDetail.BackgroundColor = Color.Aqua;
                    vetDetailsLayout.BackgroundColor = Color.Aqua;
                }
            }
        }

        Label namaJudul;
        Label lblTanggal;
        Label lblDeskripsi;
        Label lblPenting, lblLinkDetail, lblFlagBaca;
        Image ImgExc;
        StackLayout vetDetailsLayout;

    }
}
