/*
 * Builds a one-page PDF from two bundled image assets and passes it to the platform save service;
 * DataModel separately holds three fixed twelve-month chart series. The constructor does all the
 * work in one pass: it sizes the page, copies each asset into a MemoryStream, and draws the first
 * image in the top-right corner and the second across the rest of the page. It then saves the
 * document into memory, closes it, and hands the bytes to ISave under a fixed file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LorveBex.Utils;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace Lampiran
{
    /// <summary>
    /// Creating an instance is what produces and saves the file, and the object keeps no state
    /// afterwards.
    /// </summary>
    public class GalriDorProGrafik
    {
        public GalriDorProGrafik(int Usia)
        {
            PdfDocument doc = new PdfDocument();
            // The page is 1220 by 2100 points, and the 20-point margins set next leave a client
            // area of 1180 by 2060, which both image rectangles are computed from.
            doc.PageSettings.Size = new Syncfusion.Drawing.SizeF(1220, 2100);
            doc.PageSettings.SetMargins(20);
            PdfPage page = doc.Pages.Add();
            PdfGraphics g = page.Graphics;
            PdfBrush brush = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);

            PdfFont fontB24 = new PdfStandardFont(PdfFontFamily.Helvetica, 20, PdfFontStyle.Bold);
            PdfFont fontN24 = new PdfStandardFont(PdfFontFamily.Helvetica, 20);
            
            PdfPen pen = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.White));
            pen.Color = Syncfusion.Drawing.Color.Black;
            PdfStringFormat align = new PdfStringFormat(PdfTextAlignment.Center);
            PdfStringFormat alignright = new PdfStringFormat(PdfTextAlignment.Right);
            align.LineAlignment = PdfVerticalAlignment.Middle;
            alignright.LineAlignment = PdfVerticalAlignment.Middle;
            PdfTextElement texthead = new PdfTextElement();
            texthead.Brush = brush;
            texthead.StringFormat = align;
            texthead.Font = fontN24;

            PdfTextElement textcell = new PdfTextElement();
            textcell.Brush = brush;
            textcell.StringFormat = alignright;
            textcell.Font = fontN24;

            // ILoadAsset is resolved through Xamarin.Forms DependencyService on each call, so a
            // platform implementation must be registered for this to return a service.
            Stream fs = DependencyService.Get<ILoadAsset>().LoadStream("car.jpg");
            MemoryStream s = new MemoryStream();
            // The asset bytes are copied into a MemoryStream, and the PDF image is built from that
            // in-memory copy.
            fs.CopyTo(s);

            // Worked example: client width 1180 minus 296 places the 296 by 110 image at x 884,
            // flush with the right edge at the top of the page.
            g.DrawImage(PdfImage.FromStream(s), new Syncfusion.Drawing.RectangleF(page.GetClientSize().Width - 296, 0, 296, 110));
            
            Stream fscar = DependencyService.Get<ILoadAsset>().LoadStream("grafik.jpg");

            // A new MemoryStream is created for the second asset so its bytes are not appended
            // after the first image's data.
            s = new MemoryStream();
            fscar.CopyTo(s);

            // With a client area of 1180 by 2060, this image is 1180 by 1920 starting at y 140,
            // which leaves a 30-point gap below the 110-high top image.
            g.DrawImage(PdfImage.FromStream(s), new Syncfusion.Drawing.RectangleF(0, 140, page.GetClientSize().Width, page.GetClientSize().Height - 140));

            MemoryStream memoryStream = new MemoryStream();
            // The document is saved into memory before Close(true) releases it, and the saved
            // bytes are then passed to ISave with the PDF MIME type.
            doc.Save(memoryStream);
            doc.Close(true);
            DependencyService.Get<ISave>().Save("Lampiran Grafik.pdf", "application/pdf", memoryStream);
        }
    }
    /// <summary>
    /// Holds three series, each with exactly twelve points labelled Jan to Dec in calendar order,
    /// so the series line up point by point on a shared category axis.
    /// </summary>
    public class DataModel
    {
        public List<ChartDataPoint> HighTemperature;
        public List<ChartDataPoint> LowTemperature;
        public List<ChartDataPoint> Precipitation;

        public DataModel()
        {
            this.HighTemperature = new List<ChartDataPoint>();
            this.HighTemperature.Add(new ChartDataPoint("Jan", 42));
            this.HighTemperature.Add(new ChartDataPoint("Feb", 44));
            this.HighTemperature.Add(new ChartDataPoint("Mar", 53));
            this.HighTemperature.Add(new ChartDataPoint("Apr", 64));
            this.HighTemperature.Add(new ChartDataPoint("May", 75));
            this.HighTemperature.Add(new ChartDataPoint("Jun", 83));
            this.HighTemperature.Add(new ChartDataPoint("Jul", 87));
            this.HighTemperature.Add(new ChartDataPoint("Aug", 84));
            this.HighTemperature.Add(new ChartDataPoint("Sep", 78));
            this.HighTemperature.Add(new ChartDataPoint("Oct", 67));
            this.HighTemperature.Add(new ChartDataPoint("Nov", 55));
            this.HighTemperature.Add(new ChartDataPoint("Dec", 45));

            this.LowTemperature = new List<ChartDataPoint>();
            this.LowTemperature.Add(new ChartDataPoint("Jan", 27));
            this.LowTemperature.Add(new ChartDataPoint("Feb", 28));
            this.LowTemperature.Add(new ChartDataPoint("Mar", 35));
            this.LowTemperature.Add(new ChartDataPoint("Apr", 44));
            this.LowTemperature.Add(new ChartDataPoint("May", 54));
            this.LowTemperature.Add(new ChartDataPoint("Jun", 63));
            this.LowTemperature.Add(new ChartDataPoint("Jul", 68));
            this.LowTemperature.Add(new ChartDataPoint("Aug", 66));
            this.LowTemperature.Add(new ChartDataPoint("Sep", 59));
            this.LowTemperature.Add(new ChartDataPoint("Oct", 48));
            this.LowTemperature.Add(new ChartDataPoint("Nov", 38));
            this.LowTemperature.Add(new ChartDataPoint("Dec", 29));


            // Unlike the whole-number temperature lists, this series holds fractional values.
            this.Precipitation = new List<ChartDataPoint>();
            this.Precipitation.Add(new ChartDataPoint("Jan", 3.03));
            this.Precipitation.Add(new ChartDataPoint("Feb", 2.48));
            this.Precipitation.Add(new ChartDataPoint("Mar", 3.23));
            this.Precipitation.Add(new ChartDataPoint("Apr", 3.15));
            this.Precipitation.Add(new ChartDataPoint("May", 4.13));
            this.Precipitation.Add(new ChartDataPoint("Jun", 3.23));
            this.Precipitation.Add(new ChartDataPoint("Jul", 4.13));
            this.Precipitation.Add(new ChartDataPoint("Aug", 4.88));
            this.Precipitation.Add(new ChartDataPoint("Sep", 3.82));
            this.Precipitation.Add(new ChartDataPoint("Oct", 3.07));
            this.Precipitation.Add(new ChartDataPoint("Nov", 2.83));
            this.Precipitation.Add(new ChartDataPoint("Dec", 2.8));
        }
    }
}
