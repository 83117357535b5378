/*
 * A page that lists records of the nested ViewPengkinianData type, with prev/next taps that move a
 * page counter, a back tap that closes the page, and a button that opens
 * FormKategoriPengkinianData. The constructor does all the wiring, and the handlers only change
 * PAGE or push the next page.
 */
using Syncfusion.SfChart.XForms;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{	
	public partial class FormPengkinianData : ContentPage
	{
		private List<ViewPengkinianData> DataSource;
		private int PAGE { get; set; }
		private int TOTAL_PAGING { get; set; }

		public FormPengkinianData()
		{
			InitializeComponent();			
			// The built-in navigation bar is hidden, so the header label and the back layout made
			// visible below stand in for it.
			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);
			lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
			layoutBack.IsVisible = true;

			var tapDetails = new TapGestureRecognizer();
			tapDetails.Tapped += (s, e) =>
			{
				// The page is closed from the modal stack, so it is expected to have been pushed
				// modally.
				Navigation.PopModalAsync();
			};
			btnBack.GestureRecognizers.Add(tapDetails);

			listPengkinianData.HasUnevenRows = true;
			listPengkinianData.SeparatorVisibility = SeparatorVisibility.Default;
			listPengkinianData.SeparatorColor = Color.Silver;
			listPengkinianData.ItemsSource = DataSource;
			// Each row is a new ListViewCell, and HasUnevenRows lets each cell size its own
			// height.
			listPengkinianData.ItemTemplate = new DataTemplate(typeof(ListViewCell));
			lblPaging.FontSize = App.PixelRatioTextSize * 18;
			var tapDetailsPrev = new TapGestureRecognizer();
			tapDetailsPrev.Tapped += TapPrev_Tapped;
			imgPrev.GestureRecognizers.Add(tapDetailsPrev);
			var tapDetailsNext = new TapGestureRecognizer();
			tapDetailsNext.Tapped += TapNext_Tapped;
			imgNext.GestureRecognizers.Add(tapDetailsNext);

			btnPengajuanBaru.Clicked += BtnPengajuanBaru_Clicked;
		}

		private async void BtnPengajuanBaru_Clicked(object sender, EventArgs e)
		{
			// The wrapping NavigationPage gives the pushed page its own navigation stack, and it
			// is pushed from App.PageHome rather than from this page.
			NavigationPage NavPage = new NavigationPage(new FormKategoriPengkinianData());
			NavPage.Title = "Pengkinian Data";
			NavPage.BarTextColor = Color.White;
			await App.PageHome.Navigation.PushModalAsync(NavPage, true);
		}

		/// <summary>
		/// When TOTAL_PAGING is 0, PAGE is reset to 1, and on the last page nothing changes. For
		/// example, with TOTAL_PAGING 3, PAGE 2 becomes 3 and PAGE 3 stays 3.
		/// </summary>
		private async void TapNext_Tapped(object sender, EventArgs e)
		{
			if (TOTAL_PAGING == 0)
			{
				this.PAGE = 1;
			}
			else if (PAGE == TOTAL_PAGING) { }
			else {
				PAGE++;
			}
		}

		/// <summary>
		/// Both decrement branches need PAGE above 1, so PAGE 1 stays 1. With TOTAL_PAGING 0, PAGE
		/// is reset to 1.
		/// </summary>
		private async void TapPrev_Tapped(object sender, EventArgs e)
		{
			if (TOTAL_PAGING == 0)
			{
				this.PAGE = 1;
			}
			else if (PAGE == TOTAL_PAGING && PAGE > 1)
			{
				PAGE--;
			}
			else if (PAGE > 1)
			{
				PAGE--;
			}
		}
		public class ViewPengkinianData
		{
			public string NAMA_PEMEGANG_POLIS { get; set; }
			public string NO_KTP { get; set; }
			public string FOTO_KTP { get; set; }
			public string NO_NPWP { get; set; }
			public string NO_TELEPON { get; set; }
			public string NO_HANDPHONE { get; set; }
			public string ALAMAT_KORESPONDENSI { get; set; }
			public string PROPINSI { get; set; }
			public string KOTA { get; set; }
			public string KECAMATAN { get; set; }
			public string KELURAHAN { get; set; }
			public string KODEPOS { get; set; }
			public string NEGARA { get; set; }
			public string EMAIL { get; set; }
			public int SETUJU_PAKAI_EMAIL { get; set; }

		}
	}
}
