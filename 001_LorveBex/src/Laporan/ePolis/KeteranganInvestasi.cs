/*
 * Builds a one-page investment-allocation PDF for a policy entirely inside the constructor, so
 * creating an instance is what produces and hands off the file. The car.jpg image goes at the top
 * left, followed by a centered title and the policy number. Below them come a fund list with a
 * percentage column, the main premium with a year-by-year allocation table, and the top-up premium
 * with its own one-row table. All text goes through one reused PdfTextElement whose font and
 * alignment are reassigned along the way, and every position is a fixed coordinate rather than a
 * flowing layout. The finished document is written to memory and passed to the platform ISave
 * service as KeteranganInvestasi.pdf.
 */
using LorveBex.Utils;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;

namespace Laporan.ePolis
{
    /// <summary>
    /// Has no fields and no members besides the constructor, so an instance exists only for the
    /// side effect of generating and saving the PDF.
    /// </summary>
    public class KeteranganInvestasi
    {
        /// <summary>
        /// polis_no, premi and premi_top_up are inserted into their text lines exactly as given,
        /// with no formatting or checks; a null value leaves its line ending at the label, since C#
        /// string concatenation treats null as empty.
        /// </summary>
        public KeteranganInvestasi(string polis_no,string premi,string premi_top_up)
        {
            PdfDocument document = new PdfDocument();
            // Define page size
            document.PageSettings.Size = new SizeF(1220, 2100);
            // With 140 on every side of the 1220 by 2100 page, drawing coordinates are measured
            // from the client area's top-left corner, and page.GetClientSize() reports that
            // smaller area, 1220 - 280 = 940 wide.
            document.PageSettings.SetMargins(140);
            PdfPage page = document.Pages.Add();
            PdfGraphics graphics = page.Graphics;
            PdfBrush solidBrush = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
            PdfFont boldFont = new PdfStandardFont(PdfFontFamily.Helvetica, 12f, PdfFontStyle.Bold);
            PdfFont bodyFont = new PdfStandardFont(PdfFontFamily.Helvetica, 12f);

            // The pen is built from a white brush, but its colour is then set to black, so the
            // table borders drawn with it come out black.
            PdfPen pen = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.White));
            pen.Color = Syncfusion.Drawing.Color.Black;

            //Create a string format to set the vertical alignment of text to middle.
            PdfStringFormat format = new PdfStringFormat(PdfTextAlignment.Center);
            format.LineAlignment = PdfVerticalAlignment.Middle;
            PdfStringFormat formatRight = new PdfStringFormat(PdfTextAlignment.Right);
            formatRight.LineAlignment = PdfVerticalAlignment.Middle;
            // This single element draws all text on the page, and its Font, Text and StringFormat
            // persist between Draw calls, so each draw uses whatever was last assigned. It holds
            // the same format object, so later StringFormat.Alignment and LineAlignment
            // assignments change format itself.
            PdfTextElement textElement = new PdfTextElement() { Brush = solidBrush, StringFormat = format, Font = bodyFont };
            PdfTextElement textElementRight = new PdfTextElement() { Brush = solidBrush, StringFormat = formatRight, Font = bodyFont };

            // The image is fetched through the platform ILoadAsset service and copied into a
            // MemoryStream, and PdfImage.FromStream reads it from there; it fills a 296 by 110
            // area at the client origin.
            Stream imageStream = DependencyService.Get<ILoadAsset>().LoadStream("car.jpg");
            MemoryStream memory = new MemoryStream();
            imageStream.CopyTo(memory);
            graphics.DrawImage(PdfImage.FromStream(memory), new RectangleF(0,0,296,110));

