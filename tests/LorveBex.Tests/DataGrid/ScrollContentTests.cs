/*
 * Checks how ScrollContentLayout places the rows layout and the edit-row layout, and what content
 * height it reports under the Android platform that GridTestData installs.
 */
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;
using Xunit;

namespace LorveBex.Tests.DataGrid {
    public class ScrollContentTests {
        readonly RowsLayout rowsLayout = new RowsLayout(new ActionDispatcher());
        readonly EditRowLayout editRowLayout = new EditRowLayout(new EditRowContentProvider(null, 40, null), null);
        readonly ScrollContentLayout scrollContent;

        public ScrollContentTests() {
            GridTestData.UseAndroidPlatform();
            scrollContent = new ScrollContentLayout(rowsLayout, editRowLayout);
            // Marked platform-enabled so that Xamarin.Forms measures these views and lays them
            // out.
            foreach(VisualElement view in new VisualElement[] { scrollContent, rowsLayout, editRowLayout })
                view.IsPlatformEnabled = true;
        }

        [Fact]
        public void RowsAndTheEditRowShareTheContentArea() {
            ((IRowsLayout)rowsLayout).ContentSize = new Size(360, 400);

            // Both children take the full 400-unit content height, not the 200-unit bounds given
            // to the container, and they overlap exactly.
            scrollContent.Layout(new Rectangle(0, 0, 360, 200));

            Assert.Equal(new Rectangle(0, 0, 360, 400), rowsLayout.Bounds);
            Assert.Equal(rowsLayout.Bounds, editRowLayout.Bounds);
        }

        [Fact]
        public void OnAndroidTheReportedContentHeightIsCapped() {
            ((IRowsLayout)rowsLayout).ContentSize = new Size(360, 500000);

            // The content size read back is capped at 462000, while the rows layout still measures
            // the full 500000 itself; the container reports the capped value.
            Assert.Equal(new Size(360, 462000), ((IRowsLayout)rowsLayout).ContentSize);
            Assert.Equal(462000, scrollContent.Measure(360, double.PositiveInfinity).Request.Height);
            Assert.Equal(500000, rowsLayout.Measure(360, double.PositiveInfinity).Request.Height);
        }
    }
}
