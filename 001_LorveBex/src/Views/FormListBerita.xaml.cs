/*
 * Builds two menu pages, each showing a fixed list of three entries in a ListView, plus the row
 * cells that open further pages when their View button is clicked. Each page's constructor fills
 * DataSource, binds it to the list and starts a server check of the current user's token. When the
 * server answers "0", the page clears the session, local tables and saved user file, then makes a
 * new LogIn page the navigation root. Row cells read their bound item in OnAppearing to fill
 * labels and icon, and on click switch on the item's TIPE to choose which modal page to push onto
 * App.PageHome.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LorveBex.Utils;
using EAF.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormListBerita : ContentPage
    {
        /// <summary>
        /// Entries built once in the constructor; their add order is the display order, and Refresh
        /// rebinds this same list.
        /// </summary>
        public List<DataListBerita> DataSource;
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only on Android with OS major version 15 or higher is the page top padded so content
            // starts below the status bar.
            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                // Falls back to 24 when no IStatusBarService is registered: Get returns null, the
                // ?. call yields null, and ?? supplies 24.
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                
                // Padding is only set while the top is under 10, so repeated appearances don't add
                // it again; once set to, say, 24, later calls skip it.
                if (this.Padding.Top < 10)
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
            }
        }

        public FormListBerita()
        {
            InitializeComponent();

            // The system navigation bar and back button are hidden; the page uses its own header
            // and btnBack from the XAML.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            
            // Header size scales the base 20 by App.PixelRatioTextSize, e.g. a ratio of 1.5 gives
            // 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var tapRecBack = new TapGestureRecognizer();
            // Tapping the custom back control closes this page from the modal stack, the same
            // action as the hardware back button.
            tapRecBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapRecBack);

            // Uneven rows let each cell take the height of its two labels and button.
            this.listBerita.HasUnevenRows = true;
            this.listBerita.SeparatorVisibility = SeparatorVisibility.Default;
            this.listBerita.SeparatorColor = Color.Silver;
            // Each row is a new ListDaftarBerita cell whose BindingContext is one DataListBerita
            // item from DataSource.
            this.listBerita.ItemTemplate = new DataTemplate(typeof(ListDaftarBerita));
            this.listBerita.ItemSelected += ListBerita_ItemSelected;

            DataSource = new List<DataListBerita>();
            DataSource.Add(new DataListBerita
            {
                JUDUL = "Berita",
                KETERANGAN = "Fasilitas untuk melihat berita",
                TIPE = TipeListBerita.BERITA
            });
            DataSource.Add(new DataListBerita
            {
                JUDUL = "Event",
                KETERANGAN = "Fasilitas untuk melihat event",
                TIPE = TipeListBerita.EVENT
            });
            DataSource.Add(new DataListBerita
            {
                JUDUL = "Loyalty Program",
                KETERANGAN = "Fasilitas untuk melihat Loyalty Program",
                TIPE = TipeListBerita.LOYALTY
            });

            this.listBerita.ItemsSource = DataSource;
            // Started without awaiting, so the constructor returns at once and the login check
            // finishes after the page is built; it reads App.CurrentUser, so a user must be set
            // before this page is created.
            getCek();
        }

        /// <summary>
        /// Calls the User service's "ceklogin" with token and userid and takes the reply as a
        /// string. Only the exact value "0" starts the logout path; any other reply, or null when
        /// the result is not a string, leaves the page unchanged.
        /// </summary>
        public async Task getCek()
        {
            HttpRequest httprequest = new HttpRequest();
            string reformatCheck = await httprequest.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin",
            string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;

            if (reformatCheck == "0")
            {
                // CurrentUser is cleared before any alert, so code that tests it, such as the
                // BERITA branch of the row button, treats the session as ended from here on.
                App.Page = this;
                App.CurrentUser = null;

                // With App.SERVICE_IS_RUNNING true, only the alert is shown and local data and
                // navigation stay as they are.
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                    return;
                }

                await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                // Removes all rows from five local tables so the next login starts with no cached
                // user, registration, network or starter kit data.
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();
                // Overwrites user.json with a Users record whose TOKEN is empty, replacing the
                // stored login.
                ServiceWellario.SaveFile(new Utils.Tables.Users
                {
                    TOKEN = ""
                }, "user.json");

                // In-memory starter kit caches become empty lists rather than null, so code that
                // iterates them keeps working.
                App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();
                LogIn formLogin = new LogIn();
                // On the main thread, LogIn is inserted below the current root and PopToRootAsync
                // then pops everything above it, leaving LogIn as the only page on this stack.
                Device.BeginInvokeOnMainThread(() => 
                {
                    Navigation.InsertPageBefore(formLogin, Navigation.NavigationStack[0]);
                    Navigation.PopToRootAsync();
                }
                );
            }
        }

        /// <summary>
        /// Setting ItemsSource to null and back makes the ListView rebuild its cells from
        /// DataSource; a plain List raises no change events, so in-place edits show only after
        /// this.
        /// </summary>
        public void Refresh()
        {
            this.listBerita.ItemsSource = null;
            this.listBerita.ItemsSource = DataSource;
        }

        /// <summary>
        /// Clearing the selection right away keeps rows from staying highlighted; the resulting
        /// second ItemSelected with null just sets null again. Rows act only through their button.
        /// </summary>
        private void ListBerita_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            this.listBerita.SelectedItem = null;
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the default pop does not also run;
        /// the page closes itself with PopModalAsync instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            return true;
        }
    }

    /// <summary>
    /// Row cell for FormListBerita: an icon, a title and description column, and a View button laid
    /// out horizontally.
    /// </summary>
    public class ListDaftarBerita : ViewCell
    {
        private Image img;
        private Label lblJudul;
        private Label lblDeskripsi;
        private Button btnView;

        /// <summary>
        /// Labels and icon are filled here rather than in the constructor, because the
        /// BindingContext is only set after the cell is created; no data bindings are used. All
        /// three TIPE values currently map to the same image.
        /// </summary>
        protected override void OnAppearing()
        {
            var data = this.BindingContext as DataListBerita;

            if (data != null)
            {
                this.lblJudul.Text = data.JUDUL;
                this.lblDeskripsi.Text = data.KETERANGAN;

                switch (data.TIPE)
                {
                    case TipeListBerita.BERITA:
                        img.Source = "attachment.png";
                        break;
                    case TipeListBerita.EVENT:
                        img.Source = "attachment.png";
                        break;
                    case TipeListBerita.LOYALTY:
                        img.Source = "attachment.png";
                        break;
                }
            }

            base.OnAppearing();
        }

        public ListDaftarBerita()
        {
            //LAYOUT IMAGE
            this.img = new Image
            {
                WidthRequest = 32,
                HeightRequest = 32
            };

            //LAYOUT LABEL
            this.lblJudul = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };
            this.lblDeskripsi = new Label
            {
                TextColor = Color.Gray,
                FontSize = App.RatioTextSize
            };

            //LAYOUT BUTTON
            this.btnView = new Button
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
            // The handler reads BindingContext at click time, so a reused cell acts on whichever
            // item it shows when clicked.
            this.btnView.Clicked += BtnView_Clicked;

            //LAYOUT VIEW
            var mainLayout = new StackLayout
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
                            this.img
                        }
                    },

                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10,0,0,0),
                        Children =
                        {
                            this.lblJudul,
                            this.lblDeskripsi
                        }
                    },

                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            this.btnView
                        }
                    }
                }
            };
            // Three columns: fixed 32x32 icon, a text column that fills the remaining width with
            // 10 left padding, and the button aligned to the end and top.
            this.View = mainLayout;
        }

        /// <summary>
        /// Async void event handler; each branch awaits its alert or modal push on App.PageHome,
        /// not on the page that owns this cell.
        /// </summary>
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            var data = this.BindingContext as DataListBerita;

            if (data != null)
            {
                // Labels are refreshed from the item before acting, the same as OnAppearing.
                this.lblJudul.Text = data.JUDUL;
                this.lblDeskripsi.Text = data.KETERANGAN;

                switch (data.TIPE)
                {
                    case TipeListBerita.BERITA:
                        // CurrentUser is null after the login check in getCek has cleared it; the
                        // button then only shows an alert and stops.
                        if (App.CurrentUser == null)
                        {
                            await App.PageHome.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                            return;
                        }
                        HttpRequest httprequest = new HttpRequest();
                        // Queries "Cekepolis" with the token and Type "notconfirm"; the third
                        // format argument has no placeholder in the format string and does not
                        // appear in the query.
                        string request = await httprequest.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "Cekepolis",
                        string.Format("Token={0}&Type={1}", App.CurrentUser.TOKEN, "notconfirm", ""), typeof(string)) as string;
                        // A reply of "true" or "True" blocks News with an alert; any other reply,
                        // including null, goes on to open it.
                        if (request == "true" || request == "True")
                        {
                            await App.PageHome.DisplayAlert("3iWellario", "Untuk dapat masuk ke menu News silahkan Bapak/Ibu mempelajari dan menyetujui epolis terlebih dahulu.", "Ok");
                            return;
                        }

                        // The target page is wrapped in its own NavigationPage so it gets a bar
                        // and stack, then pushed modally on App.PageHome.
                        NavigationPage navPageBerita = new NavigationPage(new News());
                        navPageBerita.Title = "Berita";
                        navPageBerita.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navPageBerita);
                        break;
                    case TipeListBerita.EVENT:
                        // EVENT entries only show an alert and open no page.
                        await App.PageHome.DisplayAlert("3iWellario", "Coming Soon.", "Ok");
                        break;
                    case TipeListBerita.LOYALTY:
                        // Each click builds a new LoyaltyProgram page, so state from an earlier
                        // visit is not kept.
                        NavigationPage navPageLoyalty = new NavigationPage(new LoyaltyProgram());
                        navPageLoyalty.Title = "Loyalty Program";
                        navPageLoyalty.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navPageLoyalty);
                        break;
                }
            }
        }
    }

    //Class List Event
    public class DataListEvent
    {
        /// <summary>
        /// Row data for FormListSubEvent; ListDaftarEvent reads TIPE, JUDUL and KETERANGAN.
        /// </summary>
        public TipeListEvent TIPE { get; set; }
        public string JUDUL { get; set; }
        public string KETERANGAN { get; set; }
        public Page PAGE { get; set; }
        public List<DataListEvent> DETAIL { get; set; }
    }

    //Form for List Event
    public partial class FormListSubEvent : ContentPage
    {
        /// <summary>
        /// Event menu entries, built and bound the same way as FormListBerita.DataSource.
        /// </summary>
        public List<DataListEvent> DataSource;
        /// <summary>
        /// Unlike FormListBerita, no status bar padding is applied here.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public FormListSubEvent()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            
            // Header size is 20 scaled by App.PixelRatioTextSize, as on the news page.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;            

            layoutBack.IsVisible = true;
            var tapRecBack = new TapGestureRecognizer();
            tapRecBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapRecBack);

            this.listEvent.HasUnevenRows = true;
            this.listEvent.SeparatorVisibility = SeparatorVisibility.Default;
            this.listEvent.SeparatorColor = Color.Silver;
            // Each row is a ListDaftarEvent cell bound to one DataListEvent item.
            this.listEvent.ItemTemplate = new DataTemplate(typeof(ListDaftarEvent));
            this.listEvent.ItemSelected += ListEvent_ItemSelected;

            DataSource = new List<DataListEvent>();
            DataSource.Add(new DataListEvent
            {
                JUDUL = "Jadwal Event",
                KETERANGAN = "Fasilitas untuk melihat jadwal event",
                TIPE = TipeListEvent.JADWAL
            });
            DataSource.Add(new DataListEvent
            {
                JUDUL = "Registrasi Event",
                KETERANGAN = "Fasilitas untuk registrasi event",
                TIPE = TipeListEvent.CREATE
            });
            DataSource.Add(new DataListEvent
            {
                JUDUL = "Approval Event",
                KETERANGAN = "Fasilitas untuk approval event",
                TIPE = TipeListEvent.APPROVAL
            });

            this.listEvent.ItemsSource = DataSource;
            // Started without awaiting; it reads App.CurrentUser, so a logged-in user must exist
            // before this page is constructed.
            getCek();
        }

        /// <summary>
        /// Same login check as FormListBerita.getCek: only a "0" reply clears the session, and
        /// LogIn becomes the root unless App.SERVICE_IS_RUNNING is true.
        /// </summary>
        public async Task getCek()
        {
            HttpRequest httprequest = new HttpRequest();
            string reformatCheck = await httprequest.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin",
            string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;

            // Any reply other than "0", including null from a non-string result, keeps the page as
            // is.
            if (reformatCheck == "0")
            {
                App.Page = this;
                App.CurrentUser = null;

                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                    return;
                }

                await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                // Clears the same five local tables as the news page so both logout paths leave
                // identical local state.
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();
                ServiceWellario.SaveFile(new Utils.Tables.Users
                {
                    TOKEN = ""
                }, "user.json");

                App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();
                LogIn formLogin = new LogIn();
                // InsertPageBefore puts LogIn under the current root, then PopToRootAsync removes
                // every page above it.
                Device.BeginInvokeOnMainThread(() => 
                {
                    Navigation.InsertPageBefore(formLogin, Navigation.NavigationStack[0]);
                    Navigation.PopToRootAsync();
                }
                );
            }
        }

        /// <summary>
        /// Rebinding through null forces the ListView to rebuild its rows from the current
        /// DataSource.
        /// </summary>
        public void Refresh()
        {
            this.listEvent.ItemsSource = null;
            this.listEvent.ItemsSource = DataSource;
        }

        /// <summary>
        /// Selection is cleared at once so rows act only through their View button.
        /// </summary>
        private void ListEvent_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            this.listEvent.SelectedItem = null;
        }

        /// <summary>
        /// Handled here so the default back navigation does not also pop a page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            return true;
        }
    }

    /// <summary>
    /// Row cell for FormListSubEvent with the same three-column layout as ListDaftarBerita.
    /// </summary>
    public class ListDaftarEvent : ViewCell
    {
        private Image img;
        private Label lblJudul;
        private Label lblDeskripsi;
        private Button btnView;

        /// <summary>
        /// Fills labels and icon from the bound DataListEvent when the cell appears; every TIPE
        /// currently gets the same image.
        /// </summary>
        protected override void OnAppearing()
        {
            var data = this.BindingContext as DataListEvent;

            if (data != null)
            {
                this.lblJudul.Text = data.JUDUL;
                this.lblDeskripsi.Text = data.KETERANGAN;

                switch (data.TIPE)
                {
                    case TipeListEvent.APPROVAL:
                        img.Source = "attachment.png";
                        break;
                    case TipeListEvent.CREATE:
                        img.Source = "attachment.png";
                        break;
                    case TipeListEvent.JADWAL:
                        img.Source = "attachment.png";
                        break;
                }
            }

            base.OnAppearing();
        }

        public ListDaftarEvent()
        {
            //LAYOUT IMAGE
            this.img = new Image
            {
                WidthRequest = 32,
                HeightRequest = 32
            };

            //LAYOUT LABEL
            this.lblJudul = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };
            this.lblDeskripsi = new Label
            {
                TextColor = Color.Gray,
                FontSize = App.RatioTextSize
            };

            //LAYOUT BUTTON
            this.btnView = new Button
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
            // Like the news cell, the click reads BindingContext when clicked rather than storing
            // it.
            this.btnView.Clicked += BtnView_Clicked;

            //LAYOUT VIEW
            var mainLayout = new StackLayout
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
                            this.img
                        }
                    },

                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10,0,0,0),
                        Children =
                        {
                            this.lblJudul,
                            this.lblDeskripsi
                        }
                    },

                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            this.btnView
                        }
                    }
                }
            };
            this.View = mainLayout;
        }

        /// <summary>
        /// Async void handler; pushes go to App.PageHome's modal stack, so the new page opens above
        /// whatever App.PageHome shows.
        /// </summary>
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            var data = this.BindingContext as DataListEvent;

            if (data != null)
            {
                this.lblJudul.Text = data.JUDUL;
                this.lblDeskripsi.Text = data.KETERANGAN;

                switch (data.TIPE)
                {
                    case TipeListEvent.APPROVAL:
                        break;
                    case TipeListEvent.JADWAL:
                        // JADWAL and CREATE each build a new page wrapped in a NavigationPage on
                        // every click, with white bar text.
                        NavigationPage navPageJadwal = new NavigationPage(new FormJadwalEvent());
                        navPageJadwal.Title = "Jadwal Event";
                        navPageJadwal.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navPageJadwal);
                        break;
                    case TipeListEvent.CREATE:
                        NavigationPage navPage = new NavigationPage(new FormCreateEvent());
                        navPage.Title = "Registrasi Event";
                        navPage.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navPage);
                        break;
                }
            }
        }
    }
}
