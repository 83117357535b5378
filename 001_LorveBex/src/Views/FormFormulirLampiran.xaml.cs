/*
 * Sets up a page around the shared record App.CurrentTableDaftar, sizing its five buttons and five
 * labels with App.RatioTextSize, colouring the labels white and wiring each button to a handler.
 * Each handler reads the record when it is clicked. The second, fourth and fifth handlers show an
 * alert if a required name is blank, and otherwise construct a Lampiran type with the record. The
 * first handler derives an amount and an age for Lampiran.Premi, and the third constructs
 * Lampiran.GalriDorProGrafik with 0 and no checks.
 */
namespace LorveBex.Views
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class FormFormulirLampiran : ContentPage
    {
        public FormFormulirLampiran()
        {
            // InitializeComponent must run first because it creates the named controls that the
            // lines below assign to.
            InitializeComponent();

            // The binding context and the click handlers refer to the same static record, so the
            // handlers see whatever values it holds when a button is clicked.
            this.BindingContext = App.CurrentTableDaftar;

            btnView1.FontSize = App.RatioTextSize;
            btnView2.FontSize = App.RatioTextSize;
            btnView3.FontSize = App.RatioTextSize;
            btnView4.FontSize = App.RatioTextSize;
            btnView5.FontSize = App.RatioTextSize;
            lblLampiran1.FontSize = App.RatioTextSize;
            lblLampiran2.FontSize = App.RatioTextSize;
            lblLampiran3.FontSize = App.RatioTextSize;
            lblLampiran4.FontSize = App.RatioTextSize;
            lblLampiran5.FontSize = App.RatioTextSize;

            lblLampiran1.TextColor = Color.White;
            lblLampiran2.TextColor = Color.White;
            lblLampiran3.TextColor = Color.White;
            lblLampiran4.TextColor = Color.White;
            lblLampiran5.TextColor = Color.White;

            btnView1.Clicked += BtnView1_Clicked;
            btnView2.Clicked += BtnView2_Clicked;
            btnView3.Clicked += BtnView3_Clicked;
            btnView4.Clicked += BtnView4_Clicked;
            btnView5.Clicked += BtnView5_Clicked;
        }

        void BtnView3_Clicked(object sender, EventArgs e)
        {
            // Unlike the other handlers, this one checks no fields before constructing.
            var x = new Lampiran.GalriDorProGrafik(0);
        }
        async void BtnView5_Clicked(object sender, EventArgs e)
        {
            // IsNullOrEmpty runs before Trim, so Trim is never called on null; a name of only
            // spaces passes this test and is caught by the next one.
            if (string.IsNullOrEmpty(App.CurrentTableDaftar.POLISNAMA))
            {
                await this.DisplayAlert("Lampiran", "Nama Lengkap Calon Polis harus diisi.", "Ok");
            }
            else if (App.CurrentTableDaftar.POLISNAMA.Trim() == "")
            {
                await this.DisplayAlert("Lampiran", "Nama Lengkap Calon Polis harus diisi.", "Ok");
            }
            else
            {
                var x = new Lampiran.Catatan(App.CurrentTableDaftar);
            }
        }

        async void BtnView4_Clicked(object sender, EventArgs e)
        {
            // Both null-or-empty tests come before either Trim call, so neither Trim can meet a
            // null name; the alerts report the policy name before the insured name.
            if (string.IsNullOrEmpty(App.CurrentTableDaftar.POLISNAMA))
            {
                await this.DisplayAlert("Lampiran", "Nama Lengkap Calon Polis harus diisi.", "Ok");
            }
            else if (string.IsNullOrEmpty(App.CurrentTableDaftar.TERTANGGUNGNAMA))
            {
                await this.DisplayAlert("Lampiran", "Nama Lengkap Calon Tertanggung harus diisi.", "Ok");
            }
            else if (App.CurrentTableDaftar.POLISNAMA.Trim() == "")
            {
                await this.DisplayAlert("Lampiran", "Nama Lengkap Calon Polis harus diisi.", "Ok");
            }
            else if (App.CurrentTableDaftar.TERTANGGUNGNAMA.Trim() == "")
            {
                await this.DisplayAlert("Lampiran", "Nama Lengkap Calon Tertanggung harus diisi.", "Ok");
            }
            else
            {
                var x = new Lampiran.GalriDorPro(App.CurrentTableDaftar);
            }
        }
        async void BtnView2_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(App.CurrentTableDaftar.POLISNAMA))
            {
                await this.DisplayAlert("Lampiran", "Nama Lengkap Calon Polis harus diisi.", "Ok");
            }
            else if (App.CurrentTableDaftar.POLISNAMA.Trim() == "")
            {
                await this.DisplayAlert("Lampiran", "Nama Lengkap Calon Polis harus diisi.", "Ok");
            }
            else
            {
                var x = new Lampiran.SuratPernyataan(App.CurrentTableDaftar);
            }
        }

        void BtnView1_Clicked(object sender, EventArgs e)
        {
            // PREMI 0, 1 or 2 picks 350000, 700000 or 1000000; for example, PREMI 1 gives 700000,
            // and any other value leaves AP at 0.
            int AP = 0;
            switch (App.CurrentTableDaftar.PREMI)
            {
                case 0:
                    AP = 350000;
                    break;
                case 1:
                    AP = 700000;
                    break;
                case 2:
                    AP = 1000000;
                    break;
            }
            try
            {
                // Age compares calendar years only, so a birth date late in year Y-30 gives 30
                // even before that birthday; if the date cannot be converted, the empty catch
                // swallows the exception and Premi is never constructed.
                int umur = DateTime.Now.Year - Convert.ToDateTime(App.CurrentTableDaftar.TERTANGGUNGTGLLAHIR).Year;
                var x = new Lampiran.Premi(AP, umur);
            }
            catch
            {
            }
        }
    }
}
