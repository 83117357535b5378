/*
 * A list row built in code with four parts in one horizontal line: an icon, a title and
 * description column, a hidden image, and a View button. OnAppearing copies the title and
 * description from the bound DataBns. A click on View pushes a modal NavigationPage on
 * App.PageHome, chosen by TIPE: Bonus for BNS, FormAwalCS for BK_POT.
 */
using System;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public class ListBns : ViewCell
    {
        /// <summary>
        /// Held as fields because OnAppearing and the click handler both set them after
        /// construction.
        /// </summary>
        private Image img;
        private Label lblJudul;
        private Label lblDeskripsi;
        private Button btnView;
        private Image ImgExc;

        protected override void OnAppearing()
        {
            // Values are copied into the labels when the cell appears rather than bound, so later
            // changes to the DataBns are not shown until it appears again.
            var list = this.BindingContext as DataBns;
            if (list != null)
            {
                lblJudul.Text = list.JUDUL;
                lblDeskripsi.Text = list.KETERANGAN;

                // Both known types use the same icon; any other TIPE leaves the image source
                // unchanged.
                switch (list.TIPE)
                {
                    case TipeBns.BNS:
                        img.Source = "attachment.png";
                        break;
                    case TipeBns.BK_POT:
                        img.Source = "attachment.png";
                        break;
                    default:
                        break;
                }
            }
            base.OnAppearing();
        }

        public ListBns()
        {
            img = new Image() { WidthRequest = 32, HeightRequest = 32 };
            lblJudul = new Label() { TextColor = Color.Black,FontSize = App.RatioTextSize };
            lblDeskripsi = new Label() { TextColor = Color.Gray, FontSize = App.RatioTextSize };

            // HeightRequest is 2*21, which is 42 units; the font follows App.RatioTextSize like
            // the labels.
            btnView = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "View",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 2*21,
                FontSize = App.RatioTextSize
            };
            btnView.Clicked += BtnView_Clicked;

            ImgExc = new Image
            {
                Source = "aaji_ex.png",
                IsVisible = false
            };

            // Padding of 10 on every side. The text column expands to fill the space, which pushes
            // the image column and the button column to the end.
            var rootStack = new StackLayout();
            rootStack.Padding = new Thickness(10);
            rootStack.Orientation = StackOrientation.Horizontal;
            rootStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            rootStack.VerticalOptions = LayoutOptions.FillAndExpand;
            rootStack.Children.Add(new StackLayout
            {
                Children = {
                   img
                }
            });
            rootStack.Children.Add(new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Padding = new Thickness(10, 0, 0, 0),
				Children = { lblJudul, lblDeskripsi}
			});

            rootStack.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Children = { ImgExc }
            });

            rootStack.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Children = { btnView}
            });

            View = rootStack;
        }

		/// <summary>
		/// Reads the binding context again at click time and pushes onto App.PageHome's navigation,
		/// not the navigation of the page that holds the list.
		/// </summary>
		async void BtnView_Clicked(object sender, EventArgs e)
		{
			var list = this.BindingContext as DataBns;
            if (list != null)
            {
                lblJudul.Text = list.JUDUL;
                lblDeskripsi.Text = list.KETERANGAN;

                switch (list.TIPE)
                {
                    case TipeBns.BNS:
                        // Wrapping the page in a NavigationPage gives it its own bar. For the
                        // first FormBonusMaster entry the title becomes "Income Statement - Income
                        // Statement".
                        Xamarin.Forms.NavigationPage nav_berita = new Xamarin.Forms.NavigationPage(new Views.Bonus());
                        nav_berita.Title = "Income Statement - " + list.JUDUL;
                        nav_berita.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav_berita, true);
                        break;
                    case TipeBns.BK_POT:
                        // For the second entry the title becomes "Customer Service - Bukti Potong
                        // Pajak (Pph 21)".
                        Xamarin.Forms.NavigationPage nav_berita2 = new Xamarin.Forms.NavigationPage(new Views.FormAwalCS());
                        nav_berita2.Title = "Customer Service - " + list.JUDUL;
                        nav_berita2.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav_berita2, true);
                        break;
                    // Any other type does nothing on click.
                    default:
                        break;
                }
            }
		}
    }
}
