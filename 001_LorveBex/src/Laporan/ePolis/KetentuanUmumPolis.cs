/*
 * Lays out a fixed Indonesian-language set of general policy terms as one very tall PDF page, then
 * passes the finished bytes to a platform save service, all inside the constructor. Page size and
 * margins are set first and a single page is added. One text element is then reused for every
 * drawn line: before each Draw its font, alignment and text are reassigned, and only the y
 * coordinate of the 940-wide, 48-high rectangle changes. Lines mostly follow each other in
 * 30-point steps, with larger steps where a new group or section starts, so the hard-coded y
 * values alone fix the reading order. After the last draw the document is saved into a memory
 * stream and closed, and the stream goes to the ISave implementation resolved through
 * Xamarin.Forms DependencyService, with a fixed file name and the PDF MIME type.
 */
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Drawing;
using Xamarin.Forms;
namespace Laporan.ePolis
{
    /// <summary>
    /// The class has no fields and no members besides its constructor. Creating an instance is the
    /// only way to produce the file, and every new instance builds the whole page again and saves
    /// it again.
    /// </summary>
    public class KetentuanUmumPolis
    {
        /// <summary>
        /// Everything here runs synchronously when the object is created. Layout, the save into
        /// memory and the call to the save service all finish before the new expression returns.
        /// Any exception thrown by them escapes to the caller, and no instance is produced.
        /// </summary>
        public KetentuanUmumPolis() 
        {
            // The document is a local that holds the page settings and the single page configured
            // below. It is saved and closed at the end of this constructor, so nothing outlives
            // the call except the stream handed to the save service.
            PdfDocument doc = new PdfDocument();
            // Page size is 1220 by 7575 points. With a 140-point margin on all four sides, the
            // client area is 1220 - 2*140 = 940 wide and 7575 - 2*140 = 7295 tall, down to the
            // bottom of the last clause's box (7247 + 48). Every draw rectangle uses that 940
            // width, starting at x 0.
            float w = 1220;
            // The height is a fixed number matched to the content, not computed from it. The last
            // line's box ends exactly at the client bottom, so any line added at the end, or any
            // line pushed lower, needs this value raised by the same number of points to stay
            // inside the client area.
            float h = 7575;
            // Both values are PDF points at 72 per inch. The page is therefore about 16.9 by 105.2
            // inches (1220 / 72 and 7575 / 72), far beyond any paper size, and the whole text ends
            // up on one long scrolling page.
            doc.PageSettings.Size = new SizeF(w, h);
            // Draw rectangles below are measured from the client area's top-left corner, inside
            // these margins. The title's y of 97 therefore lands 140 + 97 = 237 points below the
            // physical top edge, and x 0 sits 140 points in from the left edge.
            doc.PageSettings.SetMargins(140);
            // Every Draw below targets this page and no other page is ever added. All text must
            // therefore fit into this page's client area, which is why the page height has to grow
            // whenever lines are added.
            PdfPage page1 = doc.Pages.Add();
            PdfGraphics g = page1.Graphics;

            // This solid black brush fills the glyphs of every line drawn by element1. It is
            // assigned once and never replaced, so all text comes out black.
            PdfBrush brush1 = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
            PdfFont fontBold = new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Bold);
            PdfFont fontBase = new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Regular);



