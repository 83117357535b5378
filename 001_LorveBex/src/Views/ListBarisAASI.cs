/*
 * A Xamarin.Forms list cell that shows one DataListAASI item as a horizontal row: an icon, a title
 * and description, a hidden image and a "View" button. The constructor builds every control once.
 * OnAppearing copies the bound item's JUDUL and KETERANGAN into the labels and picks the icon from
 * TIPE. Pressing the button reads the binding context again. For a DAFTAR item it either shows an
 * alert or opens FormDaftarAgenAASI modally over App.PageHome; CPD and other types do nothing.
 */
using System;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public class ListBarisAASI : ViewCell
    {
        Image img;
        Label lblJudul;
        Label lblDeskripsi;
        Button btnView;
        /// <summary>
        /// Created with IsVisible false, and nothing in this class makes it visible.
        /// </summary>
        Image ImgExc;

        protected override void OnAppearing()
        {
            // If the binding context is null or not a DataListAASI, the labels and icon keep
            // whatever they already held.
            var data = BindingContext as DataListAASI;
            if (data != null)
            {
                this.lblJudul.Text = data.JUDUL;
                this.lblDeskripsi.Text = data.KETERANGAN;
                // DAFTAR and CPD both get the same attachment icon; any other TIPE leaves the
                // image source unchanged.
                switch (data.TIPE)
                {
                    case TipeListAASI.DAFTAR:
                        this.img.Source = "attachment.png";
                        break;
                    case TipeListAASI.CPD:
                        this.img.Source = "attachment.png";
                        break;
                    default:
                        break;
                }
            }
            base.OnAppearing();
        }

        public ListBarisAASI()
        {
            this.img = new Image { WidthRequest = 32, HeightRequest = 32 };
            this.lblJudul = new Label { TextColor = Color.Black, FontSize = App.RatioTextSize };
            this.lblDeskripsi = new Label { TextColor = Color.Gray, FontSize = App.RatioTextSize };
            this.btnView = new Button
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
            // The handler is attached once and reads BindingContext when clicked, so it acts on
            // whatever item is bound at that moment.
            this.btnView.Clicked += BtnView_Clicked;
            this.ImgExc = new Image
            {
                Source = "aaji_ex.png",
                IsVisible = false
            };
            // Four columns: the icon, a text stack that expands to fill the width, then the hidden
            // image and the button, both pushed to the end and aligned to the top.
            View = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = {
             new StackLayout
                        {
                            Children =
                                {
                                    img
                                }
                        },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10,0,0,0),
                        Children =
                        {
                            lblJudul,
                            lblDeskripsi
                        }
                    },

                 new StackLayout
                 {
                     HorizontalOptions = LayoutOptions.End,
                     VerticalOptions = LayoutOptions.Start,
                     Orientation = StackOrientation.Vertical,
                     Children =
                                {
                                    ImgExc
                                }
                 },
                        new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical,
                    Children =
                                {
                                    btnView
                                }
                }
        }
            };
        }

        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            var data = BindingContext as DataListAASI;
            if (data != null)
            {
                // The labels are refreshed from the current item again before the click is
                // handled.
                this.lblJudul.Text = data.JUDUL;
                this.lblDeskripsi.Text = data.KETERANGAN;
                switch (data.TIPE)
                {
                    case TipeListAASI.DAFTAR:
                        // Only an AKSES_USER value of exactly 1 blocks registration; for example,
                        // 0 or 2 both open the form.
                        if (App.CurrentUser.AKSES_USER == 1)
                        {
                            // The Indonesian message tells the user they cannot open this menu yet
                            // because they are not registered as a member.
                            await App.PageHome.DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                        }
                        else
                        {
                            // The form is wrapped in a NavigationPage so it gets its own bar. The
                            // title carries the item's title, so JUDUL "Agen" gives "Customer
                            // Service - Agen".
                            var npg = new NavigationPage(new FormDaftarAgenAASI())
                            {
                                Title = "Customer Service - " + data.JUDUL,
                                BarTextColor = Color.White
                            };
                            // Pushed as an animated modal on App.PageHome's navigation, not on
                            // this cell's page.
                            await App.PageHome.Navigation.PushModalAsync(npg, true);
                        }
                        break;
                    case TipeListAASI.CPD:
                        break;
                    default:
                        break;
                }
            }
        }
    }

}
