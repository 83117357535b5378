/*
 * Presents one section of the agency agreement as fixed HTML and asks the agent to tick chk1 to
 * accept it. When the page is created, cek reads the user's stored agreement flags from the User
 * service and sets the checkbox from the flag for section 12. On submit, the page sends SetujuSPK
 * for section 12 and checks the reply. Only a reply of "1" lets it open the next section page,
 * FormSPKOnlineTigaBelas, as a modal page on the home page's stack. Both server calls go through
 * HttpRequest.RequestJSONObject with the current user's USERID.
 */
using LorveBex.Models;
using EAF.Utils;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineDuaBelas : ContentPage
    {
        public string judul;
        public FormSPKOnlineDuaBelas()
        {
            // InitializeComponent must run first, because every later line uses controls created
            // from the XAML: lblHeaderMenu, layoutBack, btnBack, viewKontent, btnSubmit and chk1.
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The font is derived from App.PixelRatioTextSize times 20, so a ratio of 2 gives a
            // 40-point header.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                // The returned task is dropped, so the page gives no feedback if the pop fails.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizer);
            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Filling both directions lets the web view take all remaining space, since the HTML
            // has no fixed size of its own.
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;
            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";
            HtmlWebViewSource source = new HtmlWebViewSource();
            // The markup lays out each numbered clause as a two-cell table row, with the number in
            // the first cell and the justified text in the second.
            source.Html = @"<html><body style='margin:0px;padding:0px;text-align:justify;'><div><p align=center><strong>PASAL 14<br>PERNYATAAN DAN JAMINAN</strong></p></div><div><p align=justify>Para Pihak dengan ini menyatakan sebagai berikut :</p></div><table><tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify valign=top>Akan melaksanakan isi/ketentuan dalam Perjanjian Keagenan ini dengan sebaik-baiknya dan penuh tanggung jawab (profesional), baik pada saat berlangsungnya Perjanjian Keagenan dan setelah berakhirnya Perjanjian Keagenan.</td></tr><tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> menjamin akan menyelesaikan segala hal yang berkaitan dengan kewajiban yang masih belum terselesaikan oleh <strong>Agen</strong>.</td></tr><tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> menyatakan dan menjamin bahwa segala perbuatan melanggar/melawan hukum yang dilakukan <strong>Agen</strong>, akan menerima/mengabil alih tanggungjawab dengan membebaskan <strong>Perusahaan</strong> dari segala tanggung jawab yang timbul, tuntutan hukum, kewajiban, gugatan hukum dan klaim dalam bentuk apapun dari pihak manapun.</td></tr><tr><td valign=top>&nbsp;4.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> akan bertanggung jawab secara hukum atau mengganti kerugian atas perbuatan yang dilakukannya terhadap nasabah, apabila perbuatan tersebut melanggar/melawan hukum, yang mana perbuatan tersebut dilakukan tanpa sepengetahuan <strong>Perusahaan</strong>, dan dapat merugikan <strong>Perusahaan</strong>.</td></tr><tr><td valign=top>&nbsp;5.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> menyatakan bahwa telah membaca, mengetahui, dan setuju untuk tunduk dan patuh pada Buku Pedoman Pemasaran yang dibuat oleh <strong>Perusahaan</strong>.</td></tr><tr><td valign=top>&nbsp;6.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> menyatakan dan menjamin bahwa setiap perbuatan terkait transaksi asuransi yang menyimpang dari Perjanjian Keagenan ini atau perbuatan di luar transaksi asuransi merupakan perbuatan dan tanggung jawab pribadi <strong>Agen</strong>.</td></tr><tr><td valign=top>&nbsp;7.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> menyatakan dan menjamin bahwa pada saat Perjanjian Keagenan ini ditandatangani, <strong>Agen</strong> tidak tersangkut perkara pidana, melakukan perbuatan tercela dalam dunia asuransi dan/atau industri keuangan, tidak dinyatakan pailit atau masuk dalam daftar hitam pihak berwenang. Perjanjian Keagenan ini akan berakhir dengan sendirinya apabila salah satu pernyataan dalam ayat ini diketahui tidak benar.</td></tr><tr><td valign=top>&nbsp;8.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> menyatakan dan menjamin bahwa tidak akan membuat atau memberikan informasi tentang produk asuransi dan/atau <strong>perusahaan</strong> kepada calon pemegang polis atau pihak lainnya dengan sarana atau cara sebagaimana dimaksud dalam Pasal 4 ayat 5 Perjanjian Keagenan ini dan melalui media-media lainnya, termasuk media elektronik seperti namun tidak terbatas pada penyediaan situs/website atau media sosial elektronik lainnya kecuali yang telah disediakan oleh <strong>Perusahaan</strong> dan/atau mendapat persetujuan tertulis dari Direksi <strong>Perusahaan</strong> atau Kuasanya. <strong>Perusahaan</strong> dapat mengakhiri Perjanjian Keagenan ini apabila <strong>Agen</strong> melanggar ketentuan ayat ini dan akan diproses sesuai dengan ketentuan yang berlaku baik secara pidana atau perdata.</td></tr></table></body></html>";
            viewKontent.Source = source;
            // The handler is attached before cek starts, so the agent can submit even while the
            // stored state is still loading.
            btnSubmit.Clicked += BtnSubmit_Clicked;
            // Not awaited: any exception thrown inside cek is not caught by the constructor.
            cek();
        }

        /// <summary>
        /// Asks CekSetujuSPK for all agreement flags and uses only setuju_12, so each section page
        /// shares one endpoint and reads its own field.
        /// </summary>
        public async void cek()
        {
            HttpRequest request = new HttpRequest();
            SPKOnline item = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
               "CekSetujuSPK", String.Format("UserId={0}", App.CurrentUser.USERID), typeof(SPKOnline)) as SPKOnline;
            // A missing reply leaves chk1 as the XAML set it, rather than forcing it off.
            if (item != null)
            {
                // Only 1 ticks the box; any other stored value, such as 0, clears it.
                if (item.setuju_12 == 1)
                {
                    chk1.Checked = true;
                }
                else
                {
                    chk1.Checked = false;
                }
            }
        }

        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // An unticked box skips the server entirely and falls through to the warning alert.
            if (chk1.Checked)
            {
                HttpRequest request = new HttpRequest();
                // The section number 12 must match the setuju_12 field that cek reads; otherwise
                // an agreement stored here would not tick the box when the page opens again.
                var result = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                    "SetujuSPK", String.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, 12), typeof(string));
                // The `as` cast turns a non-string or null reply into null, which is not equal to
                // "1", so those cases also show the failure alert.
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }
                // The next page is pushed on the home page's navigation rather than this page's,
                // and HideDialog runs only after the push has finished.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                NavigationPage navPage = new NavigationPage(new FormSPKOnlineTigaBelas());
                await App.PageHome.Navigation.PushModalAsync(navPage, true);
                App.PageHome.HideDialog();
            }
            else
            {
                // Reached whenever chk1 is unticked; the agent stays on this section.
                await this.DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }
        }
    }
}
