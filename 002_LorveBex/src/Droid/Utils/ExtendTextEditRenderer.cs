/*
 * Renders ExtendTextEdit as an Android EditText inside a bordered LinearLayout, with an extra
 * ScrollView layer for multi-line input. Text, size, colours, hint, input type and enabled state
 * are copied from the element at attach time. Later property changes are pushed to the native
 * view. Typing writes the text into the element and runs its validation, and the InEditor flag
 * stops that write from echoing back into the EditText.
 */
using LorveBex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using LorveBex.Droid;
using LorveBex.Droid.Utils;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Graphics;

[assembly: ExportRenderer(typeof(ExtendTextEdit), typeof(ExtendTextEditRenderer))]
namespace LorveBex.Droid.Utils
{
    public class ExtendTextEditRenderer : ViewRenderer<ExtendTextEdit, LinearLayout>
    {

        /// <summary>
        /// This is true only while the renderer itself is changing Text, so
        /// OnElementPropertyChanged can ignore the Text notification that results.
        /// </summary>
        bool InEditor;
        EditText txtEdit;
        /// <summary>
        /// Holds the LinearLayout and is cast back to it at each use.
        /// </summary>
        object linear;

        protected override void OnElementChanged(ElementChangedEventArgs<ExtendTextEdit> e)
        {
            base.OnElementChanged(e);
            // Setup is skipped when the element is being detached.
            if (e.NewElement == null)
                return;
            txtEdit = new EditText(Xamarin.Forms.Forms.Context);
            txtEdit.Text = Element.Text;
            txtEdit.TextSize = Element.TextSize;
            txtEdit.SetTextColor(Element.TextColor.ToAndroid());
            txtEdit.Hint = Element.TextHint;
            txtEdit.SetHintTextColor(Element.TextHintColor.ToAndroid());

            if (Element.IsMultiLine)
                txtEdit.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagMultiLine;

            // The password and number types replace the multi-line type set above. An element that
            // is both multi-line and a password therefore gets a single-line password field.
            if (Element.IsPassword)
                txtEdit.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationWebPassword;
            else if (Element.IsNumber)
                txtEdit.InputType = Android.Text.InputTypes.ClassNumber;
            // Padding is in pixels: left 10, top 12, right 10, bottom 10.
            txtEdit.SetPadding(10, 12, 10, 10);
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                txtEdit.Background = Context.GetDrawable(Resource.Drawable.lineMandatoryField);
            }
            else
            {
                txtEdit.Background = Context.Resources.GetDrawable(Resource.Drawable.lineMandatoryField);
            }
            // Multi-line text scrolls inside a ScrollView, and a tap on the border only focuses
            // the field.
            if (Element.IsMultiLine)
            {
                Android.Widget.ScrollView scrollView = new Android.Widget.ScrollView(Xamarin.Forms.Forms.Context);
                scrollView.AddView(txtEdit);

                linear = new LinearLayout(Xamarin.Forms.Forms.Context);
                ((LinearLayout)linear).AddView(scrollView);
                
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                {
                    ((LinearLayout)linear).Background = Context.GetDrawable(Resource.Drawable.lineMandatoryField_edit);
                }
                else
                {
                    ((LinearLayout)linear).Background = Context.Resources.GetDrawable(Resource.Drawable.lineMandatoryField_edit);
                }
                ((LinearLayout)linear).Click += (s, ev) =>
                {
                   
                    txtEdit.RequestFocus();
                };

            }
            else
            {
                // In the single-line layout, a tap on the border focuses the field and forces the
                // soft keyboard open.
                linear = new LinearLayout(Xamarin.Forms.Forms.Context);
                ((LinearLayout)linear).AddView(txtEdit);
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                {
                    ((LinearLayout)linear).Background = Context.GetDrawable(Resource.Drawable.lineMandatoryField_edit);
                }
                else
                {
                    ((LinearLayout)linear).Background = Context.Resources.GetDrawable(Resource.Drawable.lineMandatoryField_edit);
                }
                ((LinearLayout)linear).Click += (s, ev) =>
                {
                    txtEdit.RequestFocus();
                    var inputMethodManager = Forms.Context.GetSystemService(Android.Content.Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
                    inputMethodManager.ShowSoftInput((LinearLayout)linear, Android.Views.InputMethods.ShowFlags.Forced);
                    inputMethodManager.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.ImplicitOnly);
                };
                txtEdit.SetWidth(1000);
            }
            // Each edit goes to the element and through Validate. If Element.Text differs
            // afterwards, it is copied back, which raises TextChanged once more. In that nested
            // pass the texts match, so the loop ends. For example, typing "abc" when validation
            // leaves "ab" shows "ab".
            txtEdit.TextChanged += (object s, Android.Text.TextChangedEventArgs ev) =>
            {
                InEditor = true;
                Element.SetValue(ExtendTextEdit.TextProperty, txtEdit.Text);
                Element.Validate();
                InEditor = false;
                if(txtEdit.Text != Element.Text)
                {
                    InEditor = true;
                    txtEdit.Text = Element.Text;
                    InEditor = false;
                }
               
            };

