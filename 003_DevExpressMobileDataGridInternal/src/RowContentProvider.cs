/*
 * Supplies data-row cells: it creates and recycles cell views for each visible column and fills
 * CellData from the data controller one row at a time. Conditional formatting goes to an optional
 * engine that may be null. The last row object fetched is kept and passed back on the next fetch.
 * Changing the visible columns resets formatting before the base class applies the new columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class RowContentProvider : BaseContentProvider {
        IRowData cachedRowData;
        readonly ConditionalFormattingEngine conditionalFormatEngine;

        public RowContentProvider(IGridDataController dataController, double rowHeight, IHorizontalScrollingData horizontalScrollingData, ConditionalFormattingEngine conditionalFormatEngine)
            : base(dataController, rowHeight, horizontalScrollingData) {
                this.conditionalFormatEngine = conditionalFormatEngine;
        }
        
        protected override int RowCount {
            get { return DataController.RowCount; }
        }
        protected override int GroupCount { get { return DataController.GroupCount; } }
        protected override BaseCellView CreateView(int cellHandle) {
            CellView cellView = new CellView() {
                Editor = ColumnCellFactory.Create(VisibleColumns[cellHandle])
            };
            SetCellSettingsCore(cellView, cellHandle);
            return cellView;
        }
        protected override void RestoreCellSettings(BaseCellView cellView, int cellHandle) {
            // A recycled view first has its editor reset for the column now at this index, then
            // gets the common settings again.
            ColumnCellFactory.ResetCellSettings((cellView as CellView).Editor, VisibleColumns[cellHandle]);
            SetCellSettingsCore(cellView, cellHandle);
        }
        /// <summary>
        /// Used by both creation and recycling: horizontal alignment comes from the column,
        /// vertical fill is fixed, and padding comes from the current theme's cell customizer.
        /// </summary>
        protected void SetCellSettingsCore(BaseCellView cellView, int cellHandle) {
            cellView.HorizontalOptions = VisibleColumns[cellHandle].GetControlContentAlignment(true);
            cellView.VerticalOptions = LayoutOptions.FillAndExpand;
            cellView.Padding = CurrentTheme.CellCustomizer.Padding;
        }

        protected override CellData GetCellData(int rowHandle, int cellHandle, CellData reuseCellData) {
            // Handles past the visible columns return null, and so do rows the controller does not
            // return.
            if(cellHandle >= VisibleColumns.Count) return null;
            // The previous row object goes back into GetRow and is replaced with whatever it
            // returns; ResetCachedRow clears it.
            cachedRowData = DataController.GetRow(rowHandle, cachedRowData);
            if(cachedRowData != null) {
                var column = VisibleColumns[cellHandle];
                string cellIdentifier = column.FieldName;
                object cellValue = cachedRowData.GetFieldValue(cellIdentifier);
                CellData cellData = reuseCellData != null ? reuseCellData : new CellData();
                cellData.Index = new CellIndex(rowHandle, cellIdentifier);
                cellData.Source = cachedRowData.DataObject;
                cellData.Value = cellValue;
                // A cell is selected only when a data source exists and its SelectedRow equals
                // this row handle.
                cellData.IsSelected = DataController.DataSource != null && DataController.DataSource.SelectedRow == rowHandle;
                return cellData;
            }
            return null;
        }
        public override void SetRowHeight(double rowHeight) {
            base.SetRowHeight(rowHeight);
            // Once the base class has stored the new height, the delegate is told the content was
            // arranged.
            if(ProviderDelegate != null)
                ProviderDelegate.ContentArranged();
        }
        public void ResetCachedRow() {
            cachedRowData = null;
        }
        public override void SetVisibleColumns(IReadOnlyList<GridColumn> columns) {
            ResetConditionalFormatting();
            base.SetVisibleColumns(columns);
        }

        protected override bool SupportsFontConditionalFormatting(CellView cell) {
            return conditionalFormatEngine != null && conditionalFormatEngine.SupportsFontConditionalFormatting(cell);
        }
        protected override bool ApplyConditionalFormatting(CellView cell) {
            return conditionalFormatEngine != null && conditionalFormatEngine.ApplyConditionalFormatting(cell);
        }
        public override void ResetConditionalFormatting() {
            if (conditionalFormatEngine != null)
                conditionalFormatEngine.Reset();
        }
        protected override object GetCellIdentifier(int cellHandle) {
            GridColumn column = VisibleColumns[cellHandle];
            // Each template column is keyed by its own hash code, so it gets a separate view
            // identifier. All other columns share one identifier per column type.
            return column is TemplateColumn ? column.GetHashCode() : (object)column.GetType();
        }
    }
}
