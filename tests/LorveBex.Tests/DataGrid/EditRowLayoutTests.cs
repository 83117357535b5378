/*
 * Checks EditRowLayout, which lays an edit row over the bounds of the row being edited, with one
 * Entry per visible column. The row's position is offset by the layout's Padding, each editor's
 * text comes from the row's values, and typing flows back into the EditValuesContainer, which
 * records the change. The constructor wires an EditRowContentProvider over a three-policy
 * GridDataController to the shared columns. Tests call SetEditRowBounds and OpenEditRow before
 * LayOut, so that the editors exist when the tree is platform-enabled and laid out.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;
using Xunit;

namespace LorveBex.Tests.DataGrid {
    public class EditRowLayoutTests {
        readonly List<GridColumn> columns = GridTestData.Columns(360);   // Number 100, City 160, Premium 100
        readonly GridDataController data = new GridDataController(GridTestData.Policies(3));
        readonly EditRowLayout editRowLayout;

        public EditRowLayoutTests() {
            // 40 is passed as the row height; every row rectangle in these tests is 40 high.
            var provider = new EditRowContentProvider(data, 40, null);
            provider.SetVisibleColumns(columns);
            editRowLayout = new EditRowLayout(provider, null) { Padding = new Thickness(5, 10, 0, 0) };
        }

        /// <summary>A laid-out layout on a device: Forms lays out children only of views a platform has taken on.</summary>
        void LayOut() {
            GridTestData.UseAndroidPlatform();
            EnablePlatform(editRowLayout);
            // The layout is 365 wide, which fits the 360-wide row plus the left padding of 5.
            editRowLayout.Layout(new Rectangle(0, 0, 365, 400));
        }
        /// <summary>
        /// Walks the logical children recursively, so the edit row and its editors are enabled too;
        /// an edit row opened after this walk would not be enabled.
        /// </summary>
        static void EnablePlatform(Element element) {
            if(element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach(Element child in ((IElementController)element).LogicalChildren)
                EnablePlatform(child);
        }
        static Entry[] Editors(EditRowContainer row) {
            // Each child of the edit row is a CellView whose Editor is an Entry for these text and
            // number columns.
            return row.Children.Select(c => (Entry)((CellView)c).Editor).ToArray();
        }

        [Fact]
        public void TheEditRowIsLaidOverItsRowWithAnEditorPerColumn() {
            editRowLayout.SetEditRowBounds(new Rectangle(0, 40, 360, 40));
            var values = new EditValuesContainer(data.GetRow(1, null));

            editRowLayout.OpenEditRow(1, 2, values);
            LayOut();

            EditRowContainer row = editRowLayout.EditRowContainer;
            // The row bounds (0, 40) are shifted by the left padding of 5 and the top padding of
            // 10, giving (5, 50). The size stays 360 by 40.
            Assert.Equal(new Rectangle(5, 50, 360, 40), row.Bounds);
            Assert.Equal(row.Bounds, ((ILayoutAccess)row).Bounds);
            Assert.Equal(new[] { "POL-002", "Bandung", "200" }, Editors(row).Select(e => e.Text));
            // Child bounds are relative to the edit row: the City editor starts after Number's 100
            // and is 160 wide.
            Assert.Equal(new Rectangle(100, 0, 160, 40), row.Children[1].Bounds);
            Assert.True(editRowLayout.InputTransparent);

            Editors(row)[2].Text = "250";

            // The editor's text reaches the values container as the string "250".
            Assert.Equal("250", values["Premium"]);
            // Only the field actually edited appears in ChangedValues.
            Assert.Equal(new[] { "Premium" }, values.ChangedValues.Keys);
        }

        [Fact]
        public void ClosingRemovesTheRowAndReopeningKeepsTheLastBounds() {
            editRowLayout.SetEditRowBounds(new Rectangle(0, 80, 360, 40));
            editRowLayout.OpenEditRow(2, 0, new EditValuesContainer(data.GetRow(2, null)));

            editRowLayout.CloseEditRow();
            Assert.Null(editRowLayout.EditRowContainer);
            Assert.Empty(editRowLayout.Children);

            editRowLayout.OpenEditRow(0, 0, new EditValuesContainer(data.GetRow(0, null)));
            LayOut();

            Assert.Single(editRowLayout.Children);
            // The reopened row reuses the bounds set before closing: y 80 plus the top padding of
            // 10 gives 90.
            Assert.Equal(new Rectangle(5, 90, 360, 40), editRowLayout.EditRowContainer.Bounds);
            Assert.Equal("POL-001", Editors(editRowLayout.EditRowContainer)[0].Text);
        }
    }
}
