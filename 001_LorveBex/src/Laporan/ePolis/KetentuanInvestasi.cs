/*
 * Generates a fixed-layout PDF of investment policy terms and hands it to the platform's save
 * service. Everything happens inside the constructor, so creating an instance is enough to build
 * the file and pass it on. One Syncfusion page gets a picture loaded through the ILoadAsset
 * dependency service, a centered title and a long run of left-aligned text rows. The rows are
 * drawn by reusing a single PdfTextElement. Every row position is a hard-coded coordinate. The
 * finished document is saved into a MemoryStream, closed, and that stream goes to the ISave
 * dependency service under the name KetentuanInvestasi.pdf with the PDF MIME type.
 */
using System;

namespace Laporan.ePolis
{
    using System.Collections.Generic;
    using Syncfusion.Drawing;
    using Syncfusion.Pdf;
    using Syncfusion.Pdf.Graphics;
    using System.IO;

    using LorveBex;
    using LorveBex.Utils;
    using Xamarin.Forms;
    using Color = Syncfusion.Drawing.Color;

    /// <summary>
    /// Builds the whole terms page as a side effect of construction and hands it to the platform
    /// ISave service as KetentuanInvestasi.pdf.
    /// </summary>
    public class KetentuanInvestasi
    {
        /// <summary>
        /// Draws in a strict order: page setup, image, title, body rows, then save. The body rows
        /// only come out left-aligned because the title is drawn before the alignment is switched.
        /// Nothing is returned; the result reaches the app only through the ISave call at the end.
        /// </summary>
        public KetentuanInvestasi()
        {
            #region first page design

            // The document is local to the constructor; it is closed before the constructor
            // returns.
            PdfDocument document = new PdfDocument();// initial pdf document
            // Page size is in PDF points (1/72 inch) and must be set before the page is added on
            // the next lines so the page uses it.
            document.PageSettings.Size = new SizeF(1220, 2100);
            // A margin of 140 on every side makes the usable client area 1220 - 2*140 = 940 points
            // wide and 2100 - 2*140 = 1820 points high. All drawing coordinates below are relative
            // to that area's top-left corner.
            document.PageSettings.SetMargins(140);//this property is apply for setting the page size and margin size
            // The whole output is this one page; every later draw targets it, so content added
            // past the client height of 1820 needs its own handling.
            PdfPage page = document.Pages.Add();//adds the new page to the current document
            // This graphics object is used only for the image; text goes through
            // element.Draw(page, ...), which draws onto the same page.
            PdfGraphics graphics = page.Graphics;// create graphics page

            // Solid black brush used to fill every text row.
            PdfBrush brush1 = new PdfSolidBrush(new PdfColor(Color.Black));
            PdfFont fontStyle = new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Bold);
            // 12-point Helvetica is only the starting font of both text elements; element's font
            // is replaced before its first draw.
            PdfFont font = new PdfStandardFont(PdfFontFamily.Helvetica, 12);
            PdfPen blackPen = new PdfPen(new PdfSolidBrush(new PdfColor(Color.White)));
            blackPen.Color = new PdfColor(Color.Black);
            // Centered and vertically middle-aligned, so the title lands in the middle of its
            // 48-point-high box across the full client width.
            PdfStringFormat format = new PdfStringFormat(PdfTextAlignment.Center);//this property is apply for setting the text alignment 
            format.LineAlignment = PdfVerticalAlignment.Middle;
            // Right-aligned, middle-aligned counterpart that is given to element1.
            PdfStringFormat format1 = new PdfStringFormat(PdfTextAlignment.Right);
            format1.LineAlignment = PdfVerticalAlignment.Middle;
            
            // A single text element is reused for the title and every body row; only its Text,
            // Font and format fields change between draws.
            PdfTextElement element = new PdfTextElement();
            {
                element.Brush = brush1;
                element.StringFormat = format;
                element.Font = font;
            }

            // Configured like element but with the right-aligned format1.
            PdfTextElement element1 = new PdfTextElement();
            {
                element1.Brush = brush1;
                element1.StringFormat = format1;
                element1.Font = font;
            }
            
            //for image add
            Stream gotImage = DependencyService.Get<ILoadAsset>().LoadStream("car.jpg");
            // The asset stream from the platform ILoadAsset service is first copied into memory,
            // and PdfImage is built from that in-memory copy.
            MemoryStream memStream = new MemoryStream();
            gotImage.CopyTo(memStream);
            PdfImage pdfimg = PdfImage.FromStream(memStream);
            // The image goes in the top-left corner of the client area, scaled to a 296 by 110
            // point box.
            graphics.DrawImage(pdfimg, new RectangleF(0, 0, 296, 110));

