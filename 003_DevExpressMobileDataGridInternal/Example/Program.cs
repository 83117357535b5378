/*
 * Runs a console demo of the grid internals. Ten policies are wrapped in a GridDataController, and
 * three columns are sized for a 360-wide view. A RowVirtualizer is given a 360 by 120 viewport and
 * then scrolled to offset 200, and the row handles, positions and cell texts are printed each
 * time. Finally a sum summary on Premium is attached to a total-summary row, and the program waits
 * for its background result before printing the row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Example {
    /// <summary>
    /// Builds a grid's rows from a list of policies, then prints the rows the virtualizer lays out for a viewport (and
    /// after a scroll), the column widths the calculator gives, and the total premium.
    /// </summary>
    public static class Program {
        public class Policy {
            public Policy(string number, string holder, int premium) {
                Number = number;
                Holder = holder;
                Premium = premium;
            }
            public string Number { get; }
            public string Holder { get; }
            public int Premium { get; }
        }

        public static void Main() {
            Run(Console.Out);
        }

        public static void Run(TextWriter output) {
            var policies = new List<Policy>();
            // Premiums are i × 100000 for i from 1 to 10, so the expected total is 100000 × 55 =
            // 5500000.
            for(int i = 1; i <= 10; i++)
                policies.Add(new Policy("POL-" + i.ToString("000"), "Nasabah " + i, i * 100000));
            var data = new GridDataController(policies);

            var columns = new List<GridColumn> {
                new GridColumn("Number") { Width = 90 },
                new GridColumn("Holder"),
                new GridColumn("Premium") { Width = 100, DisplayFormat = "Rp {0}", HorizontalContentAlignment = TextAlignment.End }
            };
            // Holder has no Width of its own, so its width is left to the calculator, alongside
            // the fixed 90 and 100.
            ColumnsLayoutCalculator.CalculateColumnsWidth(columns, 360);
            output.WriteLine("Column widths in 360: " + string.Join(", ", columns.Select(c => c.FieldName + "=" + c.ActualWidth)));

            var rows = new RowContentProvider(data, 40, null, null);
            rows.SetVisibleColumns(columns);
            var dispatcher = new ActionDispatcher();
            var rowsLayout = new RowsLayout(dispatcher);
            // With rows 40 high, the 120-high viewport fits 120 / 40 = 3 rows, and at offset 200
            // the first row in view has 200 / 40 = 5 rows above it.
            var virtualizer = new RowVirtualizer(dispatcher, rows, rowsLayout, null, 1);

            virtualizer.ViewSize = new Size(360, 120);
            PrintRows(output, "Rows laid out for viewport 0-120 (rows 40 high, 1 extra row above and below)", virtualizer);
            virtualizer.ViewOffset = new Point(0, 200);
            PrintRows(output, "After scrolling to 200-320", virtualizer);

            var premium = new GridColumnSummary("Premium", SummaryType.Sum) { DataController = data };
            var totals = new TotalSummaryContentProvider(data, 40, null);
            totals.SetVisibleColumns(columns);
            var totalsRow = new TotalSummaryContainer(totals);
            // The summary collection is set after the container is built, and the container's
            // children are read only afterwards.
            totals.SetTotalSummariesCollection(new[] { premium });
            List<TotalSummaryView> summaryCells = totalsRow.Children.OfType<TotalSummaryView>().ToList();
            // The third summary cell is taken as Premium's, matching that column's place in the
            // column list.
            WaitForText(summaryCells[2]);
            output.WriteLine("Total summary row: " + string.Join(" | ", summaryCells.Select(c => ((Label)c.Content).Text)));
        }

        static void PrintRows(TextWriter output, string title, RowVirtualizer virtualizer) {
            output.WriteLine(title + ": " + string.Join(", ", virtualizer.VisibleRows.Select(r => r.RowHandle)));
            foreach(VirtualRowContainer row in virtualizer.VisibleRows) {
                var cells = row.Children.OfType<CellView>().Select(c => ((Label)c.Editor).Text);
                output.WriteLine("  row " + row.RowHandle + " at y=" + row.Y + ": " + string.Join(" | ", cells));
            }
        }

        /// <summary>The summary is computed in the background; its cell shows " " until the result arrives.</summary>
        static void WaitForText(TotalSummaryView view) {
            var label = (Label)view.Content;
            var watch = Stopwatch.StartNew();
            // Polls every 10 ms and gives up after 10 seconds; on timeout the blank text is
            // printed as it is.
            while(label.Text == " " && watch.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(10);
        }
    }
}
