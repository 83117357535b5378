/*
 * Shows part 2 of the agency agreement, covering the parties' recitals, in a web view, and blocks
 * the way to part 3 until its checkbox is ticked and the server confirms the consent. Setup runs
 * in the constructor: header sizing, a custom back tap, the HTML and an unawaited cek call that
 * syncs the checkbox with the stored setuju_2 flag. The submit handler sends SetujuSPK with
 * bagian=2 and, on a "1" reply, pushes part 3 over App.PageHome.
 */
using System;
using Xamarin.Forms;
using LorveBex.Controls;

using ImageCircle.Forms.Plugin.Abstractions;
using System.Net.Http;

namespace LorveBex.Views
{
    public partial class FormSPKOnlineTwo : ContentPage
    {
        /// <summary>
        /// Title text for the agreement, set in the constructor.
        /// </summary>
        public String judul;

        public FormSPKOnlineTwo()
        {
            InitializeComponent();
            // The back tap wired below is the page's own way back, because the system bar and its
            // back button are hidden.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The header font is 20 times App.PixelRatioTextSize; a ratio of 2 gives 40.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) =>
            {
                // The tap handler starts the pop without waiting for it.
                Navigation.PopModalAsync();
            };

            btnBack.GestureRecognizers.Add(tapBack);
            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

            judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

            // The recitals a to c sit in a table with a blank spacer row between items, so the
            // letters stay in their own column and the text wraps aligned.
            viewKontent.Source = new HtmlWebViewSource { Html = "<html><body style='margin:0px;padding:0px;text-align:justify;'>" +
                "<div>" +
                "<p align=justify>" +
                "Kedua Pihak, selanjutnya secara bersama-sama disebut  " +
                "<strong>" + "”PARA PIHAK”" + "</strong>" + ", dengan ini " +
                "<strong>" + "MENERANGKAN" + "</strong>" +
                ":" + "<br><br>" +
                "<table>" +
                    "<tr><td valign=top>&nbsp;a.&nbsp;</td><td align=justify>" +
                    "Bahwa " + "<strong>" + "PERUSAHAAN" + "</strong>" + " atau " + "<strong>" + "Perusahaan" + "</strong>" + " adalah suatu perusahaan asuransi jiwa sebagaimana dimaksud dalam Undang Undang No. 40 tahun 2014 tentang Perasuransian beserta peraturan pelaksanaannya." +
                    "</td></tr>" +
                    "<tr><td>&nbsp;&nbsp;</td><td>&nbsp;</td></tr>" +
                    "<tr><td valign=top>&nbsp;b.&nbsp;</td>" + 
                    "<td align=justify>" +
                    "Bahwa " + "<strong>" + "AGEN" + "</strong>" + " atau " + "<strong>" + "Agen" + "</strong>" + " adalah Agen Asuransi yang telah memenuhi syarat sebagaimana dimaksud dalam Undang Undang No. 40 tahun 2014 tentang Perasuransian beserta peraturan pelaksanaannya." + 
                    "</td></tr>" +
                    "<tr><td>&nbsp;&nbsp;</td><td>&nbsp;</td></tr>" +
                    "<tr><td valign=top>&nbsp;c.&nbsp;</td>" + 
                    "<td align=justify>" +
                     "Untuk memenuhi ketentuan yang berlaku serta guna memasarkan produk-produk asuransi milik " + "<strong>" + "Perusahaan, PARA PIHAK" + "</strong>" + " sepakat membuat Perjanjian Keagenan Asuransi Jiwa." +
                    "</td></tr>" +
                "</table>" +
                "</p>" +

                "</div><br>" +
                "<div>" +
                "<p>" + "MAKA, berdasarkan hal-hal tersebut di atas, " +
                "<strong>" + "PARA PIHAK" + "</strong>" +
                " telah saling bermufakat dan bersetuju untuk dengan ini menetapkan dan melaksanakan PerjanjianKeagenan Asuransi Jiwa ini, yang selanjutnya disebut “" +
                "<strong>" + "Perjanjian Keagenan" + "</strong>" + "”, dengan mengacu ketentuan dan persyaratan sebagaimana tercantum dalam " +
                "<strong>" + "Ketentuan Perjanjian Keagenan Asuransi Jiwa " + "</strong>" + " sebagai berikut:" +
                "</p>" +
                "</div>" +

                "</body></html>" };

            btnSubmit.Clicked += BtnSubmit_Clicked;
            // The constructor does not wait for cek, so the checkbox may update after the page
            // appears.
            cek();
        }

        public async void cek()
        {

            EAF.Utils.HttpRequest HttpReq = new EAF.Utils.HttpRequest();

            // The user id is appended raw to the query string; the cast with as yields null for a
            // missing or differently typed reply.
            SPKOnline select = await HttpReq.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "CekSetujuSPK", "UserId=" + App.CurrentUser.USERID, typeof(SPKOnline)) as SPKOnline;
            // With no reply object the checkbox is left untouched.
            if (select != null)
            {
                // Only setuju_2 equal to 1 ticks the box; every other value clears it.
                if (select.setuju_2 == 1)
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
            // An unticked box goes straight to the reading reminder without contacting the server.
            if (chk1.Checked)
            {
                EAF.Utils.HttpRequest HttpReq = new EAF.Utils.HttpRequest();
                // The next section opens only when the server replies "1", that is, stored the
                // consent.
                var result = await HttpReq.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "SetujuSPK", "UserId=" + App.CurrentUser.USERID + "&bagian=2", typeof(string));
                // A null result also counts as failure here, and returning early keeps the user on
                // part 2.
                if ((result as string) != "1")
                {
                    await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
                    return;
                }

                // The dialog is App.PageHome's, shown around the push of the next section.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                // Part 3 is wrapped in a new NavigationPage and pushed modally on App.PageHome,
                // stacking above this page rather than replacing it.
                var navigationPage = new NavigationPage(new FormSPKOnlineTiga());
                await App.PageHome.Navigation.PushModalAsync(navigationPage, true);

                // Removed once the push has completed.
                App.PageHome.HideDialog();
            }
            else
            {
                // Reached whenever the box is unticked; nothing is sent to the server.
                await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
            }
        }
    }
}
