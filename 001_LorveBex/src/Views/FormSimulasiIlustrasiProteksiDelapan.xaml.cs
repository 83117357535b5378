/*
 * Collects a participant's name, birth date, sex, premium choice and payment frequency, checks
 * them, and asks the User REST service for an illustration document, which is then opened as a
 * PDF. The constructor fills the combo boxes with fixed index/label pairs and wires btnSubmit to
 * BtnSubmit_Clicked. That handler runs its checks in order, using ret as a pass flag. It then
 * shows a wait dialog, sends the request and hides the dialog on every path. YearFrac supplies a
 * 360-day-year age that is used for one of the upper age checks.
 */
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Views;
using EAF.Utils;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormSimulasiIlustrasiProteksiDelapan : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Adjust padding untuk status bar Android 15 jika diperlukan
            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                // On Android 15 or later, a top padding below 10 is replaced with the reported
                // status-bar height, or with 24 if no IStatusBarService is registered.
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;

                // Jika padding.Top masih 0 atau sangat kecil, tambahkan forcefull
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }
        public FormSimulasiIlustrasiProteksiDelapan()
        {
            this.InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);

            NavigationPage.SetHasNavigationBar(this, false);

            #region HEADER
            this.lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            this.layoutBack.IsVisible = true;
            #endregion

            TapGestureRecognizer tap_back = new TapGestureRecognizer();
            tap_back.Tapped += (s, e) =>
            {
                this.Navigation.PopModalAsync();
            };
            this.btnBack.GestureRecognizers.Add(tap_back);

            // The index, not the amount text, is what BtnSubmit_Clicked sends as Premi, so
            // reordering these entries changes the value sent for the same label.
            cboPremi.ItemSource.Add(0, "Rp. 350.000,-");
            cboPremi.ItemSource.Add(1, "Rp. 500.000,-");
            cboPremi.ItemSource.Add(2, "Rp. 700.000,-");
            cboPremi.ItemSource.Add(3, "Rp. 1.000.000,-");
            cboPremi.ItemSource.Add(4, "Rp. 2.000.000,-");
            cboPremi.SelectedIndex = 0;

            // Index 0 is a placeholder that the submit handler rejects. The chosen index, 1 or 2,
            // is sent as JK.
            cboJK.ItemSource.Add(0, "Pilih");
            cboJK.ItemSource.Add(1, "Laki-Laki");
            cboJK.ItemSource.Add(2, "Wanita");
            cboJK.SelectedIndex = 0;

            // Index 0 is rejected on submit. Indexes 1 to 4 map to the label text that is sent as
            // bayar.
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
            // ret stays 1 while every check passes; each failed check sets it to 0 and shows its
            // own alert. Most later checks test ret first, so normally only the first failure is
            // reported.
            int ret = 1;

            int jml = 0;

            if (txtNama.Text == "" || txtNama.Text == null)
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Proteksi Delapan", "Nama harus diisi.", "Ok");
            }
            if (ret == 1 && string.IsNullOrEmpty(txtNama.Text))
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Proteksi Delapan", "Nama harus diisi.", "Ok");
            }
            // Catches names made only of spaces, which the two checks above let through.
            if (ret == 1 && string.IsNullOrWhiteSpace(txtNama.Text))
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Proteksi Delapan", "Nama harus diisi.", "Ok");
            }
            // Runs whether or not the name checks failed, so a missing name and a missing
            // frequency can produce two alerts in a row.
            if (cboFrekBayar.SelectedIndex == 0)
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Istikmal", "Harap memilih frekuensi pembayaran premi.", "Ok");
            }
            // Names with a carriage return or line feed are rejected. The name is sent in the
            // query string, so a line break would reach the request.
            if (ret == 1)
            {
                jml = 0;
                string nama = txtNama.Text;
                foreach (var huruf in nama.ToCharArray())
                {
                    if (huruf == '\r' || huruf == '\n')
                    {
                        await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Proteksi Delapan", "Nama tidak boleh terdapat karakter enter", "Ok");
                        ret = 0; jml = 1;
                    }
                    // jml only ends the loop after the first line break, so at most one alert is
                    // shown however many breaks the name holds.
                    if (jml == 1)
                    {
                        break;
                    }
                }
            }
            Age ageNow = new Age(txtTglLahir.Date, DateTime.Today);
            if (ret == 1 && ageNow.Years == 0)
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Proteksi Delapan", "Usia Peserta harus lebih besar dari 0 tahun.", "Ok");
            }
            if (ret == 1 && ageNow.Years >= 60)
            {
                ret = 0;
                await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Proteksi Delapan", "Usia Peserta harus dibawah 60 tahun.", "Ok");
            }
            // The YearFrac limit and the sex check in this block are reached only when every check
            // above passed.
            if (ret == 1)
            {
                int Umur;
                TimeSpan difference;
                difference = (DateTime.Now.Date - Convert.ToDateTime(txtTglLahir.Date));
                Umur = Convert.ToInt32(Math.Round((difference.Days) / 365.25, 0, System.MidpointRounding.AwayFromZero));
                // YearFrac rounds to the nearest whole year, so someone 59 years and 7 months old
                // gets 60 here and is rejected.
                var UmurTahun = YearFrac(DateTime.Now, Convert.ToDateTime(txtTglLahir.Date));
                if (UmurTahun >= 60)
                {
                    ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Proteksi Delapan", "Usia Peserta harus dibawah 60 tahun.", "Ok");
                }
                if (ret == 1 && cboJK.SelectedIndex == 0)
                {
                    ret = 0;
                    await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Proteksi Delapan", "Jenis kelamin harus dipilih.", "Ok");
                }
            }
            if (ret == 1)
            {
                // The wait dialog is hidden by the HideDialog call at the end of the method.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                string FrekSelect = "";
                double UmurTahunTertanggung;
                UmurTahunTertanggung = YearFrac(DateTime.Now, Convert.ToDateTime(txtTglLahir.Date));
                TimeSpan difference;
                int Umur;
                difference = (DateTime.Now.Date - Convert.ToDateTime(txtTglLahir.Date));
                // Umur is the days since birth divided by 365.25, rounded half away from zero:
                // 10,000 days gives 27.38, so 27. This value replaces the YearFrac result and is
                // what is sent as Umur.
                Umur = Convert.ToInt32(Math.Round((difference.Days) / 365.25, 0, System.MidpointRounding.AwayFromZero));
                UmurTahunTertanggung = Convert.ToDouble(Umur);
                // Index 0 never reaches here because it is rejected above, so the final else only
                // covers an index outside 1 to 4.
                if (cboFrekBayar.SelectedIndex == 1)
                {
                    FrekSelect = "Bulanan";
                }
                else if (cboFrekBayar.SelectedIndex == 2)
                {
                    FrekSelect = "Kuartalan";
                }
                else if (cboFrekBayar.SelectedIndex == 3)
                {
                    FrekSelect = "Semesteran";
                }
                else if (cboFrekBayar.SelectedIndex == 4)
                {
                    FrekSelect = "Tahunan";
                }
                else
                {
                    FrekSelect = "Bulanan";
                }

                var http = new HttpRequest();
                // TglLahir is the days from 1 Jan 1900 to the birth date, plus 2: a birth date of
                // 3 Jan 1900 gives 2 + 2 = 4. UserId gets "-1" appended, and the reply is parsed
                // as BindingFile.
                var json = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormIlustrasiProteksiDelapan", string.Format("Nama={0}&Premi={1}&TglLahir={2}&Umur={3}&KodeAgen={4}&NamaAgen={5}&UserId={6}&JK={7}&bayar={8}",
                                                                                                                                                          Uri.EscapeDataString(txtNama.Text), cboPremi.SelectedIndex, (txtTglLahir.Date - new DateTime(1900, 1, 1)).TotalDays + 2, UmurTahunTertanggung, App.CurrentUser.KODE_AGEN, App.CurrentUser.NAMA_AGEN, App.CurrentUser.USERID + "-1", cboJK.SelectedIndex, FrekSelect), typeof(BindingFile)) as BindingFile;
                if (json != null)
                {
                    // STATUS 1 with DATA opens the document, and STATUS 1 without DATA reports
                    // that there is nothing to show. Any other STATUS is reported as an expired
                    // login session.
                    if (json.STATUS == 1)
                    {
                        if (json.DATA != null)
                        {
                            // Any exception from opening the PDF is swallowed, so the user sees no
                            // message if the document cannot be shown.
                            try
                            {
                                await App.OpenPdfBinary(json.DATA);
                            }
                            catch
                            {
                                // skip
                            }
                        }
                        else
                        {
                            await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Proteksi Delapan", "Tidak ada ilustrasi yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Simulasi Ilustrasi Manfaat Asuransi Proteksi Delapan", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    // A null reply is treated as a connection failure. The alert lists the values
                    // that were sent, separated by spaces, after the failure message.
                    string cek = "Simulasi Ilustrasi Manfaat Asuransi Proteksi Delapan";
                    string[] chk =
                             {
                                "Tidak dapat terhubung ke server.",
                                txtTglLahir.Date.ToString()," " , txtNama.Text," "
                                 ,cboPremi.SelectedIndex.ToString(),
                                 " ",((txtTglLahir.Date - new DateTime(1900, 1, 1)).TotalDays + 2).ToString(),
                                 " ",UmurTahunTertanggung.ToString(),
                                 " ",App.CurrentUser.KODE_AGEN,
                                 " ",App.CurrentUser.NAMA_AGEN,
                                 " ",App.CurrentUser.USERID, "-1 ",
                                 cboJK.SelectedIndex.ToString()
                             };
                    await DisplayAlert(cek, string.Concat(chk), "Ok");
                }
            }
            // Runs on every path, including when a check failed before ShowDialog was called.
            App.PageHome.HideDialog();
        }
        /// <summary>
        /// Age in whole years under a 30/360 day count: every month counts as 30 days and every
        /// year as 360, with day-of-month adjustments at month ends. Returns 0 when the current
        /// date is before the birth date.
        /// </summary>
        public int YearFrac(DateTime CURRENTDATE, DateTime DOBTERTANGGUNG)
        {
            if (CURRENTDATE < DOBTERTANGGUNG) return 0;
            int CURRENTDAY = CURRENTDATE.Day, DOBTERTANGGUNGDAY = DOBTERTANGGUNG.Day;

            // A birth day of 31 becomes 30, and a current day of 31 then becomes 30 as well, so
            // the two month ends cancel. A birth date on the last day of February (the 29th, or
            // the 28th in a non-leap year) counts as day 30, and so does the current date when it
            // is also the last day of February.
            switch (DOBTERTANGGUNGDAY)
            {
                case 31:
                    DOBTERTANGGUNGDAY = 30; if (CURRENTDAY == 31) CURRENTDAY = 30;
                    break;
                case 30:
                    if (CURRENTDAY == 31) CURRENTDAY = 30;
                    break;
                case 29:
                    if (DOBTERTANGGUNG.Month == 2)
                    {
                        DOBTERTANGGUNGDAY = 30;
                        // Check wether means 28-04-all month convert to 28-30 but check 28-02 leap year
                        if (CURRENTDATE.Month == 2)
                        {
                            if (CURRENTDATE.Day == 28 + (DateTime.IsLeapYear(CURRENTDATE.Year) ? 1 : 0))
                            {
                                CURRENTDAY = 30;
                            }
                        }
                    }
                    break;
                case 28:

                    if ((DOBTERTANGGUNG.Month == 2) && (!DateTime.IsLeapYear(DOBTERTANGGUNG.Year)))
                    {
                        DOBTERTANGGUNGDAY = 30;
                        // Check wether means 28-04-all month convert to 28-30 but check 28-02 leap year
                        if (CURRENTDATE.Month == 2)
                        {
                            if (CURRENTDATE.Day == 28 + (DateTime.IsLeapYear(CURRENTDATE.Year) ? 1 : 0))
                            {
                                CURRENTDAY = 30;
                            }
                        }
                    }
                    break;
            }

            // Example: current date 15 Mar 2024 and birth date 20 Jul 1990 give 34*360 + (3-7)*30
            // + (15-20) = 12240 - 120 - 5 = 12115 days. Divided by 360 that is 33.65, which rounds
            // to 34. An exact half year rounds up because of AwayFromZero.
            return (int)Math.Round((double)((CURRENTDATE.Year - DOBTERTANGGUNG.Year) * 360 + (CURRENTDATE.Month - DOBTERTANGGUNG.Month) * 30 + (CURRENTDAY - DOBTERTANGGUNGDAY)) / 360, 0, MidpointRounding.AwayFromZero);

        }
    }
}
