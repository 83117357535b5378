/*
 * Shows an investment illustration form where the user picks a premium and a payment method and
 * enters a birth date. Pressing the process button validates the form, works out the age in whole
 * years with the nested Age class, and queries the Ilustrasi REST service. When the service
 * reports success, the returned Result.Token string becomes the source of a WebView shown on a new
 * modal page. Close pops the modal this page was shown in.
 */
using LorveBex.Models;
using EAF.Utils;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class Ilustrasi_investasi : ContentPage
    {
        /// <summary>
        /// Exposes the XAML-named scroll view so code outside the page can reach it.
        /// </summary>
        public ScrollView ViewScroll
        {
            get
            {
                return viewScroll;
            }
        }

        public Ilustrasi_investasi()
        {
            InitializeComponent();
            // Keys 0 to 2 are set here, but the request below sends the selected display text, not
            // the key.
            cboPremi.ItemSource.Add(0, "Rp. 350.000,-");
            cboPremi.ItemSource.Add(1, "Rp. 700.000,-");
            cboPremi.ItemSource.Add(2, "Rp. 1.000.000,-");
            cboCaraBayar.ItemSource.Add(0, "Bulanan");
            cboCaraBayar.ItemSource.Add(1, "Tahunan");
            cboCaraBayar.ItemSource.Add(2, "Sekaligus");
            btnClose.Clicked += btnClose_Clicked;
        }
        async void btnClose_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
        /// <summary>
        /// Stops at the first failed step: invalid form data, a future birth date, or a null or
        /// unsuccessful service reply. Only the birth date case shows an alert; the other cases
        /// leave the page silently as it is.
        /// </summary>
        async void btnProses_Clicked(object sender, EventArgs e)
        {
            if (await DataIsValid())
            {
                Age age;
                try
                {
                    // Age throws ArgumentException when the birth date is later than today, and
                    // the catch turns that into the alert below.
                    age = new Age(txtTglLahir.Date, DateTime.Today);
                }
                catch (ArgumentException)
                {
                    await DisplayAlert("Ilustrasi Investasi", "Tanggal Lahir tidak boleh melewati tanggal hari ini.", "Ok");
                    return;
                }
                string data = "";
                var request = new HttpRequest();
                // Only age.Years reaches the service; the months and days computed by Age are not
                // sent.
                var retLogin = await request.RequestJSONObject(HttpRequest.RESTServices.Ilustrasi, HttpRequest.METHOD.GET, "Ilustrasi", string.Format("premi={0}&usia={1}&carabayar={2}", cboPremi.SelectedText, age.Years, cboCaraBayar.SelectedText), typeof(BindingLoginViewModel)) as BindingLoginViewModel;
                
                if (retLogin != null && retLogin.Status)
                {
                    // The service returns the illustration address in Token, which is used
                    // directly as the WebView source.
                    data = retLogin.Result.Token;
                    var webView = new WebView();
                    webView.Source = data;
                    await Navigation.PushModalAsync(new ContentPage { Content = webView });

                }

            }
        }
        /// <summary>
        /// Computes the span between a birth date and a reference date as years, months and days
        /// and stores them in the public fields. Count returns this, so calls can be chained.
        /// </summary>
        public class Age
        {
            public int Years;
            public int Months;
            public int Days;

            public Age(DateTime Bday)
            {
                Count(Bday);
            }

            public Age(DateTime Bday, DateTime Cday)
            {
                Count(Bday, Cday);
            }

            public Age Count(DateTime Bday)
            {
                return Count(Bday, DateTime.Today);
            }

            public Age Count(DateTime Bday, DateTime Cday)
            {
                // Accepts any later year, or the same year with an equal or later month and day;
                // any other pair throws.
                if ((Cday.Year - Bday.Year > 0) ||
                    (((Cday.Year - Bday.Year) == 0) && ((Bday.Month < Cday.Month) ||
                      ((Bday.Month == Cday.Month) && (Bday.Day <= Cday.Day)))))
                {
                    int DaysInBdayMonth = DateTime.DaysInMonth(Bday.Year, Bday.Month);
                    // Adds the days from the birth day to the end of the birth month and the days
                    // elapsed in the current month. For example, born 20 March with today 10 May
                    // gives 10 + (31 - 20) = 21.
                    int DaysRemain = Cday.Day + (DaysInBdayMonth - Bday.Day);

                    if (Cday.Month > Bday.Month)
                    {
                        Years = Cday.Year - Bday.Year;
                        // Continuing the March example from 2000 to 2024: Years = 24, Months = 5 -
                        // 4 + 21/31 = 1, Days = 21, which is 1 month 21 days. The integer division
                        // adds a month once the remainder spans a full birth month.
                        Months = Cday.Month - (Bday.Month + 1) + Math.Abs(DaysRemain / DaysInBdayMonth);
                        Days = (DaysRemain % DaysInBdayMonth + DaysInBdayMonth) % DaysInBdayMonth;
                    }
                    else if (Cday.Month == Bday.Month)
                    {
                      if (Cday.Day >= Bday.Day) 
                        { 
                            Years = Cday.Year - Bday.Year; 
                            Months = 0; 
                            Days = Cday.Day - Bday.Day;
                        } 
                        else 
                        { 
                            // This year's birthday falls in the current month but has not been
                            // reached yet. The result is one year less, 11 months, and the days
                            // counted using the length of the birth month.
                            Years = Cday.Year - 1 - Bday.Year; 
                            Months = 11; 
                            Days = DateTime.DaysInMonth(Bday.Year, Bday.Month) - (Bday.Day - Cday.Day);
                        }
                    }
                    else
                    {
                        // The current month comes before the birth month, so this year's birthday
                        // is still ahead. For example, born 15 November with today 20 February:
                        // DaysRemain = 20 + (30 - 15) = 35, Months = 2 + 0 + 35/30 = 3, Days = 35
                        // % 30 = 5.
                        Years = Cday.Year - 1 - Bday.Year;
                        Months = Cday.Month + (11 - Bday.Month) + Math.Abs(DaysRemain / DaysInBdayMonth);
                        Days = (DaysRemain % DaysInBdayMonth + DaysInBdayMonth) % DaysInBdayMonth;
                    }
                }
                else
                {
                    throw new ArgumentException("Birthday date must be earlier than current date");
                }

                return this;
            }
        }

        /// <summary>
        /// Checks the fields in order and shows one alert for the first empty field, returning
        /// false; true means every check passed.
        /// </summary>
        public async Task<bool> DataIsValid()
        {
            bool success = true;
            if (string.IsNullOrEmpty(txtNamaLengkap.Text))
            {
                await DisplayAlert("Ilustrasi Investasi", string.Format("{0} harus diisi!", "Nama Lengkap"), "Ok");

                success = false;
            }
            else if (string.IsNullOrEmpty(Convert.ToString(txtTglLahir.Date)))
            {
                await DisplayAlert("Penerima Manfaat", string.Format("{0} harus diisi!", "Tanggal Lahir"), "Ok");

                success = false;
            }
            return success;
        }
    }
}
