/*
 * Shows one section of a multi-page agreement as HTML in a WebView, with a single checkbox the
 * agent must tick before going on. The constructor builds the page, wires the back tap and the
 * submit button, then starts cek, which asks the server whether this section was already accepted
 * and sets the checkbox to match. Submitting records acceptance of section 4 and, only on a reply
 * of "1", opens FormSPKOnlineLima as a modal page on top of App.PageHome. Both requests read
 * App.CurrentUser.USERID, so App.CurrentUser must be set before this page is built.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Utils;
using LorveBex.Controls;
using EAF.Utils;

namespace LorveBex.Views
{
	public partial class FormSPKOnlineEmpat : ContentPage
	{
        /// <summary>
        /// Public field holding the agreement heading; it is assigned in the constructor, not in
        /// XAML.
        /// </summary>
        public string judul;
		public FormSPKOnlineEmpat ()
		{
			InitializeComponent ();

            // The built-in navigation bar and back button are hidden, so the tappable btnBack set
            // up below takes their place.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The header size scales with the device text ratio; for example, a PixelRatioTextSize
            // of 1.5 gives 1.5 × 20 = 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += (s, e) =>
            {
                // Pops the topmost modal page; the call is not awaited, so the tap handler returns
                // at once.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(gestureRecognizer);

            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

            // The section text is a fixed HTML literal, so changing the wording means editing this
            // string; the zero margin and padding let the text fill the expanded WebView.
            var html = new HtmlWebViewSource();
            html.Html = "<html><body style='margin:0px;padding:0px;text-align:justify;'><div><table><tr><td valign=top>&nbsp;&nbsp;</td><td align=justify>kepada aturan dan ketentuan yang diatur dalam Buku Pedoman Pemasaran dan/atau lampiran dari Perjanjian Keagenan ini.</td></tr><tr><td valign=top>&nbsp;6.&nbsp;</td><td align=justify valign=top><strong>“Agen”</strong> setuju untuk memasarkan Produk dengan syarat-syarat dan ketentuan: <br><table><tr><td>&nbsp;6.1.&nbsp;</td><td align=justify>Sesuai dengan setiap tata cara dan prosedur pemasaran Produk yang berlaku pada <strong>Perusahaan</strong>;</td></tr><tr><td>&nbsp;6.2.&nbsp;</td><td align=justify>Sesuai dengan syarat-syarat dan ketentuan yang berlaku pada setiap Produk; dan</td></tr><tr><td valign=top>&nbsp;6.3.&nbsp;</td><td align=justify>Tidak melanggar SKPE dan kode etik yang ditetapkan oleh Perusahaan ataupun hukum yang berlaku di Indonesia.</td></tr></table></td></tr><tr><td valign=top>&nbsp;7.&nbsp;</td><td align=justify>Dalam menjalankan fungsinya, <strong>Agen</strong> berada dibawah koordinasi struktur organisasi yang ditetapkan oleh <strong>Perusahaan</strong>.</td></tr><tr><td valign=top>&nbsp;8.&nbsp;</td><td align=justify>PARA PIHAK sepakat bahwa kewenangan <strong>Agen</strong> untuk memasarkan Produk <strong>Perusahaan</strong> dapat dilakukan bila <strong>Agen</strong> telah melengkapi dan menyerahkan seluruh dokumen-dokumen yang diperlukan sebagai persyaratan seorang agen di <strong>Perusahaan</strong>, paling tidak mencakup: aplikasi keagenan, copy KTP, pas photo 3X4 dua lembar berwarna, copy NPWP (jika ada) dan copy halaman depan buku rekening tabungan BCA dan tidak dalam status penangguhan (suspend) atau skorsing sementara atas kegiatan dan hak-hak keagenan berdasarkan ketentuan dalam Perjanjian Keagenan maupun ketentuan yang ditetap oleh <strong>Perusahaan</strong>.</td></tr></tr><tr><td valign=top>&nbsp;9.&nbsp;</td><td align=justify>Terhitung 1 (satu) bulan setelah memenuhi kelengkapan administrasi sebagaimana dimaksud ayat 8 di atas, agen wajib memenuhi ketentuan-ketentuan berikut dibawah ini: <br><table><tr><td>&nbsp;9.1.&nbsp;</td><td align=justify>Mengikuti <strong>QST</strong>;</td></tr><tr><td>&nbsp;9.2.&nbsp;</td><td align=justify>Memiliki lisensi keagenan yang masih berlaku;</td></tr><tr><td valign=top>&nbsp;9.3.&nbsp;</td><td align=justify>Menandatangani Deklarasi Tenaga Pemasar Asuransi Jiwa.</td></tr></table></td></tr></table></div><div><p align=center><strong>PASAL 3<br>PENGANGKATAN DAN KEWENANGAN</strong></p></div><div><table><tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify><strong>Perusahaan</strong> mengangkat <strong>Agen</strong> sesuai dengan Level masing-masing dan <strong>Agen</strong> menerima penunjukan dan pengangkatan tersebut sesuai dengan menurut ketentuan dan persyaratan yang diterbitkan Perusahaan.</td></tr><tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify>Selama berlakunya Perjanjian Keagenan ini, maka <strong>Agen</strong> mengikatkan diri untuk tidak memasarkan/menjual produk asuransi pihak lain dengan cara apapun (baik langsung maupun tidak langsung) kecuali dengan izin tertulis dari <strong>Perusahaan</strong>.</td></tr></table></div></body></html>";
            viewKontent.Source = html;

            btnSubmit.Clicked += BtnSubmit_Clicked;

            // cek is async void and is not awaited, so the constructor returns before the server
            // replies and the checkbox changes later, once the reply arrives.
            cek();
        }

        public async void cek()
        {
            HttpRequest req = new HttpRequest();
            // Fetches this user's stored agreement flags. For user id 57 the query is "UserId=57".
            // The as cast yields null when the result is not an SPKOnline.
            SPKOnline hasil = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CekSetujuSPK", String.Format("UserId={0}", App.CurrentUser.USERID), typeof(SPKOnline)) as SPKOnline;

            // On a null reply the checkbox keeps whatever state it already has.
            if (hasil != null)
            {
                // Only a flag of exactly 1 ticks the box; 0 or any other value clears it.
                if (hasil.setuju_4 == 1)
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
            // An unticked box shows the message below and sends no request.
            if (chk1.Checked == true)
            {
                HttpRequest req = new HttpRequest();
                // The next section opens only when recording succeeds and the reply is "1".
                // The section number 4 in the query must match the setuju_4 flag read in cek.
                var result = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SetujuSPK", String.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, 4), typeof(String));
                // The as cast turns a null or non-string reply into null, which also fails this
                // test, so any reply other than the text "1" keeps the agent on this page.
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }

                // The wait dialog belongs to App.PageHome, and the next section is pushed onto
                // PageHome's modal stack rather than this page's.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                NavigationPage nav = new NavigationPage(new FormSPKOnlineLima());
                await App.PageHome.Navigation.PushModalAsync(nav, true);
                // The dialog is hidden only after the awaited push and its animation have
                // completed.
                App.PageHome.HideDialog();  
            }
            else
            {
                // Shown when submit is pressed without the box ticked; the agent stays on this
                // section.
                await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }
        }
    }
}
