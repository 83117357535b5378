/*
 * Collects the tax-jurisdiction details of a foreign policyholder for one policy number: country,
 * TIN, a reason chosen from a fixed list when no TIN is given, and remarks. On save it requires
 * only the country. It then inserts a NegaraPajakWNA row through App.CARDatabase.Connection, calls
 * RefreshPage on the FromTopUpPremi held at App.FormTopUpPremi[1] and closes this modal. The
 * insert runs before that refresh.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Utils.Tables;

namespace LorveBex.Views
{	
	public partial class FormTopUpPremiWNA : ContentPage
    {
        /// <summary>
        /// Policy number passed to the constructor; it is saved as NOPOLIS.
        /// </summary>
        public string nopol = "";

        public FormTopUpPremiWNA(string nopolis)
	    {
	        InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;

            var tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) => {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);

            // Both buttons use App.RatioTextSize, while the header uses App.PixelRatioTextSize
            // times 20.
            btnSimpan.FontSize = App.RatioTextSize;
            btnSimpan.Clicked += BtnSimpan_Clicked;
            btnCancel.FontSize = App.RatioTextSize;
            btnCancel.Clicked += BtnCancel_Clicked;

            nopol = nopolis;

            // Keys 0 to 3. Key 0 is the "Pilih : " placeholder and is selected at start, so saving
            // without a choice stores that placeholder text as ALASAN.
            cboAlasan.ItemSource.Add(0, "Pilih : ");
            cboAlasan.ItemSource.Add(1, "Negara atau tempat kedudukan yurisdiksi perpajakan tidak menerbitkan identitas wajib pajak kepada penduduk. The country/jurisdiction does not issue Taxpayer Identification Number to its Resident");
            cboAlasan.ItemSource.Add(2, "Pemegang Polis tidak bersedia mencantumkan identitas wajib pajak (mohon mencantumkan alasan). The Policy/Account Holder is unable to provide Taxpayer Identification Number or equivalent number (Please explain)");
            cboAlasan.ItemSource.Add(3, "Identitas wajib pajak tidak diperlukan. (Jika otoritas dari negara/yurisdiksi pajak tidak mewajibkan untuk menginformasikan nomor identitas wajib pajak). No taxpayer Identification Number or equivalent number is required. (If the country or tax jurisdiction does not require the collection of the Taxpayer Identification Number or equivalent number)");
            cboAlasan.SelectedIndex = 0;

            // Each label pairs the Indonesian text with an italic English translation, both at
            // size 14.
            var formattedString1 = new FormattedString();
            formattedString1.Spans.Add(new Span { Text = "Nama Negara Yurisdiksi Perpajakan (termasuk Indonesia, jika ada) / ", FontSize = 14 });
            formattedString1.Spans.Add(new Span { Text = "Country or Tax Jurisdiction (incl. Indonesia, if applicable)", FontSize = 14, FontAttributes = FontAttributes.Italic });
            lblNamaNegara.FormattedText = formattedString1;

            var formattedString2 = new FormattedString();
            formattedString2.Spans.Add(new Span { Text = "Nomor Pokok Wajib Pajak (TIN) / ", FontSize = 14 });
            formattedString2.Spans.Add(new Span { Text = "Taxpayer Identification Number (TIN)", FontSize = 14, FontAttributes = FontAttributes.Italic });
            lblNPWP.FormattedText = formattedString2;

            var formattedString3 = new FormattedString();
            formattedString3.Spans.Add(new Span { Text = "Alasan Anda tidak menulis TIN / ", FontSize = 14 });
            formattedString3.Spans.Add(new Span { Text = "Reason, if you do not provide TIN", FontSize = 14, FontAttributes = FontAttributes.Italic });
            lblAlasan.FormattedText = formattedString3;

            var formattedString4 = new FormattedString();
            formattedString4.Spans.Add(new Span { Text = "Penjelasan / ", FontSize = 14 });
            formattedString4.Spans.Add(new Span { Text = "Remarks", FontSize = 14, FontAttributes = FontAttributes.Italic });
            lblPenjelasan.FormattedText = formattedString4;
        }

        /// <summary>
        /// Only the country field is checked. Null or empty fails, shows an alert and returns false
        /// once the alert is dismissed, but whitespace-only text passes.
        /// </summary>
        public async Task<bool> DataIsValid()
        {
            bool returnValue = true;
            if (String.IsNullOrEmpty(txtNamaNegara.Text))
            {
                await DisplayAlert("Eform", "Negara Yurisdiksi Perpajakan tidak boleh kosong", "Ok");
                returnValue = false;
            }

            return returnValue;
        }

        private async void BtnSimpan_Clicked(object sender, EventArgs e)
        {
            if (await DataIsValid())
            {
                // The wait dialog stays up through the insert, the refresh and Close, and is
                // hidden last.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                // GABUNGAN joins the reason text and the remarks with "-". With reason text "X"
                // and remarks "abc" it is "X-abc"; with null remarks it is "X-", because
                // concatenating null adds nothing.
                NegaraPajakWNA itemNegara = new NegaraPajakWNA
                {
                    NOPOLIS = nopol,
                    NEGARA = txtNamaNegara.Text,
                    NPWP = txtNPWP.Text,
                    ALASAN = cboAlasan.SelectedText,
                    PENJELASAN = txtPenjelasan.Text,
                    GABUNGAN = cboAlasan.SelectedText + "-" + txtPenjelasan.Text
                };

                // The row is inserted before the FromTopUpPremi at App.FormTopUpPremi[1] is
                // refreshed on the next statement.
                App.CARDatabase.Connection.Insert(itemNegara);

                (App.FormTopUpPremi[1] as FromTopUpPremi).RefreshPage();

                await Close();
                App.PageHome.HideDialog();
            }
        }

        /// <summary>
        /// Task.Run finishes as soon as BeginInvokeOnMainThread has queued the work. Awaiting Close
        /// therefore does not wait for the modal pop, and HideDialog can run before the pop
        /// completes.
        /// </summary>
        private async Task Close()
        {
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // App.Page is set to this page before the modal is popped from App.PageHome's
                    // navigation.
                    App.Page = this;
                    new FromTopUpPremi();
                    await App.PageHome.Navigation.PopModalAsync();
                    FromTopUpPremi edit = new FromTopUpPremi();
                    edit.RefreshPage();
                });
            });
        }

        private void BtnCancel_Clicked(object sender, EventArgs e)
        {
            // Cancel pops the modal without validating or saving anything.
            Navigation.PopModalAsync();
        }
	}
}
