// Stands in for the missing DevExpress grid classes 003 calls: the content providers' base, cell data, the edit row's provider, conditional formatting.
using System;
using System.Collections.Generic;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Theme;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
    /// <summary>What one cell shows: the field value of a row, the row's item, whether the row is selected.</summary>
    public class CellData {
        public CellIndex Index { get; set; }
        public object Source { get; set; }
        public object Value { get; set; }
        public bool IsSelected { get; set; }
    }
}

namespace DevExpress.Mobile.DataGrid.Internal {
    public struct CellIndex {
        public CellIndex(int rowHandle, string fieldName) {
            RowHandle = rowHandle;
            FieldName = fieldName;
        }
        public int RowHandle { get; }
        public string FieldName { get; }
    }

    /// <summary>Horizontal scrolling state shared by a grid's row parts; the stand-in grid does not scroll sideways.</summary>
    public interface IHorizontalScrollingData { }
    /// <summary>Gives row containers the selected row; the stand-in reads the selection from the data source instead.</summary>
    public interface ISelectedRowHandleProvider { }

    /// <summary>What a provider tells the part showing its rows.</summary>
    public interface IRowContentProviderDelegate {
        void ContentInvalidated(bool hardDropCaches, bool softDropCaches);
        void ContentArranged();
        void ContentUpdated();
    }

    /// <summary>Rows, groups, cell sizes, cell views and cell data, as the row parts ask for them.</summary>
    public interface IRowContentProvider {
        void RegisterDelegate(IRowContentProviderDelegate providerDelegate);
        int RowCount { get; }
        int GroupCount { get; }
        /// <summary>The sum of the visible columns' widths.</summary>
        double RowWidth { get; }
        double GetRowHeight(int rowHandle);
        IGroupInfo GetGroup(int groupRowHandle);
        int CellsCount { get; }
        double GetCellWidth(int cellIndex);
        GridColumn GetColumn(int cellIndex);
        BaseCellView CreateView(int cellIndex);
        CellData GetCellData(int rowHandle, int cellIndex, CellData reuseCellData);
    }

    /// <summary>
    /// Holds the visible columns and the row height, and tells its delegate when the content must be rebuilt: when the
    /// data controller's rows change and when the columns change.
    /// </summary>
    public abstract class BaseContentProvider : IRowContentProvider {
        double rowHeight;
        IReadOnlyList<GridColumn> visibleColumns = new List<GridColumn>();

        // horizontalScrollingData: the stand-in grid keeps no horizontal scrolling state (see IHorizontalScrollingData).
        protected BaseContentProvider(IGridDataController dataController, double rowHeight, IHorizontalScrollingData horizontalScrollingData) {
            DataController = dataController;
            this.rowHeight = rowHeight;
            if(dataController != null)
                dataController.DataChanged += (sender, args) => HandleDataChanged(sender, args);
        }
        protected IGridDataController DataController { get; }
        protected IReadOnlyList<GridColumn> VisibleColumns { get { return visibleColumns; } }
        protected ThemeBase CurrentTheme { get { return ThemeManager.Theme; } }
        protected IRowContentProviderDelegate ProviderDelegate { get; private set; }

        protected abstract int RowCount { get; }
        protected abstract int GroupCount { get; }
        protected abstract BaseCellView CreateView(int cellHandle);
        protected abstract void RestoreCellSettings(BaseCellView cellView, int cellHandle);
        protected abstract CellData GetCellData(int rowHandle, int cellHandle, CellData reuseCellData);

        /// <summary>The rows changed: every row shown must be rebuilt.</summary>
        protected virtual void HandleDataChanged(object sender, GridDataControllerDataChangedEventArgs args) {
            DelegateInvalidateContent(true, false);
        }
        public virtual void SetRowHeight(double rowHeight) {
            this.rowHeight = rowHeight;
        }
        public virtual void SetVisibleColumns(IReadOnlyList<GridColumn> columns) {
            visibleColumns = columns ?? new List<GridColumn>();
            DelegateInvalidateContent(true, false);
        }
        protected virtual bool SupportsFontConditionalFormatting(CellView cell) {
            return false;
        }
        protected virtual bool ApplyConditionalFormatting(CellView cell) {
            return false;
        }
        public virtual void ResetConditionalFormatting() {
        }
        /// <summary>Cell views with equal identifiers can be reused for each other; by default a view belongs to its position.</summary>
        protected virtual object GetCellIdentifier(int cellHandle) {
            return cellHandle;
        }
        protected void DelegateInvalidateContent(bool hardDropCaches, bool softDropCaches) {
            if(ProviderDelegate != null)
                ProviderDelegate.ContentInvalidated(hardDropCaches, softDropCaches);
        }

        // What the row containers of this assembly use to reuse and format cell views.
        internal object CellIdentifier(int cellHandle) {
            return GetCellIdentifier(cellHandle);
        }
        internal void RestoreCell(BaseCellView cellView, int cellHandle) {
            RestoreCellSettings(cellView, cellHandle);
        }
        internal void FormatCell(CellView cell) {
            if(SupportsFontConditionalFormatting(cell))
                ApplyConditionalFormatting(cell);
        }

