/*
 * Renders one voucher row in a list: an image, three text lines, and a button whose text, colors
 * and enabled state follow the voucher's IS_USED value. The constructor builds the layout once,
 * and OnAppearing fills it from the bound DataVoucher and downloads the title image through
 * GetStreamFromUrl. Tapping the button opens DetailRoyaltyProgram as a modal page pushed from
 * App.PageHome. It hands that page the voucher's body HTML, policy number, code and IS_USED.
 */
using System;

using Xamarin.Forms;
using System.IO;
using System.Threading.Tasks;
using LorveBex.Models;
using System.Net.Http;

namespace LorveBex.Views
{
    public class RoyaltyProgramViewCell : ViewCell
    {
        #region Fields

        /// <summary>
        /// Created in the constructor, then filled from BindingContext in OnAppearing and again on
        /// each button click.
        /// </summary>
        Label lblTitle;
        Label lblNoPolis;
        Label lblExpDate;
        Button btnView;
        Image img;
        #endregion

        #region Constructor

        protected override async void OnAppearing()
        {
            // Direct cast, so BindingContext must be a DataVoucher by the time the cell appears or
            // the cast throws.
            var item = (DataVoucher)BindingContext;
            lblTitle.Text = item.TITLE;
            lblNoPolis.Text = "No Polis : " + item.NOPOLIS;
            lblExpDate.Text = "Masa Berlaku : " + item.EXPIREDDATE;

            // IS_USED 0 counts as usable, 1 as used, and 2 or any other value as expired. The last
            // two gray out the labels and put a half-transparent black background behind the
            // image.
            if (item.IS_USED == 0)
            {
                btnView.IsEnabled = true;
                btnView.Text = "Gunakan";
                btnView.BackgroundColor = Color.FromHex("#11C0EC");
            }
            else if (item.IS_USED == 1)
            {
                btnView.Text = "Sudah Digunakan";
                btnView.TextColor = Color.Black;
                btnView.BackgroundColor = Color.FromHex("#bcbcbc");
                lblTitle.TextColor = Color.Gray;
                lblNoPolis.TextColor = Color.Gray;
                lblExpDate.TextColor = Color.Gray;
                img.BackgroundColor = new Color(0, 0, 0, 0.5);
            }
            else
            {
                btnView.IsEnabled = false;
                btnView.Text = "Kedaluwarsa";
                btnView.TextColor = Color.Black;
                btnView.BackgroundColor = Color.FromHex("#bcbcbc");
                lblTitle.TextColor = Color.Gray;
                lblNoPolis.TextColor = Color.Gray;
                lblExpDate.TextColor = Color.Gray;
                img.BackgroundColor = new Color(0, 0, 0, 0.5);
            }

            Stream imageData = null;

            // Awaited before base.OnAppearing, so the texts set above appear first and the image
            // follows the download. A null stream from a failed or too-short url leaves no image
            // data.
            var stream = await GetStreamFromUrl(item.IMGTITLE);
            imageData = stream;
            img.Source = ImageSource.FromStream(() =>
            {
                return imageData;
            });

            base.OnAppearing();
        }

        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;
          
            // A url that is null or shorter than five characters gives null. A url
            // starting with "https" uses App.hdl as the handler, and anything else uses a default
            // HttpClient.
            if (url == null || url.Length < 5)
            {
                return imageData;
            }
            if (url.Substring(0, 5) == "https")
            {
                // Sends the handlerssl message just before the client is built on App.hdl.
                MessagingCenter.Send<object>(this, "handlerssl");
                using (var wc = new HttpClient(App.hdl))
                {
                    // The GET only checks for status 200, and the bytes come from a second request
                    // through GetByteArrayAsync. Any other status, such as 404, returns null.
                    var res = await wc.GetAsync(url);
                    if ((int)res.StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (var wc = new HttpClient())
                {
                    var res = await wc.GetAsync(url);
                    if ((int)res.StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }

            return imageData;
        }


        /// <summary>
        /// Lays out a horizontal row with three parts. The image comes first, then a text column
        /// that takes the spare width with a 10-unit left pad, then the button pinned to the end
        /// and top. Text sizes scale from App.RatioTextSize, with the title at 1.5 times, so a
        /// ratio of 10 gives a 15-point title.
        /// </summary>
        public RoyaltyProgramViewCell()
        {
            img = new Image();
            lblTitle = new Label()
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize * 1.5
            };
            lblNoPolis = new Label()
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };
            lblExpDate = new Label()
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };
            btnView = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 84,
                TextColor = Color.White,

            };
            // Wired once here, and the handler reads BindingContext at click time, so it acts on
            // whatever voucher is bound then.
            btnView.Clicked += BtnView_Clicked;

            var gridLayout = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    #region Image

                    new StackLayout
                    {
                        Children =
                        {
                            img
                        }
                    },
                   #endregion

                    new StackLayout
                    {
                         HorizontalOptions = LayoutOptions.FillAndExpand,
                         Orientation = StackOrientation.Vertical,
                         Padding = new Thickness(10,0,0,0),
                         Children =
                         {
                             lblTitle,
                             lblNoPolis,
                             lblExpDate,
                         }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            btnView,
                        }
                    }
                }

            };

            View = gridLayout;
        }

        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            // Soft cast, so a missing or different BindingContext makes the click do nothing.
            var vmodels = BindingContext as DataVoucher;

            if (vmodels != null)
            {
                lblTitle.Text = vmodels.TITLE;
                lblNoPolis.Text = "No Polis : " + vmodels.NOPOLIS;
                lblExpDate.Text = "Masa Berlaku : " + vmodels.EXPIREDDATE;

                // The detail page gets IS_USED as it is, so a used voucher (1) opens without the
                // finish button.
                NavigationPage p = new NavigationPage(new DetailRoyaltyProgram(vmodels.BODYDETAIL, vmodels.NOPOLIS, vmodels.KODEVOUCHER, vmodels.IS_USED));

                p.Title = "Royalty Program - " + vmodels.TITLE;
                p.BarTextColor = Color.White;
                // Pushed modally, with animation, on App.PageHome's navigation stack. The detail
                // page's back tap and its success path pop it again with PopModalAsync.
                await App.PageHome.Navigation.PushModalAsync(p, true);
            }
        }


        #endregion
    }
}
