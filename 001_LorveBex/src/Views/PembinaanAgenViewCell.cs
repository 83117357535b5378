/*
 * Builds one list row for a DataPembinaanAuto item: an icon, a title and description column, and
 * two stacked buttons. OnAppearing reads the binding context to fill the labels and decide which
 * buttons show and how they are captioned. The View button routes by item. Items with FILE, and
 * items whose title matches none of the fixed simulation titles, open a file page or a sub-list
 * page chosen by ADASUB and keyed by IDPARENT. The fixed titles open their simulation forms. Every
 * page is pushed modally on the home page's navigation. The other button opens the item's VIDEO
 * link.
 */
using System;
using Xamarin.Forms;
using LorveBex.Utils;
using EAF.Utils;
using Xamarin.Forms.Xaml;
using LorveBex.Utils.Tables;
using static EAF.Utils.HttpRequest;
using System.Net.Http.Headers;

using LorveBex.Models;

namespace LorveBex.Views
{
    public class PembinaanAgenViewCell : ViewCell
    {
        private Label lblTitle;
        private Label lblDesc;
        private Button btnView;
        private Button btnYoutube;
        private Image img;

        protected override void OnAppearing()
        {
            // This is a direct cast, so it expects the binding context to be a DataPembinaanAuto.
            // The click handlers use as and check for null instead.
            DataPembinaanAuto data = (DataPembinaanAuto)this.BindingContext;
            lblTitle.Text = data.TITLE;
            lblDesc.Text = data.DESC;

            // The second button is shown only when VIDEO is not null.
            if (data.VIDEO == null)
            {
                btnYoutube.IsVisible = false;
            }
            else
            {
                btnYoutube.IsVisible = true;
            }

            // For the e-learning item, matched case-insensitively, View is hidden and the second
            // button takes the View caption. That button then stands alone but still opens VIDEO.
            if (data.TITLE.ToLower() == "e-learning")
            {
                btnView.IsVisible = false;
                btnYoutube.Text = "View";
            }
            else
            {
                btnView.IsVisible = true;
                btnYoutube.Text = "Video";
            }

            // Every row uses the same attachment icon, whatever the item.
            img.Source = "attachment.png";

            base.OnAppearing();
        }

        public PembinaanAgenViewCell()
        {
            img = new Xamarin.Forms.Image()
            {
                WidthRequest = 32,
                HeightRequest = 32
            };
            
            lblTitle = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,

            };

            lblDesc = new Label
            {
                TextColor = Color.Gray,
                FontSize = App.RatioTextSize
            };



            // Both buttons share colour, corner radius, height and font size, so they stack as a
            // matching pair in the right-hand column.
            btnView = new Button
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


            btnYoutube = new Button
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


            // Three columns side by side: the icon, a text column that takes the spare width, and
            // the buttons pinned to the end.
            StackLayout layout = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            layout.Children.Add(new StackLayout { Children = { img } });

