/*
 * Same labelled editor, with the caption placed beside the input instead of above it.
 */
using LorveBex.Controls;
using Xamarin.Forms;

namespace LorveBex.Controls
{
	public class EntryFieldTextEditHorizontal : EntryFieldTextEdit
	{
		public EntryFieldTextEditHorizontal () : base (Xamarin.Forms.StackOrientation.Horizontal){ }
	}
}
