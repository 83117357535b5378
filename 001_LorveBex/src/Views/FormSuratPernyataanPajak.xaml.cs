/*
 * Shows and submits a tax statement form for the logged-in user. The constructor sizes labels,
 * fills the period, gender and PTKP pickers, then starts getDefault and getCek. getDefault
 * prefills fields and the four uploader images from two GET calls. getCek ends the local session
 * if the server reports that the login is in use elsewhere. Submit runs validasi, which also
 * requires four attachment paths held in App static properties, then posts form-encoded values and
 * reports the server's comma-separated reply. Download checks only the text fields and picker
 * choices, then asks the server for a PDF built from the same values.
 */
using Xamarin.Forms;
using EAF.Utils;
using LorveBex.Utils;
using LorveBex.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Threading.Tasks;
using System;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Net.Http;

namespace LorveBex.Views
{
    public partial class FormSuratPernyataanPajak : ContentPage
    {
        public FormSuratPernyataanPajak()
        {
            InitializeComponent();
            // The navigation bar and back button are hidden, so leaving the page goes through the
            // btnBack tap or OnBackButtonPressed, and both pop the modal page.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Header Menu
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20d;
            layoutBack.IsVisible = true;
            // The tap handler starts PopModalAsync without awaiting it, so the handler returns
            // before the page has closed.
            var btnr = new TapGestureRecognizer();
            btnr.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(btnr);


            lblAlamat.FontSize = App.RatioTextSize;
            lblID.FontSize = App.RatioTextSize;
            lblJenisKelamin.FontSize = App.RatioTextSize;
            lblNamaWajibPajak.FontSize = App.RatioTextSize;
            lblNoKTP.FontSize = App.RatioTextSize;
            lblNoTelp.FontSize = App.RatioTextSize;
            lblNPWP.FontSize = App.RatioTextSize;
            lblPekerjaan.FontSize = App.RatioTextSize;
            lblKodeAgen.FontSize = App.RatioTextSize;
            lblNamaNPWP.FontSize = App.RatioTextSize;
            lblPeriode.FontSize = App.RatioTextSize;

            // Key 0 is taken by the "Pilih" placeholder, so real periods are keyed from 1 upward
            // in the order they are added.
            var lastPeriod = 1;
            cboPeriode.ItemSource.Clear();
            cboPeriode.ItemSource.Add(0, "Pilih");

            // From month 6 on, the loop runs twice and adds the current year Y with key 1 and Y+1
            // with key 2; in months 1 to 5 only Y is added, with key 1.
            if (DateTime.Now.Month >= 6) // apabila sudah bulan 6 ke atas maka memilih periode ke depan
            {
                var firstYear = DateTime.Now.Year;
                while (firstYear <= DateTime.Now.Year + 1)
                {
                    cboPeriode.ItemSource.Add(lastPeriod, firstYear.ToString());
                    lastPeriod++;
                    ++firstYear;
                }
            }
            else
            {
                cboPeriode.ItemSource.Add(lastPeriod, DateTime.Now.Year.ToString());
            }
            // Index 0 is the placeholder, which both validasi and the download handler reject, so
            // the user must pick a period explicitly.
            cboPeriode.SelectedIndex = 0;


            btnDownload.FontSize = App.RatioTextSize;
            btnDownload.Clicked += BtnDownload_Clicked;

            btnSubmit.FontSize = App.RatioTextSize;
            btnSubmit.Clicked += BtnSubmit_Clicked; ;

            cboJenisKelamin.ItemSource.Add(0, "Pilih");
            cboJenisKelamin.ItemSource.Add(1, "Pria");
            cboJenisKelamin.ItemSource.Add(2, "Wanita");
            cboJenisKelamin.SelectedIndex = 0;

            // The order of these entries fixes their indices 1 to 8, which BtnSubmit_Clicked maps
            // to the codes tk0 to k3 and the download query sends as raw numbers; reordering them
            // changes what the server receives.
            cboPTKP.ItemSource.Add(0, "Pilih");
            cboPTKP.ItemSource.Add(1, "TK 0  :  Tidak Kawin & tidak ada tanggungan");
            cboPTKP.ItemSource.Add(2, "TK 1  :  Tidak Kawin dengan 1 tanggungan");
            cboPTKP.ItemSource.Add(3, "TK 2  :  Tidak Kawin dengan 2 tanggungan");
            cboPTKP.ItemSource.Add(4, "TK 3  :  Tidak Kawin dengan 3 tanggungan");
            cboPTKP.ItemSource.Add(5, "K 0  :  Kawin & tidak ada tanggungan");
            cboPTKP.ItemSource.Add(6, "K 1  :  Kawin dengan 1 tanggungan");
            cboPTKP.ItemSource.Add(7, "K 2  :  Kawin dengan 2 tanggungan");
            cboPTKP.ItemSource.Add(8, "K 3  :  Kawin dengan 3 tanggungan");
            
            cboPTKP.SelectedIndex = 0;

            // The returned tasks are discarded, so the constructor finishes before either response
            // arrives, the two requests run interleaved, and exceptions thrown inside them are not
            // observed here.
            getDefault();
            getCek();

        }

