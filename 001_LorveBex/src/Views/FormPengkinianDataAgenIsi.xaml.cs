/*
 * Shows an agent's profile-update form, fills it from two server requests, lets the user pick an
 * address through four cascading region pickers, and posts the result to SubmitPengkinianAgen.
 * Each picker has a parallel string array whose index matches the picker's item key, so a selected
 * index maps to a region code, and that code becomes the ID for the next level's request. The
 * selection handlers store the chosen text (*_awal) and code (scode_*_awal). The submit handlers
 * read those fields, the text boxes, and the attachment paths held in App.CurrentSPKPengkinianData
 * and App.CurrentSPKPengkinianDataFoto. The two submit buttons send the same fields except
 * JENIS_PENGAJUAN, and FLAG_TYPE from the profile data decides which of them is enabled; both post
 * only after validasi returns 1.
 */
using LorveBex.Controls;
using LorveBex.Models;
using EAF.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views {
    public partial class FormPengkinianDataAgenIsi : ContentPage {
        /// <summary>
        /// Reply shape for SubmitPengkinianAgen. Both submit handlers treat STATUS "00" as success
        /// and show MESSAGE to the user in every non-null case.
        /// </summary>
        public class resModelSubmitPengkinianAgen
        {
            public string STATUS { get; set; }
            public string MESSAGE { get; set; }
        }

        /// <summary>
        /// For each region level, key_* is the next picker item key and kunci_* the next array
        /// index. Both start at 1 because slot and key 0 hold the "Pilih : " placeholder, and they
        /// advance together, so picker key n and scode array index n describe the same entry. Each
        /// scode array has 500 slots, which leaves room for 499 real entries per level.
        /// </summary>
        public int key_propinsi = 1;
        public int kunci_propinsi = 1;
        public string[] scode_propinsi = new string[500];
        /// <summary>
        /// Code of the chosen province. It is sent as PROVINSI_CODE and used as the ID when
        /// cariKabupaten asks for cities.
        /// </summary>
        public string scode_propinsi_awal;
        public int key_kotakab = 1;
        public int kunci_kotakab = 1;
        public string[] scode_kotakab = new string[500];
        public string scode_kotakab_awal;
        public int key_kecamatan = 1;
        public int kunci_kecamatan = 1;
        public string[] scode_kecamatan = new string[500];
        public string scode_kecamatan_awal;
        public int key_kelurahan = 1;
        public int kunci_kelurahan = 1;
        public string[] scode_kelurahan = new string[500];
        public string scode_kelurahan_awal;
        /// <summary>
        /// Text of the chosen region at each level, as shown in its picker. These start as ""
        /// rather than null so the Trim calls in validasi have a string to work on, and validasi
        /// fails them until a real choice is made.
        /// </summary>
        public string propinsi_awal = "";
        public string kotakab_awal = "";
        public string kecamatan_awal = "";
        public string kelurahan_awal = "";
        public string propinsi_code = "";
        /// <summary>
        /// Filled by the profile request in caridataktp and used only to build the SPK download
        /// query. If that request returns null, tempatLahir stays null and tglLahir keeps the
        /// default DateTime, which formats as 0001-01-01.
        /// </summary>
        public string tempatLahir;
        public DateTime tglLahir;

        /// <summary>
        /// Sets up the header, fonts and handlers, prefills identity from App.CurrentUser, and
        /// starts the profile and province requests without waiting for them, so fields fill in
        /// after the page is built.
        /// </summary>
        public FormPengkinianDataAgenIsi() {
            InitializeComponent();

            // The navigation bar and its back button are hidden. The btnBack tap handler below is
            // the way out, and it pops this page from the modal stack.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            //FormHeader
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // The pop is not awaited, so the handler returns at once.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tap);

            // Caption sizes are scaled by App.PixelRatioTextSize. For example, a ratio of 1.5
            // makes this label 24 and the title below 30.
            lblCaptionPersetujuan.FontSize = 16 * App.PixelRatioTextSize;
            lblCaptionPersetujuan.TextColor = Color.Gray;

            lblCaptionJudul.FontSize = 20 * App.PixelRatioTextSize;
            lblCaptionJudul.FontAttributes = FontAttributes.Bold;
            lblCaptionJudul.TextColor = Color.Black;

            lblCaptionPersetujuanKantor.FontSize = 16 * App.PixelRatioTextSize;
            lblCaptionPersetujuanKantor.TextColor = Color.Red;

            lblCaptionAlamat1.FontSize = 16 * App.PixelRatioTextSize;
            lblCaptionAlamat1.TextColor = Color.Gray;
            lblCaptionAlamat2.FontSize = 16 * App.PixelRatioTextSize;
            lblCaptionAlamat2.TextColor = Color.Gray;
            lblCaptionAlamat3.FontSize = 16 * App.PixelRatioTextSize;
            lblCaptionAlamat3.TextColor = Color.Gray;
            lblCaptionAlamat4.FontSize = 16 * App.PixelRatioTextSize;
            lblCaptionAlamat4.TextColor = Color.Gray;

            // These are starting values only. caridataktp later replaces txtNama with NAMAAGEN
            // from DataProfileAgen when that request succeeds.
            txtID.Text = App.CurrentUser.USERID;
            txtNama.Text = App.CurrentUser.NAMA_AGEN;
            txtKodeAgen.Text = App.CurrentUser.KODE_AGEN;

            btnDownload.Clicked += BtnDownload_Clicked;
            btnShowSPK.Clicked += BtnShowSPK_Clicked;
            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;
            btnSubmitSPK.Clicked += BtnSubmitSPK_Clicked;
            btnSubmitSPK.FontSize = App.RatioTextSize;
            // caridataktp is async void, so the constructor continues while both profile requests
            // are in flight.
            caridataktp();
            lblAlamatKabupaten.FontSize = App.RatioTextSize;
            lblAlamatKecamatan.FontSize = App.RatioTextSize;
            lblAlamatKelurahan.FontSize = App.RatioTextSize;
            lblAlamatKodepos.FontSize = App.RatioTextSize;
            lblAlamatRT.FontSize = App.RatioTextSize;
            lblAlamatRW.FontSize = App.RatioTextSize;
            // The placeholder goes in at key 0 before the provinces are appended at keys 1 and up.
            // cariPropinsi's Task is not awaited, so the province list fills after the constructor
            // returns. SelectedIndex is set before ValueChanged is attached, so that assignment
            // cannot run CboPropinsi_ValueChanged.
            cboPropinsi.ItemSource.Add(0, "Pilih : ");
            cariPropinsi();
            cboPropinsi.SelectedIndex = 0;
            cboPropinsi.ValueChanged += CboPropinsi_ValueChanged;

            // The lower pickers start with only the placeholder. Each one is filled when the level
            // above it changes.
            cboKabupaten.ItemSource.Add(0, "Pilih : ");
            cboKabupaten.ValueChanged += CboKabupaten_ValueChanged;

            cboKecamatan.ItemSource.Add(0, "Pilih : ");
            cboKecamatan.ValueChanged += CboKecamatan_ValueChanged;

            cboKelurahan.ItemSource.Add(0, "Pilih : ");
            cboKelurahan.ValueChanged += CboKelurahan_ValueChanged;

            // Resets the shared attachment paths, so validasi counts an attachment only if one is
            // set after this point, for example by caridataktp from the server data.
            App.CurrentSPKPengkinianData = "";
            App.CurrentSPKPengkinianDataFoto = "";

        }

        /// <summary>
        /// Confirms with the user, validates, and posts the form with JENIS_PENGAJUAN "1".
        /// caridataktp enables this button only when FLAG_TYPE is "0".
        /// </summary>
        private async void BtnSubmitSPK_Clicked(object sender, EventArgs e)
        {
            bool answer = await DisplayAlert("Pengkinian Data Agen", "Silahkan periksa data Anda sebelum submit pengkinian SPK. Setelah submit data tidak bisa diubah kembali. Apakah Anda yakin data Anda sudah benar?", "Ya", "Tidak");
            if (answer)
            {
                // The wait dialog covers validasi as well as the request. It is hidden at the end
                // of the confirmed branch, whichever way validation or the request turned out.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                int cek = await validasi();
                if (cek == 1)
                {
                    // Only the province has a code in the body. City, district and village are
                    // sent as their display text.
                    HttpContent body = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>() {
                            new KeyValuePair<string, string>("TOKEN", App.CurrentUser.TOKEN)
                            ,new KeyValuePair<string, string>("IDMEMBER", App.CurrentUser.USERID)
                            ,new KeyValuePair<string, string>("KODEAGEN", App.CurrentUser.KODE_AGEN)
                            ,new KeyValuePair<string, string>("NAMAAGEN", txtNama.Text)
                            ,new KeyValuePair<string, string>("NIK", TxtNOKTP.Text)
                            ,new KeyValuePair<string, string>("ALAMAT", TxtAlamat.Text)
                            ,new KeyValuePair<string, string>("PROVINSI", propinsi_awal)
                            ,new KeyValuePair<string, string>("PROVINSI_CODE", scode_propinsi_awal)
                            ,new KeyValuePair<string, string>("KAB_KOTA", kotakab_awal)
                            ,new KeyValuePair<string, string>("KECAMATAN", kecamatan_awal)
                            ,new KeyValuePair<string, string>("KELURAHAN", kelurahan_awal)
                            ,new KeyValuePair<string, string>("RT", txtAlamatRT.Text)
                            ,new KeyValuePair<string, string>("RW", txtAlamatRW.Text)
                            ,new KeyValuePair<string, string>("KODEPOS", txtAlamatKodepos.Text)
                            ,new KeyValuePair<string, string>("HP", txtHP.Text)
                            ,new KeyValuePair<string, string>("EMAIL", txtEmail.Text)
                            ,new KeyValuePair<string, string>("FILE_SPK", App.CurrentSPKPengkinianData)
                            ,new KeyValuePair<string, string>("FILE_FOTO", App.CurrentSPKPengkinianDataFoto)
                            ,new KeyValuePair<string, string>("MOTIVASI", TxtKataKataMotivasi.Text)
                            ,new KeyValuePair<string, string>("TWITTER", TxtAkunMediaSosialTwitter.Text)
                            ,new KeyValuePair<string, string>("INSTAGRAM", TxtAkunMediaSosialIG.Text)
                            ,new KeyValuePair<string, string>("FACEBOOK", TxtAkunMediaSosialFB.Text)
                            ,new KeyValuePair<string, string>("LAINNYA", TxtAkunMediaSosialLain.Text)
                            ,new KeyValuePair<string, string>("JENIS_PENGAJUAN","1")
                        });
                    HttpRequest res0 = new HttpRequest();
                    // The `as` cast makes res null when the request returns nothing or an object
                    // of another type, and that case falls to the generic failure alert.
                    resModelSubmitPengkinianAgen res = await res0.RequestJSONObject(HttpRequest.RESTServices.Agen, "SubmitPengkinianAgen", body, typeof(resModelSubmitPengkinianAgen)) as resModelSubmitPengkinianAgen;

                    if (res != null)
                    {
                        if (res.STATUS == "00")
                        {
                            // On success, btnSubmit is hidden, the message is shown, and
                            // FormPengkinianDataAgen is pushed as a new modal above this page, so
                            // this page stays on the modal stack.
                            this.btnSubmit.IsVisible = false;
                            await DisplayAlert("Pengkinian Data Agen", res.MESSAGE, "Ok");
                            var page = new FormPengkinianDataAgen();
                            await Navigation.PushModalAsync(new NavigationPage(page));
                        }
                        else
                        {
                            await DisplayAlert("Pengkinian Data Agen", res.MESSAGE, "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Pengkinian Data Agen", "Submit Pengkinian Data Agen gagal, silahkan coba kembali.", "Ok");
                    }
                }
                App.PageHome.HideDialog();
            }
        }
        /// <summary>
        /// Pushes FormSPKOnlineShow onto App.PageHome's modal stack, not this page's own
        /// Navigation.
        /// </summary>
        private async void BtnShowSPK_Clicked(object sender, EventArgs e)
        {
            NavigationPage navPage = new NavigationPage(new FormSPKOnlineShow());
            navPage.Title = "Pengkinian Data Agen";
            navPage.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(navPage, true);
        }
        /// <summary>
        /// Requests the agency SPK as a PDF built from the form's identity fields and opens it.
        /// STATUS 1 with DATA opens the file. STATUS 1 without DATA, any other STATUS, and a null
        /// reply each show their own alert. The dialog is hidden after every branch.
        /// </summary>
        private async void BtnDownload_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest res0 = new HttpRequest();
            // The birth date is sent as yyyy-MM-dd, for example 1990-03-05. tempatLahir and
            // tglLahir are only set once caridataktp's first request has finished.
            BindingFile res = await res0.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormSPKAAJI",
                string.Format("UserID={0}&Nama={1}&TempatLahir={2}&TglLahir={3}&NIK={4}&Alamat={5}"
                , txtID.Text, txtNama.Text, tempatLahir, tglLahir.Date.ToString("yyyy-MM-dd")
                , TxtNOKTP.Text, TxtAlamat.Text)
                , typeof(BindingFile)) as BindingFile;

            if (res != null)
            {
                if (res.STATUS == 1)
                {
                    if (res.DATA != null)
                    {
                        // Any exception from opening the PDF is caught and ignored, so execution
                        // still reaches HideDialog.
                        try
                        {
                            await App.OpenPdfBinary(res.DATA);
                        }
                        catch
                        {

                        }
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

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Runs two requests in order. The first, "profile", gives NIK, birthplace and birth date.
        /// The second, DataProfileAgen, gives name, address, contacts, social accounts, attachments
        /// and FLAG_TYPE, and decides which submit controls are enabled. A non-"00" status from the
        /// second request shows its message and closes the page.
        /// </summary>
        public async void caridataktp()
        {

            HttpRequest res0 = new HttpRequest();
            ProfileBinding res = await res0.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "profile", string.Format("Token={0}", App.CurrentUser.TOKEN) + "", typeof(ProfileBinding)) as ProfileBinding;

            if (res != null)
            {
                // When the profile request returns null, only NIK is cleared, and tempatLahir and
                // tglLahir keep their earlier values.
                TxtNOKTP.Text = res.NOIDENTITAS;
                tempatLahir = res.TEMPATLAHIR;
                tglLahir = res.TANGGALLAHIR;
            }
            else
            {
                TxtNOKTP.Text = "";
            }

            HttpRequest res1 = new HttpRequest();
            resModelListPengkinianDataAgen res2 = await res1.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataProfileAgen", string.Format("Token={0}", App.CurrentUser.TOKEN) + "", typeof(resModelListPengkinianDataAgen)) as resModelListPengkinianDataAgen;

            if (res2 != null)
            {
                if (res2.STATUS == "00")
                {
                    // Each item overwrites the same fields, so when DATA holds several items the
                    // last one wins. When DATA is empty, nothing is filled and the buttons keep
                    // their XAML state.
                    foreach (var item in res2.DATA)
                    {
                        this.txtNama.Text = item.NAMAAGEN;
                        this.txtAlamatKodepos.Text = item.KODEPOS;
                        this.txtAlamatRT.Text = item.RT;
                        this.txtAlamatRW.Text = item.RW;
                        this.txtEmail.Text = item.EMAIL;
                        this.txtHP.Text = item.HP;
                        this.TxtAlamat.Text = item.ALAMAT;
                        if (!string.IsNullOrEmpty(item.NAMAAGEN))
                        {
                            this.txtNama.Text = item.NAMAAGEN;
                        }

                        // NIK is replaced only by a non-empty value, so the NIK from the profile
                        // request survives an empty one here.
                        if (!string.IsNullOrEmpty(item.NIK))
                        {
                            this.TxtNOKTP.Text = item.NIK;
                        }
                        this.TxtAkunMediaSosialFB.Text = item.FACEBOOK;
                        this.TxtAkunMediaSosialIG.Text = item.INSTAGRAM;
                        this.TxtAkunMediaSosialTwitter.Text = item.TWITTER;
                        this.TxtAkunMediaSosialLain.Text = item.LAINNYA;
                        this.TxtKataKataMotivasi.Text = item.MOTIVASI;
                        // A non-empty server path is loaded into the uploader and copied into the
                        // App field, so validasi accepts an attachment that is already on the
                        // server without a new upload.
                        if (!string.IsNullOrEmpty(item.FILE_FOTO))
                        {
                            UploaderFoto.FieldBinding = item.FILE_FOTO;
                            UploaderFoto.FieldBindingUrl = item.FILE_FOTO;
                            UploaderFoto.LoadImage(item.FILE_FOTO);
                            App.CurrentSPKPengkinianDataFoto = item.FILE_FOTO;
                        }
                        if (!string.IsNullOrEmpty(item.FILE_SPK))
                        {
                            UploaderSPK.FieldBinding = item.FILE_SPK;
                            UploaderSPK.FieldBindingUrl = item.FILE_SPK;
                            UploaderSPK.LoadImage(item.FILE_SPK);
                            App.CurrentSPKPengkinianData = item.FILE_SPK;
                        }
                        propinsi_code = item.PROVINSI_CODE;
                        // FLAG_TYPE "0" enables only the SPK submit and its uploader. "1" enables
                        // only the data submit. Any other value, including null, disables all
                        // three controls.
                        if (item.FLAG_TYPE == "0")
                        {
                            this.btnSubmit.IsEnabled = false;
                            this.btnSubmitSPK.IsEnabled = true;
                            this.UploaderSPK.IsEnabled = true;
                        }
                        else if (item.FLAG_TYPE == "1")
                        {
                            this.btnSubmit.IsEnabled = true;
                            this.btnSubmitSPK.IsEnabled = false;
                            this.UploaderSPK.IsEnabled = false;
                        }
                        else
                        {
                            this.btnSubmit.IsEnabled = false;
                            this.btnSubmitSPK.IsEnabled = false;
                            this.UploaderSPK.IsEnabled = false;
                        }
                    }
                }
                else
                {
                    // The status is not "00", so the server message is shown and this page is
                    // popped.
                    await DisplayAlert("Pengkinian Data Agen", res2.MESSAGE, "Ok");
                    await Navigation.PopModalAsync();
                }
            }
            else
            {
                // Unlike the failure branch of the profile request, this clears NIK even if the
                // first request already filled it.
                TxtNOKTP.Text = "";
            }
        }

        /// <summary>
        /// Last level of the cascade. It stores the village code and text and loads nothing
        /// further. Index 0 stores the placeholder text "Pilih : ", which validasi rejects. Any
        /// exception here is swallowed, so the previous values stay.
        /// </summary>
        private void CboKelurahan_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                scode_kelurahan_awal = scode_kelurahan[cboKelurahan.SelectedIndex];
                kelurahan_awal = cboKelurahan.SelectedText;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Stores the district, then reloads the village list for the new district code. This
        /// handler does not itself reset kelurahan_awal.
        /// </summary>
        private void CboKecamatan_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                scode_kecamatan_awal = scode_kecamatan[cboKecamatan.SelectedIndex];
                kecamatan_awal = cboKecamatan.SelectedText;
                cariKelurahan();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Stores the city, then reloads the district list using the new city code. This handler
        /// does not itself reset the district or village fields.
        /// </summary>
        private void CboKabupaten_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                scode_kotakab_awal = scode_kotakab[cboKabupaten.SelectedIndex];
                kotakab_awal = cboKabupaten.SelectedText;
                cariKecamatan();
            }
            catch (Exception)
            {

            }
        }

        private void CboPropinsi_ValueChanged(object sender, EventArgs e)
        {
            // Unlike the three handlers below, this one has no try/catch, so an index outside
            // scode_propinsi throws out of the event. Changing the province reloads only the city
            // list. The district and village lists keep their old items, but the city, district
            // and village *_awal values are cleared until a new choice is made.
            scode_propinsi_awal = scode_propinsi[cboPropinsi.SelectedIndex];
            propinsi_awal = cboPropinsi.SelectedText;
            kotakab_awal = "";
            scode_kotakab_awal = null;
            kecamatan_awal = "";
            scode_kecamatan_awal = null;
            kelurahan_awal = "";
            scode_kelurahan_awal = null;
            cariKabupaten();
        }

        /// <summary>
        /// Loads provinces from getmaster with kode=STATE and appends them after the placeholder.
        /// The first result gets key 1 and scode_propinsi[1], so selecting index 1 yields that
        /// item's SCODE. The list is never cleared here, so each call appends again after the
        /// current counters.
        /// </summary>
        public async Task cariPropinsi()
        {
            // Slot 0 holds the placeholder text, so choosing the placeholder sets
            // scode_propinsi_awal to "Pilih : " and cariKabupaten sends that as its ID.
            scode_propinsi[0] = "Pilih : ";

            HttpRequest res0 = new HttpRequest();
            List<MasterListPLResult> hasil = await res0.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "getmaster", string.Format("kode={0}", "STATE"), typeof(List<MasterListPLResult>)) as List<MasterListPLResult>;

            if (hasil != null && hasil.Count > 0)
            {
                foreach (var item in hasil)
                {
                    cboPropinsi.ItemSource.Add(key_propinsi, item.SDESC);
                    scode_propinsi[kunci_propinsi] = item.SCODE;
                    kunci_propinsi = kunci_propinsi + 1;
                    key_propinsi = key_propinsi + 1;
                }
            }
        }
        /// <summary>
        /// Rebuilds the city picker for scode_propinsi_awal, using kode KOTAKAB on MSTKOTAKECKEL.
        /// CboPropinsi_ValueChanged calls it without awaiting the returned Task.
        /// </summary>
        public async Task cariKabupaten()
        {
            // The counters go back to 1 so the new list's keys and array indices line up again
            // from the start. Array entries past the new item count keep codes from the previous
            // province.
            key_kotakab = 1;
            kunci_kotakab = 1;
            scode_kotakab[0] = "Pilih : ";
            // The picker is emptied and given its placeholder before the request, so a null or
            // empty reply leaves only "Pilih : ".
            cboKabupaten.ItemSource.Clear();
            cboKabupaten.ItemSource.Add(0, "Pilih : ");

            HttpRequest res0 = new HttpRequest();
            List<ModelMasterKotaKecKel> hasil = await res0.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "MSTKOTAKECKEL", string.Format("kode={0}&ID={1}", "KOTAKAB", scode_propinsi_awal), typeof(List<ModelMasterKotaKecKel>)) as List<ModelMasterKotaKecKel>;

            if (hasil != null && hasil.Count > 0)
            {
                foreach (var item in hasil)
                {
                    cboKabupaten.ItemSource.Add(key_kotakab, item.DESCRIPTION);
                    scode_kotakab[kunci_kotakab] = item.CODE;
                    kunci_kotakab = kunci_kotakab + 1;
                    key_kotakab = key_kotakab + 1;
                }
            }
        }
        /// <summary>
        /// Same rebuild as cariKabupaten, one level down: kode KECAMATAN with the selected city
        /// code as ID, filling cboKecamatan and scode_kecamatan.
        /// </summary>
        public async void cariKecamatan()
        {
            key_kecamatan = 1;
            kunci_kecamatan = 1;
            scode_kecamatan[0] = "Pilih : ";
            cboKecamatan.ItemSource.Clear();
            cboKecamatan.ItemSource.Add(0, "Pilih : ");

            HttpRequest res0 = new HttpRequest();
            List<ModelMasterKotaKecKel> hasil = await res0.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "MSTKOTAKECKEL", string.Format("kode={0}&ID={1}", "KECAMATAN", scode_kotakab_awal), typeof(List<ModelMasterKotaKecKel>)) as List<ModelMasterKotaKecKel>;

            if (hasil != null && hasil.Count > 0)
            {
                foreach (var item in hasil)
                {
                    cboKecamatan.ItemSource.Add(key_kecamatan, item.DESCRIPTION);
                    scode_kecamatan[kunci_kecamatan] = item.CODE;
                    kunci_kecamatan = kunci_kecamatan + 1;
                    key_kecamatan = key_kecamatan + 1;
                }
            }
        }
        /// <summary>
        /// Same rebuild for villages: kode KELURAHAN with the selected district code as ID, filling
        /// cboKelurahan and scode_kelurahan.
        /// </summary>
        public async void cariKelurahan()
        {
            key_kelurahan = 1;
            kunci_kelurahan = 1;
            scode_kelurahan[0] = "Pilih : ";
            cboKelurahan.ItemSource.Clear();
            cboKelurahan.ItemSource.Add(0, "Pilih : ");

            HttpRequest res0 = new HttpRequest();
            List<ModelMasterKotaKecKel> hasil = await res0.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "MSTKOTAKECKEL", string.Format("kode={0}&ID={1}", "KELURAHAN", scode_kecamatan_awal), typeof(List<ModelMasterKotaKecKel>)) as List<ModelMasterKotaKecKel>;

            if (hasil != null && hasil.Count > 0)
            {
                foreach (var item in hasil)
                {
                    cboKelurahan.ItemSource.Add(key_kelurahan, item.DESCRIPTION);
                    scode_kelurahan[kunci_kelurahan] = item.CODE;
                    kunci_kelurahan = kunci_kelurahan + 1;
                    key_kelurahan = key_kelurahan + 1;
                }
            }
        }


        /// <summary>
        /// Returns 1 only when every check passes, and 0 otherwise. All checks run and each failure
        /// shows its own alert, so several alerts can follow one another. The IsNullOrWhiteSpace
        /// test comes before the Trim() call, so a null Text counts as empty.
        /// </summary>
        public async Task<int> validasi()
        {
            int ret = 1;

            if (string.IsNullOrWhiteSpace(TxtAlamat.Text) || TxtAlamat.Text.Trim() == "")
            {
                ret = 0;
                await DisplayAlert("Pengkinian Data Agen", "Alamat tidak boleh kosong", "Ok");
            }

            if (string.IsNullOrWhiteSpace(txtAlamatRT.Text) || txtAlamatRT.Text.Trim() == "")
            {
                ret = 0;
                await DisplayAlert("Pengkinian Data Agen", "RT tidak boleh kosong", "Ok");
            }

            if (string.IsNullOrWhiteSpace(txtAlamatRW.Text) || txtAlamatRW.Text.Trim() == "")
            {
                ret = 0;
                await DisplayAlert("Pengkinian Data Agen", "RW tidak boleh kosong", "Ok");
            }

            // The region checks also reject "Pilih : ", the key-0 text of every picker, which a
            // handler stores when the placeholder is selected. Trim runs before the null check,
            // which relies on these fields holding strings; they start as "" and the province
            // handler resets the lower ones to "".
            if (propinsi_awal.Trim() == "" || string.IsNullOrWhiteSpace(propinsi_awal) || propinsi_awal == "Pilih : ")
            {
                ret = 0;
                await DisplayAlert("Pengkinian Data Agen", "Propinsi harus dipilih", "Ok");
            }

            if (kotakab_awal.Trim() == "" || string.IsNullOrWhiteSpace(kotakab_awal) || kotakab_awal == "Pilih : ")
            {
                ret = 0;
                await DisplayAlert("Pengkinian Data Agen", "Kota Kabupaten harus dipilih", "Ok");
            }

            if (kecamatan_awal.Trim() == "" || string.IsNullOrWhiteSpace(kecamatan_awal) || kecamatan_awal == "Pilih : ")
            {
                ret = 0;
                await DisplayAlert("Pengkinian Data Agen", "Kecamatan harus dipilih", "Ok");
            }

            if (kelurahan_awal.Trim() == "" || string.IsNullOrWhiteSpace(kelurahan_awal) || kelurahan_awal == "Pilih : ")
            {
                ret = 0;
                await DisplayAlert("Pengkinian Data Agen", "Kelurahan harus dipilih", "Ok");
            }

            if (string.IsNullOrWhiteSpace(txtAlamatKodepos.Text) || txtAlamatKodepos.Text.Trim() == "")
            {
                ret = 0;
                await DisplayAlert("Pengkinian Data Agen", "Kodepos tidak boleh kosong", "Ok");
            }

            if (string.IsNullOrWhiteSpace(txtHP.Text) || txtHP.Text.Trim() == "")
            {
                ret = 0;
                await DisplayAlert("Pengkinian Data Agen", "No HP tidak boleh kosong", "Ok");
            }

            if (string.IsNullOrWhiteSpace(txtEmail.Text) || txtEmail.Text.Trim() == "")
            {
                ret = 0;
                await DisplayAlert("Pengkinian Data Agen", "Email tidak boleh kosong", "Ok");
            }

            // A path of "/" counts as no attachment, the same as null or empty.
            if (string.IsNullOrEmpty(App.CurrentSPKPengkinianData) || App.CurrentSPKPengkinianData == "/")
            {
                ret = 0;
                await DisplayAlert("Pengkinian Data Agen", "Foto SPK Keagenan harus dilampirkan", "Ok");
            }

            if (string.IsNullOrEmpty(App.CurrentSPKPengkinianDataFoto) || App.CurrentSPKPengkinianDataFoto == "/")
            {
                ret = 0;
                await DisplayAlert("Pengkinian Data Agen", "Foto harus dilampirkan", "Ok");
            }

            return ret;
        }
        /// <summary>
        /// Same flow as BtnSubmitSPK_Clicked but posts JENIS_PENGAJUAN "0". caridataktp enables
        /// this button only when FLAG_TYPE is "1".
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            bool answer = await DisplayAlert("Pengkinian Data Agen", "Silahkan periksa data Anda sebelum submit pengkinian data. Setelah submit data tidak bisa diubah kembali. Apakah Anda yakin data Anda sudah benar?", "Ya", "Tidak");
            if (answer)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                int cek = await validasi();
                if (cek == 1)
                {
                    // Same field list and sources as the SPK submit body. Only the final
                    // JENIS_PENGAJUAN value differs.
                    HttpContent body = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>() {
                            new KeyValuePair<string, string>("TOKEN", App.CurrentUser.TOKEN)
                            ,new KeyValuePair<string, string>("IDMEMBER", App.CurrentUser.USERID)
                            ,new KeyValuePair<string, string>("KODEAGEN", App.CurrentUser.KODE_AGEN)
                            ,new KeyValuePair<string, string>("NAMAAGEN", txtNama.Text)
                            ,new KeyValuePair<string, string>("NIK", TxtNOKTP.Text)
                            ,new KeyValuePair<string, string>("ALAMAT", TxtAlamat.Text)
                            ,new KeyValuePair<string, string>("PROVINSI", propinsi_awal)
                            ,new KeyValuePair<string, string>("PROVINSI_CODE", scode_propinsi_awal)
                            ,new KeyValuePair<string, string>("KAB_KOTA", kotakab_awal)
                            ,new KeyValuePair<string, string>("KECAMATAN", kecamatan_awal)
                            ,new KeyValuePair<string, string>("KELURAHAN", kelurahan_awal)
                            ,new KeyValuePair<string, string>("RT", txtAlamatRT.Text)
                            ,new KeyValuePair<string, string>("RW", txtAlamatRW.Text)
                            ,new KeyValuePair<string, string>("KODEPOS", txtAlamatKodepos.Text)
                            ,new KeyValuePair<string, string>("HP", txtHP.Text)
                            ,new KeyValuePair<string, string>("EMAIL", txtEmail.Text)
                            ,new KeyValuePair<string, string>("FILE_SPK", App.CurrentSPKPengkinianData)
                            ,new KeyValuePair<string, string>("FILE_FOTO", App.CurrentSPKPengkinianDataFoto)
                            ,new KeyValuePair<string, string>("MOTIVASI", TxtKataKataMotivasi.Text)
                            ,new KeyValuePair<string, string>("TWITTER", TxtAkunMediaSosialTwitter.Text)
                            ,new KeyValuePair<string, string>("INSTAGRAM", TxtAkunMediaSosialIG.Text)
                            ,new KeyValuePair<string, string>("FACEBOOK", TxtAkunMediaSosialFB.Text)
                            ,new KeyValuePair<string, string>("LAINNYA", TxtAkunMediaSosialLain.Text)
                            ,new KeyValuePair<string, string>("JENIS_PENGAJUAN","0")
                        });
                    HttpRequest res0 = new HttpRequest();
                    resModelSubmitPengkinianAgen res = await res0.RequestJSONObject(HttpRequest.RESTServices.Agen, "SubmitPengkinianAgen", body, typeof(resModelSubmitPengkinianAgen)) as resModelSubmitPengkinianAgen;

                    if (res != null)
                    {
                        if (res.STATUS == "00")
                        {
                            // btnSubmit is hidden only after a "00" reply, so a failed or rejected
                            // submission leaves it visible for another try.
                            this.btnSubmit.IsVisible = false;
                            await DisplayAlert("Pengkinian Data Agen", res.MESSAGE, "Ok");
                            var page = new FormPengkinianDataAgen();
                            await Navigation.PushModalAsync(new NavigationPage(page));
                        }
                        else
                        {
                            await DisplayAlert("Pengkinian Data Agen", res.MESSAGE, "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Pengkinian Data Agen", "Submit Pengkinian Data Agen gagal, silahkan coba kembali.", "Ok");
                    }
                }
                // Hides the wait dialog after validation failure, a null reply, or a server reply
                // alike.
                App.PageHome.HideDialog();
            }
        }
    }
}
