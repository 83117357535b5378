/*
 * Shows a fixed list of training materials and opens the one a row's buttons ask for. It also
 * checks with the user service whether this login is still valid. The constructor fills DataSource
 * with eight entries and binds it to listPembinaanAgen, and each row is a ListPembinaanAgen cell
 * that reads its DataPembinaanAgen from BindingContext. The View button acts on the entry's TIPE:
 * PDF and POWERPOINT entries load a bundled asset and hand it to the platform save service. DETAIL
 * opens another PembinaanAgen with the entry's DETAIL list, and TAB opens the simulation form.
 * When the login check answers "0", getCek clears the local session and returns to LogIn.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Utils;
using System.Threading.Tasks;
using System.IO;

namespace LorveBex.Views
{
    public partial class PembinaanAgen : ContentPage
    {
        /// <summary>
        /// Rows the list shows; a DETAIL entry swaps in its own list here and then calls Refresh.
        /// </summary>
        public List<DataPembinaanAgen> DataSource;
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public PembinaanAgen()
        {
            InitializeComponent();


            // The platform navigation bar and back arrow are hidden; the page's own header and
            // btnBack take their place, and tapping btnBack pops the modal this page was pushed
            // as.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // Header size scales with App.PixelRatioTextSize, e.g. a ratio of 1.5 gives 1.5 × 20 =
            // 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizer);

            listPembinaanAgen.HasUnevenRows = true;
            listPembinaanAgen.SeparatorVisibility = SeparatorVisibility.Default;
            listPembinaanAgen.SeparatorColor = Color.Silver;
            listPembinaanAgen.ItemTemplate = new DataTemplate(typeof(ListPembinaanAgen));
            // Selection is cleared right away, so rows act only through their buttons.
            listPembinaanAgen.ItemSelected += ListPembinaanAgen_ItemSelected;

            // Only the first two entries set AVAIABLE_VIDEO and URL_VIDEO, so only their rows show
            // the Video button; the last entry is TAB and opens the simulation form rather than a
            // file.
            DataSource = new List<DataPembinaanAgen>();

            DataSource.Add(new DataPembinaanAgen() { JUDUL = "Cara Menggunakan Wellario", KETERANGAN = "Pembelian eStarterKit, Pembayaran eStarterKit dan Konfirmasi Pembelian eStarterKit", PATH = "Pandu3iWellario.pdf", TIPE = TipePembinaanAgen.PDF, PAGE = this ,AVAIABLE_VIDEO = true , URL_VIDEO= "https://www.youtube.com/watch?v=MgG4glLHYH0"});
            DataSource.Add(new DataPembinaanAgen() { JUDUL = "Cara Menggunakan CAR Mobile SPAJ", KETERANGAN = "Cara Login CAR Mobile SPAJ, Login Form SPAJ, Kode Akses SPAJ dan submit Form SPAJ", PATH = "PanduCARSPAJ.pdf", TIPE = TipePembinaanAgen.PDF, PAGE = this ,AVAIABLE_VIDEO = true , URL_VIDEO= "https://www.youtube.com/watch?v=9lJ5upJSZQs"});
            DataSource.Add(new DataPembinaanAgen() { JUDUL = "Bonus Plan", KETERANGAN = "Bonus Plan.", PATH = "plan.pdf", TIPE = TipePembinaanAgen.PDF, PAGE = this });
            DataSource.Add(new DataPembinaanAgen() { JUDUL = "Presentasi 3i-Networks", KETERANGAN = "Presentasi 3i-Networks.", PATH = "Slide_Presentasi_Marketing_Plan_3i_Networks_2017.pdf", TIPE = TipePembinaanAgen.PDF });
            DataSource.Add(new DataPembinaanAgen() { JUDUL = "Slide Presentasi Galridor Pro Mixed 2017", KETERANGAN = "Slide Presentasi Galridor Pro Mixed 2017.", PATH = "Slide_Presentasi_Galridor_Pro_Mixed_2017.pdf", TIPE = TipePembinaanAgen.PDF });
            DataSource.Add(new DataPembinaanAgen() { JUDUL = "Brosur 3i-Networks", KETERANGAN = "Brosur 3i-Networks.", PATH = "Brosur_3i_Networks.pdf", TIPE = TipePembinaanAgen.PDF });
            DataSource.Add(new DataPembinaanAgen() { JUDUL = "Brosur GalriDor Pro Mixed 3i - Networks", KETERANGAN = "Brosur GalriDor Pro Mixed 3i - Networks.", PATH = "GalriDor_Pro_Mixed_3i_Networks.pdf", TIPE = TipePembinaanAgen.PDF });
            DataSource.Add(new DataPembinaanAgen() { JUDUL = "Simulasi Ilustrasi Manfaat", KETERANGAN = "Simulasi Ilustrasi Manfaat GalriDor Pro - Mixed 100%", PATH = "CompanyProfile.pdf", TIPE = TipePembinaanAgen.TAB });

            listPembinaanAgen.ItemsSource = DataSource;
            // Not awaited: the constructor continues at getCek's first await, and the session
            // check finishes after the page is built.
            getCek();
        }

        /// <summary>
        /// Asks the user service "ceklogin" with the current token and user id, expecting a plain
        /// string back; any answer other than "0", including null, leaves the session untouched.
        /// </summary>
        public async Task getCek()
        {
            var request = new EAF.Utils.HttpRequest();
            var obj = await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;
            if (obj == "0")
            {
                App.Page = this;
                App.CurrentUser = null;
                // While App.SERVICE_IS_RUNNING is set the user is only told to log out, and local
                // data stays as it is.
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                    // The cached user, registration, network and starter-kit tables are emptied so
                    // the next login starts from nothing.
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();

                    // user.json is overwritten with a user whose TOKEN is empty.
                    var u = new Utils.Tables.Users()
                    {
                        TOKEN = "",
                    };
                    ServiceWellario.SaveFile(u, "user.json");

                    // The in-memory starter-kit lists are reset to empty lists, not null.
                    App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();

                    var login = new LorveBex.Views.LogIn();
                    // On the UI thread LogIn is put below the current root, and popping to root
                    // then leaves LogIn as the only page on the stack.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                        Navigation.PopToRootAsync();
                    });
                }
            }
        }

        public void Refresh()
        {
            // Setting null first is needed because assigning the same list instance again is not a
            // property change, and the ListView would not reload its rows.
            listPembinaanAgen.ItemsSource = null;
            listPembinaanAgen.ItemsSource = DataSource;
        }

        private void ListPembinaanAgen_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting null raises ItemSelected once more with a null item, which only clears the
            // selection again.
            listPembinaanAgen.SelectedItem = null;
        }
    }

    /// <summary>
    /// One list row: icon, title and description, plus View and Video buttons that act on the row's
    /// BindingContext.
    /// </summary>
    public class ListPembinaanAgen : ViewCell
    {
        Image img;
        Label lblJudul, lblDeskripsi;
        Button btnView;
        Button btnYoutube;
        protected override void OnAppearing()
        {
            // Labels, icon and Video visibility are filled here on each appearance, because the
            // constructor runs before BindingContext is set.
            var model = BindingContext as DataPembinaanAgen;
            if (model != null)
            {
                lblJudul.Text = model.JUDUL;
                lblDeskripsi.Text = model.KETERANGAN;
                // DETAIL, ATTACHMENT and TAB share the attachment icon; a TIPE outside these cases
                // keeps whatever image the cell already had.
                switch (model.TIPE)
                {
                    case TipePembinaanAgen.PDF:
                        img.Source = "pdf.png";
                        break;
                    case TipePembinaanAgen.DETAIL:
                        img.Source = "attachment.png";
                        break;
                    case TipePembinaanAgen.ATTACHMENT:
                        img.Source = "attachment.png";
                        break;
                    case TipePembinaanAgen.POWERPOINT:
                        img.Source = "ppt.png";
                        break;

                    case TipePembinaanAgen.TAB:
                        img.Source = "attachment.png";
                        break;
                }

                // Both branches set visibility, so a reused cell does not keep the Video button
                // from an earlier row.
                if(model.AVAIABLE_VIDEO)
                {
                    btnYoutube.IsVisible = true;
                } else
                {
                    btnYoutube.IsVisible = false;
                }
            }
            base.OnAppearing();
        }
        public ListPembinaanAgen()
        {
            // Icon is fixed at 32×32; text and button sizes follow App.RatioTextSize.
            img = new Image { WidthRequest = 32, HeightRequest = 32 };
            lblJudul = new Label { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblDeskripsi = new Label { TextColor = Color.Gray, FontSize = App.RatioTextSize };
            btnView = new Button()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "View",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = App.RatioTextSize,
            };
            btnView.Clicked += BtnView_Clicked;

            btnYoutube = new Button()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Video",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = App.RatioTextSize,
            };
            btnYoutube.Clicked += BtnYoutube_Clicked;

            // Three columns: the icon, a stack of title and description that fills the spare
            // width, and the buttons stacked at the end.
            var view = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
					new StackLayout
					{
						Children = {
							img
						}
					},
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10,0,0,0),
                        Children = {
                            lblJudul,
                            lblDeskripsi
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children = { btnView,btnYoutube}
                    }
				}
            };

            View = view;
        }

        /// <summary>
        /// Opens URL_VIDEO through Device.OpenUri, so the link leaves the app for whatever handles
        /// it on the device.
        /// </summary>
        private void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            var model = BindingContext as DataPembinaanAgen;
            if (model != null)
            {
                lblJudul.Text = model.JUDUL;
                lblDeskripsi.Text = model.KETERANGAN;

                Device.OpenUri(new Uri(model.URL_VIDEO));
            }
        }

        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            // Every action uses App.PageHome for alerts and modal pushes, not this cell's page.
            var model = BindingContext as DataPembinaanAgen;
            if (model != null)
            {
                lblJudul.Text = model.JUDUL;
                lblDeskripsi.Text = model.KETERANGAN;
                switch (model.TIPE)
                {
                    case TipePembinaanAgen.PDF:
                        var _int = 0;
                        try
                        {
                            // PATH names a bundled asset; its stream is copied into memory and
                            // passed with a PDF MIME type to the platform ISave service, which
                            // decides how the file is written and opened.
                            var __stream = await DependencyService.Get<ILoadAsset>().LoadStreamAsync(model.PATH);
                            var ms = new MemoryStream();
                            __stream.CopyTo(ms);
                            await DependencyService.Get<ISave>().Save(model.PATH, "application/pdf", ms);
                            ms.Dispose();
                            __stream.Dispose();
                        }
                        catch
                        {
                            // Any failure in load, copy or save, such as a missing asset, only
                            // raises the flag; the alert is then shown once after the try block.
                            _int = 1;
                        }
                        if (_int == 1)
                        {
                            await App.PageHome.DisplayAlert("Pembinaan", "Failed to open document or File Not Found.", "Ok");
                        }
                        break;
                    case TipePembinaanAgen.POWERPOINT:
                        var _int_ppt = 0;
                        try
                        {
                            var stream_ppt = await DependencyService.Get<ILoadAsset>().LoadStreamAsync(model.PATH);
                            var ms = new MemoryStream();
                            stream_ppt.CopyTo(ms);
                            // Same path as PDF but with "application/ppt" as the MIME type.
                            await DependencyService.Get<ISave>().Save(model.PATH, "application/ppt", ms);
                            ms.Dispose();
                            stream_ppt.Dispose();
                        }
                        catch
                        {
                            _int_ppt = 1;
                        }
                        if (_int_ppt == 1)
                        {
                            await App.PageHome.DisplayAlert("Pembinaan", "Failed to open document or File Not Found.", "Ok");
                        }
                        break;

                    case TipePembinaanAgen.ATTACHMENT:
                        // ATTACHMENT entries are not opened at all, and the failure alert is
                        // always shown.
                        await App.PageHome.DisplayAlert("Pembinaan", "Failed to open document or File Not Found.", "Ok");
                        break;
                    case TipePembinaanAgen.DETAIL:
                        // The new page's constructor first loads the default list and runs its own
                        // login check; DataSource is then replaced with model.DETAIL, and Refresh
                        // rebinds it.
                        var page = new PembinaanAgen();
                        var nav = new NavigationPage(page);
                        page.DataSource = model.DETAIL;
                        page.Refresh();
                        nav.Title = "Pembinaan - " + model.JUDUL;
                        nav.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                        break;

                    case TipePembinaanAgen.TAB:
                        // TAB opens FormSimulasiIlustrasi in its own NavigationPage, titled with
                        // the entry's JUDUL.
                        var navTab = new NavigationPage(new FormSimulasiIlustrasi());
                        navTab.Title = "Pembinaan - " + model.JUDUL;
                        navTab.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navTab, true);
                        break;

                }
            }
        }
    }
}
