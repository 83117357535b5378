/*
 * Builds a one-page PDF summary of an insurance policy and hands it to a platform save service,
 * all inside the constructor, so creating an instance is what produces the file. Every value
 * arrives as a ready-formatted string and is drawn, together with fixed Indonesian labels and
 * clauses, at hard-coded coordinates on one oversized page. A single PdfTextElement is reused for
 * all text: before each draw its Font, Text and alignment are reassigned, then it is drawn into a
 * RectangleF measured from the top-left of the page's client area. Two images come from the
 * platform asset loader, one at the top and one near the signature block. The document is saved to
 * memory and closed before the stream goes to the save service.
 */
using System;
using System.IO;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Drawing;
using Xamarin.Forms;
using LorveBex.Utils;
using Color = Syncfusion.Drawing.Color;

namespace Laporan.ePolis
{
    /// <summary>
    /// The class has no fields and no other members; its constructor does all the work and leaves
    /// nothing on the instance to read afterwards.
    /// </summary>
    public class RingkasanePolis
    {
        /// <summary>
        /// Every argument is drawn as given, with no parsing or formatting, so dates, times,
        /// amounts and the age must arrive already formatted. The last eighteen arguments are six
        /// name, birth-date and relationship triples, one per appointee row. There is no loop or
        /// count, so a policy with fewer appointees still passes values for all six rows.
        /// </summary>
        public RingkasanePolis(string polis_no,string nama_pemegang_polis,string tgl_polis,string nama_tertanggung,string tgl_lahir_tertanggung,
            string usia_tertanggung,string uang_pertanggungan,string tgl_mulai,string jam_mulai,string tgl_akhir,string jam_akhir,
            string masa_pertanggungan,string premi,string cara_pembayaran,string nama_1,string tgl_lahir_1,string hubungan_1,
            string nama_2, string tgl_lahir_2, string hubungan_2,string nama_3,string tgl_lahir_3,string hubungan_3,
            string nama_4, string tgl_lahir_4, string hubungan_4,string nama_5,string tgl_lahir_5,string hubungan_5,
            string nama_6,string tgl_lahir_6,string hubungan_6)
        {
            //Create a new PDF document
             PdfDocument document = new PdfDocument {
        PageSettings = { Size = new SizeF(1220, 2100) }
    };

             //Set margin of the PDF page
             document.PageSettings.SetMargins(140);
            

            //Add a page
            PdfPage page = document.Pages.Add();

            //Create PDF graphics for the page
            PdfGraphics graphics = page.Graphics;

            //Set the standard font
            PdfBrush brush = new PdfSolidBrush(Color.Black);
            PdfFont headingFont = new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Bold);
            // subHeadingFont is only the element's starting font; the first text block replaces it
            // with a 38-point bold font, and every later block assigns a new font before drawing.
            PdfFont subHeadingFont = new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Regular);
            PdfPen borderPen = new PdfPen(new PdfSolidBrush(Color.White)) { Color = Color.Black };

            //Create string formats
            PdfStringFormat format = new PdfStringFormat(PdfTextAlignment.Center)
            {
                LineAlignment = PdfVerticalAlignment.Middle

            };
            PdfStringFormat formatNeutral = new PdfStringFormat(PdfTextAlignment.Right)
            {
                LineAlignment = PdfVerticalAlignment.Middle

            };
            // element is the text element every draw below goes through. Changes made through
            // element.StringFormat stay on the element across draws, so an alignment set for one
            // block remains in force for each later block until it is set again.
            PdfTextElement element = new PdfTextElement()
            {
                Brush = brush,
                StringFormat = format,
                Font = subHeadingFont

            };

            PdfTextElement element2 = new PdfTextElement
            {
                Brush = brush,
                StringFormat = formatNeutral,
                Font = subHeadingFont
            };

            //logo
            Stream imageStream = DependencyService.Get<ILoadAsset>().LoadStream("car.jpg");
            // The loader is resolved through DependencyService, so each platform supplies its own
            // ILoadAsset implementation that opens the named asset.
            MemoryStream ms = new MemoryStream();
            imageStream.CopyTo(ms);
            // The image box sits at the client-area origin and covers x 0 to 296 and y 0 to 110.
            // The title at y 37 to 85 and the policy-number row at y 67 to 115 are drawn later, so
            // they paint over it.
            graphics.DrawImage(PdfImage.FromStream(ms), new RectangleF(0, 0, 296, 110));


