/*
 * A check box paired with a tappable gray label, exposed as a two-way bindable Checked value.
 * Construction schedules Init on the main thread; Init builds the row inside Task.Run and then
 * adds it to this layout back on the main thread. Until the inner controls exist, Text, Checked
 * and Enabled read and write buffered fields, which Init copies into the new controls. User
 * changes on the inner check box are pushed into CheckedProperty and re-raised as ValueChanged,
 * and AutoLock can disable the control from a database status row.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using LorveBex.Utils.Tables;

namespace LorveBex.Controls
{
    public class EntryFieldCheckBox : StackLayout
    {
        /// <summary>
        /// The propertyChanging callback copies each value arriving from a binding into Checked, so
        /// it reaches the inner check box or the buffered checkedValue; TwoWay mode lets the
        /// SetValue call in Init carry user changes back to the source.
        /// </summary>
        public static BindableProperty CheckedProperty = BindableProperty.Create<EntryFieldCheckBox, bool>(x => x.Checked, defaultValue: false,
          defaultBindingMode: BindingMode.TwoWay, propertyChanging: (bindable, oldvalue, newvalue) => {
              var s = (EntryFieldCheckBox)bindable;
              s.Checked = newvalue;
          });

        Page page;

        /// <summary>
        /// Removing children never triggers a relayout of this control.
        /// </summary>
        protected override bool ShouldInvalidateOnChildAdded(View child)
        {
            return true;
        }

        /// <summary>
        /// Only child additions request a relayout; child removal returns false and the empty
        /// OnChildMeasureInvalidated skips the base handling of child size changes.
        /// </summary>
        protected override bool ShouldInvalidateOnChildRemoved(View child)
        {
            return false;
        }

        protected override void OnChildMeasureInvalidated()
        {
        }

        /// <summary>
        /// Write-only: assigning a path string binds CheckedProperty to that path on the
        /// BindingContext.
        /// </summary>
        public string FieldBinding
        {
            set { this.SetBinding(CheckedProperty, value); }
        }

        public event EventHandler ValueChanged;

        StackLayout layoutEntry;
        ExtendCheckBox chkEntry;
        ExtendLabel lblEntry;

        public string text_value = "";
        private bool checkedValue = false;
        private bool enabledValue = true;
        public EntryFieldCheckBox()
        {
            // Init runs later on the main thread, so the inner controls are null right after
            // construction. Until then, Text is buffered in text_value and Checked and Enabled
            // are buffered in checkedValue and enabledValue.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Init(Application.Current.MainPage);
            });
        }

        private bool autoLock = false;
        /// <summary>
        /// Setting true sticks only when a TableStaterKit row whose ID_SPAJ equals
        /// CurrentTableDaftar.NOSPAJ has STATUS 3, 5 or 9; the control is then disabled. No row, or
        /// any other status, resets autoLock to false. With CurrentTableDaftar null, the value is
        /// kept without a lookup.
        /// </summary>
        public bool AutoLock
        {
            get
            {
                return autoLock;
            }
            set
            {
                autoLock = value;

                if (App.CurrentTableDaftar != null)
                {
                    if (AutoLock)
                    {
                        var lock_table = App.CARDatabase.Connection.Table<TableStaterKit>().Where(p => p.ID_SPAJ == App.CurrentTableDaftar.NOSPAJ).FirstOrDefault();
                        if (lock_table != null)
                        {
                            if (lock_table.STATUS == 3 || lock_table.STATUS == 5 || lock_table.STATUS == 9)
                            {
                                // Passing false gets through the Enabled guard, which blocks only
                                // true while AutoLock holds.
                                this.Enabled = false;

                            }
                            else
                            {
                                autoLock = false;
                            }
                        }
                        else
                        {
                            autoLock = false;
                        }
                    }

                }

            }
        }

        async System.Threading.Tasks.Task Init(Page page)
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                this.page = page;

                layoutEntry = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };

                // The buffered values are read at this point, so assignments made before Init runs
                // carry over.
                chkEntry = new ExtendCheckBox { VerticalOptions = LayoutOptions.Start, IsEnabled = enabledValue, Checked = checkedValue };
                chkEntry.ValueChanged += delegate (object s, EventArgs e)
                {
                    // SetValue passes through the propertyChanging callback, which writes the same
                    // value back into chkEntry and checkedValue. The sender handed on to
                    // ValueChanged is the inner check box.
                    SetValue(CheckedProperty, chkEntry.Checked);
                    if (ValueChanged != null) ValueChanged(s, e);
                };

                lblEntry = new ExtendLabel { Text = text_value, TextColor = Color.Gray, HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = App.RatioTextSize };
                var tap = new TapGestureRecognizer();
                tap.Tapped += Tap_Tapped;
                lblEntry.GestureRecognizers.Add(tap);

                LayerLayout checkBoxFrame = new LayerLayout
                {
                    HeightRequest = 32,
                    VerticalOptions = LayoutOptions.Start
                };

                checkBoxFrame.Children.Add(chkEntry);

                checkBoxFrame.BackgroundColor = Color.Pink;

                layoutEntry.Children.Add(checkBoxFrame);
                layoutEntry.Children.Add(lblEntry);

                Device.BeginInvokeOnMainThread(() => {
                    Orientation = StackOrientation.Horizontal;
                    HorizontalOptions = LayoutOptions.FillAndExpand;
                    Children.Add(layoutEntry);
                });
            });
        }

        /// <summary>
        /// chkEntry is already set when this handler is attached in Init, so the toggle does not
        /// meet a null.
        /// </summary>
        private void Tap_Tapped(object sender, EventArgs e)
        {
            chkEntry.Checked = !chkEntry.Checked;
        }

        public string Text
        {
            // Before Init has run, the buffered text is returned.
            get { return lblEntry != null ? lblEntry.Text : text_value; }
            set
            {
                if (chkEntry != null)
                    lblEntry.Text = value;
                else
                    this.text_value = value;
            }
        }

        public bool Enabled
        {
            get { return chkEntry != null ? chkEntry.IsEnabled : enabledValue; }
            set
            {
                // While AutoLock is true, enabling is ignored, e.g. after STATUS 5 a later Enabled
                // = true leaves the box disabled.
                if (AutoLock && value)
                {
                    return;
                }

                enabledValue = value;
                if (chkEntry != null)
                {
                    chkEntry.IsEnabled = value;
                }
            }
        }

        public bool Checked
        {
            get { return chkEntry != null ? chkEntry.Checked : checkedValue; }
            set
            {
                // checkedValue is updated even after Init, but the getter then reads chkEntry
                // instead.
                checkedValue = value;
                if (chkEntry != null)
                    chkEntry.Checked = value;
            }
        }
    }
}
