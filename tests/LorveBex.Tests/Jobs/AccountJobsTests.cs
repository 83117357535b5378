/*
 * Drives the app's account sub-menu end to end on the simulated device and checks what it shows
 * and what reaches the server. Each test logs an agent in with a user id and password, then taps,
 * picks, types and answers dialogs. It asserts on the rendered screen text, the page now shown,
 * the PDF files the phone opened, or the records held in the server's state. The private helpers
 * reach a sub-menu item by reading the screen's numbered rows, find a view's screen number inside
 * a named owner view, read an agent's update requests under the server's lock and dismiss stacked
 * alerts. Tests that check files clear the device's output lines first, so the file lookup sees
 * only what the tap produced.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>P1–P11: profile, business card, certificates, agent data updates and the agency agreement (☰ Akun Saya).</summary>
    public class AccountJobsTests : AppSession
    {
        /// <summary>☰ → "Akun Saya >>" → the sub-menu; returns the screen with the sub-menu open.</summary>
        string OpenAkunSaya()
        {
            Device.Tap("btnDrawMenu");
            // Row 0 of the drawer list opens the account sub-menu; the returned screen text is
            // what OpenAccountItem parses for the sub-menu's rows.
            return Device.Row("listMenuHome", 0);
        }

        string OpenAccountItem(string item)
        {
            var screen = OpenAkunSaya();
            // Multiline lets ^ and $ match each rendered line, so a line such as "  [1] Kartu
            // Nama" yields group 1 "1" and group 2 "Kartu Nama".
            var rows = Regex.Matches(screen, @"^\s*\[(\d+)\] (.*)$", RegexOptions.Multiline).Cast<Match>().ToList();
            // Single throws when the label is missing or appears twice, so an item hidden for an
            // agent fails here instead of tapping a wrong row.
            var row = rows.Single(m => m.Groups[2].Value.Trim() == item);
            // The row index comes from the screen, not a fixed position, because the sub-menu
            // differs per agent (P5 shows Keagenan absent).
            return Device.Row("listSubMenuHome", int.Parse(row.Groups[1].Value));
        }

        /// <summary>Keagenan → MenuSPK → row (0 Pengkinian Data Agen, 1 Surat Perjanjian Keagenan).</summary>
        string OpenKeagenan(int row)
        {
            OpenAccountItem("Keagenan");
            // Checking the page first makes a wrong navigation fail here, before listSPK is looked
            // for on the wrong page.
            Assert.Equal("MenuSPK", Shown);
            return Device.Row("listSPK", row, "\"View\"");
        }

        /// <summary>The one file the phone opened since the lines were cleared: a PDF whose name starts so.</summary>
        string OpenedPdf(string nameStart = "")
        {
            // Only lines written since the last Device.ClearLines are present, which is why the
            // file tests clear them before tapping download.
            var opened = Device.Lines.Where(l => l.StartsWith("[open-file] ")).ToList();
            Assert.Single(opened);
            var path = opened[0].Substring("[open-file] ".Length);
            // With the default empty nameStart this check always passes, so only the extension and
            // header are verified.
            Assert.StartsWith(nameStart, Path.GetFileName(path));
            Assert.EndsWith(".pdf", path);
            // The first four bytes of a PDF file are the ASCII header "%PDF"; each byte is cast to
            // one char for the comparison.
            Assert.Equal("%PDF", new string(File.ReadAllBytes(path).Take(4).Select(b => (char)b).ToArray()));
            return path;
        }

        /// <summary>The screen number of the view named name inside the view named owner (two uploaders share names).</summary>
        static string NumberIn(string screen, string owner, string name)
        {
            var lines = screen.Split('\n');
            // Finds the owner's line, shaped as a screen number, a type word and the view name. If
            // none matches, FindIndex gives -1 and Skip(-1) skips nothing, so the search then runs
            // from the top.
            int start = System.Array.FindIndex(lines, l => Regex.IsMatch(l, @"^\s*\d+ \S+ " + owner + @"\b"));
            // The first matching name at or after the owner's line wins, so the uploaders' shared
            // btnGallery resolves to the one inside the given owner; \b stops a longer name from
            // matching.
            var line = lines.Skip(start).First(l => Regex.IsMatch(l, @"^\s*\d+\s+\S+ " + name + @"\b"));
            // The first digit run on the line is its leading screen number; for a line "  12
            // Button btnGallery" this returns "#12".
            return "#" + Regex.Match(line, @"\d+").Value;
        }

        JObject[] Requests(string userId)
        {
            // The server runs alongside the test, so the records are read under its lock and
            // copied with ToArray before the lock is released.
            lock (Server.State.Lock)
                return Server.State.Mine("agentUpdates", userId).ToArray();
        }

        /// <summary>Answers the alerts the page shows one after another; returns their messages.</summary>
        string[] AnswerAll()
        {
            var messages = new System.Collections.Generic.List<string>();
            // Each answer dismisses one alert and the page may then show the next; the loop ends
            // when no dialog is left.
            while (Device.Dialog != null)
            {
                messages.Add(Device.Dialog.Message);
                Device.Answer("cancel");
            }
            return messages.ToArray();
        }

        [Fact]
        public void P1_Profile_ShowsTheAgentsData()
        {
            LogInApprovedToHome("1002", "234567");

            var screen = OpenAccountItem("Data Diri / Profil");

            Assert.Equal("FormProfile", Shown);
            Assert.Contains("lblNama: \"Nama : Sari Wulandari\"", screen);
            Assert.Contains("lblTanggalLahir: \"Tanggal Lahir : 02/02/1995\"", screen);
            Assert.Contains("lblNoIdentitas: \"No Identitas : 3273014202950002\"", screen);
            Assert.Contains("lblSponsor: \"Sponsor : 1001 - Budi Santoso\"", screen);
            Assert.Contains("lblKeterangan: \"Perhatian : Agen belum berlisensi\"", screen);
        }

        [Fact]
        public void P1_Profile_AfterALoginOnAnotherPhone_LogsThisPhoneOut()
        {
            LogInApprovedToHome("1002", "234567");
            // Waiting for sync first lets the device's pending work finish before the second login
            // replaces this phone's session.
            WaitForSync();
            // A plain HttpClient logs the same agent in straight against the server, standing for
            // another phone; the response must carry a Token.
            using (var other = new HttpClient())
                Assert.Contains("\"Token\"", other.GetStringAsync(Server.BaseUrl + "User/Login?UserId=1002&Password=234567").Result);

            OpenAccountItem("Data Diri / Profil");

            // The device's next request uses its old session, so the app reports the login
            // elsewhere and returns to the login page.
            Assert.Equal("Id ini sudah digunakan di hp lain, silahkan login kembali.", Device.Dialog.Message);
            Device.Answer("cancel");
            Assert.Equal("LogIn", Shown);
        }

        [Fact]
        public void P2_BusinessCard_ShowsTheCard_AndDownloadsItAsPdf()
        {
            LogInApprovedToHome("1002", "234567");

            var screen = OpenAccountItem("Kartu Nama");

            Assert.Equal("FormKartuNama", Shown);
            Assert.Contains("lblIsiNamaAgen: \"Sari Wulandari\"", screen);
            Assert.Contains("lblIsiKodeAgen: \"AG1002\"", screen);
            Assert.Contains("lblIsiTelpAgen: \"081200001002\"", screen);
            Assert.Contains("lblIsiLevelAgen: \"Agen\"", screen);

            // Clearing first leaves exactly the one open-file line that OpenedPdf requires.
            Device.ClearLines();
            Device.Tap("btnDownload");
            // No dialog means the download raised no error alert before opening the file.
            Assert.Null(Device.Dialog);
            var text = PdfText(OpenedPdf("Kartu Nama -1002-"));
            Assert.Contains(": Sari Wulandari", text);
            Assert.Contains(": AG1002", text);
            Assert.Contains(": 081200001002", text);
        }

        [Fact]
        public void P3_BusinessCardPhoto_NeedsANewPhoto_ThenIsUploadedAndSet()
        {
            LogInApprovedToHome("1002", "234567");
            OpenAccountItem("Kartu Nama");

            Device.Tap("btnUpload");
            // Uploading before choosing a photo is refused with an alert.
            Assert.Equal("Update foto gagal, tidak ada foto baru untuk diupdate", Device.Dialog.Message);
            Device.Answer("cancel");

            // Choosing from the gallery gives the form a new photo, so the second upload succeeds.
            Device.Tap("btnGallery");
            Device.Tap("btnUpload");
            Assert.Equal("Update foto sukses", Device.Dialog.Message);
            Device.Answer("cancel");

            string foto;
            lock (Server.State.Lock)
                foto = (string)Server.State.Agent("1002")["FotoKartuNama"];
            Assert.StartsWith("uploads/1002/", foto);
            // The stored photo path must resolve to a file the server actually holds.
            Assert.NotNull(Server.State.GetFile(foto));
        }

        [Fact]
        public void P4_Certificates_OpenTheChosenCertificateAsPdf()
        {
            LogInApprovedToHome("1001", "123456");
            OpenAccountItem("Sertifikat");
            Assert.Equal("PembinaanSertifikat", Shown);

            // Tapping the first row's View opens the list of the agent's certificate files.
            var screen = Device.Row("listPembinaanSertifikat", 0, "\"View\"");
            Assert.Equal("PembinaanSertifikatSebelumFile", Shown);
            Assert.Contains("[0] attachment.png | Sertifikat Lulus Ujian AAJI | View", screen);
            Assert.Contains("[1] attachment.png | Sertifikat Lulus Ujian AASI | View", screen);

            Device.ClearLines();
            Device.Row("listPembinaanSertifikat", 1, "\"View\"");
            var text = PdfText(OpenedPdf("Sertifikat Lulus Ujian AASI-"));
            Assert.Contains(": Sertifikat Lulus Ujian AASI", text);
            Assert.Contains(": Budi Santoso", text);
            Assert.Equal("PembinaanSertifikatSebelumFile", Shown);
        }

        [Fact]
        public void P4_CertificateWhileTheServerIsUnreachable_ClosesTheWaitAndThePage()
        {
            LogInApprovedToHome("1001", "123456");
            OpenAccountItem("Sertifikat");
            Device.Row("listPembinaanSertifikat", 0, "\"View\"");
            // Stopping the server makes the next request fail to reach it; the test then checks
            // that the page stays and the wait indicator is gone.
            Server.App.StopAsync().GetAwaiter().GetResult();
            Device.Row("listPembinaanSertifikat", 1, "\"View\"");
            Assert.Equal("PembinaanSertifikatSebelumFile", Shown);
            Assert.False(WaitShown);
        }

        [Fact]
        public void P4_Certificates_AnAgentWithoutAnyIsToldSo()
        {
            LogInApprovedToHome("1002", "234567");
            OpenAccountItem("Sertifikat");

            Device.Row("listPembinaanSertifikat", 0, "\"View\"");

            Assert.Equal("Anda belum mempunyai sertifikat", Device.Dialog.Message);
            Device.Answer("cancel");
            Assert.Equal("PembinaanSertifikat", Shown);
        }

        [Fact]
        public void P5_Keagenan_IsNotOfferedToAnUnlicensedAgent()
        {
            LogInApprovedToHome("1002", "234567");

            var screen = OpenAkunSaya();

            Assert.Contains("[0] Data Diri / Profil", screen);
            Assert.Contains("[1] Kartu Nama", screen);
            Assert.DoesNotContain("Keagenan", screen);
        }

        [Fact]
        public void P1_Profile_IsRefusedToANonMember()
        {
            LogInApprovedToHome("1003", "345678");

            OpenAccountItem("Data Diri / Profil");

            Assert.Equal("Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", Device.Dialog.Message);
            Device.Answer("cancel");
            Assert.Equal("Home", Shown);
        }

        [Fact]
        public void P5_DataUpdateRequests_ListedLastFirst_AndFilteredByStatus()
        {
            LogInApprovedToHome("1001", "123456");

            var screen = OpenKeagenan(0);

            Assert.Equal("FormPengkinianDataAgen", Shown);
            Assert.Contains("[0] No Pengajuan : PD20230310002 | Tanggal Pengajuan : 10/03/2023 | Status Pengajuan : Approve", screen);
            Assert.Contains("[1] No Pengajuan : PD20220905001 | Tanggal Pengajuan : 05/09/2022 | Status Pengajuan : Reject", screen);

            // Index 3 leaves only the rejected request listed.
            screen = Device.Pick("cboStatus", 3);
            Assert.Contains("listViewPengkinianDataAgen: (1 rows)", screen);
            Assert.Contains("[0] No Pengajuan : PD20220905001", screen);
        }

        [Fact]
        public void P5_AllStatuses_ReloadsTheRequestsFromTheServer()
        {
            LogInApprovedToHome("1001", "123456");
            OpenKeagenan(0);
            lock (Server.State.Lock)
            {
                // A copy of an existing request keeps this agent's fields; the new number and
                // status "0" make it a further entry. Requests takes the same lock again, which
                // Monitor allows on the same thread.
                var request = (JObject)Requests("1001")[0].DeepClone();
                request["NOPENGAJUAN"] = "PD20250101009";
                request["STATUS_PENGAJUAN"] = "0";
                Server.State.List("agentUpdates").Add(request);
            }

            Device.Pick("cboStatus", 3);
            // Switching the filter away and back to index 0 must show three rows, proving the list
            // was reloaded from the server and not from the earlier result.
            var screen = Device.Pick("cboStatus", 0);
            Assert.Contains("listViewPengkinianDataAgen: (3 rows)", screen);
            Assert.Contains("No Pengajuan : PD20250101009", screen);
        }

        [Fact]
        public void P6_DataUpdate_IsSubmitted_ThenNoOtherRequestWhileItIsOpen()
        {
            LogInApprovedToHome("1001", "123456");
            OpenKeagenan(0);
            var screen = Device.Tap("btnBukaTiketBaru");
            Assert.Equal("FormPengkinianDataAgenIsi", Shown);
            // Prefilled from the profile and the last approved request; the agreement was renewed last, so a data update is due.
            Assert.Contains("txtEntry: \"3171011503800001\"", screen);
            Assert.Contains("txtEntry: \"Melindungi keluarga Indonesia\"", screen);
            // Only the data update may be filed: the agreement submit is disabled and the data
            // submit is not.
            Assert.Contains("btnSubmitSPK: \"\" (disabled)", screen);
            Assert.DoesNotContain("btnSubmit: \"\" (disabled)", screen);

            Device.Pick("cboPropinsi", 1);
            Device.Pick("cboKabupaten", 1);
            Device.Pick("cboKecamatan", 1);
            // Index 2 in the village list yields the KELURAHAN value asserted below.
            Device.Pick("cboKelurahan", 2);
            Device.Type("TxtAlamat", "Jl. Melati No. 12, Jakarta Selatan");
            screen = Device.Type("txtAlamatKodepos", "12120");
            // Both uploaders contain a btnGallery, so the photo uploader's one is tapped by its
            // screen number.
            Device.Tap(NumberIn(screen, "UploaderFoto", "btnGallery"));
            Device.Tap("btnSubmit");
            // Submitting asks for confirmation; answering "Ya" sends the request.
            Device.Answer("Ya");

            // The new request number is "PD", today's date as yyyyMMdd and the sequence "004".
            Assert.Equal("Pengajuan PD" + System.DateTime.Today.ToString("yyyyMMdd") + "004 berhasil dikirim.", Device.Dialog.Message);
            Device.Answer("cancel");
            var sent = Requests("1001").Last();
            Assert.Equal("0", (string)sent["FLAG_TYPE"]);
            Assert.Equal("0", (string)sent["STATUS_PENGAJUAN"]);
            Assert.Equal("Jl. Melati No. 12, Jakarta Selatan", (string)sent["ALAMAT"]);
            Assert.Equal("Gunung", (string)sent["KELURAHAN"]);
            Assert.Equal("uploads/1001/1001/SPK.jpg", (string)sent["FILE_SPK"]);
            Assert.StartsWith("uploads/1001/", (string)sent["FILE_FOTO"]);

            // The list opens on top, the new request first; while it is open neither request can be filed.
            screen = Device.Screen();
            Assert.Equal("FormPengkinianDataAgen", Shown);
            Assert.Contains("[0] No Pengajuan : " + (string)sent["NOPENGAJUAN"] + " | Tanggal Pengajuan : " + System.DateTime.Today.ToString("dd/MM/yyyy") + " | Status Pengajuan : New", screen);
            screen = Device.Tap("btnBukaTiketBaru");
            // With a request still open, both submit buttons are disabled on the new form.
            Assert.Contains("btnSubmit: \"\" (disabled)", screen);
            Assert.Contains("btnSubmitSPK: \"\" (disabled)", screen);
        }

        [Fact]
        public void P7_AgreementRenewal_WithTheSignedSpkPhoto_IsSubmitted()
        {
            LogInApprovedToHome("1004", "456789");
            OpenKeagenan(0);
            var screen = Device.Tap("btnBukaTiketBaru");
            // The last approved request was a data update, so the agreement renewal is due.
            Assert.Contains("btnSubmit: \"\" (disabled)", screen);
            // Here the agreement submit is enabled and the data submit disabled, the opposite of
            // P6.
            Assert.DoesNotContain("btnSubmitSPK: \"\" (disabled)", screen);

            Device.Pick("cboPropinsi", 2);
            Device.Pick("cboKabupaten", 2);
            Device.Pick("cboKecamatan", 1);
            screen = Device.Pick("cboKelurahan", 1);
            // The SPK and photo uploaders each get their own gallery photo, tapped by number
            // within their owner.
            Device.Tap(NumberIn(screen, "UploaderSPK", "btnGallery"));
            Device.Tap(NumberIn(screen, "UploaderFoto", "btnGallery"));
            Device.Tap("btnSubmitSPK");
            Device.Answer("Ya");

            // The date part is matched as any eight digits.
            Assert.Matches(@"^Pengajuan PD\d{8}004 berhasil dikirim\.$", Device.Dialog.Message);
            Device.Answer("cancel");
            var sent = Requests("1004").Last();
            Assert.Equal("1", (string)sent["FLAG_TYPE"]);
            Assert.Equal("Kemiri Muka", (string)sent["KELURAHAN"]);
            Assert.StartsWith("uploads/1004/", (string)sent["FILE_SPK"]);
            // The SPK photo and the agent photo are stored as separate files.
            Assert.NotEqual((string)sent["FILE_SPK"], (string)sent["FILE_FOTO"]);
            Assert.NotNull(Server.State.GetFile((string)sent["FILE_SPK"]));
            Assert.NotNull(Server.State.GetFile((string)sent["FILE_FOTO"]));
        }

        [Fact]
        public void P7_AgreementRenewal_WithoutRegionAndPhotos_IsRefusedByTheForm()
        {
            LogInApprovedToHome("1004", "456789");
            OpenKeagenan(0);
            Device.Tap("btnBukaTiketBaru");

            Device.Tap("btnSubmitSPK");
            Device.Answer("Ya");
            // Confirming the empty form raises one alert per missing field, collected in the order
            // shown.
            var messages = AnswerAll();

            Assert.Equal(new[] { "Propinsi harus dipilih", "Kota Kabupaten harus dipilih", "Kecamatan harus dipilih", "Kelurahan harus dipilih",
                                 "Foto SPK Keagenan harus dilampirkan", "Foto harus dilampirkan" }, messages);
            // The agent still has just the one earlier request, so nothing was sent.
            Assert.Single(Requests("1004"));
        }

        [Fact]
        public void P8_AgreementPdf_PrefilledFromTheForm_Opens()
        {
            LogInApprovedToHome("1001", "123456");
            OpenKeagenan(0);
            Device.Tap("btnBukaTiketBaru");
            // The typed address must appear in the PDF, showing the PDF is built from the form's
            // current values.
            Device.Type("TxtAlamat", "Jl. Kenanga No. 7, Bogor");

            Device.ClearLines();
            Device.Tap("btnDownload");

            Assert.Null(Device.Dialog);
            var text = PdfText(OpenedPdf());
            Assert.StartsWith("Surat Perjanjian Keagenan", text);
            Assert.Contains(": Budi Santoso", text);
            Assert.Contains(": Jl. Kenanga No. 7, Bogor", text);
        }

        [Fact]
        public void P9_AgreementText_IsShown()
        {
            LogInApprovedToHome("1001", "123456");
            OpenKeagenan(0);
            Device.Tap("btnBukaTiketBaru");

            var screen = Device.Tap("btnShowSPK");

            Assert.Equal("FormSPKOnlineShow", Shown);
            // The agreement page shows its text as HTML in a WebView.
            Assert.Contains("WebView viewKontent: html \"PERJANJIAN KEAGENAN ASURANSI JIWA", screen);
        }

        [Fact]
        public void P10_RequestDetail_ShowsTheRequest()
        {
            LogInApprovedToHome("1001", "123456");
            OpenKeagenan(0);

            // Row 1's Detail opens the older, rejected request.
            var screen = Device.Row("listViewPengkinianDataAgen", 1, "\"Detail\"");

            Assert.Equal("FormPengkinianDataAgenDetail", Shown);
            Assert.Contains("No Pengajuan : PD20220905001 - Status Pengajuan : Reject", screen);
            Assert.Contains("Kelurahan : Senayan", screen);
            Assert.Contains("Keterangan : Ditolak: foto KTP tidak terbaca", screen);
        }

        [Fact]
        public void P11_AgencyAgreement_ShowsTheAgent_ReadsAndDownloadsTheAgreement()
        {
            LogInApprovedToHome("1001", "123456");

            var screen = OpenKeagenan(1);

            Assert.Equal("FormSPKPengkinianDataAgen", Shown);
            Assert.Contains("lblNama: \"Nama : Budi Santoso\"", screen);
            Assert.Contains("lblKodeAgen: \"Kode Agen : AG1001\"", screen);

            Device.ClearLines();
            Device.Tap("btnDownload");
            Assert.Null(Device.Dialog);
            var text = PdfText(OpenedPdf());
            Assert.StartsWith("Surat Perjanjian Keagenan", text);
            Assert.Contains(": Budi Santoso", text);
            Assert.Contains(": 3171011503800001", text);

            // After the download, the page can still open the agreement text.
            Device.Tap("btnShowSPK");
            Assert.Equal("FormSPKOnlineShow", Shown);
        }
    }
}
