/*
 * Drives RowVirtualizer through viewport and data changes and checks which row containers it lays
 * out, recycles and scrolls to. CreateVirtualizer wires up a provider with 40-unit rows and
 * 360-wide columns, a RowsLayout and the virtualizer, all sharing one ActionDispatcher. Setting
 * ViewSize or ViewOffset lays out rows before the setter returns, and data changes from the
 * controller reach the virtualizer the same way. Group rows use negative handles, and data rows
 * use their index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;
using Xunit;

namespace LorveBex.Tests.DataGrid {
    public class RowVirtualizerTests {
        readonly ActionDispatcher dispatcher = new ActionDispatcher();

        /// <summary>
        /// expandVisibleRange is how many extra rows are laid out beyond each edge of the viewport;
        /// it is 1 unless a test asks otherwise.
        /// </summary>
        RowVirtualizer CreateVirtualizer(IGridDataController data, out RowsLayout rowsLayout, int expandVisibleRange = 1) {
            var rows = new RowContentProvider(data, 40, null, null);
            rows.SetVisibleColumns(GridTestData.Columns(360));
            rowsLayout = new RowsLayout(dispatcher);
            return new RowVirtualizer(dispatcher, rows, rowsLayout, null, expandVisibleRange);
        }

        [Fact]
        public void LaysOutTheRowsOfTheViewportAndRecyclesThemOnScroll() {
            var virtualizer = CreateVirtualizer(new GridDataController(GridTestData.Policies(10)), out RowsLayout rowsLayout);

            virtualizer.ViewSize = new Size(360, 120);

            // 0..120 plus one row of 40 each side: rows 0..3, stacked 40 apart, 360 wide.
            Assert.Equal(new[] { 0, 1, 2, 3 }, virtualizer.VisibleRows.Select(r => r.RowHandle));
            Assert.Equal(new Rectangle(0, 120, 360, 40), virtualizer.VisibleRows[3].Bounds);
            Assert.Equal(new[] { "POL-004", "Bandung", "400" }, Enumerable.Range(0, 3).Select(i => GridTestData.CellText(virtualizer.VisibleRows[3], i)));
            // Ten rows of 40 give a content height of 400, whatever part of it is shown.
            Assert.Equal(new Size(360, 400), ((IRowsLayout)rowsLayout).ContentSize);
            var firstContainers = virtualizer.VisibleRows.ToList();

            // The wanted range is 200 - 40 = 160 to 200 + 120 + 40 = 360, which covers rows 4 to
            // 8.
            virtualizer.ViewOffset = new Point(0, 200);

            // 160..360: rows 4..8; the four containers that left are reused and show their new rows.
            Assert.Equal(new[] { 4, 5, 6, 7, 8 }, virtualizer.VisibleRows.Select(r => r.RowHandle));
            Assert.Equal(4, virtualizer.VisibleRows.Count(firstContainers.Contains));
            // The four containers that left were taken back for the new rows, so none wait in the
            // cache and only one container had to be added.
            Assert.Equal(0, virtualizer.RowCache.Count);
            Assert.Equal(new Rectangle(0, 160, 360, 40), virtualizer.VisibleRows[0].Bounds);
            Assert.Equal("POL-005", GridTestData.CellText(virtualizer.VisibleRows[0], 0));
            Assert.Equal(5, rowsLayout.Children.Count);
        }

        static string GroupText(VirtualRowContainer groupRow) {
            // A group row's first child is a BaseCellView whose content is the Label holding the
            // group caption.
            return ((Label)((BaseCellView)groupRow.Children[0]).Content).Text;
        }

        [Fact]
        public void GroupRowsComeBeforeTheirRowsAndACollapsedGroupHidesThem() {
            // Grouped by City, so each group's rows follow a header row of their own.
            var data = new GridDataController(GridTestData.Policies(5), "City");
            var virtualizer = CreateVirtualizer(data, out _);
            virtualizer.AllowGroupCollapse = true;
            virtualizer.ViewSize = new Size(360, 400);

            // Bandung (POL-002, POL-004) then Jakarta (POL-001, 003, 005); groups have handles ~0 and ~1.
            Assert.Equal(new[] { -1, 0, 1, -2, 2, 3, 4 }, virtualizer.VisibleRows.Select(r => r.RowHandle));
            Assert.IsType<GroupRowContainer>(virtualizer.VisibleRows[0]);
            Assert.Equal("- City: Bandung (2)", GroupText(virtualizer.VisibleRows[0]));
            Assert.Equal("POL-002", GridTestData.CellText(virtualizer.VisibleRows[1], 0));

            // Collapsing group -1 drops rows 0 and 1, the caption switches from - to +, and the
            // Jakarta header moves up to y 40.
            data.SetGroupCollapsed(~0, true);

            Assert.Equal(new[] { -1, -2, 2, 3, 4 }, virtualizer.VisibleRows.Select(r => r.RowHandle));
            Assert.Equal("+ City: Bandung (2)", GroupText(virtualizer.VisibleRows[0]));
            Assert.Equal(40, virtualizer.VisibleRows[1].Y);
        }

        [Fact]
        public void AGroupRowContainerIsNeverReusedForADataRow() {
            var data = new GridDataController(GridTestData.Policies(20), "City");
            // With no extra rows and a view 80 high, exactly two rows are shown at each of the
            // eleven offsets 0, 40, ..., 400, so containers leave and enter across group
            // boundaries at every step.
            var virtualizer = CreateVirtualizer(data, out _, 0);
            virtualizer.ViewSize = new Size(360, 80);

            for(int offset = 0; offset <= 400; offset += 40) {
                virtualizer.ViewOffset = new Point(0, offset);
                foreach(VirtualRowContainer row in virtualizer.VisibleRows)
                    Assert.Equal(row.RowHandle < 0 ? typeof(GroupRowContainer) : typeof(RowContainer), row.GetType());
            }
        }

        [Fact]
        public void AddedItemsAreShownAfterTheRebuild() {
            var policies = GridTestData.Policies(2);
            var virtualizer = CreateVirtualizer(new GridDataController(policies), out RowsLayout rowsLayout);
            virtualizer.ViewSize = new Size(360, 200);

            // The ObservableCollection's change reaches the controller and the virtualizer
            // rebuilds at once; three rows of 40 make the content 120 high.
            policies.Add(new Policy("POL-099", "Medan", 990));

            Assert.Equal(new[] { 0, 1, 2 }, virtualizer.VisibleRows.Select(r => r.RowHandle));
            Assert.Equal("POL-099", GridTestData.CellText(virtualizer.VisibleRows[2], 0));
            Assert.Equal(120, ((IRowsLayout)rowsLayout).ContentSize.Height);
        }

        [Fact]
        public void HitTestFindsTheRowAndColumnUnderAPoint() {
            var virtualizer = CreateVirtualizer(new GridDataController(GridTestData.Policies(10)), out RowsLayout rowsLayout);
            virtualizer.ViewSize = new Size(360, 120);
            // The view spans 200 to 320, and with one extra row on each side rows 4 to 8 are laid
            // out.
            virtualizer.ViewOffset = new Point(0, 200);
            IHitTestAccess hitTest = virtualizer;

            GridHitInfo hit = hitTest.HitTest(new Point(300, 250));

            // y 250 is in row 6 (240..280); x 300 is past Number (100) and City (160): Premium.
            Assert.Equal(6, hit.RowHandle);
            Assert.Equal("Premium", hit.CellInfo.Column.FieldName);
            Assert.Equal(GridElementType.DataRow, hit.GridElementType);
            // y 400 is where row 9 ends and x -1 lies left of the first column; both points give
            // null.
            Assert.Null(hitTest.HitTest(new Point(10, 400)));
            Assert.Null(hitTest.HitTest(new Point(-1, 250)));
        }

        [Fact]
        public void ScrollToRowScrollsByTheSmallestAmountAndOnlyWhenNeeded() {
            var virtualizer = CreateVirtualizer(new GridDataController(GridTestData.Policies(10)), out _);
            virtualizer.ViewSize = new Size(360, 120);
            virtualizer.ViewOffset = new Point(0, 100);
            var scrolls = new List<Point>();
            ((IScrollViewDelegate)virtualizer).ScrolledTo += (s, e) => scrolls.Add(e.Offset);

            // Starting from 100..220, row 6 (240..280) needs an offset of 280 - 120 = 160 and row
            // 1 (40..80) needs its top, 40. Row 3 (120..160) lies inside both 100..220 and
            // 40..160, so it raises no event.
            virtualizer.ScrollToRow(6);   // 240..280 below 100..220: bottom aligned
            virtualizer.ScrollToRow(1);   // 40..80 above: top aligned
            virtualizer.ScrollToRow(3);   // 120..160 inside: no scroll

            Assert.Equal(new[] { new Point(0, 160), new Point(0, 40) }, scrolls);
        }

        [Fact]
        public void ScrollToAnUnknownGroupedRowDoesNotScroll() {
            // Grouped data of four rows has no row 42.
            var virtualizer = CreateVirtualizer(new GridDataController(GridTestData.Policies(4), "City"), out _);
            virtualizer.ViewSize = new Size(360, 120);
            bool scrolled = false;
            ((IScrollViewDelegate)virtualizer).ScrolledTo += (s, e) => scrolled = true;

            // No row matches, so no ScrolledTo event is raised.
            virtualizer.ScrollToRow(42);

            Assert.False(scrolled);
        }

        [Fact]
        public void LoadMoreRunsWhenItsRowIsWhollyInTheViewport() {
            var virtualizer = CreateVirtualizer(new GridDataController(GridTestData.Policies(3)), out RowsLayout rowsLayout);
            virtualizer.ViewSize = new Size(360, 120);
            int loads = 0;

            // Enabling load more appends a load-more row after the three data rows, at 120..160,
            // which raises the content height to 160.
            virtualizer.InitLoadMore(true, new Xamarin.Forms.Command(() => loads++));
            Assert.Equal(0, loads);       // the load-more row (120..160) is below 0..120
            Assert.IsType<LoadMoreRowContainer>(virtualizer.VisibleRows.Last());
            Assert.Equal(160, ((IRowsLayout)rowsLayout).ContentSize.Height);

            // The view becomes 40..160 and holds the whole 120..160 row, so the command runs once.
            virtualizer.ViewOffset = new Point(0, 40);

            Assert.Equal(1, loads);
        }
    }
}
