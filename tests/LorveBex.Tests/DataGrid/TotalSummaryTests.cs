/*
 * Checks the totals row: how TotalSummaryContentProvider and TotalSummaryContainer show one
 * summary per column, place the cells and hit-test them, and how TotalSummaryItemData keeps its
 * text in step with GridColumnSummary results computed in the background. Text checks therefore
 * poll with GridTestData.WaitUntil before asserting. CreateTotalsRow sets each summary's
 * DataController before handing the summaries to the provider.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Theme;
using Xamarin.Forms;
using Xunit;

namespace LorveBex.Tests.DataGrid {
    public class TotalSummaryTests {
        readonly List<GridColumn> columns = GridTestData.Columns(360);   // Number 100, City 160, Premium 100

        TotalSummaryContainer CreateTotalsRow(IGridDataController data, params GridColumnSummary[] summaries) {
            var provider = new TotalSummaryContentProvider(data, 40, null);
            provider.SetVisibleColumns(columns);
            var totalsRow = new TotalSummaryContainer(provider);
            foreach(GridColumnSummary summary in summaries)
                summary.DataController = data;
            provider.SetTotalSummariesCollection(summaries);
            return totalsRow;
        }

        static string[] Texts(TotalSummaryContainer totalsRow) {
            // Reads the label of each TotalSummaryView; a column without a summary yields null.
            return totalsRow.Children.Select(c => ((Label)((TotalSummaryView)c).Content).Text).ToArray();
        }

        [Fact]
        public async Task TheTotalsRowShowsEachColumnsSummaryAndFollowsTheRows() {
            var policies = GridTestData.Policies(3);
            var data = new GridDataController(policies);
            // The Premium sum 100 + 200 + 300 = 600 is shown through this format as Sum=Rp 600.
            columns[2].DisplayFormat = "Rp {0}";

            TotalSummaryContainer totalsRow = CreateTotalsRow(data, new GridColumnSummary("Premium", SummaryType.Sum), new GridColumnSummary("Number", SummaryType.Count));

            await GridTestData.WaitUntil(() => Texts(totalsRow)[0] == "Count=3" && Texts(totalsRow)[2] == "Sum=Rp 600");
            Assert.Equal(new[] { "Count=3", null, "Sum=Rp 600" }, Texts(totalsRow));
            // Cells sit in their columns' slots below a one-unit border line, the last without a separator.
            Assert.Equal(new Rectangle(0, 1, 99, 39), totalsRow.Children[0].Bounds);
            Assert.Equal(new Rectangle(260, 1, 100, 39), totalsRow.Children[2].Bounds);
            Assert.Equal(ThemeManager.Theme.TotalSummaryCustomizer.BorderColor, totalsRow.BackgroundColor);
            View premiumCell = totalsRow.Children[2];

            // A fourth row of 400 makes Count=4 and Sum=1000, and the same cell view is updated
            // rather than replaced.
            policies.Add(new Policy("POL-004", "Medan", 400));

            await GridTestData.WaitUntil(() => Texts(totalsRow)[0] == "Count=4" && Texts(totalsRow)[2] == "Sum=Rp 1000");
            Assert.Same(premiumCell, totalsRow.Children[2]);
        }

        [Fact]
        public async Task TheFirstSummaryOfAColumnWins() {
            var data = new GridDataController(GridTestData.Policies(3));

            // With two summaries on Premium, only the first one, Max, is shown, giving 300; the
            // wait below lasts until the text is no longer a single space.
            TotalSummaryContainer totalsRow = CreateTotalsRow(data, new GridColumnSummary("Premium", SummaryType.Max), new GridColumnSummary("Premium", SummaryType.Min));

            await GridTestData.WaitUntil(() => Texts(totalsRow)[2] != " ");
            Assert.Equal("Max=300", Texts(totalsRow)[2]);
        }

        [Fact]
        public async Task ANullResultLeavesTheTextAsItWas() {
            var policies = GridTestData.Policies(2);
            var summary = new GridColumnSummary("Premium", SummaryType.Average) { DataController = new GridDataController(policies) };
            var itemData = new TotalSummaryItemData(summary, null);
            // The average of 100 and 200 is 150.
            await GridTestData.WaitUntil(() => itemData.SummaryText == "Average=150");

            policies.Clear();   // no rows: no average
            // With no rows the average comes back null; the short delay gives any background
            // update time to land.
            Assert.Null(await summary.GetSummaryValueAsync());
            await Task.Delay(50);

            Assert.Equal("Average=150", itemData.SummaryText);
        }

        [Fact]
        public async Task AnUnsubscribedSummaryTextNoLongerFollowsTheRows() {
            var policies = GridTestData.Policies(2);
            var summary = new GridColumnSummary("Premium", SummaryType.Sum) { DataController = new GridDataController(policies) };
            var itemData = new TotalSummaryItemData(summary, null);
            await GridTestData.WaitUntil(() => itemData.SummaryText == "Sum=300");

            // After unsubscribing, the new row would make the sum 600, but the text stays at 300.
            itemData.UnsubscribeEvents();
            policies.Add(new Policy("POL-003", "Medan", 300));
            await summary.GetSummaryValueAsync();
            await Task.Delay(50);

            Assert.Equal("Sum=300", itemData.SummaryText);
        }

        [Fact]
        public void HitTestOnTheTotalsRowGivesTheColumnAndExcludesTheRightEdge() {
            TotalSummaryContainer totalsRow = CreateTotalsRow(new GridDataController(GridTestData.Policies(1)), new GridColumnSummary("Premium", SummaryType.Sum));
            // Lays out the row 360 wide; Premium then spans 260..360.
            totalsRow.Layout(new Rectangle(0, 0, 360, 40));
            IHitTestAccess hitTest = totalsRow;

            GridHitInfo hit = hitTest.HitTest(new Point(300, 10));

            Assert.Equal(GridElementType.TotalSummary, hit.GridElementType);
            Assert.Equal("Premium", hit.CellInfo.Column.FieldName);
            Assert.Equal(-1, hit.RowHandle);
            Assert.Same(totalsRow, hit.RowContainer);
            // x 360 is Premium's right edge and counts as outside.
            Assert.Null(hitTest.HitTest(new Point(360, 10)));
        }
    }
}
