/*
 * Collects a name, birth date, gender, premium and payment frequency, validates them and requests
 * an illustration PDF from the "IlustrasiGainShow" service, then opens it with App.OpenPdfBinary.
 * BtnSubmit_Clicked chains its checks through the flag luluspremi1: a failing check sets it to 0
 * and shows an alert, and most later checks are skipped once it is 0. Age is measured two ways:
 * YearFrac, a 30/360 day count rounded to whole years, drives the age limits, while days divided
 * by 365.25 gives the age sent to the server. The handler maps the combo boxes' SelectedIndex
 * values back to the amounts and frequency names set up in the constructor.
 */
using System;
using EAF.Utils;
using LorveBex.Controls;
using LorveBex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Utils;
using LorveBex.Utils.Tables;

namespace LorveBex.Views
{
    public partial class FormSimulasiIlustrasiGain : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                int statusBarHeight = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        public FormSimulasiIlustrasiGain()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;

            TapGestureRecognizer backTapped = new TapGestureRecognizer();
            backTapped.Tapped += (s, e) => { Navigation.PopModalAsync(); };
            btnBack.GestureRecognizers.Add(backTapped);
            // In the handler, index 0, 1 and 2 become premiums of 350000, 700000 and 1000000;
            // index 2 also raises the minimum age from 17 to 40.
            cboPremi.ItemSource.Add(0, "Rp. 350.000,-");
            cboPremi.ItemSource.Add(1, "Rp. 700.000,-");
            cboPremi.ItemSource.Add(2, "Rp. 1.000.000,-");
            cboPremi.SelectedIndex = 0;
            // Index 0 is the "Pilih" placeholder; the selected index is sent unchanged as the JK
            // parameter.
            cboJK.ItemSource.Add(0, "Pilih");
            cboJK.ItemSource.Add(1, "Laki-Laki");
            cboJK.ItemSource.Add(2, "Wanita");
            cboJK.SelectedIndex = 0;
            // Index 0 is the placeholder, and the handler rejects it with its own alert.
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
            // luluspremi1 stays 1 only while every check passes; cek only stops the character loop
            // below.
            int luluspremi1 = 1;
            int cek = 0;
            // The three name checks cover null or empty, then empty, then whitespace-only text;
            // because each later one runs only while the flag is 1, at most one of them alerts.
            if (txtNama.Text == "" || txtNama.Text == null)
            {
                luluspremi1 = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Gain Protection 3i", "Nama harus diisi.", "Ok");
            }
            if(luluspremi1 == 1)
            {
                if (string.IsNullOrEmpty(txtNama.Text))
                {
                    luluspremi1 = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat Gain Protection 3i", "Nama harus diisi.", "Ok");
                }
            }
            if(luluspremi1 == 1)
            {
                if (string.IsNullOrWhiteSpace(txtNama.Text))
                {
                    luluspremi1 = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat Gain Protection 3i", "Nama harus diisi.", "Ok");
                }
            }
            if(luluspremi1 == 1)
            {
                cek = 0;
                var inputString = txtNama.Text;
                char[] values = inputString.ToCharArray();
                foreach (char letter in values)
                {
                    // A carriage return (13) or line feed (10) anywhere in the name fails the
                    // check, and the loop stops at the first one found.
                    if (letter == 13 || letter == 10)
                    {
                        await DisplayAlert("Simulasi Ilustrasi Manfaat Gain Protection 3i", "Nama tidak boleh terdapat karakter enter", "Ok");
                        luluspremi1 = 0;
                        cek = 1;
                    }
                    if (cek == 1)
                        break;
                }

            }
            
            // A birth date in the future is replaced by today before the age is measured.
            Age age = new Age(txtTglLahir.Date > DateTime.Today ? DateTime.Today : txtTglLahir.Date, DateTime.Today);

            if (luluspremi1 == 1 && age.Years == 0)
            {
                luluspremi1 = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Gain Protection 3i", "Usia harus lebih besar dari 0 tahun.", "Ok");
            }

