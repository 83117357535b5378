/*
 * Lets the signed-in user request a statement PDF for a month range within one year. The
 * constructor fills two month pickers and a year picker, then preselects a default month one or
 * two months back, depending on the day, along with that month's year. Submit turns the chosen
 * months and year into year-plus-two-digit-month strings. It sends them with the current user's
 * token, id, name and agent code to the "MutasiShow" endpoint. The returned binary is opened as a
 * PDF, or a message is shown, depending on STATUS. A wait dialog on App.PageHome covers the whole
 * request.
 */
using EAF.Utils;
using System;
using LorveBex.Models;
using LorveBex.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Controls;

namespace LorveBex.Views
{
	public partial class Mutasi : ContentPage
	{
		/// <summary>
		/// Same status-bar padding as on the login page, but applied only from Android major
		/// version 15.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			//Xamarin iOS not support this kind of tricky
			if (Device.RuntimePlatform == Device.Android)
			{
				var version = Xamarin.Essentials.DeviceInfo.Version;
				if (version.Major >= 15)
				{
					int statusHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;

					if (Padding.Top < 10)
					{
						Padding = new Thickness(0, statusHeight, 0, 0);
					}
				}
			}
		}
		/// <summary>
		/// The back tap pops a modal, so this page is expected to be pushed with PushModalAsync.
		/// </summary>
		public Mutasi()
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


			// Keys 0–11 equal SelectedIndex, which is the calendar month minus one.
			cboPeriodeAwal.ItemSource.Add(0, "Januari");
			cboPeriodeAwal.ItemSource.Add(1, "Februari");
			cboPeriodeAwal.ItemSource.Add(2, "Maret");
			cboPeriodeAwal.ItemSource.Add(3, "April");
			cboPeriodeAwal.ItemSource.Add(4, "Mei");
			cboPeriodeAwal.ItemSource.Add(5, "Juni");
			cboPeriodeAwal.ItemSource.Add(6, "Juli");
			cboPeriodeAwal.ItemSource.Add(7, "Agustus");
			cboPeriodeAwal.ItemSource.Add(8, "September");
			cboPeriodeAwal.ItemSource.Add(9, "Oktober");
			cboPeriodeAwal.ItemSource.Add(10, "November");
			cboPeriodeAwal.ItemSource.Add(11, "Desember");
			cboPeriodeAwal.SelectedIndex = 0;


			cboPeriodeAkhir.ItemSource.Add(0, "Januari");
			cboPeriodeAkhir.ItemSource.Add(1, "Februari");
			cboPeriodeAkhir.ItemSource.Add(2, "Maret");
			cboPeriodeAkhir.ItemSource.Add(3, "April");
			cboPeriodeAkhir.ItemSource.Add(4, "Mei");
			cboPeriodeAkhir.ItemSource.Add(5, "Juni");
			cboPeriodeAkhir.ItemSource.Add(6, "Juli");
			cboPeriodeAkhir.ItemSource.Add(7, "Agustus");
			cboPeriodeAkhir.ItemSource.Add(8, "September");
			cboPeriodeAkhir.ItemSource.Add(9, "Oktober");
			cboPeriodeAkhir.ItemSource.Add(10, "November");
			cboPeriodeAkhir.ItemSource.Add(11, "Desember");
			cboPeriodeAkhir.SelectedIndex = 0;


			var counter = 0;
			// One entry is added per year from 2014 through the current year. counter ends as the
			// number of entries, so counter - 1 selects the current year.
			for (int i = 2014; i <= DateTime.Now.Year; i++)
			{
				cboTahun.ItemSource.Add(counter, i.ToString());
				counter++;
			}
			cboTahun.SelectedIndex = counter - 1;

			//set default value
			var setDate = DateTime.Now;
			// On or after the 25th the default is the previous month; otherwise it is two months
			// back. On the 10th of March that gives January (index 0), and on the 26th of March it
			// gives February (index 1).
			if (setDate.Day >= 25)
			{
				setDate = setDate.AddMonths(-1);
			}
			else if (setDate.Day >= 1 && setDate.Day < 25)
			{
				setDate = setDate.AddMonths(-2);
			}

