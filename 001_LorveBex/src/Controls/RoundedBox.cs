using Xamarin.Forms;

namespace LorveBex.Controls
{
	/// <summary>
	/// A BoxView drawn by its own renderer on Android; CornerRadius is BoxView's.
	/// </summary>
	public class RoundedBox : BoxView
	{
	}
}
