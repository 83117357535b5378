/*
 * Fills a one-page PDF form from a single TableDaftar record and saves it through the platform
 * save service as persetujuan.pdf. It draws the record's fields at fixed positions over a
 * full-page background image. All the work runs in the constructor. A null record produces no
 * document and no call to the save service.
 */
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
    public class Persetujuan
    {
		public Persetujuan(LorveBex.Utils.Tables.TableDaftar tblDaftar)
		{
			if (tblDaftar != null)
			{
				PdfDocument document = new PdfDocument();
				document.PageSettings.Size = new SizeF(856, 1096);

				// A 856 by 1096 page with 20-point margins leaves an 816 by 1056 client area. That
				// is the size the background image is stretched to and the width of each text box.
				document.PageSettings.SetMargins(20);
				var page1 = document.Pages.Add();

				PdfGraphics graphics = page1.Graphics;
				PdfBrush brush1 = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
				PdfFont subHeadingFont = new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Bold);
				PdfFont normalFont = new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Regular);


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

				PdfTextElement pdfTextRow2 = new PdfTextElement();
				pdfTextRow2.Brush = brush1;
				pdfTextRow2.StringFormat = alignRight;
				pdfTextRow2.Font = normalFont;

				// pdfTextRow1 shares the alignLeft instance, so this changes it from centred and
				// middle to left and top before anything is drawn.
				pdfTextRow1.StringFormat.Alignment = PdfTextAlignment.Left;
				pdfTextRow1.StringFormat.LineAlignment = PdfVerticalAlignment.Top;

				// The background is drawn before any text, so every field drawn after it appears
				// on top.
				Stream imageStream = DependencyService.Get<ILoadAsset>().LoadStream("persetujuan.jpg");
				MemoryStream memoryStream2 = new MemoryStream();
				imageStream.CopyTo(memoryStream2);
				PdfImage image2 = PdfImage.FromStream(memoryStream2);
				graphics.DrawImage(image2, new RectangleF(0, 0, page1.GetClientSize().Width, page1.GetClientSize().Height));

				pdfTextRow1.Text = tblDaftar.POLISNAMA;
				pdfTextRow1.Draw(page1, new RectangleF(355, 267, page1.GetClientSize().Width, 120));

				// POLISTMPTLAHIR and the converted POLISTGLLAHIR are joined as "place,
				// dd/MM/yyyy". A value that Convert.ToDateTime cannot convert throws before
				// anything is saved.
				pdfTextRow1.Text = tblDaftar.POLISTMPTLAHIR + ", " + Convert.ToDateTime(tblDaftar.POLISTGLLAHIR).ToString("dd/MM/yyyy");
				pdfTextRow1.Draw(page1, new RectangleF(355, 285, page1.GetClientSize().Width, 120));

				// Line breaks in POLISALAMAT become spaces and ". " is appended. TERTANGGUNGALAMAT
				// below drops its line breaks with nothing in their place.
				pdfTextRow1.Text = tblDaftar.POLISALAMAT.Replace("\n", " ") + ". ";
				pdfTextRow1.Draw(page1, new RectangleF(355, 303, page1.GetClientSize().Width, 120));

				pdfTextRow1.Text = tblDaftar.POLISNOIDENTITAS;
				pdfTextRow1.Draw(page1, new RectangleF(355, 322, page1.GetClientSize().Width, 120));

				// The first block of four fields sits at x 355 on rows about 18 points apart.
				// NOSPAJ moves to x 285, and the second block of four fields uses x 312.
				pdfTextRow1.Text = tblDaftar.NOSPAJ;
				pdfTextRow1.Draw(page1, new RectangleF(285, 397, page1.GetClientSize().Width, 120));

				pdfTextRow1.Text = tblDaftar.TERTANGGUNGNAMA;
				pdfTextRow1.Draw(page1, new RectangleF(312, 469, page1.GetClientSize().Width, 120));

				pdfTextRow1.Text = tblDaftar.TERTANGGUNGTMPTLAHIR + ", " + Convert.ToDateTime(tblDaftar.TERTANGGUNGTGLLAHIR).ToString("dd/MM/yyyy");
				pdfTextRow1.Draw(page1, new RectangleF(312, 487, page1.GetClientSize().Width, 120));

				pdfTextRow1.Text = tblDaftar.TERTANGGUNGALAMAT.Replace("\n", "");
				pdfTextRow1.Draw(page1, new RectangleF(312, 505, page1.GetClientSize().Width, 120));

				pdfTextRow1.Text = tblDaftar.TERTANGGUNGNOIDENTITAS;
				pdfTextRow1.Draw(page1, new RectangleF(312, 523, page1.GetClientSize().Width, 120));

				// TGLPENGAJUAN is converted three times and split into day, month and year, drawn
				// at x 600, 628 and 660. None of them is zero-padded, so day 5 prints as "5".
				pdfTextRow1.Text = Convert.ToDateTime(tblDaftar.TGLPENGAJUAN).Day.ToString();
				pdfTextRow1.Draw(page1, new RectangleF(600, 750, page1.GetClientSize().Width, 120));

				pdfTextRow1.Text = Convert.ToDateTime(tblDaftar.TGLPENGAJUAN).Month.ToString();
				pdfTextRow1.Draw(page1, new RectangleF(628, 750, page1.GetClientSize().Width, 120));

				pdfTextRow1.Text = Convert.ToDateTime(tblDaftar.TGLPENGAJUAN).Year.ToString();
				pdfTextRow1.Draw(page1, new RectangleF(660, 750, page1.GetClientSize().Width, 120));

				// Both names are drawn a second time side by side at y 860: TERTANGGUNGNAMA at x
				// 355 and POLISNAMA at x 570.
				pdfTextRow1.Text = tblDaftar.TERTANGGUNGNAMA;
				pdfTextRow1.Draw(page1, new RectangleF(355, 860, page1.GetClientSize().Width, 120));

				pdfTextRow1.Text = tblDaftar.POLISNAMA;
				pdfTextRow1.Draw(page1, new RectangleF(570, 860, page1.GetClientSize().Width, 120));

				// The document is closed only after it has been written to the stream, and that
				// stream is what the save service receives.
				MemoryStream stream = new MemoryStream();
				document.Save(stream);
				document.Close(true);

				DependencyService.Get<ISave>().Save("persetujuan.pdf", "application/pdf", stream);
			}
		}
	}
}
