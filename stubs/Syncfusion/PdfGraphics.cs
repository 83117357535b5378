// Stands in for the Syncfusion PDF library (Syncfusion.Xamarin.Pdf), namespace Syncfusion.Pdf.Graphics: drawing strings,
// wrapped and aligned text, lines, rectangles, images and the transparent rotated watermark, handing on to PdfSharpCore.
using System;
using System.Collections.Generic;
using System.IO;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Drawing;
using PdfSharpCore.Fonts;
using PdfSharpCore.Utils;
using Syncfusion.Drawing;
using Syncfusion.Pdf;

namespace Syncfusion.Pdf.Graphics
{
    public class PdfGraphics
    {
        readonly XGraphics x;
        float alpha = 1;

        internal PdfGraphics(XGraphics x, float left, float top)
        {
            this.x = x;
            x.TranslateTransform(left, top);
        }

        public PdfGraphicsState Save() => new PdfGraphicsState(x.Save(), alpha);

        /// <summary>Opacity (0..1) of everything drawn from now on.</summary>
        public void SetTransparency(float alpha) => this.alpha = alpha;

        /// <summary>Rotates the coordinate system by the angle in degrees (clockwise on the page).</summary>
        public void RotateTransform(float angle) => x.RotateTransform(angle);

        /// <summary>Moves the origin of the coordinate system by the offsets (down the page for a positive offsetY).</summary>
        public void TranslateTransform(float offsetX, float offsetY) => x.TranslateTransform(offsetX, offsetY);

        public void DrawLine(PdfPen pen, float x1, float y1, float x2, float y2) => x.DrawLine(pen.ToX(alpha), x1, y1, x2, y2);

        public void DrawRectangle(PdfPen pen, float x, float y, float width, float height) => this.x.DrawRectangle(pen.ToX(alpha), x, y, width, height);

        public void DrawImage(PdfImage image, RectangleF rectangle) => x.DrawImage(image.Image, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);

        /// <summary>Draws the text word-wrapped inside the rectangle, left and top aligned, as many lines as its height holds.</summary>
        public void DrawString(string s, PdfFont font, PdfBrush brush, RectangleF layoutRectangle) =>
            DrawText(s, font, brush, layoutRectangle, null);

        /// <summary>Draws one unwrapped run of text with its top left corner at the point.</summary>
        public void DrawString(string s, PdfFont font, PdfPen pen, PdfBrush brush, PointF point)
        {
            // The text is filled with the brush; the pen's outline is not drawn (PdfSharpCore fills glyphs only).
            x.DrawString(s, font.Font, brush != null ? brush.ToX(alpha) : new XSolidBrush(pen.Color.ToX(alpha)), point.X, point.Y, XStringFormats.TopLeft);
        }

        /// <summary>Lays the text out in the rectangle (word-wrap to its width, the lines its height holds, at least one)
        /// with the format's alignments, draws it and returns the bounds of the drawn lines.</summary>
        internal RectangleF DrawText(string s, PdfFont font, PdfBrush brush, RectangleF r, PdfStringFormat format)
        {
            var align = format?.Alignment ?? PdfTextAlignment.Left;
            var lines = Wrap(s ?? "", font.Font, r.Width > 0 ? r.Width : double.MaxValue);
            double lineHeight = font.Font.GetHeight();
            int count = lines.Count;
            if (r.Height > 0)
                count = Math.Max(1, Math.Min(count, (int)Math.Floor(r.Height / lineHeight + 1e-3)));
            double top = r.Y;
            if (format?.LineAlignment == PdfVerticalAlignment.Middle && r.Height > 0)
                top += (r.Height - count * lineHeight) / 2;
            var xbrush = brush.ToX(alpha);
            for (int i = 0; i < count; i++)
            {
                var (line, last) = lines[i];
                double y = top + i * lineHeight;
                double width = x.MeasureString(line, font.Font).Width;
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (align == PdfTextAlignment.Justify && !last && words.Length > 1)
                {
                    double wordsWidth = 0;
                    foreach (var word in words)
                        wordsWidth += x.MeasureString(word, font.Font).Width;
                    double gap = (r.Width - wordsWidth) / (words.Length - 1), left = r.X;
                    foreach (var word in words)
                    {
                        x.DrawString(word, font.Font, xbrush, left, y, XStringFormats.TopLeft);
                        left += x.MeasureString(word, font.Font).Width + gap;
                    }
                    continue;
                }
                double dx = align == PdfTextAlignment.Center ? (r.Width - width) / 2 : align == PdfTextAlignment.Right ? r.Width - width : 0;
                x.DrawString(line, font.Font, xbrush, r.X + dx, y, XStringFormats.TopLeft);
            }
            return new RectangleF(r.X, (float)top, r.Width, (float)(count * lineHeight));
        }

