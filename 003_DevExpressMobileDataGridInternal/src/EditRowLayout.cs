/*
 * Hosts at most one edit row container over the rows and places it at bounds set beforehand,
 * offset by the layout's own origin. OpenEditRow gives the values container and row handle to the
 * shared content provider, then builds the container, adds it, lays it out and gives it input.
 * CloseEditRow removes it again.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using DevExpress.Mobile.DataGrid;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class EditRowLayout : Xamarin.Forms.Layout<VirtualRowContainer> {
		readonly EditRowContentProvider editRowContentProvider;
        readonly ISelectedRowHandleProvider selectedRowHandleProvider;
        Rectangle editRowBounds;
        EditRowContainer editRowContainer;

        public EditRowLayout(EditRowContentProvider editRowContentProvider, ISelectedRowHandleProvider selectedRowHandleProvider) {
            this.editRowContentProvider = editRowContentProvider;
            this.selectedRowHandleProvider = selectedRowHandleProvider;
            InputTransparent = true;
        }

        public EditRowContainer EditRowContainer { get { return editRowContainer; } }
        
        protected override void LayoutChildren(double x, double y, double width, double height) {
            if(editRowContainer != null) {
                // Stored bounds are relative. For example, bounds at (0, 120) inside a layout
                // placed at x = 5, y = 0 put the container at (5, 120). The same rectangle is also
                // written to Bounds through ILayoutAccess.
                var rect = new Rectangle(editRowBounds.X + x, editRowBounds.Y + y, editRowBounds.Width, editRowBounds.Height);
                editRowContainer.Layout(rect);
                ((ILayoutAccess)editRowContainer).Bounds = rect;
            }
        }
        public void SetEditRowBounds(Rectangle bounds) {
            // Only stores the rectangle; it takes effect at the next LayoutChildren pass.
            editRowBounds = bounds;
        }
        public void OpenEditRow(int rowHandle, int cellIndex, EditValuesContainer valuesContainer) {
            // The provider's values and row handle are set before the container is built, so the
            // new container is created against the current row.
            editRowContentProvider.ValuesContainer = valuesContainer;
            editRowContentProvider.EdititngRowHandle = rowHandle;

            editRowContainer = new EditRowContainer(editRowContentProvider, rowHandle, selectedRowHandleProvider, cellIndex);
            Children.Add(editRowContainer);
            editRowContainer.ForceLayout();

            editRowContainer.TakeInput();
        }
        public void CloseEditRow() {
            Children.Remove(editRowContainer);
            editRowContainer = null;
        }
    }
}
