// Stands in for the Syncfusion.Drawing part of the Syncfusion PDF library (Syncfusion.Xamarin.Pdf): the colour, point, size
// and rectangle values the app hands to the PDF stand-in.
namespace Syncfusion.Drawing
{
    public struct Color
    {
        internal readonly byte A, R, G, B;

        Color(byte a, byte r, byte g, byte b)
        {
            A = a; R = r; G = g; B = b;
        }

        public static Color Black => new Color(255, 0, 0, 0);

        public static Color White => new Color(255, 255, 255, 255);
    }

    public struct PointF
    {
        internal readonly float X, Y;

        public PointF(float x, float y)
        {
            X = x; Y = y;
        }
    }

    public struct SizeF
    {
        public SizeF(float width, float height)
        {
            Width = width; Height = height;
        }

        public float Width { get; set; }

        public float Height { get; set; }
    }

    public struct RectangleF
    {
        internal readonly float X, Y, Width, Height;

        public RectangleF(float x, float y, float width, float height)
        {
            X = x; Y = y; Width = width; Height = height;
        }

        public float Bottom => Y + Height;
    }
}
