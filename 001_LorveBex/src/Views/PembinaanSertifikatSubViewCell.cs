/*
 * Builds one list row for a DataPembinaanAuto item, showing an icon, its title and description, a
 * View button and a Video button. Each time the row appears it refills the labels and shows the
 * Video button only when VIDEO is set. View opens a modal page through the home page's navigation
 * for IDPARENT: PembinaanSertifikatSebelumFile when ADASUB is 0, otherwise PembinaanSertifikatSub.
 * Video hands an absolute VIDEO address to the platform to open.
 */
using System;

using Xamarin.Forms;
using LorveBex.Models;

namespace LorveBex.Views
{
    public class PembinaanSertifikatSubViewCell : ViewCell
    {
        private Label lblTitle, lblDesc;
        private Button btnView, btnYoutube;
        private Image img;

        protected override void OnAppearing()
        {
            // The cast throws if the row is bound to anything other than a DataPembinaanAuto.
            // Labels are set here instead of through bindings, so a recycled row shows the current
            // item's text.
            DataPembinaanAuto item = (DataPembinaanAuto)BindingContext;
            lblTitle.Text = item.TITLE;
            lblDesc.Text = item.DESC;
            // Visibility is set in both directions so a reused row does not keep the button state
            // of an earlier item.
            if (item.VIDEO != null)
            {
                btnYoutube.IsVisible = true;
            }
            else
            {
                btnYoutube.IsVisible = false;
            }

            img.Source = "attachment.png";
            base.OnAppearing();
        }

        public PembinaanSertifikatSubViewCell()
        {

            // Controls are created once per cell and kept in fields so OnAppearing and both click
            // handlers can update them.
            img = new Image() { WidthRequest = 32, HeightRequest = 32 };
            lblTitle = new Label { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblDesc = new Label { TextColor = Color.Gray, FontSize = App.RatioTextSize };
            btnView = new Button { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Text = "View", FontSize = App.RatioTextSize, BackgroundColor = Color.FromHex("#11C0EC"), BorderRadius = 4, HeightRequest = 42, TextColor = Color.White };
            btnView.Clicked += BtnView_Clicked;
            btnYoutube = new Button { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Text = "Video", BackgroundColor = Color.FromHex("#11C0EC"), BorderRadius = 4, HeightRequest = 42, FontSize = App.RatioTextSize, TextColor = Color.White };
            btnYoutube.Clicked += BtnYoutube_Clicked;
            var grid = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout{
                        Children = { img }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10, 0, 0, 0),
                        Children = { lblTitle, lblDesc},
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children = { btnView, btnYoutube },
                    
                    }
                }
            };
            View = grid;
        }

        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            // The 'as' cast means a click on a row bound to anything else does nothing.
            DataPembinaanAuto item = BindingContext as DataPembinaanAuto;
            if (item != null)
            {
                // The labels are refreshed from the item before the new page is pushed.
                lblTitle.Text = item.TITLE;
                lblDesc.Text = item.DESC;
                // Both FILE branches choose the page the same way, so only ADASUB decides the
                // destination. For example, ADASUB 0 opens the certificate list for IDPARENT, and
                // a value such as 1 opens the sub-item page.
                if (item.FILE != null)
                {
                    if (item.ADASUB == 0)
                    {
                        // The modal's title joins a fixed prefix with the item title, and its bar
                        // text is white.
                        NavigationPage navPage = new NavigationPage(new PembinaanSertifikatSebelumFile(item.IDPARENT));
                        navPage.Title = "Pembinaan - " + item.TITLE;
                        navPage.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navPage, true);
                    }
                    else
                    {
                        NavigationPage navPage = new NavigationPage(new PembinaanSertifikatSub(item.IDPARENT));
                        navPage.Title = "Pembinaan - " + item.TITLE;
                        navPage.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navPage, true);
                    }
                }
                else
                {
                    if (item.ADASUB == 0)
                    {
                        NavigationPage navPage = new NavigationPage(new PembinaanSertifikatSebelumFile(item.IDPARENT));
                        navPage.Title = "Pembinaan - " + item.TITLE;
                        navPage.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navPage, true);
                    }
                    else
                    {
                        NavigationPage navPage = new NavigationPage(new PembinaanSertifikatSub(item.IDPARENT));
                        navPage.Title = "Pembinaan - " + item.TITLE;
                        navPage.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navPage, true);
                    }
                }
            }
        }
        /// <summary>
        /// Any non-null VIDEO makes the button visible, but a relative or malformed value is
        /// ignored and nothing is opened.
        /// </summary>
        private void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            // As with View, a row not bound to a DataPembinaanAuto makes the click a no-op.
            DataPembinaanAuto item = BindingContext as DataPembinaanAuto;
            if (item != null)
            {
                lblTitle.Text = item.TITLE;
                lblDesc.Text = item.DESC;
                Uri videoUri;
                if (Uri.TryCreate(item.VIDEO, UriKind.Absolute, out videoUri))
                {
                    // Device.OpenUri passes the address to the platform, which chooses the app
                    // that opens it.
                    Device.OpenUri(videoUri);
                }
            }
        }
    }
}
