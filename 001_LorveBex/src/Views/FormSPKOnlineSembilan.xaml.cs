/*
 * Shows one section of a multi-page agreement as fixed HTML in a web view and records on the
 * server that the user agreed to it. The constructor sets up the page chrome and the HTML, wires
 * the submit handler, and then starts cek. cek fetches the user's stored agreement flags and ticks
 * chk1 when setuju_9 is 1. Submitting requires chk1 to be ticked. The handler then calls SetujuSPK
 * with bagian 9, and only on a reply of "1" does it push FormSPKOnlineSepuluh modally onto
 * App.PageHome's navigation. Both requests read App.CurrentUser.USERID, so a current user must
 * exist before this page is built.
 */
using System;

using Xamarin.Forms;
using LorveBex.Utils;
using EAF.Utils;
namespace LorveBex.Views
{
    public partial class FormSPKOnlineSembilan : ContentPage
    {
        public string judul;
        /// <summary>
        /// Everything shown on the page is fixed at construction. Only the checkbox state comes
        /// from the server, and it arrives later through cek.
        /// </summary>
        public FormSPKOnlineSembilan()
        {
            InitializeComponent();
            // These three calls hide the platform bar and its back button, so btnBack, wired
            // below, is the page's own way back.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The header size scales with App.PixelRatioTextSize. For example, a ratio of 1.5
            // gives 1.5 * 20 = 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            // Tapping btnBack closes this page as a modal, matching the way the submit handler
            // opens the next section modally.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizer);

            // Fill-and-expand on both axes lets the web view take all the space the layout leaves
            // it.
            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;
            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

            HtmlWebViewSource htmlSource = new HtmlWebViewSource();
            string sHtml = "";
            // The whole text is built as one HTML string with no margin or padding, so the
            // justified text runs to the web view's edges.
            sHtml += "<html><body style='margin:0px;padding:0px;text-align:justify;'>";
            sHtml += "<div><p align=center><strong>PASAL 10<br>BATAS KEWENANGAN AGEN</strong></p></div>";
            sHtml += "<div><p align=justify>Perusahaan akan mengadakan evaluasi penilaian secara keseluruhan terhadap <strong>Agen</strong>:</p></div>";
            // Each numbered clause is a two-cell row. The number sits in its own top-aligned cell,
            // and the clause text justifies beside it.
            sHtml += "<table>";
            sHtml += "<tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> berhak atas promosi ke Level (Jenjang) yang lebih tinggi sesuai dengan struktur organisasi keagenan atau pemasaran yang ditetapkan Perusahaan.Perusahaan akan menerbitkan  ketetapan tertulis atas agen yang dipromosi. </td></tr>";
            sHtml += "<tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify valign=top><strong>Perusahaan</strong> berhak melakukan demosi kepada Agen yang telah diprmosi atau menduduki jabatan atau Level lebih tinggi  apabila <strong>Agen</strong> tidak dapat memenuhi atau tidak dapat mempertahankan kedudukan jabatannya sesuai kriteria yang telah ditentukan dalam menduduki jabatan tersebut. </td></tr>";
            sHtml += "<tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify valign=top>Aturan dan kriteria promosi dan demosi terhadap agen diatur dalam Buku Pedoman Pemasaran dan/atau lampiran dari Perjanjian Keagenan ini.</td></tr>";
            sHtml += "</table>";
            sHtml += "<div><p align=center><strong>PASAL 11<br>LARANGAN</strong></p></div>";
            sHtml += "<table>";
            sHtml += "<tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang menggunakan, memanfaatkan, atau menjual harta kekayaan berupa uang dan/atau barang-barang dan/atau jaminan dari Nasabah. </td></tr>";
            sHtml += "<tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang mengubah, menambah dan/atau menghapus data-data yang tercantum dalam dokumen milik <strong>Perusahaan</strong> atau SPAJ atau data pemegang polis dan tertanggung yang dari waktu ke waktu berada dalam penguasaan <strong>Agen</strong>.</td></tr>";
            sHtml += "<tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang menggunakan atau meyediakan ilustrasi, surat pemahaman, brosur, bahan pemasaran atau dokumen apapun baik dalam bentuk tertulis ataupun elektronik kepada calon Pemegang Polis atau pihak manapun, selain yang telah disediakan atau diberikan <strong>Perusahaan</strong> kepada <strong>Agen</strong> untuk digunakan.</td></tr>";
            sHtml += "<tr><td valign=top>&nbsp;4.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang menerima atau mengumpulkan seluruh bentuk pembayaran dari pihak manapun untuk kepentingan dan/atau atas nama <strong>Perusahaan</strong> selain daripada pembayaran premi pertama (premi new business) dari Nasabah yang disertai pemberian salinan bukti pembayaran yang sah kepada Nasabah dan meneruskan atau menyerahkan pembayaran tersebut kepada <strong>Perusahaan</strong> dalam waktu paling lambat 1x24 jam (tidak termasuk hari libur), kecuali <strong>Perusahaan</strong> secara tegas menentukan lain dalam suatu ketentuan.</td></tr>";
            sHtml += "<tr><td valign=top>&nbsp;5.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> dilarang menanggung atau memberikan talangan sementara waktu atau dengan cara-cara lain menyebabkan tersedianya dana atau memberikan bantuan keuangan bagi kepentingan nasabah dalam melaksanakan kewajiban pembayaran kepada <strong>Perusahaan</strong> baik dengan atau tanpa persetujuan atau sepengetahuan Nasabah.</td></tr>";
            sHtml += "</table>";
            sHtml += "</body></html>";
            htmlSource.Html = sHtml;
            viewKontent.Source = htmlSource;


            // The handler reads chk1 at the moment of the press. If the user presses before cek's
            // reply arrives, the current tick decides.
            btnSubmit.Clicked += BtnSubmit_Clicked;
            // cek is not awaited, so the constructor returns at once and chk1 changes whenever the
            // response comes back.
            cek();
        }
        /// <summary>
        /// Restores the tick from the server's record for this user. setuju_9 equal to 1 ticks
        /// chk1, and any other value clears it. A reply that is not an SPKOnline leaves chk1 as it
        /// was.
        /// </summary>
        public async void cek()
        {

            HttpRequest h = new HttpRequest();
            // For a USERID of 42, the query part sent is "UserId=42".
            Object obj = await h.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CekSetujuSPK", string.Format("UserId={0}", App.CurrentUser.USERID), typeof(SPKOnline));
            SPKOnline spkonline = obj as SPKOnline; ;
            if (spkonline != null)
            {
                if (spkonline.setuju_9 == 1)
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
        /// An unticked box only shows a message and sends nothing. A ticked box must be confirmed
        /// by the server before the next section opens.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            if (chk1.Checked)
            {
                HttpRequest h = new HttpRequest();
                // bagian=9 tells the server which section is being agreed to. The next section opens
                // only when the reply is "1".
                var result = await h.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SetujuSPK", string.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, 9), typeof(string));
                // A null reply, or any text other than "1", counts as failure. The user stays on
                // this page and can press again.
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }
                // The wait dialog covers the modal push and is hidden once the push has completed.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                // The next section gets its own NavigationPage wrapper before being pushed.
                NavigationPage page = new NavigationPage(new FormSPKOnlineSepuluh());
                await App.PageHome.Navigation.PushModalAsync(page);
                App.PageHome.HideDialog();
            }
            else
            {
                // Shown when the box is not ticked. No request is made in this case.
                await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }

        }
    }
}
