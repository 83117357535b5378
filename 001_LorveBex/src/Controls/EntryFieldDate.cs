/*
 * A date-entry control built from a gray caption label and a bordered DropDownEdit, laid out side
 * by side inside a vertical StackLayout. The DropDownEdit holds the actual value, and Date and
 * DateInString read and write it directly. Two two-way bindable properties mirror that value, so a
 * binding attached through FieldBinding follows user edits. When the editor's ValueChanged fires,
 * both properties are updated and then DateChanged is raised. Setting AutoLock while
 * App.CurrentTableDaftar is set looks up a TableStaterKit row and can disable editing.
 */
using LorveBex.Utils.Tables;
using System;
using Xamarin.Forms;

namespace LorveBex.Controls
{
    public class EntryFieldDate : StackLayout
    {
        private bool InEditor = false;
        private bool autoLock = false;
        public bool AutoLock
        {
            get { return autoLock; }
            set
            {
                autoLock = value;

                if (App.CurrentTableDaftar != null)
                {
                    if (AutoLock)
                    {
                        // FirstOrDefault yields null when no row's ID_SPAJ matches the current
                        // NOSPAJ, which leads to the else branch.
                        TableStaterKit tsk = App.CARDatabase.Connection.Table<TableStaterKit>().Where(p => p.ID_SPAJ == App.CurrentTableDaftar.NOSPAJ).FirstOrDefault();
                        if (tsk != null)
                        {
                            // For these three statuses the control is disabled and AutoLock stays
                            // true, so the Enabled setter refuses any later attempt to re-enable
                            // it.
                            if (tsk.STATUS == (int)App.Status.SappingProses ||
                                tsk.STATUS == (int)App.Status.ApprovalCetakEpolis ||
                                tsk.STATUS == (int)App.Status.EnrolleeInformation)
                            {
                                Enabled = false;
                                return;
                            }
                            // Any other status, or no row at all, clears AutoLock; that assignment
                            // re-enters this setter with false, which skips the lookup.
                            AutoLock = false;
                        }
                        else AutoLock = false;
                    }
                }          
            }
        }
        /// <summary>
        /// Defaults to today's date as yyyy/MM/dd without a time part; the callback below pushes
        /// each new value into the editor.
        /// </summary>
        public static BindableProperty DateInStringProperty = BindableProperty.Create<EntryFieldDate, string>(
            bindable => bindable.DateInString, 
            DateTime.Now.ToString("yyyy/MM/dd"), 
            BindingMode.TwoWay, 
            null, 
            null, 
            (bindable, oldvalue, newvalue) => {
            EntryFieldDate nfs = (EntryFieldDate)bindable;
            // A null value is replaced with the current moment, formatted as yyyy/MM/dd HH:mm:ss
            // and parsed back for DateProperty, so both properties stay in step.
            if (newvalue == null)
            {
                newvalue = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                nfs.SetValue(DateProperty, Convert.ToDateTime(newvalue));
                nfs.SetValue(DateInStringProperty, newvalue);
            }
            // Goes through the DateInString setter, which parses with Convert.ToDateTime under the
            // current culture.
            nfs.DateInString = newvalue;
        });
        public static BindableProperty DateProperty = BindableProperty.Create<EntryFieldDate, DateTime>(
            bindable => bindable.Date, 
            DateTime.Now, 
            BindingMode.TwoWay, 
            null, 
            null, 
            (bindable, oldvalue, newvalue) => {
            EntryFieldDate nfs = (EntryFieldDate)bindable;
            nfs.Date = newvalue;
        });
        public event EventHandler DateChanged;
        /// <summary>
        /// Write-only: the given path is bound to DateInStringProperty against this control's
        /// BindingContext.
        /// </summary>
        public string FieldBinding
        {
            set
            {
                this.SetBinding(DateInStringProperty, value);
                return;
            }
        }
        Page page;
        StackLayout layoutEntry;
        ExtendLabel lblCaption;
        DropDownEdit txtEntry;


        public EntryFieldDate()
        {
            Init(Application.Current.MainPage);
        }

        void Init(Page page)
        {
            this.page = page;

            layoutEntry = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            lblCaption = new ExtendLabel()
            {
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center                
            };
            lblCaption.FontSize = App.RatioTextSize;

            txtEntry = new DropDownEdit
            {
                ShowBorder = true,
                ShowToggle = false,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            // The editor's date is copied into DateProperty first and then into
            // DateInStringProperty as a full date-time string. Only after that is DateChanged
            // invoked, with the editor as sender.
            txtEntry.ValueChanged += (s, ev) =>
            {
                InEditor = true;
                SetValue(DateProperty, txtEntry.Date);
                SetValue(DateInStringProperty, txtEntry.Date.ToString("yyyy/MM/dd HH:mm:ss"));
                if (DateChanged != null)
                {
                    DateChanged.Invoke(s, ev);
                }
                InEditor = false;
            };

            layoutEntry.Children.Add(lblCaption);
            layoutEntry.Children.Add(txtEntry);

            Orientation = StackOrientation.Vertical;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Children.Add(layoutEntry);
        }

        public bool Enabled
        {
            get { return txtEntry.Enabled; }
            set
            {
                // While AutoLock is true, requests to enable are ignored but disabling still
                // passes through.
                if (AutoLock & value) return;
                else txtEntry.Enabled = value;
            }
        }
        public bool ShowPlaceHolder
        {
            get { return lblCaption.IsVisible; }
            set { lblCaption.IsVisible = value; }
        }

        public string PlaceHolder
        {
            get { return lblCaption.Text; }
            set { lblCaption.Text = value; }
        }

        public DateTime Date
        {
            get
            {
                return txtEntry.Date;
            }
            set{
                txtEntry.Date = value;
            }
        }
        public string DateInString
        {
            get
            {
                // Always includes the time, unlike the bindable property's date-only default.
                return txtEntry.Date.ToString("yyyy/MM/dd HH:mm:ss");
            }
            set
            {
                txtEntry.Date = Convert.ToDateTime(value);
            }
        }
    }
}
