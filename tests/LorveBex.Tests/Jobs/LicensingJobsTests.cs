/*
 * Drives the licensing screens for agent 1002 (no licence), 1001 (licensed) and 1004, mixing taps
 * on the phone with direct edits of the server state. OnServer and the helpers built on it change
 * that state under its lock. A test can therefore start from an accepted agreement or from a
 * registration in a given status without walking the earlier screens. NumberAfter and PreviewOf
 * search the text screen dump for a control inside a named upload block, so the same button name
 * in several blocks can still be told apart. OpenedPdf needs exactly one open-file line, so tests
 * call Device.ClearLines before the tap that opens the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LorveBex.Controls;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>L1–L10: AAJI registration (agency agreement, documents, exam schedule, LKU, result), CPD modules,
    /// AASI registration, the no-NPWP statement, the AASI exam schedule and its payment VA.</summary>
    public class LicensingJobsTests : AppSession
    {
        // ---- helpers ----

        /// <summary>Changes the server's state as the insurer's back office would.</summary>
        void OnServer(Action<ApiServer.ServerState> change)
        {
            // The change runs with the lock held, so it is applied as one step against the state
            // the app's requests read.
            lock (Server.State.Lock)
                change(Server.State);
        }

        /// <summary>
        /// Agent does not take the lock itself. Every use in this file is inside OnServer or a lock
        /// block.
        /// </summary>
        JObject Agent(string id) => Server.State.Agent(id);

        /// <summary>Agent 1002 (no licence) has accepted every section of the agency agreement.</summary>
        void AgreementAccepted() => OnServer(s => Agent("1002")["spkAccepted"] = new JArray(Enumerable.Range(1, 20)));

        /// <summary>Agent 1002's AAJI registration record, replacing the seeded one.</summary>
        void AajiRequest(JObject row) => OnServer(s =>
        {
            // ToList snapshots 1002's rows before removing them, so the removals do not change the
            // sequence being looped over.
            foreach (var old in s.Mine("aajiRequests", "1002").ToList())
                s.List("aajiRequests").Remove(old);
            // The given row is changed in place: it is tied to 1002 and always given IDREQUEST 7
            // before it is added.
            row["agent"] = "1002";
            row["IDREQUEST"] = 7;
            s.List("aajiRequests").Add(row);
        });

        /// <summary>Logs 1002 in and taps "Daftar AAJI" in Home's footer.</summary>
        string OpenAajiForm()
        {
            // Which form the tap opens depends on the server state. Without an accepted agreement
            // it is the first agreement page; with one it is the registration form.
            LogInToHome("1002", "234567");
            return Device.Tap("btnDaftarAAJI");
        }

        /// <summary>Layanan → the given row of FormCSMaster.</summary>
        void OpenLayanan(int row)
        {
            // Row 1 of the Layanan list leads to the AAJI list and row 2 to the AASI list.
            Device.Tap("btnFAQ");
            Assert.Equal("FormCSMaster", Shown);
            Device.Row("listCS", row, "\"View\"");
        }

        /// <summary>The number of the first view named <paramref name="name"/> that follows the line of <paramref name="after"/>.</summary>
        static string NumberAfter(string screen, string after, string name)
        {
            // Splits the dump into lines and finds the first line where after stands as a whole
            // word. The word must be preceded by whitespace and followed by whitespace, a colon or
            // the line end.
            var lines = screen.Split('\n');
            int from = Array.FindIndex(lines, l => Regex.IsMatch(l, @"\s" + after + @"(\s|:|$)"));
            Assert.True(from >= 0, after + " is not on the screen");
            // The search for name starts on the line after that match, so a control of the same
            // name in an earlier block is skipped. First throws if none follows.
            var line = lines.Skip(from + 1).First(l => Regex.IsMatch(l, @"\s" + name + @"(\s|:|$)"));
            // The leading digits of that line become the tap target. For example, if "btnGallery"
            // is found on a line starting "  15 ", the result is "#15".
            return "#" + Regex.Match(line, @"^\s*(\d+)").Groups[1].Value;
        }

        /// <summary>The one file the phone opened since the lines were cleared; it is a PDF.</summary>
        string OpenedPdf()
        {
            // Assert.Single fails on zero or on several opened files, which is why callers clear
            // the lines first.
            var opened = Device.Lines.Where(l => l.StartsWith("[open-file] ")).ToList();
            Assert.Single(opened);
            var path = opened[0].Substring("[open-file] ".Length);
            // The first four bytes of the file must be the "%PDF" header.
            Assert.Equal("%PDF", new string(File.ReadAllBytes(path).Take(4).Select(b => (char)b).ToArray()));
            return path;
        }

        string TextOf(string name) => Device.Find<EntryFieldTextEdit>(name).Text;

        /// <summary>What the preview of the upload control <paramref name="upload"/> shows.</summary>
        static string PreviewOf(string screen, string upload)
        {
            // Finds the upload block as NumberAfter does. It returns the text after " imgView: "
            // on the first later line that holds it.
            var lines = screen.Split('\n');
            int from = Array.FindIndex(lines, l => Regex.IsMatch(l, @"\s" + upload + @"(\s|:|$)"));
            return lines.Skip(from + 1).First(l => l.Contains(" imgView: ")).Split(" imgView: ")[1].Trim();
        }

        /// <summary>On the AAJI form: uploads the KTP and the photo from the gallery and saves the draft.</summary>
        void UploadKtpAndPhotoAndSaveDraft()
        {
            // The second gallery tap uses the screen returned by the first tap, since the view
            // numbers are read from the current dump.
            var screen = Device.Screen();
            screen = Device.Tap(NumberAfter(screen, "uploadKTP", "btnGallery"));
            Device.Tap(NumberAfter(screen, "uploadFoto", "btnGallery"));
            // WaitIdle must succeed before the draft is saved, so the uploaded paths are on the
            // server when the draft is stored.
            Assert.True(Device.WaitIdle(), "the phone keeps sending requests after an upload");
            Device.Tap("btnSDraft");
            Assert.Equal("Draft data pendaftaran Calon AAJI Berhasil", Device.Dialog.Message);
            Device.Answer("accept");
        }

        // ---- jobs ----

        [Fact]
        public void L1_PendaftaranAAJI_OpensTheAgencyAgreementFirst_AndTheFormOnceItIsAccepted()
        {
            LogInToHome("1002", "234567");
            OpenLayanan(1);
            Assert.Equal("FormListAAJI", Shown);
            Device.Row("listAAJI", 0, "\"View\"");
            Assert.Equal("FormSPKOnlineSatu", Shown);
            Assert.Contains("PERJANJIAN KEAGENAN ASURANSI JIWA", Device.Screen());

            // The agreement is accepted on the server while the first page is open. Back and a new
            // View then reach the registration form.
            AgreementAccepted();
            Device.Tap("btnBack");
            Device.Row("listAAJI", 0, "\"View\"");
            Assert.Equal("FormDaftarAgenAASI", Shown);
            Assert.Equal("Pendaftaran AAJI", Device.Find<Label>("lblHeaderMenu").Text);
            // The KTP number and exam location come prefilled from 1002's data.
            Assert.Equal("3273014202950002", TextOf("TxtNOKTP"));
            Assert.Equal("Kantor Cabang Bandung", TextOf("cboLokasiUjian"));
        }

        [Fact]
        public void L2_AgencyAgreement_EachOfTheTwentySectionsMustBeTicked_ThenTheAajiFormOpens()
        {
            OpenAajiForm();
            Assert.Equal("FormSPKOnlineSatu", Shown);
            Device.Tap("btnSubmit");
            Assert.Contains("Anda harus membaca, memahami dan menyetujui SPK", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("FormSPKOnlineSatu", Shown);

            // Each round ticks the page's only box and submits. The loop steps through all twenty
            // pages, with the thank-you dialog after the last.
            for (int part = 1; part <= 20; part++)
            {
                Device.Check("chk1");
                Device.Tap("btnSubmit");
            }
            Assert.Equal("Terima kasih anda telah membaca dan memahami syarat dan ketentuan keagenan.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("FormDaftarAgenAASI", Shown);
            Assert.Equal("Pendaftaran AAJI", Device.Find<Label>("lblHeaderMenu").Text);
            lock (Server.State.Lock)
                Assert.Equal(Enumerable.Range(1, 20), ((JArray)Agent("1002")["spkAccepted"]).Select(x => (int)x).OrderBy(x => x));
        }

        [Fact]
        public void L2_AgencyAgreement_ASectionTheServerRefuses_KeepsTheAgentOnIt()
        {
            OpenAajiForm();
            Device.Check("chk1");
            Device.Tap("btnSubmit");
            Device.Check("chk1");
            Device.Tap("btnSubmit");
            Assert.Equal("FormSPKOnlineTiga", Shown);

            // Section 2 is not on record, so the server refuses section 3.
            OnServer(s => Agent("1002")["spkAccepted"] = new JArray(1));
            Device.Check("chk1");
            Device.Tap("btnSubmit");
            // Dialog?.Message turns a missing dialog into a failed equality rather than a
            // NullReferenceException.
            Assert.Equal("Persetujuan gagal disimpan. Silakan coba lagi.", Device.Dialog?.Message);
            Device.Answer("accept");
            Assert.Equal("FormSPKOnlineTiga", Shown);
        }

        [Fact]
        public void L3_AajiDocuments_UploadedFromTheGallery_GoWithTheDraft()
        {
            AgreementAccepted();
            OpenAajiForm();
            Assert.Equal("FormDaftarAgenAASI", Shown);

            UploadKtpAndPhotoAndSaveDraft();

            // After the upload the preview shows "(image stream)" in place of the gallery icon.
            Assert.Contains("(image stream)", Device.Screen());
            lock (Server.State.Lock)
            {
                var draft = Server.State.Mine("aajiRequests", "1002").Single(x => (string)x["STATUS"] == "DRAFT");
                // The draft records the server paths of the two uploads. The family-card path
                // stays empty because no file was sent for it.
                Assert.Equal("uploads/1002/1002/KTP_URL.jpg", (string)draft["PATHFOTOKTP"]);
                Assert.Equal("uploads/1002/1002/Foto_URL.jpg", (string)draft["PATHFOTO"]);
                Assert.Equal("", (string)draft["PATHFOTOKK"]);
                Assert.Equal("3273014202950002", (string)draft["NOKTP"]);
                // The upload also stores a ".thumb" file next to the KTP image.
                Assert.NotNull(Server.State.GetFile("uploads/1002/1002/KTP_URL.jpg.thumb"));
            }

            // Reopening the form reloads the draft. Uploaded slots show the image, and the
            // untouched family-card slot keeps the "gallery128.png" icon.
            Device.Tap("btnBack");
            var screen = Device.Tap("btnDaftarAAJI");
            Assert.Equal("(image stream)", PreviewOf(screen, "uploadKTP"));
            Assert.Equal("(image stream)", PreviewOf(screen, "uploadFoto"));
            Assert.Equal("gallery128.png", PreviewOf(screen, "uploadKK"));
        }

        [Fact]
        public void L4_AajiExam_CityPlaceAndDateChosen_SubmitsTheRegistration_AndADateIsRequired()
        {
            AgreementAccepted();
            OpenAajiForm();
            UploadKtpAndPhotoAndSaveDraft();

            Device.Tap("btnJadwal");
            Assert.Equal("FormJadwalAAJI", Shown);
            // Before anything is submitted, the schedule page reports status "Konfirmasi".
            Assert.Equal("Status Pendaftaran : Konfirmasi", Device.Find<ExtendLabel>("lblStatus").Text);
            Device.Tap("btnSubmit");
            Assert.Equal("Tanggal ujian belum diisi.", Device.Dialog.Message);
            Device.Answer("accept");

            // City index 2 is Bandung, and location index 1 is its branch office with the Offline
            // method.
            Device.Pick("cboKotaUjian", 2);
            Assert.Equal("Bandung", Device.Find<EntryFieldOption>("cboKotaUjian").SelectedText);
            Device.Pick("cboLokasiUjian", 1);
            Assert.Equal("Kantor Cabang Bandung, Offline", Device.Find<EntryFieldOption>("cboLokasiUjian").SelectedText);
            Device.Pick("cboTglUjian", 1);
            var date = Device.Find<EntryFieldOption>("cboTglUjian").SelectedText;
            Assert.StartsWith("Sabtu, ", date);

            Device.Tap("btnSubmit");
            Assert.Equal("Pendaftaran AAJI berhasil dikirim. Jadwal ujian akan dikonfirmasi.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("Status Pendaftaran : Submit", Device.Find<ExtendLabel>("lblStatus").Text);
            lock (Server.State.Lock)
            {
                var sent = Server.State.Mine("aajiRequests", "1002").Single(x => (string)x["STATUS"] == "SUBMIT");
                Assert.Equal("Bandung", (string)sent["KOTAUJIAN"]);
                Assert.Equal("Kantor Cabang Bandung", (string)sent["LOKASIUJIAN"]);
                // The picked date reads "Sabtu, " followed by a dd/MM/yyyy date. Substring(7)
                // removes the seven-character day prefix. The day (0-1), month (3-4) and year
                // (6-9) are reassembled as yyyy-MM-dd, the form stored in TGLUJIAN.
                var d = date.Substring(7);
                Assert.Equal(d.Substring(6, 4) + "-" + d.Substring(3, 2) + "-" + d.Substring(0, 2), (string)sent["TGLUJIAN"]);
                Assert.Equal("uploads/1002/1002/KTP_URL.jpg", (string)sent["PATHFOTOKTP"]);
            }
        }

        [Fact]
        public void L5_ExamConfirmationLetter_OnceApproved_OpensAsPdf()
        {
            AgreementAccepted();
            // An APPROVE record with an exam twelve days ahead replaces the seeded one, so the
            // confirmation letter can be downloaded.
            AajiRequest(new JObject
            {
                ["STATUS"] = "APPROVE", ["NAMA"] = "Sari Wulandari", ["KOTAUJIAN"] = "Bandung", ["LOKASIUJIAN"] = "Kantor Cabang Bandung",
                ["HARIUJIAN"] = "Sabtu", ["TGLUJIAN"] = DateTime.Today.AddDays(12).ToString("yyyy-MM-dd"), ["METODEUJIAN"] = "Offline", ["TANGGAL"] = DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"), ["seen"] = false
            });
            OpenAajiForm();
            Device.Tap("btnJadwal");
            Assert.Equal("Status Pendaftaran : Approve", Device.Find<ExtendLabel>("lblStatus").Text);
            Assert.Equal("Kota : Bandung", Device.Find<ExtendLabel>("lblKota").Text);

            Device.ClearLines();
            // The download must open a PDF without any dialog. Its file name starts with
            // "LKU-1002-", and the letter names the agent, the place and the exam date.
            Device.Tap("btnSubmitDw");
            Assert.Null(Device.Dialog);
            var file = OpenedPdf();
            Assert.StartsWith("LKU-1002-", Path.GetFileName(file));
            var text = PdfText(file);
            Assert.Contains("Sari Wulandari", text);
            Assert.Contains("Kantor Cabang Bandung", text);
            Assert.Contains(DateTime.Today.AddDays(12).ToString("yyyy-MM-dd"), text);
        }

        [Fact]
        public void L6_AajiExamResult_Passed_ShowsLicenceAndExpiry()
        {
            AgreementAccepted();
            AajiRequest(new JObject
            {
                ["STATUS"] = "PASS", ["NAMA"] = "Sari Wulandari", ["KOTAUJIAN"] = "Bandung", ["LOKASIUJIAN"] = "Kantor Cabang Bandung",
                ["HARIUJIAN"] = "Sabtu", ["TGLUJIAN"] = DateTime.Today.AddDays(-5).ToString("yyyy-MM-dd"), ["TANGGAL"] = DateTime.Today.AddDays(-20).ToString("yyyy-MM-dd"), ["seen"] = true
            });
            // The licence code and an expiry two years ahead are set on the agent. The result page
            // shows the expiry as dd/MM/yyyy, although it is stored as yyyy-MM-dd.
            OnServer(s => { Agent("1002")["KodeLisensiAAJI"] = "26120002"; Agent("1002")["ExpiredLisensi"] = DateTime.Today.AddYears(2).ToString("yyyy-MM-dd"); });
            OpenAajiForm();
            Device.Tap("btnJadwal");
            Device.Tap("btnHasil");

            Assert.Equal("FormHasilUjianAAJI", Shown);
            Assert.Equal("Hasil Ujian : PASS", Device.Find<Label>("lblStatus").Text);
            Assert.Equal("No Lisensi : 26120002", Device.Find<Label>("lblNoLisensi").Text);
            Assert.Equal("Tanggal Expired : " + DateTime.Today.AddYears(2).ToString("dd/MM/yyyy"), Device.Find<Label>("lblTglExpired").Text);
            Assert.Equal("Selamat Anda telah berhasil mendapatkan sertifikasi AAJI", Device.Find<Label>("lblCatatan").Text);
        }

        [Fact]
        public void L7_CpdModules_ForALicensedAgent_OpenAsFiles()
        {
            // 1001 holds an active licence, so row 1 of the AAJI list opens the CPD start page
            // instead of a refusal.
            LogInApprovedToHome("1001", "123456");
            OpenLayanan(1);
            Device.Row("listAAJI", 1, "\"View\"");
            Assert.Equal("FormCPDAwal", Shown);
            Assert.Contains("Lisensi AAJI anda berlaku sampai", Device.Screen());

            Device.Tap("btnSubmit");
            Assert.Equal("FormCPD", Shown);
            var screen = Device.Screen();
            Assert.Contains("Modul CPD 2026", screen);
            Device.ClearLines();
            Device.Row("ListViewCPD", 0, "\"View\"");
            Assert.Contains("Etika Pemasaran", Path.GetFileName(OpenedPdf()));
        }

        [Fact]
        public void L7_CpdModuleWhileTheServerIsUnreachable_ClosesTheWaitAndThePage()
        {
            LogInApprovedToHome("1001", "123456");
            OpenLayanan(1);
            Device.Row("listAAJI", 1, "\"View\"");
            Device.Tap("btnSubmit");
            // The server is stopped after the module list has loaded. GetResult blocks until the
            // stop completes.
            Server.App.StopAsync().GetAwaiter().GetResult();
            // With the server gone, the tap must leave FormCPD in front with no wait indicator
            // left showing.
            Device.Row("ListViewCPD", 0, "\"View\"");
            Assert.Equal("FormCPD", Shown);
            Assert.False(WaitShown);
        }

        [Fact]
        public void L7_Cpd_IsRefusedToAnAgentWithoutLicence()
        {
            LogInToHome("1002", "234567");
            OpenLayanan(1);
            Device.Row("listAAJI", 1, "\"View\"");
            // For unlicensed 1002 the same row is refused with a dialog, and accepting it keeps
            // the AAJI list.
            Assert.Equal("CPD hanya untuk agen yang memiliki lisensi AAJI aktif.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("FormListAAJI", Shown);
        }

        [Fact]
        public void L8_AasiRegistration_DraftSaved_ThenSubmitted_ThenLocked()
        {
            // Removing 1002's AASI requests makes the form start blank with the "complete and
            // submit" notice.
            OnServer(s => { foreach (var q in s.Mine("aasiRequests", "1002").ToList()) s.List("aasiRequests").Remove(q); });
            LogInToHome("1002", "234567");
            OpenLayanan(2);
            Device.Row("listAASI", 0, "\"View\"");
            Assert.Equal("FormDaftarAgenAASI", Shown);
            Assert.Equal("Lengkapi data lalu submit pendaftaran AASI.", Device.Find<Label>("lblNotifValidasi").Text);

            Device.Type("txtEmail", "sari.baru@mail.example");
            Device.Tap("btnSDraft");
            // The AASI draft is saved into aajiRequests, with the same success message as the AAJI
            // draft.
            Assert.Equal("Draft data pendaftaran Calon AAJI Berhasil", Device.Dialog.Message);
            Device.Answer("accept");
            lock (Server.State.Lock)
                Assert.Equal("sari.baru@mail.example", (string)Server.State.Mine("aajiRequests", "1002").Single(x => (string)x["STATUS"] == "DRAFT")["EMAIL"]);

            // A 14-digit KTP number is refused on the phone, since 16 characters are required.
            // After the dialog is answered none remains.
            Device.Type("TxtNOKTP", "32730142029500");
            Device.Tap("btnSubmit");
            Assert.Equal("No KTP harus minimal 16 karakter.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Null(Device.Dialog);
            Device.Type("TxtNOKTP", "3273014202950002");
            // The savings-book document is uploaded before submitting.
            Device.Tap(NumberAfter(Device.Screen(), "uploadTabungan", "btnGallery"));

            Device.Tap("btnSubmit");
            // Submitting first warns that the data cannot be changed later. After "Ya", the submit
            // button is hidden and the server status reads "submit".
            Assert.Contains("Setelah submit data tidak bisa diubah kembali", Device.Dialog.Message);
            Device.Answer("Ya");
            Assert.StartsWith("Pendaftaran AASI berhasil dikirim", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.False(Device.Find<Button>("btnSubmit").IsVisible);
            Assert.Equal("Pendaftaran AASI anda berstatus SUBMIT.", Device.Find<Label>("lblNotifValidasi").Text);
            lock (Server.State.Lock)
                Assert.Equal("submit", (string)Server.State.Mine("aasiRequests", "1002").Single()["STATUSPENGAJUAN"]);
        }

        [Fact]
        public void L8_RejectedAasiRegistration_IsResubmittedWithTheAttachedDocument()
        {
            // Agent 1004 has a rejected AASI registration, whose reason is shown in the notice.
            LogInToHome("1004", "456789");
            OpenLayanan(2);
            var screen = Device.Row("listAASI", 0, "\"View\"");
            Assert.Equal("Pendaftaran AASI anda ditolak: Foto KTP tidak terbaca. Silahkan unggah dokumen perbaikan.", Device.Find<Label>("lblNotifValidasi").Text);
            // Both taps read their view numbers from the screen captured when the form opened.
            Device.Tap(NumberAfter(screen, "uploadTabungan", "btnGallery"));
            Device.Tap(NumberAfter(screen, "UploaderLampiranAASI", "btnGallery"));
            Assert.Null(Device.Dialog);

            Device.Tap("btnSubmit");
            Device.Answer("Ya");
            Assert.Equal("Berhasil", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("Pendaftaran AASI anda berstatus SUBMIT.", Device.Find<Label>("lblNotifValidasi").Text);
            lock (Server.State.Lock)
            {
                Assert.Equal("submit", (string)Server.State.Mine("aasiRequests", "1004").Single()["STATUSPENGAJUAN"]);
                // The attachment stored for the resubmission must have the same bytes as 1004's
                // UploadAAJI.jpg. GetFile(...).Value throws if either file is absent.
                Assert.Equal(Server.State.GetFile("uploads/1004/1004/UploadAAJI.jpg").Value.Data, Server.State.GetFile("uploads/1004/aasi/2_resubmit.jpg").Value.Data);
            }
        }

        [Fact]
        public void L9_NoNpwpStatement_OpensAsPdf()
        {
            LogInToHome("1002", "234567");
            OpenLayanan(2);
            Device.Row("listAASI", 0, "\"View\"");
            Device.ClearLines();
            // The link is found by its quoted text. The statement PDF must open without a dialog
            // and carry the agent's name, KTP number and agent code.
            Device.Tap("\"Download Surat Pernyataan NPWP\"");
            Assert.Null(Device.Dialog);
            var text = PdfText(OpenedPdf());
            Assert.StartsWith("Surat Pernyataan Tidak Memiliki NPWP", text);
            Assert.Contains(": Sari Wulandari", text);
            Assert.Contains(": 3273014202950002", text);
            Assert.Contains(": AG1002", text);
        }

        [Fact]
        public void L10_AasiSchedule_ShowsTheExamLogin_AndAFailedExamGetsAPaymentVa()
        {
            LogInToHome("1002", "234567");
            OpenLayanan(2);
            Device.Row("listAASI", 0, "\"View\"");
            var screen = Device.Tap("btnJadwal");
            Assert.Equal("FormJadwalAASI", Shown);
            // The AASI schedule shows the exam login user and password for 1002.
            Assert.Contains("sari1002", screen);
            Assert.Contains("ujian1002", screen);

            // Once the exam is marked failed on the server, tapping btnJadwal again reloads the
            // page with the VA request link.
            OnServer(s => s.Mine("aasiRequests", "1002").Single()["STATUSUJIAN"] = "failed");
            Device.Tap("btnJadwal");
            Assert.Contains("Request VA Number", Device.Screen());
            // Requesting the VA makes the server store NOMORVA. The page then shows that number
            // with status UNPAID.
            screen = Device.Link("viewKontent", "Request VA Number");
            string va;
            lock (Server.State.Lock)
                va = (string)Server.State.Mine("aasiRequests", "1002").Single()["NOMORVA"];
            Assert.False(string.IsNullOrEmpty(va));
            Assert.Equal("FormJadwalAASI", Shown);
            Assert.Contains(va, screen);
            Assert.Contains("UNPAID", screen);
        }

        [Fact]
        public void L10_AasiSchedule_AFailedExamWithNoBillYet_OffersAVa()
        {
            // A failed exam with an empty IDTAGIHAN has no bill. The page offers only the VA
            // request, not a payment check.
            OnServer(s => { var q = s.Mine("aasiRequests", "1002").Single(); q["STATUSUJIAN"] = "failed"; q["IDTAGIHAN"] = ""; });
            LogInToHome("1002", "234567");
            OpenLayanan(2);
            Device.Row("listAASI", 0, "\"View\"");
            Device.Tap("btnJadwal");
            Assert.DoesNotContain("Check Pembayaran", Device.Screen());
            var screen = Device.Link("viewKontent", "Request VA Number");
            string va;
            lock (Server.State.Lock)
                va = (string)Server.State.Mine("aasiRequests", "1002").Single()["NOMORVA"];
            Assert.Contains(va, screen);
        }

        // ---- rules the jobs rest on ----

        [Fact]
        public void L4_AajiRegistration_WithoutTheKtpPhoto_IsRefusedByTheServer()
        {
            AgreementAccepted();
            OpenAajiForm();
            // The draft is saved with no uploads, so the later submit lacks PATHFOTOKTP.
            Device.Tap("btnSDraft");
            Device.Answer("accept");
            Device.Tap("btnJadwal");
            Device.Pick("cboKotaUjian", 1);
            Device.Pick("cboLokasiUjian", 1);
            Device.Pick("cboTglUjian", 1);
            Device.Tap("btnSubmit");
            // The server refuses the submit and names the missing field. The status stays
            // "Konfirmasi", and no SUBMIT row is created.
            Assert.Equal("Submit data pendaftaran Calon AAJI gagal, PATHFOTOKTP harus diisi.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("Status Pendaftaran : Konfirmasi", Device.Find<ExtendLabel>("lblStatus").Text);
            lock (Server.State.Lock)
                Assert.DoesNotContain(Server.State.Mine("aajiRequests", "1002"), x => (string)x["STATUS"] == "SUBMIT");
        }

        [Fact]
        public void L4_AajiRegistration_IsRefusedWhileOneIsBeingProcessed()
        {
            AgreementAccepted();
            // With a SUBMIT record in place, the schedule page hides both the submit and the
            // download buttons.
            AajiRequest(new JObject { ["STATUS"] = "SUBMIT", ["NAMA"] = "Sari Wulandari", ["KOTAUJIAN"] = "Bandung", ["LOKASIUJIAN"] = "Kantor Cabang Bandung", ["HARIUJIAN"] = "Sabtu", ["TGLUJIAN"] = DateTime.Today.AddDays(12).ToString("yyyy-MM-dd"), ["TANGGAL"] = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") });
            OpenAajiForm();
            Device.Tap("btnJadwal");
            Assert.Equal("Status Pendaftaran : Submit", Device.Find<ExtendLabel>("lblStatus").Text);
            Assert.False(Device.Find<Button>("btnSubmit").IsVisible);
            Assert.False(Device.Find<Button>("btnSubmitDw").IsVisible);
        }

        [Fact]
        public void L4_SubmittedAajiRegistration_WithNoExamDateYet_ShowsItsSchedulePage()
        {
            AgreementAccepted();
            // This SUBMIT record has no HARIUJIAN or TGLUJIAN. The page must still open without
            // errors and hide the fixed-date label.
            AajiRequest(new JObject { ["STATUS"] = "SUBMIT", ["NAMA"] = "Sari Wulandari", ["KOTAUJIAN"] = "Bandung", ["LOKASIUJIAN"] = "Kantor Cabang Bandung", ["TANGGAL"] = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") });
            OpenAajiForm();
            Device.Tap("btnJadwal");
            Assert.Equal("FormJadwalAAJI", Shown);
            Assert.Equal("Status Pendaftaran : Submit", Device.Find<ExtendLabel>("lblStatus").Text);
            Assert.False(Device.Find<ExtendLabel>("lblTglUjianTetap").IsVisible);
            Assert.False(Device.Find<Button>("btnSubmit").IsVisible);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void L8_AasiSubmit_IsHiddenOnceTheRegistrationIsApproved()
        {
            // 1002's stored AASI registration is APPROVE, so the form hides its submit button.
            LogInToHome("1002", "234567");
            OpenLayanan(2);
            Device.Row("listAASI", 0, "\"View\"");
            Assert.Equal("Pendaftaran AASI anda berstatus APPROVE.", Device.Find<Label>("lblNotifValidasi").Text);
            Assert.False(Device.Find<Button>("btnSubmit").IsVisible);
        }
    }
}