            if (luluspremi1 == 1 && age.Years >= 60)
            {
                luluspremi1 = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Gain Protection 3i", "Usia Tertanggung harus dibawah 60 tahun.", "Ok");
            }
            if (luluspremi1 == 1)
            {
                double hitungumur = (System.DateTime.Now.Date - Convert.ToDateTime(txtTglLahir.Date)).Days / 365.25;
                double umurpemegang_polis = Math.Round(hitungumur, 0, MidpointRounding.AwayFromZero);
                int umur_pemegang_polis = Convert.ToInt32(umurpemegang_polis);
                // YearFrac rounds to the nearest year, so the limits apply to that rounded age.
                // For example, born 15 Mar 1990 and checked on 10 Mar 2024: (34*360 + 0*30 +
                // (10-15))/360 = 33.99, which becomes 34.
                int yearFrac = YearFrac(System.DateTime.Now, System.Convert.ToDateTime(txtTglLahir.Date));
                // Premium indexes 0 and 1 need a rounded age of at least 17, and index 2 needs at
                // least 40; every choice needs an age below 60.
                if (cboPremi.SelectedIndex != 2)
                {
                    if (yearFrac < 17)
                    {
                        luluspremi1 = 0;
                        await DisplayAlert("Simulasi Ilustrasi Manfaat Gain Protection 3i", "Usia Tertanggung harus 17 tahun keatas.", "Ok");

                    }
                }
                else
                {
                    if (yearFrac < 40)
                    {
                        luluspremi1 = 0;
                        await DisplayAlert("Simulasi Ilustrasi Manfaat Gain Protection 3i", "Usia Tertanggung harus 40 tahun keatas.", "Ok");

                    }
                }
                if (yearFrac >= 60)
                {
                    luluspremi1 = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat Gain Protection 3i", "Usia Tertanggung harus dibawah 60 tahun.", "Ok");
                }
            }

