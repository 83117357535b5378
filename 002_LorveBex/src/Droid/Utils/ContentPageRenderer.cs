/*
 * Page renderer whose layout pass discards any exception thrown by the base layout, so a failure
 * there leaves the page as it is instead of crashing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using LorveBex.Controls;
using LorveBex.Droid;
using Android.Graphics;
using LorveBex.Droid.Utils;

#pragma warning disable 1591

namespace LorveBex.Droid.Utils
{
    public class ContentPageRenderer : PageRenderer
	{
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            try
            {
                base.OnLayout(changed, l, t, r, b);
            }
            catch
            {
            }
        }
	}
}
