/*
 * Resizes one column with a pinch (scale) gesture. The column under the pinch center is chosen
 * when the gesture starts and kept in resizingColumn. Each later event changes its width by the
 * horizontal change in span. When the gesture ends, the field is cleared and the handler returns
 * to its default state.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    using System.Collections.Generic;
    using DevExpress.Mobile.Core;
    using DevExpress.Mobile.DataGrid.Internal;
    using DevExpress.Mobile.DataGrid.Internal.Gestures;
    using DevExpress.Mobile.DataGrid.Internal.Operations;
    using DevExpress.Mobile.Internal;
    using DevExpress.Xpf.Core.Serialization;
    using DevExpress.Xpf.Editors.Helpers;
    using Xamarin.Forms;
    using DevExpress.Xpf.Core;

    public class ResizeColumnGestureHandlerState : ControlGestureHandlerState<GridControl> {
        GridColumn resizingColumn;

        public ResizeColumnGestureHandlerState(GridGestureHandler handler)
            : base(handler) {
            
        }
        
        public IReadOnlyList<GridColumn> VisibleColumns { get { return Control.VisibleColumns; } }

        public override bool OnScale(ScaleGestureData data) {
                // The column is picked only on Started, and later events reuse it. If the gesture
                // did not start in this state, the field is null and events are refused.
                if(data.State == GestureState.Started)
                    resizingColumn = GetColumnByScaleCenter(data.Center);
                if(resizingColumn == null)
                    return false;
                // The resizing flag is raised only for the duration of RearrangeColumns.
                Control.isColumnResizing = true;
                // For example, with ActualWidth 100, current span X 180 and previous span X 160,
                // the new width is 120. A shrinking span narrows the column.
                resizingColumn.Width = resizingColumn.ActualWidth + (data.CurrentSpan.X - data.PreviousSpan.X);
                Control.RearrangeColumns(data, resizingColumn);
                Control.isColumnResizing = false;
                if(data.State == GestureState.Ended) {
                    resizingColumn = null;
                    Handler.SwitchToDefaultState();
                    return true;
                }
                return true;
        }


        /// <summary>
        /// Walks running totals of visible column widths. With widths 50 and 80, a center X of 60
        /// passes 50 and falls within 130, so the second column is returned. Any X up to 50,
        /// including negative values, gives the first column. A point past the end gives the last
        /// column, and an empty list gives null.
        /// </summary>
        GridColumn GetColumnByScaleCenter(Point center) {
            
             double actualWidth = 0;
             foreach(GridColumn column in VisibleColumns) {
                actualWidth += column.ActualWidth;
                if(center.X <= actualWidth) {
                    return column;
                }
            }
            if(VisibleColumns.Count == 0)
                return null;
            return VisibleColumns[VisibleColumns.Count - 1];
             }
    }
}
