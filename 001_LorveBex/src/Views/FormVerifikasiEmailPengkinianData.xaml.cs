/*
 * Confirmation page shown after policyholder data is saved. It tells the user to confirm through
 * the link sent to the given email address and offers a finish button that opens the data update
 * page.
 */
using System;
using Xamarin.Forms;
using LorveBex.Utils;
using ImageTools.IO.Jpeg;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormVerifikasiEmailPengkinianData : ContentPage
    {
        private string email;
        public FormVerifikasiEmailPengkinianData(string email)
        {
            this.email = email;
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);


            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            TapGestureRecognizer tapGestureRecognizerBack = new TapGestureRecognizer();
            tapGestureRecognizerBack.Tapped += (s, e) => Navigation.PopModalAsync();
            btnBack.GestureRecognizers.Add(tapGestureRecognizerBack);

            lblKet.FontSize = App.PixelRatioTextSize * 20;
            lblKet.FontAttributes = FontAttributes.Bold;
            lblKet.HorizontalTextAlignment = TextAlignment.Center;

            // The email address is placed directly into both messages.
            lblKet2.Text = "Data pemegang polis sudah berhasil disimpan. Selanjutnya Anda diharuskan untuk melakukan konfirmasi melalui tautan yang sudah dikirimkan ke alamat email "+ email;
            lblKet3.Text = "Silahkan buka email " + email + " dan lakukan konfirmasi dengan cara klik tautan yang dikirimkan ke email tersebut agar pengkinian data bisa segera diproses.";
            
            btnSelesai.Clicked += BtnSelesai_Clicked;
        }

        /// <summary>
        /// Opens a new FormPengkinianData modally on App.PageHome's navigation. It does not pop
        /// this page first, so this page stays on the modal stack beneath the new one.
        /// </summary>
        private async void BtnSelesai_Clicked(object sender, EventArgs e)
        {
            var emailPageForm = new NavigationPage(new FormPengkinianData());
            emailPageForm.Title = "Pengkinian Data";
            emailPageForm.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(emailPageForm,true);
        }
    }
}
