/*
 * Builds a one-page PDF statement form from the policy holder name in TableDaftar and passes it to
 * the platform's ISave service. Everything happens inside the constructor, so the object keeps no
 * state. The page gets a title, two numbered clauses, today's date, a signature block with the
 * name, a logo loaded through DependencyService, and a rotated translucent "PROPOSAL" watermark. A
 * single PdfTextElement is reused for every text block, so each font or alignment change carries
 * over to every later draw, and the order of the steps matters.
 */
using System;
using System.Collections.Generic;
using Syncfusion.Pdf.Graphics;
using LorveBex.Utils;
using Xamarin.Forms;
using LorveBex.Utils.Tables;
using System.IO;

namespace Lampiran
{
    public class SuratPernyataan
    {

        public SuratPernyataan(TableDaftar TblDaftar)
        {
            string pOLISNAMA = TblDaftar.POLISNAMA;

            // SetMargins(140) puts a 140-point margin on every side, so the client area is 1220 -
            // 280 = 940 points wide. All of the coordinates below are measured inside that area.
            Syncfusion.Pdf.PdfDocument doc = new Syncfusion.Pdf.PdfDocument() { PageSettings = { Size = new Syncfusion.Drawing.SizeF(1220, 2100) } };

            doc.PageSettings.SetMargins(140);

            Syncfusion.Pdf.PdfPage page = doc.Pages.Add();
            Syncfusion.Pdf.Graphics.PdfGraphics g = page.Graphics;



            PdfBrush brush = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
            PdfFont fontHeader = new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Bold);
            PdfFont fontRegular = new PdfStandardFont(PdfFontFamily.Helvetica, 12);

