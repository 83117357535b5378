/*
 * Shows the agent's name and code and offers two ways to the agency agreement: a modal text view
 * pushed on PageHome, or a PDF. The download first fetches the agent's profile with the token. It
 * then passes the profile's name, birthplace, birth date, ID number and address to FormSPKAAJI as
 * query values and opens the returned bytes with App.OpenPdfBinary. A wait dialog covers both
 * requests and is hidden before any alert.
 */
using System;
using Xamarin.Forms;
using EAF.Utils;
using LorveBex.Models;

namespace LorveBex.Views
{
    /// <summary>
    /// "Surat Perjanjian Keagenan" of MenuSPK: the agent's agency agreement, read as text
    /// (FormSPKOnlineShow) or downloaded as a PDF filled with the agent's profile (User/FormSPKAAJI,
    /// the same call as FormPengkinianDataAgenIsi's download).
    /// </summary>
    public partial class FormSPKPengkinianDataAgen : ContentPage
    {
        public FormSPKPengkinianDataAgen()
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

            lblKeterangan.FontSize = App.RatioTextSize;
            lblNama.FontSize = App.RatioTextSize;
            lblKodeAgen.FontSize = App.RatioTextSize;
            // Name and code come from the logged-in user and are set once, when the page is built.
            lblNama.Text = "Nama : " + App.CurrentUser.NAMA_AGEN;
            lblKodeAgen.Text = "Kode Agen : " + App.CurrentUser.KODE_AGEN;
            btnShowSPK.FontSize = App.RatioTextSize;
            btnDownload.FontSize = App.RatioTextSize;
            btnShowSPK.Clicked += BtnShowSPK_Clicked;
            btnDownload.Clicked += BtnDownload_Clicked;
        }

        private async void BtnShowSPK_Clicked(object sender, EventArgs e)
        {
            NavigationPage navPage = new NavigationPage(new FormSPKOnlineShow());
            navPage.Title = "Surat Perjanjian Keagenan";
            navPage.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(navPage, true);
        }

        private async void BtnDownload_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest req = new HttpRequest();
            ProfileBinding profile = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "profile",
                string.Format("Token={0}", App.CurrentUser.TOKEN), typeof(ProfileBinding)) as ProfileBinding;
            // Without a profile the PDF request is not made.
            if (profile == null)
            {
                App.PageHome.HideDialog();
                await DisplayAlert("SPK Keagenan", "Tidak dapat terhubung ke server.", "Ok");
                return;
            }

            // Text values are escaped with Uri.EscapeDataString, so a space in an address is sent
            // as %20 and an ampersand cannot split the query; null values are sent empty. The
            // birth date is formatted as year-month-day with four, two and two digits.
            BindingFile res = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormSPKAAJI",
                string.Format("UserID={0}&Nama={1}&TempatLahir={2}&TglLahir={3}&NIK={4}&Alamat={5}",
                App.CurrentUser.USERID, Uri.EscapeDataString(profile.NAMA ?? ""), Uri.EscapeDataString(profile.TEMPATLAHIR ?? ""),
                profile.TANGGALLAHIR.ToString("yyyy-MM-dd"), Uri.EscapeDataString(profile.NOIDENTITAS ?? ""), Uri.EscapeDataString(profile.ALAMAT ?? "")),
                typeof(BindingFile)) as BindingFile;
            App.PageHome.HideDialog();

            if (res == null)
                await DisplayAlert("SPK Keagenan", "Tidak dapat terhubung ke server.", "Ok");
            else if (res.STATUS != 1)
                await DisplayAlert("SPK Keagenan", "Session Login Expired", "Ok");
            else if (res.DATA == null)
                await DisplayAlert("SPK Keagenan", "Tidak ada SPK Keagenan yang dapat ditampilkan.", "Ok");
            else
                await App.OpenPdfBinary(res.DATA);
        }
    }
}
