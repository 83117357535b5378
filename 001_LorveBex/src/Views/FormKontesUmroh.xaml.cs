/*
 * Loads the agent's coaching list from the Agen service and shows it in listPembinaanLoyalty on a
 * modal page. The constructor hides the navigation bar, wires the back tap to close the modal and
 * starts getdata, which runs InitData. InitData fills DataSource from the response, appends fixed
 * simulation entries and, depending on the ParameterRensazo flag, one more, then binds the list.
 * An empty list with any status other than 2, or with the token-invalid message, clears the
 * current user and calls IsServiceStop, which wipes local data and returns the home stack to
 * LogIn. Refresh lets callers replace the bound list.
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
    public partial class FormKontesUmroh : ContentPage
    {
        /// <summary>
        /// The list bound to listPembinaanLoyalty. InitData fills it only while it is empty, and
        /// Refresh replaces it.
        /// </summary>
        List<DataPembinaanAuto> DataSource;
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        public FormKontesUmroh()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Header text scales with the app's pixel-ratio factor; for example, a factor of 1.5
            // gives a font size of 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += delegate
            {
                this.Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(backTap);

            DataSource = new List<DataPembinaanAuto>();
            // Starts the load without waiting for it, so the constructor returns while InitData is
            // still running.
            getdata();
        }

        public async Task getdata()
        {
            await InitData();
        }

        public async Task InitData()
        {
            // Set only when the response holds at least one item. It decides between binding the
            // list and hiding it.
            bool ListData = false;

            // The wait dialog is shown on the home page and hidden on every path that returns
            // normally, including the early return below.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            HttpRequest objHttpRequest = new HttpRequest();
            // Requests PEMBINAAN with the user's token and jenis=AGEN. A null result skips both
            // branches below, so the list ends up hidden.
            ModelPembinaan objDataAgen = await objHttpRequest.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "PEMBINAAN", string.Format("Token={0}&jenis={1}",
                    App.CurrentUser.TOKEN, "AGEN", ""), typeof(ModelPembinaan)) as ModelPembinaan;
            if (objDataAgen != null)
            {
                if (objDataAgen.DATA.Count > 0)
                {
                    ListData = true;
                }
                else
                {
                    // Status 2 with any message other than the token-invalid text is shown to the
                    // user and the form closes. Every other empty result is treated as the session
                    // being in use elsewhere.
                    if (objDataAgen.STATUS == 2 && objDataAgen.MESSAGE != "Token Not Valid.")
                    {
                        await App.PageHome.DisplayAlert("3iWellario", objDataAgen.MESSAGE, "Ok");
                        App.PageHome.HideDialog();

                        this.Navigation.PopModalAsync();
                        return;
                    }
                    else
                    {
                        // App.Page is pointed at this form before the user is cleared and
                        // IsServiceStop shows its message.
                        App.Page = this;

                        App.CurrentUser = null;
                        IsServiceStop();
                    }
                }
            }

            if (ListData)
            {
                // Guarding on an empty DataSource keeps a later run from appending the fixed
                // entries a second time.
                if (DataSource.Count == 0)
                {
                    // DataSource becomes the response's own list, so the entries below are
                    // appended to that list.
                    DataSource = objDataAgen.DATA;
                    DataSource.Add(new DataPembinaanAuto { TITLE = "Simulasi Manfaat GalriDor Pro", DESC = "Simulasi Manfaat New GalriDor Pro - Mixed" });
                    DataSource.Add(new DataPembinaanAuto { TITLE = "Simulasi Manfaat Gain Protection", DESC = "Simulasi Manfaat Gain Ptotection" });
                    HttpRequest User = new HttpRequest();
                    Object objMobisstorServices = await User.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ParameterRensazo", string.Format("Param={0}", "1"), typeof(string));
                    string ParamRensazo = objMobisstorServices as string;
                    // The Istikmal entry is added unless the flag is "0". The cell checks the same
                    // flag when the RensaZo item is tapped.
                    if (ParamRensazo != "0")
                    {
                        DataSource.Add(new DataPembinaanAuto { TITLE = "Simulasi Manfaat Asuransi Istikmal", DESC = "Simulasi Manfaat Asuransi Istikmal" });
                    }
                }
                listPembinaanLoyalty.ItemsSource = DataSource;

                listPembinaanLoyalty.SeparatorVisibility = SeparatorVisibility.Default;
                listPembinaanLoyalty.SeparatorColor = Color.Silver;
                listPembinaanLoyalty.IsPullToRefreshEnabled = false;
                listPembinaanLoyalty.HasUnevenRows = true;
                listPembinaanLoyalty.ItemTemplate = new DataTemplate(typeof(PembinaanAgenSuViewCell));
                listPembinaanLoyalty.EndRefresh();
            }
            else
            {
                // A null response, an empty list or a cleared session all leave the list hidden.
                listPembinaanLoyalty.IsVisible = false;
            }

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// While the background service is running, only a logout message is shown. Otherwise the
        /// local tables, the saved user file and the cached starter-kit lists are cleared before
        /// returning to LogIn.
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

                // A user with an empty token is written to user.json, so the stored session no
                // longer carries the old token.
                ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");
                App.TABLE_STATERKIT = new List<TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
                LogIn login = new LogIn();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // This form is closed first. Inserting LogIn before the home stack's root and
                    // then popping to root leaves LogIn as the only page in that stack. This runs
                    // on the main thread because it changes navigation.
                    await this.Navigation.PopModalAsync();
                    App.PageHome.Navigation.InsertPageBefore(login, App.PageHome.Navigation.NavigationStack[0]);
                    await App.PageHome.Navigation.PopToRootAsync();
                });
            }
        }
        /// <summary>
        /// ItemsSource is set to null first so that the list rebinds even when the same list
        /// instance is passed in. DataSource is replaced too, so a later InitData skips the fixed
        /// entries if Data is not empty.
        /// </summary>
        public void Refresh(List<DataPembinaanAuto> Data)
        {
            listPembinaanLoyalty.ItemsSource = null;
            listPembinaanLoyalty.ItemsSource = Data;
            DataSource = Data;
        }
    }
}
