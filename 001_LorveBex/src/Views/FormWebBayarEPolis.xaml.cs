/*
 * Shows a payment web page for the number passed to the constructor. The constructor hides the
 * navigation bar and makes the back control close the modal. It then builds the payment address
 * from the number, removing any whitespace first, and sets that address as the web view's source.
 * The loading dialog shown at the start is hidden at the end of the same constructor.
 */
using System;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using Xamarin.Essentials;

namespace LorveBex.Views
{
	public partial class FormWebBayarEPolis : ContentPage
	{
		public String judul;
		public FormWebBayarEPolis(string nopolis)
		{
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);
			lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
			layoutBack.IsVisible = true;
			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += (s, e) =>
			{
				Navigation.PopModalAsync();
			};
			btnBack.GestureRecognizers.Add(tapGestureRecognizer);
			App.PageHome.ShowDialog("", "Harap tunggu sebentar");
			viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
			viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;
			// Set to 1 if nopolis holds any whitespace: for "AB 12" it ends as 1, and for "AB12"
			// it stays 0. A null nopolis throws here.
			var value = 0;
			foreach (char c in nopolis.ToCharArray())
			{
				if (Char.IsWhiteSpace(c))
				{
					value = 1;
				}
			}
			if (value == 0)
			{
				// The literal's first three characters are "3im", so this branch is the one taken
				// in both paths; here the number is appended unchanged.
				if ("3impay.insurer.example".Substring(0, 3) == "3im")
				{
					viewKontent.Source = "https://payment.insurer.example/paygatemw/Payment/?trxno=" + nopolis; ;
				}
				else if ("3impay.insurer.example".Substring(0, 3) == "mob")
				{
					viewKontent.Source = "https://mobile.insurer.example/PayGateMW/Payment/?trxno=" + nopolis; ;
				}
				else if ("3impay.insurer.example".Substring(0, 3) == "bcp")
				{
					viewKontent.Source = "https://backup-payment.insurer.example/paygatemw/Payment/?trxno=" + nopolis;
				}
			}
			else
			{
				// With whitespace present, every whitespace character is removed; "␣123" becomes
				// "123". The hosts that are never chosen still drop only the first character.
				if ("3impay.insurer.example".Substring(0, 3) == "3im")
				{
					viewKontent.Source = "https://payment.insurer.example/paygatemw/Payment/?trxno=" + new string(Array.FindAll(nopolis.ToCharArray(), c => !Char.IsWhiteSpace(c)));
				}
				else if ("3impay.insurer.example".Substring(0, 3) == "mob")
				{
					viewKontent.Source = "https://mobile.insurer.example/PayGateMW/Payment/?trxno=" + nopolis.Substring(1, nopolis.Length - 1);
				}
				else if ("3impay.insurer.example".Substring(0, 3) == "bcp")
				{
					viewKontent.Source = "https://backup-payment.insurer.example/paygatemw/Payment/?trxno=" + nopolis.Substring(1, nopolis.Length - 1);
				}
			}
			// Runs as soon as Source is assigned, not when the web page has finished loading.
			App.PageHome.HideDialog();
		}
		/// <summary>
		/// Pops the top modal page, just as the back tap does.
		/// </summary>
		private void fdu(object s, EventArgs e)
		{
			Navigation.PopModalAsync();
		}
	}
}
