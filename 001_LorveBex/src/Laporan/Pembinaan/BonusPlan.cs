/*
 * Builds a one-page PDF that lays out a bonus plan as fixed text blocks and bordered tables, then
 * passes the bytes to a platform save service. All the work happens in the BonusPlan constructor.
 * A single PdfTextElement is reused for every text block, with its Font, Text and StringFormat
 * reassigned before each Draw, while table borders are stroked on the page's PdfGraphics over the
 * same rectangles the cell text uses. Positions are absolute points inside the margin-reduced
 * client area, and four cumulative TranslateTransform calls push everything drawn after them
 * further down the page. The document is saved to a MemoryStream and closed before the stream is
 * handed to ISave.
 */
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf;
using Syncfusion.Drawing;


namespace Laporan.Pembinaan
{
    /// <summary>
    /// Holds no fields or other members besides its constructor, so all drawing state lives in that
    /// constructor's locals and is discarded once the file has been handed off. Each new instance
    /// rebuilds the whole document from the hard-coded strings and coordinates, and calls the save
    /// service again with the same file name.
    /// </summary>
    public class BonusPlan
    {
        /// <summary>
        /// Constructing the object draws the whole document into a PdfDocument that is local to
        /// this constructor and hands it to the platform ISave service as BonusPlan.pdf.
        /// </summary>
        public BonusPlan()
        {
            // Created, filled and closed inside this constructor, so no caller ever sees the
            // document object; only the saved stream leaves the method.
            PdfDocument doc = new PdfDocument();
            // Custom page size in points (1220 wide, 3747 tall). Every RectangleF below is
            // measured inside the client area left after the margins.
            doc.PageSettings.Size = new Syncfusion.Drawing.SizeF(1220, 3747);
            // A 140-point margin on every side shrinks the drawable client area to 1220 - 280 =
            // 940 points wide and 3747 - 280 = 3467 points tall. Every coordinate below is
            // measured from the client area's top-left corner, with y growing downward.
            doc.PageSettings.SetMargins(140f);
            // Pages.Add is called once and every Draw below targets this page. The y coordinates
            // are therefore chosen so that the last block, after all the downward shifts, still
            // fits inside the 3467-point client height.
            PdfPage page = doc.Pages.Add();
            // The same graphics object receives the rectangle borders directly and, through the
            // page, the text elements. Any transform applied to it therefore moves borders and
            // cell text together, and each later transform is added on top of the ones already in
            // effect.
            PdfGraphics g = page.Graphics;
            // Every text block draws with this black brush because textContent is given it once
            // and it is never reassigned.
            PdfBrush brush = new PdfSolidBrush(Color.Black);
            PdfFont headerFont = new PdfStandardFont(PdfFontFamily.Helvetica, 12f, PdfFontStyle.Bold);
            // The 12-point regular font is the starting font of textContent, but it is replaced
            // before textContent first draws, so no shown text is rendered at 12 points.
            PdfFont contentFont = new PdfStandardFont(PdfFontFamily.Helvetica, 12f, PdfFontStyle.Regular);
            // The pen starts from a white brush, and the Color assignment that follows sets it to
            // black, so every table border is stroked in black. Its width stays at the library
            // default.
            PdfPen pen = new PdfPen(new PdfSolidBrush(Color.White));
            pen.Color = Color.Black;
            // textContent holds a reference to this format object, not a copy of its values. When
            // the first body-text block switches textContent's StringFormat to left and top
            // alignment, it changes this same object, so only the title is drawn centered.
            PdfStringFormat center = new PdfStringFormat(PdfTextAlignment.Center);
            center.LineAlignment = PdfVerticalAlignment.Middle;
            PdfStringFormat right = new PdfStringFormat(PdfTextAlignment.Right);
            right.LineAlignment = PdfVerticalAlignment.Middle;
            // The one text element used for the whole document. Font, StringFormat and Text
            // persist between Draw calls, so a block that sets only Text, as every table cell
            // does, inherits whatever font and alignment the previous block left behind.
            PdfTextElement textContent = new PdfTextElement() { Brush = brush, StringFormat = center, Font = contentFont };
            PdfTextElement textHeader = new PdfTextElement();
            textHeader.Brush = brush;
            textHeader.StringFormat = right;
            textHeader.Font = contentFont;

            // The title uses 38-point bold Helvetica. With the shared format still centered both
            // ways, the text sits in the middle of its 48-point-tall band.
            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38f, PdfFontStyle.Bold);
            textContent.Text = "Prima-Link - Plan";
            // GetClientSize().Width is 940 here, so the title band spans the full width between
            // the margins, starting 37 points below the top margin.
            textContent.Draw(page, new RectangleF(0, 37, page.GetClientSize().Width, 48));

