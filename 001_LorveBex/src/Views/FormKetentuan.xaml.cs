/*
 * Loads the terms text from the server's Ketentuan method with a GET that carries no token and
 * shows it in a web view, wrapped in a minimal HTML page. On a failed or empty answer a message
 * panel appears, and its button runs the same load again.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using EAF.Utils;

namespace LorveBex.Views
{
    /// <summary>
    /// Terms and conditions, opened from LogIn before anyone is logged in: the HTML text comes
    /// from User/Ketentuan, which needs no token.
    /// </summary>
    public partial class FormKetentuan : ContentPage
    {
        public FormKetentuan()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);

            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;
            btnRefresh.Clicked += async (s, e) => await InitData();
            // Not awaited, so the constructor returns and the page shows before the text arrives.
            InitData();
        }

        public async Task InitData()
        {
            NoData.IsVisible = false;
            var res = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "Ketentuan", "", typeof(string)) as string;
            if (string.IsNullOrEmpty(res))
            {
                NoData.IsVisible = true;
                // A null answer is reported as no connection with a Retry caption; an empty one as
                // no data, with Refresh.
                lblMessage.Text = res == null ? "Tidak dapat terhubung ke server." : "Tidak ada data yang dapat ditampilkan.";
                btnRefresh.Text = res == null ? "Retry" : "Refresh";
                return;
            }
            viewKontent.Source = new HtmlWebViewSource
            {
                Html = "<html><body style='margin:0px;padding:0px;text-align:justify;'><div>" + res + "</div></body></html>"
            };
        }
    }
}
