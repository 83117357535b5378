/*
 * Presents a later section of the same agency agreement, a static HTML page of numbered clauses,
 * and records the user's consent to it as section 15. Construction hides the platform navigation,
 * adds a tap-to-close on btnBack, loads the HTML into viewKontent and hooks up btnSubmit. It then
 * calls cek, which is async void and not awaited, so the checkbox reflects the server's setuju_15
 * flag only once that reply comes back. Submitting requires chk1 to be ticked and a successful
 * save before FormSPKOnlineEnamBelas is opened on top of App.PageHome. Both requests build a new
 * HttpRequest and need App.CurrentUser to be set.
 */
using LorveBex.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineLimaBelas : ContentPage
    {
        /// <summary>
        /// Assigned the agreement title once in the constructor; nothing else in this class reads
        /// or changes it.
        /// </summary>
        public string judul;

        public FormSPKOnlineLimaBelas()
        {
            InitializeComponent();

            // With the bar and back button hidden, the btnBack tap wired below is the only in-page
            // way out.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The font is 20 scaled by App.PixelRatioTextSize; with a ratio of 2 the header uses
            // 40.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            // This page arrives through a modal push, so closing it pops the modal; the task is
            // started without await.
            tapBack.Tapped += (s, e) => {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);
            // The web view fills all free space horizontally and vertically.
            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

            // The HTML is a literal string, with zero body margin and justified text, assigned as
            // an HtmlWebViewSource.
            HtmlWebViewSource html = new HtmlWebViewSource();
            html.Html = @"<html><body style='margin:0px;padding:0px;text-align:justify;'><table><tr><td valign=top>&nbsp;&nbsp;</td><td align=justify valign=top><strong><table><tr><td valign=top>&nbsp;1.3.&nbsp;</td><td align=justify><strong>Perusahaan</strong> akan membayar saldo dari kewajiban yang harus dibayar kepada <strong>Agen</strong> seperti disebutkan dalam ayat 1 butir 1.1 dan 1.2 pasal ini setelah dipotong atas kewajiban-kewajiban hutang <strong>Agen</strong> yang harus dibayar kepada <strong>Perusahaan</strong> tanpa melihat batas waktunya.</td></tr><tr><td valign=top>&nbsp;1.4.&nbsp;</td><td align=justify><strong>Agen</strong> tidak berhak lagi untuk menerima Imbal Jasa atas hasil produksinya yang diterima dan disetujui oleh <strong>Perusahaan</strong> setelah tanggal Perjanjian Keagenan ini berakhir, atau untuk menerima Imbal Jasa lainnya (bila ada) yang haknya baru timbul setelah tanggal Perjanjian Keagenan ini berakhir.</td></tr></table></td></tr><tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify valign=top><strong>Sarana Kerja</strong><br><table><tr><td valign=top>&nbsp;2.1.&nbsp;</td><td align=justify><strong>Agen</strong> harus mengembalikan dokumen, catatan-catatan, buku pedoman, formulir-formulir dan sarana kerja milik <strong>Perusahaan</strong> yang digunakan <strong>Agen</strong>, paling lambat hari kerja ke 3 (tiga) sejak tanggal berakhirnyaPerjanjian Keagenan ini.</td></tr><tr><td valign=top>&nbsp;2.2.&nbsp;</td><td align=justify>Apabila dokumen, catatan-catatan, buku pedoman, formulir-formulir dan sarana kerja milik <strong>Perusahaan</strong> belum dikembalikan oleh <strong>Agen</strong>, <strong>Agen</strong> setuju bahwa <strong>Perusahaan</strong> menahan hak-hak <strong>Agen</strong>  yang masih ada sampai dikembalikannya sarana kerja keagenan tersebut.</td></tr><tr><td valign=top>&nbsp;2.3.&nbsp;</td><td align=justify>Apabila <strong>Agen</strong> menerima fasilitas dari <strong>Perusahaan</strong>, dengan berakhirnya Perjanjian Keagenan, seluruh fasilitas akan berakhir.</td></tr></table></td></tr><tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify valign=top><strong>Pembayaran Hutang</strong><br><table><tr><td valign=top>&nbsp;3.1.&nbsp;</td><td align=justify>Apabila <strong>Agen</strong> mempunyai hutang kepada <strong>Perusahaan</strong>, <strong>Agen</strong> berkewajiban melunasi seluruh hutang <strong><i>selambat-lambatnya pada hari kerja sebelum tanggal berakhirnya Perjanjian Keagenan ini</i></strong> secara tunai dan seketika.</td></tr><tr><td valign=top>&nbsp;3.2.&nbsp;</td><td align=justify>Apabila <strong>Agen</strong> belum membayar lunas seluruh hutang tersebut, <strong>Perusahaan</strong> berhak untuk menjalankan Perjumpaan Hutang atau ketentuan Pasal 12 Perjanjian Keagenan ini.</td></tr><tr><td valign=top>&nbsp;3.3.&nbsp;</td><td align=justify>Apabila lewat 30 (tiga puluh) hari kalender setelah berakhirnya Perjanjian Keagenan, setelah mengurangkan dari imbal jasa, <strong>Agen</strong> masih memiliki sisa kewajiban kepada <strong>Perusahaan</strong>, maka <strong>Perusahaan</strong> berhak untuk mengeksekusi menurut ketentuan hukum yang berlaku, termasuk namun tidak terbatas untuk menjual, semua jaminan-jaminan hutang <strong>Agen</strong> kepada <strong>Perusahaan</strong>.</td></tr><tr><td valign=top>&nbsp;3.4.&nbsp;</td><td align=justify><strong>Perusahaan</strong> akan tetap menuntut pembayaran lunas hutang-hutang kepada <strong>Agen</strong> jika pemotongan kewajiban <strong>Agen</strong> serta penjualan jaminan sebagaimana disebutkan dalam ayat 3.3 pasal ini tidak mencukupi  seluruh hutangnya.</td></tr></table></td></tr><tr><td valign=top>&nbsp;4.&nbsp;</td><td align=justify valign=top><strong>Premi yang belum dibayarkan kepada Perusahaan</strong><br><table><tr><td valign=top>&nbsp;4.1.&nbsp;</td><td align=justify>Apabila <strong>Agen</strong>  telah menerima Premi dari Calon Nasabah dan belum diserahkan kepada <strong>Perusahaan</strong>  pada tanggal berakhirnya Perjanjian Keagenan ini, maka <strong>Agen</strong>  berkewajiban untuk menyerahkan kepada <strong>Perusahaan</strong>  selambat-lambatnya 1 x 24 jam setelah berakhirnya  Perjanjian Keagenan. </td></tr><tr><td height=62 valign=top>&nbsp;4.2.&nbsp;</td><td align=justify>Apabila sampai dengan 1 x 24 jam setelah berakhirnya Perjanjian Keagenan masih terdapat premi-premi yang belum disampaikan kepada <strong>Perusahaan</strong>, maka <strong>Perusahaan</strong> akan melaporkan tindakan <strong>Agen</strong> tersebut kepada aparat yang berwenang.</td></tr></table></td></tr></table></body></html>";
            viewKontent.Source = html;
            // Attached in the constructor only, so each page instance has exactly one handler for
            // the button.
            btnSubmit.Clicked += BtnSubmit_Clicked;

            // Not awaited: the page can be shown and touched before cek finishes and sets chk1
            // from the server.
            cek();
        }

        public async void cek()
        {
            EAF.Utils.HttpRequest httpRequest = new EAF.Utils.HttpRequest();
            // A GET to CekSetujuSPK with the user id in the query string, with the reply converted
            // to SPKOnline.
            var ret = await httpRequest.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "CekSetujuSPK", $"UserId={App.CurrentUser.USERID}", typeof(SPKOnline));
            // If the reply is missing or not an SPKOnline, the cast yields null and the block
            // below is skipped, leaving chk1 unchanged.
            SPKOnline spk = ret as SPKOnline;
            if (spk != null)
            {
                // Reads just the section-15 flag; a value of 1 ticks chk1, and anything else, for
                // example 0, clears it.
                if (spk.setuju_15 == 1)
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
            // Without the tick, no request is made and the user gets the warning in the else
            // branch.
            if (chk1.Checked)
            {
                EAF.Utils.HttpRequest httpRequest = new EAF.Utils.HttpRequest();
                // bagian={15} must match setuju_15 read in cek. Only a reply of "1"
                // moves on to the next section.
                var result = await httpRequest.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "SetujuSPK", $"UserId={App.CurrentUser.USERID}&bagian={15}", typeof(string));
                // If the reply is not a string, the cast gives null, which also fails this test;
                // after the alert the method returns and the page stays open so the user can
                // retry.
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }

                // The wait dialog belongs to App.PageHome, which also performs the push, so the
                // next section is stacked over the home page rather than over this page.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                // Constructing FormSPKOnlineEnamBelas runs its constructor, which starts that
                // page's own server check before it is shown.
                NavigationPage nav = new NavigationPage(new FormSPKOnlineEnamBelas());
                await App.PageHome.Navigation.PushModalAsync(nav, true);
                // Because the push is awaited, the dialog stays up until the new modal has
                // finished appearing.
                App.PageHome.HideDialog();
            }
            else
            {
                await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }
        }
    }
}
