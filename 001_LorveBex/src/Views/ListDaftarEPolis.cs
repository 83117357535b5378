/*
 * Renders one entry of an ePolis menu list and opens the screen that entry stands for. Each cell
 * builds its layout once in the constructor: an icon, a title and description column that takes
 * the spare width, and a View button. OnAppearing and the click handler both read the bound
 * DataListEPolis. OnAppearing fills the labels and the icon, and a click pushes a modal page
 * chosen by the entry's TIPE.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http.Headers;
using XLabs.Forms.Controls;
using System.Net.Http;
using Newtonsoft.Json;
namespace LorveBex.Views
{
	public class ListDaftarEPolis : ViewCell
	{
		Image img;
		Label lblJudul;
		Label lblDeskripsi;
		Button btnView;
		/// <summary>
		/// Leaves the views untouched when the binding context is not a DataListEPolis, including
		/// when it is null.
		/// </summary>
		protected override void OnAppearing()
		{
			DataListEPolis data = this.BindingContext as DataListEPolis;

			if (data != null)
			{

				lblJudul.Text = data.JUDUL;
				lblDeskripsi.Text = data.KETERANGAN;
				// All four listed types get the same icon; any other TIPE value leaves the image
				// source unchanged.
				switch (data.TIPE)
                   {
                       case TipeListEPolis.EPOLIS:
                           img.Source = "attachment.png";
                           break;
                       case TipeListEPolis.BAYAR_EPOLIS:
                           img.Source = "attachment.png";
                           break;
                       case TipeListEPolis.AUTODEBET:
                           img.Source = "attachment.png";
                           break;
                          case TipeListEPolis.EFORM:
                           img.Source = "attachment.png";
                           break;

				}
			}
			base.OnAppearing();
		}
		public ListDaftarEPolis()
		{
			img = new Image()
			{
				WidthRequest = 32,
				HeightRequest = 32
			};
			lblJudul = new Label()
			{
				TextColor = Color.Black,
				FontSize = App.RatioTextSize
			};
			lblDeskripsi = new Label()
			{
				TextColor = Color.Gray,
				FontSize = App.RatioTextSize
			};
			btnView = new Button()
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				Text = "View",
				BackgroundColor = Color.FromHex("#11C0EC"),
				BorderRadius = 4,
				HeightRequest = 42,
				FontSize = App.RatioTextSize,
				TextColor = Color.White
			};
			// Clicks go to BtnView_Clicked, which opens the screen for the bound entry.
			btnView.Clicked += BtnView_Clicked;
			var cont = new StackLayout
			{
				Padding = new Thickness(10),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children =
					{
					new StackLayout {
					Children ={
						img
					}
				},
						new StackLayout{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Orientation = StackOrientation.Vertical,
						Padding = new Thickness(10,0,0,0),
						Children ={
							lblJudul,
							lblDeskripsi
						}
					},
						new StackLayout {
						HorizontalOptions = LayoutOptions.End,
						VerticalOptions = LayoutOptions.Start,
						Orientation = StackOrientation.Vertical,
						Children ={
							btnView
						}
					}
					},
			};
			this.View = cont;
		}

		private async void BtnView_Clicked(object sender, EventArgs e)
		{
			// The data is read again at click time, so the page that opens follows the cell's
			// current binding context; the labels are refreshed from it as well.
			DataListEPolis data = this.BindingContext as DataListEPolis;
			if (data != null)
			{

				lblJudul.Text = data.JUDUL;
				lblDeskripsi.Text = data.KETERANGAN;
				// Each case wraps its form in a new NavigationPage with its own title and white
				// bar text; a TIPE outside the four cases opens nothing.
				switch (data.TIPE)
				{
					case TipeListEPolis.EPOLIS:
						var nav = new NavigationPage(new FormCarouselEPolis())
						{
							Title = "ePolis",
							BarTextColor = Color.White
						};
						// Pushed with animation onto the home page's navigation rather than the
						// cell's, and the handler awaits the push before it returns.
						await App.PageHome.Navigation.PushModalAsync(nav, true);
						break;
					case TipeListEPolis.BAYAR_EPOLIS:
						var nav2 = new NavigationPage(new FormListNoPolis())
						{
							Title = "Pembayaran Polis",
							BarTextColor = Color.White
						};
						await App.PageHome.Navigation.PushModalAsync(nav2, true);
                        break;
					case TipeListEPolis.AUTODEBET:
						var nav3 = new NavigationPage(new FormListNoPolisAutodebet())
						{
							Title = "Pendaftaran e-Autodebet",
							BarTextColor = Color.White
						};
						await App.PageHome.Navigation.PushModalAsync(nav3, true);
						break;
					case TipeListEPolis.EFORM:
						var nav4 = new NavigationPage(new FormListEform())
						{
							Title = "Eform",
							BarTextColor = Color.White
						};
						await App.PageHome.Navigation.PushModalAsync(nav4, true);
						break;

				}
			}
		}
	}
}
