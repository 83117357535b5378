/*
 * Shows one DataPembinaanAuto item as a list row with an attachment icon, a title and description,
 * and View and Video buttons. The constructor builds the controls and the row layout once, and
 * OnAppearing fills them from the BindingContext. The click handlers read the same BindingContext
 * again: View opens a modal page for the item's IDPARENT on App.PageHome, and Video hands the
 * VIDEO link to the platform's link opener.
 */
using LorveBex.Models;
using System;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public class PembinaanCPDSubViewCell : ViewCell
    {
        /// <summary>
        /// Created once in the constructor, then refreshed from the binding context in OnAppearing
        /// and in both click handlers.
        /// </summary>
        private Label lblTitle, lblDesc;
        private Button btnView, btnYoutube;

        private Image img;

        protected override void OnAppearing()
        {
            // This is a direct cast, so a BindingContext of another type throws
            // InvalidCastException, and a null one makes the next line throw
            // NullReferenceException.
            DataPembinaanAuto data = (DataPembinaanAuto)BindingContext;
            
            lblTitle.Text = data.TITLE;
            lblDesc.Text = data.DESC;

            // The Video button shows only when VIDEO holds a valid absolute link.
            Uri videoUri;
            if (!Uri.TryCreate(data.VIDEO, UriKind.Absolute, out videoUri))
                btnYoutube.IsVisible = false;
            else
                btnYoutube.IsVisible = true;

            // The icon is fixed and is the same for every item, whatever the item holds.
            img.Source = "attachment.png";

            base.OnAppearing();
        }

        public PembinaanCPDSubViewCell()
        {
            img = new Image()
            {
                WidthRequest = 32,
                HeightRequest = 32
            };

            lblTitle = new Label()
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };

            lblDesc = new Label()
            {
                TextColor = Color.Gray,
                FontSize = App.RatioTextSize
            };

            // Both buttons share their size, color and corner radius, so they stack as an even
            // pair in the right-hand column.
            btnView = new Button()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,

                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                TextColor = Color.White,
            };
            btnView.Clicked += BtnView_Clicked;

            btnYoutube = new Button()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,

                Text = "Video",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = App.RatioTextSize,
                TextColor = Color.White,

            };
            btnYoutube.Clicked += BtnYoutube_Clicked;

            // Three columns side by side: the icon, a text column that takes the spare width
            // through FillAndExpand, and the buttons held at the end and the top.
            StackLayout layout = new StackLayout()
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Children = 
                {
                    new StackLayout()
                    {
                        Children = {img}
                    },
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10, 0, 0, 0),
                        Children = { lblTitle, lblDesc},
                    },
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,

                        Children =
                        {
                            btnView,
                            btnYoutube
                        }
                    }
                }
            };

            // Assigning View makes this layout the cell's content, so it must be set before the
            // cell is shown.
            View = layout;
        }

        /// <summary>
        /// Uses as rather than a cast, so a null or wrong-type context does nothing. The labels are
        /// refreshed from the item before the page opens.
        /// </summary>
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            DataPembinaanAuto data = BindingContext as DataPembinaanAuto;

            if (data != null)
            {
                lblTitle.Text = data.TITLE;
                lblDesc.Text = data.DESC;

                if (data.FILE != null)
                {
                    // ADASUB 0 opens PembinaanCPDFileAuto, and any other value opens
                    // PembinaanCPDSubAuto. Both get IDPARENT, and the title is "Pembinaan - "
                    // followed by TITLE.
                    if (data.ADASUB == 0)
                    {
                        NavigationPage nav = new NavigationPage(new PembinaanCPDFileAuto(data.IDPARENT))
                        {
                            Title = "Pembinaan - " + data.TITLE,
                            BarTextColor = Color.White,
                        };

                        // The modal is pushed through App.PageHome's navigation, not through a
                        // page holding this cell, so App.PageHome must be set before a tap.
                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                    else
                    {
                        NavigationPage nav = new NavigationPage(new PembinaanCPDSubAuto(data.IDPARENT))
                        {
                            Title = "Pembinaan - " + data.TITLE,
                            BarTextColor = Color.White,
                        };

                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                }
                else
                {
                    // The same ADASUB choice as above, so a null FILE leads to the same pages.
                    if(data.ADASUB == 0)
                    {
                        NavigationPage nav = new NavigationPage(new PembinaanCPDFileAuto(data.IDPARENT))
                        {
                            Title = "Pembinaan - " + data.TITLE,
                            BarTextColor = Color.White,
                        };

                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                    else
                    {
                        NavigationPage nav = new NavigationPage(new PembinaanCPDSubAuto(data.IDPARENT))
                        {
                            Title = "Pembinaan - " + data.TITLE,
                            BarTextColor = Color.White,
                        };

                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                }

            }
        }

        /// <summary>
        /// Runs only when the Video button is visible, which OnAppearing allows only for an
        /// absolute VIDEO link.
        /// </summary>
        private void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            DataPembinaanAuto data = BindingContext as DataPembinaanAuto;

            if (data != null)
            {
                lblTitle.Text = data.TITLE;
                lblDesc.Text = data.DESC;
                // new Uri throws on a null or malformed VIDEO value; the button is hidden
                // whenever VIDEO is not a valid absolute link.
                Device.OpenUri(new Uri(data.VIDEO));
            }
        }
    }
}
