/*
 * A stack layout that adds nothing to its base behavior.
 */
using Xamarin.Forms;

namespace LorveBex.Controls
{
    public class LayerLayout : StackLayout
    {
        public LayerLayout()
        {

        }
    }
}
