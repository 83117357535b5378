/*
 * Shows the total summary as a single row of cells. It registers itself with the content provider,
 * so provider notifications rebuild, rearrange or update its layout. Each cell's view comes from
 * the provider and binds to the value of the row-0 cell data. Each cell is sized by its column
 * width and the row-0 height. Hit testing reports a total-summary hit with row handle -1 for
 * points inside its bounds.
 */
using Xamarin.Forms;
using DevExpress.Mobile.Core.ThemeManager;
using DevExpress.Mobile.Core.ThemeManager.Assembly;
using DevExpress.Mobile.DataGrid.Theme.Assembly;
using DevExpress.Mobile.DataGrid.Theme;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class TotalSummaryContainer : RowContainerBase, IRowContentProviderDelegate, IHitTestAccess {
        public TotalSummaryContainer(IRowContentProvider rowContentProvider)
            : base(rowContentProvider) {
            rowContentProvider.RegisterDelegate(this);
            this.BackgroundColor = CurrentTheme.TotalSummaryCustomizer.BorderColor;
        }
        protected override int ViewsCount { get { return RowContentProvider.CellsCount; } }
        protected override void CustomizeAndLocateItem(View item, Rectangle itemRect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
            // Each cell gets the summary background color. The customizer then places the view
            // using the first, last and fixed-column border flags.
            item.BackgroundColor = CurrentTheme.TotalSummaryCustomizer.BackgroundColor;
            CurrentTheme.TotalSummaryCustomizer.LocateSummaryViewInPanel(item, itemRect, isFirst, isLast, isLeftFixedColumnBorder, isRightFixedColumnBorder);
        }
        protected override Size GetCellSize(int cellIndex) {
            return new Size(RowContentProvider.GetCellWidth(cellIndex), RowContentProvider.GetRowHeight(0));
        }
        protected override BaseCellView GetCellView(int cellIndex) {
            BaseCellView cellView = RowContentProvider.CreateView(cellIndex);
            if(cellView != null) {
                // No reuse object is passed, so each view gets fresh cell data. When there is
                // none, the binding context is not set.
                CellData cellData = RowContentProvider.GetCellData(0, cellIndex, null);
                if(cellData != null)
                    cellView.BindingContext = cellData.Value;
            }
            return cellView;
        }
        
        internal override void UpdateTheme() {
            this.BackgroundColor = CurrentTheme.HeaderCustomizer.BorderColor;
            RecreateLayout();
        }

        void IRowContentProviderDelegate.ContentInvalidated(bool hardDropCaches, bool softDropCaches) {
            RecreateLayout();
        }
        void IRowContentProviderDelegate.ContentArranged() {
            ArrangeChildren();
        }
        void IRowContentProviderDelegate.ContentUpdated() {
            UpdateLayout();
        }
        GridHitInfo IHitTestAccess.HitTest(Point location) {
            // Points with negative coordinates, or on or past the right or bottom edge, count as
            // outside and return null.
            if (location.Y < 0 || location.X < 0 || location.X >= Width || location.Y >= Height) return null;
            return new GridHitInfo(
                this,
                location,
                -1,
                GetCellInfoByPosition(location.X),
                this,
                GridElementType.TotalSummary);
        }
    }
}
