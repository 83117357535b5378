/*
 * Loads the CPD list from the Agen REST service and shows it in ListViewCPD. While the request
 * runs, a loading indicator and a wait dialog are shown. On failure or an empty result, a message
 * panel with a Retry or Refresh button is shown instead. The constructor sets up the page chrome
 * and back button, then starts getdata, which awaits InitData. A "Token Not Valid." reply sends
 * control to IsServiceStop, which wipes locally stored user data and makes LogIn the root page.
 * Refresh lets other code swap the bound list, and DataSource keeps that list for later loads.
 */
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using EAF.Utils;

namespace LorveBex.Views
{
    public partial class FormCPD : ContentPage
    {
        /// <summary>
        /// Bound list for ListViewCPD; it starts empty in the constructor, InitData fills it only
        /// while it is empty, and Refresh replaces it outright.
        /// </summary>
        List<DataPembinaanAuto> DataSource;
        protected override void OnAppearing()
        {
            base.OnAppearing();
           
        }

        public FormCPD()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // Header size scales with App.PixelRatioTextSize, e.g. a ratio of 1.5 gives 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;

            TapGestureRecognizer tapRecog = new TapGestureRecognizer();
            // Closing with PopModalAsync means this page is expected to be pushed modally.
            tapRecog.Tapped += (s, e) => {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapRecog);
            App.Page = this;
            DataSource = new List<DataPembinaanAuto>();

            // The task is not awaited, so the constructor returns once InitData reaches its first
            // await, and the list is filled after the request completes.
            getdata();
          
            
        }
        public async Task getdata()
        {
            await InitData();
        }
        public async Task InitData()
        {
            NoData.IsVisible = false;
            LayoutIndicator.IsVisible = true;
            ListViewCPD.IsVisible = false;
            bool ListData = false;
            // Every return path below calls HideDialog again, including the token-invalid path,
            // which falls through to the empty-data branch.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest requestBanner = new HttpRequest();
            ModelPembinaan DataResponse = await requestBanner.RequestJSONObject
             (HttpRequest.RESTServices.Agen,
             HttpRequest.METHOD.GET, "PEMBINAAN",
             "Token=" + App.CurrentUser.TOKEN + "&jenis=" + "CPD"
             , typeof(ModelPembinaan)) as ModelPembinaan;
            if (DataResponse != null)
            {
              // A response with at least one item sets ListData; an empty DATA list leaves STATUS
              // and MESSAGE to decide what happens.
              if(DataResponse.DATA.Count >0) { ListData = true; }
                else
                {
                    // Any STATUS 2 message other than the exact token text is shown to the user,
                    // and loading stops here.
                    if (DataResponse.STATUS == 2 && DataResponse.MESSAGE != "Token Not Valid.")
                    {
                        App.PageHome.HideDialog();
                        await App.PageHome.DisplayAlert("3iWellario", DataResponse.MESSAGE, "Ok");
                        return;
                    }
                    else if (DataResponse.MESSAGE == "Token Not Valid.")
                    {
                        // The token-invalid case clears CurrentUser and signs out, then continues
                        // so the no-data panel is shown behind the navigation.
                        App.Page = this;
                        App.CurrentUser = null;
                        IsServiceStop();
                    }
                }
                
                  
            }
            else
            {
                // A null response is treated as a connection failure, so the button is labelled
                // Retry rather than Refresh.
                NoData.IsVisible = true;
                LayoutIndicator.IsVisible = false;
                lblMessage.Text = "Tidak dapat terhubung ke server.";
                btnRefresh.Text = "Retry";
                App.PageHome.HideDialog();
                return;
            }
            if (ListData)
            {
              // Response data is taken only while DataSource is empty, so a list already placed by
              // Refresh is kept and this response is not shown.
              if(DataSource.Count == 0)
                {
                    DataSource = DataResponse.DATA;
                }
                ListViewCPD.ItemsSource = DataSource;
                ListViewCPD.SeparatorVisibility = SeparatorVisibility.Default;
                ListViewCPD.SeparatorColor = Color.Silver;
                ListViewCPD.IsPullToRefreshEnabled = false;
                ListViewCPD.HasUnevenRows = true;
                // Rows are drawn by CPDViewCell; HasUnevenRows lets each cell take its own height.
                ListViewCPD.ItemTemplate = new DataTemplate(typeof(CPDViewCell));
                ListViewCPD.EndRefresh();
                LayoutIndicator.IsVisible = false;
                ListViewCPD.IsVisible = true;
            }
            else
            {
                LayoutIndicator.IsVisible = false;
                ListViewCPD.IsVisible = false;
                NoData.IsVisible = true;
                lblMessage.Text = "Tidak ada data yang dapat ditampilkan.";
                btnRefresh.Text = "Refresh";
            }
            
            App.PageHome.HideDialog();

        }
        /// <summary>
        /// While SERVICE_IS_RUNNING is true, only the logout message is shown and local data stays;
        /// otherwise data is cleared while the unawaited alert is still on screen.
        /// </summary>
        public void IsServiceStop()
        {
            if (App.SERVICE_IS_RUNNING)
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                return;
            }
            else
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
            }
            // Empties these local tables through App.BelmeNex.Connection, then overwrites
            // user.json with a Users object whose TOKEN is blank.
            App.BelmeNex.Connection.DeleteAll<Users>();
            App.BelmeNex.Connection.DeleteAll<TableDaftar>();
            App.BelmeNex.Connection.DeleteAll<TableJaringan>();
            App.BelmeNex.Connection.DeleteAll<TableStaterKit>();
            App.BelmeNex.Connection.DeleteAll<TableTransaksiStaterKit>();
            ServiceWellario.SaveFile(new Users
            {
                TOKEN = ""
            }, "user.json");
            // Resets the in-memory lists that mirror the cleared tables.
            App.TABLE_STATERKIT = new List<TableStaterKit>();
            App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

            LogIn login = new LogIn();
            // On the main thread, LogIn is inserted below the stack's first page, and
            // PopToRootAsync then leaves it as the only page.
            Device.BeginInvokeOnMainThread(()=> {
                Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                Navigation.PopToRootAsync();
            });

            return;
        }

        public void Refresh(List<DataPembinaanAuto> Data)
        {
            // Setting null first makes the ListView rebind even when Data is the same list
            // instance that is already bound.
            ListViewCPD.ItemsSource = null;
            ListViewCPD.ItemsSource = Data;
            DataSource = Data;
        }
    }
}
