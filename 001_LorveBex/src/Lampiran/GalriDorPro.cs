/*
 * Builds a one-page GalriDor Pro proposal PDF from a single TableDaftar record and passes the
 * bytes to a platform save service. All the work runs inside the constructor, top to bottom:
 * names, ages, gender and smoking tick boxes, fixed investment terms, and premium and sum assured
 * chosen by PREMI. It then adds a fixed fund allocation, a benefit paragraph, agent and signature
 * lines, a logo and a rotated watermark. One PdfTextElement is reused for nearly every string, so
 * each draw depends on the font, alignment and text set before it. The agent code is looked up in
 * the app's SQLite database, and the finished file goes out through DependencyService.
 */
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf;
using System.IO;
using LorveBex.Views;
using SQLite;

namespace Lampiran
{
    /// <summary>
    /// The class has no members besides its constructor, so creating an instance is what produces
    /// and saves the document.
    /// </summary>
    public class GalriDorPro
    {
        /// <summary>
        /// Expects a non-null record whose fields are printed as stored. The database connection,
        /// the asset loader and the save service are all used during construction, and nothing here
        /// catches their exceptions, so any failure propagates to the caller.
        /// </summary>
        public GalriDorPro(TableDaftar TblDaftar)
        {
            PdfDocument doc = new PdfDocument();
            // The page is 1220 by 2100 points with a 20 point margin on every side. The client
            // width used below is therefore 1180, and every rectangle is measured from the margin
            // corner, not the paper edge.
            doc.PageSettings.Size = new Syncfusion.Drawing.SizeF(1220, 2100);
            doc.PageSettings.SetMargins(20f);
            PdfPage page = doc.Pages.Add();
            PdfGraphics g = page.Graphics;
            PdfBrush brush = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
            PdfFont boldFont = new PdfStandardFont(PdfFontFamily.Helvetica, 20, PdfFontStyle.Bold);
            PdfFont font = new PdfStandardFont(PdfFontFamily.Helvetica, 20, PdfFontStyle.Regular);
            // This is the outline pen for the empty tick boxes. Its colour is set to black after
            // construction, so the outlines come out black.
            PdfPen pen = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.White));
            pen.Color = Syncfusion.Drawing.Color.Black;
            // This format object becomes text.StringFormat, and later lines change its Alignment
            // in place. Each alignment therefore carries over to every following draw until it is
            // set again.
            PdfStringFormat format = new PdfStringFormat(PdfTextAlignment.Center);
            format.LineAlignment = PdfVerticalAlignment.Middle;
            PdfStringFormat siginingInformationTextFormat = new PdfStringFormat(PdfTextAlignment.Right);
            siginingInformationTextFormat.LineAlignment = PdfVerticalAlignment.Middle;
            PdfTextElement text = new PdfTextElement();
            text.Brush = brush;
            text.StringFormat = format;
            text.Font = font;
            PdfTextElement kanan = new PdfTextElement();
            kanan.Brush = brush;
            kanan.StringFormat = siginingInformationTextFormat;
            kanan.Font = font;
            // The title is 32 point bold, centred both ways in a 48 point band at y 260 across the
            // client width. That puts it below the 110 point logo strip drawn near the end.
            text.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 32, PdfFontStyle.Bold);
            text.Text = "GalriDor Pro";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 260, page.GetClientSize().Width, 48));
            // From here on, text is top-left aligned. Each label is a single line at the top of a
            // client-wide rectangle, so only the rectangle's x and y affect where it lands.
            text.StringFormat.Alignment = PdfTextAlignment.Left;
            text.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            text.Font = boldFont;
            text.Text = "DATA NASABAH";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 320, page.GetClientSize().Width, 120));
            text.Font = font;
            text.Text = "Nama Pemegang Polis";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 400, page.GetClientSize().Width, 120));
            text.Text = "Nama Tertanggung";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 480, page.GetClientSize().Width, 120));

            // Colons at x 220 and values at x 230 form the second column of the two name rows.
            text.Text = ":";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(220, 400, page.GetClientSize().Width, 120));
            text.Text = ":";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(220, 480, page.GetClientSize().Width, 120));
            text.Text = TblDaftar.POLISNAMA;
            text.Draw(page, new Syncfusion.Drawing.RectangleF(230, 400, page.GetClientSize().Width, 120));
            text.Text = TblDaftar.TERTANGGUNGNAMA;
            text.Draw(page, new Syncfusion.Drawing.RectangleF(230, 480, page.GetClientSize().Width, 120));

            // Both birth dates are parsed with the current culture's date format. Only the Years
            // count from Age is printed, formatted "n0" so it has no decimals.
            DateTime dob = DateTime.Now;
            // Row 400 is the policy holder's (name, age, gender and smoking boxes) and row 480 the
            // insured's.
            DateTime.TryParse(TblDaftar.POLISTGLLAHIR, out dob);
            Age age = new Age(dob, DateTime.Today);
            int hasil = age.Years;
            text.Text = "Usia : " + hasil.ToString("n0") + " Tahun";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(600, 400, page.GetClientSize().Width, 120));
            // dob, age and hasil are reused for the insured, so the holder's values are
            // overwritten before the second age is drawn.
            DateTime.TryParse(TblDaftar.TERTANGGUNGTGLLAHIR, out dob);
            age = new Age(dob, DateTime.Today);
            hasil = age.Years;
            text.Text = "Usia : " + hasil.ToString("n0") + " Tahun";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(600, 480, page.GetClientSize().Width, 120));

            // Each person gets two 30 point boxes stacked 40 apart: the holder at y 400 and 440,
            // the insured at 480 and 520. A tick is a 10 point square offset 10 from the box
            // corner, which centres it, for example a tick at 810–820 inside the box at 800–830.
            g.DrawRectangle(pen, 800, 400, 30, 30);
            g.DrawRectangle(pen, 800, 440, 30, 30);
            // POLISJK 0 ticks the box beside "Pria" and 1 ticks the box beside "Wanita". Any other
            // value leaves both boxes empty.
            if (TblDaftar.POLISJK == 0)
            {
                PdfPen pen2 = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.Black));
                pen2.Color = Syncfusion.Drawing.Color.Black;
                g.DrawRectangle(pen2, 810, 410, 10, 10);
            }
            else if (TblDaftar.POLISJK == 1)
            {
                PdfPen pen2 = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.Black));
                pen2.Color = Syncfusion.Drawing.Color.Black;
                g.DrawRectangle(pen2, 810, 450, 10, 10);
            }

            g.DrawRectangle(pen, 800, 480, 30, 30);
            g.DrawRectangle(pen, 800, 520, 30, 30);
            // The same rule applies to TERTANGGUNGJK against the insured's boxes at y 480 and 520.
            if (TblDaftar.TERTANGGUNGJK == 0)
            {
                PdfPen pen2 = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.Black));
                pen2.Color = Syncfusion.Drawing.Color.Black;
                g.DrawRectangle(pen2, 810, 490, 10, 10);
            }
            else if (TblDaftar.TERTANGGUNGJK == 1)
            {
                PdfPen pen2 = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.Black));
                pen2.Color = Syncfusion.Drawing.Color.Black;
                g.DrawRectangle(pen2, 810, 530, 10, 10);
            }

            // The holder's smoking boxes sit at x 940. The upper box, beside "Merokok", is ticked
            // only when PERTANYAAN4 and POLISSAMADENGANTERTANGGUNG are both true. Every other
            // combination ticks the lower box at y 450, because both remaining branches draw
            // there. For example, PERTANYAAN4 true with the flag false ticks the lower box.
            g.DrawRectangle(pen, 940, 400, 30, 30);
            g.DrawRectangle(pen, 940, 440, 30, 30);
            if (TblDaftar.PERTANYAAN4 && TblDaftar.POLISSAMADENGANTERTANGGUNG)
            {
                PdfPen pen2 = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.Black));
                pen2.Color = Syncfusion.Drawing.Color.Black;
                g.DrawRectangle(pen2, 950, 410, 10, 10);
            }
            else if (!TblDaftar.PERTANYAAN4 && TblDaftar.POLISSAMADENGANTERTANGGUNG)
            {
                PdfPen pen2 = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.Black));
                pen2.Color = Syncfusion.Drawing.Color.Black;
                g.DrawRectangle(pen2, 950, 450, 10, 10);
            }
            else
            {
                PdfPen pen2 = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.Black));
                pen2.Color = Syncfusion.Drawing.Color.Black;
                g.DrawRectangle(pen2, 950, 450, 10, 10);
            }
            // The insured's smoking boxes follow PERTANYAAN4 alone: true ticks y 490 and false
            // ticks y 530, so exactly one of these two boxes is always ticked.
            g.DrawRectangle(pen, 940, 480, 30, 30);
            g.DrawRectangle(pen, 940, 520, 30, 30);
            if (TblDaftar.PERTANYAAN4)
            {
                PdfPen pen2 = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.Black));
                pen2.Color = Syncfusion.Drawing.Color.Black;
                g.DrawRectangle(pen2, 950, 490, 10, 10);
            }
            else if (!TblDaftar.PERTANYAAN4)
            {
                PdfPen pen2 = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.Black));
                pen2.Color = Syncfusion.Drawing.Color.Black;
                g.DrawRectangle(pen2, 950, 530, 10, 10);
            }

            // Each label sits 10 points right of its box column (830 to 840, 970 to 980) at the
            // same y as its box.
            text.Text = "Pria";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(840, 400, page.GetClientSize().Width, 120));
            text.Text = "Wanita";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(840, 440, page.GetClientSize().Width, 120));
            text.Text = "Pria";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(840, 480, page.GetClientSize().Width, 120));
            text.Text = "Wanita";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(840, 520, page.GetClientSize().Width, 120));
            text.Text = "Merokok";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(980, 400, page.GetClientSize().Width, 120));
            text.Text = "Tidak Merokok";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(980, 440, page.GetClientSize().Width, 120));
            text.Text = "Merokok";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(980, 480, page.GetClientSize().Width, 120));
            text.Text = "Tidak Merokok";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(980, 520, page.GetClientSize().Width, 120));

            // Currency, payment term and payment frequency are fixed text, not read from the
            // record.
            text.Font = boldFont;
            text.Text = "DATA INVESTASI";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 620, page.GetClientSize().Width, 120));
            text.Font = font;
            text.Text = "Mata Uang";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 700, page.GetClientSize().Width, 120));
            text.Text = ": Rupiah";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(160, 700, page.GetClientSize().Width, 120));
            text.Text = "Masa Bayar";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 730, page.GetClientSize().Width, 120));
            text.Text = ": 5 Tahun";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(160, 730, page.GetClientSize().Width, 120));
            text.Text = "Cara Bayar";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 760, page.GetClientSize().Width, 120));
            text.Text = ": Tahunan";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(160, 760, page.GetClientSize().Width, 120));
            text.Text = "Premi Pokok";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 790, page.GetClientSize().Width, 120));
            // PREMI 0, 1 or 2 selects the basic premium. Any other value matches no case, so text
            // still holds "Premi Pokok" and that label is drawn again in the value column.
            switch (TblDaftar.PREMI)
            {
                case 0:
                    text.Text = ": Rp. 4.200.000";
                    break;
                case 1:
                    text.Text = ": Rp. 8.400.000";
                    break;
                case 2:
                    text.Text = ": Rp. 12.000.000";
                    break;
            }
            text.Draw(page, new Syncfusion.Drawing.RectangleF(160, 790, page.GetClientSize().Width, 120));
            text.Text = "Premi Top Up";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 820, page.GetClientSize().Width, 120));
            text.Text = ": Rp. 0";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(160, 820, page.GetClientSize().Width, 120));
            text.Text = "Total Premi";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 850, page.GetClientSize().Width, 120));
            // Top up is always printed as Rp. 0, so the total shows the same amount as the basic
            // premium for each PREMI value. A value outside 0–2 repeats "Total Premi" in the value
            // column.
            switch (TblDaftar.PREMI)
            {
                case 0:
                    text.Text = ": Rp. 4.200.000";
                    break;
                case 1:
                    text.Text = ": Rp. 8.400.000";
                    break;
                case 2:
                    text.Text = ": Rp. 12.000.000";
                    break;
            }
            text.Draw(page, new Syncfusion.Drawing.RectangleF(160, 850, page.GetClientSize().Width, 120));

            // The bold header row of the insurance table is at y 960, with columns at x 0, 400,
            // 640, 820 and 940. The data row at y 1000 reuses those x positions.
            text.Font = boldFont;
            text.Text = "DATA ASURANSI";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 920, page.GetClientSize().Width, 120));
            text.Text = "Asuransi Pokok";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 960, page.GetClientSize().Width, 120));
            text.Text = "Uang Pertanggungan";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(400, 960, page.GetClientSize().Width, 120));
            text.Text = "Biaya Tahun ke-1";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(640, 960, page.GetClientSize().Width, 120));
            text.Text = "Asuransi";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(820, 960, page.GetClientSize().Width, 120));
            text.Text = "Masa Pertanggungan";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(940, 960, page.GetClientSize().Width, 120));
            text.Font = font;
            text.Text = "Berjangka";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1000, page.GetClientSize().Width, 120));
            // The sum assured is five times the basic premium: 4.200.000 × 5 = 21.000.000,
            // 8.400.000 × 5 = 42.000.000 and 12.000.000 × 5 = 60.000.000. Any other PREMI leaves
            // "Berjangka" in text and draws it here.
            switch (TblDaftar.PREMI)
            {
                case 0:
                    text.Text = "Rp. 21.000.000";
                    break;
                case 1:
                    text.Text = "Rp. 42.000.000";
                    break;
                case 2:
                    text.Text = "Rp. 60.000.000";
                    break;
            }
            text.Draw(page, new Syncfusion.Drawing.RectangleF(400, 1000, page.GetClientSize().Width, 120));
            text.Text = "Rp.";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(640, 1000, page.GetClientSize().Width, 120));
            text.Text = "";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(820, 1000, page.GetClientSize().Width, 120));
            // The coverage term is 75 minus the age in years from TGLLAHIR, a field separate from
            // both birth dates used above. For example, an age of 30 prints "45 Tahun" and an age
            // of 80 prints "-5 Tahun".
            dob = DateTime.Now;
            DateTime.TryParse(TblDaftar.TGLLAHIR, out dob);
            age = new Age(dob, DateTime.Today);
            hasil = (75 - age.Years);
            text.Text = hasil.ToString("n0") + " Tahun";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(940, 1000, page.GetClientSize().Width, 120));
            text.Font = boldFont;
            text.Text = "Total";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1040, page.GetClientSize().Width, 120));

            // The fund allocation is fixed text: the whole premium goes to the Mixed fund, and the
            // total row reads 100%.
            text.Text = "ALOKASI INVESTASI";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1100, page.GetClientSize().Width, 120));
            text.Text = "Jenis Investasi";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1140, page.GetClientSize().Width, 120));
            text.Text = "% Alokasi Premi";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(300, 1140, page.GetClientSize().Width, 120));
            text.Font = font;
            text.Text = "GalriDor Pro - Safe";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1180, page.GetClientSize().Width, 120));
            text.Text = "GalriDor Pro - Fixed";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1210, page.GetClientSize().Width, 120));
            text.Text = "GalriDor Pro - Mixed";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1240, page.GetClientSize().Width, 120));
            text.Text = "GalriDor Pro - Flexy";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1270, page.GetClientSize().Width, 120));
            text.Text = "Total";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1300, page.GetClientSize().Width, 120));
            // Right alignment in a 150-wide box starting at x 300 lines the percentages up on a
            // right edge at x 450, whatever their length. Alignment is set back to left straight
            // after.
            text.StringFormat.Alignment = PdfTextAlignment.Right;
            text.Text = "0%";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(300, 1180, 150, 120));
            text.Text = "0%";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(300, 1210, 150, 120));
            text.Text = "100%";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(300, 1240, 150, 120));
            text.Text = "0%";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(300, 1270, 150, 120));
            text.Text = "100%";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(300, 1300, 150, 120));
            text.StringFormat.Alignment = PdfTextAlignment.Left;
            text.Font = boldFont;
            text.Text = "Ringkasan Manfaat:";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1380, page.GetClientSize().Width, 120));
            text.Text = "Berjangka";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1410, page.GetClientSize().Width, 120));
            text.Font = font;
            text.Text = "-";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1440, page.GetClientSize().Width, 120));
            // The justified paragraph starts 20 points in, beside the "-" bullet. Its width is cut
            // by the same 20, so its right edge stays at the client edge.
            text.StringFormat.Alignment = PdfTextAlignment.Justify;
            text.Text = "Apabila Tertanggung meninggal dunia baik karena sakit atau kecelakaan dalam masa pertanggungan maka akan dibayarkan Uang Pertanggungan GalriDor Pro ditambah dengan nilai investasi (nilai tunai). Pertanggungan selanjutnya menjadi gugur.";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(20, 1440, page.GetClientSize().Width - 20, 120));

            // The signing block spans y 1700 to 1860, with labels at x 0 and values at x 200.
            text.StringFormat.Alignment = PdfTextAlignment.Left;
            text.Text = "Disajikan Oleh";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1700, page.GetClientSize().Width, 120));
            text.Text = "Kode Agen";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1780, page.GetClientSize().Width, 120));
            text.Text = "Tanggal";
            text.Draw(page, new Syncfusion.Drawing.RectangleF(0, 1860, page.GetClientSize().Width, 120));

            text.Text = ": " + TblDaftar.NAMAAGEN;
            text.Draw(page, new Syncfusion.Drawing.RectangleF(200, 1700, page.GetClientSize().Width, 120));
            // KODEAGEN is matched against NOIDAGENT in the agent table, and the first match's
            // KODEAGENT is printed. When no row matches, the stored KODEAGEN value itself is
            // printed instead.
            var Query = LorveBex.App.CARDatabase.Connection.Table<TableAgent>();
            var table = Query.Where(p => p.NOIDAGENT == TblDaftar.KODEAGEN).FirstOrDefault();
            if (table != null)
            {
                text.Text = ": " + table.KODEAGENT;
                text.Draw(page, new Syncfusion.Drawing.RectangleF(200, 1780, page.GetClientSize().Width, 120));
            }
            else
            {
                text.Text = ": " + TblDaftar.KODEAGEN;
                text.Draw(page, new Syncfusion.Drawing.RectangleF(200, 1780, page.GetClientSize().Width, 120));
            }
            // This is today's date, with month names taken from the current culture.
            text.Text = ": " + DateTime.Now.ToString("dd MMMM yyyy");
            text.Draw(page, new Syncfusion.Drawing.RectangleF(200, 1860, page.GetClientSize().Width, 120));
            // The signature captions are right-aligned in an 800 point box flush with the right
            // client edge. They sit on the same rows as the agent name and the date.
            text.StringFormat.Alignment = PdfTextAlignment.Right;
            text.Text = "Tanda Tangan Agen : " + TblDaftar.NAMAAGEN;
            text.Draw(page, new Syncfusion.Drawing.RectangleF(page.GetClientSize().Width - 800, 1700, 800, 120));
            text.Text = "Tanda Tangan Calon Pemegang Polis : " + TblDaftar.POLISNAMA;
            text.Draw(page, new Syncfusion.Drawing.RectangleF(page.GetClientSize().Width - 800, 1860, 800, 120));


            // The logo stream from the platform asset loader is copied into a MemoryStream before
            // PdfImage reads it. The image is placed in the top right corner at 296 by 110 points.
            var assembly = Xamarin.Forms.DependencyService.Get<ILoadAsset>().LoadStream("car.jpg");
            MemoryStream stream = new MemoryStream();
            assembly.CopyTo(stream);
            g.DrawImage(PdfImage.FromStream(stream), new Syncfusion.Drawing.RectangleF(page.GetClientSize().Width - 296, 0, 296, 110));

            // The watermark is drawn last, so it lies over everything else. Save stores the
            // graphics state, then transparency 0.25 and a -60 degree rotation apply to this draw.
            // The point is given in rotated coordinates, which is why its x is negative.
            PdfFont fontWatermark = new PdfStandardFont(PdfFontFamily.Helvetica, 250, PdfFontStyle.Bold);
            g.Save();
            g.SetTransparency((float)0.25);
            g.RotateTransform(-60);
            g.DrawString("PROPOSAL", fontWatermark, PdfPens.Black, PdfBrushes.Black, new Syncfusion.Drawing.PointF(-1250f, 700f));

            // The document is written to memory and closed. The stream then goes to the platform
            // save service under the fixed name "Surat Pernyataan.pdf" with the PDF MIME type.
            MemoryStream output = new MemoryStream();
            doc.Save(output);
            doc.Close(true);
            Xamarin.Forms.DependencyService.Get<ISave>().Save("Surat Pernyataan.pdf", "application/pdf", output);
        }
    }
}
