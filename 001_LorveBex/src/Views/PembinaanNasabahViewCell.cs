/*
 * Renders one row of the automatic coaching list for a DataPembinaanAuto item: an icon, TITLE and
 * DESC, and up to two buttons. OnAppearing fills the controls and decides which buttons to show.
 * The View button pushes a modal page keyed by IDPARENT, with ADASUB choosing the page. The other
 * button opens VIDEO as an absolute Uri. Both handlers read BindingContext at click time and
 * ignore a context of another type.
 */
using System;
using Xamarin.Forms;
using LorveBex.Models;
using LorveBex.Utils.Tables;
using EAF.Utils;

namespace LorveBex.Views
{
    public class PembinaanNasabahViewCell : ViewCell
    {
        Label lblTitle, lblDesc;
        Button btnView, btnYoutube;
        Image img;

        protected override void OnAppearing()
        {
            // Unlike the as-casts in the handlers, this is a direct cast. The binding context must
            // therefore be a DataPembinaanAuto here, and TITLE must be non-null for the ToLower
            // check below.
            var dataSource = (DataPembinaanAuto)this.BindingContext;
            lblTitle.Text = dataSource.TITLE;
            lblDesc.Text = dataSource.DESC;
            // Any non-null VIDEO, even an empty or malformed one, makes the video button visible;
            // BtnYoutube_Clicked later ignores values that don't parse.
            if (dataSource.VIDEO != null)
            {
                btnYoutube.IsVisible = true;
            }
            else
            {
                btnYoutube.IsVisible = false;

            }
            // For an item titled e-learning in any letter case, the View button is hidden and the
            // video button is relabelled View, so the one remaining button opens VIDEO. Both
            // branches set both properties, so the buttons always follow the current item's title.
            if (dataSource.TITLE.ToLower() == "e-learning")
            {
                btnView.IsVisible = false;
                btnYoutube.Text = "View";
            }
            else
            {
                btnView.IsVisible = true;
                btnYoutube.Text = "Video";
            }
            // Every row gets the same icon, whatever the item.
            img.Source = "attachment.png";

            base.OnAppearing();
        }

        /// <summary>
        /// The controls and layout match ListPembinaanNasabah's, with white button text added. The
        /// click handlers are wired once here.
        /// </summary>
        public PembinaanNasabahViewCell()
        {
            img = new Image()
            {
                WidthRequest = 32,
                HeightRequest = 32,
            };
            lblTitle = new Label() {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };
            lblDesc = new Label()
            {
                TextColor = Color.Gray,
                FontSize = App.RatioTextSize
            };
            btnView = new Button()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                TextColor = Color.White
                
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
                TextColor = Color.White
            };
            btnYoutube.Clicked += BtnYoutube_Clicked;

            StackLayout layout = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Children = {
                    new StackLayout
                    {
                        Children = {
                            img,
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(10, 0, 0, 0),
                        Children = {
                            lblTitle,
                            lblDesc
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Horizontal,
                        Children = {
                            btnView,
                            btnYoutube,
                        }
                    }
                }
            };
            View = layout;
        }

        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            DataPembinaanAuto context = this.BindingContext as DataPembinaanAuto;
            if (context != null)
            {
                lblTitle.Text = context.TITLE;
                lblDesc.Text = context.DESC;
                // Both FILE branches do the same thing, so the page shown depends only on ADASUB:
                // 0 opens PembinaanNasabahFileAuto, and any other value opens
                // PembinaanNasabahSubAuto. Each page is built from IDPARENT.
                if (context.FILE != null)
                {
                    if (context.ADASUB == 0)
                    {
                        // Each pushed page is wrapped in a NavigationPage titled "Pembinaan - "
                        // plus TITLE, with white bar text, and shown modally over App.PageHome.
                        var subRead = new NavigationPage(new PembinaanNasabahFileAuto(context.IDPARENT));
                        subRead.Title = "Pembinaan - " + context.TITLE;
                        subRead.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(subRead, true);

                    }
                    else
                    {
                        var empDetail = new NavigationPage(new PembinaanNasabahSubAuto(context.IDPARENT));
                        empDetail.Title = "Pembinaan - " + context.TITLE;
                        empDetail.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(empDetail, true);
                    }
                }
                else
                {
                    if (context.ADASUB == 0)
                    {
                        var subRead = new NavigationPage(new PembinaanNasabahFileAuto(context.IDPARENT));
                        subRead.Title = "Pembinaan - " + context.TITLE;
                        subRead.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(subRead, true);

                    }
                    else
                    {
                        var empDetail = new NavigationPage(new PembinaanNasabahSubAuto(context.IDPARENT));
                        empDetail.Title = "Pembinaan - " + context.TITLE;
                        empDetail.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(empDetail, true);

                    }
                }
                
            }
        }

        /// <summary>
        /// The Uri is built from VIDEO; a malformed or relative value opens nothing.
        /// </summary>
        private void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            DataPembinaanAuto context = this.BindingContext as DataPembinaanAuto;
            if (context != null)
            {
                lblTitle.Text = context.TITLE;
                lblDesc.Text = context.DESC;
                System.Uri uri;
                if (System.Uri.TryCreate(context.VIDEO, UriKind.Absolute, out uri))
                {
                    Device.OpenUri(uri);
                }
            }
        }
    }
}
