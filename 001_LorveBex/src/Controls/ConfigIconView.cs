/*
 * Shows a 10 by 10 cog icon, centered, on the card footer background color; the constructor builds
 * everything and takes no input.
 */
using Xamarin.Forms;

namespace LorveBex.Controls
{
    public class ConfigIconView : ContentView
    {
        public ConfigIconView()
        {
            BackgroundColor = StyleKit.CardFooterBackgroundColor;
            Content = new Image
            {
                HeightRequest = 10,
                WidthRequest = 10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = StyleKit.Icons.Cog
            };
        }
    }
}
