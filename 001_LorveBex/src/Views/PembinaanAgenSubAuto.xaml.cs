/*
 * Shows a list of sub-entries under one parent id, fetched from the Agen service's PEMBINAANSUB
 * action with jenis AGEN. Each row can open a file page or another level of this same page. The
 * constructor starts InitData without awaiting it, so the page appears first and the list fills in
 * behind a wait dialog. InitData sets the shared DataSource field and binds it to
 * listPembinaanAgen, and Refresh can later swap that list. A token rejection leads into
 * IsServiceStop, which may wipe local login data and return to a LogIn page.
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
using Xamarin.Essentials;
namespace LorveBex.Views
{
    public partial class PembinaanAgenSubAuto : ContentPage
    {

        /// <summary>
        /// Starts null and becomes an empty list in the constructor. It is replaced only while
        /// empty, so the first non-empty response is kept until Refresh replaces it.
        /// </summary>
        List<DataPembinaanAuto> DataSource = null;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 15) // Android 15 or later
            {
                // When the status bar service is not registered, the ?. yields null and 24 is used
                // instead.
                var statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // A top padding of 10 or more is left as it is. For example, padding 0 with no
                // service becomes a top padding of 24.
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        /// <summary>
        /// parentid is sent as idparent. The back tap pops a modal page, so this page is meant to
        /// be shown with PushModalAsync, as BtnView_Clicked does.
        /// </summary>
        public PembinaanAgenSubAuto(int parentid)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var btnbackGesture = new TapGestureRecognizer();
            btnbackGesture.Tapped += (s, e) => Navigation.PopModalAsync();

            btnBack.GestureRecognizers.Add(btnbackGesture);

            DataSource = new List<DataPembinaanAuto>();
            // The returned Task is not awaited, so the constructor returns before any data
            // arrives.
            getdata(parentid);
        }
        /// <summary>
        /// Completes only when InitData completes.
        /// </summary>
        public async Task getdata(int parentid)
        {
            await InitData(parentid);
        }

         /// <summary>
         /// Returns before the wait dialog is shown when no user is signed in. After the dialog
         /// opens, every normally returning path reaches a HideDialog call, either in the status 2
         /// alert branch or on the last line.
         /// </summary>
         public async Task InitData(int parentid)
        {

            // Only a non-empty DATA sets this. A null response leaves it false, so the list is
            // hidden.
            bool ListData = false;
            if (App.CurrentUser == null)
            {
                return;
            }
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            HttpRequest requestReward = new HttpRequest();
            // For parentid 7 the query ends with &jenis=AGEN&idparent=7. The body is read as
            // ModelPembinaan, and any other result type becomes null through the as cast.
            var rewardsContent = await requestReward.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "PEMBINAANSUB", string.Format("Token={0}&jenis={1}&idparent={2}", App.CurrentUser.TOKEN,"AGEN",parentid), typeof(ModelPembinaan)) as ModelPembinaan;
            if (rewardsContent != null)
            {
                if (rewardsContent.DATA.Count>0)
                {
                    ListData = true;
                }
                else
                {
                    // Status 2 with any message other than "Token Not Valid." is shown to the user
                    // and the page stops after closing the wait dialog. An empty result with
                    // "Token Not Valid." is treated as a lost login.
                    if (rewardsContent.STATUS == 2 && rewardsContent.MESSAGE != "Token Not Valid.")
                    {
                        App.PageHome.HideDialog();
                        await App.PageHome.DisplayAlert("3iWellario", rewardsContent.MESSAGE, "Ok");
                        return;
                    }

                    if (rewardsContent.MESSAGE == "Token Not Valid.")
                    {
                        App.Page = this;
                        // CurrentUser is cleared before IsServiceStop; while the service runs the page
                        // stays, and opening it again loads nothing until the user signs in again.
                        App.CurrentUser = null;
                        IsServiceStop();
                    }
                }
            }
                   
                // Also runs after the token handling above. In that case ListData is still false,
                // and the list is hidden.
                if (ListData == true)
                {
                    // On the first call, DataSource is the empty list from the constructor, so the
                    // response list is taken. If Refresh already put a non-empty list there, that
                    // list is bound instead of the response.
                    if (DataSource.Count == 0)
                    {
                        DataSource = rewardsContent.DATA;
                    }

                    listPembinaanAgen.ItemsSource = DataSource;
                    listPembinaanAgen.SeparatorVisibility = SeparatorVisibility.Default;
                    listPembinaanAgen.SeparatorColor = Color.Silver;
                    listPembinaanAgen.IsPullToRefreshEnabled = false;
                    listPembinaanAgen.HasUnevenRows = true;
                    // Each row is a PembinaanAgenSubViewCell, which reads its own BindingContext
                    // when it appears.
                    listPembinaanAgen.ItemTemplate = new DataTemplate(typeof(PembinaanAgenSubViewCell));
                    listPembinaanAgen.EndRefresh();
                }
                else
                {
                    listPembinaanAgen.IsVisible = false;
                }

                App.PageHome.HideDialog();

            }

        /// <summary>
        /// The outcome depends on App.SERVICE_IS_RUNNING. When it is true, only an alert is shown
        /// and nothing is cleared. Otherwise the alert is shown without awaiting it, and local data
        /// is wiped before navigating.
        /// </summary>
        public void IsServiceStop()
        {
            if(App.SERVICE_IS_RUNNING == true)
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                return;
            }
            DisplayAlert("Pesan","User ini sudah digunakan di perangkat lain, silahkan login kembali.","OK");
            // Rows of these five tables are removed from the local database. Then user.json is
            // saved with an empty TOKEN, and the two in-memory lists are replaced by empty ones.
            App.CARDatabase.Connection.DeleteAll<Users>();
            App.CARDatabase.Connection.DeleteAll<TableDaftar>();
            App.CARDatabase.Connection.DeleteAll<TableJaringan>();
            App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
            App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();

            //Edit jason user
            LorveBex.Utils.ServiceWellario.SaveFile(new Users() { TOKEN = "" }, "user.json");
            App.TABLE_STATERKIT = new List<LorveBex.Utils.Tables.TableStaterKit>();
            App.TABLE_TRANSAKSI_STATERKIT = new List<LorveBex.Utils.Tables.TableTransaksiStaterKit>();

            LogIn login = new LogIn();
            // Inserting before element 0 makes LogIn the new root, and PopToRootAsync then removes
            // everything above it. For example, a stack of [A, B, this] becomes [LogIn, A, B,
            // this] and then [LogIn].
            Device.BeginInvokeOnMainThread(() =>
            {
                this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                this.Navigation.PopToRootAsync();
            });
        }

        /// <summary>
        /// Setting ItemsSource to null first makes the ListView rebind even when Data is the list
        /// it already shows. DataSource then follows, so a later InitData keeps it if it is
        /// non-empty.
        /// </summary>
        public void Refresh(List<DataPembinaanAuto> Data)
        {
            listPembinaanAgen.ItemsSource = null;
            listPembinaanAgen.ItemsSource = Data;
            DataSource = Data;
        }


    }

    /// <summary>
    /// Row for one DataPembinaanAuto: an icon, then title and description, then View and Video
    /// buttons on the right.
    /// </summary>
    public class PembinaanAgenSubViewCell : ViewCell {

        /// <summary>
        /// These controls are created once in the constructor and refilled in OnAppearing from
        /// whatever BindingContext the cell holds.
        /// </summary>
        Label lblTitle, lblDesc;
        Button btnView, btnYoutube;
        Image img;

       
        protected override void OnAppearing()
        {
        

            // A direct cast, unlike the as casts in the click handlers. The Video button is shown
            // only when VIDEO is non-null, and its handler still checks that VIDEO parses as an
            // absolute Uri.
            var objData = (DataPembinaanAuto)BindingContext;
            lblTitle.Text = objData.TITLE;
            lblDesc.Text = objData.DESC;
            if (objData.VIDEO != null)
            {
                btnYoutube.IsVisible = true;
            }else
            {
                btnYoutube.IsVisible = false;
            }
            img.Source = "attachment.png";

            base.OnAppearing();
        }

        public PembinaanAgenSubViewCell()
        {
            img = new Image() { WidthRequest = 32, HeightRequest = 32 };
            lblTitle = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblDesc = new Label() { TextColor = Color.Gray, FontSize = App.RatioTextSize };
            btnView = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                TextColor = Color.White,
            };
            btnView.Clicked += BtnView_Clicked;
            btnYoutube = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Video",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = App.RatioTextSize,
                TextColor = Color.White
            };
            btnYoutube.Clicked += BtnYoutube_Clicked;
          
            // Three columns in a horizontal stack: a fixed 32x32 icon, a text column that takes
            // the spare width, and a button column pinned to the end.
            View = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new StackLayout {
                        Children = {img}
                    },
                    new StackLayout {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10,0,0,0),
                        Children = {
                           lblTitle,
                           lblDesc
                        }
                    },
                    new StackLayout {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children = {
                           btnView,btnYoutube
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Rewrites the labels from the bound data, then opens the next level modally on
        /// App.PageHome. That level is wrapped in a NavigationPage titled with the row's TITLE.
        /// </summary>
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            var objData = BindingContext as DataPembinaanAuto;
            if (objData != null)
            {
                lblTitle.Text = objData.TITLE;
                lblDesc.Text = objData.DESC;
                // Whatever FILE holds, ADASUB alone picks the page. A value of 0 opens
                // PembinaanAgenFileAuto for IDPARENT, and any other value opens a new
                // PembinaanAgenSubAuto for IDPARENT, so sub-levels can nest.
                if(objData.FILE != null)
                {
                    if(objData.ADASUB == 0)
                    {
                        NavigationPage home = new NavigationPage(new PembinaanAgenFileAuto(objData.IDPARENT));
                        home.Title = "Pembinaan - " + objData.TITLE;
                        home.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(home, true);
                    }
                    else
                    {
                        NavigationPage home = new NavigationPage(new PembinaanAgenSubAuto(objData.IDPARENT));
                        home.Title = "Pembinaan - " + objData.TITLE;
                        home.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(home, true);
                    }
                }else
                {
                    if (objData.ADASUB == 0)
                    {
                        NavigationPage home = new NavigationPage(new PembinaanAgenFileAuto(objData.IDPARENT));
                        home.Title = "Pembinaan - " + objData.TITLE;
                        home.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(home, true);
                    }
                    else
                    {
                        NavigationPage home = new NavigationPage(new PembinaanAgenSubAuto(objData.IDPARENT));
                        home.Title = "Pembinaan - " + objData.TITLE;
                        home.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(home, true);
                    }
                }
            }
        }

        private void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            // As in the View handler, the labels are rewritten first. Nothing happens when
            // BindingContext is not a DataPembinaanAuto.
            var objData = BindingContext as DataPembinaanAuto;
            if (objData != null)
            {
                lblTitle.Text = objData.TITLE;
                lblDesc.Text = objData.DESC;
                // VIDEO is opened only when it forms an absolute Uri.
                if (Uri.TryCreate(objData.VIDEO, UriKind.Absolute, out Uri videoUri))
                    Device.OpenUri(videoUri);
            }
        }
    }
}
