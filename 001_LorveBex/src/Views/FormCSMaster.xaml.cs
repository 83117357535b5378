/*
 * Shows a menu of six customer-service entries and checks whether the current login session is
 * still valid. Each entry is drawn by a ListCS cell, whose View button opens a modal page chosen
 * by the entry's TipeCS. The constructor builds the list and starts getCek without waiting for it.
 * If the server answers "0", getCek clears App.CurrentUser and, unless App.SERVICE_IS_RUNNING is
 * set, wipes local tables and returns to a LogIn page. For the AAJI entry, the cell asks the
 * server for a badge count and shows an indicator image when the count is not "0".
 */
using LorveBex.Utils;
using EAF.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    /// <summary>
    /// Data for one row. This page sets only JUDUL, KETERANGAN and TIPE, and TIPE decides the icon,
    /// the badge check and the page that opens.
    /// </summary>
    public class DataCs
    {
        public TipeCS TIPE { get; set; }
        public string JUDUL { get; set; }
        public string KETERANGAN { get; set; }
        public Page PAGE { get; set; }
        public List<DataCs> DETAIL { get; set; }
    }

	public partial class FormCSMaster : ContentPage
	{
        /// <summary>
        /// Kept as a field so Refresh can rebind this same list.
        /// </summary>
        public List<DataCs> DataSource;
        /// <summary>
        /// Only on Android with OS major version 15 or later, the page is pushed below the status
        /// bar by giving it top padding equal to the bar's height.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == "Android" && DeviceInfo.Version.Major >= 15)
            {
                // If no IStatusBarService is registered, Get returns null and the height falls
                // back to 24.
                int statusBarHeight = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // The padding is set only while the top is under 10, so a padding already applied
                // or set elsewhere is kept on later appearances.
                if (this.Padding.Top < 10) this.Padding = new Thickness(0, statusBarHeight, 0, 0);
            }
        }
        /// <summary>
        /// The navigation bar and its back button are hidden, so btnBack and the hardware back key
        /// are the ways to close this modal page.
        /// </summary>
        public FormCSMaster ()
		{
			InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The header size scales a base of 20 by App.PixelRatioTextSize.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);

            listCS.HasUnevenRows = true;
            listCS.SeparatorVisibility = SeparatorVisibility.Default;
            listCS.SeparatorColor = Color.Silver;
            // Each row gets its own ListCS cell, which reads its DataCs from BindingContext.
            listCS.ItemTemplate = new DataTemplate(typeof(ListCS));
            listCS.ItemSelected += ListCS_ItemSelected;

            // The order of these Add calls is the order the rows appear.
            DataSource = new List<DataCs>();

            DataSource.Add(new DataCs() { JUDUL = "Customer Care", KETERANGAN = "Fasilitas untuk bertanya langsung ke Contoso", TIPE = TipeCS.CS });
            DataSource.Add(new DataCs() { JUDUL = "Sertifikasi AAJI", KETERANGAN = "Pendaftaran Sertifikasi AAJI", TIPE = TipeCS.AAJI });
            DataSource.Add(new DataCs() { JUDUL = "Sertifikasi AASI", KETERANGAN = "Pendaftaran Sertifikasi AASI", TIPE = TipeCS.AASI });
            DataSource.Add(new DataCs() { JUDUL = "Status Pengiriman Polis", KETERANGAN = "Berisi keterangan Status Pengiriman Polis", TIPE = TipeCS.POLIS });
            DataSource.Add(new DataCs() { JUDUL = "FAQ", KETERANGAN = "Berisi pertanyaan umum dan sering ditanyakan", TIPE = TipeCS.FAQ });
            DataSource.Add(new DataCs() { JUDUL = "Surat Pernyataan Pajak", KETERANGAN = "Berisi Surat Pernyataan Pajak", TIPE = TipeCS.PAJAK });

            listCS.ItemsSource = DataSource;

            // Not awaited, so the list is shown while the session check is still running.
            getCek();
        }

        /// <summary>
        /// Sends the stored token and user id to "ceklogin" and reads the reply as a string.
        /// </summary>
        public async Task getCek()
        {
            HttpRequest req = new HttpRequest();
            var response = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin", "token=" + App.CurrentUser.TOKEN + "&userid=" + App.CurrentUser.USERID, typeof(string)) as string;
            // Only the exact string "0" ends the session. Any other reply, or null when the result
            // is not a string, leaves the user signed in.
            if (response == "0") //User Telah Login Di perangkat lain
            {
                // App.CurrentUser is cleared before either alert, so both branches leave no
                // current user.
                App.Page = this;
                App.CurrentUser = null;
                // While the background service is running, the user is only asked to log out, and
                // no local data is removed.
                if (App.SERVICE_IS_RUNNING)
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                    // Removes the local rows for users, registrations, network, starter kits and
                    // starter-kit transactions.
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();

                    // Overwrites user.json with a user whose token is empty.
                    ServiceWellario.SaveFile(new Utils.Tables.Users() { TOKEN = "" }, "user.json");
                    // The in-memory starter-kit caches are emptied so they match the cleared
                    // tables.
                    App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();

                    var login = new LogIn();
                    // Navigation must run on the UI thread. LogIn is inserted at index 0, so
                    // PopToRootAsync lands on it and removes every page above it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                        this.Navigation.PopToRootAsync();
                    });
                }
            }
        }

        /// <summary>
        /// Setting ItemsSource to null first makes the ListView rebuild its rows. Assigning the
        /// same list reference again would not.
        /// </summary>
        public void Refresh()
        {
            listCS.ItemsSource = null;
            listCS.ItemsSource = DataSource;
        }

        /// <summary>
        /// Clears the selection at once so rows never stay highlighted. Actions start from each
        /// row's View button, not from selecting the row.
        /// </summary>
        private void ListCS_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            listCS.SelectedItem = null;
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled after the modal is popped.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            return true;
        }
    }

    /// <summary>
    /// A row with an icon, the title and description, a hidden indicator image and a View button.
    /// </summary>
    public class ListCS : ViewCell
    {
        Image img, ImgExc;
        Label lblJudul, lblDeskripsi;
        Button btnView;

        /// <summary>
        /// Refreshes the texts and icon each time the cell appears. Every listed type currently
        /// maps to the same image. UPDATEDATA is not among the entries the page adds.
        /// </summary>
        protected override void OnAppearing()
        {            
            var item = BindingContext as DataCs;
            if (item != null)
            {
                lblJudul.Text = item.JUDUL;
                lblDeskripsi.Text = item.KETERANGAN;

                switch (item.TIPE)
                {
                    case TipeCS.FAQ:
                        img.Source = "attachment.png";
                        break;
                    case TipeCS.CS:
                        img.Source = "attachment.png";
                        break;
                    case TipeCS.AAJI:
                        img.Source = "attachment.png";
                        break;
                    case TipeCS.AASI:
                        img.Source = "attachment.png";
                        break;
                    case TipeCS.POLIS:
                        img.Source = "attachment.png";
                        break;
                    case TipeCS.PAJAK:
                        img.Source = "attachment.png";
                        break;
                    case TipeCS.UPDATEDATA:
                        img.Source = "attachment.png";
                        break;
                }            
            }
            base.OnAppearing();
        }

        public ListCS()
        {
            img = new Image{ WidthRequest = 32, HeightRequest = 32 };

            // Both labels use App.RatioTextSize, and color alone tells the title from the
            // description.
            lblJudul = new Label { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblDeskripsi = new Label { TextColor = Color.Gray, FontSize = App.RatioTextSize };
            
            btnView = new Button {HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Text = "View", BackgroundColor = Color.FromHex("#11C0EC"), BorderRadius = 4, HeightRequest = 42, FontSize = App.RatioTextSize, TextColor = Color.White };
            btnView.Clicked += BtnView_Clicked;

            // Hidden until OnBindingContextChanged finds a non-"0" AAJI badge count.
            ImgExc = new Image { Source = "aaji_ex.png", IsVisible = false };
            
            // Four side-by-side columns: icon, text (which fills the spare width), indicator and
            // button.
            View = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = {                    
                    new StackLayout { Children = { img, } }, 
                    new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical, Padding = new Thickness(10, 0, 0, 0), Children = { lblJudul, lblDeskripsi } },
                    new StackLayout { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Orientation = StackOrientation.Vertical, Children = { ImgExc, } },
                    new StackLayout { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Orientation = StackOrientation.Vertical, Children = { btnView, } }
                }
            };
        }

        /// <summary>
        /// Wraps the page for this row's type in a NavigationPage titled "prefix - JUDUL" and
        /// pushes it modally on App.PageHome's navigation rather than this page's. A type with no
        /// case, such as UPDATEDATA, does nothing.
        /// </summary>
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            var item = BindingContext as DataCs;
            if (item != null)
            {
                lblJudul.Text = item.JUDUL;
                lblDeskripsi.Text = item.KETERANGAN;
                switch (item.TIPE)
                {
                    case TipeCS.FAQ:
                        var form_faqnew = new NavigationPage(new FormFNQNew());
                        form_faqnew.Title = "Customer Service - " + item.JUDUL;
                        form_faqnew.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(form_faqnew);
                        break;
                    case TipeCS.CS:
                        var formawalCS = new NavigationPage(new FormAwalCS());
                        formawalCS.Title = "Customer Service - " + item.JUDUL;
                        formawalCS.BarTextColor = Color.White;                        
                        await App.PageHome.Navigation.PushModalAsync(formawalCS);
                        break;
                    case TipeCS.AAJI:
                        var navAAJI = new NavigationPage(new FormListAAJI());
                        navAAJI.Title = "Sertifikasi AAJI - " + item.JUDUL;
                        navAAJI.BarTextColor = Color.White;
                        // AAJI and AASI ask for an animated push. The other types use the overload
                        // without an animation flag.
                        await App.PageHome.Navigation.PushModalAsync(navAAJI, true);
                        break;
                    case TipeCS.AASI:
                        var navAASI = new NavigationPage(new FormListAASI());
                        navAASI.Title = "Sertifikasi AASI - " + item.JUDUL;
                        navAASI.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navAASI, true);
                        break;
                    case TipeCS.POLIS:
                        var form_pengirimanPolis = new NavigationPage(new FormPengirimanPolis());
                        form_pengirimanPolis.Title = "Customer Service - " + item.JUDUL;
                        form_pengirimanPolis.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(form_pengirimanPolis);
                        break;
                    case TipeCS.PAJAK:
                        var form_pajakAwal = new NavigationPage(new FormSuratPernyataanPajak());
                        form_pajakAwal.Title = "Customer Service - " + item.JUDUL;
                        form_pajakAwal.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(form_pajakAwal);
                        break;
                }
            }
        }

        /// <summary>
        /// Runs when the ListView gives this cell its item. Every listed case sets ImgExc, so
        /// visibility follows the current item rather than a previous one.
        /// </summary>
        protected override async void OnBindingContextChanged()
        {
            // The base call comes first, so the new BindingContext is in place before it is read.
            base.OnBindingContextChanged();

            var item = BindingContext as DataCs;
            if (item != null)
            {
                lblJudul.Text = item.JUDUL;
                lblDeskripsi.Text = item.KETERANGAN;
                switch (item.TIPE)
                {
                    case TipeCS.FAQ:                        
                        ImgExc.IsVisible = false;                        
                        break;
                    case TipeCS.CS:
                        ImgExc.IsVisible = false;
                        break;
                    case TipeCS.AAJI:
                        HttpRequest reqAAJI = new HttpRequest();
                        // Asks "JmlBadgeAAJI" for this user. A reply of "3" shows the indicator,
                        // while "0" hides it. Null also shows it, because it differs from "0".
                        var finAAJI = await reqAAJI.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "JmlBadgeAAJI", "UserId=" + App.CurrentUser.USERID, typeof(string)) as string;
                        if(finAAJI != "0")
                            ImgExc.IsVisible = true;
                        else
                            ImgExc.IsVisible = false;
                        break;
                    case TipeCS.AASI:
                        ImgExc.IsVisible = false;
                        break;
                    case TipeCS.POLIS:                        
                        ImgExc.IsVisible = false;                        
                        break;
                    case TipeCS.PAJAK:
                        ImgExc.IsVisible = false;                        
                        break;
                }                
            }
        }
    }
}
