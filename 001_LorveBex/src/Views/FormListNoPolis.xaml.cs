/*
 * Lists the comma-separated values of App.CurrentUser.NOPOLIS, one row per value, and each row has
 * a View button that opens FormWebBayarEPolis for that value. The constructor wires the back tap
 * and calls getdata, which runs InitData to fill DataSource and set up listNoPolis with
 * NoPolisViewCell as its template. Each cell reads its DataNoPolis from BindingContext when it
 * appears. Refresh swaps in a list supplied from outside, and IsServiceStop performs the same
 * session wipe and LogIn reset as in FormDefinisi.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormListNoPolis : ContentPage
    {     
        /// <summary>
        /// This holds the rows handed to listNoPolis. InitData appends to it and Refresh replaces
        /// it.
        /// </summary>
        private List<Models.DataNoPolis> DataSource;
        public FormListNoPolis()
        {
            InitializeComponent();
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
            DataSource = new List<Models.DataNoPolis>();
            // InitData contains no await, so the whole fill runs synchronously here and finishes
            // before the constructor returns, even though the task is not awaited. The wait dialog
            // is therefore shown and hidden within this call.
            getdata();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Status bar padding works as in FormDefinisi: it applies on Android 15 or higher,
            // falls back to 24 if no service is found, and is skipped once the top padding is at
            // least 10.
            if (Device.RuntimePlatform == Device.Android)
            {
                var majorVersion = DeviceInfo.Version.Major;
                if (majorVersion >= 15)
                {
                    var height = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;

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
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            // GetUpperBound(0) is the last index, so upperBound > 0 means at least two values. For
            // example, "A,B" gives upperBound 1 and two rows whose KET values are "No VA : 23777A"
            // and "No VA : 23777B". A trailing comma, as in "A,", also gives two elements, and the
            // second row is built from the empty string.
            var no = App.CurrentUser.NOPOLIS.Split(',');
            int upperBound = no.GetUpperBound(0);
            if (upperBound > 0)
            {
                for (int i = 0; i <= upperBound; i++)
                {
                    // DESC keeps the bare value, which BtnView_Clicked passes on. TITLE and KET
                    // are display text only.
                    DataSource.Add(new Models.DataNoPolis()
                    {
                        TITLE = "No Polis : " + no[i],
                        KET = "No VA : 23777" + no[i],
                        DESC = no[i]
                    });
                }
                listNoPolis.ItemsSource = DataSource;
                listNoPolis.SeparatorVisibility = SeparatorVisibility.Default;
                listNoPolis.SeparatorColor = Color.Silver;
                listNoPolis.IsPullToRefreshEnabled = false;
                listNoPolis.HasUnevenRows = true;
                // Cells are built in code from NoPolisViewCell, and uneven rows let each cell take
                // its own height. Pull-to-refresh is off, so EndRefresh only makes sure no refresh
                // state is left showing.
                listNoPolis.ItemTemplate = new DataTemplate(typeof(NoPolisViewCell));
                listNoPolis.EndRefresh();
            }
            else
            {
                // Split always returns at least one element, so a single value "A" lands here and
                // gives one row with KET "23777A", without the "No VA : " prefix used in the
                // multi-value branch. An empty NOPOLIS also splits to one empty element, and the
                // list is hidden instead.
                if (!String.IsNullOrEmpty(App.CurrentUser.NOPOLIS))
                {
                    DataSource.Add(new Models.DataNoPolis()
                    {
                        TITLE = "No Polis : " + App.CurrentUser.NOPOLIS,
                        KET = "23777" + App.CurrentUser.NOPOLIS,
                        DESC = App.CurrentUser.NOPOLIS
                    });
                    listNoPolis.ItemsSource = DataSource;
                    listNoPolis.SeparatorVisibility = SeparatorVisibility.Default;
                    listNoPolis.SeparatorColor = Color.Silver;
                    listNoPolis.IsPullToRefreshEnabled = false;
                    listNoPolis.HasUnevenRows = true;
                    listNoPolis.ItemTemplate = new DataTemplate(typeof(NoPolisViewCell));
                    listNoPolis.EndRefresh();
                }
                else
                {                    
                    listNoPolis.IsVisible = false;                
                }
            }
            App.PageHome.HideDialog();
        }
        
        /// <summary>
        /// The same session handling as FormDefinisi.IsServiceStop. If the service is running it
        /// only alerts; otherwise it clears the local tables, user.json and the two App lists, then
        /// makes LogIn the root page.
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

                Utils.ServiceWellario.SaveFile(new Utils.Tables.Users
                {
                    TOKEN = ""
                }, "user.json");
                App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();

                var login = new LogIn();
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                    this.Navigation.PopToRootAsync();
                });
            }
        }
        /// <summary>
        /// ItemsSource is cleared first so the ListView reloads even when Data is the same list
        /// object as before, because assigning the same reference again is not seen as a change.
        /// DataSource then points at the new list.
        /// </summary>
        public void Refresh(List<Models.DataNoPolis> Data)
        {

            listNoPolis.ItemsSource = null;
            listNoPolis.ItemsSource = Data;
            DataSource = Data;            
        }
    }

    /// <summary>
    /// The row is laid out in code and filled in OnAppearing rather than through data bindings, so
    /// the labels show item values as they are when the cell appears.
    /// </summary>
    public class NoPolisViewCell : ViewCell
    {
        Label lblTitle, lblDesc;
        Button btnView,btnYoutube;
        Image img;
        protected override void OnAppearing()
        {
            // The direct cast requires BindingContext to be a non-null DataNoPolis when the cell
            // appears.
            var data = (Models.DataNoPolis)this.BindingContext;
            lblTitle.Text = data.TITLE;
            lblDesc.Text = data.KET;
            img.Source = "attachment.png";          
            base.OnAppearing();
        }
        public NoPolisViewCell()
        {
            img = new Image()
            {
                WidthRequest = 32,
                HeightRequest = 32
            };
            this.lblTitle = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize};
            this.lblDesc = new Label() { TextColor = Color.Gray, FontSize = App.RatioTextSize };
            
            this.btnView = new Button()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,            
                HeightRequest = 42,
                TextColor = Color.White
            };
            btnView.Clicked += BtnView_Clicked;            
            // The row has three parts: the icon, a text column that expands to take the free
            // width, and the View button pinned to the end and top.
            StackLayout MainLayout = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new StackLayout{
                        Children={
                            img
                        }
                    },
                    new StackLayout{
                        HorizontalOptions=LayoutOptions.FillAndExpand,
                        Orientation=StackOrientation.Vertical,
                        Padding=new Thickness(10,0,0,0),
                        Children={
                            lblTitle, lblDesc
                        }
                    },
                    new StackLayout{
                        HorizontalOptions=LayoutOptions.End,
                        VerticalOptions=LayoutOptions.Start,
                        Orientation=StackOrientation.Vertical,
                        Children={
                            btnView
                        }
                    },
                }
            };           
            this.View = MainLayout;
        }
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            // The as cast makes the click do nothing when the cell has no DataNoPolis bound.
            var item = this.BindingContext as Models.DataNoPolis;
            if (item != null)
            {
               lblTitle.Text = item.TITLE;
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                // The page is wrapped in a NavigationPage so it gets its own bar, with this title
                // and white bar text. It is pushed through App.PageHome, and the wait dialog is
                // hidden only after the modal push and its animation finish.
                NavigationPage next = new NavigationPage(new FormWebBayarEPolis(item.DESC));
                next.Title = "Pembayaran Polis";
                next.BarTextColor = Color.White;
                await App.PageHome.Navigation.PushModalAsync(next, true);
                App.PageHome.HideDialog();

            }
        }      
    }
}
