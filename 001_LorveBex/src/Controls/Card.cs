using System;
using Xamarin.Forms;

namespace LorveBex.Controls
{
	/// <summary>
	/// What a CardView shows: title, description, due date, duration, status and the two footer
	/// messages with their icons.
	/// </summary>
	public class Card
	{
		public FormattedString Title { get; set; }
		public FormattedString Description { get; set; }
		public DateTime DueDate { get; set; }
		public int DirationInMinutes { get; set; }
		public CardStatus Status { get; set; }
		public string StatusMessage { get; set; }
		public ImageSource StatusMessageFileSource { get; set; }
		public string ActionMessage { get; set; }
		public ImageSource ActionMessageFileSource { get; set; }
	}
}
