/*
 * Builds and hands off a one-page PDF of proposal notes for one registration record. The page
 * carries fixed notes text, two allocation tables, agent and policy-holder signature lines, a logo
 * and a rotated "PROPOSAL" watermark. Everything runs inside the constructor, so creating the
 * object writes the document. The constructor reads two database tables through App.CARDatabase to
 * fill in the virtual account number and agent code. It then passes the finished bytes to the
 * platform's ISave service.
 */
using System;
using LorveBex;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using SQLite;
using System.Linq;
using Color = Syncfusion.Drawing.Color;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf;
using Syncfusion.Drawing;
using System.IO;

namespace Lampiran
{
	public class Catatan
	{
		/// <summary>
		/// TblDaftar supplies the starter-kit id, agent name, agent id or code, and policy-holder
		/// name. The constructor keeps no state: the PDF is drawn, saved to a stream, closed and
		/// handed to ISave before the constructor returns.
		/// </summary>
		public Catatan(TableDaftar TblDaftar)
		{
			Syncfusion.Pdf.PdfDocument pdfDocument = new PdfDocument();
			// The custom page is 1220 by 2100 points, with 20-point margins on every side. All the
			// hard-coded coordinates below (y up to about 1980) assume this size, so changing it
			// means moving every block.
			pdfDocument.PageSettings.Size = new Syncfusion.Drawing.SizeF(1220, 2100);
			pdfDocument.PageSettings.SetMargins(20, 20, 20, 20);
			PdfPage page = pdfDocument.Pages.Add();
			Syncfusion.Pdf.Graphics.PdfGraphics g = page.Graphics;
			PdfBrush brush = new PdfSolidBrush(Color.Black);
			PdfFont fontBold = new PdfStandardFont(PdfFontFamily.Helvetica, 20, PdfFontStyle.Bold);
			PdfFont fontRegular = new PdfStandardFont(PdfFontFamily.Helvetica, 20, PdfFontStyle.Regular);
			// The pen is built from a white brush and then recoloured black, so all table borders
			// come out black.
			PdfPen pen = new PdfPen(new PdfSolidBrush(Color.White));
			pen.Color = Color.Black;
			var centerText = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
			var rightText = new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Middle);
			// textFormat draws every piece of text below. Each block sets Text and sometimes Font
			// or alignment, then calls Draw, so a setting stays in effect until a later line
			// changes it.
			var textFormat = new PdfTextElement();
			textFormat.Brush = brush;
			textFormat.StringFormat = centerText;
			textFormat.Font = fontRegular;
			var textFormatRight = new PdfTextElement();
			textFormatRight.Brush = brush;
			textFormatRight.StringFormat = rightText;
			textFormatRight.Font = fontRegular;

			// textFormat.StringFormat is the centerText object itself. Changing Alignment here
			// also changes what centerText holds. Every later alignment switch (Center for table
			// cells, Left after them, Right for signatures) works on that one shared format.
			textFormat.StringFormat.Alignment = PdfTextAlignment.Left;
			// Top line alignment makes each 120-high draw box act as a line start. Text sits at
			// the box's y value, which lets consecutive lines be spaced 30 points apart even
			// though the boxes overlap.
			textFormat.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
			textFormat.Font = fontBold;
			textFormat.Text = "Catatan :";
			textFormat.Draw(page, new RectangleF(0, 260, page.GetClientSize().Width, 120));

			textFormat.Font = fontRegular;
			// Each bullet is a "-" drawn at x 0 with its sentence at x 20, both at the same y.
			// Nested items use x 20 for the dash and x 40 for the text.
			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(0, 290, page.GetClientSize().Width, 120));

			textFormat.Text = "Pembayaran premi mohon untuk ditransfer ke rekening :";
			textFormat.Draw(page, new RectangleF(20, 290, page.GetClientSize().Width, 120));

