/*
 * A date entry built from three DropDown pickers for day, month and year, separated by slash
 * labels, that keeps the combined value in a bindable Date property. Setting Date moves the three
 * pickers to match and rebuilds the day list for that month's length. While it does this, a flag
 * stops the pickers' change events from writing Date back or raising ValueChanged. When the user
 * picks a part, UpdateDate builds a date from the three captions, stores it and raises
 * ValueChanged, then trims the day list to the chosen month and pulls an out-of-range day back to
 * the last one. A DatePicker and a Switch feed Date and ToggleChanged through their own events.
 */
using System;
using Xamarin.Forms;
using ScnViewGestures.Plugin.Forms;

namespace LorveBex.Controls
{
public class DropDownEdit: StackLayout
    {
        private ExtendLabel lblCaption;
        private Grid gridDropDown;
        private DatePicker datePicker = new DatePicker();
        private Switch chkSwitch = new Switch();
        private Page page;
        private Image tapImage;
        private DropDown txtTgl;
        private DropDown txtBulan;
        private DropDown txtTahun;
        /// <summary>
        /// Holds the current date; its default is the time the type was first used.
        /// </summary>
        public static BindableProperty DateProperty = BindableProperty.Create<DropDownEdit, DateTime>(p => p.Date, DateTime.Now);

        /// <summary>
        /// Set for the whole Date setter so that picker changes it causes do not write Date again
        /// or raise ValueChanged.
        /// </summary>
        private bool DontInvokeChange;
        public event EventHandler ValueChanged;
        public event EventHandler ToggleChanged;
        DateTime _date = DateTime.Now;

        public DropDownEdit()
        {
            Init(App.Current.MainPage);
        }

        public DropDownEdit(Page page)
        {
            Init(page);
        }

        private void Init(Page page)
        {
            this.page = page;

            txtTgl = new DropDown(page) {WidthRequest = 50, TextColor = Color.Gray, VerticalOptions = LayoutOptions.FillAndExpand, ShowBorder = true };
            // Starts with 31 days; the list is rebuilt to the real month length once Date is set
            // below.
            for (int i = 1; i < 32; i++)
            {
                txtTgl.ItemSource.Add(i, i.ToString());
            }
            txtTgl.ValueChanged += TxtTgl_ValueChanged;

            txtBulan = new DropDown(page) { WidthRequest = 50, TextColor = Color.Gray, VerticalOptions = LayoutOptions.FillAndExpand, ShowBorder = true };
            txtBulan.ValueChanged += TxtBulan_ValueChanged;
            txtBulan.ItemSource.Add(1, "1");
            txtBulan.ItemSource.Add(2, "2");
            txtBulan.ItemSource.Add(3, "3");
            txtBulan.ItemSource.Add(4, "4");
            txtBulan.ItemSource.Add(5, "5");
            txtBulan.ItemSource.Add(6, "6");
            txtBulan.ItemSource.Add(7, "7");
            txtBulan.ItemSource.Add(8, "8");
            txtBulan.ItemSource.Add(9, "9");
            txtBulan.ItemSource.Add(10, "10");
            txtBulan.ItemSource.Add(11, "11");
            txtBulan.ItemSource.Add(12, "12");

            txtTahun = new DropDown(page) { WidthRequest = 70, TextColor = Color.Gray, VerticalOptions = LayoutOptions.FillAndExpand, ShowBorder = true };
            txtTahun.ValueChanged += TxtTahun_ValueChanged;
            // Years run from 1940 to next year, so a year's index is year minus 1940; for example,
            // 2025 is index 85.
            for (int i = 1940; i < DateTime.Now.Year + 2; i++)
            {
                txtTahun.ItemSource.Add(i, i.ToString());
            }

            Label[] labelPembatas = new Label[] { new Label() { Text = "/",FontSize=18,TextColor=Color.Gray }, new Label() { Text = "/", FontSize = 18, TextColor = Color.Gray } };

            StackLayout layoutEntry = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            layoutEntry.HeightRequest = 35;
            layoutEntry.Padding = 0;
            layoutEntry.Children.Add(txtTgl);
            labelPembatas[0].FontSize= App.RatioTextSize;
            labelPembatas[1].FontSize= App.RatioTextSize;
            layoutEntry.Children.Add(new StackLayout() { Children = { labelPembatas[0] }, Padding= new Thickness(0,10,0,0) });
            layoutEntry.Children.Add(txtBulan);
            layoutEntry.Children.Add(new StackLayout() { Children = { labelPembatas[1] }, Padding = new Thickness(0, 10, 0, 0) });
            layoutEntry.Children.Add(txtTahun);

            lblCaption = new ExtendLabel();
            lblCaption.FontSize = 18;
            lblCaption.TextColor = Color.White;

            datePicker.IsVisible = false;
            // Only changes to IsToggled raise ToggleChanged; other switch property changes are
            // ignored.
            chkSwitch.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == Switch.IsToggledProperty.PropertyName)
                {
                    if (ToggleChanged != null)
                        ToggleChanged(this, new EventArgs());
                }
            };

            DropDownEdit cek = this;
            cek.tapImage = new Image()
            {
                Source = "dropdown.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 12
            };

            // Setting Date here selects all three pickers, so their captions are never null after
            // construction.
            Date = DateTime.Now;
            // A date picked in the DatePicker goes through the Date setter and then raises
            // ValueChanged.
            datePicker.DateSelected += (s, e) =>
            {
                Date = datePicker.Date;
                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            };