            // From here on every text block uses 28-point regular Helvetica. The repeated
            // reassignments in later blocks recreate the same font each time, so the font never
            // changes after this point.
            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            // Mutates the shared format object. From now on all paragraphs and all table cells are
            // left-aligned and top-aligned inside their rectangles.
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Jenis dan % Pembagian Bonus Prima-Link - Plan:";
            // Each paragraph gets a 120-point-tall box, but the next one starts only 30 or 60
            // points lower. The vertical spacing is fixed by these y literals, not by how many
            // lines the text actually wraps to at 940 points wide.
            textContent.Draw(page, new RectangleF(0, 97, page.GetClientSize().Width, 120));
            
            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Dasar Perhitungan Bonus Prima-Link diperhitungkan dari Pembayaran Premi Nasabah perbulan (Premi Tahun Pertama Saja) yaitu:";
            // Placed 60 points below the previous block because that sentence is long enough to
            // wrap onto a second line at 28 points. One-line blocks like this one step by 30.
            textContent.Draw(page, new RectangleF(0, 157, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Bonus Referensi 25% dari Premi per bulan (selama 3 Tahun)";
            // The 25% referral rate announced here is broken down year by year later, in the
            // referral bonus section.
            textContent.Draw(page, new RectangleF(0, 187, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Bonus diluar Referensi dihitung berdasarkan NPV (National Premi Value), dimana NPV = 32% dari Pembayaran Premi Nasabah per-bulan (Premi Tahun Pertama)";
            // Long enough to wrap, so the next block is placed 60 points lower instead of 30.
            textContent.Draw(page, new RectangleF(0, 217, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Pembayaran Premi oleh Nasabah tahunan dalam perhitungan Bonus dijadikan bulanan";
            // Annual premium payments are described here as converted to monthly amounts. The same
            // rule is repeated in the position, level and royalty sections below.
            textContent.Draw(page, new RectangleF(0, 277, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Bonus hanya bisa diperoleh jika Leader membayar Premi tiap bulan dan Setiap tahun berikutnya wajib menambahkan 1 polis baru untuk No ID pribadinya";
            // Another two-line sentence, followed by a 60-point step to the "Contoh" heading.
            textContent.Draw(page, new RectangleF(0, 337, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Contoh Perhitungan NPV:";
            // Introduces the worked example that the next three blocks spell out.
            textContent.Draw(page, new RectangleF(0, 397, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Omzet Premi Nasabah per bulan di Prima-Link Rp.10.000.000.000";
            // The 10,000,000,000 figure is the example turnover that the NPV and elite bonus
            // examples further down also start from.
            textContent.Draw(page, new RectangleF(0, 427, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Total Bonus = 32 % x Omzet = 32 % X 10.000.000.000 = 3.200.000.000 (Total bonus dibagikan)";
            // Worked number shown to the reader: 32% of 10,000,000,000 is 3,200,000,000, the pool
            // that gets divided.
            textContent.Draw(page, new RectangleF(0, 487, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "NPV = Total Bonus : Persentase Bonus keluar (maks.137%) di bulan Kualifikasi";
            // The 137% ceiling is the sum of the section percentages drawn below: elite 10 +
            // position 40 + level 82 + royalty 5 = 137.
            textContent.Draw(page, new RectangleF(0, 517, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Macam-Macam Bonus:";
            // Heading of the list of the five numbered bonus types. Each numbered heading below is
            // drawn at x = 0, with a 60-point gap before it.
            textContent.Draw(page, new RectangleF(0, 577, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "1. Bonus Referensi 25 % Premi";
            // Section 1 (referral bonus). Numbered headings sit at x = 0, "Syarat dan Ketentuan"
            // sub-headings at x = 3, bullets at x = 6, and the level-bonus formula at x = 9,
            // giving a 3-point indent per level.
            textContent.Draw(page, new RectangleF(0, 637, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Syarat dan Ketentuan:";
            // Drawn before any translation, so it lands exactly at y = 667 inside the client area.
            textContent.Draw(page, new RectangleF(3, 667, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Semua Posisi bisa mendapat Bonus Referensi";
            // The graphics are moved 30 points down first, so this bullet and every block after
            // it sit one line below the "Syarat dan Ketentuan" heading.
            g.TranslateTransform(0, 30);
            // The same y as the heading above, but drawn after the 30-point shift, so it lands at
            // 697 on the page. From here on, every y literal is smaller than the page position it
            // produces by the total shift in effect at that point.
            textContent.Draw(page, new RectangleF(6, 667, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Wajib Tutup Polis Premi Pribadi min. Rp.350.000 setiap Bulan (Premi tahun Pertama)";
            // Shifted position 727 on the page.
            textContent.Draw(page, new RectangleF(6, 697, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Mendapat Bonus Referensi selama 3 tahun (36x Pembayaran Premi), Tahun Pertama = 14,29%, Tahun Kedua = 7,14%, Tahun Ketiga= 3,57 % dari Nilai Premi yang dibayar " +
                "setiap bulan oleh Nasabah atau mitra yang kita referensikan";
            // The three yearly rates shown add up to the section's headline rate: 14.29 + 7.14 +
            // 3.57 = 25.00%. The two concatenated string parts form one paragraph that wraps
            // across lines.
            textContent.Draw(page, new RectangleF(6, 727, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "2. Bonus Elit 10% NPV";
            // Section 2 (elite bonus), placed 60 points below the previous block because that
            // paragraph wraps.
            textContent.Draw(page, new RectangleF(0, 787, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Syarat dan Ketentuan:";
            // Each "Syarat dan Ketentuan" sub-heading uses x = 3, one indent step right of its
            // numbered section heading.
            textContent.Draw(page, new RectangleF(3, 827, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Semua Posisi bisa mendapat Bonus Elit";
            textContent.Draw(page, new RectangleF(6, 857, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Wajib Tutup Polis Premi Pribadi min. Rp.350.000 setiap bulan (Premi tahun Pertama)";
            textContent.Draw(page, new RectangleF(6, 887, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Bonus ini diberikan setiap merekrut mitra baru dengan pembayaran Premi minimal Rp.350.000/ Bulan";
            // The 350,000 minimum premium here matches the personal premium minimum in the bullet
            // above it.
            textContent.Draw(page, new RectangleF(6, 917, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Bonus Elit diterima ditentukan oleh:";
            // Introduces the two-column table drawn next.
            textContent.Draw(page, new RectangleF(6, 947, page.GetClientSize().Width, 120));

            // The elite table has two columns, 200 and 100 points wide, spanning x 0 to 300. Rows
            // start 30 points apart while each rectangle is 40 tall; every table in this method
            // uses the same 30/40 geometry.
            g.DrawRectangle(pen, 0, 977, 200, 40);
            textContent.Text = "Total Rekrut/Referensi Per Bulan";
            // The cell text uses the same rectangle as its border, so the two stay aligned under
            // any translation. The text inherits the 28-point left/top format left by the previous
            // paragraph.
            textContent.Draw(page, new RectangleF(0, 977, 200, 40));

            g.DrawRectangle(pen, 200, 977, 100, 40);
            textContent.Text = "Total Bagian";
            textContent.Draw(page, new RectangleF(200, 977, 100, 40));

            g.DrawRectangle(pen, 0, 1007, 200, 40);
            // Lowest tier of the lookup: 5 to 9 recruits per month earn 1 share. The table has no
            // row for fewer than 5 recruits.
            textContent.Text = "5 – 9 Mitra";
            textContent.Draw(page, new RectangleF(0, 1007, 200, 40));

            g.DrawRectangle(pen, 200, 1007, 100, 40);
            textContent.Text = "1 Bagian";
            textContent.Draw(page, new RectangleF(200, 1007, 100, 40));

            g.DrawRectangle(pen, 0, 1037, 200, 40);
            // Ten or more recruits earn 2 shares, the highest tier in the table.
            textContent.Text = "≥ 10 Mitra";
            textContent.Draw(page, new RectangleF(0, 1037, 200, 40));

            g.DrawRectangle(pen, 200, 1037, 100, 40);
            textContent.Text = "2 Bagian";
            textContent.Draw(page, new RectangleF(200, 1037, 100, 40));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Bonus Elit = (Total Bagian Anda X 10% X NPV) / Total Bagian Bonus Elit";
            // Formula paragraph at x = 0, drawn after the table rows; it starts 30 points below
            // the last row's y.
            textContent.Draw(page, new RectangleF(0, 1067, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Contoh:";
            textContent.Draw(page, new RectangleF(0, 1127, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Asumsi yang mendapat Bonus Elit ada 1.000 Bagian dengan omzet perusahaan Rp.10.000.000.000";
            // The example assumes 1,000 shares in total, the divisor used two blocks below.
            textContent.Draw(page, new RectangleF(0, 1157, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "NPV = Rp.10 M x 32% =Rp.3.200.000.000 : 137%= Rp. 2.335.766.423";
            // Worked number: 10,000,000,000 x 32% = 3,200,000,000, and 3,200,000,000 / 1.37 is
            // about 2,335,766,423, the NPV used in the next line.
            textContent.Draw(page, new RectangleF(0, 1187, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Bonus Elit = 1/1000 (10% x 2.335.766.423) = Rp.233.576/ Bagian";
            // Worked number: 10% of 2,335,766,423 is about 233,576,642. Divided by the 1,000
            // shares it gives about 233,576 per share, the figure printed here.
            textContent.Draw(page, new RectangleF(0, 1217, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "3. Bonus Posisi 40% NPV";
            // Section 3 (position bonus).
            textContent.Draw(page, new RectangleF(0, 1277, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Syarat dan Ketentuan:";
            textContent.Draw(page, new RectangleF(3, 1307, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Omzet Group perbulan dihitung dari Omzet premi nasabah baru dan nasabah lama pembayaran premi 12 (dua belas) bulan pertama (jika ada pembayaran premi tahunan akan dijadikan bulanan).";
            // Long paragraph; it is followed by a 30-point step and then a 60-point step before
            // the "Bonus Posisi:" heading.
            textContent.Draw(page, new RectangleF(3, 1337, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Bonus Posisi dibagikan kepada mitra sama rata berdasarkan Kualifikasi yang sudah ditentukan di dalam table.";
            textContent.Draw(page, new RectangleF(3, 1367, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Kenaikan Posisi berdasarkan Omzet 3(tiga) Group dalam Satu periode sesuai dengan syarat yang sudah ditentukan:";
            // Wraps to two lines, so the next block comes 60 points lower.
            textContent.Draw(page, new RectangleF(3, 1427, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Bonus Posisi:";
            textContent.Draw(page, new RectangleF(3, 1487, page.GetClientSize().Width, 120));

            // The position table has five columns, 60, 100, 200, 70 and 500 points wide, with left
            // edges at 0, 60, 160, 360 and 430. The right edge at 930 stays inside the 940-point
            // client width.
            g.DrawRectangle(pen, 0, 1517, 60, 40);
            textContent.Text = "Posisi";
            textContent.Draw(page, new RectangleF(0, 1517, 60, 40));

            g.DrawRectangle(pen, 60, 1517, 100, 40);
            textContent.Text = "Jenis Bonus";
            textContent.Draw(page, new RectangleF(60, 1517, 100, 40));

            g.DrawRectangle(pen, 160, 1517, 200, 40);
            textContent.Text = "Omzet Per Group/Bulan (Rp.)";
            textContent.Draw(page, new RectangleF(160, 1517, 200, 40));

            // The N% column is 70 points wide, room for "12 %" in the 28 pt font set earlier; the
            // premium column after it starts at 430.
            g.DrawRectangle(pen, 360, 1517, 70, 40);
            textContent.Text = "N %";
            textContent.Draw(page, new RectangleF(360, 1517, 70, 40));

            g.DrawRectangle(pen, 430, 1517, 500, 40);
            // The widest column, 500 points, carries this header; its cells below hold only the
            // monthly premium amounts.
            textContent.Text = "Tutup Premi/Bulan (Rp.) Tahun pertama polis";
            textContent.Draw(page, new RectangleF(430, 1517, 500, 40));

            g.DrawRectangle(pen, 0, 1547, 60, 40);
            // First data row. Three of its cells are given empty text, but their borders are still
            // stroked by DrawRectangle, so the grid stays complete.
            textContent.Text = "Agency";
            textContent.Draw(page, new RectangleF(0, 1547, 60, 40));

            g.DrawRectangle(pen, 60, 1547, 100, 40);
            textContent.Text = "";
            textContent.Draw(page, new RectangleF(60, 1547, 100, 40));

            g.DrawRectangle(pen, 160, 1547, 200, 40);
            textContent.Text = "";
            textContent.Draw(page, new RectangleF(160, 1547, 200, 40));

            g.DrawRectangle(pen, 360, 1547, 70, 40);
            // The 0% in this row is the only zero rate in the table; the rows below carry 12, 8, 5
            // and then 3 percent.
            textContent.Text = "0 %";
            textContent.Draw(page, new RectangleF(360, 1547, 70, 40));

            g.DrawRectangle(pen, 430, 1547, 500, 40);
            textContent.Text = "";
            textContent.Draw(page, new RectangleF(430, 1547, 500, 40));

            g.DrawRectangle(pen, 0, 1577, 60, 40);
            // Each data row is drawn 30 points below the previous one, with five rectangle/text
            // pairs sharing that row's y.
            textContent.Text = "Team Agency";
            textContent.Draw(page, new RectangleF(0, 1577, 60, 40));

            g.DrawRectangle(pen, 60, 1577, 100, 40);
            textContent.Text = "Team";
            textContent.Draw(page, new RectangleF(60, 1577, 100, 40));

            g.DrawRectangle(pen, 160, 1577, 200, 40);
            // Group turnover thresholds per row: 2.45 jt, 4.9 jt, 15 jt, 50 jt, 100 jt, 200 jt,
            // 400 jt, 800 jt. From 50 jt upward each row doubles the previous one.
            textContent.Text = "3 X @Rp.2.450.000";
            textContent.Draw(page, new RectangleF(160, 1577, 200, 40));

            g.DrawRectangle(pen, 360, 1577, 70, 40);
            textContent.Text = "12 %";
            textContent.Draw(page, new RectangleF(360, 1577, 70, 40));

            g.DrawRectangle(pen, 430, 1577, 500, 40);
            // The premium column reads 350,000 for the Team, Leader and Bronze rows and 700,000
            // from Silver upward.
            textContent.Text = "350.000";
            textContent.Draw(page, new RectangleF(430, 1577, 500, 40));

            g.DrawRectangle(pen, 0, 1607, 60, 40);
            textContent.Text = "Leader Agency";
            textContent.Draw(page, new RectangleF(0, 1607, 60, 40));

            g.DrawRectangle(pen, 60, 1607, 100, 40);
            textContent.Text = "Team + Leader";
            textContent.Draw(page, new RectangleF(60, 1607, 100, 40));

            g.DrawRectangle(pen, 160, 1607, 200, 40);
            // Exactly twice the Team Agency threshold above it: 2 x 2,450,000 = 4,900,000.
            textContent.Text = "3 X @Rp.4.900.000";
            textContent.Draw(page, new RectangleF(160, 1607, 200, 40));

            g.DrawRectangle(pen, 360, 1607, 70, 40);
            textContent.Text = "8 %";
            textContent.Draw(page, new RectangleF(360, 1607, 70, 40));

            g.DrawRectangle(pen, 430, 1607, 500, 40);
            textContent.Text = "350.000";
            textContent.Draw(page, new RectangleF(430, 1607, 500, 40));

            g.DrawRectangle(pen, 0, 1637, 60, 40);
            textContent.Text = "Bronze Agency";
            textContent.Draw(page, new RectangleF(0, 1637, 60, 40));

            g.DrawRectangle(pen, 60, 1637, 100, 40);
            textContent.Text = "Bronze + Leader";
            textContent.Draw(page, new RectangleF(60, 1637, 100, 40));

            g.DrawRectangle(pen, 160, 1637, 200, 40);
            textContent.Text = "3 X @Rp.15 JT";
            textContent.Draw(page, new RectangleF(160, 1637, 200, 40));

            g.DrawRectangle(pen, 360, 1637, 70, 40);
            textContent.Text = "5 %";
            textContent.Draw(page, new RectangleF(360, 1637, 70, 40));

            g.DrawRectangle(pen, 430, 1637, 500, 40);
            textContent.Text = "350.000";
            textContent.Draw(page, new RectangleF(430, 1637, 500, 40));

            g.DrawRectangle(pen, 0, 1667, 60, 40);
            textContent.Text = "Silver Agency";
            textContent.Draw(page, new RectangleF(0, 1667, 60, 40));

            g.DrawRectangle(pen, 60, 1667, 100, 40);
            // From this row on, the second column names the current position plus the one directly
            // below it.
            textContent.Text = "Silver + Bronze";
            textContent.Draw(page, new RectangleF(60, 1667, 100, 40));

            g.DrawRectangle(pen, 160, 1667, 200, 40);
            textContent.Text = "3 X @Rp.50 JT";
            textContent.Draw(page, new RectangleF(160, 1667, 200, 40));

            g.DrawRectangle(pen, 360, 1667, 70, 40);
            // Silver, Gold, Platinum, Titanium and Crown all carry 3% in this column.
            textContent.Text = "3 %";
            textContent.Draw(page, new RectangleF(360, 1667, 70, 40));

            g.DrawRectangle(pen, 430, 1667, 500, 40);
            // First row with the higher 700,000 premium requirement.
            textContent.Text = "700.000";
            textContent.Draw(page, new RectangleF(430, 1667, 500, 40));

            g.DrawRectangle(pen, 0, 1697, 60, 40);
            textContent.Text = "Gold Agency";
            textContent.Draw(page, new RectangleF(0, 1697, 60, 40));

            g.DrawRectangle(pen, 60, 1697, 100, 40);
            // The leading space in this and the next few labels is part of the drawn text and
            // shifts it slightly inside the left-aligned cell.
            textContent.Text = " Gold + Silver";
            textContent.Draw(page, new RectangleF(60, 1697, 100, 40));

            g.DrawRectangle(pen, 160, 1697, 200, 40);
            textContent.Text = "3 X @Rp.100 JT";
            textContent.Draw(page, new RectangleF(160, 1697, 200, 40));

            g.DrawRectangle(pen, 360, 1697, 70, 40);
            textContent.Text = "3 %";
            textContent.Draw(page, new RectangleF(360, 1697, 70, 40));

            g.DrawRectangle(pen, 430, 1697, 500, 40);
            textContent.Text = "700.000";
            textContent.Draw(page, new RectangleF(430, 1697, 500, 40));

            g.DrawRectangle(pen, 0, 1727, 60, 40);
            textContent.Text = "Platinum Agency";
            textContent.Draw(page, new RectangleF(0, 1727, 60, 40));

            g.DrawRectangle(pen, 60, 1727, 100, 40);
            textContent.Text = " Platinum + Gold";
            textContent.Draw(page, new RectangleF(60, 1727, 100, 40));

            g.DrawRectangle(pen, 160, 1727, 200, 40);
            // Twice the Gold threshold: 2 x 100 jt = 200 jt.
            textContent.Text = "3 X @Rp.200 JT";
            textContent.Draw(page, new RectangleF(160, 1727, 200, 40));

            g.DrawRectangle(pen, 360, 1727, 70, 40);
            textContent.Text = "3 %";
            textContent.Draw(page, new RectangleF(360, 1727, 70, 40));

            g.DrawRectangle(pen, 430, 1727, 500, 40);
            textContent.Text = "700.000";
            textContent.Draw(page, new RectangleF(430, 1727, 500, 40));

            g.DrawRectangle(pen, 0, 1757, 60, 40);
            textContent.Text = "Titanium Agency";
            textContent.Draw(page, new RectangleF(0, 1757, 60, 40));

            g.DrawRectangle(pen, 60, 1757, 100, 40);
            textContent.Text = " Titanium + Platinum";
            textContent.Draw(page, new RectangleF(60, 1757, 100, 40));

            g.DrawRectangle(pen, 160, 1757, 200, 40);
            textContent.Text = "3 X @Rp.400 JT";
            textContent.Draw(page, new RectangleF(160, 1757, 200, 40));

            g.DrawRectangle(pen, 360, 1757, 70, 40);
            textContent.Text = "3 %";
            textContent.Draw(page, new RectangleF(360, 1757, 70, 40));

            g.DrawRectangle(pen, 430, 1757, 500, 40);
            textContent.Text = "700.000";
            textContent.Draw(page, new RectangleF(430, 1757, 500, 40));

            g.DrawRectangle(pen, 0, 1787, 60, 40);
            textContent.Text = "Crown Agency";
            textContent.Draw(page, new RectangleF(0, 1787, 60, 40));

            g.DrawRectangle(pen, 60, 1787, 100, 40);
            textContent.Text = " Crown + Titanium";
            textContent.Draw(page, new RectangleF(60, 1787, 100, 40));

            g.DrawRectangle(pen, 160, 1787, 200, 40);
            // Last row of the position table at y 1787. The formula paragraph follows 30 points
            // lower, at 1817.
            textContent.Text = "3 X @Rp.800 JT";
            textContent.Draw(page, new RectangleF(160, 1787, 200, 40));

            g.DrawRectangle(pen, 360, 1787, 70, 40);
            textContent.Text = "3 %";
            textContent.Draw(page, new RectangleF(360, 1787, 70, 40));

            g.DrawRectangle(pen, 430, 1787, 500, 40);
            textContent.Text = "700.000";
            textContent.Draw(page, new RectangleF(430, 1787, 500, 40));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top; 
            textContent.Text = "Bonus Posisi = (N % X NPV) / Mitra Kualifikasi Bonus Posisi";
            // The N % in the formula refers to the percentage column of the table just drawn.
            textContent.Draw(page, new RectangleF(0, 1817, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "4. Bonus Level 82% NPV";
            // Section 4 (level bonus). Its headline 82% is reached by adding the table rates drawn
            // below to the extra rates given after the table.
            textContent.Draw(page, new RectangleF(0, 1877, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Syarat dan ketentuan:";
            textContent.Draw(page, new RectangleF(3, 1907, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Semua Posisi bisa mendapat Bonus Level";
            textContent.Draw(page, new RectangleF(6, 1937, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Wajib Tutup Polis Premi Pribadi min. Rp.350.000 dan Rp.700.000 setiap bulan (Premi tahun Pertama) seperti dalam table Bonus Level";
            // The two premium amounts here, 350,000 and 700,000, are the two values used in the
            // requirement column of the level table.
            textContent.Draw(page, new RectangleF(6, 1967, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Besarnya bonus setiap kumpulan level dihitung dari Omzet premi nasabah baru dan nasabah lama pembayaran premi 12 (dua belas) bulan pertama (jika ada pembayaran premi tahunan akan dijadikan bulanan)";
            textContent.Draw(page, new RectangleF(6, 1997, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Setiap jalur/group Anda akan dihitung kedalaman 5 kumpulan sampai tanpa batas (infinity) sesuai dengan syarat total Omzet Premi Polis group yang Anda miliki";
            // Long enough to wrap, and the formula that follows is drawn only 30 points lower.
            textContent.Draw(page, new RectangleF(6, 2027, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Bonus Level = (% X Nilai Premi Value X Rp. Group kumpulan ke N) / Total Rp. Group kumpulan ke N";
            // The only block indented to x = 9, one step deeper than the bullets above it.
            textContent.Draw(page, new RectangleF(9, 2057, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Ada 7 (Tujuh) Kelompok Bonus Level :";
            // Announces seven groups; the table below draws exactly seven data rows.
            textContent.Draw(page, new RectangleF(3, 2087, page.GetClientSize().Width, 120));

            // The level table has three columns, 100, 100 and 200 points wide, spanning x 0 to
            // 400. Its header lands at page y 2147 because of the first 30-point shift.
            g.DrawRectangle(pen, 0, 2117, 100, 40);
            textContent.Text = "Kelompok Level";
            textContent.Draw(page, new RectangleF(0, 2117, 100, 40));

            g.DrawRectangle(pen, 100, 2117, 100, 40);
            textContent.Text = "% BONUS 5 Kumpulan";
            textContent.Draw(page, new RectangleF(100, 2117, 100, 40));

            g.DrawRectangle(pen, 200, 2117, 200, 40);
            textContent.Text = "Syarat Tutup Premi Setiap Bulan (Rp)";
            textContent.Draw(page, new RectangleF(200, 2117, 200, 40));

            // First data row. Asterisks in the label are part of the drawn text.
            g.DrawRectangle(pen, 0, 2147, 100, 40);
            textContent.Text = "Rp.350.000 *";
            textContent.Draw(page, new RectangleF(0, 2147, 100, 40));

            g.DrawRectangle(pen, 100, 2147, 100, 40);
            // 15% over five levels is 3% per level, as the cell itself states.
            textContent.Text = "15% (3 % setiap Kumpulan Level)";
            textContent.Draw(page, new RectangleF(100, 2147, 100, 40));

            g.DrawRectangle(pen, 200, 2147, 200, 40);
            textContent.Text = "350.000";
            textContent.Draw(page, new RectangleF(200, 2147, 200, 40));

            g.DrawRectangle(pen, 0, 2177, 100, 40);
            // The second row's rate of 10% over five levels works out to 2% per level.
            textContent.Text = "Rp.700.000 **";
            textContent.Draw(page, new RectangleF(0, 2177, 100, 40));

            g.DrawRectangle(pen, 100, 2177, 100, 40);
            textContent.Text = "10% (2 % setiap Kumpulan Level)";
            textContent.Draw(page, new RectangleF(100, 2177, 100, 40));

            g.DrawRectangle(pen, 200, 2177, 200, 40);
            textContent.Text = "350.000";
            textContent.Draw(page, new RectangleF(200, 2177, 200, 40));

            g.DrawRectangle(pen, 0, 2207, 100, 40);
            // Third data row, drawn at page y 2237 (2207 + 30).
            textContent.Text = "Rp.1.000.000";
            textContent.Draw(page, new RectangleF(0, 2207, 100, 40));

            g.DrawRectangle(pen, 100, 2207, 100, 40);
            textContent.Text = "10% (2 % setiap Kumpulan Level)";
            textContent.Draw(page, new RectangleF(100, 2207, 100, 40));

            g.DrawRectangle(pen, 200, 2207, 200, 40);
            textContent.Text = "350.000";
            textContent.Draw(page, new RectangleF(200, 2207, 200, 40));

            // The second shift brings the total offset to 60. The next row reuses the literal 2207
            // but lands at page y 2267, exactly 30 below the row just drawn at 2237.
            g.TranslateTransform(0, 30);
            g.DrawRectangle(pen, 0, 2207, 100, 40);
            textContent.Text = "Rp.3.000.000";
            textContent.Draw(page, new RectangleF(0, 2207, 100, 40));

            g.DrawRectangle(pen, 100, 2207, 100, 40);
            textContent.Text = "10% (2 % setiap Kumpulan Level)";
            textContent.Draw(page, new RectangleF(100, 2207, 100, 40));

            g.DrawRectangle(pen, 200, 2207, 200, 40);
            textContent.Text = "350.000";
            textContent.Draw(page, new RectangleF(200, 2207, 200, 40));

            // With a total offset of 60, y 2237 lands at page y 2297, continuing the 30-point row
            // pitch.
            g.DrawRectangle(pen, 0, 2237, 100, 40);
            textContent.Text = "Rp.7.000.000";
            textContent.Draw(page, new RectangleF(0, 2237, 100, 40));

            g.DrawRectangle(pen, 100, 2237, 100, 40);
            textContent.Text = "10% (2 % setiap Kumpulan Level)";
            textContent.Draw(page, new RectangleF(100, 2237, 100, 40));

            g.DrawRectangle(pen, 200, 2237, 200, 40);
            textContent.Text = "350.000";
            textContent.Draw(page, new RectangleF(200, 2237, 200, 40));

            // The third shift makes the total offset 90, so the literal 2237 now lands at page y
            // 2327.
            g.TranslateTransform(0, 30);
            g.DrawRectangle(pen, 0, 2237, 100, 40);
            textContent.Text = "Rp.15.000.000";
            textContent.Draw(page, new RectangleF(0, 2237, 100, 40));

            g.DrawRectangle(pen, 100, 2237, 100, 40);
            textContent.Text = "10% (2 % setiap Kumpulan Level)";
            textContent.Draw(page, new RectangleF(100, 2237, 100, 40));

            g.DrawRectangle(pen, 200, 2237, 200, 40);
            textContent.Text = "350.000";
            textContent.Draw(page, new RectangleF(200, 2237, 200, 40));

            // The fourth and last shift makes the total offset 120, so this last row lands at page
            // y 2357. Every block below is drawn 120 points lower than its literal y.
            g.TranslateTransform(0, 30);
            g.DrawRectangle(pen, 0, 2237, 100, 40);
            textContent.Text = "Rp.30.000.000";
            textContent.Draw(page, new RectangleF(0, 2237, 100, 40));

            g.DrawRectangle(pen, 100, 2237, 100, 40);
            // The seven row rates add up to 15 + 10 + 10 + 10 + 10 + 10 + 5 = 70%.
            textContent.Text = "5% (1% setiap Kumpulan Level)";
            textContent.Draw(page, new RectangleF(100, 2237, 100, 40));

            g.DrawRectangle(pen, 200, 2237, 200, 40);
            textContent.Text = "700.000";
            textContent.Draw(page, new RectangleF(200, 2237, 200, 40));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Untuk Bonus Level 350.000 tidak diperoleh jika di periode berjalan Leader mencapai Bonus Posisi Silver Agency";
            // Literal 2267 plus the 120-point offset places this paragraph at page y 2387, 30
            // below the last table row.
            textContent.Draw(page, new RectangleF(3, 2267, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Untuk Bonus Level 700.000 tidak diperoleh jika di periode berjalan Leader mencapai Bonus Posisi Gold Agency";
            textContent.Draw(page, new RectangleF(3, 2297, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Bagi Leader yang memiliki 3 jalur dan belum mencapai Bonus Posisi maka anda berhak mendapat tambahan Bonus Level 350, kumpulan 1 dan Kumpulan 2, " +
                "dimana Untuk Kumpulan 1 ada penambahan 7% dan Kumpulan 2 ada penambahan 5%";
            // The extra 7% and 5% here add 12 points to the 70% in the table, giving the 82% in
            // this section's heading.
            textContent.Draw(page, new RectangleF(3, 2327, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Kedalaman Kumpulan Level dihitung atas perbandingan Group ( Group Front-line masing-masing dengan Total Group) dengan table sebagai berikut:";
            // Two-line paragraph, followed by a 30-point step to the ratio table.
            textContent.Draw(page, new RectangleF(3, 2357, page.GetClientSize().Width, 120));

            // The ratio table has three columns with the same widths and edges as the level table:
            // 100, 100 and 200 points, spanning x 0 to 400.
            g.DrawRectangle(pen, 0, 2387, 100, 40);
            textContent.Text = "% Ratio Group";
            textContent.Draw(page, new RectangleF(0, 2387, 100, 40));

            g.DrawRectangle(pen, 100, 2387, 100, 40);
            textContent.Text = "Kategori";
            textContent.Draw(page, new RectangleF(100, 2387, 100, 40));

            g.DrawRectangle(pen, 200, 2387, 200, 40);
            textContent.Text = "Kedalaman Kumpulan";
            textContent.Draw(page, new RectangleF(200, 2387, 200, 40));

            g.DrawRectangle(pen, 0, 2417, 100, 40);
            // Category lookup: 90 to 99% is A (2 levels), 70 to 89.9% is B (3 levels), and 0 to
            // 69.9% is C (unlimited depth). The table has no row above 99%.
            textContent.Text = "90 - 99%";
            textContent.Draw(page, new RectangleF(0, 2417, 100, 40));

            g.DrawRectangle(pen, 100, 2417, 100, 40);
            textContent.Text = "A";
            textContent.Draw(page, new RectangleF(100, 2417, 100, 40));

            g.DrawRectangle(pen, 200, 2417, 200, 40);
            textContent.Text = "2 Kumpulan";
            textContent.Draw(page, new RectangleF(200, 2417, 200, 40));

            g.DrawRectangle(pen, 0, 2447, 100, 40);
            textContent.Text = "70 - 89,9%";
            textContent.Draw(page, new RectangleF(0, 2447, 100, 40));

            g.DrawRectangle(pen, 100, 2447, 100, 40);
            textContent.Text = "B";
            textContent.Draw(page, new RectangleF(100, 2447, 100, 40));

            g.DrawRectangle(pen, 200, 2447, 200, 40);
            textContent.Text = "3 Kumpulan";
            textContent.Draw(page, new RectangleF(200, 2447, 200, 40));

            g.DrawRectangle(pen, 0, 2477, 100, 40);
            textContent.Text = "0 - 69,9%";
            textContent.Draw(page, new RectangleF(0, 2477, 100, 40));

            g.DrawRectangle(pen, 100, 2477, 100, 40);
            textContent.Text = "C";
            textContent.Draw(page, new RectangleF(100, 2477, 100, 40));

            g.DrawRectangle(pen, 200, 2477, 200, 40);
            // C is the only category with unlimited depth, which is the category every group in
            // the example below falls into.
            textContent.Text = "Kumpulan sampai tidak terbatas";
            textContent.Draw(page, new RectangleF(200, 2477, 200, 40));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Anda Rp.350.700.000, Group A Total Rp.50 jt, Group B Total Rp.100 jt, Group C Total Rp.200 jt";
            // The example total of 350,700,000 is the divisor in the three ratio lines that
            // follow.
            textContent.Draw(page, new RectangleF(3, 2507, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Perhitungan Kedalaman Level Group:";
            textContent.Draw(page, new RectangleF(3, 2537, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Total Omzet Group Rp.350.700.000";
            textContent.Draw(page, new RectangleF(3, 2567, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Group A= Rp.50 Jt/350.700.000 X 100% = 14,26 % (Kategori C= 5 kumpulan sd Tidak Terbatas)";
            // Worked number: 50,000,000 / 350,700,000 is about 14.26%, below 70%, so category C.
            textContent.Draw(page, new RectangleF(3, 2597, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Group B=Rp.100jt/350.700.000 x 100%=28,51% (Kategori C= 5 Kumpulan sd Tidak Terbatas)";
            // Worked number: 100,000,000 / 350,700,000 is about 28.51%, also category C.
            textContent.Draw(page, new RectangleF(3, 2627, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Group C = Rp.200jt/350.700.000 x 100%=57,03% (Kategori C= 5 Kumpulan sd Tidak Terbatas)";
            // Worked number: 200,000,000 / 350,700,000 is about 57.03%. Still under 70%, so all
            // three groups are category C.
            textContent.Draw(page, new RectangleF(3, 2657, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "5. Bonus Royalti Omzet 5% NPV";
            // Section 5 (royalty bonus), placed 60 points after the last ratio line.
            textContent.Draw(page, new RectangleF(0, 2717, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Syarat dan Ketentuan:";
            textContent.Draw(page, new RectangleF(3, 2747, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Sudah berposisi minimal Gold Agency dan Tutup Polis Premi Pribadi Mitra min. Rp.700.000 / Bulan (Premi tahun Pertama)";
            // The Gold minimum here matches the first row of the royalty table below.
            textContent.Draw(page, new RectangleF(3, 2777, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Wajib / Harus Mempunyai minimal 2 Jalur/Group";
            textContent.Draw(page, new RectangleF(3, 2807, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Omzet Group perbulan dihitung dari Omzet premi nasabah baru dan nasabah lama pembayaran premi 12 (dua belas) bulan pertama (jika ada pembayaran premi tahunan akan dijadikan bulanan)";
            // Long paragraph, followed by a 30-point step.
            textContent.Draw(page, new RectangleF(3, 2837, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "- Bonus diterima berdasarkan banyaknya mitra yang Kualifikasi dibagi rata dengan syarat sebagai berikut:";
            textContent.Draw(page, new RectangleF(3, 2867, page.GetClientSize().Width, 120));

            // The royalty table has four columns, 100, 200, 200 and 200 points wide, spanning x 0
            // to 700.
            g.DrawRectangle(pen, 0, 2897, 100, 40);
            textContent.Text = "Bonus Royalti";
            textContent.Draw(page, new RectangleF(0, 2897, 100, 40));

            g.DrawRectangle(pen, 100, 2897, 200, 40);
            textContent.Text = "%";
            textContent.Draw(page, new RectangleF(100, 2897, 200, 40));

            g.DrawRectangle(pen, 300, 2897, 200, 40);
            textContent.Text = "Omzet Group per Bulan";
            textContent.Draw(page, new RectangleF(300, 2897, 200, 40));

            g.DrawRectangle(pen, 500, 2897, 200, 40);
            textContent.Text = "Tutup premi perbulan";
            textContent.Draw(page, new RectangleF(500, 2897, 200, 40));

            g.DrawRectangle(pen, 0, 2927, 100, 40);
            textContent.Text = "Gold";
            textContent.Draw(page, new RectangleF(0, 2927, 100, 40));

            g.DrawRectangle(pen, 100, 2927, 200, 40);
            // Gold earns 2% and Platinum, Titanium and Crown earn 1% each: 2 + 1 + 1 + 1 = 5%, the
            // rate in this section's heading.
            textContent.Text = "2 %";
            textContent.Draw(page, new RectangleF(100, 2927, 200, 40));

            g.DrawRectangle(pen, 300, 2927, 200, 40);
            // The small-group share is the same 20% in every row; only the total turnover floor
            // grows, from 350 jt through 700 jt and 1.5 billion to 3 billion.
            textContent.Text = "Omzet Group kecil ≥ 20% dari Total Minimal Omzet ≥ Rp.350 Juta";
            textContent.Draw(page, new RectangleF(300, 2927, 200, 40));

            g.DrawRectangle(pen, 500, 2927, 200, 40);
            textContent.Text = "Rp.700.000";
            textContent.Draw(page, new RectangleF(500, 2927, 200, 40));

            g.DrawRectangle(pen, 0, 2957, 100, 40);
            textContent.Text = "Platinum";
            textContent.Draw(page, new RectangleF(0, 2957, 100, 40));

            g.DrawRectangle(pen, 100, 2957, 200, 40);
            textContent.Text = "1 %";
            textContent.Draw(page, new RectangleF(100, 2957, 200, 40));

            g.DrawRectangle(pen, 300, 2957, 200, 40);
            textContent.Text = "Omzet Group kecil ≥ 20% dari Total Minimal Omzet ≥ Rp.700 Juta";
            textContent.Draw(page, new RectangleF(300, 2957, 200, 40));

            g.DrawRectangle(pen, 500, 2957, 200, 40);
            textContent.Text = "Rp.700.000";
            textContent.Draw(page, new RectangleF(500, 2957, 200, 40));

            g.DrawRectangle(pen, 0, 2987, 100, 40);
            textContent.Text = "Titanium";
            textContent.Draw(page, new RectangleF(0, 2987, 100, 40));

            g.DrawRectangle(pen, 100, 2987, 200, 40);
            textContent.Text = "1 %";
            textContent.Draw(page, new RectangleF(100, 2987, 200, 40));

            g.DrawRectangle(pen, 300, 2987, 200, 40);
            textContent.Text = "Omzet Group kecil ≥ 20% dari Total Minimal Omzet ≥ Rp.1,5 Miliar";
            textContent.Draw(page, new RectangleF(300, 2987, 200, 40));

            g.DrawRectangle(pen, 500, 2987, 200, 40);
            textContent.Text = "Rp.700.000";
            textContent.Draw(page, new RectangleF(500, 2987, 200, 40));

            g.DrawRectangle(pen, 0, 3017, 100, 40);
            textContent.Text = "Crown";
            textContent.Draw(page, new RectangleF(0, 3017, 100, 40));

            g.DrawRectangle(pen, 100, 3017, 200, 40);
            textContent.Text = "1 %";
            textContent.Draw(page, new RectangleF(100, 3017, 200, 40));

            g.DrawRectangle(pen, 300, 3017, 200, 40);
            textContent.Text = "Omzet Group kecil ≥ 20% dari Total Minimal Omzet ≥ Rp.3 Miliar";
            textContent.Draw(page, new RectangleF(300, 3017, 200, 40));

            g.DrawRectangle(pen, 500, 3017, 200, 40);
            // Last royalty row, at literal y 3017 or page y 3137 once the 120-point offset is
            // added.
            textContent.Text = "Rp.700.000";
            textContent.Draw(page, new RectangleF(500, 3017, 200, 40));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Rumus BRO = (% Posisi Masing-masing x NPV) / Total Mitra Kualifikasi BRO";
            // BRO is the abbreviation that this paragraph and the example below use for the
            // royalty bonus.
            textContent.Draw(page, new RectangleF(3, 3047, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Contoh Mendapatkan Bonus Royalti Omzet:";
            // Sixty points below the formula, starting the worked example.
            textContent.Draw(page, new RectangleF(3, 3107, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Anda Sudah Posisi Bronze mempunyai 3 group Total Omzet Rp.400.000.000";
            textContent.Draw(page, new RectangleF(3, 3137, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Group A Total Rp.300 jt, Group B Total Rp.75 jt, Group C Total Rp.25 jt";
            // The three groups add up to the stated total: 300 + 75 + 25 = 400 jt.
            textContent.Draw(page, new RectangleF(3, 3167, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Group Kecil B+C=100jt/400jt X100% = 25%";
            // Worked number: the two smaller groups, B + C = 100 jt, divided by 400 jt give 25%.
            textContent.Draw(page, new RectangleF(3, 3197, page.GetClientSize().Width, 120));

            textContent.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28f, PdfFontStyle.Regular);
            textContent.StringFormat.Alignment = PdfTextAlignment.Left; textContent.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            textContent.Text = "Berarti Group kecil diatas 20% maka mendapat BRO, jika kurang dari 20% maka tidak mendapat BRO";
            // Last drawn block: literal 3227 + 120 offset = 3347 on the page, and with its
            // 120-point height it ends at 3467, exactly the client height.
            textContent.Draw(page, new RectangleF(3, 3227, page.GetClientSize().Width, 120));

            // The stream is not disposed in this method; it is passed on to the save service at
            // the end.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // Must run before Close, because closing the document releases it and nothing could be
            // written afterwards.
            doc.Save(stream);
            // Passing true asks the library to fully release the document's resources. The saved
            // bytes remain in the MemoryStream.
            doc.Close(true);
            // DependencyService resolves whichever ISave implementation the running platform
            // registered, and that implementation receives the file name, the PDF MIME type and
            // the stream.
            Xamarin.Forms.DependencyService.Get<LorveBex.Utils.ISave>().Save("BonusPlan.pdf", "application/pdf", stream);
        }
    }
}
