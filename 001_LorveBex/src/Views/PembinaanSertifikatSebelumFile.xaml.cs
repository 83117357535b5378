/*
 * Shows, as a modal page, the certificates that belong to one parent item and lets the user open
 * each one. The constructor wires a custom back control and starts InitData. InitData fetches the
 * list from the Agen service while a wait dialog is up. It then binds the list to the ListView
 * through PembinaanSertifikatListViewCell, closes the page with a message, or treats the session
 * as ended and runs IsServiceStop. DataSource holds the bound list, set by the first successful
 * load or by Refresh, and each cell's View button pushes a PembinaanSertifikatFile page for its
 * certificate.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class PembinaanSertifikatSebelumFile : ContentPage
    {

        /// <summary>
        /// Starts empty in the constructor; InitData fills it only while it is still empty, and
        /// Refresh replaces it outright.
        /// </summary>
        private List<Sertifikat> DataSource;
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only on Android with an OS major version of 15 or higher is the page padded down by
            // the status bar height; other platforms keep their padding.
            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                // Falls back to 24 when no IStatusBarService is registered.
                var statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // A top padding of 10 or more is left untouched, so a padding already applied is
                // not overwritten on later appearances.
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        public PembinaanSertifikatSebelumFile(int parentid)
        {
            InitializeComponent();

            // The system navigation bar and back button are hidden because the page draws its own
            // header and back control.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);


            // The header size scales with the app's ratio; for example, a ratio of 1.5 gives 20 ×
            // 1.5 = 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;

            // Tapping the custom back control closes the page with PopModalAsync, because the page
            // is shown modally.
            var BackClick = new TapGestureRecognizer();
            BackClick.Tapped += (s, e) => {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(BackClick);
            this.DataSource = new List<Sertifikat>();
            // A constructor cannot await, so loading continues after construction returns and the
            // list fills in when the request completes.
            getdata(parentid);
        }

        public async Task getdata(int parentid)
        {
            await InitData(parentid);
        }

        public async Task InitData(int parentid)
        {
            // Set only when the response carries at least one certificate; a null response leaves
            // it false, so the list is hidden.
            bool ListData = false;
            
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            var http = new EAF.Utils.HttpRequest();
            // Sends a GET to the Agen service's ListSertifikat endpoint with the user's token and
            // the parent id as query text; for example, parentid 7 gives IDParent=7. The 'as' cast
            // yields null for any other result type.
            ModelListSertifikat response = await http.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.Agen, EAF.Utils.HttpRequest.METHOD.GET, "ListSertifikat", string.Format("Token={0}&IDParent={1}", App.CurrentUser.TOKEN, parentid), typeof(ModelListSertifikat)) as ModelListSertifikat;
            if (response != null)
            {
                if (response.DATA.Count > 0)
                {
                    ListData = true;
                }
                else if (response.STATUS == 2 && response.MESSAGE != "Token Not Valid.")
                {
                    // Status 2 with any message other than the token-invalid text is shown to the
                    // user and the page closes. The dialog is hidden before popping so it does not
                    // stay over the previous page.
                    await App.PageHome.DisplayAlert("renlaVan", response.MESSAGE, "Ok");
                    App.PageHome.HideDialog();
                    await this.Navigation.PopModalAsync();
                    return;
                }
                else if (response.STATUS == 1)
                {
                    // Status 1 with no data means the user has no certificate, so the page closes
                    // after this notice.
                    await App.PageHome.DisplayAlert("renlaVan", "Anda belum mempunyai sertifikat", "Ok");
                    App.PageHome.HideDialog();
                    await this.Navigation.PopModalAsync();
                    return;
                }
                else
                {
                    // Any other outcome, including status 2 with the token-invalid message, clears
                    // the current user and hands off to IsServiceStop. ListData stays false, so
                    // the list is then hidden.
                    App.Page = this;
                    App.CurrentUser = null;
                    IsServiceStop();
                }
            }

            if (ListData)
            {
                // A list already set by Refresh or an earlier load is kept, so a later call with
                // data leaves the displayed items unchanged.
                if (DataSource.Count == 0)
                    DataSource = response.DATA;

                this.listPembinaanSertifikat.ItemsSource = DataSource;
                this.listPembinaanSertifikat.SeparatorVisibility = SeparatorVisibility.Default;
                this.listPembinaanSertifikat.SeparatorColor = Color.Silver;
                this.listPembinaanSertifikat.IsPullToRefreshEnabled = false;
                this.listPembinaanSertifikat.HasUnevenRows = true;
                // Each row is built by PembinaanSertifikatListViewCell, which reads a Sertifikat
                // from its BindingContext.
                this.listPembinaanSertifikat.ItemTemplate = new DataTemplate(typeof(PembinaanSertifikatListViewCell));
                this.listPembinaanSertifikat.EndRefresh();

            }
            else
            {
                listPembinaanSertifikat.IsVisible = false;
            }
            // Reached on the data, session-ended and null-response paths; the early-return
            // branches hide the dialog themselves.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Handles a session taken over on another device. With the background service running it
        /// only asks the user to log out; otherwise it wipes the local account data and returns to
        /// a login page.
        /// </summary>
        public void IsServiceStop()
        {
            if (App.SERVICE_IS_RUNNING)
            {
                // The alert is not awaited, so the method returns while the alert is still on
                // screen.
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
            }
            else
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                // Clears each local table listed here, then overwrites user.json with a user whose
                // token is empty and resets the in-memory starter-kit lists.
                App.CARDatabase.Connection.DeleteAll<Users>();
                App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");
                App.TABLE_STATERKIT = new List<TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
                LogIn login = new LogIn();
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Inserting the login page under the current root and then popping to root
                    // leaves LogIn as the root page. This runs on the main thread because it
                    // changes navigation.
                    Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                    Navigation.PopToRootAsync();
                });
            }
        }
        public void Refresh(List<Sertifikat> Data)
        {
            // Setting null first makes the ListView rebind even when Data is the same list
            // instance, because assigning an equal value raises no property change.
            this.listPembinaanSertifikat.ItemsSource = null;
            this.listPembinaanSertifikat.ItemsSource = Data;
            // Storing Data here makes a later InitData keep it instead of the fetched list.
            DataSource = Data;
        }
    }

    /// <summary>
    /// Row for one Sertifikat: an icon, its name and a View button that opens the certificate.
    /// </summary>
    public class PembinaanSertifikatListViewCell : ViewCell
    {
        private Label lblTitle;
        private Button btnView;
        private Image img;

        protected override void OnAppearing()
        {
            // The cast throws if the BindingContext is not a Sertifikat. The label is filled each
            // time the row appears because the cell reads the data directly instead of through
            // bindings.
            Sertifikat item = (Sertifikat)BindingContext;
            lblTitle.Text = item.NAMASERTIFIKAT;
            img.Source = "attachment.png";
            base.OnAppearing();
        }

        public PembinaanSertifikatListViewCell()
        {

            img = new Image() { WidthRequest = 32, HeightRequest = 32 };
            lblTitle = new Label { TextColor = Color.Black, FontSize = App.RatioTextSize };
            btnView = new Button { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Text = "View", FontSize = App.RatioTextSize, BackgroundColor = Color.FromHex("#11C0EC"), BorderRadius = 4, HeightRequest = 42, TextColor = Color.White };
            btnView.Clicked += BtnView_Clicked;
            var grid = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout
                    {
                        Children = { img }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10, 0, 0, 0),
                        Children = { lblTitle},
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children = { btnView},
                    }
                }
            };
            View = grid;
        }

        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            Sertifikat item = BindingContext as Sertifikat;
            if (item != null)
            {
                lblTitle.Text = item.NAMASERTIFIKAT;
                // Opens PembinaanSertifikatFile modally on the home page's navigation, passing the
                // certificate id, file extension and name.
                NavigationPage navPage = new NavigationPage(new PembinaanSertifikatFile(item.IDSERTIFIKAT, item.FILEEXT, item.NAMASERTIFIKAT));
                navPage.Title = "Pembinaan - " + item.NAMASERTIFIKAT;
                navPage.BarTextColor = Color.White;
                await App.PageHome.Navigation.PushModalAsync(navPage, true);
            }
        }
    }

    /// <summary>
    /// Plain holder that pairs a TipeSPK value with a title.
    /// </summary>
    public class DataSPK
    {
        public TipeSPK TIPE { get; set; }
        public string JUDUL { get; set; }
    }
}
