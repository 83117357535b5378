/*
 * Validates the inputs of a benefit illustration simulation form and asks the User REST service to
 * build the illustration, then opens the returned PDF. The constructor fills the combo boxes and
 * wires the back tap and submit button. On submit, checks run in order and each one runs only
 * while the result flag is still 1. The only exception is the payment frequency check, which runs
 * regardless. The request and PDF step follow only if every check passed. YearFrac supplies a
 * 30/360-based rounded age that is used both for the 60-year limit and as a helper.
 */
using LorveBex.Utils;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
	[XamlCompilation(XamlCompilationOptions.Skip)]
	public partial class FormSimulasiIlustrasiIstikmal : ContentPage
	{
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // On Android with a major OS version of 15 or higher, the top padding is set to the
            // status bar height. The height falls back to 24 when no IStatusBarService is
            // registered. The padding is set only while the top is still under 10, so a later
            // appearance of the page does not overwrite it.
            if ((Device.RuntimePlatform == Device.Android) &&
            (Xamarin.Essentials.DeviceInfo.Version.Major >= 15))
            {
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        public FormSimulasiIlustrasiIstikmal ()
		{
			InitializeComponent ();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            // The system navigation bar is hidden, so layoutBack/btnBack acts as the back control
            // and closes this modal page.
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            TapGestureRecognizer backTap = new TapGestureRecognizer();
            backTap.Tapped += (object s, EventArgs e) => { Navigation.PopModalAsync(); };
            btnBack.GestureRecognizers.Add(backTap);


            // The premium combo sends its selected index (0 to 4), not the amount text, as the
            // Premi query value.
            cboPremi.ItemSource.Add(0, "Rp. 350.000,-");
            cboPremi.ItemSource.Add(1, "Rp. 500.000,-");
            cboPremi.ItemSource.Add(2, "Rp. 700.000,-");
            cboPremi.ItemSource.Add(3, "Rp. 1.000.000,-");
            cboPremi.ItemSource.Add(4, "Rp. 2.000.000,-");
            cboPremi.SelectedIndex = 0;

            // Index 0 "Pilih" is a placeholder that the submit checks reject for gender and
            // payment frequency.
            cboJK.ItemSource.Add(0, "Pilih");
            cboJK.ItemSource.Add(1, "Laki-Laki");
            cboJK.ItemSource.Add(2, "Wanita");
            cboJK.SelectedIndex = 0;

            cboFrekBayar.ItemSource.Add(0, "Pilih");
            cboFrekBayar.ItemSource.Add(1, "Bulanan");
            cboFrekBayar.ItemSource.Add(2, "Kuartalan");
            cboFrekBayar.ItemSource.Add(3, "Semesteran");
            cboFrekBayar.ItemSource.Add(4, "Tahunan");
            cboFrekBayar.SelectedIndex = 0;

            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;
        }

        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            int ret = 1;
            int IsThereEnter = 0;

            // Only the first failing name check shows an alert, because each later one requires
            // ret == 1. The whitespace test also rejects names made only of spaces.
            if ((txtNama.Text == "") || (txtNama.Text == null))
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Nama harus diisi.", "Ok");
            }

            if ((ret == 1) && (string.IsNullOrEmpty(txtNama.Text)))
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Nama harus diisi.", "Ok");
            }
            if ((ret == 1) && (string.IsNullOrWhiteSpace(txtNama.Text)))
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Nama harus diisi.", "Ok");
            }
            if (ret == 1)
            {
                IsThereEnter = 0;
                // The scan stops at the first carriage return or line feed, so at most one alert
                // is shown.
                foreach (char c in txtNama.Text.ToCharArray())
                {
                    if (c == '\r' || c == '\n')
                    {
                        await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Nama tidak boleh terdapat karakter enter", "Ok");
                        ret = 0;
                        IsThereEnter = 1;
                    }
                    if (IsThereEnter == 1)
                        break;
                }
            }

            // A birth date after today is replaced by today, so Age is never given a start later
            // than its end.
            Age age = new Age(txtTglLahir.Date > DateTime.Today ? DateTime.Today : txtTglLahir.Date, DateTime.Today);
            if (ret == 1)
            {
                if (age.Years == 0)
                {
                    ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Usia Peserta harus lebih besar dari 0 tahun.", "Ok");
                }
            }

            if (ret == 1)
            {
                if (age.Years >= 60)
                {
                    ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Usia Peserta harus dibawah 60 tahun.", "Ok");
                }
            }

            if (ret == 1)
            {
                TimeSpan ts = DateTime.Now.Date - Convert.ToDateTime(txtTglLahir.Date);

                int res = Convert.ToInt32(Math.Round((ts.Days / 365.25), 0, MidpointRounding.AwayFromZero));
                // This check is stricter than age.Years because YearFrac rounds half away from
                // zero. For example, 59 years and 7 months gives (59*360 + 7*30)/360 = 59.58,
                // which rounds to 60 and is rejected.
                if (YearFrac(System.DateTime.Now, Convert.ToDateTime(txtTglLahir.Date)) >= 60)
                {
                    ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Usia Peserta harus dibawah 60 tahun.", "Ok");
                }

                if((ret == 1) && (cboJK.SelectedIndex == 0))
                {
                    ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Jenis kelamin harus dipilih.", "Ok");
                }
            }

            // This check is not gated on ret, so it can add a second alert after an earlier
            // failure.
            if(cboFrekBayar.SelectedIndex == 0)
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Harap memilih frekuensi pembayaran premi.", "Ok");
            }

            if (ret == 1)
            {
                // The wait dialog shown here is hidden by the HideDialog call at the end of the
                // method, on every path.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                string freqbayar = "";
                double umur = YearFrac(System.DateTime.Now, Convert.ToDateTime(txtTglLahir.Date));

                TimeSpan ts = DateTime.Now.Date - Convert.ToDateTime(txtTglLahir.Date);            
                // The age actually sent is the whole days since birth divided by 365.25, rounded.
                // For example, 10000 days gives 27.38, so 27 is sent.
                umur = Convert.ToDouble(Convert.ToInt32(Math.Round((ts.Days / 365.25), 0, MidpointRounding.AwayFromZero)));

                // Any index other than 1 to 4 falls back to "Bulanan", though the earlier check
                // already excludes 0.
                if (cboFrekBayar.SelectedIndex == 1)
                    freqbayar = "Bulanan";
                else if (cboFrekBayar.SelectedIndex == 2)
                    freqbayar = "Kuartalan";
                else if(cboFrekBayar.SelectedIndex == 3)
                    freqbayar = "Semesteran";
                else if (cboFrekBayar.SelectedIndex == 4)
                    freqbayar = "Tahunan";
                else
                    freqbayar = "Bulanan";


                EAF.Utils.HttpRequest req = new EAF.Utils.HttpRequest();
                // TglLahir is sent as the day count from 1 January 1900 plus 2. For example, 10
                // January 1990 gives 32881 + 2 = 32883. JK carries the combo index (1 or 2), and
                // UserId gets a "-1" suffix.
                Models.BindingFile ret1 = await req.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User,
                      EAF.Utils.HttpRequest.METHOD.GET, "FormIlustrasiIstikmal", string.Format("Nama={0}&Premi={1}&TglLahir={2}&Umur={3}&KodeAgen={4}&NamaAgen={5}&UserId={6}&JK={7}&bayar={8}",
                      Uri.EscapeDataString(txtNama.Text), cboPremi.SelectedIndex, (txtTglLahir.Date - new DateTime(1900, 1, 1)).TotalDays + 2,
                      umur, App.CurrentUser.KODE_AGEN, App.CurrentUser.NAMA_AGEN, App.CurrentUser.USERID + "-" + "1", cboJK.SelectedIndex, freqbayar), typeof(Models.BindingFile)) as Models.BindingFile;
                // A null reply is reported as a connection failure, and any STATUS other than 1 is
                // reported as an expired session.
                if (ret1 != null)
                {
                    if (ret1.STATUS == 1)
                    {
                        if (ret1.DATA != null)
                        {
                            try
                            {
                                // Any exception raised while opening the PDF is caught and
                                // ignored, so execution still reaches HideDialog.
                                await App.OpenPdfBinary(ret1.DATA);

                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Tidak ada ilustrasi yang dapat ditampilkan.", "Ok");
                        }

                    }
                    else
                    {
                        await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Tidak dapat terhubung ke server." + txtTglLahir.Date.ToString(), "Ok");
                }

            }

          

            // This also runs when validation failed and no dialog was shown.
            App.PageHome.HideDialog();

        }
        /// <summary>
        /// Returns the whole years between the birth date and the current date on a 30/360 basis,
        /// rounded half away from zero. It returns 0 when the current date is before the birth
        /// date. For example, 15 March 2024 against 10 January 1990 gives 34*360 + 2*30 + 5 =
        /// 12305; divided by 360 that is 34.18, so 34.
        /// </summary>
        public int YearFrac(DateTime CURRENTDATE, DateTime DOBTERTANGGUNG)
        {
            if (CURRENTDATE < DOBTERTANGGUNG)
                return 0;

            int Day1 = CURRENTDATE.Day;
            int Day2 = DOBTERTANGGUNG.Day;
            // Day 31 of either date is treated as 30. A birth date at the end of February (the
            // 29th, or the 28th in a non-leap year) counts as day 30. The current day also counts
            // as 30 when it is the last day of February.
            switch (Day2)
            {
                case 31:
                    Day2 = 30;
                    if (Day1 == 31)
                    {
                        Day1 = 30;
                    }
                    break;
                case 30:
                    if(Day1 == 31)
                    {
                        Day1 = 30;
                    }
                    break;
                case 29:
                    if (DOBTERTANGGUNG.Month == 2)
                    {
                        Day2 = 30;
                        if (CURRENTDATE.Month == 2)
                        {
                            // For example, a birth date of 28 February 1999 with a current date of
                            // 29 February 2024 sets both days to 30. That gives 25*360 / 360 = 25.
                            if (CURRENTDATE.Day == (28 + (DateTime.IsLeapYear(CURRENTDATE.Year) ? 1 : 0)))
                            {
                                Day1 = 30;
                            }
                        }
                    }
                    break;
                case 28:
                    if ((DOBTERTANGGUNG.Month == 2) && !(DateTime.IsLeapYear(DOBTERTANGGUNG.Year)))
                    {
                        Day2 = 30;
                        if (CURRENTDATE.Month == 2)
                        {
                            if (CURRENTDATE.Day == (28 + (DateTime.IsLeapYear(CURRENTDATE.Year) ? 1 : 0)))
                            {
                                Day1 = 30;
                            }
                        }
                    }
                    break;
            }

            // Each year adds 360 and each month adds 30, so only the day difference can be
            // negative and reduce the total.
            return (int)Math.Round(((((CURRENTDATE.Year - DOBTERTANGGUNG.Year) * 360) + ((CURRENTDATE.Month - DOBTERTANGGUNG.Month) * 30) + (Day1 - Day2)) / (double)360), 0, MidpointRounding.AwayFromZero);
        }
    }
}
