/*
 * Renders ExtendLabel with a Roboto asset font chosen from FontAttributes, plus the element's font
 * size and text color. On creation, Bold maps to Roboto-Bold, Italic to Roboto-Italic and anything
 * else to Roboto-Regular. Later FontAttributes or FontSize changes run the same choice, but the
 * fallback there is Roboto-Light. A combined value such as Bold|Italic matches neither equality
 * test and takes the fallback. Other property changes, such as TextColor alone, do not reach this
 * code.
 */
using Android.Widget;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using LorveBex.Droid.Utils;
using LorveBex.Controls;
using LorveBex.Droid;
using System.ComponentModel;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ExtendLabel), typeof(ExtendLabelRenderer))]
#pragma warning disable 1591

namespace LorveBex.Droid.Utils
{
	public class ExtendLabelRenderer : LabelRenderer 
	{
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            TextView textview = Control;

            Typeface customFont = null;

            // The cast assumes the element is an ExtendLabel, the type this renderer is exported
            // for.
            ExtendLabel extendLabel = (ExtendLabel)Element;

            if (extendLabel.FontAttributes == FontAttributes.Bold)
            {
                customFont = Typeface.CreateFromAsset(Forms.Context.Assets, "Roboto-Bold.ttf");
            }
            else if (extendLabel.FontAttributes == FontAttributes.Italic)
            {
                customFont = Typeface.CreateFromAsset(Forms.Context.Assets, "Roboto-Italic.ttf");
            }
            else
            {
                customFont = Typeface.CreateFromAsset(Forms.Context.Assets, "Roboto-Regular.ttf");
            }


            // FontSize is a double and is narrowed to float for the native TextView.
            textview.TextSize = (float)Element.FontSize;
            textview.SetTextColor(extendLabel.TextColor.ToAndroid());
            textview.Typeface = customFont;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only these two property names trigger a refresh, but color and size are both
            // reapplied each time.
            if (e.PropertyName == "FontAttributes" || e.PropertyName == "FontSize")
            {
                TextView textview = Control;

                Typeface customFont = null;

                ExtendLabel extendLabel = (ExtendLabel)Element;

                if (extendLabel.FontAttributes == FontAttributes.Bold)
                {
                    customFont = Typeface.CreateFromAsset(Forms.Context.Assets, "Roboto-Bold.ttf");
                }
                else if (extendLabel.FontAttributes == FontAttributes.Italic)
                {
                    customFont = Typeface.CreateFromAsset(Forms.Context.Assets, "Roboto-Italic.ttf");
                }
                else
                {
                    // This fallback uses Roboto-Light, so a label returned to no attributes looks
                    // different from its first render with Roboto-Regular.
                    customFont = Typeface.CreateFromAsset(Forms.Context.Assets, "Roboto-Light.ttf");
                }


                textview.TextSize = (float)Element.FontSize;
                textview.SetTextColor(extendLabel.TextColor.ToAndroid());
                textview.Typeface = customFont;
            }

        }

    }
}
