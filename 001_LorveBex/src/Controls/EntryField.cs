/*
 * Defines a horizontal variant of EntryFieldOption and a bullet-text row. The row is a
 * "bullet.png" image followed by a gray label that stretches across the remaining width. Its Text
 * property reads and writes the label's text directly.
 */
using Xamarin.Forms;

namespace LorveBex.Controls
{
	#region Class EntryFieldOptionHorizontal

	public class EntryFieldOptionHorizontal : EntryFieldOption
	{
		public EntryFieldOptionHorizontal() : base(StackOrientation.Horizontal) { }
	}
	#endregion

	#region Class EntryFieldBuletText
	public class EntryFieldBuletText : StackLayout
	{
		private Xamarin.Forms.Page page;
		StackLayout layoutEntry;
		Xamarin.Forms.Image lblNumber;
		ExtendLabel lblEntry;

		public EntryFieldBuletText()
		{
			// Captures whatever page is the application's main page at construction time and keeps
			// it in the page field.
			Init(Xamarin.Forms.Application.Current.MainPage);
		}

		void Init(Xamarin.Forms.Page page)
		{
			this.page = page;
			layoutEntry = new StackLayout()
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			lblNumber = new Image()
			{
				VerticalOptions = LayoutOptions.Start,
				Source = "bullet.png"
			};

			lblEntry = new ExtendLabel()
			{
				TextColor = Xamarin.Forms.Color.Gray,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// The font size comes from the app-wide App.RatioTextSize rather than a fixed value.
			lblEntry.FontSize = App.RatioTextSize;
			layoutEntry.Children.Add(lblNumber);
			layoutEntry.Children.Add(lblEntry);

			this.Orientation = Xamarin.Forms.StackOrientation.Horizontal;
			this.HorizontalOptions = LayoutOptions.FillAndExpand;
			this.Children.Add(layoutEntry);
		}

		/// <summary>
		/// This is a plain property, not a BindableProperty, so it cannot serve as a binding
		/// target.
		/// </summary>
		public string Text
		{
			get { return lblEntry.Text; }
			set { lblEntry.Text = value; }
		}

	}
	#endregion

}
