/*
 * Shows section 13 of the online agency agreement as read-only HTML with one acceptance checkbox,
 * and lets the agent move on only after the server records acceptance. The constructor hides the
 * system navigation bar, wires its own back control and loads a fixed HTML excerpt into
 * viewKontent. It then starts cek, which fetches the stored acceptance flags from the User REST
 * service and ticks chk1 from setuju_13. The submit handler stops while chk1 is unticked;
 * otherwise it sends SetujuSPK for section 13 and, on a "1" reply, pushes FormSPKOnlineEmpatBelas
 * as a modal page above this one.
 */
using EAF.Utils;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineTigaBelas : ContentPage
    {
        public string judul;
        public FormSPKOnlineTigaBelas()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // With the system bar and its back button hidden, btnBack below is the only way back
            // from this page.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The header size scales with App.PixelRatioTextSize; a ratio of 1.5 gives 1.5 * 20 =
            // 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var btnBackAction = new TapGestureRecognizer();
            btnBackAction.Tapped += (s, e) =>
            {
                // The pop is not awaited, so the tap handler returns at once; it removes the
                // topmost modal page, which is this section when it was opened modally the way the
                // next section is opened below.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(btnBackAction);

            // FillAndExpand on both axes lets the web view take whatever space the other controls
            // leave.
            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;
            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

            HtmlWebViewSource htmlSource = new HtmlWebViewSource();
            // The agreement text is a verbatim string, so it uses single quotes for HTML
            // attributes; a plain double quote would end the string unless written twice.
            htmlSource.Html = @"<html><body style='margin:0px;padding:0px;text-align:justify;'><table><tr><td valign=top>&nbsp;9.&nbsp;</td><td align=justify valign=top>Suatu tindakan <strong>Agen</strong> yang melampaui, menyimpang atau melanggar kewenangan sebagamana diatur dalam Perjanjian Keagenan ini, <strong>Agen</strong> setuju dan melepaskan <strong>Perusahaan</strong> dari ketentuan sebagaimana dimaksud Pasal 27 ayat (3) Peraturan Pemerintah Republik Indonesia, Nomor 73 Tahun 1992 Tentang Penyelenggaraan Usaha Perasuransian sebagaimana telah diubah dengan Peraturan Pemerintah Republik Indonesia, Nomor 63 Tahun 1999, termasuk perubahan-perubahan lebih lanjut atas Undang-undang Perasuransian dan Peraturan Pelaksanaan.</td></tr></table><div><p align=center><strong>PASAL 15<br>KERAHASIAAN INFORMASI</strong></p></div><table><tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> mengakui dan menyetujui bahwa semua informasi Pemegang Polis termasuk data Pemegang Polis atau Tertanggung yang diberikan kepada atau yang diperoleh oleh <strong>Agen</strong>, untuk tujuan Perjanjian Keagenan ini, merupakan informasi rahasia dan semua informasi tersebut, dari waktu ke waktu, merupakan milik Perusahaan. Selanjutnya <strong>Agen</strong> menyetujui untuk menjaga kerahasiaan informasi tersebut dan tidak akan mengungkapkan (kecuali diperintahkan oleh undang-undang), memberikan, menjual atau dengan cara apapun baik langsung maupun tidak langsung menyebabkan informasi tersebut diketahui dan berpindah kepada pihak ketiga kecuali telah mendapatkan persetujuan tertulis dari pihak <strong>Perusahaan</strong>. <strong>Agen</strong> dengan ini menyetujui tidak akan menggunakan informasi rahasia tersebut selain untuk kepentingan <strong>Perusahaan</strong>.</td></tr><tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify valign=top>Apabila selama terkait dalam Perjanjian Keagenan ini <strong>Agen</strong> memperoleh informasi rahasia yang berhubungan dengan bisnis <strong>Perusahaan</strong>, termasuk tapi tidak terbatas pada rahasia dagang, pengetahuan tentang metode bisnis, nasabah, penentuan premi, maka <strong>Agen</strong> dengan ini tidak akan menggunakan atau mengungkapkan rahasia tersebut kepada pihak ketiga kecuali atas perintah Pengadilan.</td></tr></table><div><p align=center><strong>PASAL 16<br>BERAKHIRNYA PERJANJIAN</strong></p></div><table><tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> maupun <strong>Perusahaan</strong> dapat mengakhiri Perjanjian Keagenan ini secara sepihak dengan memberitahukan secara tertulis kepada pihak lainnya, selambat-lambatnya 30 (tiga puluh) hari kalender sebelum pengakhiran Perjanjian Keagenan ini. </td></tr><tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify valign=top>Perjanjian Keagenan ini berakhir dengan pemberitahuan tertulis dari <strong>Perusahaan</strong> maupun berakhir dengan sendirinya atau diakhiri dengan serta merta oleh <strong>Perusahaan</strong> apabila :<br><table><tr><td valign=top>&nbsp;2.1.&nbsp;</td><td align=justify>Jika menurut <strong>Perusahaan</strong>, <strong>Agen</strong> tidak memenuhi penilaian pencapaian target, performa dan kinerja agen, sesuai prosedur yang telah ditetapkan dalam Buku Pedoman Pemasaran dan/atau lampiran dari Perjanjian Keagenan ini yang </td></tr></table></td></tr></table></body></html>";
            viewKontent.Source = htmlSource;

            btnSubmit.Clicked += BtnSubmit_Clicked;
            // cek is async void and is not awaited, so the page can appear before the stored
            // acceptance arrives, and exceptions thrown inside it cannot be caught here.
            cek();
        }
        /// <summary>
        /// Applies only the setuju_13 flag to chk1: 1 ticks it, and any other value clears it. A
        /// null reply, or one that is not an SPKOnline, leaves chk1 as it was. A reply that arrives
        /// late overwrites whatever the agent has already ticked.
        /// </summary>
        public async void cek()
        {
            var httpRequest = new HttpRequest();
            var result = await httpRequest.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CekSetujuSPK", string.Format("UserId={0}", App.CurrentUser.USERID), typeof(SPKOnline)) as SPKOnline;
            if (result != null)
            {
                if (result.setuju_13 == 1)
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
        /// The checkbox is only a local gate; the server's "1" reply is what lets the agent reach
        /// the next section.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            if (chk1.Checked)
            {
                var httpRequest = new HttpRequest();
                // The next section opens only when the request recording acceptance for
                // section 13 returns "1".
                var result = await httpRequest.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SetujuSPK", string.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, "13"), typeof(string));
                // The as-cast turns a null or non-string reply into null, which also counts as
                // failure and keeps the agent here.
                if ((result as string) != "1")
                {
                    await this.DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }
                
                // The wait dialog is hidden only after the push of the next section completes, so
                // it stays up during the transition.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                // The next section gets its own NavigationPage and is pushed through App.PageHome,
                // so sections stack as modals and its back tap returns here.
                NavigationPage pageTelatentry = new NavigationPage(new FormSPKOnlineEmpatBelas());

                await App.PageHome.Navigation.PushModalAsync(pageTelatentry, true);
                App.PageHome.HideDialog();
            }
            else
            {
                // When unticked, nothing is sent to the server and the agent stays on this
                // section.
                await this.DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }
        }

    }
}
