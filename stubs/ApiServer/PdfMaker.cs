// Stand-in for the insurer's document service: draws the PDFs the server returns (BindingFile.DATA) with PdfSharpCore.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharpCore.Drawing;
using PdfSharpCore.Fonts;
using PdfSharpCore.Pdf;

namespace ApiServer
{
    /// <summary>Serves DejaVu Sans from the system fonts (Debian package fonts-dejavu-core) to PdfSharpCore.</summary>
    sealed class SystemFontResolver : IFontResolver
    {
        static readonly string[] Dirs = { "/usr/share/fonts/truetype/dejavu", "/usr/share/fonts/TTF", "/usr/share/fonts/dejavu", "C:\\Windows\\Fonts" };
        public string DefaultFontName => "DejaVu Sans";

        // Helvetica (the phone's PDFs, drawn by the Syncfusion stand-in) as that stand-in draws it: Liberation Sans where
        // installed. In a test the phone and this server share PdfSharpCore's one resolver.
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) =>
            familyName == "Helvetica" && File.Exists("/usr/share/fonts/truetype/liberation/LiberationSans-Regular.ttf")
                ? new FontResolverInfo(isBold ? "LiberationSans-Bold" : "LiberationSans-Regular")
                : new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans");

        public byte[] GetFont(string faceName)
        {
            foreach (var d in Dirs.Append("/usr/share/fonts/truetype/liberation"))
            {
                var p = Path.Combine(d, faceName + ".ttf");
                if (File.Exists(p)) return File.ReadAllBytes(p);
            }
            throw new FileNotFoundException("Font " + faceName + ".ttf not found; install the Debian package fonts-dejavu-core.");
        }
    }

    public static class PdfMaker
    {
        static readonly object init = new object();
        static bool ready;

        /// <summary>A one-or-more-page document: a title, label/value rows, then an optional table.</summary>
        public static byte[] Document(string title, IEnumerable<(string Label, string Value)> rows, IList<string[]> table = null)
        {
            lock (init)
            {
                if (!ready)
                {
                    if (GlobalFontSettings.FontResolver == null)
                        GlobalFontSettings.FontResolver = new SystemFontResolver();
                    ready = true;
                }
            }
            var doc = new PdfDocument();
            doc.Info.Title = title;
            var titleFont = new XFont("DejaVu Sans", 14, XFontStyle.Bold);
            var font = new XFont("DejaVu Sans", 10, XFontStyle.Regular);
            var bold = new XFont("DejaVu Sans", 10, XFontStyle.Bold);
            PdfPage page = null;
            XGraphics g = null;
            double y = 0;
            void NewPage()
            {
                g?.Dispose();
                page = doc.AddPage();
                page.Size = PdfSharpCore.PageSize.A4;
                g = XGraphics.FromPdfPage(page);
                y = 50;
                g.DrawString(title, titleFont, XBrushes.Black, new XPoint(50, y));
                y += 14;
                g.DrawLine(XPens.Black, 50, y, page.Width - 50, y);
                y += 22;
            }
            void Line(string text, XFont f, double x = 50)
            {
                if (y > page.Height - 50) NewPage();
                g.DrawString(text ?? "", f, XBrushes.Black, new XPoint(x, y));
                y += 16;
            }
            NewPage();
            foreach (var (label, value) in rows)
            {
                if (y > page.Height - 50) NewPage();
                g.DrawString(label, bold, XBrushes.Black, new XPoint(50, y));
                g.DrawString(": " + (value ?? ""), font, XBrushes.Black, new XPoint(210, y));
                y += 16;
            }
            if (table != null && table.Count > 0)
            {
                y += 10;
                int cols = table.Max(r => r.Length);
                double w = (page.Width - 100) / cols;
                for (int i = 0; i < table.Count; i++)
                {
                    if (y > page.Height - 50) NewPage();
                    for (int c = 0; c < table[i].Length; c++)
                        g.DrawString(table[i][c] ?? "", i == 0 ? bold : font, XBrushes.Black, new XPoint(50 + c * w, y));
                    y += 16;
                }
            }
            Line("", font);
            Line("Dicetak " + DateTime.Now.ToString("dd/MM/yyyy HH:mm"), font);
            g.Dispose();
            using var ms = new MemoryStream();
            doc.Save(ms, false);
            return ms.ToArray();
        }
    }
}
