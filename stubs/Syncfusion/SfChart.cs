// Stands in for the Syncfusion chart control for Xamarin.Forms (Syncfusion.Xamarin.SfChart), namespace
// Syncfusion.SfChart.XForms: a chart view holding its axes and series of data points, which it can save as a picture.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Stubs.Device;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class ChartDataPoint
    {
        public ChartDataPoint(object xValue, double yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }

        /// <summary>
        /// Internal and read-only here; in Syncfusion's ChartDataPoint, XValue and YValue are
        /// public settable properties.
        /// </summary>
        internal object XValue { get; }

        internal double YValue { get; }
    }

    public abstract class ChartAxis { }

    public abstract class RangeAxisBase : ChartAxis { }

    public class NumericalAxis : RangeAxisBase { }

    public abstract class ChartSeries
    {
        public IEnumerable ItemsSource { get; set; }
    }

    public class ColumnSeries : ChartSeries { }

    public class ChartSeriesCollection : ObservableCollection<ChartSeries> { }

    public class SfChart : View
    {
        public ChartAxis PrimaryAxis { get; set; }

        public RangeAxisBase SecondaryAxis { get; set; }

        public ChartSeriesCollection Series { get; } = new ChartSeriesCollection();

        /// <summary>Draws the column series (one colour each, side by side per category, on a zero-based value axis) into a
        /// picture of the view's size and saves it in the pictures folder under the file name (format by extension).</summary>
        public void SaveAsImage(string filename)
        {
            int width = Width > 0 ? (int)Width : 640, height = Height > 0 ? (int)Height : 480, pad = 20;
            // Only ChartDataPoint items are drawn, every series as columns, with no titles, labels
            // or axis settings, unlike Syncfusion, which saves the chart as it is rendered.
            var series = Series.Select(s => s.ItemsSource?.OfType<ChartDataPoint>().ToList()).Where(p => p != null).ToList();
            int categories = series.Count == 0 ? 0 : series.Max(p => p.Count);
            double max = series.SelectMany(p => p).Select(p => p.YValue).DefaultIfEmpty(0).Max();
            Rgba32[] colours = { new Rgba32(27, 161, 226), new Rgba32(160, 80, 0), new Rgba32(51, 153, 51), new Rgba32(229, 20, 0) };
            using (var image = new Image<Rgba32>(width, height, new Rgba32(255, 255, 255)))
            {
                void Fill(int x0, int y0, int x1, int y1, Rgba32 colour)
                {
                    for (int y = Math.Max(0, y0); y < Math.Min(height, y1); y++)
                        for (int x = Math.Max(0, x0); x < Math.Min(width, x1); x++)
                            image[x, y] = colour;
                }
                int plotWidth = width - 2 * pad, plotHeight = height - 2 * pad;
                for (int c = 0; c < categories && max > 0; c++)
                    for (int s = 0; s < series.Count; s++)
                    {
                        if (c >= series[s].Count || series[s][c].YValue <= 0)
                            continue;
                        double slot = (double)plotWidth / categories, bar = slot * 0.8 / series.Count;
                        int left = pad + (int)(c * slot + slot * 0.1 + s * bar);
                        int top = height - pad - (int)(series[s][c].YValue / max * plotHeight);
                        Fill(left, top, left + Math.Max(1, (int)bar - 1), height - pad, colours[s % colours.Length]);
                    }
                var black = new Rgba32(0, 0, 0);
                Fill(pad, height - pad, width - pad, height - pad + 1, black);
                Fill(pad, pad, pad + 1, height - pad, black);
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                if (string.IsNullOrEmpty(folder))
                    folder = Path.GetTempPath();
                Directory.CreateDirectory(folder);
                var path = Path.Combine(folder, filename);
                image.Save(path);
                DeviceOutput.Print("[saved-file] " + path);
            }
        }
    }
}
