/*
 * When the page is constructed, builds a one-page PDF from two bundled images and passes it to the
 * platform ISave service as "Lampiran Grafik.pdf". The page hides the navigation bar and its back
 * button and shows its own back control, which closes the page with PopModalAsync, so the page is
 * meant to be shown modally. Both images come through the ILoadAsset dependency service and are
 * copied into memory streams before PdfImage reads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LorveBex.Utils;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormGrafik : ContentPage
    {
        public FormGrafik()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;

            var btnTapGestureRecognizer = new TapGestureRecognizer();

            btnTapGestureRecognizer.Tapped += (s, e) =>
            {
                // PopModalAsync is not awaited, so the tap handler returns before the page has
                // closed.
                Navigation.PopModalAsync();
            };

            btnBack.GestureRecognizers.Add(btnTapGestureRecognizer);

            PdfDocument document = new PdfDocument();
            // Custom page of 1220 by 2100 points with 20-point margins. The client area is
            // therefore 1180 by 2060, and the image positions below are measured within it.
            document.PageSettings.Size = new SizeF(1220, 2100);
            document.PageSettings.SetMargins(20);

            PdfPage page = document.Pages.Add();


            PdfGraphics graphics = page.Graphics;

            PdfBrush brush = new PdfSolidBrush(Syncfusion.Drawing.Color.Black);


            PdfFont font1 = new PdfStandardFont(PdfFontFamily.Helvetica, 20, PdfFontStyle.Bold);


            PdfFont font = new PdfStandardFont(PdfFontFamily.Helvetica, 20, PdfFontStyle.Regular);

            PdfPen pdfPen = new PdfPen(new PdfSolidBrush(Syncfusion.Drawing.Color.White));
            pdfPen.Color = Syncfusion.Drawing.Color.Black;

            PdfStringFormat format = new PdfStringFormat(PdfTextAlignment.Center); //set the center alignment
            format.LineAlignment = PdfVerticalAlignment.Middle; //set the vertical alignment
            PdfStringFormat rightAlignment = new PdfStringFormat(PdfTextAlignment.Right); //set the right alignment
            rightAlignment.LineAlignment = PdfVerticalAlignment.Middle; // set the vertical alignment

            PdfTextElement element1 = new PdfTextElement();
            element1.Brush = brush;

            element1.StringFormat = format;
            element1.Font = font;

            PdfTextElement element2 = new PdfTextElement();
            element2.Brush = brush; 
            element2.StringFormat = rightAlignment;
            element2.Font = font;

            var imageLogo = Xamarin.Forms.DependencyService.Get<ILoadAsset>().LoadStream("car.jpg");

            MemoryStream imageLogoMS = new MemoryStream();
            imageLogo.CopyTo(imageLogoMS);

            // The logo is 296 by 110 and right-aligned, so with a client width of 1180 it starts
            // at x = 884.
            graphics.DrawImage(PdfImage.FromStream(imageLogoMS), new Syncfusion.Drawing.RectangleF(page.GetClientSize().Width - 296 , 0, 296, 110));

            var imageFile = Xamarin.Forms.DependencyService.Get<ILoadAsset>().LoadStream("grafik.jpg");

            MemoryStream imageFileMS = new MemoryStream();
            imageFile.CopyTo(imageFileMS);

            // The chart image starts 140 points down, which leaves 30 points below the logo. It is
            // stretched to fill the rest of the client area, so its aspect ratio is not kept.
            graphics.DrawImage(PdfImage.FromStream(imageFileMS), new Syncfusion.Drawing.RectangleF(0, 140, page.GetClientSize().Width, page.GetClientSize().Height - 140));
            //Create a new stream.
            MemoryStream stream = new MemoryStream();

            //Save the pdf file.
            document.Save(stream);

            //Close the document.
            document.Close(true);

            // By this point document.Close(true) has released the document, so only the memory
            // stream holds the PDF bytes.
            Xamarin.Forms.DependencyService.Get<ISave>().Save("Lampiran Grafik.pdf", "application/pdf", stream);
        }
    }
}
