/*
 * Drives the bonus menu's income statement, tax slip and mutation statement forms against the
 * seeded server, mostly as agent 1001 with his ePolis already approved. Each test opens a row of
 * the bonus list, sets the period pickers, clears the device lines and taps a button. A report is
 * found through the one new [open-file] line, checked for the PDF signature and read back with
 * pdftotext. Refusals are read from the dialog that is shown instead.
 */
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
        /// <summary>
        /// Row 0 opens the income statement form (Bonus) and row 1 the mutation statement form
        /// (Mutasi).
        /// </summary>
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
            // Only lines since the last ClearLines count, so Assert.Single fails on a stale path,
            // on a second opened file or on none.
            var opened = Device.Lines.Where(l => l.StartsWith("[open-file] ")).ToList();
            Assert.Single(opened);
            var path = opened[0].Substring("[open-file] ".Length);
            // The first four bytes, each cast to a character, must spell the PDF signature,
            // whatever the file's name.
            Assert.Equal("%PDF", new string(File.ReadAllBytes(path).Take(4).Select(b => (char)b).ToArray()));
            return path;
        }

        /// <summary>Picks last month on the form (the seed pays 1001 and his partner 1002 for it); returns its period yyyyMM.</summary>
        string PickLastMonth(string month = "cboBulan")
        {
            var last = System.DateTime.Today.AddMonths(-1);
            // The year index is the year's offset from 2014 and the month index is the month minus
            // one. When last month is February, the month index is 1 and the period ends in 02.
            // Run in January, AddMonths(-1) moves both pickers back to December of the previous
            // year.
            Device.Pick("cboTahun", last.Year - 2014);
            Device.Pick(month, last.Month - 1);
            return last.ToString("yyyyMM");
        }

        [Fact]
        public void B1_IncomeStatement_OfTheChosenMonth_Mine_AndAPartners_OpensAsPdf()
        {
            OpenBonusMenu(0);
            Assert.Equal("Bonus", Shown);
            var periode = PickLastMonth();

            Device.ClearLines();
            Device.Tap("btnSubmit");
            Assert.Null(Device.Dialog);
            var text = PdfText(OpenedPdf());
            Assert.Contains("Income Statement " + periode, text);
            Assert.Contains("Budi Santoso", text);
            Assert.Contains("Rp 2.250.000", text);

            Device.Type("txtID", "1002");
            Device.ClearLines();
            Device.Tap("btnSubmit");
            text = PdfText(OpenedPdf());
            Assert.Contains("Sari Wulandari", text);
            Assert.Contains("Rp 350.000", text);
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
            // Year index 0 with 1001 himself selects a period with no seeded pay, so the form
            // shows a message instead of opening a file.
            Device.Pick("cboTahun", 0);
            Device.Tap("btnSubmit");
            Assert.Equal("Tidak ada Income Statement yang dapat ditampilkan.", Device.Dialog.Message);
        }

        [Fact]
        public void B1_IncomeStatement_WhenTheUserLoggedInOnAnotherPhoneDuringTheSync_AsksToLogOut_AndAnotherTapDoesNoHarm()
        {
            OpenBonusMenu(0);
            // Waits for the sync started by the login to run, then issues another server token for
            // 1001, as a login on a second phone would.
            LogInOnAnotherPhoneDuringTheSync("1001");

            Device.Tap("btnSubmit");
            Assert.Equal("User ini sudah digunakan di perangkat lain, silahkan logout.", Device.Dialog.Message);
            Device.Answer("accept");
            Assert.Equal("Bonus", Shown);

            // After the logout prompt is accepted, further taps on both buttons must show no
            // dialog and record no error.
            Device.Tap("btnSubmit");
            Device.Tap("btnBuktiPot");
            Assert.Null(Device.Dialog);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void B1_Bonus_IsHiddenFromAnAgentWithoutAajiLicence()
        {
            LogInToHome("1002", "234567");
            Assert.Equal("Home", Shown);
            Assert.False(Device.Invoke(() => Device.Find<Button>("btnBonus").IsVisible));
        }

        [Fact]
        public void B2_TaxSlip_OfTheChosenMonth_OpensAsPdf_ButNotForSomeoneOutsideTheStructure()
        {
            OpenBonusMenu(0);

            var periode = PickLastMonth();
            Device.ClearLines();
            Device.Tap("btnBuktiPot");
            Assert.Null(Device.Dialog);
            var file = OpenedPdf();
            // The saved name must carry the chosen period and end in hex digits and hyphens before
            // .pdf.
            Assert.Matches(new Regex(@"Bukti Potong Pajak-" + periode + @"-[0-9a-f-]+\.pdf$"), file);
            var text = PdfText(file);
            Assert.Contains("Bukti Potong PPh 21 " + periode, text);
            Assert.Contains("Rp 2.250.000", text);
            Assert.Contains("Rp 56.250", text);

            Device.Type("txtID", "1003");
            Device.Tap("btnBuktiPot");
            Assert.Equal("Tidak terdaftar sebagai mitra anda dalam struktur", Device.Dialog.Message);
        }

        [Fact]
        public void B3_MutasiStatement_OfTheChosenMonths_OpensAsPdf_AndAnEmptyRangeSaysSo()
        {
            OpenBonusMenu(1);
            Assert.Equal("Mutasi", Shown);

            var last = System.DateTime.Today.AddMonths(-1);
            var periode = PickLastMonth("cboPeriodeAkhir");
            // The start month shares cboTahun with the end month. Index last.Month - 2 is the
            // month before last. When last month is January, Max clamps that index to 0 and the
            // range covers that one month. This is why the expected range then reads periode -
            // periode and the total is 2.250.000 rather than the two months' 3.650.000.
            Device.Pick("cboPeriodeAwal", System.Math.Max(0, last.Month - 2));
            Device.ClearLines();
            Device.Tap("btnSubmit");
            Assert.Null(Device.Dialog);
            var text = PdfText(OpenedPdf());
            Assert.Contains(": " + (last.Month == 1 ? periode : last.AddMonths(-1).ToString("yyyyMM")) + " - " + periode, text);
            Assert.Contains("Bonus Rekrut", text);
            Assert.Contains("Rp " + (last.Month == 1 ? "2.250.000" : "3.650.000"), text);

            // Year index 0 keeps the chosen months but points the range at a year without seeded
            // mutations.
            Device.Pick("cboTahun", 0);
            Device.Tap("btnSubmit");
            Assert.Equal("Tidak ada Mutasi Statement yang dapat ditampilkan.", Device.Dialog.Message);
        }
    }
}
