/*
 * Builds a list cell with one black label bound to the item's Nama property, sized by
 * App.RatioTextSize and padded 15 on every side inside a stack layout that fills the row width.
 */
using Xamarin.Forms;

namespace LorveBex.Views
{
    public class MenuListViewCell : ViewCell
    {
        private Label lblNama;

        public MenuListViewCell()
        {
            lblNama = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };

            lblNama.SetBinding(Label.TextProperty, "Nama");

            var selectableWrapper = new StackLayout
            {
                Padding = new Thickness(15),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    lblNama
                },
            };

            View = selectableWrapper;            
        }
    }

}
