/*
 * Labelled dropdown control whose selection can be bound either as a numeric index or, once a
 * master-data list is attached, as that list's code. A caption label and a DropDown sit in an
 * inner layout. The dropdown's ValueChanged writes its index back into SelectedIndexProperty and,
 * when ContextDataMaster is set, its mapped code into SelectedCodeProperty. Incoming bound values
 * travel the other way, through the propertyChanging callbacks into the CLR setters.
 * ContextDataMaster has to be set before a code arrives, since SelectedCode only maps codes while
 * DataMaster holds a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using LorveBex.Utils.Tables;

namespace LorveBex.Controls
{
    public class EntryFieldOption: StackLayout
    {
        #region Bindable Property

        /// <summary>
        /// Raised by every SelectedIndex assignment, including ones that repeat the current index,
        /// and by each AutoLock = true assignment made while App.CurrentTableDaftar is set.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Bound values reach the dropdown through propertyChanging, which calls the CLR
        /// SelectedIndex setter; that setter writes txtEntry directly rather than calling SetValue,
        /// so the callback does not re-enter itself.
        /// </summary>
        public static BindableProperty SelectedIndexProperty = BindableProperty.Create(
            propertyName: "SelectedIndex",
            returnType: typeof(int),
            declaringType: typeof(EntryFieldOption),
            defaultValue: -1,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanging: (bindable, oldvalue, newvalue) => {
                EntryFieldOption control = (EntryFieldOption)bindable;
                // An incoming -1 is replaced by DefaultValue when one is set: with DefaultValue 2,
                // a bound -1 selects item 2 in the dropdown.
                if ((int)newvalue == -1 && control.DefaultValue != -1)
                {
                    control.SelectedIndex = control.DefaultValue;
                }
                else
                {
                    control.SelectedIndex = (int)newvalue;
                }
            }
        );

        /// <summary>
        /// Setting DefaultValue also selects that index immediately through SelectedIndex, so
        /// ValueChanged fires.
        /// </summary>
        public int DefaultValue
        {
            get { return defaultValue; }
            set
            {
                defaultValue = value;
                SelectedIndex = value;
            }
        }

        /// <summary>
        /// Turning AutoLock on looks up the TableStaterKit row whose ID_SPAJ matches
        /// App.CurrentTableDaftar.NOSPAJ. When its STATUS is 3, 5 or 9 the control is disabled and
        /// stays locked; otherwise autoLock drops back to false. Without a current registration the
        /// flag is stored as given and no lookup runs.
        /// </summary>
        public bool AutoLock {
            get { return autoLock; }
            set
            {
                autoLock = value;
                if (App.CurrentTableDaftar != null && this.AutoLock)
                {
                    var data = App.CARDatabase.Connection.Table<TableStaterKit>().Where(p => p.ID_SPAJ == App.CurrentTableDaftar.NOSPAJ).FirstOrDefault();
                    if (data != null)
                    {
                        if (data.STATUS == 3 || data.STATUS == 5 || data.STATUS == 9)
                        {
                            // Enabled = false always passes the Enabled setter; only enabling is
                            // blocked, and only while AutoLock stays true.
                            this.Enabled = false;
                            if (ValueChanged != null)
                                ValueChanged(this, new EventArgs());
                        }
                        else { 
                            // No locking status: the flag is cleared so Enabled accepts true
                            // again; a missing row below is handled the same way.
                            autoLock = false;
                            if (ValueChanged != null)
                                ValueChanged(this, new EventArgs());
                        }
                    }
                    else {
                        autoLock = false;
                        if (ValueChanged != null)
                            ValueChanged(this, new EventArgs());
                    }
                }
            }
        }
        
        /// <summary>
        /// Write-only: binds SelectedCodeProperty to the given path on the BindingContext.
        /// </summary>
        public string FieldBindingCode
        {
            set { this.SetBinding(SelectedCodeProperty, value); }
        }

        /// <summary>
        /// Write-only counterpart that binds SelectedIndexProperty to the given path.
        /// </summary>
        public string FieldBinding
        {
            set { this.SetBinding(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// A bound code is forwarded to the SelectedCode setter, which turns it into an index via
        /// DataMaster.
        /// </summary>
        public static BindableProperty SelectedCodeProperty = BindableProperty.Create(
            propertyName: "SelectedCode",
            returnType: typeof(string),
            declaringType: typeof(EntryFieldOption),
            defaultValue: "",
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanging: (bindable, oldvalue, newvalue) => {
                EntryFieldOption control = (EntryFieldOption)bindable;
                control.SelectedCode = (string)newvalue;
            }
        );

        /// <summary>
        /// Records behind the dropdown items, in item order; null until ContextDataMaster succeeds,
        /// which switches SelectedCode from index strings to SCODE values.
        /// </summary>
        private List<TableMaster> DataMaster;
        private string _contextDataMaster = "";
        public string ContextDataMaster
        {
            get { return _contextDataMaster; }
            set
            {
                try
                {
                    // Any exception here is swallowed and leaves the items, DataMaster and
                    // ContextDataMaster as they were; an empty list is ignored the same way.
                    var data = App.MASTER_DATA[value];
                    if (data.Count > 0)
                    {
                        DataMaster = data;

                        // Key 0 is the "Pilih" placeholder and key j shows DataMaster[j-1]. With
                        // three records the keys are 0 to 3, and key 2 shows DataMaster[1]. Items
                        // replace the contents of the dropdown's existing dictionary.
                        int j = 0;
                        this.ItemSource.Clear();
                        this.ItemSource.Add(j, "Pilih");
                        foreach (var item in data)
                        {
                            j++;
                            this.ItemSource.Add(j, item.SDESC);
                        }

                        // Stored only after the items are rebuilt; the dropdown's ValueChanged
                        // handler tests it against "" to decide whether to push SelectedCode.
                        _contextDataMaster = value;
                    }
                }
                catch { }
                
            }
        }
        #endregion

        Page page;
        StackLayout layoutEntry;
        ExtendLabel lblCaption;
        DropDown txtEntry;
        bool autoLock = false;
        int defaultValue = -1;

        /// <summary>
        /// Both constructors build the dropdown against the application's current MainPage,
        /// captured once at construction.
        /// </summary>
        public EntryFieldOption() : base()
        {
            Init(Application.Current.MainPage, StackOrientation.Vertical);
        }

        public EntryFieldOption(StackOrientation Orientation)
        {
            Init(Application.Current.MainPage, Orientation);
        }

        private void Init(Page page, StackOrientation Orientation)
        {
            this.page = page;

            layoutEntry = new StackLayout
            {
                Orientation = Orientation,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            lblCaption = new ExtendLabel
            {
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
            };
            lblCaption.FontSize = App.RatioTextSize;

            txtEntry = new DropDown(page)
            {
                ShowBorder = true,
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            txtEntry.ValueChanged += (object s, EventArgs ev) => {
                // Pushes the user's pick into the bindable property so a two-way binding sees it.
                this.SetValue(SelectedIndexProperty, (int)txtEntry.SelectedIndex);
                // The code is only pushed when a master list is attached; without one SelectedCode
                // would just be the index as text.
                if (this.ContextDataMaster != "")
                    this.SetValue(SelectedCodeProperty, (string)this.SelectedCode);
            };

            if (Orientation == StackOrientation.Vertical)
            {
                layoutEntry.Children.Add(lblCaption);
            }
            else
            {
                // In the side-by-side layout the caption gets a fixed 120-unit column with
                // padding.
                layoutEntry.Children.Add(new StackLayout {
                    Children = {
                        lblCaption
                    },
                    WidthRequest = 120,
                    Padding = new Thickness(0, 7, 7, 7)
                });
            }
            
            layoutEntry.Children.Add(txtEntry);
            // The outer control is always horizontal; the Orientation argument only arranges
            // caption and dropdown inside layoutEntry.
            this.Orientation = StackOrientation.Horizontal;
            this.Children.Add(layoutEntry);
        }

        public bool Enabled
        {
            get
            {
                return txtEntry.IsEnabled;
            }
            set
            {
                // While AutoLock is true only disabling takes effect; requests to enable return
                // here.
                if (AutoLock && value == true)
                    return;

                txtEntry.IsEnabled = value;
            }
        }

        public bool ShowPlaceHolder
        {
            get
            {
                return lblCaption.IsVisible;
            }
            set
            {
                lblCaption.IsVisible = value;
            }
        }
        
        public string PlaceHolder
        {
            get { return this.lblCaption.Text; }
            set { this.lblCaption.Text = value; }
        }
        
        public Dictionary<int, string> ItemSource
        {
            get { return this.txtEntry.ItemSource; }
            // Replacing the items re-applies the current index inside the same InEditor true/false
            // bracket the SelectedIndex setter uses, without raising this control's ValueChanged.
            set {
                txtEntry.ItemSource = value;
                txtEntry.InEditor = true;
                txtEntry.SelectedIndex = SelectedIndex;
                txtEntry.InEditor = false;

            }
        }

        public string DialogTitle
        {
            get { return this.txtEntry.DialogTitle; }
            set { this.txtEntry.DialogTitle = value; }
        }

        public string SelectedCode
        {
            // With DataMaster, index i > 0 maps to DataMaster[i-1].SCODE, so index 2 gives the
            // second record's code, and index 0 or -1 gives "". Without it, the index itself is
            // returned as text, e.g. "2" or "-1".
            get
            {
                if (DataMaster != null)
                {
                    if (txtEntry.SelectedIndex > 0)
                    {
                        return DataMaster[txtEntry.SelectedIndex-1].SCODE;
                    }
                }
                else
                {
                    return Convert.ToString(txtEntry.SelectedIndex);
                }
                return "";
            }
            // Scans DataMaster for the first record whose SCODE equals the value; its 1-based
            // position becomes the index if the dropdown has that many items. With codes A, B, C
            // and four items, "B" gives position 2, and 2 <= 3, so index 2 is selected. A
            // non-blank code that is not found selects the placeholder 0. A null or blank one
            // leaves the selection alone, as does any value while DataMaster is null.
            set
            {
                if (DataMaster != null)
                {
                    int number = 1;
                    var isExistInSebelumnya = false;
                    foreach (var item in DataMaster)
                    {
                        if (value == item.SCODE)
                        {
                            if (number <= (this.ItemSource.Count - 1))
                            {
                                SelectedIndex = number;
                                isExistInSebelumnya = true;
                            }
                            // Returns on the first match even when the position is beyond the
                            // items, in which case the selection is left unchanged.
                            return;
                        }
                        number++;
                    }
                    if (!string.IsNullOrWhiteSpace(value) && !isExistInSebelumnya)
                    {
                        SelectedIndex = 0;
                    }
                }
            }
        }

        public int SelectedIndex
        {
            get { return txtEntry.SelectedIndex; }
            set
            {
                // The dropdown is written inside InEditor true/false, and ValueChanged fires on
                // every assignment, even when the index is unchanged.
                txtEntry.InEditor = true;
                txtEntry.SelectedIndex = value;
                txtEntry.InEditor = false;
                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
        }

        public Color LabelTextColor
        {
            set
            {
                lblCaption.TextColor = value;
            }
            get
            {
                return lblCaption.TextColor;
            }
        }

        public string SelectedText
        {
            get
            {
                try
                {
                    // Looks up the key at position SelectedIndex in the dictionary's key order,
                    // then its text; with keys 0 to n from ContextDataMaster the position and key
                    // coincide. Index -1 or an out-of-range position lands in the catch and
                    // returns "".
                    return this.txtEntry.ItemSource[this.ItemSource.Keys.ToList()[this.txtEntry.SelectedIndex]];
                }
                catch
                {
                    return "";
                }
            }
        }
    }
}
