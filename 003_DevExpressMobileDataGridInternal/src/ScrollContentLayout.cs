/*
 * Stacks the rows layout and the edit row layout at the same origin, with the edit layer added
 * second. Each gets the full width and the rows' content height. The requested size is the rows
 * layout's content size. On Android, content size changes invalidate this layout so it is measured
 * again.
 */
using System;
using Xamarin.Forms;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Theme;
using DevExpress.Mobile.Core.ThemeManager.Assembly;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class ScrollContentLayout : Xamarin.Forms.Layout<View> {
		readonly IRowsLayout rowsLayout;
        readonly EditRowLayout editRowLayout;

        public ScrollContentLayout(RowsLayout rowsLayout, EditRowLayout editRowLayout) {
            if(Device.OS == TargetPlatform.Android)
                rowsLayout.ContentSizeUpdated += RowsLayout_ContentSizeUpdated;
            this.rowsLayout = rowsLayout;
            this.editRowLayout = editRowLayout;
            Children.Add(rowsLayout);
            Children.Add(this.editRowLayout);
        }

        void RowsLayout_ContentSizeUpdated(object sender, EventArgs e) {
            if(Device.OS == TargetPlatform.Android)
                InvalidateLayout();
        }

        protected override void LayoutChildren(double x, double y, double width, double height) {
			for(int i = 0; i < Children.Count; i++)
				Children[i].Layout(new Rectangle(x, y, width, rowsLayout.ContentSize.Height));
        }
        
        protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint) {
            // On Android this size already includes the height cap applied by RowsLayout.
            return new SizeRequest(rowsLayout.ContentSize);
        }
    }
}