            // A disabled element gets the disabled border. An enabled one is editable only when
            // ReadOnly is false.
            if (Element.IsEnabled == false)
            {
                txtEdit.Enabled = Element.IsEnabled;

                if (!Element.IsEnabled)
                {
                    if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                    {
                        ((LinearLayout)linear).Background = Context.GetDrawable(Resource.Drawable.lineDisableEditText);
                    }
                    else
                    {
                        ((LinearLayout)linear).Background = Context.Resources.GetDrawable(Resource.Drawable.lineDisableEditText);
                    }
                }

            }
            else
            {
                txtEdit.Enabled = Element.ReadOnly == false;
            }

            Typeface face = null;
            // Roboto-Regular.ttf must be present in the app's Assets folder.
            face = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "Roboto-Regular.ttf");
            txtEdit.Typeface = face;
           
            // The LinearLayout, not the EditText, becomes the native control that Forms lays out.
            SetNativeControl((LinearLayout)linear);

        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

           
            // Text set by the renderer itself is skipped here because InEditor is true at that
            // moment.
            if (e.PropertyName == "Text" && (!InEditor))
            {
                txtEdit.Text = Element.Text;
            }
            else if(e.PropertyName == "ReadOnly")
            {
                txtEdit.Enabled = !Element.ReadOnly;
            }
            else if (e.PropertyName == "IsNumber")
            {
                // Only switching IsNumber on changes the input type; switching it off leaves the
                // current type in place.
                if(Element.IsNumber)
                {
                    txtEdit.InputType = Android.Text.InputTypes.NumberFlagDecimal;
                }
            }
            else if (e.PropertyName == "IsEnabled")
            {
                // Re-enabling also restores the mandatory border drawable.
                txtEdit.Enabled = Element.IsEnabled;

                if (!Element.IsEnabled)
                {
                    if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                    {
                        ((LinearLayout)linear).Background = Context.GetDrawable(Resource.Drawable.lineDisableEditText);
                    }
                    else
                    {
                        ((LinearLayout)linear).Background = Context.Resources.GetDrawable(Resource.Drawable.lineDisableEditText);
                    }

                }
                else
                {
                    if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                    {
                        ((LinearLayout)linear).Background = Context.GetDrawable(Resource.Drawable.lineMandatoryField_edit);
                    }
                    else
                    {
                        ((LinearLayout)linear).Background = Context.Resources.GetDrawable(Resource.Drawable.lineMandatoryField_edit);

                    }

                }
            }
        }

        private void TxtEdit_KeyPress(object sender, Android.Views.View.KeyEventArgs e)
        {
            var edit = (EditText)sender;
            // A MaxLength of 0 means there is no length limit.
            if (Element.MaxLength != 0 && edit.Text.Length >= Element.MaxLength)
            {
                e.Handled = false;
            }

            if (e.KeyCode == Keycode.Enter)
            {
                if (Element.IsMultiLine == false)
                {
                    e.Handled = false;
                }
            }
        }
    }
}
