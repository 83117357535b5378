/*
 * Gives the renderer view of a TreeLineLayout the data-line background drawable when its element
 * is attached. Nothing else about the layout is changed.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using LorveBex.Controls;
using LorveBex.Droid;
using LorveBex.Droid.Utils;
using Android.Widget;

[assembly: ExportRenderer(typeof(TreeLineLayout), typeof(ExtendTreeLineLayoutRenderer))]
namespace LorveBex.Droid.Utils
{
   public class ExtendTreeLineLayoutRenderer : ViewRenderer<TreeLineLayout, LinearLayout>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<TreeLineLayout> e)
        {
            base.OnElementChanged(e);
            // The API 21 GetDrawable is used where available, and the Resources path on older
            // releases.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                Background = Context.GetDrawable(Resource.Drawable.lineMandatoryField_data);
            }
            else
            {
                Background = Context.Resources.GetDrawable(Resource.Drawable.lineMandatoryField_data);
            }
        }
    }
}