        /// <summary>Breaks each paragraph into lines no wider than the width, at spaces; a line keeps its inner spaces.</summary>
        List<(string Line, bool LastOfParagraph)> Wrap(string s, XFont font, double width)
        {
            var lines = new List<(string, bool)>();
            foreach (var paragraph in s.Replace("\r\n", "\n").Split('\n'))
            {
                string line = null;
                foreach (var word in paragraph.Split(' '))
                {
                    if (line == null) { line = word; continue; }
                    var longer = line + " " + word;
                    if (line.Trim().Length > 0 && word.Length > 0 && x.MeasureString(longer.TrimEnd(), font).Width > width)
                    {
                        lines.Add((line.TrimEnd(), false));
                        line = word;
                    }
                    else
                        line = longer;
                }
                lines.Add((line.TrimEnd(), true));
            }
            return lines;
        }

        internal void End() => x.Dispose();
    }

    public class PdfGraphicsState
    {
        internal readonly XGraphicsState State;
        internal readonly float Transparency;

        internal PdfGraphicsState(XGraphicsState state, float transparency)
        {
            State = state;
            Transparency = transparency;
        }
    }

    public class PdfLayoutResult
    {
        internal PdfLayoutResult(PdfPage page, RectangleF bounds)
        {
            Page = page;
            Bounds = bounds;
        }

        internal PdfPage Page { get; }

        public RectangleF Bounds { get; }
    }

    public class PdfTextElement
    {
        public string Text { get; set; }

        public PdfFont Font { get; set; }

        public PdfBrush Brush { get; set; }

        public PdfStringFormat StringFormat { get; set; }

        /// <summary>Draws the text in the rectangle of the page's client area: word-wrapped to its width, aligned by
        /// StringFormat, as many lines as its height holds (at least one).</summary>
        public PdfLayoutResult Draw(PdfPage page, RectangleF layoutRectangle) =>
            new PdfLayoutResult(page, page.Graphics.DrawText(Text, Font, Brush ?? PdfBrushes.Black, layoutRectangle, StringFormat));
    }

    public enum PdfTextAlignment { Left, Center, Right, Justify }

    public enum PdfVerticalAlignment { Top, Middle }

    public class PdfStringFormat
    {
        public PdfStringFormat(PdfTextAlignment alignment)
        {
            Alignment = alignment;
        }

        public PdfStringFormat(PdfTextAlignment alignment, PdfVerticalAlignment lineAlignment)
        {
            Alignment = alignment;
            LineAlignment = lineAlignment;
        }

        public PdfTextAlignment Alignment { get; set; }

        public PdfVerticalAlignment LineAlignment { get; set; }
    }

    public enum PdfFontFamily { Helvetica }

    [Flags]
    public enum PdfFontStyle { Regular = 0, Bold = 1, Underline = 4 }

    public abstract class PdfFont
    {
        internal XFont Font;
    }

    /// <summary>One of the standard PDF fonts, drawn with a metric-compatible system font (see SystemFontResolver).</summary>
    public class PdfStandardFont : PdfFont
    {
        public PdfStandardFont(PdfFontFamily fontFamily, float size) : this(fontFamily, size, PdfFontStyle.Regular)
        {
        }

