/*
 * Exercises the coaching (Pembinaan) menu: agent and customer material folders, e-Learning,
 * definitions and the benefit illustration forms. Tests log in through LogInApprovedToHome so that
 * Home does not redirect to a pending ePolis. They open a row of the Pembinaan list and then rows
 * of its sub-list, and judge results by the page type shown, the screen text, the [open-file]
 * lines and the dialogs. Some tests change the server's seeded state under its lock before logging
 * in, or stop the server partway through to check that the wait dialog closes.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>T1–T5: agent and customer coaching materials, e-Learning, definitions, benefit illustrations.</summary>
    public class CoachingJobsTests : AppSession
    {
        /// <summary>An agent on the Pembinaan menu; 1001's new ePolis counts as approved already (while one waits, Home
        /// asks for it on every return).</summary>
        string OpenCoaching(string user = "1001", string password = "123456")
        {
            // The default agent 1001 is licensed; passing 1002 leads to the refusal for unlicensed
            // agents on the agent row.
            LogInApprovedToHome(user, password);
            var screen = Device.Tap("btnPembinaan");
            Assert.Equal("FormListPembinaan", Shown);
            return screen;
        }

        string OpenAgentCoaching()
        {
            OpenCoaching();
            // Row 0 of the Pembinaan list is agent coaching; rows 1 to 3 open customer coaching,
            // e-Learning and definitions.
            var screen = Device.Row("listPembinaan", 0, "\"View\"");
            Assert.Equal("PembinaanAgenAuto", Shown);
            return screen;
        }

        /// <summary>
        /// Every file opened since the last ClearLines, in opening order, with the [open-file]
        /// prefix cut off. Unlike OpenedPdf in the bonus tests, this allows zero files or several.
        /// </summary>
        string[] OpenedFiles() =>
            Device.Lines.Where(l => l.StartsWith("[open-file] ")).Select(l => l.Substring("[open-file] ".Length)).ToArray();

        /// <summary>The messages of the alerts shown one after another, each answered.</summary>
        string[] Alerts()
        {
            var messages = new System.Collections.Generic.List<string>();
            // Each alert is answered so the loop can see whether another one follows; an empty
            // array means no alert was shown.
            while (Device.Dialog != null)
            {
                messages.Add(Device.Dialog.Message);
                Device.Answer("accept");
            }
            return messages.ToArray();
        }

        [Fact]
        public void T1_AgentCoaching_OpensAFoldersFiles_AndAWebMaterial()
        {
            var screen = OpenAgentCoaching();
            Assert.Contains("[0] attachment.png | Produk Asuransi | Materi produk untuk agen | View", screen);
            Assert.Contains("Simulasi Manfaat Asuransi Proteksi 8", screen);

            Device.ClearLines();
            // Row 0 is a folder holding two files. One tap opens both, in order, and the page
            // stays on the list.
            Device.Row("listPembinaanAgen", 0, "\"View\"");
            var files = OpenedFiles().Select(Path.GetFileName).ToArray();
            Assert.Equal(2, files.Length);
            Assert.StartsWith("Pengenalan Galridor Pro-", files[0]);
            Assert.StartsWith("Video Istikmal-", files[1]);
            Assert.Equal("PembinaanAgenAuto", Shown);

            // A folder whose material is a web page: the page stays open on the material.
            screen = Device.Row("listPembinaanAgen", 1, "\"View\"");
            Assert.Equal("ForWebELearning", Shown);
            // The expected address is BaseUrl combined with an absolute path, so any path in
            // BaseUrl is replaced by /materials/14.html.
            Assert.Contains("viewKontent: url \"" + new System.Uri(new System.Uri(Server.BaseUrl), "/materials/14.html") + "\"", screen);
        }

        [Fact]
        public void T1_AgentCoaching_FolderFilesWhileTheServerIsUnreachable_CloseTheWaitAndThePage()
        {
            OpenAgentCoaching();
            // Stopping the in-process server makes the folder's file requests fail. The page must
            // stay, and the wait dialog must not be left showing.
            Server.App.StopAsync().GetAwaiter().GetResult();
            Device.Row("listPembinaanAgen", 0, "\"View\"");
            Assert.Equal("PembinaanAgenAuto", Shown);
            Assert.False(WaitShown);
        }

        [Fact]
        public void T1_AgentCoaching_SubFolderWhenTheUserLoggedInOnAnotherPhoneDuringTheSync_AsksToLogOut_AndOpeningAgainDoesNotHang()
        {
            // A child row naming 13 as its parent, with no file type, makes row 1 open the
            // sub-folder page instead of the web material seen in the first T1 test.
            lock (Server.State.Lock)
                Server.State.List("materials").Add(new Newtonsoft.Json.Linq.JObject { ["ID"] = 17, ["PARENT"] = 13, ["JENIS"] = "AGEN", ["TITLE"] = "Teknik Lanjutan", ["JENISFILE"] = null });
            OpenAgentCoaching();
            LogInOnAnotherPhoneDuringTheSync("1001");

            // This is the first request after the token change, so the logout prompt appears while
            // PembinaanAgenSubAuto is already shown.
            Device.Row("listPembinaanAgen", 1, "\"View\"");
            Assert.Equal("PembinaanAgenSubAuto", Shown);
            Assert.Equal("User ini sudah digunakan di perangkat lain, silahkan logout.", Device.Dialog.Message);
            Device.Answer("accept");
            Device.Tap("btnBack");

            // Opening the sub-folder and the file folder again must not leave the wait dialog up.
            // Backing out must then reach Home with no errors recorded.
            Device.Row("listPembinaanAgen", 1, "\"View\"");
            Assert.False(WaitShown);
            Device.Tap("btnBack");
            Device.Row("listPembinaanAgen", 0, "\"View\"");
            Assert.False(WaitShown);
            Device.Tap("btnBack");
            Device.Tap("btnBack");
            Device.Tap("btnBack");
            Assert.Equal("Home", Shown);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void T1_AgentCoaching_IsRefusedToAnUnlicensedAgent()
        {
            OpenCoaching("1002", "234567");
            Device.Row("listPembinaan", 0, "\"View\"");
            // Only the start of the message is checked.
            Assert.StartsWith("Bapak/Ibu tidak dapat akses sub menu Pembinaan Agen karena belum terdaftar sebagai agen berlisensi AAJI.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("FormListPembinaan", Shown);
        }

        [Fact]
        public void T2_CustomerCoaching_OpensTheFoldersFile()
        {
            OpenCoaching();
            var screen = Device.Row("listPembinaan", 1, "\"View\"");
            Assert.Equal("PembinaanNasabahAuto", Shown);
            Assert.Contains("[0] attachment.png | Edukasi Nasabah | Materi untuk nasabah | View", screen);

            Device.ClearLines();
            Device.Row("listPembinaanNasabah", 0, "\"View\"");
            var file = Assert.Single(OpenedFiles());
            Assert.StartsWith("Mengapa Perlu Asuransi-", Path.GetFileName(file));
            Assert.Equal("PembinaanNasabahAuto", Shown);
        }

        [Fact]
        public void T2_CustomerCoaching_FolderFileWhileTheServerIsUnreachable_ClosesTheWaitAndThePage()
        {
            OpenCoaching();
            Device.Row("listPembinaan", 1, "\"View\"");
            Server.App.StopAsync().GetAwaiter().GetResult();
            Device.Row("listPembinaanNasabah", 0, "\"View\"");
            Assert.Equal("PembinaanNasabahAuto", Shown);
            Assert.False(WaitShown);
        }

        [Fact]
        public void T2_CustomerCoaching_WithNoMaterials_KeepsTheUserLoggedIn()
        {
            // ToList copies the customer materials before they are removed, so the JSON container
            // is not changed while its rows are being enumerated.
            lock (Server.State.Lock)
                foreach (var m in Server.State.Rows("materials").Where(x => (string)x["JENIS"] == "NASABAH").ToList())
                    m.Remove();
            OpenCoaching();
            Device.Row("listPembinaan", 1, "\"View\"");
            // An empty customer list must raise no alert, in particular no logout prompt, and must
            // leave the customer page shown.
            Assert.Empty(Alerts());
            Assert.Equal("PembinaanNasabahAuto", Shown);
        }

        [Fact]
        public void T3_ELearning_ShowsThePage()
        {
            OpenCoaching();
            var screen = Device.Row("listPembinaan", 2, "\"View\"");
            Assert.Equal("FormElearning", Shown);
            Assert.Contains("Ikuti modul e-learning setiap bulan untuk meningkatkan kompetensi anda.", screen);
        }

        [Fact]
        public void T4_Definitions_ShowTheGlossary()
        {
            OpenCoaching();
            var screen = Device.Row("listPembinaan", 3, "\"View\"");
            Assert.Equal("FormDefinisi", Shown);
            Assert.Contains("Uang Pertanggungan : manfaat yang dibayarkan bila tertanggung meninggal dunia.", screen);
        }

        [Fact]
        public void T5_Illustration_OfTheChosenPremiumGenderAndFrequency_OpensAsPdf()
        {
            OpenAgentCoaching();
            Device.Row("listPembinaanAgen", 5, "\"View\"");
            Assert.Equal("FormSimulasiIlustrasiIstikmal", Shown);

            Device.Type("txtNama", "Andi Wijaya");
            // The birth-year picker is indexed from 1940, so this picks the year 36 years back.
            // Indices 2, 2 and 1 are the choices whose PDF must read Wanita and 500.000 four times
            // a year.
            Device.Pick("txtTahun", System.DateTime.Today.Year - 36 - 1940);
            Device.Pick("cboJK", 2);
            Device.Pick("cboFrekBayar", 2);
            Device.Pick("cboPremi", 1);
            Device.ClearLines();
            Device.Tap("btnSubmit");
            Assert.Null(Device.Dialog);
            var text = PdfText(Assert.Single(OpenedFiles()));
            Assert.StartsWith("Ilustrasi Manfaat Asuransi Istikmal", text);
            Assert.Contains("Andi Wijaya", text);
            Assert.Contains("Wanita", text);
            Assert.Contains("Rp 500.000 x 4 per tahun", text);
        }

        [Fact]
        public void T5_Illustration_WithoutNameOrAge_IsRefused_AndEveryProductOpensItsForm()
        {
            OpenAgentCoaching();
            Device.Row("listPembinaanAgen", 4, "\"View\"");
            Assert.Equal("FormSimulasiIlustrasiGain", Shown);
            Device.ClearLines();
            Device.Tap("btnSubmit");
            // With nothing filled in, the two alerts come in this order. The age alert appears
            // only once the name and frequency checks pass.
            Assert.Equal(new[] { "Nama harus diisi.", "Harap memilih frekuensi pembayaran premi." }, Alerts());
            Device.Type("txtNama", "Andi Wijaya");
            Device.Pick("cboFrekBayar", 1);
            Device.Tap("btnSubmit");
            Assert.Equal(new[] { "Usia harus lebih besar dari 0 tahun." }, Alerts());
            // Refused submissions must open no file.
            Assert.Empty(OpenedFiles());
            Device.Back();

            // Rows 2, 3 and 6 each open their own illustration form, and Back returns to the agent
            // list before the next row.
            foreach (var (row, page) in new[] { (2, "FormSimulasiIlustrasi"), (3, "FormSimulasiIlustrasiRensaZo"), (6, "FormSimulasiIlustrasiProteksiDelapan") })
            {
                Device.Row("listPembinaanAgen", row, "\"View\"");
                Assert.Equal(page, Shown);
                Device.Back();
            }
        }

        [Fact]
        public void T5_Illustration_WithABirthDateAfterToday_IsRefusedForItsAge()
        {
            OpenAgentCoaching();
            Device.Row("listPembinaanAgen", 3, "\"View\"");
            Assert.Equal("FormSimulasiIlustrasiRensaZo", Shown);

            Device.Type("txtNama", "Andi Wijaya");
            // Index Today.Year + 1 - 1940 picks next year as the birth year, which gives an age
            // below zero. It must be refused like an unset age, and no error may be recorded.
            Device.Pick("txtTahun", System.DateTime.Today.Year + 1 - 1940);
            Device.ClearLines();
            Device.Tap("btnSubmit");
            Assert.Equal(new[] { "Usia harus lebih besar dari 0 tahun." }, Alerts());
            Assert.Empty(OpenedFiles());
            Assert.Empty(Device.Errors);
        }
    }
}
