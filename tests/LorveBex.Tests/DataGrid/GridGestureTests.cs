/*
 * Drives GridGestureHandler with synthetic pinch and tap data against a GridControl laid out 360
 * wide. A pinch that starts over a column switches the handler into
 * ResizeColumnGestureHandlerState and widens that column by each change in finger span. When the
 * pinch ends, the handler returns to the default state, and ColumnsRearranged lets a
 * RowVirtualizer re-lay its rows. Taps are resolved through the hit test accessor that TapSetup
 * installs, then run through the grid's command bindings, which select a data row or collapse a
 * group. A disabled grid swallows taps, and a tap without a binding or a hit is left unhandled.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;
using Xunit;
using GestureState = DevExpress.Mobile.DataGrid.Internal.GestureState;

namespace LorveBex.Tests.DataGrid {
    public class GridGestureTests {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so one test's resized widths
        /// never reach another test.
        /// </summary>
        readonly List<GridColumn> columns = GridTestData.Columns(360);   // Number 100, City 160, Premium 100
        readonly ActionDispatcher dispatcher = new ActionDispatcher();

        GridControl CreateGrid(IGridDataController data) {
            var grid = new GridControl(data, columns);
            // The layout gives the grid the 360 width that the resize tests share out among the
            // columns.
            grid.Layout(new Rectangle(0, 0, 360, 400));
            return grid;
        }

        /// <summary>
        /// Only the x parts of the spans are set, so the span change is the change in horizontal
        /// finger distance, and Center's x picks the column to resize.
        /// </summary>
        static ScaleGestureData Pinch(GestureState state, double x, double previousSpan, double currentSpan) {
            return new ScaleGestureData { State = state, Center = new Point(x, 20), PreviousSpan = new Point(previousSpan, 0), CurrentSpan = new Point(currentSpan, 0) };
        }

        [Fact]
        public void APinchResizesTheColumnUnderItAndTheRowsFollow() {
            var data = new GridDataController(GridTestData.Policies(5));
            var grid = CreateGrid(data);
            var rows = new RowContentProvider(data, 40, null, null);
            rows.SetVisibleColumns(columns);
            var virtualizer = new RowVirtualizer(dispatcher, rows, new RowsLayout(dispatcher), null, 0);
            virtualizer.ViewSize = new Size(360, 80);
            // Forwards each column rearrangement to the virtualizer, so its visible rows are
            // re-laid with the new widths; the cell bounds checked below depend on this.
            grid.ColumnsRearranged += (s, e) => ((IRowContentProviderDelegate)virtualizer).ContentArranged();
            var handler = new GridGestureHandler(grid);

            // x 150 lies in City (100 to 260), and the Started step already applies 130 - 100 =
            // 30. The Running step adds 10 more, and the Ended step, with equal spans, adds
            // nothing.
            Assert.True(handler.HandleGesture(Gesture.Scale, Pinch(GestureState.Started, 150, 100, 130)));
            Assert.IsType<ResizeColumnGestureHandlerState>(handler.State);
            handler.HandleGesture(Gesture.Scale, Pinch(GestureState.Running, 150, 130, 140));
            handler.HandleGesture(Gesture.Scale, Pinch(GestureState.Ended, 150, 140, 140));

            // City grew by 30 + 10 to 200; Number and Premium share the other 160 of the grid's 360.
            Assert.Equal(new double[] { 80, 200, 80 }, columns.Select(c => c.ActualWidth));
            // Cells in the first visible row follow the new widths: City now starts after Number's
            // 80 and is 200 wide.
            Assert.Equal(new Rectangle(80, 0, 200, 40), virtualizer.VisibleRows[0].Children[1].Bounds);
            Assert.IsType<DefaultGridGestureHandlerState>(handler.State);
            Assert.False(grid.isColumnResizing);
        }

        [Fact]
        public void APinchEndingBelowTheMinimumWidthLeavesTheMinimum() {
            var grid = CreateGrid(new GridDataController(GridTestData.Policies(1)));
            var handler = new GridGestureHandler(grid);

            handler.HandleGesture(Gesture.Scale, Pinch(GestureState.Started, 50, 100, 90));
            handler.HandleGesture(Gesture.Scale, Pinch(GestureState.Ended, 50, 90, 20));

            // Number starts at 100, shrinks by 10 to 90, then the end step asks for 70 less, which
            // gives 20. Both Width and ActualWidth are held at 40.
            Assert.Equal(40, columns[0].Width);
            Assert.Equal(40, columns[0].ActualWidth);
        }

        [Fact]
        public void APinchPastTheLastColumnResizesTheLastColumn() {
            var grid = CreateGrid(new GridDataController(GridTestData.Policies(1)));
            var handler = new GridGestureHandler(grid);

            handler.HandleGesture(Gesture.Scale, Pinch(GestureState.Started, 500, 100, 120));

            // x 500 lies beyond the 360 covered by the columns, so Premium, the last column, grows
            // from 100 by 120 - 100 = 20.
            Assert.Equal(120, columns[2].Width);
        }

        [Fact]
        public void APinchOnAGridWithoutColumnsIsNotHandled() {
            var grid = new GridControl(new GridDataController(GridTestData.Policies(1)), new GridColumn[0]);
            var handler = new GridGestureHandler(grid);

            // With no column to resize, the pinch is refused and the handler stays in its default
            // state.
            Assert.False(handler.HandleGesture(Gesture.Scale, Pinch(GestureState.Started, 50, 100, 120)));
            Assert.IsType<DefaultGridGestureHandlerState>(handler.State);
        }

        // Taps: the grid's bindings select a tapped data row and collapse or expand a tapped group.

        GridGestureHandler TapSetup(GridDataController data, out GridControl grid, out RowVirtualizer virtualizer) {
            grid = CreateGrid(data);
            var rows = new RowContentProvider(data, 40, null, null);
            rows.SetVisibleColumns(columns);
            var rowsLayout = new RowsLayout(dispatcher);
            virtualizer = new RowVirtualizer(dispatcher, rows, rowsLayout, null, 0);
            virtualizer.ViewSize = new Size(360, 400);
            var headers = new HeadersContainer(columns);
            headers.Layout(new Rectangle(0, 0, 360, 40));
            // Tap hit tests go through the rows layout, and through ScrollHitTestAccessor they
            // reach the virtualizer's rows and the header bounds.
            grid.SetHitTestAccessor(rowsLayout, new ScrollHitTestAccessor(virtualizer, headers));
            return new GridGestureHandler(grid);
        }

        static TapGestureData Tap(RowVirtualizer virtualizer, double x, double y) {
            // AffectedView must be a cell inside the grid's rows; the last test in this group
            // shows that an unrelated view is not handled.
            return new TapGestureData { AffectedView = virtualizer.VisibleRows[0].Children[0], Location = new Point(x, y) };
        }

        [Fact]
        public void ATapOnADataRowSelectsIt() {
            var data = new GridDataController(GridTestData.Policies(5));
            var handler = TapSetup(data, out GridControl grid, out RowVirtualizer virtualizer);

            // Rows are 40 high, so y 90 falls in row 2 (80 to 120), and x 120 falls in City (100
            // to 260).
            Assert.True(handler.HandleGesture(Gesture.Tap, Tap(virtualizer, 120, 90)));

            Assert.Equal(2, data.DataSource.SelectedRow);
            // The tapped column is kept as the grid's command column.
            Assert.Equal("City", grid.CommandColumn.FieldName);
        }

        [Fact]
        public void ATapOnAGroupRowCollapsesTheGroupWithTheColumnOfTheHeaderAbove() {
            var data = new GridDataController(GridTestData.Policies(5), "City");
            var handler = TapSetup(data, out GridControl grid, out RowVirtualizer virtualizer);

            // With the data grouped by City, the first visible row is a group row, and x 300 lies
            // in Premium (260 to 360).
            Assert.True(handler.HandleGesture(Gesture.Tap, Tap(virtualizer, 300, 10)));

            Assert.True(data.GetGroup(~0).IsCollapsed);
            // Group rows have negative handles (~0 is -1). With the first group collapsed, its
            // data rows leave the visible rows and the next group, -2, is followed by rows 2 to 4.
            Assert.Equal(new[] { -1, -2, 2, 3, 4 }, virtualizer.VisibleRows.Select(r => r.RowHandle));
            Assert.Equal("Premium", grid.CommandColumn.FieldName);
            // Collapsing a group selects no row.
            Assert.Equal(-1, data.DataSource.SelectedRow);
        }

        [Fact]
        public void ATapOnADisabledGridIsSwallowed() {
            var data = new GridDataController(GridTestData.Policies(5));
            var handler = TapSetup(data, out GridControl grid, out RowVirtualizer virtualizer);
            grid.IsEnabled = false;

            // The tap counts as handled even though no command runs: there is no selection and no
            // command column.
            Assert.True(handler.HandleGesture(Gesture.Tap, Tap(virtualizer, 120, 90)));

            Assert.Equal(-1, data.DataSource.SelectedRow);
            Assert.Null(grid.CommandColumn);
        }

        [Fact]
        public void ATapWithoutBindingOrOutsideTheRowsIsNotHandled() {
            var data = new GridDataController(GridTestData.Policies(5));
            var handler = TapSetup(data, out GridControl grid, out RowVirtualizer virtualizer);
            grid.CommandBindings.Clear();

            Assert.False(handler.HandleGesture(Gesture.Tap, Tap(virtualizer, 120, 90)));
            Assert.Equal(2, grid.CommandRowIndex);     // recorded before the binding lookup
            // y 900 lies below all five rows, so no row is hit; a separate Label is not part of
            // the grid, so that tap is not handled either.
            Assert.False(handler.HandleGesture(Gesture.Tap, Tap(virtualizer, 120, 900)));
            Assert.False(handler.HandleGesture(Gesture.Tap, new TapGestureData { AffectedView = new Label(), Location = new Point(120, 90) }));
            Assert.Equal(-1, data.DataSource.SelectedRow);
        }

        [Fact]
        public void ACommandThatCannotRunLeavesTheTapUnhandled() {
            var data = new GridDataController(GridTestData.Policies(5));
            var handler = new GridGestureHandler(CreateGrid(data));
            // Builds hit info directly, skipping hit testing, so ExecuteCommand gets exactly the
            // row handle and element type chosen here.
            GridHitInfo Hit(int rowHandle, GridElementType type) => new GridHitInfo(null, new Point(10, 10), rowHandle, new GridCellInfo(columns[0]), null, type);

            Assert.False(handler.ExecuteCommand(Gesture.Tap, Hit(99, GridElementType.DataRow)));     // plain command: no such row
            Assert.False(handler.ExecuteCommand(Gesture.Tap, Hit(-1, GridElementType.GroupRow)));    // gesture command: no groups
            Assert.Equal(-1, data.DataSource.SelectedRow);
        }
    }
}