        public PdfStandardFont(PdfFontFamily fontFamily, float size, PdfFontStyle style)
        {
            if (!(GlobalFontSettings.FontResolver is SystemFontResolver))
            {
                // PdfSharpCore's resolver is process-wide and fixed once used: where another one has drawn already (the
                // server stand-in in the same test process), that one stays.
                try { GlobalFontSettings.FontResolver = new SystemFontResolver(); }
                catch (InvalidOperationException) { }
            }
            var xstyle = XFontStyle.Regular;
            if (style.HasFlag(PdfFontStyle.Bold))
                xstyle |= XFontStyle.Bold;
            if (style.HasFlag(PdfFontStyle.Underline))
                xstyle |= XFontStyle.Underline;
            Font = new XFont(fontFamily.ToString(), size, xstyle, new XPdfFontOptions(PdfSharpCore.Pdf.PdfFontEncoding.Unicode));
        }
    }

    /// <summary>Gives PdfSharpCore the font files for the standard font families: Liberation Sans (Helvetica's metrics)
    /// if installed, else DejaVu Sans.</summary>
    internal class SystemFontResolver : IFontResolver
    {
        static readonly string[] Folders = { "/usr/share/fonts", "/usr/local/share/fonts",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts"),
            Environment.GetFolderPath(Environment.SpecialFolder.Fonts) };

        public string DefaultFontName => "Helvetica";

        // DejaVu Sans, which the server stand-in draws with, stays itself: in a test both share PdfSharpCore's one resolver.
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) =>
            familyName.StartsWith("DejaVu") ? new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans")
                : new FontResolverInfo(isBold ? "Helvetica-Bold" : "Helvetica");

        public byte[] GetFont(string faceName)
        {
            var files = faceName.StartsWith("DejaVu") ? new[] { faceName + ".ttf" }
                : faceName == "Helvetica-Bold"
                ? new[] { "LiberationSans-Bold.ttf", "DejaVuSans-Bold.ttf", "arialbd.ttf" }
                : new[] { "LiberationSans-Regular.ttf", "DejaVuSans.ttf", "arial.ttf" };
            foreach (var file in files)
                foreach (var folder in Folders)
                {
                    if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                        continue;
                    foreach (var path in Directory.EnumerateFiles(folder, file, SearchOption.AllDirectories))
                        return File.ReadAllBytes(path);
                }
            throw new FileNotFoundException("No font for " + faceName + ": install fonts-liberation or fonts-dejavu-core.");
        }
    }

    public struct PdfColor
    {
        internal readonly Color Color;

        public PdfColor(Color color)
        {
            Color = color;
        }

        public static implicit operator PdfColor(Color color) => new PdfColor(color);

        internal XColor ToX(float alpha) => XColor.FromArgb((int)Math.Round(Color.A * alpha), Color.R, Color.G, Color.B);
    }

    public abstract class PdfBrush
    {
        internal abstract PdfColor Color { get; }

        internal XBrush ToX(float alpha) => new XSolidBrush(Color.ToX(alpha));
    }

    public class PdfSolidBrush : PdfBrush
    {
        readonly PdfColor color;

        public PdfSolidBrush(PdfColor color)
        {
            this.color = color;
        }

        internal override PdfColor Color => color;
    }

    public static class PdfBrushes
    {
        public static PdfBrush Black => new PdfSolidBrush(Syncfusion.Drawing.Color.Black);
    }

    public class PdfPen
    {
        public PdfPen(PdfBrush brush)
        {
            Color = brush.Color;
        }

        public PdfColor Color { get; set; }

        internal XPen ToX(float alpha) => new XPen(Color.ToX(alpha), 1);
    }

    public static class PdfPens
    {
        public static PdfPen Black => new PdfPen(PdfBrushes.Black);
    }

    public class PdfImage
    {
        internal XImage Image;

        /// <summary>Reads the whole image (JPEG, PNG, ...) from the start of the stream.</summary>
        public static PdfImage FromStream(Stream stream)
        {
            if (ImageSource.ImageSourceImpl == null)
                ImageSource.ImageSourceImpl = new ImageSharpImageSource<SixLabors.ImageSharp.PixelFormats.Rgba32>();
            if (stream.CanSeek)
                stream.Position = 0;
            var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            var data = bytes.ToArray();
            return new PdfImage { Image = XImage.FromStream(() => new MemoryStream(data)) };
        }
    }
}
