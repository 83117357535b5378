/*
 * Feeds total summary cells. Each visible column gets a view built from the column's own summary
 * label. Its cell data wraps the matching summary in a TotalSummaryItemData that uses the column's
 * display format. The provider reports no rows or groups, ignores data change events, and
 * invalidates content whenever a new summaries collection is set.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using DevExpress.Mobile.DataGrid.Theme;
using DevExpress.Mobile.DataGrid.Theme.Assembly;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class TotalSummaryContentProvider : BaseContentProvider {

        public TotalSummaryContentProvider(IGridDataController dataController, double rowHeight, IHorizontalScrollingData horizontalScrollingData)
            : base(dataController, rowHeight, horizontalScrollingData) {
        }
        IList<GridColumnSummary> TotalSummaries { get; set; }
        protected override BaseCellView CreateView(int cellHandle) {
            var totalSummaryLabel = VisibleColumns[cellHandle].CreateTotalSummaryLabel();
            return new TotalSummaryView(totalSummaryLabel) {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = CurrentTheme.CellCustomizer.Padding
            };
        }
        protected override void RestoreCellSettings(BaseCellView cellView, int cellHandle) {
        }
        protected override void HandleDataChanged(object sender, GridDataControllerDataChangedEventArgs args) { }
        /// <summary>
        /// The row handle is not used; a column without a matching summary gets null.
        /// </summary>
        protected override CellData GetCellData(int rowHandle, int cellHandle, CellData reuseCellData) {
            var summary = GetSummaryForColumn(VisibleColumns[cellHandle].FieldName);
            if(summary != null) {
                CellData cellData = reuseCellData != null ? reuseCellData : new CellData();
                // A new TotalSummaryItemData is built on every call, even when reuseCellData is
                // given. Each one subscribes to the summary and starts computing it.
                cellData.Value = new TotalSummaryItemData(summary, VisibleColumns[cellHandle].DisplayFormat);
                return cellData;
            }

            return null;
        }
        protected override int RowCount { get { return 0; } }
        protected override int GroupCount { get { return 0; } }
        
        GridColumnSummary GetSummaryForColumn(string fieldName) {
            // A null collection means no summaries. When several summaries share one field name,
            // the first one wins.
            if (TotalSummaries == null) return null;
            foreach(GridColumnSummary summary in TotalSummaries)
                if(summary.FieldName == fieldName) return summary;
            return null;
        }
        bool IsColumnHasSummary(string fieldName) {
            if (TotalSummaries == null) return false;
            return GetSummaryForColumn(fieldName) != null;
        }

        public void SetTotalSummariesCollection(IList<GridColumnSummary> totalSummaries) {
            TotalSummaries = totalSummaries;
            DelegateInvalidateContent(true, false);
        }
    }
}
