// Stand-in for XLabs.Forms (XLabs.Forms.Controls.CheckBox): a check box whose bindable Checked flips on a tap.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Unlike XLabs' CheckBox, there is no CheckedChanged event and no text properties.
    /// </summary>
    public class CheckBox : View
    {
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay);

        public CheckBox()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                if (IsEnabled)
                    Checked = !Checked;
            };
            GestureRecognizers.Add(tap);
        }

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }
    }
}
