/*
 * Shows a number followed by a line of text as one row: an inner horizontal layout holds a
 * top-aligned number label and a text label, both black and sized from App.RatioTextSize. The
 * constructor builds this row once. Text and Text_Number then read and write the two labels
 * directly.
 */
using Xamarin.Forms;

namespace LorveBex.Controls
{
    public class EntryFieldAngkaText : StackLayout
    {
        Page page;
        StackLayout layoutEntry;
        ExtendLabel lblNumber;
        ExtendLabel lblEntry;

        public EntryFieldAngkaText()
        {
            // Application.Current must be non-null here, or reading MainPage throws.
            Init(Xamarin.Forms.Application.Current.MainPage);
        }

        void Init(Page page)
        {
            this.page = page;

            layoutEntry = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            lblNumber = new ExtendLabel
            {
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Start,
            };
            lblNumber.FontSize = App.RatioTextSize;
            lblEntry = new ExtendLabel
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Fill
            };
            lblEntry.FontSize = App.RatioTextSize;

            layoutEntry.Children.Add(lblNumber);
            layoutEntry.Children.Add(lblEntry);

            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            this.Children.Add(layoutEntry);
        }

        public string Text
        {
            set
            {
                lblEntry.Text = value;
            }

            get
            {
                return lblEntry.Text;
            }
        }

        /// <summary>
        /// Reads or writes the label shown to the left of Text.
        /// </summary>
        public string Text_Number
        {
            get
            {
                return lblNumber.Text;
            }
            set
            {
                lblNumber.Text = value;
            }
        }
    }
}
