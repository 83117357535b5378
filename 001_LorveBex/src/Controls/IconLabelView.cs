using Xamarin.Forms;

namespace LorveBex.Controls
{
	/// <summary>
	/// A small icon followed by a text, on the card footer background.
	/// </summary>
	public class IconLabelView : ContentView
	{
		public IconLabelView(ImageSource icon, string text)
		{
			BackgroundColor = StyleKit.CardFooterBackgroundColor;
			Content = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(5, 0),
				Children = {
					new Image { Source = icon, HeightRequest = 10, WidthRequest = 10, VerticalOptions = LayoutOptions.Center },
					new Label { Text = text, FontSize = 12, TextColor = StyleKit.MediumGrey, VerticalOptions = LayoutOptions.Center }
				}
			};
		}
	}
}
