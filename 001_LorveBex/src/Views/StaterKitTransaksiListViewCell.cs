/*
 * A list row for one starter-kit transaction. Labels bind by property name to the detail, date, VA
 * number, quantity, total, status and a hidden transaction number. When the row appears, it shows
 * a copy button only if the status is not paid and the VA text holds a number other than 0. The
 * button copies that number, without its label prefix, to the clipboard.
 */
using System;
using Xamarin.Forms;

namespace LorveBex.Views
{
	public class StaterKitTransaksiListViewCell : ViewCell
	{
		/// <summary>
		/// Kept as fields because OnAppearing and the copy handler read them after construction.
		/// </summary>
		private LorveBex.Controls.ExtendLabel lblVirtualAccount;
		private Button btnCopyNoVA;

		protected override void OnAppearing()
		{
			var list = this.BindingContext as ViewListTransaksiStaterKit;

			// The bound values are full display strings with their prefixes, so each check
			// compares the whole text, for example "Status : Paid".
			if(list.STATUS == "Status : Paid"){
				btnCopyNoVA.IsVisible = false;
			}
			else if (list.NO_VA == "No. Virtual Acc. : "){
				btnCopyNoVA.IsVisible = false;
			} else if(list.NO_VA == "No. Virtual Acc. : 0"){
				btnCopyNoVA.IsVisible = false;
			}
			else{
				btnCopyNoVA.IsVisible = true;
			}

			base.OnAppearing();
		}
		public StaterKitTransaksiListViewCell()
		{
			var lblDetailTransaksiStaterKit = new LorveBex.Controls.ExtendLabel
			{
				FontSize = App.PixelRatioTextSize * 20,
				TextColor = Color.Black
			};
			lblDetailTransaksiStaterKit.SetBinding(LorveBex.Controls.ExtendLabel.TextProperty, "DETAIL_TRANSAKSI");
			var lblTanggalTransaksiStaterKit = new LorveBex.Controls.ExtendLabel
			{
				FontSize = App.RatioTextSize,
				TextColor = Color.Gray
			};
			lblTanggalTransaksiStaterKit.SetBinding(LorveBex.Controls.ExtendLabel.TextProperty, "TGL_BELI");

			lblVirtualAccount = new LorveBex.Controls.ExtendLabel
			{
				FontSize = App.RatioTextSize,
				TextColor = Color.Gray
			};
			lblVirtualAccount.SetBinding(LorveBex.Controls.ExtendLabel.TextProperty, "NO_VA");

			btnCopyNoVA = new Button
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				Text = "Copy No VA",
				BackgroundColor = Color.FromHex("#11C0EC"),
				BorderRadius = 2,
				HeightRequest = 20,
				FontSize = App.RatioTextSize,
				TextColor = Color.White
			};

			var lblJumlahStaterKit = new LorveBex.Controls.ExtendLabel
			{
				FontSize = App.RatioTextSize,
				TextColor = Color.Gray
			};
			lblJumlahStaterKit.SetBinding(LorveBex.Controls.ExtendLabel.TextProperty, "DETAIL_BELI");

			var lblTotal = new LorveBex.Controls.ExtendLabel
			{
				FontSize = App.RatioTextSize,
				TextColor = Color.Gray
			};
			lblTotal.SetBinding(LorveBex.Controls.ExtendLabel.TextProperty, "TOTAL");

			var lblStatus = new LorveBex.Controls.ExtendLabel
			{
				FontSize = App.RatioTextSize,
				TextColor = Color.Gray
			};
			lblStatus.SetBinding(LorveBex.Controls.ExtendLabel.TextProperty, "STATUS");

			var lblNoTransaksi = new LorveBex.Controls.ExtendLabel
			{
				FontSize = App.RatioTextSize,
				TextColor = Color.Black,
				IsVisible = false
			};
			// Bound but hidden, so the transaction number is carried in the row without being
			// shown.
			lblNoTransaksi.SetBinding(LorveBex.Controls.ExtendLabel.TextProperty, "NO_TRANSAKSI"); 

			btnCopyNoVA.Clicked += BtnCopyNoVA_Clicked;

			StackLayout layoutListView = new StackLayout
			{
				Padding = new Thickness(10,0,0,0),
				Spacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children =
				{
					lblDetailTransaksiStaterKit,
					lblTanggalTransaksiStaterKit,
					lblVirtualAccount,
					btnCopyNoVA,
					lblJumlahStaterKit,
					lblTotal,
					lblStatus,
					lblNoTransaksi
				}
			};

			StackLayout layoutView = new StackLayout
			{
				Spacing = 0,
				Padding = new Thickness(10,5,10,5),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children =
				{
					layoutListView
				}
			};
			View = layoutView;
			this.Tapped += (sender, e) =>
			{
			};
		}

		async void BtnCopyNoVA_Clicked(object sender, System.EventArgs e)
		{
			var hasText = Xamarin.Essentials.Clipboard.HasText;
			// The prefix "No. Virtual Acc. : " is 19 characters long, so removing the first 19
			// leaves only the number. For example, "No. Virtual Acc. : 8800123" is copied as
			// "8800123".
			await Xamarin.Essentials.Clipboard.SetTextAsync(lblVirtualAccount.Text.Substring(19, lblVirtualAccount.Text.Length-19));
		}
	}
}
