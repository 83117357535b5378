/*
 * Builds a one-page PDF describing a policy's basic coverage benefit, entirely inside the
 * constructor, and passes it to the platform ISave service as ManfaatPertanggunganPokok.pdf. Page
 * setup, the car.jpg image and the single reused PdfTextElement follow the same pattern as
 * KeteranganInvestasi. Here, though, the alignment switches to left and top before the first draw,
 * so no text is centered. The headings sit at fixed y positions, while the two benefit paragraphs
 * and the closing asterisks are chained: each one starts at the bottom of the previous Draw's
 * layout result.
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
    public class ManfaatPertanggunganPokok
    {
        public ManfaatPertanggunganPokok(string polis_no)
        {
            PdfDocument document = new PdfDocument();
            // Define page size
            document.PageSettings.Size = new SizeF(1220, 2100);
            document.PageSettings.SetMargins(140);
            PdfPage page = document.Pages.Add();
            PdfGraphics graphics = page.Graphics;
            PdfBrush solidBrush = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
            PdfFont boldFont = new PdfStandardFont(PdfFontFamily.Helvetica, 12f, PdfFontStyle.Bold);
            PdfFont bodyFont = new PdfStandardFont(PdfFontFamily.Helvetica, 12f);

            PdfPen pen = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.White));
            pen.Color = Syncfusion.Drawing.Color.Black;

            //Create a string format to set the vertical alignment of text to middle.
            PdfStringFormat format = new PdfStringFormat(PdfTextAlignment.Center);
            format.LineAlignment = PdfVerticalAlignment.Middle;
            PdfStringFormat formatRight = new PdfStringFormat(PdfTextAlignment.Right);
            formatRight.LineAlignment = PdfVerticalAlignment.Middle;
            PdfTextElement textElement = new PdfTextElement() { Brush = solidBrush, StringFormat = format, Font = bodyFont };
            PdfTextElement textElementRight = new PdfTextElement() { Brush = solidBrush, StringFormat = formatRight, Font = bodyFont };

            Stream imageStream = DependencyService.Get<ILoadAsset>().LoadStream("car.jpg");
            MemoryStream memory = new MemoryStream();
            imageStream.CopyTo(memory);
            graphics.DrawImage(PdfImage.FromStream(memory), new RectangleF(0, 0, 296, 110));

            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Bold);
            // Setting the shared format to left/top before the first draw means every line,
            // headings included, starts at its box's top-left corner.
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "No. Polis : " + polis_no;
            // polis_no is appended as given; a null value leaves only the label.
            textElement.Draw(page, new RectangleF(0, 37, page.GetClientSize().Width, 48));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.Text = "Manfaat Pertanggungan Pokok";
            // The heading lines start at 87 + 10 = 97, then step down 30 to 127, then 60 to the
            // first paragraph at 187.
            textElement.Draw(page, new RectangleF(0, 87 + (1 * 10), page.GetClientSize().Width, 48));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.Text = "GalriDor Pro";
            textElement.Draw(page, new RectangleF(0, 127, page.GetClientSize().Width, 48));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "Jika Tertanggung tetap hidup sampai akhir Masa Pertanggungan pokok seperti yang tercantum dalam Polis maka Pemegang Polis akan menerima Nilai Dana Investasi.";
            // The layout result is kept because Draw wraps this long sentence over as many lines
            // as the client-width box needs, and its Bounds.Bottom shows where the next paragraph
            // can begin.
            PdfLayoutResult survivalResult = textElement.Draw(page, new RectangleF(0, 187, page.GetClientSize().Width, 120));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement.Text = "Jika Tertanggung meninggal dunia dalam Masa Pertanggungan Pokok maka Yang Ditunjuk akan menerima santunan meninggal sebesar Uang Pertanggungan pokok ditambah Nilai Dana Investasi. Pertanggungan selanjutnya menjadi gugur.";
            // This paragraph starts where the drawn survival paragraph ends, so the two do not
            // overlap however far the first one wraps.
            PdfLayoutResult deathResult = textElement.Draw(page, new RectangleF(0, survivalResult.Bounds.Bottom, page.GetClientSize().Width, 120));
            textElement.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            textElement.Text = "*******";
            // The asterisks close the text directly below the death-benefit paragraph, using that
            // draw's Bounds.Bottom in the same way.
            textElement.Draw(page, new RectangleF(0, deathResult.Bounds.Bottom, page.GetClientSize().Width, 120));

            // The document is written to memory before Close(true) releases it, and only then is
            // the stream passed to ISave.
            MemoryStream stream = new MemoryStream();
            document.Save(stream);
            document.Close(true);
            DependencyService.Get<ISave>().Save("ManfaatPertanggunganPokok.pdf", "application/pdf", stream);
        }
    }
}
