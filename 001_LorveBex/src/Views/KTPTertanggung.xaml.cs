/*
 * Displays the KTP image for the insured person (ShowKTPTertanggung) of the current user. The
 * constructor hides the navigation bar, makes the back button pop the modal, and starts the load.
 * GetUrlData turns the service reply into a download address, and GetStreamFromUrl fetches the
 * bytes into memory for webImage. A reply of "0" or a non-OK download shows an alert instead.
 */
using EAF.Utils;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class KTPTertanggung : ContentPage
    {
        public KTPTertanggung()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;

            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);
            // Fire-and-forget: the constructor returns before the service call and download
            // complete.
            GetUrlData();
        }

        async Task<System.IO.Stream> GetStreamFromUrl(string url)
        {
            System.IO.Stream imageData = null;

            using (var wc = new HttpClient())
            {
                var response = await wc.GetAsync(url);
                // A non-200 response yields null, which GetUrlData treats the same way as a
                // missing KTP.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // A second request downloads the full body as bytes, which are wrapped in a
                    // MemoryStream.
                    imageData = new System.IO.MemoryStream(await wc.GetByteArrayAsync(url));
                }

            }
            return imageData;
        }

        private async Task GetUrlData()
        {
            var ModelOfData = (Models.ModelPortofolio)BindingContext;
            var request = new HttpRequest();
            var retLogin = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ShowKTPTertanggung", string.Format("UserId={0}", App.CurrentUser.USERID + ""), typeof(string)) as string;
            // The service signals a missing KTP by replying "0"; any other reply is treated as a
            // path.
            if (retLogin != "0")
            {
                System.IO.Stream imageData = null;
                // The trailing six characters of the reply are dropped and the remainder is
                // appended to the API base with "/api/" replaced by "/".
                var generatepdfTask = GetStreamFromUrl(ApplicationSettings.APIURL.Replace("/api/", "/") + retLogin.Substring(0, retLogin.Length - 6));

                imageData = await generatepdfTask;

                if (imageData != null)
                {
                    // FromStream hands back this one stream every time its factory runs.
                    webImage.Source = ImageSource.FromStream(() => imageData);
                }
                else
                {
                    await DisplayAlert("KTP Tertanggung", "KTP Tertanggung tidak tersedia", "OK");
                }
            }
            else
            {
                await DisplayAlert("KTP Tertanggung", "KTP Tertanggung tidak tersedia", "OK");
            }
        }
    }
}
