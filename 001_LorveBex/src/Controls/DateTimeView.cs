/*
 * Builds a single horizontal row for a card: a calendar icon with the due date, a transparent
 * 20-wide spacer, then a clock icon with the duration. Two shared styles keep the labels grey,
 * size 18 and vertically centered, and the icons 10 by 10. The duration is shown in minutes, hours
 * or days depending on its size.
 */
using System;
using System.Net.Http;
using Xamarin.Forms;
using ImageCircle.Forms.Plugin.Abstractions;

namespace LorveBex.Controls
{
    public class DateTimeView : ContentView
    {
        public DateTimeView(Card card)
        {
            var durationStyle = new Style(typeof(Label))
            {
                Setters = {
                    new Setter {
						Property = Label.FontSizeProperty,
						Value = 18
					},
					new Setter {
						Property = Label.TextColorProperty,
						Value = StyleKit.MediumGrey
					},
					new Setter {
						Property = Label.VerticalOptionsProperty,
						Value = LayoutOptions.Center
					}
				}
            };


            var iconStyle = new Style(typeof(Image))
            {
                Setters = {
                    new Setter {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 10
                    },
                    new Setter {
                        Property = VisualElement.WidthRequestProperty,
                        Value = 10
                    },
                    new Setter {
                        Property = Image.VerticalOptionsProperty,
                        Value = LayoutOptions.Center
                    }
                }
            };

            // The text set here is replaced by whichever branch below runs, so the branches alone
            // decide what is shown.
            var lblDurationCard = new Label { Text = card.DirationInMinutes.ToString() + " Minutes", Style = durationStyle };

            // Picks the unit: under 60 stays in minutes, under 24 hours becomes hours, anything
            // else days; 1440 minutes gives 1440/60 = 24, so it falls to days and shows 1 Days.
            if (card.DirationInMinutes < 60)
            {
                lblDurationCard.Text = card.DirationInMinutes.ToString() + " Minutes";
            }
            else if (card.DirationInMinutes >= 60 && card.DirationInMinutes / 60 < 24)
            {
                lblDurationCard.Text = Convert.ToInt32(card.DirationInMinutes / 60).ToString() + " Hours";
            }
            else
            {
                // Days are the minute count divided by 60 and then by 24.
                lblDurationCard.Text = Convert.ToInt32((card.DirationInMinutes / 60) / 24).ToString() + " Days";
            }

            StackLayout line3 = new StackLayout
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0,0,0,0),
                Children = {
                        new Image {
                            Style = iconStyle,
                            Source =   StyleKit.Icons.SmallCalendar
                        },
                        new Label{Text = card.DueDate.ToString("dd/MM/yyyy"), Style=durationStyle},
                        new  BoxView { Color = Color.Transparent, WidthRequest = 20},
                         new Image {
                            Style = iconStyle,
                            Source =   StyleKit.Icons.SmallClock
                        },
                        lblDurationCard
                    }
            };
            // The row is the whole content; nothing else is added to the view.
            Content = line3;
        }

    }
}
