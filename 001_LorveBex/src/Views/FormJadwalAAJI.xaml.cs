/*
 * Shows the signed-in user's exam registration status and, when the record is in status 4, lets
 * the user pick an exam city, location and date and submit the registration again. The constructor
 * attaches handlers and starts caridata. caridata fetches the registration record by user id,
 * switches the visibility and texts of many controls according to Status_Daftar, and for status 4
 * fills the city, location and date pickers through three server calls in that order. The pickers
 * cascade: a new city reloads locations using metode_awal, and a new location reloads dates.
 * BtnSubmit_Clicked validates the pickers, fetches the record again, merges it with the chosen
 * exam details and posts everything to RegAAJI; a success reply starts caridata again so the page
 * reflects the new status.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Net.Http;
using System.Net.Http.Headers;

using EAF.Utils;
using LorveBex.Controls;
using LorveBex.Models;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    public partial class FormJadwalAAJI : ContentPage
    {
        /// <summary>
        /// Runs each time the page appears. On Android with an OS major version of 15 or higher, it
        /// gives the page a top padding equal to the status bar height reported by the platform's
        /// IStatusBarService, so the page content starts below that bar.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == "Android" && DeviceInfo.Version.Major >= 15)
            {
                // DependencyService.Get returns null when no implementation is registered, so the
                // ?. and ?? pair then falls back to a height of 24 instead of throwing.
                int statusBarHeight = DependencyService.Get<LorveBex.Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;

                // The padding is replaced only while its top is under 10. After the first pass the
                // top equals the bar height, so later appearances normally skip this step and the
                // value is never added twice.
                if (Padding.Top < 10)
                {
                    // Left, right and bottom are set to zero along with the new top value, so any
                    // other padding the page had is replaced, not kept.
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        /// <summary>
        /// Admin note from the last loaded registration record. caridata fills it and
        /// BtnSubmit_Clicked sends it back unchanged as CATATANADMIN; it stays empty until a record
        /// has loaded.
        /// </summary>
        public string cat_admin = "";
        /// <summary>
        /// Candidate's own note from the same record, filled by caridata and posted as CATATANAGEN
        /// on submit. Like cat_admin, it is empty if no record has loaded yet.
        /// </summary>
        public string cat_agen = "";
        /// <summary>
        /// Builds the page: hides the navigation bar and its back button, scales fonts, attaches
        /// click handlers and starts two server calls. caridata and updateBadge are async void, so
        /// the constructor returns before either finishes, and neither of their results is awaited
        /// here.
        /// </summary>
        public FormJadwalAAJI()
        {
            InitializeComponent();

            // With the platform bar and its back button hidden, the btnBack tap handler set up
            // below and OnBackButtonPressed are the ways to leave this page.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The header uses 20 times App.PixelRatioTextSize, while every other label and button
            // below uses App.RatioTextSize directly as its font size.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            // Tapping btnBack pops this page off the modal stack. The pages this one opens are
            // also pushed modally, so a modal pop is how each of them is closed.
            TapGestureRecognizer BackMenuTab = new TapGestureRecognizer();
            BackMenuTab.Tapped += (s, e) => {
                // The task from PopModalAsync is not awaited inside the lambda, so the tap handler
                // returns at once.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(BackMenuTab);
            
            lblStatus.FontSize = App.RatioTextSize;
            lblCatatan.FontSize = App.RatioTextSize;
            lblTglUjianAlternatif.FontSize = App.RatioTextSize;

            // Each button gets its handler and its font size together. The handlers are attached
            // once here and stay for the life of the page; only the picker handlers are attached
            // later, inside caridata.
            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;
            btnDaftar.Clicked += BtnDaftar_Clicked;
            btnDaftar.FontSize = App.RatioTextSize;
            btnJadwal.Clicked += BtnJadwal_Clicked;
            btnJadwal.FontSize = App.RatioTextSize;
            btnHasil.Clicked += BtnHasil_Clicked;
            btnHasil.FontSize = App.RatioTextSize;
            btnRefresh.Clicked += BtnRefresh_Clicked;
            btnRefresh.FontSize = App.RatioTextSize;
            // caridata is started before the remaining labels get their font sizes. It shows its
            // wait dialog and then awaits a request, so the font assignments after this call still
            // run before any server data is applied.
            caridata();

            lblTglUjianTetap.FontSize = App.RatioTextSize;
            lblKota.FontSize = App.RatioTextSize;
            lblLokasi.FontSize = App.RatioTextSize;
            btnSubmitDw.FontSize = App.RatioTextSize;
            // btnSubmitDw downloads the exam confirmation file. caridata makes it visible only in
            // the approved status and hides it in the other layouts it sets.
            btnSubmitDw.Clicked += BtnSubmitDw_Clicked;

            lblNote.FontSize = App.RatioTextSize;
            lblNoteKet1.FontSize = App.RatioTextSize;
            lblNoteKet2.FontSize = App.RatioTextSize;
            lblNoteKet3.FontSize = App.RatioTextSize;

            // Started after caridata, and neither call waits for the other, so the badge request
            // and the record request may run at the same time.
            updateBadge();
        }

        /// <summary>
        /// Asks the User service to update the AAJI badge count for the current user with a GET to
        /// UpdateJmlBadgeAAJI and UserId in the query string. The reply is requested as a string
        /// but is not used, so this method has no visible effect on the page.
        /// </summary>
        private async void updateBadge()
        {
            HttpRequest RequestClient = new HttpRequest();

            await RequestClient.RequestJSONObject(HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "UpdateJmlBadgeAAJI",
                string.Format("UserId={0}", App.CurrentUser.USERID),
                typeof(string));
        }

        /// <summary>
        /// Rebuilds the date picker for the currently selected city and location, sending today's
        /// date in yyyy-MM-dd format as the tanggal field. It shares its logic with
        /// CboLokasiUjian_ValueChanged, but here an empty schedule adds a not-yet-available entry,
        /// while the change handler leaves only the placeholder.
        /// </summary>
        private async void BtnRefresh_Clicked(object sender, EventArgs e)
        {
            DateTime dt = DateTime.Now;
            string tanggal = dt.ToString("yyyy-MM-dd");

            string kota_ujian;
            string lokasi_ujian;

            // A null SelectedText is turned into an empty string first, so the later tests never
            // meet a null.
            var chk_lokasi = cboLokasiUjian.SelectedText == null ? "" : cboLokasiUjian.SelectedText;
            // There are three outcomes: an empty selection sends an empty lokasiujian, the
            // placeholder "Pilih" skips the request entirely, and any other text sends its
            // location part.
            if (chk_lokasi == "" || String.IsNullOrEmpty(chk_lokasi))
            {
                lokasi_ujian = "";
            }
            else
            {
                if (chk_lokasi == "Pilih")
                {
                    lokasi_ujian = "Pilih";
                }
                else
                {
                    // Location entries are built as "LOCATION, METHOD", so the text before the
                    // first comma is the location. For "Hall A, CBT", chk[0] is "Hall A".
                    string[] chk = cboLokasiUjian.SelectedText.Split(',');
                    lokasi_ujian = chk[0];
                    string metode_ujian = chk[1].Substring(1, chk[1].Length - 1);
                }
            }

            // Date entry keys start at 1 because key 0 always holds the "Pilih" placeholder added
            // just below.
            int key4 = 1;

            // The picker is cleared and reseeded before any request. If the request is skipped,
            // fails or returns no usable data, the picker is left with only the placeholder.
            cboTglUjian.ItemSource.Clear();
            cboTglUjian.ItemSource.Add(0, "Pilih");
            if (lokasi_ujian != "Pilih")
            {
                HttpRequest Daf7 = new HttpRequest();

                // The form body carries the token, the city text currently shown in cboKotaUjian,
                // the parsed location and today's date.
                HttpContent d_content7 = new FormUrlEncodedContent(new[] {
                    new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                    new KeyValuePair<string, string>("kotaujian", cboKotaUjian.SelectedText),
                    new KeyValuePair<string, string>("lokasiujian", lokasi_ujian),
                    new KeyValuePair<string, string>("tanggal",tanggal)
                });

                // The jadwalujian call uses the overload that takes HttpContent and has no METHOD
                // argument. The result is cast with as, so a missing reply or one of another type
                // becomes null.
                var kd_content7 = await Daf7.RequestJSONObject(HttpRequest.RESTServices.Agen,
                    "jadwalujian",
                    d_content7,
                    typeof(ModelTanggalUjian));

                ModelTanggalUjian data7 = kd_content7 as ModelTanggalUjian;

                if (data7 != null)
                {
                    // Entries are added only when STATUS is 1. Any other status value leaves the
                    // picker with just the placeholder.
                    if (data7.STATUS == 1)
                    {
                        if (data7.Jadwal.Count > 0)
                        {
                            foreach (ModelJadwal list7 in data7.Jadwal)
                            {
                                // Each entry reads "DAY, dd/MM/yyyy". BtnSubmit_Clicked later
                                // splits this text at the comma and rearranges the date by
                                // character position, so the format here and the parsing there
                                // must stay in step.
                                cboTglUjian.ItemSource.Add(key4, list7.HARIUJIAN + ", " + list7.TGLUJIAN.ToString("dd/MM/yyyy"));
                                key4 = key4 + 1;
                            }
                        }
                        else
                        {
                            // This message goes in under key 1 as an ordinary entry. validasi
                            // rejects it by comparing its exact text, so a change to the wording
                            // must also be made there.
                            cboTglUjian.ItemSource.Add(1, "Tanggal belum tersedia silahkan tunggu update berikutnya");
                        }
                    }
                }
            }

            // Index 0 selects the placeholder, so the user must choose a date again after each
            // refresh.
            cboTglUjian.SelectedIndex = 0;
        }

        /// <summary>
        /// Opens the exam results page inside its own NavigationPage, pushed modally on
        /// App.PageHome's navigation rather than on this page's own navigation.
        /// </summary>
        private async void BtnHasil_Clicked(object sender, EventArgs e)
        {
            NavigationPage Page = new NavigationPage(new FormHasilUjianAAJI());
            Page.Title = "Pendaftaran AAJI";
            Page.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(Page, true);
        }

        private async void BtnJadwal_Clicked(object sender, EventArgs e)
        {
            // Pushes a new instance of this same page on top. The new instance runs its own
            // constructor and so fetches and lays out the registration data again.
            NavigationPage Page = new NavigationPage(new FormJadwalAAJI());
            Page.Title = "Pendaftaran AAJI";
            Page.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(Page, true);
        }

        private async void BtnDaftar_Clicked(object sender, EventArgs e)
        {
            // Opens FormDaftarAgenAASI with true passed to its constructor, titled and pushed in
            // the same way as the other menu pages.
            NavigationPage Page = new NavigationPage(new FormDaftarAgenAASI(true));
            Page.Title = "Pendaftaran AAJI";
            Page.BarTextColor = Color.White;
            await App.PageHome.Navigation.PushModalAsync(Page, true);
        }

        /// <summary>
        /// Handles the hardware back button. It pops this modal itself and returns true, which
        /// tells Xamarin.Forms the press was handled so the default back behaviour does not also
        /// run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            return true;
        }

        /// <summary>
        /// Fetches the exam confirmation file with a GET to FileLku and the user's token. A string
        /// reply is handed to App.OpenFileAsync; a null reply shows an alert saying the
        /// confirmation sheet is not yet available.
        /// </summary>
        private async void BtnSubmitDw_Clicked(object sender, EventArgs e)
        {
            HttpRequest reqMerchant = new HttpRequest();
            // string.Format has only {0}, so the extra empty argument is ignored and the query is
            // just the token.
            var responseDraft = await reqMerchant.RequestJSONObject(HttpRequest.RESTServices.Agen,
            HttpRequest.METHOD.GET,
            "FileLku",
            string.Format("Token={0}", App.CurrentUser.TOKEN, ""),
            typeof(string));

            // The as cast turns a missing reply, or one that is not a string, into null, and null
            // routes to the alert below.
            string dataDraft = responseDraft as string;

            if (dataDraft != null)
            {
                // The file name joins a fixed prefix, the user id and a new GUID, so each download
                // gets a different name.
                await App.OpenFileAsync(dataDraft, "LKU-" + App.CurrentUser.USERID + "-" + System.Guid.NewGuid().ToString());
            }
            else
            {
                await DisplayAlert("Pesan", "Mohon maaf Lembar Konfirmasi Ujian anda belum tersedia.", "Ok");
            }
        }

        /// <summary>
        /// Loads the registration record for the current user and lays out the page for its
        /// Status_Daftar. The wait dialog is shown first and hidden at the end. If the first fetch
        /// returns null, the same fetch is made once more and laid out by a second set of status
        /// branches. If that also returns null, the page shows the initial registration state.
        /// </summary>
        public async void caridata()
        {
            // The wait dialog is opened on App.PageHome, not on this page, and HideDialog at the
            // end closes it there.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HttpRequest reqMerchant = new HttpRequest();
            // DataDraftRefAAJI returns one MST_DAFTAR_AAJI for the given idmember. As in the
            // download handler, the extra empty argument to string.Format is ignored.
            var responseDraft = await reqMerchant.RequestJSONObject(HttpRequest.RESTServices.Agen,
            HttpRequest.METHOD.GET,
            "DataDraftRefAAJI",
            string.Format("idmember={0}", App.CurrentUser.USERID, ""),
            typeof(MST_DAFTAR_AAJI));

            MST_DAFTAR_AAJI dataDraft = responseDraft as MST_DAFTAR_AAJI;

            if (dataDraft != null)
            {
                string status;

                // Status 1, labelled Pending Data: the note label and rows Saf1 and Saf5 are
                // shown, while all pickers, both submit buttons and the fixed exam details are
                // hidden.
                if (dataDraft.Status_Daftar == 1)
                {
                    status = "Status Pendaftaran : Pending Data";
                    lblCatatan.IsVisible = true;
                    lblTglUjianAlternatif.IsVisible = false;
                    cboTglUjian.IsVisible = false;
                    lblKotaUjian.IsVisible = false;
                    cboKotaUjian.IsVisible = false;
                    lblLokasiUjian.IsVisible = false;
                    cboLokasiUjian.IsVisible = false;
                    btnRefresh.IsVisible = false;
                    btnSubmit.IsVisible = false;
                    Saf1.IsVisible = true;
                    Saf2.IsVisible = false;
                    Saf5.IsVisible = true;
                    lblTglUjianTetap.IsVisible = false;
                    lblKota.IsVisible = false;
                    lblLokasi.IsVisible = false;
                    btnSubmitDw.IsVisible = false;

                    // Only an exact empty string shows "-". A null Status_Ujian goes to the else
                    // branch, and concatenating null adds nothing, so the label then ends right
                    // after the colon.
                    if (dataDraft.Status_Ujian == "")
                    {
                        lblStatusUjian.Text = "Status Ujian : -";
                    }
                    else
                    {
                        lblStatusUjian.Text = "Status Ujian : " + dataDraft.Status_Ujian;
                    }

                    Cancel1.IsVisible = false;

                    // The Taf and Baf row groups and Saf12 are hidden explicitly here. caridata
                    // can run again after a submit, and these lines keep rows turned on by a
                    // previous status from staying visible.
                    Taf1.IsVisible = false;
                    Taf2.IsVisible = false;
                    Taf3.IsVisible = false;
                    Taf4.IsVisible = false;

                    Baf1.IsVisible = false;
                    Baf2.IsVisible = false;
                    Baf3.IsVisible = false;
                    Baf4.IsVisible = false;
                    Saf12.IsVisible = false;

                    // In this status the Jaf rows are visible only when the exam method is not
                    // exactly MOBILE.
                    if (dataDraft.METODEUJIAN == "MOBILE")
                    {
                        Jaf1.IsVisible = false;
                        Jaf2.IsVisible = false;
                        Jaf3.IsVisible = false;
                        Jaf4.IsVisible = false;
                    }
                    else
                    {
                        Jaf1.IsVisible = true;
                        Jaf2.IsVisible = true;
                        Jaf3.IsVisible = true;
                        Jaf4.IsVisible = true;
                    }
                }
                else
                if (dataDraft.Status_Daftar == 2)
                {
                    if (dataDraft.Status_Ujian == "ABSENT" || dataDraft.Status_Ujian == "FAIL / ABSENT" || dataDraft.Status_Ujian == "FAIL")
                    {
                        status = "Status Pendaftaran : Submit";
                    }
                    else
                    {
                        status = "Status Pendaftaran : Submit";
                    }

                    // Status 2: a read-only view in which the pickers, refresh and submit buttons
                    // are hidden and the admin note stays visible.
                    lblCatatan.IsVisible = true;
                    lblTglUjianAlternatif.IsVisible = false;
                    cboTglUjian.IsVisible = false;
                    lblKotaUjian.IsVisible = false;
                    cboKotaUjian.IsVisible = false;
                    lblLokasiUjian.IsVisible = false;
                    cboLokasiUjian.IsVisible = false;
                    btnRefresh.IsVisible = false;
                    btnSubmit.IsVisible = false;
                    Saf1.IsVisible = true;
                    Saf2.IsVisible = false;
                    Saf5.IsVisible = false;

                    // A request date starting with a comma means the day-name part is empty, so no
                    // date is shown. An empty string shows no date either, as in status 5 at
                    // line 767.
                    if (!string.IsNullOrEmpty(dataDraft.Tgl_Ujian_Request) && dataDraft.Tgl_Ujian_Request.Substring(0, 1) != ",")
                    {
                        lblTglUjianTetap.IsVisible = true;
                        lblTglUjianTetap.Text = "Tanggal Ujian yang dipilih : " + dataDraft.Tgl_Ujian_Request;
                    }
                    else
                    {
                        lblTglUjianTetap.IsVisible = false;
                    }

                    // The fixed city, location and download controls belong to the approved layout
                    // and are hidden here.
                    lblKota.IsVisible = false;
                    lblLokasi.IsVisible = false;
                    btnSubmitDw.IsVisible = false;

                    Taf1.IsVisible = false;
                    Taf2.IsVisible = false;
                    Taf3.IsVisible = false;
                    Taf4.IsVisible = false;

                    Baf1.IsVisible = false;
                    Baf2.IsVisible = false;
                    Baf3.IsVisible = false;
                    Baf4.IsVisible = false;
                    Saf12.IsVisible = false;

                    if (dataDraft.Status_Ujian == "")
                    {
                        lblStatusUjian.Text = "Status Ujian : -";
                    }
                    else
                    {
                        lblStatusUjian.Text = "Status Ujian : " + dataDraft.Status_Ujian;
                    }

                    Cancel1.IsVisible = false;

                    // The Taf, Jaf and Mof rows end up hidden in this status. The four
                    // lblMobileNote texts are chosen by whether Status_Ujian is ABSENT, FAIL /
                    // ABSENT or FAIL.
                    if (dataDraft.METODEUJIAN == "MOBILE")
                    {
                        Taf1.IsVisible = false;
                        Taf2.IsVisible = false;
                        Taf3.IsVisible = false;
                        Taf4.IsVisible = false;

                        Jaf1.IsVisible = false;
                        Jaf2.IsVisible = false;
                        Jaf3.IsVisible = false;
                        Jaf4.IsVisible = false;

                        Mof1.IsVisible = false;
                        Mof2.IsVisible = false;
                        Mof3.IsVisible = false;
                        Mof4.IsVisible = false;

                        // These are exact, case-sensitive comparisons. Only the three listed
                        // values select the re-exam payment notes; any other value, including
                        // empty, gets the wait-for-approval notes.
                        if (dataDraft.Status_Ujian == "ABSENT" || dataDraft.Status_Ujian == "FAIL / ABSENT" || dataDraft.Status_Ujian == "FAIL")
                        {
                            lblMobileNote1.Text = "Anda sudah terdaftar di Sentosa Jiwa Insurance, namun status ujian lisensi Anda Fail / Absent. " +
                            "Untuk pendaftaran ujian ulang AAJI mohon dapat melakukan pembayaran biaya ujian ulang ke rekening Virtual Account BCA xxx.";
                            lblMobileNote2.Text = "Nomor rekening Virtual Account BCA akan muncul 1 hari kerja setelah submit.";
                            // Notes 3 and 4 are set to empty so that text left from an earlier
                            // layout, such as the approved one, does not remain.
                            lblMobileNote3.Text = "";
                            lblMobileNote4.Text = "";
                        }
                        else
                        {
                            lblMobileNote1.Text = "Mohon menunggu 3 hari kerja sejak status SUBMIT untuk berubah menjadi status APPROVE.";
                            lblMobileNote2.Text = "Jika status APPROVE, akan ada link untuk mendownload aplikasi Mobile Exam AAJI untuk melakukan Pendaftaran ujian.";
                            lblMobileNote3.Text = "";
                            lblMobileNote4.Text = "";
                        }
                    }
                    else
                    {
                        Taf1.IsVisible = false;
                        Taf2.IsVisible = false;
                        Taf3.IsVisible = false;
                        Taf4.IsVisible = false;

                        Jaf1.IsVisible = false;
                        Jaf2.IsVisible = false;
                        Jaf3.IsVisible = false;
                        Jaf4.IsVisible = false;

                        Mof1.IsVisible = false;
                        Mof2.IsVisible = false;
                        Mof3.IsVisible = false;
                        Mof4.IsVisible = false;

                        if (dataDraft.Status_Ujian == "ABSENT" || dataDraft.Status_Ujian == "FAIL / ABSENT" || dataDraft.Status_Ujian == "FAIL")
                        {
                            lblMobileNote1.Text = "Anda sudah terdaftar di Sentosa Jiwa Insurance, namun status ujian lisensi Anda Fail / Absent. " +
                            "Untuk pendaftaran ujian ulang AAJI mohon dapat melakukan pembayaran biaya ujian ulang ke rekening Virtual Account BCA xxx.";
                            lblMobileNote2.Text = "Nomor rekening Virtual Account BCA akan muncul 1 hari kerja setelah submit.";
                            lblMobileNote3.Text = "";
                            lblMobileNote4.Text = "";
                        }
                        else
                        {
                            lblMobileNote1.Text = "Mohon menunggu 3 hari kerja sejak status SUBMIT untuk berubah menjadi status APPROVE.";
                            lblMobileNote2.Text = "Jika status APPROVE, akan ada link untuk mendownload aplikasi Mobile Exam AAJI untuk melakukan Pendaftaran ujian.";
                            lblMobileNote3.Text = "";
                            lblMobileNote4.Text = "";
                        }
                    }


                }
                else if (dataDraft.Status_Daftar == 21)
                {
                    // Status 21, Submit Tanggal Ujian: all pickers and the note are hidden and the
                    // Taf rows are shown. When a date was requested, it is shown together with the
                    // city and location.
                    status = "Status Pendaftaran : Submit Tanggal Ujian";
                    lblCatatan.IsVisible = false;
                    lblTglUjianAlternatif.IsVisible = false;
                    cboTglUjian.IsVisible = false;
                    lblKotaUjian.IsVisible = false;
                    cboKotaUjian.IsVisible = false;
                    lblLokasiUjian.IsVisible = false;
                    cboLokasiUjian.IsVisible = false;
                    btnRefresh.IsVisible = false;
                    btnSubmit.IsVisible = false;
                    Saf1.IsVisible = true;
                    Saf2.IsVisible = false;
                    Saf5.IsVisible = false;

                    if (!string.IsNullOrEmpty(dataDraft.Tgl_Ujian_Request) && dataDraft.Tgl_Ujian_Request.Substring(0, 1) != ",")
                    {
                        lblTglUjianTetap.IsVisible = true;
                        // Kota_Ujian may hold several comma-separated parts. When it contains a
                        // comma, the city and location come from its first two parts; otherwise
                        // the separate Kota_Ujian and Lokasi_Ujian fields are used.
                        string[] chk42 = dataDraft.Kota_Ujian.Split(',');

                        string kota_ujian;
                        string lokasi_ujian;

                        // GetUpperBound(0) is the last index of the split array, so it is 0 only
                        // when Split found no comma and returned a single part.
                        if (chk42.GetUpperBound(0) != 0)
                        {
                            kota_ujian = chk42[0];
                            // Substring(1, Length - 1) drops the first character, which is the
                            // space after the comma, so " Hall A" becomes "Hall A".
                            lokasi_ujian = chk42[1].Substring(1, chk42[1].Length - 1);
                        }
                        else
                        {
                            kota_ujian = dataDraft.Kota_Ujian;
                            lokasi_ujian = dataDraft.Lokasi_Ujian;
                        }

                        // The label joins the requested date with "city & location" built from the
                        // values chosen above.
                        lblTglUjianTetap.Text = "Tanggal Ujian yang dipilih : " + dataDraft.Tgl_Ujian_Request + ", Kota & Lokasi Ujian : " + kota_ujian + " & " + lokasi_ujian;

                    }
                    else
                    {
                        lblTglUjianTetap.IsVisible = false;
                    }

                    lblKota.IsVisible = false;
                    lblLokasi.IsVisible = false;
                    btnSubmitDw.IsVisible = false;

                    if (dataDraft.Status_Ujian == "")
                    {
                        lblStatusUjian.Text = "Status Ujian : -";
                    }
                    else
                    {
                        lblStatusUjian.Text = "Status Ujian : " + dataDraft.Status_Ujian;
                    }

                    Cancel1.IsVisible = false;

                    Baf1.IsVisible = false;
                    Baf2.IsVisible = false;
                    Baf3.IsVisible = false;
                    Baf4.IsVisible = false;
                    Saf12.IsVisible = false;

                    Taf1.IsVisible = true;
                    Taf2.IsVisible = true;
                    Taf3.IsVisible = true;
                    Taf4.IsVisible = true;
                }
                else if (dataDraft.Status_Daftar == 3)
                {
                    // Status 3, Approve: the date, city and location are shown as fixed labels and
                    // btnSubmitDw appears so the confirmation file can be downloaded.
                    status = "Status Pendaftaran : Approve";
                    lblCatatan.IsVisible = true;

                    lblTglUjianAlternatif.IsVisible = false;
                    cboTglUjian.IsVisible = false;
                    lblKotaUjian.IsVisible = false;
                    cboKotaUjian.IsVisible = false;
                    lblLokasiUjian.IsVisible = false;
                    cboLokasiUjian.IsVisible = false;
                    btnRefresh.IsVisible = false;
                    btnSubmit.IsVisible = false;
                    Saf1.IsVisible = true;
                    Saf2.IsVisible = false;
                    Saf5.IsVisible = false;

                    // This is the same comma split as in status 21. Only the city part is shown,
                    // because the location label below reads dataDraft.Lokasi_Ujian directly.
                    string[] chk3 = dataDraft.Kota_Ujian.Split(',');

                    string kota_ujian;
                    string lokasi_ujian;

                    if (chk3.GetUpperBound(0) != 0)
                    {
                        kota_ujian = chk3[0];
                        lokasi_ujian = chk3[1].Substring(1, chk3[1].Length - 1);
                    }
                    else
                    {
                        kota_ujian = dataDraft.Kota_Ujian;
                        lokasi_ujian = dataDraft.Lokasi_Ujian;
                    }

                    lblTglUjianTetap.IsVisible = true;
                    lblKota.IsVisible = true;
                    lblLokasi.IsVisible = true;
                    btnSubmitDw.IsVisible = true;

                    // The exam date is shown exactly as stored in Tgl_Ujian_Request, with no
                    // reformatting.
                    lblTglUjianTetap.Text = "Tanggal Ujian Tetap : " + dataDraft.Tgl_Ujian_Request;
                    lblKota.Text = "Kota : " + kota_ujian;
                    lblLokasi.Text = "Lokasi : " + dataDraft.Lokasi_Ujian;

                    Baf1.IsVisible = false;
                    Baf2.IsVisible = false;
                    Baf3.IsVisible = false;
                    Baf4.IsVisible = false;
                    Saf12.IsVisible = false;

                    // The Taf rows are turned on here and turned off again below when the method
                    // is MOBILE, so for MOBILE they end up hidden.
                    Taf1.IsVisible = true;
                    Taf2.IsVisible = true;
                    Taf3.IsVisible = true;
                    Taf4.IsVisible = true;

                    if (dataDraft.METODEUJIAN == "MOBILE")
                    {
                        Taf1.IsVisible = false;
                        Taf2.IsVisible = false;
                        Taf3.IsVisible = false;
                        Taf4.IsVisible = false;

                        Jaf1.IsVisible = false;
                        Jaf2.IsVisible = false;
                        Jaf3.IsVisible = false;
                        Jaf4.IsVisible = false;

                        Mof1.IsVisible = false;
                        Mof2.IsVisible = false;
                        Mof3.IsVisible = false;
                        Mof4.IsVisible = false;

                        // For the MOBILE method, an empty exam status shows the four-step
                        // registration instructions for the mobile exam app; any other status
                        // shows instructions for taking the exam, with note 3 left empty.
                        if (dataDraft.Status_Ujian == "")
                        {
                            lblMobileNote1.Text = "Silahkan melakukan Pendaftaran di aplikasi Mobile Exam AAJI.";
                            lblMobileNote2.Text = "Pastikan nomor handphone yang didaftarkan di aplikasi Mobile Exam AAJI adalah nomor handphone peserta ujian yang AKTIF.";
                            lblMobileNote3.Text = "Setiap hari Jumat mohon cek status di aplikasi Mobile Exam AAJI, sudah berubah menjadi : 'SIAP UNTUK UJIAN' ";
                            lblMobileNote4.Text = "Klik link berikut untuk daftar di aplikasi Mobile Exam AAJI : ";
                        }
                        else
                        {
                            lblMobileNote1.Text = "Segera lakukan ujian paling lambat hari Minggu tanggal dd/mm/yyyy agar Anda tidak dinyatakan ABSENT.";
                            lblMobileNote2.Text = "Durasi mengerjakan ujian adalah 1 Jam 45 Menit.";
                            lblMobileNote3.Text = "";
                            lblMobileNote4.Text = "Klik link berikut untuk mulai ujian : ";
                        }
                    }

                    if (dataDraft.Status_Ujian == "")
                    {
                        lblStatusUjian.Text = "Status Ujian : -";
                    }
                    else
                    {
                        lblStatusUjian.Text = "Status Ujian : " + dataDraft.Status_Ujian;
                    }

                    // Cancel1 is hidden in this status, as it is in every other status branch
                    // shown here.
                    Cancel1.IsVisible = false;
                }
                else if (dataDraft.Status_Daftar == 4)
                {
                    // Status 4, Konfirmasi: along with the fallback branch, this is the layout
                    // that shows the city, location and date pickers and the refresh and submit
                    // buttons. The pickers are filled after this layout switch.
                    status = "Status Pendaftaran : Konfirmasi";
                    lblCatatan.IsVisible = false;
                    lblTglUjianAlternatif.IsVisible = true;
                    cboTglUjian.IsVisible = true;
                    lblKotaUjian.IsVisible = true;
                    cboKotaUjian.IsVisible = true;
                    lblLokasiUjian.IsVisible = true;
                    cboLokasiUjian.IsVisible = true;
                    btnRefresh.IsVisible = true;
                    btnSubmit.IsVisible = true;
                    Saf1.IsVisible = true;
                    Saf2.IsVisible = true;
                    Saf5.IsVisible = true;
                    lblTglUjianTetap.IsVisible = false;
                    lblKota.IsVisible = false;
                    lblLokasi.IsVisible = false;
                    btnSubmitDw.IsVisible = false;

                    if (dataDraft.Status_Ujian == "")
                    {
                        lblStatusUjian.Text = "Status Ujian : -";
                    }
                    else
                    {
                        lblStatusUjian.Text = "Status Ujian : " + dataDraft.Status_Ujian;
                    }

                    Cancel1.IsVisible = false;

                    // The Baf rows and Saf12 are shown only in this status, and the Taf rows are
                    // hidden.
                    Baf1.IsVisible = true;
                    Baf2.IsVisible = true;
                    Baf3.IsVisible = true;
                    Baf4.IsVisible = true;
                    Saf12.IsVisible = true;

                    Taf1.IsVisible = false;
                    Taf2.IsVisible = false;
                    Taf3.IsVisible = false;
                    Taf4.IsVisible = false;
                }
                else if (dataDraft.Status_Daftar == 5)
                {
                    if (dataDraft.Status_Ujian == "ABSENT" || dataDraft.Status_Ujian == "FAIL / ABSENT" || dataDraft.Status_Ujian == "FAIL")
                    {
                        status = "Status Pendaftaran : FAIL / ABSENT";
                    }
                    else
                    {
                        status = "Status Pendaftaran : FAIL / ABSENT";
                    }

                    // Status 5, shown as FAIL / ABSENT: read-only like status 2, with the
                    // requested date shown when one is present.
                    lblCatatan.IsVisible = true;
                    lblTglUjianAlternatif.IsVisible = false;
                    cboTglUjian.IsVisible = false;
                    lblKotaUjian.IsVisible = false;
                    cboKotaUjian.IsVisible = false;
                    lblLokasiUjian.IsVisible = false;
                    cboLokasiUjian.IsVisible = false;
                    btnRefresh.IsVisible = false;
                    btnSubmit.IsVisible = false;
                    Saf1.IsVisible = true;
                    Saf2.IsVisible = false;
                    Saf5.IsVisible = false;

                    // This gives the same result as the combined test used for status 2, written
                    // as two nested ifs: a null, empty or comma-first date hides the label.
                    if(!String.IsNullOrEmpty(dataDraft.Tgl_Ujian_Request))
                    { 
                        if (dataDraft.Tgl_Ujian_Request.Substring(0, 1) != ",")
                        {
                            lblTglUjianTetap.IsVisible = true;
                            lblTglUjianTetap.Text = "Tanggal Ujian yang dipilih : " + dataDraft.Tgl_Ujian_Request;
                        }
                        else
                        {
                            lblTglUjianTetap.IsVisible = false;
                        }
                    }
                    else
                    {
                        lblTglUjianTetap.IsVisible = false;
                    }

                    lblKota.IsVisible = false;
                    lblLokasi.IsVisible = false;
                    btnSubmitDw.IsVisible = false;

                    if (dataDraft.Status_Ujian == "")
                    {
                        lblStatusUjian.Text = "Status Ujian : -";
                    }
                    else
                    {
                        lblStatusUjian.Text = "Status Ujian : " + dataDraft.Status_Ujian;
                    }

                    Cancel1.IsVisible = false;

                    Taf1.IsVisible = false;
                    Taf2.IsVisible = false;
                    Taf3.IsVisible = false;
                    Taf4.IsVisible = false;

                    Baf1.IsVisible = false;
                    Baf2.IsVisible = false;
                    Baf3.IsVisible = false;
                    Baf4.IsVisible = false;
                    Saf12.IsVisible = false;

                    // As in status 2, the Taf, Jaf and Mof rows end up hidden, and the note texts
                    // depend only on whether the exam status is one of the three fail or absent
                    // values.
                    if (dataDraft.METODEUJIAN == "MOBILE")
                    {
                        Taf1.IsVisible = false;
                        Taf2.IsVisible = false;
                        Taf3.IsVisible = false;
                        Taf4.IsVisible = false;

                        Jaf1.IsVisible = false;
                        Jaf2.IsVisible = false;
                        Jaf3.IsVisible = false;
                        Jaf4.IsVisible = false;

                        Mof1.IsVisible = false;
                        Mof2.IsVisible = false;
                        Mof3.IsVisible = false;
                        Mof4.IsVisible = false;

                        if (dataDraft.Status_Ujian == "ABSENT" || dataDraft.Status_Ujian == "FAIL / ABSENT" || dataDraft.Status_Ujian == "FAIL")
                        {
                            lblMobileNote1.Text = "Anda sudah terdaftar di Sentosa Jiwa Insurance, namun status ujian lisensi Anda Fail / Absent. " +
                            "Untuk pendaftaran ujian ulang AAJI mohon dapat melakukan pembayaran biaya ujian ulang ke rekening Virtual Account BCA xxx.";
                            lblMobileNote2.Text = "Nomor rekening Virtual Account BCA akan muncul 1 hari kerja setelah submit.";
                            lblMobileNote3.Text = "";
                            lblMobileNote4.Text = "";
                        }
                        else
                        {
                            lblMobileNote1.Text = "Mohon menunggu 3 hari kerja sejak status SUBMIT untuk berubah menjadi status APPROVE.";
                            lblMobileNote2.Text = "Jika status APPROVE, akan ada link untuk mendownload aplikasi Mobile Exam AAJI untuk melakukan Pendaftaran ujian.";
                            lblMobileNote3.Text = "";
                            lblMobileNote4.Text = "";
                        }
                    }
                    else
                    {
                        Taf1.IsVisible = false;
                        Taf2.IsVisible = false;
                        Taf3.IsVisible = false;
                        Taf4.IsVisible = false;

                        Jaf1.IsVisible = false;
                        Jaf2.IsVisible = false;
                        Jaf3.IsVisible = false;
                        Jaf4.IsVisible = false;

                        Mof1.IsVisible = false;
                        Mof2.IsVisible = false;
                        Mof3.IsVisible = false;
                        Mof4.IsVisible = false;

                        if (dataDraft.Status_Ujian == "ABSENT" || dataDraft.Status_Ujian == "FAIL / ABSENT" || dataDraft.Status_Ujian == "FAIL")
                        {
                            lblMobileNote1.Text = "Anda sudah terdaftar di Sentosa Jiwa Insurance, namun status ujian lisensi Anda Fail / Absent. " +
                            "Untuk pendaftaran ujian ulang AAJI mohon dapat melakukan pembayaran biaya ujian ulang ke rekening Virtual Account BCA xxx.";
                            lblMobileNote2.Text = "Nomor rekening Virtual Account BCA akan muncul 1 hari kerja setelah submit.";
                            lblMobileNote3.Text = "";
                            lblMobileNote4.Text = "";
                        }
                        else
                        {
                            lblMobileNote1.Text = "Mohon menunggu 3 hari kerja sejak status SUBMIT untuk berubah menjadi status APPROVE.";
                            lblMobileNote2.Text = "Jika status APPROVE, akan ada link untuk mendownload aplikasi Mobile Exam AAJI untuk melakukan Pendaftaran ujian.";
                            lblMobileNote3.Text = "";
                            lblMobileNote4.Text = "";
                        }
                    }
                }
                else if (dataDraft.Status_Daftar == 88)
                {
                    // Status 88, Draft: every picker, button, Saf row and fixed-detail label set
                    // in this block is hidden.
                    status = "Status Pendaftaran : Draft";
                    lblCatatan.IsVisible = false;
                    lblTglUjianAlternatif.IsVisible = false;
                    cboTglUjian.IsVisible = false;
                    lblKotaUjian.IsVisible = false;
                    cboKotaUjian.IsVisible = false;
                    lblLokasiUjian.IsVisible = false;
                    cboLokasiUjian.IsVisible = false;
                    btnRefresh.IsVisible = false;
                    btnSubmit.IsVisible = false;
                    Saf1.IsVisible = false;
                    Saf2.IsVisible = false;
                    Saf5.IsVisible = false;
                    lblTglUjianTetap.IsVisible = false;
                    lblKota.IsVisible = false;
                    lblLokasi.IsVisible = false;
                    btnSubmitDw.IsVisible = false;

                    if (dataDraft.Status_Ujian == "")
                    {
                        lblStatusUjian.Text = "Status Ujian : -";
                    }
                    else
                    {
                        lblStatusUjian.Text = "Status Ujian : " + dataDraft.Status_Ujian;
                    }

                    Cancel1.IsVisible = false;
                }
                else
                {
                    // Any other Status_Daftar value shows FAIL / ABSENT and the full set of
                    // pickers and buttons. Only status 4 fills the pickers below, so the else
                    // branch after that hides cboTglUjian again for this case.
                    status = "Status Pendaftaran : FAIL / ABSENT";
                    lblCatatan.IsVisible = true;
                    lblTglUjianAlternatif.IsVisible = true;
                    cboTglUjian.IsVisible = true;
                    lblKotaUjian.IsVisible = true;
                    cboKotaUjian.IsVisible = true;
                    lblLokasiUjian.IsVisible = true;
                    cboLokasiUjian.IsVisible = true;
                    btnRefresh.IsVisible = true;
                    btnSubmit.IsVisible = true;
                    Saf1.IsVisible = true;
                    Saf2.IsVisible = true;
                    Saf5.IsVisible = true;
                    lblTglUjianTetap.IsVisible = false;
                    lblKota.IsVisible = false;
                    lblLokasi.IsVisible = false;
                    btnSubmitDw.IsVisible = false;

                    if (dataDraft.Status_Ujian == "")
                    {
                        lblStatusUjian.Text = "Status Ujian : -";
                    }
                    else
                    {
                        lblStatusUjian.Text = "Status Ujian : " + dataDraft.Status_Ujian;
                    }

                    Cancel1.IsVisible = false;
                }

                // Every branch above assigns status, so the compiler accepts this read.
                lblStatus.Text = status;

                // Both notes are kept in fields so that BtnSubmit_Clicked can send them back with
                // the registration.
                cat_admin = dataDraft.Catatan_Admin;
                cat_agen = dataDraft.Catatan_Calon_Agen;

                // An empty note or a lone "/" leaves lblCatatan with its existing text. A null
                // note passes both tests and is assigned.
                if (dataDraft.Catatan_Admin != "" && dataDraft.Catatan_Admin != "/")
                {
                    lblCatatan.Text = dataDraft.Catatan_Admin;
                }

                // Status 4 only: the city picker is filled first, then the locations for the
                // selected city, then the dates. Each request uses values settled by the step
                // before it.
                if (dataDraft.Status_Daftar == 4)
                {
                    string kota_ujian;
                    string lokasi_ujian;
                    string metode_ujian;

                    // When Kota_Ujian contains a comma, its parts are read as city, location and
                    // method. In both branches metode_ujian ends up as dataDraft.METODEUJIAN.
                    string[] chk = dataDraft.Kota_Ujian.Split(',');

                    if (chk.GetUpperBound(0) != 0)
                    {
                        kota_ujian = chk[0];
                        lokasi_ujian = chk[1].Substring(1, chk[1].Length - 1);
                        metode_ujian = chk[2].Substring(1, chk[2].Length - 1);

                        metode_ujian = dataDraft.METODEUJIAN;
                    }
                    else
                    {
                        kota_ujian = dataDraft.Kota_Ujian;
                        lokasi_ujian = dataDraft.Lokasi_Ujian;
                        metode_ujian = dataDraft.METODEUJIAN;
                    }

                    // metode_awal keeps the method for CboKotaUjian_ValueChanged, which needs it
                    // to reload locations after the user picks another city.
                    this.metode_awal = metode_ujian;

                    // Today's date in yyyy-MM-dd format is later sent to jadwalujian as the
                    // tanggal field.
                    DateTime dt = DateTime.Now;
                    string tanggal = dt.ToString("yyyy-MM-dd");

                    // key2 numbers the city entries from 1, after the placeholder. key2_choose
                    // stays 0 (the placeholder) unless the saved city is found, and key2_remove
                    // remembers the key of the "Others" entry.
                    int key2_choose = 0;
                    int key2 = 1;
                    int key2_remove = 0;

                    cboKotaUjian.ItemSource.Clear();
                    cboKotaUjian.ItemSource.Add(0, "Pilih");

                    HttpRequest Daf3 = new HttpRequest();

                    // A GET to kotaujian with the token and method returns that method's cities as
                    // ModelLokasiUjian items.
                    var kd_content3 = await Daf3.RequestJSONObject(HttpRequest.RESTServices.Agen,
                        HttpRequest.METHOD.GET,
                        "kotaujian",
                        string.Format("Token={0}&metodeujian={1}", App.CurrentUser.TOKEN, metode_ujian, ""),
                        typeof(List<ModelLokasiUjian>));

                    List<ModelLokasiUjian> data3 = kd_content3 as List<ModelLokasiUjian>;

                    if (data3 != null)
                    {
                        if (data3.Count > 0)
                        {
                            foreach (ModelLokasiUjian list3 in data3)
                            {
                                // Entries with STATUS 2 are added as empty text rather than
                                // skipped, so each key stays equal to the item's position in the
                                // reply. With three cities where the second has STATUS 2, the keys
                                // are 1 city, 2 empty, 3 city.
                                if (list3.STATUS != 2)
                                {
                                    cboKotaUjian.ItemSource.Add(key2, list3.KOTAUJIAN);

                                    // The key to preselect is found by an exact match against the
                                    // city parsed from the record.
                                    if (list3.KOTAUJIAN == kota_ujian)
                                    {
                                        key2_choose = key2;
                                    }

                                    if (list3.KOTAUJIAN == "Others")
                                    {
                                        key2_remove = key2;
                                    }
                                }
                                else
                                {
                                    cboKotaUjian.ItemSource.Add(key2, "");
                                }

                                key2 = key2 + 1;
                            }
                        }
                    }

                    // After the loop, the Others entry is removed by its key if the reply had one.
                    // A value of 0 means no Others entry was seen, and key 0, the placeholder, is
                    // never removed.
                    if (key2_remove != 0)
                    {
                        cboKotaUjian.ItemSource.Remove(key2_remove);
                    }

                    // SelectedIndex takes the key found above, or 0, the placeholder, when the
                    // saved city was not in the reply.
                    cboKotaUjian.SelectedIndex = key2_choose;
                    // The handler is attached after the preset index has been set. From then on,
                    // each change of city reloads the location list.
                    cboKotaUjian.ValueChanged += CboKotaUjian_ValueChanged;

                    int key3_1 = 1;
                    int key3_1_choose = 0;

                    cboLokasiUjian.ItemSource.Clear();
                    cboLokasiUjian.ItemSource.Add(0, "Pilih");

                    HttpRequest Daf1 = new HttpRequest();

                    // lokasiujian is queried with cboKotaUjian.SelectedText, the city now
                    // selected, so this request must come after the city picker is filled and
                    // preset.
                    var kd_content1 = await Daf1.RequestJSONObject(HttpRequest.RESTServices.Agen,
                        HttpRequest.METHOD.GET,
                        "lokasiujian",
                        string.Format("Token={0}&kotaujian={1}&metodeujian={2}", App.CurrentUser.TOKEN, cboKotaUjian.SelectedText, metode_ujian),
                        typeof(List<ModelLokasiUjian>));

                    List<ModelLokasiUjian> data1 = kd_content1 as List<ModelLokasiUjian>;

                    if (data1 != null)
                    {
                        if (data1.Count > 0)
                        {
                            foreach (ModelLokasiUjian list1 in data1)
                            {
                                if (list1.STATUS != 2)
                                {
                                    // Location entries read "LOCATION, JENISUJIAN". The refresh
                                    // handler, the change handler and the submit split the
                                    // location back out at the first comma.
                                    cboLokasiUjian.ItemSource.Add(key3_1, list1.LOKASIUJIAN + ", " + list1.JENISUJIAN);

                                    // The location to preselect is matched against Lokasi_Ujian
                                    // from the record, not against the value parsed from
                                    // Kota_Ujian.
                                    if (list1.LOKASIUJIAN == dataDraft.Lokasi_Ujian)
                                    {
                                        key3_1_choose = key3_1;
                                    }
                                }
                                else
                                {
                                    cboLokasiUjian.ItemSource.Add(key3_1, "");
                                }

                                key3_1 = key3_1 + 1;
                            }
                        }
                    }

                    cboLokasiUjian.SelectedIndex = key3_1_choose;
                    // Attached after the preset, like the city handler; each change of location
                    // reloads the date list.
                    cboLokasiUjian.ValueChanged += CboLokasiUjian_ValueChanged;

                    int key3 = 1;

                    cboTglUjian.ItemSource.Clear();
                    cboTglUjian.ItemSource.Add(0, "Pilih");

                    HttpRequest Daf7 = new HttpRequest();

                    // For this first date list, the city and location come from the record rather
                    // than from the pickers, so the dates follow the saved choice even if no
                    // picker entry matched it.
                    HttpContent d_content7 = new FormUrlEncodedContent(new[] {
                    new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                    new KeyValuePair<string, string>("kotaujian", kota_ujian),
                    new KeyValuePair<string, string>("lokasiujian", lokasi_ujian),
                    new KeyValuePair<string, string>("tanggal",tanggal)
                });

                    var kd_content7 = await Daf7.RequestJSONObject(HttpRequest.RESTServices.Agen,
                        "jadwalujian",
                        d_content7,
                        typeof(ModelTanggalUjian));

                    ModelTanggalUjian data7 = kd_content7 as ModelTanggalUjian;

                    if (data7 != null)
                    {
                        if (data7.STATUS == 1)
                        {
                            if (data7.Jadwal.Count > 0)
                            {
                                foreach (ModelJadwal list7 in data7.Jadwal)
                                {
                                    cboTglUjian.ItemSource.Add(key3, list7.HARIUJIAN + ", " + list7.TGLUJIAN.ToString("dd/MM/yyyy"));
                                    key3 = key3 + 1;
                                }
                            }
                            else
                            {
                                cboTglUjian.ItemSource.Add(1, "Tanggal belum tersedia silahkan tunggu update berikutnya");
                            }
                        }
                    }

                    // The date picker starts on the placeholder, so a date must be picked before
                    // validasi lets a submit through.
                    cboTglUjian.SelectedIndex = 0;
                }

                else
                {
                    // For every status other than 4, the date picker is hidden after the layout
                    // switch, which overrides the visibility set in the fallback branch.
                    cboTglUjian.IsVisible = false;
                }
}
            else
            {
                // Reached only when the first fetch returned null. The record is requested once
                // more, and if it arrives it is laid out by the branches below, which use the same
                // status codes.
                HttpRequest Daf = new HttpRequest();

                var kd_content = await Daf.RequestJSONObject(HttpRequest.RESTServices.Agen,
                    HttpRequest.METHOD.GET,
                    "DataDraftRefAAJI",
                    string.Format("idmember={0}", App.CurrentUser.USERID, ""),
                    typeof(MST_DAFTAR_AAJI));

                MST_DAFTAR_AAJI data = kd_content as MST_DAFTAR_AAJI;

                if (data != null)
                {
                    string status;

                    // Status 1 in this second pass uses the same layout as in the first pass,
                    // including the Jaf rows for non-MOBILE methods.
                    if (data.Status_Daftar == 1)
                    {
                        status = "Status Pendaftaran : Pending Data";
                        lblCatatan.IsVisible = true;
                        lblTglUjianAlternatif.IsVisible = false;
                        cboTglUjian.IsVisible = false;
                        lblKotaUjian.IsVisible = false;
                        cboKotaUjian.IsVisible = false;
                        lblLokasiUjian.IsVisible = false;
                        cboLokasiUjian.IsVisible = false;
                        btnRefresh.IsVisible = false;
                        btnSubmit.IsVisible = false;
                        Saf1.IsVisible = true;
                        Saf2.IsVisible = false;
                        Saf5.IsVisible = true;
                        lblTglUjianTetap.IsVisible = false;
                        lblKota.IsVisible = false;
                        lblLokasi.IsVisible = false;
                        btnSubmitDw.IsVisible = false;

                        if (data.Status_Ujian == "")
                        {
                            lblStatusUjian.Text = "Status Ujian : -";
                        }
                        else
                        {
                            lblStatusUjian.Text = "Status Ujian : " + data.Status_Ujian;
                        }

                        Cancel1.IsVisible = false;
                        Taf1.IsVisible = false;
                        Taf2.IsVisible = false;
                        Taf3.IsVisible = false;
                        Taf4.IsVisible = false;

                        Baf1.IsVisible = false;
                        Baf2.IsVisible = false;
                        Baf3.IsVisible = false;
                        Baf4.IsVisible = false;
                        Saf12.IsVisible = false;

                        if (data.METODEUJIAN == "MOBILE")
                        {
                            Jaf1.IsVisible = false;
                            Jaf2.IsVisible = false;
                            Jaf3.IsVisible = false;
                            Jaf4.IsVisible = false;
                        }
                        else
                        {
                            Jaf1.IsVisible = true;
                            Jaf2.IsVisible = true;
                            Jaf3.IsVisible = true;
                            Jaf4.IsVisible = true;
                        }
                    }
                    else
                    if (data.Status_Daftar == 2)
                    {
                        if (data.Status_Ujian == "ABSENT" || data.Status_Ujian == "FAIL / ABSENT" || data.Status_Ujian == "FAIL")
                        {
                            // In this pass, a status 2 record whose exam status is ABSENT, FAIL /
                            // ABSENT or FAIL is labelled FAIL / ABSENT; any other exam status is
                            // labelled Submit.
                            status = "Status Pendaftaran : FAIL / ABSENT";
                        }
                        else
                        {
                            status = "Status Pendaftaran : Submit";
                        }

                        lblCatatan.IsVisible = true;
                        lblTglUjianAlternatif.IsVisible = false;
                        cboTglUjian.IsVisible = false;
                        lblKotaUjian.IsVisible = false;
                        cboKotaUjian.IsVisible = false;
                        lblLokasiUjian.IsVisible = false;
                        cboLokasiUjian.IsVisible = false;
                        btnRefresh.IsVisible = false;
                        btnSubmit.IsVisible = false;
                        Saf1.IsVisible = true;
                        Saf2.IsVisible = false;
                        Saf5.IsVisible = false;

                        if (!string.IsNullOrEmpty(data.Tgl_Ujian_Request) && data.Tgl_Ujian_Request.Substring(0, 1) != ",")
                        {
                            lblTglUjianTetap.IsVisible = true;
                            lblTglUjianTetap.Text = "Tanggal Ujian yang dipilih : " + data.Tgl_Ujian_Request;
                        }
                        else
                        {
                            lblTglUjianTetap.IsVisible = false;
                        }

                        lblKota.IsVisible = false;
                        lblLokasi.IsVisible = false;
                        btnSubmitDw.IsVisible = false;

                        Taf1.IsVisible = false;
                        Taf2.IsVisible = false;
                        Taf3.IsVisible = false;
                        Taf4.IsVisible = false;

                        Baf1.IsVisible = false;
                        Baf2.IsVisible = false;
                        Baf3.IsVisible = false;
                        Baf4.IsVisible = false;
                        Saf12.IsVisible = false;

                        if (data.Status_Ujian == "")
                        {
                            lblStatusUjian.Text = "Status Ujian : -";
                        }
                        else
                        {
                            lblStatusUjian.Text = "Status Ujian : " + data.Status_Ujian;
                        }

                        Cancel1.IsVisible = false;

                        if (data.METODEUJIAN == "MOBILE")
                        {
                            Taf1.IsVisible = false;
                            Taf2.IsVisible = false;
                            Taf3.IsVisible = false;
                            Taf4.IsVisible = false;

                            Jaf1.IsVisible = false;
                            Jaf2.IsVisible = false;
                            Jaf3.IsVisible = false;
                            Jaf4.IsVisible = false;

                            Mof1.IsVisible = false;
                            Mof2.IsVisible = false;
                            Mof3.IsVisible = false;
                            Mof4.IsVisible = false;

                            if (data.Status_Ujian == "ABSENT" || data.Status_Ujian == "FAIL / ABSENT" || data.Status_Ujian == "FAIL")
                            {
                                lblMobileNote1.Text = "Anda sudah terdaftar di Sentosa Jiwa Insurance, namun status ujian lisensi Anda Fail / Absent. " +
                                "Untuk pendaftaran ujian ulang AAJI mohon dapat melakukan pembayaran biaya ujian ulang ke rekening Virtual Account BCA xxx.";
                                lblMobileNote2.Text = "Nomor rekening Virtual Account BCA akan muncul 1 hari kerja setelah submit.";
                                lblMobileNote3.Text = "";
                                lblMobileNote4.Text = "";
                            }
                            else
                            {
                                lblMobileNote1.Text = "Mohon menunggu 3 hari kerja sejak status SUBMIT untuk berubah menjadi status APPROVE.";
                                lblMobileNote2.Text = "Jika status APPROVE, akan ada link untuk mendownload aplikasi Mobile Exam AAJI untuk melakukan Pendaftaran ujian.";
                                lblMobileNote3.Text = "";
                                lblMobileNote4.Text = "";
                            }
                        }
                        else
                        {
                            Taf1.IsVisible = false;
                            Taf2.IsVisible = false;
                            Taf3.IsVisible = false;
                            Taf4.IsVisible = false;

                            Jaf1.IsVisible = false;
                            Jaf2.IsVisible = false;
                            Jaf3.IsVisible = false;
                            Jaf4.IsVisible = false;

                            Mof1.IsVisible = false;
                            Mof2.IsVisible = false;
                            Mof3.IsVisible = false;
                            Mof4.IsVisible = false;

                            if (data.Status_Ujian == "ABSENT" || data.Status_Ujian == "FAIL / ABSENT" || data.Status_Ujian == "FAIL")
                            {
                                lblMobileNote1.Text = "Anda sudah terdaftar di Sentosa Jiwa Insurance, namun status ujian lisensi Anda Fail / Absent. " +
                                "Untuk pendaftaran ujian ulang AAJI mohon dapat melakukan pembayaran biaya ujian ulang ke rekening Virtual Account BCA xxx.";
                                lblMobileNote2.Text = "Nomor rekening Virtual Account BCA akan muncul 1 hari kerja setelah submit.";
                                lblMobileNote3.Text = "";
                                lblMobileNote4.Text = "";
                            }
                            else
                            {
                                lblMobileNote1.Text = "Mohon menunggu 3 hari kerja sejak status SUBMIT untuk berubah menjadi status APPROVE.";
                                lblMobileNote2.Text = "Jika status APPROVE, akan ada link untuk mendownload aplikasi Mobile Exam AAJI untuk melakukan Pendaftaran ujian.";
                                lblMobileNote3.Text = "";
                                lblMobileNote4.Text = "";
                            }
                        }

                    }
                    else if (data.Status_Daftar == 21)
                    {
                        // Status 21 here shows the requested date with the city and location
                        // parsed from Kota_Ujian, as in the first pass.
                        status = "Status Pendaftaran : Submit Tanggal Ujian";
                        lblCatatan.IsVisible = false;
                        lblTglUjianAlternatif.IsVisible = false;
                        cboTglUjian.IsVisible = false;
                        lblKotaUjian.IsVisible = false;
                        cboKotaUjian.IsVisible = false;
                        lblLokasiUjian.IsVisible = false;
                        cboLokasiUjian.IsVisible = false;
                        btnRefresh.IsVisible = false;
                        btnSubmit.IsVisible = false;
                        Saf1.IsVisible = true;
                        Saf2.IsVisible = false;
                        Saf5.IsVisible = false;

                        if (!string.IsNullOrEmpty(data.Tgl_Ujian_Request) && data.Tgl_Ujian_Request.Substring(0, 1) != ",")
                        {
                            lblTglUjianTetap.IsVisible = true;

                            string[] chk42 = data.Kota_Ujian.Split(',');

                            string kota_ujian;
                            string lokasi_ujian;

                            if (chk42.GetUpperBound(0) != 0)
                            {
                                kota_ujian = chk42[0];
                                lokasi_ujian = chk42[1].Substring(1, chk42[1].Length - 1);
                            }
                            else
                            {
                                kota_ujian = data.Kota_Ujian;
                                lokasi_ujian = data.Lokasi_Ujian;
                            }

                            lblTglUjianTetap.Text = "Tanggal Ujian yang dipilih : " + data.Tgl_Ujian_Request + ", Kota & Lokasi Ujian : " + kota_ujian + " & " + lokasi_ujian;

                        }
                        else
                        {
                            lblTglUjianTetap.IsVisible = false;
                        }

                        lblKota.IsVisible = false;
                        lblLokasi.IsVisible = false;
                        btnSubmitDw.IsVisible = false;

                        if (data.Status_Ujian == "")
                        {
                            lblStatusUjian.Text = "Status Ujian : -";
                        }
                        else
                        {
                            lblStatusUjian.Text = "Status Ujian : " + data.Status_Ujian;
                        }

                        Cancel1.IsVisible = false;

                        Baf1.IsVisible = false;
                        Baf2.IsVisible = false;
                        Baf3.IsVisible = false;
                        Baf4.IsVisible = false;
                        Saf12.IsVisible = false;

                        Taf1.IsVisible = true;
                        Taf2.IsVisible = true;
                        Taf3.IsVisible = true;
                        Taf4.IsVisible = true;
                    }
                    else
                if (data.Status_Daftar == 3)
                    {
                        status = "Status Pendaftaran : Approve";
                        // In this pass, status 3 hides the admin note label while still showing
                        // the fixed date, city, location and download button.
                        lblCatatan.IsVisible = false;

                        lblTglUjianAlternatif.IsVisible = false;
                        cboTglUjian.IsVisible = false;
                        lblKotaUjian.IsVisible = false;
                        cboKotaUjian.IsVisible = false;
                        lblLokasiUjian.IsVisible = false;
                        cboLokasiUjian.IsVisible = false;
                        btnRefresh.IsVisible = false;
                        btnSubmit.IsVisible = false;
                        Saf1.IsVisible = true;
                        Saf2.IsVisible = false;
                        Saf5.IsVisible = false;

                        string[] chk3 = data.Kota_Ujian.Split(',');

                        string kota_ujian;
                        string lokasi_ujian;

                        if (chk3.GetUpperBound(0) != 0)
                        {
                            kota_ujian = chk3[0];
                            lokasi_ujian = chk3[1].Substring(1, chk3[1].Length - 1);
                        }
                        else
                        {
                            kota_ujian = data.Kota_Ujian;
                            lokasi_ujian = data.Lokasi_Ujian;
                        }

                        lblTglUjianTetap.IsVisible = true;
                        lblKota.IsVisible = true;
                        lblLokasi.IsVisible = true;
                        btnSubmitDw.IsVisible = true;

                        lblTglUjianTetap.Text = "Tanggal Ujian Tetap : " + data.Tgl_Ujian_Request;
                        lblKota.Text = "Kota : " + kota_ujian;
                        lblLokasi.Text = "Lokasi : " + data.Lokasi_Ujian;

                        Baf1.IsVisible = false;
                        Baf2.IsVisible = false;
                        Baf3.IsVisible = false;
                        Baf4.IsVisible = false;
                        Saf12.IsVisible = false;

                        Taf1.IsVisible = true;
                        Taf2.IsVisible = true;
                        Taf3.IsVisible = true;
                        Taf4.IsVisible = true;

                        if (data.METODEUJIAN == "MOBILE")
                        {
                            Taf1.IsVisible = false;
                            Taf2.IsVisible = false;
                            Taf3.IsVisible = false;
                            Taf4.IsVisible = false;

                            Jaf1.IsVisible = false;
                            Jaf2.IsVisible = false;
                            Jaf3.IsVisible = false;
                            Jaf4.IsVisible = false;

                            Mof1.IsVisible = false;
                            Mof2.IsVisible = false;
                            Mof3.IsVisible = false;
                            Mof4.IsVisible = false;

                            if (data.Status_Ujian == "")
                            {
                                lblMobileNote1.Text = "Silahkan melakukan Pendaftaran di aplikasi Mobile Exam AAJI.";
                                lblMobileNote2.Text = "Pastikan nomor handphone yang didaftarkan di aplikasi Mobile Exam AAJI adalah nomor handphone peserta ujian yang AKTIF.";
                                lblMobileNote3.Text = "Setiap hari Jumat mohon cek status di aplikasi Mobile Exam AAJI, sudah berubah menjadi : 'SIAP UNTUK UJIAN' ";
                                lblMobileNote4.Text = "Klik link berikut untuk daftar di aplikasi Mobile Exam AAJI : ";
                            }
                            else
                            {
                                lblMobileNote1.Text = "Segera lakukan ujian paling lambat hari Minggu tanggal dd/mm/yyyy agar Anda tidak dinyatakan ABSENT.";
                                lblMobileNote2.Text = "Durasi mengerjakan ujian adalah 1 Jam 45 Menit.";
                                lblMobileNote3.Text = "";
                                lblMobileNote4.Text = "Klik link berikut untuk mulai ujian : ";
                            }
                        }

                        if (data.Status_Ujian == "")
                        {
                            lblStatusUjian.Text = "Status Ujian : -";
                        }
                        else
                        {
                            lblStatusUjian.Text = "Status Ujian : " + data.Status_Ujian;
                        }

                        Cancel1.IsVisible = false;
                    }
                    else if (data.Status_Daftar == 4)
                    {
                        // Status 4 here shows the pickers, the refresh and submit buttons and the
                        // Baf rows; they are filled after the status line and notes are set.
                        status = "Status Pendaftaran : Konfirmasi";
                        lblCatatan.IsVisible = false;
                        lblTglUjianAlternatif.IsVisible = true;
                        cboTglUjian.IsVisible = true;
                        lblKotaUjian.IsVisible = true;
                        cboKotaUjian.IsVisible = true;
                        lblLokasiUjian.IsVisible = true;
                        cboLokasiUjian.IsVisible = true;
                        btnRefresh.IsVisible = true;
                        btnSubmit.IsVisible = true;
                        Saf1.IsVisible = true;
                        Saf2.IsVisible = true;
                        Saf5.IsVisible = true;
                        lblTglUjianTetap.IsVisible = false;
                        lblKota.IsVisible = false;
                        lblLokasi.IsVisible = false;
                        btnSubmitDw.IsVisible = false;

                        if (data.Status_Ujian == "")
                        {
                            lblStatusUjian.Text = "Status Ujian : -";
                        }
                        else
                        {
                            lblStatusUjian.Text = "Status Ujian : " + data.Status_Ujian;
                        }

                        Cancel1.IsVisible = false;

                        Baf1.IsVisible = true;
                        Baf2.IsVisible = true;
                        Baf3.IsVisible = true;
                        Baf4.IsVisible = true;
                        Saf12.IsVisible = true;

                        Taf1.IsVisible = false;
                        Taf2.IsVisible = false;
                        Taf3.IsVisible = false;
                        Taf4.IsVisible = false;
                    }
                    else if (data.Status_Daftar == 5)
                    {
                        // Status 5 here is read-only and labelled FAIL / ABSENT, with the
                        // requested date shown when it is present and does not start with a comma.
                        if (data.Status_Ujian == "ABSENT" || data.Status_Ujian == "FAIL / ABSENT" || data.Status_Ujian == "FAIL")
                        {
                            status = "Status Pendaftaran : FAIL / ABSENT";
                        }
                        else
                        {
                            status = "Status Pendaftaran : FAIL / ABSENT";
                        }

                        lblCatatan.IsVisible = true;
                        lblTglUjianAlternatif.IsVisible = false;
                        cboTglUjian.IsVisible = false;
                        lblKotaUjian.IsVisible = false;
                        cboKotaUjian.IsVisible = false;
                        lblLokasiUjian.IsVisible = false;
                        cboLokasiUjian.IsVisible = false;
                        btnRefresh.IsVisible = false;
                        btnSubmit.IsVisible = false;
                        Saf1.IsVisible = true;
                        Saf2.IsVisible = false;
                        Saf5.IsVisible = false;

                        if (!String.IsNullOrEmpty(data.Tgl_Ujian_Request))
                        { 
                            if (data.Tgl_Ujian_Request.Substring(0, 1) != ",")
                            {
                                lblTglUjianTetap.IsVisible = true;
                                lblTglUjianTetap.Text = "Tanggal Ujian yang dipilih : " + data.Tgl_Ujian_Request;
                            }
                            else
                            {
                                lblTglUjianTetap.IsVisible = false;
                            }
                        }
                        else
                        {
                            lblTglUjianTetap.IsVisible = false;
                        }

                        lblKota.IsVisible = false;
                        lblLokasi.IsVisible = false;
                        btnSubmitDw.IsVisible = false;

                        if (data.Status_Ujian == "")
                        {
                            lblStatusUjian.Text = "Status Ujian : -";
                        }
                        else
                        {
                            lblStatusUjian.Text = "Status Ujian : " + data.Status_Ujian;
                        }

                        Cancel1.IsVisible = false;

                        Taf1.IsVisible = false;
                        Taf2.IsVisible = false;
                        Taf3.IsVisible = false;
                        Taf4.IsVisible = false;

                        Baf1.IsVisible = false;
                        Baf2.IsVisible = false;
                        Baf3.IsVisible = false;
                        Baf4.IsVisible = false;
                        Saf12.IsVisible = false;

                        if (data.METODEUJIAN == "MOBILE")
                        {
                            Taf1.IsVisible = false;
                            Taf2.IsVisible = false;
                            Taf3.IsVisible = false;
                            Taf4.IsVisible = false;

                            Jaf1.IsVisible = false;
                            Jaf2.IsVisible = false;
                            Jaf3.IsVisible = false;
                            Jaf4.IsVisible = false;

                            Mof1.IsVisible = false;
                            Mof2.IsVisible = false;
                            Mof3.IsVisible = false;
                            Mof4.IsVisible = false;

                            if (data.Status_Ujian == "ABSENT" || data.Status_Ujian == "FAIL / ABSENT" || data.Status_Ujian == "FAIL")
                            {
                                lblMobileNote1.Text = "Anda sudah terdaftar di Sentosa Jiwa Insurance, namun status ujian lisensi Anda Fail / Absent. " +
                                "Untuk pendaftaran ujian ulang AAJI mohon dapat melakukan pembayaran biaya ujian ulang ke rekening Virtual Account BCA xxx.";
                                lblMobileNote2.Text = "Nomor rekening Virtual Account BCA akan muncul 1 hari kerja setelah submit.";
                                lblMobileNote3.Text = "";
                                lblMobileNote4.Text = "";
                            }
                            else
                            {
                                lblMobileNote1.Text = "Mohon menunggu 3 hari kerja sejak status SUBMIT untuk berubah menjadi status APPROVE.";
                                lblMobileNote2.Text = "Jika status APPROVE, akan ada link untuk mendownload aplikasi Mobile Exam AAJI untuk melakukan Pendaftaran ujian.";
                                lblMobileNote3.Text = "";
                                lblMobileNote4.Text = "";
                            }
                        }
                        else
                        {
                            Taf1.IsVisible = false;
                            Taf2.IsVisible = false;
                            Taf3.IsVisible = false;
                            Taf4.IsVisible = false;

                            Jaf1.IsVisible = false;
                            Jaf2.IsVisible = false;
                            Jaf3.IsVisible = false;
                            Jaf4.IsVisible = false;

                            Mof1.IsVisible = false;
                            Mof2.IsVisible = false;
                            Mof3.IsVisible = false;
                            Mof4.IsVisible = false;

                            if (data.Status_Ujian == "ABSENT" || data.Status_Ujian == "FAIL / ABSENT" || data.Status_Ujian == "FAIL")
                            {
                                lblMobileNote1.Text = "Anda sudah terdaftar di Sentosa Jiwa Insurance, namun status ujian lisensi Anda Fail / Absent. " +
                                "Untuk pendaftaran ujian ulang AAJI mohon dapat melakukan pembayaran biaya ujian ulang ke rekening Virtual Account BCA xxx.";
                                lblMobileNote2.Text = "Nomor rekening Virtual Account BCA akan muncul 1 hari kerja setelah submit.";
                                lblMobileNote3.Text = "";
                                lblMobileNote4.Text = "";
                            }
                            else
                            {
                                lblMobileNote1.Text = "Mohon menunggu 3 hari kerja sejak status SUBMIT untuk berubah menjadi status APPROVE.";
                                lblMobileNote2.Text = "Jika status APPROVE, akan ada link untuk mendownload aplikasi Mobile Exam AAJI untuk melakukan Pendaftaran ujian.";
                                lblMobileNote3.Text = "";
                                lblMobileNote4.Text = "";
                            }
                        }
                    }
                    else
                    {
                        // The fallback for unknown codes shows the pickers, but as in the first
                        // pass only status 4 fills them, and cboTglUjian is hidden afterwards.
                        status = "Status Pendaftaran : FAIL / ABSENT";
                        lblCatatan.IsVisible = true;
                        lblTglUjianAlternatif.IsVisible = true;
                        cboTglUjian.IsVisible = true;
                        lblKotaUjian.IsVisible = true;
                        cboKotaUjian.IsVisible = true;
                        lblLokasiUjian.IsVisible = true;
                        cboLokasiUjian.IsVisible = true;
                        btnRefresh.IsVisible = true;
                        btnSubmit.IsVisible = true;
                        Saf1.IsVisible = true;
                        Saf2.IsVisible = true;
                        Saf5.IsVisible = true;
                        lblTglUjianTetap.IsVisible = false;
                        lblKota.IsVisible = false;
                        lblLokasi.IsVisible = false;
                        btnSubmitDw.IsVisible = false;

                        if (data.Status_Ujian == "")
                        {
                            lblStatusUjian.Text = "Status Ujian : -";
                        }
                        else
                        {
                            lblStatusUjian.Text = "Status Ujian : " + data.Status_Ujian;
                        }

                        Cancel1.IsVisible = false;
                    }

                    lblStatus.Text = status;

                    cat_admin = data.Catatan_Admin;
                    cat_agen = data.Catatan_Calon_Agen;

                    if (data.Catatan_Admin != "" && data.Catatan_Admin != "/")
                    {
                        lblCatatan.Text = data.Catatan_Admin;
                    }

                    // Status 4 in the second pass fills the three pickers in the same order as in
                    // the first pass: city, then location, then date.
                    if (data.Status_Daftar == 4)
                    {
                        // Here the parts of Kota_Ujian are stored as tanggal, metode_ujian and
                        // lokasi_ujian: tanggal holds the city, metode_ujian the location and
                        // lokasi_ujian the method. The requests below use them in those roles. In
                        // the comma branch the method comes from the third part of the text.
                        string tanggal;
                        string metode_ujian;
                        string lokasi_ujian;

                        string[] chk = data.Kota_Ujian.Split(',');

                        if (chk.GetUpperBound(0) != 0)
                        {
                            tanggal = chk[0];
                            metode_ujian = chk[1].Substring(1, chk[1].Length - 1);
                            lokasi_ujian = chk[2].Substring(1, chk[2].Length - 1);
                        }
                        else
                        {
                            tanggal = data.Kota_Ujian;
                            metode_ujian = data.Lokasi_Ujian;
                            lokasi_ujian = data.METODEUJIAN;
                        }

                        // metode_awal receives lokasi_ujian, which holds the method here, so the
                        // city change handler queries with the same method.
                        this.metode_awal = lokasi_ujian;

                        DateTime dt = DateTime.Now;
                        string tgl = dt.ToString("yyyy-MM-dd");

                        // key3 is the preselected city key, key3_1_choose the running entry key
                        // starting at 1, and key3_1 the key of the Others entry. The roles match
                        // the first pass under different names.
                        int key3 = 0;
                        int key3_1_choose = 1;
                        int key3_1 = 0;

                        cboKotaUjian.ItemSource.Clear();
                        cboKotaUjian.ItemSource.Add(0, "Pilih");

                        HttpRequest Daf3 = new HttpRequest();

                        var kd_content3 = await Daf3.RequestJSONObject(HttpRequest.RESTServices.Agen,
                            HttpRequest.METHOD.GET,
                            "kotaujian",
                            string.Format("Token={0}&metodeujian={1}", App.CurrentUser.TOKEN, lokasi_ujian, ""),
                            typeof(List<ModelLokasiUjian>));

                        List<ModelLokasiUjian> data3 = kd_content3 as List<ModelLokasiUjian>;

                        if (data3 != null)
                        {
                            if (data3.Count > 0)
                            {
                                foreach (ModelLokasiUjian list3 in data3)
                                {
                                    if (list3.STATUS != 2)
                                    {
                                        // As in the first pass, STATUS 2 items take an empty
                                        // entry, so each key stays equal to the item's position in
                                        // the reply.
                                        cboKotaUjian.ItemSource.Add(key3_1_choose, list3.KOTAUJIAN);

                                        if (list3.KOTAUJIAN == tanggal)
                                        {
                                            key3 = key3_1_choose;
                                        }

                                        if (list3.KOTAUJIAN == "Others")
                                        {
                                            key3_1 = key3_1_choose;
                                        }
                                    }
                                    else
                                    {
                                        cboKotaUjian.ItemSource.Add(key3_1_choose, "");
                                    }

                                    key3_1_choose = key3_1_choose + 1;
                                }
                            }
                        }

                        if (key3_1 != 0)
                        {
                            cboKotaUjian.ItemSource.Remove(key3_1);
                        }

                        cboKotaUjian.SelectedIndex = key3;
                        cboKotaUjian.ValueChanged += CboKotaUjian_ValueChanged;

                        // key2_remove counts the location keys from 1, and key2 holds the key to
                        // preselect, which is 0 when Lokasi_Ujian is not found.
                        int key2_remove = 1;
                        int key2 = 0;

                        cboLokasiUjian.ItemSource.Clear();
                        cboLokasiUjian.ItemSource.Add(0, "Pilih");

                        HttpRequest Daf1 = new HttpRequest();

                        var kd_content1 = await Daf1.RequestJSONObject(HttpRequest.RESTServices.Agen,
                            HttpRequest.METHOD.GET,
                            "lokasiujian",
                            string.Format("Token={0}&kotaujian={1}&metodeujian={2}", App.CurrentUser.TOKEN, cboKotaUjian.SelectedText, lokasi_ujian),
                            typeof(List<ModelLokasiUjian>));

                        List<ModelLokasiUjian> data1 = kd_content1 as List<ModelLokasiUjian>;

                        if (data1 != null)
                        {
                            if (data1.Count > 0)
                            {
                                foreach (ModelLokasiUjian list1 in data1)
                                {
                                    if (list1.STATUS != 2)
                                    {
                                        cboLokasiUjian.ItemSource.Add(key2_remove, list1.LOKASIUJIAN + ", " + list1.JENISUJIAN);

                                        if (list1.LOKASIUJIAN == data.Lokasi_Ujian)
                                        {
                                            key2 = key2_remove;
                                        }
                                    }
                                    else
                                    {
                                        cboLokasiUjian.ItemSource.Add(key2_remove, "");
                                    }

                                    key2_remove = key2_remove + 1;
                                }
                            }
                        }

                        cboLokasiUjian.SelectedIndex = key2;
                        cboLokasiUjian.ValueChanged += CboLokasiUjian_ValueChanged;

                        int key2_choose = 1;

                        cboTglUjian.ItemSource.Clear();
                        cboTglUjian.ItemSource.Add(0, "Pilih");

                        HttpRequest Daf7 = new HttpRequest();

                        // The date request sends tanggal as the city and metode_ujian as the
                        // location, matching what those variables hold in this pass.
                        HttpContent d_content7 = new FormUrlEncodedContent(new[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("kotaujian", tanggal),
                        new KeyValuePair<string, string>("lokasiujian", metode_ujian),
                        new KeyValuePair<string, string>("tanggal", tgl)
                    });

                        var kd_content7 = await Daf7.RequestJSONObject(HttpRequest.RESTServices.Agen,
                            "jadwalujian",
                            d_content7,
                            typeof(ModelTanggalUjian));

                        ModelTanggalUjian data7 = kd_content7 as ModelTanggalUjian;

                        if (data7 != null)
                        {
                            if (data7.STATUS == 1)
                            {
                                if (data7.Jadwal.Count > 0)
                                {
                                    foreach (ModelJadwal list7 in data7.Jadwal)
                                    {
                                        cboTglUjian.ItemSource.Add(key2_choose, list7.HARIUJIAN + ", " + list7.TGLUJIAN.ToString("dd/MM/yyyy"));
                                        key2_choose = key2_choose + 1;
                                    }
                                }
                                else
                                {
                                    cboTglUjian.ItemSource.Add(1, "Tanggal belum tersedia silahkan tunggu update berikutnya");
                                }
                            }
                        }

                        cboTglUjian.SelectedIndex = 0;
                    }
                    else
                    {
                        cboTglUjian.IsVisible = false;
                    }
                }
                else
                {
                    // No record arrived after both tries: the status line shows the initial
                    // registration text and the main pickers, buttons and labels are hidden.
                    string status = "Status : Registrasi Data atau Input Data";
                    lblCatatan.IsVisible = false;
                    lblTglUjianAlternatif.IsVisible = false;
                    cboTglUjian.IsVisible = false;
                    lblKotaUjian.IsVisible = false;
                    cboKotaUjian.IsVisible = false;
                    lblLokasiUjian.IsVisible = false;
                    cboLokasiUjian.IsVisible = false;
                    btnRefresh.IsVisible = false;
                    btnSubmit.IsVisible = false;
                    Saf1.IsVisible = false;
                    Saf2.IsVisible = false;
                    Saf5.IsVisible = false;
                    lblTglUjianTetap.IsVisible = false;
                    lblKota.IsVisible = false;
                    lblLokasi.IsVisible = false;
                    btnSubmitDw.IsVisible = false;

                    lblStatus.Text = status;
                }
            }

            // Both passes end here, so the wait dialog opened at the start is closed once loading
            // completes.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Runs when the location picker changes and rebuilds the date picker for the selected city
        /// and location. Unlike BtnRefresh_Clicked, an empty schedule adds no not-yet-available
        /// entry, so only the placeholder remains.
        /// </summary>
        private async void CboLokasiUjian_ValueChanged(object sender, EventArgs e)
        {
            DateTime dt = DateTime.Now;
            string tanggal = dt.ToString("yyyy-MM-dd");

            string kota_ujian;
            string lokasi_ujian;

            // As in the refresh handler, a null selection is turned into an empty string before
            // the tests.
            var chk_lokasi = cboLokasiUjian.SelectedText == null ? "" : cboLokasiUjian.SelectedText;
            if (chk_lokasi == "" || string.IsNullOrEmpty(chk_lokasi))
            {
                lokasi_ujian = "";
            }
            else
            {
                // The test order differs from BtnRefresh_Clicked, but the outcomes are the same:
                // empty, the placeholder, or the text before the first comma.
                if (chk_lokasi != "Pilih")
                {
                    string[] chk = cboLokasiUjian.SelectedText.Split(',');
                    lokasi_ujian = chk[0];
                    string metode_ujian = chk[1].Substring(1, chk[1].Length - 1);
                }
                else
                {
                    lokasi_ujian = "Pilih";
                }
            }

            int key4 = 1;

            cboTglUjian.ItemSource.Clear();
            cboTglUjian.ItemSource.Add(0, "Pilih");
            // With the placeholder selected, no request is made and the list keeps only "Pilih",
            // so a date can be picked only after a real location is chosen.
            if (lokasi_ujian != "Pilih")
            {
                HttpRequest Daf7 = new HttpRequest();

                // The city is taken from the city picker's current text, so a change of city must
                // be followed by a new location choice before the dates match it.
                HttpContent d_content7 = new FormUrlEncodedContent(new[] {
                    new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                    new KeyValuePair<string, string>("kotaujian", cboKotaUjian.SelectedText),
                    new KeyValuePair<string, string>("lokasiujian", lokasi_ujian),
                    new KeyValuePair<string, string>("tanggal",tanggal)
                });

                var kd_content7 = await Daf7.RequestJSONObject(HttpRequest.RESTServices.Agen,
                    "jadwalujian",
                    d_content7,
                    typeof(ModelTanggalUjian));

                ModelTanggalUjian data7 = kd_content7 as ModelTanggalUjian;

                if (data7 != null)
                {
                    if (data7.STATUS == 1)
                    {
                        if (data7.Jadwal.Count > 0)
                        {
                            foreach (ModelJadwal list7 in data7.Jadwal)
                            {
                                cboTglUjian.ItemSource.Add(key4, list7.HARIUJIAN + ", " + list7.TGLUJIAN.ToString("dd/MM/yyyy"));
                                key4 = key4 + 1;
                            }
                        }
                    }
                }
            }

            cboTglUjian.SelectedIndex = 0;
        }

        /// <summary>
        /// Runs when the city picker changes. Choosing Others shows the free-text city field and
        /// its hint; any choice reloads the location list from lokasiujian using metode_awal, which
        /// caridata sets for status 4 before this handler is attached.
        /// </summary>
        private async void CboKotaUjian_ValueChanged(object sender, EventArgs e)
        {
            if (cboKotaUjian.SelectedText == "Others")
            {
                txtKotaUjianRef.IsVisible = true;
                lblKotaUjianRefKet1.IsVisible = true;
            }
            else
            {
                txtKotaUjianRef.IsVisible = false;
                lblKotaUjianRefKet1.IsVisible = false;
            }

            // Location keys start at 1 after the placeholder, and STATUS 2 items get empty
            // entries, as in caridata.
            int key5 = 1;

            cboLokasiUjian.ItemSource.Clear();
            cboLokasiUjian.ItemSource.Add(0, "Pilih");

            HttpRequest Draf2 = new HttpRequest();

            var kd_draf2 = await Draf2.RequestJSONObject(HttpRequest.RESTServices.Agen,
                HttpRequest.METHOD.GET,
                "lokasiujian",
                string.Format("Token={0}&kotaujian={1}&metodeujian={2}", App.CurrentUser.TOKEN, cboKotaUjian.SelectedText, metode_awal),
                typeof(List<ModelLokasiUjian>));

            List<ModelLokasiUjian> drf1 = kd_draf2 as List<ModelLokasiUjian>;

            if (drf1 != null)
            {
                if (drf1.Count > 0)
                {
                    foreach (ModelLokasiUjian listrf1 in drf1)
                    {
                        if (listrf1.STATUS != 2)
                        {
                            cboLokasiUjian.ItemSource.Add(key5, listrf1.LOKASIUJIAN + ", " + listrf1.JENISUJIAN);
                        }
                        else
                        {
                            cboLokasiUjian.ItemSource.Add(key5, "");
                        }

                        key5 = key5 + 1;
                    }
                }
            }

            // Unlike caridata, this handler preselects no location; the location picker goes back
            // to the placeholder.
            cboLokasiUjian.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns 1 when the form may be submitted and 0 after showing an alert. With Others as
        /// the city, only the typed city name is required and the date is not checked; otherwise
        /// the date must be neither the placeholder nor the no-schedule entry.
        /// </summary>
        public async System.Threading.Tasks.Task<int> validasi()
        {
            var ret = 1;

            if (cboKotaUjian.SelectedText == "Others")
            {
                if (string.IsNullOrEmpty(txtKotaUjianRef.Text))
                {
                    ret = 0;
                    await DisplayAlert("Pendaftaran AAJI", "Nama kota belum diisi.", "Ok");
                }
            }
            else
            {
                if (cboTglUjian.SelectedText == "Pilih" || cboTglUjian.SelectedText == "Tanggal belum tersedia silahkan tunggu update berikutnya")
                {
                    ret = 0;
                    await DisplayAlert("Pendaftaran AAJI", "Tanggal ujian belum diisi.", "Ok");
                }
            }

            return ret;
        }

        /// <summary>
        /// Day name and date sent with the submission. Both are reset at the start of each submit
        /// and then filled by the branch that matches the record's status.
        /// </summary>
        public string hari_ujian;
        public string tgl_ujian_fix;

        /// <summary>
        /// Exam method saved by caridata for status 4 and read when the city changes. It stays null
        /// until caridata has filled the pickers.
        /// </summary>
        public string metode_awal;

        /// <summary>
        /// Validates the pickers, fetches the record again, checks the age, builds the registration
        /// form from the record plus the chosen exam details and posts it to RegAAJI. The wait
        /// dialog is shown at the start and hidden at the end.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            hari_ujian = "";
            tgl_ujian_fix = "";

            // Validation runs before any request, so a missing date or city name stops the submit
            // without contacting the server.
            var ret = await validasi();

            if (ret == 1)
            {
                HttpRequest reqMerchant = new HttpRequest();
                // The record is fetched again rather than reused from caridata, so the personal,
                // bank and document fields posted below are the server's current copy.
                var responseDraft = await reqMerchant.RequestJSONObject(HttpRequest.RESTServices.Agen,
                HttpRequest.METHOD.GET,
                "DataDraftRefAAJI",
                string.Format("idmember={0}", App.CurrentUser.USERID, ""),
                typeof(MST_DAFTAR_AAJI));

                MST_DAFTAR_AAJI dataDraft = responseDraft as MST_DAFTAR_AAJI;

                if (dataDraft != null)
                {
                    int tahunSekarang = DateTime.Now.Date.Year;

                    // Only calendar years are compared: a year difference of 16 is rejected and 17
                    // passes, whatever the birth month and day.
                    if (tahunSekarang - dataDraft.Tanggal_Lahir.Date.Year < 17)
                    {
                        ret = 0;
                        await DisplayAlert("Pendaftaran AAJI", "Usia Pendaftaran AAJI harus minimal 17 tahun", "Ok");
                    }

                    if (ret == 1)
                    {
                        string kota_ujian;
                        string lokasi_ujian;
                        string metode_ujian;

                        // Status 1 takes the exam details from the stored record: the location
                        // from Lokasi_Ujian, and the city and method from the first and third
                        // comma parts of Kota_Ujian, which must therefore have at least three
                        // parts.
                        if (dataDraft.Status_Daftar == 1)
                        {
                            lokasi_ujian = dataDraft.Lokasi_Ujian;

                            string[] chk36 = dataDraft.Kota_Ujian.Split(',');
                            kota_ujian = chk36[0];
                            metode_ujian = chk36[2].Substring(1, chk36[2].Length - 1);

                            if (string.IsNullOrEmpty(dataDraft.Tgl_Ujian_Request))
                            {
                                hari_ujian = "";
                                string tanggal_ujian = "";
                                tgl_ujian_fix = "";
                            }
                            else
                            {
                                if (dataDraft.Tgl_Ujian_Request == "")
                                {
                                    hari_ujian = "";
                                    string tanggal_ujian = "";
                                    tgl_ujian_fix = "";
                                }
                                else
                                {
                                    // A stored request date in the form "DAY, DATE" is split into
                                    // the day name and the date after the leading space. The date
                                    // is sent as stored, with no reformatting.
                                    string[] chk15 = dataDraft.Tgl_Ujian_Request.Split(',');
                                    hari_ujian = chk15[0];
                                    string tanggal_ujian = chk15[1].Substring(1, chk15[1].Length - 1);
                                    tgl_ujian_fix = tanggal_ujian;
                                }
                            }
                        }
                        else if (dataDraft.Status_Daftar == 4)
                        {
                            // Status 4 takes everything from the pickers. The date text "DAY,
                            // dd/MM/yyyy" is split at the comma and the dd/MM/yyyy part is
                            // rearranged to yyyy-MM-dd by position: characters 6–9 give the year,
                            // 3–4 the month and 0–1 the day.
                            kota_ujian = cboKotaUjian.SelectedText;

                            string[] chk = cboLokasiUjian.SelectedText.Split(',');
                            lokasi_ujian = chk[0];
                            metode_ujian = chk[1].Substring(1, chk[1].Length - 1);

                            string[] chk15 = cboTglUjian.SelectedText.Split(',');
                            hari_ujian = chk15[0];
                            string tanggal_ujian = chk15[1].Substring(1, chk15[1].Length - 1);
                            tgl_ujian_fix = tanggal_ujian.Substring(6, 4) + "-" + tanggal_ujian.Substring(3, 2) + "-" + tanggal_ujian.Substring(0, 2);

                            kota_ujian = cboKotaUjian.SelectedText;

                            chk = cboLokasiUjian.SelectedText.Split(',');
                            lokasi_ujian = chk[0];
                            metode_ujian = chk[1].Substring(1, chk[1].Length - 1);
                        }
                        else
                        {
                            // Other statuses take the city and location from the pickers and leave
                            // the day and date empty, as they were reset at the start.
                            kota_ujian = cboKotaUjian.SelectedText;

                            string[] chk = cboLokasiUjian.SelectedText.Split(',');
                            lokasi_ujian = chk[0];
                            metode_ujian = chk[1].Substring(1, chk[1].Length - 1);
                        }

                        // When Others is selected, the typed city replaces the picker text,
                        // whatever the status.
                        if (cboKotaUjian.SelectedText == "Others")
                        {
                            kota_ujian = txtKotaUjianRef.Text;
                        }

                        string ktp_url = dataDraft.KTP_URL;
                        string foto_url = dataDraft.Foto_URL;
                        string akte_url = dataDraft.AktaIjazah_URL;
                        string kk_url = dataDraft.KK_URL;
                        string dokumen_url = dataDraft.Dokumen_URL;
                        string spk_url = dataDraft.SPK_URL;

                        // A null or empty SPK path is sent as "/" so the field is never blank.
                        if (string.IsNullOrEmpty(spk_url))
                        {
                            spk_url = "/";
                        }

                        // The birth date and today's input date are both formatted as yyyy-MM-dd
                        // for the form.
                        string tgl_lahir = dataDraft.Tanggal_Lahir.ToString("yyyy-MM-dd");

                        DateTime dt = DateTime.Now;
                        string tgl_input = dt.ToString("yyyy-MM-dd");

                        string nama = dataDraft.Nama;

                        // The form combines the record's personal, bank and document data with the
                        // chosen exam city, date, day and location. JENISUJIAN carries the method
                        // parsed above, while METODEUJIAN and METODEUJIANID carry the record's own
                        // method fields.
                        List<KeyValuePair<string, string>> valList = new List<KeyValuePair<string, string>>() {
                            new KeyValuePair<string, string>("TOKEN",App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IDMEMBER",App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("NAMA",nama),
                            new KeyValuePair<string, string>("ALAMAT",dataDraft.Alamat),
                            new KeyValuePair<string, string>("KOTA", dataDraft.Kota),
                            new KeyValuePair<string, string>("NOHP",dataDraft.HP),
                            new KeyValuePair<string, string>("EMAIL",dataDraft.Email),
                            new KeyValuePair<string, string>("NOKTP",dataDraft.No_KTP),
                            new KeyValuePair<string, string>("TEMPATLAHIR",dataDraft.Tempat_Lahir),
                            new KeyValuePair<string, string>("TGLLAHIR",tgl_lahir),
                            new KeyValuePair<string, string>("JK",dataDraft.Jenis_Kelamin),
                            new KeyValuePair<string, string>("STATUSMENIKAH",dataDraft.Status_Kelamin),
                            new KeyValuePair<string, string>("AGAMA",dataDraft.Agama),
                            new KeyValuePair<string, string>("PENDIDIKAN",dataDraft.Pendidikan_Terakhir),
                            new KeyValuePair<string, string>("OFFICECITY",dataDraft.Kantor_CAR),
                            new KeyValuePair<string, string>("TGLINPUT", tgl_input),
                            new KeyValuePair<string, string>("KOTAUJIAN",kota_ujian),
                            new KeyValuePair<string, string>("JENISUJIAN",metode_ujian),
                            new KeyValuePair<string, string>("TGLUJIAN",tgl_ujian_fix),
                            new KeyValuePair<string, string>("HARIUJIAN",hari_ujian),
                            new KeyValuePair<string, string>("LOKASIUJIAN",lokasi_ujian),
                            new KeyValuePair<string, string>("PATHFOTO",foto_url),
                            new KeyValuePair<string, string>("PATHFOTOAKTEIJAZAH",akte_url),
                            new KeyValuePair<string, string>("PATHFOTODOKLAIN",dokumen_url),
                            new KeyValuePair<string, string>("PATHFOTOKK",kk_url),
                            new KeyValuePair<string, string>("PATHFOTOKTP",ktp_url),
                            new KeyValuePair<string, string>("CATATANADMIN",cat_admin),
                            new KeyValuePair<string, string>("CATATANAGEN",cat_agen),
                            new KeyValuePair<string, string>("PATHSPK",spk_url),
                            new KeyValuePair<string, string>("BANK",dataDraft.BANK),
                            new KeyValuePair<string, string>("NAMABANK",dataDraft.NAMABANK),
                            new KeyValuePair<string, string>("NOREK",dataDraft.NOREK),
                            new KeyValuePair<string, string>("NAMAREK",dataDraft.NAMAREK),
                            new KeyValuePair<string, string>("NONPWP",dataDraft.NONPWP),
                            new KeyValuePair<string, string>("NAMANPWP",dataDraft.NAMANPWP),
                            new KeyValuePair<string, string>("PTKP",dataDraft.PTKP),
                            new KeyValuePair<string, string>("PATHFOTOBUKUTABUNGAN",dataDraft.Tabungan_URL),
                            new KeyValuePair<string, string>("PATHFOTONPWP",dataDraft.NPWP_URL),
                            new KeyValuePair<string, string>("PATHFOTOSPP",dataDraft.SuratKeteranganPajak_URL),
                            new KeyValuePair<string, string>("METODEUJIAN",dataDraft.METODEUJIAN),
                            new KeyValuePair<string, string>("METODEUJIANID",dataDraft.METODEUJIANID.ToString())
                        };

                        var valContent = new FormUrlEncodedContent(valList);

                        HttpRequest Daf = new HttpRequest();

                        // Posted with the form-content overload. The reply is read as a string,
                        // and the as cast below turns any other result into null.
                        var content = await Daf.RequestJSONObject(HttpRequest.RESTServices.Agen,
                            "RegAAJI",
                            valContent,
                            typeof(string));

                        string success = content as string;

                        if (success != null)
                        {
                            // The reply is read as "CODE,MESSAGE". Code 1 shows the message and
                            // reloads the page state, code 2 shows it after a failure prefix, and
                            // any other code shows the message as it is.
                            string[] chkSuccess = success.Split(',');

                            if ((chkSuccess[0]) == "1")
                            {
                                await DisplayAlert("Pendaftaran Calon AAJI", chkSuccess[1], "Ok");
                                // caridata is started without being awaited, so the layout is
                                // rebuilt from the fresh record while this method goes on to its
                                // final step.
                                caridata();
                            }
                            else if ((chkSuccess[0]) == "2")
                            {
                                await DisplayAlert("Pendaftaran Calon AAJI", "Submit data pendaftaran Calon AAJI gagal, " + chkSuccess[1], "Ok");
                            }
                            else
                            {
                                await DisplayAlert("Pendaftaran Calon AAJI", chkSuccess[1], "Ok");
                            }

                        }
                        else
                        {
                            // A null reply, which includes a reply that is not a string, gets a
                            // generic try-again message.
                            await DisplayAlert("Pendaftaran Calon AAJI", "Submit data pendaftaran Calon AAJI gagal, silahkan coba kembali.", "Ok");
                        }
                    }
                }
            }

            // Runs on every path through the method, including a failed validation or a rejected
            // age, so the wait dialog opened at the start is always closed.
            App.PageHome.HideDialog();
        }
    }
}
