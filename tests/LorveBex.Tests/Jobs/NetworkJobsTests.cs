/*
 * Checks the downline structure page and member dashboards for licensed agent 1001, plus the
 * refusals around them. Every check reads the rendered screen text that Device returns. The third
 * argument to Device.Row names which action inside a row is tapped, for example View to drill down
 * or Dashboard to open a member's figures.
 */
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>J1–J2: the downline structure and a member's dashboard.</summary>
    public class NetworkJobsTests : AppSession
    {
        [Fact]
        public void J1_Structure_ShowsMyDownline_DrillsDownAndBack_AndFindsAMemberByPolicyNumber()
        {
            LogInApprovedToHome("1001", "123456");

            var screen = Device.Tap("btnJaringan");
            Assert.Equal("FormJaringan", Shown);
            Assert.Contains("lblNoIdValue: \"1001\"", screen);
            Assert.Contains("lblJmlDownlineValue: \"2\"", screen);
            Assert.Contains("[1] Level : 1 | Nama : Sari Wulandari | No. ID : 1002", screen);
            Assert.Contains("[2] Level : 1 | Nama : Dewi Lestari | No. ID : 1004", screen);

            // Viewing row 2 drills one level down, so the title's level goes from 1 to 2 and the
            // shown head becomes 1004. btnMenuKembali steps back up one level.
            screen = Device.Row("ListViewJaringan", 2, "\"View\"");
            Assert.Contains("\"Struktur - 2\"", screen);
            Assert.Contains("lblNoIdValue: \"1004\"", screen);

            screen = Device.Tap("btnMenuKembali");
            Assert.Contains("\"Struktur - 1\"", screen);
            Assert.Contains("lblNoIdValue: \"1001\"", screen);

            // The search accepts a policy number as well as a member id. The absence of any dialog
            // shows the member was found inside the structure.
            Device.Type("txtNoIdMember", "PL1004001");
            screen = Device.Tap("btnMenuFind");
            Assert.Null(Device.Dialog);
            Assert.Contains("lblNamaValue: \"Dewi Lestari\"", screen);
        }

        [Fact]
        public void J1_Structure_DrillDownWhileTheServerIsUnreachable_ThenBack_DoesNotCrash()
        {
            LogInApprovedToHome("1001", "123456");
            Device.Tap("btnJaringan");

            // The fake server is stopped before the drill-down, so that fetch fails. The test only
            // requires that navigating back adds nothing to Device.Errors.
            Server.App.StopAsync().GetAwaiter().GetResult();
            Device.Row("ListViewJaringan", 2, "\"View\"");
            Device.Tap("btnMenuKembali");
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void J1_Structure_RefusesAMemberOutsideTheStructure()
        {
            LogInApprovedToHome("1001", "123456");
            Device.Tap("btnJaringan");
            // Member 1003 is outside 1001's downline, so the search is refused with the not-found
            // dialog.
            Device.Type("txtNoIdMember", "1003");
            Device.Tap("btnMenuFind");
            Assert.Equal("No. ID atau No Polis tidak ditemukan untuk di periode ini atau beda struktur.", Device.Dialog.Message);

        }

        [Fact]
        public void J1_Structure_IsRefusedToAnAgentWithoutLicence()
        {
            // 1002 is logged in without the approved setup and has no active licence, so opening
            // the structure page is refused.
            LogInToHome("1002", "234567");
            Device.Tap("btnJaringan");
            Assert.Contains("tidak dapat melihat Struktur karena Lisensi AAJI/AASI tidak aktif", Device.Dialog.Message);
        }

        [Fact]
        public void J2_Dashboard_OfAMemberAndOfTheShownHead()
        {
            LogInApprovedToHome("1001", "123456");
            Device.Tap("btnJaringan");

            var screen = Device.Row("ListViewJaringan", 2, "\"Dashboard\"");
            Assert.Equal("DetailDashboard", Shown);
            Assert.Contains("ID : 1004 / Nama : Dewi Lestari", screen);
            Assert.Contains("Premi Pribadi Rp 400.000", screen);

            // Back returns from the member's dashboard to the structure page, whose btnDashboard
            // then shows the head's own figures.
            Device.Back();
            screen = Device.Tap("btnDashboard");
            Assert.Equal("DetailDashboard", Shown);
            Assert.Contains("ID : 1001 / Nama : Budi Santoso", screen);
            Assert.Contains("Jumlah Downline 2", screen);
        }
    }
}
