// Stands in for the missing DevExpress grid classes 003 calls: the theme manager, the customizers a theme holds, and a default theme.
using DevExpress.Mobile.DataGrid.Theme.Assembly;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme.Assembly {
    public interface ICellCustomizer {
        Thickness Padding { get; }
        Color BorderColor { get; }
    }
    public interface IHeaderCustomizer {
        Color BorderColor { get; }
    }
    public interface ITotalSummaryCustomizer {
        Color BorderColor { get; }
        Color BackgroundColor { get; }
        void LocateSummaryViewInPanel(View view, Rectangle rect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder);
    }
    // The customizers below are only held by ThemeBase; no grid part 003 contains reads them.
    public interface IEditorCustomizer { }
    public interface IGroupCustomizer { }
    public interface IFilterPanelCustomizer { }
    public interface IGridControlCustomizer { }
    public interface IAutoFilterPanelCustomizer { }
    public interface INewItemRowCustomizer { }
    public interface IIOSRefreshCustomizer { }
    public interface IAndroidRefreshCustomizer { }
    public interface IWinPhoneRefreshCustomizer { }
    public interface ILoadMoreViewCustomizer { }
    public interface IColumnChooserCustomizer { }
    public interface IDialogFormCustomizer { }
    public interface ISaveCancelButtonsPanelCustomizer { }

    public class ThemeFontAttributes {
        public ThemeFontAttributes(string fontFamily, double fontSize, FontAttributes attributes, Color color) {
            FontFamily = fontFamily;
            FontSize = fontSize;
            Attributes = attributes;
            Color = color;
        }
        public string FontFamily { get; }
        public double FontSize { get; }
        public FontAttributes Attributes { get; }
        public Color Color { get; }
        /// <summary>The platform's size for a named size of a Label.</summary>
        public static double FontSizeFromNamedSize(NamedSize size) {
            return Device.GetNamedSize(size, typeof(Label));
        }
    }
}

namespace DevExpress.Mobile.DataGrid.Theme {
    /// <summary>The theme every grid part reads its colours and paddings from.</summary>
    public static class ThemeManager {
        static ThemeBase theme;
        public static ThemeBase Theme {
            get { return theme ?? (theme = new DefaultTheme()); }
            set { theme = value; }
        }
    }

    /// <summary>Light grey cell borders, a grey totals row, the default cell padding.</summary>
    public class DefaultTheme : ThemeBase {
        public DefaultTheme() {
            Color border = Color.FromRgb(0xDD, 0xDD, 0xDD);
            CellCustomizer = new CellCustomizer(CreateDefaultPadding(), border);
            HeaderCustomizer = new HeaderCustomizer(border);
            TotalSummaryCustomizer = new TotalSummaryCustomizer(border, Color.FromRgb(0xF5, 0xF5, 0xF5));
        }
        protected override string GetThemeName() {
            return "Default";
        }
    }

    class CellCustomizer : ICellCustomizer {
        public CellCustomizer(Thickness padding, Color borderColor) {
            Padding = padding;
            BorderColor = borderColor;
        }
        public Thickness Padding { get; }
        public Color BorderColor { get; }
    }

    class HeaderCustomizer : IHeaderCustomizer {
        public HeaderCustomizer(Color borderColor) {
            BorderColor = borderColor;
        }
        public Color BorderColor { get; }
    }

    class TotalSummaryCustomizer : ITotalSummaryCustomizer {
        public TotalSummaryCustomizer(Color borderColor, Color backgroundColor) {
            BorderColor = borderColor;
            BackgroundColor = backgroundColor;
        }
        public Color BorderColor { get; }
        public Color BackgroundColor { get; }
        /// <summary>
        /// Places a summary cell in its slot, one unit below the slot's top so the panel's border colour shows as a line
        /// above the totals, and one unit narrower on the right except for the last cell, as a column separator.
        /// </summary>
        public void LocateSummaryViewInPanel(View view, Rectangle rect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
            double right = isLast || isRightFixedColumnBorder ? 0 : 1;
            view.Layout(new Rectangle(rect.X, rect.Y + 1, System.Math.Max(0, rect.Width - right), System.Math.Max(0, rect.Height - 1)));
        }
    }
}
