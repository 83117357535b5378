/*
 * Builds the visual row for a Card. CardView creates a grid whose background is the border colour,
 * and the one-unit spacing lets that colour show as thin lines between cells. A four-unit
 * CardStatusView strip runs down the left across both rows, and its colour comes from the card's
 * status. CardDetailsView spans the remaining columns of the top row and stacks the title, the
 * description and a DateTimeView. The bottom row holds two icon labels, one for the status message
 * and one for the action message, followed by a config icon.
 */
using Xamarin.Forms;

namespace LorveBex.Controls
{
	#region Class CardDetailsView
	public class CardDetailsView : ContentView
	{
		public CardDetailsView(Card card)
		{
			var cardTitle = new Label()
			{
				FormattedText = card.Title,
				FontSize = 18,
				TextColor = StyleKit.LightTextColor
			};

			var cardDescription = new Label()
			{
				FormattedText = card.Description,
				FontSize = 16,
				TextColor = StyleKit.LightTextColor,
			};

			var stackLayout = new StackLayout()
			{
				Spacing = 0,
				Padding = new Thickness(10,0,0,0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Children = {
				  cardTitle,
				  cardDescription,
				  new DateTimeView(card)
				}
			};

			BackgroundColor = Xamarin.Forms.Color.White;
			Content = stackLayout;
		}
	}
	#endregion

	#region Class CardStatusView
	public class CardStatusView : ContentView
	{
		public CardStatusView(Card card)
		{
			var contentView = new BoxView
			{
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Fill
			};
			// Alert and Completed each get their own colour, while Unresolved and any other value
			// both fall back to the unresolved colour.
			switch (card.Status)
			{
				case CardStatus.Alert:
					contentView.BackgroundColor = StyleKit.Status.AlertColor;
					break;
				case CardStatus.Completed:
					contentView.BackgroundColor = StyleKit.Status.CompletedColor;
					break;
				case CardStatus.Unresolved:
					contentView.BackgroundColor = StyleKit.Status.UnresolvedColor;
					break;
				default:
					contentView.BackgroundColor = StyleKit.Status.UnresolvedColor;
					break;
			}
			Content = contentView;
		}
	}
	#endregion

	#region Class CardView
	public class CardView : ContentView
		{
			public CardView(Card card)
			{
				var grid = new Grid
				{
					Padding = new Thickness(0, 1, 1, 1),
					RowSpacing = 1,
					ColumnSpacing = 1,
					BackgroundColor = StyleKit.CardBorderColor,
					VerticalOptions = LayoutOptions.FillAndExpand
				};

				// The rows are fixed at 70 and 30, so with the spacing and padding each card is 70
				// + 30 + 1 + 1 + 1 = 103 units tall.
				grid.RowDefinitions.Add(new RowDefinition
				{
				Height = new GridLength(70, GridUnitType.Absolute)
				});
				grid.RowDefinitions.Add(new RowDefinition
				{
				Height = new GridLength(30, GridUnitType.Absolute)
				});

				// The columns are a 4-unit strip, a star column that takes the leftover width,
				// then 100 and 50.
				grid.ColumnDefinitions.Add(new ColumnDefinition
				{
				Width = new GridLength(4, GridUnitType.Absolute)
				});
				grid.ColumnDefinitions.Add(new ColumnDefinition
				{
				Width = new GridLength(1, GridUnitType.Star)
				});
				grid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = new GridLength(100, GridUnitType.Absolute)
				});
				grid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = new GridLength(50, GridUnitType.Absolute)
				});

				// The left, right, top and bottom overload places the strip in column 0 only and
				// across rows 0 and 1.
				grid.Children.Add(new CardStatusView(card), 0, 1, 0, 2);
				// Covers columns 1 to 3 of the top row, so the details use the full width beside
				// the strip.
				grid.Children.Add(new CardDetailsView(card), 1, 4, 0, 1);
				// The column, row overload puts each of these views in a single cell of the bottom
				// row.
				grid.Children.Add(new IconLabelView(card.StatusMessageFileSource, card.StatusMessage), 1, 1);
				grid.Children.Add(new IconLabelView(card.ActionMessageFileSource, card.ActionMessage), 2, 1);
				grid.Children.Add(new ConfigIconView(), 3, 1);

				Content = grid;
			}
		}
	#endregion

}