            //HSAlink Pro

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            // The title uses format's initial Center and Middle settings, so it is centred across
            // the full client width and vertically within its 48-high box.
            element.Text = "HSAlink Pro";
            // page.GetClientSize() is the page size minus the margins: 1220 - 2 × 140 = 940 wide
            // and 2100 - 2 × 140 = 1820 high. Every full-width box here therefore spans 940
            // points, and the coordinates start at the margin, not at the paper edge.
            element.Draw(page, new RectangleF(0f, 37f, page.GetClientSize().Width, 48));

            //RINGKASAN POLIS NO :
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            // This label and the number below share the same row, y = 67: the label ends at the
            // centre and the number starts there.
            element.Text = "RINGKASAN POLIS NO : ";
            // Right alignment in a box half the client width (940 / 2 = 470) makes the label end
            // at x 470. This assignment changes the element's shared format, so the centred title
            // has to be drawn before it.
            element.StringFormat.Alignment = PdfTextAlignment.Right;
            element.Draw(page, new RectangleF(0f, 67f, page.GetClientSize().Width / 2, 48));

            //RINGKASAN POLIS NO : 123456789
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.Text = polis_no;
            // Left alignment in the right-hand box starting at x 470 puts the first character of
            // the number directly after the label's end.
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.Draw(page, new RectangleF(page.GetClientSize().Width / 2, 67f, page.GetClientSize().Width / 2, 48));

