/*
 * Keeps realized row containers only for grid items inside the viewport plus a margin of
 * rangeInlfateFactor rows on each side, and recycles rows that leave that range through
 * RowVirtualizerCache. Scroll offset and size arrive through IScrollViewDelegate, and content
 * changes arrive through IRowContentProviderDelegate. Both paths end in work queued on the
 * ActionDispatcher. A ContentStrategy, flat or grouped depending on GroupCount, fills a reusable
 * buffer of ItemLayout records for the current range. ViewportWasUpdated then matches containers
 * to those records by row handle and positions them through IRowsLayout in one batch. Every row
 * has the height of row 0, so all positions are visible index times that height.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using DevExpress.Mobile.Core;
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Internal {
    public class RowVirtualizer : IScrollViewDelegate, IRowContentProviderDelegate, IHitTestAccess {
        readonly IRowContentProvider rowContentProvider;
        readonly IRowsLayout rowsLayout;
        readonly List<VirtualRowContainer> visibleRows;
        readonly RowVirtualizerCache rowCache;

        ContentStrategy contentStrategy;

        Size viewSize;
        Size contentSize;
        Point viewOffset;

        /// <summary>
        /// True while ViewportWasUpdated rebuilds rows, so that ContentArranged and ContentUpdated
        /// calls made during that rebuild return at once.
        /// </summary>
        bool blockUpdateReentrancy;
        /// <summary>
        /// True from the moment a cache-dropping invalidate is queued until it runs. While it is
        /// set, other updates are skipped because the queued action rebuilds everything.
        /// </summary>
        bool contentInvalidated;
        /// <summary>
        /// Merges soft invalidations: at most one plain refresh is queued at a time.
        /// </summary>
        bool updateEnqueued;

        bool allowGroupCollapse;

        /// <summary>
        /// Number of extra rows realized above and below the visible area.
        /// </summary>
        int rangeInlfateFactor;

        ISelectedRowHandleProvider selectedRowHandleProvider;
        ActionDispatcher actionDispatcher;
        #region LoadMore
        bool loadMoreEnabled;
        #endregion

        /// <summary>
        /// Order matters here: CreateContentStrategy reads rowContentProvider and
        /// rangeInlfateFactor, and UpdateContentSize needs the strategy. viewSize is still empty at
        /// this point, so the first buffer holds only the margin rows and the load-more slot.
        /// </summary>
        public RowVirtualizer(ActionDispatcher dispatcher, IRowContentProvider rowContentProvider, IRowsLayout rowsLayout, ISelectedRowHandleProvider selectedRowHandleProvider, int expandVisibleRange) {
            visibleRows = new List<VirtualRowContainer>();
            rowCache = new RowVirtualizerCache();

            this.rowContentProvider = rowContentProvider;
            this.rowContentProvider.RegisterDelegate(this);

            this.rowsLayout = rowsLayout;
            this.selectedRowHandleProvider = selectedRowHandleProvider;
            this.rangeInlfateFactor = expandVisibleRange;

            actionDispatcher = dispatcher;

            CreateContentStrategy();
            UpdateContentSize();
        }
        /// <summary>
        /// Vertical and horizontal extent of the viewport, in content coordinates.
        /// </summary>
        double Top { get { return viewOffset.Y; } }
        double Bottom { get { return viewOffset.Y + viewSize.Height; } }
        double Left { get { return viewOffset.X; } }
        double Right { get { return viewOffset.X + viewSize.Width; } }
        #region Testing
        internal RowVirtualizerCache RowCache { get { return rowCache; } }
        #endregion Testing
        #region Public API
        public Size ViewSize {
            get { return viewSize; }
            // Grows the layout buffer to fit the new height before the size estimate is updated.
            // The rebuild is queued rather than run at once, and it is skipped while a full
            // invalidate is pending, because that invalidate rebuilds the rows itself.
            set {
                if(viewSize != value) {
                    viewSize = value;
                    contentStrategy.ReallocBuffers(viewSize);
                    UpdateContentSize();
                    if(!contentInvalidated)
                        actionDispatcher.Equeue(() => ViewportWasUpdated(false));
                }
            }
        }
        public Point ViewOffset {
            get { return viewOffset; }
            // Rows are refreshed later on the dispatcher, but ViewOffsetChanged is raised right
            // away, before the visible rows match the new offset.
            set {
                if(viewOffset != value) {
                    viewOffset = value;
                    Invalidate(false, false);
                    RaiseViewOffsetChanged();
                }
            }
        }
        public IReadOnlyList<VirtualRowContainer> VisibleRows { get { return visibleRows; } }
        public ICommand LoadMoreCommand { get; private set; }
        public bool AllowGroupCollapse {
            get { return allowGroupCollapse; }
            // Uses refreshGroups so that group rows that are kept also get the new collapse
            // setting.
            set {
                if(allowGroupCollapse != value) {
                    allowGroupCollapse = value;
                    Invalidate(false, true);
                }
            }
        }
        public System.EventHandler ViewOffsetChanged;
        event EventHandler<ScrolledToEventArgs> scrolledToEvent;
        public event System.EventHandler LoadMoreStart;
        event EventHandler<ScrolledToEventArgs> IScrollViewDelegate.ScrolledTo {
            add { scrolledToEvent += value; }
            remove { scrolledToEvent -= value; }
        }
        #endregion
        #region IScrollViewDelegate implementation
        void IScrollViewDelegate.SetOffset(Point offset) {
            ViewOffset = offset;
        }

        void IScrollViewDelegate.SetSize(Size size) {
            ViewSize = size;
        }
        #endregion
        #region IRowContentProviderDelegate Implementation
        /// <summary>
        /// A hard drop rebuilds everything through Invalidate. Otherwise, unless a rebuild is
        /// already pending, each current row is woken in place to reload its content, with no
        /// change to which rows are realized.
        /// </summary>
        void IRowContentProviderDelegate.ContentInvalidated(bool hardDropCaches, bool softDropCaches) {
            if(hardDropCaches) {
                Invalidate(hardDropCaches, false);
            } else if(!contentInvalidated) {
                for(int i = 0; i < visibleRows.Count; i++) {
                    IVirtualizerAccess rowAccess = visibleRows[i];
                    rowAccess.AwakeForReuse();
                }
            }
        }
        /// <summary>
        /// Recomputes content size and bounds, then moves rows that are already realized. This
        /// relies on visibleRows[i] belonging to VisibleItems[i], an order that ViewportWasUpdated
        /// sets up by adding rows in layout order.
        /// </summary>
        void IRowContentProviderDelegate.ContentArranged() {
            if(rowsLayout.IsLocked || blockUpdateReentrancy) return;
            UpdateContentSize();
            contentStrategy.SetItemsBounds();
            IReadOnlyList<ItemLayout> layouts = contentStrategy.VisibleItems;
            if(visibleRows != null) {
                for(int i = 0; i < visibleRows.Count; i++) {
                    rowsLayout.LayoutRow(visibleRows[i], layouts[i].Bounds);
                    ((IVirtualizerAccess)visibleRows[i]).UpdateLayout();
                }
            }
        }
        /// <summary>
        /// Does the same work as ContentArranged; either notification re-lays out the current rows
        /// without realizing or recycling any.
        /// </summary>
        void IRowContentProviderDelegate.ContentUpdated() {
            if(rowsLayout.IsLocked || blockUpdateReentrancy) return;
            UpdateContentSize();
            contentStrategy.SetItemsBounds();
            IReadOnlyList<ItemLayout> layouts = contentStrategy.VisibleItems;
            if(visibleRows != null) {
                for(int i = 0; i < visibleRows.Count; i++) {
                    rowsLayout.LayoutRow(visibleRows[i], layouts[i].Bounds);
                    ((IVirtualizerAccess)visibleRows[i]).UpdateLayout();
                }
            }
        }
        #endregion
        #region IHitTestAccess implementation
        /// <summary>
        /// Finds the row by offset from the first realized row, using the fixed row height.
        /// Example: with height 40, first row Y 400 and a tap at Y 530, the index is (int)(130 /
        /// 40) = 3. The result is null outside the content area, with no rows, or when the index
        /// falls past the realized rows.
        /// </summary>
        GridHitInfo IHitTestAccess.HitTest(Point location) {
            if(location.Y < 0 || location.X < 0 || location.X >= contentSize.Width || location.Y >= contentSize.Height)
                return null;
            if(visibleRows.Count <= 0)
                return null;
            double height = GetRowHeight();
            int indexByTop = (int)((location.Y - visibleRows[0].Y) / height);
            if(VisibleRows.Count <= indexByTop || indexByTop < 0)
                return null;
            VirtualRowContainer rowContainer = VisibleRows[indexByTop];
            return new GridHitInfo(rowsLayout.ContentView,
                location, rowContainer.RowHandle, rowContainer.GetCellInfoByPosition(location.X), rowContainer, rowContainer is GroupRowContainer ? GridElementType.GroupRow : GridElementType.DataRow);
        }
        #endregion

        /// <summary>
        /// The strategy is replaced only when grouping appears or disappears. A new strategy gets
        /// buffers sized for the current view at once.
        /// </summary>
        void CreateContentStrategy() {
            if(rowContentProvider.GroupCount > 0) {
                if(!(contentStrategy is GroupedContentStrategy)) {
                    contentStrategy = new GroupedContentStrategy(rowContentProvider, rangeInlfateFactor);
                    contentStrategy.ReallocBuffers(viewSize);
                }
            } else if(!(contentStrategy is FlatContentStrategy)) {
                contentStrategy = new FlatContentStrategy(rowContentProvider, rangeInlfateFactor);
                contentStrategy.ReallocBuffers(viewSize);
            }
        }

        void RaiseScrolledTo(Point offset) {
            if(scrolledToEvent != null)
                scrolledToEvent(this, new ScrolledToEventArgs(offset));
        }

        void RaiseViewOffsetChanged() {
            if(ViewOffsetChanged != null)
                ViewOffsetChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Empties the container cache as well as the visible list, so nothing made before the drop
        /// is reused.
        /// </summary>
        void DropAll() {
            rowCache.Clear();
            visibleRows.Clear();
            rowsLayout.Clear();
        }

        /// <summary>
        /// The flat strategy adds one row of height for the load-more item when it is enabled. The
        /// grouped estimate does not depend on the flag.
        /// </summary>
        void UpdateContentSize() {
            contentSize = contentStrategy.EstimateContentSize(loadMoreEnabled);
            rowsLayout.ContentSize = contentSize;
        }

        /// <summary>
        /// Fires only when the load-more item lies wholly inside the real viewport, not the widened
        /// one. It runs at the end of every rebuild, so it fires again on each rebuild while that
        /// item stays fully visible. Both the event and the command are triggered.
        /// </summary>
        void LookAtLoadMore() {
            if(!loadMoreEnabled) return;
            ItemLayout loadMoreLayout = contentStrategy.FindLoadMoreLayout();
            if(ItemLayout.IsNullOrInvalid(loadMoreLayout)) return;
            if(loadMoreLayout.Bounds.Bottom <= Bottom && loadMoreLayout.Bounds.Top >= Top) {
                if(LoadMoreStart != null)
                    LoadMoreStart(this, EventArgs.Empty);
                if(LoadMoreCommand != null)
                    LoadMoreCommand.Execute(null);
            }
        }

        /// <summary>
        /// A minimum of 1 keeps the divisions in hit testing and buffer sizing finite.
        /// </summary>
        double GetRowHeight() {
            double rowHeight = rowContentProvider.GetRowHeight(0);
            return rowHeight < 1 ? 1 : rowHeight;
        }

        /// <summary>
        /// Rebuilds the realized rows for the current viewport. Strategy.Update first resets and
        /// refills every layout record. Each existing row is then either tied back to the record
        /// with its handle or disposed and cached. After that the list is rebuilt in record order,
        /// reusing tied rows, popping cached rows of the matching type or creating new ones.
        /// </summary>
        void ViewportWasUpdated(bool refreshGroups) {
            if(rowsLayout.IsLocked || blockUpdateReentrancy || contentInvalidated) return;
            contentStrategy.Update(new RangeD(Top, Bottom), loadMoreEnabled);
            blockUpdateReentrancy = true;
            // move rows that left the viewport to the cache, keep the rest
            for(int i = 0; i < visibleRows.Count; i++) {
                VirtualRowContainer row = visibleRows[i];
                // A load-more record keeps the RowHandle int.MinValue set by Invalidate. It is the
                // first record with that value, because it directly follows the valid data
                // records, so an existing load-more row is found again here.
                ItemLayout layout = contentStrategy.FindLayoutByHandle(row.RowHandle);
                if(ItemLayout.IsNullOrInvalid(layout)) {
                    IVirtualizerAccess rowAccess = row;
                    rowAccess.DisposeForReuse();
                    rowAccess.IsDisposed = true;
                    rowCache.Push(row);
                } else {
                    layout.RowContainer = row;
                }
            }
            // Rows that are kept are now held only by their layout records, which lets the loop
            // below add them back in layout order.
            visibleRows.Clear();
            rowsLayout.OpenBatch();
            IReadOnlyList<ItemLayout> layouts = contentStrategy.VisibleItems;
            for(int i = 0; i < layouts.Count; i++) {
                ItemLayout layout = layouts[i];
                // Valid records are packed at the front of the buffer, so the first invalid record
                // ends the list.
                if(!layout.IsValid)
                    break;
                if(layout.RowContainer != null) {
                    visibleRows.Add(layout.RowContainer);
                    GroupRowContainer groupRow = layout.RowContainer as GroupRowContainer;
                    if(groupRow != null && refreshGroups)
                        groupRow.UpdateContent(AllowGroupCollapse, layout.IsCollapsed);
                } else {
                    // A cached container is taken only when its type matches what the record
                    // needs. It gets the new handle and content and is woken before use, and if
                    // none is cached a new one is made below.
                    VirtualRowContainer row;
                    if(layout.IsGroup)
                        row = rowCache.Pop<GroupRowContainer>();
                    else if(layout.IsLoadMoreItem)
                        row = rowCache.Pop<LoadMoreRowContainer>();
                    else
                        row = rowCache.Pop<RowContainer>();
                    if(row != null) {
                        row.RowHandle = layout.RowHandle;
                        IVirtualizerAccess rowAccess = row;
                        if(layout.IsGroup)
                            ((GroupRowContainer)row).UpdateContent(AllowGroupCollapse, layout.IsCollapsed);
                        else if(layout.IsLoadMoreItem)
                            ((LoadMoreRowContainer)row).UpdateContent();
                        rowAccess.AwakeForReuse();
                        rowAccess.IsDisposed = false;
                    } else if(layout.IsGroup) {
                        row = new GroupRowContainer(rowContentProvider, layout.RowHandle, selectedRowHandleProvider, AllowGroupCollapse, layout.IsCollapsed);
                    } else if(layout.IsLoadMoreItem) {
                        row = new LoadMoreRowContainer(rowContentProvider, layout.RowHandle, selectedRowHandleProvider);
                    } else {
                        row = new RowContainer(rowContentProvider, layout.RowHandle, selectedRowHandleProvider);
                    }
                    layout.RowContainer = row;
                    visibleRows.Add(row);
                }
                rowsLayout.LayoutRow(layout.RowContainer, layout.Bounds);
            }
            // The reentrancy flag is cleared after the batch commits, so layout callbacks raised
            // by the commit are ignored.
            rowsLayout.CommitBatch();
            blockUpdateReentrancy = false;
            LookAtLoadMore();
        }

        void LoadMoreCanExecuteChanged() {
            UpdateContentSize();
            ViewportWasUpdated(false);
        }

        /// <summary>
        /// Searches realized rows only; returns null for a handle that is currently virtualized
        /// away.
        /// </summary>
        internal VirtualRowContainer GetRowByRowHandle(int rowHandle) {
            foreach(VirtualRowContainer row in visibleRows) {
                if(row.RowHandle == rowHandle)
                    return row;
            }
            return null;
        }

        /// <summary>
        /// With dropCaches, all rows and the cache are thrown away and the strategy is recreated on
        /// the dispatcher. Until that runs, every call to Invalidate is ignored. Without
        /// dropCaches, only one refresh can be queued at a time, so later calls are ignored while
        /// one is pending, including their refreshGroups value.
        /// </summary>
        public void Invalidate(bool dropCaches, bool refreshGroups) {
            if(contentInvalidated) return;
            if(dropCaches) {
                contentInvalidated = true;
                actionDispatcher.Equeue(() => {
                    DropAll();
                    CreateContentStrategy();
                    UpdateContentSize();
                    // This flag must be cleared before ViewportWasUpdated, because that method
                    // returns at once while it is set.
                    contentInvalidated = false;
                    ViewportWasUpdated(refreshGroups);
                });
            } else if(!updateEnqueued) {
                updateEnqueued = true;
                actionDispatcher.Equeue(() => {
                    UpdateContentSize();
                    ViewportWasUpdated(refreshGroups);
                    updateEnqueued = false;
                });
            }
        }

        /// <summary>
        /// Scrolls by the smallest amount that brings the row fully into view, through ScrolledTo;
        /// the scroll view then sets the offset. Example: with height 40, view 100..500 and a row
        /// at 520, the delta is 560 - 500 = 60. If the location is NaN, as for a handle the grouped
        /// strategy cannot find, both comparisons fail and nothing is raised.
        /// </summary>
        public void ScrollToRow(int rowHandle) {
            double rowTop = contentStrategy.GetRowLocation(rowHandle);
            double rowBottom = rowTop + GetRowHeight();
            double delta = double.NaN;
            if(rowTop < Top)
                delta = rowTop - Top;
            else if(rowBottom > Bottom)
                delta = rowBottom - Bottom;
            if(!double.IsNaN(delta))
                RaiseScrolledTo(ViewOffset.Offset(0, delta));
        }

        /// <summary>
        /// Only asks each realized row to lay out its own content; rows are not repositioned.
        /// </summary>
        public void UpdateRowsLayout() {
            if(visibleRows != null) {
                for(int i = 0; i < visibleRows.Count; i++)
                    ((IVirtualizerAccess)visibleRows[i]).UpdateLayout();
            }
        }

        /// <summary>
        /// The command is always replaced, but content size and rows are refreshed only when the
        /// enabled flag actually changes.
        /// </summary>
        public void InitLoadMore(bool loadMoreEnabled, ICommand loadMoreCommand) {
            bool changed = this.loadMoreEnabled != loadMoreEnabled;
            this.loadMoreEnabled = loadMoreEnabled;
            LoadMoreCommand = loadMoreCommand;
            if(changed)
                LoadMoreCanExecuteChanged();
        }

        /// <summary>
        /// Reusable record for one slot in the strategy buffer. A record is valid only while it has
        /// a visible index, and Invalidate returns it to the empty state without freeing it.
        /// </summary>
        public class ItemLayout {
            public ItemLayout() {
                bounds = Rectangle.Zero;
                visibleIndex = int.MinValue;
                rowHandle = int.MinValue;
                isGroup = false;
            }
            static public bool IsNullOrInvalid(ItemLayout item) {
                return item == null || !item.IsValid;
            }

            public int RowHandle {
                get { return rowHandle; }
                set { rowHandle = value; }
            }

            public int VisibleIndex {
                get { return visibleIndex; }
                set { visibleIndex = value; }
            }

            public Rectangle Bounds {
                get { return bounds; }
                set { bounds = value; }
            }
            public bool IsValid {
                get { return visibleIndex != int.MinValue; }
            }
            public bool IsGroup {
                get { return isGroup; }
                set { isGroup = value; }
            }
            public bool IsCollapsed {
                get { return isCollapsed; }
                set { isCollapsed = value; }
            }
            public bool IsLoadMoreItem {
                get { return loadMoreItem; }
                set { loadMoreItem = value; }
            }
            public VirtualRowContainer RowContainer {
                get { return rowContainer; }
                set { rowContainer = value; }
            }

            /// <summary>
            /// The cast operand is compared with ==, which is not overloaded in this class, so two
            /// records are equal only when they are the same instance.
            /// </summary>
            public override bool Equals(object obj) {
                if(obj == null || obj.GetType() != GetType())
                    return false;
                ItemLayout other = (ItemLayout)obj;
                return other == this;
            }

            public override int GetHashCode() {
                return rowHandle.GetHashCode() ^ bounds.GetHashCode();
            }

            public override String ToString() {
                return string.Format(
                    "[ItemLayout: RowHandle={0}, VisibleIndex={1}, Bounds={2}, IsValid={3}, IsGroup={4}]",
                    RowHandle, VisibleIndex, Bounds, IsValid, IsGroup);
            }

            /// <summary>
            /// isCollapsed is not reset here; the strategies overwrite it only for group records,
            /// through SetVisibleItem.
            /// </summary>
            public void Invalidate() {
                visibleIndex = int.MinValue;
                rowHandle = int.MinValue;
                bounds = Rectangle.Zero;
                isGroup = false;
                rowContainer = null;
                loadMoreItem = false;
            }
            #region fields
            int rowHandle;
            int visibleIndex;
            bool loadMoreItem;
            bool isGroup;
            bool isCollapsed;
            Rectangle bounds;
            VirtualRowContainer rowContainer;
            #endregion fields
        }

        /// <summary>
        /// Holds a fixed buffer of ItemLayout records that subclasses fill for a viewport. Valid
        /// records come first, in visible order, followed by invalid ones. Bounds are always
        /// visible index times row height.
        /// </summary>
        public abstract class ContentStrategy {
            readonly List<ItemLayout> visibleItems;
            readonly IRowContentProvider rowContentProvider;

            readonly int rangeInflation;

            protected abstract void UpdateItems(RangeD viewport, bool loadMoreEnabled);
            public abstract Size EstimateContentSize(bool loadMoreEnabled);
            public abstract double GetRowLocation(int rowHandle);

            public ContentStrategy(IRowContentProvider rowContentProvider, int rangeInflation) {
                visibleItems = new List<ItemLayout>(defaultItemsCapacity);
                this.rowContentProvider = rowContentProvider;
                this.rangeInflation = rangeInflation;
            }

            protected IRowContentProvider RowContentProvider { get { return rowContentProvider; } }

            public IReadOnlyList<ItemLayout> VisibleItems { get { return visibleItems; } }

            /// <summary>
            /// Widens the range by rangeInflation rows at each end and clamps it to 0 and (rows +
            /// groups + 1) times height. Example: height 40, inflation 2, viewport 100..500 and 10
            /// flat rows give 20..440.
            /// </summary>
            RangeD InflateViewport(RangeD viewport) {
                double height = GetRowHeight();
                int itemsCount = rowContentProvider.RowCount + rowContentProvider.GroupCount + 1;
                return new RangeD(Math.Max(0, viewport.Min - (rangeInflation * height)),
                    Math.Min((itemsCount) * height, viewport.Max + (rangeInflation * height)));
            }

            protected double GetRowHeight() {
                double rowHeight = rowContentProvider.GetRowHeight(0);
                return rowHeight < 1 ? 1 : rowHeight;
            }

            /// <summary>
            /// Every record is reset before UpdateItems runs, so records left over from the
            /// previous viewport end up invalid unless they are filled again.
            /// </summary>
            public void Update(RangeD viewport, bool loadMoreEnabled) {
                // inflate viewport with additional rows
                RangeD inflatedViewport = InflateViewport(viewport);
                // drop items layout
                foreach(ItemLayout layout in visibleItems) {
                    layout.Invalidate();
                }
                UpdateItems(inflatedViewport, loadMoreEnabled);
                SetItemsBounds();
            }

            /// <summary>
            /// Sizes the buffer as rows per view, rounded up, plus the margins on both sides plus
            /// one load-more slot. Example: height 500 and row 40 give 13 + 4 + 1 = 18. The buffer
            /// only grows and never shrinks.
            /// </summary>
            public void ReallocBuffers(Size viewSize) {
                const int loadMoreReserve = 1;
                int itemsCount = (int)Math.Ceiling(viewSize.Height / GetRowHeight()) + (rangeInflation * 2) + loadMoreReserve;
                if(itemsCount > visibleItems.Capacity)
                    visibleItems.Capacity = itemsCount;
                for(int i = itemsCount - visibleItems.Count; i > 0; i--)
                    visibleItems.Add(new ItemLayout());
            }

            /// <summary>
            /// Places each valid record at its visible index and gives it the full row width,
            /// stopping at the first invalid record.
            /// </summary>
            public void SetItemsBounds() {
                double rowHeight = GetRowHeight();
                for(int i = 0; i < visibleItems.Count; i++) {
                    ItemLayout layout = visibleItems[i];
                    if(!layout.IsValid)
                        break;
                    layout.Bounds = new Rectangle(0, rowHeight * layout.VisibleIndex, rowContentProvider.RowWidth, rowHeight);
                }
            }

            /// <summary>
            /// Searches the whole buffer, invalid records included, and returns the first match.
            /// </summary>
            public ItemLayout FindLayoutByHandle(int rowHandle) {
                return visibleItems.Find((item) => item.RowHandle == rowHandle);
            }
            public ItemLayout FindLoadMoreLayout() {
                return visibleItems.Find((it) => it.IsLoadMoreItem);
            }

            const int defaultItemsCapacity = 30;
        }

        /// <summary>
        /// Every data row is its own item, so a row handle is the same as its visible index.
        /// </summary>
        public class FlatContentStrategy : ContentStrategy {
            public FlatContentStrategy(IRowContentProvider rowContentProvider, int rangeInflation) : base(rowContentProvider, rangeInflation) { }

            double FlatRowHeight { get { return RowContentProvider.GetRowHeight(0); } }
            /// <summary>
            /// Walks rows from the top and stops at the first one starting at or below the range
            /// end. Rows starting above the range start are skipped, and the other rows fill
            /// records from index 0.
            /// </summary>
            protected override void UpdateItems(RangeD viewport, bool loadMoreEnabled) {
                int count = RowContentProvider.RowCount;
                double height = GetRowHeight();
                int itemIndex = 0;
                int lastVisibleRowHandle = 0;
                IReadOnlyList<ItemLayout> items = VisibleItems;
                for(int row = 0; row < count; row++) {
                    double itemTop = row * height;
                    if(itemTop >= viewport.Max)
                        break;
                    if(itemTop >= viewport.Min) {
                        lastVisibleRowHandle = row;
                        ItemLayout item = items[itemIndex++];
                        item.RowHandle = row;
                        item.VisibleIndex = row;
                        item.IsGroup = false;
                        item.IsLoadMoreItem = false;
                    }
                }
                // A load-more record follows the last data row, with visible index count, once
                // that row has been placed. With no rows the test fails because count - 1 is -1.
                if(loadMoreEnabled && lastVisibleRowHandle == count - 1) {
                    ItemLayout item = items[itemIndex];
                    item.IsLoadMoreItem = true;
                    item.VisibleIndex = lastVisibleRowHandle + 1;
                }
            }

            /// <summary>
            /// Uses the raw height of row 0; this value has no minimum of 1.
            /// </summary>
            public override Size EstimateContentSize(bool loadMoreEnabled) {
                return new Size(RowContentProvider.RowWidth, (RowContentProvider.RowCount + (loadMoreEnabled ? 1 : 0)) * FlatRowHeight);
            }

            public override double GetRowLocation(int rowHandle) {
                return rowHandle * FlatRowHeight;
            }
        }
        /// <summary>
        /// Each group shows a header item followed by its rows unless it is collapsed. Group
        /// handles are the bitwise complements of group indexes, so group 0 is -1. No load-more
        /// record is produced in this mode.
        /// </summary>
        public class GroupedContentStrategy : ContentStrategy {
            public GroupedContentStrategy(IRowContentProvider rowContentProvider, int rangeInflation) : base(rowContentProvider, rangeInflation) { }

            void SetVisibleItem(int itemIndex, int rowHandle, int visibleIndex, bool isGroup, bool isCollapsed) {
                ItemLayout layout = VisibleItems[itemIndex];
                layout.RowHandle = rowHandle;
                layout.VisibleIndex = visibleIndex;
                layout.IsGroup = isGroup;
                layout.IsCollapsed = isCollapsed;
                layout.IsLoadMoreItem = false;
            }

            /// <summary>
            /// rowVisibleIndex advances for every shown item, including ones above the range, so
            /// positions stay correct. Stopping the inner loop at the range end leaves the next
            /// group header to fail the same test and end the outer loop.
            /// </summary>
            protected override void UpdateItems(RangeD viewport, bool loadMoreEnabled) {
                int count = RowContentProvider.GroupCount;
                double height = GetRowHeight();
                int itemIndex = 0;
                int rowVisibleIndex = 0;

                IReadOnlyList<ItemLayout> items = VisibleItems;
                for(int gn = 0; gn < count; gn++) {
                    IGroupInfo group = RowContentProvider.GetGroup(~gn);
                    double groupGop = rowVisibleIndex * height;
                    if(groupGop >= viewport.Max)
                        break;
                    if(groupGop >= viewport.Min)
                        SetVisibleItem(itemIndex++, group.GroupRowHandle, rowVisibleIndex++, true, group.IsCollapsed);
                    else rowVisibleIndex++;
                    if(!group.IsCollapsed) {
                        for(int row = group.FirstRowHandle; row <= group.LastRowHandle; row++) {
                            groupGop = rowVisibleIndex * height;
                            if(groupGop >= viewport.Max)
                                break;
                            if(groupGop >= viewport.Min)
                                SetVisibleItem(itemIndex++, row, rowVisibleIndex++, false, false);
                            else rowVisibleIndex++;
                        }
                    }
                }
            }

            /// <summary>
            /// Each group counts one header plus its rows when expanded. Example: an expanded group
            /// of 3 and a collapsed group of 5 give 4 + 1 = 5 items.
            /// </summary>
            public override Size EstimateContentSize(bool loadMoreEnabled) {
                int itemsCount = 0;
                for(int i = 0; i < RowContentProvider.GroupCount; i++) {
                    IGroupInfo group = RowContentProvider.GetGroup(~i);
                    itemsCount += 1 + (group.IsCollapsed ? 0 : group.RowCount);
                }

                return new Size(RowContentProvider.RowWidth, itemsCount * GetRowHeight());
            }

            /// <summary>
            /// Counts the shown items before the handle. A row inside a collapsed group resolves to
            /// its group header. Example: group 0 expanded with rows 0..2 and group 1 collapsed
            /// with rows 3..4 put row 1 at index 2, and both row 4 and handle -2 at index 4. An
            /// unknown handle gives NaN.
            /// </summary>
            public override double GetRowLocation(int rowHandle) {
                int rowsCount = 0;
                bool found = false;
                for(int gi = 0; gi < RowContentProvider.GroupCount; gi++) {
                    int groupIndex = ~gi;
                    IGroupInfo group = RowContentProvider.GetGroup(groupIndex);
                    if(groupIndex == rowHandle) {
                        found = true;
                        break;
                    }
                    if(!group.IsCollapsed)
                        rowsCount++;
                    for(int row = group.FirstRowHandle; row <= group.LastRowHandle; row++) {
                        if(row == rowHandle) {
                            found = true;
                            break;
                        }
                        if(!group.IsCollapsed)
                            rowsCount++;
                    }
                    if(found)
                        break;
                    if(group.IsCollapsed)
                        rowsCount++;
                }
                return found ? rowsCount * GetRowHeight() : double.NaN;
            }
        }
    }
}
