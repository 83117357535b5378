/*
 * Lists the agent's certificate records. The constructor sets up the header and the back tap, then
 * starts getdata, which runs InitData. InitData fetches PEMBINAAN records of jenis SERTIFIKAT with
 * the current token. It then either binds them to listPembinaanSertifikat or, when there are none,
 * closes the page or treats the session as lost through IsServiceStop. DataSource holds the rows
 * on display and is shared by InitData and Refresh.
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
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PembinaanSertifikat : ContentPage
    {
        public PembinaanSertifikat()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            this.lblHeaderMenu.FontSize = ((App.PixelRatioTextSize) * 20f);
            layoutBack.IsVisible = true;
            TapGestureRecognizer TapViewBack = new TapGestureRecognizer();
            TapViewBack.Tapped += (object s, EventArgs e) => { this.Navigation.PopModalAsync(); };
            btnBack.GestureRecognizers.Add(TapViewBack);
            // DataSource starts empty, so the first successful load in InitData takes the server
            // list.
            this.DataSource = new List<DataPembinaanAuto>();
            // The task from getdata is not awaited, so the constructor returns while loading goes
            // on behind the wait dialog.
            getdata();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                int height = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, height, 0, 0);
                }
            }
        }

        private List<DataPembinaanAuto> DataSource = new List<DataPembinaanAuto>();

        public async Task getdata()
        {
            await InitData();
        }

        public async Task InitData()
        {
            bool ListData = false;
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest APIService = new HttpRequest();
            ModelPembinaan bindPembinaanAgen = await APIService.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "PEMBINAAN",
                        string.Format("Token={0}&jenis={1}", new object[] { App.CurrentUser.TOKEN, "SERTIFIKAT",""}), typeof(ModelPembinaan)) as ModelPembinaan;

            if (bindPembinaanAgen != null)
            {
                // Any rows at all cause the list to be shown, whatever STATUS says; DATA is read
                // before STATUS.
                if (bindPembinaanAgen.DATA.Count > 0)
                {
                    ListData = true;
                }
                else
                {
                    // Status 2 is shown and closes the page unless its message is "Token Not
                    // Valid."; in that case it falls through to the lost-session branch.
                    if (bindPembinaanAgen.STATUS == 2 && bindPembinaanAgen.MESSAGE != "Token Not Valid.")
                    {
                        await App.PageHome.DisplayAlert("renlaVan", bindPembinaanAgen.MESSAGE, "Ok");
                            App.PageHome.HideDialog();
                            await Navigation.PopModalAsync();
                        return;
                    }
                    else if (bindPembinaanAgen.STATUS == 1)
                    {
                            await App.PageHome.DisplayAlert("renlaVan", "Anda belum mempunyai sertifikat", "Ok");

                        App.PageHome.HideDialog();
                        await Navigation.PopModalAsync();
                    }
                    else
                    {
                        // Any other status is handled as a lost session: the user is cleared and
                        // IsServiceStop chooses between a logout prompt and a full local wipe.
                        App.Page = this;
                        App.CurrentUser = null;
                        IsServiceStop();
                    }
                }
            }

            if (ListData)
            {
                // Server rows are taken only while DataSource is empty, so rows already set by
                // Refresh are kept.
                if (DataSource.Count == 0)
                {
                    DataSource = bindPembinaanAgen.DATA;
                }

                listPembinaanSertifikat.ItemsSource = DataSource;
                listPembinaanSertifikat.SeparatorVisibility = SeparatorVisibility.Default;
                listPembinaanSertifikat.SeparatorColor = Color.Silver;
                listPembinaanSertifikat.IsPullToRefreshEnabled = false;
                listPembinaanSertifikat.HasUnevenRows = true;
                // PembinaanSertifikatViewCell builds each row, and rows may differ in height.
                listPembinaanSertifikat.ItemTemplate = new DataTemplate(typeof(PembinaanSertifikatViewCell));
                listPembinaanSertifikat.EndRefresh();
            }
            else
            {
                // Both a null response and a response with no rows leave the list hidden.
                listPembinaanSertifikat.IsVisible = false;
            }

            App.PageHome.HideDialog();
        }

        public void IsServiceStop()
        {
            if (App.SERVICE_IS_RUNNING)
            {
                // DisplayAlert is not awaited, so the cleanup and navigation below run while the
                // alert is still open.
                this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
            }
            else
            {
                this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                App.CARDatabase.Connection.DeleteAll<Users>();
                App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                Utils.ServiceWellario.SaveFile(new Users() { TOKEN = "" }, "user.json");
                App.TABLE_STATERKIT = new List<TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
                var logIn = new LogIn();
                // LogIn becomes the new root and everything above it is popped; this runs on the
                // main thread because it changes navigation.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.InsertPageBefore(logIn, Navigation.NavigationStack[0]);
                    Navigation.PopToRootAsync();
                });
            }
        }

        public void Refresh(List<DataPembinaanAuto> Data)
        {
            // Clearing ItemsSource first makes the list rebind even when the same list instance is
            // passed in.
            listPembinaanSertifikat.ItemsSource = null;
            listPembinaanSertifikat.ItemsSource = Data;
            DataSource = Data;
        }


    }

}
