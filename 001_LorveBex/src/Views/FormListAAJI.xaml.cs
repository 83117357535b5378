/*
 * Builds a menu page with two rows, bound to listAAJI and drawn by ListBarisAAJI cells. The
 * constructor hides the navigation bar, wires the back tap, fills DataSource and then starts
 * getCek. getCek checks the session with the User REST service. If the session is gone, it clears
 * the current user and, unless App.SERVICE_IS_RUNNING is set, wipes local data and makes LogIn the
 * root page. Each cell's View button opens a modal page on App.PageHome, chosen by the row's TIPE
 * and, for DAFTAR, by the user's access level and SPK agreement state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EAF.Utils;
using LorveBex;
using System.Net.Http;
using LorveBex.Utils;
using Tables = LorveBex.Utils.Tables;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;

using ImageTools.IO.Png;
using ImageTools.IO.Bmp;
using ImageTools.IO.Jpeg;
using ImageTools.IO.Gif;
using System.Net.Http.Headers;

namespace LorveBex.Views
{
	public partial class FormListAAJI : ContentPage
    {
        /// <summary>
        /// These rows are bound to listAAJI. Refresh rebinds this same list, so rows added later
        /// only show after Refresh.
        /// </summary>
        public List<DataListAAJI> DataSource;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only Android at major OS version 15 or above gets top padding. It uses the status
            // bar height, or 24 when no IStatusBarService is registered or it returns null. The
            // Padding.Top < 10 check keeps later appearances from changing padding that is already
            // set.
            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                var service = DependencyService.Get<IStatusBarService>();
                int statusBarHeight = service?.GetStatusBarHeight() ?? 24;

                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        public FormListAAJI ()
		{
			InitializeComponent();

			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasBackButton(this, false);
			// With the navigation bar hidden, the XAML header's btnBack is the on-screen way to
			// leave.
			NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            TapGestureRecognizer btnBack_tap = new TapGestureRecognizer();
            btnBack_tap.Tapped += (s, e) =>
            {
                // Closes the page by popping the modal stack, as OnBackButtonPressed also does.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(btnBack_tap);

            listAAJI.HasUnevenRows = true;
            listAAJI.SeparatorVisibility = SeparatorVisibility.Default;
            listAAJI.SeparatorColor = Color.Silver;
            // Each row gets a new ListBarisAAJI, which reads its DataListAAJI from BindingContext.
            listAAJI.ItemTemplate = new DataTemplate(typeof(ListBarisAAJI));
            listAAJI.ItemSelected += ListAAJI_ItemSelected;

            DataSource = new List<DataListAAJI>();
            DataSource.Add(new DataListAAJI() { JUDUL = "Pendaftaran AAJI", KETERANGAN = "Fasilitas untuk pendaftaran sertifikasi AAJI", TIPE = TipeListAAJI.DAFTAR });
            DataSource.Add(new DataListAAJI() { JUDUL = "CPD", KETERANGAN = "Fasilitas untuk download modul CPD", TIPE = TipeListAAJI.CPD });

            listAAJI.ItemsSource = DataSource;
            // Not awaited, so the constructor returns before the reply, and any alert or
            // navigation happens later.
            getCek();
        }

        /// <summary>
        /// Sends the current TOKEN and USERID to "ceklogin". On a "0" reply it shows an alert and
        /// either stops there or resets local state and goes to login.
        /// </summary>
        public async Task getCek()
        {
            var request = new EAF.Utils.HttpRequest();
            string personalCode = (await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string);

            // Only the exact string "0" acts. Any other reply, null included, leaves the page as
            // it is.
            if (personalCode == "0")
            {
                App.Page = this;

                App.CurrentUser = null;
                // While the service flag is set, only the alert shows. CurrentUser is already
                // null, but tables, files and navigation stay as they are.
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                    return;
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                    // Empties all five local tables, so the next login starts from no stored user,
                    // registration, network or starter-kit data.
                    App.CARDatabase.Connection.DeleteAll<Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<Tables.TableTransaksiStaterKit>();

                    // Overwrites user.json with a Users record whose TOKEN is empty.
                    ServiceWellario.SaveFile(new Tables.Users() { TOKEN = "" }, "user.json");

                    // Resets the in-memory starter-kit lists to match the emptied tables.
                    App.TABLE_STATERKIT = new List<Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<Tables.TableTransaksiStaterKit>();

                    LogIn _PageLogIn = new LogIn();

                    // Navigation changes the UI, so it runs on the main thread. LogIn is inserted
                    // before the current root and PopToRootAsync then pops down to it, so LogIn
                    // ends up as the new root.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.Navigation.InsertPageBefore(_PageLogIn, this.Navigation.NavigationStack[0]);
                        this.Navigation.PopToRootAsync();
                    });
                }
            }

            return;
        }

        /// <summary>
        /// Setting ItemsSource to null first makes the ListView rebuild its rows, even though the
        /// same list instance is set again.
        /// </summary>
        public void Refresh()
        {
            listAAJI.ItemsSource = null;
            listAAJI.ItemsSource = DataSource;
        }

        private void ListAAJI_ItemSelected(Object sender, SelectedItemChangedEventArgs e)
        {
            // Clears the selection so no row stays highlighted. This raises ItemSelected again
            // with null, which just sets null once more.
            listAAJI.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            // Returning true stops the platform's default back handling after the modal pop.
            return true;
        }
    }

    /// <summary>
    /// Row cell built in code. It has four horizontal columns: icon, title and description, a
    /// hidden image, and a View button.
    /// </summary>
    public class ListBarisAAJI : ViewCell
    {
        Image img;
        Label lblJudul, lblDeskripsi;
        Button btnView;
        Image ImgExc;
        protected override void OnAppearing()
        {
            // Labels and icon are refilled from BindingContext each time the cell appears. If the
            // context is not a DataListAAJI, nothing is changed.
            DataListAAJI dt = this.BindingContext as DataListAAJI;

            if(dt != null)
            {
                lblJudul.Text = dt.JUDUL;
                lblDeskripsi.Text = dt.KETERANGAN;

                switch (dt.TIPE)
                {
                    case TipeListAAJI.DAFTAR:
                        // Both row types currently use the same icon.
                        img.Source = "attachment.png";
                        break;

                    case TipeListAAJI.CPD:
                        img.Source = "attachment.png";
                        break;
                }
            }

            base.OnAppearing();
        }
        public ListBarisAAJI()
        {
            img = new Image() { WidthRequest = 32, HeightRequest = 32 };
            lblJudul = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblDeskripsi = new Label() { TextColor = Color.Gray, FontSize = App.RatioTextSize };
            // Button colour and size are fixed; only FontSize follows App.RatioTextSize.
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

            ImgExc = new Image() { Source = "aaji_ex.png", IsVisible = false };

            StackLayout layoutMain = new StackLayout()
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new StackLayout()
                    {
                        Children =
                        {
                            img
                        }
                    },
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10, 0, 0, 0),
                        Children =
                        {
                            lblJudul,
                            lblDeskripsi
                        }
                    },
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            ImgExc
                        }
                    },
                    new StackLayout()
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

            View = layoutMain;
        }

        /// <summary>
        /// Works from the row's BindingContext and pushes its page modally on App.PageHome, not on
        /// this list's page.
        /// </summary>
        async void BtnView_Clicked(object sender, EventArgs e)
        {
            DataListAAJI dt = this.BindingContext as DataListAAJI;
            if(dt != null)
            {
                lblJudul.Text = dt.JUDUL;
                lblDeskripsi.Text = dt.KETERANGAN;

                switch(dt.TIPE)
                {
                    case TipeListAAJI.DAFTAR:
                        // With no logged-in user, the tap does nothing.
                        if (App.CurrentUser == null)
                            return;
                        // Users with AKSES_USER equal to 1 get an alert on the home page and no
                        // navigation.
                        if (App.CurrentUser.AKSES_USER == 1)
                        {
                            await App.PageHome.DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                            return;
                        }

                        var request = new HttpRequest();
                        // Asks "CekSetujuSPK" for this user. If setuju_1 is 0, FormSPKOnlineSatu
                        // opens; otherwise FormDaftarAgenAASI(true) opens.
                        SPKOnline result = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CekSetujuSPK", string.Format("UserId={0}", App.CurrentUser.USERID), typeof(SPKOnline)) as SPKOnline;
                        if (result != null)
                        {
                            if (result.setuju_1 == 0)
                            {
                                var pageSPKOnline = new NavigationPage(new FormSPKOnlineSatu());
                                // Title is the row's JUDUL with a prefix, e.g. "Customer Service -
                                // Pendaftaran AAJI".
                                pageSPKOnline.Title = "Customer Service - " + dt.JUDUL;
                                pageSPKOnline.BarTextColor = Color.White;
                                await App.PageHome.Navigation.PushModalAsync(pageSPKOnline, true);
                            }
                            else
                            {
                                var pageDaftarAgen = new NavigationPage(new FormDaftarAgenAASI(true));
                                pageDaftarAgen.Title = "Customer Service - " + dt.JUDUL;
                                pageDaftarAgen.BarTextColor = Color.White;
                                await App.PageHome.Navigation.PushModalAsync(pageDaftarAgen, true);
                            }
                        }
                        else
                        {
                            // A null result takes the same path as setuju_1 == 0.
                            var pageSPKOnline = new NavigationPage(new FormSPKOnlineSatu());
                            pageSPKOnline.Title = "Customer Service - " + dt.JUDUL;
                            pageSPKOnline.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(pageSPKOnline, true);
                        }
                        break;

                    case TipeListAAJI.CPD:
                        // CPD skips the user and access checks and opens FormCPDAwal directly.
                        var pageLst = new NavigationPage(new FormCPDAwal());
                        pageLst.Title = "Customer Service - " + dt.JUDUL;
                        pageLst.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(pageLst, true);
                        break;
                }
            }
        }

    }
}
