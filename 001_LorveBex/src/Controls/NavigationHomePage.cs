/*
 * An empty content page that adds nothing to its base.
 */
using Xamarin.Forms;

namespace LorveBex.Controls
{
    public class NavigationHomePage : ContentPage
    {
        public NavigationHomePage()
        {
        }
    }
}
