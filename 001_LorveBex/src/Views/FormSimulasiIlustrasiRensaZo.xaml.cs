/*
 * Lets the user enter a name, birth date, premium option and gender, validates them, and fetches a
 * RensaZo illustration PDF from the User REST service. The constructor fills the pickers and wires
 * the back tap and submit button, and OnAppearing adds top padding on newer Android versions.
 * BtnSubmit_Clicked runs the checks in order, stopping at the first failure through ret, then
 * sends the query and opens the returned bytes. YearFrac provides the 30/360 age for the finer age
 * bounds.
 */
using LorveBex.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using LorveBex.Models;
using EAF.Utils;

namespace LorveBex.Views
{
    public partial class FormSimulasiIlustrasiRensaZo : ContentPage
    {
        /// <summary>
        /// Runs on every appearance. The padding is replaced only while its top is under 10, so a
        /// top of 10 or more is left alone, and the left, right and bottom padding become 0.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == "Android" && DeviceInfo.Version.Major >= 15)
            {
                // Falls back to 24 when no IStatusBarService is registered or it yields null.
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        /// <summary>
        /// With the navigation bar and its back button hidden, the btnBack tap is the only way
        /// back; it pops the modal stack, so this page must be shown with PushModalAsync.
        /// </summary>
        public FormSimulasiIlustrasiRensaZo()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20d;
            layoutBack.IsVisible = true;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizer);

            // The server receives the picker index as Premi, not the amount. Index 2 here is the
            // Rp. 1.000.000 option and carries the 40-year minimum, so the entry order matters to
            // both the request and validation.
            cboPremi.ItemSource.Add(0, "Rp. 350.000,-");
            cboPremi.ItemSource.Add(1, "Rp. 700.000,-");
            cboPremi.ItemSource.Add(2, "Rp. 1.000.000,-");
            cboPremi.SelectedIndex = 0;

            // Index 0 is the placeholder rejected on submit; the index itself is sent as JK.
            cboJK.ItemSource.Add(0, "Pilih");
            cboJK.ItemSource.Add(1, "Laki-Laki");
            cboJK.ItemSource.Add(2, "Wanita");
            cboJK.SelectedIndex = 0;
           

            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;
            
        }

        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
           
                // ret turns 0 at the first failed rule, and every later check requires ret == 1,
                // so only one validation alert is shown per tap.
                int ret = 1;
                int found = 0;
                if (txtNama.Text == "" || txtNama.Text == null)
                {
                    ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat RensaZo", "Nama harus diisi.", "Ok");
                }

                if (ret == 1 && string.IsNullOrEmpty(txtNama.Text))
            {
                ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat RensaZo", "Nama harus diisi.", "Ok");
                }

                // Catches names made only of whitespace, which the earlier tests let through.
                if (ret == 1 && string.IsNullOrWhiteSpace(txtNama.Text))
            {
                ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat RensaZo", "Nama harus diisi.", "Ok");
                }

                if (ret == 1)
            {
                found = 0;
                var namaDebug = txtNama.Text;
                var Nama = namaDebug.ToCharArray();
                // The scan stops at the first carriage return or line feed via found, so its alert
                // is shown once.
                for (var i = 0; i < Nama.Length; i++)
                {
                    if (Nama[i] == '\r' || Nama[i] == '\n')
                    {
                        await DisplayAlert("Simulasi Ilustrasi Manfaat RensaZo", "Nama tidak boleh terdapat karakter enter", "Ok");
                        ret = 0;
                        found = 1;
                    }
                    if (found == 1)
                        break;
                }
            }

                // Years must be at least 1 and below 60 here. The finer age rules below use a
                // different age calculation. A birth date after today counts as today (0 years).
                Age age = new Age(txtTglLahir.Date > System.DateTime.Today ? System.DateTime.Today : txtTglLahir.Date, System.DateTime.Today);
            if (ret == 1 && age.Years == 0)
            {
                ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat RensaZo", "Usia harus lebih besar dari 0 tahun.", "Ok");
                }

                if (ret == 1 && age.Years >= 60)
            {
                ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat RensaZo", "Usia Tertanggung harus dibawah 60 tahun.", "Ok");
            }

                // Unlike the Mapan page, gender is checked here before the YearFrac age rules.
                if (ret == 1 && cboJK.SelectedIndex == 0)
            {
                ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat 3i", "Jenis kelamin harus dipilih.", "Ok");
            }
            
                var med = 0;
                if (ret == 1)
            {
                var umur = (DateTime.Now.Date - Convert.ToDateTime(txtTglLahir.Date));
                var YearAge = System.Math.Round((umur.Days / 365.25), 0, MidpointRounding.AwayFromZero);
                    med = Convert.ToInt32(YearAge);
                // The checks below read YearFrac's rounded 30/360 age. For example, 39 years 6
                // months gives 39.5, which rounds to 40 and meets the 40-year minimum, while 59.5
                // rounds to 60 and fails the upper bound.
                med = YearFrac(DateTime.Now, Convert.ToDateTime(txtTglLahir.Date));
                // Index 2 needs at least 40 years, and the other two options need at least 17. The
                // under-17 and 60-or-over cases cannot both hold, so only one alert results.
                if (cboPremi.SelectedIndex == 2)
                {
                    if (med < 40)
                    {
                        ret = 0;
                        await DisplayAlert("Simulasi Ilustrasi Manfaat RensaZo", "Usia Tertanggung harus 40 tahun keatas.", "Ok");
                    }
                }
                else
                {
                    if (med < 17)
                    {
                        ret = 0;
                        await DisplayAlert("Simulasi Ilustrasi Manfaat RensaZo", "Usia Tertanggung harus 17 tahun keatas.", "Ok");
                    }
                }
                if (med >= 60)
                {
                    ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat RensaZo", "Usia Tertanggung harus dibawah 60 tahun.", "Ok");
                }
            }