            PdfPen pen1 = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.White));
            pen1.Color = Syncfusion.Drawing.Color.Black;
         

            // This centered format is the one element1 starts with. Only the title is drawn with
            // it as set here, because every later block switches the horizontal alignment to left
            // and the vertical alignment to top before drawing.
            PdfStringFormat formatCenter = new PdfStringFormat(PdfTextAlignment.Center);
            // Middle vertical alignment centers the text line inside the 48-point box instead of
            // pinning it to the box's top edge. It only takes effect for the title.
            formatCenter.LineAlignment = PdfVerticalAlignment.Middle;
            PdfStringFormat formatRight = new PdfStringFormat(PdfTextAlignment.Right);
            formatRight.LineAlignment = PdfVerticalAlignment.Middle;


            // This single text element draws every line on the page. It carries state from one
            // draw to the next: font, brush, format and text set for one line stay in force for
            // the following line unless reassigned. That is why each block below sets font and
            // alignment again before setting its text and calling Draw.
            PdfTextElement element1 = new PdfTextElement();
            // The brush is set once here and never touched again. Every line inherits it through
            // the element's carried-over state.
            element1.Brush = brush1;
            // The element starts out centered. The title relies on this, since no alignment is set
            // in the title block itself before its Draw.
            element1.StringFormat = formatCenter;
            element1.Font = fontBase;

            PdfTextElement element2 = new PdfTextElement();
            element2.Brush = brush1;
            element2.StringFormat = formatRight;
            element2.Font = fontBase;




            //Drawing text to pdf document

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            // This is the title string, drawn with the 38-point bold Helvetica assigned just above
            // and the centered, middle format element1 received when it was set up.
            element1.Text = "KETENTUAN UMUM POLIS";
            // The 48-point box spans client y 97 to 145. With middle line alignment, one line of
            // 38-point text sits vertically centered in that box. Center alignment spreads it
            // across the full client width returned by GetClientSize, which is 940 given the page
            // size and margins.
            element1.Draw(page1, new RectangleF(0, 97, page1.GetClientSize().Width, 48));

            // From here on, every line uses 28-point regular Helvetica. Helvetica is one of the
            // standard PDF fonts, so no font program is embedded and the viewer supplies the
            // glyphs. Each block creates its own font object with the same settings, so changing
            // the body size means editing every block rather than one shared variable.
            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            // This switches element1 from centered to left-aligned text. Without it and the next
            // assignment, this line and every following one would keep the title's centered,
            // middle placement.
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            // Top line alignment pins the first text line to the box's top edge. The y value
            // passed to Draw is then where the text starts, not the middle of a 48-point box.
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "ASURANSI JIWA GalriDor Pro";
            // This line starts 60 points below the title's top (97 to 157), which leaves 12 points
            // between the bottom of the title box at 145 and this line.
            element1.Draw(page1, new RectangleF(0, 157, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "SYARAT-SYARAT UMUM POLIS GALRIDOR PRO";
            // This line sits 30 points below the previous one (157 to 187). Thirty points is the
            // usual step between consecutive lines of a group, and larger steps mark the start of
            // a new group.
            element1.Draw(page1, new RectangleF(0, 187, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Polis asuransi adalah dokumen berharga";
            // A 60-point step (187 to 247) separates the heading pair from the notice pair that
            // follows.
            element1.Draw(page1, new RectangleF(0, 247, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Harap dibaca dengan teliti dan simpanlah di tempat yang aman";
            // The second notice line is 30 points lower at 277 and closes the opening group.
            element1.Draw(page1, new RectangleF(0, 277, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "DAFTAR ISI";
            // The table-of-contents heading is placed at 337, 60 points below the notice line at
            // 277.
            element1.Draw(page1, new RectangleF(0, 337, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Contents entries are literal strings, not generated from the section headings drawn
            // further down. Renaming or renumbering a section means editing both its entry here
            // and its number and title lines below.
            element1.Text = "PASAL 1  ARTI ISTILAH";
            // The first entry sits at 367. Entries run to 787 in steps of 30, which gives (787 -
            // 367) / 30 + 1 = 15 entries, one for each section numbered 1 to 15.
            element1.Draw(page1, new RectangleF(0, 367, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 2  DASAR PERJANJIAN ASURANSI";
            // The second entry is at 397 = 367 + 30. Each entry's y can be checked as 367 +
            // (section number - 1) * 30.
            element1.Draw(page1, new RectangleF(0, 397, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 3  KESALAHAN USIA, JENIS KELAMIN DAN STATUS MEROKOK";
            // Entry 3 is at 427. Long entries are wrapped by the text element at word breaks
            // within the 940-point width when they do not fit on one line.
            element1.Draw(page1, new RectangleF(0, 427, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 4  BAHASA PERJANJIAN";
            // Entry 4 is at 457 = 367 + 3 * 30.
            element1.Draw(page1, new RectangleF(0, 457, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 5  MATA UANG";
            // Entry 5 is at 487 = 367 + 4 * 30.
            element1.Draw(page1, new RectangleF(0, 487, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 6  POLIS DUNIA";
            // Entry 6 is at 517 = 367 + 5 * 30.
            element1.Draw(page1, new RectangleF(0, 517, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 7  PEMBAYARAN PREMI";
            // Entry 7 is at 547 = 367 + 6 * 30.
            element1.Draw(page1, new RectangleF(0, 547, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 8  INVESTASI";
            // Entry 8 is at 577 = 367 + 7 * 30.
            element1.Draw(page1, new RectangleF(0, 577, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 9  BIAYA-BIAYA";
            // Entry 9 is at 607 = 367 + 8 * 30.
            element1.Draw(page1, new RectangleF(0, 607, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Single-digit section numbers are followed by two spaces and two-digit numbers by one
            // space, so the entry titles start at roughly similar horizontal positions. The
            // spacing lives inside the strings.
            element1.Text = "PASAL 10 PEMBATALAN POLIS";
            // Entry 10 is at 637 = 367 + 9 * 30.
            element1.Draw(page1, new RectangleF(0, 637, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 11 BERLAKU DAN BERAKHIRNYA PERTANGGUNGAN";
            // Entry 11 is at 667 = 367 + 10 * 30.
            element1.Draw(page1, new RectangleF(0, 667, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 12 PERUBAHAN-PERUBAHAN POLIS";
            // Entry 12 is at 697 = 367 + 11 * 30.
            element1.Draw(page1, new RectangleF(0, 697, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 13 SYARAT DAN TATA CARA PENGAJUAN KLAIM";
            // Entry 13 is at 727 = 367 + 12 * 30.
            element1.Draw(page1, new RectangleF(0, 727, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 14 PENGECUALIAN";
            // Entry 14 is at 757 = 367 + 13 * 30.
            element1.Draw(page1, new RectangleF(0, 757, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 15 ASPEK-ASPEK HUKUM";
            // The last contents entry, 15, is at 787 = 367 + 14 * 30. The next group starts 60
            // points lower.
            element1.Draw(page1, new RectangleF(0, 787, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Each section begins with its number line, followed 30 points below by its title
            // line. Section 1's number line sits at 847 = 787 + 60.
            element1.Text = "PASAL 1";
            element1.Draw(page1, new RectangleF(0, 847, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "ARTI ISTILAH";
            // Section 1's title line is at 877, 30 below its number line.
            element1.Draw(page1, new RectangleF(0, 877, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Dalam Ketentuan Umum Polis ini yang dimaksud dengan :";
            // The introductory sentence is at 907. The numbered definitions start 30 points below
            // it.
            element1.Draw(page1, new RectangleF(0, 907, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Item numbers such as "1." are typed into each string, not generated. Inserting or
            // removing a definition means renumbering every later string by hand and shifting
            // every later y value.
            element1.Text = "1. PENANGGUNG adalah Perseroan Terbatas Asuransi Jiwa Nusantara Sentosa.";
            // Definition 1 is at 937.
            element1.Draw(page1, new RectangleF(0, 937, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. SURAT PERMINTAAN ASURANSI adalah formulir yang dikeluarkan oleh penanggung yang harus diisi dengan lengkap dan benar oleh calon pemegang Polis dan Calon Tertanggung yang menjadi dasar perjanjian asuransi";
            // Definition 2 is at 967. Each line is drawn on its own at a fixed y, so a line that
            // wraps does not push the next line down: definition 3 is placed at 997 whatever the
            // height of this text.
            element1.Draw(page1, new RectangleF(0, 967, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "3. PEMEGANG POLIS adalah Perusahaan atau Badan atau Orang yang mengadakan perjanjian asuransi jiwa dengan Penanggung.";
            // Definition 3 is at 997.
            element1.Draw(page1, new RectangleF(0, 997, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "4. POLIS adalah dokumen yang memuat perjanjian asuransi jiwa antara Penanggung dan Pemegang Polis yang mengatur hak dan kewajiban Penanggung dan Pemegang Polis secara timbal balik.";
            // Definition 4 is at 1027.
            element1.Draw(page1, new RectangleF(0, 1027, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "5. TERTANGGUNG adalah orang yang atas dirinya diadakan perjanjian auransi jiwa dengan Penanggung.";
            // Definition 5 is at 1057.
            element1.Draw(page1, new RectangleF(0, 1057, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "6. UANG PERTANGGUNGAN adalah sejumlah uang yang tercantum pada Polis yang menjadi dasar perhitungan Manfaat Pertanggungan.";
            // Definition 6 is at 1087. After it, the step grows to 40 for the next two definitions
            // (1127 and 1167) before returning to 30 at 1197.
            element1.Draw(page1, new RectangleF(0, 1087, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "7. MANFAAT PERTANGGUNGAN adalah sejumlah uang yang akan dibayarkan oleh Penanggung kepada Pemegang Polis atau Yang Ditunjuk sesuai dengan yang diperjanjikan dalam Polis.";
            // Definition 7 is at 1127, 40 points below definition 6.
            element1.Draw(page1, new RectangleF(0, 1127, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "8. PREMI adalah sejumlah uang yang tercantum dalam Polis yang dibayarkan oleh Pemegang Polis kepada Penanggung untuk memperoleh Manfaat Pertanggungan, sesuai dengan yang diperjanjikan dalam Polis.";
            // Definition 8 is at 1167, again 40 points lower.
            element1.Draw(page1, new RectangleF(0, 1167, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "9. MASA PEMBAYARAN PREMI / LAMA PEMBAYARAN adalah jangka waktu pembayaran premi dalam Masa Pertanggungan.";
            // Definition 9 is at 1197, back to the 30-point step.
            element1.Draw(page1, new RectangleF(0, 1197, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "10. MASA PERTANGGUNGAN adalah jangka waktu dimana pertanggungan berlaku sesuai dengan yang diperjanjikan dalam Polis.";
            // Definition 10 is at 1227. The step to definition 11 at 1267 is 40 again.
            element1.Draw(page1, new RectangleF(0, 1227, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "11. YANG DITUNJUK / TERMASLAHAT (Beneficiaries) adalah Orang atau Badan yang ditunjuk sebagaimana tercantum dalam Polis untuk menerima Manfaat Pertanggungan sesuai dengan ketentuan Polis.";
            // Definition 11 is at 1267. From definition 12 onward, the lines of this section
            // advance in steady 30-point steps down to 1957.
            element1.Draw(page1, new RectangleF(0, 1267, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "12. ASURANSI TUMPANGAN (Rider) adalah pertanggungan tambahan yang digabungkan dalam perjanjian asuransi ini. Manfaat Asuransi Tumpangan tercantum dalam Polis atau lampiran Polis.";
            // Definition 12 is at 1297 = 1267 + 30.
            element1.Draw(page1, new RectangleF(0, 1297, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "13. NILAI TEBUS / NILAI TUNAI adalah sejumlah uang yang tersedia pada saat Putus Kontrak, sesuai dengan yang diperjanjikan dalam Polis. Nilai Tebus jumlahnya sama dengan Nilai Investasi yang ada pada saat Putus Kontrak.";
            // Definition 13 is at 1327 = 1267 + 2 * 30.
            element1.Draw(page1, new RectangleF(0, 1327, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "14. BEBAS PREMI adalah kondisi Polis dimana tidak ada lagi Pembayaran Premi dan pertanggungan tetap berlaku.";
            // Definition 14 is at 1357.
            element1.Draw(page1, new RectangleF(0, 1357, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "15. JENIS INVESTASI adalah portofolio investasi yang disediakan oleh Penanggung.";
            // Definition 15 is at 1387.
            element1.Draw(page1, new RectangleF(0, 1387, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "16. DANA INVESTASI adalah sejumlah uang yang dialokasikan untuk pembelian unit-unit sesuai dengan Jenis Investasi yang dipilih oleh Pemegang Polis.";
            // Definition 16 is at 1417.
            element1.Draw(page1, new RectangleF(0, 1417, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "17. UNIT adalah satuan yang digunakan untuk menghitung Dana Investasi.";
            // Definition 17 is at 1447.
            element1.Draw(page1, new RectangleF(0, 1447, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "18. JUMLAH UNIT INVESTASI adalah Dana Investasi dalam unit yang telah diakumulasikan dan diperhitungkan dengan biaya-biaya.";
            // Definition 18 is at 1477.
            element1.Draw(page1, new RectangleF(0, 1477, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "19. NILAI INVESTASI adalah Jumlah Unit Investasi pada masing-masing Jenis Investasi dikalikan dengan Nilai Aktiva Bersih Per Unit untuk masing-masing Jenis Investasi.";
            // Definition 19 is at 1507 = 1267 + 8 * 30.
            element1.Draw(page1, new RectangleF(0, 1507, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "20. NILAI AKTIVA BERSIH (NAB) PER UNIT adalah nilai per unit untuk masing-masing Jenis Investasi.";
            // Definition 20 is at 1537.
            element1.Draw(page1, new RectangleF(0, 1537, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "21. PREMI TOP-UP adalah premi yang dibayarkan oleh Pemegang Polis untuk meningkatkan Nilai Investasi.";
            // Definition 21 is at 1567.
            element1.Draw(page1, new RectangleF(0, 1567, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "22. PENGALIHAN DANA (Switching) adalah pemindahan seluruh atau sebagian Jumlah Unit Investasi dari satu Jenis Investasi ke Jenis Investasi lain.";
            // Definition 22 is at 1597.
            element1.Draw(page1, new RectangleF(0, 1597, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "23. PENARIKAN DANA (Redeem) adalah penjualan sebagian atau seluruh Jumlah Unit Investasi yang dimiliki oelh Pemegang Polis.";
            // Definition 23 is at 1627.
            element1.Draw(page1, new RectangleF(0, 1627, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "24. BIAYA ASURANSI adalah biaya yang berkaitan dengan pertanggungan asuransi.";
            // Definition 24 is at 1657.
            element1.Draw(page1, new RectangleF(0, 1657, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "25. BIAYA AKUISISI adalah biaya-biaya yang mencakup antara lain remunerasi agen, biaya pemeriksaaan kesehatan Tertanggung, biaya penerbitan polis dan biaya operasional perusahaan.";
            // Definition 25 is at 1687.
            element1.Draw(page1, new RectangleF(0, 1687, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "26. PUTUS KONTRAK adalah terhentinya pertanggungan sebelum akhir Masa Pertanggungan.";
            // Definition 26 is at 1717.
            element1.Draw(page1, new RectangleF(0, 1717, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "27. HABIS KONTRAK (Maturity) adalah berakhirnya Masa Pertanggungan.";
            // Definition 27 is at 1747.
            element1.Draw(page1, new RectangleF(0, 1747, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "28. CACAT TETAP TOTAL adalah Cacat sebagai akibat suatu kecelakaan atau suatu penyakit yang menyebabkan seseorang tidak akan pernah dapat melakukan suatu pekerjaan atau memegang sesuatu jabatan atau profesi apapun untuk memperoleh suatu penghasilan, imbalan, atau keuntungan.";
            // Definition 28 at 1777 is followed by six lines that belong to it: a continuation
            // paragraph, a lead-in, cases a to c and a closing note. Each is a separate string
            // drawn at its own fixed y.
            element1.Draw(page1, new RectangleF(0, 1777, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Cacat Tetap Total tersebut harus berlangsung paling sedikit 6 (enam) bulan terus menerus sejak didiagnosa dan pada akhir masa tersebut setelah dilakukan upaya medis yang maksimal dinyatakan tiada harapan utnuk sembuh kembali. Cacat Tetap Total tersebut harus belum ada sebelum atau pada saat tanggal mulai berlakunya pertanggungan atau pemulihan polis.";
            // This unnumbered continuation of definition 28 is at 1807. It is drawn as its own
            // line with no prefix, so it reads as part of the item above.
            element1.Draw(page1, new RectangleF(0, 1807, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Kejadian-kejadian dibawah ini dapat dianggap sebagai Cacat Tetap Total :";
            // The lead-in for the lettered cases is at 1837.
            element1.Draw(page1, new RectangleF(0, 1837, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "a. Kehilangan penglihatan total dari 2 (dua) mata yang tidak dapat disembuhkan, atau";
            // Case a is at 1867. The letters a to c are part of the strings, like the numbers
            // elsewhere.
            element1.Draw(page1, new RectangleF(0, 1867, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "b. Kehilangan 2 (dua) tangan atau 2 (dua) kaki atau satu tangan dan satu kaki, pada atau diatas pergelangan tangan atau kaki, atau";
            // Case b is at 1897.
            element1.Draw(page1, new RectangleF(0, 1897, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "c. Kehilangan penglihatan total dari 1 (satu) mata yang tidak dapat disembuhkan dan kehilangan 1 (satu) tangan atau kaki pada atau diatas pergelangan tangan atau kaki.";
            // Case c is at 1927.
            element1.Draw(page1, new RectangleF(0, 1927, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Ketentuan waktu 6 (enam) bulan tersebut diatas tidak berlaku untuk kehilangan tangan atau kaki.";
            // The closing note for definition 28 is at 1957, the last line of section 1. Section 2
            // starts 60 lower.
            element1.Draw(page1, new RectangleF(0, 1957, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 2";
            // Section 2's number line is at 2017 = 1957 + 60.
            element1.Draw(page1, new RectangleF(0, 2017, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "DASAR PERJANJIAN ASURANSI";
            // Section 2's title line is at 2047.
            element1.Draw(page1, new RectangleF(0, 2047, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1. Setiap badan atau orang yang bermaksud menjadi Pemegang Polis atau Tertanggung Wajib mengisi Surat Permintaan Asuransi dengan lengkap dan benar, memberikan keterangan lain yang berhubungan dengan keperluan tersebut, menandatangani serta menyampaikannya kepada Penanggung.";
            // Item 1 is at 2077.
            element1.Draw(page1, new RectangleF(0, 2077, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. Pemegang Polis dan Tertanggung wajib menyediakan kepada Penanggung semua informasi yang diperlukan dalam rangka penerbitan Polis.";
            // Item 2 is at 2107.
            element1.Draw(page1, new RectangleF(0, 2107, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "3. Surat Permintaan Asuransi beserta keterangan lain yang dimaksud dalam ayat 1 dan 2 di atas menjadi dasar perjanjian asuransi dan merupakan bagian yang tidak terpisahkan dari Polis.";
            // Item 3 at 2137 refers to items 1 and 2 by number in its text. Those references must
            // be edited by hand if the items are renumbered.
            element1.Draw(page1, new RectangleF(0, 2137, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "4. Apabila keterangan atau pernyataan dalam Surat Permintaan Asuransi maupun formulir lain yang dibuat dalam perjanjian asuransi ini ternyata tidak benar, kurang lengkap atau tidak sesuai dengan kondisi yang sebenarnya yang apabila hal tersebut diketahui Penanggung dapat menyebabkan Pertanggungan tidak akan diterima atau tidak diterima dengan syarat-syarat yang sama maka Polis menjadi batal demi hukum.";
            // Item 4 at 2167 is the clause that items 5 to 7 below, and item 3 of section 3, cite
            // by number.
            element1.Draw(page1, new RectangleF(0, 2167, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Dalam hal ini, Penanggung akan mengembalikan seluruh Premi yang telah diterima dengan diperhitungkan biaya-biaya yang telah dikeluarkan dalam rangka penutupan Polis ini. Pemegang Polis dan/atau Tertanggung dan/atau Yang Ditunjuk wajib mengembalikan kepada Penanggung seluruh Manfaat Pertanggungan yang telah diterima.";
            // This unnumbered continuation of item 4 is at 2197.
            element1.Draw(page1, new RectangleF(0, 2197, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "5. Ketentuan dalam ayat 4 diatas tidak berlaku apabila Masa Pertanggungan telah berjalan 3 (tiga) tahun sejak Polis diterbitkan atau sejak Polis dipulihkan dan selama waktu tersebut Tertanggung masih hidup.";
            // Item 5 is at 2227. It is cited by section 3 item 3 together with item 4.
            element1.Draw(page1, new RectangleF(0, 2227, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "6. Dalam hal terjadi penambahan Asuransi Tumpangan, maka ketentuan dalam ayat 4 diatas berlaku utnuk penambahan Asuransi Tumpangan tersebut selama 3 (tiga) tahun sejak penambahan Asuransi Tumpangan dan selama waktu tersebut Tertanggung masih hidup.";
            // Item 6 is at 2257.
            element1.Draw(page1, new RectangleF(0, 2257, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "7. Dalam hal terjadi perubahan perjanjian asuransi maka ketentuan dalam ayat 4 diatas berlaku untuk perubahan perjanjian asuransi tersebut selama 3 (tiga) tahun sejak perubahan perjanjian asuransi dan selama waktu tersebut Tertanggung masih hidup.";
            // Item 7 at 2287 is the last line of section 2.
            element1.Draw(page1, new RectangleF(0, 2287, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 3";
            // Section 3's number line is at 2347 = 2287 + 60.
            element1.Draw(page1, new RectangleF(0, 2347, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "KESALAHAN USIA, JENIS KELAMIN DAN STATUS MEROKOK";
            // Section 3's title line is at 2377.
            element1.Draw(page1, new RectangleF(0, 2377, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1. Apabila terjadi kesalahan menyatakan usia dan/atau jenis kelamin san/atau status merokok baik hal tersebut diketahui pasa masa asuransi masih berlaku atau pada saat penyelesaian klaim, maka Penanggung berhak mengadakan seleksi resiko ulang berdasarkan usia dan/atau jenis kelamin dan/atau status merokok yang sebenarnya.";
            // Item 1 is at 2407.
            element1.Draw(page1, new RectangleF(0, 2407, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. Apabila hasil seleksi resiko ulang tersebut pada ayat 1 menyatakan bahwa perjanjian asuransi dapat dilanjutkan, maka Uang Pertanggungan yang ada akan disesuaikan dari sejak berlakunya pertanggungan sesuai dengan hasil seleksi resiko ulang berdasarkan usia dan/atau jenis kelamin dan/atau status merokok yang sebenarnya. Uang Pertangungan hasil seleksi resiko ulang maksimal adalah sebesar Uang Pertanggungan yang tercantum dalam Polis.";
            // Item 2 at 2437 refers back to item 1 by number.
            element1.Draw(page1, new RectangleF(0, 2437, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "3. Apabila hasil seleksi resiko ulang tersebut pada ayat 1 menyatakan bahwa tertanggung tidak dapat diterima, maka perjanjian asuransi menjadi batal demi hukum dan semua premi yang telah dibayarkan kepada Penanggung akan dikembalikan kepada Pemegan Polis dengan memperhitungkan seluruh Manfaat Pertanggungan yang telah diterima oleh Pemegang Polis dan/atau Tertanggung dan/atau Yang Ditunjuk serta dikurangi biaya-biaya yang telah dikeluarkan oleh Penanggung. Pembatalan dimaksud dilakukan dengan tetap memperhatikan ketentuan pasal 2 ayat 4 dan 5.";
            // Item 3 at 2467 cites section 2 items 4 and 5, drawn at 2167 and 2227. The citation
            // is literal text and must follow any renumbering there.
            element1.Draw(page1, new RectangleF(0, 2467, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 4";
            // Section 4's number line is at 2527 = 2467 + 60.
            element1.Draw(page1, new RectangleF(0, 2527, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PERJANJIAN ASURANSI";
            // Section 4's title line is at 2557.
            element1.Draw(page1, new RectangleF(0, 2557, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1. Perjanjian ini merujuk, disusun dan dicetak dalam Bahasa Indonesia yang merupakan bahasa perjanjian, meskipun mungkin didapatkan terjemahannya dalam bahasa lain.";
            // Item 1 is at 2587.
            element1.Draw(page1, new RectangleF(0, 2587, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. Kesalahan cetak yang dilakukan Penanggung tidak menyebabkan tidak sahnya pertanggungan yang masih berlaku atau melanjutkan pertanggungan yang ternyata tidak berlaku lagi.";
            // Item 2 at 2617 is the last line of section 4.
            element1.Draw(page1, new RectangleF(0, 2617, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 5";
            // Section 5's number line is at 2677 = 2617 + 60.
            element1.Draw(page1, new RectangleF(0, 2677, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "MATA UANG";
            // Section 5's title line is at 2707.
            element1.Draw(page1, new RectangleF(0, 2707, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1. Pembayaran kepada Penanggung dan penerimaan manfaat dan Penanggung dilakukan sesuai dengan mata uang Polis.";
            // Item 1 is at 2737.
            element1.Draw(page1, new RectangleF(0, 2737, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. Dalam hal pihak yang melakukan pembayaran tidak dapat memenuhi ketentuan ayat 1, maka pembayaran dapat dilakukan  dengan kurs yang ekivalen yang diterbitkan oleh Bank Indonesia pada saat pembayaran.";
            // Item 2 at 2767 refers to item 1 by number and closes section 5.
            element1.Draw(page1, new RectangleF(0, 2767, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 6";
            // Section 6's number line is at 2827 = 2767 + 60.
            element1.Draw(page1, new RectangleF(0, 2827, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "POLIS DUNIA";
            // Section 6's title line is at 2857.
            element1.Draw(page1, new RectangleF(0, 2857, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Pertanggungan ini berlaku diseluruh dunia.";
            // A single unnumbered body line at 2887 makes up all of section 6.
            element1.Draw(page1, new RectangleF(0, 2887, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 7";
            // Section 7's number line is at 2947 = 2887 + 60.
            element1.Draw(page1, new RectangleF(0, 2947, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PEMBAYARAN PREMI";
            // Section 7's title line is at 2977.
            element1.Draw(page1, new RectangleF(0, 2977, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1. Pemegang Polis wajib membayar Premi pada tanggal jatuh tempo kepada Penanggung sesuai dengan yang tercantum dalam Polis.";
            // Item 1 is at 3037, 60 points below the title line at 2977.
            element1.Draw(page1, new RectangleF(0, 3037, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. Pembayaran Premi dianggap sah pada saat seluruh uang premi yang telah jatuh tempo efektif diterima di rekening Penanggung.";
            // Item 2 is at 3067.
            element1.Draw(page1, new RectangleF(0, 3067, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "3. Premi yang telah diterima oleh Penanggung akan dialokasikan untuk Dana Investasi sesuai dengan persentase alokasi Dana Investasi. Dana Investasi akan dibelikan unit-unit untuk setiap Jenis Investasi yang telah dipilih oleh Pemegang Polis.";
            // Item 3 is at 3097.
            element1.Draw(page1, new RectangleF(0, 3097, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Pembayaran Premi dilakukan di kantor Penanggung atau di tempat lain yang ditunjuk oleh Penanggung. Penanggung dapat membantu pelaksanaan pembayaran Premi melalui penagihan Premi yang bersifat pelayanan, tetapi tidak menghapuskan kewajiban Pemegang Polis untuk mebayar Premi, apabila karena suatu hal penagihan tidak dapat dilakukan.";
            // This unnumbered continuation of item 3 is at 3127.
            element1.Draw(page1, new RectangleF(0, 3127, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "4. Dalam hal Pemegang Polis tidak melunasi Premi yang telah jatuh tempo (cuti premi / premium holiday) maka pertanggungan akan tetap berlaku selama Nilai Investasi mencukupi untuk membayar Biaya Asuransi, biaya administrasi dan biaya-biaya lainnya(jika ada). Polis menjadi Putus Kontrak dan pertanggungan berakhir apabila Nilai Investasi tidak lagi mencukupi utnuk membayar Biaya Asuransi, biaya administrasi dan biaya-biaya lainnya (jika ada).";
            // Item 4 is at 3157. Section 11 item 2.4.2 cites it as section 7 item 4, so
            // renumbering here means editing that string as well.
            element1.Draw(page1, new RectangleF(0, 3157, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "5. Setiap saat, selama pertanggungan masih berlaku, Pemegang Polis dapat melakukan pembayaran Premi Top-Up untuk melakukan Niali Investasi dengan tetap memperhatikan peraturan perundangan yang berlaku.";
            // Item 5 at 3187 is the last line of section 7.
            element1.Draw(page1, new RectangleF(0, 3187, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 8";
            // Section 8's number line is at 3247 = 3187 + 60.
            element1.Draw(page1, new RectangleF(0, 3247, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "INVESTASI";
            // Section 8's title line is at 3277.
            element1.Draw(page1, new RectangleF(0, 3277, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1. Penanggung menyediakan beberapa jenis Investasi dan Pemegang Polis bebas memilih Jenis Investasi untuk Penempatan Dana Investasi.";
            // Item 1 is at 3307. Items 1 to 5 run to 3427 in 30-point steps.
            element1.Draw(page1, new RectangleF(0, 3307, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. Pilihan pembelian efek-efek (surat berharga) untuk setiap jenis Investasi merupakan hak dari Penanggung dan Penanggung berhak menunjuk pihak lain sebagai Pengelola Dana Investasi baik sebagian atau keseluruhan Dana Investasi yang ada pada Penanggung dengan mengutamakan pada keamanan dan kepentingan Pemegang Polis.";
            // Item 2 is at 3337.
            element1.Draw(page1, new RectangleF(0, 3337, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "3. Penanggung tidak menjamin tingkat bunga atau hasil investasi dari Jenis Investasi yang dipilih. Resiko investasi sepenuhnya merupakan resiko pemegang polis.";
            // Item 3 is at 3367.
            element1.Draw(page1, new RectangleF(0, 3367, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "4. Pemegang polis dapat mengalihkan sebagian atau semua Nilai Investasi dari jenis Investasi yang dimiliki ke Jenis Investasi lain sesuai ketentuan dalam polis.";
            // Item 4 is at 3397.
            element1.Draw(page1, new RectangleF(0, 3397, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "5. Pemegang polis dapat menarik sebagian atau keseluruhan Nilai Investasi sesuai ketentuan yang ditetapkan oleh Penanggung.";
            // Item 5 at 3427 is the last line of section 8.
            element1.Draw(page1, new RectangleF(0, 3427, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 9";
            // Section 9's number line is at 3487 = 3427 + 60.
            element1.Draw(page1, new RectangleF(0, 3487, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "BIAYA-BIAYA";
            // Section 9's title line is at 3517.
            element1.Draw(page1, new RectangleF(0, 3517, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1. Biaya Administrasi dan Biaya Asuransi akan diperhitungkan pada tanggal Polis di setiap bulan. Biaya-biaya tersebut dikonversikan terlebih dahulu kedalam unit dan mengurangi jumlah unit dari jenis investasi yang dimiliki oleh Pemegang Polis. Dalam hal Pemegang Polis memiliki lebih dari satu jenis Investasi maka biaya-biaya tersebut diperhitungkan dengan mengurangi jumlah unit dari masing-masing jenis Investasi yang secara proporsional berdasarkan Nilai Investasi dari masing-masing jeni Investasi.";
            // Item 1 at 3547 is one of the longest strings on the page. Its wrapped height has no
            // effect on where item 2 goes, which stays fixed at 3577.
            element1.Draw(page1, new RectangleF(0, 3547, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. Biaya-biaya lain (jika ada) akan diperhitungkan dalam bulan yang bersangkutan pada tanggal dimana biaya tersebut timbul dan dikonversikan kedalam unit terlebih dahulu dan mengurangi jumlah unit dari jenis Investasi yang dimiliki oleh Pemegang Polis. Dalam hal Pemegang Polis memiliki lebih dari satu jenis Investasi maka biaya-biaya tersebut diperhitungkan dengan mengurangi jumlah unit dari masing-masing jenis Investasi yang ada secara proporsional berdasarkan Nilai Investasi dari masing-masing jenis Investasi.";
            // Item 2 is at 3577.
            element1.Draw(page1, new RectangleF(0, 3577, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "3. Biaya Asuransi dihitung berdasarkan Manfaat Pertanggungan Asuransi yang antara lain dikaitkan dengan jenis pertanggungan, usia Tertanggung, jenis kelamin, status merokok, dan hasil seleksi resiko.";
            // Item 3 is at 3607.
            element1.Draw(page1, new RectangleF(0, 3607, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "4. Besarnya Biaya Administrasi, Biaya Asuransi dan biaya-biaya lain (jika ada) akan diberitahukan dimuka kepada Pemegang Polis.";
            // Item 4 at 3637 is the last line of section 9.
            element1.Draw(page1, new RectangleF(0, 3637, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 10";
            // Section 10's number line is at 3697 = 3637 + 60.
            element1.Draw(page1, new RectangleF(0, 3697, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PEMBATALAN POLIS";
            // Section 10's title line is at 3727.
            element1.Draw(page1, new RectangleF(0, 3727, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Pemegang Polis berhak untuk membatalkan Polis ini dalam waktu 7 (tujuh) hari setelah Polis diterima dengan memberitahukan secara tertulis kepada Penanggung dan mengembalikan Polis tersebut. Dalam hal ini, Penanggung akan mengembalikan premi yang telah dibayar oleh Pemegang Polis dikurangi dengan biaya Polis, biaya administrasi, dan biaya pemeriksaan kesehatan yang telah dikeluarkan oleh Penanggung, jika ada.";
            // A single unnumbered paragraph at 3757 forms the whole body of section 10.
            element1.Draw(page1, new RectangleF(0, 3757, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 11";
            // Section 11's number line is at 3807, 50 points below the section 10 paragraph at
            // 3757.
            element1.Draw(page1, new RectangleF(0, 3807, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "BERLAKU DAN BERAKHIRNYA PERTANGGUNGAN";
            // Section 11's title line is at 3837.
            element1.Draw(page1, new RectangleF(0, 3837, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1. Pertanggungan mulai berlaku sejak Polis diterbitkan dan Premi telah dibayar lunas.";
            // Item 1 is at 3867.
            element1.Draw(page1, new RectangleF(0, 3867, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. Pertanggungan berakhir apabila :";
            // Item 2 at 3897 introduces sub-items 2.1 to 2.4. Their dotted numbers are typed into
            // each string.
            element1.Draw(page1, new RectangleF(0, 3897, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.1. Tertanggung meninggal dunia dalam Masa Pertanggungan.";
            // Sub-item 2.1 is at 3927.
            element1.Draw(page1, new RectangleF(0, 3927, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.2. Pemegang Polis menarik seluruh Nilai Investasi yang dimiliki.";
            // Sub-item 2.2 is at 3957.
            element1.Draw(page1, new RectangleF(0, 3957, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.3. Habis Kontrak.";
            // Sub-item 2.3 is at 3987.
            element1.Draw(page1, new RectangleF(0, 3987, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.4. Putus kontrak dapat disebabkan oleh :";
            // Sub-item 2.4 at 4017 introduces three deeper sub-items, 2.4.1 to 2.4.3, at 4047,
            // 4077 and 4107.
            element1.Draw(page1, new RectangleF(0, 4017, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.4.1. Pemegang Polis menarik seluruh Nilai Investasi yang dimiliki.";
            // Sub-item 2.4.1 is at 4047.
            element1.Draw(page1, new RectangleF(0, 4047, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.4.2. Premi belum dilunasi dan Nilai Investasi tidak mencukupi untuk menanggung Biaya Asuransi, Biaya Administrasi, biaya lainnya (jika ada) seperti tercantum dalam pasal 7 ayat 4.";
            // Sub-item 2.4.2 at 4077 cites section 7 item 4, which is drawn at 3157.
            element1.Draw(page1, new RectangleF(0, 4077, page1.GetClientSize().Width, 48));
            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Sub-item 2.4.3 at 4107 cites section 13 item 7, which is drawn at 6337. It is the
            // last line of section 11.
            element1.Text = "2.4.3. Adanya unsur penipuan dalam klaim seperti yang tercantum dalam pasal 13 ayat 7.";
            element1.Draw(page1, new RectangleF(0, 4107, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 12";
            // Section 12's number line is at 4167 = 4107 + 60.
            element1.Draw(page1, new RectangleF(0, 4167, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PERUBAHAN-PERUBAHAN POLIS";
            // Section 12's title line is at 4197.
            element1.Draw(page1, new RectangleF(0, 4197, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1. Selama Polis ini masih berlaku, atas permintaan tertulis dari Pemegang Polis, Polis ini dapat diubah. Perubahan pada Polis ini baru berlaku secara sah jika telah disetujui oleh Penanggung dengan cara mencantumkan perubahan tersebut pada Polis atau pada endorsemen yang merupakan satu kesatuan dengan Polis.";
            // Item 1 is at 4227.
            element1.Draw(page1, new RectangleF(0, 4227, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. Perubahan-perubahan yang dapat dilakukan selama pertanggungan masih berlaku adalah : ";
            // Item 2 at 4257 introduces sub-items 2.1 to 2.4. Each sub-item is followed by
            // unnumbered explanation lines in this section.
            element1.Draw(page1, new RectangleF(0, 4257, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.1. Perubahan Yang Ditunjuk";
            // Sub-item 2.1 is at 4287.
            element1.Draw(page1, new RectangleF(0, 4287, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Perubahan Yang Ditunjuk harus memenuhi hubungan kepentingan asuransi (insurable interest).";
            // The unnumbered explanation under 2.1 is at 4317.
            element1.Draw(page1, new RectangleF(0, 4317, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.2. Penggantian Pemegang polis";
            // Sub-item 2.2 is at 4347.
            element1.Draw(page1, new RectangleF(0, 4347, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Penggantian Pemegang Polis harus memenuhi hubungan kepentingan asuransi (insurable interest).";
            // The unnumbered explanation under 2.2 is at 4377.
            element1.Draw(page1, new RectangleF(0, 4377, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.3. Perubahan Perjanjian Asuransi";
            // Sub-item 2.3 is at 4407.
            element1.Draw(page1, new RectangleF(0, 4407, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Pemegang Polis dapat mengajukan Perubahan Perjanjian asuransi untuk :";
            // The lead-in for 2.3.1 to 2.3.3 is at 4437.
            element1.Draw(page1, new RectangleF(0, 4437, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.3.1. Cara pembayaran dan Masa Pembayaran Premi.";
            // Sub-item 2.3.1 is at 4467.
            element1.Draw(page1, new RectangleF(0, 4467, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.3.2. Uang pertanggungan.";
            // Sub-item 2.3.2 is at 4497.
            element1.Draw(page1, new RectangleF(0, 4497, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.3.3. Penambahan / Pengurangan / Perubahan asuransi tumpangan";
            // Sub-item 2.3.3 is at 4527.
            element1.Draw(page1, new RectangleF(0, 4527, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Penanggung akan melakukan seleksi resiko yang diperlukan dan berhak tidak menyetujui perubahan yang diajukan Pemegang Polis.";
            // This unnumbered note at 4557 covers the changes listed under 2.3.
            element1.Draw(page1, new RectangleF(0, 4557, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.4. Perubahan Polis menjadi Polis Bebas Premi";
            // Sub-item 2.4 is at 4587.
            element1.Draw(page1, new RectangleF(0, 4587, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "Polis menjadi Polis Bebas Premi apabila : ";
            // The lead-in for 2.4.1 and 2.4.2 is at 4617.
            element1.Draw(page1, new RectangleF(0, 4617, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.4.1. Tertanggung atau Pemegang Polis meninggal dunia atau mengalami Cacat Total Tetap dalam Masa Pembayaran Premi (Khusus untuk Polis yang mempunyai manfaat tersebut).";
            // Sub-item 2.4.1 is at 4647.
            element1.Draw(page1, new RectangleF(0, 4647, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.4.2. Premi telah dibayar lunas sebelum Masa pertanggungan berakhir.";
            // Sub-item 2.4.2 at 4677 is the last line of section 12.
            element1.Draw(page1, new RectangleF(0, 4677, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 13";
            // Section 13's number line is at 4737 = 4677 + 60.
            element1.Draw(page1, new RectangleF(0, 4737, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "SYARAT DAN TATACARA PENGAJUAN KLAIM";
            // Section 13's title line is at 4767.
            element1.Draw(page1, new RectangleF(0, 4767, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1. Dokumen yang dipersyaratkan untuk menerima Manfaat Pertanggungan karena klaim meninggal dunia adalah :";
            // Item 1 at 4797 introduces six document sub-items, 1.1 to 1.6, at 4827 to 4977, which
            // is 4827 + 5 * 30.
            element1.Draw(page1, new RectangleF(0, 4797, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1.1. Polis Asli.";
            // Sub-item 1.1 is at 4827.
            element1.Draw(page1, new RectangleF(0, 4827, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1.2. Surat Keterangan Dokter mengenai sebab-sebab meninggalnya Tertanggung.";
            // Sub-item 1.2 is at 4857.
            element1.Draw(page1, new RectangleF(0, 4857, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1.3. Surat Keterangan Kematian dari instansi yang berwenang.";
            // Sub-item 1.3 is at 4887.
            element1.Draw(page1, new RectangleF(0, 4887, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1.4. Berita Acara dari Kepolisian dalam hal meninggal tidak wajar atau karena kecelakaan lalu lintas.";
            // Sub-item 1.4 is at 4917.
            element1.Draw(page1, new RectangleF(0, 4917, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1.5. Surat kematian dari yang berwenang dilegalisir oleh serendah-rendahnya Konsul Jendral R.I. apabila Tertanggung meninggal dunia di luar negeri.";
            // Sub-item 1.5 is at 4947.
            element1.Draw(page1, new RectangleF(0, 4947, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1.6. Bukti Identitas Diri Yang Ditunjuk";
            // Sub-item 1.6 is at 4977.
            element1.Draw(page1, new RectangleF(0, 4977, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. Dokumen yang dipersyaratkan untuk menerima Manfaat Pertanggungan karena klaim Cacat Tetap Total adalah :";
            // Item 2 is at 5007.
            element1.Draw(page1, new RectangleF(0, 5007, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.1. Polis Asli.";
            // Sub-item 2.1 is at 5037.
            element1.Draw(page1, new RectangleF(0, 5037, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.2. Surat Keterangan Dokter mengenai Cacat Tetap Total dan sebab-sebabnya.";
            // Sub-item 2.2 is at 5067.
            element1.Draw(page1, new RectangleF(0, 5067, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.3. Bukti identitas diri Yang Ditunjuk dan Tertanggung.";
            element1.Draw(page1, new RectangleF(0, 6097, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = " 2.4. Surat Keterangan Dokter mengenai Cacat Tetap Total setelah cacat berlangsung 6 bulan berturut-turut.";
            element1.Draw(page1, new RectangleF(0, 6127, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "3. Dokumen yang dipersyaratkan untuk menerima Nilai Investasi adalah : ";
            // Item 3 is at 6157, with sub-items 3.1 and 3.2 following 30 and 60 points below it.
            element1.Draw(page1, new RectangleF(0, 6157, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "3.1. Polis Asli (untuk Habis Kontrak atau Putus Kontrak).";
            // Sub-item 3.1 is at 6187.
            element1.Draw(page1, new RectangleF(0, 6187, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "3.2. Bukti Identitas Diri Pemegang Polis.";
            // Sub-item 3.2 is at 6217.
            element1.Draw(page1, new RectangleF(0, 6217, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "4. Penanggung berhak untuk meminta bukti-bukti pendukung lainnya yang relevan atau menunjuk Dokter pilihannya untuk memeriksa Tertanggung, jika bukti-bukti diatas atau keterangan-keterangan yang ada dalam bukti tersebut masih diragukan.";
            // Item 4 is at 6247.
            element1.Draw(page1, new RectangleF(0, 6247, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "5. Pengajuan klaim harus dilakukan secara tertulis dan disampaikan kepada Penanggung dalam waktu 30 (tiga puluh) hari sejak terjadinya klaim. Keterlambatan dalam menyampaikan bukti-bukti klaim, jika bukti-bukti kalim tidak memungkinkan disampaikan dalam waktu yang telah ditentukan, tetapi tidak melampaui 180 (seratus delapan puluh) hari dari waktu yang telah ditentukan.";
            // Item 5 is at 6277.
            element1.Draw(page1, new RectangleF(0, 6277, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "6. Manfaat Pertanggungan yang tidak diambil pada waktunya, tidak diberikan bunga dan atau ganti rugi apapun, kecuali Polis menentukan lain.";
            // Item 6 is at 6307.
            element1.Draw(page1, new RectangleF(0, 6307, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "7. Dalam hal klaim yang diajukan tidak sesuai dengan fakta atau mengandung unsur ketidakbenaran yang dilakukan dalam upaya mendapatkan Manfaat Pertanggungan, maka Penanggung tidak akan membayar klaim tersebut dan pertanggungan dihentikan secara otomatis.";
            // Item 7 at 6337 is the clause cited by section 11 sub-item 2.4.3. It is the last line
            // of section 13.
            element1.Draw(page1, new RectangleF(0, 6337, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 14";
            // Section 14's number line is at 6397 = 6337 + 60.
            element1.Draw(page1, new RectangleF(0, 6397, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PENGECUALIAN";
            // Section 14's title line is at 6427.
            element1.Draw(page1, new RectangleF(0, 6427, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1. Apabila Tertanggung Meninggal dunia akibat :";
            // Item 1 is at 6467, 40 points below the title line. Its sub-items 1.1 to 1.5 run from
            // 6497 to 6617.
            element1.Draw(page1, new RectangleF(0, 6467, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1.1. Bunuh diri baik dalam keadaaan waras maupun tidak waras, apabila terjadi dalam kurun waktu 2 (dua) tahun sejak berlakunya atau sejak dipulihkan kembali.";
            // Sub-item 1.1 is at 6497.
            element1.Draw(page1, new RectangleF(0, 6497, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1.2. Perbuatan melanggar hukum.";
            // Sub-item 1.2 is at 6527.
            element1.Draw(page1, new RectangleF(0, 6527, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1.3. Cacat bawaan / kelainan bawaan.";
            // Sub-item 1.3 is at 6557.
            element1.Draw(page1, new RectangleF(0, 6557, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1.4. Perang, baik yang dinyatakan maupun tidak.";
            // Sub-item 1.4 is at 6587.
            element1.Draw(page1, new RectangleF(0, 6587, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1.5. Radiasi ionisasi atau kontaminasi oleh radioaktif dari bahan-bahan nuklir atau limbah nuklir dari proses fusi nuklir atau dari setiap bahan senjata nuklir maka Penanggung hanya membayar Nilai Tebus, jika ada.";
            // Sub-item 1.5 is at 6617.
            element1.Draw(page1, new RectangleF(0, 6617, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. Manfaat Cacat Tetap Total tidak akan dibayarkan apabila Cacat Tetap Total tersebut terjadi karena : ";
            // Item 2 is at 6647. Its twelve sub-items run from 6677 to 6677 + 11 * 30 = 7007.
            element1.Draw(page1, new RectangleF(0, 6647, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.1. Bunuh diri baik dalam keadaan waras maupun tidak waras.";
            // Sub-item 2.1 is at 6677.
            element1.Draw(page1, new RectangleF(0, 6677, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.2. Perbuatan melanggar hukum.";
            // Sub-item 2.2 is at 6707.
            element1.Draw(page1, new RectangleF(0, 6707, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.3. Cacat bawaan / kelainan bawaan.";
            // Sub-item 2.3 is at 6737.
            element1.Draw(page1, new RectangleF(0, 6737, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.4. Perang, baik yang dinyatakan maupun tidak.";
            // Sub-item 2.4 is at 6767.
            element1.Draw(page1, new RectangleF(0, 6767, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.5. Radiasi ionisasi atau kontaminasi oleh radionaktif dari bahan-bahan nuklir atau limbah nuklir dari proses fusi nuklir atau dari setiap bahan senjata nuklir.";
            // Sub-item 2.5 is at 6797.
            element1.Draw(page1, new RectangleF(0, 6797, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.6. Terlibat dalam perkelahian tandaing bukan sebagai orang yang mempertahankan diri atau Tertanggung melukai diri sendiri atau melakukan percobaan melukai diri sendiri baik dalam keadaan waras maupun tidak waras.";
            // Sub-item 2.6 is at 6827.
            element1.Draw(page1, new RectangleF(0, 6827, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.7. Turut serta dalam penerbangan selain dari pesawat terbang komersial dengan jadwal tetap.";
            // Sub-item 2.7 is at 6857.
            element1.Draw(page1, new RectangleF(0, 6857, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.8. Pekerjaan atau jabatan Tertanggung mengandung resiko seperti : militer, polisi, pilot, buruh tambang dan pekerjaan / jabatan lainnya yang mempunyai resiko tinggi.";
            // Sub-item 2.8 is at 6887.
            element1.Draw(page1, new RectangleF(0, 6887, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.9. Olah raga atau hobi Tertanggung mengandung bahaya seperti balap mobil, balap sepeda motor, balap kuda, terbang layang, berlayar atau berenang di laut lepas, mendaki gunung, bertinju, bergulat, serta olah raga atau hobi lainnya yang mengandung bahaya dan resikonya tinggi.";
            // Sub-item 2.9 is at 6917.
            element1.Draw(page1, new RectangleF(0, 6917, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.10. Tertanggung menderita sakit mental.";
            // Sub-item 2.10 is at 6947.
            element1.Draw(page1, new RectangleF(0, 6947, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.11. Akibat pengaruh alkohol, penggunaan narkotik atau obat-obat terlarang.";
            // Sub-item 2.11 is at 6977.
            element1.Draw(page1, new RectangleF(0, 6977, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.12. Penyakit yang telah diidap sebelumnya sehingga Tertanggung mengadakan konsultasi, didiagnosa, mendapa pengobatan / perawatan dalam waktu 180 hari sebelum tanggal berlakunya Polis.";
            // Sub-item 2.12 is at 7007, the twelfth and last sub-item of item 2.
            element1.Draw(page1, new RectangleF(0, 7007, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "3. Dalam hal Yang Ditunjuk dengan sengaja melakukan kejahatan dalam usaha mendapatkan Manfaat Pertanggungan, maka Manfaat Pertanggungan akan diberikan kepada Yang Ditunjuka lainnya yang tidak terlibat dalam kejahatan tersebut.";
            // Item 3 at 7037 is the last line of section 14.
            element1.Draw(page1, new RectangleF(0, 7037, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "PASAL 15";
            // Section 15's number line is at 7097 = 7037 + 60.
            element1.Draw(page1, new RectangleF(0, 7097, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "ASPEK-ASPEK HUKUM";
            // Section 15's title line is at 7127.
            element1.Draw(page1, new RectangleF(0, 7127, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "1. Polis ini tunduk pada hukum yang berlaku di Indonesia";
            // Item 1 is at 7157.
            element1.Draw(page1, new RectangleF(0, 7157, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2. Dalam hal terjadi perselisihan anatara Penanggung dengan Pemegang Polis atau yang berkepentingan salam asuransi ini, maka :";
            // Item 2 at 7187 introduces the two sub-items that end the page.
            element1.Draw(page1, new RectangleF(0, 7187, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element1.Text = "2.1. Semua masalah atau sengketa yang timbul dari perjanjian asuransi ini akan diselesaikan terlebih dahulu secara musyawarah.";
            // Sub-item 2.1 is at 7217.
            element1.Draw(page1, new RectangleF(0, 7217, page1.GetClientSize().Width, 48));

            element1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element1.StringFormat.Alignment = PdfTextAlignment.Left;
            element1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // This is the last drawn line.
            element1.Text = "2.2. Apabila cara musyawarah tidak dapat menyelesaikan masalah atau sengketa tersebut, maka masalah atau sengketa tersebut akan terselesaikan di Kantor Pengadilan Negeri sesuai dengan tempat kedudukan Kantor Penanggung yang terdekat dengen tempat kedudukan Pemegang Polis atau yang berkepentingan dalam asuransi ini.";
            // This last Draw uses y 7247, and its 48-point box ends at 7295, the full client
            // height, so there is no room left below it. Adding a line anywhere above means
            // shifting every later y by the same step and raising h by that amount.
            element1.Draw(page1, new RectangleF(0, 7247, page1.GetClientSize().Width, 48));

            // The whole PDF is written into this memory stream, so the result reaches the save
            // service as a stream and is not written to a file path here.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // Save has to come after the last Draw and before Close: it serializes everything
            // drawn on the page so far into the stream.
            doc.Save(stream);
            // Close(true) releases the document completely, so no document member may be used
            // after this point. Only the stream carries the result onward.
            doc.Close(true);
            // This resolves the ISave implementation registered with Xamarin.Forms
            // DependencyService for the running platform and passes it the file name, the PDF MIME
            // type and the stream. DependencyService.Get returns null when no implementation is
            // registered, and in that case this call throws a NullReferenceException out of the
            // constructor.
            DependencyService.Get<LorveBex.Utils.ISave>().Save("KetentuanUmumPolis.pdf", "application/pdf", stream);

        }
    }
}