            Children.Add(layoutEntry);
        }

        private void TxtTahun_ValueChanged(object sender, EventArgs e)
        {
            UpdateDate();
        }

        private void TxtBulan_ValueChanged(object sender, EventArgs e)
        {
            UpdateDate();
        }

        private void TxtTgl_ValueChanged(object sender, EventArgs e)
        {
            UpdateDate();
        }

        /// <summary>
        /// Reads only the day picker's state and writes all three.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return txtTgl.IsEnabled;
            }
            set
            {
                txtTgl.IsEnabled = value;
                txtBulan.IsEnabled = value;
                txtTahun.IsEnabled = value;
            }
        }

        /// <summary>
        /// Builds the date from the three captions, then rebuilds the day list for the chosen
        /// month.
        /// </summary>
        protected void UpdateDate()
        {
            // Any picker without a caption yet means no complete date, so nothing is built.
            if (this.txtTahun.Text == null || this.txtBulan.Text == null || this.txtTgl.Text == null)
                return;

            try
            {
                // An impossible day, such as 31 with month 2, throws; the empty catch leaves Date
                // unchanged, and the trim below then corrects the day.
                DateTime date1 = new DateTime(Convert.ToInt32(txtTahun.Text), Convert.ToInt32(txtBulan.Text), Convert.ToInt32(txtTgl.Text));
                if (!DontInvokeChange)
                {
                    Date = date1;

                    if (ValueChanged != null)
                    {
                        ValueChanged(this, new EventArgs());
                    }
                }
            }
            catch
            {
            }


            // The month length is the number of days between the first of this month and the first
            // of the next; for example, 2024-02-01 to 2024-03-01 gives 29.
            try
            {
                DateTime date1 = new DateTime(Convert.ToInt32(txtTahun.Text), Convert.ToInt32(txtBulan.Text), 1);
                DateTime date2 = new DateTime(Convert.ToInt32(txtTahun.Text), Convert.ToInt32(txtBulan.Text), 1);
                date2 = date2.AddMonths(1);
                TimeSpan ts = date2 - date1;

                int totalItem = ts.Days;
                txtTgl.ItemSource.Clear();
                for (int i = 1; i < totalItem + 1; i++)
                {
                    txtTgl.ItemSource.Add(i, i.ToString());
                }

                // SelectedIndex still holds the old position after the list is cleared; for
                // example, day 31 (index 30) in a 28-day month is moved to index 27. That raises
                // the day picker's ValueChanged and re-enters UpdateDate with a valid date.
                if (txtTgl.SelectedIndex + 1 > totalItem)
                {
                    txtTgl.SelectedIndex = txtTgl.ItemSource.Count - 1;
                }
            }
            catch { }

        }

        /// <summary>
        /// Copies the current date into the DatePicker before focusing it, so the picker opens on
        /// that date.
        /// </summary>
        void Layout_Tap(object sender, PositionEventArgs e)
        {
            datePicker.Date = Date;
            chkSwitch.Focus();
            datePicker.Focus();
        }

        private void Layout_TouchEnded(object sender, EventArgs e)
        {
            if (!ShowBorder)
            {
                gridDropDown.BackgroundColor = Color.Transparent;
            }
        }

        private void Layout_TouchBegan(object sender, PositionEventArgs e)
        {
            if (!ShowBorder)
            {
                gridDropDown.BackgroundColor = Color.FromHex("#0E86A5");
            }
        }

        public DateTime Date
        {
            // Read from the bindable property, so a value set through binding is returned as well.
            get { return Convert.ToDateTime(this.GetValue(DateProperty)); }
            set
            {
                DontInvokeChange = true;

                this.SetValue(DateProperty, value);
                // The formatted text is what Text returns; this label is separate from the picker
                // captions.
                lblCaption.Text = value.ToString("dd MMM yyyy");
                // Years before 1940 are not in the list, so the year picker falls back to the
                // current year while the stored Date keeps the earlier year.
                if (value.Year < 1940) {
                    txtTahun.SelectedIndex = DateTime.Now.Year - 1940;
                }
                else
                {
                    txtTahun.SelectedIndex = value.Year - 1940;
                }
                
                txtBulan.SelectedIndex = value.Month - 1;

                // Uses the pickers' captions rather than value, so the day count follows the year
                // actually selected.
                DateTime date1 = new DateTime(Convert.ToInt32(txtTahun.Text), Convert.ToInt32(txtBulan.Text), 1);
                DateTime date2 = new DateTime(Convert.ToInt32(txtTahun.Text), Convert.ToInt32(txtBulan.Text), 1);
                date2 = date2.AddMonths(1);
                TimeSpan ts = date2 - date1;

                int totalItem = ts.Days;
                txtTgl.ItemSource.Clear();
                for (int i = 1; i < totalItem + 1; i++)
                {
                    txtTgl.ItemSource.Add(i, i.ToString());
                }
                // Applied only after the day list matches the month, so day 29 of February 2024
                // finds a 29th entry.
                txtTgl.SelectedIndex = value.Day - 1;
                // Cleared only after all three pickers are set, so the events they raise above do
                // not feed back into Date.
                DontInvokeChange = false;
            }
        }

        public bool IsToggle
        {
            // Exposes the internal switch's state; changing it raises ToggleChanged through the
            // handler set up in Init.
            get { return chkSwitch.IsToggled; }
            set { chkSwitch.IsToggled = value; }
        }

        public bool ShowToggle
        {
            get { return chkSwitch.IsVisible; }
            set { chkSwitch.IsVisible = value; }
        }

        bool showBorder;
        /// <summary>
        /// The setter only swaps the arrow image source between the two icons.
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

        public string Text
        {
            // Returns the "dd MMM yyyy" form of the last date set through Date.
            get { return lblCaption.Text; }
        }

    }
}
