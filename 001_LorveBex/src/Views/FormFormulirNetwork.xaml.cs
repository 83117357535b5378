/*
 * Drives a registration form page bound to a TableDaftar record: drop-down handlers turn selected
 * indexes into record fields, and text handlers copy values across the record or look up agent
 * names over HTTP. Region choice works as a cascade. Each region loader fetches entries through
 * GetRegions and fills a drop-down with a placeholder at index 0. It keeps each entry's code in a
 * parallel array at the same index and preselects the entry whose code the record already holds.
 * Choosing a province, city or district stores its code and starts the next loader. Bank and
 * province lists are appended to, while the lower levels are cleared and rebuilt on every load.
 * RefreshPage pushes the record's values back into the controls, and the NoID setter selects a
 * starter-kit ID and formats its virtual account number from the local database.
 */
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils.Tables;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormFormulirNetwork : ContentPage
    {
        /// <summary>
        /// key is the ItemSource key for the next bank entry and kunci the scode_bank index for its
        /// code. Both start at 1 because index 0 holds the placeholder, and they advance together,
        /// so a selected index reads back the matching code.
        /// </summary>
        public int key = 1;
        public int kunci = 1;
        /// <summary>
        /// Codes by drop-down index. The fixed lengths set how many entries each list can hold: 200
        /// banks, 40 provinces, 400 cities, 4000 districts and 49000 subdistricts.
        /// </summary>
        public string[] scode_bank = new string[200];
        /// <summary>
        /// Same key/kunci pairing, kept per region level. The city, district and subdistrict pairs
        /// are reset to 1 on each reload; the province pair is not.
        /// </summary>
        public int key_propinsi = 1;
        public int kunci_propinsi = 1;
        public string[] scode_propinsi = new string[40];
        public int key_kotakab = 1;
        public int kunci_kotakab = 1;
        public string[] scode_kotakab = new string[400];
        public int key_kecamatan = 1;
        public int kunci_kecamatan = 1;
        public string[] scode_kecamatan = new string[4000];
        public int key_kelurahan = 1;
        public int kunci_kelurahan = 1;
        public string[] scode_kelurahan = new string[49000];
        /// <summary>
        /// Postcode for each subdistrict, stored at the same index as its code in scode_kelurahan;
        /// slot 0 is never written.
        /// </summary>
        public string[] postcode_kelurahan = new string[49000];
        public int noLoop = 0;
        /// <summary>
        /// Set to 1 when "Ada" is chosen in the NPWP drop-down.
        /// </summary>
        public int npwp_ada = 0;

        /// <summary>
        /// Value the access-code entry is written back to on every edit.
        /// </summary>
        public string kdakses = "";
        public string jn_pertgn = "";
        public string str_premi = "";

        /// <summary>
        /// Virtual account number built in the NoID setter, with a fixed leading group.
        /// </summary>
        public string NoVirtualAccLain;

        public FormFormulirNetwork()
        {
            InitializeComponent();
            // The drop-downs read by index, in the order their handlers and RefreshPage map; the premium list is rebuilt by
            // the coverage type, the bank and province lists start with the placeholder their code arrays keep in slot 0.
            var items = new Dictionary<EntryFieldOption, string[]>
            {
                [cboJenisPertanggungan] = new[] { "Pilih", "Unit Link", "Gain Protection" },
                [cboPremi] = new[] { "350.000", "700.000", "1.000.000", "Pilih" },
                [cboStatusPajak] = new[] { "Pilih", "TK - Tidak Kawin", "K - Kawin", "Tidak Ada NPWP" },
                [cboNPWPAda] = new[] { "Pilih", "Tidak Ada", "Ada" },
                [cboIdentitas] = new[] { "KTP", "SIM", "Paspor" },
                [cboJenisKelamin] = new[] { "Laki-Laki", "Perempuan" },
                [cboHubungan] = new[] { "Anak", "Ayah", "Ibu", "Istri", "Suami", "Saudara Perempuan", "Saudara Laki-Laki", "Kakak Kandung", "Adik Kandung", "Tertanggung", "Diri Sendiri", "Cucu" },
                [cboBank] = new[] { "Pilih : " },
                [cboPropinsi] = new[] { "Pilih : " },
            };
            // The array position is used as the item key, so a control's SelectedIndex equals the
            // position of its text in these arrays.
            foreach (var cbo in items)
                for (int i = 0; i < cbo.Value.Length; i++)
                    cbo.Key.ItemSource.Add(i, cbo.Value[i]);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }   

        /// <summary>
        /// While DATA_SAMADENGANMEMBER is set (UpdatePolisDanTertanggung turns it on), the policy
        /// holder's identity number follows the member's KTP number on each edit.
        /// </summary>
        private void TxtNOKTP1_TextChanged(object sender, EventArgs e)
        {
            TableDaftar item = this.BindingContext as TableDaftar;
            if (item.DATA_SAMADENGANMEMBER)
            {
                item.POLISNOIDENTITAS = item.NOKTP;
            }
        }

        /// <summary>
        /// Writing kdakses back on every change keeps the field showing kdakses whatever is typed.
        /// </summary>
        private void TxtKodeAkses_TextChanged(object sender, EventArgs e)
        {
            txtKodeAkses.Text = kdakses;
        }

        /// <summary>
        /// Stores the raw index, so 0 to 2 are the three amounts and 3 is the "Pilih" entry. The
        /// catch hides a missing binding context.
        /// </summary>
        private void CboPremi_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                TableDaftar member = this.BindingContext as TableDaftar;
                member.PREMI = cboPremi.SelectedIndex;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Index 0 ("Pilih") changes nothing. For either coverage type the premium list is rebuilt
        /// with the same four entries and the selection restored from member.PREMI; any value
        /// outside 0 to 3 falls back to 3 ("Pilih"). Gain Protection adds one case: PREMI 2
        /// together with NILAIPREMI "Rp. 1.050.000" selects 3 instead of 2.
        /// </summary>
        private void CboJenisPertanggungan_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                TableDaftar member = this.BindingContext as TableDaftar;
                if (cboJenisPertanggungan.SelectedIndex == 1)
                {
                    member.JENISPERTANGGUNGAN = "Unit Link";
                    cboPremi.ItemSource.Clear();
                    cboPremi.ItemSource.Add(0, "350.000");
                    cboPremi.ItemSource.Add(1, "700.000");
                    cboPremi.ItemSource.Add(2, "1.000.000");
                    cboPremi.ItemSource.Add(3, "Pilih");
                    if (member.PREMI == 3)
                    { cboPremi.SelectedIndex = 3; }
                    else if (member.PREMI == 0) { cboPremi.SelectedIndex = 0; }
                    else if (member.PREMI == 1) { cboPremi.SelectedIndex = 1; }
                    else if (member.PREMI == 2) { cboPremi.SelectedIndex = 2; }
                    else { cboPremi.SelectedIndex = 3; }
                }
                else if (cboJenisPertanggungan.SelectedIndex == 2)
                {
                    member.JENISPERTANGGUNGAN = "Gain Protection";
                    cboPremi.ItemSource.Clear();
                    cboPremi.ItemSource.Add(0, "350.000");
                    cboPremi.ItemSource.Add(1, "700.000");
                    cboPremi.ItemSource.Add(2, "1.000.000");
                    cboPremi.ItemSource.Add(3, "Pilih");
                    if (member.PREMI == 2)
                    {
                        if (member.NILAIPREMI == "Rp. 1.050.000")
                        { cboPremi.SelectedIndex = 3; }
                        else
                        {
                            cboPremi.SelectedIndex = 2;
                        }
                    }
                    else if (member.PREMI == 0) { cboPremi.SelectedIndex = 0; }
                    else if (member.PREMI == 1) { cboPremi.SelectedIndex = 1; }
                    else if (member.PREMI == 3) { cboPremi.SelectedIndex = 3; }
                    else { cboPremi.SelectedIndex = 3; }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Maps the tax drop-down onto STATUSPAJAK as selected index minus one: "TK" 1→0, "K" 2→1,
        /// "Tidak Ada NPWP" 3→2. Index 0 leaves the field as it was. Choosing 3 also pins the
        /// dependants count to "0" and disables it, and any other choice enables it again.
        /// RefreshPage does the reverse mapping.
        /// </summary>
        private void CboStatusPajak_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                TableDaftar member = this.BindingContext as TableDaftar;
                if (cboStatusPajak.SelectedIndex == 3)
                {
                    if (member != null)
                    {
                        member.STATUSPAJAK = 2;
                    }
                    txtJumlahTanggung.Text = "0";
                    txtJumlahTanggung.Enabled = false;
                }
                else
                {
                    txtJumlahTanggung.Enabled = true;
                    if (cboStatusPajak.SelectedIndex == 1)
                    {
                        if (member != null) member.STATUSPAJAK = 0;
                    }
                    else if (cboStatusPajak.SelectedIndex == 2)
                    {
                        if (member != null) member.STATUSPAJAK = 1;
                    }
                    else if (cboStatusPajak.SelectedIndex == 3)
                    {
                        if (member != null) member.STATUSPAJAK = 2;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Reads code and postcode from the parallel arrays at the selected index and shows the
        /// postcode. Picking the placeholder stores "Pilih : " as the code and a null postcode. An
        /// index outside the arrays or a missing context ends the handler silently through the
        /// catch.
        /// </summary>
        private void CboKelurahan_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                TableDaftar tblDaftar = (TableDaftar)this.BindingContext;
                tblDaftar.ALAMAT_KELURAHAN_CODE = scode_kelurahan[cboKelurahan.SelectedIndex];
                tblDaftar.ALAMAT_KELURAHAN = cboKelurahan.SelectedText;
                tblDaftar.ALAMAT_KODEPOS = postcode_kelurahan[cboKelurahan.SelectedIndex];
                txtAlamatKodepos.Text = postcode_kelurahan[cboKelurahan.SelectedIndex];
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Stores the district, then reloads the subdistrict list for it. cariKelurahan is async
        /// void, so this handler returns before the list is filled.
        /// </summary>
        private void CboKecamatan_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                TableDaftar tblDaftar = (TableDaftar)this.BindingContext;
                tblDaftar.ALAMAT_KECAMATAN_CODE = scode_kecamatan[cboKecamatan.SelectedIndex];
                tblDaftar.ALAMAT_KECAMATAN = cboKecamatan.SelectedText;
                cariKelurahan();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Stores the city, then reloads the district list. cariKecamatan is async void and
        /// finishes after this handler returns.
        /// </summary>
        private void CboKabupaten_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                TableDaftar tblDaftar = (TableDaftar)this.BindingContext;
                tblDaftar.ALAMAT_KABUPATEN_CODE = scode_kotakab[cboKabupaten.SelectedIndex];
                tblDaftar.ALAMAT_KABUPATEN = cboKabupaten.SelectedText;
                cariKecamatan();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Stores the province and starts reloading cities. The Task from cariKabupaten is not
        /// awaited, so the city list fills after the handler returns.
        /// </summary>
        private void CboPropinsi_ValueChanged(object sender, EventArgs e)
        {
            TableDaftar tblDaftar = (TableDaftar)this.BindingContext;
            tblDaftar.ALAMAT_PROPINSI_CODE = scode_propinsi[cboPropinsi.SelectedIndex];
            tblDaftar.ALAMAT_PROPINSI = cboPropinsi.SelectedText;
            cariKabupaten();
        }

        /// <summary>
        /// The code "NOREK" clears and hides the account number and name fields; any other bank
        /// shows them again. Earlier typed values are cleared only on the NOREK path.
        /// </summary>
        private void CboBank_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                TableDaftar member = this.BindingContext as TableDaftar;
                member.BANK = cboBank.SelectedText;
                member.BANK_CODE = scode_bank[cboBank.SelectedIndex];
                if (member.BANK_CODE == "NOREK")
                {
                    txtNoRek.Text = "";
                    txtNamaRek.Text = "";
                    lblNoRekeningCaption.IsVisible = false;
                    lblNamaRekeningCaption.IsVisible = false;
                    txtNoRek.IsVisible = false;
                    txtNamaRek.IsVisible = false;
                }
                else
                {
                    lblNoRekeningCaption.IsVisible = true;
                    lblNamaRekeningCaption.IsVisible = true;
                    txtNoRek.IsVisible = true;
                    txtNamaRek.IsVisible = true;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Appends the banks from the "MASTERBANK" master request after the placeholder, recording
        /// each SCODE at the same index. pernah_input ends as the index of the last entry whose
        /// code equals the record's BANK_CODE, or 0 when none matches, and becomes the selection.
        /// Example: the stored code matches the third returned entry, kunci is 3 at that moment, so
        /// SelectedIndex becomes 3. A null response leaves the list and selection untouched.
        /// </summary>
        public async void cariKategoriBank()
        {
            int pernah_input = 0;
            scode_bank[0] = "Pilih : ";
            EAF.Utils.HttpRequest req = new EAF.Utils.HttpRequest();
            var rlt_bank = await req.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User,
                                                EAF.Utils.HttpRequest.METHOD.GET, "getmaster", "kode=" + "MASTERBANK", typeof(List<MasterListPLResult>)) as List<MasterListPLResult>;
            if (rlt_bank != null)
            {
                // Falls back to the app-wide record so the preselection can compare against stored
                // codes; every loader uses the same fallback.
                if (this.BindingContext == null)
                {
                    this.BindingContext = App.CurrentTableDaftar;
                }

                TableDaftar TableDaftar = this.BindingContext as TableDaftar;

                if (rlt_bank.Count > 0)
                {
                    foreach (var i in rlt_bank)
                    {
                        cboBank.ItemSource.Add(this.key, i.SDESC);
                        this.scode_bank[this.kunci] = i.SCODE;

                        if (TableDaftar != null)
                        {
                            if (TableDaftar.BANK_CODE == i.SCODE)
                            {
                                pernah_input = this.kunci;
                            }
                        }
                        else
                        {
                            pernah_input = 0;
                        }

                        kunci = kunci + 1;
                        this.key = this.key + 1;
                    }
                }

                if (TableDaftar != null)
                {
                    cboBank.SelectedIndex = pernah_input;
                }

                // HUBUNGAN_INT 12 is rewritten to 11, the last entry ("Cucu") of the relation
                // list, whose items run from 0 to 11.
                if (TableDaftar != null && TableDaftar.HUBUNGAN_INT == 12)
                {
                    TableDaftar.HUBUNGAN_INT = 11;
                    cboHubungan.SelectedIndex = 11;
                }
            }
        }

        /// <summary>
        /// Follows the bank pattern with a province query to GetRegions; ALAMAT_PROPINSI_CODE
        /// chooses the preselection. The counters are not reset here, so new items follow whatever
        /// the list already holds.
        /// </summary>
        public async Task cariPropinsi()
        {
            int pernah_input_propinsi = 0;
            scode_propinsi[0] = "Pilih : ";

            EAF.Utils.HttpRequest req = new EAF.Utils.HttpRequest();
            var rlt_propinsi = await req.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User,
                                                EAF.Utils.HttpRequest.METHOD.GET, "GetRegions",
                                                "querytype=" + "province", typeof(List<RegionsResponse>)) as List<RegionsResponse>;

            if (rlt_propinsi != null)
            {
                if (this.BindingContext == null)
                {
                    this.BindingContext = App.CurrentTableDaftar;
                }

                TableDaftar TableDaftar = this.BindingContext as TableDaftar;

                if (rlt_propinsi.Count > 0)
                {
                    foreach (var i in rlt_propinsi)
                    {
                        cboPropinsi.ItemSource.Add(key_propinsi, i.DESCRIPTION);
                        scode_propinsi[kunci_propinsi] = i.CODE;

                        if (TableDaftar != null)
                        {
                            if (TableDaftar.ALAMAT_PROPINSI_CODE == i.CODE)
                            {
                                pernah_input_propinsi = this.kunci_propinsi;
                            }
                        }
                        else
                        {
                            pernah_input_propinsi = 0;
                        }

                        kunci_propinsi = kunci_propinsi + 1;
                        this.key_propinsi = this.key_propinsi + 1;
                    }
                }

                if (TableDaftar != null)
                {
                    cboPropinsi.SelectedIndex = pernah_input_propinsi;
                }
            }
        }

        /// <summary>
        /// Rebuilds the city list from scratch: counters go back to 1, and the list is cleared with
        /// the placeholder re-added at 0, so slot 0 of the list and of scode_kotakab is the
        /// placeholder. Cities are requested with the record's ALAMAT_PROPINSI_CODE.
        /// ALAMAT_KABUPATEN_CODE picks the preselection, or 0 when no new city matches. On a null
        /// response the list keeps only the placeholder and the selection is not set.
        /// </summary>
        public async Task cariKabupaten()
        {
            key_kotakab = 1;
            kunci_kotakab = 1;
            int pernah_input_kotakab = 0;
            scode_kotakab[0] = "Pilih : ";

            cboKabupaten.ItemSource.Clear();
            cboKabupaten.ItemSource.Add(0, "Pilih : ");

            if (this.BindingContext == null)
            {
                this.BindingContext = App.CurrentTableDaftar;
            }
            TableDaftar tblDaftar = this.BindingContext as TableDaftar;
            EAF.Utils.HttpRequest req = new EAF.Utils.HttpRequest();
            var rlt_kotakab = await req.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User,
                                                EAF.Utils.HttpRequest.METHOD.GET, "GetRegions",
                                                "querytype=" + "city" + "&provincecode=" + tblDaftar.ALAMAT_PROPINSI_CODE,
                                                typeof(List<RegionsResponse>)) as List<RegionsResponse>;
            if (rlt_kotakab != null)
            {
                if (rlt_kotakab.Count > 0)
                {
                    foreach (var i in rlt_kotakab)
                    {
                        cboKabupaten.ItemSource.Add(key_kotakab, i.DESCRIPTION);
                        scode_kotakab[kunci_kotakab] = i.CODE;

                        if (tblDaftar != null)
                        {
                            if (tblDaftar.ALAMAT_KABUPATEN_CODE == i.CODE)
                            {
                                pernah_input_kotakab = this.kunci_kotakab;
                            }
                        }
                        else
                        {
                            pernah_input_kotakab = 0;
                        }

                        kunci_kotakab = kunci_kotakab + 1;
                        key_kotakab = key_kotakab + 1;
                    }
                }
                if (tblDaftar != null)
                {
                    cboKabupaten.SelectedIndex = pernah_input_kotakab;
                }
            }
        }

        /// <summary>
        /// Follows the city pattern for districts. The query sends querytype district with the
        /// record's ALAMAT_KABUPATEN_CODE in the provincecode parameter, and ALAMAT_KECAMATAN_CODE
        /// chooses the preselection.
        /// </summary>
        public async void cariKecamatan()
        {
            key_kecamatan = 1;
            kunci_kecamatan = 1;
            int pernah_input_kecamatan = 0;
            scode_kecamatan[0] = "Pilih : ";

            cboKecamatan.ItemSource.Clear();
            cboKecamatan.ItemSource.Add(0, "Pilih : ");

            if (this.BindingContext == null)
            {
                this.BindingContext = App.CurrentTableDaftar;
            }
            TableDaftar tblDaftar = this.BindingContext as TableDaftar;
            EAF.Utils.HttpRequest req = new EAF.Utils.HttpRequest();
            var rlt_kec = await req.RequestJSONObject(
                EAF.Utils.HttpRequest.RESTServices.User,
                EAF.Utils.HttpRequest.METHOD.GET, "GetRegions",
                "querytype=" + "district" + "&provincecode=" + tblDaftar.ALAMAT_KABUPATEN_CODE,
                typeof(List<RegionsResponse>)) as List<RegionsResponse>;
            if (rlt_kec != null)
            {
                if (rlt_kec.Count > 0)
                {
                    foreach (var i in rlt_kec)
                    {
                        cboKecamatan.ItemSource.Add(key_kecamatan, i.DESCRIPTION);
                        scode_kecamatan[kunci_kecamatan] = i.CODE;

                        if (tblDaftar != null)
                        {
                            if (tblDaftar.ALAMAT_KECAMATAN_CODE == i.CODE)
                            {
                                pernah_input_kecamatan = this.kunci_kecamatan;
                            }
                        }
                        else
                        {
                            pernah_input_kecamatan = 0;
                        }

                        this.kunci_kecamatan = this.kunci_kecamatan + 1;
                        this.key_kecamatan = this.key_kecamatan + 1;
                    }
                }
                if (tblDaftar != null)
                {
                    cboKecamatan.SelectedIndex = pernah_input_kecamatan;
                }
            }
        }

        /// <summary>
        /// Follows the city pattern for subdistricts, filtered by both city and district code. Each
        /// response entry also carries a POSTCODE, stored in postcode_kelurahan beside its code so
        /// CboKelurahan_ValueChanged can fill the postcode.
        /// </summary>
        public async void cariKelurahan()
        {
            key_kelurahan = 1;
            kunci_kelurahan = 1;
            int pernah_input_kelurahan = 0;
            scode_kelurahan[0] = "Pilih : ";

            cboKelurahan.ItemSource.Clear();
            cboKelurahan.ItemSource.Add(0, "Pilih : ");

            if (this.BindingContext == null)
            {
                this.BindingContext = App.CurrentTableDaftar;
            }
            TableDaftar tblDaftar = this.BindingContext as TableDaftar;
            EAF.Utils.HttpRequest req = new EAF.Utils.HttpRequest();
            var rlt_kel = await req.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User,
                                                EAF.Utils.HttpRequest.METHOD.GET, "GetRegions",
                                                "querytype=" + "subdistrict" + "&citycode=" + tblDaftar.ALAMAT_KABUPATEN_CODE + "&districtcode=" + tblDaftar.ALAMAT_KECAMATAN_CODE,
                                                typeof(List<RegionsResponseNew>)) as List<RegionsResponseNew>;
            if (rlt_kel != null)
            {
                if (rlt_kel.Count > 0)
                {
                    foreach (var i in rlt_kel)
                    {
                        cboKelurahan.ItemSource.Add(key_kelurahan, i.DESCRIPTION);
                        scode_kelurahan[kunci_kelurahan] = i.CODE;
                        postcode_kelurahan[kunci_kelurahan] = i.POSTCODE;

                        if (tblDaftar != null)
                        {
                            if (tblDaftar.ALAMAT_KELURAHAN_CODE == i.CODE)
                            {
                                pernah_input_kelurahan = this.kunci_kelurahan;
                            }
                        }
                        else
                        {
                            pernah_input_kelurahan = 0;
                        }

                        kunci_kelurahan = kunci_kelurahan + 1;
                        key_kelurahan = key_kelurahan + 1;
                    }
                }
                if (tblDaftar != null)
                {
                    cboKelurahan.SelectedIndex = pernah_input_kelurahan;
                }
            }
        }

        /// <summary>
        /// "Ada" shows the NPWP fields and enables the tax drop-down, resetting it to the
        /// placeholder when the record's STATUSPAJAK is 2. "Tidak Ada" clears and hides them,
        /// selects tax index 3, sets STATUSPAJAK 2 with an empty NPWP and locks the tax drop-down.
        /// Any other text, such as "Pilih", changes nothing.
        /// </summary>
        private void CboNPWPAda_ValueChanged(object sender, EventArgs e)
        {
            if (cboNPWPAda.SelectedText == "Ada")
            {
                lblNPWPCaption.IsVisible = true;
                txtNPWP.IsVisible = true;
                lblNamaNPWPCaption.IsVisible = true;
                txtNamaNPWP.IsVisible = true;
                TableDaftar member = this.BindingContext as TableDaftar;
                if (member != null)
                {
                    if (string.IsNullOrEmpty(member.STATUSPAJAK.ToString()))
                        cboStatusPajak.SelectedIndex = 0;
                    if (member.STATUSPAJAK == 2)
                        cboStatusPajak.SelectedIndex = 0;
                }
                else
                {
                    cboStatusPajak.SelectedIndex = 0;
                }
                cboStatusPajak.Enabled = true;

                // The "-" marker keeps NPWP non-empty, so RefreshPage selects "Ada" for this
                // record next time and puts the tax drop-down on its placeholder.
                if (member != null && member.NPWP == "")
                {
                    member.NPWP = "-";
                    member.STATUSPAJAK = 4;
                }
                npwp_ada = 1;
            }
            else if (cboNPWPAda.SelectedText == "Tidak Ada")
            {
                txtNPWP.Text = "";
                txtNamaNPWP.Text = "";
                lblNPWPCaption.IsVisible = false;
                txtNPWP.IsVisible = false;
                lblNamaNPWPCaption.IsVisible = false;
                txtNamaNPWP.IsVisible = false;
                cboStatusPajak.SelectedIndex = 3;
                TableDaftar member = this.BindingContext as TableDaftar;
                member.STATUSPAJAK = 2;
                member.NPWP = "";
                cboStatusPajak.Enabled = false;
            }
        }

        /// <summary>
        /// KTP (index 0) shows TxtNOKTP1; SIM and Paspor show TxtNOKTP2. This reads
        /// App.CurrentTableDaftar rather than the binding context: an IDENTITAS of 1 there is reset
        /// to 0 and the KTP entry selected.
        /// </summary>
        private void CboIdentitas_ValueChanged(object sender, EventArgs e)
        {
            if (cboIdentitas.SelectedIndex == 0)
            {
                TxtNOKTP1.IsVisible = true;
                TxtNOKTP2.IsVisible = false;
            }
            else
            {
                TxtNOKTP1.IsVisible = false;
                TxtNOKTP2.IsVisible = true;
            }
            if (App.CurrentTableDaftar.IDENTITAS == 1)
            {
                App.CurrentTableDaftar.IDENTITAS = 0;
                cboIdentitas.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// TimeSpan(long) counts ticks, so 1000 is a tenth of a millisecond. Returning false makes
        /// the timer fire once, so the copy runs in a later main-thread timer callback rather than
        /// inside this event.
        /// </summary>
        private void ChkPemegangPolisSama_ValueChanged(object sender, EventArgs e)
        {
            Device.StartTimer(new TimeSpan(1000), () =>
            {
                UpdatePolisDanTertanggung();
                return false;
            });
        }

        /// <summary>
        /// When checked, copies the member's personal, contact and address fields onto the
        /// policy-holder fields and sets DATA_SAMADENGANMEMBER so later KTP edits follow. When
        /// unchecked, the policy fields are left as they are.
        /// </summary>
        protected void UpdatePolisDanTertanggung()
        {
            if (chkPemegangPolisSama.Checked)
            {
                TableDaftar member = this.BindingContext as TableDaftar;
                member.POLISNAMA = member.NAMA;
                member.POLISTMPTLAHIR = member.TEMPATLAHIR;
                member.POLISJK = member.JK;
                member.POLISAGAMA = member.AGAMA;
                member.POLISALAMAT = member.ALAMAT;
                member.POLISALAMAT_KABUPATEN = member.ALAMAT_KABUPATEN;
                member.POLISALAMAT_KECAMATAN = member.ALAMAT_KECAMATAN;
                member.POLISALAMAT_KELURAHAN = member.ALAMAT_KELURAHAN;
                member.POLISALAMAT_KODEPOS = member.ALAMAT_KODEPOS;
                member.POLISALAMAT_RT = member.ALAMAT_RT;
                member.POLISALAMAT_RW = member.ALAMAT_RW;
                member.POLISIDENTITAS = member.IDENTITAS;
                member.POLISNOIDENTITAS = member.NOKTP;
                member.POLISNOHP = member.NOHP;
                member.POLISEMAIL = member.EMAIL;
                member.POLISJK = member.JK;
                member.POLISAGAMA = member.AGAMA;
                member.POLISALAMAT = member.ALAMAT;
                member.POLISNOIDENTITAS = member.NOKTP;
                member.POLISNOHP = member.NOHP;
                member.POLISEMAIL = member.EMAIL;
                member.POLISTGLLAHIR = member.TGLLAHIR;
                member.DATA_SAMADENGANMEMBER = true;
            }
        }

        /// <summary>
        /// Stores the selected relation text, with "Pilih" stored as "-". The catch covers a
        /// missing record.
        /// </summary>
        private void CboHubungan_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                string[] ahliwaris = new string[] { "Anak", "Ayah", "Ibu", "Istri", "Suami", "Saudara Perempuan", "Saudara Laki-Laki", "Kakak Kandung", "Adik Kandung", "Tertanggung", "Diri Sendiri", "Cucu" };
                TableDaftar member = this.BindingContext as TableDaftar;
                member.HUBUNGAN = cboHubungan.SelectedText;
                if (member.HUBUNGAN == "Pilih")
                {
                    member.HUBUNGAN = "-";
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Pushes the record back into the controls. A form with no name in txtNama or POLISNAMA is
        /// treated as fresh: the premium goes to "Pilih" (3), and without NPWP, STATUSPAJAK becomes
        /// 3 with both drop-downs on the placeholder. A filled form with an empty NPWP is shown as
        /// "Tidak Ada", with STATUSPAJAK 2 and the tax controls locked.
        /// </summary>
        public void RefreshPage()
        {
            TableDaftar member = this.BindingContext as TableDaftar;
            if (member != null)
            {
                lblKodeAgen.Text = member.KODEAGEN + " - " + member.NAMAAGEN;
                // Any coverage string other than the two known names selects index 0 ("Pilih").
                cboJenisPertanggungan.SelectedIndex = member.JENISPERTANGGUNGAN == "Unit Link" ? 1 : member.JENISPERTANGGUNGAN == "Gain Protection" ? 2 : 0;
                if (string.IsNullOrEmpty(txtNama.Text) && string.IsNullOrEmpty(member.POLISNAMA))
                {
                    member.PREMI = 3;
                    this.cboPremi.SelectedIndex = 3;
                }

                if (!string.IsNullOrEmpty(member.NPWP))
                {
                    cboNPWPAda.SelectedIndex = 2;
                    if (member.NPWP == "-")
                    {
                        cboStatusPajak.SelectedIndex = 0;
                    }
                }
                else
                {
                    if(string.IsNullOrEmpty(txtNama.Text) && string.IsNullOrEmpty(member.POLISNAMA))
                    {
                        member.STATUSPAJAK = 3;
                        cboStatusPajak.SelectedIndex = 0;
                        cboNPWPAda.SelectedIndex = 0;
                    }
                    else
                    {
                        cboNPWPAda.SelectedIndex = 1;
                        member.STATUSPAJAK = 2;
                        cboStatusPajak.SelectedIndex = 3;
                        txtJumlahTanggung.Text = "0";
                        txtJumlahTanggung.Enabled = false;
                        cboStatusPajak.Enabled = false;
                    }
                }

                // Reverse of the tax handler: STATUSPAJAK 0, 1, 2 and 3 select indexes 1, 2, 3 and
                // 0. Other values, such as the 4 set for NPWP "-", keep the selection made above.
                if (member.STATUSPAJAK == 0)
                {
                    cboStatusPajak.SelectedIndex = 1;
                }
                else if (member.STATUSPAJAK == 1)
                {
                    cboStatusPajak.SelectedIndex = 2;
                }
                else if (member.STATUSPAJAK == 2)
                {
                    cboStatusPajak.SelectedIndex = 3;
                }
                else if (member.STATUSPAJAK == 3)
                {
                    cboStatusPajak.SelectedIndex = 0;
                }
            }
            // Schedules InitPageSubmit once, one second later.
            Device.StartTimer(new TimeSpan(0, 0, 0, 1), InitPageSubmit);
        }

        protected bool InitPageSubmit()
        {
            Task.Run(
                () =>
                {
                    Device.BeginInvokeOnMainThread(
                            () =>
                            {
                            });
                });
            // Returning false stops the timer after this single call.
            return false;
        }

        private void TxtTglLahir_DateChanged(object sender, EventArgs e)
        {
            // A future date is clamped to today before the age is computed. An age under 17 only
            // shows an alert; the chosen date is kept.
            Age umur = new Age(this.txtTglLahir.Date > DateTime.Today ? DateTime.Today : this.txtTglLahir.Date, DateTime.Today);
            if (umur.Years < 17)
            {
                DisplayAlert("Pendaftaran", "Usia anggota 3i-Networks harus 17 Tahun keatas.", "Ok");
            }
        }

        /// <summary>
        /// Mirrors the name into the header label and saves the current premium index onto the
        /// record; a missing record is swallowed by the catch.
        /// </summary>
        private void TxtNama_TextChanged(object sender, EventArgs e)
        {
            lblNamaLengkap.Text = txtNama.Text;
            try
            {
                TableDaftar member = this.BindingContext as TableDaftar;
                if (member == null)
                {
                    member = this.BindingContext as TableDaftar;
                }
                member.PREMI = cboPremi.SelectedIndex;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// GetNama is awaited even for empty text. It never returns null, so result.Result can be
        /// read directly. Empty text or no result clears the referrer name.
        /// </summary>
        private async void TxtKodeReferensi_TextChanged(object sender, EventArgs e)
        {
            var result = await GetNama(txtKodeReferensi.Text);
            if (txtKodeReferensi.Text == "")
            {
                txtNamaReferensi.Text = "";
            }
            else if (result.Result == null)
            {
                txtNamaReferensi.Text = "";
            }
            else if (result.Result != null)
            {
                txtNamaReferensi.Text = result.Result.NamaAgen;
            }
        }

        /// <summary>
        /// Empty text clears the name without a request. A name is shown only when the returned
        /// UserId equals the current text, so a reply for a value typed before the await finished
        /// is not shown. With Status true and a mismatch the label is left unchanged; with Status
        /// false and a mismatch it is cleared.
        /// </summary>
        private async void TxtKodeLeader_TextChanged(object sender, EventArgs e)
        {
            if (txtKodeLeader.Text == "")
            {
                txtNamaLeader.Text = "";
            }
            else
            {
                var result = await GetNama(txtKodeLeader.Text);
                if (result.Status == true)
                {
                    if (result.Result.UserId == txtKodeLeader.Text)
                    {
                        txtNamaLeader.Text = result.Result.NamaAgen;
                    }
                }
                else if (result.Result != null)
                {
                    if (result.Result.UserId == txtKodeLeader.Text)
                    {
                        txtNamaLeader.Text = result.Result.NamaAgen;
                    }
                    else
                    {
                        txtNamaLeader.Text = "";
                    }
                }
                else
                {
                    txtNamaLeader.Text = "";
                }
            }
        }

        /// <summary>
        /// Checks an agent code against the "Valid" service with the current user's token. A null
        /// response is replaced by Status false and Result null, so callers always get a wrapper.
        /// </summary>
        private async Task<BindingLoginViewModel> GetNama(string Kode)
        {
            var req = new EAF.Utils.HttpRequest();
            var result = await req.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User,
                                                     EAF.Utils.HttpRequest.METHOD.GET, "Valid",
                                                     "Token=" + App.CurrentUser.TOKEN + "&UserId=" + Kode,
                                                     typeof(BindingLoginViewModel)) as BindingLoginViewModel;
            if (result != null) return result;
            else return new BindingLoginViewModel() { Status = false, Result = null };
        }

        /// <summary>
        /// Write-only property: assigning an ID selects it, fills the labels and refreshes the
        /// stored JSON copy of the record.
        /// </summary>
        public string NoID
        {
            set
            {
                if (cboNoID.ItemSource.Count > 0)
                { 
                    // Selects the first entry whose text equals the assigned value.
                    cboNoID.SelectedIndex = cboNoID.ItemSource.Where(p => p.Value == value).FirstOrDefault().Key;
                }

                this.lblNoID.Text = cboNoID.SelectedText;
                // The "-" stays unless the starter kit is found locally with STATUS above 2.
                this.lblNoVALain.Text = "-";


                // Looks up the starter kit for the selected ID in the local database table.
                var query = App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.TableStaterKit>().Where(p => p.ID_STATERKIT == this.cboNoID.SelectedText).FirstOrDefault();
                if ( query != null && query.STATUS > 2)
                {
                    var VA_NEW = App.CARDatabase.Connection.Table<LorveBex.Utils.Tables.TableStaterKit>().Where(p => p.ID_STATERKIT == this.cboNoID.SelectedText).FirstOrDefault().NO_VA;
                    // Numbers of 16 or more characters are grouped 5-4-4-rest; for example
                    // "1234567890123456" becomes "12345 6789 0123 456". NoVirtualAccLain uses the
                    // same grouping with "23222" in place of the first five characters. Shorter
                    // numbers are shown unchanged, and NoVirtualAccLain is not set.
                    if (VA_NEW.Length >= 16)
                    {
                        NoVirtualAccLain = "23222 " + VA_NEW.Substring(5, 4) + " " + VA_NEW.Substring(9, 4) + " " + VA_NEW.Substring(13);
                        VA_NEW = VA_NEW.Substring(0, 5) + " " + VA_NEW.Substring(5, 4) + " " + VA_NEW.Substring(9, 4) + " " + VA_NEW.Substring(13);
                    }
                    this.lblNoID.Text = this.cboNoID.SelectedText;
                    this.lblNoVALain.Text = VA_NEW;
                }
                // Runs on every assignment, whatever the lookup found, storing a JSON copy of
                // App.CurrentTableDaftar in App.TableDaftarOld.
                App.TableDaftarOld = JsonConvert.SerializeObject(App.CurrentTableDaftar);
            }
        }
    }
}
