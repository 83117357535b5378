/*
 * Positions row containers in batches. OpenBatch starts an empty batch, and LayoutRow records a
 * row's bounds and queues it. CommitBatch adds any queued rows not yet in Children, then lays out
 * every child at its recorded bounds. The framework's own LayoutChildren override does nothing, so
 * rows move only on commit. RemoveRow and Clear act at once, outside the batch. The requested size
 * is the stored content size, and setting it raises ContentSizeUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using DevExpress.Mobile.Core.ThemeManager.Assembly;
using DevExpress.Mobile.DataGrid.Theme;
using DevExpress.Mobile.Core.ThemeManager;
using DevExpress.Mobile.DataGrid.Theme.Assembly;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class RowsLayout : Xamarin.Forms.Layout<VirtualRowContainer>, IRowsLayout {
        readonly List<VirtualRowContainer> batchedRows;
        Size contentSize;
        bool locked;
        bool childrenUpdateInProcess;
        long lastBatchNumber;

        public RowsLayout(ActionDispatcher actionDispatcher) {
            // The background uses the theme's cell border color; UpdateTheme reapplies it and
            // updates each child.
            BackgroundColor = ThemeManager.Theme.CellCustomizer.BorderColor;
            batchedRows = new List<VirtualRowContainer>();
        }
        public event EventHandler ContentSizeUpdated;
        public bool IsLocked { get { return locked; } }

        View IRowsLayout.ContentView { get { return ParentView as View; } }
        Size IRowsLayout.ContentSize {
            get {
                // On Android the reported height is capped at 462000 while the stored size stays
                // as set. For example, a stored height of 500000 reads back as 462000.
                if(contentSize.Height > 462000 && Device.OS == Xamarin.Forms.TargetPlatform.Android)
                    return new Size(contentSize.Width, 462000);
                return contentSize;
            }
            set {
                contentSize = value;
                if(ContentSizeUpdated != null)
                    ContentSizeUpdated(this, EventArgs.Empty);
            }
        }
        void IRowsLayout.OpenBatch() {
            batchedRows.Clear();
            lastBatchNumber++;
        }
        void IRowsLayout.CommitBatch() {
            if(batchedRows.Count > 0) {
                // The batch is copied, so the layout pass works on a snapshot. An empty batch does
                // nothing.
                var rows = new List<VirtualRowContainer>(batchedRows);
                var batchNumber = lastBatchNumber;
                ActualLayout(rows, batchNumber);
            }
        }
        void IRowsLayout.LayoutRow(VirtualRowContainer row, Rectangle rect) {
            ILayoutAccess rowLayoutAccess = row;
            rowLayoutAccess.Bounds = rect;
            batchedRows.Add(row);
        }
        void IRowsLayout.RemoveRow(VirtualRowContainer row) {
            Children.Remove(row);
        }
        void IRowsLayout.Clear() {
            Children.Clear();
        }
        internal void UpdateTheme() {
            BackgroundColor = ThemeManager.Theme.CellCustomizer.BorderColor;
            foreach(var child in Children)
                child.UpdateTheme();
        }

        void ActualLayout(IReadOnlyList<VirtualRowContainer> rows, long batchNumber) {
            // IsLocked reads true for the whole add-and-layout pass.
            locked = true;
            childrenUpdateInProcess = true;
            for(int i = 0; i < rows.Count; i++) {
                VirtualRowContainer row = rows[i];
                if(!Children.Contains(row)) {
                    Children.Add(row);
                }
            }
            // The flag is cleared before the layout call, because LayoutChildren returns early
            // while it is set.
            childrenUpdateInProcess = false;
            LayoutChildren();
            locked = false;
        }
        void LayoutChildren() {
            if(childrenUpdateInProcess) return;
            for(int i = Children.Count, j = 0; j < i; j++) {
                VirtualRowContainer container = Children[j];
                ILayoutAccess rowLayoutAccess = container;
                var bounds = rowLayoutAccess.Bounds;
                bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                container.Layout(bounds);
            }
        }
        protected override void LayoutChildren(double x, double y, double width, double height) {}
        protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint) {
            return new SizeRequest(contentSize);
        }
    }
}
