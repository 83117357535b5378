/*
 * Lists the user's policy numbers, taken from a comma-separated field on the current user, as rows
 * with buttons that open the e-Autodebet registration or status pages. The constructor sets up the
 * header and back tap, then calls getdata, which runs InitData. InitData fills DataSource and
 * configures listNoPolis. Each row is a NoPolisAutodebetViewCell that reads its DataNoPolis from
 * BindingContext and passes the row's DESC value to the page it opens. IsServiceStop and Refresh
 * are public helpers: one clears local login data and returns to a login page, the other swaps the
 * list contents.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using LorveBex.Utils;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using LorveBex.Models;
using LorveBex.Utils.Tables;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    public partial class FormListNoPolisAutodebet : ContentPage
    {
        /// <summary>
        /// Rows currently shown in listNoPolis; filled by InitData and replaced by Refresh.
        /// </summary>
        List<DataNoPolis> DataSource;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only on Android when the OS major version is 15 or higher, where the page is pushed
            // down by the status bar height.
            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 15)
            {
                // Falls back to 24 when no IStatusBarService implementation is registered.
                int statusBarHeight = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // Padding is set only while the top padding is under 10, so a page that already
                // has a top inset keeps it when it appears again.
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }
        public FormListNoPolisAutodebet()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);


            // Header text size scales with the app's pixel ratio.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            TapGestureRecognizer tapGestureRecognizerBack = new TapGestureRecognizer();
            // The page is shown modally, so the back tap pops the modal stack.
            tapGestureRecognizerBack.Tapped += (s, e) => Navigation.PopModalAsync();
            btnBack.GestureRecognizers.Add(tapGestureRecognizerBack);

            DataSource = new List<DataNoPolis>();
            // The returned task is not awaited. InitData contains no await, so it runs to the end
            // before the constructor returns.
            getdata();
        }
        public async Task getdata()
        {
            await InitData();
        }
        /// <summary>
        /// Builds one DataNoPolis per policy number and hides the list when there are none, with
        /// the wait dialog shown for the whole run.
        /// </summary>
        public async Task InitData()
        {
            // Create the data source.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            // Throws if NOPOLIS is null; an empty string gives a single empty entry and falls to
            // the hidden-list branch.
            string[] NOPOLIS = App.CurrentUser.NOPOLIS.Split(',');
            // GetUpperBound(0) is the last index, so a > 0 means at least two comma-separated
            // entries; "A,B" gives a = 1.
            int a = NOPOLIS.GetUpperBound(0);
            if (a > 0)
            {
                for (int i = 0; i <= a; i++)
                {
                    // An entry containing a space is split on it. For "123 XYZ", DESC becomes
                    // "XYZ", while TITLE and KET still use the full "123 XYZ".
                    string[] Polis = NOPOLIS[i].Split(' ');
                    if(Polis.GetUpperBound(0) > 0)
                    {
                        DataSource.Add(new DataNoPolis()
                        {
                            TITLE = "No Polis : " + NOPOLIS[i],
                            KET = "No VA : 23777" + NOPOLIS[i],
                            DESC = Polis[1]
                        });
                    }else
                    {
                        // No space in the entry, so DESC is the whole entry.
                        DataSource.Add(new DataNoPolis()
                        {
                            TITLE = "No Polis : " + NOPOLIS[i],
                            KET = "No VA : 23777" + NOPOLIS[i],
                            DESC = NOPOLIS[i]
                        });
                    }
                }
                // Create ItemsSource array for ListView.
                listNoPolis.ItemsSource = DataSource;    

                listNoPolis.SeparatorVisibility = SeparatorVisibility.Default;
                // Make the separator color Silver.
                listNoPolis.SeparatorColor = Color.Silver;

                // Create the data template for the cells.
                listNoPolis.IsPullToRefreshEnabled = false;
                listNoPolis.HasUnevenRows = true;

                // Rows are built in code by NoPolisAutodebetViewCell instead of a XAML template.
                listNoPolis.ItemTemplate = new DataTemplate(typeof(NoPolisAutodebetViewCell));

                listNoPolis.EndRefresh(); 
            }else if(!string.IsNullOrEmpty(App.CurrentUser.NOPOLIS))
            {
                // A single policy number with no comma. Here KET is "23777" plus the number
                // without the "No VA : " prefix, and DESC is the whole value, not split on spaces.
                DataSource.Add(new DataNoPolis()
                {
                    TITLE = "No Polis : " + App.CurrentUser.NOPOLIS,
                    KET = "23777"+ App.CurrentUser.NOPOLIS,
                    DESC = App.CurrentUser.NOPOLIS
                });

                // Create ItemsSource array for ListView.
                listNoPolis.ItemsSource = DataSource;

                listNoPolis.SeparatorVisibility = SeparatorVisibility.Default;
                // Make the separator color Silver.
                listNoPolis.SeparatorColor = Color.Silver;

                // Create the data template for the cells.
                listNoPolis.IsPullToRefreshEnabled = false;
                listNoPolis.HasUnevenRows = true;

                listNoPolis.ItemTemplate = new DataTemplate(typeof(NoPolisAutodebetViewCell));
                listNoPolis.EndRefresh();
            }
            else
            {
                this.listNoPolis.IsVisible = false;
            }
            // Runs on every branch, including the hidden-list one.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// When the service is running, only the logout message is shown and nothing is cleared.
        /// Otherwise the login message is shown and the local session is wiped.
        /// </summary>
        public void IsServiceStop()
        {
            if (App.SERVICE_IS_RUNNING)
            {
                // DisplayAlert is not awaited, so the alert does not block the code after it.
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                return;
            }
            else
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
            }
            // Empties the local user, registration, network and starter-kit tables so no earlier
            // session data remains.
            App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
            App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
            App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
            App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
            App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
            // Overwrites user.json with a user whose TOKEN is empty.
            Utils.ServiceWellario.SaveFile(new Utils.Tables.Users { TOKEN = "" }, "user.json");
            App.TABLE_STATERKIT = new List<TableStaterKit>();
            App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

            var login = new LogIn();
            Device.BeginInvokeOnMainThread(() =>
            {
                // Puts LogIn below the current root and then pops to it, so LogIn becomes the only
                // page left in this navigation stack.
                Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                Navigation.PopToRootAsync();
            });
        }

        public void Refresh(List<DataNoPolis> Data)
        {
            // Clearing ItemsSource first makes the ListView rebind even if the same list instance
            // is passed back in.
            listNoPolis.ItemsSource = null;
            listNoPolis.ItemsSource = Data;
            DataSource = Data;
        }

        
    }
    /// <summary>
    /// Row view for a DataNoPolis: an icon, the title and KET text, and "Daftar" and "Status"
    /// buttons.
    /// </summary>
    public class NoPolisAutodebetViewCell : ViewCell
    {
        private Label lblTitle, lblDesc;
        private Button btnView,btnStatus;
        private Image img;

        /// <summary>
        /// Labels are filled here from BindingContext rather than through bindings, so they show
        /// the item bound when the cell appears.
        /// </summary>
        protected override void OnAppearing()
        {
            var item = (DataNoPolis)BindingContext;
            lblTitle.Text = item.TITLE;
            lblDesc.Text = item.KET;
            img.Source = "attachment.png";

            base.OnAppearing();
        }

        public NoPolisAutodebetViewCell()
        {
            img = new Image { WidthRequest = 32, HeightRequest = 32 };
            lblTitle = new Label()
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };
            lblDesc = new Label()
            {
                TextColor = Color.Gray,
                FontSize = App.RatioTextSize
            };
            btnView = new Button()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Daftar",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                TextColor = Color.White
            };
            btnView.Clicked += BtnView_Clicked;
            btnStatus = new Button()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Status",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                TextColor = Color.White
            };
            btnStatus.Clicked += BtnStatus_Clicked; 
                

            // Four side-by-side columns: icon, text stack that takes the spare width, then the two
            // buttons aligned to the end.
            var horizotalLayout = new StackLayout { Padding = new Thickness(10), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, Children = {
                    /*left side*/
                    new StackLayout{Children = { img}},//icon
                        
                    /*middle side*/ 
                    new StackLayout{ Padding = new Thickness(10,0,0,0),HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical, Children = {
                        lblTitle,
                        lblDesc
                    } },
                    new StackLayout{HorizontalOptions = LayoutOptions.End, VerticalOptions=LayoutOptions.Start,Orientation = StackOrientation.Vertical, Children = {btnView}} ,
                    new StackLayout{HorizontalOptions = LayoutOptions.End, VerticalOptions=LayoutOptions.Start,Orientation = StackOrientation.Vertical, Children = {btnStatus}} 
                }
            };

            View = horizotalLayout;
        }
        /// <summary>
        /// Opens the status page for this row's DESC value. The wait dialog stays up until the
        /// modal push has finished.
        /// </summary>
        private async void BtnStatus_Clicked(object sender, EventArgs e)
        {
            var item = this.BindingContext as DataNoPolis;
            if (item != null)
            {
                lblTitle.Text = item.TITLE;
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                var formListStatusAutodebet = new NavigationPage(new FormListStatusAutodebet(item.DESC));
                formListStatusAutodebet.Title = "Status e-Autodebet";
                formListStatusAutodebet.BarTextColor = Color.White;
                // Pushed on App.PageHome's navigation rather than the cell's page, wrapped in a
                // NavigationPage.
                await App.PageHome.Navigation.PushModalAsync(formListStatusAutodebet, true);
                App.PageHome.HideDialog();
            }
        }
        /// <summary>
        /// Same flow as BtnStatus_Clicked, but opens the registration page with this row's DESC
        /// value.
        /// </summary>
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            var item = this.BindingContext as DataNoPolis;
            if (item != null)
            {
                lblTitle.Text = item.TITLE;
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                var FormListRegisAutodebet = new NavigationPage(new FormRegistrasieAutodebet(item.DESC));
                FormListRegisAutodebet.Title = "Pendaftaran e-Autodebet";
                FormListRegisAutodebet.BarTextColor = Color.White;
                await App.PageHome.Navigation.PushModalAsync(FormListRegisAutodebet, true);
                App.PageHome.HideDialog();
            }
        }
    }

}
