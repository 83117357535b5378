// Stands in for the missing DevExpress grid classes 003 calls: the row containers, their cache, and the contracts of the rows layout and scroll view.
using System;
using System.Collections.Generic;
using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid.Theme;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public struct RangeD {
        public RangeD(double min, double max) {
            Min = min;
            Max = max;
        }
        public double Min { get; }
        public double Max { get; }
    }

    /// <summary>The scroll view hosting the rows reports its offset and size; the rows part asks it to scroll.</summary>
    public interface IScrollViewDelegate {
        event EventHandler<ScrolledToEventArgs> ScrolledTo;
        void SetOffset(Point offset);
        void SetSize(Size size);
    }

    /// <summary>The panel the virtualizer places row containers on.</summary>
    public interface IRowsLayout {
        bool IsLocked { get; }
        View ContentView { get; }
        Size ContentSize { get; set; }
        void OpenBatch();
        void CommitBatch();
        void LayoutRow(VirtualRowContainer row, Rectangle rect);
        void RemoveRow(VirtualRowContainer row);
        void Clear();
    }

    /// <summary>Where a row container is to be placed by its layout.</summary>
    public interface ILayoutAccess {
        Rectangle Bounds { get; set; }
    }

    /// <summary>What the virtualizer does with a row container it recycles.</summary>
    public interface IVirtualizerAccess {
        void AwakeForReuse();
        void DisposeForReuse();
        bool IsDisposed { get; set; }
        void UpdateLayout();
    }

    /// <summary>
    /// A row of cell views side by side: cell i is GetCellSize(i) large and starts where cell i-1 ends; the concrete
    /// container creates the views and places each one in its slot.
    /// </summary>
    public abstract class RowContainerBase : Layout<View> {
        readonly List<BaseCellView> cellViews = new List<BaseCellView>();

        protected RowContainerBase(IRowContentProvider rowContentProvider) {
            RowContentProvider = rowContentProvider;
        }
        protected IRowContentProvider RowContentProvider { get; }
        protected ThemeBase CurrentTheme { get { return ThemeManager.Theme; } }
        /// <summary>The cell views by cell index (null where the provider gave none).</summary>
        protected IReadOnlyList<BaseCellView> CellViews { get { return cellViews; } }

        protected abstract int ViewsCount { get; }
        protected abstract void CustomizeAndLocateItem(View item, Rectangle itemRect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder);
        protected abstract Size GetCellSize(int cellIndex);
        protected abstract BaseCellView GetCellView(int cellIndex);
        /// <summary>The column cell i shows; null where the cell has none.</summary>
        protected virtual GridColumn GetCellColumn(int cellIndex) {
            return RowContentProvider.GetColumn(cellIndex);
        }

        /// <summary>The theme changed: the cells are built again with it.</summary>
        internal virtual void UpdateTheme() {
            RecreateLayout();
        }

        /// <summary>Drops the cell views, asks for new ones and places them.</summary>
        protected void RecreateLayout() {
            Children.Clear();
            cellViews.Clear();
            int count = ViewsCount;
            for(int i = 0; i < count; i++) {
                BaseCellView view = GetCellView(i);
                cellViews.Add(view);
                if(view != null)
                    Children.Add(view);
            }
            ArrangeChildren();
        }

        /// <summary>Places every cell view in its slot with the current cell sizes.</summary>
        protected void ArrangeChildren() {
            double x = 0;
            int count = cellViews.Count;
            for(int i = 0; i < count; i++) {
                Size size = GetCellSize(i);
                if(cellViews[i] != null)
                    CustomizeAndLocateItem(cellViews[i], new Rectangle(x, 0, size.Width, size.Height), i == 0, i == count - 1, false, false);
                x += size.Width;
            }
        }

        /// <summary>Rebuilds the cells when their number changed, else places them again.</summary>
        protected void UpdateLayout() {
            if(cellViews.Count != ViewsCount)
                RecreateLayout();
            else
                ArrangeChildren();
        }

        /// <summary>The cell under x (relative to the row); its Column is null left of the row, past the last cell, or on a cell without column.</summary>
        public GridCellInfo GetCellInfoByPosition(double x) {
            if(x >= 0) {
                double right = 0;
                int count = ViewsCount;
                for(int i = 0; i < count; i++) {
                    right += GetCellSize(i).Width;
                    if(x < right)
                        return new GridCellInfo(GetCellColumn(i));
                }
            }
            return new GridCellInfo(null);
        }

        protected override void LayoutChildren(double x, double y, double width, double height) {
            ArrangeChildren();
        }
    }

    /// <summary>A row container the virtualizer shows for one row handle and recycles.</summary>
    public abstract class VirtualRowContainer : RowContainerBase, ILayoutAccess, IVirtualizerAccess {
        protected VirtualRowContainer(IRowContentProvider rowContentProvider, int rowHandle) : base(rowContentProvider) {
            RowHandle = rowHandle;
        }
        public int RowHandle { get; set; }
        Rectangle ILayoutAccess.Bounds { get; set; }
        bool IVirtualizerAccess.IsDisposed { get; set; }
        void IVirtualizerAccess.AwakeForReuse() {
            RefreshContent();
        }
        void IVirtualizerAccess.DisposeForReuse() {
            // A parked container keeps its views but lets go of the row's data.
            foreach(BaseCellView view in CellViews)
                if(view != null)
                    view.BindingContext = null;
        }
        void IVirtualizerAccess.UpdateLayout() {
            UpdateLayout();
        }
        /// <summary>Shows the content of the current RowHandle.</summary>
        protected virtual void RefreshContent() {
            RecreateLayout();
        }
    }

    /// <summary>A data row: one cell view per visible column showing the row's value of that column.</summary>
    public class RowContainer : VirtualRowContainer {
        readonly List<object> cellIdentifiers = new List<object>();

        public RowContainer(IRowContentProvider rowContentProvider, int rowHandle, ISelectedRowHandleProvider selectedRowHandleProvider)
            : base(rowContentProvider, rowHandle) {
            RecreateLayout();
        }
        protected override int ViewsCount { get { return RowContentProvider.CellsCount; } }
        protected override Size GetCellSize(int cellIndex) {
            return new Size(RowContentProvider.GetCellWidth(cellIndex), RowContentProvider.GetRowHeight(RowHandle));
        }
        protected override BaseCellView GetCellView(int cellIndex) {
            BaseCellView view = RowContentProvider.CreateView(cellIndex);
            var provider = RowContentProvider as BaseContentProvider;
            while(cellIdentifiers.Count <= cellIndex)
                cellIdentifiers.Add(null);
            cellIdentifiers[cellIndex] = provider?.CellIdentifier(cellIndex);
            if(view != null)
                ShowCellData(view, cellIndex);
            return view;
        }
        protected override void CustomizeAndLocateItem(View item, Rectangle itemRect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
            item.Layout(itemRect);
        }
        /// <summary>Reuses each cell view whose identifier still matches its column (resetting it to the column), else builds the row again.</summary>
        protected override void RefreshContent() {
            var provider = RowContentProvider as BaseContentProvider;
            if(provider == null || CellViews.Count != ViewsCount) {
                RecreateLayout();
                return;
            }
            for(int i = 0; i < CellViews.Count; i++) {
                if(!Equals(cellIdentifiers[i], provider.CellIdentifier(i))) {
                    RecreateLayout();
                    return;
                }
            }
            for(int i = 0; i < CellViews.Count; i++) {
                if(CellViews[i] == null) continue;
                provider.RestoreCell(CellViews[i], i);
                ShowCellData(CellViews[i], i);
            }
            ArrangeChildren();
        }
        void ShowCellData(BaseCellView view, int cellIndex) {
            view.BindingContext = RowContentProvider.GetCellData(RowHandle, cellIndex, null);
            var cellView = view as CellView;
            var provider = RowContentProvider as BaseContentProvider;
            if(cellView != null && provider != null)
                provider.FormatCell(cellView);
        }
    }

    /// <summary>A group row: one cell across the row with the group's field, value and row count, and its collapse sign.</summary>
    public class GroupRowContainer : VirtualRowContainer {
        Label label;
        bool allowGroupCollapse;
        bool isCollapsed;

        public GroupRowContainer(IRowContentProvider rowContentProvider, int rowHandle, ISelectedRowHandleProvider selectedRowHandleProvider, bool allowGroupCollapse, bool isCollapsed)
            : base(rowContentProvider, rowHandle) {
            this.allowGroupCollapse = allowGroupCollapse;
            this.isCollapsed = isCollapsed;
            RecreateLayout();
        }
        public void UpdateContent(bool allowGroupCollapse, bool isCollapsed) {
            this.allowGroupCollapse = allowGroupCollapse;
            this.isCollapsed = isCollapsed;
            ShowGroup();
        }
        protected override int ViewsCount { get { return 1; } }
        protected override Size GetCellSize(int cellIndex) {
            return new Size(RowContentProvider.RowWidth, RowContentProvider.GetRowHeight(RowHandle));
        }
        protected override BaseCellView GetCellView(int cellIndex) {
            label = new Label { VerticalTextAlignment = TextAlignment.Center };
            ShowGroup();
            return new BaseCellView { Content = label, Padding = CurrentTheme.CellCustomizer.Padding };
        }
        protected override GridColumn GetCellColumn(int cellIndex) {
            return null;
        }
        protected override void CustomizeAndLocateItem(View item, Rectangle itemRect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
            item.Layout(itemRect);
        }
        protected override void RefreshContent() {
            ShowGroup();
            ArrangeChildren();
        }
        void ShowGroup() {
            if(label == null) return;
            IGroupInfo group = RowContentProvider.GetGroup(RowHandle);
            string sign = allowGroupCollapse ? (isCollapsed ? "+ " : "- ") : string.Empty;
            label.Text = group == null ? sign : string.Format("{0}{1}: {2} ({3})", sign, group.FieldName, group.Value, group.RowCount);
        }
    }

    /// <summary>The row under the last data row that asks for more rows.</summary>
    public class LoadMoreRowContainer : VirtualRowContainer {
        public LoadMoreRowContainer(IRowContentProvider rowContentProvider, int rowHandle, ISelectedRowHandleProvider selectedRowHandleProvider)
            : base(rowContentProvider, rowHandle) {
            RecreateLayout();
        }
        /// <summary>Fits the row again to the current row width and height.</summary>
        public void UpdateContent() {
            ArrangeChildren();
        }
        protected override int ViewsCount { get { return 1; } }
        protected override Size GetCellSize(int cellIndex) {
            return new Size(RowContentProvider.RowWidth, RowContentProvider.GetRowHeight(0));
        }
        protected override BaseCellView GetCellView(int cellIndex) {
            return new BaseCellView { Content = new Label { Text = "Load more", HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center } };
        }
        protected override GridColumn GetCellColumn(int cellIndex) {
            return null;
        }
        protected override void CustomizeAndLocateItem(View item, Rectangle itemRect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
            item.Layout(itemRect);
        }
        protected override void RefreshContent() {
            ArrangeChildren();
        }
    }

    /// <summary>The row being edited: a RowContainer of the edit row provider's editors.</summary>
    public class EditRowContainer : RowContainer {
        readonly int cellIndex;

        public EditRowContainer(EditRowContentProvider rowContentProvider, int rowHandle, ISelectedRowHandleProvider selectedRowHandleProvider, int cellIndex)
            : base(rowContentProvider, rowHandle, selectedRowHandleProvider) {
            this.cellIndex = cellIndex;
        }
        /// <summary>Asks the editor of the cell the edit was opened on for the keyboard focus; false when the platform refuses it.</summary>
        public bool TakeInput() {
            var cellView = cellIndex >= 0 && cellIndex < CellViews.Count ? CellViews[cellIndex] as CellView : null;
            return cellView != null && cellView.Editor != null && cellView.Editor.Focus();
        }
    }

    /// <summary>Row containers parked by the virtualizer until a row of the same kind needs one.</summary>
    public class RowVirtualizerCache {
        readonly List<VirtualRowContainer> items = new List<VirtualRowContainer>();

        public int Count { get { return items.Count; } }
        public void Clear() {
            items.Clear();
        }
        public void Push(VirtualRowContainer row) {
            items.Add(row);
        }
        /// <summary>The last parked container of exactly type T (a GroupRowContainer is never returned for a RowContainer); null when none is parked.</summary>
        public T Pop<T>() where T : VirtualRowContainer {
            int index = items.FindLastIndex(item => item.GetType() == typeof(T));
            if(index < 0)
                return null;
            T row = (T)items[index];
            items.RemoveAt(index);
            return row;
        }
    }
}
