// Stands in for the missing DevExpress grid classes 003 calls: the grid control as its gesture handling sees it.
using System;
using System.Collections.Generic;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
    /// <summary>
    /// The grid: its data, its visible columns, the parts that answer hit tests, the gesture bindings (a tap on a data
    /// row selects it, a tap on a group row collapses or expands it) and the commands they run.
    /// </summary>
    public class GridControl : View {
        readonly List<GridColumn> visibleColumns;
        readonly Dictionary<View, IHitTestAccess> hitTestAccessors = new Dictionary<View, IHitTestAccess>();
        internal bool isColumnResizing;

        public GridControl(IGridDataController dataController, IEnumerable<GridColumn> columns) {
            DataController = dataController ?? throw new ArgumentNullException(nameof(dataController));
            visibleColumns = new List<GridColumn>(columns);
            CommandBindings.Add(new GestureCommandBinding(GridElementType.DataRow, Gesture.Tap, GridCommandId.SelectRow));
            CommandBindings.Add(new GestureCommandBinding(GridElementType.GroupRow, Gesture.Tap, GridCommandId.ToggleGroup));
        }
        /// <summary>Raised after a column resize changed the columns' actual widths.</summary>
        public event EventHandler ColumnsRearranged;
        public IGridDataController DataController { get; }
        public IReadOnlyList<GridColumn> VisibleColumns { get { return visibleColumns; } }
        public GestureCommandBindingCollection CommandBindings { get; } = new GestureCommandBindingCollection();
        /// <summary>The column and row the last command gesture landed on.</summary>
        public GridColumn CommandColumn { get; set; }
        public int CommandRowIndex { get; set; } = -1;

        /// <summary>Makes hit tests of points on view (or inside it) go to accessor.</summary>
        public void SetHitTestAccessor(View view, IHitTestAccess accessor) {
            hitTestAccessors[view] = accessor;
        }
        /// <summary>The accessor of the view or of its nearest parent that has one; null when none has.</summary>
        public IHitTestAccess FindHitTestAccessor(View view) {
            for(Element element = view; element != null; element = element.Parent) {
                var candidate = element as View;
                if(candidate != null && hitTestAccessors.TryGetValue(candidate, out IHitTestAccess accessor))
                    return accessor;
            }
            return null;
        }
        /// <summary>A tap runs a command only on an enabled grid whose column is not being resized.</summary>
        public bool CheckExecuteTapEventPossibility(GridHitInfo hitInfo) {
            return IsEnabled && !isColumnResizing;
        }
        public Internal.Command CreateCommand(GridCommandId commandId) {
            switch(commandId) {
                case GridCommandId.SelectRow: return new SelectRowCommand(this);
                case GridCommandId.ToggleGroup: return new ToggleGroupCommand(this);
                default: return null;
            }
        }
        /// <summary>
        /// Keeps the resized column at its new Width and fits the other columns into the rest of the grid's width; when
        /// the pinch ends, a Width below the column's minimum is set to the minimum.
        /// </summary>
        public void RearrangeColumns(ScaleGestureData data, GridColumn resizingColumn) {
            ColumnsLayoutCalculator.ModifyOneColumnWidth(resizingColumn, visibleColumns, Width, data.State == Internal.GestureState.Ended);
            ColumnsRearranged?.Invoke(this, EventArgs.Empty);
        }
    }
}
