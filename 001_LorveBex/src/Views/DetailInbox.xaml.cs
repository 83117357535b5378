/*
 * Shows one inbox message modally, rendering the bound TableInbox's subject, date and body as HTML
 * in a web view. Each time the binding context is set, the page rebuilds that HTML and calls
 * update, which sends the user's token and the message's NOPESAN to readinbox without using the
 * reply. Intent links tapped in the content open in the system browser.
 */
using System;

using Xamarin.Forms;
using LorveBex.Utils.Tables;
using EAF.Utils;


namespace LorveBex.Views
{
	public partial class DetailInbox : ContentPage
	{
		public DetailInbox()
		{
			InitializeComponent();

			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);

			lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

			layoutBack.IsVisible = true;
			var tap = new TapGestureRecognizer();
			tap.Tapped += (s, e) =>
			{
				Navigation.PopModalAsync();
			};

			btnBack.GestureRecognizers.Add(tap);

			lblTitle.SetBinding(Label.TextProperty, "SUBJECTPESAN");
			lblTanggal.SetBinding(Label.TextProperty, "TGLPESAN");
			lblDeskripsi.SetBinding(Label.TextProperty, "DESCPESAN");

			lblDeskripsi.FontSize = App.RatioTextSize;
			lblTanggal.FontSize = App.RatioTextSize;
			lblTitle.FontSize = App.PixelRatioTextSize * 20;
		}

		/// <summary>
		/// Returning true consumes the hardware back press, so the page closes only through its own
		/// modal pop.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			Navigation.PopModalAsync();
			return true;
		}

		/// <summary>
		/// Because this is async void, callers cannot await it: OnBindingContextChanged returns
		/// before the request finishes, and the response, requested as a string, is discarded.
		/// </summary>
		public async void update()
		{

			HttpRequest request = new HttpRequest();
			string query = string.Format("Token={0}&nopesan={1}", App.CurrentUser.TOKEN, (this.BindingContext as TableInbox).NOPESAN);

			await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "readinbox", query, typeof(string));

		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if ((Device.RuntimePlatform == "Android") && (Xamarin.Essentials.DeviceInfo.Version.Major >= 15))
			{
				// The service's height is used when one is registered, otherwise 24.
				int statusBarHeight = Xamarin.Forms.DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24; // Default fallback
				if (Padding.Top < 10)
				{
					Padding = new Thickness(0, statusBarHeight, 0, 0);
				}
			}
		}
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (lblTanggal.GetValue(Label.TextProperty) != null)
			{
				string tgl = (this.BindingContext as TableInbox).TGLPESAN.ToString("dd MMMM yyyy HH:mm:ss");
				lblTanggal.Text = tgl;
			}

			TableInbox dm = this.BindingContext as TableInbox;
			// The subject is HTML-encoded so it shows as plain text, while DESCPESAN is inserted
			// as markup; the date is formatted with the device's current culture.
			viewKontent.Source = new HtmlWebViewSource
			{
				Html = "<html><body style='margin:0px;padding:0px;'>" +
					   "<div><h1>" + System.Net.WebUtility.HtmlEncode(dm.SUBJECTPESAN) + "</h1></div>" +
					   "<div><h2>" + dm.TGLPESAN.ToString("dd MMMM yyyy HH:mm:ss") + "</h2></div>" +
					   "<div>" + dm.DESCPESAN + "</div>" +
					   "</body></html>",

			};
			update();
		}

		public void webviewNavigated(object sender, WebNavigatedEventArgs e)
		{
			if (e.Url.Contains("intent"))
			{
				// The URL up to '#' loses its first nine characters. The HTML is then rebuilt so
				// the view leaves the link, and the rest of the URL is opened over https.
				string[] url = e.Url.Split('#');
				int count = url[0].Length - 9;
				string tempURL = url[0].Substring(9, count);

				TableInbox dm = this.BindingContext as TableInbox;
				viewKontent.Source = new HtmlWebViewSource
				{
					Html = "<html><body style='margin:0px;padding:0px;'>" +
					   "<div><h1>" + System.Net.WebUtility.HtmlEncode(dm.SUBJECTPESAN) + "</h1></div>" +
					   "<div><h2>" + dm.TGLPESAN.ToString("dd MMMM yyyy HH:mm:ss") + "</h2></div>" +
					   "<div>" + dm.DESCPESAN + "</div>" +
						   "</body></html>",
				};
				Xamarin.Essentials.Browser.OpenAsync("https://" + tempURL);
			}
		}
	}
}
