/*
 * Displays the current user's KTP image. The constructor hides the navigation bar, wires a tap on
 * the back button to close the modal, and starts loading. GetUrlData asks the User service's
 * ShowKTP action for a path and builds a download address from the API base. GetStreamFromUrl then
 * fetches the bytes into a memory stream that webImage shows. A reply of "0" or a non-OK download
 * shows an alert instead.
 */
using EAF.Utils;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class KTP : ContentPage
    {
        public KTP()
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
            // Not awaited, so the page appears first and the image fills in when the requests
            // finish.
            GetUrlData();
        }

        async Task<System.IO.Stream> GetStreamFromUrl(string url)
        {
            System.IO.Stream imageData = null;

            using (var wc = new HttpClient())
            {
                var response = await wc.GetAsync(url);
                // Any status other than 200 leaves the result null, which the caller reports as
                // not available.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // The body is requested a second time as a byte array and held entirely in
                    // memory.
                    imageData = new System.IO.MemoryStream(await wc.GetByteArrayAsync(url));
                }
                    
            }
            return imageData;
        }

        private async Task GetUrlData()
        {
            var ModelOfData = (Models.ModelPortofolio)BindingContext;
            var request = new HttpRequest();
            var retLogin = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ShowKTP", string.Format("UserId={0}", App.CurrentUser.USERID+""), typeof(string)) as string;
            if (retLogin != "0")
            {
                System.IO.Stream imageData = null;
                // The "/api/" segment is removed from the base, and the last six characters are
                // removed from the reply, before the two are joined.
                var generatepdfTask = GetStreamFromUrl(ApplicationSettings.APIURL.Replace("/api/", "/")+retLogin.Substring(0, retLogin.Length - 6));

                imageData = await generatepdfTask;

                if (imageData != null)
                {
                    // The lambda returns the same stream instance each time it is called.
                    webImage.Source = ImageSource.FromStream(() => imageData);
                }
                else
                {
                    await DisplayAlert("KTP", "KTP tidak tersedia","OK");
                }
            } else
            {
                await DisplayAlert("KTP", "KTP tidak tersedia", "OK");
            }
        }
    }
}
