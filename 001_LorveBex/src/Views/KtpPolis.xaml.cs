/*
 * Displays the policyholder's KTP image through the User service's ShowKTPPolis action for the
 * current user. Construction hides the navigation bar, lets the back button pop the modal, and
 * begins loading. GetUrlData builds a download address from the reply, and GetStreamFromUrl
 * returns the image bytes as a memory stream, or null when the download is not OK. Either a "0"
 * reply or a null stream leads to an alert.
 */
using EAF.Utils;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class KtpPolis : ContentPage
    {
        public KtpPolis()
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
            // Started without awaiting, so the image appears once both requests have finished.
            GetUrlData();
        }

        async Task<System.IO.Stream> GetStreamFromUrl(string url)
        {
            System.IO.Stream imageData = null;

            using (var wc = new HttpClient())
            {
                var response = await wc.GetAsync(url);
                // Only an OK status produces a stream; otherwise null goes back to the caller.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // The same URL is fetched again as a byte array, and the whole image is kept
                    // in memory.
                    imageData = new System.IO.MemoryStream(await wc.GetByteArrayAsync(url));
                }

            }
            return imageData;
        }

        private async Task GetUrlData()
        {
            var ModelOfData = (Models.ModelPortofolio)BindingContext;
            var request = new HttpRequest();
            var retLogin = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ShowKTPPolis", string.Format("UserId={0}", App.CurrentUser.USERID + ""), typeof(string)) as string;
            // "0" from the service means no policyholder KTP is on file.
            if (retLogin != "0")
            {
                System.IO.Stream imageData = null;
                // The address is formed from the API base without its "/api/" segment plus the
                // reply minus its final six characters.
                var generatepdfTask = GetStreamFromUrl(ApplicationSettings.APIURL.Replace("/api/", "/") + retLogin.Substring(0, retLogin.Length - 6));

                imageData = await generatepdfTask;

                if (imageData != null)
                {
                    // The factory lambda reuses the single stream it captured.
                    webImage.Source = ImageSource.FromStream(() => imageData);
                }
                else
                {
                    await DisplayAlert("KTP Pemegang Polis", "KTP Pemegang Polis tidak tersedia", "OK");
                }
            }
            else
            {
                await DisplayAlert("KTP Pemegang Polis", "KTP Pemegang Polis tidak tersedia", "OK");
            }
        }
    }
}
