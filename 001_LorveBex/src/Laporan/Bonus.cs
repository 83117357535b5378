/*
 * Builds a one-page PDF bonus statement and hands it to the platform save service, all inside the
 * Bonus constructor. The forty string arguments are drawn as given, with no parsing or formatting,
 * onto a fixed layout. The layout has a header band with an image loaded through ILoadAsset, title
 * lines, member data, the bonus breakdown, national totals and outline boxes for the network
 * section. Labels go through one PdfTextElement whose font and string format are reassigned before
 * each draw, so every draw uses whatever was set last. Values go through a second, right-aligned
 * element, and the finished document is written to a memory stream and passed to ISave as
 * Bonus.pdf.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Xamarin.Forms;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf;
using LorveBex.Utils;
using Color = Syncfusion.Drawing.Color;

namespace Laporan
{
    /// <summary>
    /// Has no fields and no members besides the constructor. Creating an instance renders and saves
    /// the PDF as a side effect, so the object carries nothing afterwards.
    /// </summary>
    public class Bonus
    {
        /// <summary>
        /// Takes forty strings by position, all of the same type, so swapping two arguments still
        /// compiles and only shows up as a value printed under the wrong label. Each argument is
        /// drawn exactly once, as text. The constructor returns after the ISave call is made.
        /// </summary>
        public Bonus(    string periode, string id_mitra, string nama_mitra, string id_upline, string nama_upline, string peringkat,       
                        string premi_pribadi, string premi_pribadi_sistem, string premi_group, string premi_group_sistem,           
                        string bonus_sponsor, string bonus_bln_ini, string tahun_ke_1, string tahun_ke_2, string tahun_ke_3,           
                        string bonus_elit, string bonus_promo, string bonus_posisi, string total_bonus, string leader_Agency,           
                        string team_Agency, string pajak_pph, string bonus_level, string bonus_setelah_pajak, string level_350,           
                        string level_700, string level_1jt, string level_3jt, string bank, string no_rek, string nama_rek,               
                        string level_7jt, string level_15jt, string level_30jt, string bonus_royalty, string omzet_premi_nasional,
                        string Persen_bns_keluar, string omzet_bv_nasional, string npv, string akumulasi_premi
            )
        {
            //Create a new PDF document. 
            PdfDocument document = new PdfDocument();
            //Set the margin for the PDF template. 

            document.PageSettings.Size = new SizeF(1220.0f, 2300.0f);
            // The page is 1220 by 2300 with a 140 margin on every side, so the client area is 940
            // by 2020, room for the last box (1910 to 2010). All coordinates below are relative to
            // that area.
            document.PageSettings.SetMargins(140.0f);

            //Add a new page and draw the texts
            PdfPage page = document.Pages.Add();
            // Used only for the header image and for the rectangles and rules. All text is drawn
            // by the two text elements onto the page.
            PdfGraphics graphics = page.Graphics;

            // Both text elements share this brush, so labels and values are always drawn in the
            // same colour.
            PdfBrush brush = new PdfSolidBrush(Color.Black);
            PdfFont boldFont = new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Bold);
            // Both text elements start with this 12-point font. Only element.Font is reassigned
            // later, so every value drawn through elementright stays in 12-point Helvetica regular
            // while the labels beside it are 28 or 38 points.
            PdfFont font = new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Regular);


            // The pen is built from a white brush and switched to black on the next line, so every
            // outline and rule below is drawn in black.
            PdfPen pen = new PdfPen(new PdfSolidBrush(Color.White));

            pen.Color = Color.Black;

            // Set the string format
            PdfStringFormat stringFormat = new PdfStringFormat(PdfTextAlignment.Center);
            // element holds this very object, so the later alignment changes made through
            // element.StringFormat modify it in place. From the DATA MITRA heading on, every label
            // uses left and top alignment instead of this centred form, because nothing sets it
            // back.
            stringFormat.LineAlignment = PdfVerticalAlignment.Middle;

            // Set the string align to right
            PdfStringFormat stringFormatright = new PdfStringFormat(PdfTextAlignment.Right);
            // Nothing changes this format after this point, so every value drawn through
            // elementright keeps right alignment with middle vertical alignment within its box.
            stringFormatright.LineAlignment = PdfVerticalAlignment.Middle;

            // Set text element with brush, font and string format
            PdfTextElement element = new PdfTextElement()
            {
                Brush = brush,
                StringFormat = stringFormat,
                Font = font,
            };

            // Values are drawn through this element with right alignment. Each value's right end
            // lands at the rectangle's x plus its width, so changing x moves the value
            // sideways by the same amount.
            PdfTextElement elementright = new PdfTextElement()
            {
                Brush = brush,
                StringFormat = stringFormatright,
                Font = font,
            };

            ////Get the image from the file
            var manager = DependencyService.Get<ILoadAsset>();
            // The asset is opened by the ILoadAsset implementation that the Xamarin.Forms
            // DependencyService resolves. If no implementation is registered, Get returns null and
            // this call throws before any drawing happens.
            Stream stream = manager.LoadStream("car.jpg");
            // The asset stream is copied into memory, and the image is built from that in-memory
            // copy rather than from the asset stream itself.
            MemoryStream data = new MemoryStream();
            stream.CopyTo(data);
            ////Draw the image to the graphics
            graphics.DrawImage(PdfImage.FromStream(data), new RectangleF(0, 0, 296, 110));
            // Outlines the image area with the same 296 by 110 rectangle the image was scaled
            // into, forming the left cell of the header band.
            graphics.DrawRectangle(pen, 0, 0, 296, 110);
            // The second header cell starts one point right of the image cell and takes the
            // remaining width, 940 minus 296, which is 644. Both cells are 110 tall.
            graphics.DrawRectangle(pen, 297, 0, page.GetClientSize().Width-296, 110);      







            // Title lines still use the centred format, so each is centred horizontally across the
            // full width and vertically in its 48-high box. The first box spans 37 to 85, putting
            // its text centre at 61. The next box starts at 67, which puts its centre at 91, 30
            // lower.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.Text = "STATEMENT BONUS";
            // The width comes from GetClientSize, so the centre follows the margins set above.
            // With 940, the title is centred at x 470.
            element.Draw(page, new RectangleF(0, 35 + 2, page.GetClientSize().Width, 48));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.Text = "CAR - PLAN";
            element.Draw(page, new RectangleF(0, 65 + 2, page.GetClientSize().Width, 48));

            // Each block creates a new PdfStandardFont rather than reusing one. element.Font
            // simply points to the newest object, and the earlier ones are no longer used by it.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            // The label is centred in the left half of the width.
            element.Text = "PERIODE : ";
            element.Draw(page, new RectangleF(0, 95 + 2, page.GetClientSize().Width / 2, 48));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.Text = periode;
            // The value box is the right half of the width, so the two centres sit half the width
            // apart. With a width of 940, the two centres are 235 and 705.
            element.Draw(page, new RectangleF(page.GetClientSize().Width / 2, 95 + 2, page.GetClientSize().Width / 2, 48));





            // This is an underlined 38-point heading. The alignment set on the next two lines
            // stays in force for every later label, because the format object is shared and is
            // never reset.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold | PdfFontStyle.Underline);

            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "DATA MITRA : ";
            // With top alignment the text starts at the rectangle's top edge. The 120 height only
            // bounds the text, and the y value alone places the line.
            element.Draw(page, new RectangleF(0, 120, page.GetClientSize().Width, 120));


            // Member rows use 28-point regular text and step down 30 per row from 150: Mitra at
            // 150, Upline at 180, Peringkat at 210, the personal premium row at 240 and the group
            // premium row at 270. Within a row the label starts at x 0, the id at 50 and the name
            // at 80.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Mitra : ";
            element.Draw(page, new RectangleF(0, 120 + 30, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = id_mitra;
            element.Draw(page, new RectangleF(50, 120 + 30, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = nama_mitra;
            element.Draw(page, new RectangleF(80, 120 + 30, page.GetClientSize().Width, 120));


            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Upline : ";
            element.Draw(page, new RectangleF(0, 120 + 60, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = id_upline;
            element.Draw(page, new RectangleF(50, 120 + 60, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = nama_upline;
            element.Draw(page, new RectangleF(80, 120 + 60, page.GetClientSize().Width, 120));


            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Peringkat : ";
            element.Draw(page, new RectangleF(0, 120 + 90, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = peringkat;
            element.Draw(page, new RectangleF(50, 120 + 90, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Tanggal Daftar : ";
            // This is the second column of the row. Its labels start at x 350 and their values at
            // x 400.
            element.Draw(page, new RectangleF(350, 120 + 90, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "####tanggal_daftar####";
            element.Draw(page, new RectangleF(400, 120 + 90, page.GetClientSize().Width, 120));


            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Premi Pribadi : ";
            element.Draw(page, new RectangleF(0, 120 + 120, page.GetClientSize().Width, 120));
            // Values go through elementright, so its 12-point font and right alignment apply here,
            // not the 28-point left format just set on element.
            elementright.Text = premi_pribadi;
            elementright.Draw(page, new RectangleF(50, 120 + 120, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Premi Pribadi - Sistem : ";
            element.Draw(page, new RectangleF(350, 120 + 120, page.GetClientSize().Width, 120));
            elementright.Text = premi_pribadi_sistem;
            // The width is narrowed by the same 400 that x moves, which keeps the right end at the
            // client edge. 400 plus 540 is 940, so values in this column end flush with the right
            // margin.
            elementright.Draw(page, new RectangleF(400, 120 + 120, page.GetClientSize().Width - 400, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Premi Group : ";
            element.Draw(page, new RectangleF(0, 120 + 150, page.GetClientSize().Width, 120));
            elementright.Text = premi_group;
            elementright.Draw(page, new RectangleF(50, 120 + 150, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Premi Group - Sistem : ";
            element.Draw(page, new RectangleF(350, 120 + 150, page.GetClientSize().Width, 120));
            elementright.Text = premi_group_sistem;
            elementright.Draw(page, new RectangleF(400, 120 + 150, page.GetClientSize().Width - 400, 120));


            // Draw the line above the elements 
            graphics.DrawRectangle(pen, 0, 120 + 180, page.GetClientSize().Width, 0);

            // This heading for the bonus breakdown sits at y 360, three 120 steps below the client
            // top.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold | PdfFontStyle.Underline);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Rincian Bonus : ";
            element.Draw(page, new RectangleF(0, 120*3, page.GetClientSize().Width, 120));


            // Bold 38-point labels at x 0 or 200 mark the main bonus lines. Indented 28-point
            // regular rows at x 30 sit between them.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Bonus Sponsor : ";
            element.Draw(page, new RectangleF(0, 120*3, page.GetClientSize().Width, 120));
            elementright.Text = bonus_sponsor;
            elementright.Draw(page, new RectangleF(50, 120*3, page.GetClientSize().Width, 120));



            // This is the right-hand column of the breakdown. Labels start at x 200, and values
            // sit in a box from x 250 narrowed by 250, so their right ends also land at 940.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Bonus Bulan Ini : ";
            element.Draw(page, new RectangleF(200, 120 * 3, page.GetClientSize().Width, 120));
            elementright.Text = bonus_bln_ini;
            elementright.Draw(page, new RectangleF(250, 120 * 3, page.GetClientSize().Width - 250, 120));


            // The Tahun rows step by 30 from 360, giving 360, 390 and 420. Bonus Elit and Bonus
            // Promo then share 450, and Bonus Posisi and Total Bonus share 480.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Tahun ke-1 : ";
            element.Draw(page, new RectangleF(30, 120 * 3, page.GetClientSize().Width, 120));
            elementright.Text = tahun_ke_1;
            elementright.Draw(page, new RectangleF(50, 120 * 3, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Tahun ke-2 : ";
            element.Draw(page, new RectangleF(30, (120 * 3) + 30, page.GetClientSize().Width, 120));
            elementright.Text = tahun_ke_2;
            elementright.Draw(page, new RectangleF(50, (120 * 3) + 30, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Tahun ke-3 : ";
            element.Draw(page, new RectangleF(30, (120 * 3) + 60 , page.GetClientSize().Width, 120));
            elementright.Text = tahun_ke_3;
            elementright.Draw(page, new RectangleF(50, (120 * 3) + 60 , page.GetClientSize().Width, 120));



            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Bonus Elit : ";
            element.Draw(page, new RectangleF(0, (120 * 3) + 90, page.GetClientSize().Width, 120));
            elementright.Text = bonus_elit;
            elementright.Draw(page, new RectangleF(50, (120 * 3) + 90, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Bonus Promo : ";
            element.Draw(page, new RectangleF(200, (120 * 3) + 90, page.GetClientSize().Width, 120));
            elementright.Text = bonus_promo;
            elementright.Draw(page, new RectangleF(250, (120 * 3) + 90, page.GetClientSize().Width - 250, 120));


            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Bonus Posisi : ";
            element.Draw(page, new RectangleF(0, 120 * 4, page.GetClientSize().Width, 120));
            elementright.Text = bonus_posisi;
            elementright.Draw(page, new RectangleF(50, 120 * 4, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Total Bonus : ";
            element.Draw(page, new RectangleF(200, 120 * 4, page.GetClientSize().Width, 120));
            elementright.Text = total_bonus;
            elementright.Draw(page, new RectangleF(250, 120 * 4, page.GetClientSize().Width - 250, 120));

            // In these two rows the value is drawn before its bracketed label, and the label
            // starts at x 120 instead of 0. The rows sit at 510 and 540.
            elementright.Text = leader_Agency;
            elementright.Draw(page, new RectangleF(50, (120 * 4) + 30, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "(Leader Agency)";
            element.Draw(page, new RectangleF(120, (120 * 4) + 30, page.GetClientSize().Width, 120));

            elementright.Text = team_Agency;
            elementright.Draw(page, new RectangleF(50, (120 * 4) + 60, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "(Team Agency)";
            element.Draw(page, new RectangleF(120, (120 * 4) + 60, page.GetClientSize().Width, 120));


            // Pajak sits at 570 in the right column. Bonus Level follows at 600 on the left and
            // Bonus Setelah Pajak at 630 on the right.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Pajak (Pph 21) : ";
            element.Draw(page, new RectangleF(200, (120 * 4) + 90, page.GetClientSize().Width, 120));
            elementright.Text = pajak_pph;
            elementright.Draw(page, new RectangleF(250, (120 * 4) + 90, page.GetClientSize().Width - 250, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Bonus Level : ";
            element.Draw(page, new RectangleF(0, 120 * 5, page.GetClientSize().Width, 120));
            elementright.Text = bonus_level;
            elementright.Draw(page, new RectangleF(50, 120 * 5, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Bonus Setelah Pajak : ";
            element.Draw(page, new RectangleF(200, (120 * 5) + 30, page.GetClientSize().Width, 120));
            elementright.Text = bonus_setelah_pajak;
            elementright.Draw(page, new RectangleF(250, (120 * 5) + 30, page.GetClientSize().Width - 250, 120));


            // The Level rows continue the 30 step from 600. The added terms give 660, 690, 720 and
            // 750.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Level 350 : ";
            element.Draw(page, new RectangleF(30, (120 * 5) + 60, page.GetClientSize().Width, 120));
            elementright.Text = level_350;
            elementright.Draw(page, new RectangleF(50, (120 * 5) + 60, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Level 700 : ";
            element.Draw(page, new RectangleF(30, (120 * 5) + 60 + 30, page.GetClientSize().Width, 120));
            elementright.Text = level_700;
            elementright.Draw(page, new RectangleF(50, (120 * 5) + 60 + 30, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Level 1 JT : ";
            element.Draw(page, new RectangleF(30, (120 * 5) + 60 + 30 + 30, page.GetClientSize().Width, 120));
            elementright.Text = level_1jt;
            elementright.Draw(page, new RectangleF(50, (120 * 5) + 60 + 30 + 30, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Level 3 JT : ";
            element.Draw(page, new RectangleF(30, (120 * 5) + 60 + 30 + 30 + 30, page.GetClientSize().Width, 120));
            elementright.Text = level_3jt;
            elementright.Draw(page, new RectangleF(50, (120 * 5) + 60 + 30 + 30 + 30, page.GetClientSize().Width, 120));

            // This outlines the payment block, 250 wide from x 200 and 120 tall from y 750, so it
            // spans 750 to 870. It is drawn before its text, whose lines sit at 755, 785, 815 and
            // 845. The bold caption is 5 inside the top, then Bank, No. Rek and Nama Rek follow 30
            // apart, each label at x 200 with its value at x 250.
            graphics.DrawRectangle(pen, 200, (120 * 5) + 60 + 30 + 30 + 30, 250, 120);
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Bonus  anda  dibayarkan ke : ";
            element.Draw(page, new RectangleF(200, (120 * 5) + 60 + 30 + 30 + 35, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Bank : ";
            element.Draw(page, new RectangleF(200, (120 * 5) + 60 + 30 + 30 + 65, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // The payment details are drawn through element, so unlike the other values they are
            // left-aligned in 28-point type starting at x 250.
            element.Text =bank;
            element.Draw(page, new RectangleF(250, (120 * 5) + 60 + 30 + 30 + 65, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "No. Rek : ";
            element.Draw(page, new RectangleF(200, (120 * 5) + 60 + 30 + 30 + 95, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = no_rek;
            element.Draw(page, new RectangleF(250, (120 * 5) + 60 + 30 + 30 + 95, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Nama Rek : ";
            element.Draw(page, new RectangleF(200, (120 * 5) + 60 + 30 + 30 + 125, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = nama_rek;
            element.Draw(page, new RectangleF(250, (120 * 5) + 60 + 30 + 30 + 125, page.GetClientSize().Width, 120));


            // Level 7 JT resumes the level list at 780, which is (120 * 6) + 60. Level 15 JT
            // follows at 810, and Level 30 JT at 840, written as 120 * 7.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Level 7 JT : ";
            element.Draw(page, new RectangleF(30, (120 * 6) + 30 + 30, page.GetClientSize().Width, 120));
            elementright.Text = level_7jt;
            elementright.Draw(page, new RectangleF(50, (120 * 6) + 30 + 30, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Level 15 JT : ";
            element.Draw(page, new RectangleF(30, (120 * 6) + 30 + 30 + 30, page.GetClientSize().Width, 120));
            elementright.Text = level_15jt;
            elementright.Draw(page, new RectangleF(50, (120 * 6) + 30 + 30 + 30, page.GetClientSize().Width, 120));
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Level 30 JT : ";
            element.Draw(page, new RectangleF(30, (120 * 7), page.GetClientSize().Width, 120));
            elementright.Text = level_30jt;
            elementright.Draw(page, new RectangleF(50, (120 * 7), page.GetClientSize().Width, 120));
            // Bonus Royalty at 870 is the last breakdown row. The rule drawn after it sits at 900.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Bonus Royalty : ";
            element.Draw(page, new RectangleF(0, (120 * 7) + 30, page.GetClientSize().Width, 120));
            elementright.Text = bonus_royalty;
            elementright.Draw(page, new RectangleF(50, (120 * 7) + 30, page.GetClientSize().Width, 120));


            // Draw the line above the elements 
            graphics.DrawRectangle(pen, 0, (120 * 7) + 60, page.GetClientSize().Width, 0);
            // The national figures start 60 below Bonus Royalty. Omzet Premi Nasional and % Bonus
            // Keluar share 930, Omzet BV Nasional and NPV share 960, and the accumulated premium
            // row is at 990, followed by a rule at 1020.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Omzet Premi Nasional : ";
            element.Draw(page, new RectangleF(0, (120 * 7) + 90, page.GetClientSize().Width, 120));
            elementright.Text = omzet_premi_nasional;
            elementright.Draw(page, new RectangleF(50, (120 * 7) + 90, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "% Bonus Keluar : ";
            element.Draw(page, new RectangleF(200, (120 * 7) + 90, page.GetClientSize().Width, 120));
            elementright.Text = Persen_bns_keluar;
            elementright.Draw(page, new RectangleF(250, (120 * 7) + 90, page.GetClientSize().Width - 250, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Omzet BV Nasional : ";
            element.Draw(page, new RectangleF(0, 120 * 8, page.GetClientSize().Width, 120));
            elementright.Text = omzet_bv_nasional;
            elementright.Draw(page, new RectangleF(50, 120 * 8, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "NPV : ";
            element.Draw(page, new RectangleF(200, 120 * 8, page.GetClientSize().Width, 120));
            elementright.Text = npv;
            elementright.Draw(page, new RectangleF(250, 120 * 8, page.GetClientSize().Width - 250, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Akumulasi Premi Nasional Tahun Ini : ";
            element.Draw(page, new RectangleF(0, (120 * 8) + 30, page.GetClientSize().Width, 120));
            elementright.Text = akumulasi_premi;
            elementright.Draw(page, new RectangleF(50, (120 * 8) + 30, page.GetClientSize().Width, 120));


            // Draw the line above the elements 
            graphics.DrawRectangle(pen, 0, (120 * 8) + 60, page.GetClientSize().Width, 0);


            // The network section heading sits at 1050, 30 below the last rule.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 38, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Rincian Jaringan : ";
            element.Draw(page, new RectangleF(0, (120 * 8) + 90, page.GetClientSize().Width, 120));

            // These four outline boxes are each 100 tall. They start at 1010, 1510, 1710 and 1910,
            // with widths 500, 200, 200 and 300. The last one ends at 2010, the lowest point drawn
            // on the page.
            graphics.DrawRectangle(pen, 0, 1010, 500, 100);
            graphics.DrawRectangle(pen, 0, 1510, 200, 100);
            graphics.DrawRectangle(pen, 0, 1710, 200, 100);
            graphics.DrawRectangle(pen, 0, 1910, 300, 100);

            // Captions start 10 below a box top. Mitra is at 1020 in the box from 1010, Premi
            // Pribadi at 1520 in the box from 1510, and Premi Pribadi Sistem at 1720 in the box
            // from 1710.
            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Bold);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Mitra";
            element.Draw(page, new RectangleF(0, 1020, page.GetClientSize().Width, 120));


            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Premi Pribadi";
            element.Draw(page, new RectangleF(0, 1520, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Premi Pribadi Sistem";
            element.Draw(page, new RectangleF(0, 1720, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            element.Text = "Premi Group";
            // 1820 is 10 below the box at 1710, clear of the caption inside it.
            element.Draw(page, new RectangleF(0, 1820, page.GetClientSize().Width, 120));

            element.Font = new PdfStandardFont(PdfFontFamily.Helvetica, 28, PdfFontStyle.Regular);
            element.StringFormat.Alignment = PdfTextAlignment.Left;
            element.StringFormat.LineAlignment = PdfVerticalAlignment.Top;
            // Premi Group Sistem at 1920 sits 10 inside the box that starts at 1910.
            element.Text = "Premi Group Sistem";
            element.Draw(page, new RectangleF(0, 1920, page.GetClientSize().Width, 120));

            // The document is saved into memory before Close is called. After Close(true) the
            // PdfDocument is disposed, so nothing can be drawn on it or saved from it afterwards.
            MemoryStream output = new MemoryStream();
            document.Save(output);
            document.Close(true);
            // The ISave implementation resolved from DependencyService receives the file name, the
            // PDF MIME type and the filled memory stream. Where the file ends up is decided by
            // that implementation.
            DependencyService.Get<ISave>().Save("Bonus.pdf", "application/pdf", output);


        }
    }
}
