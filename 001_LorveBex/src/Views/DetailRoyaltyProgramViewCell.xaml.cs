/*
 * Shows a voucher's HTML detail in a web view on a modal page and, once the user confirms the
 * voucher was redeemed, reports this to the UsedVoucher service. The constructor wraps the passed
 * HTML and keeps the policy number and voucher code in fields. webviewNavigated later reads those
 * fields to build its form post. A confirmed success or a declined prompt pops the modal, while
 * failures leave the page open with an alert.
 */
using LorveBex;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class DetailRoyaltyProgram : ContentPage
    {
        /// <summary>
        /// Voucher state from the constructor: 1 leaves the finish button out of the HTML, and 0 or
        /// any other value adds it.
        /// </summary>
        public int isusedon;
        protected override void OnAppearing()
        {


            base.OnAppearing();

        }
        /// <summary>
        /// Policy number and voucher code stored by the constructor for the UsedVoucher post in
        /// webviewNavigated.
        /// </summary>
        public string nopolison = "";
        public string kodevoucheron = "";
        public DetailRoyaltyProgram(string html, string nopolis, string kodevoucher, int isused)
        {
            
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
            // The page hides its own navigation bar and back button, so closing it depends on the
            // btnBack tap below, inside the layoutBack that is made visible.
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGesture);

            var hard = new HtmlWebViewSource();

            // Only isused == 1 drops the button. For example, isused 2 falls to the else branch
            // and gets the same markup as 0. The button links to the #openStack fragment inside
            // the page.
            if (isused == 0)
            {
                hard.Html = "<html><body style='margin:0px;padding:0px;'>" + html + "<br/><br/><br/><div align=center><a href=#openStack><button type=button style=height:50px;width:80%;background-color:#008CBA;color:white;font-size:20px><b>Selesai</b></button></a></div><br/><br/><br/></body></html>";
            }
            else if(isused == 1)
            {
                hard.Html = "<html><body style='margin:0px;padding:0px;'>" + html + "<br/><br/><br/></body></html>";
            }
            else
            {
                hard.Html = "<html><body style='margin:0px;padding:0px;'>" + html + "<br/><br/><br/><div align=center><a href=#openStack><button type=button style=height:50px;width:80%;background-color:#008CBA;color:white;font-size:20px><b>Selesai</b></button></a></div><br/><br/><br/></body></html>";
            }

            viewKontent.Source = hard;
            nopolison = nopolis;
            kodevoucheron = kodevoucher;
            isusedon = isused;
        }

        public async void webviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            // On Ya the redemption is posted, and on Tidak the modal closes without any request.
            var isok = await DisplayAlert("Notifikasi", "Apakah anda sudah berhasil menukarkan voucher ini ?", "Ya", "Tidak");
            if(isok)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                var httpContent = new System.Net.Http.FormUrlEncodedContent(
                                      new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>()
				{
				    new System.Collections.Generic.KeyValuePair<string, string>("TOKEN",App.CurrentUser.TOKEN),
					new System.Collections.Generic.KeyValuePair<string, string>("NOPOLIS",nopolison),
					new System.Collections.Generic.KeyValuePair<string, string>("KODEVOUCHER",kodevoucheron)
				});

                var request = new EAF.Utils.HttpRequest();
                var isSuccess = await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UsedVoucher",
                                                                httpContent, typeof(DataResponVoucher));

                // obj is null when the returned object is null or is not a DataResponVoucher, and
                // that case shows the retry alert.
                var obj = isSuccess as DataResponVoucher;
                if (obj != null)
                {
                    // STATUS 1 closes the modal, and 2 or 0 shows an alert and keeps the page
                    // open. Any other status shows nothing.
                    if(obj.STATUS == "1")
                    {
                        await DisplayAlert("Notifikasi", "Penukaran Voucher ini Berhasil", "Ok");
                        Navigation.PopModalAsync();
                    }
                    else if(obj.STATUS == "2")
                    {
                        await DisplayAlert("Notifikasi", "Penukaran Voucher ini Gagal, token tidak valid", "Ok");
                    }
                    else if (obj.STATUS == "0")
                    {
                        await DisplayAlert("Notifikasi", "Penukaran Voucher ini Gagal", "Ok");
                    }
                }
                else
                {
                    await DisplayAlert("Notifikasi", "Penukaran Voucher ini gagal, silahkan coba kembali.", "Ok");
                }

                // Runs after every outcome of the confirmed branch and closes the wait dialog
                // opened above.
                App.PageHome.HideDialog();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Shape of the UsedVoucher response, of which only STATUS is read here.
        /// </summary>
        public class DataResponVoucher
        {
            public string STATUS { get; set; }
            public string MESSAGE { get; set; }
        }
    }
}