        public async Task getDefault()
        {

            var http = new HttpRequest();
            // The request is authenticated by the current user's token, and the fields are filled
            // only when a response arrives and its STATUS is 1.
            var response = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "datapajak", string.Format("token={0}", App.CurrentUser.TOKEN), typeof(BindingGetDataPajak)) as BindingGetDataPajak;

            if (response != null && response.STATUS == 1)
            {
                txtAlamat.Text = response.ALAMAT;
                txtKodeAgen.Text = response.KODEAGEN;
                txtID.Text = response.IDMEMBER;
                txtNamaWajibPajak.Text = response.NAMAWAJIBPAJAK;
                txtNoKTP.Text = response.NOKTP;
                txtNoTelp.Text = response.NOTELPHP;
                TxtNPWP.Text = response.NPWP;
                lblPekerjaanDetail.Text = response.PEKERJAAN;
                TxtNamaNPWP.Text = response.NAMANPWP;
                
                // The comparison ignores case, and any value other than "PRIA" selects index 2,
                // "Wanita".
                if (response.GENDER.ToUpper() == "PRIA")
                {
                    cboJenisKelamin.SelectedIndex = 1;
                }
                else
                {
                    cboJenisKelamin.SelectedIndex = 2;
                }
            }

            // The new instance is replaced by the result of the as-cast, which is null when the
            // reply is not an MST_SURAT_PAJAK, so the null check below is the real guard.
            var response2 = new MST_SURAT_PAJAK();
            var http2 = new HttpRequest();
            response2 = await http2.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ShowDataPajak", string.Format("idmember={0}", App.CurrentUser.USERID), typeof(MST_SURAT_PAJAK)) as MST_SURAT_PAJAK;

            if (response2 != null)
            {
                // Each uploader gets the same stored value as both its URL and its binding.
                UploaderKTP.FieldBindingUrl = response2.FOTOKTP;
                UploaderKTP.FieldBinding = response2.FOTOKTP;


                UploaderNPWP.FieldBindingUrl = response2.FOTONPWP;
                UploaderNPWP.FieldBinding = response2.FOTONPWP;


                UploaderKartuKeluarga.FieldBindingUrl = response2.FOTOKK;
                UploaderKartuKeluarga.FieldBinding = response2.FOTOKK;


                UploaderSuratKeterangan.FieldBindingUrl = response2.FOTOSURATKETERANGAN;
                UploaderSuratKeterangan.FieldBinding = response2.FOTOSURATKETERANGAN;

            }

            // LoadImage runs even when response2 is null, so each uploader then loads from
            // whatever values it already holds.
            UploaderKTP.LoadImage();
            UploaderNPWP.LoadImage();
            UploaderKartuKeluarga.LoadImage();
            UploaderSuratKeterangan.LoadImage();
        }

