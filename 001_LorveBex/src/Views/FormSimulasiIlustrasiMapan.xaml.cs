/*
 * Lets the user enter a name, birth date, premium option and gender, checks them, and asks the
 * User REST service for a Mapan illustration, which comes back as a PDF. The constructor fills
 * both pickers and wires the back tap and the submit button. BtnSubmit_Clicked runs its checks in
 * sequence, skipping each once ret is 0, then sends the query and opens the returned bytes.
 * YearFrac gives the 30/360 age used for the age bounds.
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
    public partial class FormSimulasiIlustrasiMapan : ContentPage
    {
        /// <summary>
        /// The navigation bar and its back button are hidden, so the btnBack tap is the only way
        /// out; it pops a modal page, so this page has to be pushed with PushModalAsync.
        /// </summary>
        public FormSimulasiIlustrasiMapan()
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

            // Premi carries the picker index, not the amount text, and index 2 triggers the
            // 40-year minimum below. Inserting or reordering entries therefore changes both what
            // the server receives and which option carries that rule.
            cboPremi.ItemSource.Add(0, "Rp. 350.000,-");
            cboPremi.ItemSource.Add(1, "Rp. 500.000,-");
            cboPremi.ItemSource.Add(2, "Rp. 700.000,-");
            cboPremi.ItemSource.Add(3, "Rp. 1.000.000,-");
            cboPremi.ItemSource.Add(4, "Rp. 2.000.000,-");
            cboPremi.SelectedIndex = 0;

            // Index 0 is a placeholder that submission rejects; the server receives 1 or 2 as JK.
            cboJK.ItemSource.Add(0, "Pilih");
            cboJK.ItemSource.Add(1, "Laki-Laki");
            cboJK.ItemSource.Add(2, "Wanita");
            cboJK.SelectedIndex = 0;


            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;
        }

        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {

            // ret stays 1 while every check passes, and later checks test it first, so one tap
            // shows at most one validation alert, from the first rule that fails.
            int ret = 1;
            int found = 0;
            if (txtNama.Text == "" || txtNama.Text == null)
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Mapan", "Nama harus diisi.", "Ok");
            }

            if (ret == 1 && string.IsNullOrEmpty(txtNama.Text))
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Mapan", "Nama harus diisi.", "Ok");
            }

            // A name made only of spaces passes the two tests above and is rejected here.
            if (ret == 1 && string.IsNullOrWhiteSpace(txtNama.Text))
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Mapan", "Nama harus diisi.", "Ok");
            }

            if (ret == 1)
            {
                found = 0;
                var namaDebug = txtNama.Text;
                var Nama = namaDebug.ToCharArray();
                // found stops the scan at the first carriage return or line feed, so the alert
                // appears once.
                for (var i = 0; i < Nama.Length; i++)
                {
                    if (Nama[i] == '\r' || Nama[i] == '\n')
                    {
                        await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Mapan", "Nama tidak boleh terdapat karakter enter", "Ok");
                        ret = 0;
                        found = 1;
                    }
                    if (found == 1)
                        break;
                }
            }

            // A birth date after today is clamped to today, so the age is never measured from a
            // future date.
            Age age = new Age(txtTglLahir.Date > System.DateTime.Today ? System.DateTime.Today : txtTglLahir.Date, System.DateTime.Today);
            if (ret == 1 && age.Years == 0)
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Mapan", "Usia harus lebih besar dari 0 tahun.", "Ok");
            }

            if (ret == 1 && age.Years >= 60)
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Mapan", "Usia Tertanggung harus dibawah 60 tahun.", "Ok");
            }

            var med = 0;
            if (ret == 1)
            {
                var umur = (DateTime.Now.Date - Convert.ToDateTime(txtTglLahir.Date));
                var YearAge = System.Math.Round((umur.Days / 365.25), 0, MidpointRounding.AwayFromZero);
                med = Convert.ToInt32(YearAge);
                // The bounds below use YearFrac's rounded 30/360 age. Someone aged 16 years 6
                // months gives 16.5, which rounds to 17 and passes the 17-year minimum. Likewise
                // 59.5 rounds to 60 and is rejected.
                med = YearFrac(DateTime.Now, Convert.ToDateTime(txtTglLahir.Date));
                // Premium index 2, the Rp. 700.000 option on this page, needs at least 40 years;
                // every other option needs at least 17.
                if (cboPremi.SelectedIndex == 2)
                {
                    if (med < 40)
                    {
                        ret = 0;
                        await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Mapan", "Usia Tertanggung harus 40 tahun keatas.", "Ok");
                    }
                }
                else
                {
                    if (med < 17)
                    {
                        ret = 0;
                        await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Mapan", "Usia Tertanggung harus 17 tahun keatas.", "Ok");
                    }
                }
                if (med >= 60)
                {
                    ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Mapan", "Usia Tertanggung harus dibawah 60 tahun.", "Ok");
                }
                // On this page gender is checked only after the age rules pass.
                if (ret == 1 && cboJK.SelectedIndex == 0)
                {
                    ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat 3i", "Jenis kelamin harus dipilih.", "Ok");
                }
            }

            if (ret == 1)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                double dUsiaTertanggung = YearFrac(DateTime.Now, Convert.ToDateTime(txtTglLahir.Date));

                // Umur is sent as elapsed days divided by 365.25, rounded away from zero. For
                // example, 14,600 days gives 39.97 and is sent as 40. This figure can differ by
                // one from the YearFrac age used in validation.
                var umur = (DateTime.Now.Date - Convert.ToDateTime(txtTglLahir.Date));
                var YearAge = System.Math.Round((umur.Days / 365.25), 0, MidpointRounding.AwayFromZero);
                dUsiaTertanggung = Convert.ToDouble(Convert.ToInt32(YearAge));

                HttpRequest requester = new HttpRequest();
                // TglLahir is the number of days from 1 January 1900 to the birth date, plus 2, so
                // a birth date 100 days after that base sends 102. A null result, whether returned
                // by the request or produced by the as-cast, is reported as a connection failure.
                var dynResult = (await requester.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User,
                    HttpRequest.METHOD.GET, "FormIlustrasiAsuransiMapan", string.Format(
                    "Nama={0}&Premi={1}&TglLahir={2}&Umur={3}&KodeAgen={4}&NamaAgen={5}&UserId={6}&JK={7}",
                    Uri.EscapeDataString(txtNama.Text), //0
                    cboPremi.SelectedIndex,//1
                    (txtTglLahir.Date - new DateTime(1900, 1, 1)).TotalDays + 2,//2
                    dUsiaTertanggung,//3
                    App.CurrentUser.KODE_AGEN,//4
                    App.CurrentUser.NAMA_AGEN,//5
                    App.CurrentUser.USERID + "-1",//6
                    cboJK.SelectedIndex//7
                    ), typeof(BindingFile))) as BindingFile;
                if (dynResult != null)
                {
                    // A STATUS other than 1 is reported as an expired session; with STATUS 1,
                    // missing DATA gives the no-illustration alert.
                    if (dynResult.STATUS == 1)
                    {
                        if (dynResult.DATA != null)
                        {
                            // Any exception from opening the PDF is caught, so control still
                            // reaches HideDialog.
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
                            await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Mapan", "Tidak ada ilustrasi yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Mapan", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Mapan", "Tidak dapat terhubung ke server." + txtTglLahir.Date.ToString(), "Ok");
                }
            }

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Counts whole years from DOBTERTANGGUNG to CURRENTDATE on a 30/360 basis and rounds
        /// midpoints away from zero. It returns 0 when the current date is before the birth date.
        /// </summary>
        public int YearFrac(DateTime CURRENTDATE, DateTime DOBTERTANGGUNG)
        {
            if (CURRENTDATE < DOBTERTANGGUNG)
                return 0;

            var currentDay = CURRENTDATE.Day;
            var dobDay = DOBTERTANGGUNG.Day;

            // A birth day of 31 becomes 30. A current day of 31 becomes 30 when the birth day is
            // 30 or 31. A birth date on February's last day, meaning the 29th or the 28th of a
            // non-leap year, becomes 30, and a current date on February's last day then also
            // becomes 30.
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

                // Someone born on 29 February therefore completes a whole year on the last day of
                // each February, because both day values become 30 and the day term is 0.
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

            // Each year counts as 360 days and each month as 30. Example: 40 years apart, with
            // current month 2 day 10 and birth month 8 day 15, gives 14400 − 180 − 5 = 14215. Then
            // 14215 / 360 = 39.49, which rounds to 39.
            return (int)Math.Round((
                ((CURRENTDATE.Year - DOBTERTANGGUNG.Year) * 360) +
                ((CURRENTDATE.Month - DOBTERTANGGUNG.Month) * 30) +
                (currentDay - dobDay)) / 360.0, 0, MidpointRounding.AwayFromZero);


        }
    }
}