        void IRowContentProvider.RegisterDelegate(IRowContentProviderDelegate providerDelegate) {
            ProviderDelegate = providerDelegate;
        }
        int IRowContentProvider.RowCount { get { return RowCount; } }
        int IRowContentProvider.GroupCount { get { return GroupCount; } }
        double IRowContentProvider.RowWidth {
            get {
                double width = 0;
                foreach(GridColumn column in visibleColumns)
                    width += column.ActualWidth;
                return width;
            }
        }
        double IRowContentProvider.GetRowHeight(int rowHandle) {
            return rowHeight;
        }
        IGroupInfo IRowContentProvider.GetGroup(int groupRowHandle) {
            return DataController != null ? DataController.GetGroup(groupRowHandle) : null;
        }
        int IRowContentProvider.CellsCount { get { return visibleColumns.Count; } }
        double IRowContentProvider.GetCellWidth(int cellIndex) {
            return visibleColumns[cellIndex].ActualWidth;
        }
        GridColumn IRowContentProvider.GetColumn(int cellIndex) {
            return cellIndex >= 0 && cellIndex < visibleColumns.Count ? visibleColumns[cellIndex] : null;
        }
        BaseCellView IRowContentProvider.CreateView(int cellIndex) {
            return CreateView(cellIndex);
        }
        CellData IRowContentProvider.GetCellData(int rowHandle, int cellIndex, CellData reuseCellData) {
            return GetCellData(rowHandle, cellIndex, reuseCellData);
        }
    }

    /// <summary>The values typed into the edit row, over the values of the row being edited.</summary>
    public class EditValuesContainer {
        readonly IRowData row;
        readonly Dictionary<string, object> changed = new Dictionary<string, object>();

        public EditValuesContainer(IRowData row) {
            this.row = row ?? throw new ArgumentNullException(nameof(row));
        }
        public object DataObject { get { return row.DataObject; } }
        public object this[string fieldName] {
            get { return changed.TryGetValue(fieldName, out object value) ? value : row.GetFieldValue(fieldName); }
            set { changed[fieldName] = value; }
        }
        public IReadOnlyDictionary<string, object> ChangedValues { get { return changed; } }
    }

    /// <summary>The edit row: one Entry per visible column, showing and taking the values of ValuesContainer.</summary>
    public class EditRowContentProvider : BaseContentProvider {
        public EditRowContentProvider(IGridDataController dataController, double rowHeight, IHorizontalScrollingData horizontalScrollingData)
            : base(dataController, rowHeight, horizontalScrollingData) {
        }
        public EditValuesContainer ValuesContainer { get; set; }
        public int EdititngRowHandle { get; set; } = -1;

        protected override int RowCount { get { return ValuesContainer != null ? 1 : 0; } }
        protected override int GroupCount { get { return 0; } }
        protected override BaseCellView CreateView(int cellHandle) {
            GridColumn column = VisibleColumns[cellHandle];
            var entry = new Entry { HorizontalTextAlignment = column.HorizontalContentAlignment };
            entry.SetBinding(Entry.TextProperty, new Binding("Value", BindingMode.OneWay));
            entry.TextChanged += (sender, e) => {
                // Only what the user typed goes back; showing the current value changes nothing.
                if(ValuesContainer != null && Convert.ToString(ValuesContainer[column.FieldName]) != e.NewTextValue)
                    ValuesContainer[column.FieldName] = e.NewTextValue;
            };
            return new CellView { Editor = entry, Padding = CurrentTheme.CellCustomizer.Padding };
        }
        protected override void RestoreCellSettings(BaseCellView cellView, int cellHandle) {
            ((Entry)((CellView)cellView).Editor).HorizontalTextAlignment = VisibleColumns[cellHandle].HorizontalContentAlignment;
        }
        protected override CellData GetCellData(int rowHandle, int cellHandle, CellData reuseCellData) {
            if(ValuesContainer == null || rowHandle != EdititngRowHandle || cellHandle >= VisibleColumns.Count)
                return null;
            string fieldName = VisibleColumns[cellHandle].FieldName;
            CellData cellData = reuseCellData ?? new CellData();
            cellData.Index = new CellIndex(rowHandle, fieldName);
            cellData.Source = ValuesContainer.DataObject;
            cellData.Value = ValuesContainer[fieldName];
            return cellData;
        }
    }

    /// <summary>Colours the text of cells whose value meets a rule of their column.</summary>
    public class ConditionalFormattingEngine {
        readonly List<Rule> rules = new List<Rule>();
        readonly List<Label> formatted = new List<Label>();

        public void AddRule(string fieldName, Func<object, bool> condition, Color textColor) {
            rules.Add(new Rule { FieldName = fieldName, Condition = condition, TextColor = textColor });
        }
        /// <summary>Text colour can be set only on a cell showing its value in a Label.</summary>
        public bool SupportsFontConditionalFormatting(CellView cell) {
            return cell != null && cell.Editor is Label;
        }
        /// <summary>Colours the cell's label by the first rule its value meets; a label coloured before and meeting none gets its colour back.</summary>
        public bool ApplyConditionalFormatting(CellView cell) {
            var label = cell.Editor as Label;
            var data = cell.BindingContext as CellData;
            if(label == null) return false;
            Rule rule = data == null ? null : rules.Find(r => r.FieldName == data.Index.FieldName && r.Condition(data.Value));
            if(rule == null) {
                if(formatted.Remove(label))
                    label.TextColor = Color.Default;
                return false;
            }
            label.TextColor = rule.TextColor;
            if(!formatted.Contains(label))
                formatted.Add(label);
            return true;
        }
        /// <summary>Gives every coloured label its colour back.</summary>
        public void Reset() {
            foreach(Label label in formatted)
                label.TextColor = Color.Default;
            formatted.Clear();
        }

        class Rule {
            public string FieldName;
            public Func<object, bool> Condition;
            public Color TextColor;
        }
    }
}
