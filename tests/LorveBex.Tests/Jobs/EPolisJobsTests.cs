/*
 * Drives the app's ePolis screens through the inherited Device driver and checks both the rendered
 * screen text and the rows the server state holds afterwards. Tests start from one of two entry
 * paths: OpenPolisMenu reaches the Polis menu list after the pending ePolis is already approved,
 * while OpenCarouselFromPrompt answers the Home prompt and lands on the policy carousel. Every
 * read of Server.State here happens inside lock(Server.State.Lock). Every test ends by asserting
 * that Device.Errors is empty, so any error the app logs along the way fails the job even when the
 * visible flow succeeded.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>E1–E9: ePolis list and documents, approval, premium payment, e-Autodebet, eForm top-up.</summary>
    public class EPolisJobsTests : AppSession
    {
        /// <summary>
        /// Returns the policies row whose NOPOLIS equals the given number. First throws if no row
        /// matches, which fails the calling test.
        /// </summary>
        JObject Policy(string nopolis)
        {
            lock (Server.State.Lock)
                return Server.State.Rows("policies").First(p => (string)p["NOPOLIS"] == nopolis);
        }

        /// <summary>1001 with its pending ePolis already approved (so Home asks nothing), on the "Polis" menu.</summary>
        string OpenPolisMenu()
        {
            // The approved login leaves Home with no ePolis prompt, so the Polis tap goes straight
            // to the list. The Shown check guards that the list, and not a dialog or another form,
            // is in front.
            LogInApprovedToHome("1001", "123456");
            var screen = Device.Tap("btnPolis");
            Assert.Equal("FormListEPolis", Shown);
            return screen;
        }

        /// <summary>1001 logged in, the Home prompt answered: the ePolis carousel on its first page.</summary>
        string OpenCarouselFromPrompt()
        {
            LogIn("1001", "123456");
            // A plain login of 1001 must raise this prompt because one of its ePolis is still
            // pending. Answering "accept" is what opens the carousel.
            Assert.Equal("Epolis sudah tersedia, silahkan Bapak/Ibu mempelajari dan menyetujui epolis.", Device.Dialog.Message);
            var screen = Device.Answer("accept");
            Assert.Equal("FormCarouselEPolisSatu", Shown);
            return screen;
        }

        [Fact]
        public void E1_EPolisList_ShowsOnePagePerPolicy_AndOpensThePolicyDocument()
        {
            OpenPolisMenu();
            // Row 0 of the Polis list opens the carousel. 1001 has two policies, PL1001001 and
            // PL1001002, hence "Halaman 1 dari 2".
            var screen = Device.Row("listEPolis", 0, "btnView");
            Assert.Equal("FormCarouselEPolisSatu", Shown);
            Assert.Contains("Halaman 1 dari 2 halaman.", screen);
            Assert.Contains("No. Polis : PL1001001", screen);
            Assert.Contains("No. SPAJ : SP1001001", screen);

            // Row 0's View button opens the policy document itself. The text read from the opened
            // PDF must name the policy and the holder.
            Device.Row("ListViewPortofolio", 0, "btnView");
            var text = PdfText(OpenedFile());
            Assert.Contains("ePolis PL1001001", text);
            Assert.Contains("Budi Santoso", text);

            // "#2" taps the view numbered 2 in the screen dump, the same "#number" form
            // NumberAfter builds in the licensing tests. Here that view moves the carousel to its
            // second page.
            screen = Device.Tap("#2");
            Assert.Contains("Halaman 2 dari 2 halaman.", screen);
            Assert.Contains("No. Polis : PL1001002", screen);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void E1_Carousel_ShownAgainAfterTheUserLoggedInOnAnotherPhoneDuringTheSync_DoesNotCrash()
        {
            OpenCarouselFromPrompt();
            LogInOnAnotherPhoneDuringTheSync("1001");

            // Opening the chart and going back is the first navigation after the other phone's
            // login. That Back must surface the "used on another device" dialog instead of
            // crashing.
            Device.Row("ListViewPortofolio", 0, "btngrafik");
            Device.Tap("btnBack");
            Assert.Equal("User ini sudah digunakan di perangkat lain, silahkan logout.", Device.Dialog.Message);
            Device.Answer("accept");

            // After the dialog is accepted, the same chart-and-back round trip has to return to
            // the carousel normally.
            Device.Row("ListViewPortofolio", 0, "btngrafik");
            Device.Tap("btnBack");
            Assert.Equal("FormCarouselEPolisSatu", Shown);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void E2_ApproveEPolis_IsRecordedAndHomeStopsAsking()
        {
            OpenCarouselFromPrompt();
            var screen = Device.Tap("#2");
            Assert.Contains("Setuju | Tidak Setuju | No. SPAJ : SP1001002", screen);

            // Approving page 2's policy asks for a confirmation. Accepting it writes FLAGCONFIRM
            // "1" and today's date as yyyy-MM-dd into TGLCONFIRM.
            Device.Row("ListViewPortofolio", 0, "btnSetuju");
            Assert.Equal("Saya telah menerima, membaca, memahami dan saya menyatakan setuju terhadap isi polis tersebut.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("1", (string)Policy("PL1001002")["FLAGCONFIRM"]);
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), (string)Policy("PL1001002")["TGLCONFIRM"]);

            // Back on the carousel that asked: still one page per policy.
            screen = Device.Tap("btnBack");
            // The dump holds one tab line per carousel page. Exactly two lines means approving did
            // not add or drop a page.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(screen, "tab \"FormCarouselEPolisSatu\"").Count);
            Assert.Contains("No. SPAJ : SP1001002", screen);
            // The second Back reaches Home. A null Dialog there shows the approval prompt is not
            // raised again now that no ePolis is pending.
            Device.Tap("btnBack");
            Assert.Equal("Home", Shown);
            Assert.Null(Device.Dialog);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void E2_RejectEPolis_AsksFirst_ThenLeadsToAComplaint()
        {
            OpenCarouselFromPrompt();
            Device.Tap("#2");
            Device.Row("ListViewPortofolio", 0, "btnTdkSetuju");
            Assert.Equal("Apakah anda sudah yakin untuk memilih tidak setuju terhadap isi polis tersebut ?", Device.Dialog.Message);
            // "Tidak" cancels the rejection, so FLAGCONFIRM must still read "0".
            Device.Answer("Tidak");
            Assert.Equal("0", (string)Policy("PL1001002")["FLAGCONFIRM"]);

            // The second attempt answers "Ya". After the follow-up notice is accepted, FLAGCONFIRM
            // becomes "2" and the app opens the customer-service form with the "Keluhan" caption.
            Device.Row("ListViewPortofolio", 0, "btnTdkSetuju");
            Device.Answer("Ya");
            Assert.Contains("menyatakan tidak setuju", Device.Dialog.Message);
            var screen = Device.Answer("accept");
            Assert.Equal("2", (string)Policy("PL1001002")["FLAGCONFIRM"]);
            Assert.Equal("FormCS", Shown);
            Assert.Contains("lblCaption: \"Keluhan\"", screen);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void E3_SupportingDocuments_FollowTheProduct()
        {
            // Page 1: Galridor Pro, approved after the parameter date: illustration, chart and notes rows are shown.
            var screen = OpenCarouselFromPrompt();
            // The first page's row header lists the buttons for the product's supporting
            // documents. Their presence is what this test ties to the product.
            Assert.Contains("| GalriDorPro | Ilustrasi GalriDorPro | Grafik | Catatan |", screen);

            // Each document button opens a file. Checking the start of the PDF text tells which
            // document was actually served.
            Device.Row("ListViewPortofolio", 0, "btnSPAJ");
            Assert.StartsWith("Surat Permintaan Asuransi Jiwa (SPAJ)", PdfText(OpenedFile()));
            Device.Row("ListViewPortofolio", 0, "btnGalriDor");
            Assert.StartsWith("Lampiran Galridor Pro", PdfText(OpenedFile()));
            Device.Row("ListViewPortofolio", 0, "btnCatatan");
            Assert.StartsWith("Catatan", PdfText(OpenedFile()));

            // The chart opens its own form, and the file behind it must be "Lampiran Grafik.pdf".
            // The pdfinfo output from the Pdf helper must report the 1220 x 2100 pts page size.
            Device.Row("ListViewPortofolio", 0, "btngrafik");
            Assert.Equal("FormGrafik", Shown);
            var grafik = OpenedFile();
            Assert.Equal("Lampiran Grafik.pdf", Path.GetFileName(grafik));
            Assert.Contains("1220 x 2100 pts", Pdf("pdfinfo", grafik));
            Device.Tap("btnBack");

            // For the btnKup document only the file name is checked, not its content.
            Device.Row("ListViewPortofolio", 0, "btnKup");
            Assert.Equal("SUP_Galridor.pdf", Path.GetFileName(OpenedFile()));

            // Page 2: Istikmal: its own SPAJ and attachment, no chart.
            screen = Device.Tap("#2");
            Assert.Contains("Asuransi Istikmal", screen);
            // The second product has no chart, so the word "Grafik" must be absent from its whole
            // page.
            Assert.DoesNotContain("Grafik", screen);
            Device.Row("ListViewPortofolio", 0, "btnSPAJ");
            Assert.StartsWith("SPAJ Asuransi Istikmal", PdfText(OpenedFile()));
            Device.Row("ListViewPortofolio", 0, "btnGalriDor");
            Assert.StartsWith("Lampiran Istikmal", PdfText(OpenedFile()));
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void E4_IdCardAndStatementImages_OpenAsPictures()
        {
            OpenCarouselFromPrompt();
            // Each pair maps a row button to the prefix of the file it opens. Every prefix ends in
            // the agent id 1001 and a dash.
            foreach (var (button, name) in new[] { ("btnKtp", "KTP-1001-"), ("btnKtpPolis", "KTP Pemegang Polis-1001-"),
                                                   ("btnKtpTertanggung", "KTP Tertanggung-1001-"), ("btnPernyataanUrl", "Surat Pernyataan-1001-") })
            {
                Device.Row("ListViewPortofolio", 0, button);
                var path = OpenedFile();
                Assert.StartsWith(name, Path.GetFileName(path));
                var bytes = File.ReadAllBytes(path);
                // A JPEG starts with the bytes FF D8. The length above 100 rejects an empty or
                // near-empty file.
                Assert.True(bytes.Length > 100 && bytes[0] == 0xFF && bytes[1] == 0xD8, path);
            }
            // Opening the images must leave the carousel in front.
            Assert.Equal("FormCarouselEPolisSatu", Shown);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void E5_PayPremium_OpensThePaymentGatewayForThePolicy()
        {
            OpenPolisMenu();
            // Row 1 of the Polis list is premium payment. It lists every policy of 1001 with its
            // virtual account number.
            var screen = Device.Row("listEPolis", 1, "btnView");
            Assert.Equal("FormListNoPolis", Shown);
            Assert.Contains("No Polis : PL1001001 | No VA : 23777PL1001001", screen);
            Assert.Contains("No Polis : PL1001002", screen);

            // Choosing the second policy opens the payment form. The gateway URL, with trxno set
            // to the policy number, is checked in Device.Lines, which logs the app's open-url
            // calls.
            screen = Device.Row("listNoPolis", 1, "btnView");
            Assert.Equal("FormWebBayarEPolis", Shown);
            Assert.Contains("[open-url] https://payment.insurer.example/paygatemw/Payment/?trxno=PL1001002", Device.Lines);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void E6_RegisterAutodebet_OpensTheBankMandatePage()
        {
            OpenPolisMenu();
            // Row 2 of the Polis list is e-Autodebet, and row 1 of the policy list is PL1001002.
            Device.Row("listEPolis", 2, "btnView");
            Device.Row("listNoPolis", 1, "btnView");
            Assert.Equal("FormRegistrasieAutodebet", Shown);

            // Picking type 1 fills in that type's description. The terms box must be ticked before
            // Submit is accepted.
            var screen = Device.Pick("cboJenisAutodebet", 1);
            Assert.Contains("Premi didebet otomatis dari rekening BCA", screen);
            Device.Check("chksetuju");
            screen = Device.Tap("btnSubmit");
            Assert.Equal("FormWebAutodebet", Shown);
            // The mandate page is served from the local host on any port, named "AD", digits, then
            // the policy number.
            Assert.Matches(@"url ""http://127\.0\.0\.1:\d+/autodebet/AD\d+PL1001002\.html""", screen);
            // Submitting must also leave a PENDING autodebet row for the policy on the server.
            lock (Server.State.Lock)
                Assert.Contains(Server.State.Rows("autodebet"), h => (string)h["NOPOLIS"] == "PL1001002" && (string)h["STATUS"] == "PENDING");
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void E6_Autodebet_NeedsTheTermsTicked_AnActiveType_AndNoPendingRegistration()
        {
            OpenPolisMenu();
            Device.Row("listEPolis", 2, "btnView");
            Device.Row("listNoPolis", 1, "btnView");

            // The checks are hit in order: terms unticked first, then an inactive type (index 3),
            // then a valid type (index 2).
            Device.Pick("cboJenisAutodebet", 1);
            Device.Tap("btnSubmit");
            Assert.Contains("silahkan membaca dan memahami semua syarat dan ketentuan", Device.Dialog.Message);
            Device.Answer("accept");

            Device.Check("chksetuju");
            Device.Pick("cboJenisAutodebet", 3);
            Device.Tap("btnSubmit");
            Assert.Equal("Jenis autodebet tidak tersedia.", Device.Dialog.Message);
            Device.Answer("accept");

            Device.Pick("cboJenisAutodebet", 2);
            Device.Tap("btnSubmit");
            Assert.Equal("FormWebAutodebet", Shown);
            Device.Tap("btnBack");
            // The earlier valid submit left a PENDING registration. Submitting again from the same
            // form must be refused with the "already registering" message.
            Device.Tap("btnSubmit");
            Assert.Equal("Polis ini sedang dalam proses pendaftaran e-Autodebet.", Device.Dialog.Message);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void E7_AutodebetStatus_ListsTheHistory_OrSaysThereIsNone()
        {
            OpenPolisMenu();
            Device.Row("listEPolis", 2, "btnView");
            // PL1001001 has an active autodebet history, shown as one line with date, status and
            // note.
            var screen = Device.Row("listNoPolis", 0, "btnStatus");
            Assert.Equal("FormListStatusAutodebet", Shown);
            Assert.Contains("No Polis : PL1001001 | Tanggal Pengajuan : 10/01/2019 09:00 | Status : AKTIF | Keterangan : Auto Debit BCA aktif", screen);

            Device.Tap("btnBack");
            // PL1001002 has no history, so the status button raises a dialog instead of opening
            // the list.
            Device.Row("listNoPolis", 1, "btnStatus");
            Assert.Equal("Belum ada riwayat e-Autodebet.", Device.Dialog.Message);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void E8_TopUpRequests_ShowTheDetailAndCopyAVirtualAccount()
        {
            OpenPolisMenu();
            // Row 3 of the Polis list is the eForm list of top-up requests.
            var screen = Device.Row("listEPolis", 3, "btnView");
            Assert.Equal("FormListEform", Shown);
            Assert.Contains("TOPUP (Nomor Pengajuan : TU1001) | APPROVED | PL1001001", screen);

            // Tapping the row itself, with no button name, opens the request detail.
            screen = Device.Row("listNoPengajuan", 0);
            Assert.Equal("DetailTopUpPremi", Shown);
            Assert.Contains("Bank BCA 8808100100012 Copy / Bank Mandiri 8908100100012 Copy", screen);
            Assert.Contains("Status Pembayaran / UNPAID", screen);
            Assert.Contains("Status Kewarganegaraan / WNI", screen);

            // Index 1 picks the second "Copy" link, the one whose account number the clipboard
            // must then hold. Copying also returns to the eForm list.
            Device.Link("viewKontent", "Copy", 1);
            Assert.Contains("[clipboard] 8908100100012", Device.Lines);
            Assert.Equal("FormListEform", Shown);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void E9_NewTopUpRequest_WithAForeignTaxCountry_GetsVirtualAccountsAndStaysUnpaid()
        {
            OpenPolisMenu();
            Device.Row("listEPolis", 3, "btnView");
            Device.Tap("btnNew");
            // "FromTopUpPremi" is the form name as the app reports it.
            Assert.Equal("FromTopUpPremi", Shown);
            Device.Pick("cboNoPolis", 1);
            Device.Type("txtJumlahDana", "1000000");
            Device.Pick("cboSumberDana", 1);

            // Adding a tax country opens a sub-form. Saving it returns to the top-up form with the
            // country listed.
            Device.Tap("btnTambahNegara");
            Assert.Equal("FormTopUpPremiWNA", Shown);
            Device.Type("txtNamaNegara", "Singapura");
            Device.Type("txtNPWP", "S1234567A");
            var screen = Device.Tap("btnSimpan");
            Assert.Equal("FromTopUpPremi", Shown);
            Assert.Contains("Singapura", screen);

            screen = Device.Tap("btnSubmit");
            Assert.Equal("FormReplyTopUpPremi", Shown);
            JObject request;
            // The newest topups row is the request just submitted. Its fields are compared with
            // what was typed and picked.
            lock (Server.State.Lock)
                request = Server.State.Rows("topups").Last();
            Assert.Equal("PL1001001", (string)request["spolno"]);
            Assert.Equal("1000000", (string)request["ftotftuamt"]);
            Assert.Equal("Gaji", (string)request["ssourcetopup"]);
            Assert.Equal("UNPAID", (string)request["spaymentstat"]);
            Assert.Equal("Singapura", (string)request["negarapajak"][0]["NEGARA"]);
            // The virtual account number comes from the server. It is read back from the row so
            // the screen and clipboard checks do not fix its value.
            var va = (string)request["va"][0]["vanumber"];
            Assert.Contains("Bank BCA " + va + " Copy", screen);

            // Without an index, Link uses the first "Copy" link. Afterwards the eForm list must
            // show the new request's id.
            screen = Device.Link("viewKontent", "Copy");
            Assert.Contains("[clipboard] " + va, Device.Lines);
            Assert.Equal("FormListEform", Shown);
            Assert.Contains("Nomor Pengajuan : " + (string)request["id"], screen);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void E9_NewTopUpRequest_IsCheckedOnThePhoneAndByTheServer()
        {
            OpenPolisMenu();
            Device.Row("listEPolis", 3, "btnView");
            Device.Tap("btnNew");

            // The phone checks the fields one at a time: policy, then amount, then fund source.
            // Each refusal leaves the form open.
            Device.Tap("btnSubmit");
            Assert.Equal("No Polis harus dipilih", Device.Dialog.Message);
            Device.Answer("accept");
            Device.Pick("cboNoPolis", 1);
            Device.Tap("btnSubmit");
            Assert.Equal("Jumlah Dana Top Up harus diisi dengan angka", Device.Dialog.Message);
            Device.Answer("accept");
            // 100000 passes the phone's numeric check. It is below the server's Rp 500.000
            // minimum, so the server refuses it later.
            Device.Type("txtJumlahDana", "100000");
            Device.Tap("btnSubmit");
            Assert.Equal("Sumber Dana harus dipilih", Device.Dialog.Message);
            Device.Answer("accept");

            // Saving a tax country with an empty name is refused. Back leaves the sub-form without
            // adding a country.
            Device.Tap("btnTambahNegara");
            Device.Tap("btnSimpan");
            Assert.Equal("Negara Yurisdiksi Perpajakan tidak boleh kosong", Device.Dialog.Message);
            Device.Answer("accept");
            Device.Tap("btnBack");

            Device.Pick("cboSumberDana", 2);
            Device.Tap("btnSubmit");
            Assert.Equal("Jumlah top up minimal Rp 500.000.", Device.Dialog.Message);
            // The server's refusal must not store the request, so the topups list still holds
            // exactly one row.
            lock (Server.State.Lock)
                Assert.Single(Server.State.Rows("topups"));
            Assert.Empty(Device.Errors);
        }
    }
}
