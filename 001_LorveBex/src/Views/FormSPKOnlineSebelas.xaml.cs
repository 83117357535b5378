/*
 * Shows section 11 of the agency agreement, which continues an article from the previous section
 * and then covers the set-off and agent target articles, as one fixed HTML string in a web view.
 * The constructor hides the platform navigation bar, binds its own back control, loads the markup,
 * hooks the submit button and then fires cek. cek looks up the user's saved consent and ticks chk1
 * when setuju_11 equals 1. On submit, a ticked box sends SetujuSPK with bagian 11. A reply of "1"
 * opens FormSPKOnlineDuaBelas modally from App.PageHome, while any other reply leaves the user
 * here with a failure alert. Both server calls use App.CurrentUser.USERID, so a current user must
 * be set before this page is built.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EAF.Utils;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineSebelas : ContentPage
    {
        /// <summary>
        /// Agreement title, set once in the constructor and the same as in the other sections.
        /// </summary>
        public string judul;
        
        public FormSPKOnlineSebelas()
        {
            this.InitializeComponent();

            // Hiding the bar also hides its back button, so the btnBack tap handler below gives
            // the way back.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Header text grows with the device factor; with PixelRatioTextSize at 2 the size is 2
            // × 20 = 40.
            this.lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            this.layoutBack.IsVisible = true;
            TapGestureRecognizer btnBackTapped = new TapGestureRecognizer();
            // The pop is fired without await, so the tap handler returns before the modal page has
            // closed.
            btnBackTapped.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            this.btnBack.GestureRecognizers.Add(btnBackTapped);

            #region SPK

            // Both layout options are FillAndExpand, so the web view takes all remaining space for
            // the long agreement text.
            this.viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

            HtmlWebViewSource webViewSk = new HtmlWebViewSource();
            // The markup opens mid-sentence inside nested tables because this section carries on a
            // numbered list from the section before it; it then holds articles 12 and 13 as static
            // text.
            String SPK1online = "<html><body style='margin:0px;padding:0px;text-align:justify;'>" +
               "<table><tr><td valign=top>&nbsp;</td><td align=justify>" +
               "<table><tr><td>&nbsp;</td><td align=justify>" +
               "berwenang, tentang <strong>Perusahaan</strong> tanpa mendapatkan ijin tertulis terlebih dahulu dari <strong>Perusahaan</strong>.</td></tr>" +
               "<tr><td>13.5.&nbsp;</td><td align=justify>" +
               "Melakukan pembayaran premi dan/atau top-up (sesuai dengan produk atau polis) " +
               "atas polis klien/nasabah dalam kondisi apapun</td></tr></table>" +
               "</td></tr></table><div><p align=center>" +
               "<strong>PASAL 12<br>PERJUMPAAN HUTANG" +
               " (<i>Set-Off</i>)</strong></p></div>" +
               "<div><p align=justify><strong>Perusahaan</strong> sepenuhnya berhak untuk dari waktu ke waktu dan <strong>Agen</strong> " +
               "dengan ini memberi kewenangan dan kuasa kepada <strong>Perusahaan Agen</strong> yang mana kuasa tersebut tidak " +
               "dapat dicabut dan/atau dibatalkan dan tidak batal berdasarkan pasal 1813 Kitab Undang-Undang Hukum Perdata untuk " +
               "mengambil uang hak-hak <strong>Agen</strong> yang ada pada <strong>Perusahaan</strong> dan/atau yang  " +
               "ada ditempat lain dan menandatangani kwitansi tanda bukti penerimaan uang untuk diperhitungkan dengan hutang " +
               "<strong>Agen</strong> pada <strong>Perusahaan</strong>, untuk melakukan perjumpaan hutang antara " +
               "uang yang harus dibayarkan oleh <strong>Perusahaan</strong> (termasuk tapi tidak terbatas kepada " +
               "Imbal Jasa,  kompensasi yang telah dibayar, bonus, insentif, atau apapun namanya) kepada <strong>Agen</strong> dengan " +
               "kewajiban atau saldo pinjaman <strong>Agen</strong> kepada Perusahaan atau pinjaman <strong>Agen</strong> kepada pihak ketiga maupun " +
               "yang memiliki tuntutan kepada <strong>Perusahaan</strong>. Perjumpaan hutang ini tidak dapat menimbulkan " +
               "tuntutan hukum apapun kepada <strong>Perusahaan</strong> sehubungan dengan adanya sejumlah uang yang ditahan " +
               "oleh <strong>Perusahaan</strong> selama <strong>Agen</strong> masih memiliki hutang atau kewajiban lain yang sah " +
               "kepada <strong>Perusahaan</strong> atau pihak ketiga lainnya. Perjumpaan hutang ini akan tetap berlaku untuk " +
               "jangka waktu 1 (satu) tahun sejak Perjanjian Keagenan berakhir.</p>" +
               "</div><div><p align=center><strong>PASAL 13<br>TARGET AGEN</strong></p></div>" +
               "<table><tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify valign=top>" +
               "<strong>Agen</strong> berkewajiban untuk mencapai target yang diberikan oleh <strong>Perusahaan</strong> sesuai " +
               "denganBuku Pedoman Pemasaran dan/atau lampiran yang mengatur tentang ketentuan target yang dikeluarkan oleh <strong>Perusahaan</strong>.</td>" +
               "</tr><tr><td valign=top>&nbsp;2.&nbsp;</td>" +
               "<td align=justify valign=top>Apabila <strong>Agen</strong> tidak mencapai " +
               "target yang diberikan oleh PERUSAHAAN dalam jangka waktu yang ditetapkan, maka <strong>Perusahaan</strong> " +
               "berhak untuk melakukan perhitungan ulang atas imbaljasa yang telah diberikan kepada <strong>Agen</strong>.</td>" +
               "</tr><tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dengan ini menyatakan " +
               "bersedia untuk mengembalikan imbaljasa secara akumulatif kepada <strong>Perusahaan</strong> dan menerima/mengabil alih " +
               "tanggungjawab denganmembebaskan <strong>Perusahaan</strong> dari tuntutan hukum Pihak lain apabila ketentuan sebagaimana " +
               "dimaksud pada ayat 2 di atas terpenuhi.</td></tr></table></body></html>";

            // Html is filled before the source is assigned, so the first render already shows the
            // whole section.
            webViewSk.Html = SPK1online;
            this.viewKontent.Source = webViewSk;
            #endregion

            // Attaching the handler before cek starts means the button already responds while the
            // status request is still pending.
            btnSubmit.Clicked += BtnSubmit_Clicked;
            // Not awaited: the page appears at once, and chk1 may change after the user sees it,
            // once the server replies.
            cek();
        }

        /// <summary>
        /// Requests the current user's consent flags and reads only setuju_11, the flag for this
        /// section. A value of 1 ticks chk1, and any other value such as 0 clears it. A null reply,
        /// or one that is not an SPKOnline, gives null from the as cast and leaves the box
        /// untouched.
        /// </summary>
        public async void cek()
        {
            HttpRequest request = new HttpRequest();
            SPKOnline spk = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CekSetujuSPK", String.Format("UserId={0}", App.CurrentUser.USERID), typeof(SPKOnline)) as SPKOnline;
            if (spk != null)
            {
                if (spk.setuju_11 == 1)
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
        /// Consent goes to the server only when chk1 is ticked. With the box clear, the user gets a
        /// notice and no request is sent.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            if (chk1.Checked == true)
            {
                HttpRequest request = new HttpRequest();
                // bagian must match this page's section number, 11, or the server would record
                // consent for the wrong section. Only a reply of "1" leads on to
                // section 12.
                var result = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SetujuSPK",
                    String.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, 11), typeof(string));
                // Any reply other than the string "1", including null or a non-string, counts as
                // failure: the alert is shown and the next section does not open.
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }

                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                // The next section is pushed on App.PageHome's modal stack rather than this
                // page's, wrapped in its own NavigationPage; HideDialog waits until the push has
                // completed.
                await App.PageHome.Navigation.PushModalAsync(new NavigationPage(new FormSPKOnlineDuaBelas()));
                App.PageHome.HideDialog();
            }
            else
            {
                // Shown when the box is unticked, and the user stays on section 11.
                await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }

        }
    }
}
