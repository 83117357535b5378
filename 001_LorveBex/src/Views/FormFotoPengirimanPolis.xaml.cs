/*
 * Shows the image at the given URL in an HTML web view that carries a "Tutup" button. Each exit
 * from the page reopens FormPengirimanPolis: the back tap, the hardware back button and web view
 * navigation each push a new FormPengirimanPolis, wrapped in a NavigationPage, as a modal onto
 * App.PageHome's navigation stack.
 */
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
	public partial class FormFotoPengirimanPolis : ContentPage
	{
		public FormFotoPengirimanPolis(string url)
		{
			InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The header size scales with App.PixelRatioTextSize, so a ratio of 1.5 gives a font
            // size of 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;

            var tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) => {
                NavigationPage nav = new NavigationPage(new FormPengirimanPolis());
                App.PageHome.Navigation.PushModalAsync(nav, true);
            };
            btnBack.GestureRecognizers.Add(tapBack);

			var htmlSource = new HtmlWebViewSource();
			// The URL is HTML-encoded before it goes into the img src, so a quote in it cannot end
			// the attribute; a null URL gives an empty src. The Tutup button sits inside a link to
			// "#openStack", so clicking it navigates the web view.
			htmlSource.Html = "<html><body style='margin:0px;padding:0px;'>" +
							  "<div align=center><a href=#openStack><button type=button style=height:35px;width:100px;background-color:#008CBA;color:white>Tutup</button></a></div>" +
							  "<br /><br /><img src='" + WebUtility.HtmlEncode(url ?? "") + "' width='100%' /><br />" +
							  "</body></html>";
			viewKontent.Source = htmlSource;
		}

		/// <summary>
		/// Every Navigated event pushes a new page, whatever URL was loaded.
		/// </summary>
		public async void webviewNavigated(object sender, WebNavigatedEventArgs e)
		{
			NavigationPage page = new NavigationPage(new FormPengirimanPolis());
			await App.PageHome.Navigation.PushModalAsync(page, true);
		}

		protected override bool OnBackButtonPressed()
		{
			NavigationPage page = new NavigationPage(new FormPengirimanPolis());
			App.PageHome.Navigation.PushModalAsync(page, true);

			// Returning true suppresses the platform's default back handling, so the modal push
			// above is the only effect of the back button.
			return true;
		}
	}
}