			textFormat.Font = fontBold;
			// FirstOrDefault returns null when no starter kit matches IDSTATERKIT. In that case
			// tblStaterKit?.NO_VA is null, and string concatenation treats null as empty, so the
			// sentence still prints, ending in " .".
			TableStaterKit tblStaterKit = App.CARDatabase.Connection.Table<TableStaterKit>().Where(p => p.ID_STATERKIT == TblDaftar.IDSTATERKIT).FirstOrDefault();
			textFormat.Text = "BCA / MANDIRI / BRI dengan No Virtual Account " + tblStaterKit?.NO_VA + ".";
			textFormat.Draw(page, new RectangleF(20, 320, page.GetClientSize().Width, 120));

			textFormat.Text = "GalriDor Pro - Mixed:";
			textFormat.Draw(page, new RectangleF(20, 380, page.GetClientSize().Width, 120));

			textFormat.Font = fontRegular;
			textFormat.Text = "(Perusahaan tidak menerima pembayaran premi secara tunai)";
			textFormat.Draw(page, new RectangleF(20, 410, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(0, 440, page.GetClientSize().Width, 120));

			textFormat.Text = "Tahapan dan nilai investasi (nilai tunai) adalah nilai pada akhir tahun.";
			textFormat.Draw(page, new RectangleF(20, 440, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(0, 470, page.GetClientSize().Width, 120));

			textFormat.Text = "Total manfaat pertanggungan adalah uang pertanggungan + nilai investasi (nilai tunai)";
			textFormat.Draw(page, new RectangleF(20, 470, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(0, 500, page.GetClientSize().Width, 120));

			textFormat.Text = "Nilai investasi tidak menjamin dan nilainya bisa meningkat atau menurun tergantung dari hasil investasi yang diperoleh.";
			textFormat.Draw(page, new RectangleF(20, 500, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(0, 530, page.GetClientSize().Width, 120));

			// Long sentences are split by hand into two Draw calls 30 points apart (530 and 560).
			// Draw is called here with no wrapping logic of its own.
			textFormat.Text = "Asumsi rendah, sedang dan tinggi pada nilai investasi hanya merupakan ilustrasi saja dan bukan merupakan";
			textFormat.Draw(page, new RectangleF(20, 530, page.GetClientSize().Width, 120));
						
			textFormat.Text = "jaminan untuk hasil investasi yang akan datang.";
			textFormat.Draw(page, new RectangleF(20, 560, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(0, 590, page.GetClientSize().Width, 120));

			textFormat.Text = "Penempatan investasi GalriDor Pro - Mixed :";
			textFormat.Draw(page, new RectangleF(20, 590, page.GetClientSize().Width, 120));
			textFormat.Text = "Kas, Deposito, Obligasi, Saham, Reksadana Pendapatan Tetap, Reksadana Saham.";
			textFormat.Draw(page, new RectangleF(20, 620, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(0, 650, page.GetClientSize().Width, 120));

			textFormat.Text = "Ilustrasi proposal di atas sudah memperhitungkan :";
			textFormat.Draw(page, new RectangleF(20, 650, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(20, 680, page.GetClientSize().Width, 120));
			textFormat.Text = "Biaya akuisisi yang meliputi biaya operasional perusahaan dan biaya marketing";
			textFormat.Draw(page, new RectangleF(40, 680, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(20, 710, page.GetClientSize().Width, 120));
			textFormat.Text = "Biaya Administrasi sebesar Rp. 25,000/bulan";
			textFormat.Draw(page, new RectangleF(40, 710, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(20, 740, page.GetClientSize().Width, 120));
			textFormat.Text = "Biaya Asuransi (biaya mortalita)";
			textFormat.Draw(page, new RectangleF(40, 740, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(20, 770, page.GetClientSize().Width, 120));
			textFormat.Text = "Pajak sesuai ketentuan (jika ada)";
			textFormat.Draw(page, new RectangleF(40, 770, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(20, 800, page.GetClientSize().Width, 120));
			textFormat.Text = "Biaya Pengelolaan Dana GalriDor Pro - Mixed maksimum 3% / tahun";
			textFormat.Draw(page, new RectangleF(40, 800, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(0, 830, page.GetClientSize().Width, 120));

			textFormat.Text = "Untuk setiap penarikan dana yang dilakukan dalam 3 tahun akan dikenakan pajak penghasilan sebesar 20 % atas";
			textFormat.Draw(page, new RectangleF(20, 830, page.GetClientSize().Width, 120));
			textFormat.Text = "kelebihan penarikan dana terhadap total premi yang telah dibayar.";
			textFormat.Draw(page, new RectangleF(20, 860, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(0, 890, page.GetClientSize().Width, 120));
			textFormat.Text = "Penarikan dana di bawah satu tahun dikenakan biaya sebesar 2% dari dana yang ditarik";
			textFormat.Draw(page, new RectangleF(20, 890, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(0, 920, page.GetClientSize().Width, 120));
			textFormat.Text = "Tahapan dan Top-Up irreguler tidak dilakukan secara otomatis (proses ini dilakukan setelah ada surat permohonan dari nasabah).";
			textFormat.Draw(page, new RectangleF(20, 920, page.GetClientSize().Width, 120));


			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(0, 950, page.GetClientSize().Width, 120));
			textFormat.Text = "Alokasi investasi dan biaya akuisisi :";
			textFormat.Draw(page, new RectangleF(20, 950, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(20, 980, page.GetClientSize().Width, 120));
			textFormat.Text = "Premi Utama";
			textFormat.Draw(page, new RectangleF(40, 980, page.GetClientSize().Width, 120));
			// Switching to Center makes every cell label below sit in the middle of its column's
			// width.
			textFormat.StringFormat.Alignment = PdfTextAlignment.Center;
			// The three vertical boxes are column outlines 120, 260 and 260 wide, spanning x 40 to
			// 680 (total 640). Each is 210 high, which is 7 rows of 30.
			g.DrawRectangle(pen, 40, 1010, 120, 210);
			g.DrawRectangle(pen, 160, 1010, 260, 210);
			g.DrawRectangle(pen, 420, 1010, 260, 210);
			// Seven full-width row boxes, each 30 high, start at y 1010 and step by 30 (1010, 1040
			// ... 1190). This gives one header row plus five year rows and a final "6>>" row.
			// Together with the column boxes they draw the grid lines.
			g.DrawRectangle(pen, 40, 1010, 640, 30);
			g.DrawRectangle(pen, 40, 1040, 640, 30);
			g.DrawRectangle(pen, 40, 1070, 640, 30);
			g.DrawRectangle(pen, 40, 1100, 640, 30);
			g.DrawRectangle(pen, 40, 1130, 640, 30);
			g.DrawRectangle(pen, 40, 1160, 640, 30);
			g.DrawRectangle(pen, 40, 1190, 640, 30);

			textFormat.Text = "Tahun ke-";
			// Cell text uses the column's x and width, with y equal to the row's top. Year 3, for
			// example, is the fifth row: 1010 + 3×30 = 1100.
			textFormat.Draw(page, new RectangleF(40, 1010, 120, 120));
			textFormat.Text = "Alokasi Dana Investasi";
			textFormat.Draw(page, new RectangleF(160, 1010, 260, 120));
			textFormat.Text = "Alokasi Biaya Akuisisi";
			textFormat.Draw(page, new RectangleF(420, 1010, 260, 120));

			textFormat.Text = "1";
			textFormat.Draw(page, new RectangleF(40, 1040, 120, 120));
			// In each row the investment share and acquisition share add up to 100%, for example
			// 40% + 60% in year 1 and 100% + 0% from year 6 on.
			textFormat.Text = "40%";
			textFormat.Draw(page, new RectangleF(160, 1040, 260, 120));
			textFormat.Text = "60%";
			textFormat.Draw(page, new RectangleF(420, 1040, 260, 120));

			textFormat.Text = "2";
			textFormat.Draw(page, new RectangleF(40, 1070, 120, 120));
			textFormat.Text = "75%";
			textFormat.Draw(page, new RectangleF(160, 1070, 260, 120));
			textFormat.Text = "25%";
			textFormat.Draw(page, new RectangleF(420, 1070, 260, 120));

			textFormat.Text = "3";
			textFormat.Draw(page, new RectangleF(40, 1100, 120, 120));
			textFormat.Text = "90%";
			textFormat.Draw(page, new RectangleF(160, 1100, 260, 120));
			textFormat.Text = "10%";
			textFormat.Draw(page, new RectangleF(420, 1100, 260, 120));

			textFormat.Text = "4";
			textFormat.Draw(page, new RectangleF(40, 1130, 120, 120));
			textFormat.Text = "95%";
			textFormat.Draw(page, new RectangleF(160, 1130, 260, 120));
			textFormat.Text = "5%";
			textFormat.Draw(page, new RectangleF(420, 1130, 260, 120));

			textFormat.Text = "5";
			textFormat.Draw(page, new RectangleF(40, 1160, 120, 120));
			textFormat.Text = "95%";
			textFormat.Draw(page, new RectangleF(160, 1160, 260, 120));
			textFormat.Text = "5%";
			textFormat.Draw(page, new RectangleF(420, 1160, 260, 120));

			textFormat.Text = "6>>";
			textFormat.Draw(page, new RectangleF(40, 1190, 120, 120));
			textFormat.Text = "100%";
			textFormat.Draw(page, new RectangleF(160, 1190, 260, 120));
			textFormat.Text = "0%";
			textFormat.Draw(page, new RectangleF(420, 1190, 260, 120));

			// Alignment goes back to Left for the footnote. Otherwise it would stay centred across
			// the full page width.
			textFormat.StringFormat.Alignment = PdfTextAlignment.Left;
			textFormat.Text = "Keterangan 6>> : Tahun ke-6 dan seterusnya";
			textFormat.Draw(page, new RectangleF(40, 1220, page.GetClientSize().Width, 120));

			textFormat.Text = "-";
			textFormat.Draw(page, new RectangleF(20, 1250, page.GetClientSize().Width, 120));
			textFormat.Text = "Premi Top Up";
			textFormat.Draw(page, new RectangleF(40, 1250, page.GetClientSize().Width, 120));
			// The top-up table has the same column layout but only 60 high: a header row at 1280
			// and one data row at 1310.
			g.DrawRectangle(pen, 40, 1280, 120, 60);
			g.DrawRectangle(pen, 160, 1280, 260, 60);
			g.DrawRectangle(pen, 420, 1280, 260, 60);
			g.DrawRectangle(pen, 40, 1310, 640, 30);
			textFormat.StringFormat.Alignment = PdfTextAlignment.Center;
			textFormat.Text = "Tahun ke-";
			textFormat.Draw(page, new RectangleF(40, 1280, 120, 120));
			textFormat.Text = "Alokasi Dana Investasi";
			textFormat.Draw(page, new RectangleF(160, 1280, 260, 120));
			textFormat.Text = "Alokasi Biaya Akuisisi";
			textFormat.Draw(page, new RectangleF(420, 1280, 260, 120));
			textFormat.Text = "1>>";
			textFormat.Draw(page, new RectangleF(40, 1310, 120, 120));
			textFormat.Text = "95%";
			textFormat.Draw(page, new RectangleF(160, 1310, 260, 120));
			textFormat.Text = "5%";
			textFormat.Draw(page, new RectangleF(420, 1310, 260, 120));

			textFormat.StringFormat.Alignment = PdfTextAlignment.Left;
			textFormat.Text = "Keterangan 1>> : Tahun ke-1 dan seterusnya";
			textFormat.Draw(page, new RectangleF(40, 1340, page.GetClientSize().Width, 120));

			// Signature labels sit at x 0, and their values at x 200 on the same y (1700, 1780,
			// 1860), so each value lines up after its label.
			textFormat.Text = "Disajikan Oleh";
			textFormat.Draw(page, new RectangleF(0, 1700, page.GetClientSize().Width, 120));
			textFormat.Text = "Kode Agen";
			textFormat.Draw(page, new RectangleF(0, 1780, page.GetClientSize().Width, 120));
			textFormat.Text = "Tanggal";
			textFormat.Draw(page, new RectangleF(0, 1860, page.GetClientSize().Width, 120));

			textFormat.Text = ": " + TblDaftar.NAMAAGEN;
			textFormat.Draw(page, new RectangleF(200, 1700, page.GetClientSize().Width, 120));

			// TblDaftar.KODEAGEN is compared with the agent table's NOIDAGENT. If a match is
			// found, that agent's KODEAGENT is printed instead.
			var tblCARAgenCd1 = App.CARDatabase.Connection.Table<TableAgent>().Where(p => p.NOIDAGENT == TblDaftar.KODEAGEN).FirstOrDefault();
			if (tblCARAgenCd1 != null)
			{
				textFormat.Text = ": " + tblCARAgenCd1.KODEAGENT;
				textFormat.Draw(page, new RectangleF(200, 1780, page.GetClientSize().Width, 120));
			}
			else
			{
				// When no agent row matches, the stored KODEAGEN value is printed unchanged.
				textFormat.Text = ": " + TblDaftar.KODEAGEN;
				textFormat.Draw(page, new RectangleF(200, 1780, page.GetClientSize().Width, 120));
			}
			// The date is the moment the PDF is generated, not a stored date. "MMMM" writes the
			// month name in the current culture's language.
			textFormat.Text = ": " + DateTime.Now.ToString("dd MMMM yyyy");
			textFormat.Draw(page, new RectangleF(200, 1860, page.GetClientSize().Width, 120));

			// Right alignment stays in effect for both signature lines that follow.
			textFormat.StringFormat.Alignment = PdfTextAlignment.Right;
			textFormat.Text = "Tanda Tangan Agen : " + TblDaftar.NAMAAGEN;
			// The box runs from 800 left of the client width to the client width, so right-aligned
			// text ends flush with the right margin.
			textFormat.Draw(page, new RectangleF(page.GetClientSize().Width - 800, 1700, 800, 120));

			textFormat.Text = "Tanda Tangan Calon Pemegang Polis : " + TblDaftar.POLISNAMA;
			textFormat.Draw(page, new RectangleF(page.GetClientSize().Width - 800, 1860, 800, 120));

			Stream file; System.IO.MemoryStream memoryStream;
			// The logo "car.jpg" is read through a platform service registered with Xamarin.Forms
			// DependencyService. It is then copied into a MemoryStream that PdfImage reads from.
			file = Xamarin.Forms.DependencyService.Get<ILoadAsset>().LoadStream("car.jpg");
			memoryStream = new System.IO.MemoryStream();
			file.CopyTo(memoryStream);
			// The logo is 296 by 110, placed at y 0 and x equal to the client width minus 296, so
			// its right edge touches the right margin.
			g.DrawImage(PdfImage.FromStream(memoryStream), new RectangleF(page.GetClientSize().Width - 296, 0, 296, 110));

			PdfFont fontTCS = new PdfStandardFont(PdfFontFamily.Helvetica, 250, PdfFontStyle.Bold);
			// Graphics state is saved before the transparency and rotation change. Every earlier
			// drawing on the page is therefore unaffected by them.
			g.Save();
			//Set Transparency 
			g.SetTransparency(.25f);
			//Apply Rotation 
			g.RotateTransform(-60);
			// A 250-point bold word is drawn at 25% opacity after a -60 degree rotation. The point
			// (-1250, 700) is in the rotated coordinate space, which places the diagonal watermark
			// across the page body.
			g.DrawString("PROPOSAL", fontTCS, PdfPens.Black, PdfBrushes.Black, new PointF(-1250, 700));
			MemoryStream stream = new MemoryStream();
			// The document is written to the stream before Close(true). Close(true) disposes the
			// document, so saving has to come first.
			pdfDocument.Save(stream);

			pdfDocument.Close(true);

			// The MemoryStream holding the PDF is passed to the platform ISave service under the
			// name "Surat Pernyataan.pdf" with the PDF MIME type.
			Xamarin.Forms.DependencyService.Get<ISave>().Save("Surat Pernyataan.pdf", "application/pdf", stream);
		}
	}
}
