/*
 * Renders a premium illustration table for a monthly premium and an entry age onto one PDF page,
 * then saves it through the ISave service. The constructor first derives nilaiTunaiAwal as five
 * years of premium and writes the header text. It then draws a two-row column header and 74 data
 * rows, each cell as a black rectangle with centred or right-aligned text placed inside it. Every
 * amount is formatted with "n0", and its commas are replaced by dots, which turns comma group
 * separators into dots. The output file name is built from the formatted premium.
 */
using System;
using System.IO;
using LorveBex.Utils;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Xamarin.Forms;

namespace Lampiran
{
    /// <summary>
    /// All work happens in the constructor. The code treats Premi as a monthly amount: it is
    /// printed with "/Bulan" and multiplied by 12 for the yearly column.
    /// </summary>
    public class Premi
    {
        public Premi(int Premi, int Umur)
        {
            // Worked example: Premi 500000 gives 500000*12*5 = 30,000,000. The product is formed
            // in int arithmetic before the decimal cast, so it holds only while Premi*60 fits in
            // an int.
            decimal nilaiTunaiAwal = (decimal) (Premi*12*5);
            PdfDocument doc = new PdfDocument();
            doc.PageSettings.Size = new Syncfusion.Drawing.SizeF(1220, 1800);
            // The page is 1220 by 1800 with margins of 70 left and right and 90 top and bottom,
            // which leaves a client area of 1080 by 1620 for the table.
            doc.PageSettings.SetMargins(70, 90, 70, 90);
            PdfPage page = doc.Pages.Add();
            PdfGraphics g = page.Graphics;
            PdfBrush brush = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
            PdfFont fontB12 = new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Bold);
            PdfFont fontN12 = new PdfStandardFont(PdfFontFamily.Helvetica, 12);
            // The header lines sit at y 0, 20, 40 and 60. Their x offsets are set by hand so that
            // several strings share one line side by side.
            g.DrawString("Ilustrasi Manfaat GalriDor Pro - Mixed 100% ", fontB12, brush, new Syncfusion.Drawing.RectangleF(0, 0, page.GetClientSize().Width, 100));
            g.DrawString("Disajikan Untuk :", fontN12, brush, new Syncfusion.Drawing.RectangleF(250, 0, page.GetClientSize().Width, 100));
            
            g.DrawString("Pembayaran Premi ", fontN12, brush, new Syncfusion.Drawing.RectangleF(0, 20, page.GetClientSize().Width, 100));
            // Worked example: 500000 formats as "500,000" and is shown as "Rp. 500.000/Bulan" when
            // the culture groups digits with commas.
            g.DrawString("Rp. " + Premi.ToString("n0").Replace(",", ".") + "/Bulan ", fontB12, brush, new Syncfusion.Drawing.RectangleF(108, 20, page.GetClientSize().Width, 100));
            g.DrawString("dan Mulai Masuk Usia Tertanggung : ", fontN12, brush, new Syncfusion.Drawing.RectangleF(215, 20, page.GetClientSize().Width, 100));
            g.DrawString(Umur + " Tahun", fontB12, brush, new Syncfusion.Drawing.RectangleF(415, 20, page.GetClientSize().Width, 100));
            
            g.DrawString("Biaya Asuransi Tahun Ke-1 Rp. 29.610", fontN12, brush, new Syncfusion.Drawing.RectangleF(0, 40, page.GetClientSize().Width, 100));
            g.DrawString("(Dalam Ribuan Rupiah)", fontN12, brush, new Syncfusion.Drawing.RectangleF(0, 60, page.GetClientSize().Width, 100));

