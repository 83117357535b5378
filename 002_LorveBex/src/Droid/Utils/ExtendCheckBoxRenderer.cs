/*
 * Backs ExtendCheckBox with a native Android CheckBox and keeps the two in sync both ways. A
 * native toggle writes Checked back to the element and runs its validation. Element changes to
 * Checked, IsToggled or IsEnabled are then copied to the native box. The InEditor flag keeps a
 * native toggle from being echoed straight back to the control.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using Android.Text;
using Android.Widget;
using Android.Views;
using Android.Graphics.Drawables;

using LorveBex.Droid;
using LorveBex.Controls;
using XLabs.Forms.Controls;
using Android.Content;
using Android;
using CheckBox = Android.Widget.CheckBox;
using Java.Lang;
using LorveBex.Droid.Utils;

[assembly: ExportRenderer(typeof(ExtendCheckBox), typeof(ExtendCheckBoxRenderer))]
#pragma warning disable 1591

namespace LorveBex.Droid.Utils
{
    public class ExtendCheckBoxRenderer : ViewRenderer<ExtendCheckBox, CheckBox>
    {
        private CheckBox chk;
        /// <summary>
        /// True only while the native CheckedChange handler is writing to the element;
        /// property-change handling uses it to skip that write.
        /// </summary>
        private bool InEditor = false;

        protected override void OnElementChanged(ElementChangedEventArgs<ExtendCheckBox> e)
        {
            base.OnElementChanged(e);

            // A new native CheckBox is created on every element change and starts with the
            // element's current Checked value.
            chk = new CheckBox(Forms.Context);
            chk.Checked = Element.Checked;
            // Order matters: InEditor is set before SetValue, so the resulting "Checked" property
            // change is ignored, then reset after Validate.
            chk.CheckedChange += (s, ev) => { InEditor = true; Element.SetValue(XLabs.Forms.Controls.CheckBox.CheckedProperty, chk.Checked); Element.Validate(); InEditor = false; };
            SetNativeControl(chk);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == "Checked" && !InEditor)
            {
                chk.Checked = Element.Checked;
            }
            else if (e.PropertyName == "IsToggled" && !InEditor)
            {
                // IsToggled changes also resync from the element's Checked value, not from a
                // separate toggled value.
                chk.Checked = this.Element.Checked;
            }
            else if (e.PropertyName == "IsEnabled")
            {
                // Enabled state is copied even during an edit, because this branch does not check
                // InEditor.
                chk.Enabled = this.Element.IsEnabled;
            }
        }
    }
}