            // The title is drawn before any alignment change, so it still uses the centered,
            // middle format across the full client width, in a 48-high band starting at 87 + 10 =
            // 97.
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            textElement.Text = "KETERANGAN INVESTASI";
            textElement.Draw(page, new RectangleF(0, 87 + (1 * 10), page.GetClientSize().Width, 48));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Bold);
            // From here on the shared format is left and top aligned, so each following box places
            // its text at the box's top-left corner, and the box's y value is where the line
            // begins.
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "No. Polis : " + polis_no;
            textElement.Draw(page, new RectangleF(0, 187 , page.GetClientSize().Width, 48));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Bold);
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "Alokasi Dana Investasi Awal";
            // The fund list uses two columns: names start at x 0, and the values sit in boxes from
            // x 300 to the right edge, under the Persentase header. Rows step down 30 units each:
            // 277, 307, 337, 367.
            textElement.Draw(page, new RectangleF(0, 247, page.GetClientSize().Width, 120));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Bold);
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "Persentase";
            textElement.Draw(page, new RectangleF(300, 247, page.GetClientSize().Width, 120));

            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "GalriDor Pro-Safe";
            textElement.Draw(page, new RectangleF(0, 277, page.GetClientSize().Width, 120));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            // The percentage values are right-aligned within their box, which starts at 300 and
            // ends at the client area's right edge.
            textElement.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "";
            textElement.Draw(page, new RectangleF(300, 277, page.GetClientSize().Width - 300, 120));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "GalriDor Pro-Fixed";
            textElement.Draw(page, new RectangleF(0, 307, page.GetClientSize().Width, 120));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "";
            textElement.Draw(page, new RectangleF(300, 307, page.GetClientSize().Width - 300, 120));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "GalriDor Pro-Mixed";
            textElement.Draw(page, new RectangleF(0, 337, page.GetClientSize().Width, 120));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "100 %";
            textElement.Draw(page, new RectangleF(300, 337, page.GetClientSize().Width - 300, 120));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "GalriDor Pro-Flexy";
            textElement.Draw(page, new RectangleF(0, 367, page.GetClientSize().Width, 120));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "";
            textElement.Draw(page, new RectangleF(300, 367, page.GetClientSize().Width - 300, 120));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // This sits 60 below the last fund row at 367, and the same 60 gap separates it from
            // the table header at 487.
            textElement.Text = "Premi Utama : Rp. " + premi;
            textElement.Draw(page, new RectangleF(0, 427, page.GetClientSize().Width, 120));

            // The main-premium table has three columns of 100 by 30 bordered cells at x 0, 100 and
            // 200, with the header row at y 487. Each later row is 30 lower: year 1 at 517, year 2
            // at 547, on to the 6>> row at 667, so the rows abut. Each cell's border is drawn
            // first, then its text is laid over it, still using the 28-point regular font and
            // left/top alignment set for the premium line.
            graphics.DrawRectangle(pen, 0, 487, 100, 30);
            textElement.Text = "Tahun ke-";
            textElement.Draw(page, new RectangleF(0, 487, 200, 40));
            graphics.DrawRectangle(pen, 100, 487, 100, 30);
            textElement.Text = "Alokasi Dana Investasi";
            textElement.Draw(page, new RectangleF(100, 487, 100, 40));
            graphics.DrawRectangle(pen, 200, 487, 100, 30);
            textElement.Text = "Alokasi Biaya Akuisisi";
            textElement.Draw(page, new RectangleF(200, 487, 100, 40));
            graphics.DrawRectangle(pen, 0, 517, 100, 30);
            textElement.Text = "1";
            textElement.Draw(page, new RectangleF(0, 517, 200, 40));
            graphics.DrawRectangle(pen, 100, 517, 100, 30);
            textElement.Text = "40 %";
            textElement.Draw(page, new RectangleF(100, 517, 100, 40));
            graphics.DrawRectangle(pen, 200, 517, 100, 30);
            textElement.Text = "60 %";
            textElement.Draw(page, new RectangleF(200, 517, 100, 40));
            graphics.DrawRectangle(pen, 0, 547, 100, 30);
            textElement.Text = "2";
            textElement.Draw(page, new RectangleF(0, 547, 200, 40));
            graphics.DrawRectangle(pen, 100, 547, 100, 30);
            textElement.Text = "75 %";
            textElement.Draw(page, new RectangleF(100, 547, 100, 40));
            graphics.DrawRectangle(pen, 200, 547, 100, 30);
            textElement.Text = "25 %";
            textElement.Draw(page, new RectangleF(200, 547, 100, 40));
            graphics.DrawRectangle(pen, 0, 577, 100, 30);
            textElement.Text = "3";
            textElement.Draw(page, new RectangleF(0, 577, 200, 40));
            graphics.DrawRectangle(pen, 100, 577, 100, 30);
            textElement.Text = "90 %";
            textElement.Draw(page, new RectangleF(100, 577, 100, 40));
            graphics.DrawRectangle(pen, 200, 577, 100, 30);
            textElement.Text = "10 %";
            textElement.Draw(page, new RectangleF(200, 577, 100, 40));
            graphics.DrawRectangle(pen, 0, 607, 100, 30);
            textElement.Text = "4";
            textElement.Draw(page, new RectangleF(0, 607, 200, 40));
            graphics.DrawRectangle(pen, 100, 607, 100, 30);
            textElement.Text = "95 %";
            textElement.Draw(page, new RectangleF(100, 607, 100, 40));
            graphics.DrawRectangle(pen, 200, 607, 100, 30);
            textElement.Text = "5 %";
            textElement.Draw(page, new RectangleF(200, 607, 100, 40));
            graphics.DrawRectangle(pen, 0, 637, 100, 30);
            textElement.Text = "5";
            textElement.Draw(page, new RectangleF(0, 637, 200, 40));
            graphics.DrawRectangle(pen, 100, 637, 100, 30);
            textElement.Text = "95 %";
            textElement.Draw(page, new RectangleF(100, 637, 100, 40));
            graphics.DrawRectangle(pen, 200, 637, 100, 30);
            textElement.Text = "5 %";
            textElement.Draw(page, new RectangleF(200, 637, 100, 40));
            graphics.DrawRectangle(pen, 0, 667, 100, 30);
            // 6>> labels the row that applies from year 6 onward, as the note drawn under the
            // table states.
            textElement.Text = "6>>";
            textElement.Draw(page, new RectangleF(0, 667, 200, 40));
            graphics.DrawRectangle(pen, 100, 667, 100, 30);
            textElement.Text = "100 %";
            textElement.Draw(page, new RectangleF(100, 667, 100, 40));
            graphics.DrawRectangle(pen, 200, 667, 100, 30);
            textElement.Text = "0 %";
            textElement.Draw(page, new RectangleF(200, 667, 100, 40));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "Keterangan 6>> : 6 dan seterusnya.";
            // The note starts at 697, exactly where the last row ends (667 + 30).
            textElement.Draw(page, new RectangleF(0, 697, page.GetClientSize().Width, 120));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "Premi Top Up : Rp. " + premi_top_up;
            // This follows the note by 60 (697 to 757), and its table header follows by another 60
            // at 817, the same spacing used around the main-premium line.
            textElement.Draw(page, new RectangleF(0, 757, page.GetClientSize().Width, 120));

            // The top-up table repeats the same three-column cell layout from y 817, with a single
            // data row at 847. That row is labelled 1>>, so its 95 % / 5 % split applies from year
            // 1 onward.
            graphics.DrawRectangle(pen, 0, 817, 100, 30);
            textElement.Text = "Tahun ke-";
            textElement.Draw(page, new RectangleF(0, 817, 200, 40));
            graphics.DrawRectangle(pen, 100, 817, 100, 30);
            textElement.Text = "Alokasi Dana Investasi";
            textElement.Draw(page, new RectangleF(100, 817, 100, 40));
            graphics.DrawRectangle(pen, 200, 817, 100, 30);
            textElement.Text = "Alokasi Biaya Akuisisi";
            textElement.Draw(page, new RectangleF(200, 817, 100, 40));
            graphics.DrawRectangle(pen, 0, 847, 100, 30);
            textElement.Text = "1>>";
            textElement.Draw(page, new RectangleF(0, 847, 200, 40));
            graphics.DrawRectangle(pen, 100, 847, 100, 30);
            textElement.Text = "95 %";
            textElement.Draw(page, new RectangleF(100, 847, 100, 40));
            graphics.DrawRectangle(pen, 200, 847, 100, 30);
            textElement.Text = "5 %";
            textElement.Draw(page, new RectangleF(200, 847, 100, 40));

            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "Keterangan 1>> : 1 dan seterusnya.";
            // The note is placed at 877, right under the single row's bottom edge (847 + 30).
            textElement.Draw(page, new RectangleF(0, 877, page.GetClientSize().Width, 120));

            // The document is saved into the memory stream before Close(true) releases it. The
            // filled stream is then handed to the platform ISave service with the file name
            // KeteranganInvestasi.pdf and the PDF MIME type.
            MemoryStream stream = new MemoryStream();
            document.Save(stream);
            document.Close(true);
            DependencyService.Get<ISave>().Save("KeteranganInvestasi.pdf", "application/pdf", stream);
        }
    }
}
