/*
 * Presents a fixed two-item list of agent agreement (SPK) entries, each drawn by a ListSPK cell
 * whose View button pushes the matching form as a modal page. Building the list also triggers
 * getCek. getCek asks the "ceklogin" endpoint whether the current token is still valid. When it
 * answers "0", the current user is dropped. If the background service is not running, getCek also
 * wipes the local tables and cached lists and swaps the navigation stack to a LogIn page.
 */
namespace LorveBex.Views
{
    using LorveBex.Utils;
    using EAF.Utils;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public partial class MenuSPK : ContentPage
    {
        /// <summary>
        /// Holds the rows bound to listSPK; init creates it anew and Refresh rebinds it.
        /// </summary>
        public List<DataSPK> DataSource;

        // The constructor already runs init, so the first appearance does not repeat it.
        bool appeared;

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Every appearance after the first rebuilds the list and repeats the login check.
            if (appeared)
                this.init();
            appeared = true;

            // Only Android with a major OS version of 15 or higher gets a top inset. It uses the
            // status bar height from IStatusBarService, or 24 when no service is registered.
            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;

                // The Padding.Top < 10 guard keeps later appearances from applying the inset again
                // once it is set.
                if (Padding.Top < 10)
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
            }
        }

        public MenuSPK()
        {
            this.InitializeComponent();
            // The system back UI is hidden; btnBack pops the modal instead.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var BackGesture = new TapGestureRecognizer();
            BackGesture.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(BackGesture);

            init();
        }

        /// <summary>
        /// Configures listSPK, fills DataSource with the two entries, binds it and starts the
        /// session check without awaiting it.
        /// </summary>
        async void init()
        {
            listSPK.HasUnevenRows = true;
            listSPK.SeparatorVisibility = SeparatorVisibility.Default;
            listSPK.SeparatorColor = Color.Silver;
            // Each row is created as a ListSPK cell, which reads its DataSPK from the binding
            // context.
            listSPK.ItemTemplate = new DataTemplate(typeof(ListSPK));
            listSPK.ItemSelected += this.listSPK_ItemSelected;

            DataSource = new List<DataSPK>();
            DataSource.Add(new DataSPK
            {
                JUDUL = "Pengkinian Data Agen",
                TIPE = TipeSPK.PENGKINIANDATA
            });
            DataSource.Add(new DataSPK
            {
                JUDUL = "Surat Perjanjian Keagenan",
                TIPE = TipeSPK.SPK
            });

            listSPK.ItemsSource = DataSource;
            this.getCek();
        }
        /// <summary>
        /// Asks the server whether this token and user ID still form an active login. Only the
        /// exact string "0" triggers the logout path; any other reply, including null, leaves the
        /// page as it is.
        /// </summary>
        public async Task getCek()
        {
            EAF.Utils.HttpRequest httpRequest = new EAF.Utils.HttpRequest();
            string result = await httpRequest.RequestJSONObject(HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET, "ceklogin",
                string.Format("token={0}&userid={1}",
                App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;

            if (result == "0")
            {
                App.Page = this;
                // CurrentUser is cleared before the alert. Code that reads App.CurrentUser after
                // this point will see null.
                App.CurrentUser = null;
                // While the service is running, the user is only told to log out. Local data and
                // navigation stay as they are.
                if(App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                    // These clear the stored user, registration, network, starter-kit and
                    // starter-kit transaction tables.
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();
                    // user.json is overwritten with a Users record whose TOKEN is empty. The two
                    // in-memory starter-kit lists are then reset to empty.
                    ServiceWellario.SaveFile(new Utils.Tables.Users { TOKEN = "" }, "user.json");
                    App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();
                    var page = new LogIn();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Inserting LogIn before the bottom page and then popping to root leaves
                        // LogIn as the only page on the stack. This runs on the main thread
                        // because it changes navigation.
                        Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
                        Navigation.PopToRootAsync();
                    });
                }
            }
        }

        public void Refresh()
        {
            // Clearing ItemsSource before reassigning the same list forces the ListView to rebuild
            // its rows.
            listSPK.ItemsSource = null;
            listSPK.ItemsSource = DataSource;
        }

        private void listSPK_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection stops the row from staying highlighted. Entries are opened
            // through their View button, not by selecting the row.
            listSPK.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            return true;
        }
    }

    /// <summary>
    /// A row with an icon, the entry title, a hidden warning image and a View button, laid out
    /// horizontally.
    /// </summary>
    public class ListSPK : ViewCell
    {
        Image img = new Image
        {
            WidthRequest = 32,
            HeightRequest = 32
        };
        /// <summary>
        /// Text size follows App.RatioTextSize, which is read when each cell is created.
        /// </summary>
        Label lblJudul = new Label { TextColor = Color.Black, FontSize = App.RatioTextSize };
        Button btnView = new Button
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Start,
            Text = "View",
            BackgroundColor = Color.FromHex("#11C0EC"),
            BorderRadius = 4,
            HeightRequest = 42,
            FontSize = App.RatioTextSize,
            TextColor = Color.White
        };
        Image ImgExc = new Image
        {
            Source = "aaji_ex.png",
            IsVisible = false
        };

        /// <summary>
        /// Fills the title and icon from the bound DataSPK. Both entry types currently use the same
        /// attachment icon.
        /// </summary>
        protected override void OnAppearing()
        {
            var item = this.BindingContext as DataSPK;
            if (item != null)
            {
                lblJudul.Text = item.JUDUL;
                switch (item.TIPE)
                {
                    case TipeSPK.PENGKINIANDATA:
                        img.Source = "attachment.png";
                        break;
                    case TipeSPK.SPK:
                        img.Source = "attachment.png";
                        break;
                }
            }
            base.OnAppearing();
        }

        public ListSPK()
        {
            btnView.Clicked += this.BtnView_Clicked;

            StackLayout stackMaster = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout
                    {
                        Children =
                        {
                            img
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10, 0, 0, 0),
                        Children =
                        {
                            lblJudul
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            ImgExc
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            btnView
                        }
                    }
                }
            };
            View = stackMaster;
        }
        /// <summary>
        /// Opens the form for the row's type as an animated modal NavigationPage on App.PageHome.
        /// The page title is "SPK - " followed by the entry title. Any other type, or a missing
        /// DataSPK, does nothing.
        /// </summary>
        private async void BtnView_Clicked(object sender, System.EventArgs e)
        {
            var item = this.BindingContext as DataSPK;
            if (item != null)
            {
                lblJudul.Text = item.JUDUL;
                switch (item.TIPE)
                {
                    case TipeSPK.PENGKINIANDATA:
                        // PENGKINIANDATA opens FormPengkinianDataAgen, while SPK opens
                        // FormSPKPengkinianDataAgen.
                        var frmPengkinianDataAgen = new NavigationPage(new FormPengkinianDataAgen());
                        frmPengkinianDataAgen.Title = "SPK - " + item.JUDUL;
                        frmPengkinianDataAgen.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(frmPengkinianDataAgen, true);
                        break;
                    case TipeSPK.SPK:
                        var frmSPK = new NavigationPage(new FormSPKPengkinianDataAgen());
                        frmSPK.Title = "SPK - " + item.JUDUL;
                        frmSPK.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(frmSPK, true);
                        break;
                }
            }
        }

        /// <summary>
        /// Acts only when the binding context is a DataCs; ImgExc stays hidden in both of its
        /// cases.
        /// </summary>
        protected async override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var item = this.BindingContext as DataCs;
            if (item != null)
            {
                lblJudul.Text = item.JUDUL;
                switch (item.TIPE)
                {
                    case TipeCS.FAQ:
                        ImgExc.IsVisible = false;
                        break;
                    case TipeCS.CS:
                        ImgExc.IsVisible = false;
                        break;
                }
            }
        }
    }
}
