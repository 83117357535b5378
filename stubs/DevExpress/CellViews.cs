// Stands in for the missing DevExpress grid classes 003 calls: the cell views and the factory of their editors.
using System.ComponentModel;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    /// <summary>A cell of a row container.</summary>
    public class BaseCellView : ContentView { }

    /// <summary>A data cell: its Editor shows the cell's data, which is the view's BindingContext (a CellData).</summary>
    public class CellView : BaseCellView {
        public View Editor {
            get { return Content; }
            set { Content = value; }
        }
    }

    /// <summary>A total summary cell: shows the SummaryText of its BindingContext (a TotalSummaryItemData) in its label, and follows it.</summary>
    public class TotalSummaryView : BaseCellView {
        readonly Label label;
        INotifyPropertyChanged shown;

        public TotalSummaryView(View summaryLabel) {
            label = summaryLabel as Label;
            Content = summaryLabel;
        }
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            if(shown != null)
                shown.PropertyChanged -= OnSummaryPropertyChanged;
            shown = BindingContext as INotifyPropertyChanged;
            if(shown != null)
                shown.PropertyChanged += OnSummaryPropertyChanged;
            ShowSummaryText();
        }
        void OnSummaryPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if(e.PropertyName == "SummaryText")
                ShowSummaryText();
        }
        void ShowSummaryText() {
            if(label != null)
                label.Text = (BindingContext as TotalSummaryItemData)?.SummaryText;
        }
    }

    /// <summary>Builds the view a column's cell shows its value in.</summary>
    public static class ColumnCellFactory {
        /// <summary>A template column's template, else a label showing the cell's Value in the column's format and alignment.</summary>
        public static View Create(GridColumn column) {
            var templateColumn = column as TemplateColumn;
            if(templateColumn != null && templateColumn.DisplayTemplate != null)
                return (View)templateColumn.DisplayTemplate.CreateContent();
            var label = new Label { VerticalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation };
            ResetCellSettings(label, column);
            return label;
        }
        /// <summary>Makes a reused label show the value as the given column does.</summary>
        public static void ResetCellSettings(View editor, GridColumn column) {
            var label = editor as Label;
            if(label == null) return;
            label.HorizontalTextAlignment = column.HorizontalContentAlignment;
            label.SetBinding(Label.TextProperty, new Binding("Value", BindingMode.OneWay, stringFormat: string.IsNullOrEmpty(column.DisplayFormat) ? null : column.DisplayFormat));
        }
    }
}
