/*
 * Drives the app through the AppSession base: each test logs in a seeded agent, acts on views by
 * name, and asserts on the returned screen text, the Shown page, any open dialog, and the recorded
 * [open-url] lines. The screen text lists one view per line with its text or image name, so a
 * badge count appears as a digit inside the image name. Tap, Row, Answer and Back each return the
 * screen as it stands after the action. Any seed change on the server must be made before LogIn,
 * because the app reads these values during login.
 */
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>H1–H5: the home dashboard, the update prompt, the pop-ups, the banner and the ePolis prompt.</summary>
    public class HomeJobsTests : AppSession
    {
        [Fact]
        public void H1_Home_ShowsTheLicensedAgentHisDataBadgesAndAllMenus()
        {
            // LogIn returns the screen straight after login, so Home's labels are read here
            // without first dealing with anything the login raises.
            var screen = LogIn("1001", "123456");
            Assert.Equal("Home", Shown);
            Assert.Contains("User ID : 1001 - Budi Santoso", screen);
            Assert.Contains("Agen : Budi Santoso (AG1001)", screen);
            // Only the text up to "Exp : " is checked, so the expiry value itself may be anything.
            Assert.Contains("AAJI Code : 18030001 - Exp : ", screen);
            Assert.Contains("AASI Code : AS1001 - Exp : ", screen);
            Assert.Contains("No. Polis : PL1001001, PL1001002", screen);
            // Badges: 2 unread inbox messages, 2 unread news, 1 registration changed by the back office.
            Assert.Contains("btnDrawMenu1: \"\" envelope2.png", screen);
            Assert.Contains("btnBerita: \"\" beritaNotif2.png", screen);
            Assert.Contains("btnDaftarAgen: \"\" pendaftarannotif1.png", screen);
            // The licensed agent sees every tile, while the AAJI registration footer and direct
            // registration, which the next lines check for, stay hidden.
            foreach (var tile in new[] { "btnStaterKit", "btnDaftarAgen", "btnBonus", "btnPembinaan", "btnFAQ", "btnJaringan", "btnPolis", "btnPortofolio", "btnBerita" })
                Assert.Contains(tile, screen);
            Assert.DoesNotContain("btnDaftarAAJI", screen);
            Assert.DoesNotContain("btnDaftarLangsung", screen);
        }

        [Fact]
        public void H1_MenuGates_UnlicensedAgentAndNonMemberSeeFewerMenus()
        {
            // Unlicensed agent: no eStarterKit, registration or bonus; the AAJI registration footer instead.
            var screen = LogInToHome("1002", "234567");
            foreach (var tile in new[] { "btnStaterKit", "btnDaftarAgen", "btnBonus", "btnDaftarLangsung", "lblNoLisensi" })
                Assert.DoesNotContain(tile, screen);
            foreach (var tile in new[] { "btnBerita", "btnPembinaan", "btnFAQ", "btnJaringan", "btnPolis", "btnPortofolio", "btnDaftarAAJI" })
                Assert.Contains(tile, screen);
            // An AASI exam is today and an AAJI request was answered: the Layanan badge.
            Assert.Contains("btnFAQ: \"\" faq1.png", screen);
            // The side menu is opened and its rows are tapped by index; WaitForSync lets the work
            // started by the fourth sub-menu row finish before the next menu row is tapped.
            Device.Tap("btnDrawMenu");
            screen = Device.Row("listMenuHome", 0);
            Assert.Contains("Data Diri / Profil", screen);
            Assert.DoesNotContain("Keagenan", screen);
            Device.Row("listSubMenuHome", 3);
            WaitForSync();
            Device.Row("listMenuHome", 2);

            // Non-member: only direct registration; no agent or licence lines.
            screen = LogInToHome("1003", "345678");
            Assert.Contains("User ID : 1003 - Rudi Hartono", screen);
            Assert.Contains("btnDaftarLangsung", screen);
            foreach (var tile in new[] { "btnStaterKit", "btnDaftarAgen", "btnBonus", "btnPembinaan", "btnFAQ", "btnJaringan", "btnPolis", "btnPortofolio", "btnBerita", "lblKodeAgen", "lblTglJoin" })
                Assert.DoesNotContain(tile, screen);
        }

        [Fact]
        public void H2_NewerVersionOnTheServer_UserIsSentToTheStore()
        {
            // Raising the server's version setting before login makes the app's version check
            // fail, and the app then raises the update prompt.
            Server.State.Seed["settings"]["versionWellario"] = "1.0.1.0";
            LogIn("1002", "234567");
            Assert.Equal("Aplikasi anda harus diperbaharui.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Contains("[open-url] https://play.google.com/store/apps/details?id=id.co.m3imobiss.pub", Device.Lines);
        }

        [Fact]
        public void H3_PopUps_ShownOneAfterAnother_OnlyOncePerLogin()
        {
            var screen = LogInToHome("1002", "234567");
            Assert.Contains("WebView viewKontent: html \"Selamat datang, ikuti program loyalitas bulan ini.\"", screen);
            // Closing a pop-up shows the next one in place, and after the last one no viewKontent
            // is left on the screen.
            screen = Device.Tap("\"Tutup\"");
            Assert.Contains("WebView viewKontent: html \"Segera daftar ujian AAJI untuk mendapatkan lisensi.\"", screen);
            screen = Device.Tap("\"Tutup\"");
            Assert.DoesNotContain("viewKontent", screen);

            // Coming back to Home does not show them again.
            Device.Tap("btnFAQ");
            Assert.Equal("FormCSMaster", Shown);
            screen = Device.Back();
            Assert.Equal("Home", Shown);
            Assert.DoesNotContain("viewKontent", screen);
        }

        [Fact]
        public void H4_Banner_TapOpensThePromotion()
        {
            LogInToHome("1002", "234567");
            Device.Tap("ImgBanner");
            // Single fails unless exactly one URL was opened; the pattern allows either promotion
            // file and any port of the local test server.
            var opened = Device.Lines.Single(l => l.StartsWith("[open-url] "));
            Assert.Matches(@"^\[open-url\] http://127\.0\.0\.1:\d+/media/promo[12]\.pdf$", opened);
        }

        [Fact]
        public void H5_NewEpolis_PromptOpensTheEpolisToReview()
        {
            LogIn("1001", "123456");
            Assert.Equal("Epolis sudah tersedia, silahkan Bapak/Ibu mempelajari dan menyetujui epolis.", Device.Dialog.Message);
            var screen = Device.Answer("Ok");
            Assert.Equal("FormCarouselEPolisSatu", Shown);
            Assert.Contains("Halaman 1 dari 2 halaman.", screen);
            Assert.Contains("No. Polis : PL1001001", screen);
        }

        [Fact]
        public void H5_EpolisLeftUnapprovedPastItsPeriod_BlocksTheMenus_UntilItIsApproved()
        {
            // Agent 1004 is seeded with an ePolis that was left unapproved past its period, so the
            // gated menus answer with the approval prompt.
            LogInToHome("1004", "456789");
            Assert.Equal("Home", Shown);
            Device.Tap("btnPortofolio");
            Assert.Equal("Untuk dapat masuk ke menu Portofolio silahkan Bapak/Ibu mempelajari dan menyetujui epolis terlebih dahulu.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("Home", Shown);

            // E2 in the app: Polis, the ePolis, "Setuju"; back on Home the menu opens.
            Device.Tap("btnPolis");
            // Approving goes through the ePolis list, the portfolio row's Setuju button, and the
            // confirmation dialog.
            Device.Row("listEPolis", 0, "btnView");
            Device.Row("ListViewPortofolio", 0, "btnSetuju");
            Device.Answer("accept");
            // Back is tapped until Home is reached, and any prompts raised on arrival are then
            // dismissed, so the next tap lands on the menu itself.
            while (Shown != "Home")
                Device.Tap("btnBack");
            while (Device.Dialog != null)
                Device.Answer("cancel");
            Device.Tap("btnPortofolio");
            Assert.Null(Device.Dialog);
            Assert.Equal("FormListPortofolio", Shown);
            // The approval round trip must finish without any error recorded by the device.
            Assert.Empty(Device.Errors);
        }
    }
}