            //pernyataan penanggung dan pemegang polis
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold | PdfFontStyle.Underline);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            // From here on, text starts at the top edge of each box instead of being centred in
            // it. Later blocks that skip these two assignments, such as the issue line and the
            // signature lines, still draw Left and Top because the settings persist on the
            // element.
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // The holder name and the policy date are joined into the sentence with +. A null
            // argument leaves its slot empty rather than throwing, because C# string concatenation
            // treats null as an empty string.
            element.Text = "PT AJ Harapan Sentosa Abadi berkedudukan di Jakarta, Selanjutnya disebut Penanggung, " +
                "berdasarkan Surat Permintaan Asuransi yang diterima dari : "+nama_pemegang_polis+" " +
                "selanjutnya disebut Pemegang Polis pada tanggal : "+tgl_polis;
            // The 120-high box spans y 127 to 247, and the sentence wraps within the 940-point
            // width. The heading drawn next starts at y 187, 60 points below this box's top.
            element.Draw(page, new RectangleF(0, 127, page.GetClientSize().Width, 120));

            //Mengadakan Perjanjian Asuransi atas diri Tertanggung
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold | PdfFontStyle.Underline);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Mengadakan Perjanjian Asuransi atas diri Tertanggung : ";
            // This heading sits at 187 and the table header at 247, the same 60-point gap used
            // between the paragraph and this heading.
            element.Draw(page, new RectangleF(0, 187, page.GetClientSize().Width, 120));

            //tabel tertanggung
            //nama,tgl lahir,usia masuk
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            // The font drops to 28 points here and stays at 28 for every remaining block. From
            // this point most rows are 30 points apart, with 60-point gaps between sections.
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Nama";
            // The insured table uses three columns starting at x 50, 250 and 350. Every box is 940
            // wide from its own x, so only the x value separates the columns.
            element.Draw(page, new RectangleF(50, 247, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Tanggal Lahir";
            // The birth-date column starts 200 points after the name column, so names get the
            // widest column in the table.
            element.Draw(page, new RectangleF(250, 247, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Usia masuk (tahun)";
            // The age column starts only 100 points after the birth-date column, the narrowest
            // spacing in the table.
            element.Draw(page, new RectangleF(350, 247, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = nama_tertanggung;
            // The value row sits 60 points below the header row (307 versus 247) and uses the same
            // three x positions, so each value lines up under its heading.
            element.Draw(page, new RectangleF(50, 307, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = tgl_lahir_tertanggung;
            element.Draw(page, new RectangleF(250, 307, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // usia_tertanggung is printed as received; nothing here computes an age from
            // tgl_lahir_tertanggung.
            element.Text = usia_tertanggung;
            element.Draw(page, new RectangleF(350, 307, page.GetClientSize().Width, 120));

            //Uang Pertanggungan : IDR 90,000,000
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Uang Pertanggungan";
            // The policy-terms block is a two-column list, with labels at x 0 and values at x 200.
            // Each row is 30 points below the previous one, running from 397 down to 637, which
            // gives nine rows.
            element.Draw(page, new RectangleF(0, 397, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // The value is prefixed with " : IDR " so its colon lines up with the other rows.
            // uang_pertanggungan is inserted as plain text, so any thousands separators must
            // already be in it.
            element.Text = " : IDR "+uang_pertanggungan;
            element.Draw(page, new RectangleF(200, 397, page.GetClientSize().Width, 120));

            //Tanggal Mulai : 28-01-2019 Jam : 12:00:00 WIB
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Tanggal Mulai";
            element.Draw(page, new RectangleF(0, 427, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = " : "+tgl_mulai;
            element.Draw(page, new RectangleF(200, 427, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Jam : ";
            // The time label shares the date's row and starts at x 250, only 50 points after the
            // date value begins at 200.
            element.Draw(page, new RectangleF(250, 427, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = jam_mulai+" WIB";
            // The time value starts at x 260, ten points right of where the "Jam : " label starts,
            // and gets " WIB" appended; for example, jam_mulai "08:30" prints "08:30 WIB".
            element.Draw(page, new RectangleF(260, 427, page.GetClientSize().Width, 120));

            //Tanggal Berakhir : 28-01-2024 Jam : 00:00:00 WIB
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Tanggal Berakhir";
            element.Draw(page, new RectangleF(0, 457, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = " : "+tgl_akhir;
            // The end-date row repeats the start-date layout 30 points lower, at 457, with the
            // same x offsets of 0, 200, 250 and 260.
            element.Draw(page, new RectangleF(200, 457, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Jam : ";
            element.Draw(page, new RectangleF(250, 457, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // As in the start row, only the time is passed in and the " WIB" suffix is added here,
            // so jam_akhir should not already contain it.
            element.Text = jam_akhir+" WIB";
            element.Draw(page, new RectangleF(260, 457, page.GetClientSize().Width, 120));

            //Masa Pertanggungan : 5 Tahun
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Masa Pertanggungan";
            element.Draw(page, new RectangleF(0, 487, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // masa_pertanggungan is expected to be just the number because " Tahun" is appended
            // here; "10" prints " : 10 Tahun".
            element.Text = " : "+masa_pertanggungan+" Tahun";
            element.Draw(page, new RectangleF(200, 487, page.GetClientSize().Width, 120));

            //Mata Uang : Rupiah
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Mata Uang";
            element.Draw(page, new RectangleF(0, 517, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // The currency row is fixed text and does not depend on any argument.
            element.Text = " : Rupiah";
            element.Draw(page, new RectangleF(200, 517, page.GetClientSize().Width, 120));

            //Premi : IDR 864,000
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Premi";
            element.Draw(page, new RectangleF(0, 547, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // premi is appended directly after " : IDR", so "250,000" prints " : IDR250,000".
            element.Text = " : IDR"+premi;
            element.Draw(page, new RectangleF(200, 547, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Cara Pembayaran";
            element.Draw(page, new RectangleF(0, 577, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // cara_pembayaran is printed after " : " exactly as passed.
            element.Text = " : "+cara_pembayaran;
            element.Draw(page, new RectangleF(200, 577, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Masa Pembayaran Premi";
            element.Draw(page, new RectangleF(0, 607, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // This value and the due-date value two rows below are fixed text and do not come from
            // any argument.
            element.Text = " : 05 Tahun";
            element.Draw(page, new RectangleF(200, 607, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Tanggal Jatuh Tempo Premi";
            element.Draw(page, new RectangleF(0, 637, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = " : Setiap tanggal 29";
            element.Draw(page, new RectangleF(200, 637, page.GetClientSize().Width, 120));

            //tabel yang ditunjuk / TM
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // The appointee section starts 60 points after the last policy-terms row (697 versus
            // 637), and its header row sits another 60 points lower, at 757.
            element.Text = "Yang Ditunjuk / Termaslahat";
            element.Draw(page, new RectangleF(0, 697, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // The appointee table reuses the insured table's column positions 50, 250 and 350, so
            // both tables line up vertically on the page.
            element.Text = "Nama";
            element.Draw(page, new RectangleF(50, 757, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Tanggal Lahir";
            element.Draw(page, new RectangleF(250, 757, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Hubungan Dengan Tertanggung";
            element.Draw(page, new RectangleF(350, 757, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Data rows start at 787, 30 points below the header, and step by 30: row n is at 787
            // + 30 × (n - 1), so row 3 lands at 847.
            element.Text = nama_1;
            element.Draw(page, new RectangleF(50, 787, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = tgl_lahir_1;
            element.Draw(page, new RectangleF(250, 787, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Each row draws name, birth date and relationship in that order at the three column
            // positions; the three arguments of a triple share one y value.
            element.Text = hubungan_1;
            element.Draw(page, new RectangleF(350, 787, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = nama_2;
            element.Draw(page, new RectangleF(50, 817, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = tgl_lahir_2;
            element.Draw(page, new RectangleF(250, 817, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = hubungan_2;
            element.Draw(page, new RectangleF(350, 817, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = nama_3;
            element.Draw(page, new RectangleF(50, 847, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = tgl_lahir_3;
            element.Draw(page, new RectangleF(250, 847, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = hubungan_3;
            element.Draw(page, new RectangleF(350, 847, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Rows 4 and 5 continue the 30-point step, at 877 and 907.
            element.Text = nama_4;
            element.Draw(page, new RectangleF(50, 877, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = tgl_lahir_4;
            element.Draw(page, new RectangleF(250, 877, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = hubungan_4;
            element.Draw(page, new RectangleF(350, 877, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = nama_5;
            element.Draw(page, new RectangleF(50, 907, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = tgl_lahir_5;
            element.Draw(page, new RectangleF(250, 907, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = hubungan_5;
            element.Draw(page, new RectangleF(350, 907, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Row 6 is at y = 937, the next 30-point step after 907.
            element.Text = nama_6;
            element.Draw(page, new RectangleF(50, 937, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = tgl_lahir_6;
            element.Draw(page, new RectangleF(250, 937, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // hubungan_6 fills the last cell. The table has exactly six fixed rows, so there is no
            // position for a seventh appointee.
            element.Text = hubungan_6;
            element.Draw(page, new RectangleF(350, 937, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Ketentuan-ketentuan / peraturan-peraturan khusus :";
            // The conditions heading starts 60 points below the last appointee row (997 versus
            // 937).
            element.Draw(page, new RectangleF(0, 997, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "::: Non Medical";
            // The three fixed condition lines follow at 1057, 1087 and 1117, again 30 points
            // apart.
            element.Draw(page, new RectangleF(0, 1057, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "::: Perincian Investasi dapat dipilih pada Laporan Transaksi dan Investasi";
            element.Draw(page, new RectangleF(0, 1087, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "::: Ketentuan dan manfaat Asuransi Pokok dan Asuransi Tumpangan dapat dilihat di schedule polis.";
            element.Draw(page, new RectangleF(0, 1117, page.GetClientSize().Width, 120));

            // Bold is set for this clause only; the next block reassigns a regular font.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // This clause is bold and can wrap within the 120-high box, which ends at 1297. The
            // issue line below starts at 1237, so a third wrapped line would overlap it.
            element.Text = "Polis ini tunduk pada Ketentuan Umum Polis (KUP) dan ketentuan lain yang terlampir pada Polis ini dan merupakan bagian yang tidak terpisahkan dari Polis.";
            element.Draw(page, new RectangleF(0, 1177, page.GetClientSize().Width, 120));

            //tanggal keluar
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            // The box height drops to 48 here, enough for one 28-point line. The same tgl_polis
            // used in the opening paragraph is repeated as the issue date.
            element.Text = "Dikeluarkan di Jakarta, "+tgl_polis;
            element.Draw(page, new RectangleF(0, 1237, page.GetClientSize().Width, 48));


            //nama perusahaan
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            // tgl_polis is appended directly after the closing character of the name with no
            // separator, so the two run together in the output.
            element.Text = "PT A J Harapan Sentosa Abadi" + tgl_polis;
            element.Draw(page, new RectangleF(0, 1267, page.GetClientSize().Width, 48));

            //stempel
            Stream imageStream2 = DependencyService.Get<ILoadAsset>().LoadStream("tt.jpg");
            // Reassigning ms creates a fresh MemoryStream. The first image has already been built
            // from the earlier stream, so the logo is not affected.
            ms = new MemoryStream();
            imageStream2.CopyTo(ms);
            // The stamp is drawn at y = 1270 with the same 296 x 110 size as the logo, covering y
            // 1270 to 1380. It is placed on top of the text rows it overlaps, because images and
            // text are painted in call order.
            graphics.DrawImage(PdfImage.FromStream(ms), new RectangleF(200, 1270, 296, 110));

            //ttd
             
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Underline);
            element.Text = "dr. Budi Santoso Wijaya";
            // The signatory line starts at 1367, inside the stamp's area, and is drawn after the
            // stamp, so its text paints over the image.
            element.Draw(page, new RectangleF(0, 1367, page.GetClientSize().Width, 48));

            //Chief Operating Officer
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Underline);
            element.Text = "Chief Operating Officer";
            // This line draws one row below the signatory name, at y = 1397.
            element.Draw(page, new RectangleF(0, 1397, page.GetClientSize().Width, 48));

            // The finished document is written to a MemoryStream before Close(true) is called,
            // because closing releases the document and its pages, after which it can no longer be
            // saved.
            MemoryStream stream = new MemoryStream();
            document.Save(stream);
            document.Close(true);
            // The save service receives the file name, the PDF MIME type and the stream. What it
            // does with them depends on the platform implementation registered with
            // DependencyService.
            DependencyService.Get<ISave>().Save("RingkasanePolis.pdf", "application/pdf", stream);


        }

    }
}
