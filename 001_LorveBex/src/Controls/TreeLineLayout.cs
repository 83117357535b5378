using Xamarin.Forms;

namespace LorveBex.Controls
{
    /// <summary>
    /// Stack layout that 002's ExtendTreeLineLayoutRenderer draws with the data-field border behind it.
    /// </summary>
    public class TreeLineLayout : StackLayout
    {
    }
}
