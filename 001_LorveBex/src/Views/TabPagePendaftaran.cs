/*
 * Builds a four-tab registration screen around one TableDaftar row. When the user taps "Simpan",
 * it checks that row, fills in the copied fields and sends the row to the server as a draft. The
 * constructor loads or inserts the row for App.CurrentIDStaterKit, stores it in
 * App.CurrentTableDaftar and binds the page to it, so every tab edits the same shared object.
 * Submit reads that object and shows an alert for each failed check while carrying on to the next
 * one. It then copies member data to the policy holder, policy holder data to the insured, and the
 * correspondence address to the delivery address, as the flags ask. Only when every check passed
 * is the row saved locally and posted to the "Draft" endpoint, without its binary fields, with a
 * retry path that resends with Overwrite set to "1".
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace LorveBex.Views
{
	public partial class TabPagePendaftaran : TabbedPage
	{
	    /// <summary>
	    /// The registration tabs, kept in App.FormPendaftaran (0 Network, 1 SPAJ, 2 Dokumen,
	    /// 3 Lampiran) where the list pages and the beneficiary form reach them; "Simpan" submits
	    /// the draft.
	    /// </summary>
	    public TabPagePendaftaran()
	    {
	        // The record is looked up and assigned before the tab forms are created. Submit later
	        // works on App.CurrentTableDaftar rather than on BindingContext, so the two must stay
	        // the same object.
	        Title = "Pendaftaran";
	        // The registration of the kit the caller chose (App.CurrentIDStaterKit); a kit without one gets a new row.
	        App.CurrentTableDaftar = App.CARDatabase.Connection.Table<TableDaftar>().Where(p => p.IDSTATERKIT == App.CurrentIDStaterKit).FirstOrDefault();
	        // A new row takes the kit id as its NOSPAJ too and starts with empty strings for
	        // NOKTP, EMAIL and NPWP, so Submit sees "" rather than null for them. The assignment
	        // inside Insert makes the inserted object the one kept in App.CurrentTableDaftar.
	        if (App.CurrentTableDaftar == null)
	            App.CARDatabase.Connection.Insert(App.CurrentTableDaftar = new TableDaftar { IDSTATERKIT = App.CurrentIDStaterKit, NOSPAJ = App.CurrentIDStaterKit, NOKTP = "", EMAIL = "", NPWP = "", TGLINPUT = DateTime.Now });
	        // Xamarin.Forms passes this BindingContext on to the child pages unless they set their
	        // own, so the tabs and Submit share one record.
	        BindingContext = App.CurrentTableDaftar;
	        // Every slot of App.FormPendaftaran is replaced with a fresh form each time this page
	        // is built, so forms from an earlier build are no longer held in the array.
	        App.FormPendaftaran[0] = new FormFormulirNetwork { Title = "Network" };
	        App.FormPendaftaran[1] = new FormFormulirSPAJ(false) { Title = "SPAJ" };
	        App.FormPendaftaran[2] = new FormFormulirDokumen { Title = "Dokumen" };
	        App.FormPendaftaran[3] = new FormFormulirLampiran { Title = "Lampiran" };
	        // Tabs appear in array order, so the index used for each form also sets its tab
	        // position.
	        foreach (var page in App.FormPendaftaran)
	            Children.Add(page);
	        // The Network tab's bank and province lists and the record's values back in its drop-downs; the Dokumen tab shows
	        // the record's documents (and the tax part the Network tab's NPWP asks for) each time it appears.
	        var network = (FormFormulirNetwork)App.FormPendaftaran[0];
	        network.cariKategoriBank();
	        // The task returned by cariPropinsi is discarded, not awaited, so RefreshPage below
	        // can run before the province load finishes.
	        _ = network.cariPropinsi();
	        network.RefreshPage();
	        // The sender is the Dokumen form the handler is attached to, so the cast always holds.
	        App.FormPendaftaran[2].Appearing += (s, e) => ((FormFormulirDokumen)s).RefreshPage();
	        // The command awaits Submit but ignores the bool it returns.
	        ToolbarItems.Add(new ToolbarItem { Text = "Simpan", Order = ToolbarItemOrder.Primary, Command = new Command(async () => await Submit()) });
	    }

	    /// <summary>
	    /// Returns true only when every check passes and the server reply takes a success path. A
	    /// failed check, a server rejection or a declined overwrite gives false. Checks never stop
	    /// early: result is set to false and the next check still runs, so the user may see several
	    /// alerts in a row. The copy steps after the checks change the record in memory whatever
	    /// the outcome, but the row is written to the database only inside the result block.
	    /// </summary>
	    public async Task<bool> Submit()
	    {
	        var result = true;

	        // model and App.CurrentTableDaftar are the same object; the checks use one name and
	        // the copy steps use the other.
	        var model = App.CurrentTableDaftar;
	        var now = DateTime.Now.Year;
	        var yearMemberBorn = Convert.ToDateTime(model.TGLLAHIR).Year;
	        var yearInsuredBorn = DateTime.Now.Year;
	        var tertanggungBorn = Convert.ToDateTime(model.TERTANGGUNGTGLLAHIR).Year;
	        var yearPolisBorn = DateTime.Now.Year;
	        var polisBorn = Convert.ToDateTime(model.POLISTGLLAHIR).Year;
	        // A null NOKTP is split as an empty string, so the checks below report it.
	        var splitaa = (model.NOKTP ?? "").Split('\n');
	        // GetUpperBound(0) equals the number of '\n' separators. "123" gives 0, while "12\n34"
	        // gives 1, which triggers the identity enter alert further down. A lone '\r' is not
	        // counted.
	        int totalsplitaa = splitaa.GetUpperBound(0);
	        // cek gates the email chain. Once an email check fails it is 1, and the later format,
	        // confirmation and match checks are skipped, so only the first email problem is
	        // reported.
	        int cek = 0;

	        // These two adjustments change the record before any check runs and stay in it even
	        // when a check fails. They reach the database only if the whole submit goes ahead.
	        if (model.HUBUNGAN_INT == 11)
	        {
	            model.HUBUNGAN_INT = 12;
	        }

	        if (model.MASAPREMI == "0")
	        {
	            model.MASAPREMI = "5";
	        }

	        #region Pengecekan Huruf Enter

	        // The same shape is repeated for TEMPATLAHIR, NAMAREKENING and AHLIWARIS. A null,
	        // empty or whitespace-only value gives the "harus diisi" alert; otherwise the first
	        // '\n' or '\r' gives one enter alert.
	        if (string.IsNullOrEmpty(model.NAMA))
	        {
	            await DisplayAlert("Pendaftaran Network", "Nama harus diisi", "Ok");
	            result = false;
	        }
            else
            {
                // IsNullOrWhiteSpace catches a value such as "   " that passed the empty test, so
                // it is reported as missing too.
                if (!string.IsNullOrWhiteSpace(model.NAMA))
                {
                    cek = 0;
                    var charList3 = model.NAMA.ToCharArray();
                    foreach (var item3 in charList3)
                    {
                        // The scan stops at the first line break, so "A\nB\nC" gives a single
                        // alert.
                        if (item3 == '\n' || item3 == '\r')
                        {
                            await DisplayAlert("Pendaftaran Network", "Nama tidak boleh terdapat karakter enter", "Ok");
                            result = false;
                            // Any cek value set by the name checks is cleared before the email
                            // chain, so it has no effect on it.
                            cek = 1;
                            break;
                        }
                    }
                }
                else
                {
                    await DisplayAlert("Pendaftaran Network", "Nama harus diisi", "Ok");
                    result = false;
                }
            }

            if (string.IsNullOrEmpty(model.TEMPATLAHIR))
            {
                await DisplayAlert("Pendaftaran Network", "Tempat Lahir harus diisi", "Ok");
                result = false;
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(model.TEMPATLAHIR))
                {
                    cek = 0;
                    var charList3 = model.TEMPATLAHIR.ToCharArray();
                    foreach (var item3 in charList3)
                    {
                        if (item3 == '\n' || item3 == '\r')
                        {
                            await DisplayAlert("Pendaftaran Network", "Tempat Lahir tidak boleh terdapat karakter enter", "Ok");
                            result = false;
                            cek = 1;
                            break;
                        }
                    }
                }
                else
                {
                    await DisplayAlert("Pendaftaran Network", "Tempat Lahir harus diisi", "Ok");
                    result = false;
                }

            }

            if (string.IsNullOrEmpty(model.NAMAREKENING))
            {
                await DisplayAlert("Pendaftaran Network", "Nama Rekening harus diisi", "Ok");
                result = false;
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(model.NAMAREKENING))
                {
                    cek = 0;
                    var charList3 = model.NAMAREKENING.ToCharArray();
                    foreach (var item3 in charList3)
                    {
                        if (item3 == '\n' || item3 == '\r')
                        {
                            await DisplayAlert("Pendaftaran Network", "Nama Rekening tidak boleh terdapat karakter enter", "Ok");
                            result = false;
                            cek = 1;
                            break;
                        }
                    }
                }
                else
                {
                    await DisplayAlert("Pendaftaran Network", "Nama Rekening harus diisi", "Ok");
                    result = false;
                }

            }

            // Resetting cek here starts the email chain clean, whatever the name, birthplace and
            // account checks set.
            cek = 0;
            if (string.IsNullOrEmpty(model.EMAIL))
            {
                // An empty EMAIL sets cek, so no format, confirmation or match check follows for
                // it in this submit.
                await DisplayAlert("Pendaftaran Network", $"{"Email"} harus diisi!", "Ok");
                result = false;
                cek = 1;
            }
            else
            {
                if (!string.IsNullOrEmpty(model.EMAIL))
                {
                    if (!string.IsNullOrWhiteSpace(model.EMAIL))
                    {
                        cek = 0;
                        var charList3 = model.EMAIL.ToCharArray();
                        foreach (var item3 in charList3)
                        {
                            if (item3 == '\n' || item3 == '\r')
                            {
                                await DisplayAlert("Pendaftaran Network", "Email tidak boleh terdapat karakter enter", "Ok");
                                result = false;
                                cek = 1;
                                break;
                            }
                        }
                    }
                    else
                    {
                        await DisplayAlert("Pendaftaran Network", $"{"Email"} harus diisi!", "Ok");
                        result = false;
                        cek = 1;
                    }
                }
            }

            // A null EMAIL is matched as an empty string, and this runs even when the
            // empty-email branch above has already failed.
            bool emailValid = Regex.IsMatch(model.EMAIL ?? "", @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
	        if (cek == 0)
	        {
	            if (!emailValid)
	            {
	                await DisplayAlert("Pendaftaran Network","Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)","Ok");
	                result = false;
	                cek = 1;
	            }
	            else
	            {
	                if (model.EMAIL.Contains("`") || model.EMAIL.Contains("!") || model.EMAIL.Contains("#") ||
	                    model.EMAIL.Contains("$") || model.EMAIL.Contains("%"))
	                {
	                    await DisplayAlert("Pendaftaran Network",
	                        "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)",
	                        "Ok");
	                    result = false;
	                    cek = 1;
	                }
	                else
	                {
	                    if (model.EMAIL.Contains("^") || model.EMAIL.Contains("&") || model.EMAIL.Contains("*") ||
	                        model.EMAIL.Contains("(") || model.EMAIL.Contains(")"))
	                    {
	                        await DisplayAlert("Pendaftaran Network",
	                            "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)",
	                            "Ok");
	                        result = false;
	                        cek = 1;
	                    }
	                    else
	                    {
	                        if (model.EMAIL.Contains("-") || model.EMAIL.Contains("+") || model.EMAIL.Contains("=") ||
	                            model.EMAIL.Contains("~") || model.EMAIL.Contains("|"))
	                        {
	                            await DisplayAlert("Pendaftaran Network",
	                                "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)",
	                                "Ok");
	                            result = false;
	                            cek = 1;
	                        }
	                        else
	                        {
	                            if (model.EMAIL.Contains("{") || model.EMAIL.Contains("}") || model.EMAIL.Contains("[") ||
	                                model.EMAIL.Contains("]") || model.EMAIL.Contains(">"))
	                            {
	                                await DisplayAlert("Pendaftaran Network",
	                                    "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)",
	                                    "Ok");
	                                result = false;
	                                cek = 1;
	                            }
	                            else
	                            {
	                                if (model.EMAIL.Contains(":") || model.EMAIL.Contains(";") || model.EMAIL.Contains("'") ||
	                                    model.EMAIL.Contains("<") || model.EMAIL.Contains(","))
	                                {
	                                    await DisplayAlert("Pendaftaran Network",
	                                        "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)",
	                                        "Ok");
	                                    result = false;
	                                    cek = 1;
	                                }
	                                else
	                                {
	                                    if (model.EMAIL.Contains("?") || model.EMAIL.Contains("/"))
	                                    {
	                                        await DisplayAlert("Pendaftaran Network",
	                                            "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)",
	                                            "Ok");
	                                        result = false;
	                                        cek = 1;
	                                    }
	                                    else
	                                    {
	                                        // The upper bound after splitting on '@' equals the
	                                        // number of '@' signs. "a@b" gives 1 and passes, while
	                                        // "a@b@c" gives 2 and is reported.
	                                        var splitCheck = model.EMAIL.Split('@');
	                                        int totalSplitCheck = splitCheck.GetUpperBound(0);
	                                        if (totalSplitCheck > 1)
	                                        {
	                                            await DisplayAlert("Pendaftaran Network",
	                                                "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)",
	                                                "Ok");
	                                            result = false;
	                                            cek = 1;
	                                        }
	                                    }
	                                }
	                            }
	                        }
	                    }
	                }
	            }
            }

	        // The confirmation checks run only while cek is still 0, meaning the email itself
	        // passed. Otherwise the user sees no confirmation alert until the email is corrected.
	        if (string.IsNullOrEmpty(model.EMAIL_KONFIRM) && cek == 0)
	        {
	            await DisplayAlert("Pendaftaran Network", $"{"Konfirmasi Email"} harus diisi!", "Ok");
	            result = false;
	            cek = 1;
	        }
            if (!string.IsNullOrEmpty(model.EMAIL_KONFIRM) && cek == 0)
            {
                if (!string.IsNullOrWhiteSpace(model.EMAIL_KONFIRM))
                {
                    cek = 0;
                    var charList3 = model.EMAIL_KONFIRM.ToCharArray();
                    foreach (var item3 in charList3)
                    {
                        if (item3 == '\n' || item3 == '\r')
                        {
                            await DisplayAlert("Pendaftaran Network", "Email Konfirmasi tidak boleh terdapat karakter enter", "Ok");
                            result = false;
                            cek = 1;
                            break;
                        }
                    }
                }
                else
                {
                    await DisplayAlert("Pendaftaran Network", $"{"Konfirmasi Email"} harus diisi!", "Ok");
                    result = false;
                    cek = 1;
                }
            }

            if (model.EMAIL != model.EMAIL_KONFIRM && cek == 0)
	        {
	            await DisplayAlert("Pendaftaran Network", "Konfirmasi Email harus sama dengan Email", "Ok");
	            result = false;
	            cek = 1;
	        }

	        // The beneficiary field follows the same rules as the name. The cek reset inside it
	        // comes after every email check has already used the flag.
	        if (string.IsNullOrEmpty(model.AHLIWARIS))
	        {
	            await DisplayAlert("Pendaftaran Network", "Ahli Waris harus diisi", "Ok");
	            result = false;
	        }
            else
            {
                if (!string.IsNullOrWhiteSpace(model.AHLIWARIS))
                {
                    cek = 0;
                    var charList3 = model.AHLIWARIS.ToCharArray();
                    foreach (var item3 in charList3)
                    {
                        if (item3 == '\n' || item3 == '\r')
                        {
                            await DisplayAlert("Pendaftaran Network", "Ahli Waris tidak boleh terdapat karakter enter", "Ok");
                            result = false;
                            cek = 1;
                            break;
                        }
                    }
                }
                else
                {
                    await DisplayAlert("Pendaftaran Network", "Ahli Waris harus diisi", "Ok");
                    result = false;
                }

            }

	        // IsNullOrWhiteSpace catches a null, empty or all-space NOKTP, and each gets the
	        // spacing message rather than a missing message. A value with an inner space, such as
	        // "12 34", is caught by Contains.
	        if (string.IsNullOrWhiteSpace(model.NOKTP) || model.NOKTP.Contains(" "))
	        {
	            await DisplayAlert("Pendaftaran Network", "No Identitas tidak boleh ada spasi", "Ok");
	            result = false;
	        }

	        // Uses the separator count taken at the start of Submit. "12\n34" gives 1 and this
	        // alert, though the same value passes the space test above.
	        if (totalsplitaa > 0)
	        {
	            await DisplayAlert("Pendaftaran Network", "No Identitas tidak boleh ada enter", "Ok");
	            result = false;
	        }

            // A null or empty NPWP means no NPWP given.
            if (!string.IsNullOrEmpty(model.NPWP) && model.NPWP.Length != 16)
	        {
	            // Only the length is compared, so any 16 characters pass this test.
	            await DisplayAlert("Pendaftaran Network", "No NPWP harus 16 digit", "Ok");
	            result = false;
	        }

	        // Plain equality with "" treats null apart from empty. A null NPWP counts as given
	        // here, and only a NAMANPWP that is exactly "" gives the alert.
	        if (model.NPWP != "" && model.NAMANPWP == "")
	        {
	            await DisplayAlert("Pendaftaran Network", "Nama NPWP harus diisi", "Ok");
	            result = false;
	        }

            // With STATUSPAJAK 0 or 1, the dependants count may be at most 3, so 4 gives the
            // alert. Other STATUSPAJAK values put no limit on it here.
            if (model.JUMLAHTANGGUNG > 3 && (model.STATUSPAJAK == 0 || model.STATUSPAJAK == 1))
            {
                await DisplayAlert("Pendaftaran Network", "Jumlah tanggungan maksimal 3.", "Ok");
                result = false;
            }

            // The value "Pilih : " in BANK_CODE counts as no bank chosen.
            if (model.BANK_CODE == "Pilih : ")
            {
                await DisplayAlert("Pendaftaran Network", "Bank harus diisi.", "Ok");
                result = false;
            }

	        // A STATUSPAJAK of 3 counts as no tax status chosen, as the alert it gives shows.
	        if (model.STATUSPAJAK == 3)
	        {
	            await DisplayAlert("Pendaftaran Network", "Status Pajak (PTKP) harus dipilih", "Ok");
	            result = false;
	        }

	        // NOKTP is compared with POLISNOIDENTITAS before the copy step below, which overwrites
	        // POLISNOIDENTITAS with NOKTP when DATA_SAMADENGANMEMBER is set. The check is skipped
	        // when that flag is set, since the copy makes them equal.
	        if (model.DATA_SAMADENGANMEMBER != true && model.NOKTP != model.POLISNOIDENTITAS)
	        {
	            await DisplayAlert("Pendaftaran Network", "No Identitas pemegang bisnis harus sama dengan no identitas pemegang polis", "Ok");
	            result = false;
	        }

            #endregion

            // The copy steps run after the checks whatever their result, so they change the
            // in-memory record even when Submit then returns false without saving. Order matters:
            // member data goes to the policy holder first, so the insured copy can chain member,
            // policy holder, insured when both flags are set.
            if (App.CurrentTableDaftar.DATA_SAMADENGANMEMBER == true)
            {
                App.CurrentTableDaftar.POLISNAMA = App.CurrentTableDaftar.NAMA;
                App.CurrentTableDaftar.POLISTMPTLAHIR = App.CurrentTableDaftar.TEMPATLAHIR;
                App.CurrentTableDaftar.POLISJK = App.CurrentTableDaftar.JK;
                // A JK other than 0 or 1 leaves POLISJK_CODE as it was, while POLISJK still takes
                // the raw value.
                if (App.CurrentTableDaftar.JK == 0)
                    App.CurrentTableDaftar.POLISJK_CODE = "M";
                else if (App.CurrentTableDaftar.JK == 1)
                    App.CurrentTableDaftar.POLISJK_CODE = "F";
                // IDENTITAS 0, 1 and 2 map to the codes KTP, SIM and PAS. Any other value leaves
                // POLISIDENTITAS and its code unchanged.
                if (App.CurrentTableDaftar.IDENTITAS == 0)
                {
                    App.CurrentTableDaftar.POLISIDENTITAS = 0;
                    App.CurrentTableDaftar.POLISIDENTITAS_CODE = "KTP";
                }
                if (App.CurrentTableDaftar.IDENTITAS == 1)
                {
                    App.CurrentTableDaftar.POLISIDENTITAS = 1;
                    App.CurrentTableDaftar.POLISIDENTITAS_CODE = "SIM";
                }
                if (App.CurrentTableDaftar.IDENTITAS == 2)
                {
                    App.CurrentTableDaftar.POLISIDENTITAS = 2;
                    App.CurrentTableDaftar.POLISIDENTITAS_CODE = "PAS";
                }
                App.CurrentTableDaftar.POLISNOIDENTITAS = App.CurrentTableDaftar.NOKTP;
                App.CurrentTableDaftar.POLISTGLLAHIR = App.CurrentTableDaftar.TGLLAHIR;
                App.CurrentTableDaftar.POLISAGAMA = App.CurrentTableDaftar.AGAMA;
                App.CurrentTableDaftar.POLISAGAMA_CODE = App.CurrentTableDaftar.AGAMA_CODE;
                App.CurrentTableDaftar.POLISALAMAT = App.CurrentTableDaftar.ALAMAT;
                App.CurrentTableDaftar.POLISNOHP = App.CurrentTableDaftar.NOHP;
                App.CurrentTableDaftar.POLISEMAIL = App.CurrentTableDaftar.EMAIL;
                App.CurrentTableDaftar.EMAIL_POLIS_KONFIRM = App.CurrentTableDaftar.EMAIL_KONFIRM;
                App.CurrentTableDaftar.POLISALAMAT_KABUPATEN = App.CurrentTableDaftar.ALAMAT_KABUPATEN;
                App.CurrentTableDaftar.POLISALAMAT_KECAMATAN = App.CurrentTableDaftar.ALAMAT_KECAMATAN;
                App.CurrentTableDaftar.POLISALAMAT_KELURAHAN = App.CurrentTableDaftar.ALAMAT_KELURAHAN;
                App.CurrentTableDaftar.POLISALAMAT_KODEPOS = App.CurrentTableDaftar.ALAMAT_KODEPOS;
                App.CurrentTableDaftar.POLISALAMAT_RT = App.CurrentTableDaftar.ALAMAT_RT;
                App.CurrentTableDaftar.POLISALAMAT_RW = App.CurrentTableDaftar.ALAMAT_RW;
                // Both the image field and its URL are copied, so the policy holder's identity
                // document becomes the member's.
                App.CurrentTableDaftar.BINARY_KTP_POLIS = App.CurrentTableDaftar.BINARY_KTP;
                App.CurrentTableDaftar.BINARY_KTP_POLIS_URL = App.CurrentTableDaftar.BINARY_KTP_URL;

                App.CurrentTableDaftar.POLISALAMAT_KABUPATEN_CODE = App.CurrentTableDaftar.ALAMAT_KABUPATEN_CODE;
                App.CurrentTableDaftar.POLISALAMAT_KECAMATAN_CODE = App.CurrentTableDaftar.ALAMAT_KECAMATAN_CODE;
                App.CurrentTableDaftar.POLISALAMAT_KELURAHAN_CODE = App.CurrentTableDaftar.ALAMAT_KELURAHAN_CODE;
                App.CurrentTableDaftar.POLISALAMAT_PROPINSI = App.CurrentTableDaftar.ALAMAT_PROPINSI;
                App.CurrentTableDaftar.POLISALAMAT_PROPINSI_CODE = App.CurrentTableDaftar.ALAMAT_PROPINSI_CODE;

                // The correspondence address is filled from the policy holder address set just
                // above. Because this test sits inside the member block, it also needs
                // DATA_SAMADENGANMEMBER to be true.
                if (App.CurrentTableDaftar.DATA_POLISKORESPONDENSISAMADENGANKTP)
                {
                    App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSI = App.CurrentTableDaftar.POLISALAMAT;
                    App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIKABUPATEN = App.CurrentTableDaftar.POLISALAMAT_KABUPATEN;
                    App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIKECAMATAN = App.CurrentTableDaftar.POLISALAMAT_KECAMATAN;
                    App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIKELURAHAN = App.CurrentTableDaftar.POLISALAMAT_KELURAHAN;
                    App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIKODEPOS = App.CurrentTableDaftar.POLISALAMAT_KODEPOS;
                    App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIRT = App.CurrentTableDaftar.POLISALAMAT_RT;
                    App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIRW = App.CurrentTableDaftar.POLISALAMAT_RW;
                    App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIKABUPATEN_CODE = App.CurrentTableDaftar.POLISALAMAT_KABUPATEN_CODE;
                    App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIKECAMATAN_CODE = App.CurrentTableDaftar.POLISALAMAT_KECAMATAN_CODE;
                    App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIKELURAHAN_CODE = App.CurrentTableDaftar.POLISALAMAT_KELURAHAN_CODE;
                    App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIPROPINSI = App.CurrentTableDaftar.POLISALAMAT_PROPINSI;
                    App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIPROPINSI_CODE = App.CurrentTableDaftar.POLISALAMAT_PROPINSI_CODE;
                }

            }
            // Reads the POLIS fields as they stand after the block above. With
            // DATA_SAMADENGANMEMBER also set, the insured gets the member's data; without it, the
            // insured gets whatever was entered for the policy holder.
            if (App.CurrentTableDaftar.POLISSAMADENGANTERTANGGUNG == true)
            {
                App.CurrentTableDaftar.TERTANGGUNGNAMA = App.CurrentTableDaftar.POLISNAMA;
                App.CurrentTableDaftar.TERTANGGUNGTMPTLAHIR = App.CurrentTableDaftar.POLISTMPTLAHIR;
                App.CurrentTableDaftar.TERTANGGUNGJK = App.CurrentTableDaftar.POLISJK;
                App.CurrentTableDaftar.TERTANGGUNGJK_CODE = App.CurrentTableDaftar.POLISJK_CODE;
                App.CurrentTableDaftar.TERTANGGUNGIDENTITAS = App.CurrentTableDaftar.POLISIDENTITAS;
                App.CurrentTableDaftar.TERTANGGUNGIDENTITAS_CODE = App.CurrentTableDaftar.POLISIDENTITAS_CODE;
                App.CurrentTableDaftar.TERTANGGUNGNOIDENTITAS = App.CurrentTableDaftar.POLISNOIDENTITAS;
                App.CurrentTableDaftar.TERTANGGUNGTGLLAHIR = App.CurrentTableDaftar.POLISTGLLAHIR;
                App.CurrentTableDaftar.TERTANGGUNGAGAMA = App.CurrentTableDaftar.POLISAGAMA;
                App.CurrentTableDaftar.TERTANGGUNGAGAMA_CODE = App.CurrentTableDaftar.POLISAGAMA_CODE;
                App.CurrentTableDaftar.TERTANGGUNGALAMAT = App.CurrentTableDaftar.POLISALAMAT;
                App.CurrentTableDaftar.TERTANGGUNGNOHP = App.CurrentTableDaftar.POLISNOHP;
                App.CurrentTableDaftar.TERTANGGUNGEMAIL = App.CurrentTableDaftar.POLISEMAIL;
                App.CurrentTableDaftar.TERTANGGUNGALAMAT_KABUPATEN = App.CurrentTableDaftar.POLISALAMAT_KABUPATEN;
                App.CurrentTableDaftar.TERTANGGUNGALAMAT_KECAMATAN = App.CurrentTableDaftar.POLISALAMAT_KECAMATAN;
                App.CurrentTableDaftar.TERTANGGUNGALAMAT_KELURAHAN = App.CurrentTableDaftar.POLISALAMAT_KELURAHAN;
                App.CurrentTableDaftar.TERTANGGUNGALAMAT_KODEPOS = App.CurrentTableDaftar.POLISALAMAT_KODEPOS;
                App.CurrentTableDaftar.TERTANGGUNGALAMAT_RT = App.CurrentTableDaftar.POLISALAMAT_RT;
                App.CurrentTableDaftar.TERTANGGUNGALAMAT_RW = App.CurrentTableDaftar.POLISALAMAT_RW;
                // The insured's identity image is kept in the BINARY_KTP_PENANGGUNG fields and
                // taken from the policy holder's.
                App.CurrentTableDaftar.BINARY_KTP_PENANGGUNG = App.CurrentTableDaftar.BINARY_KTP_POLIS;
                App.CurrentTableDaftar.BINARY_KTP_PENANGGUNG_URL = App.CurrentTableDaftar.BINARY_KTP_POLIS_URL;
                App.CurrentTableDaftar.TERTANGGUNGALAMAT_KABUPATEN_CODE = App.CurrentTableDaftar.POLISALAMAT_KABUPATEN_CODE;
                App.CurrentTableDaftar.TERTANGGUNGALAMAT_KECAMATAN_CODE = App.CurrentTableDaftar.POLISALAMAT_KECAMATAN_CODE;
                App.CurrentTableDaftar.TERTANGGUNGALAMAT_KELURAHAN_CODE = App.CurrentTableDaftar.POLISALAMAT_KELURAHAN_CODE;
                App.CurrentTableDaftar.TERTANGGUNGALAMAT_PROPINSI = App.CurrentTableDaftar.POLISALAMAT_PROPINSI;
                App.CurrentTableDaftar.TERTANGGUNGALAMAT_PROPINSI_CODE = App.CurrentTableDaftar.POLISALAMAT_PROPINSI_CODE;

                // As with the policy holder, the insured's correspondence copy happens only inside
                // its own flag's block.
                if (App.CurrentTableDaftar.DATA_TERTANGGUNGKORESPONDENSISAMADENGANKTP)
                {
                    App.CurrentTableDaftar.TERTANGGUNGALAMAT_KORESPONDENSI = App.CurrentTableDaftar.TERTANGGUNGALAMAT;
                    App.CurrentTableDaftar.TERTANGGUNGALAMAT_KORESPONDENSIKABUPATEN = App.CurrentTableDaftar.TERTANGGUNGALAMAT_KABUPATEN;
                    App.CurrentTableDaftar.TERTANGGUNGALAMAT_KORESPONDENSIKECAMATAN = App.CurrentTableDaftar.TERTANGGUNGALAMAT_KECAMATAN;
                    App.CurrentTableDaftar.TERTANGGUNGALAMAT_KORESPONDENSIKELURAHAN = App.CurrentTableDaftar.TERTANGGUNGALAMAT_KELURAHAN;
                    App.CurrentTableDaftar.TERTANGGUNGALAMAT_KORESPONDENSIKODEPOS = App.CurrentTableDaftar.TERTANGGUNGALAMAT_KODEPOS;
                    App.CurrentTableDaftar.TERTANGGUNGALAMAT_KORESPONDENSIRT = App.CurrentTableDaftar.TERTANGGUNGALAMAT_RT;
                    App.CurrentTableDaftar.TERTANGGUNGALAMAT_KORESPONDENSIRW = App.CurrentTableDaftar.TERTANGGUNGALAMAT_RW;
                    App.CurrentTableDaftar.TERTANGGUNGALAMAT_KORESPONDENSIKABUPATEN_CODE = App.CurrentTableDaftar.TERTANGGUNGALAMAT_KABUPATEN_CODE;
                    App.CurrentTableDaftar.TERTANGGUNGALAMAT_KORESPONDENSIKECAMATAN_CODE = App.CurrentTableDaftar.TERTANGGUNGALAMAT_KECAMATAN_CODE;
                    App.CurrentTableDaftar.TERTANGGUNGALAMAT_KORESPONDENSIKELURAHAN_CODE = App.CurrentTableDaftar.TERTANGGUNGALAMAT_KELURAHAN_CODE;
                    App.CurrentTableDaftar.TERTANGGUNGALAMAT_KORESPONDENSIPROPINSI = App.CurrentTableDaftar.TERTANGGUNGALAMAT_PROPINSI;
                    App.CurrentTableDaftar.TERTANGGUNGALAMAT_KORESPONDENSIPROPINSI_CODE = App.CurrentTableDaftar.TERTANGGUNGALAMAT_PROPINSI_CODE;
                }

            }
            // A POLISALAMATPENGIRIMAN of 3 fills the delivery fields from the policy holder's
            // correspondence address, which the first block may just have set, so this step must
            // stay after it. The recipient name is the policy holder's name.
            if(App.CurrentTableDaftar.POLISALAMATPENGIRIMAN == 3)
            {
                App.CurrentTableDaftar.ALAMATKIRIMPOLIS = App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSI;
                App.CurrentTableDaftar.RTKIRIMPOLIS = App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIRT;
                App.CurrentTableDaftar.RWKIRIMPOLIS = App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIRW;
                App.CurrentTableDaftar.KELURAHANKIRIMPOLIS = App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIKELURAHAN;
                App.CurrentTableDaftar.KECAMATANKIRIMPOLIS = App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIKECAMATAN;
                App.CurrentTableDaftar.KABUPATENKIRIMPOLIS = App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIKABUPATEN;
                App.CurrentTableDaftar.KODEPOSKIRIMPOLIS = App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIKODEPOS;
                App.CurrentTableDaftar.PROPINSIKIRIMPOLIS = App.CurrentTableDaftar.POLISALAMAT_KORESPONDENSIPROPINSI;
                App.CurrentTableDaftar.NAMAKIRIMPOLIS = App.CurrentTableDaftar.POLISNAMA;

            }
            // Nothing is saved or sent unless every check passed. The dialog shown here is hidden
            // only after the server loop ends.
            if (result)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                // The row is written locally before the server call, so the local copy keeps the
                // edits even if the server rejects the draft.
                App.CARDatabase.Connection.Update(App.CurrentTableDaftar);

                #region Staterkit
                // The stater kit row is found by the record's kit id so that its STATUS can be set
                // to 2 after a success.
                var staterKitData =
                    App.CARDatabase.Connection.Table<TableStaterKit>()
                        .Where(p => p.ID_STATERKIT == App.CurrentTableDaftar.IDSTATERKIT)
                        .FirstOrDefault();
                #endregion
                var encode = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(App.CurrentTableDaftar)));
                // A JSON round trip gives a separate TableDaftar. Blanking its thirteen BINARY_
                // fields therefore leaves the images in App.CurrentTableDaftar, which is saved
                // again on success. The _URL fields are not cleared and are sent.
                var submitData = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(App.CurrentTableDaftar), typeof(TableDaftar)) as TableDaftar;
                submitData.BINARY_AKTE_LAHIR = "";
                submitData.BINARY_KK_TERTANGGUNG = "";
                submitData.BINARY_KTP = "";
                submitData.BINARY_KTP_PENANGGUNG = "";
                submitData.BINARY_KTP_POLIS = "";
                submitData.BINARY_PERSETUJUAN = "";
                submitData.BINARY_TRANSFER_PREMI = "";
                submitData.BINARY_DOKUMEN_LAIN = "";
                submitData.BINARY_DOKUMEN_FORM = "";
                submitData.BINARY_NPWP = "";
                submitData.BINARY_TABUNGAN = "";
                submitData.BINARY_KK_PAJAK = "";
                submitData.BINARY_SK_PAJAK = "";
                // Data carries the trimmed copy as JSON, UTF-8 encoded and then base64, so it
                // travels as one form field.
                encode = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(submitData)));
                // Overwrite must stay the last entry, because the retry path removes the last item
                // and appends Overwrite "1" in its place.
                var submitParameterContent = new List<KeyValuePair<string, string>>
                {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentTableDaftar.IDSTATERKIT),
                        new KeyValuePair<string, string>("Data", encode),
                        new KeyValuePair<string, string>("App" , "1"),
                        new KeyValuePair<string, string>("Overwrite", "0")
                };
                // The loop repeats only through the continue, as long as the server answers Error
                // 3 and the user chooses Simpan. Every other path reaches the break.
                while (true)
                {
                    // result is reset on each pass, because the retry path set it false before
                    // continuing.
                    result = true;
                    // The content is rebuilt from the list on each pass, so a retry sends
                    // Overwrite "1".
                    var submitContent = new FormUrlEncodedContent(submitParameterContent);
                    // The reply is tested with is, so a null or any object other than
                    // SubmitViewModel goes to the final else branch.
                    var status = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, "Draft", submitContent, typeof(Models.SubmitViewModel));
                    if (status is Models.SubmitViewModel)
                    {
                        var aux = (status as Models.SubmitViewModel);
                        if (aux.Status)
                        {
                            // Status true with an Error above 0 is still a failure; only Error 0
                            // reaches the success path.
                            if (aux.Error > 0)
                            {
                                // Error 3 with the user choosing "Batal" sets result false and
                                // shows no further message.
                                if (aux.Error == 3)
                                {
                                    // DisplayAlert returns true for "Simpan" and false for
                                    // "Batal".
                                    var confirm = await DisplayAlert("Pendaftaran", "Data sudah berubah, apakah anda ingin simpan dengan data ini ?", "Simpan", "Batal");
                                    if (confirm)
                                    {
                                        // Overwrite "0" is removed and Overwrite "1" is added, so
                                        // the next pass asks the server to accept this data over
                                        // its copy.
                                        submitParameterContent.RemoveAt(submitParameterContent.Count - 1);
                                        submitParameterContent.Add(new KeyValuePair<string, string>("Overwrite", "1")); //force overwite
                                        result = false;
                                        continue;
                                    }
                                    result = false;
                                }
                                else
                                {
                                    await DisplayAlert("Pendaftaran", @"Submit Draft Gagal. " + aux.Message, "Ok");
                                    result = false;
                                }
                            }
                            else
                            {
                                await DisplayAlert("Pendaftaran", "Update Draft Successfully.", "Ok");
                                // The kit gets STATUS 2 and the token the server returned is kept
                                // in TOKEN_UPDATE before both rows are saved.
                                staterKitData.STATUS = 2;
                                App.CurrentTableDaftar.TOKEN_UPDATE = aux.LastToken;
                                App.CARDatabase.Connection.Update(staterKitData);
                                App.CARDatabase.Connection.Update(App.CurrentTableDaftar);
                                // The saved record, binary fields included, is kept as JSON in
                                // App.TableDaftarOld.
                                App.TableDaftarOld = JsonConvert.SerializeObject(App.CurrentTableDaftar);
                                // For AKSES_USER 0, App.Page is cast to ListDaftar and refreshed,
                                // so for those users it must hold that list page.
                                if (App.CurrentUser.AKSES_USER == 0)
                                {
                                    ((ListDaftar)App.Page).RefreshListView();
                                }
                            }
                        }
                        else
                        {
                            // Status false is reported the same way as an Error other than 3.
                            await DisplayAlert("Pendaftaran", @"Submit Draft Gagal. " + aux.Message, "Ok");
                            result = false;

                        }
                    }
                    else
                    {
                        // A reply that is not a SubmitViewModel is handled like success: the kit
                        // gets STATUS 2 and both rows are saved. TOKEN_UPDATE and
                        // App.TableDaftarOld are left as they were.
                        await DisplayAlert("Pendaftaran", "Update Draft Successfully.", "Ok");
                        staterKitData.STATUS = 2;
                        App.CARDatabase.Connection.Update(staterKitData);
                        App.CARDatabase.Connection.Update(App.CurrentTableDaftar);
                        if (App.CurrentUser.AKSES_USER == 0)
                        {
                            ((ListDaftar)App.Page).RefreshListView();
                        }

                    }
                    break;
                }
                // The dialog is hidden once the loop ends, whether the draft was accepted or not.
                App.PageHome.HideDialog();
            }
            // A failed check, a server rejection or a declined overwrite all end here as false.
            return result;
	    }
	}
}
