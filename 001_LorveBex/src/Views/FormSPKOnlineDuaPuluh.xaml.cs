/*
 * Shows the last section of the agency agreement, a declaration, as fixed HTML with a checkbox for
 * acceptance. As the page is built, cek loads the user's agreement flags and ticks the box if
 * section 20 was already accepted. Submitting stores acceptance of section 20 with SetujuSPK. Only
 * after the server replies "1" does the page open FormDaftarAgenAASI modally on the home page's
 * navigation stack.
 */
using LorveBex.Models;
using EAF.Utils;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineDuaPuluh : ContentPage
    {
        public string judul;
        public FormSPKOnlineDuaPuluh()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // With App.PixelRatioTextSize at 1.5, the header font is 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                // Closes the topmost modal page without awaiting the result.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizer);
            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;
            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";
            HtmlWebViewSource source = new HtmlWebViewSource();
            // The declaration rows carry labels and colons only, and this page inserts no user
            // data into the markup.
            source.Html = @"<html><body style='margin:0px;padding:0px;text-align:justify;'><div><p align=center><strong>Lampiran II<br>PERJANJIAN KEAGENAN ASURANSI JIWA</strong><br>No.<br>Tanggal</p></div><div><p align=center><strong>DEKLARASI TENAGA PEMASARAN ASURANSI</strong></p></div><div><p align=justify>Saya, Agen Asuransi, yang bertanda tangan di bawah ini:</p></div><div><table><tr><td>Nama Agen</td><td>:</td></tr><tr><td>No. Lisensi AAJI</td><td>:</td></tr><tr><td>No. Agen Sentosa</td><td>:</td></tr><tr><td>Tanda tangan Agen</td><td>:</td></tr><tr><td>Tanggal</td><td>:</td></tr></table></div><br><div><p align=justify>dengan ini menyatakan (mendeklarasikan) telah membaca, mengerti dan oleh karenanya setuju dan tunduk kepada standar praktek, profesionalitas dan etika yang tercantum dalam Standar Praktik dan Kode Etik (SPKE) Tenaga Pemasar Asuransi Jiwa untuk setiap kegiatan pemasaran dan penjualan produk-produk asuransi jiwa di Indonesia yang ditetapkan Asosiasi Asuransi Jiwa Indonesia (AAJI) sebagaimana dinyatakan dalam Keputusan Rapat Anggota Tahunan Asuransi Jiwa Indonesia Nomor 03/AAJI/RAT/2012 Tentang Standar Praktik dan Kode Etik Tenaga Pemasar Asuransi Jiwa dan dipertegas dalam Surat Edaran AAJI Nomor: 08/AAJI/2013 tanggal 16 Januari 2013.</p></div><div><p align=justify>Saya dengan ini menyatakan akan bersungguh-sungguh akan menjalankan SPKE tersebut dengan penuh tanggung jawab.</p></div></body></html>";
            viewKontent.Source = source;
            btnSubmit.Clicked += BtnSubmit_Clicked;
            // This call starts a fire-and-forget load, so the checkbox may change after the page
            // is already visible.
            cek();
        }

        /// <summary>
        /// Reads the user's agreement flags from CekSetujuSPK and applies setuju_20 to chk1.
        /// </summary>
        public async void cek()
        {
            HttpRequest request = new HttpRequest();
            SPKOnline item = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
               "CekSetujuSPK", String.Format("UserId={0}", App.CurrentUser.USERID), typeof(SPKOnline)) as SPKOnline;
            // If the server gives nothing usable, the checkbox stays as it was.
            if (item != null)
            {
                // Only 1 means accepted; any other value clears the box.
                if (item.setuju_20 == 1)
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
        /// Because this is the final section, it thanks the agent before leaving for
        /// the AAJI registration form (FormDaftarAgenAASI in AAJI mode).
        /// </summary>
        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // Without the tick, no request is made and only the warning alert is shown.
            if (chk1.Checked)
            {
                HttpRequest request = new HttpRequest();
                // bagian 20 must stay in step with setuju_20 in cek, or a saved acceptance would
                // not show as ticked when the page reopens.
                var result = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                    "SetujuSPK", String.Format("UserId={0}&bagian={1}", App.CurrentUser.USERID, 20), typeof(string));
                // Null, a non-string reply or any string other than "1" all stop here, before the
                // thank-you message.
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }
                // This alert is awaited, so the wait dialog and the push start only after the
                // agent dismisses it.
                await DisplayAlert("SPK Agen", "Terima kasih anda telah membaca dan memahami syarat dan ketentuan keagenan.", "Ok");
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                // The registration page is pushed on App.PageHome's navigation inside a new
                // NavigationPage, and the dialog is hidden once the push completes.
                NavigationPage navPage = new NavigationPage(new FormDaftarAgenAASI(true));
                await App.PageHome.Navigation.PushModalAsync(navPage, true);
                App.PageHome.HideDialog();
            }
            else
            {
                await this.DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }
        }
    }
}
