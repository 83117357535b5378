/*
 * Shows the signed statement-and-consent attachment of the agreement as fixed HTML and records the
 * user's agreement with it on the server. The constructor builds the page chrome and HTML,
 * attaches the submit handler, and starts cek without awaiting it. cek ticks chk1 when the stored
 * flag setuju_19 is 1. Submitting with chk1 ticked sends SetujuSPK with bagian 19. Only a reply of
 * "1" opens FormSPKOnlineDuaPuluh as a modal on App.PageHome, while an unticked box just shows a
 * message. App.CurrentUser must be set, since both requests use its USERID.
 */
using System;

using Xamarin.Forms;
using LorveBex.Utils;
using EAF.Utils;
namespace LorveBex.Views
{
    public partial class FormSPKOnlineSembilanBelas : ContentPage
    {
        public string judul;
        /// <summary>
        /// The page content is fixed here. Only chk1's initial state depends on the server, and it
        /// arrives after the constructor returns.
        /// </summary>
        public FormSPKOnlineSembilanBelas()
        {
            InitializeComponent();
            // The platform bar and back button are hidden, so the btnBack tap handler below is the
            // page's own way back.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The header scales with App.PixelRatioTextSize. For example, a ratio of 2 gives a
            // size of 40.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            // The back tap pops this page from the modal stack, the same kind of stack the submit
            // handler pushes onto.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizer);

            // The web view is stretched on both axes to fill whatever space the layout gives it.
            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;
            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

            HtmlWebViewSource htmlSource = new HtmlWebViewSource();
            string sHtml = "";
            sHtml += "<html><body style='margin:0px;padding:0px;text-align:justify;'>";
            // The document number and date after "No." and "Tanggal" are left blank, because this
            // page inserts no values.
            sHtml += "<div><p align=center><strong>Lampiran I<br>PERJANJIAN KEAGENAN ASURANSI JIWA</strong><br>No.<br>Tanggal</p></div>";
            sHtml += "<div><p align=center><strong>PERNYATAAN DAN PERSETUJUAN</strong></p></div>";
            sHtml += "<div><p align=justify>Saya yang bertanda tangan di bawah ini:</p></div>";
            sHtml += "<div>";
            // The identity rows stop at the colon with no value after it. Name, birth details, ID
            // number and address are not filled in from App.CurrentUser.
            sHtml += "<table>";
            sHtml += "<tr><td>Nama</td><td>:</td></tr>";
            sHtml += "<tr><td>Tempat Tanggal Lahir</td><td>:</td></tr>";
            sHtml += "<tr><td>NIK(KTP)</td><td>:</td></tr>";
            sHtml += "<tr><td>Alamat sesuai KTP</td><td>:</td></tr>";
            sHtml += "</table>";
            sHtml += "</div>";
            sHtml += "<br>";
            sHtml += "<div><p align=justify>Adalah Agen Asuransi yang bermitra dengan PT Mitra Proteksi Nusantara dengan jabatan dan kedudukan di PT Mitra Proteksi Nusantara:</p></div>";
            sHtml += "<div>";
            // The level, agent code and branch rows are likewise static labels with empty value
            // cells.
            sHtml += "<table>";
            sHtml += "<tr><td>Level</td><td>:</td></tr>";
            sHtml += "<tr><td>Kode Agen Perusahaan </td><td>:</td></tr>";
            sHtml += "<tr><td>Cabang</td><td>:</td></tr>";
            sHtml += "</table>";
            sHtml += "</div>";
            sHtml += "<div><p align=justify>dengan kesadaran dan keadaan sebenarnya saya menyatakan dan setuju bahwa saya:</p></div>";
            // Each consent point is a two-cell row, with the number in a top-aligned cell and
            // justified text beside it.
            sHtml += "<table>";
            sHtml += "<tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify valign=top>telah membaca, mengerti, menyetujui isi dari Perjanjian Keagenan Asuransi Jiwa beserta lampirannya dan telah menandatanganinya;</td></tr>";
            sHtml += "<tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify valign=top>bersedia untuk melaksanakan dan melakukan seluruh isi dan ketentuan dalam Perjanjian Keagenan Asuransi Jiwa beserta lampirannya;</td></tr>";
            sHtml += "<tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify valign=top>akan tunduk dan terikat pada Standar Praktik dan Kode Etik (SPKE) Tenaga Pemasar Asuransi Jiwa yang dikeluarkan AAJI dan peraturan atau ketentuan yang dibuat oleh PT Mitra Proteksi Nusantara (dan seluruh perubahannya apabila ada).</td></tr>";
            sHtml += "<tr><td valign=top>&nbsp;4.&nbsp;</td><td align=justify valign=top>bertanggung jawab dalam segala hal perbuatan hukum yang dilakukan terhadap nasabah apabila perbuatan tersebut melanggar/melawan hukum, yang mana perbuatan tersebut dilakukan tanpa sepengetahuan atau di luar tanggung jawab atau bukan merupakan kebijaksanaan dan aturan PT Mitra Proteksi Nusantara.</td></tr>";
            sHtml += "<tr><td valign=top>&nbsp;5.&nbsp;</td><td align=justify valign=top>menyatakan dan menjamin segala perbuatan yang melanggar/melawan hukum, akan mengambil tanggung jawab dan membebaskan PT Mitra Proteksi Nusantara dari segala tanggung jawab yang timbul, tuntutan hukum, kewajiban, gugatan hukum, dan klaim dalam bentuk apapun dari pihak manapun.</td></tr>";
            sHtml += "<tr><td valign=top>&nbsp;6.&nbsp;</td><td align=justify valign=top>memberikan persetujuan kepada PT Mitra Proteksi Nusantara untuk menyimpan dan/atau menggunakan dan/atau menyediakan data/informasi pribadi saya bagi kepentingan PT Mitra Proteksi Nusantara dan pihak yang berkepentingan lainnya melalui media cetak dan media elektronik yang berada di dalam atau di luar wilayah Indonesia.</td></tr>";
            sHtml += "</table>";
            sHtml += "</p></div>";
            sHtml += "</body></html>";
            htmlSource.Html = sHtml;
            viewKontent.Source = htmlSource;


            // The handler checks chk1 only when pressed, so a press before cek's reply arrives
            // uses whatever tick is showing.
            btnSubmit.Clicked += BtnSubmit_Clicked;
            cek();
        }
        /// <summary>
        /// Mirrors the server's record for this user. setuju_19 equal to 1 ticks chk1, and any
        /// other value unticks it. A reply that is not an SPKOnline leaves chk1 unchanged.
        /// </summary>
        public async void cek()
        {

            HttpRequest h = new HttpRequest();
            // For a USERID of 7, the query part sent is "UserId=7".
            Object obj = await h.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CekSetujuSPK", string.Format("UserId={0}", App.CurrentUser.USERID), typeof(SPKOnline));
            SPKOnline spkonline = obj as SPKOnline; ;
            if (spkonline != null)
            {
                if (spkonline.setuju_19 == 1)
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
        /// Only a ticked box leads to a request, and only the server's "1" reply lets the user
        /// continue.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            if (chk1.Checked)
            {
                HttpRequest h = new HttpRequest();
                // bagian=19 identifies this section to the server. The next section opens
                // only when the reply is "1".
                var result = await h.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SetujuSPK", string.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, 19), typeof(string));
                // A null reply or any other text means the agreement was not recorded. The alert
                // is shown and the page stays open for another try.
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }
                // The wait dialog stays up until the modal push has completed, then it is hidden.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                // The following section is wrapped in a new NavigationPage before being pushed
                // modally.
                NavigationPage page = new NavigationPage(new FormSPKOnlineDuaPuluh());
                await App.PageHome.Navigation.PushModalAsync(page);
                App.PageHome.HideDialog();
            }
            else
            {
                // Reached when chk1 is not ticked. Nothing is sent to the server.
                await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }

        }
    }
}
