/*
 * Checks the portfolio pages of agent 1001: fund value, investment transactions and premium
 * history, both by typed policy number and for his own policy. OpenPortfolio logs in and opens one
 * portfolio row, so each test starts there. MonthlyHistoryToToday works out from the current date
 * what the seed's premium history must show, which keeps the expected totals and page counts
 * correct on any day the tests run.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LorveBex.Tests.Jobs
{
    /// <summary>F1–F4: fund value (NAB), investment transaction history, premium payment history by policy number and
    /// for the agent's own policies.</summary>
    public class PortfolioJobsTests : AppSession
    {
        /// <summary>1001 (his new ePolis counts as approved already: while one waits, Home asks for it on every return)
        /// on Portofolio, opening the given row.</summary>
        string OpenPortfolio(int row)
        {
            LogInApprovedToHome("1001", "123456");
            Device.Tap("btnPortofolio");
            Assert.Equal("FormListPortofolio", Shown);
            // Row 0 opens fund value, row 1 transaction history, row 2 the agent's own premium
            // history and row 3 premium history by number.
            return Device.Row("listPortofolio", row, "\"View\"");
        }

        /// <summary>A monthly policy's premium history up to today, as the seed has it: the number of due dates, the
        /// number of pages (10 rows a page) and the total paid (a premium is paid two days after it is due).</summary>
        static (int Dues, int Pages, string Paid) MonthlyHistoryToToday(DateTime start, int premium)
        {
            // Due dates are taken month by month from start, at most 1200 of them, stopping at the
            // first one after today.
            var dues = Enumerable.Range(0, 1200).Select(i => start.AddMonths(i)).TakeWhile(d => d <= DateTime.Today).ToList();
            // A due counts as paid once two days have passed. For example, with 23 dues where the
            // last fell yesterday, 22 are paid, giving 22 × premium.
            var paid = dues.Count(d => d.AddDays(2) <= DateTime.Today) * premium;
            // Pages are a ceiling division, so 23 dues give (23 + 9) / 10 = 3. The total uses
            // id-ID grouping, so 11000000 becomes "11.000.000".
            return (dues.Count, (dues.Count + 9) / 10, paid.ToString("N0", new System.Globalization.CultureInfo("id-ID")));
        }

        [Fact]
        public void F1_FundValue_OfTheFirstPolicy_ThenOfAnIstikmalPolicy()
        {
            var screen = OpenPortfolio(0);
            Assert.Equal("FormNAB", Shown);
            Assert.Empty(Device.Errors);
            Assert.Contains("lblNoPolisView: \"No Polis : PL1001001\"", screen);
            // The fund value date is always today in dd/MM/yyyy format. Units, price and balance
            // are the seed's fixed figures in id-ID format.
            Assert.Contains("lblTglNAB: \"Tanggal NAB : " + DateTime.Today.ToString("dd/MM/yyyy") + "\"", screen);
            Assert.Contains("lblJumlahUnit: \"Jumlah Unit : 5.680,8542\"", screen);
            Assert.Contains("lblNAB: \"NAB : 1.265,5000\"", screen);
            Assert.Contains("lblTotal: \"Nilai Saldo Investasi: Rp. 7.189.120,99\"", screen);

            // Picking entry 2 in cboNoPolis switches to another policy, whose screen shows a
            // participant fund line instead.
            screen = Device.Pick("cboNoPolis", 2);
            Assert.Contains("lblNoPolisView: \"No Polis : PL1001002\"", screen);
            Assert.Contains("Dana Investasi Peserta : Rp. 712.499,99", screen);
        }

        [Fact]
        public void F2_TransactionHistory_ListsTheMonthsTransactions_AndOpensThemAsPdf()
        {
            OpenPortfolio(1);
            Assert.Equal("FormHistoryTransaksi", Shown);
            // Any dialogs shown on opening are accepted until none remain, so the picks below act
            // on the page itself.
            while (Device.Dialog != null)
                Device.Answer("accept");

            // The year list starts at 2014, so index 9 selects 2023. Month index 0 for both ends
            // selects January alone.
            Device.Pick("cboTahun", 2023 - 2014);
            Device.Pick("cboBulan", 0);
            Device.Pick("cboBulanTo", 0);
            var screen = Device.Tap("btnSubmit");
            Assert.Null(Device.Dialog);
            Assert.Contains("listViewTransaksi: (1 rows)", screen);
            Assert.Contains("Jenis Transaksi : Premi Lanjutan | Tanggal : 12/01/2023", screen);
            Assert.Contains("lblStatusBayar: \"Premi Bulan Januari 2023 sudah diterima.\"", screen);

            // Clearing the lines first leaves btnDw's open-file line as the only one, which Single
            // requires.
            Device.ClearLines();
            Device.Tap("btnDw");
            var opened = Device.Lines.Single(l => l.StartsWith("[open-file] ")).Substring("[open-file] ".Length);
            // PdfText extracts the text of the opened file, so the period and the transaction can
            // be checked in the document.
            var text = PdfText(opened);
            Assert.StartsWith("History Transaksi", text);
            Assert.Contains(": 01/01/2023 - 31/01/2023", text);
            Assert.Contains("12/01/2023", text);
            Assert.Contains("Premi Lanjutan", text);
        }

        [Fact]
        public void F2_TransactionHistory_OverMoreThanSixMonths_OrAnEmptyPeriod_IsRefused()
        {
            OpenPortfolio(1);
            while (Device.Dialog != null)
                Device.Answer("accept");

            Device.Pick("cboTahun", 2023 - 2014);
            Device.Pick("cboBulan", 0);
            // Months 0 to 6 span seven months, one more than the allowed six.
            Device.Pick("cboBulanTo", 6);
            Device.Tap("btnSubmit");
            Assert.Equal("Cannot Processed more than 6 month.", Device.Dialog.Message);
            Device.Answer("accept");

            // February to July is within the limit but holds no transactions in the seed, so the
            // empty-period dialog appears.
            Device.Pick("cboBulan", 2);
            Device.Tap("btnSubmit");
            Assert.Equal("Data tidak ada.", Device.Dialog.Message);
        }

        [Fact]
        public void F3_PremiumHistory_ByPolicyNumber_FollowsTheTypedNumber()
        {
            var screen = OpenPortfolio(3);
            Assert.Equal("FormHistoryPremiNew", Shown);
            // The page opens with the agent's first policy already in the entry field, and its
            // total is computed with the same helper as F4.
            Assert.Contains("txtEntry: \"PL1001001\"", screen);
            Assert.Contains($"lblTotalPembayaranPremi: \"Total Pembayaran Premi : Rp {MonthlyHistoryToToday(new DateTime(2019, 1, 10), 500000).Paid}\"", screen);

            // The history runs up to today.
            var history = MonthlyHistoryToToday(new DateTime(2022, 5, 1), 300000);
            screen = Device.Type("txtNoPolis", "PL2001001");
            Assert.Contains($"lblTotalPembayaranPremi: \"Total Pembayaran Premi : Rp {history.Paid}\"", screen);
            Assert.Contains($"lblHalaman: \"Halaman 1 dari {history.Pages} halaman\"", screen);
            // Rows are numbered downward from the total with the oldest due first. The first row
            // carries number Dues, the start date and a payment two days later.
            Assert.Contains($"{history.Dues} 1 Mei 2022 3 Mei 2022 Rp 300.000,00 Lunas", screen);
        }

        [Fact]
        public void F3_PremiumHistory_OfAnUnknownPolicyNumber_OffersNoPagesOfThePreviousPolicy()
        {
            OpenPortfolio(3);
            var pages = $"Halaman 1 dari {MonthlyHistoryToToday(new DateTime(2022, 5, 1), 300000).Pages} halaman";
            var screen = Device.Type("txtNoPolis", "PL2001001");
            Assert.Contains("lblHalaman: \"" + pages + "\"", screen);

            screen = Device.Type("txtNoPolis", "PL9999999");
            // An unknown number must clear the previous policy's page count and hide the next-page
            // button, without raising errors.
            Assert.DoesNotContain(pages, screen);
            Assert.False(Device.Find<Xamarin.Forms.Button>("btnTestNext").IsVisible);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public void F4_PremiumHistory_OfMyOwnPolicy()
        {
            var screen = OpenPortfolio(2);
            Assert.Equal("FormHistoryPremiOwnNew", Shown);
            Assert.Contains("lblCaption: \"PL1001001\"", screen);
            // The history runs up to today.
            var history = MonthlyHistoryToToday(new DateTime(2019, 1, 10), 500000);
            Assert.Contains($"lblTotalPembayaranPremi: \"Total Pembayaran Premi : Rp {history.Paid}\"", screen);
            Assert.Contains($"lblHalaman: \"Halaman 1 dari {history.Pages} halaman\"", screen);
            Assert.Contains($"{history.Dues} 10 Jan 2019 12 Jan 2019 Rp 500.000,00 Lunas", screen);

            // The next page begins with the eleventh due, ten months after the start, numbered
            // Dues − 10.
            screen = Device.Tap("btnTestNext");
            Assert.Contains($"{history.Dues - 10} 10 Nov 2019 12 Nov 2019 Rp 500.000,00 Lunas", screen);
        }
    }
}
