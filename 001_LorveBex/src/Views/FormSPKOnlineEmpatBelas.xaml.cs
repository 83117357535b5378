/*
 * Shows a later section of the same agreement as HTML in a WebView, with one checkbox the agent
 * has to tick to continue. Construction sets up the header, the back tap and the submit handler,
 * then fires off cek, which reads the stored setuju_14 flag from the server and sets the checkbox
 * from it. Pressing submit with the box ticked records acceptance of section 14. A reply of "1"
 * leads to FormSPKOnlineLimaBelas, pushed modally from App.PageHome; any other reply shows a retry
 * message. Apart from the checkbox and the heading field, the page keeps no state of its own.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Utils;
using LorveBex.Controls;
using EAF.Utils;

namespace LorveBex.Views
{
	public partial class FormSPKOnlineEmpatBelas : ContentPage
	{
        /// <summary>
        /// Public field set to the agreement heading during construction.
        /// </summary>
        public string judul;
		public FormSPKOnlineEmpatBelas ()
		{
			InitializeComponent ();

            // With the system bar and back button hidden, btnBack is the on-screen way to leave
            // this page.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Header font is 20 scaled by the device text ratio; a ratio of 2 gives 40.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += (s, e) =>
            {
                // Removes the topmost modal page from the stack without awaiting the pop.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(gestureRecognizer);

            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

            // The whole section is one hard-coded HTML string, with nested tables for the numbered
            // clauses; zero body margin and padding let it fill the WebView, which is set to fill
            // and expand above.
            var html = new HtmlWebViewSource();
            html.Html = "<html><body style='margin:0px;padding:0px;text-align:justify;'><table><tr><td valign=top>&nbsp;&nbsp;</td><td align=justify valign=top><table><tr><td valign=top>&nbsp;&nbsp;</td><td align=justify>merupakan bagian yang tidak terpisahkan dari Perjanjian Keagenan ini, termasuk namun tidak terbatas kepada:<br><table><tr><td valign=top>&nbsp;2.1.1.&nbsp;</td><td><strong>Agen</strong> di-<i>drop out</i> (DO) oleh <strong>Perusahaan</strong>, sehingga hak-hak yang bersangkutan terhenti, yang meliputi, imbal jasa/komisi lanjutan dan tunjangan-tunjangan lainnya.</td></tr><tr><td valign=top>&nbsp;2.1.2.&nbsp;</td><td><strong>Agen</strong> tidak memiliki/dicabut lisensi keagenannya, yang mengakibatkan seorang <strong>Agen</strong> dilarang menjual produk asuransi.</td></tr></table></td></tr><tr><td valign=top>&nbsp;2.2.&nbsp;</td><td align=justify><strong>Agen</strong> tidak melaksanakan kewajiban yang diatur dalam Buku Pedoman Pemasaran dan/atau lampiran dari Perjanjian Keagenan ini.</td></tr><tr><td valign=top>&nbsp;2.3.&nbsp;</td><td align=justify><strong>Agen</strong> melakukan perbuatan pidana (penganiayaan, merusak milik <strong>Perusahaan</strong>, mabuk, membongkar rahasia <strong>Perusahaan</strong>, mengancam keselamatan teman sekerja dan/atau atasan, penyalahgunaan narkoba dan lain-lain yang diancam dengan hukum pidana).</td></tr><tr><td valign=top>&nbsp;2.4.&nbsp;</td><td align=justify><strong>Agen</strong> diketahui telah melakukan penggelapan premi atau dengan kata lain telah menerima pembayaran premi tanpa segera menyerahkannya kepada <strong>Perusahaan</strong> sesuai jangka waktu yang ditetapkan dalam Pasal 5 ayat 2 butir 2.4Perjanjian Keagenan ini.</td></tr><tr><td valign=top>&nbsp;2.5.&nbsp;</td><td align=justify><strong>Agen</strong> telah ditetapkan sebagai tersangka dalam tindak pidana;</td></tr><tr><td valign=top>&nbsp;2.6.&nbsp;</td><td align=justify><strong>Agen</strong> meninggal dunia;</td></tr><tr><td valign=top>&nbsp;2.7.&nbsp;</td><td align=justify><strong>Agen</strong> secara langsung dan tidak langsung mengancam reputasi, menimbulkan kerugian ataupun menimbulkan resiko hukum bagi <strong>Perusahaan</strong>;</td></tr><tr><td valign=top>&nbsp;2.8.&nbsp;</td><td align=justify><strong>Agen</strong> tidak memenuhi persyaratan <i>Quick Start Training</i> (QST) dan tidak memperoleh lisensi dari Asosiasi Asuransi Jiwa Indonesia (AAJI) serta Kode Agen dari <strong>Perusahaan</strong> dalam jangka waktu 3 (tiga) bulan sejak ketentuan sebagaimana yang dimaksud dalam Pasal 2 ayat (8) Perjanjian Keagenan ini.</td></tr></table></td></tr><tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify valign=top><strong>Perusahaan</strong> dan <strong>Agen</strong> sepakat masing-masing melepaskan/ mengesampingkan ketentuan pasal 1266 dan pasal 1267 Kitab Undang-Undang Hukum Perdata sepanjang yang mengatur tata cara pembatalan Perjanjian Keagenan, sehingga mengenai pemutusan Perjanjian Keagenan ini tidak diperlukan putusan/ketetapan oleh Pengadilan.</td></tr></table><div><p align=center><strong>PASAL 17<br>AKIBAT BERAKHIRNYA PERJANJIAN</strong></p></div><div><p align=justify>Akibat berakhirnya Perjanjian Keagenan adalah :</p></div><table><tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify valign=top><strong>Hak Imbal Jasa</strong><br><table><tr><td valign=top>&nbsp;1.1.&nbsp;</td><td align=justify><strong>Perusahaan</strong> akan membayar kepada <strong>Agen</strong> semua imbal jasa yang terkumpul dan yang belum dibayar sampai dengan hari terakhir dalam bulan berjalan pada saat Perjanjian Keagenan ini berakhir.</td></tr><tr><td valign=top>&nbsp;1.2.&nbsp;</td><td align=justify>Dalam hal <strong>Agen</strong> meninggal dunia pada saat Perjanjian Keagenan ini masih berlaku atas premi dari polis yang diproduksinya telah dibayar maka imbal jasayang menjadi hak <strong>Agen</strong> pada bulan terjadinya peristiwa tersebut akan dibayarkan kepada ahli waris yang sah.</td></tr></table></td></tr></table></body></html>";
            viewKontent.Source = html;

            btnSubmit.Clicked += BtnSubmit_Clicked;

            // Started without await: the page appears first, and the checkbox is updated when the
            // server answers.
            cek();
        }

        /// <summary>
        /// Reads the agreement flags for the current user and copies only setuju_14 into the
        /// checkbox.
        /// </summary>
        public async void cek()
        {
            HttpRequest req = new HttpRequest();
            // The query carries just the user id, for example "UserId=57". Any result that is not
            // an SPKOnline becomes null through the as cast.
            SPKOnline hasil = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CekSetujuSPK", String.Format("UserId={0}", App.CurrentUser.USERID), typeof(SPKOnline)) as SPKOnline;

            // A null result leaves the checkbox untouched, so a failed check neither ticks nor
            // clears it.
            if (hasil != null)
            {
                // The box is ticked only when the flag equals 1; every other value unticks it.
                if (hasil.setuju_14 == 1)
                {
                    chk1.Checked = true;
                }
                else
                {
                    chk1.Checked = false;
                }
            }
        }

        /// <summary>
        /// The agent can move forward only through this handler, which requires the tick and a
        /// successful save before opening the next section.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // Without a tick, no request is made and the else branch explains why.
            if (chk1.Checked == true)
            {
                HttpRequest req = new HttpRequest();
                // The section number 14 here must stay in step with the setuju_14 flag read in
                // cek; otherwise a stored agreement would not be shown ticked when the page is
                // reopened. Only a reply of "1" lets the agent move on.
                var result = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SetujuSPK", String.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, 14), typeof(String));
                // A null reply or one that is not a string fails the as cast and counts as a
                // failed save, just like any string other than "1".
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }

                // Shows the wait dialog on App.PageHome while the next section is wrapped in its
                // own NavigationPage and pushed modally from PageHome.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                NavigationPage nav = new NavigationPage(new FormSPKOnlineLimaBelas());
                await App.PageHome.Navigation.PushModalAsync(nav, true);
                // Runs after the awaited modal push has finished, so the dialog stays up for the
                // whole animated transition.
                App.PageHome.HideDialog();  
            }
            else
            {
                // The agent stays on this section until the box is ticked and submitted again.
                await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }
        }
    }
}
