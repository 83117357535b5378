using Xamarin.Forms;

namespace LorveBex.Views
{
	/// <summary>
	/// The web view of the recording and e-learning pages; it shows its Source.
	/// </summary>
	public class MyWebView : WebView
	{
	}
}
