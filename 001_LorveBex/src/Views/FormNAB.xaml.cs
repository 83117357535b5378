/*
 * Shows investment and benefit figures for a chosen policy number and period date, fetched from
 * the "TanyaNab" endpoint of the user REST service. The constructor fills the policy picker from
 * the comma-separated list in App.CurrentUser.NOPOLIS and loads the first policy straight away.
 * After that, changing the picker or pressing submit repeats the same request with the current
 * picker text and date. All three paths read the reply as ModelLapTransaksi and render it into the
 * same eight labels with the same branching, so a layout change must be made in all three places.
 * A loading dialog on App.PageHome surrounds each request.
 */
using System;
using LorveBex.Utils;
using EAF.Utils;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using LorveBex.Views;
using LorveBex.Models;

namespace LorveBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class FormNAB : ContentPage
    {
        /// <summary>
        /// Runs every time the page is shown, so the padding step below has to give the same result
        /// when repeated; it replaces Padding rather than adding to it.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            // ✅ Handle Android 15 edge-to-edge
            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 15)
            {
                var statusBarService = DependencyService.Get<IStatusBarService>();
                // If no service is resolved, the null-conditional yields null and the height falls
                // back to 24.
                var statusBarHeight = statusBarService?.GetStatusBarHeight() ?? 24;
                
                // The inset is applied only while the top padding is under 10, so a top of 10 or
                // more from the layout is kept. For example, a top of 0 with a reported height of
                // 32 becomes Thickness(0, 32, 0, 0), and on the next appearance 32 is not under
                // 10, so it is left alone.
                if (Padding.Top < 10)
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
            }
        }

        public FormNAB()
        {
            InitializeComponent();

            // Hides the navigation bar and its back button; the page provides its own back control
            // through btnBack instead.
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            // The header and the two benefit labels scale with App.PixelRatioTextSize, and the
            // benefit pair gets a larger multiplier than the header.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            lblManfaat.FontSize = App.PixelRatioTextSize * 30;

            lblManfaatRp.FontSize = App.PixelRatioTextSize * 30;

            layoutBack.IsVisible = true;

            TapGestureRecognizer backTap = new TapGestureRecognizer();
            backTap.Tapped += (s, e) =>
            {
                // ListPortofolio pushes this page with PushModalAsync, so going back must pop the
                // modal stack.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(backTap);

            // The placeholder takes key 0, so CariNoPolis must run after it and numbers the real
            // policies from 1.
            cboNoPolis.ItemSource.Add(0, "Pilih : ");

            // CariNoPolis is async void, so the constructor carries on once it reaches its first
            // await. Entries after the first are added only when that first reply arrives.
            CariNoPolis();

            // This subscription comes after CariNoPolis has already set SelectedIndex to 1 before
            // its first await, so that first selection is not also routed through this handler.
            cboNoPolis.ValueChanged += CboNoPolis_ValueChanged;

            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;
        }

        /// <summary>
        /// Refetches for the current policy text and period date whenever the picker changes. The
        /// reply overwrites all eight labels. A null reply leaves the previous figures on screen
        /// and only closes the dialog.
        /// </summary>
        async void CboNoPolis_ValueChanged(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest request = new HttpRequest();

            // The query carries the session token, the picker's displayed text (not its key) as
            // NOPOLIS, and the period date as yyyy-MM-dd. The result is cast with as, so a reply
            // of any other type also lands in the null branch.
            var data = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                "TanyaNab"
                , string.Format("TOKEN={0}&NOPOLIS={1}&PERIODE={2}", App.CurrentUser.TOKEN, cboNoPolis.SelectedText, txtTglPeriode.Date.ToString("yyyy-MM-dd"),"")
                , typeof(LorveBex.Models.ModelLapTransaksi)) as LorveBex.Models.ModelLapTransaksi;

            if (data != null)
            {
                // STATUS 2 counts as an empty result: the first label shows a no-data message and
                // the other seven are blanked.
                if (data.STATUS != 2)
                {
                    // FLAGISTIKMAL values 1 and 8 each use a four-line layout that shows the
                    // MANFAAT, UP and TOTAL amounts in the unit, NAB and date labels and blanks
                    // the other four. Every other value gets the full unit-based breakdown.
                    if (data.FLAGISTIKMAL == 1)
                    {
                        lblNoPolisView.Text = "No Polis : " + data.NOPOLIS;
                        // The format 0,0.00 groups thousands and keeps two decimals, using the
                        // current culture's separators; for example, 1234567.5 becomes
                        // 1,234,567.50 under an en-US culture.
                        lblJumlahUnit.Text = "Santunan Asuransi bukan karena Kecelakaan : Rp. " + string.Format("{0:0,0.00}", data.MANFAAT);
                        lblNAB.Text = "Santunan Asuransi karena Kecelakaan : Rp. " + string.Format("{0:0,0.00}", data.UP);
                        lblTglNAB.Text = "Dana Investasi Peserta : Rp. " + string.Format("{0:0,0.00}", data.TOTAL);
                        lblTotal.Text = "";
                        lblUP.Text = "";
                        lblManfaat.Text = "";
                        lblManfaatRp.Text = "";
                    }
                    else if (data.FLAGISTIKMAL == 8)
                    {
                        lblNoPolisView.Text = "No Polis : " + data.NOPOLIS;
                        lblJumlahUnit.Text = "Manfaat Meninggal Dunia Bukan karena Kecelakaan : Rp. " + string.Format("{0:0,0.00}", data.MANFAAT);
                        lblNAB.Text = "Manfaat Meninggal Dunia karena Kecelakaan : Rp. " + string.Format("{0:0,0.00}", data.UP);
                        lblTglNAB.Text = "Nilai Tunai : Rp. " + string.Format("{0:0,0.00}", data.TOTAL);
                        lblTotal.Text = "";
                        lblUP.Text = "";
                        lblManfaat.Text = "";
                        lblManfaatRp.Text = "";
                    }
                    else
                    {
                        // TGLNAB must be at least 12 characters long and, once its last 12 are cut
                        // off, must split into at least three slash-separated parts. Otherwise
                        // this line or the indexing below throws. A value shaped a/b/c followed by
                        // a 12-character suffix gives tgl = [a, b, c].
                        string[] tgl = data.TGLNAB.Substring(0, data.TGLNAB.Length - 12).Split('/');

                        lblNoPolisView.Text = "No Polis : " + data.NOPOLIS;
                        // Unit count and NAB are shown with four decimals, unlike the two used for
                        // Rupiah amounts.
                        lblJumlahUnit.Text = "Jumlah Unit : " + string.Format("{0:0,0.0000}", data.JUMLAHUNIT);
                        lblNAB.Text = "NAB : " + string.Format("{0:0,0.0000}", data.NAB);
                        // Swaps the first two parts, so a/b/c is displayed as b/a/c.
                        lblTglNAB.Text = "Tanggal NAB : " + tgl[1] + "/" + tgl[0] + "/" + tgl[2];
                        lblTotal.Text = "Nilai Saldo Investasi: Rp. " + string.Format("{0:0,0.00}", data.TOTAL);
                        lblUP.Text = "Nilai Uang Pertanggungan : Rp. " + string.Format("{0:0,0.00}", data.UP);
                        // The caption and the amount are split across lblManfaat and lblManfaatRp,
                        // the two labels the constructor sizes larger.
                        lblManfaat.Text = "Nilai Total Manfaat Pertanggungan : ";
                        lblManfaatRp.Text = " Rp. " + string.Format("{0:0,0.00}", data.MANFAAT);
                    }
                    
                }
                else
                {
                    lblNoPolisView.Text = "Tidak ada data yang ditampilkan";
                    lblJumlahUnit.Text = "";
                    lblNAB.Text = "";
                    lblTglNAB.Text = "";
                    lblTotal.Text = "";
                    lblUP.Text = "";
                    lblManfaat.Text = "";
                    lblManfaatRp.Text = "";
                }
            }
            else
            {
                // This branch must close the dialog itself, because it returns before the shared
                // HideDialog below.
                App.PageHome.HideDialog();
                return;
            }

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Builds the picker from App.CurrentUser.NOPOLIS, which must not be null, and requests
        /// data only for the first entry. Keys start at 1, one past the placeholder at 0.
        /// </summary>
        public async void CariNoPolis()
        {
            // key is both the picker key and the marker for the first entry.
            int key = 1;
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            String[] arrPolis = App.CurrentUser.NOPOLIS.Split(',');
            string polisBaru = "";
            foreach (string pecahPolis in arrPolis)
            {
                // The first entry is used as it is, while later ones lose their first character,
                // which strips a space after each comma. For example, "P1, P2" splits into "P1"
                // and " P2", and " P2".Substring(1, 2) gives "P2". An empty later entry throws
                // here.
                if (key == 1)
                {
                    cboNoPolis.ItemSource.Add(key, pecahPolis);
                }
                else
                {
                    polisBaru = pecahPolis.Substring(1, pecahPolis.Length - 1);
                    cboNoPolis.ItemSource.Add(key, polisBaru);
                }

                if (key == 1)
                {
                    // Selecting index 1 makes SelectedText the first policy, which the query below
                    // reads. This runs before the first await, so it comes before the constructor
                    // subscribes to ValueChanged.
                    cboNoPolis.SelectedIndex = 1;

                    HttpRequest request = new HttpRequest();

                    // Only the first iteration waits on the network, so the loop resumes and adds
                    // the remaining entries after this reply.
                    var data = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                        "TanyaNab"
                        , string.Format("TOKEN={0}&NOPOLIS={1}&PERIODE={2}", App.CurrentUser.TOKEN, cboNoPolis.SelectedText, txtTglPeriode.Date.ToString("yyyy-MM-dd"),"")
                        , typeof(LorveBex.Models.ModelLapTransaksi)) as LorveBex.Models.ModelLapTransaksi;

                    if (data != null)
                    {
                        if (data.STATUS != 2)
                        {
                            if (data.FLAGISTIKMAL == 1)
                            {
                                lblNoPolisView.Text = "No Polis : " + data.NOPOLIS;
                                lblJumlahUnit.Text = "Santunan Asuransi bukan karena Kecelakaan : Rp. " + string.Format("{0:0,0.00}", data.MANFAAT);
                                lblNAB.Text = "Santunan Asuransi karena Kecelakaan : Rp. " + string.Format("{0:0,0.00}", data.UP);
                                lblTglNAB.Text = "Dana Investasi Peserta : Rp. " + string.Format("{0:0,0.00}", data.TOTAL);
                                lblTotal.Text = "";
                                lblUP.Text = "";
                                lblManfaat.Text = "";
                                lblManfaatRp.Text = "";
                            }
                            else if (data.FLAGISTIKMAL == 8)
                            {
                                lblNoPolisView.Text = "No Polis : " + data.NOPOLIS;
                                lblJumlahUnit.Text = "Manfaat Meninggal Dunia Bukan karena Kecelakaan : Rp. " + string.Format("{0:0,0.00}", data.MANFAAT);
                                lblNAB.Text = "Manfaat Meninggal Dunia karena Kecelakaan : Rp. " + string.Format("{0:0,0.00}", data.UP);
                                lblTglNAB.Text = "Nilai Tunai : Rp. " + string.Format("{0:0,0.00}", data.TOTAL);
                                lblTotal.Text = "";
                                lblUP.Text = "";
                                lblManfaat.Text = "";
                                lblManfaatRp.Text = "";
                            }
                            else
                            {
                                // Same date handling as in CboNoPolis_ValueChanged: the last 12
                                // characters are dropped and the first two slash parts are swapped
                                // for display.
                                string[] tgl = data.TGLNAB.Substring(0, data.TGLNAB.Length - 12).Split('/');

                                lblNoPolisView.Text = "No Polis : " + data.NOPOLIS;
                                lblJumlahUnit.Text = "Jumlah Unit : " + string.Format("{0:0,0.0000}", data.JUMLAHUNIT);
                                lblNAB.Text = "NAB : " + string.Format("{0:0,0.0000}", data.NAB);
                                lblTglNAB.Text = "Tanggal NAB : " + tgl[1] + "/" + tgl[0] + "/" + tgl[2];
                                lblTotal.Text = "Nilai Saldo Investasi: Rp. " + string.Format("{0:0,0.00}", data.TOTAL);
                                lblUP.Text = "Nilai Uang Pertanggungan : Rp. " + string.Format("{0:0,0.00}", data.UP);
                                lblManfaat.Text = "Nilai Total Manfaat Pertanggungan : ";
                                lblManfaatRp.Text = " Rp. " + string.Format("{0:0,0.00}", data.MANFAAT);
                            }
                        }
                        else
                        {
                            lblNoPolisView.Text = "Tidak ada data yang ditampilkan";
                            lblJumlahUnit.Text = "";
                            lblNAB.Text = "";
                            lblTglNAB.Text = "";
                            lblTotal.Text = "";
                            lblUP.Text = "";
                            lblManfaat.Text = "";
                            lblManfaatRp.Text = "";
                        }
                    }
                    else
                    {
                        // On a null reply the key still moves on, so later policies get the next
                        // numbers. The continue skips the increment at the end of the loop, so the
                        // key is not raised twice.
                        key = key + 1;
                        continue;
                    }
                }
                key = key + 1;
            }

            // The dialog closes once, after all entries are added, whatever the first reply was.
            App.PageHome.HideDialog();
            return;
        }

        /// <summary>
        /// Lets the user rerun the query on demand, for example after picking a new period date,
        /// with the same rendering rules as CboNoPolis_ValueChanged.
        /// </summary>
        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest request = new HttpRequest();


            // The picker text and the date are read at click time, so the request always matches
            // what is currently on screen.
            var data = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                "TanyaNab"
                , string.Format("TOKEN={0}&NOPOLIS={1}&PERIODE={2}", App.CurrentUser.TOKEN, cboNoPolis.SelectedText, txtTglPeriode.Date.ToString("yyyy-MM-dd"),"")
                , typeof(LorveBex.Models.ModelLapTransaksi)) as LorveBex.Models.ModelLapTransaksi;

            if (data != null)
            {
                if (data.STATUS != 2)
                {
                    if (data.FLAGISTIKMAL == 1)
                    {
                        lblNoPolisView.Text = "No Polis : " + data.NOPOLIS;
                        lblJumlahUnit.Text = "Santunan Asuransi bukan karena Kecelakaan : Rp. " + string.Format("{0:0,0.00}", data.MANFAAT);
                        lblNAB.Text = "Santunan Asuransi karena Kecelakaan : Rp. " + string.Format("{0:0,0.00}", data.UP);
                        lblTglNAB.Text = "Dana Investasi Peserta : Rp. " + string.Format("{0:0,0.00}", data.TOTAL);
                        lblTotal.Text = "";
                        lblUP.Text = "";
                        lblManfaat.Text = "";
                        lblManfaatRp.Text = "";
                    }
                    else if (data.FLAGISTIKMAL == 8)
                    {
                        lblNoPolisView.Text = "No Polis : " + data.NOPOLIS;
                        lblJumlahUnit.Text = "Manfaat Meninggal Dunia Bukan karena Kecelakaan : Rp. " + string.Format("{0:0,0.00}", data.MANFAAT);
                        lblNAB.Text = "Manfaat Meninggal Dunia karena Kecelakaan : Rp. " + string.Format("{0:0,0.00}", data.UP);
                        lblTglNAB.Text = "Nilai Tunai : Rp. " + string.Format("{0:0,0.00}", data.TOTAL);
                        lblTotal.Text = "";
                        lblUP.Text = "";
                        lblManfaat.Text = "";
                        lblManfaatRp.Text = "";
                    }
                    else
                    {
                        string[] tgl = data.TGLNAB.Substring(0, data.TGLNAB.Length - 12).Split('/');

                        lblNoPolisView.Text = "No Polis : " + data.NOPOLIS;
                        lblJumlahUnit.Text = "Jumlah Unit : " + string.Format("{0:0,0.0000}", data.JUMLAHUNIT);
                        lblNAB.Text = "NAB : " + string.Format("{0:0,0.0000}", data.NAB);
                        lblTglNAB.Text = "Tanggal NAB : " + tgl[1] + "/" + tgl[0] + "/" + tgl[2];
                        lblTotal.Text = "Nilai Saldo Investasi: Rp. " + string.Format("{0:0,0.00}", data.TOTAL);
                        lblUP.Text = "Nilai Uang Pertanggungan : Rp. " + string.Format("{0:0,0.00}", data.UP);
                        lblManfaat.Text = "Nilai Total Manfaat Pertanggungan : ";
                        lblManfaatRp.Text = " Rp. " + string.Format("{0:0,0.00}", data.MANFAAT);
                    }
                }
                else
                {
                    lblNoPolisView.Text = "Tidak ada data yang ditampilkan";
                    lblJumlahUnit.Text = "";
                    lblNAB.Text = "";
                    lblTglNAB.Text = "";
                    lblTotal.Text = "";
                    lblUP.Text = "";
                    lblManfaat.Text = "";
                    lblManfaatRp.Text = "";
                }
            }
            else
            {
                // As in the picker handler, this early return has to close the dialog itself.
                App.PageHome.HideDialog();
                return;
            }

            App.PageHome.HideDialog();
        }
    }
}