			cboPeriodeAwal.SelectedIndex = setDate.Month - 1;
			cboPeriodeAkhir.SelectedIndex = setDate.Month - 1;

			// Going back can cross into the previous year. On the 10th of February, two months
			// back is December (index 11), so the year picker moves to counter - 2, the year
			// before the current one.
			if (DateTime.Now.Year != setDate.Year)
			{
				cboTahun.SelectedIndex = counter - 2;
			}

			lblPeriodeAwal.FontSize = App.RatioTextSize;
			lblPeriodeAkhir.FontSize = App.RatioTextSize;
			lblTahun.FontSize = App.RatioTextSize;
			btnSubmit.Clicked += BtnSubmit_Clicked;
			btnSubmit.FontSize = App.RatioTextSize;
		}

		/// <summary>
		/// The value is turned into text with ToString, and null becomes an empty string, before it
		/// is percent-encoded.
		/// </summary>
		private static string EncodeQueryValue(object value)
		{
			return Uri.EscapeDataString(value == null ? "" : value.ToString());
		}

		private async void BtnSubmit_Clicked(object sender, EventArgs e)
		{
			App.PageHome.ShowDialog("", "Harap tunggu sebentar");
			var bulan1 = "";
			var bulan2 = "";
			var tahun1 = "";
			var tahun2 = "";
			// Index n maps to month n+1 with a leading zero, appended to the selected year text.
			// July (index 6) becomes the year followed by "07". Start and end both use the same
			// selected year. An index outside 0–11 leaves the strings empty.
			if (cboPeriodeAwal.SelectedIndex == 0)
			{
				bulan1 = "01";
				tahun1 = (cboTahun.SelectedText + bulan1);
			}
			else if (cboPeriodeAwal.SelectedIndex == 1)
			{
				bulan1 = "02";
				tahun1 = (cboTahun.SelectedText + bulan1);
			}
			else if (cboPeriodeAwal.SelectedIndex == 2)
			{
				bulan1 = "03";
				tahun1 = (cboTahun.SelectedText + bulan1);
			}
			else if (cboPeriodeAwal.SelectedIndex == 3)
			{
				bulan1 = "04";
				tahun1 = (cboTahun.SelectedText + bulan1);
			}
			else if (cboPeriodeAwal.SelectedIndex == 4)
			{
				bulan1 = "05";
				tahun1 = (cboTahun.SelectedText + bulan1);
			}
			else if (cboPeriodeAwal.SelectedIndex == 5)
			{
				bulan1 = "06";
				tahun1 = (cboTahun.SelectedText + bulan1);
			}
			else if (cboPeriodeAwal.SelectedIndex == 6)
			{
				bulan1 = "07";
				tahun1 = (cboTahun.SelectedText + bulan1);
			}
			else if (cboPeriodeAwal.SelectedIndex == 7)
			{
				bulan1 = "08";
				tahun1 = (cboTahun.SelectedText + bulan1);
			}
			else if (cboPeriodeAwal.SelectedIndex == 8)
			{
				bulan1 = "09";
				tahun1 = (cboTahun.SelectedText + bulan1);
			}
			else if (cboPeriodeAwal.SelectedIndex == 9)
			{
				bulan1 = "10";
				tahun1 = (cboTahun.SelectedText + bulan1);
			}
			else if (cboPeriodeAwal.SelectedIndex == 10)
			{
				bulan1 = "11";
				tahun1 = (cboTahun.SelectedText + bulan1);
			}
			else if (cboPeriodeAwal.SelectedIndex == 11)
			{
				bulan1 = "12";
				tahun1 = (cboTahun.SelectedText + bulan1);
			}

			if (cboPeriodeAkhir.SelectedIndex == 0)
			{
				bulan2 = "01";
				tahun2 = (cboTahun.SelectedText + bulan2);
			}
			else if (cboPeriodeAkhir.SelectedIndex == 1)
			{
				bulan2 = "02";
				tahun2 = (cboTahun.SelectedText + bulan2);
			}
			else if (cboPeriodeAkhir.SelectedIndex == 2)
			{
				bulan2 = "03";
				tahun2 = (cboTahun.SelectedText + bulan2);
			}
			else if (cboPeriodeAkhir.SelectedIndex == 3)
			{
				bulan2 = "04";
				tahun2 = (cboTahun.SelectedText + bulan2);
			}
			else if (cboPeriodeAkhir.SelectedIndex == 4)
			{
				bulan2 = "05";
				tahun2 = (cboTahun.SelectedText + bulan2);
			}
			else if (cboPeriodeAkhir.SelectedIndex == 5)
			{
				bulan2 = "06";
				tahun2 = (cboTahun.SelectedText + bulan2);
			}
			else if (cboPeriodeAkhir.SelectedIndex == 6)
			{
				bulan2 = "07";
				tahun2 = (cboTahun.SelectedText + bulan2);
			}
			else if (cboPeriodeAkhir.SelectedIndex == 7)
			{
				bulan2 = "08";
				tahun2 = (cboTahun.SelectedText + bulan2);
			}
			else if (cboPeriodeAkhir.SelectedIndex == 8)
			{
				bulan2 = "09";
				tahun2 = (cboTahun.SelectedText + bulan2);
			}
			else if (cboPeriodeAkhir.SelectedIndex == 9)
			{
				bulan2 = "10";
				tahun2 = (cboTahun.SelectedText + bulan2);
			}
			else if (cboPeriodeAkhir.SelectedIndex == 10)
			{
				bulan2 = "11";
				tahun2 = (cboTahun.SelectedText + bulan2);
			}
			else if (cboPeriodeAkhir.SelectedIndex == 11)
			{
				bulan2 = "12";
				tahun2 = (cboTahun.SelectedText + bulan2);
			}


			// Every query value is escaped, so names with spaces or "&" reach the server intact.
			var result = new HttpRequest();
			BindingFile loss_ratio = (await result.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "MutasiShow", string.Format(
				"Token={0}&UserID={1}&Nama={2}&KodeAgen={3}&PeriodeAwal={4}&PeriodeAkhir={5}",
				EncodeQueryValue(App.CurrentUser.TOKEN),
				EncodeQueryValue(App.CurrentUser.USERID),
				EncodeQueryValue(App.CurrentUser.NAMA_AGEN),
				EncodeQueryValue(App.CurrentUser.KODE_AGEN),
				EncodeQueryValue(tahun1),
				EncodeQueryValue(tahun2)
								), typeof(BindingFile))) as BindingFile;
			if (loss_ratio != null)
			{
				// STATUS 1 is success. DATA holds the PDF bytes, and null DATA means there is no
				// statement to show. STATUS 2 shows the server's MESSAGE. Any other value is
				// reported as an expired session.
				if (loss_ratio.STATUS == 1)
				{
					if (loss_ratio.DATA != null)
					{
						// Any exception from opening the PDF is caught and ignored, so the method
						// still reaches HideDialog.
						try
						{
							await App.OpenPdfBinary(loss_ratio.DATA);
						}
						catch (Exception)
						{
						}
					}
					else
					{
						await App.PageHome.DisplayAlert("Mutasi Statement", "Tidak ada Mutasi Statement yang dapat ditampilkan.", "Ok");
					}
				}
				else if (loss_ratio.STATUS == 2)
				{
					await App.PageHome.DisplayAlert("Mutasi Statement", loss_ratio.MESSAGE, "Ok");
				}
				else
				{
					await App.PageHome.DisplayAlert("Mutasi Statement", "Session Login Expired", "Ok");
				}
			}
			else
			{
				await App.PageHome.DisplayAlert("Mutasi Statement", "Tidak dapat terhubung ke server.", "Ok");
			}

			// Runs on every path, closing the dialog opened at the start of the handler.
			App.PageHome.HideDialog();
		}
	}
}
