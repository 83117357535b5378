using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;

#if __ANDROID__
using Android.Content;
#endif

using EAF.Utils;

using LorveBex;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using LorveBex.Controls;
using LorveBex.Models;

namespace LorveBex.Views
{
    public partial class FormHistoryPremi : ContentPage
    {
        public FormHistoryPremi()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            this.lblHeaderMenu.FontSize = (App.PixelRatioTextSize * 20);

            this.lblBlnPeriode.FontSize = (App.PixelRatioTextSize * 20);
            this.lblBlnPeriodeTo.FontSize = (App.PixelRatioTextSize * 20);
            this.lblThnPeriode.FontSize = (App.PixelRatioTextSize * 20);
            this.lblNoPolis.FontSize = (App.PixelRatioTextSize * 20);
            this.lblTotalOutstandingPremi.FontSize = (App.PixelRatioTextSize * 20);
            this.lblTotalPembayaranPremi.FontSize = (App.PixelRatioTextSize * 20);

            layoutBack.IsVisible = true;
            TapGestureRecognizer back = new TapGestureRecognizer();
            back.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
                return;
            };
            btnBack.GestureRecognizers.Add(back);

            btnSubmit.Clicked += new EventHandler(BtnSubmit_Clicked);
            btnSubmit.FontSize = App.RatioTextSize;

            btnDw.Clicked += new EventHandler(BtnDw_Clicked);
            btnDw.FontSize = App.RatioTextSize;

