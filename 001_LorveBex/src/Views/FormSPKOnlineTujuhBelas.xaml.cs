/*
 * Shows part 2 of an online agency agreement as fixed HTML in a web view, and lets the user go on
 * to part 18 only after ticking a checkbox. The constructor hides the system navigation bar, wires
 * a custom back tap that closes the modal, loads the HTML and starts cek. cek asks the User REST
 * service whether this part was already accepted and ticks the box to match. Submitting records
 * acceptance for part 17 and, on a "1" reply, opens part 18 as a new modal page.
 */
using System;
using Xamarin.Forms;
using LorveBex.Controls;

using ImageCircle.Forms.Plugin.Abstractions;
using System.Net.Http;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineTujuhBelas : ContentPage
    {
        /// <summary>
        /// Title text for the agreement, assigned in the constructor.
        /// </summary>
        public String judul;

        public FormSPKOnlineTujuhBelas()
        {
            InitializeComponent();
            // With the bar and back button hidden, the btnBack tap added below is the page's only
            // way back.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The header size scales with App.PixelRatioTextSize; a ratio of 1.5, for example,
            // gives 1.5 × 20 = 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) =>
            {
                // The pop task is not awaited, so the tap handler returns at once.
                Navigation.PopModalAsync();
            };

            btnBack.GestureRecognizers.Add(tapBack);
            // The web view fills the space left by the header and button, so the long clause text
            // scrolls inside it.
            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

            // Each numbered item is a two-column table row. The first cell holds the number padded
            // with non-breaking spaces and the second holds the justified text. Zero body margin
            // and padding let the text reach the web view's edges.
            viewKontent.Source = new HtmlWebViewSource { Html = "<html><body style='margin:0px;padding:0px;text-align:justify;'>" +
                "<table><tr><td valign=top>&nbsp;&nbsp;</td><td align=justify valign=top>" +
                "Perusahaan juga berhak untuk melaporkan kepada pihak yang berwajib untuk diselesaikan melalui jalur hukum." + "</td></tr></table>" +

"<div>" + "<p align=center>" + "<strong>" + "PASAL 21" + "<br>" + "PERILAKU TINDAK PIDANA DAN TIDAK PANTAS DALAM MENJALANKAN BISNIS" + "</strong>" + "</p></div>" +

"<div>" + "<p align=justify>" +
"Perilaku tindak pidana dan tidak pantas adalah perbuatan yang sangat dilarang keras dilakukan dalam pelaksaanaan Perjanjian Keagenan ini maupun dalam kegiatan yang dilakukan sehari-hari sebagai warga negara Indonesia. Perusahaan akan menghentikan Perjanjian Keagenan ini dengan serta merta dan melaporkan setiap individu atau Agen kepada institusi kepada pihak yang berwenang, dengan tidak menutup kemungkinan untuk menutut secara pidana maupun perdata atau memberi sanksi jika ditemukan bukti-bukti  yang cukup untuk mendukung  bahwa telah terjadi perilaku tindak pidana atau tidak pantas dalam Perjanjian Keagenan ini. Cakupan perilaku tindak pidana dan tidak pantas adalah sebagaimana diatur dalam KUH Pidana dan/atau UU Nomor 11 Tahun 2008 tentang Informasi dan Transaksi Elektronik dan/atau UU yang mengatur tentang Pidana dan/atau SPKE dan/atau perubahannya. Perilaku tindak pidana dan tindak pantas termasuk namun tidak terbatas pada hal-hal di bawah ini:" +
"<table>" +
"<tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify valign=top>" + "<strong>" + "Pencucian Uang" + "</strong>" + " adalah segala perbuatan yang memenuhi unsur tindak pidana sebagaimana diatur dalam undang-undang pencegahan dan pemberantasan tindak pidana pencucian uang." + "</td></tr>" +
"<tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify valign=top>" + "<strong>" + "Pemalsuan" + "</strong>" + " adalah suatu tindak pidana pemalsuan sebagaimana diatur dalam KUH Pidana dan/atau UU Nomor 11 Tahun 2008 tentang Informasi dan Transaksi Elektronik dan/atau UU yang mengatur tentang Pidana dan/atau SPKEdan/atau perubahannya yang dilakukan dengan tujuan mengelabui nasabah atau Perusahaan atau pihak lain." + "</td></tr>" +
"<tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify valign=top>" + "<strong>" + "Penipuan" + "</strong>" + " adalah suatu tindak pidana pemalsuan sebagaimana diatur dalam KUH Pidana dan/atau UU Nomor 11 Tahun 2008 tentang Informasi dan Transaksi Elektronik dan/atau UU yang mengatur tentang Pidana dan/atau SPKE dan/atau perubahannya, yang dilakukan secara sengaja menipu/mengelabui nasabah yang mengakibatkan kerugian pada pihak  nasabah atau Perusahaan atau pihak lain yang sepatutnya tidak dilakukan." + "</td></tr>" +
"<tr><td valign=top>&nbsp;4.&nbsp;</td><td align=justify valign=top>" + "<strong>" + "Penyalahgunaan" + "</strong>" + " adalah suatu perbuatanapabila seorang agen secara sengaja menyalahgunakan uang/dana atau dokumen-dokumen atau kuasa yang dimiliki dan/atau telah dipercayakan oleh Perusahaan atau nasabah tetapi menggunakannya untuk kepentingan pribadi atau orang lain yang tidak berhak. Termasuk dalam pengertian ini adalah penundaan pembayarna premi kepada perusahaan yang diterima dari nasabah." + "</td></tr>" +
"<tr><td valign=top>&nbsp;5.&nbsp;</td><td align=justify valign=top>" + "<strong>" + "Fraud" + "</strong>" + " adalah tindakan yang dilakukan dengan perencanaan dan dengan tujuan untuk mengambil keuntungan secara melawan hukum atau menyimpang dari prinsip-prinsip kebanaran umum yang berlaku dan mengarah pada suatu tindakan kebohngan, penipuan atau pemalsuan, baik yang dilakukan terhadap perusahaan maupun terhadap para nasabah, termasuk dalam fraud adalah setiap keterlibatan Agen baik secara langsung dari fraud klaim yang dilakukan oleh Pemegang Polis." + "</td></tr>" +
"</table>" +
"</p></div>" +

"</body></html>" };

            btnSubmit.Clicked += BtnSubmit_Clicked;
            // cek is async void and not awaited, so the constructor returns before the server
            // answers, and the checkbox can change after the page is already visible.
            cek();
        }

        public async void cek()
        {

            EAF.Utils.HttpRequest HttpReq = new EAF.Utils.HttpRequest();

            // The query is built by concatenation; a USERID of 42 gives "UserId=42". The cast with
            // as turns a reply of any other type into null.
            SPKOnline select = await HttpReq.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "CekSetujuSPK", "UserId=" + App.CurrentUser.USERID, typeof(SPKOnline)) as SPKOnline;
            // On a null reply the checkbox keeps the state it already had.
            if (select != null)
            {
                // Only 1 counts as accepted. A 0 or any other number clears the box, even a tick
                // the user made while the request was pending.
                if (select.setuju_17 == 1)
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
        /// Consent is stored before navigating, so reaching part 18 implies a SetujuSPK request was
        /// sent and answered "1".
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // The checkbox is read at click time, and an unticked box skips the server call
            // entirely.
            if (chk1.Checked)
            {
                EAF.Utils.HttpRequest HttpReq = new EAF.Utils.HttpRequest();
                // bagian=17 names this part; each section page sends its own number with the same
                // user id.
                var result = await HttpReq.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "SetujuSPK", "UserId=" + App.CurrentUser.USERID + "&bagian=17", typeof(string));
                // A null or non-string result also fails this test, so a failed request shows the
                // retry alert too.
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }

                // The wait dialog belongs to App.PageHome and appears only after consent is
                // stored.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                // The next part gets its own NavigationPage and is pushed on App.PageHome's
                // navigation rather than this page's, so each accepted section adds one modal to
                // the stack.
                var navigationPage = new NavigationPage(new FormSPKOnlineDelapanBelas());
                await App.PageHome.Navigation.PushModalAsync(navigationPage, true);

                // Hidden only after the animated push completes.
                App.PageHome.HideDialog();
            }
            else
            {
                await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }
        }
    }
}
