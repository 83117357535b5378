/*
 * Checks what RowContentProvider feeds to rows: the data of a single cell, the relayout after a
 * row-height change, conditional-formatting colours, and the identifiers that decide which cell
 * views are shared. Each test gets fresh columns at width 360 and a controller over five policies,
 * because xUnit builds a new instance per test.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;
using Xunit;

namespace LorveBex.Tests.DataGrid {
    public class RowContentTests {
        readonly List<GridColumn> columns = GridTestData.Columns(360);   // Number 100, City 160, Premium 100
        readonly GridDataController data = new GridDataController(GridTestData.Policies(5));
        readonly ActionDispatcher dispatcher = new ActionDispatcher();

        [Fact]
        public void CellDataCarriesTheValueTheItemAndTheSelection() {
            // Rows are 40 high here; the last argument is the conditional-formatting engine, left
            // null.
            var provider = new RowContentProvider(data, 40, null, null);
            provider.SetVisibleColumns(columns);
            IRowContentProvider rows = provider;
            data.DataSource.SelectedRow = 3;
            var reused = new CellData();

            // Row 3 is POL-004 with premium 400, and column 2 is Premium; the passed CellData is
            // filled in and returned rather than replaced.
            CellData cell = rows.GetCellData(3, 2, reused);

            Assert.Same(reused, cell);
            Assert.Equal(400, cell.Value);
            Assert.Equal("POL-004", ((Policy)cell.Source).Number);
            Assert.Equal("Premium", cell.Index.FieldName);
            Assert.True(cell.IsSelected);
            // Passing null returns a new CellData; row 2 is not the selected row.
            Assert.False(rows.GetCellData(2, 2, null).IsSelected);
            Assert.Null(rows.GetCellData(3, 3, null));    // past the columns
            Assert.Null(rows.GetCellData(9, 0, null));    // past the rows
        }

        [Fact]
        public void ANewRowHeightRelaysTheShownRows() {
            var provider = new RowContentProvider(data, 40, null, null);
            provider.SetVisibleColumns(columns);
            var virtualizer = new RowVirtualizer(dispatcher, provider, new RowsLayout(dispatcher), null, 0);
            virtualizer.ViewSize = new Size(360, 120);

            // Rows already laid out at 40 move to 50, so row 1 starts at y 50 and its City cell
            // keeps x 100 and width 160.
            provider.SetRowHeight(50);

            Assert.Equal(new Rectangle(0, 50, 360, 50), ((ILayoutAccess)virtualizer.VisibleRows[1]).Bounds);
            Assert.Equal(new Rectangle(100, 0, 160, 50), virtualizer.VisibleRows[1].Children[1].Bounds);
        }

        [Fact]
        public void ConditionalFormattingColoursMatchingCellsUntilTheColumnsChange() {
            var engine = new ConditionalFormattingEngine();
            // Only rows 3 and 4 have premiums above 300 (400 and 500), so only their Premium
            // labels turn red.
            engine.AddRule("Premium", value => (int)value > 300, Color.Red);
            var provider = new RowContentProvider(data, 40, null, engine);
            provider.SetVisibleColumns(columns);
            var virtualizer = new RowVirtualizer(dispatcher, provider, new RowsLayout(dispatcher), null, 0);
            virtualizer.ViewSize = new Size(360, 200);
            Label PremiumLabel(int row) => (Label)((CellView)virtualizer.VisibleRows[row].Children[2]).Editor;

            Assert.Equal(new[] { Color.Default, Color.Default, Color.Default, Color.Red, Color.Red }, Enumerable.Range(0, 5).Select(r => PremiumLabel(r).TextColor));
            Label coloured = PremiumLabel(4);

            // Dropping Premium clears the colour on the label kept from row 4, and the rows now
            // hold two cells.
            provider.SetVisibleColumns(columns.Take(2).ToList());

            Assert.Equal(Color.Default, coloured.TextColor);
            Assert.Equal(2, virtualizer.VisibleRows[4].Children.Count);
        }

        [Fact]
        public void TemplateColumnsKeepTheirOwnCellViewsAndOtherColumnsShareByType() {
            var template = new TemplateColumn("City", new DataTemplate(typeof(Label)));
            var provider = new TestRowContentProvider(data);
            provider.SetVisibleColumns(new[] { columns[0], template, columns[2] });

            // Plain columns get the same identifier, so their cell views can be swapped between
            // them; the template column's identifier is its own hash code.
            Assert.Equal(provider.Identifier(0), provider.Identifier(2));
            Assert.Equal(template.GetHashCode(), provider.Identifier(1));
        }

        /// <summary>
        /// Exposes the protected GetCellIdentifier to the test.
        /// </summary>
        class TestRowContentProvider : RowContentProvider {
            public TestRowContentProvider(IGridDataController data) : base(data, 40, null, null) { }
            public object Identifier(int cellHandle) { return GetCellIdentifier(cellHandle); }
        }
    }
}
