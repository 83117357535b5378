/*
 * Row cell for the bonus menu, bound to DataListBonus items. When a row appears, its labels are
 * filled from the bound item. Its View button pushes a modal page on App.PageHome chosen by
 * TipeListBonus. Only INCOME_STATEMENT is gated: it is refused for AKSES_USER 1, passes the same
 * ParameterAAJI license check used by the registration menu, and needs the e-polis check to be
 * clear. The weekly statement and Mutasi entries open with no checks.
 */
using EAF.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    #region ListDaftarBonus
    public class ListDaftarBonus : ViewCell
    {
        private Image img;
        private Label lblJudul, lblDeskripsi;
        private Button btnView;

        protected override void OnAppearing()
        {
            // Labels are filled by hand from BindingContext, and all three known types share the
            // same icon. An unknown TIPE leaves the icon unset.
            DataListBonus listData = BindingContext as DataListBonus;
            if (listData != null)
            {
                lblJudul.Text = listData.JUDUL;
                lblDeskripsi.Text = listData.KETERANGAN;

                switch (listData.TIPE)
                {
                    case TipeListBonus.INCOME_STATEMENT:
                        img.Source = "attachment.png";
                        break;
                    case TipeListBonus.INCOME_STATEMENT_MINGGUAN:
                        img.Source = "attachment.png";
                        break;
                    case TipeListBonus.MUTASI_STATEMENT:
                        img.Source = "attachment.png";
                        break;
                    default: break;
                }
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Layout matches the registration cell: icon, an expanding text column, and the View
        /// button pinned to the end.
        /// </summary>
        public ListDaftarBonus()
        {
            img = new Image
            {
                WidthRequest = 32,
                HeightRequest = 32,
            };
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

            var content = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Children =
                {
                    new StackLayout
                    {
                        Children =
                        {
                            img,
                        }
                    },
                    
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10,0,0,0),
                        Children =
                        {
                            lblJudul,lblDeskripsi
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
                    },
                }
            };

            View = content;
        }

        /// <summary>
        /// Does nothing when the row has no DataListBonus data. The labels are refreshed from the
        /// data before dispatching on TIPE.
        /// </summary>
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            DataListBonus listData = BindingContext as DataListBonus;
            if (listData != null)
            {
                lblJudul.Text = listData.JUDUL;
                lblDeskripsi.Text = listData.KETERANGAN;

                switch (listData.TIPE)
                {
                    case TipeListBonus.INCOME_STATEMENT:
                        
                        // Here AKSES_USER 1 is refused. In the registration menu the same value
                        // leads straight into the registration tabs.
                        if (App.CurrentUser.AKSES_USER == 1)
                        {
                            await App.PageHome.DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                            return;
                        }

                        EAF.Utils.HttpRequest request = new EAF.Utils.HttpRequest();

                        // The current DateTime goes in as Tanggal. A reply of "0", or
                        // App.CurrentStatusAAJI being "1", skips the license check below.
                        string status = await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET,
                        "ParameterAAJI", string.Format("Tanggal={0}", DateTime.Now), typeof(string)) as string;

                        // Example: reply "1" and CurrentStatusAAJI null, with STATUSAAJI null or
                        // "2", shows the no-bonus message and stops. STATUSAAJI "1" continues to
                        // the e-polis check.
                        if (status != "0" && App.CurrentStatusAAJI != "1")
                        {
                            if (App.CurrentUser.STATUSAAJI == null)
                            {
                                await App.PageHome.DisplayAlert("3iWellario", "Anda tidak mendapatkan Bonus / Komisi karena belum menjadi Agen berlisensi AAJI.", "Ok");
                                return;
                            }
                            else
                            {
                                if (App.CurrentUser.STATUSAAJI != "1")
                                {
                                    await App.PageHome.DisplayAlert("3iWellario", "Anda tidak mendapatkan Bonus / Komisi karena belum menjadi Agen berlisensi AAJI.", "Ok");
                                    return;
                                }
                            }
                        }

                        HttpRequest request2 = new HttpRequest();

                        // Only the string reply "true" or "True" blocks entry; any other reply,
                        // null included, opens Bonus.
                        var cekEpolis = await request2.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                        "Cekepolis", string.Format("Token={0}&Type={1}", App.CurrentUser.TOKEN, "notconfirm",""), typeof(string)) as string;
                        if (cekEpolis == "true" || cekEpolis == "True")
                        {
                            await App.PageHome.DisplayAlert("3iWellario", "Untuk dapat masuk ke menu Bonus silahkan Bapak/Ibu mempelajari dan menyetujui epolis terlebih dahulu.", "Ok");
                            return;
                        }

                        // Each entry opens its page inside a new NavigationPage, so the page gets
                        // its own title bar while shown modally.
                        var page = new NavigationPage(new Bonus());
                        
                        page.Title = "Bonus";
                        page.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page, true);
                        break;
                    case TipeListBonus.INCOME_STATEMENT_MINGGUAN:
                        // The weekly statement opens directly, with no access, license or e-polis
                        // check.
                        var page2 = new NavigationPage(new BonusMingguan());
                        page2.Title = "Income Statement Mingguan";
                        page2.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page2, true);
                        break;
                    case TipeListBonus.MUTASI_STATEMENT:
                        // Mutasi also opens directly, with no checks.
                        var page3 = new NavigationPage(new Mutasi());
                        page3.Title = "Mutasi";
                        page3.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(page3, true);
                        break;
                    default: break;
                }
            }
            
        }
    }
    #endregion
}
