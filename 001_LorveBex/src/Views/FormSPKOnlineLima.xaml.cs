/*
 * Shows one section of an agency agreement as fixed HTML in a web view, and the user must tick a
 * checkbox and submit before the next section opens. The constructor sets up the header and back
 * tap, loads the HTML, wires the submit button and then starts cek without awaiting it. The saved
 * agreement state therefore arrives from the server after the page is built, and may tick or
 * untick chk1 later. On submit, section number 5 is sent to the server, and FormSPKOnlineEnam is
 * pushed modally from App.PageHome. Both server calls create a fresh HttpRequest and identify the
 * user by App.CurrentUser.USERID.
 */
using LorveBex.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineLima : ContentPage
    {
        /// <summary>
        /// Set to the agreement title in the constructor; no code shown in this class reads it
        /// afterwards.
        /// </summary>
        public string judul;

        public FormSPKOnlineLima()
        {
            InitializeComponent();

            // Hides the platform navigation bar and its back button, so the custom header with
            // btnBack is the only way back from this page.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The header size scales with App.PixelRatioTextSize; a ratio of 1.5 gives a 30-point
            // font.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            // The page is shown modally, so going back pops the modal stack rather than a
            // navigation stack; the returned task is not awaited.
            tapBack.Tapped += (s, e) => {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);
            // Lets the web view stretch over the remaining space in both directions.
            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

            // The clause text is built inline; the body style removes margins and justifies the
            // text.
            HtmlWebViewSource html = new HtmlWebViewSource();
            html.Html = @"<html><body style='margin:0px;padding:0px;text-align:justify;'><div><p align=center><strong>PASAL 4<br>TATA CARA PEMASARAN PRODUK</strong></p></div><div><p align=justify>Dalam melaksanakan tugasnya, <strong>Agen</strong> akan memasarkan produk berdasarkan ketentuan-ketentuan Uraian Tugas dibawah ini :</p></div><div><table><tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify>Membaca dan memahami Buku Pedoman Pemasaran dan/atau lampiran dari Perjanjian Keagenan ini, pengumuman, surat-surat edaran, memorandum, ketentuan-ketentuan yang telah dan akan dikeluarkan dan/atau disediakan <strong>Perusahaan</strong>, baik di Kantor Pusat, cabang-cabang <strong>Perusahaan</strong>, organisasi keagenanmaupun sarana-sarana yang disediakan <strong>Perusahaan</strong>.</td></tr><tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify valign=top>Wajib memiliki lisensi keagenan untuk setiap produk yang akan dipasarkan.</td></tr><tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify>Dengan penuh tanggung jawab mengikuti aturan dan tata cara pemasaran yang diterbitkan oleh <strong>Perusahaan</strong>, termasuk didalamnya, memberikan ilustrasi, menerangkan produk dengan sejelas-jelasnya kepada Nasabah (Calon Pemegang Polis dan/atau Calon Tertanggung) dan hal-hal lainnya yang sesuai dengan produk dan tidak menyimpang dari ketentuan atau syarat-syarat dan kondisi dari produk yang dipasarkan.</td></tr><tr><td valign=top>&nbsp;4.&nbsp;</td><td align=justify>Berusaha untuk selalu tanggap dengan kondisi pasar dan masyarakat dalam memasarkan produk Perusahaan.</td></tr></tr><tr><td valign=top>&nbsp;5.&nbsp;</td><td align=justify>Pada saat melakukan prospek ke nasabah atau dalam memenuhi permohonan Nasabah yang akan membeli produk, harus melalui tahap penjelasan dan diskusi terhadap manfaat Asuransi, dengan memberikan :<br><table><tr><td>&nbsp;5.1.&nbsp;</td><td align=justify>Proposal atau gambaran/ilustrasi sesuai kondisi dan kebutuhan Nasabah;</td></tr><tr><td>&nbsp;5.2.&nbsp;</td><td align=justify>Brosur atau <i>leaflet</i> yang disediakan <strong>Perusahaan</strong>;</td></tr><tr><td valign=top>&nbsp;5.3.&nbsp;</td><td align=justify>Contoh Polis atau produk <strong>Perusahaan</strong> yang akan ditawarkan;</td></tr><tr><td valign=top>&nbsp;5.4.&nbsp;</td><td align=justify>Asumsi yang digunakan harus sesuai dengan contoh yang diberikan <strong>Perusahaan</strong>.</td></tr></table></td></tr><tr><td valign=top>&nbsp;6.&nbsp;</td><td align=justify>Memberikan keterangan dengan baik terhadap tata cara pengisian Surat Permintaan Asuransi Jiwa (SPAJ) dan dokumen yang menyertainya; pembayaran premi; dan jumlah premi yang harus dibayar, tata cara dan prosedur klaim.</td></tr><tr><td valign=top>&nbsp;7.&nbsp;</td><td align=justify>Menjaga hubungan baik antara <strong>Perusahaan</strong> dengan Nasabah, <strong>Agen</strong> dengan Nasabah, serta <strong>Agen</strong> dengan <strong>Perusahaan</strong>.</td></tr><tr><td valign=top>&nbsp;8.&nbsp;</td><td align=justify>Menjaga nama baik <strong>Perusahaan</strong>.</td></tr><tr><td valign=top>&nbsp;9.&nbsp;</td><td align=justify>Tidak memberikan keterangan yang tidak benar atau tidak sesuai dengan kondisi produk.</td></tr><tr><td valign=top>10.&nbsp;</td><td align=justify>Tidak membuat pernyataan secara lisan maupun tertulis yang menyimpang terkait dengan produk<strong> Perusahaan</strong> yang telah dijabarkan dalam Polis dan Proposal.</td></tr><tr><td valign=top>11.&nbsp;</td><td align=justify> Melaksanakan ketentuan - ketentuan yang berlaku dan berhubungan dengan pemasaran produk<strong> Perusahaan</strong> termasuk namun tidak terbatas pada hal - hal yang disampaikan melalui pelatihan, training maupun diskusi dengan pejabat atau pihak-pihak yang ditunjuk oleh<strong> Perusahaan</strong>.</td></tr><tr><td valign=top>12.&nbsp;</td><td align=justify>Melaksanakan ketentuan perundang-undangan yang berlaku.</td></tr></table></div></div></body></html>";
            viewKontent.Source = html;
            btnSubmit.Clicked += BtnSubmit_Clicked;

            // Fire-and-forget: the constructor returns before the server replies, so chk1 can
            // change after the page is already visible.
            cek();
        }

        public async void cek()
        {
            EAF.Utils.HttpRequest httpRequest = new EAF.Utils.HttpRequest();
            // Asks the server for the user's stored agreement flags and has the reply read as an
            // SPKOnline object.
            var ret = await httpRequest.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "CekSetujuSPK", $"UserId={App.CurrentUser.USERID}", typeof(SPKOnline));
            // A null reply, or one of another type, becomes null here, and chk1 then keeps
            // whatever state it already has.
            SPKOnline spk = ret as SPKOnline;
            if (spk != null)
            {
                // Only the section-5 flag matters on this page: 1 ticks the box, and any other
                // value, such as 0, unticks it.
                if (spk.setuju_5 == 1)
                {
                    chk1.Checked = true;
                }
                else
                {
                    chk1.Checked = false;
                }
            }
        }

        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // An unticked box skips the server call entirely and only shows the warning below.
            if (chk1.Checked)
            {
                EAF.Utils.HttpRequest httpRequest = new EAF.Utils.HttpRequest();
                // The next section opens only when the server answers "1".
                // The request must finish before the next page's own check runs.
                var result = await httpRequest.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "SetujuSPK", $"UserId={App.CurrentUser.USERID}&bagian={5}", typeof(string));
                // A non-string reply turns into null, which is not "1", so it also counts as
                // failure; for example, a reply of "0" shows the alert and the user stays on this
                // page.
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }

                // The wait dialog and the push both go through App.PageHome rather than this page,
                // so the next section opens as a new modal on the home page's navigation.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                // Wrapping the next section in its own NavigationPage gives it a stack of its own;
                // its constructor starts its own check here.
                NavigationPage nav = new NavigationPage(new FormSPKOnlineEnam());
                await App.PageHome.Navigation.PushModalAsync(nav, true);
                // Runs only after the modal push has completed, because the push is awaited.
                App.PageHome.HideDialog();
            }
            else
            {
                await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }
        }
    }
}
