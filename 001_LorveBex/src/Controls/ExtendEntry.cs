using Xamarin.Forms;

namespace LorveBex.Controls
{
	/// <summary>
	/// The app's Entry (styled by the platform's Entry renderer).
	/// </summary>
	public class ExtendEntry : Entry
	{
	}
}
