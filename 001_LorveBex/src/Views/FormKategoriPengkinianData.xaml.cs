/*
 * Collects a policyholder data-update request and posts it to the server. The constructor fills
 * the policy and category pickers and wires the back tap and the save button. BtnSimpan_Clicked
 * checks the four inputs in order and stops at the first failure. It then posts the form to
 * User/PengkinianData behind Home's wait dialog. On a "00" status it opens the email-verification
 * page modally; otherwise it shows an alert.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using EAF.Utils;

namespace LorveBex.Views
{
    /// <summary>
    /// New policyholder data-update request (Pengajuan Baru of FormPengkinianData): the policy,
    /// the category of data and the new data are posted to User/PengkinianData; the server then
    /// mails a confirmation link, which FormVerifikasiEmailPengkinianData tells about.
    /// </summary>
    public partial class FormKategoriPengkinianData : ContentPage
    {
        public FormKategoriPengkinianData()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            // The navigation bar and its back button are hidden above, so this tap is the only way
            // back; it pops this modal page.
            var tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);

            lblNoPolis.FontSize = App.RatioTextSize;
            lblKategori.FontSize = App.RatioTextSize;
            lblData.FontSize = App.RatioTextSize;
            lblEmail.FontSize = App.RatioTextSize;
            btnSimpan.FontSize = App.RatioTextSize;

            // The agent's own policies, stored at login as "A, B".
            cboNoPolis.ItemSource.Add(0, "Pilih");
            // i counts only non-blank entries, so the keys stay consecutive. For example, NOPOLIS
            // "A, ,B" gives 1 "A" and 2 "B", and a null NOPOLIS leaves only "Pilih".
            int i = 1;
            foreach (var nopolis in (App.CurrentUser.NOPOLIS ?? "").Split(','))
            {
                if (nopolis.Trim() != "")
                    cboNoPolis.ItemSource.Add(i++, nopolis.Trim());
            }
            cboNoPolis.SelectedIndex = 0;

            cboKategori.ItemSource.Add(0, "Pilih");
            cboKategori.ItemSource.Add(1, "Data Pemegang Polis");
            cboKategori.ItemSource.Add(2, "Alamat Korespondensi");
            cboKategori.ItemSource.Add(3, "No Telepon / Handphone");
            cboKategori.ItemSource.Add(4, "Email");
            cboKategori.SelectedIndex = 0;

            btnSimpan.Clicked += BtnSimpan_Clicked;
        }

        private async void BtnSimpan_Clicked(object sender, EventArgs e)
        {
            // Index 0 is the "Pilih" placeholder in both pickers, so <= 0 rejects it and any
            // negative index.
            if (cboNoPolis.SelectedIndex <= 0)
            {
                await DisplayAlert("Pengkinian Data", "No Polis harus dipilih", "Ok");
                return;
            }
            if (cboKategori.SelectedIndex <= 0)
            {
                await DisplayAlert("Pengkinian Data", "Kategori harus dipilih", "Ok");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtData.Text))
            {
                await DisplayAlert("Pengkinian Data", "Data Baru tidak boleh kosong", "Ok");
                return;
            }
            // The only email check is that an "@" is present; the trimmed value is sent to the
            // server and also handed to the verification page.
            if (string.IsNullOrWhiteSpace(txtEmail.Text) || !txtEmail.Text.Contains("@"))
            {
                await DisplayAlert("Pengkinian Data", "Email Konfirmasi tidak valid", "Ok");
                return;
            }

            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            // The pickers' shown texts are posted, not their numeric keys, and the data and email
            // are trimmed.
            HttpContent body = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("TOKEN", App.CurrentUser.TOKEN),
                new KeyValuePair<string, string>("NOPOLIS", cboNoPolis.SelectedText),
                new KeyValuePair<string, string>("KATEGORI", cboKategori.SelectedText),
                new KeyValuePair<string, string>("DATA", txtData.Text.Trim()),
                new KeyValuePair<string, string>("EMAIL", txtEmail.Text.Trim())
            });
            var res = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, "PengkinianData", body,
                typeof(FormPengkinianDataAgenIsi.resModelSubmitPengkinianAgen)) as FormPengkinianDataAgenIsi.resModelSubmitPengkinianAgen;
            // The dialog is hidden before any result is examined, so each of the three outcome
            // alerts appears without it.
            App.PageHome.HideDialog();

            // HttpRequest gives null when the server cannot be reached, answers with an error
            // status, or sends a body that does not deserialise to this type.
            if (res == null)
            {
                await DisplayAlert("Pengkinian Data", "Tidak dapat terhubung ke server.", "Ok");
            }
            else if (res.STATUS != "00")
            {
                await DisplayAlert("Pengkinian Data", res.MESSAGE, "Ok");
            }
            else
            {
                // The page is pushed through Home's Navigation in a new NavigationPage, with this
                // page left on the modal stack beneath it.
                var page = new NavigationPage(new FormVerifikasiEmailPengkinianData(txtEmail.Text.Trim()));
                page.Title = "Pengkinian Data";
                page.BarTextColor = Color.White;
                await App.PageHome.Navigation.PushModalAsync(page, true);
            }
        }
    }
}
