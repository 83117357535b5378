/*
 * Shows one FAQ entry as a modal page. The bound TableFaqNew's KONTEN is wrapped in a bare HTML
 * page for a web view, and any navigation to an intent link is sent to the system browser instead.
 * A custom back control replaces the hidden navigation bar, and newer Android versions get top
 * padding for the status bar.
 */
using System;
using LorveBex.Utils.Tables;
using Xamarin.Forms;


namespace LorveBex.Views
{
	public partial class DetailFAQ : ContentPage
	{
		public DetailFAQ()
		{
			InitializeComponent();

			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);

			lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

			layoutBack.IsVisible = true;
			// Tapping the back control pops the modal stack, which is the only way out since the
			// navigation bar and back button are hidden.
			var tap = new TapGestureRecognizer();
			tap.Tapped += (s, e) =>
			{
				Navigation.PopModalAsync();
			};

			btnBack.GestureRecognizers.Add(tap);

			lblDeskripsi.SetBinding(Label.TextProperty, "DESKRIPSI");

			lblDeskripsi.FontSize = App.RatioTextSize;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if ((Device.RuntimePlatform == "Android") && (Xamarin.Essentials.DeviceInfo.Version.Major >= 15))
			{
				int statusBarHeight = Xamarin.Forms.DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24; // Default fallback
				// The threshold check keeps the padding from being reapplied each time the page
				// reappears.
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
				string tgl = (this.BindingContext as TableNews).TGL.ToString("dd MMMM yyyy HH:mm:ss");
				lblTanggal.Text = tgl;
			}

			TableFaqNew dm = this.BindingContext as TableFaqNew;
			// KONTEN goes in unencoded, so its markup is rendered; zero body margin and padding
			// let it fill the view.
			viewKontent.Source = new HtmlWebViewSource
			{
				Html = "<html><body style='margin:0px;padding:0px;'>" +
					   "<div>" + dm.KONTEN + "</div>" +
					   "</body></html>",
			};
		}

		public void webviewNavigated(object sender, WebNavigatedEventArgs e)
		{
			if (e.Url.Contains("intent"))
			{
				string[] url = e.Url.Split('#');
				int count = url[0].Length - 9;
				string tempURL = url[0].Substring(9, count);

				TableFaqNew dm = this.BindingContext as TableFaqNew;
				viewKontent.Source = new HtmlWebViewSource
				{
					Html = "<html><body style='margin:0px;padding:0px;'>" +
					   "<div>" + dm.KONTEN + "</div>" +
						   "</body></html>",
				};
				Xamarin.Essentials.Browser.OpenAsync("https://" + tempURL);
			}
		}
	}
}
