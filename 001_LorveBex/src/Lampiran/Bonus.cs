/*
 * Builds a one-page PDF bonus statement and hands it to the platform save service as Bonus.pdf.
 * The constructor does all the work, so creating a Bonus object is what produces and saves the
 * file. It first draws a full-page background image, then draws each field at fixed page
 * coordinates. The values come from the BindingGetBonus argument, the Tahun and Bulan arguments,
 * and App.CurrentUser, which must already be set. Two text elements are reused throughout: one
 * left-aligned for labels, dates and identity fields, and one right-aligned for amounts. Each is
 * given new text and drawn again for every field.
 */
using LorveBex.Models;
using LorveBex.Utils;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Lampiran
{
    public class Bonus
	{
        public Bonus(BindingGetBonus bonus, int Tahun, int Bulan)
        {
	        PdfDocument doc = new PdfDocument();
			doc.PageSettings.Size = new SizeF(876, 1082);

			// A 876 by 1082 page with 20-point margins leaves an 836 by 1042 client area. That is
			// the size the background image is stretched to and the width of every left-aligned
			// text box below.
			doc.PageSettings.SetMargins(20);
			var page1 = doc.Pages.Add();

			PdfGraphics graphics = page1.Graphics;
			PdfBrush brush1 = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
			PdfFont subHeadingFont = new PdfStandardFont(PdfFontFamily.Helvetica, 13, PdfFontStyle.Bold);
			PdfFont normalFont = new PdfStandardFont(PdfFontFamily.Helvetica, 13, PdfFontStyle.Regular);


			PdfPen blackPen = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.White));
			blackPen.Color = Syncfusion.Drawing.Color.Black;

			PdfStringFormat alignLeft = new PdfStringFormat(PdfTextAlignment.Center);
			alignLeft.LineAlignment = PdfVerticalAlignment.Middle;

			PdfStringFormat alignRight = new PdfStringFormat(PdfTextAlignment.Right);
			alignRight.LineAlignment = PdfVerticalAlignment.Middle;

			PdfTextElement pdfTextRow1 = new PdfTextElement();
			pdfTextRow1.Brush = brush1;
			pdfTextRow1.StringFormat = alignLeft;
			pdfTextRow1.Font = normalFont;

			// Amounts go through pdfTextRow2, which is right-aligned, so each value ends at the
			// right edge of its 300-wide box. A box at x 50 ends at 350, one at x 250 ends at 550,
			// and one at x 400 ends at 700.
			PdfTextElement pdfTextRow2 = new PdfTextElement();
			pdfTextRow2.Brush = brush1;
			pdfTextRow2.StringFormat = alignRight;
			pdfTextRow2.Font = normalFont;

			// pdfTextRow1.StringFormat is the alignLeft instance, so this switches it from centred
			// and middle to left and top before any text is drawn. The repeated settings before
			// later draws keep that same state.
			pdfTextRow1.StringFormat.Alignment = PdfTextAlignment.Left;
			pdfTextRow1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

			// The asset is copied into a MemoryStream, and the image is built from that copy. It
			// is drawn first and scaled to fill the client area, so every string drawn afterwards
			// appears on top of it.
			Stream imageStream = DependencyService.Get<ILoadAsset>().LoadStream("bonus.jpg");
			MemoryStream memoryStream2 = new MemoryStream();
			imageStream.CopyTo(memoryStream2);
			PdfImage image2 = PdfImage.FromStream(memoryStream2);
			graphics.DrawImage(image2, new RectangleF(0, 0, page1.GetClientSize().Width, page1.GetClientSize().Height));

			// Month and year are joined without padding, so Bulan 3 prints as "3/" followed by
			// Tahun.
			pdfTextRow1.Text = Bulan.ToString() + "/" + Tahun.ToString();
			pdfTextRow1.Draw(page1, new RectangleF(50, 97, page1.GetClientSize().Width, 48));

			pdfTextRow1.StringFormat.Alignment = PdfTextAlignment.Left;
			pdfTextRow1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
			// These identity fields come from App.CurrentUser, not from the bonus argument. Each
			// value at x 180 shares its row with a value at x 230.
			pdfTextRow1.Text = LorveBex.App.CurrentUser.USERID;
			pdfTextRow1.Draw(page1, new RectangleF(180, 185, page1.GetClientSize().Width, 120));

			pdfTextRow1.StringFormat.Alignment = PdfTextAlignment.Left;
			pdfTextRow1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
			pdfTextRow1.Text = LorveBex.App.CurrentUser.NAMA_AGEN;
			pdfTextRow1.Draw(page1, new RectangleF(230, 185, page1.GetClientSize().Width, 120));

			pdfTextRow1.StringFormat.Alignment = PdfTextAlignment.Left;
			pdfTextRow1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
			pdfTextRow1.Text = LorveBex.App.CurrentUser.KODE_REFENENSI;
			pdfTextRow1.Draw(page1, new RectangleF(180, 215, page1.GetClientSize().Width, 120));

			pdfTextRow1.StringFormat.Alignment = PdfTextAlignment.Left;
			pdfTextRow1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
			pdfTextRow1.Text = LorveBex.App.CurrentUser.NAMA_REFERENSI;
			pdfTextRow1.Draw(page1, new RectangleF(230, 215, page1.GetClientSize().Width, 120));

			pdfTextRow1.StringFormat.Alignment = PdfTextAlignment.Left;
			pdfTextRow1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
			// Null and empty PERINGKAT both print as nothing; any other text is drawn as it is.
			pdfTextRow1.Text = (bonus.PERINGKAT == null || bonus.PERINGKAT == "" ? "" : bonus.PERINGKAT);
			pdfTextRow1.Draw(page1, new RectangleF(50, 240, page1.GetClientSize().Width, 120));

			pdfTextRow1.StringFormat.Alignment = PdfTextAlignment.Left;
			pdfTextRow1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
			// In this custom format the slashes are replaced by the current culture's date
			// separator, so the printed separator follows the device culture.
			pdfTextRow1.Text = bonus.TANGGALDAFTAR.ToString("dd/MM/yyyy");
			pdfTextRow1.Draw(page1, new RectangleF(400, 240, page1.GetClientSize().Width, 120));

			// The id-ID culture groups thousands with dots and uses a comma for decimals, so
			// 1234567.5 formatted with "n2" prints as 1.234.567,50. The same culture object is
			// reused for every "n2" amount below.
			System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("id-ID");
			pdfTextRow2.Text = bonus.PREMIPRIBADI.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(50, 240, 300, 120));

			pdfTextRow2.Text = bonus.PREMIPRIBADISYSTEM.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(400, 240, 300, 120));

			pdfTextRow2.Text = bonus.PREMIGROUP.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(50, 270, 300, 120));

			pdfTextRow2.Text = bonus.PREMIGROUPSYSTEM.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(400, 270, 300, 120));

			// BONUSREFERENCE stands one row above the three yearly rows (360, 390, 420).
			pdfTextRow2.Text = bonus.BONUSREFERENCE.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(50, 330, 300, 120));

			pdfTextRow2.Text = bonus.BONUSREFERENCE_TAHUN1.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(50, 360, 300, 120));

			pdfTextRow2.Text = bonus.BONUSREFERENCE_TAHUN2.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(50, 390, 300, 120));

			pdfTextRow2.Text = bonus.BONUSREFERENCE_TAHUN3.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(50, 420, 300, 120));

			pdfTextRow2.Text = (bonus.BONUSELITE == null || bonus.BONUSELITE == "" ? "" : bonus.BONUSELITE);
			pdfTextRow2.Draw(page1, new RectangleF(50, 450, 300, 120));

			// BONUSBULANINI goes in the right-hand column level with the first yearly row, and
			// BONUSPROMO level with BONUSELITE.
			pdfTextRow2.Text = bonus.BONUSBULANINI.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(250, 360, 300, 120));

			pdfTextRow2.Text = bonus.BONUSPROMO.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(250, 450, 300, 120));

			pdfTextRow2.Text = bonus.BONUSPOSISI.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(50, 480, 300, 120));

			pdfTextRow2.Text = bonus.TOTALBONUS.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(250, 480, 300, 120));


			// PAJAKPPH and BONUSSTLHPAJAK are right-hand values at y 570 and 630, interleaved with
			// the BONUSLEVEL column that starts at y 600.
			pdfTextRow2.Text = bonus.PAJAKPPH.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(250, 570, 300, 120));

			pdfTextRow2.Text = bonus.BONUSSTLHPAJAK.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(250, 630, 300, 120));

			// The level amounts use "n0" under the device's current culture, then turn commas into
			// dots. With a comma-grouping culture, 1234567 becomes "1,234,567" and then
			// "1.234.567", the same grouping as the id-ID amounts.
			pdfTextRow2.Text = bonus.BONUSLEVEL.ToString("n0").Replace(",", ".");
			pdfTextRow2.Draw(page1, new RectangleF(50, 600, 300, 120));

			pdfTextRow2.Text = bonus.BONUSLEVEL_350.ToString("n0").Replace(",", ".");
			pdfTextRow2.Draw(page1, new RectangleF(50, 660, 300, 120));

			pdfTextRow2.Text = bonus.BONUSLEVEL_700.ToString("n0").Replace(",", ".");
			pdfTextRow2.Draw(page1, new RectangleF(50, 690, 300, 120));

			pdfTextRow2.Text = bonus.BONUSLEVEL_1JT.ToString("n0").Replace(",", ".");
			pdfTextRow2.Draw(page1, new RectangleF(50, 720, 300, 120));

			pdfTextRow2.Text = bonus.BONUSLEVEL_3JT.ToString("n0").Replace(",", ".");
			pdfTextRow2.Draw(page1, new RectangleF(50, 750, 300, 120));

			pdfTextRow2.Text = bonus.BONUSLEVEL_7JT.ToString("n0").Replace(",", ".");
			pdfTextRow2.Draw(page1, new RectangleF(50, 780, 300, 120));

			pdfTextRow2.Text = bonus.BONUSLEVEL_15JT.ToString("n0").Replace(",", ".");
			pdfTextRow2.Draw(page1, new RectangleF(50, 810, 300, 120));

			pdfTextRow2.Text = bonus.BONUSLEVEL_30JT.ToString("n0").Replace(",", ".");
			pdfTextRow2.Draw(page1, new RectangleF(50, 840, 300, 120));

			pdfTextRow2.Text = bonus.BONUSROYALTY.ToString("n0").Replace(",", ".");
			pdfTextRow2.Draw(page1, new RectangleF(50, 870, 300, 120));

			// pdfTextRow1 switches to a 28-point font for the three bank lines, which are spaced
			// 30 points apart at y 785, 815 and 845 from x 250. Null or empty values print as
			// nothing.
			pdfTextRow1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
			pdfTextRow1.StringFormat.Alignment = PdfTextAlignment.Left;
			pdfTextRow1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
			pdfTextRow1.Text = (bonus.BANK == null || bonus.BANK == "" ? "" : bonus.BANK);
			pdfTextRow1.Draw(page1, new RectangleF(250, 785, page1.GetClientSize().Width, 120));
			pdfTextRow1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
			pdfTextRow1.StringFormat.Alignment = PdfTextAlignment.Left;
			pdfTextRow1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
			pdfTextRow1.Text = (bonus.NOREK == null || bonus.NOREK == "" ? "" : bonus.NOREK);
			pdfTextRow1.Draw(page1, new RectangleF(250, 815, page1.GetClientSize().Width, 120));
			pdfTextRow1.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
			pdfTextRow1.StringFormat.Alignment = PdfTextAlignment.Left;
			pdfTextRow1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
			pdfTextRow1.Text = (bonus.NAMAREK == null || bonus.NAMAREK == "" ? "" : bonus.NAMAREK);
			pdfTextRow1.Draw(page1, new RectangleF(250, 845, page1.GetClientSize().Width, 120));

			// The last four amounts form a two-by-two block, with boxes starting at x 50 and 250
			// and rows at y 930 and 960.
			pdfTextRow2.Text = bonus.OMZETPREMI.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(50, 930, 300, 120));
			pdfTextRow2.Text = bonus.OMZETBONUS.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(50, 960, 300, 120));
			pdfTextRow2.Text = bonus.BONUSKELUAR.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(250, 930, 300, 120));
			pdfTextRow2.Text = bonus.NPV.ToString("n2", culture);
			pdfTextRow2.Draw(page1, new RectangleF(250, 960, 300, 120));

			// The document is serialized into memory and closed before the stream is passed on.
			// The save service receives the bytes together with the file name and the PDF MIME
			// type.
			MemoryStream stream = new MemoryStream();
			doc.Save(stream);
			doc.Close(true);

			DependencyService.Get<ISave>().Save("Bonus.pdf", "application/pdf", stream);
		}
    }
}
