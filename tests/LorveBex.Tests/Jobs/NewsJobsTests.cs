/*
 * Covers the news area for agent 1001: inbox, company news, loyalty contest, events and FAQ. Each
 * test opens a list through Device, picks rows by index, and checks the page name and rendered
 * text. Where the phone's actions should change server state, such as read flags or news read, the
 * test reads Server.State while holding Server.State.Lock. One test edits that state under the
 * same lock to simulate another phone.
 */
using System.Linq;
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>N1–N5: inbox, company news, loyalty programme, events, FAQ.</summary>
    public class NewsJobsTests : AppSession
    {
        [Fact]
        public void N1_ReadInbox_ListsNewestFirst_OpeningAMessageShowsItAndMarksItRead_ItsLinkOpensInTheBrowser()
        {
            LogInApprovedToHome("1001", "123456");

            var screen = Device.Tap("btnDrawMenu1");
            Assert.Equal("FormInbox", Shown);
            // The inbox holds four messages in the seed.
            Assert.Contains("(4 rows)", screen);
            var newest = screen.IndexOf("Pengingat premi");
            var middle = screen.IndexOf("Polis baru terbit");
            var oldest = screen.IndexOf("Komisi bulan lalu");
            // This holds only if all three titles are found in rising positions, which means the
            // list is ordered newest first. A missing title gives -1 and fails the check.
            Assert.True(newest >= 0 && newest < middle && middle < oldest);

            screen = Device.Row("listView", 1);
            Assert.Equal("DetailInbox", Shown);
            Assert.Contains("lblTitle: \"Polis baru terbit\"", screen);
            Assert.Contains("Polis PL1001002 sudah terbit.", screen);
            // Opening message M2 must set its FLAGBACA to "1" on the server. The server state is
            // read under its lock.
            lock (Server.State.Lock)
                Assert.Equal("1", (string)Server.State.Mine("inbox", "1001").Single(m => (string)m["NOPESAN"] == "M2")["FLAGBACA"]);

            Device.Back();
            Device.Row("listView", 3);
            Assert.Contains("lblTitle: \"Promo kontes umroh\"", Device.Screen());
            // Link taps the named link inside the content view. An external open shows up as an
            // open-url line in Device.Lines.
            Device.Link("viewKontent", "halaman promo");
            Assert.Contains("[open-url] https://promo.asuransi.example/umroh", Device.Lines);
        }

        [Fact]
        public void N2_ReadNews_SearchFiltersTheList_OpeningShowsTheArticle_AndClearsTheBadge()
        {
            LogInApprovedToHome("1001", "123456");
            WaitForSync();
            Device.Tap("btnBerita");
            Assert.Equal("FormListBerita", Shown);

            var screen = Device.Row("listBerita", 0, "\"View\"");
            Assert.Equal("News", Shown);
            // The screen text is passed as the failure message, so a wrong row count prints what
            // was shown.
            Assert.True(screen.Contains("(3 rows)"), screen);

            // "Produk" is only in the article's title.
            screen = Device.Type("txtSearch", "produk");
            Assert.Contains("(1 rows)", screen);
            Assert.DoesNotContain("Jadwal ujian AASI", screen);

            screen = Device.Row("listView", 0);
            Assert.Equal("DetailNews", Shown);
            Assert.Contains("lblTitle: \"Produk baru: Istikmal\"", screen);
            Assert.Contains("Istikmal kini tersedia untuk nasabah anda.", screen);
            lock (Server.State.Lock)
                Assert.Equal(new[] { "1", "2", "3" }, Server.State.Agent("1001")["newsRead"].Select(x => (string)x).OrderBy(x => x));
        }

        [Fact]
        public void N3_LoyaltyProgram_ShowsTheContestStandings()
        {
            LogInApprovedToHome("1001", "123456");
            Device.Tap("btnBerita");

            // Row 0 of listBerita opens news, row 1 events and row 2 the loyalty programme.
            var screen = Device.Row("listBerita", 2, "\"View\"");
            Assert.Equal("LoyaltyProgram", Shown);
            Assert.Contains("Kontes Umroh", screen);

            screen = Device.Row("listPembinaanAgen", 0, "\"View\"");
            Assert.Equal("LoyaltyProgramDetail", Shown);
            Assert.Contains("Kontes Umroh", screen);
            Assert.Contains("1001 Budi Santoso", screen);
            Assert.Contains("1004 Dewi Lestari", screen);
        }

        [Fact]
        public void N4_Events_SayComingSoon()
        {
            LogInApprovedToHome("1001", "123456");
            Device.Tap("btnBerita");

            Device.Row("listBerita", 1, "\"View\"");
            Assert.Equal("Coming Soon.", Device.Dialog.Message);
            // Answering cancel on the Coming Soon dialog leaves the news list shown.
            Device.Answer("cancel");
            Assert.Equal("FormListBerita", Shown);
        }

        [Fact]
        public void N5_Faq_SearchFindsTheAnswer_AndOpensIt()
        {
            LogInApprovedToHome("1001", "123456");
            Device.Tap("btnFAQ");
            Assert.Equal("FormCSMaster", Shown);

            // Row 4 of the service list opens the FAQ, which holds two entries in the seed.
            var screen = Device.Row("listCS", 4, "\"View\"");
            Assert.Equal("FormFNQNew", Shown);
            Assert.Contains("(2 rows)", screen);

            // "ujian" is only in the question (the title), not in the answer.
            screen = Device.Type("txtSearch", "ujian");
            Assert.Contains("(1 rows)", screen);

            screen = Device.Row("listView", 0);
            Assert.Equal("DetailFAQ", Shown);
            Assert.Contains("Bagaimana cara mendaftar ujian AAJI?", screen);
            Assert.Contains("Buka Layanan, Sertifikasi AAJI, lalu Pendaftaran AAJI.", screen);
        }

        [Fact]
        public void N5_Faq_WhenTheUserLoggedInOnAnotherPhone_SaysSoAndReturnsToLogIn()
        {
            LogInApprovedToHome("1001", "123456");
            WaitForSync();
            lock (Server.State.Lock)
                Server.State.IssueToken("1001");
            Device.Tap("btnFAQ");
            Assert.Equal("User ini sudah digunakan di perangkat lain, silahkan login kembali.", Device.Dialog.Message);
            Device.Answer("cancel");
            Assert.Equal("LogIn", Shown);
        }
    }
}
