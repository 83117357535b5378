/*
 * Shows a list page that, in the code here, holds one fixed entry drawn by PembinaanAgenSViewCell
 * rows, with its own back button that closes the modal page. The constructor builds the header and
 * back handling, then runs InitData to fill DataSource and set up the list. OnAppearing adds a
 * status-bar top inset on newer Android. IsServiceStop handles a session used on another device by
 * wiping local tables and the saved user and returning to LogIn. Refresh swaps in a new list.
 */
using System;
using Xamarin.Forms;
using LorveBex.Models;
using EAF.Utils;
using static LorveBex.Utils.ServiceWellario;
using LorveBex.Utils;
using Syncfusion.SfChart.XForms;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using LorveBex.Utils.Tables;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Essentials;

namespace LorveBex.Views
{
	public partial class LoyaltyProgram : ContentPage
	{
        /// <summary>
        /// Backing list for listPembinaanAgen; InitData appends to it and Refresh replaces it.
        /// </summary>
        List<DataPembinaanAuto> DataSource;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // On Android major version 15 or higher the page pushes its content below the status
            // bar; 24 is used when no IStatusBarService is registered.
            if (Device.RuntimePlatform == Device.Android &&
                DeviceInfo.Version.Major >= 15)
            {
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // Only a top padding under 10 is replaced, so a page that already got the inset
                // (for example Top 24) keeps it on later appearances; left and right padding are
                // set to 0.
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(
                        0,
                        statusBarHeight,
                        0,
                        0
                    );
                }
            }
        }

        public LoyaltyProgram ()
        {
			InitializeComponent ();

            // The system bar and back button are hidden, so btnBack is the only way back offered
            // by this page.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var tapGestureRecognizerBack = new TapGestureRecognizer();
            // Back pops the modal stack, so it works when the page was shown with PushModalAsync.
            tapGestureRecognizerBack.Tapped += (s, e) => {
                this.Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizerBack);

            // Must exist before getdata, because InitData adds to it.
            DataSource = new List<DataPembinaanAuto>();
            
            // InitData has no await, so the whole load runs synchronously inside the constructor.
            getdata();            
        }

        public async Task getdata()
        {
            await InitData();
        }

        public async Task InitData()
        {
            // ShowDialog and HideDialog at the end bracket the load on App.PageHome.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            // A fixed entry; each call to InitData appends another copy.
            DataSource.Add(new DataPembinaanAuto()
            {
                TITLE = "Kontes Umroh",
                DESC = "Periode Kontes: Oktober 2022 s.d September 2023"
            });

            listPembinaanAgen.ItemsSource = DataSource;

            listPembinaanAgen.SeparatorVisibility = SeparatorVisibility.Default;
            listPembinaanAgen.SeparatorColor = Color.Silver;
            listPembinaanAgen.IsPullToRefreshEnabled = false;
            listPembinaanAgen.HasUnevenRows = true;
            // Each row is built from PembinaanAgenSViewCell.
            listPembinaanAgen.ItemTemplate = new DataTemplate(typeof(PembinaanAgenSViewCell));

            // Ends any refresh indicator; pull-to-refresh is turned off just above.
            listPembinaanAgen.EndRefresh();

            App.PageHome.HideDialog();
        }

        public void IsServiceStop()
        {
            // While App.SERVICE_IS_RUNNING is true, only the logout alert is shown and nothing is
            // cleared. DisplayAlert is not awaited, so the wipe below runs while the alert is
            // open.
            if (App.SERVICE_IS_RUNNING)
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                return;
            }
            else
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
            }
            // Clears five local tables, overwrites user.json with a user whose TOKEN is empty and
            // resets the two in-memory starter-kit lists.
            App.CARDatabase.Connection.DeleteAll<Users>();
            App.CARDatabase.Connection.DeleteAll<TableDaftar>();
            App.CARDatabase.Connection.DeleteAll<TableJaringan>();
            App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
            App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
            SaveFile(new LorveBex.Utils.Tables.Users() { TOKEN = "" }, "user.json");
            App.TABLE_STATERKIT = new List<TableStaterKit>();
            App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

            LogIn login = new LogIn();
            // LogIn is inserted before the current root and the stack is popped to it, making
            // LogIn the new root of this navigation stack.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                this.Navigation.PopToRootAsync();
            });
        }

        public void Refresh(List<DataPembinaanAuto> Data)
        {
            // Setting null first makes the list rebind even when Data is the same instance already
            // shown.
            listPembinaanAgen.ItemsSource = null;
            listPembinaanAgen.ItemsSource = Data;
            DataSource = Data;
        }

    }
}
