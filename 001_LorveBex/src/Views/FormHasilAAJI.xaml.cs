/*
 * Shows the signed-in user's AAJI exam result as a full-screen page. The constructor hides the
 * navigation bar, wires a tap-to-close back button and three buttons, sizes the fonts from App's
 * ratios, and then starts two async void calls without waiting for them. caridata fetches the
 * user's registration record and fills the status, agent code, licence, expiry and note labels.
 * cekBadge fetches a count and shows imgEx unless the count is "0". Each button pushes a new modal
 * page onto App.PageHome's navigation, and OnAppearing adds top padding on Android so content
 * clears the status bar.
 */
using System;
using LorveBex.Utils;
using EAF.Utils;
using ImageTools.IO.Bmp;
using ImageTools.IO.Gif;
using ImageTools.IO.Jpeg;
using ImageTools.IO.Png;
using Xamarin.Forms;
using System.Net.Http;
using LorveBex.Views;
using SQLite;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    public partial class FormHasilUjianAAJI : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            // The padding is only applied on Android with a major OS version of 15 or higher;
            // other platforms keep the padding set in XAML.
            if (Device.RuntimePlatform == "Android")
            {
                //for full screen android
                if (DeviceInfo.Version.Major >= 15)
                {
                    var statusBarService = DependencyService.Get<IStatusBarService>();
                    // If no IStatusBarService implementation is registered, the service is null
                    // and the height falls back to 24.
                    int statusBarHeight = statusBarService?.GetStatusBarHeight() ?? 24;
                    
                    // Padding is replaced only while its top is under 10, so later OnAppearing
                    // calls leave it unchanged; the replacement zeroes left, right and bottom.
                    if (Padding.Top < 10)
                    {
                        Padding = new Thickness(0, statusBarHeight, 0, 0);
                    }
                }
            }
        }

        public FormHasilUjianAAJI()
        {
            InitializeComponent();

            // hilangkan backbutton headerbar
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            //Set Header ukuran font
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            //tangkap klik back
            layoutBack.IsVisible = true;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                // The pop is not awaited, so the tap handler returns at once.
                this.Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizer);

            lblStatus.FontSize = App.RatioTextSize;
            lblKodeAgen.FontSize = App.RatioTextSize;
            lblNoLisensi.FontSize = App.RatioTextSize;
            lblTglExpired.FontSize = App.RatioTextSize;
            lblCatatan.FontSize = App.RatioTextSize;

            btnDaftar.Clicked += BtnDaftar_Clicked;
            btnDaftar.FontSize = App.RatioTextSize;
            btnJadwal.Clicked += BtnJadwal_Clicked;
            btnJadwal.FontSize = App.RatioTextSize;
            btnHasil.Clicked += BtnHasil_Clicked;
            btnHasil.FontSize = App.RatioTextSize;

            // Neither call is awaited, so the page shows before any data arrives and both requests
            // run at the same time.
            caridata();
            cekBadge();

        }

        private async void cekBadge()
        {
            var _httpReqBadge = new EAF.Utils.HttpRequest();
            // The "as string" cast yields null for a non-string result, and null is not equal to
            // "0", so the badge image is then shown.
            var jmlb = await _httpReqBadge.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "JmlBadgeAAJI", string.Format("UserId={0}", App.CurrentUser.USERID), typeof(string)) as string;

            if (jmlb != "0")
            {
                imgEx.IsVisible = true;
            }
            else
            {
                imgEx.IsVisible = false;
            }
        }

        private async void BtnHasil_Clicked(object sender, EventArgs e)
        {
            // This pushes a new instance of this same page onto App.PageHome's modal stack, not
            // onto this page's own navigation; all three buttons use the same title.
            var pagehasilaaji = new NavigationPage(new FormHasilUjianAAJI());
            pagehasilaaji.Title = "Pendaftaran AAJI";
            pagehasilaaji.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(pagehasilaaji);
        }

        private async void BtnJadwal_Clicked(object sender, EventArgs e)
        {
            var pageaaji = new NavigationPage(new FormJadwalAAJI());
            pageaaji.Title = "Pendaftaran AAJI";
            pageaaji.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(pageaaji);
        }

        private async void BtnDaftar_Clicked(object sender, EventArgs e)
        {
            var pageaaji = new NavigationPage(new FormDaftarAgenAASI(true));
            pageaaji.Title = "Pendaftaran AAJI";
            pageaaji.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(pageaaji);
        }
        /// <summary>
        /// Returning true marks the hardware back press as handled, so the only effect is the modal
        /// pop above.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            this.Navigation.PopModalAsync();
            return true;
        }

        public async void caridata()
        {
            // The wait dialog stays up until HideDialog below, which runs whether or not a record
            // came back.
            App.PageHome.ShowDialog(string.Empty, "Harap tunggu sebentar");
            var _httpReqJadwal = new EAF.Utils.HttpRequest();
            // Only {0} appears in the format string, so the extra empty-string argument is not
            // used; a response that is not an MST_DAFTAR_AAJI becomes null and skips all label
            // updates.
            var draftdata = await _httpReqJadwal.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.Agen, EAF.Utils.HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", @App.CurrentUser.USERID, ""), typeof(LorveBex.Models.MST_DAFTAR_AAJI)) as LorveBex.Models.MST_DAFTAR_AAJI;
            if (draftdata != null)
            {

                // Only Status_Daftar values 3 and 5 change the labels; any other value, like a
                // null record, leaves the text set in XAML.
                if (draftdata.Status_Daftar == 3)
                {
                    // A null Kode_Agen is not equal to "", so it still enters the exam-status
                    // branch.
                    if (draftdata.Kode_Agen != "")
                    {
                        // FAIL, ABSENT, PENDING and any unlisted status (the final else) all get
                        // the same labels: the raw status plus empty code, licence and expiry
                        // fields.
                        if (draftdata.Status_Ujian == "FAIL" || draftdata.Status_Ujian == "ABSENT" || draftdata.Status_Ujian == "PENDING")
                        {
                            lblTglExpired.Text = "Tanggal Expired : ";
                            lblStatus.Text = "Hasil Ujian : " + draftdata.Status_Ujian;
                            lblKodeAgen.Text = "Kode Agen : ";
                            lblNoLisensi.Text = "No Lisensi : ";
                            lblCatatan.Text = "";
                        }
                        else if (draftdata.Status_Ujian == "PASS")
                        {
                            // Only a PASS result shows the expiry date (day/month/year, two-digit
                            // day and month), agent code, licence number and congratulation note.
                            lblTglExpired.Text = "Tanggal Expired : " + draftdata.Tgl_Expired.ToString("dd/MM/yyyy");
                            lblStatus.Text = "Hasil Ujian : " + draftdata.Status_Ujian;
                            lblKodeAgen.Text = "Kode Agen : " + draftdata.Kode_Agen;
                            lblNoLisensi.Text = "No Lisensi : " + draftdata.No_Lisensi;
                            lblCatatan.Text = "Selamat Anda telah berhasil mendapatkan sertifikasi AAJI";

                        }
                        else
                        {
                            lblTglExpired.Text = "Tanggal Expired : ";
                            lblStatus.Text = "Hasil Ujian : " + draftdata.Status_Ujian;
                            lblKodeAgen.Text = "Kode Agen : ";
                            lblNoLisensi.Text = "No Lisensi : ";
                            lblCatatan.Text = "";
                        }
                    }
                    else
                    {
                        lblTglExpired.Text = "Tanggal Expired : ";
                        lblStatus.Text = "Hasil Ujian : ";
                        lblKodeAgen.Text = "Kode Agen : ";
                        lblNoLisensi.Text = "No Lisensi : ";
                        lblCatatan.Text = "";
                    }
                }
                else if (draftdata.Status_Daftar == 5)
                {
                    // Status 5 shows the exam status alone and leaves the other fields empty.
                    lblTglExpired.Text = "Tanggal Expired : ";
                    lblStatus.Text = "Hasil Ujian : " + draftdata.Status_Ujian;
                    lblKodeAgen.Text = "Kode Agen : ";
                    lblNoLisensi.Text = "No Lisensi : ";
                    lblCatatan.Text = "";
                }

            }

            App.PageHome.HideDialog();
        }


    }
}