            // This check does not test the flag, so it can show a second alert after an earlier
            // failure.
            if (cboFrekBayar.SelectedIndex == 0)
            {
                luluspremi1 = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Gain Protection 3i", "Harap memilih frekuensi pembayaran premi.", "Ok");
            }
            if (luluspremi1 == 1)
            {
                // The wait dialog is shown only on this path, but HideDialog at the end runs on
                // every path.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                decimal premi;
                premi = 0;
                int masa;
                masa = 0;
                string bayar;
                bayar = "";
                double DOB;
                DOB = YearFrac(System.DateTime.Now,
                        System.Convert.ToDateTime(this.txtTglLahir.Date));
                // DOB first holds the YearFrac age and is then replaced by days/365.25 rounded
                // half away from zero. For example, 12410 days gives 33.98, so 34 is sent as umur.
                double res1 = (System.DateTime.Now.Date - Convert.ToDateTime(this.txtTglLahir.Date)).Days / 365.25;
                double ageappspol = Math.Round(res1, 0, MidpointRounding.AwayFromZero);
                DOB = Convert.ToDouble(Convert.ToInt32(ageappspol));

                if (cboPremi.SelectedIndex == 0)
                {
                    premi = 350000;
                }
                else if (cboPremi.SelectedIndex == 1)
                {
                    premi = 700000;
                }
                else if (cboPremi.SelectedIndex == 2)
                {
                    premi = 1000000;
                }
                // The term sent as pilih_masa is always 5.
                masa = 5;
                if (this.cboFrekBayar.SelectedIndex == 1)
                {
                    bayar = "Bulanan";
                }
                else if (this.cboFrekBayar.SelectedIndex == 2)
                {
                    bayar = "Kuartalan";
                }
                else if (this.cboFrekBayar.SelectedIndex == 3)
                {
                    bayar = "Semesteran";
                }
                else if (this.cboFrekBayar.SelectedIndex == 4)
                {
                    bayar = "Tahunan";
                }
                else
                {
                    // This is the fallback when the index is outside 1 to 4; validation above has
                    // already rejected 0.
                    bayar = "Bulanan";
                }
                HttpRequest request = new HttpRequest();

                // Only the name is URL-escaped, and it is sent as the UserID parameter; the agent
                // code and name from App.CurrentUser go in as they are. The result is null when
                // the request fails or the response is not a BindingFile.
                BindingFile id = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "IlustrasiGainShow", string.Format("UserID={0}&premi={1}&bayar={2}&umur={3}&pilih_masa={4}&kode_agen={5}&nama_agen={6}&JK={7}",
                      Uri.EscapeDataString(this.txtNama.Text), premi, bayar, DOB, masa, App.CurrentUser.KODE_AGEN_AAJI, App.CurrentUser.NAMA_AGEN_AAJI, cboJK.SelectedIndex), typeof(BindingFile)) as BindingFile;
                if (id != null)
                {
                    // Any STATUS other than 1 is reported as an expired session.
                    if (id.STATUS == 1)
                    {
                        if (id.DATA != null)
                        {
                            try
                            {
                                // Errors while opening the PDF are swallowed, so the user sees no
                                // message.
                                await App.OpenPdfBinary(id.DATA);
                            }
                            catch
                            {

                            }
                            
                        }
                        else
                        {
                            await DisplayAlert("Simulasi Ilustrasi Manfaat 3i", "Tidak ada ilustrasi yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Simulasi Ilustrasi Manfaat 3i", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await DisplayAlert("Simulasi Ilustrasi Manfaat 3i", "Tidak dapat terhubung ke server." + txtTglLahir.Date.ToString(), "Ok");
                }
            }
            App.PageHome.HideDialog();
        }
        /// <summary>
        /// Returns the age in whole years using a 30/360 count in which every month has 30 days; if
        /// the current date is before the birth date, the result is 0.
        /// </summary>
        public int YearFrac(DateTime CURRENTDATE, DateTime DOBTERTANGGUNG)
        {
            double YEARFRAC;
            var dayCURDATE = CURRENTDATE.Day;
            var dayDOBPemegang = DOBTERTANGGUNG.Day;
            if (CURRENTDATE < DOBTERTANGGUNG)
            {
                YEARFRAC = 0;
                return Convert.ToInt32(YEARFRAC);

            }

            // The day numbers are aligned to the 30-day month: a 31st becomes 30, and a birth on
            // the last day of February counts as day 30. In that February case, a current date on
            // the last day of February also counts as 30.
            switch (dayDOBPemegang)
            {
                case 31:
                    dayDOBPemegang = 30;
                    if (dayCURDATE == 31) dayCURDATE = 30;
                    break;

                case 30:
                    if (dayCURDATE == 31) dayCURDATE = 30;
                    break;

                case 29:
                    if (DOBTERTANGGUNG.Month == 2)
                    {
                        dayDOBPemegang = 30;
                        if (CURRENTDATE.Month == 2)
                        {
                            if (CURRENTDATE.Day == (28 + (DateTime.IsLeapYear(CURRENTDATE.Year) ? 1 : 0)))
                                dayCURDATE = 30;
                        }
                    }
                    break;

                // A birth on 28 February counts as month end only in a non-leap year, where 28 is
                // the last day.
                case 28:
                    if (DOBTERTANGGUNG.Month == 2 && !DateTime.IsLeapYear(DOBTERTANGGUNG.Year))
                    {
                        dayDOBPemegang = 30;
                        if (CURRENTDATE.Month == 2)
                        {
                            if (CURRENTDATE.Day == (28 + (DateTime.IsLeapYear(CURRENTDATE.Year) ? 1 : 0)))
                                dayCURDATE = 30;
                        }
                    }
                    break;
            }
            // Example: born 31 Jan 2000 and checked on 28 Feb 2023. The birth day becomes 30 and
            // the current day stays 28, so (23*360 + 1*30 - 2)/360 = 23.08, which rounds to 23.
            return Convert.ToInt32(Math.Round((((CURRENTDATE.Year - DOBTERTANGGUNG.Year) * 360) + ((CURRENTDATE.Month - DOBTERTANGGUNG.Month) * 30) + (dayCURDATE - dayDOBPemegang)) / 360d, 0, MidpointRounding.AwayFromZero));
        }
    }
}
