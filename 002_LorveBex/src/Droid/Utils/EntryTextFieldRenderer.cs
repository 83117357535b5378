/*
 * Assembly-level renderer for every Xamarin.Forms Entry that replaces the native text field's
 * typeface with the Roboto-Light asset font. Everything else is left to the base renderer.
 */
using Android.Graphics;
using Android.Text;
using Android.Widget;
using Android.Views;
using Android.Graphics.Drawables;
using Android;
using LorveBex.Droid;
using LorveBex.Droid.Utils;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(EntryTextFieldRenderer))]

#pragma warning disable 1591

namespace LorveBex.Droid.Utils
{
    public class EntryTextFieldRenderer : EntryRenderer
    {

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // The base call must run first because it creates Control, which is then given the
            // font.
            Typeface customFont = Typeface.CreateFromAsset(Forms.Context.Assets, "Roboto-Light.ttf");
            Control.Typeface = customFont;
        }
    }
}