            layout.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 0, 0, 0),
                Orientation = StackOrientation.Vertical,
                Children = { lblTitle, lblDesc }
            });

            layout.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Children = { btnView, btnYoutube }
            });

            // Assigning View makes the layout the cell's content. OnAppearing fills the controls
            // later.
            View = layout;
        }




        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            // as yields null for any other binding context, and the handler then does nothing.
            DataPembinaanAuto data = this.BindingContext as DataPembinaanAuto;

            if (data != null)
            {

                // The labels are refreshed from the data before navigating.
                lblTitle.Text = data.TITLE;
                lblDesc.Text = data.DESC;
                // With FILE set, the title is not checked. ADASUB 0 opens the file page and any
                // other value opens the sub-list page, both keyed by IDPARENT.
                if (data.FILE != null)
                {
                    if (data.ADASUB == 0)
                    {
                        // Each pushed page is wrapped in a NavigationPage titled "Pembinaan - "
                        // plus the item title, with white bar text.
                        NavigationPage page = new NavigationPage(new PembinaanAgenFileAuto(data.IDPARENT));
                        page.Title = "Pembinaan - " + data.TITLE;
                        page.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page);
                    }
                    else
                    {
                        NavigationPage page = new NavigationPage(new PembinaanAgenSubAuto(data.IDPARENT));
                        page.Title = "Pembinaan - " + data.TITLE;
                        page.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page);
                    }
                }
                else
                {
                    // Titles are compared exactly and case-sensitively. A title that differs in
                    // any character falls through to the ADASUB branches at the end.
                    if (data.TITLE == "Simulasi Manfaat GalriDor Pro")
                    {
                        FormSimulasiIlustrasi test = new FormSimulasiIlustrasi();
                        NavigationPage page = new NavigationPage(test);
                        page.Title = "Pembinaan - " + data.TITLE;
                        page.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page);
                    }
                    else if (data.TITLE == "Simulasi Manfaat Gain Protection")
                    {
                        NavigationPage page = new NavigationPage(new FormSimulasiIlustrasiGain());
                        page.Title = "Pembinaan - " + data.TITLE;
                        page.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page);       
                    }
                    else if (data.TITLE == "Simulasi Manfaat RensaZo")
                    {
                        HttpRequest User = new HttpRequest();
                        // The flag is fetched again on every tap rather than cached.
                        Object objMobisstorServices = await User.RequestJSONObject(RESTServices.User, METHOD.GET, "ParameterRensazo", string.Format("Param={0}", "1"), typeof(string));
                        string ParamRensazo = objMobisstorServices as string;
                        // Only the exact string "0" shows the notice. A null or non-string result
                        // counts as enabled and opens the form.
                        if (ParamRensazo == "0")
                        {
                            await App.PageHome.DisplayAlert("Coming Soon", "Coming Soon", "Ok");
                        }
                        else
                        {
                            NavigationPage page = new NavigationPage(new FormSimulasiIlustrasiRensaZo());
                            page.Title = "Pembinaan - " + data.TITLE;
                            page.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(page);
                        } 
                    }
                    else if (data.TITLE == "Simulasi Manfaat Asuransi Istikmal")
                    {
                        NavigationPage page = new NavigationPage(new FormSimulasiIlustrasiIstikmal());
                        page.Title = "Pembinaan - " + data.TITLE;
                        page.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page);
                    }
                    else if (data.TITLE == "Simulasi Manfaat Asuransi Proteksi 8")
                    {
                        NavigationPage page = new NavigationPage(new FormSimulasiIlustrasiProteksiDelapan());
                        page.Title = "Pembinaan - " + data.TITLE;
                        page.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page);
                    }
                    else if (data.ADASUB == 0)
                    {
                        NavigationPage page = new NavigationPage(new PembinaanAgenFileAuto(data.IDPARENT));
                        page.Title = "Pembinaan - " + data.TITLE;
                        page.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page);
                    }
                    else
                    {
                        NavigationPage page = new NavigationPage(new PembinaanAgenSubAuto(data.IDPARENT));
                        page.Title = "Pembinaan - " + data.TITLE;
                        page.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page);
                    }

                }
               
            }
        }

       
        /// <summary>
        /// Shows the item's title and description again, then hands VIDEO to the platform's URI
        /// handler.
        /// </summary>
        private void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            DataPembinaanAuto data = this.BindingContext as DataPembinaanAuto;

            if (data != null)
            {
                lblTitle.Text = data.TITLE;
                lblDesc.Text = data.DESC;
                // VIDEO is used as an absolute URI. It is opened only when it parses as one,
                // and the button is hidden only for null.
                Uri videoUri;
                // A null or relative VIDEO, for example "watch?v=x", fails TryCreate, and the tap
                // then does nothing.
                if (Uri.TryCreate(data.VIDEO, UriKind.Absolute, out videoUri))
                {
                    Device.OpenUri(videoUri);
                }

            }
        }

    }
}
