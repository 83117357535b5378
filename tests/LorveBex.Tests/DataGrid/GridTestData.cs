/*
 * Builds the shared fixtures for the grid tests: a list of Policy rows, three columns laid out for
 * a given width, a reader for a data cell's label text, a polling wait for results the grid
 * computes in the background, and a minimal Android platform for Xamarin.Forms. Policies and
 * Columns are independent, and tests hand both to the grid's controllers and providers.
 * UseAndroidPlatform must run before any code that needs Device.PlatformServices, and it installs
 * the platform only when none is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace LorveBex.Tests.DataGrid {
    /// <summary>
    /// Immutable row item; the grid reads its three properties through the field names the columns
    /// use.
    /// </summary>
    public class Policy {
        public Policy(string number, string city, int premium) {
            Number = number;
            City = city;
            Premium = premium;
        }
        public string Number { get; }
        public string City { get; }
        public int Premium { get; }
    }

    /// <summary>Rows and columns the grid tests share.</summary>
    static class GridTestData {
        /// <summary>POL-001..POL-n, premiums 100, 200, ..., cities alternating Jakarta/Bandung.</summary>
        public static ObservableCollection<Policy> Policies(int count) {
            var list = new ObservableCollection<Policy>();
            for(int i = 1; i <= count; i++)
                list.Add(new Policy("POL-" + i.ToString("000"), i % 2 == 1 ? "Jakarta" : "Bandung", i * 100));
            return list;
        }

        /// <summary>Number 100 wide, City sharing the rest, Premium 100 wide, laid out in width.</summary>
        public static List<GridColumn> Columns(double width) {
            var columns = new List<GridColumn> {
                new GridColumn("Number") { Width = 100 },
                new GridColumn("City"),
                new GridColumn("Premium") { Width = 100 }
            };
            // Fixes the widths in place; at width 360 the tests expect City to get 160, which puts
            // the columns at x 0, 100 and 260.
            ColumnsLayoutCalculator.CalculateColumnsWidth(columns, width);
            return columns;
        }

        public static string CellText(VirtualRowContainer row, int cellIndex) {
            // Expects the cell at cellIndex to be a CellView whose editor is a Label; any other
            // cell makes one of the casts throw.
            return ((Label)((CellView)row.Children[cellIndex]).Editor).Text;
        }

        /// <summary>Waits until condition holds (results computed in the background), at most 10 s.</summary>
        public static async Task WaitUntil(Func<bool> condition) {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while(!condition() && DateTime.UtcNow < deadline)
                await Task.Delay(10);
            // Evaluates the condition once more after the loop, so a condition that turns true
            // right at the deadline still passes.
            Assert.True(condition(), "timed out");
        }

        /// <summary>Forms' platform, as far as the grid's Forms calls need one: Android, calls already on the UI thread.</summary>
        public static void UseAndroidPlatform() {
            // Reading the property can throw InvalidOperationException when nothing is set; that
            // case falls through to installing the platform, while a platform that is already set
            // is kept.
            try {
                if(Device.PlatformServices != null)
                    return;
            } catch(InvalidOperationException) {
            }
            Device.PlatformServices = new AndroidPlatform();
        }

        /// <summary>
        /// Does no marshalling: IsInvokeRequired is false and BeginInvokeOnMainThread runs the
        /// action at once, so grid updates finish before the calling test continues. Services the
        /// grid tests do not use throw NotSupportedException, and native sizes come back empty.
        /// </summary>
        class AndroidPlatform : IPlatformServices {
            public bool IsInvokeRequired { get { return false; } }
            public string RuntimePlatform { get { return Device.Android; } }
            public OSAppTheme RequestedTheme { get { return OSAppTheme.Light; } }
            public void BeginInvokeOnMainThread(Action action) { action(); }
            public Ticker CreateTicker() { throw new NotSupportedException(); }
            public System.Reflection.Assembly[] GetAssemblies() { return AppDomain.CurrentDomain.GetAssemblies(); }
            public string GetHash(string input) { throw new NotSupportedException(); }
            public string GetMD5Hash(string input) { throw new NotSupportedException(); }
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) { throw new NotSupportedException(); }
            public Color GetNamedColor(string name) { return Color.Default; }
            public Task<System.IO.Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) { throw new NotSupportedException(); }
            public IIsolatedStorageFile GetUserStoreForApplication() { throw new NotSupportedException(); }
            public void OpenUriAction(Uri uri) { throw new NotSupportedException(); }
            public void StartTimer(TimeSpan interval, Func<bool> callback) { throw new NotSupportedException(); }
            public void QuitApplication() { }
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) { return new SizeRequest(); }
        }
    }
}
