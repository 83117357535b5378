using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>B1–B3: income statement, tax slip (Bukti Potong), mutation statement.</summary>
    public class BonusJobsTests : AppSession
    {
        void OpenBonusMenu(int row)
        {
            LogInApprovedToHome("1001", "123456");
            Device.Tap("btnBonus");
            Assert.Equal("FormListBonus", Shown);
            Device.Row("listBonus", row, "\"View\"");
        }

        /// <summary>The one file the phone opened since the lines were cleared: a PDF.</summary>
        string OpenedPdf()
        {
            var opened = Device.Lines.Where(l => l.StartsWith("[open-file] ")).ToList();
            Assert.Single(opened);
            var path = opened[0].Substring("[open-file] ".Length);
            Assert.Equal("%PDF", new string(File.ReadAllBytes(path).Take(4).Select(b => (char)b).ToArray()));
            return path;
        }

        [Fact]
        public void B1_IncomeStatement_OfTheProposedMonth_OpensAsPdf()
        {
            OpenBonusMenu(0);
            Assert.Equal("Bonus", Shown);

            Device.ClearLines();
            Device.Tap("btnSubmit");
            Assert.Null(Device.Dialog);
            OpenedPdf();
        }

        [Fact]
        public void B1_IncomeStatement_OfAPartner_IsRefusedWhenLicensedOrOutsideTheStructure_AndSaysWhenNoneExists()
        {
            OpenBonusMenu(0);

            Device.Type("txtID", "1004");
            Device.Tap("btnSubmit");
            Assert.Equal("Mitra anda sudah berlisensi AAJI", Device.Dialog.Message);
            Device.Answer("cancel");

            Device.Type("txtID", "1003");
            Device.Tap("btnSubmit");
            Assert.Equal("Tidak terdaftar sebagai mitra anda dalam struktur", Device.Dialog.Message);
            Device.Answer("cancel");

            Device.Type("txtID", "1001");
            Device.Pick("cboTahun", 0);
            Device.Tap("btnSubmit");
            Assert.Equal("Tidak ada Income Statement yang dapat ditampilkan.", Device.Dialog.Message);
        }

        [Fact]
        public void B1_Bonus_IsHiddenFromAnAgentWithoutAajiLicence()
        {
            LogInToHome("1002", "234567");
            Assert.Equal("Home", Shown);
            Assert.False(Device.Invoke(() => Device.Find<Button>("btnBonus").IsVisible));
        }

        [Fact]
        public void B2_TaxSlip_OfTheProposedMonth_OpensAsFile_ButNotForSomeoneOutsideTheStructure()
        {
            OpenBonusMenu(0);

            Device.ClearLines();
            Device.Tap("btnBuktiPot");
            Assert.Null(Device.Dialog);
            Assert.Matches(new Regex(@"Bukti Potong Pajak-\d{6}-[0-9a-f-]+\.pdf$"), OpenedPdf());

            Device.Type("txtID", "1003");
            Device.Tap("btnBuktiPot");
            Assert.Equal("Tidak terdaftar sebagai mitra anda dalam struktur", Device.Dialog.Message);
        }

        [Fact]
        public void B3_MutasiStatement_OfTheProposedMonths_OpensAsPdf_AndAnEmptyRangeSaysSo()
        {
            OpenBonusMenu(1);
            Assert.Equal("Mutasi", Shown);

            Device.ClearLines();
            Device.Tap("btnSubmit");
            Assert.Null(Device.Dialog);
            OpenedPdf();

            Device.Pick("cboTahun", 0);
            Device.Tap("btnSubmit");
            Assert.Equal("Tidak ada Mutasi Statement yang dapat ditampilkan.", Device.Dialog.Message);
        }
    }
}
