// Stands in for the missing DevExpress grid classes 003 calls: grid columns and their widths.
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    /// <summary>What ColumnsLayoutCalculator fits: the width asked for (NaN = share the rest), the minimum, the result.</summary>
    public interface ILayoutCalculatorItem {
        double Width { get; set; }
        double MinWidth { get; }
        double ActualWidth { get; set; }
    }
}

namespace DevExpress.Mobile.DataGrid {
    /// <summary>A grid column showing one field of the items.</summary>
    public class GridColumn : BindableObject, ILayoutCalculatorItem {
        double width = double.NaN;
        double actualWidth;

        public GridColumn(string fieldName) {
            FieldName = fieldName;
        }
        public string FieldName { get; }
        /// <summary>Format of the cell values and the total summary, e.g. "{0:N0}"; null shows the value as is.</summary>
        public string DisplayFormat { get; set; }
        public TextAlignment HorizontalContentAlignment { get; set; } = TextAlignment.Start;
        /// <summary>The width asked for; NaN lets the column share the room the sized columns leave.</summary>
        public double Width {
            get { return width; }
            set {
                if(width.Equals(value)) return;
                width = value;
                OnPropertyChanged();
            }
        }
        public double MinWidth { get; set; } = 40;
        /// <summary>The width the layout calculator gave.</summary>
        public double ActualWidth {
            get { return actualWidth; }
            set {
                if(actualWidth.Equals(value)) return;
                actualWidth = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Where a cell's content sits in its cell (forCell) or a header's caption in the header (always centred).</summary>
        public LayoutOptions GetControlContentAlignment(bool forCell) {
            if(!forCell)
                return LayoutOptions.Center;
            switch(HorizontalContentAlignment) {
                case TextAlignment.Center: return LayoutOptions.Center;
                case TextAlignment.End: return LayoutOptions.End;
                default: return LayoutOptions.Start;
            }
        }

        /// <summary>The label a total summary of this column is shown in.</summary>
        public View CreateTotalSummaryLabel() {
            return new Label { HorizontalTextAlignment = HorizontalContentAlignment, VerticalTextAlignment = TextAlignment.Center };
        }
    }

    /// <summary>A column whose cells are built from a template bound to the cell's data.</summary>
    public class TemplateColumn : GridColumn {
        public TemplateColumn(string fieldName, DataTemplate displayTemplate) : base(fieldName) {
            DisplayTemplate = displayTemplate;
        }
        public DataTemplate DisplayTemplate { get; }
    }
}
