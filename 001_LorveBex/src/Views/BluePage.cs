using Xamarin.Forms;

namespace LorveBex.Views
{
	public class BluePage : ContentPage
	{
		/// <summary>
		/// The label is built but never added to Content, so the text is not shown.
		/// </summary>
		public BluePage(string teks)
		{

			var message = new Label
			{
				Text = teks,
				TextColor = Color.White
			};
		}
	}
}
