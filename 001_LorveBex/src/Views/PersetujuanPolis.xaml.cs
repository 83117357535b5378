/*
 * Shows a statement document image for the current user. The constructor wires the back tap and
 * starts GetUrlData without awaiting it. GetUrlData asks the User service for a file path, builds
 * a download URL from it and loads the bytes through GetStreamFromUrl into webImage. It shows an
 * alert when the path is "0" or the download does not return a stream.
 */
using EAF.Utils;
using LorveBex.Models;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersetujuanPolis : ContentPage
    { 
        public PersetujuanPolis()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = (App.PixelRatioTextSize * 20);

            layoutBack.IsVisible = true;

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };

            btnBack.GestureRecognizers.Add(tapGestureRecognizer);

            GetUrlData();
        }

        /// <summary>
        /// Sends one GET to check for a 200 status, then downloads the body with a second request
        /// into a MemoryStream. Any other status returns null, which the caller reports as
        /// unavailable.
        /// </summary>
        private async Task<Stream> GetStreamFromUrl(string url){
            Stream imageData = null;

            using (var wc = new System.Net.Http.HttpClient()){
                if ((await wc.GetAsync(url)).StatusCode == HttpStatusCode.OK){
                    imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                }

            }

            return imageData;
        }

        async Task GetUrlData()
        {
            var data = (ModelPortofolio)BindingContext;
            var httpRequest = new HttpRequest();
            // The reply is read as a plain string, and "0" means no document exists for this user.
            var image2 = await httpRequest.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ShowSurat", string.Format("UserId={0}", App.CurrentUser.USERID + "") , typeof(string)) as string;
            if (image2 != "0")
            {
                Stream imageData = null;

                // The URL is APIURL with "/api/" replaced by "/", followed by the returned path
                // minus its last six characters. For example, a twelve-character path contributes
                // only its first six characters.
                imageData = await GetStreamFromUrl(ApplicationSettings.APIURL.Replace("/api/", "/")+image2.Substring(0, image2.Length - 6));

        
                if (imageData != null)
                {
                    webImage.Source = ImageSource.FromStream(() => imageData);
                }
                else
                {
                    await DisplayAlert("Surat Pernyataan Calon Pemegang Polis", "Surat Pernyataan Calon Pemegang Polis tidak tersedia", "OK");
                }
            }
            else
            {
                await DisplayAlert("Surat Pernyataan Calon Pemegang Polis", "Surat Pernyataan Calon Pemegang Polis tidak tersedia", "OK");
            }
        }
    }
}
