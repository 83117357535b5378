/*
 * Renders a DropDown as a bordered LinearLayout that opens an Android single-choice dialog when
 * tapped. The dialog lists the values of the element's ItemSource in the order its keys enumerate
 * and pre-checks the current SelectedIndex. The tapped position is written back to SelectedIndex.
 * The border drawable switches between the mandatory and disabled styles as IsEnabled changes.
 */
using System;
using Android.Widget;
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.App;
using LorveBex.Controls;

[assembly: ExportRenderer(typeof(DropDown), typeof(LorveBex.Droid.Utils.DropDownRenderer))]
namespace LorveBex.Droid.Utils
{
    public class DropDownRenderer : ViewRenderer<DropDown, LinearLayout>
    {
        /// <summary>
        /// This is created only when ShowBorder is true and stays null otherwise.
        /// </summary>
        private LinearLayout linear;
        protected override void OnElementChanged(ElementChangedEventArgs<DropDown> e)
        {
            base.OnElementChanged(e);
            if (Element.ShowBorder == true)
            {
                linear = new LinearLayout(Xamarin.Forms.Forms.Context);
                linear.Click += DropDownRenderer_Click;
                // Context.GetDrawable exists from API 21; older versions go through
                // Resources.GetDrawable.
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                {
                    linear.Background = Context.GetDrawable(Resource.Drawable.lineMandatoryField_edit);
                }
                else
                {
                    linear.Background = Context.Resources.GetDrawable(Resource.Drawable.lineMandatoryField_edit);
                }
                // A disabled element starts with the disabled drawable, which replaces the one
                // just set.
                if (!Element.IsEnabled)
                {
                    if (!Element.IsEnabled)
                    {
                        if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                        {
                            linear.Background = Context.GetDrawable(Resource.Drawable.lineDisableEditText);
                        }
                        else
                        {
                            linear.Background = Context.Resources.GetDrawable(Resource.Drawable.lineDisableEditText);
                        }
                    }
                }
                // This makes linear the view that Forms measures and places. Without ShowBorder
                // the renderer has no native control.
                SetNativeControl(linear);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The null check makes this do nothing for elements rendered without a border.
            if (e.PropertyName == "IsEnabled" && linear != null)
            {
                if (!Element.IsEnabled)
                {
                    if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                    {
                        linear.Background = Context.GetDrawable(Resource.Drawable.lineDisableEditText);
                    }
                    else
                    {
                        linear.Background = Context.Resources.GetDrawable(Resource.Drawable.lineDisableEditText);
                    }

                }
                else
                {
                    if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                    {
                        linear.Background = Context.GetDrawable(Resource.Drawable.lineMandatoryField_edit);
                    }
                    else
                    {
                        linear.Background = Context.Resources.GetDrawable(Resource.Drawable.lineMandatoryField_edit);

                    }

                }
            }
        }

        void DropDownRenderer_Click(object sender, EventArgs e)
        {
            // SelectedIndex is a position in this array, not an ItemSource key. For {5:"A", 9:"B"}
            // the list is ["A","B"], and picking "B" stores 1.
            string[] s = new string[Element.ItemSource.Count];
            int i = 0;
           
            foreach(int key in Element.ItemSource.Keys)
            {
                s[i] = Element.ItemSource[key];
                i++;
            }
            // The dialog is themed with the app's dialog style. A SelectedIndex of -1 leaves no
            // item checked.
            var dig = new AlertDialog.Builder(new Android.Views.ContextThemeWrapper(Xamarin.Forms.Forms.Context, Resource.Style.dialog))
            .SetTitle(Element.DialogTitle)
            .SetSingleChoiceItems(s, Element.SelectedIndex, Dialog_Event)
            .SetNegativeButton("Cancel", Dialog_Close).Create();
            dig.Show();
        }

        private void Dialog_Event(object sender, DialogClickEventArgs e)
        {
            var dialog = ((Android.App.Dialog)sender);

            // Only a list position of 0 or above updates the element, after which the dialog is
            // hidden.
            if (e.Which != -1)
            {
                Element.SelectedIndex = e.Which;
                dialog.Hide();
            }

        }

        /// <summary>
        /// Cancel hides the dialog and leaves SelectedIndex unchanged.
        /// </summary>
        private void Dialog_Close(object sender, DialogClickEventArgs e)
        {
            var dialog = ((Android.App.Dialog)sender);
            dialog.Hide();
        }
    }

}
