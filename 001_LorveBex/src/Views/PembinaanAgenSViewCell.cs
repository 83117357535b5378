using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using LorveBex.Models;

namespace LorveBex.Views
{
    /// <summary>
    /// List cell that shows one DataPembinaanAuto item as an icon, a title and description, and
    /// View and Video buttons; the controls are built once in the constructor and filled from the
    /// BindingContext when the cell appears.
    /// </summary>
    public class PembinaanAgenSViewCell : ViewCell
    {
        Label lblTitle;
        Label lblDesc;
        Button btnView;
        Button btnYoutube;
        Image img;

        /// <summary>
        /// Copies the bound item's TITLE and DESC into the labels and shows the Video button only
        /// when VIDEO is non-null, so a recycled cell picks up its current item's values.
        /// </summary>
        protected override void OnAppearing()
        {
            // The hard cast requires BindingContext to be a DataPembinaanAuto when the cell
            // appears.
            DataPembinaanAuto item = (DataPembinaanAuto)this.BindingContext;
            lblTitle.Text = item.TITLE;
            lblDesc.Text = item.DESC;
            if (item.VIDEO != null)
            {
                btnYoutube.IsVisible = true;
            }
            else
            {
                btnYoutube.IsVisible = false;
            }
            // Every row gets the same fixed attachment icon, whatever the item holds.
            img.Source = ("attachment.png");
            base.OnAppearing();
        }
        /// <summary>
        /// All controls and the layout are created here, before any BindingContext is set, so
        /// OnAppearing and the click handlers can rely on the fields being non-null.
        /// </summary>
        public PembinaanAgenSViewCell()
        {
            img = new Image { WidthRequest = 32, HeightRequest = 32 };
            lblTitle = new Label { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblDesc = new Label { TextColor = Color.Gray, FontSize = App.RatioTextSize };
            btnView = new Button { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Text = "View", FontSize = App.RatioTextSize, BackgroundColor = Color.FromHex("#11C0EC"), BorderRadius = 4, HeightRequest= 42, TextColor = Color.White };
            btnView.Clicked += BtnView_Clicked;
            btnYoutube = new Button { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Text = "Video", BackgroundColor = Color.FromHex("#11C0EC"), BorderRadius = 4, HeightRequest = 42, FontSize = App.RatioTextSize, TextColor = Color.White };
            btnYoutube.Clicked += BtnYoutube_Clicked;
            // One horizontal row: a fixed-size icon column, a text column that fills and expands
            // to take the spare width, and a button column pinned to the right end and top.
            var mainStackLayout = new StackLayout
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
                        new StackLayout{
                                Padding = new Thickness(10,0 , 0, 0),
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Orientation = StackOrientation.Vertical,
                                Children = {
                                    lblTitle,
                                    lblDesc
                                }
                            },
                        new StackLayout{
                                Children = {
                                        btnView,
                                        btnYoutube
                                    },
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.Start,
                                Orientation = StackOrientation.Vertical
                            }
                    }
            };
            View = mainStackLayout;
        }

        /// <summary>
        /// Opens the same LoyaltyProgramDetail page for every row, because it never reads the bound
        /// item, wrapped in a NavigationPage and pushed modally with animation on the home page's
        /// navigation stack.
        /// </summary>
        async void BtnView_Clicked(object sender, EventArgs e)
        {
            var agenPageDetails = new NavigationPage(new LoyaltyProgramDetail()) { Title = "Loyalty Program", BarTextColor = Color.White };
            await App.PageHome.Navigation.PushModalAsync(agenPageDetails, true);
        }

        /// <summary>
        /// Unlike OnAppearing, it uses an as-cast with a null check, so a click with no
        /// DataPembinaanAuto bound does nothing.
        /// </summary>
        void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            DataPembinaanAuto item = this.BindingContext as DataPembinaanAuto;
            if (item != null)
            {
                lblTitle.Text = item.TITLE;
                lblDesc.Text = item.DESC;
                // Hands the item's VIDEO string to the device as a Uri, so the platform picks the
                // app or browser that opens it.
                Device.OpenUri(new Uri(item.VIDEO));
            }
        }
    }
}