            PdfPen pen = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.White));
            pen.Color = Syncfusion.Drawing.Color.Black;
            PdfStringFormat align = new PdfStringFormat(PdfTextAlignment.Center);
            PdfStringFormat alignright = new PdfStringFormat(PdfTextAlignment.Right);
            align.LineAlignment = PdfVerticalAlignment.Middle;
            alignright.LineAlignment = PdfVerticalAlignment.Middle;
            // texthead centres text for header cells and for the year and age columns, while
            // textcell right-aligns the amounts.
            PdfTextElement texthead = new PdfTextElement();
            texthead.Brush = brush;
            texthead.StringFormat = align;
            texthead.Font = fontN12;
            
            PdfTextElement textcell = new PdfTextElement();
            textcell.Brush = brush;
            textcell.StringFormat = alignright;
            textcell.Font = fontN12;
            // The first five columns span both header rows at a height of 40. The two value groups
            // each get a 20-high title row plus three subcolumns at y 100.
            g.DrawRectangle(pen, 0, 80, 60, 40);
            texthead.Text = "Tahun";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(0, 80, 60, 40));
            g.DrawRectangle(pen, 60, 80, 60, 40);
            texthead.Text = "Usia";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(60, 80, 60, 40));
            g.DrawRectangle(pen, 120, 80, 150, 40);
            texthead.Text = "Premi Pokok";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(120, 80, 150, 40));
            g.DrawRectangle(pen, 270, 80, 150, 40);
            texthead.Text = "Premi Top Up";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(270, 80, 150, 40));
            g.DrawRectangle(pen, 420, 80, 100, 40);
            texthead.Text = "Tahapan";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(420, 80, 100, 40));
            // The width 279 equals 3*93, so each group title covers its three subcolumns exactly:
            // 520+279 = 799 and 799+279 = 1078, which fits the 1080 client width.
            g.DrawRectangle(pen, 520, 80, 279, 20);
            texthead.Text = "Nilai Investasi (Nilai Tunai)";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(520, 80, 279, 20));
            g.DrawRectangle(pen, 799, 80, 279, 20);
            texthead.Text = "Total Manfaat Meninggal";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(799, 80, 279, 20));

            // These outlines redraw the lower half of each group, and the 93-wide subcolumn cells
            // follow.
            g.DrawRectangle(pen, 520, 100, 279, 20);
            g.DrawRectangle(pen, 799, 100, 279, 20);
            g.DrawRectangle(pen, 520, 100, 93, 20);
            texthead.Text = "Rendah (6%)";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(520, 100, 93, 20));
            g.DrawRectangle(pen, 613, 100, 93, 20);
            texthead.Text = "Sedang (14%)";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(613, 100, 93, 20));
            g.DrawRectangle(pen, 706, 100, 93, 20);
            texthead.Text = "Tinggi (20%)";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(706, 100, 93, 20));
            g.DrawRectangle(pen, 799, 100, 93, 20);
            texthead.Text = "Rendah (6%)";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(799, 100, 93, 20));
            g.DrawRectangle(pen, 892, 100, 93, 20);
            texthead.Text = "Sedang (14%)";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(892, 100, 93, 20));
            g.DrawRectangle(pen, 985, 100, 93, 20);
            texthead.Text = "Tinggi (20%)";
            texthead.Draw(page, new Syncfusion.Drawing.RectangleF(985, 100, 93, 20));

            // The table has 74 rows, each 20 high, starting at y 120. The last row (i = 73) starts
            // at y 1580 and ends at 1600, inside the 1620-point client height.
            for (int i = 0; i < 74; i++)
            {
                int y = 120 + i*20;
                g.DrawRectangle(pen, 0, y, 60, 20);
                texthead.Text = (i + 1).ToString();
                texthead.Draw(page, new Syncfusion.Drawing.RectangleF(0, y, 60, 20));
                g.DrawRectangle(pen, 60, y, 60, 20);
                // The year is 1-based and the age is Umur + i, so Umur 30 gives ages 30 through
                // 103 over the 74 rows.
                texthead.Text = (Umur + i).ToString();
                texthead.Draw(page, new Syncfusion.Drawing.RectangleF(60, y, 60, 20));
                g.DrawRectangle(pen, 120, y, 150, 20);
                // A yearly premium is shown only in the first five rows, which matches the
                // five-year total in nilaiTunaiAwal. Example: Premi 500000 prints 6.000.000.
                if (i < 5)
                    textcell.Text = (Premi*12).ToString("n0").Replace(",", ".");
                else
                    textcell.Text = "-";
                // Each text rectangle is narrower than its cell (145 of 150, 95 of 100, 89 of 93),
                // so right-aligned numbers keep a small gap from the right border.
                textcell.Draw(page, new Syncfusion.Drawing.RectangleF(120, y, 145, 20));

                g.DrawRectangle(pen, 270, y, 150, 20);
                textcell.Text = "-";
                textcell.Draw(page, new Syncfusion.Drawing.RectangleF(270, y, 145, 20));
                g.DrawRectangle(pen, 420, y, 100, 20);
                textcell.Text = "-";
                textcell.Draw(page, new Syncfusion.Drawing.RectangleF(420, y, 95, 20));

                g.DrawRectangle(pen, 520, y, 93, 20);
                // Each of the three investment-value columns prints 0 on every row.
                textcell.Text = "0";
                textcell.Draw(page, new Syncfusion.Drawing.RectangleF(520, y, 89, 20));

                g.DrawRectangle(pen, 613, y, 93, 20);
                textcell.Text = "0";
                textcell.Draw(page, new Syncfusion.Drawing.RectangleF(613, y, 89, 20));

                g.DrawRectangle(pen, 706, y, 93, 20);
                textcell.Text = "0";
                textcell.Draw(page, new Syncfusion.Drawing.RectangleF(706, y, 89, 20));

                g.DrawRectangle(pen, 799, y, 93, 20);
                // All three death-benefit columns show the same nilaiTunaiAwal on every row, for
                // example 30.000.000 for Premi 500000.
                textcell.Text = nilaiTunaiAwal.ToString("n0").Replace(",", ".");
                textcell.Draw(page, new Syncfusion.Drawing.RectangleF(799, y, 89, 20));
                
                
                g.DrawRectangle(pen, 892, y, 93, 20);
                textcell.Text = nilaiTunaiAwal.ToString("n0").Replace(",", ".");
                textcell.Draw(page, new Syncfusion.Drawing.RectangleF(892, y, 89, 20));
                
                
                g.DrawRectangle(pen, 985, y, 93, 20);
                textcell.Text = nilaiTunaiAwal.ToString("n0").Replace(",", ".");
                textcell.Draw(page, new Syncfusion.Drawing.RectangleF(985, y, 89, 20));
            }
            MemoryStream stream = new MemoryStream();
            // The document is saved into the stream before Close(true) releases it, and the stream
            // is then handed to ISave.
            doc.Save(stream);
            doc.Close(true);
            // The file name keeps only the formatted premium up to its first dot. Examples: 500000
            // becomes "500.000" and gives "Premi500.pdf", while 1500000 gives "Premi1.pdf".
            DependencyService.Get<ISave>().Save("Premi"+ Premi.ToString("n0").Replace(",", ".").Split('.')[0] + ".pdf", "application/pdf", stream);
        }
    }
}