            if (ret == 1)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                double dUsiaTertanggung = YearFrac(DateTime.Now, Convert.ToDateTime(txtTglLahir.Date));

                // The age sent as Umur is elapsed days / 365.25 rounded away from zero; for
                // example, 21,000 days gives 57.49 and is sent as 57. It can differ from the
                // YearFrac age checked above.
                var umur = (DateTime.Now.Date - Convert.ToDateTime(txtTglLahir.Date));
                var YearAge = System.Math.Round((umur.Days / 365.25),0,MidpointRounding.AwayFromZero);
                dUsiaTertanggung = Convert.ToDouble(Convert.ToInt32(YearAge));

                HttpRequest requester = new HttpRequest();
                // The name is URL-escaped, Premi and JK are picker indexes, and TglLahir is the
                // day count from 1 January 1900 to the birth date plus 2, so 50 days after that
                // base sends 52. A null response, or one that is not a BindingFile, ends up in the
                // connection alert.
                var dynResult = (await requester.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, 
                    HttpRequest.METHOD.GET, "FormIlustrasiRensazo", string.Format(
                    "Nama={0}&Premi={1}&TglLahir={2}&Umur={3}&KodeAgen={4}&NamaAgen={5}&UserId={6}&JK={7}",
                    Uri.EscapeDataString(txtNama.Text), //0
                    cboPremi.SelectedIndex,//1
                    (txtTglLahir.Date - new DateTime(1900, 1, 1)).TotalDays + 2,//2
                    dUsiaTertanggung,//3
                    App.CurrentUser.KODE_AGEN,//4
                    App.CurrentUser.NAMA_AGEN,//5
                    App.CurrentUser.USERID + "-1",//6
                    cboJK.SelectedIndex//7
                    ), typeof(BindingFile)) ) as BindingFile;
                // A non-null result with STATUS 1 and DATA present is opened as a PDF. STATUS 1
                // without DATA gives the no-illustration alert, and any other STATUS gives the
                // session-expired alert.
                if (dynResult != null)
                {
                    if (dynResult.STATUS == 1)
                    {
                        if (dynResult.DATA != null)
                        {
                            // Exceptions from OpenPdfBinary are caught here, so the method always
                            // goes on to HideDialog.
                            try
                            {
                                await App.OpenPdfBinary(dynResult.DATA);
                            }
                            catch
                            {
                            }
                            
                        }
                        else
                        {
                            await DisplayAlert("Simulasi Ilustrasi Manfaat RensaZo", "Tidak ada ilustrasi yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Simulasi Ilustrasi Manfaat RensaZo", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await DisplayAlert("Simulasi Ilustrasi Manfaat RensaZo", "Tidak dapat terhubung ke server." + txtTglLahir.Date.ToString(), "Ok");
                }
            }
            
            // Reached on every path, including failed validation where ShowDialog was never
            // called.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Returns the whole-year age on a 30/360 day count, with midpoints rounded away from zero.
        /// It gives 0 if CURRENTDATE is earlier than DOBTERTANGGUNG.
        /// </summary>
        public int YearFrac(DateTime CURRENTDATE, DateTime DOBTERTANGGUNG)
        {
            if (CURRENTDATE < DOBTERTANGGUNG)
                return 0;

            var currentDay = CURRENTDATE.Day;
            var dobDay = DOBTERTANGGUNG.Day;

            // Month-end days are normalised to 30. A birth day of 31 becomes 30; a current day of
            // 31 becomes 30 when the birth day is 30 or 31; and a February birth date on the
            // month's last day, the 29th or a non-leap 28th, becomes 30, along with a current date
            // on February's last day.
            switch (dobDay)
            {
                case 31:
                    dobDay = 30;
                    if (currentDay == 31)
                    {
                        currentDay = 30;
                    }
                    break;

                case 30:
                    if (currentDay == 31)
                    {
                        currentDay = 30;
                    }
                    break;

                case 29:
                    if (DOBTERTANGGUNG.Month == 2)
                    {
                        dobDay = 30;
                        if (CURRENTDATE.Month == 2)
                        {
                            if (CURRENTDATE.Day == 28 + (DateTime.IsLeapYear(CURRENTDATE.Year) ? 1 : 0))
                            {
                                currentDay = 30;
                            }
                        }
                    }
                    break;

                // A birth date of 28 February in a leap year is not February's last day, so it
                // keeps 28.
                case 28:
                    if (DOBTERTANGGUNG.Month == 2 && !DateTime.IsLeapYear(DOBTERTANGGUNG.Year))
                    {
                        dobDay = 30;
                        if (CURRENTDATE.Month == 2)
                        {
                            if (CURRENTDATE.Day == 28 + (DateTime.IsLeapYear(CURRENTDATE.Year) ? 1 : 0))
                            {
                                currentDay = 30;
                            }
                        }
                    }
                    break;
            }

            // Years weigh 360 days, months 30, and days 1. For example, 20 years apart with
            // current month 11 day 5 against birth month 3 day 20 gives 7200 + 240 − 15 = 7425,
            // and 7425 / 360 = 20.63, which rounds to 21.
            return (int)Math.Round((
                ((CURRENTDATE.Year - DOBTERTANGGUNG.Year) * 360) +
                ((CURRENTDATE.Month - DOBTERTANGGUNG.Month) * 30) +
                (currentDay - dobDay)) / 360.0, 0, MidpointRounding.AwayFromZero);


        }
    }
}
