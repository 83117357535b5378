/*
 * Shows one section of the agent agreement as fixed HTML in a web view and records the user's
 * consent to it before the next section opens. The constructor sets up the page and loads the
 * HTML, attaches the submit handler and then starts cek. cek asks the server whether section 6 is
 * already accepted and sets the checkbox to match. BtnSubmit_Clicked sends the consent for section
 * 6. If the server replies "1", it pushes the next section's page modally through the home page's
 * navigation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineEnam : ContentPage
    {
        public string judul = "";
        public FormSPKOnlineEnam()
        {
            // Must run first: it builds the XAML tree and assigns the named controls used below
            // (lblHeaderMenu, layoutBack, btnBack, viewKontent, btnSubmit, chk1), which are null
            // until then.
            InitializeComponent();

            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
            // The built-in bar and back button are hidden, so the custom back control wired below
            // is the only on-screen way back.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // Header size scales with the device text ratio; a ratio of 1.5 gives 1.5 * 20 = 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;


            var tapGestureRecognizerBack = new TapGestureRecognizer();
            tapGestureRecognizerBack.Tapped += (s, e) =>
            {
                // Goes back by popping the modal stack, not the navigation stack; the returned
                // task is not awaited, so the handler returns at once.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizerBack);

            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";


            // The text sits in a verbatim string, so any double quote would have to be doubled;
            // the markup uses single quotes or bare attribute values instead.
            HtmlWebViewSource html_content = new HtmlWebViewSource();
            html_content.Html = @"<html><body style='margin:0px;padding:0px;text-align:justify;'>
<div>
<table>
	<tr>
		<td valign=top>13.&nbsp;</td>
		<td align=justify>Mengikuti bimbingan dan pembinaan dari atasannya dalam organisasi keagenan <strong>Perusahaan</strong> maupun pejabat <strong>Perusahaan</strong> yang diberi wewenang untuk itu, dalam hubungannya dengan pemasaran produk-produk asuransi <strong>Perusahaan</strong>.
		</td>
	</tr>
</table>
</div>

<div>
<p align=center><strong>PASAL 5<br>
			PEMBAYARAN PREMI</strong></p>
</div>

<table>
<tr>
		<td valign=top>&nbsp;1.&nbsp;</td>
		<td align=justify valign=top><strong>Agen</strong> wajib memberitahukan kepada Nasabah agar setiap pembayaran premi dilakukan melalui transfer ke rekening bank yang ditunjuk oleh <strong>Perusahaan</strong>.</td>
	</tr>
	<tr>
		<td valign=top>&nbsp;2.&nbsp;</td>
		<td align=justify>Apabila cara pembayaran premi ditentukan lain yang memungkinkan <strong>Agen</strong> diperkenankan untuk menerima langsung pembayaran premi pertama dari Nasabah, Agen wajib menjalankan ketentuan sebagai berikut:
		<br>
		<table>
			<tr>
				<td>&nbsp;2.1.&nbsp;</td>
				<td align=justify><strong>Agen</strong> wajib memberikan tanda terima berupa kwitansi yang sah yaitu KUITANSI SEMENTARA (KSM) yang diterbitkan dan diberikan oleh <strong>Perusahaan</strong>.</td>
			</tr>
			<tr>
				<td>&nbsp;2.2.&nbsp;</td>
				<td align=justify>KSM sebagaimana dimaksud butir 2.1. di atas wajib diisi lengkap dan benar, termasuk namun tidak terbatas kepada Periode Pertanggungan, Jenis Polis, Jumlah Premi, Nama Calon Pemegang Polis atau Tertanggung atau keterangan lainnya.</td>
			</tr>
			<tr>
				<td valign=top>&nbsp;2.3.&nbsp;</td>
				<td align=justify><strong>Agen</strong> wajib menyetorkanpembayaran premi tersebut kepada <strong>Perusahaan</strong> melalui transfer ke rekening bank yang ditunjuk oleh <strong>Perusahaan</strong> dalam jangka waktu 1 x 24 jam terhitung sejak menerima pembayaran uang premi tersebut. </td>
		</tr>
			<tr>
				<td valign=top>&nbsp;2.4.&nbsp;</td>
				<td align=justify>Apabila <strong>Agen</strong> lalai melakukan kewajiban penyetoran pembayaran premi seperti diatur dalam butir 2.3. di atas tanpa suatu keterangan yang jelas yang dapat diterima oleh <strong>Perusahaan</strong> akan berakibat berakhirnya Perjanjian Keagenan sebagaimana diatur dalam Perjanjian Keagenan ini tanpa mengurangi kewajiban <strong>Agen</strong> untuk tetap bertanggung jawab dan menyetorkan pembayaran premi yang telah diterimanya kepada <strong>Perusahaan</strong>.</td>
		</tr>
		</table>
		</td>
	</tr>
	<tr>
		<td valign=top>&nbsp;3.&nbsp;</td>
		<td align=justify><strong>Agen</strong> dilarang menerima pembayaran premi langsung selain diatur sebagaimana dimaksud ayat 2 di atas. Kelalaian untuk melakukan ketentuan sebagaimana diatur dalam pasal ini adalah pelanggaran.</td>
	</tr>
	</tr>
		<tr>
		<td valign=top>&nbsp;4.&nbsp;</td>
		<td align=justify>Dengan ini <strong>Agen</strong> setuju dan tanpa syarat bahwa Kerugian yang timbul akibat pelanggaran sebagaimana dimaksud ayat 3 di atas atau penyalahgunaan premi akan menjadi tanggung jawab <strong>Agen</strong>, baik perdata maupun pidana.</td>
</table>
</div>
</div>

<div>
<p align=center><strong>PASAL 6<br>
			IMBAL JASA</strong></p>
</div>

<div>
<p align=justify>Dalam melakukan fungsi pemasaran, <strong>Agen</strong> mendapatkan Imbal Jasa dari <strong>Perusahaan</strong> sesuai ketentuan yang diatur dalam Perjanjian Keagenan dan Buku Pedoman Pemasaran.</p>
</div>

<div>
<p align=center><strong>PASAL 7<br>
			URAIAN TUGAS</strong></p>
</div>

</body></html>";
            viewKontent.Source = html_content;

            // Attached before cek starts, so the button responds even while the status request is
            // still pending.
            btnSubmit.Clicked += BtnSubmit_Clicked;
            // Not awaited, because cek is async void: the constructor returns and the page can
            // appear before the saved consent is known, and the checkbox changes later when the
            // reply arrives.
            cek();
        }

        public async void cek()
        {
            EAF.Utils.HttpRequest http = new EAF.Utils.HttpRequest();
            // Fetches the user's consent record with a query such as "UserId=42"; the 'as' cast
            // turns a reply of any other type into null.
            SPKOnline data_post = await http.RequestJSONObject(
                EAF.Utils.HttpRequest.RESTServices.User,
                EAF.Utils.HttpRequest.METHOD.GET,
                "CekSetujuSPK",
                string.Format("UserId={0}", App.CurrentUser.USERID),
                typeof(SPKOnline)
            ) as SPKOnline;

            // A null reply leaves the checkbox as the XAML set it; otherwise only the section 6
            // flag is read, and any value other than 1 clears the box.
            if (data_post != null) {
                if (data_post.setuju_6 == 1) {
                    chk1.Checked = true;
                }
                else {
                    chk1.Checked = false;
                } 
            }
        }

        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // The local checkbox and the server's reply gate progress; the record is not re-read here.
            if (chk1.Checked)
            {
                EAF.Utils.HttpRequest http = new EAF.Utils.HttpRequest();
                // Records consent for section 6. The next section opens only when the reply is
                // "1". The section number must match setuju_6 read in cek.
                var result = await http.RequestJSONObject(
                    EAF.Utils.HttpRequest.RESTServices.User,
                    EAF.Utils.HttpRequest.METHOD.GET,
                    "SetujuSPK",
                    string.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, 6),
                    typeof(string)
                );
                // A null or non-string reply also fails here, since 'as' yields null and null is
                // not "1".
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }


                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                var page = new NavigationPage(new FormSPKOnlineTujuh());

                // The busy dialog shown just before is hidden only after the push completes, so it
                // covers building the next page and the transition.
                await App.PageHome.Navigation.PushModalAsync(page);
                App.PageHome.HideDialog();
            }
            else
            {
                // Reached when the box is unchecked; no request is sent and the user stays on this
                // section.
                await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }

        }

    }
}
