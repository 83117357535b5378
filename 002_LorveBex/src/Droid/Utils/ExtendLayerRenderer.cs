/*
 * Renderer for LayerLayout that replaces the native view's background with the drawable at a fixed
 * numeric resource id. The lookup depends on the OS version.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using LorveBex.Controls;

using Android.Graphics;
using Android.Widget;

using LorveBex.Droid;
using LorveBex.Droid.Utils;

[assembly: ExportRenderer(typeof(LayerLayout), typeof(ExtendLayerRenderer))]
#pragma warning disable 1591

namespace LorveBex.Droid.Utils
{
    public class ExtendLayerRenderer : ViewRenderer<LayerLayout, LinearLayout>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<LayerLayout> e)
        {
            base.OnElementChanged(e);
           
                // Context.GetDrawable(int) is available only from API 21 (Lollipop); older systems
                // use Resources.GetDrawable instead.
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                {
                    // The resource id is a raw integer, not a generated Resource constant.
                    Background = Context.GetDrawable(2131165568);
                }
                else
                {
                    Background = Context.Resources.GetDrawable(2131165568);
                }
           
        }

    }
}
