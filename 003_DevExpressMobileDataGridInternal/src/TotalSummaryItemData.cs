/*
 * Holds the display text for one total summary and recomputes it asynchronously each time the
 * summary's SummaryValue changes. This continues until UnsubscribeEvents marks the object
 * disconnected.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class TotalSummaryItemData : NotificationObject {
        int version;
        bool disconnected;
        /// <summary>
        /// Starts as a single space and keeps its last value when a computation fails or yields
        /// null.
        /// </summary>
        string summaryText = " ";
        public TotalSummaryItemData(GridColumnSummary summary, string displayFormat) {
            Summary = summary;
            DisplayFormat = displayFormat;
            Summary.PropertyChanged += OnSummaryPropertyChanged;
            CalculateSummary();
        }
        public string SummaryText {
            get { return summaryText; }
            set {
                if(summaryText != value) {
                    summaryText = value;
                    OnPropertyChanged("SummaryText");
                }
            }
        }
        GridColumnSummary Summary { get; set; }
        string DisplayFormat { get; set; }
        
        internal void UnsubscribeEvents() {
            Summary.PropertyChanged -= OnSummaryPropertyChanged;
            disconnected = true;
        }
        void OnSummaryPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if(e.PropertyName == "SummaryValue")
                CalculateSummary();
        }
        async void CalculateSummary() {
            // Each run bumps the version, and a run whose captured version is lower once its await
            // returns drops its result. For example, if runs 1 and 2 overlap and run 1 finishes
            // last, 1 < 2, so run 1 is ignored.
            Interlocked.Add(ref version, 1);
            int currentVersion = version;
            if (disconnected) return;
            // Cancellation ends the run. Any other exception is swallowed, which leaves the result
            // null, so the text stays as it is.
            object summaryResult = null;
            try {
                summaryResult = await Summary.GetSummaryValueAsync();
            }
            catch (TaskCanceledException) {
                return;
            }
            catch { }
            if (disconnected) return;
            if (currentVersion < version) return;
            ActionDispatcher.BackgroudDispatcher.Equeue(() => {
                if (summaryResult != null)
                    SummaryText = DisplayTextHelper.Instance.GetTotalSummaryString(DisplayFormat, Summary, summaryResult);
            });
        }
    }
}
