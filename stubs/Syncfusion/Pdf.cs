// Stands in for the Syncfusion PDF library (Syncfusion.Xamarin.Pdf), namespace Syncfusion.Pdf: the document, its page
// settings and pages, handing on to PdfSharpCore.
using System.Collections.Generic;
using System.IO;
using PdfSharpCore.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        internal readonly PdfSharpCore.Pdf.PdfDocument Document = new PdfSharpCore.Pdf.PdfDocument();

        public PdfDocument()
        {
            Pages = new PdfDocumentPageCollection(this);
        }

        public PdfPageSettings PageSettings { get; } = new PdfPageSettings();

        public PdfDocumentPageCollection Pages { get; }

        /// <summary>Writes the finished PDF into the stream and leaves the stream open.</summary>
        public void Save(Stream stream)
        {
            Pages.EndDrawing();
            Document.Save(stream, false);
        }

        public void Close(bool completely)
        {
            Pages.EndDrawing();
            Document.Dispose();
        }
    }

    public class PdfPageSettings
    {
        internal float Left = 40, Top = 40, Right = 40, Bottom = 40;

        /// <summary>Page size in points (A4 unless set).</summary>
        public SizeF Size { get; set; } = new SizeF(595, 842);

        public void SetMargins(float margins) => SetMargins(margins, margins, margins, margins);

        public void SetMargins(float left, float top, float right, float bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }
    }

    public class PdfDocumentPageCollection
    {
        readonly PdfDocument document;
        readonly List<PdfPage> pages = new List<PdfPage>();

        internal PdfDocumentPageCollection(PdfDocument document)
        {
            this.document = document;
        }

        /// <summary>Adds a page of the current page settings' size and margins.</summary>
        public PdfPage Add()
        {
            var settings = document.PageSettings;
            var target = document.Document.AddPage();
            target.Width = settings.Size.Width;
            target.Height = settings.Size.Height;
            var page = new PdfPage(target, settings);
            pages.Add(page);
            return page;
        }

        internal void EndDrawing()
        {
            foreach (var page in pages)
                page.EndDrawing();
        }
    }

    public class PdfPage
    {
        readonly PdfSharpCore.Pdf.PdfPage target;
        readonly float left, top;
        readonly SizeF clientSize;
        PdfGraphics graphics;

        internal PdfPage(PdfSharpCore.Pdf.PdfPage target, PdfPageSettings settings)
        {
            this.target = target;
            left = settings.Left;
            top = settings.Top;
            clientSize = new SizeF(settings.Size.Width - settings.Left - settings.Right, settings.Size.Height - settings.Top - settings.Bottom);
        }

        /// <summary>Drawing surface whose origin is the top left corner of the client area (inside the margins).</summary>
        public PdfGraphics Graphics => graphics ?? (graphics = new PdfGraphics(XGraphics.FromPdfPage(target), left, top));

        public SizeF GetClientSize() => clientSize;

        internal void EndDrawing()
        {
            graphics?.End();
            graphics = null;
        }
    }
}

