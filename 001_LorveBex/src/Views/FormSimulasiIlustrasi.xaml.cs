/*
 * Collects a name, birth date, gender and one of three premium options, checks them, and requests
 * a benefit illustration from the User service's FormIlustrasiTempB. The returned bytes are opened
 * as a PDF. Checks run in a fixed order, and the ret flag gates each later one, so at most one
 * alert appears per submit. YearFrac gives a rounded whole-year difference on a 360-day year.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

using LorveBex.Controls;

using EAF.Utils;
using System.Net.Http;
using Newtonsoft.Json;
using LorveBex.Models;

namespace LorveBex.Views
{
	public partial class FormSimulasiIlustrasi : ContentPage
	{
		/// <summary>
		/// On Android with a major version of 15 or higher, adds top padding equal to the status
		/// bar height, using 24 if no IStatusBarService is registered. Once a padding of 10 or more
		/// is in place, later appearances leave it alone.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 15)
			{
				int statusBarHeight = DependencyService.Get<LorveBex.Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
				if (Padding.Top < 10)
				{
					Padding = new Thickness(0, statusBarHeight, 0, 0);
				}
			}
		}

		public FormSimulasiIlustrasi()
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

			// The server receives the chosen key from 0 to 2 as Premi, not the amount text.
			cboPremi.ItemSource.Add(0, "Rp. 350.000,-");
			cboPremi.ItemSource.Add(1, "Rp. 700.000,-");
			cboPremi.ItemSource.Add(2, "Rp. 1.000.000,-");
			cboPremi.SelectedIndex = 0;

			// Key 0 is the "Pilih" placeholder, which submit rejects, so JK is always sent as 1 or
			// 2.
			cboJK.ItemSource.Add(0, "Pilih");
			cboJK.ItemSource.Add(1, "Laki-Laki");
			cboJK.ItemSource.Add(2, "Wanita");
			cboJK.SelectedIndex = 0;

			btnSubmit.Clicked += BtnSubmit_Clicked;

			btnSubmit.FontSize = App.RatioTextSize;
		}

		async void BtnSubmit_Clicked(object sender, EventArgs e)
		{
			int ret = 1;
			int hasil = 0;
			// ret starts at 1 and is set to 0 by the first failing check. Every later check first
			// tests ret == 1.
			if (txtNama.Text == "" || txtNama.Text == null)
			{
				ret = 0;
				await DisplayAlert("Simulasi Ilustrasi Manfaat zentabex", "Nama harus diisi.", "Ok");
			}
			if (ret == 1)
			{
				if (string.IsNullOrEmpty(txtNama.Text))
				{
					ret = 0;
					await DisplayAlert("Simulasi Ilustrasi Manfaat zentabex", "Nama harus diisi.", "Ok");
				}
			}
			if (ret == 1)
			{
				// Also rejects a name made only of spaces or tabs, such as "   ".
				if (string.IsNullOrWhiteSpace(txtNama.Text))
				{
					ret = 0;
					await DisplayAlert("Simulasi Ilustrasi Manfaat zentabex", "Nama harus diisi.", "Ok");
				}
			}
			if (ret == 1)
			{
				hasil = 0;
				String namadebitur = txtNama.Text;
				// Stops at the first carriage return or line feed, so the alert is shown only
				// once.
				char[] nama = namadebitur.ToCharArray();
				for (int i = 0; i < nama.Length; i++)
				{
					if (nama[i] == '\r' || nama[i] == '\n')
					{
						await DisplayAlert("Simulasi Ilustrasi Manfaat zentabex", "Nama tidak boleh terdapat karakter enter", "Ok");
						ret = 0;
						hasil = 1;
					}
					if (hasil == 1) { break; }
				}
			}
			// A birth date after today is replaced by today, so Age never gets a start later than
			// its end.
			Age usia = new Age(txtTglLahir.Date > DateTime.Today ? DateTime.Today : txtTglLahir.Date, DateTime.Today);
			// Together with the next check, this accepts only ages from 1 to 59 full years.
			if (ret == 1 && usia.Years == 0)
			{
				ret = 0;
				await DisplayAlert("Simulasi Ilustrasi Manfaat zentabex", "Usia harus lebih besar dari 0 tahun.", "Ok");
			}
			if (ret == 1 && usia.Years >= 60)
			{
				ret = 0;
				await DisplayAlert("Simulasi Ilustrasi Manfaat zentabex", "Usia Tertanggung harus dibawah 60 tahun.", "Ok");
			}
			if (ret == 1)
			{
                if (cboJK.SelectedIndex == 0)
                {
                    ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat zentabex", "Jenis kelamin harus dipilih.", "Ok");
                }
			}
			if (ret == 1)
			{
				App.PageHome.ShowDialog("", "Harap tunggu sebentar");

				HttpRequest http = new HttpRequest();
				double UMUR = YearFrac(DateTime.Now, Convert.ToDateTime(txtTglLahir.Date));
				TimeSpan diffResult = DateTime.Now.Date - Convert.ToDateTime(txtTglLahir.Date);
				// Umur is the number of whole days since birth divided by 365.25, rounded half
				// away from zero. For example, 10,957 days gives 29.9986, which rounds to 30.
				UMUR = Convert.ToDouble(Convert.ToInt32(Math.Round(diffResult.Days / 365.25, 0, MidpointRounding.AwayFromZero)));
				// TglLahir is sent as the number of days since 1 January 1900 plus 2. For example,
				// 1 January 2000 is 36,524 days later, so 36,526 is sent. UserId gets a "-1"
				// suffix.
				var response = await http.RequestJSONObject(
					HttpRequest.RESTServices.User,
					HttpRequest.METHOD.GET,
					"FormIlustrasiTempB",
					string.Format("Nama={0}&Premi={1}&TglLahir={2}&Umur={3}&KodeAgen={4}&NamaAgen={5}&UserId={6}&JK={7}",
								  Uri.EscapeDataString(txtNama.Text),
								  cboPremi.SelectedIndex,
								  (txtTglLahir.Date - new DateTime(1900, 1, 1)).TotalDays + 2,
								  UMUR,
								  App.CurrentUser.KODE_AGEN,
								  App.CurrentUser.NAMA_AGEN,
								  App.CurrentUser.USERID + "-1",
								  cboJK.SelectedIndex
								 ),
					typeof(BindingFile)) as BindingFile;
				// A null reply shows the connection message. A STATUS other than 1 shows the
				// session message. A null DATA with STATUS 1 shows the no-illustration message.
				if (response != null)
				{
					if (response.STATUS == 1)
					{
						if (response.DATA != null)
						{
							// Any error while opening the PDF is caught and dropped, and no alert
							// is shown.
							try
							{
								await App.OpenPdfBinary(response.DATA);
							}
							catch
							{
							}
						}
						else
						{
							await DisplayAlert("Simulasi Ilustrasi Manfaat zentabex", "Tidak ada ilustrasi yang dapat ditampilkan.", "Ok");
						}
					}
					else
					{
						await DisplayAlert("Simulasi Ilustrasi Manfaat zentabex", "Session Login Expired", "Ok");
					}
				}
				else
				{
                    await DisplayAlert("Simulasi Ilustrasi Manfaat zentabex", "Tidak dapat terhubung ke server." + txtTglLahir.Date.ToString(), "Ok");
				}
			}

            // Runs on every path, including when validation failed before the dialog was shown.
            App.PageHome.HideDialog();
		}

		/// <summary>
		/// Returns 0 when CURRENTDATE is before the birth date. Otherwise it adjusts the days of
		/// the month and rounds (years×360 + months×30 + days) / 360 half away from zero. For
		/// example, a birth date of 15 March 2000 and a current date of 15 September 2024 give
		/// 8,820 / 360 = 24.5, which rounds to 25.
		/// </summary>
		public int YearFrac(DateTime CURRENTDATE, DateTime DOBTERTANGGUNG)
		{
			if (CURRENTDATE < DOBTERTANGGUNG)
				return 0;
			int DayCurrentDate = CURRENTDATE.Day;
			int DayDOBTERTANGGUNG = DOBTERTANGGUNG.Day;
			switch (DayDOBTERTANGGUNG)
			{
				// A birth day of 31 counts as 30, and so does a current day of 31.
				case 31:
					{
						DayDOBTERTANGGUNG = 30;
						if (DayCurrentDate == 31) DayCurrentDate = 30;
						break;
					}
				case 30:
					{
						if (DayCurrentDate == 31)
							DayCurrentDate = 30;
						break;
					}
				// A birth date of 29 February counts as day 30. A current date on the last day of
				// February also becomes 30.
				case 29:
					{
						if (DOBTERTANGGUNG.Month == 2)
						{
							DayDOBTERTANGGUNG = 30;
							if (CURRENTDATE.Month == 2)
							{
								// if last day of february, 29 and 28 in leap or not leap year respectively.
								if (CURRENTDATE.Day == 28 + (DateTime.IsLeapYear(CURRENTDATE.Year) ? 1 : 0))
								{
									DayCurrentDate = 30;
								}
							}
						}
						break;
					}
				case 28:
					{
						// Only 28 February in a non-leap year, the last day of that month, is
						// treated like 29 February above.
						if (DOBTERTANGGUNG.Month == 2 && DateTime.IsLeapYear(DOBTERTANGGUNG.Year) == false)
						{
							DayDOBTERTANGGUNG = 30;
							if (CURRENTDATE.Month == 2)
							{
								// if last day of february, 29 and 28 in leap or not leap year respectively.
								if (CURRENTDATE.Day == 28 + (DateTime.IsLeapYear(CURRENTDATE.Year) ? 1 : 0))
								{
									DayCurrentDate = 30;
								}
							}
						}
						break;
					}
			}

			return Convert.ToInt32(Math.Round(
								   ((CURRENTDATE.Year - DOBTERTANGGUNG.Year) * 360
									+ (CURRENTDATE.Month - DOBTERTANGGUNG.Month) * 30
									+ (DayCurrentDate - DayDOBTERTANGGUNG))
								   / 360.0, 0, MidpointRounding.AwayFromZero));
		}
	}
}
