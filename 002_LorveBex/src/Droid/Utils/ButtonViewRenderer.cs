/*
 * Android button renderer that turns off all-caps text and applies the Roboto-Light asset font to
 * the native control.
 */
using Android.Widget;
using Android.Graphics;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

#pragma warning disable 1591

namespace LorveBex.Droid.Utils
{
	public class ButtonViewRenderer : ButtonRenderer
    {
        /// <summary>
        /// All-caps is turned off again on every layout pass, after the base layout has run.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            Control.SetAllCaps(false);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
            // The font asset is reloaded every time the element changes.
            Typeface customFont = Typeface.CreateFromAsset(Forms.Context.Assets, "Roboto-Light.ttf");
            Control.Typeface = customFont;
        }
    }
}
