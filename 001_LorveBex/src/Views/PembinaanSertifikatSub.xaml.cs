/*
 * Lists the sub-items of one certificate entry and reacts to the server's status replies. The
 * constructor hides the navigation chrome, wires the back area to pop this modal page, and starts
 * InitData without awaiting it. InitData requests the SERTIFIKAT items under the parent id and
 * fills the ListView with PembinaanSertifikatSubViewCell rows. For a server message or an empty
 * result it alerts and closes the page; for any other status it clears the login through
 * IsServiceStop. Refresh lets a caller swap in a new item list later.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EAF.Utils;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;

namespace LorveBex.Views
{
	public partial class PembinaanSertifikatSub : ContentPage
	{
        /// <summary>
        /// Starts empty in the constructor; InitData fills it only while it is still empty, and
        /// Refresh replaces it.
        /// </summary>
        List<DataPembinaanAuto> DataSource;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only on Android with an OS major version of 15 or higher is the content pushed below
            // the status bar.
            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 15)
            {
                // Falls back to 24 when no IStatusBarService is registered.
                var statusBarHeight = DependencyService
                    .Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;

                // A top padding of 10 or more counts as already applied, so later appearances
                // leave it alone; applying it also zeroes the left, right and bottom padding.
                if (this.Padding.Top < 10)
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);

            }
        }

        public PembinaanSertifikatSub(int parentid)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var btnbackR = new TapGestureRecognizer();
            btnbackR.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(btnbackR);
            DataSource = new List<DataPembinaanAuto>();
            getdata(parentid);
        }

        public async Task getdata(int parentid)
        {
            await InitData(parentid);
        }

        public async Task InitData(int parentid)
        {
            bool ListData = false;
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            var http = new HttpRequest();
            ModelPembinaan data = await http.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "PEMBINAANSUB", string.Format("Token={0}&jenis={1}&idparent={2}",
                App.CurrentUser.TOKEN, "SERTIFIKAT", parentid), typeof(ModelPembinaan)) as ModelPembinaan;
            if (data != null)
            {
                // Any item at all counts as success, and the status is not checked then.
                if (data.DATA.Count > 0)
                {
                    ListData = true;
                }
                else
                {
                    // The "Token Not Valid." message is excluded here and falls to the last branch
                    // instead of being shown.
                    if (data.STATUS == 2 && data.MESSAGE != "Token Not Valid.")
                    {
                        await App.PageHome.DisplayAlert("3iWellario", data.MESSAGE, "Ok");
                        App.PageHome.HideDialog();
                        await this.Navigation.PopModalAsync();
                        return;
                    }
                    else if (data.STATUS == 1)
                    {
                        await App.PageHome.DisplayAlert("3iWellario", "Anda belum mempunyai sertifikat", "Ok");
                        App.PageHome.HideDialog();
                        await this.Navigation.PopModalAsync();
                        return;
                    }
                    else
                    {
                        // Reached for a rejected token or any status other than 1 and 2; ListData
                        // stays false, so after IsServiceStop the list is hidden and the dialog
                        // closed below.
                        App.Page = this;
                        App.CurrentUser = null;
                        IsServiceStop();
                       
                    }
                }
            }

            // When data is null the list is hidden too and the page stays open with no alert.
            if (ListData)
            {
                // A list already set, for example by Refresh, is kept instead of being
                // overwritten.
                if (DataSource.Count == 0)
                {
                    DataSource = data.DATA;
                }
                listPembinaanSertifikat.ItemsSource = DataSource;
                listPembinaanSertifikat.SeparatorVisibility = SeparatorVisibility.Default;
                listPembinaanSertifikat.SeparatorColor = Color.Silver;
                listPembinaanSertifikat.IsPullToRefreshEnabled = false;
                listPembinaanSertifikat.HasUnevenRows = true;
                listPembinaanSertifikat.ItemTemplate = new DataTemplate(typeof(PembinaanSertifikatSubViewCell));
                listPembinaanSertifikat.EndRefresh();
            }
            else
            {
                listPembinaanSertifikat.IsVisible = false;
            }
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// With the background service running the user is only told to log out; otherwise the
        /// local user and table rows are deleted, user.json is saved with an empty TOKEN,
        /// TABLE_STATERKIT and TABLE_TRANSAKSI_STATERKIT are reset, and LogIn becomes the root. The
        /// alerts are not awaited, so the cleanup runs while they are still on screen.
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

                App.CARDatabase.Connection.DeleteAll<Users>();
                App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");
                App.TABLE_STATERKIT = new List<TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                LogIn login = new LogIn();
                Device.BeginInvokeOnMainThread(() =>
                {
                    // LogIn is inserted below the current root and everything above it is popped,
                    // leaving LogIn as the root; this runs on the main thread because it changes
                    // the UI.
                    this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                    this.Navigation.PopToRootAsync();
                });
            }
        }

        public void Refresh(List<DataPembinaanAuto> Data)
        {
            // Clearing ItemsSource first makes the ListView rebind even when Data is the list
            // instance already shown.
            listPembinaanSertifikat.ItemsSource = null;
            listPembinaanSertifikat.ItemsSource = Data;
            DataSource = Data;
        }
    }
}