        public async Task getCek()
        {
            var http = new HttpRequest();
            // Only the exact reply "0" counts as the login being used on another device; any other
            // string, or null, leaves the session untouched.
            var response2 = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;
            if (response2 == "0")
            {
                // CurrentUser is cleared before either alert is shown, so later code that reads
                // App.CurrentUser.TOKEN would dereference null.
                App.Page = this;
                App.CurrentUser = null;

                // While the service flag is set, the user is only told to log out, and no local
                // data is removed.
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                    // The cached user, registration, network and starter-kit tables are emptied,
                    // user.json is overwritten with an empty token, and the in-memory starter-kit
                    // lists are reset to empty.
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();
                    ServiceWellario.SaveFile(new Utils.Tables.Users() { TOKEN = "" }, "user.json");
                    App.TABLE_STATERKIT = new List<LorveBex.Utils.Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<LorveBex.Utils.Tables.TableTransaksiStaterKit>();

                    // Inserting LogIn before the current root and then popping to root leaves
                    // LogIn as the only page on the stack; this runs on the UI thread because it
                    // changes navigation.
                    var page = new LogIn();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
                        Navigation.PopToRootAsync();
                    });
                }
            }
        }

        /// <summary>
        /// Returns 1 when every check passes and 0 otherwise. Checks run in a fixed order and only
        /// the first failure is shown. The IsNullOrWhiteSpace test already covers the empty case.
        /// Attachments are read from App static properties, not from this page's uploaders.
        /// </summary>
        public async Task<int> validasi()
        {
            int ret = 1;

            if (string.IsNullOrEmpty(TxtNPWP.Text) || string.IsNullOrWhiteSpace(TxtNPWP.Text))
            {
                ret = 0;
                await DisplayAlert("Surat Pernyataan Pajak", "No NPWP harus diisi.", "Ok");
            }
            else if (string.IsNullOrEmpty(TxtNamaNPWP.Text) || string.IsNullOrWhiteSpace(TxtNamaNPWP.Text))
            {
                ret = 0;
                await DisplayAlert("Surat Pernyataan Pajak", "Nama NPWP harus diisi.", "Ok");
            }
            else if (string.IsNullOrEmpty(txtAlamat.Text) || string.IsNullOrWhiteSpace(txtAlamat.Text))
            {
                ret = 0;
                await DisplayAlert("Surat Pernyataan Pajak", "Alamat harus diisi.", "Ok");
            }
            else if (cboPTKP.SelectedIndex == 0)
            {
                ret = 0;
                await DisplayAlert("Surat Pernyataan Pajak", "PTKP harus dipilih.", "Ok");
            }
            else if (cboPeriode.SelectedIndex == 0)
            {
                ret = 0;
                await DisplayAlert("Surat Pernyataan Pajak", "Periode harus dipilih.", "Ok");
            }

            else if (string.IsNullOrEmpty(App.CurrentKtpPajak))
            {
                ret = 0;
                await DisplayAlert("Pendaftaran AAJI", "Foto KTP harus dilampirkan", "Ok");
            }
            else if (string.IsNullOrEmpty(App.CurrentNPWPPajak))
            {
                ret = 0;
                await DisplayAlert("Pendaftaran AAJI", "Foto NPWP harus dilampirkan", "Ok");
            }
            else if (string.IsNullOrEmpty(App.CurrentKKPajak))
            {
                ret = 0;
                await DisplayAlert("Pendaftaran AAJI", "Foto KK harus dilampirkan", "Ok");
            }
            else if (string.IsNullOrEmpty(App.CurrentSuratPernyataanPajak))
            {
                ret = 0;
                await DisplayAlert("Pendaftaran AAJI", "Foto Surat Pernyataan Pajak harus dilampirkan", "Ok");
            }
           

            return ret;
        }

        /// <summary>
        /// The wait dialog is shown before validation and hidden at the end on both the passing and
        /// failing paths.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            if (await validasi() == 1)
            {
                // Each attachment path falls back to "/" when its App value is null or empty, so
                // every FOTO field in the post carries a non-empty value.
                string lampiranKTP = "/";
                string lampiranKK = "/";
                string lampiranNPWP = "/";
                string lampiranSuratPernyataan = "/";
                string strPTKP = "";

                lampiranKTP = App.CurrentKtpPajak;
                lampiranKK = App.CurrentKKPajak;
                lampiranNPWP = App.CurrentNPWPPajak; 
                lampiranSuratPernyataan = App.CurrentSuratPernyataanPajak; 

                if (lampiranKTP == null || lampiranKTP == "")
                    lampiranKTP = "/";
                if (lampiranKK == null || lampiranKK == "")
                    lampiranKK = "/";
                if (lampiranNPWP == null || lampiranNPWP == "")
                    lampiranNPWP = "/";
                if (lampiranSuratPernyataan == null || lampiranSuratPernyataan == "")
                    lampiranSuratPernyataan = "/";

                

                // Maps the PTKP picker index to the code the server expects, for example index 6
                // "K 1" becomes "k1"; any other index leaves strPTKP empty.
                if (cboPTKP.SelectedIndex == 1)
                {
                    strPTKP = "tk0";
                }
                else if (cboPTKP.SelectedIndex == 2)
                {
                    strPTKP = "tk1";
                }
                else if (cboPTKP.SelectedIndex == 3)
                {
                    strPTKP = "tk2";
                }
                else if (cboPTKP.SelectedIndex == 4)
                {
                    strPTKP = "tk3";
                }
                else if (cboPTKP.SelectedIndex == 5)
                {
                    strPTKP = "k0";
                }
                else if (cboPTKP.SelectedIndex == 6)
                {
                    strPTKP = "k1";
                }
                else if (cboPTKP.SelectedIndex == 7)
                {
                    strPTKP = "k2";
                }
                else if (cboPTKP.SelectedIndex == 8)
                {
                    strPTKP = "k3";
                }

                // GENDER and PERIODE are sent as the displayed picker text, such as "Wanita" or
                // the year string, not as picker keys.
                var param = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("TOKEN", App.CurrentUser.TOKEN),
                    new KeyValuePair<string, string>("IDMEMBER", txtID.Text),
                    new KeyValuePair<string, string>("KODEAGEN", txtKodeAgen.Text),
                    new KeyValuePair<string, string>("NAMAWAJIBPAJAK", txtNamaWajibPajak.Text),
                    new KeyValuePair<string, string>("NOKTP", txtNoKTP.Text),
                    new KeyValuePair<string, string>("NOTELPHP", txtNoTelp.Text),
                    new KeyValuePair<string, string>("NPWP", TxtNPWP.Text),
                    new KeyValuePair<string, string>("NAMANPWP", TxtNamaNPWP.Text),
                    new KeyValuePair<string, string>("GENDER", cboJenisKelamin.SelectedText),
                    new KeyValuePair<string, string>("PEKERJAAN", lblPekerjaanDetail.Text),
                    new KeyValuePair<string, string>("ALAMAT", txtAlamat.Text),
                    new KeyValuePair<string, string>("PTKP", strPTKP),
                    new KeyValuePair<string, string>("PERIODE", cboPeriode.SelectedText),
                    new KeyValuePair<string, string>("FOTOKTP", lampiranKTP),
                    new KeyValuePair<string, string>("FOTOKK", lampiranKK),
                    new KeyValuePair<string, string>("FOTONPWP", lampiranNPWP),
                    new KeyValuePair<string, string>("FOTOSURATPERNYATAAN", lampiranSuratPernyataan)

                });

                var http = new HttpRequest();
                // The reply is read as a plain string of the form status,message.
                var ret = await http.RequestJSONObject(HttpRequest.RESTServices.User, "PostPajak", param, typeof(string)) as string;
                if (ret != null)
                {

                    // For a reply "1,OK", res is "1" and pesan is "OK"; only the first two
                    // comma-separated parts are used, so a message that contains commas is cut off
                    // at the first one.
                    var array = ret.Split(',');
                    string res = array[0];
                    string pesan = array.Length > 1 ? array[1] : "";



                    // Status "1" is the only success; "2" and every other status show the same
                    // failure text followed by the server message.
                    if (res == "1")
                    {
                        await DisplayAlert("Surat Pernyataan Pajak", "Submit Surat Pernyataan Pajak Berhasil, " + pesan + ". Untuk surat pernyataan pajak asli dan lampirannya dikirim ke : Gedung Contoh. Jl. Contoh Raya No. 1, Jakarta 10000. Up : Agency Care Dept", "Ok");
                    }
                    else if (res == "2")
                    {
                        await DisplayAlert("Surat Pernyataan Pajak", "Submit Surat Pernyataan Pajak gagal, " + pesan, "Ok");
                    }
                    else
                    {
                        await DisplayAlert("Surat Pernyataan Pajak", "Submit Surat Pernyataan Pajak gagal, " + pesan, "Ok");
                    }


                }
                else
                {
                    // A null reply means no string came back, and the user is asked to try again.
                    await DisplayAlert("Surat Pernyataan Pajak", "Submit Surat Pernyataan Pajak gagal, silahkan coba kembali.", "Ok");
                }



            }

            // Runs whether or not validation passed, pairing with the ShowDialog call at the top.
            App.PageHome.HideDialog();

        }

        /// <summary>
        /// Repeats the first five checks of validasi but not the attachment checks, so a PDF can be
        /// requested before any photo is attached; unlike submit, no wait dialog is shown.
        /// </summary>
        private async void BtnDownload_Clicked(object sender, EventArgs e)
        {
            var mstatus = 1;


            if (string.IsNullOrEmpty(TxtNPWP.Text) || string.IsNullOrWhiteSpace(TxtNPWP.Text))
            {
                mstatus = 0;
                await DisplayAlert("Surat Pernyataan Pajak", "No NPWP harus diisi.", "Ok");

            }
            else if (string.IsNullOrEmpty(TxtNamaNPWP.Text) || string.IsNullOrWhiteSpace(TxtNamaNPWP.Text))
            {
                mstatus = 0;
                await DisplayAlert("Surat Pernyataan Pajak", "Nama NPWP harus diisi.", "Ok");

            }
            else if (string.IsNullOrEmpty(txtAlamat.Text) || string.IsNullOrWhiteSpace(txtAlamat.Text))
            {
                mstatus = 0;
                await DisplayAlert("Surat Pernyataan Pajak", "Alamat harus diisi.", "Ok");

            }
            else if (cboPTKP.SelectedIndex == 0)
            {
                mstatus = 0;
                await DisplayAlert("Surat Pernyataan Pajak", "PTKP harus dipilih.", "Ok");

            }
            else if (cboPeriode.SelectedIndex == 0)
            {
                mstatus = 0;
                await DisplayAlert("Surat Pernyataan Pajak", "Periode harus dipilih.", "Ok");

            }

            if (mstatus == 1)
            {
                var http = new HttpRequest();
                // The server builds the PDF from these values, each percent-encoded. Here ptkp is the
                // combo index (1 to 8), unlike the tk/k code sent on submit.
                var response = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SuratPajakShow", string.Format("Id={0}&Nama={1}&Npwp={2}&ktp={3}&Jk={4}&hp={5}&alamat={6}&ptkp={7}&kodeagen={8}&pekerjaan={9}&namanpwp={10}&periode={11}",
                    Enc(txtID.Text), 
                    Enc(txtNamaWajibPajak.Text), 
                    Enc(TxtNPWP.Text), 
                    Enc(txtNoKTP.Text),
                    Enc(cboJenisKelamin.SelectedText), 
                    Enc(txtNoTelp.Text), 
                    Enc(txtAlamat.Text),
                    cboPTKP.SelectedIndex,
                    Enc(txtKodeAgen.Text), 
                    Enc(lblPekerjaanDetail.Text), 
                    Enc(TxtNamaNPWP.Text), 
                    Enc(cboPeriode.SelectedText)), typeof(BindingFile)) as BindingFile;
                // A null response is reported as a connection failure, a STATUS other than 1 as an
                // expired session, and a null DATA as nothing to display; these alerts go through
                // App.PageHome rather than this page.
                if (response != null)
                {
                    if (response.STATUS == 1)
                    {
                        if (response.DATA != null)
                        {
                            // Any exception from opening the PDF is swallowed, so a failure here
                            // leaves the user without a message.
                            try
                            {
                                await App.OpenPdfBinary(response.DATA);
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("Surat Pernyataan Pajak", "Tidak ada Surat Pernyataan Pajak yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("Surat Pernyataan Pajak", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await App.PageHome.DisplayAlert("Surat Pernyataan Pajak", "Tidak dapat terhubung ke server.", "Ok");
                }
            }


        }

        /// <summary>
        /// The hardware back button pops the modal page, and returning true stops the platform's
        /// default back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            return true;
        }

        /// <summary>
        /// Turns null into an empty string and percent-encodes the rest, so for example "Jl.
        /// A&amp;B" becomes "Jl.%20A%26B" and an ampersand in user input cannot split the query
        /// into extra parameters.
        /// </summary>
        private static string Enc(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }
    }
}
