/*
 * Loads CPD content from the Agen service's "cpd" GET endpoint using the current user's token. It
 * shows DESCRIPTION as HTML in a web view and lists LAMPIRAN with CPDAwalViewCell rows. STATUS 1
 * fills the page. STATUS 2 with any message other than "Token Not Valid." shows that message and
 * closes this modal. Every other reply drops the current user and goes through IsServiceStop. The
 * constructor starts the load without awaiting it, so a loading dialog on App.PageHome stays up
 * until InitData finishes. The submit button opens FormCPD.
 */
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormCPDAwal : ContentPage
    {
        /// <summary>
        /// This is the last list handed to the ListView, set by InitData and by Refresh.
        /// </summary>
        private List<LampiranCPD> DataSource;

        public FormCPDAwal()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            // Tapping back closes this page, which is expected to be shown modally; the pop is not
            // awaited.
            tapBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);

            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;

            // This call is not awaited, so the constructor returns at once and InitData updates
            // the controls when the request completes.
            getdata();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == "Android" && DeviceInfo.Version.Major >= 15)
            {
                // If no IStatusBarService is registered, the ?. yields null and 24 is used. With a
                // height of 24, the first appearance sets the top padding to 24. Later appearances
                // see 24 ≥ 10 and leave the padding as it is.
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;

                // Apply padding only if it's not already set (avoid multiple applying)
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }


        public async Task getdata()
        {
            await InitData();
        }

        public async Task InitData()
        {

            // The page starts in the loading state: the indicator is shown, and the list and the
            // empty-state panel are hidden.
            NoData.IsVisible = false;
            LayoutIndicator.IsVisible = true;
            ListViewCPDKetentuan.IsVisible = false;

            bool ListData = false;

            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            HttpRequest request = new HttpRequest();

            // A null result, or one that is not a ModelCPD, makes bindPembinaanAgen null and takes
            // the outer else below.
            var obj = await request.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "cpd", string.Format("Token={0}", App.CurrentUser.TOKEN), typeof(ModelCPD));
            var bindPembinaanAgen = obj as ModelCPD;

            if (bindPembinaanAgen != null)
            {
            if (bindPembinaanAgen.STATUS == 1)
            {
                    ListData = true;
                    // DESCRIPTION is inserted unescaped into a zero-margin body, so its markup is
                    // rendered as HTML.
                    viewKontent.Source = new HtmlWebViewSource
                    {
                        Html = @"<html><body style='margin:0px;padding:0px;'><div>" + bindPembinaanAgen.DESCRIPTION + "</div></body></html>"
                    };
            }
            else if (bindPembinaanAgen.STATUS == 2 && bindPembinaanAgen.MESSAGE != "Token Not Valid.")
            {
                // ListData stays false here. After the pop, the code below still switches this
                // page to the empty state and calls HideDialog a second time.
                await App.PageHome.DisplayAlert("3iWellario", bindPembinaanAgen.MESSAGE, "Ok");
                App.PageHome.HideDialog();
                await Navigation.PopModalAsync();

            }
            else
            {
                // This runs for STATUS 2 with "Token Not Valid." and for any STATUS other than 1
                // or 2. The user is cleared before IsServiceStop decides what else to clear.
                App.Page = this;
                App.CurrentUser = null;
                IsServiceStop();

            }
            }
            else
            {
                // This shows the Retry state and returns early, skipping the ListData block and
                // the final HideDialog.
                NoData.IsVisible = true;
                LayoutIndicator.IsVisible = false;
                lblMessage.Text = "Tidak dapat terhubung ke server.";
                btnRefresh.Text = "Retry";
                App.PageHome.HideDialog();
                return;
            }

            if (ListData)
            {
                // LAMPIRAN is shown as it is. The template, separators and uneven row sizing are
                // set again on every successful load.
                DataSource = bindPembinaanAgen.LAMPIRAN;
                ListViewCPDKetentuan.ItemsSource = DataSource;
                ListViewCPDKetentuan.SeparatorVisibility = SeparatorVisibility.Default;
                ListViewCPDKetentuan.SeparatorColor = Color.Silver;
                ListViewCPDKetentuan.IsPullToRefreshEnabled = false;
                ListViewCPDKetentuan.HasUnevenRows = true;
                ListViewCPDKetentuan.ItemTemplate = new DataTemplate(typeof(CPDAwalViewCell));
                ListViewCPDKetentuan.EndRefresh();

                LayoutIndicator.IsVisible = false;
                ListViewCPDKetentuan.IsVisible = true;
            }
            else
            {
                LayoutIndicator.IsVisible = false;
                ListViewCPDKetentuan.IsVisible = false;
                NoData.IsVisible = true;
                lblMessage.Text = "Tidak ada data yang dapat ditampilkan.";
                btnRefresh.Text = "Refresh";
            }

            App.PageHome.HideDialog();
        }

        public void IsServiceStop()
        {
            // When SERVICE_IS_RUNNING is true, only the alert is shown and nothing is cleared.
            // Neither DisplayAlert is awaited, so the clearing below runs while the alert is still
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
            // This removes all rows of the five local tables and stores a Users with an empty
            // TOKEN in user.json. It then replaces the in-memory starter kit lists with empty
            // ones.
            App.CARDatabase.Connection.DeleteAll<Users>();
            App.CARDatabase.Connection.DeleteAll<TableDaftar>();
            App.CARDatabase.Connection.DeleteAll<TableJaringan>();
            App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
            App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
            ServiceWellario.SaveFile(new Users
            {
                TOKEN = ""
            }, "user.json");
            App.TABLE_STATERKIT = new List<TableStaterKit>();
            App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
            LogIn login = new LogIn();
            // Inserting LogIn in front of the first page on the stack and then popping to root
            // leaves LogIn as the root. Both steps are queued on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                this.Navigation.PopToRootAsync();
            });
        }

        public void Refresh(List<LampiranCPD> Data)
        {
            // Clearing ItemsSource first makes the ListView rebind even when Data is the same list
            // instance that is already shown.
            ListViewCPDKetentuan.ItemsSource = null;
            ListViewCPDKetentuan.ItemsSource = Data;
            DataSource = Data;
        }

        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // FormCPD is opened in its own NavigationPage on App.PageHome's navigation, stacked
            // over this modal.
            NavigationPage navigationPageSpesimenKatalogProduk = new NavigationPage(new FormCPD());
            navigationPageSpesimenKatalogProduk.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(navigationPageSpesimenKatalogProduk);
        }
    }
}
