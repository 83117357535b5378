/*
 * Shows a page with four fixed menu entries and opens the screen chosen by each row's View button.
 * The constructor builds DataSource, binds it to the XAML ListView with ListDaftarPembinaan as the
 * row template, and then starts getCek. getCek checks the session on the server and can wipe local
 * user data and return to the login page. Each ListDaftarPembinaan cell reads its
 * DataListPembinaan from BindingContext both when it appears and when its button is tapped, so the
 * row's TIPE decides the icon and the destination page. Destination pages are pushed modally on
 * App.PageHome, not on this page's own navigation.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using LorveBex.Utils;
using EAF.Utils;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormListPembinaan : ContentPage
    {
        /// <summary>
        /// Holds the menu rows in display order. Refresh rebinds this same list, so entries added
        /// to it later show only after Refresh is called.
        /// </summary>
        public List<DataListPembinaan> DataSource;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // On Android with an OS major version of 15 or higher, this moves the content down by
            // the status bar height.
            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 15)
            {
                // Falls back to 24 when DependencyService finds no IStatusBarService, because the
                // null-conditional call then yields null.
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // The Top < 10 test makes this run once for any height of 10 or more: after the
                // first pass Top equals the status bar height, so later appearances leave the
                // padding alone. The new Thickness also sets left, right and bottom padding to 0.
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        public FormListPembinaan()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            // The navigation bar and its back button are hidden above, so tapping btnBack is the
            // on-screen way to close this modal page.
            TapGestureRecognizer backRecognizer = new TapGestureRecognizer();
            backRecognizer.Tapped += (s, e) =>
            {
                this.Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(backRecognizer);

            // HasUnevenRows lets each ListDaftarPembinaan cell size itself to its two labels and
            // button instead of using a fixed row height.
            listPembinaan.HasUnevenRows = true;
            listPembinaan.SeparatorVisibility = SeparatorVisibility.Default;
            listPembinaan.SeparatorColor = Color.Silver;
            listPembinaan.ItemTemplate = new DataTemplate(typeof(ListDaftarPembinaan));
            listPembinaan.ItemSelected += ListPembinaan_ItemSelected;

            // The four entries are fixed. Their TIPE values are what ListDaftarPembinaan switches
            // on, so a new entry needs a matching case there to get an icon and a destination.
            DataSource = new List<DataListPembinaan>();
            DataSource.Add(new DataListPembinaan()
            {
                JUDUL = "Pembinaan Agen",
                KETERANGAN = "Fasilitas untuk pembinaan agen",
                TIPE = TipeListPembinaan.AGEN
            });
            DataSource.Add(new DataListPembinaan()
            {
                JUDUL = "Pembinaan Nasabah",
                KETERANGAN = "Fasilitas untuk pembinaan nasabah",
                TIPE = TipeListPembinaan.NASABAH
            });
			DataSource.Add(new DataListPembinaan()
            {
                JUDUL = "e-Learning Contoso Agency",
                KETERANGAN = "Fasilitas untuk e-Learning Contoso Agency",
                TIPE = TipeListPembinaan.ELEARNING
            });
            DataSource.Add(new DataListPembinaan()
            {
                JUDUL = "Definisi",
                KETERANGAN = "Daftar Definisi",
                TIPE = TipeListPembinaan.DEFINISI
            });

            listPembinaan.ItemsSource = DataSource;
            // getCek is started without being awaited, so the constructor finishes and the list
            // shows while the session check runs.
            getCek();
        }

        /// <summary>
        /// Asks the User service's ceklogin endpoint, passing the current user's TOKEN and USERID
        /// in the query, whether this login is still valid. App.CurrentUser must be non-null when
        /// this runs.
        /// </summary>
        public async System.Threading.Tasks.Task getCek()
        {
            HttpRequest rs = new HttpRequest();
            object respon = await rs.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "ceklogin",
                string.Format("token={0}&userid={1}",
                App.CurrentUser.TOKEN,
                 App.CurrentUser.USERID), typeof(string));
            // Only a string reply of "0" ends the session. Any other reply, including null or a
            // non-string object (which the as cast turns into null), changes nothing.
            if (respon as string == "0")
            {
                // CurrentUser is cleared before the alert is shown, so code that reads it while
                // the dialog is open already sees no user.
                App.Page = this;
                App.CurrentUser = null;
                // When SERVICE_IS_RUNNING is true the user is only told to log out, and local data
                // and navigation are left as they are.
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                    // Removes every row of these five tables from the local database, then
                    // overwrites user.json with a Users object whose TOKEN is empty, so the stored
                    // login cannot be picked up again.
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableTransaksiStaterKit>();
                    LorveBex.Utils.ServiceWellario.SaveFile(new LorveBex.Utils.Tables.Users()
                    {
                        TOKEN = "",
                    }, "user.json");
                    // TABLE_STATERKIT and TABLE_TRANSAKSI_STATERKIT are replaced with empty lists
                    // so they match the emptied tables.
                    App.TABLE_STATERKIT = new List<LorveBex.Utils.Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<LorveBex.Utils.Tables.TableTransaksiStaterKit>();
                    LogIn login = new LogIn();
                    // Inserting LogIn before the current root and then popping to root leaves
                    // LogIn as the root of this navigation stack. This is marshalled to the main
                    // thread because it changes the UI.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                        this.Navigation.PopToRootAsync();
                    });
                }

            }
        }

        /// <summary>
        /// Setting ItemsSource to null first forces the ListView to rebuild its rows, since
        /// assigning the same list reference again does not count as a change to the bindable
        /// property.
        /// </summary>
        public void Refresh()
        {
            listPembinaan.ItemsSource = null;
            listPembinaan.ItemsSource = DataSource;
        }

        /// <summary>
        /// Clears the selection right away so rows never stay highlighted. Actions come from each
        /// row's View button, not from selecting the row.
        /// </summary>
        private void ListPembinaan_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            listPembinaan.SelectedItem = null;
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so only the modal pop above
        /// takes place.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            this.Navigation.PopModalAsync();
            return true;
        }
    }

    /// <summary>
    /// A row cell built in code for the menu list. It expects a DataListPembinaan as BindingContext
    /// and skips all work when it gets null or any other type.
    /// </summary>
    public class ListDaftarPembinaan : ViewCell
    {
        Image img;
        Label lblJudul, lblDeskripsi;
        Button btnView;
        protected override void OnAppearing()
        {
            DataListPembinaan ds = this.BindingContext as DataListPembinaan;

            if (ds != null)
            {
                lblJudul.Text = ds.JUDUL;
                lblDeskripsi.Text = ds.KETERANGAN;
                // Every listed TIPE currently uses the same icon file. A TIPE value not listed
                // here leaves the image without a source.
                switch (ds.TIPE)
                {
                    case TipeListPembinaan.AGEN:
                        img.Source = ImageSource.FromFile("attachment.png");
                        break;
                    case TipeListPembinaan.NASABAH:
                        img.Source = ImageSource.FromFile("attachment.png");
                        break;
					case TipeListPembinaan.DEFINISI:
                        img.Source = ImageSource.FromFile("attachment.png");
                        break;
					case TipeListPembinaan.ELEARNING:
                        img.Source = ImageSource.FromFile("attachment.png");
                        break;
                }
            }
            base.OnAppearing();
        }

        /// <summary>
        /// Lays the row out horizontally: a 32x32 icon, then a title and description stack that
        /// expands to fill the width, then the View button kept at the end and top.
        /// </summary>
        public ListDaftarPembinaan()
        {
            img = new Image()
            {
                WidthRequest = 32,
                HeightRequest = 32
            };
            lblJudul = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblDeskripsi = new Label() { TextColor = Color.Gray, FontSize = App.RatioTextSize };
            btnView = new Button()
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
            btnView.Clicked += BtnView_Clicked;
            StackLayout parent = new StackLayout()
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new StackLayout()
                    {
                        Children = { img }
                    },
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10,0,0,0),
                        Children =
                        {
                            lblJudul,
                            lblDeskripsi
                        }
                    },new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            btnView
                        }
                    },
                }
            };

            this.View = parent;
        }

        /// <summary>
        /// Reads the row's data again at tap time, so the destination follows whatever
        /// BindingContext the cell holds at that moment.
        /// </summary>
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            DataListPembinaan ds = this.BindingContext as DataListPembinaan;

            if (ds != null)
            {
                lblJudul.Text = ds.JUDUL;
                lblDeskripsi.Text = ds.KETERANGAN;
                // Each case wraps its page in a NavigationPage with a title and white bar text,
                // and pushes it modally with animation on App.PageHome.
                switch (ds.TIPE)
                {
                    case TipeListPembinaan.AGEN:
                        var hqstatusAAJI = new HttpRequest();
                        // Sends the current local date and time, formatted by the current culture,
                        // as Tanggal, and reads the reply as a string.
                        object cekstatusAAJI = await hqstatusAAJI.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ParameterAAJIPembinaan",
                            string.Format("Tanggal={0}", DateTime.Now), typeof(string));
                        // A reply other than "0", null included, turns on the STATUSAAJI gate,
                        // while a reply of "0" skips the gate and opens PembinaanAgenAuto
                        // directly. For example, reply "1" with STATUSAAJI "0" shows the alert,
                        // but reply "0" with STATUSAAJI null still opens the page.
                        if (cekstatusAAJI as string != "0")
                        {
                            if (App.CurrentUser.STATUSAAJI == null)
                            {
                                await App.PageHome.DisplayAlert("Wellario", "Bapak/Ibu tidak dapat akses sub menu Pembinaan Agen karena belum terdaftar sebagai agen berlisensi AAJI. Silahkan mengajukan pendaftaran sertifikasi AAJI dan mengikuti ujian lisensi pada menu layanan > sertifikasi AAJI.", "Ok");
                            }
                            else
                            {
                                // Only the exact string "1" grants access. Any other non-null
                                // value gets the same alert as null.
                                if (App.CurrentUser.STATUSAAJI != "1")
                                {
                                    await App.PageHome.DisplayAlert("Wellario", "Bapak/Ibu tidak dapat akses sub menu Pembinaan Agen karena belum terdaftar sebagai agen berlisensi AAJI. Silahkan mengajukan pendaftaran sertifikasi AAJI dan mengikuti ujian lisensi pada menu layanan > sertifikasi AAJI.", "Ok");
                                }
                                else
                                {
                                    var page = new NavigationPage(new PembinaanAgenAuto());
                                    page.Title = "Pembinaan Agen";
                                    page.BarTextColor = Color.White;
                                    await App.PageHome.Navigation.PushModalAsync(page, true);
                                }
                            }
                        }
                        else
                        {
                            var page = new NavigationPage(new PembinaanAgenAuto());
                            page.Title = "Pembinaan Agen";
                            page.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(page, true);
                        }
                        break;
                    case TipeListPembinaan.NASABAH:
                        var page2 = new NavigationPage(new PembinaanNasabahAuto());
                        page2.Title = "Pembinaan Nasabah";
                        page2.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page2, true);
                        break;
					case TipeListPembinaan.DEFINISI:
                        var page3 = new NavigationPage(new FormDefinisi());
                        page3.Title = "Definisi";
                        page3.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page3, true);
                        break;
					case TipeListPembinaan.ELEARNING:
                        var page4 = new NavigationPage(new FormElearning());
                        page4.Title = "e-Learning Contoso Agency";
                        page4.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page4, true);
                        break;
                }
            }
        }

    }
}
