/*
 * Loads the agent coaching menu from the Agen REST service using the current user's token. It
 * appends the fixed simulation entries, one of them depending on a ParameterRensazo lookup, and
 * binds the list with PembinaanAgenViewCell. If the service rejects the token, local tables and
 * the saved user file are cleared and navigation resets to a LogIn root. DataSource is shared
 * between InitData and Refresh.
 */
using LorveBex.Models;
using LorveBex.Utils;

using EAF.Utils;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
	[XamlCompilation(XamlCompilationOptions.Skip)]
	public partial class PembinaanAgenAuto : ContentPage
	{
        /// <summary>
        /// Starts empty in the constructor. InitData adds the extra menu entries only while this is
        /// still empty, and Refresh replaces it.
        /// </summary>
        List<DataPembinaanAuto> DataSource;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if ((Device.RuntimePlatform == Device.Android) &&
            (Xamarin.Essentials.DeviceInfo.Version.Major >= 15))
            {
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        public PembinaanAgenAuto ()
		{
			InitializeComponent ();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            TapGestureRecognizer backTap = new TapGestureRecognizer();
            backTap.Tapped += (object s, EventArgs e) => { Navigation.PopModalAsync(); };
            btnBack.GestureRecognizers.Add(backTap);

            DataSource = new List<DataPembinaanAuto>();
            // A constructor cannot await, so the load starts here and the list fills in when the
            // request completes.
            getdata();
		}

        public async Task getdata()
        {

            await InitData();
        }

        public async Task InitData()
        {
            bool ListData = false;

            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest WS = new HttpRequest();
            ModelPembinaan Message = await WS.RequestJSONObject(HttpRequest.RESTServices.Agen,
                HttpRequest.METHOD.GET, "PEMBINAAN", string.Format("Token={0}&jenis={1}",
                 App.CurrentUser.TOKEN, "AGEN", ""), typeof(ModelPembinaan)) as ModelPembinaan;

            if (Message != null)
            {
                // A non-empty list is shown even when STATUS or MESSAGE report a problem. The
                // error branches run only for an empty list.
                if (Message.DATA.Count > 0)
                {
                    ListData = true;
                }
                else
                {
                    // Status 2 with any message but the token one closes the page; an empty list
                    // with the token message is handled as a session taken by another device.
                    if (Message.STATUS == 2 && Message.MESSAGE != "Token Not Valid.")
                    {
                        await App.PageHome.DisplayAlert("3iWellario", Message.MESSAGE, "Ok");
                        App.PageHome.HideDialog();
                        Navigation.PopModalAsync();
                        return;
                    }
                    if (Message.MESSAGE == "Token Not Valid.")
                    {
                        // The current user is cleared before IsServiceStop, so nothing after this
                        // relies on the old session.
                        App.Page = this;
                        App.CurrentUser = null;
                        IsServiceStop();
                    }
                }
            }

            // When the reply is null or the list is empty, the list view is hidden.
            if (ListData == true)
            {
                if (DataSource.Count == 0)
                {
                    // The server's own list instance becomes DataSource, and the extra entries are
                    // appended to it.
                    DataSource = Message.DATA;
                    DataSource.Add(new DataPembinaanAuto() { TITLE = "Simulasi Manfaat Gain Protection", DESC = "Simulasi Manfaat Gain Ptotection" });

                    EAF.Utils.HttpRequest req = new EAF.Utils.HttpRequest();
                    string ret1 = await req.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User,
                          EAF.Utils.HttpRequest.METHOD.GET, "ParameterRensazo", string.Format("Param={0}",
                          "1"), typeof(string)) as string;
                    // The Istikmal entry is added for any reply other than "0", including a null
                    // reply.
                    if(ret1 != "0")
                        DataSource.Add(new DataPembinaanAuto() { TITLE = "Simulasi Manfaat Asuransi Istikmal", DESC = "Simulasi Manfaat Asuransi Istikmal" });

                    DataSource.Add(new DataPembinaanAuto() { TITLE = "Simulasi Manfaat Asuransi Proteksi 8", DESC = "Simulasi Manfaat Asuransi Proteksi 8" });
                }

                this.listPembinaanAgen.ItemsSource = DataSource;
                this.listPembinaanAgen.SeparatorVisibility = SeparatorVisibility.Default;
                this.listPembinaanAgen.SeparatorColor = Color.Silver;
                this.listPembinaanAgen.IsPullToRefreshEnabled = false;
                this.listPembinaanAgen.HasUnevenRows = true;
                this.listPembinaanAgen.ItemTemplate = new DataTemplate(typeof(PembinaanAgenViewCell));
                listPembinaanAgen.EndRefresh();
            }
            else
            {
                listPembinaanAgen.IsVisible = false;
            }
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// While App.SERVICE_IS_RUNNING is set, only the logout alert shows and no data is cleared.
        /// Otherwise the alert is not awaited, so the clearing below runs while it is on screen.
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

            App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
            App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
            App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
            App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
            App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();
            // user.json is overwritten with a user whose token is empty.
            ServiceWellario.SaveFile(new Utils.Tables.Users { TOKEN = "" }, "user.json");

            App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
            App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();

            LogIn login = new LogIn();
            Device.BeginInvokeOnMainThread(() =>
            {
                // Inserting LogIn before the current root and then popping to root leaves LogIn as
                // the only page on the stack.
                Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                Navigation.PopToRootAsync();
                return;
            });
        }

        public void Refresh(List<DataPembinaanAuto> Data)
        {
            // Setting null first makes the ListView rebind even when the same list instance is
            // passed in.
            listPembinaanAgen.ItemsSource = null;
            listPembinaanAgen.ItemsSource = Data;
            DataSource = Data;
        }
    }
}
