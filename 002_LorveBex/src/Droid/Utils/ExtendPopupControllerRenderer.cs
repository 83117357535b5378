/*
 * Shows an indeterminate ProgressDialog while the PopupController element is visible and dismisses
 * it otherwise. Every property change rechecks visibility. ShowPopup keeps at most one dialog
 * alive at a time. Disposal also dismisses any open dialog.
 */
using LorveBex.Controls;
using LorveBex.Droid.Utils;
using Android.App;
using Android.Content;
using Java.Lang;
using Android;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLabs.Forms.Controls;

[assembly: ExportRenderer(typeof(PopupController), typeof(ExtendPopupControllerRenderer))]
#pragma warning disable 1591

namespace LorveBex.Droid.Utils
{
    public class ExtendPopupControllerRenderer : ViewRenderer<PopupController, LinearLayout>
    {

        /// <summary>
        /// Holds the dialog that is currently shown, or null when none is open.
        /// </summary>
        private ProgressDialog progress;

        protected override void OnElementChanged(ElementChangedEventArgs<PopupController> e)
        {
            base.OnElementChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The dialog is dismissed only on managed disposal; the field is cleared so it is not
            // dismissed twice.
            if (disposing && progress != null)
            {
                progress.Dismiss();
                progress = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Any property change, not just IsVisible, leads to this check.
            if (Element.IsVisible)
            {
                ShowPopup();
            }
            else if (!Element.IsVisible)
            {
                if (progress != null)
                {
                    progress.Dismiss();
                    progress = null;
                }
            }
        }

        protected void ShowPopup()
        {
            if (progress == null)
            {
                // Title and message are read only when the dialog is created, so changing them
                // while it is shown has no effect.
                progress = ProgressDialog.Show(Forms.Context, Element.PopupTitle, Element.PopupMessage, true);
            }
        }

        private void Dialog_Ok(object sender, DialogClickEventArgs e)
        {
        }

        private void Dialog_Cancel(object sender, DialogClickEventArgs e)
        {
        }
    }
}
