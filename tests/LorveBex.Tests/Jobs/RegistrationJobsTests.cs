/*
 * Drives registration work on the phone against the test server: the registration list and its
 * filters, saving and reopening drafts, beneficiaries, document upload, server- and phone-drawn
 * PDFs, pending details, video-recording links, additional SPAJ requests and the access gates. The
 * helpers chain: OpenPendaftaran logs in an approved agent, OpenListDaftar goes on to the list,
 * and OpenNewRegistration goes on to a new form; each asserts the screen it reaches. Tests then
 * check the screen text, dialog messages, files the app opened and server rows. Kit and Draft read
 * a kit's stored draft back, and TapIn finds a view inside a container in the screen dump.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using LorveBex.Utils.Tables;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>R1–R10 (Pendaftaran): registrations on eStarterKits, their SPAJ data, beneficiaries, documents,
    /// attachments, pending details, video recording and additional SPAJ requests.</summary>
    public class RegistrationJobsTests : AppSession
    {
        /// <summary>Agent 1001 with his ePolis approved (else Home sends him to it on every return), on the Pendaftaran menu.</summary>
        string OpenPendaftaran()
        {
            // LogInApprovedToHome is used so the approved ePolis keeps Home from redirecting on
            // every return.
            LogInApprovedToHome("1001", "123456");
            var screen = Device.Tap("btnDaftarAgen");
            Assert.Equal("FormListDaftar", Shown);
            return screen;
        }

        /// <summary>The registration list (FormListDaftar's first row).</summary>
        string OpenListDaftar()
        {
            OpenPendaftaran();
            // Taps the "View" entry of the first row; the second row's "View" opens the
            // additional-SPAJ list instead.
            var screen = Device.Row("listFormDaftar", 0, "\"View\"");
            Assert.Equal("ListDaftar", Shown);
            return screen;
        }

        /// <summary>"Input Baru" on the registration list: the tabs of the booked kit's new registration.</summary>
        void OpenNewRegistration()
        {
            OpenListDaftar();
            Device.Tap("btnInputBaru");
            Assert.Equal("FormFormulirNetwork", Shown);
        }

        /// <summary>
        /// Fills the Network tab's required fields and picks option 1 in the bank and NPWP pickers.
        /// The KTP number and account name are what R2 later finds in the draft as the
        /// policyholder's ID number and name, with chkPemegangPolisSama checked.
        /// </summary>
        void FillNetwork(string nama)
        {
            Device.Type("txtNama", nama);
            Device.Type("txtTempatLahir", "Bogor");
            Device.Type("txtEmail", "hendra@mail.example");
            Device.Type("txtEmailKonfirm", "hendra@mail.example");
            Device.Type("txtAhliWaris", "Rina Wijaya");
            Device.Type("TxtNOKTP1", "3271010101900001");
            Device.Type("txtNoRek", "1234567890");
            Device.Type("txtNamaRek", nama);
            Device.Check("chkPemegangPolisSama");
            Device.Pick("cboBank", 1);
            Device.Pick("cboNPWPAda", 1);
        }

        /// <summary>
        /// Single throws unless exactly one server kit has this ID.
        /// </summary>
        JObject Kit(string id) => Server.State.Rows("kits").Single(k => (string)k["IdStaterkit"] == id);

        /// <summary>
        /// DataDraft holds the draft as Base64 of UTF-8 JSON; this throws if the kit has no draft
        /// yet.
        /// </summary>
        static JObject Draft(JObject kit) => JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String((string)kit["DataDraft"])));

        /// <summary>Taps the view NAME shown inside the view CONTAINER (by its number on the screen).</summary>
        string TapIn(string container, string name)
        {
            // Splits the current screen dump into lines. The container's line is the first one
            // ending in " container"; if none is found, FindIndex gives -1 and the search starts
            // at the top.
            var lines = Device.Screen().Split('\n');
            int start = Array.FindIndex(lines, l => l.TrimEnd().EndsWith(" " + container));
            // The first later line that names the view, either as "name:" or at its end, is taken.
            var line = lines.Skip(start + 1).First(l => l.Contains(" " + name + ":") || l.TrimEnd().EndsWith(" " + name));
            // The line's first token is the view's number on the screen, tapped as "#n"; a line
            // "15 btnCamera" would tap "#15".
            return Device.Tap("#" + line.Trim().Split(' ')[0]);
        }

        [Fact]
        public void R1_RegistrationList_ShowsKitsByStatusAndQuarter_AndCopiesTheAccessCode()
        {
            var screen = OpenListDaftar();
            Assert.Contains("\"Booking dan Draft (1)\"", screen);
            // The booked kit is listed with its access code; the status picker starts on bookings
            // and drafts.
            Assert.Contains("[0] No. ID : SK1001004 | No. SPAJ : - | No. VA BCA / Mandiri / BRI: - | Nama : Hendra Wijaya | Kode Akses : 318845 | Copy Kode Akses | Status : Booking | Edit", screen);

            // Status index 4 is Pending: only the pending kit is listed and the booked one is
            // gone.
            screen = Device.Pick("cboStatus", 4);
            Assert.Contains("\"Pending (1)\"", screen);
            Assert.Contains("No. ID : SK1001005", screen);
            Assert.DoesNotContain("SK1001004", screen);

            Device.Row("listViewDaftar", 0, "\"Copy Kode Akses\"");
            // Copy actions show up in Device.Lines as a clipboard entry holding the access code.
            Assert.Contains("[clipboard] 224917", Device.Lines);

            // Approve in the quarter and year of the approved kit (its kit date, 60 days back), then in another quarter.
            var kitDate = DateTime.Today.AddDays(-60);
            Device.Pick("cboStatus", 7);
            // The quarter index is (month − 1) / 3, so May gives 4 / 3 = 1. The year index counts
            // from 2016, which is index 0.
            Device.Pick("cboBulan", (kitDate.Month - 1) / 3);
            Device.Pick("cboTahun", kitDate.Year - 2016);
            screen = Device.Tap("btnMenuCari");
            Assert.Contains("\"Approve (1)\"", screen);
            Assert.Contains("listViewDaftar: (1 rows)", screen);
            Assert.Contains("No. ID : SK1001006", screen);
            // Moves to the next quarter, wrapping 3 to (3 + 1) % 4 = 0, so the approved kit falls
            // outside the range and the count drops to 0.
            Device.Pick("cboBulan", ((kitDate.Month - 1) / 3 + 1) % 4);
            screen = Device.Tap("btnMenuCari");
            Assert.Contains("\"Approve (0)\"", screen);
            Assert.DoesNotContain("SK1001006", screen);

            // Semua: every registration but the kits in stock.
            screen = Device.Pick("cboStatus", 8);
            // Status index 8 lists the booked, pending, approved and remaining registrations
            // together, four rows.
            Assert.Contains("listViewDaftar: (4 rows)", screen);
            foreach (var id in new[] { "SK1001004", "SK1001005", "SK1001006", "SK1001007" })
                Assert.Contains("No. ID : " + id, screen);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void R2_NewRegistration_IsSavedAsDraft_AndOpensAgainForEditing()
        {
            OpenNewRegistration();
            Device.Pick("cboJenisPertanggungan", 1);
            Device.Pick("cboPremi", 1);
            FillNetwork("Hendra Wijaya");
            Device.Pick("cboJenisKelamin", 0);
            Device.Type("txtAlamat", "Jl. Senayan 5");
            Device.Type("txtNoHP", "081234567890");
            Device.Pick("cboPropinsi", 1);
            Device.Pick("cboKabupaten", 1);
            Device.Pick("cboKecamatan", 1);
            var screen = Device.Pick("cboKelurahan", 1);
            // Picking the village fills its postal code, which the draft stores as ALAMAT_KODEPOS.
            Assert.Contains("\"12190\"", screen);
            Device.Pick("cboNPWPAda", 2);
            Device.Type("txtNPWP", "0912345678901234");
            Device.Type("txtNamaNPWP", "Hendra Wijaya");
            Device.Pick("cboStatusPajak", 2);
            Device.Type("txtJumlahTanggung", "1");
            Device.Tap("\"Simpan\"");
            Assert.Equal("Update Draft Successfully.", Device.Dialog.Message);
            Device.Answer("Ok");

            var kit = Kit("SK1001004");
            // Saving moves the kit to Status 2, shown as Draft in the list below.
            Assert.Equal(2, (int)kit["Status"]);
            var draft = Draft(kit);
            Assert.Equal("Hendra Wijaya", (string)draft["NAMA"]);
            Assert.Equal("SK1001004", (string)draft["IDSTATERKIT"]);
            Assert.Equal("Hendra Wijaya", (string)draft["POLISNAMA"]);
            Assert.Equal("3271010101900001", (string)draft["POLISNOIDENTITAS"]);
            Assert.Equal("Unit Link", (string)draft["JENISPERTANGGUNGAN"]);
            // Picker choices are stored as codes, not the shown text: premium index 1 is stored as
            // 1 and shown as 700.000.
            Assert.Equal(1, (int)draft["PREMI"]);
            Assert.Equal("BCA", (string)draft["BANK_CODE"]);
            Assert.Equal(new[] { "31", "3171", "317101", "3171011001", "12190" }, new[] { "ALAMAT_PROPINSI_CODE", "ALAMAT_KABUPATEN_CODE",
                "ALAMAT_KECAMATAN_CODE", "ALAMAT_KELURAHAN_CODE", "ALAMAT_KODEPOS" }.Select(f => (string)draft[f]));
            Assert.Equal("Jl. Senayan 5", (string)draft["POLISALAMAT"]);
            Assert.Equal("081234567890", (string)draft["NOHP"]);
            // Tax status picker index 2 is stored as 1.
            Assert.Equal(1, (int)draft["STATUSPAJAK"]);
            Assert.Equal("0912345678901234", (string)draft["NPWP"]);

            screen = Device.Back();
            Assert.Equal("ListDaftar", Shown);
            Assert.Contains("Nama : Hendra Wijaya | Kode Akses : 318845 | Copy Kode Akses | Status : Draft | Edit", screen);

            // Reopened, the draft's choices are back in the drop-downs.
            screen = Device.Row("listViewDaftar", 0, "\"Edit\"");
            Assert.Equal("FormFormulirNetwork", Shown);
            Assert.Equal("SK1001004", App.CurrentTableDaftar.IDSTATERKIT);
            Assert.Equal("Bogor", App.CurrentTableDaftar.TEMPATLAHIR);
            // Each saved choice must reappear as the selected text in its picker when the draft is
            // reopened.
            foreach (var shown in new[] { "Unit Link", "700.000", "K - Kawin", "Bank BCA", "DKI Jakarta", "Kebayoran Baru", "Senayan" })
                Assert.Contains("\"" + shown + "\"", screen);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void R2_EditTappedTwiceWhileTheKitLoads_OpensTheFormOnce()
        {
            OpenListDaftar();
            // Two taps on Edit before the kit's refresh answers.
            Device.Invoke(() =>
            {
                // The first templated cell of the list, whose view tree Buttons searches for the
                // "Edit" button.
                var cell = (ViewCell)((ITemplatedItemsView<Cell>)Device.Find<ListView>("listViewDaftar")).TemplatedItems[0];
                var edit = Buttons(cell.View).Single(b => b.Text == "Edit");
                ((IButtonController)edit).SendClicked();
                ((IButtonController)edit).SendClicked();
            });
            Device.WaitIdle();
            Assert.Equal("FormFormulirNetwork", Shown);
            Device.Back();
            Assert.Equal("ListDaftar", Shown);
        }

        /// <summary>
        /// Collects Buttons depth-first through LogicalChildren; the children of a Button itself
        /// are not searched.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Button> Buttons(Element e) =>
            e is Button b ? new[] { b } : ((IElementController)e).LogicalChildren.SelectMany(Buttons);

        [Fact]
        public void R3_Beneficiary_IsAddedToTheSpajTab_ShareAbove100IsRefused()
        {
            OpenNewRegistration();
            Device.Tap("\"SPAJ\"");
            Device.Tap("btnTambahPenerimaManfaat");
            Assert.Equal("FormFormulirPenerimaManfaat", Shown);
            Device.Type("txtNama", "Rina Wijaya");
            Device.Type("txtTmptLahir", "Bogor");
            Device.Type("txtHubungan", "Istri");
            // A share of 120 is refused. At 100 the form saves, returns to the SPAJ tab and the
            // draft holds exactly one beneficiary.
            Device.Type("txtBesarBagian", "120");
            Device.Tap("btnSimpan");
            Assert.Equal("Besar Bagian (%) tidak boleh melebihi 100%", Device.Dialog.Message);
            Device.Answer("Ok");

            Device.Type("txtBesarBagian", "100");
            var screen = Device.Tap("btnSimpan");
            Assert.Equal("FormFormulirSPAJ", Shown);
            Assert.Contains("Nama : Rina Wijaya |", screen);
            Assert.Contains("| Hubungan : Istri | Bagian : 100% | Edit | Hapus", screen);
            Assert.Single(App.CurrentTableDaftar.PENERIMA_MANFAAT);
        }

        [Fact]
        public void R4_KtpPhoto_IsUploadedForTheKit_AndShownWhenTheDraftIsOpenedAgain()
        {
            OpenNewRegistration();
            Device.Tap("\"Dokumen\"");
            // The camera button of the KTP uploader uploads a photo. The server's newest upload
            // row records the kit and BINARY_KTP, and the app keeps that path with ".thumb"
            // appended.
            TapIn("UploaderKTP", "btnCamera");

            var upload = Server.State.Rows("uploads").Last();
            Assert.Equal("SK1001004", (string)upload["IDSTATERKIT"]);
            Assert.Equal("BINARY_KTP", (string)upload["ATTRIBUTE"]);
            Assert.Equal((string)upload["PATH"] + ".thumb", App.CurrentTableDaftar.BINARY_KTP_URL);

            // The draft saved and opened again shows its KTP photo, masked.
            Device.Tap("\"Network\"");
            FillNetwork("Hendra Wijaya");
            Device.Tap("\"Simpan\"");
            Device.Answer("Ok");
            Device.Back();
            Device.Row("listViewDaftar", 0, "\"Edit\"");
            var screen = Device.Tap("\"Dokumen\"");
            // Once a draft is saved with its KTP, reopening it shows the masked-view button in
            // place of the uploader.
            Assert.Contains("btnViewMaskedKTP", screen);
            Assert.DoesNotContain("UploaderKTP", screen);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void R5_TaxStatement_IsDrawnByTheServer_AndOpened()
        {
            OpenNewRegistration();
            Device.Type("txtNama", "Hendra Wijaya");
            // The address contains & so that the PDF proves the value was not cut at the ampersand
            // on its way to the server.
            Device.Type("txtAlamat", "Ruko Senayan Blok A & B");
            Device.Pick("cboNPWPAda", 2);
            Device.Type("txtNPWP", "0912345678901234");
            Device.Pick("cboStatusPajak", 1);
            Device.Tap("\"Dokumen\"");
            Device.Tap("btnDownload");

            // OpenedFile gives the file the app last opened, and PdfText extracts its text.
            var text = PdfText(OpenedFile());
            Assert.Contains("Surat Pernyataan Pajak", text);
            Assert.Contains("SK1001004", text);
            Assert.Contains("Hendra Wijaya", text);
            // An address with & reaches the server whole.
            Assert.Contains("Ruko Senayan Blok A & B", text);
        }

        [Fact]
        public void R6_Attachments_AreDrawnOnThePhone_WithTheChosenPremium_AndNeedThePolicyholderName()
        {
            OpenNewRegistration();
            Device.Tap("\"Lampiran\"");
            Device.Tap("btnView5");
            // Attachment 5 is refused until the policyholder's full name is filled on the SPAJ
            // tab.
            Assert.Equal("Nama Lengkap Calon Polis harus diisi.", Device.Dialog.Message);
            Device.Answer("Ok");

            // The chosen premium, kept when the member's name is typed after it.
            Device.Tap("\"Network\"");
            // The premium is chosen before the member's name is typed; the attachment must still
            // show 700.000, so typing the name must not reset it.
            Device.Pick("cboJenisPertanggungan", 2);
            Device.Pick("cboPremi", 1);
            Device.Type("txtNama", "Hendra Wijaya");
            Device.Tap("\"SPAJ\"");
            Device.Type("txtPolisNama", "Hendra Wijaya");
            Device.Type("txtTertanggungNama", "Rina Wijaya");
            Device.Tap("\"Lampiran\"");

            Device.Tap("btnView1");
            Assert.EndsWith("Premi700.pdf", OpenedFile());
            Assert.Contains("Rp. 700.000/Bulan", PdfText(OpenedFile()));
            Device.Tap("btnView2");
            Assert.Contains("SURAT PERNYATAAN", PdfText(OpenedFile()));
            Device.Tap("btnView3");
            Assert.EndsWith("Lampiran Grafik.pdf", OpenedFile());
            // Attachment 3 is only checked to be a PDF by its "%PDF" header.
            Assert.StartsWith("%PDF", File.ReadAllText(OpenedFile()));
            // The holder and the insured born in different years (stored as the SPAJ tab's date fields store them): each row
            // shows one person's name and age.
            Device.Invoke(() => App.CurrentTableDaftar.POLISTGLLAHIR = DateTime.Today.AddYears(-45).AddDays(-10).ToString("yyyy/MM/dd"));
            Device.Invoke(() => App.CurrentTableDaftar.TERTANGGUNGTGLLAHIR = DateTime.Today.AddYears(-16).AddDays(-10).ToString("yyyy/MM/dd"));
            Device.Tap("btnView4");
            var text = PdfText(OpenedFile());
            Assert.Contains("DATA NASABAH", text);
            // pdftotext with -layout keeps each row on one line, so each name and its age can be
            // matched with spaces between them.
            var rows = Pdf("pdftotext", OpenedFile(), "-layout");
            Assert.Matches(@"Hendra Wijaya +Usia : 45 Tahun", rows);
            Assert.Matches(@"Rina Wijaya +Usia : 16 Tahun", rows);
            Device.Tap("btnView5");
            Assert.Contains("Catatan :", PdfText(OpenedFile()));
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void R7_PendingRegistration_ShowsWhyItIsPending()
        {
            OpenListDaftar();
            Device.Pick("cboStatus", 4);
            var screen = Device.Row("listViewDaftar", 0, "\"Lihat Detail ...\"");
            Assert.Equal("FormViewDetailError", Shown);
            // The pending detail shows the kit ID followed by its second number after the slash.
            Assert.Contains("lblNoID: \"SK1001005 / 880810010001\"", screen);
            Assert.Contains("lblNamaLengkap: \"Maya Sari\"", screen);
            Assert.Contains("lblDetailError: \"Foto KTP tidak terbaca, mohon unggah ulang.\"", screen);

            Device.Tap("\"Tutup\"");
            Assert.Equal("ListDaftar", Shown);
        }

        [Fact]
        public void R7_PendingKitWithoutItsRegistrationData_ShowsWhyItIsPending()
        {
            // Under the server lock, the pending kit's DataDraft is emptied; its pending reason
            // must still be shown without registration data, and without app errors.
            lock (Server.State.Lock)
                Server.State.Mine("kits", "1001").Single(k => (string)k["IdStaterkit"] == "SK1001005")["DataDraft"] = "";
            OpenListDaftar();
            Device.Pick("cboStatus", 4);
            var screen = Device.Row("listViewDaftar", 0, "\"Lihat Detail ...\"");
            Assert.Equal("FormViewDetailError", Shown);
            Assert.Contains("lblNoID: \"SK1001005 / 880810010001\"", screen);
            Assert.Contains("lblDetailError: \"Foto KTP tidak terbaca, mohon unggah ulang.\"", screen);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void R8_VideoRecording_OpensTheRecordingSiteForTheSpaj()
        {
            OpenListDaftar();
            // Status index 3 lists the kit with a SPAJ; its "Link Recording" opens the recording
            // site with that SPAJ number in the query.
            var screen = Device.Pick("cboStatus", 3);
            Assert.Contains("No. ID : SK1001007", screen);
            Device.Row("listViewDaftar", 0, "\"Link Recording\"");
            Assert.Contains("[open-url] https://linkrecording.example/video_agent/?spaj=SP3001002", Device.Lines);

            Device.Back();
            // The second entry's list of additional SPAJs has its own recording link, opened with
            // that SPAJ number.
            Device.Row("listFormDaftar", 1, "\"View\"");
            screen = Device.Pick("cboStatusAndroid", 2);
            Assert.Contains("No SPAJ : SP1001001A", screen);
            Device.Row("listViewSPAJ", 0, "\"Link Recording\"");
            Assert.Contains("[open-url] https://recording.example/video_agent/?spaj=SP1001001A", Device.Lines);
        }

        [Fact]
        public void R9_AdditionalSpajList_FiltersByStatus_AndCopiesTheAccessCode()
        {
            OpenPendaftaran();
            Device.Row("listFormDaftar", 1, "\"View\"");
            Assert.Equal("ListSpajTambahan", Shown);

            // Index 6 of cboStatusAndroid is "Semua" and lists both requests with their access
            // codes.
            var screen = Device.Pick("cboStatusAndroid", 6);
            Assert.Contains("\"Semua (2)\"", screen);
            Assert.Contains("ID : ST2 | Kode Akses : 518420 |", screen);
            Assert.Contains("ID : ST1 | Kode Akses : 735102 | Copy Kode Akses | No SPAJ : SP2001001A | No Polis : PL2001001 | No VA : 880810010009 | Status SPAJ : Pending", screen);

            // Index 3 keeps only the Pending request, whose access code is then copied.
            screen = Device.Pick("cboStatusAndroid", 3);
            Assert.Contains("listViewSPAJ: (1 rows)", screen);
            Assert.Contains("ID : ST1 |", screen);
            Device.Row("listViewSPAJ", 0, "\"Copy Kode Akses\"");
            Assert.Contains("[clipboard] 735102", Device.Lines);
        }

        [Fact]
        public void R10_AdditionalSpajRequest_NamesTheCustomer_IsStored_AndNotRepeated()
        {
            OpenPendaftaran();
            Device.Row("listFormDaftar", 1, "\"View\"");
            Device.Pick("cboStatusAndroid", 6);
            Device.Tap("btnBukaTiketBaru");
            Assert.Equal("FormInputIdSPAJTambahan", Shown);

            Device.Tap("btnInput");
            // An empty customer ID is refused before any request is made.
            Assert.Equal("ID Nasabah harus diisi.", Device.Dialog.Message);
            Device.Answer("Ok");

            // Typing the ID looks up and shows the customer's name before submitting.
            var screen = Device.Type("txtID", "1004");
            Assert.Contains("lblNamaCaption: \"Nama Nasabah : Dewi Lestari\"", screen);
            Device.Tap("btnInput");
            Assert.StartsWith("Permintaan SPAJ tambahan SPT", Device.Dialog.Message);
            screen = Device.Answer("Ok");
            Assert.Equal("ListSpajTambahan", Shown);
            // The newest spajTambahan row on the server is this request; it is tied to the typed
            // customer and the logged-in agent.
            var request = Server.State.Rows("spajTambahan").Last();
            // The list shown ("Semua") is read from the server again, with the new request.
            Assert.Contains("listViewSPAJ: (3 rows)", screen);
            Assert.Contains("ID : " + (string)request["ID"] + " |", screen);
            Assert.Equal("1004", (string)request["NASABAH"]);
            Assert.Equal("1001", (string)request["agent"]);

            Device.Tap("btnBukaTiketBaru");
            Device.Type("txtID", "1004");
            Device.Tap("btnInput");
            // A second request for the same customer is refused while the first is still open.
            Assert.Equal("Masih ada permintaan SPAJ tambahan untuk nasabah ini.", Device.Dialog.Message);
        }

        [Fact]
        public void Gate_UnlicensedAgentHasNoPendaftaran()
        {
            // Agent 1002 has no Pendaftaran button; the AAJI registration button is offered
            // instead.
            LogInToHome("1002", "234567");
            Assert.False(Device.Invoke(() => Device.Find<Xamarin.Forms.Button>("btnDaftarAgen").IsVisible));
            Assert.True(Device.Invoke(() => Device.Find<Xamarin.Forms.Button>("btnDaftarAAJI").IsVisible));
        }

        [Fact]
        public void Gate_NoKitInStockOrBooked_InputBaruOffersAPurchase()
        {
            // 1001 whose only booked kit is already a draft: "Input Baru" has no kit to register on.
            Kit("SK1001004")["Status"] = 2;
            OpenListDaftar();
            Device.Tap("btnInputBaru");
            Assert.Equal("Anda belum memiliki stok eStaterKit.", Device.Dialog.Message);
            Device.Answer("Beli eStaterKit");
            Assert.Equal("FormBeliStaterKit", Shown);
        }

        [Fact]
        public void Submit_EmptyFormIsRefusedFieldByField_AndAChangedDraftAsksBeforeOverwriting()
        {
            OpenNewRegistration();
            Device.Tap("\"Simpan\"");
            var messages = new System.Collections.Generic.List<string>();
            // Each refusal is answered and the next shown, until no dialog remains; the list
            // records the checks in the order the form runs them.
            while (Device.Dialog != null)
            {
                messages.Add(Device.Dialog.Message);
                Device.Answer("Ok");
            }
            Assert.Equal(new[] { "Nama harus diisi", "Tempat Lahir harus diisi", "Nama Rekening harus diisi", "Email harus diisi!", "Ahli Waris harus diisi",
                "No Identitas tidak boleh ada spasi", "Bank harus diisi.", "Status Pajak (PTKP) harus dipilih", "No Identitas pemegang bisnis harus sama dengan no identitas pemegang polis" }, messages);
            // No draft reaches the server while any check fails.
            Assert.Null(Kit("SK1001004")["DataDraft"]);

            FillNetwork("Hendra Wijaya");
            Device.Tap("\"Simpan\"");
            Device.Answer("Ok");
            // The draft is saved again from another phone meanwhile.
            Kit("SK1001004")["DraftToken"] = "other-phone";
            Device.Type("txtNama", "Hendra W.");
            Device.Tap("\"Simpan\"");
            Assert.Equal("Data sudah berubah, apakah anda ingin simpan dengan data ini ?", Device.Dialog.Message);
            Device.Answer("Simpan");
            Assert.Equal("Update Draft Successfully.", Device.Dialog.Message);
            Device.Answer("Ok");
            Assert.Equal("Hendra W.", (string)Draft(Kit("SK1001004"))["NAMA"]);
        }

        [Fact]
        public void R2_DaftarLangsung_NonMemberSavesADraftOnTheKitTheSyncBrought()
        {
            LogInToHome("1003", "345678");
            // The sync must finish first, because it brings kit SK1003001, on which the
            // non-member's direct registration is saved as a draft with Status 2.
            WaitForSync();
            Device.Tap("btnDaftarLangsung");
            Assert.Equal("FormFormulirNetwork", Shown);
            FillNetwork("Hendra Wijaya");
            Device.Tap("\"Simpan\"");
            Assert.Equal("Update Draft Successfully.", Device.Dialog.Message);
            var kit = Kit("SK1003001");
            Assert.Equal(2, (int)kit["Status"]);
            Assert.Equal("Hendra Wijaya", (string)Draft(kit)["NAMA"]);
        }
    }
}
