/*
 * Builds one row for a DataPembinaanAuto item: an icon, the title and description, and View and
 * Video buttons. OnAppearing copies the bound item into the labels and shows Video only when the
 * item has a video address. View pushes a modal NavigationPage onto App.PageHome that opens either
 * PembinaanSertifikatSebelumFile or PembinaanSertifikatSub for the item's IDPARENT. Video hands
 * the item's VIDEO address to the platform.
 */
using System;
using Xamarin.Forms;
using LorveBex.Models;
using LorveBex.Utils;

namespace LorveBex.Views
{
	public class PembinaanSertifikatViewCell : ViewCell
    {
		/// <summary>
		/// Built once in the constructor and refilled from the bound item each time the cell
		/// appears.
		/// </summary>
		Label lblTitle, lblDesc;
		Button btnView, btnYoutube;
		Image img;

        protected override void OnAppearing()
        {
            // The binding context is cast directly, so the cell expects a DataPembinaanAuto item.
            DataPembinaanAuto data = (DataPembinaanAuto)this.BindingContext;
            lblTitle.Text = data.TITLE;
            lblDesc.Text = data.DESC;
            // The Video button shows only when the item has a non-empty VIDEO value.
            if (!string.IsNullOrEmpty(data.VIDEO))
            {
                btnYoutube.IsVisible = true;
            }
            else
            {
                btnYoutube.IsVisible = false;
            }
            // Every row shows the same attachment icon, whatever the item holds.
            img.Source = "attachment.png";

            base.OnAppearing();
        }

		public PembinaanSertifikatViewCell()
        {
            img = new Image { WidthRequest = 32, HeightRequest = 32 };
            lblTitle = new Label { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblDesc = new Label { TextColor = Color.Gray, FontSize = App.RatioTextSize };
            // Both buttons share colour, corner radius and height; only the text and click handler
            // differ.
            btnView = new Button { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Text = "View", FontSize = App.RatioTextSize, BackgroundColor = Color.FromHex("#11C0EC"), BorderRadius = 4, HeightRequest = 42, TextColor = Color.White };
            btnView.Clicked += BtnView_Clicked;
            btnYoutube = new Button { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Text = "Video", BackgroundColor = Color.FromHex("#11C0EC"), BorderRadius = 4, HeightRequest = 42, FontSize = App.RatioTextSize, TextColor = Color.White };
            btnYoutube.Clicked += BtnYoutube_Clicked;

            // Three columns side by side: the 32 by 32 icon, the text column that expands to take
            // the spare width, and the buttons pinned to the end and top.
            View = new StackLayout
            {
                Padding = 10,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout{ Children = { img } },
                    new StackLayout {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding =  new Thickness(10, 0, 0, 0),
                        Children ={lblTitle, lblDesc}
                    },
                    new StackLayout {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children ={ btnView, btnYoutube }
                    }
                }
            };
        }

        /// <summary>
        /// async void because it is an event handler; a cell has no Navigation of its own, so the
        /// new page is pushed modally from App.PageHome.
        /// </summary>
        async void BtnView_Clicked(object sender, EventArgs e)
        {
            DataPembinaanAuto m = this.BindingContext as DataPembinaanAuto;

            if (m != null)
            {
                // The labels are refreshed from the item before navigating.
                lblTitle.Text = m.TITLE;
                lblDesc.Text = m.DESC;
                // The destination depends only on ADASUB: whether FILE is null or not, ADASUB 0
                // opens PembinaanSertifikatSebelumFile and any other value opens
                // PembinaanSertifikatSub, both given IDPARENT. For example, an item with ADASUB 2
                // and a FILE value opens PembinaanSertifikatSub.
                if (m.FILE != null)
                {
                    if (m.ADASUB == 0)
                    {
                        NavigationPage nav = new NavigationPage(new PembinaanSertifikatSebelumFile(m.IDPARENT));
                        // The wrapper's title is "Pembinaan - " plus the item title, with white
                        // bar text.
                        nav.Title = "Pembinaan - " + m.TITLE;
                        nav.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                    else
                    {
                        NavigationPage nav = new NavigationPage(new PembinaanSertifikatSub(m.IDPARENT));
                        nav.Title = "Pembinaan - " + m.TITLE;
                        nav.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                }
                else
                {
                    if (m.ADASUB == 0)
                    {
                        NavigationPage nav = new NavigationPage(new PembinaanSertifikatSebelumFile(m.IDPARENT));
                        nav.Title = "Pembinaan - " + m.TITLE;
                        nav.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                    else
                    {
                        NavigationPage nav = new NavigationPage(new PembinaanSertifikatSub(m.IDPARENT));
                        nav.Title = "Pembinaan - " + m.TITLE;
                        nav.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                }
            }
        }

        /// <summary>
        /// Hands the VIDEO address to the platform to open. A null or malformed VIDEO makes the Uri
        /// constructor throw, and the button is hidden only when VIDEO is null or empty.
        /// </summary>
        void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            DataPembinaanAuto m = this.BindingContext as DataPembinaanAuto;

            if (m != null)
            {
                lblTitle.Text = m.TITLE;
                lblDesc.Text = m.DESC;
                // Device.OpenUri lets the platform choose the app that handles the address.
                Device.OpenUri(new Uri(m.VIDEO));
            }
        }
	}
}
