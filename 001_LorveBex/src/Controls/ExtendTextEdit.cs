/*
 * Text-entry control that holds its text in a two-way bindable TextProperty and enforces numeric
 * and length limits in Validate. Validate checks the text against Maximum, Minimum and MaxLength
 * in that order and reverts to the last accepted text on failure. It raises TextChanged when the
 * length check passes or is switched off. The other settings are only stored in fields; the
 * constructor adds just an empty inner layout, and nothing shown applies them to a view.
 */
using System;

using Xamarin.Forms;


namespace LorveBex.Controls
{
    public class ExtendTextEdit : StackLayout
    {
        #region Create Properties

        public static BindableProperty TextProperty = BindableProperty.Create(
            propertyName: "Text",
            returnType: typeof(string),
            declaringType: typeof(ExtendTextEdit),
            defaultValue: "",
            defaultBindingMode: BindingMode.TwoWay
        );
        #endregion

        private float textSize = 18;
        private bool readOnly;
        private string text = "";
        /// <summary>
        /// Last text Validate accepted; it starts empty, so a first failing value reverts to "".
        /// </summary>
        private string oldValue = "";
        private Color textColor = Color.Black;
        private string hint = "";
        private Color textHintColor = Color.Gray;
        private int maxLength;
        private bool isPassword;
        private bool isNumber;
        private bool isMultiLine;

        /// <summary>
        /// Zero turns each limit off, so a bound of exactly 0 cannot be enforced; Maximum is an int
        /// while Minimum is a decimal.
        /// </summary>
        private decimal _minimum = 0;
        private int _maximum = 0;

        public ExtendTextEdit()
        {
            
            var layoutExtendEntry = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 17,
                Padding = new Thickness(8, 10, 8, 10)
            };

            // Define Control
            this.Orientation = StackOrientation.Horizontal;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;

            this.Children.Add(layoutExtendEntry);
        }

        // TextSize
        public float TextSize
        {
            get { return textSize; }
            set { textSize = value; }
        }

        // Text
        public string Text
        {
            // Convert.ToString turns a null stored value into "", so Validate never sees null
            // here.
            get { return Convert.ToString(GetValue(TextProperty)); }
            set { SetValue(TextProperty, value); }
        }

        public void Validate()
        {
            decimal CurValue = 0;
            // Text that is empty or not a number parses to 0, so with Minimum 10 an input of "abc"
            // is reverted.
            decimal.TryParse(this.Text, out CurValue);
            // Captured before any check updates oldValue, so the Minimum and MaxLength branches
            // restore the text accepted before this call, even if the Maximum branch already
            // advanced oldValue.
            string lastGood = oldValue;

            if (Maximum != 0)
            {
                if (CurValue > Maximum)
                {
                    // With oldValue "50", Maximum 100 and Text "150", Text returns to "50"; the
                    // later checks still use the parsed 150.
                    this.Text = oldValue;
                }
                else
                {
                    oldValue = this.Text;
                }
            }

            if (Minimum != 0)
            {
                if (CurValue < Minimum)
                {
                    this.Text = oldValue = lastGood;
                }
                else
                {
                    oldValue = this.Text;
                }
            }

            // TextChanged also fires after a Maximum or Minimum revert, since only a failed length
            // check suppresses it.
            if (MaxLength > 0)
            {
                if (this.Text.Length > MaxLength)
                {
                    this.Text = oldValue = lastGood;

                }
                else
                {
                    oldValue = this.Text;

                    if (TextChanged != null)
                        TextChanged(this, new EventArgs());
                }
            }
            else
            {
                if (TextChanged != null)
                    TextChanged(this, new EventArgs());
            }
        }

        // TextColor
        public Color TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        // TextHint
        public string TextHint
        {
            get { return hint; }
            set { hint = value; }
        }

        // ReadOnly
        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        // TextHintColor
        public Color TextHintColor
        {
            get { return textHintColor; }
            set { textHintColor = value; }
        }

        // MaxLength
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }

        // IsPassword
        public bool IsPassword
        {
            get { return isPassword; }
            set { isPassword = value; }
        }

        // IsNumber
        public bool IsNumber
        {
            get { return isNumber; }
            set { isNumber = value; }
        }

        // IsMultiLine
        public bool IsMultiLine
        {
            get { return isMultiLine; }
            set { isMultiLine = value; }
        }

        public decimal Minimum
        {
            get { return _minimum; }
            set { _minimum = value; }
        }

        public int Maximum
        {
            get { return _maximum; }
            set { _maximum = value; }
        }

        // TextChanged
        public event EventHandler TextChanged;
    }
}
