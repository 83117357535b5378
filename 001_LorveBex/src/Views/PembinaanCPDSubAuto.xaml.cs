/*
 * Lists the CPD sub-entries under one parent id in listCPD, fetched from the Agen service's
 * PEMBINAANSUB action with jenis CPD. The constructor starts InitData without awaiting it.
 * InitData shows a wait dialog, fills the DataSource field on first success and binds it, or hides
 * the list when there is nothing to show. A "Token Not Valid." reply goes to IsServiceStop, which
 * only warns while the service runs, or else clears local login data and returns to a LogIn page.
 * Refresh later swaps the bound list.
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

namespace LorveBex.Views
{
    public partial class PembinaanCPDSubAuto : ContentPage
    {

        /// <summary>
        /// Starts null and becomes an empty list in the constructor. InitData replaces it only
        /// while it is empty.
        /// </summary>
        List<DataPembinaanAuto> DataSource = null;

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public PembinaanCPDSubAuto(int parentid)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var btnbackGesture = new TapGestureRecognizer();
            btnbackGesture.Tapped += (s, e) => Navigation.PopModalAsync();

            btnBack.GestureRecognizers.Add(btnbackGesture);

            DataSource = new List<DataPembinaanAuto>();
            // Not awaited, so the page appears before the data is loaded.
            getdata(parentid);
        }
        public async Task getdata(int parentid)
        {
            await InitData(parentid);
        }

        /// <summary>
        /// After ShowDialog, every normally returning path reaches a HideDialog call, either in the
        /// status 2 alert branch or on the last line. A null response leaves ListData false, so the
        /// list is hidden.
        /// </summary>
        public async Task InitData(int parentid)
        {

            bool ListData = false;
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            HttpRequest requestReward = new HttpRequest();
            // For parentid 7 the query ends with &jenis=CPD&idparent=7. Any other result type
            // becomes null through the as cast.
            var rewardsContent = await requestReward.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "PEMBINAANSUB", string.Format("Token={0}&jenis={1}&idparent={2}", App.CurrentUser.TOKEN, "CPD", parentid), typeof(ModelPembinaan)) as ModelPembinaan;
            if (rewardsContent != null)
            {
                if (rewardsContent.DATA.Count > 0)
                {
                    ListData = true;
                }
                else
                {
                    // Status 2 with any message other than "Token Not Valid." is shown to the user
                    // and the page stops after closing the wait dialog. An empty result with
                    // "Token Not Valid." is treated as a lost login.
                    if (rewardsContent.STATUS == 2 && rewardsContent.MESSAGE != "Token Not Valid.")
                    {
                        App.PageHome.HideDialog();
                        await App.PageHome.DisplayAlert("3iWellario", rewardsContent.MESSAGE, "Ok");
                        return;
                    }

                    if (rewardsContent.MESSAGE == "Token Not Valid.")
                    {
                        // App.Page is set before CurrentUser is cleared. After IsServiceStop
                        // returns, ListData is still false, so the list is hidden.
                        App.Page = this;
                        App.CurrentUser = null;
                        IsServiceStop();
                    }
                }
            }

            if (ListData == true)
            {
                // On the first call, DataSource is the empty list from the constructor, so the
                // response list is taken. A non-empty list from Refresh is kept instead.
                if (DataSource.Count == 0)
                {
                    DataSource = rewardsContent.DATA;
                }

                listCPD.ItemsSource = DataSource;
                listCPD.SeparatorVisibility = SeparatorVisibility.Default;
                listCPD.SeparatorColor = Color.Silver;
                listCPD.IsPullToRefreshEnabled = false;
                listCPD.HasUnevenRows = true;
                listCPD.ItemTemplate = new DataTemplate(typeof(PembinaanCPDSubViewCell));
                listCPD.EndRefresh();
            }
            else
            {
                listCPD.IsVisible = false;
            }

            App.PageHome.HideDialog();

        }

        /// <summary>
        /// When App.SERVICE_IS_RUNNING is true, only an alert is shown and nothing is cleared.
        /// Otherwise the local tables, user.json and the two in-memory lists are reset before
        /// navigating.
        /// </summary>
        public void IsServiceStop()
        {
            if (App.SERVICE_IS_RUNNING == true)
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                return;
            }
            DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
            App.CARDatabase.Connection.DeleteAll<Users>();
            App.CARDatabase.Connection.DeleteAll<TableDaftar>();
            App.CARDatabase.Connection.DeleteAll<TableJaringan>();
            App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
            App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();

            //Edit jason user
            LorveBex.Utils.ServiceWellario.SaveFile(new Users() { TOKEN = "" }, "user.json");
            App.TABLE_STATERKIT = new List<LorveBex.Utils.Tables.TableStaterKit>();
            App.TABLE_TRANSAKSI_STATERKIT = new List<LorveBex.Utils.Tables.TableTransaksiStaterKit>();

            LogIn login = new LogIn();
            // Inserting LogIn before element 0 makes it the root, and PopToRootAsync leaves only
            // that page. For example, [A, this] becomes [LogIn, A, this] and then [LogIn].
            Device.BeginInvokeOnMainThread(() =>
            {
                this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                this.Navigation.PopToRootAsync();
            });
        }

        /// <summary>
        /// Clearing ItemsSource first makes the ListView rebind even when Data is the list it
        /// already shows. DataSource is updated to match.
        /// </summary>
        public void Refresh(List<DataPembinaanAuto> Data)
        {
            listCPD.ItemsSource = null;
            listCPD.ItemsSource = Data;
            DataSource = Data;
        }


    }
}