            CariNoPolis();
            getCek();
        }
        public async Task getCek()
        {
            HttpRequest Reqput = new HttpRequest();
            string cek = (await Reqput.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string);
            if (cek == "0")
            {
                App.Page = this;
                App.CurrentUser = null;
                if (App.SERVICE_IS_RUNNING)
                {
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                    App.CARDatabase.Connection.DeleteAll<Users>();
                    App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();

                    ServiceWellario.SaveFile(new Users { TOKEN = "" }, "user.json");

                    App.TABLE_STATERKIT = new List<TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                    LogIn page = new LogIn();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
                        Navigation.PopToRootAsync();
                    });
                }
            }
        }
        public async void CariNoPolis()
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            string day = "";
            string dayTo = "";

            string FromDate = "";
            string ToDate = "";

            cboBulan.ItemSource.Add(1, "Januari");
            cboBulan.ItemSource.Add(2, "Februari");
            cboBulan.ItemSource.Add(3, "Maret");
            cboBulan.ItemSource.Add(4, "April");
            cboBulan.ItemSource.Add(5, "Mei");
            cboBulan.ItemSource.Add(6, "Juni");
            cboBulan.ItemSource.Add(7, "Juli");
            cboBulan.ItemSource.Add(8, "Agustus");
            cboBulan.ItemSource.Add(9, "September");
            cboBulan.ItemSource.Add(10, "Oktober");
            cboBulan.ItemSource.Add(11, "November");
            cboBulan.ItemSource.Add(12, "Desember");

            cboBulanTo.ItemSource.Add(1, "Januari");
            cboBulanTo.ItemSource.Add(2, "Februari");
            cboBulanTo.ItemSource.Add(3, "Maret");
            cboBulanTo.ItemSource.Add(4, "April");
            cboBulanTo.ItemSource.Add(5, "Mei");
            cboBulanTo.ItemSource.Add(6, "Juni");
            cboBulanTo.ItemSource.Add(7, "Juli");
            cboBulanTo.ItemSource.Add(8, "Agustus");
            cboBulanTo.ItemSource.Add(9, "September");
            cboBulanTo.ItemSource.Add(10, "Oktober");
            cboBulanTo.ItemSource.Add(11, "November");
            cboBulanTo.ItemSource.Add(12, "Desember");

            if (DateTime.Now.Month == 1)
            {
                cboBulan.SelectedIndex = 0;
                cboBulanTo.SelectedIndex = 0;
            }
            else if (DateTime.Now.Month == 2)
            {
                cboBulan.SelectedIndex = 1;
                cboBulanTo.SelectedIndex = 1;
            }
            else if (DateTime.Now.Month == 3)
            {
                cboBulan.SelectedIndex = 2;
                cboBulanTo.SelectedIndex = 2;
            }
            else if (DateTime.Now.Month == 4)
            {
                cboBulan.SelectedIndex = 3;
                cboBulanTo.SelectedIndex = 3;
            }
            else if (DateTime.Now.Month == 5)
            {
                cboBulan.SelectedIndex = 4;
                cboBulanTo.SelectedIndex = 4;
            }
            else if (DateTime.Now.Month == 6)
            {
                cboBulan.SelectedIndex = 5;
                cboBulanTo.SelectedIndex = 5;
            }
            else if (DateTime.Now.Month == 7)
            {
                cboBulan.SelectedIndex = 6;
                cboBulanTo.SelectedIndex = 6;
            }
            else if (DateTime.Now.Month == 8)
            {
                cboBulan.SelectedIndex = 7;
                cboBulanTo.SelectedIndex = 7;
            }
            else if (DateTime.Now.Month == 9)
            {
                cboBulan.SelectedIndex = 8;
                cboBulanTo.SelectedIndex = 8;
            }
            else if (DateTime.Now.Month == 10)
            {
                cboBulan.SelectedIndex = 9;
                cboBulanTo.SelectedIndex = 9;
            }
            else if (DateTime.Now.Month == 11)
            {
                cboBulan.SelectedIndex = 10;
                cboBulanTo.SelectedIndex = 10;
            }
            else if (DateTime.Now.Month == 12)
            {
                cboBulan.SelectedIndex = 11;
                cboBulanTo.SelectedIndex = 11;
            }

            int index = 0;
            for (int i = 2014; i <= DateTime.Now.Year; i++)
            {
                cboTahun.ItemSource.Add(i, i + "");
                index++;
            }

            cboTahun.SelectedIndex = index - 1;
            cboTahun.WidthRequest = 245;

           string[] noPolis = App.CurrentUser.NOPOLIS.Split(',');
            txtNoPolis.Text = noPolis[0];

            if (cboBulan.SelectedIndex == 0) { day = "-01-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 1) { day = "-02-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 2) { day = "-03-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 3) { day = "-04-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 4) { day = "-05-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 5) { day = "-06-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 6) { day = "-07-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 7) { day = "-08-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 8) { day = "-09-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 9) { day = "-10-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 10) { day = "-11-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 11) { day = "-12-01"; ToDate = cboTahun.SelectedText + day; }

            if (cboBulanTo.SelectedIndex == 0) { dayTo = "-01-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 1) 
            {
                if ((Convert.ToInt32(cboTahun.SelectedText) % 4) == 0)
                {
                    dayTo = "-02-29";
                }
                else
                {
                    dayTo = "-02-28";
                }
                FromDate = cboTahun.SelectedText + dayTo;
            }
            else if (cboBulanTo.SelectedIndex == 2) { dayTo = "-03-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 3) { dayTo = "-04-30"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 4) { dayTo = "-05-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 5) { dayTo = "-06-30"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 6) { dayTo = "-07-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 7) { dayTo = "-08-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 8) { dayTo = "-09-30"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 9) { dayTo = "-10-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 10) { dayTo = "-11-30"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 11) { dayTo = "-12-31"; FromDate = cboTahun.SelectedText + dayTo; }

            HttpRequest Req = new HttpRequest();
            ModelHistoryPremi responModel = await Req.RequestJSONObject(HttpRequest.RESTServices.User,
                                                HttpRequest.METHOD.GET, "HistoryPremi",
                                                string.Format("Token={0}&NoPolis={1}&FromDate={2}&ToDate={3}", App.CurrentUser.TOKEN, txtNoPolis.Text, ToDate, FromDate, ""),
                                                typeof(ModelHistoryPremi)) as ModelHistoryPremi;

            if (responModel != null)
            {
                if (responModel.STATUS == "1")
                {
                    lblNoData.IsVisible = false;
                    listViewPremi.IsVisible = true;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = false;

                    lblTotalPembayaranPremi.Text = "Total Pembayaran Premi : Rp. " + responModel.TOTALPREMIPAY;
                    lblTotalOutstandingPremi.Text = "Total Outstanding Premi : Rp. " + responModel.TOTALOUTSTANDING;

                    ModelRincianPremi[] premis = responModel.HISTORYPREMI;
                    var data_ = new List<ModelRincianPremi>();
                    foreach (var item in premis)
                    {
                        data_.Add(new ModelRincianPremi
                        {
                            JUMLAH = item.JUMLAH,
                            NOPOLIS = item.NOPOLIS,
                            TANGGAL = item.TANGGAL,
                            STATUSBAYAR = item.STATUSBAYAR
                        });

                    }
                    listViewPremi.ItemsSource = data_;

                    this.listViewPremi.SeparatorVisibility = SeparatorVisibility.Default;
                    this.listViewPremi.SeparatorColor = Color.Silver;

                    this.listViewPremi.IsPullToRefreshEnabled = false;
                    this.listViewPremi.HasUnevenRows = true;
                    this.listViewPremi.ItemTemplate = new DataTemplate(typeof(ListViewCellPremi));
                    this.listViewPremi.EndRefresh();
                }
                else if (responModel.STATUS == "2")
                {
                    lblNoData.IsVisible = true;
                    listViewPremi.IsVisible = false;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = false;
                }
                else if (responModel.STATUS == "3")
                {
                    lblNoData.IsVisible = true;
                    listViewPremi.IsVisible = false;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = false;
                }
                else if (responModel.STATUS == "4")
                {
                    lblNoData.IsVisible = false;
                    listViewPremi.IsVisible = false;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = true;
                }
                else
                {
                    lblNoData.IsVisible = true;
                    listViewPremi.IsVisible = false;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = false;
                }
            }
            else {
                App.PageHome.HideDialog();
                return;
            }

            App.PageHome.HideDialog();
        }
        private async void BtnDw_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser == null) return;
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            string day = "";
            string dayTo = "";

            string FromDate = "";
            string ToDate = "";

            if (cboBulan.SelectedIndex == 0) { day = "-01-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 1) { day = "-02-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 2) { day = "-03-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 3) { day = "-04-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 4) { day = "-05-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 5) { day = "-06-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 6) { day = "-07-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 7) { day = "-08-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 8) { day = "-09-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 9) { day = "-10-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 10) { day = "-11-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 11) { day = "-12-01"; ToDate = cboTahun.SelectedText + day; }

            if (cboBulanTo.SelectedIndex == 0) { dayTo = "-01-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 1)
            {
                if ((Convert.ToInt32(cboTahun.SelectedText) % 4) == 0)
                {
                    dayTo = "-02-29";
                }
                else
                {
                    dayTo = "-02-28";
                }
                FromDate = cboTahun.SelectedText + dayTo;
            }
            else if (cboBulanTo.SelectedIndex == 2) { dayTo = "-03-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 3) { dayTo = "-04-30"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 4) { dayTo = "-05-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 5) { dayTo = "-06-30"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 6) { dayTo = "-07-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 7) { dayTo = "-08-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 8) { dayTo = "-09-30"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 9) { dayTo = "-10-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 10) { dayTo = "-11-30"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 11) { dayTo = "-12-31"; FromDate = cboTahun.SelectedText + dayTo; }

            HttpRequest Req = new HttpRequest();
            BindingFile responModel = await Req.RequestJSONObject(HttpRequest.RESTServices.User,
                                                HttpRequest.METHOD.GET, "HistoryPremiShow",
                                                string.Format("Token={0}&NoPolis={1}&FromDate={2}&ToDate={3}", App.CurrentUser.TOKEN, txtNoPolis.Text, ToDate, FromDate),
                                                typeof(BindingFile)) as BindingFile;

            if (responModel != null)
            {
                if (responModel.STATUS == 1)
                {
                    if (responModel.DATA != null)
                    {
                        try
                        {
                            await App.OpenPdfBinary(responModel.DATA);
                        }
                        catch (Exception)
                        {

                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("History Pembayaran Premi", "Tidak ada History Pembayaran Premi yang dapat ditampilkan.", "Ok");
                    }

                }
                else
                {
                    await App.PageHome.DisplayAlert("History Pembayaran Premi", "Session Login Expired", "Ok");
                }
            }
            else
            {
                await App.PageHome.DisplayAlert("History Pembayaran Premi", "Tidak dapat terhubung ke server.", "Ok");
            }
            App.PageHome.HideDialog();
        }
        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser == null) return;
            string day = "";
            string dayTo = "";

            string FromDate = "";
            string ToDate = "";

            if (cboBulan.SelectedIndex == 0) { day = "-01-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 1) { day = "-02-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 2) { day = "-03-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 3) { day = "-04-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 4) { day = "-05-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 5) { day = "-06-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 6) { day = "-07-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 7) { day = "-08-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 8) { day = "-09-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 9) { day = "-10-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 10) { day = "-11-01"; ToDate = cboTahun.SelectedText + day; }
            else if (cboBulan.SelectedIndex == 11) { day = "-12-01"; ToDate = cboTahun.SelectedText + day; }

            if (cboBulanTo.SelectedIndex == 0) { dayTo = "-01-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 1)
            {
                if ((Convert.ToInt32(cboTahun.SelectedText) % 4) == 0)
                {
                    dayTo = "-02-29";
                }
                else
                {
                    dayTo = "-02-28";
                }
                FromDate = cboTahun.SelectedText + dayTo;
            }
            else if (cboBulanTo.SelectedIndex == 2) { dayTo = "-03-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 3) { dayTo = "-04-30"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 4) { dayTo = "-05-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 5) { dayTo = "-06-30"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 6) { dayTo = "-07-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 7) { dayTo = "-08-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 8) { dayTo = "-09-30"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 9) { dayTo = "-10-31"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 10) { dayTo = "-11-30"; FromDate = cboTahun.SelectedText + dayTo; }
            else if (cboBulanTo.SelectedIndex == 11) { dayTo = "-12-31"; FromDate = cboTahun.SelectedText + dayTo; }

            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest Req = new HttpRequest();
            ModelHistoryPremi responModel = await Req.RequestJSONObject(HttpRequest.RESTServices.User,
                                                HttpRequest.METHOD.GET, "HistoryPremi",
                                                string.Format("Token={0}&NoPolis={1}&FromDate={2}&ToDate={3}", App.CurrentUser.TOKEN, txtNoPolis.Text, ToDate, FromDate, ""),
                                                typeof(ModelHistoryPremi)) as ModelHistoryPremi;
            if (responModel != null)
            {
                if (responModel.STATUS == "1")
                {
                    lblNoData.IsVisible = false;
                    listViewPremi.IsVisible = true;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = false;

                    lblTotalPembayaranPremi.Text = "Total Pembayaran Premi : " + responModel.TOTALPREMIPAY;
                    lblTotalOutstandingPremi.Text = "Total Outstanding Premi : " + responModel.TOTALOUTSTANDING;

                    ModelRincianPremi[] premis = responModel.HISTORYPREMI;
                    var data_ = new List<ModelRincianPremi>();
                    foreach (var item in premis)
                    {
                        data_.Add(new ModelRincianPremi
                        {
                            JUMLAH = item.JUMLAH,
                            NOPOLIS = item.NOPOLIS,
                            TANGGAL = item.TANGGAL,
                            STATUSBAYAR = item.STATUSBAYAR
                        });

                    }
                    listViewPremi.ItemsSource = data_;

                    this.listViewPremi.SeparatorVisibility = SeparatorVisibility.Default;
                    this.listViewPremi.SeparatorColor = Color.Silver;

                    this.listViewPremi.IsPullToRefreshEnabled = false;
                    this.listViewPremi.HasUnevenRows = true;
                    this.listViewPremi.ItemTemplate = new DataTemplate(typeof(ListViewCellPremi));
                    this.listViewPremi.EndRefresh();
                }
                else if (responModel.STATUS == "2")
                {
                    lblNoData.IsVisible = true;
                    listViewPremi.IsVisible = false;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = false;
                    await App.PageHome.DisplayAlert("History Pembayaran Premi", responModel.MESSAGE, "Ok");
                }
                else if (responModel.STATUS == "3")
                {
                    lblNoData.IsVisible = true;
                    listViewPremi.IsVisible = false;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = false;
                    await App.PageHome.DisplayAlert("History Pembayaran Premi", responModel.MESSAGE, "Ok");
                }
                else if (responModel.STATUS == "4")
                {
                    lblNoData.IsVisible = false;
                    listViewPremi.IsVisible = false;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = true;
                    await App.PageHome.DisplayAlert("History Pembayaran Premi", responModel.MESSAGE, "Ok");
                }
                else
                {
                    lblNoData.IsVisible = true;
                    listViewPremi.IsVisible = false;
                    lblError1.IsVisible = false;
                    lblError2.IsVisible = false;
                    await App.PageHome.DisplayAlert("History Pembayaran Premi", responModel.MESSAGE, "Ok");
                }
            }
            else
            {
                App.PageHome.HideDialog();
                return;
            }
            App.PageHome.HideDialog();
        }

    }
}