            // The pen starts with a white brush, but its colour is then set to black, so the
            // signature lines are drawn in black.
            PdfPen pen = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.White));
            pen.Color = Syncfusion.Drawing.Color.Black;




            PdfStringFormat formatHeader = new PdfStringFormat(Syncfusion.Pdf.Graphics.PdfTextAlignment.Center);
            formatHeader.LineAlignment = Syncfusion.Pdf.Graphics.PdfVerticalAlignment.Middle;

            PdfStringFormat formatTgl = new PdfStringFormat(Syncfusion.Pdf.Graphics.PdfTextAlignment.Right);
            formatTgl.LineAlignment = Syncfusion.Pdf.Graphics.PdfVerticalAlignment.Middle;

            // The element holds formatHeader itself, so the alignment changes made later through
            // element.StringFormat also change formatHeader.
            Syncfusion.Pdf.Graphics.PdfTextElement element = new Syncfusion.Pdf.Graphics.PdfTextElement()
            { Brush = brush, StringFormat = formatHeader, Font = fontRegular };

            Syncfusion.Pdf.Graphics.PdfTextElement elementTgl = new Syncfusion.Pdf.Graphics.PdfTextElement();
            elementTgl.Brush = brush;
            elementTgl.StringFormat = formatTgl;
            elementTgl.Font = fontRegular;


            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);

            element.Text = "SURAT PERNYATAAN";
            // The title is centred across the full 940-point width in a band 48 points tall that
            // starts at y 260.
            element.Draw(page, new Syncfusion.Drawing.RectangleF(0, 260, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28);
            // From here on, text is left- and top-aligned until the alignment is changed again.
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;


            element.Text = "Kepada saya telah dijelaskan mengenai prinsip kerja asuransi GalriDor Pro berikut Ringkasan Manfaat, biaya-biaya yang dikenakan serta Laporan Transaksi dan Investasi.";

            element.Draw(page, new Syncfusion.Drawing.RectangleF(0, 380, page.GetClientSize().Width, 120));

            element.Text = "Saya mengerti bahwa:";

            element.Draw(page, new Syncfusion.Drawing.RectangleF(0, 560, page.GetClientSize().Width, 120));

            element.Text = "1. ";

            // The item numbers sit at x 60, and their text starts at x 90 with a width of 940 - 90
            // = 850. Each item is 120 points below the one before it.
            element.Draw(page, new Syncfusion.Drawing.RectangleF(60, 660 + 0, 100, 100));

            // Justify stays in effect for every later draw, including the date, the brackets and
            // the caption, until the alignment is set back to Center.
            element.StringFormat.Alignment = PdfTextAlignment.Justify;
            element.Text = "Perhitungan Nilai Investasi yang ada di dalam proposal hanya merupakan ilustrasi dan bukan merupakan jaminan untuk mendatang serta bukan merupakan bagian dari Polis.";

            element.Draw(page, new Syncfusion.Drawing.RectangleF(90, 660 + 0, page.GetClientSize().Width - 90, 120));

            element.Text = "2. ";
            element.Draw(page, new Syncfusion.Drawing.RectangleF(60, 660 + 120, 100, 100));

            element.StringFormat.Alignment = PdfTextAlignment.Justify;
            element.Text = "Besarnya manfaat yang akan dibayarkan akan sangat bergantung pada perkembangan dari nilai investasi yang bisa berubah-ubah.";
            element.Draw(page, new Syncfusion.Drawing.RectangleF(90, 660 + 120, page.GetClientSize().Width - 90, 120));


            element.Text = "Dengan menandatangani Surat Pernyataan ini Saya menyatakan bahwa Saya telah mengerti serta menyetujui isi dari proposal tersebut.";

            element.Draw(page, new Syncfusion.Drawing.RectangleF(0, 980, page.GetClientSize().Width, 80));

            // The date is formatted with the current culture, so the month name follows the device
            // language.
            element.Text = DateTime.Now.ToString("dd MMMM yyyy");

            element.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1280, page.GetClientSize().Width, 40));

            // The line at y 1315 sits just above the bottom edge of the date box, which runs from
            // 1280 to 1320.
            g.DrawLine(pen, 0, 1315, 240, 1315);

            // The brackets at x 0 and x 370 enclose the name area, which runs from 10 to 370.
            element.Text = "(";
            element.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1580, page.GetClientSize().Width, 40));

            element.Text = ")";
            element.Draw(page, new Syncfusion.Drawing.RectangleF(370, 1580, page.GetClientSize().Width, 40));


            g.DrawLine(pen, 10, 1615, 360, 1615);
            element.Text = "Calon Pemegang Polis";
            element.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1620, page.GetClientSize().Width, 40));
            // Center alignment places the name in the middle of the 360-wide box, between the
            // brackets and above the line at y 1615.
            element.StringFormat.Alignment = PdfTextAlignment.Center;
            element.Text = pOLISNAMA;
            element.Draw(page, new Syncfusion.Drawing.RectangleF(10, 1580, 360, 40));



            // The logo stream comes from the platform's ILoadAsset implementation and is copied
            // into memory. It is drawn 296 points wide at the top right, starting at x 940 - 296 =
            // 644.
            Stream Logo = DependencyService.Get<ILoadAsset>().LoadStream("car.jpg");
            MemoryStream LogoStream = new MemoryStream();
            Logo.CopyTo(LogoStream);
            LogoStream.Position = 0;


            // PdfImage.FromStream reads the logo from this copied stream, whose position is set
            // back to the start after CopyTo.
            g.DrawImage(Syncfusion.Pdf.Graphics.PdfImage.FromStream(LogoStream), new Syncfusion.Drawing.RectangleF(page.GetClientSize().Width - 296, 0, 296, 110));

            PdfFont font = new PdfStandardFont(PdfFontFamily.Helvetica, 250, PdfFontStyle.Bold);

            // The transparency of 0.25 and the -60 degree rotation apply to the watermark drawn
            // after them. Its point (-1250, 700) is given in the rotated coordinates.
            g.Save();
            g.SetTransparency(0.25f);
            g.RotateTransform(-60);
            g.DrawString("PROPOSAL", font, Syncfusion.Pdf.Graphics.PdfPens.Black, Syncfusion.Pdf.Graphics.PdfBrushes.Black, new Syncfusion.Drawing.PointF(-1250, 700));

            MemoryStream stream = new MemoryStream();

            // The document is written into memory before it is closed. Close(true) releases the
            // document's resources.
            doc.Save(stream);

            doc.Close(true);

            // The platform's ISave implementation receives the file name, the PDF MIME type and
            // the stream.
            DependencyService.Get<ISave>().Save("Surat Pernyataan.pdf", "application/pdf", stream);

        }
    }
}
