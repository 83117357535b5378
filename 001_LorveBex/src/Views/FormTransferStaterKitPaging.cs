/*
 * Shows the signed-in user's starter-kit stock one page at a time, lets the user tick kits and
 * transfers the ticked kits to another member ID. Loading runs through GetDataTotalStaterKit: it
 * fetches per-status counts, derives the page count at 20 items per page, has GetStokStaterKit
 * overwrite the local table with that page, and then has InitData rebind the list. Each list cell
 * writes its checkbox state into the bound ViewListStaterKit and calls HitTotal through the static
 * CurrentPage to refresh the ticked count. BtnTransfer_Clicked checks the target ID, asks for
 * confirmation and posts the ticked IDs. On success it marks the local rows as status 6 and
 * reloads. Paging is refused while any item on the current page is ticked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using EAF.Utils;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public partial class FormTransferStaterKitPaging : ContentPage
    {
        /// <summary>
        /// Set in the constructor to the most recently built instance, so list cells can reach
        /// HitTotal without a reference to their page.
        /// </summary>
        public static FormTransferStaterKitPaging CurrentPage;
        /// <summary>
        /// One-based page number, sent as the Page query value and shown in the paging label.
        /// </summary>
        int PAGE { get; set; }
        /// <summary>
        /// Page count derived from StaterKitStatus[0] at 20 per page; it is 0 when that count is 0.
        /// </summary>
        int TOTAL_PAGING { get; set; }
       
        /// <summary>
        /// The list currently bound to listView. It stays null until the first InitData completes,
        /// and the paging, counting and transfer handlers all read it.
        /// </summary>
        IEnumerable<ViewListStaterKit> DataSource;

        /// <summary>
        /// The data load is started from a one-shot 2-second timer after the wait dialog is shown.
        /// The started Task then hands the work back to the main thread, because
        /// GetDataTotalStaterKit changes views directly.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data eStater Kit.");
            Device.StartTimer(TimeSpan.FromSeconds(2), () =>
            {
                Task oTask = new Task(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await GetDataTotalStaterKit();
                    });
                });
                oTask.Start();
                // Returning false stops the timer, so each appearance triggers exactly one load.
                return false;
            });
            // On Android with a major OS version of 15 or more, top padding equal to the
            // status-bar height is applied, or 24 when the service is missing or returns null.
            // This happens only while the existing top padding is under 10.
            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                int NotchHeight = DependencyService.Get<LorveBex.Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (this.Padding.Top < 10)
                    this.Padding = new Thickness(0, NotchHeight, 0, 0);
            }
        }

        /// <summary>
        /// IDs to send in the next transfer; it is rebuilt from scratch on every transfer click.
        /// </summary>
        List<string> TransferKit = new List<string>();
        /// <summary>
        /// Server-provided integer-keyed counts. Key 0 drives paging; when the request fails, it is
        /// replaced with keys 0, 1 and 6 all set to 0.
        /// </summary>
        public Dictionary<int, int> StaterKitStatus = new Dictionary<int, int>();
        /// <summary>
        /// Last name returned by GetNama. TxtNamaAnggota_TextChanged forces the name field back to
        /// this value.
        /// </summary>
        string NamaIDTujuan = "";

        /// <summary>
        /// Wires every handler and scales the listed fonts to App.PixelRatioTextSize × 20. It also
        /// sets the row template and registers this instance as CurrentPage; no data is loaded
        /// until OnAppearing.
        /// </summary>
        public FormTransferStaterKitPaging()
        {
            PAGE = 1;

            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            layoutBack.IsVisible = true;
            TapGestureRecognizer oTapBackButton = new TapGestureRecognizer();
            oTapBackButton.Tapped += TapBackButton_Tapped;
            btnBack.GestureRecognizers.Add(oTapBackButton);
            listView.ItemSelected += ListView_ItemSelected;
            listView.PropertyChanged += ListView_PropertyChanged;
            btnTransfer.Clicked += BtnTransfer_Clicked;
            btnSubmit2.Clicked += FormTransferStaterKitPaging_Clicked;
            txtNoIDTujuan.FontSize = (double)App.PixelRatioTextSize * (double)20;
            btnTransfer.FontSize = (double)App.PixelRatioTextSize * (double)20;
            lblTotalTransferCaption.FontSize = (double)App.PixelRatioTextSize * (double)20;
            lblTotalTransfer.FontSize = (double)App.PixelRatioTextSize * (double)20;
            lblPilih.FontSize = (double)App.PixelRatioTextSize * (double)20;
            lblNoStok.FontSize = (double)App.PixelRatioTextSize * (double)20;
            txtNamaAnggota.FontSize = (double)App.PixelRatioTextSize * (double)20;
            txtNoIDTujuan.TextChanged += TxtNoIDTujuan_TextChanged;
            txtNamaAnggota.TextChanged += TxtNamaAnggota_TextChanged;
            lblPilih.TextColor = Xamarin.Forms.Color.White;
            lblTotalTransferCaption.TextColor = Xamarin.Forms.Color.White;
            lblTotalTransfer.TextColor = Xamarin.Forms.Color.White;
            TapGestureRecognizer oTapPREV = new TapGestureRecognizer();
            oTapPREV.Tapped += TapPrev_Tapped;
            imgPrev.GestureRecognizers.Add(oTapPREV);
            TapGestureRecognizer oTapNEXT = new TapGestureRecognizer();
            oTapNEXT.Tapped += TapNext_Tapped;
            imgNext.GestureRecognizers.Add(oTapNEXT);
            listView.HasUnevenRows = true;
            listView.ItemTemplate = new DataTemplate(typeof(StaterKitTransferListViewCell));
            CurrentPage = this;
        }

        private void TapBackButton_Tapped(object sender, EventArgs e)
        {
            this.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Moving is blocked while anything is ticked, because loading another page replaces
        /// DataSource and with it every CHECKED flag.
        /// </summary>
        private async void TapNext_Tapped(object sender, EventArgs e)
        {
            if (this.DataSource.Where(q => q.CHECKED == true).Count() > 0)
            {
                await this.DisplayAlert("Transfer eStaterKit", "Sudah ada ID yang anda pilih. Silahkan submit dahulu, sebelum ke halaman berikutnya.", "Ok");
                return;
            }
            // With no pages the page resets to 1. On the last page the tap does nothing. Example:
            // 45 kits gives 3 pages, so tapping at page 3 returns without reloading.
            if (TOTAL_PAGING == 0)
                PAGE = 1;
            else
            {
                if (PAGE == TOTAL_PAGING)
                    return;
                else
                    PAGE++;
            }
            await GetDataTotalStaterKit();
        }

        /// <summary>
        /// Mirror of TapNext_Tapped with the same guard against losing ticked items.
        /// </summary>
        private async void TapPrev_Tapped(object sender, EventArgs e)
        {
            if (this.DataSource.Where(q => q.CHECKED == true).Count() > 0)
            {
                await this.DisplayAlert("Transfer eStaterKit", "Sudah ada ID yang anda pilih. Silahkan submit dahulu, sebelum ke halaman berikutnya.", "Ok");
                return;
            }
            if (TOTAL_PAGING == 0)
                PAGE = 1;
            else
            {
                // Both decrement branches behave the same: any page above 1 goes back by one, and
                // page 1 returns without reloading.
                if (PAGE == TOTAL_PAGING && PAGE > 1)
                    PAGE--;
                else if (PAGE > 1)
                    PAGE--;
                else
                    return;
            }

            await GetDataTotalStaterKit();
        }

        /// <summary>
        /// Full reload: fetch the counts, recompute the paging, refresh the local rows for the
        /// current page, rebind, then recount the ticks. The wait dialog is shown at the start and
        /// hidden at the end on both the success and the failure path.
        /// </summary>
        private async Task GetDataTotalStaterKit()
        {
            PanelNoStok.IsVisible = false;
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data eStater Kit.");

            HttpRequest http = new HttpRequest();
            var result = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "TotalStaterKit", string.Format("Token={0}", App.CurrentUser.TOKEN), typeof(Models.BindingTotalStaterkitViewModel));
            Models.BindingTotalStaterkitViewModel Input = result as Models.BindingTotalStaterkitViewModel;
            if (Input != null)
            {
                StaterKitStatus = Input.StaterKitStatus;

                // Ceiling division by 20. Example: 45 kits gives 45/20 = 2 with remainder 5, so 3
                // pages; 40 kits gives exactly 2.
                int i = StaterKitStatus[0] / 20;
                if (StaterKitStatus[0] % 20 != 0) i++;
                TOTAL_PAGING = i;

                // Pulls PAGE back when the count shrank, for example after a transfer. With PAGE 4
                // and only 3 pages left, PAGE becomes 3.
                if (TOTAL_PAGING > 0 && PAGE > TOTAL_PAGING)
                    PAGE = TOTAL_PAGING;

                // The page must be fetched and stored before InitData rebuilds the list, hence the
                // sequential awaits.
                await GetStokStaterKit(PAGE, 0);
                await InitData();
            }
            else
            {
                // An unparsed response leaves zero counts and shows the no-stock panel. DataSource
                // keeps whatever it held before.
                StaterKitStatus = new Dictionary<int, int>();
                StaterKitStatus.Add(0, 0);
                StaterKitStatus.Add(1, 0);
                StaterKitStatus.Add(6, 0);

                PanelNoStok.IsVisible = true;
                listView.IsVisible = false;
            }

            // HitTotal reads DataSource, so it runs only once a list has been loaded at least once.
            if (DataSource != null)
                HitTotal();

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Deletes every local row whose STATUS equals Status before any insert, so the deletion
        /// happens even when the request returns nothing. It then inserts each returned kit that
        /// has no local row and refreshes the ones that do.
        /// </summary>
        private async Task GetStokStaterKit(int Page, int Status)
        {
            var result = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "StaterKitPage", string.Format("Token={0}&Page={1}&StatusStaterKit={2}", App.CurrentUser.TOKEN, Page, Status), typeof(Models.BindingStaterkitViewModel));
            Models.BindingStaterkitViewModel Input = result as Models.BindingStaterkitViewModel;
            foreach(LorveBex.Utils.Tables.TableStaterKit itm in App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.TableStaterKit>().Where(p => p.STATUS == Status).ToList())
            {
                App.CARDatabase.Connection.Delete(itm);
            }
            if (Input !=null && Input.Result != null)
                foreach (LorveBex.Models.StaterKit staterKit in Input.Result)
                {
                    // Rows with the requested status were deleted above, so a match here is a row
                    // stored under some other status, for example 6 after a transfer.
                    var lastData = App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.TableStaterKit>().Where(p => p.ID_STATERKIT == staterKit.IdStaterkit).FirstOrDefault();
                    if(lastData == null)
                    {
                        // Server status 8 is stored as 4. Dates are stored as "yyyy/MM/dd"
                        // strings.
                        var data = new Utils.Tables.TableStaterKit()
                        {
                            ID_STATERKIT = staterKit.IdStaterkit,
                            STATUS = staterKit.Status == 8 ? 4 : staterKit.Status,
                            PIN_LOGIN = staterKit.PINLogin,
                            TGL_STATERKIT = staterKit.TglStaterKit.ToString("yyyy/MM/dd"),
                            NAMA_BOOKING = staterKit.NamaBooking,
                            DATA_DRAFT = staterKit.DataDraft,
                            ID_SPAJ = staterKit.IdSpaj,
                            NO_TRANSAKSI = staterKit.NoTransaksi,
                            ID_TUJUAN_TRANSFER = staterKit.IdTujuanTransfer,
                            NO_VA = staterKit.NoVA,
                            MESSAGE_PENDING = staterKit.MessagePending,
                            APPROVAL_AAJI = staterKit.ApprovalAAJI,
                            NAMA_TRANSFER = staterKit.NamaTujuanTransfer,
                            NO_SPAJ_VALID = staterKit.NoSPAJValid,
                            TGL_PERTAMA_SUBMIT = staterKit.TglPertamaSubmit.ToString("yyyy/MM/dd"),
                        };
                        App.CARDatabase.Connection.Insert(data);
                        #region Draft
                        // A non-empty DATA_DRAFT is decoded from base64 as UTF-8 JSON into a
                        // TableDaftar. It replaces any draft already stored for the same
                        // starter-kit ID.
                        if (data.DATA_DRAFT != "")
                        {
                            byte[] base64EncodedBytes = System.Convert.FromBase64String(data.DATA_DRAFT);
                            string DataDraftEnc = System.Text.Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);
                            LorveBex.Utils.Tables.TableDaftar DraftOBJ = Newtonsoft.Json.JsonConvert.DeserializeObject(DataDraftEnc, typeof(LorveBex.Utils.Tables.TableDaftar)) as LorveBex.Utils.Tables.TableDaftar;
                            var oCheckDraftCurrentAfterLogin = App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.TableDaftar>().Where(p => p.IDSTATERKIT == data.ID_STATERKIT).FirstOrDefault();
                            if (oCheckDraftCurrentAfterLogin != null)
                                App.CARDatabase.Connection.Delete(oCheckDraftCurrentAfterLogin);

                            App.CARDatabase.Connection.Insert(DraftOBJ);

                            #region ManfaatCheck
                            // Beneficiary rows for this ID_SPAJ are cleared and then rebuilt from
                            // the same JSON, read a second time as DetailPenerimaManfaat. Any
                            // exception while inserting them, including a null PENERIMA_MANFAAT
                            // list, is swallowed.
                            var cek_manfaat = App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.PenerimaManfaat>().Where(p => p.NOSPAJ == data.ID_SPAJ).ToList();
                            foreach (var o in cek_manfaat)
                                App.CARDatabase.Connection.Delete(o);

                            LorveBex.Utils.Tables.DetailPenerimaManfaat DraftObjManf = new LorveBex.Utils.Tables.DetailPenerimaManfaat();
                            DraftObjManf = Newtonsoft.Json.JsonConvert.DeserializeObject(DataDraftEnc, typeof(LorveBex.Utils.Tables.DetailPenerimaManfaat)) as LorveBex.Utils.Tables.DetailPenerimaManfaat;
                            try
                            {
                                if (DraftObjManf != null)
                                    foreach (LorveBex.Utils.Tables.PenerimaManfaat manfaat in DraftObjManf.PENERIMA_MANFAAT)
                                        App.CARDatabase.Connection.Insert(manfaat);
                            }
                            catch { }
                            #endregion
                        }
                        #endregion
                    }
                    else
                    {
                        // Only these fields are refreshed on an existing row. TGL_STATERKIT,
                        // NAMA_BOOKING, NO_TRANSAKSI and ID_TUJUAN_TRANSFER keep their stored
                        // values.
                        lastData.DATA_DRAFT = staterKit.DataDraft;
                        lastData.STATUS = staterKit.Status == 8 ? 4 : staterKit.Status;
                        lastData.NO_VA = staterKit.NoVA;
                        lastData.MESSAGE_PENDING = staterKit.MessagePending;
                        lastData.APPROVAL_AAJI = staterKit.ApprovalAAJI;
                        lastData.ID_SPAJ = staterKit.IdSpaj;
                        lastData.PIN_LOGIN = staterKit.PINLogin;
                        lastData.NAMA_TRANSFER = staterKit.NamaTujuanTransfer;
                        lastData.NO_SPAJ_VALID = staterKit.NoSPAJValid;
                        lastData.TGL_PERTAMA_SUBMIT = staterKit.TglPertamaSubmit.ToString("yyyy/MM/dd");
                        // Same draft and beneficiary rebuild as the insert branch, driven by the
                        // freshly assigned DATA_DRAFT.
                        if (lastData.DATA_DRAFT != "")
                        {
                            byte[] base64EncodedBytes = System.Convert.FromBase64String(lastData.DATA_DRAFT);
                            string DataDraftEnc = System.Text.Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);
                            LorveBex.Utils.Tables.TableDaftar DraftOBJ = Newtonsoft.Json.JsonConvert.DeserializeObject(DataDraftEnc, typeof(LorveBex.Utils.Tables.TableDaftar)) as LorveBex.Utils.Tables.TableDaftar;
                            var oCheckDraftCurrentAfterLogin = App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.TableDaftar>().Where(p => p.IDSTATERKIT == lastData.ID_STATERKIT).FirstOrDefault();
                            if (oCheckDraftCurrentAfterLogin != null)
                                App.CARDatabase.Connection.Delete(oCheckDraftCurrentAfterLogin);

                            App.CARDatabase.Connection.Insert(DraftOBJ);

                            #region ManfaatCheck
                            var cek_manfaat = App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.PenerimaManfaat>().Where(p => p.NOSPAJ == lastData.ID_SPAJ).ToList();
                            foreach (var o in cek_manfaat)
                                App.CARDatabase.Connection.Delete(o);

                            LorveBex.Utils.Tables.DetailPenerimaManfaat DraftObjManf = new LorveBex.Utils.Tables.DetailPenerimaManfaat();
                            DraftObjManf = Newtonsoft.Json.JsonConvert.DeserializeObject(DataDraftEnc, typeof(LorveBex.Utils.Tables.DetailPenerimaManfaat)) as LorveBex.Utils.Tables.DetailPenerimaManfaat;
                            try
                            {
                                if (DraftObjManf != null)
                                    foreach (LorveBex.Utils.Tables.PenerimaManfaat manfaat in DraftObjManf.PENERIMA_MANFAAT)
                                        App.CARDatabase.Connection.Insert(manfaat);
                            }
                            catch { }
                            #endregion
                        }

                        // The row is written back only after the draft work, so a decoding
                        // exception above leaves it unchanged.
                        App.CARDatabase.Connection.Update(lastData);
                    }
                }
        }
        
        /// <summary>
        /// Recomputes TOTAL_PAGING with the same formula, loads the display list off the main
        /// thread and binds it there. It then sets the paging bar and the empty-state panel.
        /// </summary>
        public async Task InitData()
        {
            int i = StaterKitStatus[0] / 20;
            if (StaterKitStatus[0] % 20 != 0) i++;
            TOTAL_PAGING = i;
            listView.EndRefresh();
            List<ViewListStaterKit> data = null;
            await Task.Run(() =>
            {
                // Both assignments happen on the worker thread; the binding below runs only after
                // the await returns to the caller's context.
                data = ListStaterKitData.GetData(0, false, DateTime.Now);
                DataSource = data;
            });
            listView.ItemsSource = DataSource;
            listView.EndRefresh();
            if (TOTAL_PAGING <= 1)
                layoutPaging.IsVisible = false;
            else
            {
                layoutPaging.IsVisible = true;
                // Example: page 2 of 1,234 reads "Halaman 2 - 1.234". The n0 group separator is
                // swapped to a dot, which only matters once the page count reaches 1,000.
                lblPaging.Text = "Halaman " + PAGE.ToString().Replace(",", ".") + " - " + TOTAL_PAGING.ToString("n0").Replace(",", ".");
            }

            PanelNoStok.IsVisible = false;
            listView.IsVisible = true;

            // An empty result switches back to the no-stock panel, overriding the visibility set
            // just above.
            if (data.Count == 0)
            {
                PanelNoStok.IsVisible = true;
                listView.IsVisible = false;
            }
        }

        /// <summary>
        /// Undoes any edit that differs from NamaIDTujuan, so the name field can only hold the last
        /// looked-up name.
        /// </summary>
        private void TxtNamaAnggota_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (NamaIDTujuan != txtNamaAnggota.Text)
                txtNamaAnggota.Text = NamaIDTujuan;
        }

        /// <summary>
        /// Every change to the target ID triggers a lookup. NamaIDTujuan is assigned before the
        /// name field is set, so the revert handler accepts the new text.
        /// </summary>
        private async void TxtNoIDTujuan_TextChanged(object sender, TextChangedEventArgs e)
        {
            string Nama = await GetNama(txtNoIDTujuan.Text);
            NamaIDTujuan = Nama;

            if (txtNoIDTujuan.Text == "")
                txtNamaAnggota.Text = "";
            else
                txtNamaAnggota.Text = Nama;
        }

        /// <summary>
        /// Returns NamaAgen only when the "Valid" call parses and reports Status true. A failed
        /// request, a parse failure or an unknown ID all return "".
        /// </summary>
        private async Task<string> GetNama(string Kode)
        {
            HttpRequest http = new HttpRequest();
            LorveBex.Models.BindingLoginViewModel Input = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "Valid", string.Format("Token={0}&UserId={1}",
                LorveBex.App.CurrentUser.TOKEN,
                Kode), typeof(LorveBex.Models.BindingLoginViewModel)) as LorveBex.Models.BindingLoginViewModel;

            if (Input != null && Input.Status)
                return Input.Result.NamaAgen;
            else
                return "";
        }

        /// <summary>
        /// The second submit button runs exactly the transfer path, passing btnTransfer as the
        /// sender.
        /// </summary>
        private async void FormTransferStaterKitPaging_Clicked(object sender, EventArgs e)
        {
            BtnTransfer_Clicked(btnTransfer, e);
        }

        /// <summary>
        /// Shape of the "Transfer" response; Message is shown to the user when Status is false.
        /// </summary>
        public class ResponseTransferStaterKit
        {
            public bool Status { get; set; }
            public string Message { get; set; }
        }

        /// <summary>
        /// Validates the input, confirms with the user, checks the target ID again with "Valid",
        /// then posts the transfer. On success it updates the local rows and reloads the page.
        /// </summary>
        private async void BtnTransfer_Clicked(object sender, EventArgs e)
        {
            if (txtNoIDTujuan.Text == null)
                txtNoIDTujuan.Text = "";
            if(txtNoIDTujuan.Text.Trim() == "")
            {
                await this.DisplayAlert("Transfer eStarterKit", "No. ID Anggota (Tujuan) harus diisi.", "Ok");
                return;
            }

            // The ticked count comes from the label that HitTotal maintains rather than from
            // recounting DataSource.
            if (lblTotalTransfer.Text == "0")
            {
                await this.DisplayAlert("Transfer eStarterKit", "Belum ada ID eStarterKit yang pilih.", "Ok");
                return;
            }

            // krk is the ID list for the confirmation text. Up to 15 IDs are listed, the 16th
            // follows " ..., ", and later IDs are not named, though every found ID still goes into
            // TransferKit.
            string krk = "";
            int cou = 0;
            bool added = false;

            TransferKit = new List<string>();
            foreach (var item in DataSource.Where(p => p.CHECKED).ToList())
            {
                // Only ticked items that still have a local row are named and transferred.
                var cek = App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.TableStaterKit>().Where(p => p.ID_STATERKIT == item.ID_STATERKIT).FirstOrDefault();
                if(cek != null)
                {
                    if (krk != "")
                        krk += ", ";
                    cou++;
                    if(cou > 15)
                    {
                        if (added == false)
                        {
                            added = true;
                            krk += " ..., " + cek.ID_STATERKIT;
                        }
                    }
                    else
                    {
                        krk += cek.ID_STATERKIT;
                    }
                    TransferKit.Add(item.ID_STATERKIT);
                }
            }

            bool Check = await this.DisplayAlert("Transfer eStarterKit", "Apakah anda yakin akan transfer No. ID eStarterKit : " + krk + " ke No. ID Anggota (Tujuan) " + txtNoIDTujuan.Text.Trim() + "?", "Ok", "Cancel");
            if (!Check)
                return;

            // Swaps the list for the progress indicator while the network calls run.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            PanelNoStok.IsVisible = true;
            lblNoStok.IsVisible = false;
            listView.IsVisible = false;
            ProgressIndicator.IsVisible = true;
            
            // The target ID is checked again here rather than relying on the earlier lookup, so a
            // stale name cannot authorise the transfer.
            HttpRequest http = new HttpRequest();
            LorveBex.Models.BindingLoginViewModel Input = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "Valid", string.Format("Token={0}&UserId={1}",
                LorveBex.App.CurrentUser.TOKEN,
                txtNoIDTujuan.Text.Trim()), typeof(LorveBex.Models.BindingLoginViewModel)) as LorveBex.Models.BindingLoginViewModel;

            if (Input != null)
            {
                if (Input.Status)
                {
                    // Data is base64 of the UTF-8 JSON array of IDs. Example: ["A1","B2"] is
                    // serialized, encoded as bytes and then base64-encoded.
                    string encodeBase64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(TransferKit)));
                    HttpContent formContent = new FormUrlEncodedContent(
                        new List<KeyValuePair<string, string>>()
                        {
                            new KeyValuePair<string, string>("UserId", this.txtNoIDTujuan.Text.Trim()),
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("Data", encodeBase64)
                        });
                    var resultTransfer = await http.RequestJSONObject(HttpRequest.RESTServices.User, "Transfer", formContent, typeof(ResponseTransferStaterKit));
                    ResponseTransferStaterKit InputResult = resultTransfer as ResponseTransferStaterKit;
                    if (InputResult != null)
                    {
                        if (!InputResult.Status)
                        {
                            await this.DisplayAlert("Transfer eStarterKit", InputResult.Message, "Ok");
                        }
                        else
                        {
                            // On success each transferred local row gets the target name, the
                            // target ID and status 6. GetStokStaterKit's status-0 purge then no
                            // longer removes those rows.
                            foreach (ViewListStaterKit itm in DataSource.Where(p => p.CHECKED).ToList())
                            {
                                var data = App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.TableStaterKit>().Where(p => p.ID_STATERKIT == itm.ID_STATERKIT).FirstOrDefault();
                                if(data != null)
                                {
                                    data.NAMA_TRANSFER = this.txtNamaAnggota.Text;
                                    data.ID_TUJUAN_TRANSFER = this.txtNoIDTujuan.Text;
                                    data.STATUS = 6;
                                    App.CARDatabase.Connection.Update(data);
                                }
                                
                            }
                            App.CHECK_TOTAL_STATERKIT = true;
                            await this.DisplayAlert("Transfer eStarterKit", "Transfer ID eStarterKit berhasil.", "Ok");
                            // Clearing the ID fires TxtNoIDTujuan_TextChanged, which also clears
                            // the name field.
                            this.txtNoIDTujuan.Text = "";
                            this.txtNamaAnggota.Text = "";
                            PanelNoStok.IsVisible = false;
                            listView.IsVisible = true;
                            ProgressIndicator.IsVisible = false;
                            lblNoStok.IsVisible = true;
                            // A reload follows the success message, so the list drops the
                            // transferred kits and the page is clamped if the count shrank.
                            await GetDataTotalStaterKit();
                            HitTotal();
                        }
                    }
                    else
                    {
                        // An unparsed transfer response is reported with the same "not found"
                        // message as an unknown ID, and the list view is restored.
                        await this.DisplayAlert("Transfer eStarterKit", "No. ID Anggota (Tujuan) tidak ditemukan.", "Ok");
                        PanelNoStok.IsVisible = false;
                        listView.IsVisible = true;
                        ProgressIndicator.IsVisible = false;
                        lblNoStok.IsVisible = true;
                    }
                }
                else
                {
                    await this.DisplayAlert("Transfer eStarterKit", "No. ID Anggota (Tujuan) tidak ditemukan.", "Ok");
                    PanelNoStok.IsVisible = false;
                    listView.IsVisible = true;
                    ProgressIndicator.IsVisible = false;
                    lblNoStok.IsVisible = true;
                }
            }
            else
            {
                await this.DisplayAlert("Transfer eStarterKit", "No. ID Anggota (Tujuan) tidak ditemukan.", "Ok");
                PanelNoStok.IsVisible = false;
                listView.IsVisible = true;
                ProgressIndicator.IsVisible = false;
                lblNoStok.IsVisible = true;
            }
            // Reached on every path after confirmation. The early returns above run before
            // ShowDialog, so they need no hide.
            App.PageHome.HideDialog();
            http = null;
        }
        
        /// <summary>
        /// Row view with a checkbox and a bound ID label. The checkbox and taps on the labels both
        /// write CHECKED into the bound item and trigger a recount on CurrentPage.
        /// </summary>
        public class StaterKitTransferListViewCell : ViewCell
        {
            Controls.EntryFieldCheckBox chk;
            /// <summary>
            /// True only while OnAppearing copies CHECKED into the checkbox, so that copy is not
            /// treated as a user change.
            /// </summary>
            bool IsAppear;
            /// <summary>
            /// Re-syncs the checkbox from the bound item each time the row appears, so a recycled
            /// or re-shown row displays the item's own state.
            /// </summary>
            protected override void OnAppearing()
            {
                base.OnAppearing();
                ViewListStaterKit oI = this.BindingContext as ViewListStaterKit;
                IsAppear = true;
                chk.Checked = oI.CHECKED;
                IsAppear = false;
            }
            public StaterKitTransferListViewCell()
            {
                var imgIcon = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
                chk = new LorveBex.Controls.EntryFieldCheckBox
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                chk.ValueChanged += Chk_ValueChanged;
                imgIcon.Children.Add(chk);

                // Labels bind to ViewListStaterKit property names given as strings, so renaming
                // those properties silently breaks the binding.
                var LabelLayout = new Controls.ExtendLabel { FontSize = App.RatioTextSize, TextColor = Xamarin.Forms.Color.Black };
                LabelLayout.SetBinding(Controls.ExtendLabel.TextProperty, "LBL_ID_STATERKIT");

                var Alamatlbl = new Controls.ExtendLabel { FontSize = App.RatioTextSize, TextColor = Xamarin.Forms.Color.Gray };
                Alamatlbl.SetBinding(Controls.ExtendLabel.TextProperty, "ALAMAT");

                var asplbl = new Controls.ExtendLabel { FontSize = App.RatioTextSize, TextColor = Xamarin.Forms.Color.Gray };
                asplbl.SetBinding(Controls.ExtendLabel.TextProperty, "LBL_ID_SPAJ");

                var StatusIsi = new Controls.ExtendLabel { FontSize = App.RatioTextSize, TextColor = Xamarin.Forms.Color.Black, IsVisible = false };
                StatusIsi.SetBinding(Controls.ExtendLabel.TextProperty, "STATUS");

                // One recognizer is shared by the labels, so tapping the text toggles the checkbox
                // like tapping the box itself.
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += Tap_Tapped;

                asplbl.GestureRecognizers.Add(tapGestureRecognizer);
                LabelLayout.GestureRecognizers.Add(tapGestureRecognizer);
                Alamatlbl.GestureRecognizers.Add(tapGestureRecognizer);

                var labelOne = new StackLayout { Padding = new Thickness(10, 0, 0, 0), Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, Children = { LabelLayout, StatusIsi } };

                var label = labelOne;

                var cellWrapper = new StackLayout { Spacing = 0 };
                cellWrapper.Padding = new Thickness(10, 5, 10, 5);
                cellWrapper.Orientation = StackOrientation.Horizontal;
                cellWrapper.HorizontalOptions = LayoutOptions.FillAndExpand;
                cellWrapper.Children.Add(imgIcon);
                cellWrapper.Children.Add(label);

                var viewCell = cellWrapper;
                View = viewCell;
                // The row's own Tapped event has an empty handler; selection highlighting is
                // cleared by ListView_ItemSelected.
                Tapped += delegate
                {

                };
            }

            /// <summary>
            /// User changes are copied to the bound item and counted. Changes made during
            /// OnAppearing are ignored because of IsAppear.
            /// </summary>
            private void Chk_ValueChanged(object sender, EventArgs e)
            {
                if (!IsAppear)
                {
                    (this.BindingContext as ViewListStaterKit).CHECKED = chk.Checked;
                    FormTransferStaterKitPaging.CurrentPage.HitTotal();
                }
            }
            
            /// <summary>
            /// Toggles the box, stores the new state and recounts directly, without relying on the
            /// checkbox's change event.
            /// </summary>
            private void Tap_Tapped(object sender, EventArgs e)
            {
                chk.Checked = !chk.Checked;
                (this.BindingContext as ViewListStaterKit).CHECKED = chk.Checked;
                FormTransferStaterKitPaging.CurrentPage.HitTotal();
            }
        }

        /// <summary>
        /// Counts ticked items in DataSource; callers must run it only after DataSource has been
        /// assigned.
        /// </summary>
        public void HitTotal()
        {
            int Total = DataSource.Where(p => p.CHECKED == true).Count();
            lblTotalTransfer.Text = Total.ToString();
        }
        

        private void ListView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Clears the selection immediately so rows are never left highlighted. The second
        /// ItemSelected event raised with null passes through the null check.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            if (e.SelectedItem != null)
            {
                listView.SelectedItem = null;
            }
        }
    }
}
