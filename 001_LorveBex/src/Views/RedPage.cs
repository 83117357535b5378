/*
 * Shows an otherwise empty page with a red background.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using EAF.Utils;

namespace LorveBex.Views
{
	public class RedPage : ContentPage
	{
		public RedPage()
		{
			BackgroundColor = Color.Red;
		}
	}
}
