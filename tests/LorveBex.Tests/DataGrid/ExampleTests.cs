/*
 * Runs the DataGrid example program into a StringWriter and checks the text it prints: column
 * widths, the virtualized rows before and after a scroll, one formatted row and the total summary.
 */
using System.IO;
using Xunit;

namespace LorveBex.Tests.DataGrid {
    public class ExampleTests {
        [Fact]
        public void TheExamplePrintsRowsWidthsAndTheTotal() {
            var output = new StringWriter();

            DevExpress.Mobile.DataGrid.Example.Program.Run(output);

            string text = output.ToString();
            Assert.Contains("Column widths in 360: Number=90, Holder=170, Premium=100", text);
            // Viewport 0 to 120 with 40-high rows shows rows 0 to 2, and row 3 is the extra row
            // below; none exists above row 0.
            Assert.Contains("Rows laid out for viewport 0-120 (rows 40 high, 1 extra row above and below): 0, 1, 2, 3", text);
            Assert.Contains("  row 3 at y=120: POL-004 | Nasabah 4 | Rp 400000", text);
            Assert.Contains("After scrolling to 200-320: 4, 5, 6, 7, 8", text);
            Assert.Contains("Total summary row:  |  | Sum=Rp 5500000", text);
        }
    }
}
