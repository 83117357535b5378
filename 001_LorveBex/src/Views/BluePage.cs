using Xamarin.Forms;

namespace LorveBex.Views
{
	public class BluePage : ContentPage
	{
		/// <summary>
		/// The label is built and set as Content, so the text is shown.
		/// </summary>
		public BluePage(string teks)
		{

			var message = new Label
			{
				Text = teks,
				TextColor = Color.White
			};

			Content = message;
		}
	}
}
