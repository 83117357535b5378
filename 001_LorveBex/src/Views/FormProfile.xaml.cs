/*
 * Shows the current user's profile on a page with no navigation bar, closed by a back tap that
 * pops the modal stack. The constructor starts caridata without awaiting it and then sizes the
 * labels. When the GET with the user's token returns, each label gets a fixed caption plus one
 * field. An answer whose NAMA and ALAMAT are both empty clears App.CurrentUser and runs
 * IsServiceStop. IsServiceStop either alerts only, or clears local tables, the saved user file and
 * cached lists and roots navigation at a new login page. On Android with a major OS version of 15
 * or more, OnAppearing pads the page top by the status bar height.
 */
using LorveBex.Utils;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using EAF.Utils;

namespace LorveBex.Views
{
	public partial class FormProfile : ContentPage
	{
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                // If no IStatusBarService is registered or it returns null, 24 is used.
                var statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // The under-10 check keeps a repeated OnAppearing from padding again. The new
                // Thickness also sets left, right and bottom to 0.
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }
        
        public FormProfile()
		{
			InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            layoutBack.IsVisible = true;
            var backTapped = new TapGestureRecognizer();
            backTapped.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(backTapped);
            // caridata is async void, so the font sizing below runs before the profile arrives,
            // and the constructor cannot observe its failures.
            caridata();
            lblNama.FontSize = App.PixelRatioTextSize * 20;
            lblAlamat.FontSize = App.PixelRatioTextSize * 20;
            lblTempatLahir.FontSize = App.PixelRatioTextSize * 20;
            lblTanggalLahir.FontSize = App.PixelRatioTextSize * 20;
            lblAgama.FontSize = App.PixelRatioTextSize * 20;
            lblNoHP.FontSize = App.PixelRatioTextSize * 20;
            lblNoIdentitas.FontSize = App.PixelRatioTextSize * 20;
            lblEmail.FontSize = App.PixelRatioTextSize * 20;
            lblGender.FontSize = App.PixelRatioTextSize * 20;
            lblBank.FontSize = App.PixelRatioTextSize * 20;
            lblNoBank.FontSize = App.PixelRatioTextSize * 20;
            lblNamaBank.FontSize = App.PixelRatioTextSize * 20;
            lblNoNPWP.FontSize = App.PixelRatioTextSize * 20;
            lblNamaNPWP.FontSize = App.PixelRatioTextSize * 20;
            lblJmlTanggungan.FontSize = App.PixelRatioTextSize * 20;
            lblAhliWaris.FontSize = App.PixelRatioTextSize * 20;
            lblHubunganAhliWaris.FontSize = App.PixelRatioTextSize * 20;
            lblStatusNikah.FontSize = App.PixelRatioTextSize * 20;
            lblSponsor.FontSize = App.PixelRatioTextSize * 20;
            lblUpline.FontSize = App.PixelRatioTextSize * 20;
            lblKeterangan.FontSize = App.PixelRatioTextSize * 20;
        }
        public async void caridata()
        {
            var http = new HttpRequest();
            var data = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "profile", string.Format("Token={0}",App.CurrentUser.TOKEN,""), typeof(Models.ProfileBinding)) as Models.ProfileBinding;
            // On a null reply nothing is changed and the labels keep their markup text.
            if (data != null)
            {
                // Both fields empty is treated as a lost session; the labels below are still
                // filled from the same reply.
                if (string.IsNullOrEmpty(data.NAMA) && string.IsNullOrEmpty(data.ALAMAT))
                {
                    App.Page = this;
                    App.CurrentUser = null;
                    IsServiceStop();
                }
                lblNama.Text = "Nama : " + data.NAMA;
                lblAlamat.Text = "Alamat : " + data.ALAMAT;
                lblTempatLahir.Text = "Tempat Lahir : " + data.TEMPATLAHIR;
                // Day and month are two digits, e.g. 5 March 1990 shows as 05/03/1990, with "/"
                // replaced by the current culture's date separator.
                lblTanggalLahir.Text = "Tanggal Lahir : " + data.TANGGALLAHIR.ToString("dd/MM/yyyy");
                lblAgama.Text = "Agama : " + data.AGAMA;
                lblGender.Text = "Jenis Kelamin : " + data.GENDER;
                lblNoHP.Text = "No HP : " + data.NOHP;
                lblNoIdentitas.Text = "No Identitas : " + data.NOIDENTITAS;
                lblBank.Text = "Bank : " + data.BANK;
                lblNoBank.Text = "No Rekening : " + data.NOREK;
                lblNamaBank.Text = "Nama Rekening : " + data.NAMAREK;
                lblEmail.Text = "Email : " + data.EMAIL;
                lblNoNPWP.Text = "No NPWP : " + data.NONPWP;
                lblNamaNPWP.Text = "Nama NPWP : " + data.NAMANPWP;
                lblStatusNikah.Text = "Status Nikah : " + data.STATUSNIKAH;
                lblJmlTanggungan.Text = "Jumlah Tanggungan : " + data.JUMLAHTANGGUNG;
                lblAhliWaris.Text = "Ahli Waris : " + data.AHLIWARIS;
                lblHubunganAhliWaris.Text = "Hubungan Ahli Waris : " + data.HUBUNGANAHLIWARIS;
                lblSponsor.Text = "Sponsor : " + data.SPONSOR;
                lblUpline.Text = "Upline : " + data.UPLINE;
                lblKeterangan.Text = "Perhatian : " + data.KETERANGAN;
            }
        }
        public void IsServiceStop()
        {
            // While the service runs, only the alert appears and no local data is removed.
            if (App.SERVICE_IS_RUNNING == true)
            {
                DisplayAlert("Pesan", "Id ini sudah digunakan di hp lain, silahkan logout.", "OK");
            }
            else
            {
                DisplayAlert("Pesan", "Id ini sudah digunakan di hp lain, silahkan login kembali.", "OK");
                // Removes every row of five local tables and then resets the saved user file to an
                // empty TOKEN.
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();
                ServiceWellario.SaveFile(new Utils.Tables.Users { TOKEN = "" }, "user.json");
                // Replaces the app-wide cached lists with empty ones so no earlier rows stay in
                // memory.
                App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();
                var login = new LogIn();
                // On the UI thread the login page is placed before the current root, and
                // PopToRootAsync then leaves it as the only page.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                    Navigation.PopToRootAsync();
                });
            }
        }
    }
}
