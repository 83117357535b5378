// Stands in for the missing DevExpress grid classes 003 calls: hit testing (what a touch point is on) and the column headers.
using System.Collections.Generic;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
    public enum GridElementType { DataRow, GroupRow, TotalSummary, ColumnHeader }
}

namespace DevExpress.Mobile.DataGrid.Internal {
    public interface IHitTestAccess {
        GridHitInfo HitTest(Point location);
    }

    /// <summary>The cell a point is on: its column, null when the point is on no column.</summary>
    public class GridCellInfo {
        public GridCellInfo(GridColumn column) {
            Column = column;
        }
        public GridColumn Column { get; }
    }

    /// <summary>What a point is on: the view it is relative to, the row, the cell, the row container and the kind of element.</summary>
    public class GridHitInfo {
        public GridHitInfo(View relativeView, Point location, int rowHandle, GridCellInfo cellInfo, RowContainerBase rowContainer, GridElementType gridElementType) {
            RelativeView = relativeView;
            Location = location;
            RowHandle = rowHandle;
            CellInfo = cellInfo;
            RowContainer = rowContainer;
            GridElementType = gridElementType;
        }
        public View RelativeView { get; }
        public Point Location { get; }
        public int RowHandle { get; }
        public GridCellInfo CellInfo { get; }
        public RowContainerBase RowContainer { get; }
        public GridElementType GridElementType { get; }
    }

    /// <summary>The row of column headers, one per visible column, as wide as the column.</summary>
    public class HeadersContainer : View {
        readonly IReadOnlyList<GridColumn> columns;

        public HeadersContainer(IReadOnlyList<GridColumn> columns) {
            this.columns = columns;
        }
        /// <summary>The header under a point given in the coordinates of this view's parent; null off the headers.</summary>
        public GridHitInfo HitTest(Point location) {
            if(!Bounds.Contains(location))
                return null;
            double right = Bounds.X;
            foreach(GridColumn column in columns) {
                right += column.ActualWidth;
                if(location.X < right)
                    return new GridHitInfo(this, location, -1, new GridCellInfo(column), null, GridElementType.ColumnHeader);
            }
            return null;
        }
    }
}
