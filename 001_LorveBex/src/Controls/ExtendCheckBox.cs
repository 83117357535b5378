/*
 * XLabs CheckBox that raises ValueChanged whenever its Checked property changes; Validate raises
 * the same event on demand without touching Checked.
 */
using System;
using System.Runtime.CompilerServices;
using XLabs.Forms.Controls;

namespace LorveBex.Controls
{
    public class ExtendCheckBox : CheckBox
    {
        public event EventHandler ValueChanged;
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "Checked")
            {
                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
        }
        /// <summary>
        /// Lets callers re-run ValueChanged handlers against the current Checked state.
        /// </summary>
        public void Validate()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }
    }
}
