/*
 * Builds a one-page PDF notice of insurance and administration costs entirely inside the
 * constructor, then hands it to a platform save service. A single text element is reused for every
 * piece of text. Before each draw its font, alignment and text are set, and it is then drawn into
 * a rectangle at a fixed position, so any setting left unchanged carries over from the draw
 * before. The page shows a logo and title, label and value rows for the policy, the policyholder
 * and the insured person, a cost table with three amount columns, two rows and a total, the
 * administration fee, and three fixed notes. All values arrive as ready-made strings and are
 * printed as given, with no parsing or arithmetic.
 */
using System;
using System.IO;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Xamarin.Forms;
using LorveBex.Utils;

namespace Laporan.ePolis
{
    /// <summary>
    /// The class has no fields or methods besides the constructor, so creating an instance is what
    /// builds and saves the PDF, and each new instance makes another save call with the same file
    /// name.
    /// </summary>
    public class PemberitahuanBiayaAsuransiDanAdministrasi
    {
        /// <summary>
        /// Every argument is a display string placed on the page as is. Values joined with text,
        /// such as " : " + polis_no, show a null argument as an empty string, because C# string
        /// concatenation treats null as empty. The amount arguments are assigned to Text directly,
        /// with nothing joined to them.
        /// </summary>
        public PemberitahuanBiayaAsuransiDanAdministrasi(
            string polis_no,
            string nama_pemegang_polis,
            string jk_pemegang_polis,
            string tgl_lahir_pemegang_polis,
            string nama_pemegang_tertanggung,
            string jk_pemegang_tertanggung,
            string tgl_lahir_pemegang_tertanggung,
            string usia,
            string periode,
            string biaya_asuransi_pokok,
            string extra_premi_pokok,
            string total_biaya_pokok,
            string biaya_asuransi_berjangka,
            string extra_premi_berjangka,
            string total_biaya_berjangka,
            string total_biaya_asuransi,
            string biaya_adm)
        {
            //Create a new PDF document.
            PdfDocument doc = new PdfDocument();

            //Set page size and margin
            doc.PageSettings.Size = new SizeF(1220f, 2100f);
            // SetMargins(140f) applies 140 on every side, so the client area that all later
            // coordinates are measured from is 1220 − 280 = 940 wide and 2100 − 280 = 1820 high.
            // Changing the size or margin changes every rectangle that uses GetClientSize().Width.
            doc.PageSettings.SetMargins(140f);

            //Add a page.
            PdfPage page = doc.Pages.Add();

            //Create PDF graphics for the page.
            PdfGraphics g = page.Graphics;

            //Set the standard font.
            PdfFont font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                12f);

            //Create the text element.
            PdfTextElement textElement2 = new PdfTextElement();
            // These settings are only the starting state. Later draws overwrite the font,
            // alignment and text on this same object, and the StringFormat created on the next
            // line is the instance every later alignment change modifies.
            textElement2.Brush = PdfBrushes.Black;
            textElement2.StringFormat = new PdfStringFormat(PdfTextAlignment.Center);
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Middle;
            // This 12pt font is replaced before the first text draw, so no text on the page is
            // drawn with it.
            textElement2.Font = font;

            // Loads the logo through the platform-specific ILoadAsset implementation registered
            // with Xamarin.Forms DependencyService. If no implementation is registered, Get
            // returns null and the LoadStream call on it throws.
            var assembly = DependencyService.Get<ILoadAsset>()
                                            .LoadStream("car.jpg");
            // Copies the asset stream into a MemoryStream, so the image data is held in memory
            // before PdfImage reads it.
            MemoryStream memory = new MemoryStream();
            assembly.CopyTo(memory);
   
            // The image is drawn into a 296 × 110 box at the top-left corner of the client area,
            // sized to that box.
            g.DrawImage(PdfImage.FromStream(memory), new RectangleF(0, 0, 296, 110));

            // Judul
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                38f,
                PdfFontStyle.Bold);

            // The title uses the Center and Middle alignment set above. Within the 940-wide,
            // 48-high band that starts at y = 97, it is centred on x = 470 and vertically on y =
            // 97 + 24 = 121.
            textElement2.Text = "Pemberitahuan Biaya Asuransi Dan Administrasi";

