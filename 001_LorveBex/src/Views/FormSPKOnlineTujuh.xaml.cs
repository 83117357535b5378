/*
 * Presents section 7 of the online agency agreement as a fixed HTML page with a single acceptance
 * checkbox, gating the move to section 8 on a server-side record. The constructor replaces the
 * system navigation bar with a custom back control, fills viewKontent with a static HTML excerpt
 * and starts cek. cek loads the user's stored acceptance flags from the User REST service and
 * reflects setuju_7 in chk1. On submit, a ticked chk1 triggers a SetujuSPK call for section 7, and
 * only a "1" reply opens FormSPKOnlineDelapan as a new modal page stacked above this one.
 */
using EAF.Utils;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineTujuh : ContentPage
    {
        public string judul;
        public FormSPKOnlineTujuh()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // The system back button and bar are hidden, so the tap on btnBack wired below is the
            // page's only back path.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Font size is derived from App.PixelRatioTextSize, for example a ratio of 2 gives 2 *
            // 20 = 40.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var btnBackAction = new TapGestureRecognizer();
            btnBackAction.Tapped += (s, e) =>
            {
                // PopModalAsync is not awaited; it removes the topmost modal page, which is this
                // section when it was opened the same way section 8 is opened in the submit
                // handler.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(btnBackAction);

            // Both axes use FillAndExpand so the web view grows into the space left by the header
            // and the submit button.
            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;
            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

            HtmlWebViewSource htmlSource = new HtmlWebViewSource();
            // Because this is a verbatim string, HTML attributes use single quotes; any double
            // quote added to the text must be doubled or it ends the string.
            htmlSource.Html = @"<html><body style='margin:0px;padding:0px;text-align:justify;'><div><p align=justify><strong>Agen</strong> wajib memenuhi ketentuan Uraian Tugas dalam melakukan tata cara pemasaran produk sebagaimana dimaksud dalam Pasal 4 Perjanjian Keagenan ini.</p></div><div><p align=center><strong>PASAL 8<br>KEWAJIBAN AGEN</strong></p></div><table><tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify valign=top><strong>Agen</strong> wajib untuk mengetahui dan mengungkapkan secara benar kepada <strong>Perusahaan</strong> setiap fakta dan keadaan sebenarnya dari calon Pemegang Polis dan Tertanggung yang berkaitan dengan profil dan seleksi risiko yang akan dilakukan oleh <strong>Perusahaan</strong>,serta secara akurat memberitahu <strong>Perusahaan</strong> mengenai semua fakta yang diberikan kepada <strong>Agen</strong> oleh calon Pemegang Polis atau Tertanggung.</td></tr><tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify><strong>Agen</strong> wajib bertanggung jawab atas segala kerugian materi dan/atau non materi yang dialami oleh <strong>Perusahaan</strong> sebagai akibat kelalaian <strong>Agen</strong> untuk menyampaikan fakta yang diketahuinya dan/atau kelalaian dalam mengungkapkan secara akurat fakta yang diterima oleh <strong>Agen</strong> yang berkaitan dengan profil dan penerimaan risiko dari Perusahaan.</td></tr><tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify><strong>Agen</strong> wajib melaksanakan Perjanjian Keagenan ini dan selalu berperilaku secara profesional, adil, dapat dipercaya dan jujur dalam melaksanakan kewajibannya sebagai seorang <strong>Agen</strong> asuransi.</td></tr></tr><tr><td valign=top>&nbsp;4.&nbsp;</td><td align=justify><strong>Agen</strong> wajib bertindak yang terbaik untuk kepentingan calon Pemegang Polis, menempatkan kepentingan Nasabah di atas kepentingan pribadi. <strong>Agen</strong> wajib memberitahukan secara lengkap dan jelas setiap fakta yang dibutuhkan oleh calon Pemegang Polis untuk membuat keputusan yang tepat, memberikan pertimbangan-pertimbangan atas tujuan investasi calon Pemegang Polis, keadaan keuangan, dan hal lain yang dibutuhkan, dan secara berkesinambungan memberikan layanan purna jual kepada Pemegang Polis dan ahli warisnya.</td></tr><tr><td valign=top>&nbsp;5.&nbsp;</td><td align=justify>Selama Perjanjian Keagenan ini berlaku, <strong>Agen</strong> wajib untuk tidak memberikan layanan kepada pihak Asuransi lainnya atau mengadakan kerjasama atau melakukan perundingan untuk mengadakan kerjasama dengan Pihak asuransi lainnya atau pihak ketiga lainnya untuk kerjasama yang serupa.</td></tr><tr><td valign=top>&nbsp;6.&nbsp;</td><td align=justify><strong>Agen</strong> wajb memastikan bahwa setiap perubahan yang dibuat/dilakukan dalam SPAJ ditandatangani oleh calon Pemegang Polis dan <strong>Agen</strong>.</td></tr><tr><td valign=top>&nbsp;7.&nbsp;</td><td align=justify>Selama Perjanjian Keagenan ini berlaku maupun setelah Perjanjian Keagenan ini berakhir, <strong>Agen</strong> wajib untuk  tidak akan secara langsung atau tidak langsung, melalui pegawai, sesama agen, pihak penghubung atau pihak lainnya, meminta atau membujuk suatu pihak atau Nasabah untuk mengakhiri kontrak atau membatalkan polis asuransi.Apabila hal tersebut terjadi maka <strong>Agen</strong> bersedia untuk mempertanggungjawabkan secara hukum dan/ atau mengganti kerugian yang diderita oleh <strong>Perusahaan</strong> akibat perbuatan yang ditimbulkan.</td></tr><tr><td valign=top>&nbsp;8.&nbsp;</td><td align=justify><strong>Agen</strong> wajib mengikuti seluruh peraturan-peraturan dan ketentuan yang berlaku. </td></tr><tr><td valign=top>&nbsp;9.&nbsp;</td><td align=justify><strong>Agen</strong> wajib Melaksanakan Prinsip-Prinsip Mengenal Nasabah (<i>Know Your Customer Principles</i>) dan Prinsip-Prinsip Pencegahan dan Anti Pencucian Uang (<i>Prevention and </i></td></tr></table></div></body></html>";
            viewKontent.Source = htmlSource;

            btnSubmit.Clicked += BtnSubmit_Clicked;
            // Called without await from the constructor as async void, so the checkbox may update
            // after the page is visible, and its exceptions do not reach this constructor.
            cek();
        }
        /// <summary>
        /// Only setuju_7 of the returned SPKOnline is used: 1 ticks chk1, and every other value
        /// unticks it. If the reply is null or not an SPKOnline, chk1 keeps its current state.
        /// Because the reply can arrive after the page is shown, it replaces any tick the agent
        /// made in the meantime.
        /// </summary>
        public async void cek()
        {
            var httpRequest = new HttpRequest();
            var result = await httpRequest.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CekSetujuSPK", string.Format("UserId={0}", App.CurrentUser.USERID), typeof(SPKOnline)) as SPKOnline;
            if (result != null)
            {
                if (result.setuju_7 == 1)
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
        /// Ticking chk1 alone does not advance the agent; the server must first confirm that
        /// acceptance of section 7 was stored.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            if (chk1.Checked)
            {
                var httpRequest = new HttpRequest();
                // The section is sent as the string "7" and must match the setuju_7 flag read in
                // cek; a reply other than "1" keeps the agent on this section.
                var result = await httpRequest.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SetujuSPK", string.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, "7"), typeof(string));
                // A null or non-string reply becomes null through the as-cast and fails this
                // comparison, so it is treated the same as a refused save.
                if ((result as string) != "1")
                {
                    await this.DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }

                // The dialog is shown on App.PageHome and hidden after the awaited push, so it
                // covers the animated transition to section 8.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                // Wrapping section 8 in a new NavigationPage and pushing it modally through
                // App.PageHome stacks it above this page, so its own back tap pops back to section
                // 7.
                NavigationPage pageTelatentry = new NavigationPage(new FormSPKOnlineDelapan());

                await App.PageHome.Navigation.PushModalAsync(pageTelatentry, true);
                App.PageHome.HideDialog();
            }
            else
            {
                // With chk1 unticked no request is made, and the agent only sees this notice and
                // remains on section 7.
                await this.DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }
        }
    }
}
