/*
 * Presents a further section of the agent agreement as static HTML and collects consent to it.
 * When the page is built, its layout is configured, the content is loaded and the submit handler
 * is attached. cek then runs in the background and reflects the server's stored flag for section
 * 16 in the checkbox. On submit, a checked box sends consent for section 16. A reply of "1" opens
 * the following section as a modal page on the home page's navigation; any other reply keeps the
 * user here with an alert.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineEnamBelas : ContentPage
    {
        public string judul = "";
        public FormSPKOnlineEnamBelas()
        {
            // Creates the XAML controls; every named control referenced afterwards would be null
            // if this line moved later.
            InitializeComponent();

            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            // With the navigation bar gone, btnBack's tap handler is the page's own way to leave.
            NavigationPage.SetHasNavigationBar(this, false);
            // Font size is 20 times the app's text ratio, for example 2 * 20 = 40 on a ratio of 2.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;


            var tapGestureRecognizerBack = new TapGestureRecognizer();
            tapGestureRecognizerBack.Tapped += (s, e) =>
            {
                // Leaves by popping the modal stack; the task is discarded, so the tap handler
                // does not wait for the animation.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizerBack);

            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";


            // The agreement text is inline; no BaseUrl is set, so the content relies only on its
            // own markup and inline styles.
            HtmlWebViewSource html_content = new HtmlWebViewSource();
            html_content.Html = @"<html><body style='margin:0px;padding:0px;text-align:justify;'>
<div>
<p align=center><strong>PASAL 18<br>
			PEMBERITAHUAN</strong></p>
</div>

<div>
<p align=justify>Setiap pemberitahuan yang diberikan oleh masing-masing  pihak dalam Perjanjian Keagenan ini dianggap telah disampaikan secara patut jika dilakukan melalui surat/pos tercatat dan/atau surat elektronik ke alamat terakhir AGEN yang diketahui PERUSAHAAN, atau sebagaimana tercantum dalam Perjanjian Keagenan ini, atau ke alamat kantor PERUSAHAAN dimana AGEN ditugaskan (sebagaimana berlaku). Dalam hal pengiriman dilakukan melalui faksimili atau media elektronik, suatu pemberitahuan dianggap telah diterima oleh pihak penerima pada tanggal pengiriman itu asalkan setelah itu salinan asli dari faksimili atau berita elektronik yang telah dibubuhi tandatangan dikirimkan. Dalam hal pengiriman dilakukan melalui surat/pos tercatat maka pemberitahuan dianggap telah diterima pada tanggal 2 (dua) hari kalender sesudah pemberitahuan tersebut dikirimkan.</p>
</div>

<div>
<p align=center><strong>PASAL 19<br>
			PAJAK</strong></p>
</div>

<div>
<p align=justify>Atas imbal jasa atau penghasilan lainnya dengan nama dan bentuk apapun yang dianggap sebagai penghasilan Agen, maka <strong>Perusahaan</strong> akan melakukan pemotongan pajak penghasilan sesuai dengan ketentuan perpajakan yang berlaku. Selanjutnya <strong>Perusahaan</strong> akan memberikan bukti potong kepada Agen yang penghasilannya telah dipotong Pajak Penghasilan.</p>
</div>

<div>
<p align=center><strong>PASAL 20<br>
			PELANGGARAN PERJANJIAN DAN SANKSINYA</strong></p>
</div>

<table>
	<tr>
		<td valign=top>&nbsp;1.&nbsp;</td>
		<td align=justify valign=top>Apabila <strong>Agen</strong> terbukti melakukan pelanggaran terhadap ketentuan-ketentuan yang telah ditetapkan dalam Perjanjian Keagenan ini maka sesuai dengan tingkat pelanggarannya, <strong>Perusahaan</strong> berhak melakukan hal-hal sebagai berikut :
		<br>
		<table>
			<tr>
				<td valign=top>&nbsp;1.1.&nbsp;</td>
				<td align=justify>Memberikan teguran lisan dan/atau tertulis yang harus dipenuhi oleh <strong>Agen</strong> dalam batas waktu yang telah ditetapkan dalam teguran tersebut, atau</td></tr>
			<tr>
				<td valign=top>&nbsp;1.2.&nbsp;</td>
				<td align=justify>Menghentikan sementara kewenangan <strong>Agen</strong> sebagaimana dimaksud dalam pasal 2, atau</td>
			</tr>
			<tr>
				<td valign=top>&nbsp;1.3.&nbsp;</td>
				<td align=justify>Mengakhiri Perjanjian Keagenan ini seketika dan dengan serta merta apabila <strong>Agen</strong> masih juga melakukan pelanggaran setelah diberikan peringatan sebagaimana dimaksud pada ayat 1.1.di atas, atau apabila <strong>Agen</strong> melakukan tindakan pelanggaran yang bersifat pidana ataupun yang melanggar ketentuan perundang-undangan lainnya yang berlaku.</td>
		</tr>
		</table>
		</td>
	</tr>
	<tr>
		<td valign=top>&nbsp;2.&nbsp;</td>
		<td align=justify valign=top>Apabila pelanggaran yang dilakukan oleh <strong>Agen</strong> mengandung unsur-unsur tindak pidana, maka selain menjatuhkan sanksi sebagaimana dimaksud ayat 1 Pasal ini,</td>
	</tr>
</table>

</body></html>";
            viewKontent.Source = html_content;

            btnSubmit.Clicked += BtnSubmit_Clicked;
            // Fire-and-forget: the page is shown before the stored consent arrives, and the
            // checkbox is updated afterwards on the reply.
            cek();
        }

        public async void cek()
        {
            EAF.Utils.HttpRequest http = new EAF.Utils.HttpRequest();
            // Requests the consent record for the current user, for example "UserId=42"; a reply
            // that is not an SPKOnline becomes null through the 'as' cast.
            SPKOnline data_post = await http.RequestJSONObject(
                EAF.Utils.HttpRequest.RESTServices.User,
                EAF.Utils.HttpRequest.METHOD.GET,
                "CekSetujuSPK",
                string.Format("UserId={0}", App.CurrentUser.USERID),
                typeof(SPKOnline)
            ) as SPKOnline;

            // Only setuju_16 is consulted: 1 checks the box, any other value unchecks it, and a
            // null reply leaves the XAML default untouched.
            if (data_post != null) {
                if (data_post.setuju_16 == 1) {
                    chk1.Checked = true;
                }
                else {
                    chk1.Checked = false;
                } 
            }
        }

        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // Progress depends on the local checkbox and on the server's reply.
            if (chk1.Checked)
            {
                EAF.Utils.HttpRequest http = new EAF.Utils.HttpRequest();
                // Stores consent for section 16 before moving on. Navigation continues
                // only when the reply is "1".
                var result = await http.RequestJSONObject(
                    EAF.Utils.HttpRequest.RESTServices.User,
                    EAF.Utils.HttpRequest.METHOD.GET,
                    "SetujuSPK",
                    string.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, 16),
                    typeof(string)
                );
                // Anything other than the exact string "1", including a null or non-string result,
                // counts as failure and stops navigation.
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }


                // The wait dialog belongs to the home page, which also performs the modal push
                // below.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                var page = new NavigationPage(new FormSPKOnlineTujuhBelas());

                // Awaiting the push keeps the dialog up until the next section's page is on
                // screen.
                await App.PageHome.Navigation.PushModalAsync(page);
                App.PageHome.HideDialog();
            }
            else
            {
                // Without the box checked, nothing is sent to the server and the user remains on
                // this section.
                await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }

        }
    }
}
