/*
 * Sizes the native view of a DropDownEdit to the element's Forms width and height when ShowBorder
 * is set. It applies the size again whenever either dimension changes. No native control is
 * created here.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using LorveBex.Controls;
using LorveBex.Droid;
using LorveBex.Droid.Utils;
using Android.Views;

[assembly: ExportRenderer(typeof(DropDownEdit), typeof(DropDateEditRenderer))]
namespace LorveBex.Droid.Utils
{
    public class DropDateEditRenderer : ViewRenderer<DropDownEdit, LinearLayout>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<DropDownEdit> e)
        {
            base.OnElementChanged(e);
            if (Element.ShowBorder == true)
            {
                // OnPlatform takes the iOS, Android and Windows Phone actions in that order, so
                // only the middle one runs here.
                Device.OnPlatform(
                
                        () =>
                        {

                        },
                        () =>
                        {
                            // Width is -1 until the element has been laid out, so the size is
                            // applied only once it is known.
                            if (Element.Width > 0)
                            {
                                LayoutParameters = new ViewGroup.LayoutParams((int)Element.Width, (int)Element.Height);
                                LayoutParameters.Width = (int)Element.Width;
                            }
                        },
                        () =>
                        {

                        }

                    );
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The size is applied again after layout because Width is usually not set yet at
            // attach time. Fractions are truncated, so 120.7 becomes 120.
            if ((e.PropertyName == VisualElement.WidthProperty.PropertyName || e.PropertyName == VisualElement.HeightProperty.PropertyName)
                && Element.ShowBorder == true && Element.Width > 0)
            {
                LayoutParameters = new ViewGroup.LayoutParams((int)Element.Width, (int)Element.Height);
            }
        }
    }
}
