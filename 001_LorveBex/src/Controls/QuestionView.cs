/*
 * Question carries only a description. QuestionView shows that description as one label on a
 * white, evenly padded panel, with a font size of 18 scaled by App.PixelRatioTextSize.
 */
using Xamarin.Forms;

namespace LorveBex.Controls
{
	#region Question
	public class Question
    {
		public string Description;

	}

	#endregion

	public class QuestionView : ContentView
	{
		public QuestionView(Question card)
		{
			var cardDescription = new Label()
			{
				FormattedText = card.Description,
				FontSize = 18 * App.PixelRatioTextSize,
				TextColor = StyleKit.LightTextColor,
			};

			var stackLayout = new StackLayout()
			{
				Spacing = 0,
				Padding = new Thickness(10, 10, 10, 10),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children = {
				  cardDescription
				}
			};

			BackgroundColor = Xamarin.Forms.Color.White;
			Content = stackLayout;
		}
	}
}
