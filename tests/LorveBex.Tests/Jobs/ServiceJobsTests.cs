/*
 * Drives the customer-care, policy-delivery and tax-statement screens through the session's
 * simulated Device, then checks what is shown and what the fake server keeps in Server.State.
 * Every test starts at the Layanan list through OpenRow, which logs agent 1001 in fresh, so no
 * navigation carries over between tests. LineIn reads the text dump from Device.Screen: it finds a
 * container's line and then the first named view after it, and TapIn taps that view by its
 * on-screen number. Tests that seed or change server rows do so before opening the screen that
 * fetches them, or before the tap that makes the app read them again.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>C1–C8 (Layanan): customer-care tickets, delivery of the printed policy, the agent's tax statement.</summary>
    public class ServiceJobsTests : AppSession
    {
        /// <summary>Agent 1001 with the ePolis he was sent already approved (else Home sends him to it on every return),
        /// logged in and on the Layanan list.</summary>
        string OpenLayanan(string user = "1001", string password = "123456")
        {
            // Uses the approved variant of the login so Home does not stop on the pending ePolis.
            // The Shown assert then confirms the FAQ button really led to the Layanan list.
            LogInApprovedToHome(user, password);
            var screen = Device.Tap("btnFAQ");
            Assert.Equal("FormCSMaster", Shown);
            return screen;
        }

        /// <summary>
        /// Each call logs in again, so it always begins from a fresh Layanan list. The row picks an
        /// entry by its position: the tests use 0 for the ticket list, 3 for delivery tracking and
        /// 5 for the tax statement.
        /// </summary>
        string OpenRow(int row)
        {
            OpenLayanan();
            return Device.Row("listCS", row, "\"View\"");
        }

        /// <summary>
        /// Single throws when no ticket or more than one ticket has that number, so a lookup also
        /// proves the number is unique in server state.
        /// </summary>
        JObject Ticket(string no) => Server.State.Rows("tickets").Single(t => (string)t["No_Tiket"] == no);

        /// <summary>
        /// Appends the row straight to the server's ticket list, with its ID taken from NextId. The
        /// app only sees the ticket on its next fetch from the server, for example when the
        /// new-ticket button checks for open tickets.
        /// </summary>
        void AddTicket(string agent, string no, string status) =>
            Server.State.List("tickets").Add(new JObject
            {
                ["agent"] = agent, ["ID"] = Server.State.NextId("tickets", "ID"), ["No_Tiket"] = no, ["Tanggal"] = "2025-07-01T10:00:00",
                ["Kategori"] = "Aplikasi", ["Sub_Kategori"] = "Aplikasi", ["Deskripsi"] = "Tiket " + no, ["Jawaban"] = "", ["Status"] = status,
                ["id_cms"] = "3", ["subject"] = "Aplikasi", ["request_type"] = "Saran"
            });

        /// <summary>Taps the view NAME shown inside the view CONTAINER (by its number on the screen).</summary>
        string TapIn(string container, string name) => Device.Tap("#" + LineIn(container, name).Trim().Split(' ')[0]);

        /// <summary>Takes a photo with the uploader's camera button and waits until the uploaded photo is shown in it.</summary>
        void AttachPhoto(string uploader)
        {
            // The dump gives "NUMBER TYPE NAME…", so TapIn trims the line, takes the first
            // space-separated token and taps it as "#NUMBER". Example: "12 Button btnCamera"
            // becomes a tap on "#12".
            TapIn(uploader, "btnCamera");
            // The upload completes asynchronously, so this polls up to 20 idle waits. The assert
            // after the loop makes a photo that never appears fail with a clear message.
            for (int i = 0; i < 20 && !LineIn(uploader, "imgView").Contains("(image stream)"); i++)
                Device.WaitIdle();
            Assert.Contains("(image stream)", LineIn(uploader, "imgView"));
        }

        /// <summary>
        /// Matches "NAME:" for views that show a value, or a line that ends in NAME for the others.
        /// Only the first match after the container's line is returned, so the search is not
        /// bounded to the container's own children.
        /// </summary>
        string LineIn(string container, string name)
        {
            var lines = Device.Screen().Split('\n');
            // FindIndex returns -1 when no line ends with the container name; start + 1 is then 0
            // and the search covers the whole screen. First throws when the name is never found.
            int start = System.Array.FindIndex(lines, l => l.TrimEnd().EndsWith(" " + container));
            return lines.Skip(start + 1).First(l => l.Contains(" " + name + ":") || l.TrimEnd().EndsWith(" " + name));
        }

        /// <summary>
        /// Reads the source on the UI thread through Invoke. The result is null when the source is
        /// not an HtmlWebViewSource.
        /// </summary>
        string WebHtml(string name) => Device.Invoke(() => (Device.Find<WebView>(name).Source as HtmlWebViewSource)?.Html);

        [Fact]
        public void C1_TicketList_ShowsMyTickets_AndFiltersByStatus()
        {
            // Row 0 of Layanan opens the ticket list, which is seeded with one completed ticket
            // for agent 1001.
            var screen = OpenRow(0);
            Assert.Equal("FormAwalCS", Shown);
            Assert.Contains("[0] Tanggal : 10/06/2025 | No Tiket : CS250001 | Kategori : Komisi dan Bonus | Status Tiket : Completed | Detail", screen);

            // Status filter 1 leaves the list empty and filter 2 shows the completed ticket again,
            // so filtering happens on the ticket's status.
            screen = Device.Pick("cboStatus", 1);
            Assert.Contains("listViewStaterKit: (0 rows)", screen);
            screen = Device.Pick("cboStatus", 2);
            Assert.Contains("No Tiket : CS250001", screen);
        }

        [Fact]
        public void C2_NewTicket_IsSentWithItsPhoto_AndListed()
        {
            OpenRow(0);
            var screen = Device.Tap("btnBukaTiketBaru");
            Assert.Equal("FormCS", Shown);
            // The email and phone fields are prefilled from the agent's profile before anything is
            // typed.
            Assert.Contains("ExtendTextEdit txtEntry: \"budi@mail.example\"", screen);
            Assert.Contains("ExtendTextEdit txtEntry: \"081200001001\"", screen);

            // The first photo of the form: UploaderLampiran1's camera button.
            AttachPhoto("UploaderLampiran1");
            Device.Pick("cboKategori", 1);
            Device.Pick("cboRequestType", 1);
            Device.Type("txtDeskripsi", "Polis belum diterima");
            Device.Tap("btnSubmit");
            var message = Device.Dialog.Message;
            // The ticket number is "CS" plus the current two-digit year plus four digits, so the
            // pattern is built from the clock at run time.
            Assert.Matches("^Terimakasih, Keluhan anda sedang di proses. Nomor tiket anda adalah CS" + System.DateTime.Now.ToString("yy") + @"\d{4}$", message);
            // The number is always 8 characters: "CS" (2) + year (2) + sequence (4), so it can be
            // taken from the end of the message.
            var no = message.Substring(message.Length - 8);
            screen = Device.Answer("accept");

            Assert.Equal("FormAwalCS", Shown);
            Assert.Contains("No Tiket : " + no + " | Kategori : Polis | Status Tiket : Open", screen);
            var t = Ticket(no);
            // Category pick 1 is stored as id_cms "1" and shown as "Polis", request type pick 1 is
            // stored as "Keluhan", and the agent's first policy number is attached to the ticket.
            Assert.Equal(("1001", "Polis belum diterima", "Keluhan", "1", "PL1001001"), ((string)t["agent"], (string)t["Deskripsi"], (string)t["request_type"], (string)t["id_cms"], (string)t["NoPolis"]));
            Assert.StartsWith("uploads/", ((string)t["Lampiran1_Url"]).TrimStart('/'));
            // The attachment slot left empty is stored as "/" rather than as a missing value.
            Assert.Equal("/", (string)t["Lampiran2_Url"]);

            // A second ticket with a photo: each ticket keeps its own attachment.
            Device.Tap("btnBukaTiketBaru");
            AttachPhoto("UploaderLampiran1");
            Device.Pick("cboKategori", 1);
            Device.Pick("cboRequestType", 2);
            Device.Type("txtDeskripsi", "Kartu polis & halaman #2 rusak");
            Device.Tap("btnSubmit");
            message = Device.Dialog.Message;
            Device.Answer("accept");
            var t2 = Ticket(message.Substring(message.Length - 8));
            // A description with & and # reaches the server whole.
            Assert.Equal("Kartu polis & halaman #2 rusak", (string)t2["Deskripsi"]);
            // Both files must still be retrievable from the server, so the second upload did not
            // overwrite the first.
            Assert.NotEqual((string)t["Lampiran1_Url"], (string)t2["Lampiran1_Url"]);
            Assert.NotNull(Server.State.GetFile((string)t["Lampiran1_Url"]));
            Assert.NotNull(Server.State.GetFile((string)t2["Lampiran1_Url"]));
        }

        [Fact]
        public void C2_NewTicket_FormChecks_AndTheFourOpenTicketsGate()
        {
            OpenRow(0);
            Device.Tap("btnBukaTiketBaru");
            // The checks run in a fixed order, one dialog per submit: category, then request type,
            // then email, then description. Each message must be answered before the next tap.
            Device.Tap("btnSubmit");
            Assert.Equal("Silahkan pilih kategori", Device.Dialog.Message);
            Device.Answer("accept");
            Device.Pick("cboKategori", 2);
            Device.Tap("btnSubmit");
            Assert.Equal("Silahkan pilih Request Type", Device.Dialog.Message);
            Device.Answer("accept");
            Device.Pick("cboRequestType", 3);
            Device.Type("txtEmail", "");
            Device.Tap("btnSubmit");
            Assert.Equal("Email tidak boleh kosong", Device.Dialog.Message);
            Device.Answer("accept");
            Device.Type("txtEmail", "budi@mail.example");
            Device.Tap("btnSubmit");
            Assert.Equal("Deskripsi tidak boleh kosong", Device.Dialog.Message);
            Device.Answer("accept");
            // Only the seeded ticket remains, so no submit that failed a check reached the server.
            Assert.Single(Server.State.Rows("tickets"));
            Device.Tap("btnBack");

            // Closed and completed tickets do not count; four open ones do.
            AddTicket("1001", "CS250002", "Closed");
            // The loop adds CS250003 to CS250005. With these, agent 1001 has three open tickets,
            // one closed and one completed, and the form still opens.
            for (int i = 3; i <= 5; i++)
                AddTicket("1001", "CS25000" + i, "Open");
            Device.Tap("btnBukaTiketBaru");
            Assert.Equal("FormCS", Shown);
            Device.Tap("btnBack");
            // A fourth open ticket is enough to refuse a new one; the app stays on the ticket list
            // after the dialog.
            AddTicket("1001", "CS250006", "Open");
            Device.Tap("btnBukaTiketBaru");
            Assert.Equal("Maaf, Anda tidak bisa membuat tiket baru karena sudah mempunyai 4 tiket dengan status open.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("FormAwalCS", Shown);
        }

        [Fact]
        public void C3_TicketDetail_ShowsTheAnswer()
        {
            OpenRow(0);
            var screen = Device.Row("listViewStaterKit", 0, "\"Detail\"");
            Assert.Equal("FormCSDetail", Shown);
            Assert.Contains("No Tiket : CS250001 - Completed", screen);
            Assert.Contains("Solusi : Komisi sudah ditransfer tanggal 12 Juni.", screen);
            Assert.DoesNotContain("Tanggal ReOpen", screen);
            // A completed ticket offers the close button, and its detail lists no re-open entries.
            Assert.True(Device.Find<Button>("btnClose").IsVisible);
        }

        [Fact]
        public void C3_TicketDetail_ShowsEveryLineOfTheAnswer_AndEveryReOpen()
        {
            // The ticket is changed before OpenRow so the detail fetch returns the multi-line
            // answer and the three-entry thread.
            var t = Ticket("CS250001");
            t["Jawaban"] = "Komisi sudah ditransfer tanggal 12 Juni.\nSilakan cek rekening Anda.";
            t["thread"] = new JArray(
                new JObject { ["Tanggal"] = "2025-06-10T09:00:00", ["Tanya"] = "Komisi bulan Mei belum masuk.", ["Jawab"] = "" },
                new JObject { ["Tanggal"] = "2025-06-13T09:00:00", ["Tanya"] = "Belum masuk ke rekening.", ["Jawab"] = "Sudah dicek ulang." },
                new JObject { ["Tanggal"] = "2025-06-16T09:00:00", ["Tanya"] = "Masih belum masuk.", ["Jawab"] = "Sudah ditransfer ulang." });
            OpenRow(0);
            Device.Row("listViewStaterKit", 0, "\"Detail\"");
            var html = WebHtml("viewKontent");
            // The second line of the answer and the later thread questions all reach the web
            // view's HTML, not only the first line or the first entry.
            Assert.Contains("Silakan cek rekening Anda.", html);
            Assert.Contains("Belum masuk ke rekening.", html);
            Assert.Contains("Masih belum masuk.", html);
        }

        [Fact]
        public void C4_CloseCompletedTicket_WithRating()
        {
            OpenRow(0);
            Device.Row("listViewStaterKit", 0, "\"Detail\"");
            var screen = Device.Tap("btnClose");
            Assert.Equal("FormCsRating", Shown);
            // The rating page opens with its default caption already filled in.
            Assert.Contains("lblCaption: \"Cukup Puas\"", screen);
            // Picker index 5 is stored as Rating 5, and the ticket's status becomes Closed.
            Device.Pick("cboKepuasan", 5);
            Device.Tap("btnSubmit");
            Assert.Equal("Pertanyaan Anda dengan No Tiket : CS250001 sudah di Close. Silahkan membuka Pertanyaan dengan no tiket baru, bila ada yang ingin anda tanyakan.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal(("Closed", 5), ((string)Ticket("CS250001")["Status"], (int)Ticket("CS250001")["Rating"]));

            // The rating page pops itself and then pushes a fresh list through its own, now detached, navigation, which
            // Forms drops (as on a phone): the detail page is left open. Back on the list the ticket shows as closed.
            Assert.Equal("FormCSDetail", Shown);
            screen = Device.Tap("btnBack");
            Assert.Equal("FormAwalCS", Shown);
            // The list fetched after going back shows the new status from the server.
            Assert.Contains("No Tiket : CS250001 | Kategori : Komisi dan Bonus | Status Tiket : Closed", screen);
        }

        [Fact]
        public void C4_RatingPlaceholder_IsRefused()
        {
            OpenRow(0);
            Device.Row("listViewStaterKit", 0, "\"Detail\"");
            Device.Tap("btnClose");
            // Index 0 is the picker's placeholder. It is refused, and the ticket stays Completed
            // on the server.
            Device.Pick("cboKepuasan", 0);
            Device.Tap("btnSubmit");
            Assert.Equal("Silahkan pilih Rating", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("Completed", (string)Ticket("CS250001")["Status"]);
        }

        [Fact]
        public void C5_ReOpen_ACompletedTicket_WithADescription_ShowsOnItsDetail()
        {
            OpenRow(0);
            Device.Row("listViewStaterKit", 0, "\"Detail\"");
            Device.Tap("btnReOpen");
            Assert.Equal("FormCsReOpen", Shown);
            // A re-open needs a description, which is kept as the new thread entry.
            Device.Type("txtDeskripsi", "Belum masuk ke rekening.");
            Device.Tap("btnSubmit");
            Assert.Equal("Re-Open berhasil, No Tiket : CS250001 sudah di Re-Open dan sedang diproses. Terima Kasih", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("Open", (string)Ticket("CS250001")["Status"]);

            // As after a rating (C4), the page's fresh list goes to a detached navigation: back leads to the list.
            Assert.Equal("FormCSDetail", Shown);
            var screen = Device.Tap("btnBack");
            Assert.Equal("FormAwalCS", Shown);
            Assert.Contains("No Tiket : CS250001 | Kategori : Komisi dan Bonus | Status Tiket : Open", screen);
            // That list's rows push on the detached navigation too: the detail is opened from Customer Care anew.
            Device.Tap("btnBack");
            Device.Row("listCS", 0, "\"View\"");
            screen = Device.Row("listViewStaterKit", 0, "\"Detail\"");
            // The re-open date is expected as today's date in the screen's "dd / MM / yyyy" form,
            // so it comes from the clock at run time.
            Assert.Contains("Tanggal ReOpen : " + System.DateTime.Today.ToString("dd / MM / yyyy") + " / Deskripsi : Belum masuk ke rekening. / Solusi :", screen);
            // Once the ticket is open again, its detail no longer offers a re-open.
            Assert.False(Device.Find<Button>("btnReOpen").IsVisible);
        }

        [Fact]
        public void C6_TrackDelivery_FirstPolicy_Resi_Photo_AndAnotherPolicy()
        {
            // Row 3 opens delivery tracking, which searches the agent's first policy number on its
            // own.
            var screen = OpenRow(3);
            Assert.Equal("FormPengirimanPolis", Shown);
            Assert.Contains("ExtendTextEdit txtEntry: \"PL1001001\"", screen);
            Assert.Contains("lblKurirDesc: \"Kurir Kilat\"", screen);
            Assert.Contains("lblResiDesc: \"JX1001001\"", screen);
            Assert.Contains("lblStatusKirimDesc: \"DELIVERED\"", screen);
            // The timeline joins each seeded history entry's date and text, followed by the two
            // photo links of a delivered policy.
            Assert.Contains("21 / 01 / 2019 / Polis dikirim / 23 / 01 / 2019 / Polis tiba di alamat tujuan / Foto Penerima / Foto Lokasi", screen);

            Device.Tap("btnCopyResi");
            // The clipboard write shows up in Device.Lines with a "[clipboard]" prefix.
            Assert.Contains("[clipboard] JX1001001", Device.Lines);

            // Following the web view's link opens the photo page, whose HTML points at the stored
            // receipt photo.
            Device.Link("viewKontent", "");
            Assert.Equal("FormFotoPengirimanPolis", Shown);
            Assert.Contains("/media/receipt1001001.png", WebHtml("viewKontent"));
            Device.Back();
            Assert.Equal("FormPengirimanPolis", Shown);

            Device.Type("txtNoPolis", "PL1001002");
            screen = Device.Tap("btnCari");
            Assert.Contains("lblResiDesc: \"JX1001002\"", screen);
            Assert.Contains("lblStatusKirimDesc: \"ON PROCESS\"", screen);
            // A policy still ON PROCESS hides the receipt-confirmation panel.
            Assert.False(Device.Find<StackLayout>("tabterima1").IsVisible);

            Device.Type("txtNoPolis", "");
            Device.Tap("btnCari");
            // An empty policy number is refused by the client.
            Assert.Equal("No Polis harus diisi.", Device.Dialog.Message);
        }

        [Fact]
        public void C6_TrackDelivery_WithACourierEntryInEnglish_ShowsTheTimelineWithoutAnAlert()
        {
            // Taken under the server's lock because the server answers requests on its own threads
            // while the test changes its rows.
            lock (Server.State.Lock)
                ((JArray)Server.State.Rows("deliveries").First()["HISTORY"]).Add(new JObject { ["date"] = "2019-01-24", ["desc"] = "Shipment delivered" });
            OpenRow(3);
            Assert.Equal("FormPengirimanPolis", Shown);
            // Searching again for the prefilled policy must show the added entry as a plain step
            // in the timeline, with no dialog.
            var screen = Device.Tap("btnCari");
            Assert.Null(Device.Dialog);
            Assert.Contains("23 / 01 / 2019 / Polis tiba di alamat tujuan / 24 / 01 / 2019 / Shipment delivered / Foto Penerima", screen);
        }

        [Fact]
        public void C7_ConfirmReceipt_OfTheDeliveredPolicy()
        {
            OpenRow(3);
            Assert.True(Device.Find<StackLayout>("tabterima1").IsVisible);
            Device.Tap("btnTerima");
            Assert.Equal("Apakah Polis yang Anda terima sudah sesuai dan benar?", Device.Dialog.Message);
            // Answering "Tidak" sends nothing: RECEIVED stays null on the server.
            Device.Answer("Tidak");
            Assert.Null((string)Server.State.Rows("deliveries").First()["RECEIVED"]);

            Device.Tap("btnTerima");
            Device.Answer("Ya");
            Assert.Equal("Terima kasih, penerimaan polis PL1001001 sudah dikonfirmasi.", Device.Dialog.Message);
            Device.Answer("accept");
            // After confirming, the button is disabled and the server records RECEIVED.
            Assert.False(Device.Find<Button>("btnTerima").IsEnabled);
            Assert.NotNull((string)Server.State.Rows("deliveries").First()["RECEIVED"]);

            // A new search shows the confirmation as a further step in the delivery history.
            var screen = Device.Tap("btnCari");
            Assert.Contains("Polis diterima dan dikonfirmasi oleh pemegang polis", screen);
        }

        [Fact]
        public void C8_TaxStatement_Filled_PhotosAttached_Submitted_AndDownloaded()
        {
            // Row 5 opens the tax statement, prefilled from the agent's profile: ID number, NPWP,
            // occupation and gender.
            var screen = OpenRow(5);
            Assert.Equal("FormSuratPernyataanPajak", Shown);
            Assert.Contains("ExtendTextEdit txtEntry: \"3171011503800001\"", screen);
            Assert.Contains("ExtendTextEdit txtEntry: \"091234567011000\"", screen);
            Assert.Contains("lblPekerjaanDetail: \"Pekerja Dinas Luar Asuransi\"", screen);
            // Gender index 1 is stored as "Pria" when the statement is submitted.
            Assert.Equal(1, Device.Find<Controls.EntryFieldOption>("cboJenisKelamin").SelectedIndex);

            // PTKP pick 5 is stored as "k0", and period pick 1 is stored as the current year.
            Device.Pick("cboPTKP", 5);
            Device.Pick("cboPeriode", 1);
            Device.Tap("btnSubmit");
            // The pickers are set, so the first check left is the missing KTP photo.
            Assert.Equal("Foto KTP harus dilampirkan", Device.Dialog.Message);
            Device.Answer("accept");

            foreach (var uploader in new[] { "UploaderKTP", "UploaderNPWP", "UploaderKartuKeluarga", "UploaderSuratKeterangan" })
                AttachPhoto(uploader);
            Device.Tap("btnSubmit");
            var year = System.DateTime.Now.Year.ToString();
            Assert.StartsWith("Submit Surat Pernyataan Pajak Berhasil, nomor 1 periode " + year + ".", Device.Dialog.Message);
            Device.Answer("accept");
            var saved = Server.State.Mine("taxStatements", "1001").Single();
            Assert.Equal(("k0", year, "Pria", "3171011503800001"), ((string)saved["PTKP"], (string)saved["PERIODE"], (string)saved["GENDER"], (string)saved["NOKTP"]));
            // Every photo field holds its own uploaded URL: none is left at "/" and all four
            // differ.
            Assert.All(new[] { "FOTOKTP", "FOTONPWP", "FOTOKK", "FOTOSURATPERNYATAAN" }, k => Assert.NotEqual("/", (string)saved[k]));
            Assert.Equal(4, new[] { "FOTOKTP", "FOTONPWP", "FOTOKK", "FOTOSURATPERNYATAAN" }.Select(k => (string)saved[k]).Distinct().Count());

            Device.Tap("btnDownload");
            // OpenedFile and PdfText read the PDF that the download handed to the device.
            var file = OpenedFile();
            var text = PdfText(file);
            Assert.Contains("Surat Pernyataan Pajak", text);
            Assert.Contains("Budi Santoso", text);
            Assert.Contains("091234567011000", text);
        }

        [Fact]
        public void C8_TaxStatement_FieldChecks_AndServerRefusal()
        {
            OpenRow(5);
            // Download checks the NPWP first and then PTKP; submit checks the period.
            Device.Type("TxtNPWP", "");
            Device.Tap("btnDownload");
            Assert.Equal("No NPWP harus diisi.", Device.Dialog.Message);
            Device.Answer("accept");
            Device.Type("TxtNPWP", "0912345");
            Device.Tap("btnDownload");
            Assert.Equal("PTKP harus dipilih.", Device.Dialog.Message);
            Device.Answer("accept");
            Device.Pick("cboPTKP", 1);
            Device.Tap("btnSubmit");
            Assert.Equal("Periode harus dipilih.", Device.Dialog.Message);
            Device.Answer("accept");
            Device.Pick("cboPeriode", 1);
            foreach (var uploader in new[] { "UploaderKTP", "UploaderNPWP", "UploaderKartuKeluarga", "UploaderSuratKeterangan" })
                AttachPhoto(uploader);
            // The short NPWP passes every client check and is refused only by the server, which
            // then stores no statement.
            Device.Tap("btnSubmit");
            Assert.Equal("Submit Surat Pernyataan Pajak gagal, NPWP tidak valid", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Empty(Server.State.Rows("taxStatements"));
        }
    }
}
