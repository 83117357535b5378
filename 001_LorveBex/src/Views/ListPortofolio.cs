/*
 * Builds one list row for a portfolio menu entry, with an icon, a title, a description and a View
 * button. The row reads a DataPortofolio from its BindingContext when it appears and again when
 * the button is pressed. The entry's TIPE decides which detail page the button opens, as a modal
 * on App.PageHome's navigation stack.
 */
using System;
using LorveBex.Controls;
using LorveBex.Views;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public class ListPortofolio : ViewCell
    {
        /// <summary>
        /// The controls are created once in the constructor and refilled from BindingContext, so
        /// the same cell can show whichever item it is given when it appears.
        /// </summary>
        Image img;
        Label lblJudul;
        Label lblDeskripsi;
        Button btnView;

        /// <summary>
        /// The labels are filled in code, not through bindings. A BindingContext that is not a
        /// DataPortofolio leaves them as they were. All four TIPE values map to the same icon, and
        /// any other value leaves the image unchanged.
        /// </summary>
        protected override void OnAppearing()
        {
            var item = this.BindingContext as DataPortofolio;
            if (item != null)
            {
                lblJudul.Text = item.JUDUL;
                lblDeskripsi.Text = item.KETERANGAN;
                switch (item.TIPE)
                {
                    case TipePortofolio.SALDO: img.Source = "attachment.png"; break;
                    case TipePortofolio.TRANSAKSI: img.Source = "attachment.png"; break;
                    case TipePortofolio.PREMI: img.Source = "attachment.png";  break;
                    case TipePortofolio.PREMIOWN: img.Source = "attachment.png"; break;
                }
            }
            base.OnAppearing();
        }

        public ListPortofolio()
        {
            img = new Image { WidthRequest = 32, HeightRequest = 32 };
            lblJudul = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };
            lblDeskripsi = new Label
            {
                TextColor = Color.Gray,
                FontSize = App.RatioTextSize
            };
            btnView = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "View",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = App.RatioTextSize,
                TextColor = Color.White
            };
            btnView.Clicked += BtnView_Clicked;
            // Three horizontal groups: the icon, then title and description side by side filling
            // the remaining width, then the button placed at the end.
            var cell = new StackLayout
            {
                Padding = 10,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                  new StackLayout{ Children ={ img } },
                    new StackLayout{ Orientation= StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(10,0,0,0), Children= { lblJudul, lblDeskripsi } },
                    new StackLayout{ HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Orientation=StackOrientation.Horizontal, Children = { btnView } }
                }
            };
            View = cell;
        }

        /// <summary>
        /// Sets the labels again from the current item, then wraps the target page in a
        /// NavigationPage with a title and white bar text and pushes it modally with animation. The
        /// push goes through App.PageHome's navigation, and FormNAB closes itself with
        /// PopModalAsync. A TIPE outside the four cases does nothing.
        /// </summary>
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            var item = this.BindingContext as DataPortofolio;
            if (item != null)
            {
                lblJudul.Text = item.JUDUL;
                lblDeskripsi.Text = item.KETERANGAN;
                switch (item.TIPE)
                {
                    case TipePortofolio.SALDO:
                        {
                            // FormNAB's constructor starts its policy lookup at once, so its
                            // loading dialog appears while the page is being built.
                            var navigationPage = new NavigationPage(new FormNAB());
                            navigationPage.Title = "Nilai Aktiva Bersih (NAB) ";
                            navigationPage.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(navigationPage, true);
                            break;
                        }
                    case TipePortofolio.TRANSAKSI:
                        {
                            var navigationPage = new NavigationPage(new FormHistoryTransaksi());
                            navigationPage.Title = "History Transaksi";
                            navigationPage.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(navigationPage, true);
                            break;
                        }
                    case TipePortofolio.PREMI:
                        {
                            var navigationPage = new NavigationPage(new FormHistoryPremiNew());
                            navigationPage.Title = "History Pembayaran Premi";
                            navigationPage.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(navigationPage, true);
                            break;
                        }
                    case TipePortofolio.PREMIOWN:
                        {
                            var navigationPage = new NavigationPage(new FormHistoryPremiOwnNew());
                            navigationPage.Title = "History Pembayaran Premi";
                            navigationPage.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(navigationPage, true);
                            break;
                        }
                }
            }
        }
    }
}
