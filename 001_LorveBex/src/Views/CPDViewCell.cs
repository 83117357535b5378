/*
 * Renders one row for a DataPembinaanAuto item with its title, its description, a View button and
 * a Video button that shows only when VIDEO is set. View pushes a modal screen onto App.PageHome's
 * navigation, choosing between two pages by ADASUB and passing IDPARENT. Video hands the VIDEO
 * address to the platform. Controls are built once in the constructor and filled in OnAppearing.
 * Each click handler refreshes them from the current BindingContext before it acts.
 */
using LorveBex.Models;
using EAF.Utils;
using System;
using Xamarin.Forms;
using LorveBex.Utils;

namespace LorveBex.Views
{
    public class CPDViewCell : ViewCell
    {
        private Label lblTitle;
        private Label lblDesc;
        private Button btnView;
        private Button btnYoutube;
        private Image img;

        protected override void OnAppearing()
        {
            // Every bound item is expected to be a DataPembinaanAuto. This runs each time the cell
            // appears, so the Video button's visibility is worked out again for each item.
            DataPembinaanAuto data = (DataPembinaanAuto)BindingContext;

            lblTitle.Text = data.TITLE;
            lblDesc.Text = data.DESC;

            // Only a null VIDEO hides the button; any other value shows it, and BtnYoutube_Clicked
            // later parses that value as a Uri.
            if (data.VIDEO != null)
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

        public CPDViewCell()
        {

            img = new Image { WidthRequest = 32, HeightRequest = 32 };

            lblTitle = new Label { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblDesc = new Label { TextColor = Color.Gray, FontSize = App.RatioTextSize };

            btnView = new Button { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Text = "View", FontSize = App.RatioTextSize, BackgroundColor = Color.FromHex("#11C0EC"), BorderRadius = 4, HeightRequest = 42, TextColor = Color.White };
            btnView.Clicked += BtnView_Clicked;

            btnYoutube = new Button { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Text = "Video", BackgroundColor = Color.FromHex("#11C0EC"), BorderRadius = 4, HeightRequest = 42, FontSize = App.RatioTextSize, TextColor = Color.White };
            btnYoutube.Clicked += BtnYoutube_Clicked;

            // This uses the same three-column layout as CPDAwalViewCell, with the description
            // stacked under the title and both buttons side by side at the end.
            var v = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new StackLayout{
                        Children = {
                            img
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(10,0,0,0),
                        Orientation = StackOrientation.Vertical,
                        Children=
                        {
                            lblTitle,
                            lblDesc,
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Horizontal,
                        Children=
                        {
                            btnView,btnYoutube
                        }
                    }
                }
            };

            View = v;
        }

        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            // A null or differently typed context makes the tap do nothing. The labels are
            // rewritten first, so they show the item that is bound when the tap happens.
            var data = BindingContext as DataPembinaanAuto;

            if (data != null)
            {
                lblTitle.Text = data.TITLE;
                lblDesc.Text = data.DESC;

                // Both arms of this FILE check run the same code, so ADASUB alone picks the page.
                // A value of 0 opens PembinaanCPDFileAuto, and any other value opens
                // PembinaanCPDSubAuto; each gets IDPARENT.
                if (data.FILE != null)
                {
                    if (data.ADASUB == 0)
                    {
                        // The page is wrapped in its own NavigationPage with white bar text. A
                        // TITLE of "Modul A" gives the title "Pembinaan - Modul A". The push goes
                        // through App.PageHome's navigation rather than the page that hosts the
                        // list.
                        NavigationPage navigationPageSpesimenKatalogProduk = new NavigationPage(new PembinaanCPDFileAuto(data.IDPARENT));
                        navigationPageSpesimenKatalogProduk.Title = "Pembinaan - " + data.TITLE;
                        navigationPageSpesimenKatalogProduk.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navigationPageSpesimenKatalogProduk);
                    }
                    else
                    {
                        NavigationPage navigationPageSpesimenKatalogProduk = new NavigationPage(new PembinaanCPDSubAuto(data.IDPARENT));
                        navigationPageSpesimenKatalogProduk.Title = "Pembinaan - " + data.TITLE;
                        navigationPageSpesimenKatalogProduk.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navigationPageSpesimenKatalogProduk);
                    }
                }
                else
                {
                    if (data.ADASUB == 0)
                    {
                        NavigationPage navigationPageSpesimenKatalogProduk = new NavigationPage(new PembinaanCPDFileAuto(data.IDPARENT));
                        navigationPageSpesimenKatalogProduk.Title = "Pembinaan - " + data.TITLE;
                        navigationPageSpesimenKatalogProduk.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navigationPageSpesimenKatalogProduk);
                    }
                    else
                    {
                        NavigationPage navigationPageSpesimenKatalogProduk = new NavigationPage(new PembinaanCPDSubAuto(data.IDPARENT));
                        navigationPageSpesimenKatalogProduk.Title = "Pembinaan - " + data.TITLE;
                        navigationPageSpesimenKatalogProduk.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(navigationPageSpesimenKatalogProduk);
                    }
                }
            }
        }

        private void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            // The Uri constructor needs an absolute address, so a relative or malformed VIDEO
            // throws UriFormatException instead of opening anything. Device.OpenUri leaves the
            // choice of app to the platform.
            var data = BindingContext as DataPembinaanAuto;

            if (data != null)
            {
                lblTitle.Text = data.TITLE;
                lblDesc.Text = data.DESC;
                Device.OpenUri(new Uri(data.VIDEO));
            }
        }
    }
}
