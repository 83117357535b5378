/*
 * A horizontal picker control that shows the caption of the selected entry of an int-to-string
 * dictionary next to an arrow image. When it is built without a border, tapping it opens the
 * page's action sheet to choose an entry. The selection is an index into the dictionary's
 * enumeration order, kept in a bindable property; setting it updates the caption and raises
 * ValueChanged unless InEditor is set. Touch begin and end tint and then clear the entry's
 * background while a finger is down. ItemSource should be filled before SelectedIndex is set,
 * because the setter resets the selection to -1 while the dictionary is empty.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using ScnViewGestures.Plugin.Forms;

namespace LorveBex.Controls
{
public class DropDown: StackLayout
    {
        private ExtendLabel lblCaption;
        private StackLayout layoutEntry;
        /// <summary>
        /// Backing store for the selection; the default -1 means nothing is selected, and the
        /// SelectedIndex getter re-reads this value on every call.
        /// </summary>
        public  static BindableProperty SelectedIndexProperty=BindableProperty.Create<DropDown, int>(p => p.SelectedIndex, -1);
        /// <summary>
        /// Keys are never shown; the values are the choices, and a choice's position in enumeration
        /// order is what SelectedIndex counts.
        /// </summary>
        Dictionary<int, string> _itemSource = new Dictionary<int, string>();
        int _selectedIndex = -1;
        Page page;
        Image tapImage;

        public event EventHandler ValueChanged;
        /// <summary>
        /// When true, changing SelectedIndex still updates the caption but raises no ValueChanged.
        /// </summary>
        public bool InEditor;

        bool showBorder;

        /// <summary>
        /// The page is kept because the action sheet is shown through it.
        /// </summary>
        public DropDown(Page page)
        {
            this.page = page;
            showBorder = true;
            InitControl();
        }

        public DropDown(Page page, bool ShowBorder)
        {
            // showBorder must be set before InitControl, because InitControl reads ShowBorder to
            // decide whether to attach the touch handlers.
            this.page = page;
            showBorder= ShowBorder;
            InitControl();
        }

        public void InitControl()
        {
            DropDown cek = this;
            cek.layoutEntry = new StackLayout()
            {
                Padding = 8,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 17
            };

            this.lblCaption = new ExtendLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = App.RatioTextSize,
                TextColor = Color.White
            };

            layoutEntry.Children.Add(lblCaption);

            DropDown cek2 = this;
            cek2.tapImage = new Image()
            {
                Source = "dropdown.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 12
            };

            layoutEntry.Children.Add(tapImage);

            // Only the borderless form is wrapped in ViewGestures with tap and touch handlers; the
            // bordered form adds layoutEntry directly, so tapping it opens nothing.
            if (!ShowBorder) {

                ViewGestures vg = new ViewGestures
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    Content = layoutEntry,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                
                {
                    vg.TouchBegan += Layout_TouchBegan;
                    vg.TouchEnded += Layout_TouchEnded;
                }
                
                {
                    vg.Tap += Layout_Tap;
                }
                Children.Add(vg);
            }
            else {
                Children.Add(layoutEntry);
            }
            
            this.DialogTitle = "Select";
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>
        /// Lists every value in key enumeration order, shows them in an action sheet, and maps the
        /// chosen text back to a position.
        /// </summary>
        async void Layout_Tap(object sender, PositionEventArgs e)
        {
            string[] source = new string[ItemSource.Count];
            int index = -1;
            foreach (int i in ItemSource.Keys)
            {
                index++;
                source[index] = ItemSource[i];
            }

            // DisplayActionSheet returns the text of the pressed button, which is "Cancel" when
            // the sheet is cancelled, or null.
            var action= await this.page.DisplayActionSheet("Select Data :", "Cancel",null, source);
            if (action != null)
            {
                // The position is found by text, so "Cancel" gives -1 and is ignored, and a value
                // listed twice always resolves to its first position; for example, picking "3"
                // from {1:"1",2:"2",3:"3"} gives index 2.
                int selected = ItemSource.Values.ToList().IndexOf(action);
                if (selected >= 0)
                {
                    this.SelectedIndex = selected;
                }
            }
        }

        private void Layout_TouchEnded(object sender, EventArgs e)
        {
            if (!ShowBorder)
            {
                this.layoutEntry.BackgroundColor = Color.Transparent;
            }
        }
        private void Layout_TouchBegan(object sender, PositionEventArgs e)
        {
            if (!ShowBorder)
            {
                this.layoutEntry.BackgroundColor = Color.FromHex("#0E86A5");
            }
        }


        public Dictionary<int, string> ItemSource
        {
            get { return _itemSource; }
            set
            {
                _itemSource = value;
            }
        }

        /// <summary>
        /// The setter writes the value, checks it against ItemSource, and then writes the corrected
        /// value to the bindable property a second time.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                _selectedIndex = Convert.ToInt32(this.GetValue(SelectedIndexProperty));
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                this.SetValue(SelectedIndexProperty, _selectedIndex);
                // An empty ItemSource or an index of -1 both clear the selection to -1 without
                // touching the caption.
                if (ItemSource.Count > 0 && this._selectedIndex != -1)
                {
                    // An index past the end resets to 0 and blanks the caption without raising
                    // ValueChanged; for example, index 12 with 12 items becomes 0 with an empty
                    // caption.
                    if (_selectedIndex >= ItemSource.Count)
                    {
                        _selectedIndex = 0;
                        lblCaption.Text = "";
                    }
                    else
                    {
                        // The index is applied to the key list and that key looks up the caption,
                        // so index 0 of {1940:"1940",…} shows "1940".
                        lblCaption.Text = ItemSource[ItemSource.Keys.ToList()[_selectedIndex]];
                        if (!InEditor)
                        {
                            if (ValueChanged != null)
                            {
                                ValueChanged(this, new EventArgs());
                            }
                        }
                    }

                }
                else
                {
                    _selectedIndex = -1;
                }

                this.SetValue(SelectedIndexProperty, _selectedIndex);
            }
        }

        /// <summary>
        /// Changing this after construction only swaps the arrow image; gesture wrapping is decided
        /// once in InitControl.
        /// </summary>
        public bool ShowBorder
        {
            get
            {
                return showBorder;
            }
            set
            {
                if (value)
                {
                    this.tapImage.Source = "dropdown_silver.png";
                }
                else
                {
                    this.tapImage.Source = "dropdown.png";
                }
                showBorder = value;
            }
        }

        public Color TextColor
        {
            get { return this.lblCaption.TextColor; }
            set { this.lblCaption.TextColor = value; }
        }

        /// <summary>
        /// Stays null until a valid index has been set, which callers use to tell whether a choice
        /// exists.
        /// </summary>
        public string Text
        {
            get { return lblCaption.Text; }
        }

        public string DialogTitle
        {
            get; set;
        }
    }
}