            // The title font is 38-point bold Helvetica; it is set on the element just before the
            // title draw.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.Text = "KETENTUAN-KETENTUAN GalriDor Pro";
            // The title box starts at y=97 and is 48 high, spanning the full client width of 940.
            // While the format is still center/middle, the text is centered in both directions
            // inside that box.
            element.Draw(page, new RectangleF(0, (float)97, page.GetClientSize().Width, 48));

            // Switches to 28-point regular Helvetica, which every later row uses.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            // Alignment changes to left/top only after the title has been drawn; moving these
            // lines above the title draw would left-align the title as well.
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "Ketentuan Penerbitan Polis Baru";
            // First section heading at y=157, 60 points below the title box's top. It is drawn in
            // the same font and style as the items beneath it.
            element.Draw(page, new RectangleF(0, (float)157, page.GetClientSize().Width, 48));

            // Each row re-sets the same font and format before drawing. A row's look can therefore
            // be changed by editing just its own block, as long as the next block sets its values
            // again.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "1. Premi Sekaligus minimum Rp. 10.000.000,-";
            // Rows go down on a fixed 30-point step (157, 187, 217, 247, 277, ...), while each box
            // is 48 high. Positions are not measured from the previous draw, so inserting or
            // lengthening a row means shifting every later y by hand.
            element.Draw(page, new RectangleF(0, (float)187, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "2. Premi Reguler minimum Rp. 3.000.000,- / tahun";
            element.Draw(page, new RectangleF(0, (float)217, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "3. Premi Top Up reguler minimum Rp. 500.000,-";
            element.Draw(page, new RectangleF(0, (float)247, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "4. Nilai Aktiva Bersih (NAB) per Unit yang dipakai adalah yang paling akhir antara : ";
            // Item with lettered sub-items; its sub-items follow at 307 and 337.
            element.Draw(page, new RectangleF(0, (float)277, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "a. Satu hari setelah tanggal dana efektif diterima di rekening Penanggung atau";
            // Lettered sub-items start at x=3 instead of 0, giving them a 3-point indent against
            // the numbered items.
            element.Draw(page, new RectangleF(3, (float)307, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "b. Satu hari setelah Surat Permintaan Asuransi disetujui oleh Penanggung.";
            element.Draw(page, new RectangleF(3, (float)337, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "5. Pembatalan Polis oleh Pemegang Polis hanya diperkenankan dalam waktu 7 hari setelah Polis diterima. Bila terjadi Pembatalan Polis maka Pemegang Polis alan menerima kembali premi yang telah dibayar dikurangi dengan biaya-biaya :";
            // The element wraps text to the 940-point client width inside the given box. Even a
            // long multi-line item like this keeps the next row at the usual 30-point step, at
            // 397.
            element.Draw(page, new RectangleF(0, (float)367, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "a. Biaya Pembatalan Polis sebesar Rp. 100.000,-";
            element.Draw(page, new RectangleF(3, (float)397, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "b. Biaya Pemeriksaan Kesehatan untuk Tertanggung / Pemegang Polis yang telah dikeluarkan oleh Penanggung (jika ada).";
            element.Draw(page, new RectangleF(3, (float)427, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "Ketentuan Top Up";
            // A new section starts 60 points after the last row of the previous one: 427 + 60 =
            // 487. The same double step separates every section heading below.
            element.Draw(page, new RectangleF(0, (float)487, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "1. Premi Top Up minimum Rp. 500.000,-";
            // Numbered items restart at 1 for each section; the numbers are part of the text, not
            // generated.
            element.Draw(page, new RectangleF(0, (float)517, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "2. Nilai Aktiva Bersih (NAB) per Unit yang dipakai adalah yang paling akhir antara :";
            element.Draw(page, new RectangleF(0, (float)547, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "a. Satu hari setelah tanggal dana efektif diterima di rekening Penanggung atau";
            // Same indented sub-item pattern as in the first section, at 577 and 607.
            element.Draw(page, new RectangleF(3, (float)577, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "b. Satu hari setelah tanggal Fomulir Pengajuan Top Up dan bukti transfer diterima Penanggung.";
            element.Draw(page, new RectangleF(3, (float)607, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "Ketentuan Penarikan Dana dan Penebusan Polis";
            // Next section heading at 607 + 60 = 667.
            element.Draw(page, new RectangleF(0, (float)667, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "1. Penarikan dana minimum Rp. 500.000,-";
            element.Draw(page, new RectangleF(0, (float)697, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "2. Nilai Aktiva Bersih (NAB) per Unit yang dipakai adalah satu hari setelah tanggal Formulir Pengajuan Penarikan Dana atau Penebusan Polis diterima Penanggung";
            // Long item; rows again continue at a fixed 30 points lower (757, 787, 817), whatever
            // the wrapped height.
            element.Draw(page, new RectangleF(0, (float)727, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "3. Dana akan ditransfer ke rekening Pemegang Polis maksimum 8 hari setelah tanggal Formulir Pengajuan Penarikan Dana atau Penebusan Polis diterima Penanggung.";
            element.Draw(page, new RectangleF(0, (float)757, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "4. Penarikan Dana atau Penebusan Polis yang dilakukan sebelum Polis berjalan 1 tahun akan dikenakan biaya sebesar 2% dari dana yang ditarik.";
            element.Draw(page, new RectangleF(0, (float)787, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "5. Apabila penarikan dana atau Penebusan Polis yang dilakukan selama 3 tahun pertama lebih besar dari total Premi yang telah dibayarkan, maka selisihnya akan dikenakan pajak 20% (sesuai ketentuan pajak yang berlaku).";
            // Last row of this section at 817; the following heading sits at 817 + 60 = 877.
            element.Draw(page, new RectangleF(0, (float)817, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "Ketentuan Pengalihan / Pemindahan Dana (Switching) :";
            // Section heading at 877, followed by three numbered rows at 907, 937 and 967.
            element.Draw(page, new RectangleF(0, (float)877, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "1. Nilai Aktiva Bersih (NAB) per Unit yang dipakai adalah satu hari setelah tanggal Formulir Pengajuan Peralihan dana diterima Penanggung.";
            element.Draw(page, new RectangleF(0, (float)907, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "2. Pengalihan dana dapat dilakukan dengan bebas biaya untuk 2 (dua) kali salam setahun. Selebihnya akan dikenakan biaya sebesar Rp. 50.000 per transaksi.";
            element.Draw(page, new RectangleF(0, (float)937, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "3. Rentang waktu antara Pengalihan Dana  minimum satu bulan.";
            element.Draw(page, new RectangleF(0, (float)967, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "Ketentuan Perubahan Polis :";
            // Section heading at 967 + 60 = 1027, followed by two rows at 1057 and 1087.
            element.Draw(page, new RectangleF(0, (float)1027, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "1. Apabila terjadi penggantian Polis atas perubahan yang diajukan oleh Pemegang Polis, maka akan dikenakan biaya sebesar Rp. 50.000,-";
            element.Draw(page, new RectangleF(0, (float)1057, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "2. Apabila tidak terjadi penggantian Polis atas perubahan yang diajukan oleh Pemegang Polis, maka akan dikenakan biaya sebesar Rp. 15.000,-";
            element.Draw(page, new RectangleF(0, (float)1087, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "Ketentuan Lain : ";
            // Section heading at 1087 + 60 = 1147, followed by rows at 1177 and 1207.
            element.Draw(page, new RectangleF(0, (float)1147, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "1. Apabila terjadi klaim meninggal, maka Nilai Aktiva Bersih (NAB) per Unit yang dipakai adalah satu hari setelah tanggal klaim disetujui oleh Penanggung.";
            element.Draw(page, new RectangleF(0, (float)1177, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "2. Apabila tanggal perhitungan NAB jatuh pada hari libur (Sabtu, Minggu atau hari libur Nasional) atau hari libu bank menurut ketentuan Bank Indonesia atau peraturan perundang-undangan lainnya, maka akan digunakan tanggal NAB hari berikutnya.";
            // Longest text on the page, drawn at 1207 with the same 48-point box and 30-point
            // spacing as every other row.
            element.Draw(page, new RectangleF(0, (float)1207, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

            element.Text = "Ketentuan-ketentuan diatas dapat berubah dan perubahannya akan diberitahukan kepada Pemegang Polis.";
            // Closing note and the final draw, at 1207 + 60 = 1267. Its box ends at 1315, well
            // inside the 1820-point client height, so everything stays on the single page.
            element.Draw(page, new RectangleF(0, (float)1267, page.GetClientSize().Width, 48));
            #endregion

            // The PDF bytes are held in memory; no file is written here, and storage is left to
            // the ISave implementation.
            MemoryStream stream = new MemoryStream();
            // Save must come before Close, because the document cannot be written once it is
            // closed.
            document.Save(stream);
            // Close(true) releases the document and its resources; after this only the stream
            // holds the output.
            document.Close(true);
            // Hands the file name, MIME type and stream to the platform ISave service, which
            // decides where and how the PDF is stored or shown.
            DependencyService.Get<ISave>().Save("KetentuanInvestasi.pdf", "application/pdf", stream);
        }
    }
}
