/*
 * Checks how ColumnsLayoutCalculator turns each GridColumn's Width and MinWidth into ActualWidth
 * for a given container width. Columns with a NaN width share whatever the sized columns leave.
 * Without such columns, the sized ones stretch in proportion to fill the container, and in a
 * container that is too narrow they shrink in proportion but stop at their minimum.
 * ModifyOneColumnWidth keeps one pinned column and fits the others around it. Each test builds a
 * fresh list, makes one calculator call and reads ActualWidth back through Widths.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Xunit;

namespace LorveBex.Tests.DataGrid {
    public class ColumnsLayoutTests {
        /// <summary>
        /// A NaN width makes the column unsized in these tests, and MinWidth defaults to 40 unless
        /// a test passes its own.
        /// </summary>
        static GridColumn Column(double width, double minWidth = 40) {
            return new GridColumn("F") { Width = width, MinWidth = minWidth };
        }
        static double[] Widths(IEnumerable<GridColumn> columns) {
            return columns.Select(c => c.ActualWidth).ToArray();
        }

        [Fact]
        public void SizedColumnsKeepTheirWidthAndUnsizedOnesShareTheRest() {
            var columns = new List<GridColumn> { Column(100), Column(double.NaN, 50), Column(double.NaN, 50) };

            ColumnsLayoutCalculator.CalculateColumnsWidth(columns, 301);

            // 201 left for two unsized columns: 100 each, the last takes the rounding loss.
            Assert.Equal(new double[] { 100, 100, 101 }, Widths(columns));
        }

        [Fact]
        public void WithoutUnsizedColumnsTheSizedOnesAreStretchedToFill() {
            var columns = new List<GridColumn> { Column(100), Column(50) };

            ColumnsLayoutCalculator.CalculateColumnsWidth(columns, 300);

            // With no unsized column, the sized widths scale by 300 / (100 + 50) = 2, giving 200
            // and 100.
            Assert.Equal(new double[] { 200, 100 }, Widths(columns));
        }

        [Fact]
        public void InATooNarrowContainerSizedColumnsShrinkButNotBelowTheirMinimum() {
            var columns = new List<GridColumn> { Column(200, 50), Column(100, 80), Column(double.NaN, 60) };

            ColumnsLayoutCalculator.CalculateColumnsWidth(columns, 210);

            // 150 for the sized columns (300): ratio 0.5 gives 100 and 50, floored at 80; the unsized one keeps 60.
            Assert.Equal(new double[] { 100, 80, 60 }, Widths(columns));
        }

        [Fact]
        public void APinnedColumnGivesUpWhatTheOthersCannotShrink() {
            var pinned = Column(250);
            var columns = new List<GridColumn> { pinned, Column(double.NaN, 50), Column(double.NaN, 50) };

            ColumnsLayoutCalculator.ModifyOneColumnWidth(pinned, columns, 300, false);

            // The two unsized columns cannot go below their minimum of 50, so the pinned column
            // gets 300 - 50 - 50 = 200 instead of its 250.
            Assert.Equal(new double[] { 200, 50, 50 }, Widths(columns));
        }

        [Fact]
        public void APinnedWidthBelowTheMinimumIsCorrectedOnlyWhenAsked() {
            var pinned = Column(10, 40);
            var columns = new List<GridColumn> { pinned, Column(double.NaN) };

            // Passing false leaves the stored Width at 10, but the laid-out width is still raised
            // to the minimum of 40, and the unsized column takes the remaining 300 - 40 = 260.
            ColumnsLayoutCalculator.ModifyOneColumnWidth(pinned, columns, 300, false);
            Assert.Equal(10, pinned.Width);
            Assert.Equal(new double[] { 40, 260 }, Widths(columns));

            // Passing true writes the minimum back into Width as well.
            ColumnsLayoutCalculator.ModifyOneColumnWidth(pinned, columns, 300, true);
            Assert.Equal(40, pinned.Width);
        }

        [Fact]
        public void UnsizedColumnsGetTheDefaultWidthInTheTotal() {
            var columns = new List<GridColumn> { Column(120), Column(double.NaN) };

            double total = ColumnsLayoutCalculator.SetDefaultWidthToColumnsAndReturnTotalWidth(columns, 80);

            // The total is the sized 120 plus the default 80 given to the NaN column, and that
            // default also becomes its ActualWidth.
            Assert.Equal(200, total);
            Assert.Equal(new double[] { 120, 80 }, Widths(columns));
        }
    }
}
