using Xamarin.Forms;

namespace LorveBex.Controls
{
	/// <summary>
	/// A web view that shows the saved PDF named by Uri (the Android head renders it with pdf.js).
	/// </summary>
	public class CustomWebView : WebView
	{
		public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(CustomWebView), default(string));

		public string Uri
		{
			get { return (string)GetValue(UriProperty); }
			set { SetValue(UriProperty, value); }
		}
	}
}
