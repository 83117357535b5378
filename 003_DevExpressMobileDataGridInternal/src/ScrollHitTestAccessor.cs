/*
 * Hit-tests through the row virtualizer. For group rows, it adds the cell info of the column
 * header found at the same X in the header container.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    using Xamarin.Forms;

    class ScrollHitTestAccessor : IHitTestAccess {
        readonly IHitTestAccess rowVirtualizer;
        readonly HeadersContainer headerContainer;
        public ScrollHitTestAccessor(IHitTestAccess rowVirtualizer, HeadersContainer headerContainer) {
            this.rowVirtualizer = rowVirtualizer;
            this.headerContainer = headerContainer;
        }
        public GridHitInfo HitTest(Point location) {
            GridHitInfo info = rowVirtualizer.HitTest(location);
            if(info != null && info.GridElementType == GridElementType.GroupRow) {
                // Using the header container's Y means the header is hit whatever the row's
                // vertical position.
                Point headerLocation = new Point(info.Location.X, headerContainer.Bounds.Y);
                GridHitInfo header = headerContainer.HitTest(headerLocation);
                // With no header at that X, the whole hit yields null.
                if(header == null)
                    return null;
                return new GridHitInfo(info.RelativeView, info.Location, info.RowHandle, header.CellInfo, info.RowContainer, info.GridElementType);
            }
            return info;
        }
    }
}
