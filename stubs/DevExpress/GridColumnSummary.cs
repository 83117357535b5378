// Stands in for the missing DevExpress grid classes 003 calls: total summaries computed from a grid's rows, and their display text.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid {
    public enum SummaryType { Count, Sum, Min, Max, Average }

    /// <summary>
    /// A total over one field of all rows of a data controller. When the rows change it raises PropertyChanged
    /// ("SummaryValue") and cancels a computation still running on the old rows.
    /// </summary>
    public class GridColumnSummary : INotifyPropertyChanged {
        IGridDataController dataController;
        CancellationTokenSource computation = new CancellationTokenSource();

        public GridColumnSummary(string fieldName, SummaryType type) {
            FieldName = fieldName;
            Type = type;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public string FieldName { get; }
        public SummaryType Type { get; }
        /// <summary>The rows the summary is computed over.</summary>
        public IGridDataController DataController {
            get { return dataController; }
            set {
                if(dataController != null)
                    dataController.DataChanged -= OnDataChanged;
                dataController = value;
                if(dataController != null)
                    dataController.DataChanged += OnDataChanged;
                OnDataChanged(this, null);
            }
        }

        /// <summary>Computes the summary in the background; null without rows to compute over (or no value for Min/Max/Average).</summary>
        public Task<object> GetSummaryValueAsync() {
            IGridDataController controller = dataController;
            if(controller == null)
                return Task.FromResult<object>(null);
            CancellationToken token = computation.Token;
            return Task.Run(() => Compute(controller, token), token);
        }

        void OnDataChanged(object sender, GridDataControllerDataChangedEventArgs e) {
            CancellationTokenSource old = computation;
            computation = new CancellationTokenSource();
            old.Cancel();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SummaryValue"));
        }

        object Compute(IGridDataController controller, CancellationToken token) {
            int count = 0;
            decimal sum = 0;
            decimal? min = null, max = null;
            IRowData row = null;
            int rowCount = controller.RowCount;
            for(int i = 0; i < rowCount; i++) {
                token.ThrowIfCancellationRequested();
                row = controller.GetRow(i, row);
                object value = row?.GetFieldValue(FieldName);
                if(value == null) continue;
                count++;
                if(Type == SummaryType.Count) continue;
                decimal number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                sum += number;
                min = min == null || number < min ? number : min;
                max = max == null || number > max ? number : max;
            }
            switch(Type) {
                case SummaryType.Count: return count;
                case SummaryType.Sum: return sum;
                case SummaryType.Min: return min;
                case SummaryType.Max: return max;
                default: return count == 0 ? (object)null : sum / count;
            }
        }
    }
}

namespace DevExpress.Mobile.DataGrid.Internal {
    public class DisplayTextHelper {
        static readonly DisplayTextHelper instance = new DisplayTextHelper();
        public static DisplayTextHelper Instance { get { return instance; } }

        /// <summary>
        /// "Sum=1500": the summary's kind and its value in the column's display format. A count is shown as a plain
        /// number, since the column's format is for its values, not for how many there are.
        /// </summary>
        public string GetTotalSummaryString(string displayFormat, GridColumnSummary summary, object value) {
            string text = summary.Type == SummaryType.Count || string.IsNullOrEmpty(displayFormat)
                ? Convert.ToString(value, CultureInfo.CurrentCulture)
                : string.Format(CultureInfo.CurrentCulture, displayFormat, value);
            return summary.Type + "=" + text;
        }
    }
}
