/*
 * Holds the shared colours and image sources of the card views as static read-only fields, set
 * once when the class is first used; the nested Status and Icons classes group the values by use,
 * so a view reads, for example, StyleKit.Status.AlertColor.
 */
using Xamarin.Forms;

namespace LorveBex.Controls
{
	/// <summary>
	/// Colours and icons of the card views.
	/// </summary>
	public static class StyleKit
	{
		public static readonly Color LightTextColor = Color.FromHex("#5A5A5A");
		public static readonly Color CardBorderColor = Color.FromHex("#DDDDDD");
		public static readonly Color CardFooterBackgroundColor = Color.FromHex("#F7F7F7");
		public static readonly Color MediumGrey = Color.FromHex("#8C8C8C");

		public static class Status
		{
			public static readonly Color AlertColor = Color.FromHex("#E53935");
			public static readonly Color CompletedColor = Color.FromHex("#43A047");
			public static readonly Color UnresolvedColor = Color.FromHex("#FB8C00");
		}

		public static class Icons
		{
			/// <summary>
			/// Each string becomes a file ImageSource through Xamarin.Forms' implicit conversion
			/// from string.
			/// </summary>
			public static readonly ImageSource SmallCalendar = "small_calendar.png";
			public static readonly ImageSource SmallClock = "small_clock.png";
			public static readonly ImageSource Cog = "cog.png";
			public static readonly ImageSource Alert = "alert.png";
			public static readonly ImageSource Completed = "completed.png";
			public static readonly ImageSource Unresolved = "unresolved.png";
			public static readonly ImageSource Resume = "resume.png";
			public static readonly ImageSource Report = "report.png";
		}
	}
}
