/*
 * Shows an agent's registration form for the AASI certification or, when built with aaji set, for
 * AAJI, fills it from the server, and offers draft saving, PDF downloads and submission. The
 * constructor wires the buttons and starts caridata. In AASI mode caridata loads MainPageAASI data
 * into the fields and remembers the application status and request id; in AAJI mode it calls
 * caridataAAJI to load the saved draft. Document paths live in the shared App.Current*AAJI values:
 * the AASI load clears them, the AAJI load restores them from the draft, and BtnSDraft_Clicked and
 * validasi read them. BtnSubmit_Clicked runs validasi first, then either resubmits an uploaded
 * attachment for a rejected application or posts a plain submit, and after a success calls
 * RefreshData to reload the form.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LorveBex.Utils;
using LorveBex.Models;
using EAF.Utils;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace LorveBex.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class FormDaftarAgenAASI : ContentPage
	{
        public int subkunci;
        public int state_aja;
        public string ptkp;
        public int key = 1;
        public int kunci = 1;
        /// <summary>
        /// Registration status copied from the AAJI draft by caridataAAJI; validasi skips the
        /// savings book and account number checks when it is 5.
        /// </summary>
        public int status_submit;
        public string [] nama_kategori = new string[100];
        public string [] cms_id = new string[50];
        public string [] site = new string[50];
        public string [] listname = new string[50];
        public string[] method_code = new string[100];
        public string nama = "";
        /// <summary>
        /// Notes sent as CATATANADMIN and CATATANAGEN with the draft; BtnSDraft_Clicked replaces an
        /// empty value with "/" and keeps that marker in the field for later saves.
        /// </summary>
        public string cat_admin = "";
        public string cat_agen = "";
        /// <summary>
        /// Status code and message split from the submitAASI reply in BtnSubmit_Clicked; message is
        /// appended to when the reply has more than two parts.
        /// </summary>
        private string status;
        private string message;
        /// <summary>
        /// Application status, AASI status and request id remembered from MainPageAASI by caridata
        /// and RefreshData; BtnSubmit_Clicked uses the first two to choose the resubmit path and
        /// sends idrequest with it.
        /// </summary>
        private string statuspengajuan;
        private string statusaasi;
        private string idrequest;
        /// <summary>
        /// cariKategoriBank writes the prompt text into slot 0 of this array.
        /// </summary>
        public string[] scode_bank = new string[500];
        // true: the AAJI registration form (FormDaftarAgenAAJI), whose tabs are FormJadwalAAJI and
        // FormHasilUjianAAJI and whose data is the AAJI draft; FormJadwalAAJI submits it (RegAAJI).
        private readonly bool aaji;

        /// <summary>
        /// On Android with major version 15 or higher, moves the content below the status bar by
        /// padding its top with the height IStatusBarService reports, or 24 when no service is
        /// found. The Padding.Top &lt; 10 test leaves a padding that is already set, by an earlier
        /// appearing or by the XAML, as it is.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                var service = DependencyService.Get<IStatusBarService>();
                int baseHeight = service?.GetStatusBarHeight() ?? 24;
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, baseHeight, 0, 0);
                }
            }
        }

        /// <summary>
        /// Parameterless constructor builds the form in AASI mode.
        /// </summary>
        public FormDaftarAgenAASI () : this(false)
		{
		}

        /// <summary>
        /// Builds the form in AASI or AAJI mode, hides the navigation bar in favour of the page's
        /// own back button, wires the buttons and starts loading. caridata and the badge checks are
        /// async void and not awaited, so the constructor returns with only ID and name filled, and
        /// the rest of the form appears when the server replies.
        /// </summary>
        public FormDaftarAgenAASI (bool aaji)
		{
            this.aaji = aaji;
            // Has to run before any named control below is used, because the XAML creates them.
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);

            // Header size scales from a base of 20 by App.PixelRatioTextSize.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
			var tapback = new TapGestureRecognizer();
			tapback.Tapped += (s, e) =>
			{
                // Closes this page from the modal stack it was pushed on.
                this.Navigation.PopModalAsync();
            };
			btnBack.GestureRecognizers.Add(tapback);

            // ID and name of the logged-in user show at once; caridata later overwrites the name
            // with the server value.
            txtID.Text = App.CurrentUser.USERID;
            txtNama.Text = App.CurrentUser.NAMA_AGEN;

            // The attachment uploader stays hidden unless the AASI load finds a rejected
            // application whose AASI status is ACTIVE.
            UploaderLampiranAASI.IsVisible = false;

            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;

            btnDaftar.Clicked += BtnDaftar_Clicked;
            btnDaftar.FontSize = App.RatioTextSize;

            btnJadwal.Clicked += BtnJadwal_Clicked;
            btnJadwal.FontSize = App.RatioTextSize;

            btnSDraft.Clicked += BtnSDraft_Clicked;
            caridata();

            RefreshPage();
            cekBadge();
            cekBadgeFail();
        }

        /// <summary>
        /// Fetches the statement of having no NPWP as a PDF, built by the server from the agent's
        /// tax data or from the form.
        /// </summary>
        async void BtnDownloadNPWP_Clicked(object sender, EventArgs e)
        {
            string alamat = "";
            string kdagen = "";
            string id = "";
            string name = "";
            string ktp = "";
            string hp = "";
            string pekerjaan = "";

            int kunci = 1;
            if (kunci == 1)
            {
                HttpRequest req = new HttpRequest();
                // Tax data from datapajak comes first; each field that is empty there falls back
                // to what the form or the current user shows.
                BindingGetDataPajak bindingget = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "datapajak", string.Format("token={0}", App.CurrentUser.TOKEN), typeof(BindingGetDataPajak)) as BindingGetDataPajak;
                // A null reply from a failed request uses the fallbacks below.
                if (bindingget != null && bindingget.STATUS == 1)
                {
                    if (!string.IsNullOrEmpty(bindingget.ALAMAT))
                    {
                        alamat = bindingget.ALAMAT;
                    }
                    else
                    {
                        alamat = txtAlamat.Text;
                    }

                    if (!string.IsNullOrEmpty(bindingget.KODEAGEN))
                    {
                        kdagen = bindingget.KODEAGEN;
                    }
                    else
                    {
                        kdagen = App.CurrentUser.KODE_AGEN_AAJI;
                    }

                    if (!string.IsNullOrEmpty(bindingget.IDMEMBER))
                    {
                        id = bindingget.IDMEMBER;
                    }
                    else
                    {
                        id = txtID.Text;
                    }

                    if (!string.IsNullOrEmpty(bindingget.NAMAWAJIBPAJAK))
                    {
                        name = bindingget.NAMAWAJIBPAJAK;
                    }
                    else
                    {
                        name = txtNama.Text;
                    }

                    if (!string.IsNullOrEmpty(bindingget.NOKTP))
                    {
                        ktp = bindingget.NOKTP;
                    }
                    else
                    {
                        ktp = TxtNOKTP.Text;
                    }

                    if (!string.IsNullOrEmpty(bindingget.NOTELPHP))
                    {
                        hp = bindingget.NOTELPHP;
                    }
                    else
                    {
                        hp = txtHP.Text;
                    }

                    if (!string.IsNullOrEmpty(bindingget.PEKERJAAN))
                    {
                        // Occupation is the same fixed text in every branch, whatever PEKERJAAN
                        // holds.
                        pekerjaan = "Pekerja Dinas Luar Asuransi";
                    }
                    else
                    {
                        pekerjaan = "Pekerja Dinas Luar Asuransi";
                    }
                }
                else
                {
                    // A null reply or a STATUS other than 1 takes every value from the form or the
                    // current user.
                    alamat = txtAlamat.Text;
                    kdagen = App.CurrentUser.KODE_AGEN_AAJI;
                    id = txtID.Text;
                    name = txtNama.Text;
                    ktp = TxtNOKTP.Text;
                    hp = txtHP.Text;
                    pekerjaan = "Pekerja Dinas Luar Asuransi";
                }
            }

            HttpRequest req2 = new HttpRequest();
            // The values are percent-encoded into the query string, and the gender parameter is
            // always empty.
            var _loadKeterangan = await req2.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SuratPernyataanTidakPunyaNPWPShow",
                string.Format("Id={0}&Nama={1}&ktp={2}&Jk={3}&hp={4}&alamat={5}&kodeagen={6}&pekerjaan={7}", Enc(id), Enc(name), Enc(ktp), "", Enc(hp), Enc(alamat), Enc(kdagen), Enc(pekerjaan)), typeof(BindingFile)) as BindingFile;
            // STATUS 1 with DATA opens the PDF, and STATUS 1 without DATA says there is nothing to
            // show. Any other STATUS is reported as an expired session, and a null reply as no
            // connection.
            if (_loadKeterangan != null)
            {
                if (_loadKeterangan.STATUS == 1)
                {
                    if (_loadKeterangan.DATA != null)
                    {
                        try
                        {
                            // An error while opening the PDF is swallowed, so the user sees
                            // nothing happen.
                            await App.OpenPdfBinary(_loadKeterangan.DATA);
                        }
                        catch { }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("Surat Pernyataan Tidak Memiliki NPWP", "Tidak ada Surat Pernyataan Tidak Memiliki NPWP yang dapat ditampilkan.", "Ok");
                    }
                }
                else
                {
                    await App.PageHome.DisplayAlert("Surat Pernyataan Tidak Memiliki NPWP", "Session Login Expired", "Ok");
                }
            }
            else
            {
                await App.PageHome.DisplayAlert("Surat Pernyataan Tidak Memiliki NPWP", "Tidak dapat terhubung ke server.", "Ok");
            }
        }

        /// <summary>
        /// Percent-encodes a query value and sends null as an empty value; for example "Jl.
        /// A&amp;B" becomes "Jl.%20A%26B", so spaces and ampersands can't split or break the query
        /// string.
        /// </summary>
        private static string Enc(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        public async void BtnDownloadSPK_Clicked(object sender, EventArgs e)
        {
        }

        public async void cariKategoriBank()
        {
            // Slot 0 holds the prompt shown before any bank code.
            scode_bank[0] = "Pilih : ";

            HttpRequest req = new HttpRequest();
            var _loadChoicelist_bank = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "getmaster",
                                      string.Format("kode={0}", "REMITBANK"), typeof(List<MasterListPLResult>)) as List<MasterListPLResult>;
        }

        /// <summary>
        /// Opens the SPK view page, wrapped in a NavigationPage titled for AAJI registration, as a
        /// modal on PageHome.
        /// </summary>
        async void BtnShowSPK_Clicked(object sender, EventArgs e)
        {
            NavigationPage navpage = new NavigationPage(new FormSPKOnlineShowRegAAJI());
            navpage.Title = "Pendaftaran AAJI";
            navpage.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(navpage, true);
        }

        /// <summary>
        /// Downloads the agency agreement (SPK) PDF that the server builds from the form fields.
        /// txtTglLahir has to be in the dd-MM-yyyy form that caridata writes, with year at index 6,
        /// month at 3 and day at 0; a shorter or non-numeric text throws before the dialog is
        /// hidden.
        /// </summary>
        async void BtnDownload_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            // The age test compares years only: a birth year 17 below the current year passes
            // whatever the day and month, and 16 below fails.
            if(Convert.ToUInt16(System.DateTime.Now.Year) - Convert.ToUInt16(txtTglLahir.Text.Substring(6, 4)) < 17)
            {
                await this.DisplayAlert("Daftar AAJI", "Usia tidak boleh dibawah 17 tahun", "Ok");
            }
            else
            {
                HttpRequest req = new HttpRequest();
                // The birth date is sent as year-month-day without leading zeros; for example
                // 07-03-1990 becomes 1990-3-7.
                var _FormSPK = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormSPKAAJI",
                    string.Format("UserID={0}&Nama={1}&TempatLahir={2}&TglLahir={3}&NIK={4}&Alamat={5}", Enc(txtID.Text), Enc(txtNama.Text), Enc(txtTempatLahir.Text), Convert.ToUInt16(txtTglLahir.Text.Substring(6, 4)) + "-" + Convert.ToUInt16(txtTglLahir.Text.Substring(3, 2)) + "-" + Convert.ToUInt16(txtTglLahir.Text.Substring(0, 2)), Enc(TxtNOKTP.Text), Enc(txtAlamat.Text)), typeof(BindingFile)) as BindingFile;
                if (_FormSPK != null)
                {
                    if (_FormSPK.STATUS == 1)
                    {
                        if (_FormSPK.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(_FormSPK.DATA);
                            }
                            catch { }
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("SPK Keagenan", "Tidak ada SPK Keagenan yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("SPK Keagenan", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await App.PageHome.DisplayAlert("SPK Keagenan", "Tidak dapat terhubung ke server.", "Ok");
                }
            }
            // Hides the wait dialog on every path that gets this far, including the under-age one.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Opens the schedule page for the current mode, FormJadwalAAJI or FormJadwalAASI, in a
        /// NavigationPage with the matching title.
        /// </summary>
        async void BtnJadwal_Clicked(object sender, EventArgs e)
        {
            NavigationPage navpage = new NavigationPage(aaji ? new FormJadwalAAJI() : new FormJadwalAASI());
            navpage.Title = aaji ? "Pendaftaran AAJI" : "Pendaftaran AASI";
            navpage.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(navpage, true);
        }

        /// <summary>
        /// Opens a fresh copy of this page in the same mode, which reloads everything from the
        /// server.
        /// </summary>
        async void BtnDaftar_Clicked(object sender, EventArgs e)
        {
            NavigationPage navpage = new NavigationPage(new FormDaftarAgenAASI(aaji));
            navpage.Title = aaji ? "Pendaftaran AAJI" : "Pendaftaran AASI";
            navpage.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(navpage, true);
        }

        /// <summary>
        /// Returning true keeps the platform from handling the hardware back button; the page
        /// closes itself the same way as with the on-screen back button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            this.Navigation.PopModalAsync();
            return true;
        }

        /// <summary>
        /// Asks the server to update the AAJI badge count for the current user; the reply isn't
        /// read.
        /// </summary>
        private async void updateBadge()
        {
            HttpRequest req = new HttpRequest();
            await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "UpdateJmlBadgeAAJI", string.Format("UserId={0}", App.CurrentUser.USERID), typeof(string));
        }

        private async void cekBadge()
        {
        }

        /// <summary>
        /// Shows the failure marker imgExFail for any reply other than "0", including a null reply
        /// from a failed request.
        /// </summary>
        private async void cekBadgeFail()
        {
            HttpRequest req = new HttpRequest();
            if (await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "JmlBadgeFailAAJI", string.Format("UserId={0}", App.CurrentUser.USERID), typeof(string)) as string != "0")
            {
                imgExFail.IsVisible = true;
            }
            else
            {
                imgExFail.IsVisible = false;
            }
        }

        /// <summary>
        /// Saves the form as an AAJI draft through Agen/DraftRegAAJI. Each document path comes from
        /// the shared App.Current*AAJI values, and each empty value is replaced by "/", the same
        /// marker that validasi treats as missing. The NPWP number and name boxes and the note
        /// fields are changed to "/" in place, so the user sees the marker after saving.
        /// </summary>
        async void BtnSDraft_Clicked(object sender, EventArgs e)
        {
            // These starting values are overwritten by the App values below before they are used.
            string txtbuktipembayaran = "/";
            string txtKTP = "/";
            string txtsertifikasi = "/";
            string txttabungan = "/";
            string txtNPWP = "/";
            string txtupdateid = "/";
            string txtupdateprofile = "/";
            string txtpernyataanpribadi = "/";
            string txtletter = "/";
            string txtpajak = "/";

            txtKTP = App.CurrentKTPAAJI;
            txtsertifikasi = App.CurrentFotoAAJI;
            txtupdateid = App.CurrentKKAAJI;
            txtupdateprofile = App.CurrentDocAAJI;
            txtpernyataanpribadi = App.CurrentAktaAAJI;
            txtbuktipembayaran = App.CurrentBuktiBayarAAJI;
            txtletter = App.CurrentSPKAAJI;
            txttabungan = App.CurrentTabunganAAJI;
            txtNPWP = App.CurrentNPWPAAJI;
            txtpajak = App.CurrentPajakAAJI;

            if (txtKTP == null || txtKTP == "")
            {
                txtKTP = "/";
            }

            if (txtsertifikasi == null || txtsertifikasi == "")
            {
                txtsertifikasi = "/";
            }

            if (txtpernyataanpribadi == null || txtpernyataanpribadi == "")
            {
                txtpernyataanpribadi = "/";
            }

            if (txtupdateid == null || txtupdateid == "")
            {
                txtupdateid = "/";
            }
            if (txtupdateprofile == null || txtupdateprofile == "")
            {
                txtupdateprofile = "/";
            }

            if (txtbuktipembayaran == null || txtbuktipembayaran == "")
            {
                txtbuktipembayaran = "/";
            }

            if (cat_admin == null || cat_admin == "")
            {
                cat_admin = "/";
            }

            if (cat_agen == null || cat_agen == "")
            {
                cat_agen = "/";
            }

            if (txtletter == null || txtletter == "")
            {
                txtletter = "/";
            }


            if (txttabungan == null || txttabungan == "")
            {
                txttabungan = "/";
            }
            if (txtNPWP == null || txtNPWP == "")
            {
                txtNPWP = "/";
            }
            if (txtpajak == null || txtpajak == "")
            {
                txtpajak = "/";
            }

            // These change the visible text boxes, not only the values sent.
            if(string.IsNullOrEmpty(txtNoNPWP.Text))
            {
                txtNoNPWP.Text = "/";
            }
            if (string.IsNullOrEmpty(txtNamaNPWP.Text))
            {
                txtNamaNPWP.Text = "/";
            }

            // Birth date as year-month-day without leading zeros, as in BtnDownload_Clicked; this
            // throws unless txtTglLahir is in dd-MM-yyyy form.
            string _DOB = "" + Convert.ToUInt16(txtTglLahir.Text.Substring(6, 4)) + "-" + Convert.ToUInt16(txtTglLahir.Text.Substring(3, 2)) + "-" + Convert.ToUInt16(txtTglLahir.Text.Substring(0, 2));
            // The input date is always today, in yyyy-MM-dd.
            var _insertdate = System.DateTime.Now.ToString("yyyy-MM-dd");
            if (_DOB.Substring(0, 4) == "0001")
            {
                _DOB = "1900" + _DOB.Substring(4, 6);
            }

            // The draft carries the form and the document paths under the names RegAAJI uses.
            List<KeyValuePair<string, string>> _params = new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("TOKEN", App.CurrentUser.TOKEN),
                new KeyValuePair<string, string>("IDMEMBER", App.CurrentUser.USERID),
                new KeyValuePair<string, string>("NAMA", txtNama.Text),
                new KeyValuePair<string, string>("ALAMAT", txtAlamat.Text),
                new KeyValuePair<string, string>("NOHP", txtHP.Text),
                new KeyValuePair<string, string>("EMAIL", txtEmail.Text),
                new KeyValuePair<string, string>("NOKTP", TxtNOKTP.Text),
                new KeyValuePair<string, string>("TEMPATLAHIR", txtTempatLahir.Text),
                new KeyValuePair<string, string>("TGLLAHIR", _DOB),
                new KeyValuePair<string, string>("JK", cboJenisKelamin.Text),
                new KeyValuePair<string, string>("STATUSMENIKAH", cboStatusKawin.Text),
                new KeyValuePair<string, string>("AGAMA", cboAgama.Text),
                new KeyValuePair<string, string>("OFFICECITY", cboOfficeCity.Text),
                new KeyValuePair<string, string>("TGLINPUT", _insertdate),
                new KeyValuePair<string, string>("PATHFOTO", txtsertifikasi),
                new KeyValuePair<string, string>("PATHFOTOAKTEIJAZAH", txtpernyataanpribadi),
                new KeyValuePair<string, string>("PATHFOTODOKLAIN", txtupdateprofile),
                new KeyValuePair<string, string>("PATHFOTOKK", txtupdateid),
                new KeyValuePair<string, string>("PATHFOTOKTP", txtKTP),
                new KeyValuePair<string, string>("PATHBUKTIBAYAR", txtbuktipembayaran),
                new KeyValuePair<string, string>("CATATANADMIN", cat_admin),
                new KeyValuePair<string, string>("CATATANAGEN", cat_agen),
                new KeyValuePair<string, string>("PATHSPK", txtletter),
                new KeyValuePair<string, string>("BANK", cboBank.Text),
                new KeyValuePair<string, string>("NOREK", txtNoRek.Text),
                new KeyValuePair<string, string>("NAMAREK", txtNamaRek.Text),
                new KeyValuePair<string, string>("NONPWP", txtNoNPWP.Text),
                new KeyValuePair<string, string>("NAMANPWP", txtNamaNPWP.Text),
                new KeyValuePair<string, string>("PTKP", cboPTKP.Text),
                new KeyValuePair<string, string>("PATHFOTOBUKUTABUNGAN", txttabungan),
                new KeyValuePair<string, string>("PATHFOTONPWP", txtNPWP),
                new KeyValuePair<string, string>("PATHFOTOSPP", txtpajak)
            };

            // Sent as a form-encoded POST to the Agen service.
            HttpContent content1 = new FormUrlEncodedContent(_params);
            HttpRequest req1 = new HttpRequest();
            string _cekLogin = await req1.RequestJSONObject(HttpRequest.RESTServices.Agen, "DraftRegAAJI",
                            content1, typeof(string)) as string;
            // Only "sukses" is reported as success. Any other non-null reply shows no message, and
            // a null reply is reported as a failure.
            if (_cekLogin != null)
            {
                if (_cekLogin == "sukses")
                {
                    await this.DisplayAlert("Pendaftaran Calon AAJI", "Draft data pendaftaran Calon AAJI Berhasil", "Ok");
                }
            }
            else
            {
                await this.DisplayAlert("Pendaftaran Calon AAJI", "Draft data pendaftaran Calon AAJI gagal, silahkan coba kembali.", "Ok");
            }
        }

        /// <summary>
        /// AAJI mode hands over to caridataAAJI. AASI mode loads MainPageAASI for the token and, on
        /// STATUS "01", fills the form and remembers the status fields that BtnSubmit_Clicked
        /// needs. Any other STATUS only shows NOTIFVALIDASI, and a null reply leaves the form as it
        /// is.
        /// </summary>
        public async void caridata()
        {
            if (aaji)
            {
                caridataAAJI();
                return;
            }
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            HttpRequest req = new HttpRequest();
            var dataagent = await req.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "MainPageAASI",
                                        string.Format("Token={0}", App.CurrentUser.TOKEN, ""), typeof(DataAgent)) as DataAgent;
            if (dataagent != null)
            {
                if (dataagent.STATUS == "01")
                {
                    lblNotifValidasi.Text = dataagent.NOTIFVALIDASI;

                    // ISABLESUBMIT is a string: only the exact text "False" hides the submit
                    // button, and any other value, null included, shows it.
                    if (dataagent.ISABLESUBMIT == "False")
                    {
                        btnSubmit.IsVisible = false;
                    }
                    else
                    {
                        btnSubmit.IsVisible = true;

                    }

                    // A rejected application with ACTIVE status always gets the submit button and
                    // the attachment uploader, overriding ISABLESUBMIT; BtnSubmit_Clicked then
                    // takes its resubmit path.
                    if(dataagent.DATA.STATUSPENGAJUAN == "REJECT" && dataagent.DATA.STATUSAASI == "ACTIVE")
                    {
                        btnSubmit.IsVisible = true;
                        UploaderLampiranAASI.IsVisible = true;
                    }

                    statuspengajuan = dataagent.DATA.STATUSPENGAJUAN;
                    statusaasi = dataagent.DATA.STATUSAASI;
                    idrequest = dataagent.DATA.ID;

                    // Each text field gets the server value or is cleared, so nothing from an
                    // earlier load stays behind.
                    if (!string.IsNullOrEmpty(dataagent.DATA.NAMA))
                    {
                        txtNama.Text = dataagent.DATA.NAMA;
                    }
                    else
                    {
                        txtNama.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.EMAIL))
                    {
                        txtEmail.Text = dataagent.DATA.EMAIL;
                    }
                    else
                    {
                        txtEmail.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.HP))
                    {
                        txtHP.Text = dataagent.DATA.HP;
                    }
                    else
                    {
                        txtHP.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.NOKTP))
                    {
                        TxtNOKTP.Text = dataagent.DATA.NOKTP;
                    }
                    else
                    {
                        TxtNOKTP.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.ALAMATSESUAIKTP))
                    {
                        txtAlamat.Text = dataagent.DATA.ALAMATSESUAIKTP;
                    }
                    else
                    {
                        txtAlamat.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.TEMPATLAHIR))
                    {
                        txtTempatLahir.Text = dataagent.DATA.TEMPATLAHIR;
                    }
                    else
                    {
                        txtTempatLahir.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.NAMAREKENING))
                    {
                        txtNamaRek.Text = dataagent.DATA.NAMAREKENING;
                    }
                    else
                    {
                        txtNamaRek.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.NOREKENING))
                    {
                        txtNoRek.Text = dataagent.DATA.NOREKENING;
                    }
                    else
                    {
                        txtNoRek.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.NONPWP))
                    {
                        txtNoNPWP.Text = dataagent.DATA.NONPWP;
                    }
                    else
                    {
                        txtNoNPWP.Text = "";
                    }

                    // The birth date is written as dd-MM-yyyy; validasi, BtnDownload_Clicked and
                    // BtnSDraft_Clicked read it back by character position.
                    txtTglLahir.Text = dataagent.DATA.TANGGALLAHIR.ToString("dd-MM-yyyy");
                    txtTglInput.Text = System.DateTime.Now.ToString("dd-MM-yyyy");

                    if (!string.IsNullOrEmpty(dataagent.DATA.JENISKELAMIN))
                    {
                        cboJenisKelamin.Text = dataagent.DATA.JENISKELAMIN;
                    }
                    else
                    {
                        cboJenisKelamin.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.STATUSKAWIN))
                    {
                        cboStatusKawin.Text = dataagent.DATA.STATUSKAWIN;
                    }
                    else
                    {
                        cboStatusKawin.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.AGAMA))
                    {
                        cboAgama.Text = dataagent.DATA.AGAMA;
                    }
                    else
                    {
                        cboAgama.Text = "";
                    }

                    // These combo texts are set without the empty check, so a null from the server
                    // is passed straight to the control.
                    cboOfficeCity.Text = dataagent.DATA.KANTORCAR;
                    cboLokasiUjian.Text = dataagent.DATA.LOKASIUJIAN;
                    cboBank.Text = dataagent.DATA.BANK;
                    cboMetodeUjian.Text = dataagent.DATA.METODEUJIAN;

                    // The NPWP choice shows "Ada" when a number is on file and is blank otherwise.
                    if (!string.IsNullOrEmpty(dataagent.DATA.NONPWP))
                    {
                        cboNPWP.Text = "Ada";
                    }
                    else
                    {
                        cboNPWP.Text = "";
                    }

                    cboPTKP.Text = dataagent.DATA.PTKP;

                    // Clears the shared document paths so that paths left from an earlier page
                    // aren't sent with the next draft. After this, validasi treats the savings
                    // book and the payment proof as missing.
                    App.CurrentAktaAAJI = "";
                    App.CurrentBuktiBayarAAJI = "";
                    App.CurrentDocAAJI = "";
                    App.CurrentFotoAAJI = "";
                    App.CurrentKKAAJI = "";
                    App.CurrentKTPAAJI = "";
                    App.CurrentSPKAAJI = "";
                    App.CurrentTabunganAAJI = "";
                    App.CurrentNPWPAAJI = "";
                    App.CurrentPajakAAJI = "";

                }
                else
                {
                    lblNotifValidasi.Text = dataagent.NOTIFVALIDASI;
                }
            }
            // Hidden on every path, including a null reply.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// AAJI mode: fills the form from the AAJI draft (Agen/DataDraftRefAAJI), the record that
        /// FormJadwalAAJI submits with RegAAJI, so this page has no submit of its own.
        /// </summary>
        async void caridataAAJI()
        {
            // Shown before the draft request and hidden after it, whatever it returns.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            lblHeaderMenu.Text = "Pendaftaran AAJI";
            btnSubmit.IsVisible = false;
            HttpRequest req = new HttpRequest();
            var draft = await req.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI",
                                        string.Format("idmember={0}", App.CurrentUser.USERID), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;
            if (draft != null)
            {
                // Status_Daftar is kept for validasi, which relaxes two checks when it is 5.
                status_submit = draft.Status_Daftar;
                txtNama.Text = draft.Nama ?? "";
                txtEmail.Text = draft.Email ?? "";
                txtHP.Text = draft.HP ?? "";
                TxtNOKTP.Text = draft.No_KTP ?? "";
                txtAlamat.Text = draft.Alamat ?? "";
                txtTempatLahir.Text = draft.Tempat_Lahir ?? "";
                txtNamaRek.Text = draft.NAMAREK ?? "";
                txtNoRek.Text = draft.NOREK ?? "";
                txtNoNPWP.Text = draft.NONPWP ?? "";
                txtNamaNPWP.Text = draft.NAMANPWP ?? "";
                // Written in the dd-MM-yyyy form that the position-based date parsing elsewhere
                // expects.
                txtTglLahir.Text = draft.Tanggal_Lahir.ToString("dd-MM-yyyy");
                txtTglInput.Text = System.DateTime.Now.ToString("dd-MM-yyyy");
                cboJenisKelamin.Text = draft.Jenis_Kelamin ?? "";
                cboStatusKawin.Text = draft.Status_Kelamin ?? "";
                cboAgama.Text = draft.Agama ?? "";
                cboOfficeCity.Text = draft.Kantor_CAR;
                cboLokasiUjian.Text = draft.Lokasi_Ujian;
                cboBank.Text = draft.BANK;
                cboMetodeUjian.Text = draft.METODEUJIAN;
                cboNPWP.Text = string.IsNullOrEmpty(draft.NONPWP) ? "" : "Ada";
                cboPTKP.Text = draft.PTKP;

                // The stored documents stay attached to the next draft until a new upload
                // replaces them.
                App.CurrentKTPAAJI = draft.KTP_URL;
                App.CurrentFotoAAJI = draft.Foto_URL;
                App.CurrentKKAAJI = draft.KK_URL;
                App.CurrentDocAAJI = draft.Dokumen_URL;
                App.CurrentAktaAAJI = draft.AktaIjazah_URL;
                App.CurrentBuktiBayarAAJI = draft.BuktiBayar_URL;
                App.CurrentSPKAAJI = draft.SPK_URL;
                App.CurrentTabunganAAJI = draft.Tabungan_URL;
                App.CurrentNPWPAAJI = draft.NPWP_URL;
                App.CurrentPajakAAJI = draft.SuratKeteranganPajak_URL;
                // Each upload control shows its stored document: these read the draft themselves,
                // the other three show the path bound to their FieldBindingUrl.
                uploadKTP.LoadImage();
                uploadFoto.LoadImage();
                uploadKK.LoadImage();
                uploadDoc.LoadImage();
                uploadBuktiBayar.LoadImage();
                uploadSPK.LoadImage();
                uploadNPWP.LoadImage();
                uploadAkta.BindingContext = uploadTabungan.BindingContext = uploadPajak.BindingContext = draft;
            }
            // Hidden whether or not a draft came back; with no draft the fields keep what the
            // constructor set.
            App.PageHome.HideDialog();
        }

        async void CboKotaUjian_ValueChanged(object sender, EventArgs e)
        {
            
        }

        public async void RefreshPage()
        {
        }

        /// <summary>
        /// Returns 1 when the form may be submitted and 0 otherwise. The checks run in a fixed
        /// order and stop at the first failure, whose alert is the only one shown, so a field
        /// further down isn't examined until the ones above it pass.
        /// </summary>
        public async Task<int> validasi()
        {
            int ret = 1;
            if (txtAlamat.Text.Trim() == "" || string.IsNullOrWhiteSpace(txtAlamat.Text))
            {
                ret = 0;
                await this.DisplayAlert("Pendaftaran AAJI", "Alamat tidak boleh kosong", "Ok");
            }
            else if (TxtNOKTP.Text.Trim() == "" || string.IsNullOrWhiteSpace(TxtNOKTP.Text))
            {
                ret = 0;
                await this.DisplayAlert("Pendaftaran AAJI", "No KTP tidak boleh kosong", "Ok");
            }
            else if (TxtNOKTP.Text.Length < 16)
            {
                ret = 0;
                await this.DisplayAlert("Pendaftaran AAJI", "No KTP harus minimal 16 karakter.", "Ok");
            }
            else if (txtEmail.Text.Trim() == "" || string.IsNullOrWhiteSpace(txtEmail.Text))
            {
                ret = 0;
                await this.DisplayAlert("Pendaftaran AAJI", "Email tidak boleh kosong", "Ok");
            }
            else if (txtHP.Text.Trim() == "" || string.IsNullOrWhiteSpace(txtHP.Text))
            {
                ret = 0;
                await this.DisplayAlert("Pendaftaran AAJI", "No HP tidak boleh kosong", "Ok");
            }
            else if (txtTempatLahir.Text.Trim() == "" || string.IsNullOrWhiteSpace(txtTempatLahir.Text))
            {
                ret = 0;
                await this.DisplayAlert("Pendaftaran AAJI", "Tempat Lahir tidak boleh kosong", "Ok");
            }
            else if ((Convert.ToUInt16(txtTglLahir.Text.Substring(0, 2)) == Convert.ToUInt16(System.DateTime.Now.Day)) && (Convert.ToUInt16(txtTglLahir.Text.Substring(3, 2)) == Convert.ToUInt16(System.DateTime.Now.Month)) && (Convert.ToUInt16(txtTglLahir.Text.Substring(6, 4)) == Convert.ToUInt16(System.DateTime.Now.Year)))
            {
                ret = 0;
                await this.DisplayAlert("Pendaftaran AAJI", "Mohon isi tanggal lahir anda dengan tanggal lahir anda yang sebenarnya", "Ok");
            }
            else if (Convert.ToUInt16(System.DateTime.Now.Year) - Convert.ToUInt16(txtTglLahir.Text.Substring(6, 4)) < 17)
            {
                ret = 0;
                await this.DisplayAlert("Pendaftaran AAJI", "Usia Pendaftaran AAJI harus minimal 17 tahun", "Ok");
            }
            else if ((string.IsNullOrEmpty(App.CurrentTabunganAAJI) || App.CurrentTabunganAAJI == "/") && status_submit != 5)
            {
                ret = 0;
                await this.DisplayAlert("Pendaftaran AAJI", "Foto Buku Tabungan harus dilampirkan", "Ok");
            }
            else if (string.IsNullOrEmpty(App.CurrentBuktiBayarAAJI) || App.CurrentBuktiBayarAAJI == "/")
            {
                HttpRequest req = new HttpRequest();
                ModelBayarAAJI BindingBayar = await req.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "BayarAAJI",
                                            string.Format("Token={0}", App.CurrentUser.TOKEN), typeof(ModelBayarAAJI)) as ModelBayarAAJI;
                // The reply is used directly here, with no null check.
                if (BindingBayar.STATUS == 1)
                {
                    ret = 0;
                    await this.DisplayAlert("Pendaftaran AAJI", "Foto Bukti Bayar harus dilampirkan", "Ok");
                }
                else if (BindingBayar.STATUS == 0)
                {
                    ret = 0;
                    await this.DisplayAlert("Pendaftaran AAJI", "Terjadi kesalahan, err :  " + BindingBayar.MESSAGE, "Ok");
                }
                else
                {
                    double x;
                    // This numeric test runs only in that last case; when the payment proof is
                    // present, validasi returns 1 without it. An empty account number or
                    // status_submit 5 also skips it; for example "0123456789" passes and "12A45"
                    // fails.
                    if ((txtNoRek.Text.Length > 0) && (status_submit != 5))
                    {
                        if (Double.TryParse(txtNoRek.Text, out x) == false)
                        {
                            ret = 0;
                            await this.DisplayAlert("Pendaftaran AAJI", "No Rekening harus numerik.", "Ok");
                        }

                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Reloads the AASI data after a successful submit, the same way caridata does but without
        /// the wait dialog, so the button visibility and the status fields reflect the new
        /// application state. It always calls MainPageAASI, whatever the mode.
        /// </summary>
        public async void RefreshData()
        {
            HttpRequest req = new HttpRequest();
            var dataagent = await req.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "MainPageAASI",
                                        string.Format("Token={0}", App.CurrentUser.TOKEN, ""), typeof(DataAgent)) as DataAgent;
            if (dataagent != null)
            {
                if (dataagent.STATUS == "01")
                {
                    lblNotifValidasi.Text = dataagent.NOTIFVALIDASI;

                    if (dataagent.ISABLESUBMIT == "False")
                    {
                        btnSubmit.IsVisible = false;
                    }
                    else
                    {
                        btnSubmit.IsVisible = true;

                    }

                    if (dataagent.DATA.STATUSPENGAJUAN == "REJECT" && dataagent.DATA.STATUSAASI == "ACTIVE")
                    {
                        btnSubmit.IsVisible = true;
                        UploaderLampiranAASI.IsVisible = true;
                    }

                    statuspengajuan = dataagent.DATA.STATUSPENGAJUAN;
                    statusaasi = dataagent.DATA.STATUSAASI;
                    idrequest = dataagent.DATA.ID;

                    if (!string.IsNullOrEmpty(dataagent.DATA.NAMA))
                    {
                        txtNama.Text = dataagent.DATA.NAMA;
                    }
                    else
                    {
                        txtNama.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.EMAIL))
                    {
                        txtEmail.Text = dataagent.DATA.EMAIL;
                    }
                    else
                    {
                        txtEmail.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.HP))
                    {
                        txtHP.Text = dataagent.DATA.HP;
                    }
                    else
                    {
                        txtHP.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.NOKTP))
                    {
                        TxtNOKTP.Text = dataagent.DATA.NOKTP;
                    }
                    else
                    {
                        TxtNOKTP.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.ALAMATSESUAIKTP))
                    {
                        txtAlamat.Text = dataagent.DATA.ALAMATSESUAIKTP;
                    }
                    else
                    {
                        txtAlamat.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.TEMPATLAHIR))
                    {
                        txtTempatLahir.Text = dataagent.DATA.TEMPATLAHIR;
                    }
                    else
                    {
                        txtTempatLahir.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.NAMAREKENING))
                    {
                        txtNamaRek.Text = dataagent.DATA.NAMAREKENING;
                    }
                    else
                    {
                        txtNamaRek.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.NOREKENING))
                    {
                        txtNoRek.Text = dataagent.DATA.NOREKENING;
                    }
                    else
                    {
                        txtNoRek.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.NONPWP))
                    {
                        txtNoNPWP.Text = dataagent.DATA.NONPWP;
                    }
                    else
                    {
                        txtNoNPWP.Text = "";
                    }

                    txtTglLahir.Text = dataagent.DATA.TANGGALLAHIR.ToString("dd-MM-yyyy");
                    txtTglInput.Text = System.DateTime.Now.ToString("dd-MM-yyyy");

                    if (!string.IsNullOrEmpty(dataagent.DATA.JENISKELAMIN))
                    {
                        cboJenisKelamin.Text = dataagent.DATA.JENISKELAMIN;
                    }
                    else
                    {
                        cboJenisKelamin.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.STATUSKAWIN))
                    {
                        cboStatusKawin.Text = dataagent.DATA.STATUSKAWIN;
                    }
                    else
                    {
                        cboStatusKawin.Text = "";
                    }

                    if (!string.IsNullOrEmpty(dataagent.DATA.AGAMA))
                    {
                        cboAgama.Text = dataagent.DATA.AGAMA;
                    }
                    else
                    {
                        cboAgama.Text = "";
                    }

                    cboOfficeCity.Text = dataagent.DATA.KANTORCAR;
                    cboLokasiUjian.Text = dataagent.DATA.LOKASIUJIAN;
                    cboBank.Text = dataagent.DATA.BANK;
                    cboMetodeUjian.Text = dataagent.DATA.METODEUJIAN;

                    if (!string.IsNullOrEmpty(dataagent.DATA.NONPWP))
                    {
                        cboNPWP.Text = "Ada";
                    }
                    else
                    {
                        cboNPWP.Text = "";
                    }

                    cboPTKP.Text = dataagent.DATA.PTKP;


                    App.CurrentAktaAAJI = "";
                    App.CurrentBuktiBayarAAJI = "";
                    App.CurrentDocAAJI = "";
                    App.CurrentFotoAAJI = "";
                    App.CurrentKKAAJI = "";
                    App.CurrentKTPAAJI = "";
                    App.CurrentSPKAAJI = "";
                    App.CurrentTabunganAAJI = "";
                    App.CurrentNPWPAAJI = "";
                    App.CurrentPajakAAJI = "";

                }
                else
                {
                    lblNotifValidasi.Text = dataagent.NOTIFVALIDASI;
                }
            }
        }

        /// <summary>
        /// Submits the AASI application after validasi passes and the user confirms that the data
        /// can't be changed afterwards.
        /// </summary>
        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            if (await validasi() == 0)
                return;
            if(await this.DisplayAlert("Pendaftaran Sertifikasi AASI", "Silahkan periksa data Anda sebelum submit. Setelah submit data tidak bisa diubah kembali. Apakah Anda yakin data Anda sudah benar?", "Ya", "Tidak"))

            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                // Broadcasts "handlerssl" before the client is built on the shared handler
                // App.hdl.
                Xamarin.Forms.MessagingCenter.Send<object>(this, "handlerssl");
                var client = new HttpClient(App.hdl);
                string url;

                // A rejected application whose AASI status is ACTIVE or CPD is resubmitted with
                // the uploaded attachment; every other state takes the plain submit below.
                if ((statuspengajuan == "REJECT" && statusaasi == "ACTIVE") || (statuspengajuan == "REJECT" && statusaasi == "CPD"))
                {
                    // The resubmit needs attachment bytes in App.CurrentByteDocAASI; when they are
                    // null or empty, only a message is shown.
                    if (App.CurrentByteDocAASI != null && App.CurrentByteDocAASI.Length > 0)
                    {
                        var _link = ApplicationSettings.APIURL;
                        // Requests go to Agen/ReSubmitAasi relative to ApplicationSettings.APIURL.
                        client.BaseAddress = new Uri(_link);

                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                        var _updatepayment3 = new allupload()
                        {
                            token = App.CurrentUser.TOKEN,
                            id_member = App.CurrentUser.USERID,
                            fileupload = App.CurrentByteDocAASI,
                            idrequest = idrequest
                        };

                        // Null properties are left out of the JSON, so a null idrequest isn't
                        // sent.
                        string payload3 = Newtonsoft.Json.JsonConvert.SerializeObject(_updatepayment3, Formatting.None,
                                  new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                        HttpResponseMessage response = await client.PostAsync("Agen/ReSubmitAasi", new StringContent(payload3, Encoding.UTF8, "application/json"));
                        if (response.IsSuccessStatusCode)
                        {
                            var content = await response.Content.ReadAsStringAsync();
                            // The message is cut out by position: it takes the fourth
                            // colon-separated piece up to its first comma and drops two characters
                            // at each end. For example, a reply containing
                            // \"MESSAGE\":\"Berhasil\",\"DATA\" yields the piece \"Berhasil\",
                            // which becomes Berhasil.
                            string[] reply = content.Split(':')[3].Split(',');
                            await this.DisplayAlert("Pendaftaran Calon AASI", reply[0].Substring(2, reply[0].Length - 4), "ok");
                            // RefreshData is started without being awaited, so the dialog can be
                            // hidden before the reload finishes.
                            RefreshData();
                        }
                        else
                        {
                            await this.DisplayAlert("Pendaftaran Calon AASI", "Kesalahan ada pada koneksi", "ok");
                        }
                    }
                    else
                    {
                        await this.DisplayAlert("Pendaftaran Calon AASI", "Lampiran AASI harus diupload", "ok");
                    }
                }
                else
                {
                    // The plain submit posts only the token and the member id as form fields to
                    // submitAASI.
                    List<KeyValuePair<string, string>> _params = new List<KeyValuePair<string, string>>();
                    url = "submitAASI";
                    _params.Add(new KeyValuePair<string, string>("token", App.CurrentUser.TOKEN));
                    _params.Add(new KeyValuePair<string, string>("id_member", App.CurrentUser.USERID));

                    HttpContent content = new FormUrlEncodedContent(_params);
                    HttpRequest req = new HttpRequest();
                    string _Submit = await req.RequestJSONObject(HttpRequest.RESTServices.Agen, url,
                                    content, typeof(string)) as string;
                    if (_Submit != null)
                    {
                        // The reply is comma-separated: the first part is the status code and the
                        // rest is the message.
                        var result = _Submit.Split(',');
                        var max = result.GetUpperBound(0);

                        status = result[0];
                        // max is the last index. With two parts, as in "00,Berhasil", status is
                        // "00" and message is "Berhasil"; with three or more, each part after the
                        // first is appended to message after ", ".
                        if (max < 2)
                        {
                            message = result[1];
                        }
                        else
                        {
                            for (int i = 1; i <= max; i++)
                            {
                                message = message + ", " + result[i];
                            }
                        }

                        // Only "00" counts as success and reloads the data; any other code just
                        // shows the message.
                        if (status == "00")
                        {
                            await this.DisplayAlert("Pendaftaran Calon AASI", message, "Ok");
                            RefreshData();
                        }
                        else
                        {
                            await this.DisplayAlert("Pendaftaran Calon AASI", message, "Ok");
                        }
                    }
                    else
                    {
                        await this.DisplayAlert("Pendaftaran Calon AASI", "Submit data pendaftaran Calon AASI gagal, silahkan coba kembali.", "Ok");
                    }
                }
                // Hidden after either path once the user has confirmed; a cancelled confirmation
                // never showed the dialog.
                App.PageHome.HideDialog();
            }
        }

        /// <summary>
        /// Reply of MainPageAASI: STATUS "01" marks success, NOTIFVALIDASI is shown whenever a
        /// reply arrives, ISABLESUBMIT decides the submit button, and DATA holds the agent record.
        /// </summary>
        public class DataAgent
        {
            public DATA DATA { get; set; }

            public string ERROR { get; set; }

            public string ISABLESUBMIT { get; set; }

            public string MESSAGE { get; set; }

            public string NOTIFVALIDASI { get; set; }

            public string STATUS { get; set; }
        }

        /// <summary>
        /// Agent record read by caridata and RefreshData. Only part of its fields reach the form,
        /// and STATUSPENGAJUAN, STATUSAASI and ID drive the resubmit path.
        /// </summary>
        public class DATA
        {
            public string ID { get; set; }

            public string NAMA { get; set; }

            public string TANGGALINPUT { get; set; }

            public string NOKTP { get; set; }

            public string ALAMATSESUAIKTP { get; set; }

            public string HP { get; set; }

            public string EMAIL { get; set; }

            public string TEMPATLAHIR { get; set; }

            /// <summary>
            /// A DateTime, formatted to dd-MM-yyyy for txtTglLahir.
            /// </summary>
            public DateTime TANGGALLAHIR { get; set; }

            public string JENISKELAMIN { get; set; }

            public string STATUSKAWIN { get; set; }

            public string AGAMA { get; set; }

            public string PENDIDIKANTERAKHIR { get; set; }

            public string KANTORCAR { get; set; }

            public string METODEUJIAN { get; set; }

            public string KOTAUJIAN { get; set; }

            public string LOKASIUJIAN { get; set; }

            public string BANK { get; set; }

            public string NOREKENING { get; set; }

            public string NAMAREKENING { get; set; }

            public string NONPWP { get; set; }

            public string NAMANPWP { get; set; }

            public string PTKP { get; set; }

            public bool ISMAPPINGUPLINE { get; set; }

            public DATALISENSI DATALISENSI { get; set; }

            public string JABATAN { get; set; }

            public string ATASANLANGSUNG { get; set; }

            public DateTime JOINDATE { get; set; }

            public string PRODUCTTYPE { get; set; }

            public string STATUS { get; set; }

            public DateTime LASTUPDATE { get; set; }

            public string KETERANGAN { get; set; }

            public string CHANNEL { get; set; }

            public string STATUSAASI { get; set; }

            public string NOLISENSIAASI { get; set; }

            public DateTime EXPLISENSIAAJI { get; set; }

            public string KOTA { get; set; }

            public string CABANG { get; set; }

            public string JENISUJIAN { get; set; }

            public string TGLUJIAN { get; set; }

            public string STATUSPENGAJUAN { get; set; }

            public string TANGGAPENGAJUAN { get; set; }
        }

        /// <summary>
        /// License data nested in DATA; nothing on this page reads it.
        /// </summary>
        public class DATALISENSI
        {
            public string DATEEXPAAJI { get; set; }

            public string DATEEXPAASI { get; set; }

            public string ISEXPIREDAAJI { get; set; }

            public string ISEXPIREDAASI { get; set; }

            public string LISENSIAAJI { get; set; }

            public string LISENSIAASI { get; set; }
        }

        public class uploadimg
        {
            public string title { get; set; }
            public byte[] fileupload { get; set; }
        }

        /// <summary>
        /// JSON body of Agen/ReSubmitAasi; fileupload holds the attachment bytes, which Json.NET
        /// writes as a base64 string.
        /// </summary>
        public class allupload
        {
            public string token { get; set; }
            public string id_member { get; set; }
            public byte[] fileupload { get; set; }
            public string idrequest { get; set; }
        }

        /// <summary>
        /// String fields STATUS, ERROR, MESSAGE and DATA; BtnSubmit_Clicked reads the ReSubmitAasi
        /// reply by position instead.
        /// </summary>
        public class reply
        {
            public string STATUS { get; set; }
            public string ERROR { get; set; }
            public string MESSAGE { get; set; }
            public string DATA { get; set; }
        }
    }
}
