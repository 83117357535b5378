/*
 * Draws the background of each RoundedBox element on Android as an anti-aliased rounded rectangle.
 * Element setup turns drawing on and requests a first redraw, and corner-radius changes request a
 * redraw. Draw fills the view's drawing rect with the element's background color.
 */
using Android.Graphics;
using LorveBex.Controls;
using LorveBex.Droid.Utils;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(RoundedBox), typeof(RoundedBoxRenderer))]
namespace LorveBex.Droid.Utils
{
    public class RoundedBoxRenderer : BoxRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.BoxView> e)
        {
            base.OnElementChanged(e);
            this.SetWillNotDraw(false); // override the (possibly Android-internal) method that says don't call onDraw
            this.Invalidate();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Xamarin.Forms.BoxView.CornerRadiusProperty.PropertyName)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Base drawing is not called, so only this rounded rectangle is painted.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
            RoundedBox b = this.Element as RoundedBox;
            Rect backgroundBounds = new Rect();
            Paint filler = new Paint { Color = b.BackgroundColor.ToAndroid(), AntiAlias = true };

            this.GetDrawingRect(backgroundBounds);
            // Converts the Forms corner radius to pixels; e.g. a 300 px rect for a 100-unit-wide
            // element with radius 10 gives 30. Only the bottom-left radius is used, for every
            // corner.
            float radius = (float) ( (backgroundBounds.Width() / b.Width) *b.CornerRadius.BottomLeft);
            canvas.DrawRoundRect(new Android.Graphics.RectF(backgroundBounds), radius, radius, filler);
        }
    }
}