            // Draw lays the text out inside the rectangle and returns a PdfLayoutResult whose
            // Bounds a later draw can start from.
            PdfLayoutResult result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    97f,
                    page.GetClientSize().Width,
                    48f)
            );

            // No. Polis
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Bold);

            // Switching to Left and Top here also governs the three lines at y = 647 to 707
            // further down, which set no alignment of their own and inherit this one.
            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Label and value rows follow one pattern. The label is drawn at x = 0 and the value,
            // prefixed with " : ", at x = 100 on the same y, so the colon column starts at x = 100
            // whatever the label's length.
            textElement2.Text = "No. Polis";

            // No. Polis is the only row before the first section heading, at y = 187, which is 90
            // below the top of the title band at 97.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    187f,
                    page.GetClientSize().Width,
                    48f)
            );

            // No. Polis Value
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Bold);

            // The font, Left and Top are set again before each draw even when they are unchanged.
            // Any block can then be moved or removed without changing the settings the next block
            // gets; the exceptions are the three lines at 647 to 707.
            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // For a polis_no of "123", the text drawn is " : 123".
            textElement2.Text = " : " + polis_no;

            result = textElement2.Draw(
                page,
                new RectangleF(
                    100f,
                    187f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Data Pemegang Polis
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Bold);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Section headings sit 60 below the row before them (187 to 247), while rows inside a
            // section are 30 apart.
            textElement2.Text = "Data Pemegang Polis";

            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    247f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Nama Pemegang Polis
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // The policyholder rows are at y = 307, 337 and 367, a 30 step. A row moved here must
            // move its value line too, which uses the same y.
            textElement2.Text = "Nama";

            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    307f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Nama Pemegang Polis
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = " : " + nama_pemegang_polis;

            result = textElement2.Draw(
                page,
                new RectangleF(
                    100f,
                    307f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Jenis Kelamin Pemegang Polis
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = "Jenis Kelamin";

            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    337f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Jenis Kelamin Pemegang Polis
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // jk_pemegang_polis is printed as received. No code here maps a code to a word.
            textElement2.Text = " : " + jk_pemegang_polis;

            result = textElement2.Draw(
                page,
                new RectangleF(
                    100f,
                    337f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Tanggal Lahir Pemegang Polis
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = "Tanggal Lahir";

            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    367f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Tanggal Lahir Pemegang Polis
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // The birth date arrives as a preformatted string, so its format is whatever the
            // caller passes.
            textElement2.Text = " : " + tgl_lahir_pemegang_polis;

            result = textElement2.Draw(
                page,
                new RectangleF(
                    100f,
                    367f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Data Tertanggung
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // This heading is drawn in Regular style because the font created just above is
            // Regular, unlike the bold heading at y = 247.
            textElement2.Text = "Data Tertanggung";

            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    427f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Nama Tertanggung
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // The insured-person block repeats the policyholder layout 160 lower, with rows at
            // 467, 497 and 527 against 307, 337 and 367.
            textElement2.Text = "Nama";

            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    467f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Nama Tertanggung
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // nama_pemegang_tertanggung fills the name row of the insured-person block.
            textElement2.Text = " : " + nama_pemegang_tertanggung;

            result = textElement2.Draw(
                page,
                new RectangleF(
                    100f,
                    467f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Jenis Kelamin Tertanggung
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = "Jenis Kelamin";

            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    497f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Jenis Kelamin Tertanggung
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // jk_pemegang_tertanggung is printed as received, like the policyholder's value.
            textElement2.Text = " : " + jk_pemegang_tertanggung;

            result = textElement2.Draw(
                page,
                new RectangleF(
                    100f,
                    497f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Tanggal Lahir Tertanggung
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = "Tanggal Lahir";

            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    527f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Tanggal Lahir Tertanggung
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = " : " + tgl_lahir_pemegang_tertanggung;

            result = textElement2.Draw(
                page,
                new RectangleF(
                    100f,
                    527f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Jenis Asuransi
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // This line is only a heading at y = 587. No value is drawn beside it.
            textElement2.Text = "Jenis Asuransi";

            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    587f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Biaya Asuransi Setiap Bulan
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Bold);

            // This line and the two after it, at 647, 677 and 707, keep the Left and Top alignment
            // from earlier because they set none.
            textElement2.Text = "Biaya Asuransi Setiap Bulan (Rp.)";

            // y = 647 is 60 below the Jenis Asuransi heading.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    647f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Usia
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Bold);

            // With a usia of "35", the text reads "Usia 35 Tahun".
            textElement2.Text = "Usia " + usia + " Tahun";

            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    677f,
                    page.GetClientSize().Width,
                    48f)
            );

            // Periode
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Bold);

            // The period string sits between "(periode  " and ")", so a periode of "1" gives
            // "(periode  1)".
            textElement2.Text = "(periode  " + periode + ")";

            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    707f,
                    page.GetClientSize().Width,
                    48f)
            );

            //Biaya Asuransi
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Bold);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // The column headings sit at x = 250, 470 and 650, far enough apart for the bold 28pt
            // headings to stay in separate columns.
            textElement2.Text = "Biaya Asuransi";

            // The heading row is at y = 767, 60 below the period line. The two amount rows follow
            // at 797 and 827, and the total row at 887.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    250f,
                    767f,
                    page.GetClientSize().Width,
                    48f)
            );

            //Extra Premi
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Bold);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = "Extra Premi";

            result = textElement2.Draw(
               page,
               new RectangleF(
                   470f,
                   767f,
                   page.GetClientSize().Width,
                   48f)
            );

            //Total Biaya Asuransi
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Bold);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = "Total Biaya Asuransi";

            // The third heading starts at x = 650, the same x as the right-aligned totals below
            // it, which end at 940.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    650f,
                    767f,
                    page.GetClientSize().Width,
                    48f)
            );

            //Biaya Asuransi Pokok
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Row labels go back to Left alignment at x = 0 because the amount draws that follow
            // switch to Right.
            textElement2.Text = "Asuransi Pokok";

            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    797f,
                    page.GetClientSize().Width,
                    48f)
            );

            //Biaya Asuransi Pokok
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            // Amounts are right-aligned, so each one ends at the right edge of its rectangle. For
            // the base-cover row that edge is 250 + 210 = 460, 470 + 170 = 640 and 650 + 290 =
            // 940 for the three columns. Changing the x value moves the amount's right edge by
            // the same distance.
            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = biaya_asuransi_pokok;

            // A width of 210 from x = 250 ends the amount at 460, leaving a 10-unit gap before the
            // next column at 470.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    250f,
                    797f,
                    210f,
                    48f)
            );

            //Extra Premi Pokok
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = extra_premi_pokok;

            // 470 + 170 = 640 leaves the same 10-unit gap before the total column at 650.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    470f,
                    797f,
                    170f,
                    48f)
            );

            //Total Biaya Pokok
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = total_biaya_pokok;

            // The width is computed from the client width, 940 − 650 = 290. The totals therefore
            // end at the right margin and follow any change in page size or margin.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    650f,
                    797f,
                    page.GetClientSize().Width - 650f,
                    48f)
             );

            //Asuransi Berjangka
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Left;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Alignment is reset to Left because the draw before left it Right. Without the reset,
            // this label would end at x = 940 instead of starting at 0.
            textElement2.Text = "Asuransi Berjangka";

            result = textElement2.Draw(
                page,
                 new RectangleF(
                    0f,
                    827f,
                    page.GetClientSize().Width,
                    48f)
             );

            //Biaya Asuransi Berjangka
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = biaya_asuransi_berjangka;

            // These are the same rectangles as the base-cover row, one 30 step lower, so the two
            // rows' amounts line up column by column.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    250f,
                    827f,
                    210f,
                    48f)
            );

            //Extra Premi Berjangka
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = extra_premi_berjangka;

            result = textElement2.Draw(
                page,
                new RectangleF(
                    470f,
                    827f,
                    170f,
                    48f)
             );

            //Total Biaya Berjangka
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = total_biaya_berjangka;

            // Uses the same 290-wide rectangle as total_biaya_pokok, so both row totals end at x =
            // 940.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    650f,
                    827f,
                    page.GetClientSize().Width - 650f,
                    48f)
            );

            //Total Biaya Asuransi
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // This label is right-aligned to end at x = 640, just left of the total column. The
            // notes below are right-aligned across the full width from x = 0, so they end at x = 940.
            textElement2.Text = "Total Biaya Asuransi";

            result = textElement2.Draw(
               page,
               new RectangleF(
                   0f,
                   887f,
                   640f,
                   48f)
            );

            //Total Biaya Asuransi
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // total_biaya_asuransi is drawn as given and is not computed from the two row totals,
            // so keeping it consistent with them is up to the caller.
            textElement2.Text = total_biaya_asuransi;

            // The grand total uses the same x = 650 column as the other two total columns, so its
            // right edge lines up with theirs at 940.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    650f,
                    887f,
                    page.GetClientSize().Width - 650f,
                    48f)
            );

            //Biaya Administrasi
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Bold);

            // Right alignment from x = 0 across the full width ends this bold label at x = 940.
            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = "Biaya Administrasi per bulan";

            // The administration row is placed at y = 947, 60 below the total row.
            result = textElement2.Draw(
               page,
               new RectangleF(
                   0f,
                   947f,
                   page.GetClientSize().Width,
                   48f)
            );

            //Biaya Administrasi
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = biaya_adm;

            // The value is right-aligned in a rectangle that starts at x = 100 and has the full
            // client width. Its right edge is therefore 100 + 940 = 1040, 100 further right than
            // the label's end on the same y = 947.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    100f,
                    947f,
                    page.GetClientSize().Width,
                    48f)
            );

            //Keterangan Header
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = "Keterangan : ";

            // The notes heading is drawn at y = 1007, 60 below the administration row.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    1007f,
                    page.GetClientSize().Width,
                    48f)
            );

            //Keterangan Text 1
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Each note starts where the one before it ended, in a 940-wide, 120-high rectangle
            // that holds its wrapped lines. Their text is fixed here and does not depend on any
            // parameter.
            textElement2.Text = "1. Biaya Asuransi untuk tahun berikutnya akan diberitahukan setiap ulang tahun polis.";

            // Note 1 starts at a fixed y = 1037, 30 below the heading. Its layout result supplies
            // the starting y of note 2.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    1037f,
                    page.GetClientSize().Width,
                    120f)
            );

            //Keterangan Text 2
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // This is the longest note; at 28pt it wraps to three lines.
            textElement2.Text = "2. Jika ada penambahan atau pengurangan manfaat asuransi maka penambahan atau pengurangan manfaat asuransi tersebut mulai berlaku bulan berikutnya setelah permohonan disetujui.";

            // Starting at result.Bounds.Bottom chains the notes, so a note's y depends on how tall
            // the previous one turned out. Editing one note's text shifts every note after it.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    result.Bounds.Bottom,
                    page.GetClientSize().Width,
                    120f)
            );

            //Keterangan Text 3
            textElement2.Font = new PdfStandardFont(
                PdfFontFamily.Helvetica,
                28f,
                PdfFontStyle.Regular);

            textElement2.StringFormat.Alignment = PdfTextAlignment.Right;
            textElement2.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textElement2.Text = "3. Pemberitahuan Biaya Asuransi atas penambahan atau pengurangan manfaat tersebut akan diberitahukan setelah permohonan disetujui.";

            // Note 3 follows the bottom of note 2 in the same way, in its own 120-high rectangle.
            result = textElement2.Draw(
                page,
                new RectangleF(
                    0f,
                    result.Bounds.Bottom,
                    page.GetClientSize().Width,
                    120f)
            );

            // The document is saved to memory rather than to a file path, because writing it out
            // is left to the platform ISave implementation.
            MemoryStream stream = new MemoryStream();
            doc.Save(stream);
            // Close(true) must come after Save because it disposes the document. The saved bytes
            // remain in stream.
            doc.Close(true);
            // ISave receives a fixed file name, the PDF MIME type and the stream. The stream is
            // not disposed here, and after doc.Save its position is at the end of the written
            // data.
            DependencyService.Get<ISave>().Save("PemberitahuanBiayaAsuransiDanAdministrasi.pdf", "application/pdf", stream);
        }
    }
}
