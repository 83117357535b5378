/*
 * Defines the abstract theme, which holds one customizer per grid part and static helpers that
 * build default padding and fonts. Each customizer is a settable property that stays null until
 * something assigns it. Name reads through the abstract GetThemeName, so each derived theme
 * supplies its own name on every read.
 */
using DevExpress.Mobile.DataGrid.Theme.Assembly;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public abstract class ThemeBase {
        protected abstract string GetThemeName();
        protected ThemeBase() {
        }
        public string Name { get { return GetThemeName(); } }
        public ICellCustomizer CellCustomizer { get; set; }
        public IEditorCustomizer EditorCustomizer { get; set; }
        public IHeaderCustomizer HeaderCustomizer { get; set; }
        public ITotalSummaryCustomizer TotalSummaryCustomizer { get; set; }
        public IGroupCustomizer GroupCustomizer { get; set; }
        public IFilterPanelCustomizer FilterPanelCustomizer { get; set; }
        public IGridControlCustomizer GridControlCustomizer { get; set; }
        public IAutoFilterPanelCustomizer AutoFilterPanelCustomizer { get; set; }
        public INewItemRowCustomizer NewItemRowCustomizer { get; set; }
        public IIOSRefreshCustomizer IOSRefreshCustomizer { get; set; }
        public IAndroidRefreshCustomizer AndroidRefreshCustomizer { get; set; }
        public IWinPhoneRefreshCustomizer WinPhoneRefreshCustomizer { get; set; }
        public ILoadMoreViewCustomizer LoadMoreViewCustomizer { get; set; }
        public IColumnChooserCustomizer ColumnChooserCustomizer { get; set; }
        public IDialogFormCustomizer DialogFormCustomizer { get; set; }
        public ISaveCancelButtonsPanelCustomizer SaveCancelButtonsPanelCustomizer { get; set; }
        /// <summary>
        /// Phones get 3 units of padding on the left and right, and tablets get 10. Top and bottom
        /// are zero. The OnIdiom value converts to a Thickness chosen by the device idiom when it
        /// is returned.
        /// </summary>
        public static Thickness CreateDefaultPadding() {
            return new OnIdiom<Thickness>() { Phone = new Thickness(3, 0, 3, 0), Tablet = new Thickness(10, 0, 10, 0) };
        }
        public static ThemeFontAttributes CreateDefaultFont(Color color) {
            return CreateDefaultFont(color, FontAttributes.None);
        }
        /// <summary>
        /// Form editors always get the Large named size, whatever the idiom, unlike
        /// CreateDefaultFont.
        /// </summary>
        public static ThemeFontAttributes CreateDefaultFontForFormEditors(Color color) {
            return new ThemeFontAttributes("HelveticaNeue", ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Large), FontAttributes.None, color);
        }

        public static ThemeFontAttributes CreateDefaultFont(Color color, FontAttributes attributes) {
            // Tablets use the average of the Medium and Small named sizes, and other idioms use
            // Medium. For example, if those sizes are 16 and 12, a tablet gets 14.
            double size = Device.Idiom == TargetIdiom.Tablet
                ? (ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Medium) + ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Small)) / 2
                : ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Medium);
            return new ThemeFontAttributes("HelveticaNeue", size, attributes, color);
        }
    }
}
