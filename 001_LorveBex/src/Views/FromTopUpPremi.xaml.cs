/*
 * Lets the agent choose a policy open for top up, an amount and a source of funds, and keeps a
 * local list of tax countries for that policy in the NegaraPajakWNA table. Changing the policy
 * reloads the list, and FormTopUpPremiWNA adds rows for the chosen policy while App.Page points at
 * this page. Submit sends the form and the policy's country rows as JSON to
 * topuppremi/submittopup. Only on a good answer are those local rows deleted and the reply page
 * opened with the new request's details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using EAF.Utils;
using LorveBex.Utils.Tables;
using Newtonsoft.Json;

namespace LorveBex.Views
{
    /// <summary>
    /// New top-up request (App.FormTopUpPremi[1]): policy, amount and source of funds, plus the
    /// tax countries of a foreign policyholder (NegaraPajakWNA rows, added by FormTopUpPremiWNA).
    /// topuppremi/submittopup answers with the new request, which FormReplyTopUpPremi shows with
    /// its payment VAs.
    /// </summary>
    public partial class FromTopUpPremi : ContentPage
    {
        public FromTopUpPremi()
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

            lblNoPolis.FontSize = App.RatioTextSize;
            lblJumlahDana.FontSize = App.RatioTextSize;
            lblSumberDana.FontSize = App.RatioTextSize;
            lblNegara.FontSize = App.RatioTextSize;
            btnTambahNegara.FontSize = App.RatioTextSize;
            btnSubmit.FontSize = App.RatioTextSize;

            // The policies open for top up, stored at login as "A,B".
            cboNoPolis.ItemSource.Add(0, "Pilih");
            // Only non-empty entries get keys, counting from 1; key 0 is the Pilih placeholder.
            int i = 1;
            foreach (var nopolis in (App.CurrentUser.NOPOLIS_FORTOPUP ?? "").Split(','))
            {
                if (nopolis.Trim() != "")
                    cboNoPolis.ItemSource.Add(i++, nopolis.Trim());
            }
            cboNoPolis.SelectedIndex = 0;
            cboNoPolis.ValueChanged += (s, e) => RefreshListNegara();

            cboSumberDana.ItemSource.Add(0, "Pilih");
            cboSumberDana.ItemSource.Add(1, "Gaji");
            cboSumberDana.ItemSource.Add(2, "Hasil Usaha");
            cboSumberDana.ItemSource.Add(3, "Tabungan");
            cboSumberDana.ItemSource.Add(4, "Lainnya");
            cboSumberDana.SelectedIndex = 0;

            listNegara.ItemTemplate = new DataTemplate(typeof(NegaraWNAViewCell));
            btnTambahNegara.Clicked += BtnTambahNegara_Clicked;
            btnSubmit.Clicked += BtnSubmit_Clicked;
            RefreshListNegara();
        }

        /// <summary>
        /// Reloads the same list as RefreshListNegara, for code that holds this page as App.Page.
        /// </summary>
        public void RefreshPage()
        {
            RefreshListNegara();
        }

        /// <summary>
        /// Shows the tax countries saved for the chosen policy.
        /// </summary>
        public void RefreshListNegara()
        {
            // Without a chosen policy the filter uses an empty string, so only rows saved with an
            // empty NOPOLIS would be listed.
            string nopolis = cboNoPolis.SelectedIndex > 0 ? cboNoPolis.SelectedText : "";
            listNegara.ItemsSource = App.CARDatabase.Connection.Table<NegaraPajakWNA>().Where(p => p.NOPOLIS == nopolis).ToList();
        }

        private async void BtnTambahNegara_Clicked(object sender, EventArgs e)
        {
            if (cboNoPolis.SelectedIndex <= 0)
            {
                await DisplayAlert("Eform", "No Polis harus dipilih", "Ok");
                return;
            }
            // App.Page is pointed at this page before the country form opens on PageHome's stack.
            App.Page = this;
            var page = new NavigationPage(new FormTopUpPremiWNA(cboNoPolis.SelectedText));
            page.Title = "e-Form";
            page.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(page, true);
        }

        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            decimal jumlah;
            if (cboNoPolis.SelectedIndex <= 0)
            {
                await DisplayAlert("Eform", "No Polis harus dipilih", "Ok");
                return;
            }
            // TryParse follows the device culture, while the amount is sent with the invariant
            // culture. Under a culture with dots for thousands and a comma for decimals,
            // "1.500.000,5" is read as 1500000.5 and sent as 1500000.5. Zero, negative or
            // non-numeric input is rejected.
            if (!decimal.TryParse(txtJumlahDana.Text, out jumlah) || jumlah <= 0)
            {
                await DisplayAlert("Eform", "Jumlah Dana Top Up harus diisi dengan angka", "Ok");
                return;
            }
            if (cboSumberDana.SelectedIndex <= 0)
            {
                await DisplayAlert("Eform", "Sumber Dana harus dipilih", "Ok");
                return;
            }

            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            string nopolis = cboNoPolis.SelectedText;
            // The countries are read again at submit time with the same filter as the list, so
            // what is sent matches what is saved for the policy.
            var negara = App.CARDatabase.Connection.Table<NegaraPajakWNA>().Where(p => p.NOPOLIS == nopolis).ToList();
            HttpContent body = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("token", App.CurrentUser.TOKEN),
                new KeyValuePair<string, string>("spolno", nopolis),
                new KeyValuePair<string, string>("ftotftuamt", jumlah.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                new KeyValuePair<string, string>("ssourcetopup", cboSumberDana.SelectedText),
                new KeyValuePair<string, string>("negarapajak", JsonConvert.SerializeObject(negara))
            });
            var res = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.topuppremi, "submittopup", body,
                typeof(FormReplyTopUpPremi.GetDetailPengajuan)) as FormReplyTopUpPremi.GetDetailPengajuan;
            App.PageHome.HideDialog();

            if (res == null)
            {
                await DisplayAlert("Eform", "Tidak dapat terhubung ke server.", "Ok");
            }
            else if (res.STATUS != 200 || res.data == null)
            {
                await DisplayAlert("Eform", string.IsNullOrEmpty(res.MESSAGE) ? "Pengajuan Top Up gagal, silahkan coba kembali." : res.MESSAGE, "Ok");
            }
            else
            {
                // The local countries are deleted only after success, so a failed submit keeps
                // them for another try.
                foreach (var item in negara)
                    App.CARDatabase.Connection.Delete(item);
                // The reply page gets the request id, the holder and insured names and the amount
                // as the server returned them, not the values typed here.
                var page = new NavigationPage(new FormReplyTopUpPremi(res.data.id, res.data.holname, res.data.insname, res.data.ftotftuamt));
                page.Title = "e-Form";
                page.BarTextColor = Color.White;
                await App.PageHome.Navigation.PushModalAsync(page, true);
            }
        }
    }
}
