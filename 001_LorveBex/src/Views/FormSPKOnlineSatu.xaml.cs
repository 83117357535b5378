/*
 * Shows section 1 of the agency agreement as fixed HTML in a web view, next to a checkbox the user
 * must tick before going on. The constructor hides the platform navigation bar, wires the page's
 * own back control, loads the HTML, attaches the submit handler and then starts cek. cek asks the
 * server whether this user already agreed to section 1 and sets the checkbox to match. Submitting
 * records consent through SetujuSPK and opens the section-two page from App.PageHome only after a
 * reply of "1". Both server calls key on App.CurrentUser.USERID, so a current user must exist
 * before this page is built.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EAF.Utils;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineSatu : ContentPage
    {
        /// <summary>
        /// Holds the agreement title, assigned once in the constructor.
        /// </summary>
        public string judul;
        
        public FormSPKOnlineSatu()
        {
            this.InitializeComponent();

            // With the bar and its back button hidden, the tap handler added to btnBack below is
            // the in-page way back.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The header scales with the device factor, so a PixelRatioTextSize of 1.5 gives 1.5 ×
            // 20 = 30.
            this.lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            this.layoutBack.IsVisible = true;
            TapGestureRecognizer btnBackTapped = new TapGestureRecognizer();
            // PopModalAsync removes the top page of the modal stack; its task is not awaited, so
            // the handler returns at once.
            btnBackTapped.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            this.btnBack.GestureRecognizers.Add(btnBackTapped);

            #region SPK

            // The web view fills the spare space in both directions so the long agreement text
            // gets as much room as the layout allows.
            this.viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

            HtmlWebViewSource webViewSk = new HtmlWebViewSource();
            // The whole section is one static string; the body style zeroes margin and padding so
            // the text sits flush with the web view's edges.
            String SPK1online = "<html><body style='margin:0px;padding:0px;text-align:justify;'>" +
                "<div><p align=center><font size=5><strong>PERJANJIAN KEAGENAN ASURANSI JIWA</strong></font></p></div>" +
                "<div><p align=center>No. </p></div>" +
                "<div><p align=justify>Perjanjian Keagenan ini dibuat dan ditandatangani oleh dan antara pihak-pihak dibawah\r\n" +
                "ini:</p></div>" +
                "<div><table><tr><td valign=top>&nbsp;1.&nbsp;</td>" +
                "<td align=justify><strong> PT ASURANSI JIWA CONTOH SENTOSA(ACS),</strong> " +
                "berkedudukan di Gedung Contoh Lt. 11, Jl. Contoh Kav. 1, Jakarta, " +
                "suatu perseroan yang didirikan berdasarkan Akta Perseroan Terbatas No. 357 tertanggal 30 April 1975 " +
                "dan Akta Perubahan No. 120 tertanggal 10 Desember 1975, yang keduanya dibuat oleh dan dihadapan ANDI SETIAWAN, " +
                "Notaris di Jakarta, dan telah mendapat persetujuan dari Menteri Kehakiman R.I.sebagaimana dalam surat keputusannya " +
                "tertanggal 29 Desember 1975 No.Y.A.5 / 450 / 6, dan Akta-akta perubahan yang berlaku, dalam hal ini diwakili oleh:" +
                "<br><table><tr><td>Nama</td><td>:</td></tr><tr><td>Jabatan</td><td>:</td></tr>" +
                "<tr><td>berdasarkan Kuasa Direksi Nomor</td><td>:</td></tr>" +
                "<tr><td>tertanggal</td><td></td></tr></table><br>" +
               "dari dan oleh karena itu berhak bertindak untuk dan atas nama ACS berdasarkan " +
               "anggaran dasar Perseroan, selanjutnya disebut dengan <strong>“PERUSAHAAN”</strong>.</td></tr></td></tr>" +
               "<tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify>" +
               "<table><tr><td>Nama</td><td>:</td></tr><tr><td>Nomor Induk Kependudukan (NIK)</td><td>:</td></tr>" +
                "<tr><td>Alamat</td><td>:</td></tr></table><br>" +
               "dalam hal ini bertindak untuk dan atas nama diri sendiri, " +
               "selanjutnya disebut dengan <strong>“AGEN“</strong></td></tr></table></div>" +
                "<div><p align=justify>Perjanjian Keagenan ini dibuat dan ditandatangani oleh dan antara " +
                "pihak-pihak dibawah ini:<br>Pada hari &nbsp;&nbsp;&nbsp;tanggal" +
                "<br>Dibuat dalam rangkap 2 (dua), bermeterai cukup, " +
                "dan masing-masing mempunyai kekuatan hukum yang sama.</p>" +
                "</div></body></html>";
            // The HTML is set before the source is assigned, so the web view renders the finished
            // string.
            webViewSk.Html = SPK1online;
            this.viewKontent.Source = webViewSk;
            
            #endregion

            btnSubmit.Clicked += BtnSubmit_Clicked;
            // cek is async void and not awaited: the constructor returns first, and the checkbox
            // changes later, when the reply arrives.
            cek();
        }

        /// <summary>
        /// Fetches the user's stored consent flags as an SPKOnline and copies setuju_1 onto chk1: 1
        /// ticks it, and any other number clears it. If the reply is null or is not an SPKOnline,
        /// the as cast gives null and the box keeps its current state.
        /// </summary>
        public async void cek()
        {
            HttpRequest request = new HttpRequest();
            SPKOnline spk = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CekSetujuSPK", String.Format("UserId={0}", App.CurrentUser.USERID), typeof(SPKOnline)) as SPKOnline;
            if (spk != null)
            {
                if (spk.setuju_1 == 1)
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
        /// Only a ticked chk1 sends consent; with the box clear, the user sees a notice and stays
        /// on this page.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            if (chk1.Checked == true)
            {
                HttpRequest request = new HttpRequest();
                // Consent is recorded with a GET whose bagian parameter is this section's number,
                // 1. The next section opens only when the reply is "1".
                var result = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SetujuSPK",
                    String.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, 1), typeof(string));
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }

                // The wait dialog and the push both go through App.PageHome rather than this page,
                // and HideDialog runs only after the push has completed.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                await App.PageHome.Navigation.PushModalAsync(new NavigationPage(new FormSPKOnlineTwo()));
                App.PageHome.HideDialog();
            }
            else
            {
                await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }

        }

    }
}
