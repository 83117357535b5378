/*
 * Main page after login: it shows the user's ID, join date, policy numbers and licence lines,
 * shows or hides feature buttons by AKSES_USER and AAJI status, and opens each feature as a modal
 * NavigationPage. The constructor registers the page as App.PageHome, starts badge and inbox
 * requests and calls RefreshPage. Each OnAppearing checks the app version, reloads a queue of
 * HTML/image popups, checks e-policies and badges, rebuilds App.MASTER_DATA from the local
 * TableMaster table, waiting until it has rows, and starts a 3-second banner timer. OnAppearing
 * shows popup 0 and each close in OnCancelButtonClicked moves key_akhir to the next one. The
 * drawer menus open profile pages, password change and logout, which waits for the background
 * service to stop before wiping local tables and returning to LogIn.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using LorveBex.Utils;
using System.Linq;
using LorveBex.Utils.Tables;
using ScnViewGestures.Plugin.Forms;
using EAF.Utils;
using System.Reflection;
using LorveBex.Models;
using ImageCircle.Forms.Plugin.Abstractions;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace LorveBex.Views
{	
	public partial class Home : ContentPage
	{
        public static string VERSION
        {
            get
            {
                AssemblyName assembly = new AssemblyName(typeof(Home).GetTypeInfo().Assembly.FullName);
                return assembly.Version.ToString();
            }
        }
        /// <summary>
        /// Guards for the sub-menu pages: a page opens only when its counter is 0, and each later
        /// selection only raises the counter. OnAppearing sets all four back to 0, so each page can
        /// be opened once per appearance of Home.
        /// </summary>
        public int jml_kartunama;
        public int jml_profil;
        public int jml_sertifikat;
        public int jml_spk;
        /// <summary>
        /// Next free popup slot while OnAppearing copies a response in; after the loop it equals
        /// the number of popups.
        /// </summary>
        public int key;
        /// <summary>
        /// Popups fill these arrays from slot "key" upward. OnAppearing clears them and resets key
        /// for each response, so more than 500 entries in one response throw
        /// IndexOutOfRangeException.
        /// </summary>
        public string[] teks = new string[500];
        public string[] url_img = new string[500];
        /// <summary>
        /// Number of popups in the latest non-null response.
        /// </summary>
        public int jml_popup;
        /// <summary>
        /// Index of the popup currently shown; OnAppearing sets it to 0 when it opens the first
        /// popup.
        /// </summary>
        public int key_akhir;
        /// <summary>
        /// The banner's current tap recognizer, kept so the next OnAppearing can remove it before
        /// adding its own.
        /// </summary>
        private TapGestureRecognizer bannerTap;
        /// <summary>
        /// Generation number for the banner timer; each OnAppearing raises it, and a timer stops
        /// once its captured number is no longer the current one.
        /// </summary>
        private int bannerTimerId;

        /// <summary>
        /// Compares VERSION with App.VERSION_WELLARIO, which OnAppearing fills from the server. A
        /// blank server value skips the check; any other difference, in either direction, shows an
        /// alert and then opens the app's store page.
        /// </summary>
        public static async void ValidateVersion()
        {
            if (!string.IsNullOrWhiteSpace(App.VERSION_WELLARIO) &&  App.VERSION_WELLARIO != VERSION)
            {
                await App.PageHome.DisplayAlert("3i Wellario", "Aplikasi anda harus diperbaharui.", "Ya");
                Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=id.co.m3imobiss.pub"));
            }
        }

        /// <summary>
        /// Asks the "Cekepolis" endpoint with Type=polis. A reply of "true" or "True" announces the
        /// e-policy and pushes the FormCarouselEPolis carousel modally over App.PageHome; any other
        /// reply, null included, does nothing. The third format argument has no placeholder and is
        /// ignored.
        /// </summary>
        public static async void CheckEpolis()
        {
            HttpRequest http = new HttpRequest();

            string cekEpolis = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "Cekepolis",
                String.Format("Token={0}&Type={1}", App.CurrentUser.TOKEN, "polis",""),
                typeof(string)
            ) as string;

            if(cekEpolis == "true" || cekEpolis == "True")
            {
                await App.PageHome.DisplayAlert("3i Wellario", "Epolis sudah tersedia, silahkan Bapak/Ibu mempelajari dan menyetujui epolis.", "Ok");
                var page = new NavigationPage(new FormCarouselEPolis())
                {
                    Title = "EPolis",
                    BarTextColor = Color.White
                };
                await App.PageHome.Navigation.PushModalAsync(page, true);
            }
        }

        /// <summary>
        /// Shows the NOTIF text of the "notifaaji" reply when its STATUS is the string "True".
        /// </summary>
        public static async void NotificationScreen()
        {
            HttpRequest http = new HttpRequest();

            var notif = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "notifaaji",
                String.Format("Token={0}", App.CurrentUser.TOKEN),
                typeof(PopUpNotif)
            ) as PopUpNotif;

            if (notif.STATUS == "True")
            {
                await App.PageHome.DisplayAlert("3i Wellario", notif.NOTIF.ToString(),"Tutup");
            }
        }

        /// <summary>
        /// Only shows the popup overlay; the caller must load imgPopup and viewKontent first.
        /// </summary>
        public async void bannerAdv()
        {
            overlay.IsVisible = true;
        }

        /// <summary>
        /// Reopens the overlay with whichever popup is currently loaded.
        /// </summary>
        protected void OnButtonClicked(object sender, EventArgs args)
        {
            overlay.IsVisible = true;
        }

        /// <summary>
        /// Hides the overlay and, while more popups remain, loads index key_akhir + 1 and reopens
        /// the overlay. With jml_popup 3 and key_akhir 0, the first close shows popup 1, the second
        /// shows popup 2, and the third only hides the overlay because key_akhir 2 is not below 2.
        /// With one popup or none the close only hides it.
        /// </summary>
        protected async void OnCancelButtonClicked(object sender, EventArgs args)
        {
            overlay.IsVisible = false;
            if (jml_popup > 1)
            {
                if (key_akhir < jml_popup - 1)
                {
                    System.IO.Stream imageData = null;
                    // A null slot means this popup has no image, so the image view is hidden.
                    if (url_img[key_akhir + 1] != null)
                    {
                        imageData = await GetStreamFromUrl(url_img[key_akhir + 1]);
                        imgPopup.Source = ImageSource.FromStream(() => imageData);
                        imgPopup.IsVisible = true;
                    }
                    else
                    {
                        imgPopup.IsVisible = false;
                    }

                    var htmlSource = new HtmlWebViewSource();
                    // Both the null check and ?? turn a missing text into an empty page.
                    if (teks[key_akhir + 1] != null)
                    {
                        htmlSource.Html = teks[key_akhir + 1] ?? "";
                    }
                    else
                    {
                        htmlSource.Html = "";
                    }

                    viewKontent.Source = htmlSource;

                    // The overlay reopens only if the next slot has an image or text; key_akhir
                    // advances either way.
                    if (url_img[key_akhir + 1] != null || teks[key_akhir + 1] != null)
                    {
                        bannerAdv();
                        App.iklan_show = 1;
                    }
                    // Advances the queue so the next close looks one slot further.
                    key_akhir = key_akhir + 1;
                }
            }
        }

        /// <summary>
        /// Only shows a fixed alert; it does not touch the overlay or the queue.
        /// </summary>
        private async void CloseAdv_Clicked(object sender, EventArgs e)
        {
            await App.PageHome.DisplayAlert("3i Wellario", "test", "Tutup");
        }

        /// <summary>
        /// Shows the shared Popup control with a title and message. Any exception from the control
        /// is swallowed, so the call itself does not throw.
        /// </summary>
        public void ShowDialog(string Title, string Message)
        {
            try
            {
                Popup.PopupTitle = Title;
                Popup.PopupMessage = Message;
                Popup.Show();
            }
            catch { }
        }

        /// <summary>
        /// Hides the shared Popup; also called when it was never shown, and any exception is
        /// swallowed.
        /// </summary>
        public void HideDialog()
        {
            try
            {
                Popup.Hide();
            }
            catch { }
        }
        /// <summary>
        /// Downloads the image into a MemoryStream, or returns null when the first GET is not 200
        /// OK. URLs whose first five characters are "https" (case-sensitive) first send the
        /// "handlerssl" message and use App.hdl as the client's handler; others use a plain
        /// HttpClient. The URL is requested twice, once for the status and once for the bytes. A
        /// URL shorter than five characters makes Substring throw.
        /// </summary>
        private async Task<System.IO.Stream> GetStreamFromUrl(string url)
        {

            System.IO.Stream imageData = null;

            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");
                using (var wc = new System.Net.Http.HttpClient(App.hdl))
                {
                    if ((await wc.GetAsync(url)).StatusCode == HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (var wc = new System.Net.Http.HttpClient())
                {
                    if ((await wc.GetAsync(url)).StatusCode == HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }

            return imageData;

        }

        /// <summary>
        /// Runs on each appearance of the page, so every step below repeats each time: version
        /// check, popup reload, e-policy and badge checks, master-data rebuild and banner setup.
        /// </summary>
        protected override async void OnAppearing()
        {
            // Binding Version from Apps Server
            var imageData = default(System.IO.Stream);

            var htmlSource = new HtmlWebViewSource();
            base.OnAppearing();
            // Resets the sub-menu guards so each sub-menu page may be opened once more.
            jml_kartunama = 0;
            jml_profil = 0;
            jml_sertifikat = 0;
            jml_spk = 0;
            {
                HttpRequest http = new HttpRequest();
                // Reads the current app and SPAJ versions from the "Version" endpoint. A null
                // reply keeps the previous App.VERSION_ values, and ValidateVersion still runs
                // against them.
                BindingVersion bVersion = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "Version",
                "",
                typeof(BindingVersion)
                ) as BindingVersion;

                if (bVersion != null)
                {
                    App.VERSION_WELLARIO = bVersion.WELLARIO;
                    App.VERSION_SPAJ = bVersion.SPAJ;
                }
                // Not awaited: the version alert runs while this method goes on.
                ValidateVersion();
            }
            // A login lost while the service ran leaves no user to ask for; the user is told to log out.
            if (App.CurrentUser == null)
            {
                return;
            }

            {
                // Checking popup Version from Apps Server

                HttpRequest httpcheck = new HttpRequest();
                // Fetches the popup queue for this user; each popupmultiple carries an HTML text
                // and an image URL, either of which may be null.
                List<popupmultiple> bVersioncheck = await httpcheck.RequestJSONObject(
                    HttpRequest.RESTServices.User,
                    HttpRequest.METHOD.GET,
                    "popupmultiple",
                    String.Format("Token={0}", App.CurrentUser.TOKEN),
                    typeof(List<popupmultiple>)) as List<popupmultiple>;

                // A null reply keeps the arrays, key and jml_popup from the previous appearance,
                // and the display step below is skipped too.
                if (bVersioncheck != null)
                {
                    key = 0;
                    Array.Clear(teks, 0, teks.Length);
                    Array.Clear(url_img, 0, url_img.Length);
                    if (bVersioncheck.Count > 0)
                    {
                        foreach (popupmultiple s in bVersioncheck)
                        {
                            teks[key] = s.text;
                            url_img[key] = s.url_image;
                            key = key + 1;
                        }
                        
                    }
                   
                    // An empty list sets jml_popup to 0 and leaves every slot null, so nothing is
                    // shown.
                    jml_popup = bVersioncheck.Count;
                }

                // Popup 0 is loaded into the overlay controls even when the overlay is not opened
                // below.
                if (bVersioncheck != null)
                {
                    // Index 0 is the first popup of this response.
                    if (url_img[0] != null)
                    {
                        imageData = await GetStreamFromUrl(url_img[0]);

                        // A failed download leaves the image hidden while the text may still show.
                        if (imageData != null)
                        {
                            imgPopup.Source = ImageSource.FromStream(() => imageData);
                            imgPopup.IsVisible = true;
                        }
                        else
                        {
                            imgPopup.IsVisible = false;
                        }
                    }
                    else
                    {
                        imgPopup.IsVisible = false;
                    }

                    if (teks[0] != null) {
                        htmlSource.Html = teks[0] ?? "";
                    }
                    else
                    {
                        htmlSource.Html = "";
                    }
                    
                    viewKontent.Source = htmlSource;

                    // Once App.iklan_show is 1 the queue is not reopened here on later
                    // appearances, though its content is reloaded; logout sets it back to 0.
                    if (App.iklan_show == 0)
                    {
                        if (url_img[0] != null || teks[0] != null)
                        {
                            bannerAdv();
                            App.iklan_show = 1;
                            // Starts the close-to-advance sequence of OnCancelButtonClicked at
                            // popup 0.
                            key_akhir = 0;
                        }
                    }

                }
            }

            // CheckEpolis and the badge updates are not awaited; they run alongside the rest of
            // this method and update the page when their replies arrive.
            CheckEpolis();

            // Check notification badges
            checkBadge();
            checkBadgePending();
            checkBadgeAAJI();

            {
                {
                    HttpRequest http = new HttpRequest();

                    await http.RequestJSONObject(
                        HttpRequest.RESTServices.User,
                        HttpRequest.METHOD.GET,
                        "JmlBanner",
                        "",
                        typeof(string));
                }

                {
                    HttpRequest http = new HttpRequest();

                    await http.RequestJSONObject(
                        HttpRequest.RESTServices.User,
                        HttpRequest.METHOD.GET,
                        "IpBanner",
                        "",
                        typeof(string));
                }

                {
                    HttpRequest http = new HttpRequest();

                    await http.RequestJSONObject(
                        HttpRequest.RESTServices.User,
                        HttpRequest.METHOD.GET,
                        "WktBanner",
                        "",
                        typeof(string));
                }

                // Load master data

                int m = 0;
                // Retries until the local TableMaster table has rows. Each pass fills
                // App.MASTER_DATA from TableMaster for the eleven types in masterTipe, replaces
                // five of those lists with fixed entries and adds REFTYPE_POLIS. If the table is
                // empty the pass counts a failure, downloads master data through App.GetDataMaster
                // and tries again, so the loop ends only once the table holds data.
                while (true)
                {
                    // m counts consecutive passes with an empty table: passes one to three each
                    // call GetDataMaster, and on the fourth m is 3, so the alert shows, m returns
                    // to 0 and three more downloads follow. The alert's only button retries.
                    if (m == 3)
                    {
                        await DisplayAlert("Data Master", "Gagal update data master. Pastikan jaringan dalam kondisi baik.", "Coba Lagi");
                        m = 0;
                        continue;
                    }

                    string[] masterTipe = new string[] { "RELIGION", "GENDER", "RELATIONPH", "RELATIONBEN", "MARSTAT", "REFTYPE", "INCOMECD", "FUNDSOURCECD", "PREMMODE", "PREMMETH","FUNDTYPE" };
                    // Clearing first lets every pass Add each key afresh, including the extra
                    // REFTYPE_POLIS key added below.
                    App.MASTER_DATA.Clear();

                    for (int j = 0; j < masterTipe.Length; j++)
                    {
                        var dataTipe = masterTipe[j];
                        // The loop value is copied to dataTipe, and the query filters TableMaster
                        // on that local.
                        var list_master = App.CARDatabase.Connection.Table<TableMaster>().Where(p => p.TIPE == dataTipe).ToList();
                        App.MASTER_DATA.Add(masterTipe[j], list_master);
                    }

                    // For RELIGION, GENDER, FUNDTYPE, REFTYPE and PREMMETH the rows read from the
                    // database are thrown away and replaced by fixed code/description pairs, so
                    // only the other six types come from TableMaster.
                    App.MASTER_DATA["RELIGION"].Clear();
                    App.MASTER_DATA["RELIGION"].Add(new TableMaster { SCODE = "I", SDESC = "Islam", TIPE = "RELIGION" });
                    App.MASTER_DATA["RELIGION"].Add(new TableMaster { SCODE = "K", SDESC = "Katolik", TIPE = "RELIGION" });
                    App.MASTER_DATA["RELIGION"].Add(new TableMaster { SCODE = "P", SDESC = "Protestan", TIPE = "RELIGION" });
                    App.MASTER_DATA["RELIGION"].Add(new TableMaster { SCODE = "B", SDESC = "Budha", TIPE = "RELIGION" });
                    App.MASTER_DATA["RELIGION"].Add(new TableMaster { SCODE = "H", SDESC = "Hindu", TIPE = "RELIGION" });
                    App.MASTER_DATA["RELIGION"].Add(new TableMaster { SCODE = "C", SDESC = "Konghutju", TIPE = "RELIGION" });
                    App.MASTER_DATA["RELIGION"].Add(new TableMaster { SCODE = "N/A", SDESC = "Lainnya", TIPE = "RELIGION" });

                    App.MASTER_DATA["GENDER"].Clear();
                    App.MASTER_DATA["GENDER"].Add(new TableMaster { SCODE = "M", SDESC = "Laki-Laki", TIPE = "GENDER" });
                    App.MASTER_DATA["GENDER"].Add(new TableMaster { SCODE = "F", SDESC = "Wanita", TIPE = "GENDER" });

                    App.MASTER_DATA["FUNDTYPE"].Clear();
                    App.MASTER_DATA["FUNDTYPE"].Add(new TableMaster { SCODE = "L2", SDESC = "Galridor Pro-Fixed", TIPE = "FUNDTYPE" });
                    App.MASTER_DATA["FUNDTYPE"].Add(new TableMaster { SCODE = "L4", SDESC = "Galridor Pro-Flexy", TIPE = "FUNDTYPE" });
                    App.MASTER_DATA["FUNDTYPE"].Add(new TableMaster { SCODE = "L3", SDESC = "Galridor Pro-Mixed", TIPE = "FUNDTYPE" });

                    // REFTYPE_POLIS is not in masterTipe, so it is added here as a new list with
                    // three identity types.
                    App.MASTER_DATA.Add("REFTYPE_POLIS", new List<TableMaster>());
                    App.MASTER_DATA["REFTYPE_POLIS"].Clear();
                    App.MASTER_DATA["REFTYPE_POLIS"].Add(new TableMaster { SCODE = "KTP", SDESC = "Kartu Tanda Penduduk", TIPE = "REFTYPE_POLIS" });
                    App.MASTER_DATA["REFTYPE_POLIS"].Add(new TableMaster { SCODE = "SIM", SDESC = "Surat Ijin Mengemudi", TIPE = "REFTYPE_POLIS" });
                    App.MASTER_DATA["REFTYPE_POLIS"].Add(new TableMaster { SCODE = "PAS", SDESC = "Paspor", TIPE = "REFTYPE_POLIS" });

                    // REFTYPE holds the same three identity types as REFTYPE_POLIS plus AKT.
                    App.MASTER_DATA["REFTYPE"].Clear();
                    App.MASTER_DATA["REFTYPE"].Add(new TableMaster { SCODE = "KTP", SDESC = "Kartu Tanda Penduduk", TIPE = "REFTYPE" });
                    App.MASTER_DATA["REFTYPE"].Add(new TableMaster { SCODE = "SIM", SDESC = "Surat Ijin Mengemudi", TIPE = "REFTYPE" });
                    App.MASTER_DATA["REFTYPE"].Add(new TableMaster { SCODE = "PAS", SDESC = "Paspor", TIPE = "REFTYPE" });
                    App.MASTER_DATA["REFTYPE"].Add(new TableMaster { SCODE = "AKT", SDESC = "Akte Lahir", TIPE = "REFTYPE" });

                    App.MASTER_DATA["PREMMETH"].Clear();
                    App.MASTER_DATA["PREMMETH"].Add(new TableMaster { SCODE = "TRF", SDESC = "Atm / Transfer / Edc", TIPE = "PREMMETH" });
                    App.MASTER_DATA["PREMMETH"].Add(new TableMaster { SCODE = "ADMANDIRI", SDESC = "Auto Debit Bank Mandiri", TIPE = "PREMMETH" });
                    App.MASTER_DATA["PREMMETH"].Add(new TableMaster { SCODE = "ADBCA", SDESC = "Auto Debit BCA", TIPE = "PREMMETH" });
                    App.MASTER_DATA["PREMMETH"].Add(new TableMaster { SCODE = "RN", SDESC = "Cash / Cheque", TIPE = "PREMMETH" });
                    App.MASTER_DATA["PREMMETH"].Add(new TableMaster { SCODE = "CC", SDESC = "Credit Card", TIPE = "PREMMETH" });
                    App.MASTER_DATA["PREMMETH"].Add(new TableMaster { SCODE = "CCBCA", SDESC = "Credit Card BCA", TIPE = "PREMMETH" });

                    // Checked after the build, so a failing pass still builds the fixed lists; the
                    // Clear below then discards them.
                    if (App.CARDatabase.Connection.Table<TableMaster>().Count() == 0)
                    {
                        m++;
                        App.MASTER_DATA.Clear();
                        // The wait dialog opens on the first failing pass and stays up through the
                        // retries until HideDialog runs after a successful pass.
                        ShowDialog("", "Harap tunggu sebentar.");

                        try
                        {
                            // Errors from the download are swallowed; the next pass decides by
                            // counting the table again.
                            await App.GetDataMaster();
                        }
                        catch
                        {
                        }
                        App.MASTER_DATA.Clear();

                        continue;
                    }

                    // Runs on every successful pass, even when the table had rows at once and no
                    // dialog was opened.
                    HideDialog();
                    break;
                }

                // Cek banner
                try
                {
                    // Banner Home
                    HttpRequest httpBanner = new HttpRequest();
                    // Only the length of the "IdBannerHome" reply is used below, to cut the
                    // current second down to a banner id.
                    string bVersioncheck = await httpBanner.RequestJSONObject(
                        HttpRequest.RESTServices.User,
                        HttpRequest.METHOD.GET,
                        "IdBannerHome",
                        "",
                        typeof(string)) as string;
                    // A null reply throws here; the catch at the end swallows it, and the banner
                    // keeps its earlier source and tap handler.
                    var length = bVersioncheck.Length;

                    var cektime = Convert.ToString(DateTime.Now.Second);

                    var lengthjam = cektime.Length;

                    Int64 time;
                    // The id is the current second itself when the reply is at least as long as
                    // the second's digits; otherwise it keeps the second's first (digits minus
                    // reply length) digits. At second 37 a two-character reply gives id 37, a
                    // one-character reply gives "3", and an empty reply gives 37. At second 7 any
                    // reply of one or more characters gives 7.
                    if (length >= lengthjam)
                    {
                        time = Convert.ToInt64(cektime);
                    }
                    else
                    {
                        time = Convert.ToInt64(cektime.Substring(0, lengthjam - length));

                    }

                    HttpRequest http = new HttpRequest();
                    // Asks "BannerHome" for the banner with that id; the reply carries the image
                    // URL and the link to open on tap.
                    BannerBinding bVersioncheck1 = await http.RequestJSONObject(
                        HttpRequest.RESTServices.User,
                        HttpRequest.METHOD.GET,
                        "BannerHome",
                        String.Format("id={0}", time),
                        typeof(BannerBinding)) as BannerBinding;



                    string banner_url;
                    string link_url;
                    // A null reply leaves both URLs empty; the timer then assigns an empty source.
                    if (bVersioncheck1 != null)
                    {
                        banner_url = bVersioncheck1.Banner_Url;
                        link_url = bVersioncheck1.Link_Url;
                    }
                    else
                    {
                        banner_url = "";
                        link_url = "";
                    }

                    // A single tap passes link_url to the platform ISave service's ShowPDF.
                    var tgr = new TapGestureRecognizer()
                    {
                        TappedCallback = (v, o) =>
                        {
                            DependencyService.Get<ISave>().ShowPDF(link_url);
                        },
                        NumberOfTapsRequired = 1
                    };
                    // Without this removal each appearance would add another recognizer, and one
                    // tap would open the link once per appearance.
                    if (bannerTap != null)
                    {
                        ImgBanner.GestureRecognizers.Remove(bannerTap);
                    }
                    bannerTap = tgr;
                    ImgBanner.GestureRecognizers.Add(tgr);

                    int status_banner = 0;
                    // Captured by the timer lambda and compared with bannerTimerId on each tick.
                    int timerId = ++bannerTimerId;
                    // Every 3 seconds the banner image is reassigned. All four branches set the
                    // same URL, and status_banner only cycles 0, 1, 2, 3, 0. The timer repeats
                    // until a later OnAppearing starts a newer one, and that appearance replaces
                    // the previous tap recognizer on ImgBanner.
                    Device.StartTimer(new TimeSpan(0, 0, 3), () =>
                    {
                        if (status_banner == 0)
                        {
                            ImgBanner.Source = banner_url;
                            status_banner++;
                        }
                        else if (status_banner == 1)
                        {
                            ImgBanner.Source = banner_url;
                            status_banner++;
                        }
                        else if (status_banner == 2)
                        {
                            ImgBanner.Source = banner_url;
                            status_banner++;
                        }
                        else
                        {
                            ImgBanner.Source = banner_url;
                            status_banner = 0;
                        }

                        return timerId == bannerTimerId; // True = Repeat again, False = Stop the timer
                    });

                }
                catch (Exception e)
                { }
            }
        }

        /// <summary>
        /// Registers the page as App.PageHome before anything else, so the static helpers and other
        /// pages can show alerts and push modals on it. The constructor reads App.CurrentUser
        /// directly, so a user must be set before Home is created.
        /// </summary>
        public Home()
		{
			InitializeComponent();

            App.PageHome = this;

            var Version_split = VERSION.Split('.');

            lblVersi.Text = "V. " + VERSION;

            this.Title = "Home";
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);

            NavigationPage.SetHasNavigationBar(this, false);

            PanelHeader.Padding = new Thickness(0, 10, 0, 5);
            LayoutHeader.Padding = new Thickness(0,10,0,0);
            ViewPanelHeader.Padding = new Thickness(0, 5, 0, 0);

            // These requests are not awaited; each updates its button image whenever its reply
            // arrives.
            checkBadgePending();

            checkInbox();

            checkBadgeAAJI();

            btnDaftarAgen.Clicked += BtnDaftarAgen_Clicked;
            btnStaterKit.Clicked += BtnStaterKit_Clicked;
            btnBerita.Clicked += BtnBerita_Clicked;
            btnBonus.Clicked += BtnBonus_Clicked;
            btnPembinaan.Clicked += BtnPembinaan_Clicked;
            btnFAQ.Clicked += BtnFAQ_Clicked;
            btnJaringan.Clicked += BtnJaringan_Clicked;
            btnPolis.Clicked += BtnPolis_Clicked;
            btnPortofolio.Clicked += BtnPortofolio_Clicked;
            btnDaftarAAJI.Clicked += BtnDaftarAAJI_Clicked;
            btnDaftarLangsung.Clicked += BtnDaftarLangsung_Clicked;
            lblVersi.FontAttributes = FontAttributes.Bold;

            // Text Size Ratio untuk DetailUser
            lblVersi.FontSize = App.RatioTextSize;

            // Only checks that a Users row exists locally; the labels themselves are filled from
            // App.CurrentUser.
            var Users = new LorveBex.Utils.Tables.Users(App.CARDatabase.Connection).GetUsers().FirstOrDefault();

            if (Users != null)
            {
                // AKSES_USER 1 is the value the feature buttons reject with the not-a-member
                // alert; for it the join date here, and the agent and licence lines below, are
                // hidden.
                if (App.CurrentUser.AKSES_USER == 1)
                {
                    lblNoID.Text = "User ID : " + App.CurrentUser.USERID+" - "+App.CurrentUser.NAMA_AGEN;
                    lblTglJoin.IsVisible = false;
                }
                else
                {
                    lblNoID.Text = "User ID : " + App.CurrentUser.USERID + " - " + App.CurrentUser.NAMA_AGEN;
                }
                lblTglJoin.Text = "Tanggal Terdaftar : " + Convert.ToDateTime(App.CurrentUser.TGL_JOIN).ToString("dd MMM yyyy");

                // Both branches show the whole NOPOLIS string; RefreshPage, called below, replaces
                // it with the wrapped form.
                if (App.CurrentUser.NOPOLIS.Split(',').GetUpperBound(0) < 2)
                {
                    lblNoPolis.Text = "No. Polis : " + App.CurrentUser.NOPOLIS;
                }
                else
                {
                    lblNoPolis.Text = "No. Polis : " + App.CurrentUser.NOPOLIS;
                }
            }

            if (App.CurrentUser.AKSES_USER == 1)
            {
                lblKodeAgen.IsVisible = false;
                lblNoLisensi.IsVisible = false;
                lblExpLisensi.IsVisible = false;

            }

            // RefreshPage is async void: for users other than AKSES_USER 1 it runs until its first
            // network await, and the constructor continues in the meantime.
            RefreshPage();

            HomeMenu.Padding = new Thickness(10, 5, 20, 5);

            // Text Size Ratio untuk Home Menu
            lblNoID.FontSize = App.RatioTextSize;
            lblTglJoin.FontSize = App.RatioTextSize;
            lblNoPolis.FontSize = App.RatioTextSize;

            lblMenuBerita.FontSize = App.RatioTextSize;
            lblMenuBerita2.FontSize = App.RatioTextSize;

            lblMenuBonus.FontSize = App.RatioTextSize;
            lblMenuBonus2.FontSize = App.RatioTextSize;

            lblMenuDaftar.FontSize = App.RatioTextSize;
            lblMenuFAQ.FontSize = App.RatioTextSize;
            lblMenuJaringan.FontSize = App.RatioTextSize;
            lblMenuPembinaan.FontSize = App.RatioTextSize;
            lblMenuPolis.FontSize = App.RatioTextSize;
            lblMenuPortofolio.FontSize = App.RatioTextSize;
            lblMenuStaterKit.FontSize = App.RatioTextSize;
            lblKodeAgen.FontSize = App.RatioTextSize;
            lblNoLisensi.FontSize = App.RatioTextSize;
            lblNoPolis1.FontSize = App.RatioTextSize;
            lblExpLisensi.FontSize = App.RatioTextSize;

            // List Menu at first List View
            var datas = new List<MenuHome>();

            // The drawer lists only these three items; ListMenuHome_ItemSelected switches on their
            // ClassName values.
            datas.Add(new MenuHome { Nama = "Akun Saya    >>", ClassName = "PROFILE" });
            datas.Add(new MenuHome { Nama = "Ganti Password", ClassName = "CHANGE_PASSWORD" });
            datas.Add(new MenuHome { Nama = "Keluar", ClassName = "LOGOUT" });

            listMenuHome.ItemsSource = datas;
            listMenuHome.SeparatorVisibility = SeparatorVisibility.Default;
            listMenuHome.SeparatorColor = Color.Silver;
            listMenuHome.HasUnevenRows = true;
            listMenuHome.ItemTemplate = new DataTemplate(typeof(MenuListViewCell));

            listMenuHome.ItemSelected += ListMenuHome_ItemSelected;

            // When the list or the scroll view loses focus, ListMenuHome_Focused hides the main
            // drawer.
            listMenuHome.Focused += ListMenuHome_Focused;
            scrollView.Focused += ListMenuHome_Focused;

            btnDrawMenu.Clicked += BtnDrawMenu_Clicked;
            btnDrawMenu1.Clicked += BtnDrawMenu1_Clicked;

            // The logo and each header label get a recognizer that closes both drawers, so tapping
            // anywhere in the header dismisses an open menu.
            TapGestureRecognizer tgr = new TapGestureRecognizer();
            tgr.Tapped += (s, e) => {
                layoutDrawMenu.IsVisible = false;
                layoutDrawSubMenu.IsVisible = false;
            };
            logo.GestureRecognizers.Add(tgr);

            TapGestureRecognizer tgr1 = new TapGestureRecognizer();
            tgr1.Tapped += (s, e) => {
                layoutDrawMenu.IsVisible = false;
                layoutDrawSubMenu.IsVisible = false;
            };
            lblNoID.GestureRecognizers.Add(tgr1);

            TapGestureRecognizer tgr2 = new TapGestureRecognizer();
            tgr2.Tapped += (s, e) => {
                layoutDrawMenu.IsVisible = false;
                layoutDrawSubMenu.IsVisible = false;
            };
            lblNoID.GestureRecognizers.Add(tgr1);
            lblTglJoin.GestureRecognizers.Add(tgr2);

            TapGestureRecognizer tgr4 = new TapGestureRecognizer();
            tgr4.Tapped += (s, e) => {
                layoutDrawMenu.IsVisible = false;
                layoutDrawSubMenu.IsVisible = false;
            };
            lblKodeAgen.GestureRecognizers.Add(tgr4);

            TapGestureRecognizer tgr5 = new TapGestureRecognizer();
            tgr5.Tapped += (s, e) => {
                layoutDrawMenu.IsVisible = false;
                layoutDrawSubMenu.IsVisible = false;
            };
            lblNoLisensi.GestureRecognizers.Add(tgr5);

            TapGestureRecognizer tgr6 = new TapGestureRecognizer();
            tgr6.Tapped += (s, e) => {
                layoutDrawMenu.IsVisible = false;
                layoutDrawSubMenu.IsVisible = false;
            };
            lblExpLisensi.GestureRecognizers.Add(tgr6);

            TapGestureRecognizer tgr7 = new TapGestureRecognizer();
            tgr7.Tapped += (s, e) => {
                layoutDrawMenu.IsVisible = false;
                layoutDrawSubMenu.IsVisible = false;
            };
            lblNoPolis.GestureRecognizers.Add(tgr7);

            TapGestureRecognizer tgr8 = new TapGestureRecognizer();
            tgr8.Tapped += (s, e) => {
                layoutDrawMenu.IsVisible = false;
                layoutDrawSubMenu.IsVisible = false;
            };
            lblNoPolis1.GestureRecognizers.Add(tgr8);

            TapGestureRecognizer tgr9 = new TapGestureRecognizer();
            tgr9.Tapped += (s, e) => {
                layoutDrawMenu.IsVisible = false;
                layoutDrawSubMenu.IsVisible = false;
            };
            lblVersi.GestureRecognizers.Add(tgr9);
        }

        public void webviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            if (e.Url.Contains("intent"))
            {
                string[] links = e.Url.Split('#');
                int linkCount = links[0].Length - 9;
                string hasil = links[0].Substring(9, linkCount );
                // Browser.OpenAsync is not awaited, so GoBack below runs at once.
                Xamarin.Essentials.Browser.OpenAsync("https://" + hasil);
            }
            else
            {
                Xamarin.Essentials.Browser.OpenAsync(e.Url);
            }

            viewKontent.GoBack();
        }

        /// <summary>
        /// Closes both drawers on a tap.
        /// </summary>
        private async void OnTapped(object sender, EventArgs e)
        {
            layoutDrawMenu.IsVisible = false;
            layoutDrawSubMenu.IsVisible = false;

        }

        /// <summary>
        /// Pops the top modal without waiting and returns true, so the platform's own back handling
        /// does not run on Home.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            this.Navigation.PopModalAsync();

            return true;
        }

        /// <summary>
        /// Opens the registration tabs for the first local starter kit. App.IsFromListPendaftaran
        /// is true only while TabPagePendaftaran is built and pushed. After the push,
        /// App.FormPendaftaran[0] must be a FormFormulirNetwork or the cast throws; its NoID
        /// receives the kit ID.
        /// </summary>
        private async void BtnDaftarLangsung_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            App.IsFromListPendaftaran = true;

            var stk = App.CARDatabase.Connection.Table<TableStaterKit>().Select(p => p).FirstOrDefault();

            // With no local starter kit the previous App.CurrentIDStaterKit is kept.
            if (stk != null)
            {
                App.CurrentIDStaterKit = stk.ID_STATERKIT;
            }

            var page = new NavigationPage(new TabPagePendaftaran())
            {
                BarTextColor = Color.FromHex("#0394B9")
            };
            await App.PageHome.Navigation.PushModalAsync(page);

            ((FormFormulirNetwork)(App.FormPendaftaran[0])).NoID = App.CurrentIDStaterKit;

            App.IsFromListPendaftaran = false;
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Opens the inbox whose count checkInbox shows on this button.
        /// </summary>
        private async void BtnDrawMenu1_Clicked(object sender, EventArgs e)
        {

            var page = new NavigationPage(new FormInbox())
            {
                Title = "Inbox",
                BarTextColor = Color.White
            };
            await Navigation.PushModalAsync(page, true);
        }

        /// <summary>
        /// Sets the FAQ icon from the "JmlBadgeAAJI" count string: "0" or empty gives the plain
        /// icon, "1" to "10" the matching numbered icon, and anything else, including null, larger
        /// counts or non-numeric text, the "10" icon. The exam schedule from "ujianAASI" then sets
        /// the "1" icon when STATUS is 1 and the exam falls on today.
        /// </summary>
        private async void checkBadgeAAJI()
        {
            HttpRequest http = new HttpRequest();
            
            var noFAQ = "";

            noFAQ = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "JmlBadgeAAJI",
                String.Format("UserId={0}", App.CurrentUser.USERID),
                typeof(string)
            ) as string;

            if (noFAQ == "0" || noFAQ == "")
            {
                btnFAQ.Image = "faq.png";
            }
            else if (noFAQ == "1")
            {
                btnFAQ.Image = "faq1.png";
            }
            else if (noFAQ == "2")
            {
                btnFAQ.Image = "faq2.png";
            }
            else if (noFAQ == "3")
            {
                btnFAQ.Image = "faq3.png";
            }
            else if (noFAQ == "4")
            {
                btnFAQ.Image = "faq4.png";
            }
            else if (noFAQ == "5")
            {
                btnFAQ.Image = "faq5.png";
            }
            else if (noFAQ == "6")
            {
                btnFAQ.Image = "faq6.png";
            }
            else if (noFAQ == "7")
            {
                btnFAQ.Image = "faq7.png";
            }
            else if (noFAQ == "8")
            {
                btnFAQ.Image = "faq8.png";
            }
            else if (noFAQ == "9")
            {
                btnFAQ.Image = "faq9.png";
            }
            else if (noFAQ == "10")
            {
                btnFAQ.Image = "faq10.png";
            }
            else if (noFAQ == "1")
            {
                btnFAQ.Image = "faq1.png";
            }
            else
            {
                btnFAQ.Image = "faq10.png";
            }

            HttpRequest http1 = new HttpRequest();

            var ujian1 = await http1.RequestJSONObject(
                HttpRequest.RESTServices.Agen,
                HttpRequest.METHOD.GET,
                "ujianAASI",
                String.Format("token={0}&id_member={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID, ""),
                typeof(FormJadwalAASI.ModelUjianAASI)
            ) as FormJadwalAASI.ModelUjianAASI;

            if (ujian1 != null)
            {
                if(ujian1.STATUS == 1)
                {
                    if (!String.IsNullOrEmpty(ujian1.Jadwal.TGLUJIAN.ToString()))
                    {
                        // Both dates are formatted as dd/MM/yyyy before comparing, so only the
                        // calendar day matters and the time of day is ignored.
                        if (ujian1.Jadwal.TGLUJIAN.ToString("dd/MM/yyyy") == DateTime.Now.ToString("dd/MM/yyyy"))
                        {
                            btnFAQ.Image = "faq1.png";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Routes by the "CekSetujuSPK" reply: when setuju_1 is 0, or the reply is null, the SPK
        /// agreement form FormSPKOnlineSatu opens; otherwise the AAJI registration form opens. A
        /// failed request therefore leads to the agreement step.
        /// </summary>
        private async void BtnDaftarAAJI_Clicked(object sender, EventArgs e)
        {
            HttpRequest http = new HttpRequest();

            SPKOnline cspk = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "CekSetujuSPK",
                String.Format("UserId={0}", App.CurrentUser.USERID),
                typeof(SPKOnline)
            ) as SPKOnline;

            if (cspk!= null)
            {
                if (cspk.setuju_1 == 0)
                {
                    var page = new NavigationPage(new FormSPKOnlineSatu())
                    {
                        Title = "SPK Online",
                        BarTextColor = Color.White
                    };
                    await App.PageHome.Navigation.PushModalAsync(page, true);
                }
                else
                {
                    var page = new NavigationPage(new FormDaftarAgenAASI(true))
                    {
                        Title = "Daftar AAJI",
                        BarTextColor = Color.White
                    };
                    await App.PageHome.Navigation.PushModalAsync(page, true);
                }
            }
            else
            {
                var page = new NavigationPage(new FormSPKOnlineSatu())
                {
                    Title = "SPK Online",
                    BarTextColor = Color.White
                };
                await App.PageHome.Navigation.PushModalAsync(page, true);
            }
        }

        /// <summary>
        /// Sets the news button icon from the "JmlBadge" count string with the same mapping as
        /// checkBadgeAAJI: plain for "0" or empty, numbered for "1" to "10", and the "10" icon for
        /// anything else, null included.
        /// </summary>
        private async void checkBadge()
        {
            HttpRequest http = new HttpRequest();

            var noBerita = "";

            noBerita = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "JmlBadge",
                String.Format("UserId={0}", App.CurrentUser.USERID),
                typeof(string)
            ) as string;

            if (noBerita == "0" || noBerita == "")
            {
                btnBerita.Image = "berita.png";
            }
            else if (noBerita == "1")
            {
                btnBerita.Image = "beritaNotif1.png";
            }
            else if (noBerita == "2")
            {
                btnBerita.Image = "beritaNotif2.png";
            }
            else if (noBerita == "3")
            {
                btnBerita.Image = "beritaNotif3.png";
            }
            else if (noBerita == "4")
            {
                btnBerita.Image = "beritaNotif4.png";
            }
            else if (noBerita == "5")
            {
                btnBerita.Image = "beritaNotif5.png";
            }
            else if (noBerita == "6")
            {
                btnBerita.Image = "beritaNotif6.png";
            }
            else if (noBerita == "7")
            {
                btnBerita.Image = "beritaNotif7.png";
            }
            else if (noBerita == "8")
            {
                btnBerita.Image = "beritaNotif8.png";
            }
            else if (noBerita == "9")
            {
                btnBerita.Image = "beritaNotif9.png";
            }
            else if (noBerita == "10")
            {
                btnBerita.Image = "beritaNotif10.png";
            }
            else if (noBerita == "1")
            {
                btnBerita.Image = "beritaNotif1.png";
            }
            else
            {
                btnBerita.Image = "beritaNotif10.png";
            }
        }

        /// <summary>
        /// Sets the registration button icon from the "JmlBadgeStaterkit" count string, mapped like
        /// checkBadge.
        /// </summary>
        private async void checkBadgePending()
        {
            HttpRequest http = new HttpRequest();

            var noStaterKit = "";

            noStaterKit = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "JmlBadgeStaterkit",
                String.Format("UserId={0}", App.CurrentUser.USERID),
                typeof(string)
                ) as string;
            if (noStaterKit == "0" || noStaterKit == "")
            {
                btnDaftarAgen.Image = "pendaftaran.png";
            }
            else if (noStaterKit == "1")
            {
                btnDaftarAgen.Image = "pendaftarannotif1.png";
            }
            else if (noStaterKit == "2")
            {
                btnDaftarAgen.Image = "pendaftaranNotif2.png";
            }
            else if (noStaterKit == "3")
            {
                btnDaftarAgen.Image = "pendaftaranNotif3.png";
            }
            else if (noStaterKit == "4")
            {
                btnDaftarAgen.Image = "pendaftaranNotif4.png";
            }
            else if (noStaterKit == "5")
            {
                btnDaftarAgen.Image = "pendaftaranNotif5.png";
            }
            else if (noStaterKit == "6")
            {
                btnDaftarAgen.Image = "pendaftaranNotif6.png";
            }
            else if (noStaterKit == "7")
            {
                btnDaftarAgen.Image = "pendaftaranNotif7.png";
            }
            else if (noStaterKit == "8")
            {
                btnDaftarAgen.Image = "pendaftaranNotif8.png";
            }
            else if (noStaterKit == "9")
            {
                btnDaftarAgen.Image = "pendaftaranNotif9.png";
            }
            else if (noStaterKit == "10")
            {
                btnDaftarAgen.Image = "pendaftaranNotif10.png";
            }
            else if (noStaterKit == "1")
            {
                btnDaftarAgen.Image = "pendaftaranNotif1.png";
            }
            else
            {
                btnDaftarAgen.Image = "pendaftaranNotif10.png";
            }
        }
        
        /// <summary>
        /// Picks the envelope icon from JUMLAHDATA: 1 to 10 get their numbered icon, above 10 the
        /// "10" icon, and 0 or less the plain one. A null reply leaves the current icon.
        /// </summary>
        private async void checkInbox()
        {
            HttpRequest http = new HttpRequest();

            ModelMsgInbox msg_list = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "msginbox",
                String.Format("Token={0}", App.CurrentUser.TOKEN),
                typeof(ModelMsgInbox)
            ) as ModelMsgInbox;

            if (msg_list != null)
            {
                if (msg_list.JUMLAHDATA == 1)
                {
                    btnDrawMenu1.Image = "envelope1.png";
                }
                else if (msg_list.JUMLAHDATA == 2)
                {
                    btnDrawMenu1.Image = "envelope2.png";
                }
                else if (msg_list.JUMLAHDATA == 3)
                {
                    btnDrawMenu1.Image = "envelope3.png";
                }
                else if (msg_list.JUMLAHDATA == 4)
                {
                    btnDrawMenu1.Image = "envelope4.png";
                }
                else if (msg_list.JUMLAHDATA == 5)
                {
                    btnDrawMenu1.Image = "envelope5.png";
                }
                else if (msg_list.JUMLAHDATA == 6)
                {
                    btnDrawMenu1.Image = "envelope6.png";
                }
                else if (msg_list.JUMLAHDATA == 7)
                {
                    btnDrawMenu1.Image = "envelope7.png";
                }
                else if (msg_list.JUMLAHDATA == 8)
                {
                    btnDrawMenu1.Image = "envelope8.png";
                }
                else if (msg_list.JUMLAHDATA == 9)
                {
                    btnDrawMenu1.Image = "envelope9.png";
                }
                else if (msg_list.JUMLAHDATA == 10)
                {
                    btnDrawMenu1.Image = "envelope10.png";
                }
                else if (msg_list.JUMLAHDATA > 10)
                {
                    btnDrawMenu1.Image = "envelope10.png";
                }
                else
                {
                    btnDrawMenu1.Image = "envelope.png";
                }
            }
        }

        /// <summary>
        /// Two gates before opening: AKSES_USER 1 gets the not-a-member alert, and a "true" or
        /// "True" reply from Cekepolis with Type=notconfirm blocks entry until the e-policy is
        /// confirmed. Any other reply, null included, lets the page open.
        /// </summary>
        private async void BtnPortofolio_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser.AKSES_USER == 1)
            {
                await DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                return;
            }

            HttpRequest http = new HttpRequest();

            string cekEpolis = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "Cekepolis",
                String.Format("Token={0}&Type={1}", App.CurrentUser.TOKEN, "notconfirm", ""),
                typeof(string)
            ) as string;

            if (cekEpolis == "true" || cekEpolis == "True")
            {
                await DisplayAlert("3iWellario", "Untuk dapat masuk ke menu Portofolio silahkan Bapak/Ibu mempelajari dan menyetujui epolis terlebih dahulu.", "Ok");
                return;
            }

            var page = new NavigationPage(new FormListPortofolio())
            {
                Title = "Portofolio",
                BarTextColor = Color.White
            };
            await Navigation.PushModalAsync(page, true);
        }

        /// <summary>
        /// Only the membership gate applies here; unlike the other feature buttons no Cekepolis
        /// check runs, so the e-policy list stays reachable while confirmation is pending.
        /// </summary>
        private async void BtnPolis_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser.AKSES_USER == 1)
            {
                await DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                return;
            }

            var page = new NavigationPage(new FormListEPolis())
            {
                Title = "ePolis",
                BarTextColor = Color.White
            };
            await Navigation.PushModalAsync(page, true);
        }

        /// <summary>
        /// Sets which menu items and licence lines are visible and rewrites the header labels from
        /// App.CurrentUser; FormUpdateKodeAAJI calls it after a save. Apart from btnDaftarAAJI,
        /// Footer2 and btnDaftarLangsung it only ever hides controls, so anything hidden by an
        /// earlier call stays hidden after a later one.
        /// </summary>
        public async void RefreshPage()
        {
            if (App.CurrentUser.AKSES_USER != 1)
            {
                HttpRequest http = new HttpRequest();
                // The current time is sent as text in the current culture's format.
                var cekSistem = await http.RequestJSONObject(
                    HttpRequest.RESTServices.User,
                    HttpRequest.METHOD.GET,
                    "ParameterAAJI",
                    String.Format("Tanggal={0}", DateTime.Now),
                    typeof(string)
                ) as string;

                // The AAJI gate applies when the reply is anything but "0", null included, and
                // App.CurrentStatusAAJI is not "1". Under it, a STATUSAAJI other than "1", null
                // included, hides the agent and licence lines and the starter-kit, registration
                // and bonus items, and shows the AAJI registration button and the second footer.
                if (cekSistem != "0" && App.CurrentStatusAAJI != "1")
                {
                    if (App.CurrentUser.STATUSAAJI == null)
                    {
                        lblKodeAgen.IsVisible = false;
                        lblNoLisensi.IsVisible = false;
                        lblExpLisensi.IsVisible = false;

                        btnStaterKit.IsVisible = false;
                        lblMenuStaterKit.IsVisible = false;

                        btnDaftarAgen.IsVisible = false;
                        lblMenuDaftar.IsVisible = false;

                        btnBonus.IsVisible = false;
                        lblMenuBonus.IsVisible = false;
                        lblMenuBonus2.IsVisible = false;

                        btnDaftarAAJI.IsVisible = true;
                        Footer.IsVisible = false;
                        Footer2.IsVisible = true;
                        btnDaftarLangsung.IsVisible = false;
                    }

                    if (App.CurrentUser.STATUSAAJI != "1")
                    {
                        lblKodeAgen.IsVisible = false;
                        lblNoLisensi.IsVisible = false;
                        lblExpLisensi.IsVisible = false;

                        btnStaterKit.IsVisible = false;
                        lblMenuStaterKit.IsVisible = false;

                        btnDaftarAgen.IsVisible = false;
                        lblMenuDaftar.IsVisible = false;

                        btnBonus.IsVisible = false;
                        lblMenuBonus.IsVisible = false;
                        lblMenuBonus2.IsVisible = false;

                        btnDaftarAAJI.IsVisible = true;
                        Footer.IsVisible = false;
                        Footer2.IsVisible = true;
                        btnDaftarLangsung.IsVisible = false;
                    }

                }
            }

            else
            {
                // For AKSES_USER 1 every feature button and its label is hidden along with
                // diHidden, and only direct registration stays visible.
                btnStaterKit.IsVisible = false;
                lblMenuStaterKit.IsVisible = false;

                btnDaftarAgen.IsVisible = false;
                lblMenuDaftar.IsVisible = false;

                btnBonus.IsVisible = false;
                lblMenuBonus.IsVisible = false;
                lblMenuBonus2.IsVisible = false;

                btnJaringan.IsVisible = false;
                lblMenuJaringan.IsVisible = false;

                btnPolis.IsVisible = false;
                lblMenuPolis.IsVisible = false;

                btnPortofolio.IsVisible = false;
                lblMenuPortofolio.IsVisible = false;

                btnPembinaan.IsVisible = false;
                lblMenuPembinaan.IsVisible = false;

                btnFAQ.IsVisible = false;
                lblMenuFAQ.IsVisible = false;

                btnBerita.IsVisible = false;
                lblMenuBerita.IsVisible = false;
                lblMenuBerita2.IsVisible = false;

                btnDaftarLangsung.IsVisible = true;
                diHidden.IsVisible = false;
            }

            // With neither agent code the AAJI registration layout is forced whatever the server
            // said; with only KODE_AGEN set, only the licence lines are hidden and the agent line
            // stays.
            if (String.IsNullOrEmpty(App.CurrentUser.KODE_AGEN_AAJI) && String.IsNullOrEmpty(App.CurrentUser.KODE_AGEN))
            {
                lblKodeAgen.IsVisible = false;
                lblNoLisensi.IsVisible = false;
                lblExpLisensi.IsVisible = false;

                btnStaterKit.IsVisible = false;
                lblMenuStaterKit.IsVisible = false;

                btnDaftarAgen.IsVisible = false;
                lblMenuDaftar.IsVisible = false;

                btnBonus.IsVisible = false;
                lblMenuBonus.IsVisible = false;
                lblMenuBonus2.IsVisible = false;

                btnDaftarAAJI.IsVisible = true;
                Footer.IsVisible = false;
                Footer2.IsVisible = true;
            }
            else if (String.IsNullOrEmpty(App.CurrentUser.KODE_AGEN_AAJI))
            {
                lblNoLisensi.IsVisible = false;
                lblExpLisensi.IsVisible = false;
            }

            // Combines the AAJI agent name with KODE_AGEN.
            lblKodeAgen.Text = "Agen : " + App.CurrentUser.NAMA_AGEN_AAJI + " (" + App.CurrentUser.KODE_AGEN + ")";

            lblNoLisensi.Text = "AAJI Code : " + App.CurrentUser.KODE_LISENSI_AAJI + " - Exp : " + App.CurrentUser.EXPIREDLISENSI;

            // A null, empty or "-" syariah licence hides the AASI line.
            if (!String.IsNullOrEmpty(App.CurrentUser.NOLISENSISYARIAH))
            {
                if (App.CurrentUser.NOLISENSISYARIAH != "-")
                {
                    lblExpLisensi.Text = "AASI Code : " + App.CurrentUser.NOLISENSISYARIAH + " - Exp : " + App.CurrentUser.EXPIREDLISENSISYARIAH;
                }
                else
                {
                    lblExpLisensi.IsVisible = false;
                }
            }
            else
            {
                lblExpLisensi.IsVisible = false;
            }

            if (App.CurrentUser.AKSES_USER == 1)
            {
                lblNoID.Text = "User ID : " + App.CurrentUser.USERID+" - "+App.CurrentUser.NAMA_AGEN;
                lblTglJoin.IsVisible = false;
                lblNoPolis.IsVisible = false;
            }
            else
            {
                lblNoID.Text = "User ID : " + App.CurrentUser.USERID + " - " + App.CurrentUser.NAMA_AGEN;
            }
            lblTglJoin.Text = "Tanggal Terdaftar : " + Convert.ToDateTime(App.CurrentUser.TGL_JOIN).ToString("dd MMM yyyy");

            // Formats NOPOLIS, a comma-separated list. With at most two entries it is shown as
            // stored; otherwise the first entry stands on its own line and a line break goes
            // before each odd index from 3 on. GetUpperBound(0) is the last index. "A,B,C,D,E"
            // gives 4, then i=1 adds "B, ", i=2 "C, ", i=3 a line break and "D, ", and i=4 "E", so
            // the label reads "No Polis : A," then "B, C, " then "D, E" on three lines.
            var nopolis1 = "";

            var bsp = App.CurrentUser.NOPOLIS.Split(',');

            int length = bsp.GetUpperBound(0);

            if (length <= 1)
            {
                lblNoPolis.Text = "No. Polis : " + App.CurrentUser.NOPOLIS;

            } else
            {
                for (int i = 1; i <= length; i++)
                {
                    if (i == length)
                    {
                        nopolis1 += bsp[i];
                    } else if(i > 2)
                    {
                        if (i % 2 == 1)
                        {
                            nopolis1 = nopolis1 + "\n" +bsp[i] + ", ";
                        } else
                        {
                            nopolis1 = nopolis1 + bsp[i] + ", ";
                        }
                    }
                    else
                    {
                       nopolis1 = nopolis1 + bsp[i] + ", ";
                    }
                }
                lblNoPolis.Text = "No Polis : "+bsp[0] + ",\n" +nopolis1;
            }
        }

        /// <summary>
        /// Same two gates as Portofolio: membership, then a pending e-policy confirmation from
        /// Cekepolis with Type=notconfirm.
        /// </summary>
        private async void BtnJaringan_Clicked(object sender, EventArgs e)
        {

            if (App.CurrentUser.AKSES_USER == 1)
            {
                await DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                return;
            }

            HttpRequest http = new HttpRequest();

            string cekEpolis = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "Cekepolis",
                String.Format("Token={0}&Type={1}", App.CurrentUser.TOKEN, "notconfirm", ""),
                typeof(string)
            ) as string;

            if (cekEpolis == "true" || cekEpolis == "True")
            {
                await DisplayAlert("3iWellario", "Untuk dapat masuk ke menu Jaringan silahkan Bapak/Ibu mempelajari dan menyetujui epolis terlebih dahulu.", "Ok");
                return;
            }


            var page = new NavigationPage(new FormJaringan())
            {
                Title = "Jaringan",
                BarTextColor = Color.White
            };
            await Navigation.PushModalAsync(page, true);
        }

        // Steps Menu

        private void Gesture_SwipeUp(object sender, EventArgs e)
        {
            // These gesture handlers hide only the main drawer; layoutDrawSubMenu is left as it
            // is.
            layoutDrawMenu.IsVisible = false;
        }

        private void Gesture_TouchBegan(object sender, PositionEventArgs e)
        {
            layoutDrawMenu.IsVisible = false;
        }

        private void Gesture_Tap(object sender, PositionEventArgs e)
        {
            layoutDrawMenu.IsVisible = false;

        }

        /// <summary>
        /// Also attached to the scroll view's Focused event, so losing focus on either hides the
        /// main drawer.
        /// </summary>
        private void ListMenuHome_Focused(object sender, FocusEventArgs e)
        {
            if (!e.IsFocused)
            {
                layoutDrawMenu.IsVisible = false;
            }
        }

        /// <summary>
        /// Toggles the main drawer, always closes the sub-menu, and gives the lists focus so their
        /// Focused handlers can close them when focus later leaves.
        /// </summary>
        private void BtnDrawMenu_Clicked(object sender, EventArgs e)
        {
            //Step menu
            layoutDrawMenu.IsVisible = !layoutDrawMenu.IsVisible;
            listMenuHome.Focus();

            layoutDrawSubMenu.IsVisible = false;
            listSubMenuHome.Focus();
        }

        /// <summary>
        /// Acts on the main drawer item by its ClassName, then clears the selection and closes the
        /// drawer. PROFILE builds and opens the sub-menu, SETUP and CHANGE_PASSWORD open their
        /// forms only for AKSES_USER 0, and LOGOUT starts the logout.
        /// </summary>
        private async void ListMenuHome_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            int show = 1;
            if (e.SelectedItem != null)
            {
                string clsname = ((MenuHome)e.SelectedItem).ClassName;

                switch (clsname)
                {
                    case "PROFILE":
                        {
                            // Step View
                            var dataSubMenu = new List<MenuHome>();

                            dataSubMenu.Add(new MenuHome { Nama = "Data Diri / Profil", ClassName = "DATADIRI" });
                            // show starts at 1 and drops to 0 for AKSES_USER 1, when the same AAJI
                            // gate as RefreshPage applies with STATUSAAJI not "1", or when both
                            // agent codes are empty; only then is the Keagenan entry left out.
                            if (App.CurrentUser.AKSES_USER != 1)
                            {
                                HttpRequest http = new HttpRequest();
                                var cekSistem = await http.RequestJSONObject(
                                    HttpRequest.RESTServices.User,
                                    HttpRequest.METHOD.GET,
                                    "ParameterAAJI",
                                    String.Format("Tanggal={0}", DateTime.Now),
                                    typeof(string)
                                ) as string;

                                if (cekSistem != "0" && App.CurrentStatusAAJI!="1")
                                {
                                    if (App.CurrentUser.STATUSAAJI == null)
                                    {
                                        show = 0;
                                    }

                                    if(App.CurrentUser.STATUSAAJI != "1")
                                    {
                                        show = 0;
                                    }
                                };
                            }
                            else
                            {
                                show = 0;
                            }
                            if (String.IsNullOrEmpty(App.CurrentUser.KODE_AGEN_AAJI) && String.IsNullOrEmpty(App.CurrentUser.KODE_AGEN))
                            {
                                show = 0;
                            }
                            if (show == 1)
                            {
                                dataSubMenu.Add(new MenuHome { Nama = "Keagenan", ClassName = "SPK" });
                                // The height follows the row count at 50 per row: five rows with
                                // Keagenan give 250, four without give 200.
                                listSubMenuHome.HeightRequest = 250;
                            } else
                            {
                                listSubMenuHome.HeightRequest = 200;
                            }
                            dataSubMenu.Add(new MenuHome { Nama = "Kartu Nama", ClassName = "KARTUNAMA" });
                            dataSubMenu.Add(new MenuHome { Nama = "Sertifikat", ClassName = "SERTIFIKAT" });
                            dataSubMenu.Add(new MenuHome { Nama = "<<  Kembali ke Menu Utama", ClassName = "MENUUTAMA" });

                            listSubMenuHome.ItemsSource = dataSubMenu;
                            listSubMenuHome.SeparatorVisibility = SeparatorVisibility.Default;
                            listSubMenuHome.SeparatorColor = Color.Silver;
                            listSubMenuHome.HasUnevenRows = true;
                            listSubMenuHome.ItemTemplate = new DataTemplate(typeof(MenuListViewCell));

                            listSubMenuHome.ItemSelected += ListSubMenuHome_ItemSelected;

                            listSubMenuHome.Focused += ListSubMenuHome_Focused;
                            scrollView.Focused += ListSubMenuHome_Focused;

                            layoutDrawSubMenu.IsVisible = true;
                            break;
                        }
                    case "SETUP":
                        {
                            if (App.CurrentUser.AKSES_USER == 0)
                            {
                                // App.Page is set to Home so FormUpdateKodeAAJI can call
                                // RefreshPage on it after a successful save.
                                App.Page = this;
                                var page = new NavigationPage(new FormUpdateKodeAAJI())
                                {
                                    Title = "Parameter Setup",
                                    BarTextColor = Color.White
                                };
                                await Navigation.PushModalAsync(page, true);
                            }
                            else
                            {
                                await DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                                return;
                            }
                            break;
                        }
                    case "CHANGE_PASSWORD":
                        {
                            if (App.CurrentUser.AKSES_USER == 0)
                            {
                                var page = new NavigationPage(new FormChangePassword())
                                {
                                    Title = "Ganti Kata Sandi",
                                    BarTextColor = Color.White
                                };
                                await Navigation.PushModalAsync(page, true);
                            }
                            else
                            {
                                await DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                                return;
                            }
                            break;
                        }
                    // Clears the in-memory user and the popup flag, shows the wait dialog and
                    // polls IsServiceStop every second; local data is wiped only once the
                    // background service reports it has stopped.
                    case "LOGOUT":
                        {
                            App.Page = this;
                            App.CurrentUser = null;
                            App.iklan_show = 0;

                            ShowDialog("", "Harap tunggu sebentar.");
                            Device.StartTimer(new TimeSpan(0, 0, 1), IsServiceStop);

                            break;
                        }
                    default:
                        break;
                }
            }

            // Setting SelectedItem to null raises ItemSelected again with a null item, which the
            // null check at the top ignores.
            listMenuHome.SelectedItem = null;
            layoutDrawMenu.IsVisible = false;
        }

        /// <summary>
        /// Timer callback for logout. It returns true to keep polling while App.SERVICE_IS_RUNNING.
        /// Once that is false it deletes the user, registration, network, starter-kit and
        /// transaction tables, saves a user.json with an empty TOKEN, resets the cached starter-kit
        /// lists, switches to LogIn on the main thread and returns false to stop the timer.
        /// </summary>
        protected bool IsServiceStop()
        {
            if (!App.SERVICE_IS_RUNNING)
            {
                App.CARDatabase.Connection.DeleteAll<Users>();
                App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();

                ServiceWellario.SaveFile(new Users() { TOKEN = "" }, "user.json");

                App.TABLE_STATERKIT = new List<TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                LogIn login = new LogIn();

                Device.BeginInvokeOnMainThread(() =>
                {
                    HideDialog();

                    // In a navigation stack, LogIn is inserted below the root and the stack is
                    // popped to it, so LogIn becomes the only page; without a stack, LogIn is
                    // pushed modally in a new NavigationPage.
                    if (Navigation.NavigationStack.Count > 0)
                    {
                        Navigation.InsertPageBefore
                        (login, Navigation.NavigationStack[0]);
                        Navigation.PopToRootAsync();
                    }
                    else
                    {
                        var page = new NavigationPage(new LogIn());

                        Navigation.PushModalAsync(page,true);
                    }
                });

                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Only the membership gate applies before FAQ opens.
        /// </summary>
        private async void BtnFAQ_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser.AKSES_USER == 1)
            {
                await DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                return;
            }

            var page = new NavigationPage(new FormCSMaster())
            {
                Title = "FAQ",
                BarTextColor = Color.White
            };
            await Navigation.PushModalAsync(page, true);
        }

        /// <summary>
        /// Same two gates as Portofolio: membership, then a pending e-policy confirmation.
        /// </summary>
        private async void BtnPembinaan_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser.AKSES_USER == 1)
            {
                await DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                return;
            }

            HttpRequest http = new HttpRequest();

            string cekEpolis = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "Cekepolis",
                String.Format("Token={0}&Type={1}", App.CurrentUser.TOKEN, "notconfirm", ""),
                typeof(string)
            ) as string;

            if (cekEpolis == "true" || cekEpolis == "True")
            {
                await DisplayAlert("3iWellario", "Untuk dapat masuk ke menu Pembinaan silahkan Bapak/Ibu mempelajari dan menyetujui epolis terlebih dahulu.", "Ok");
                return;
            }

            var page = new NavigationPage(new FormListPembinaan())
            {
                Title = "Pembinaan",
                BarTextColor = Color.White
            };
            await Navigation.PushModalAsync(page, true);
        }

        /// <summary>
        /// Three gates in order: membership; the AAJI gate of RefreshPage, which blocks bonuses
        /// while STATUSAAJI is not "1"; then a pending e-policy confirmation.
        /// </summary>
        private async void BtnBonus_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser.AKSES_USER == 1)
            {
                await DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                return;
            }

            HttpRequest http = new HttpRequest();

            var cekSistem = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "ParameterAAJI",
                String.Format("Tanggal={0}", DateTime.Now),
                typeof(string)
            ) as string;

            if (cekSistem != "0" && App.CurrentStatusAAJI != "1")
            {
                if (App.CurrentUser.STATUSAAJI == null)
                {
                    await DisplayAlert("3iWellario", "Bonus Bapak/Ibu ditangguhkan karena belum terdaftar sebagai Agen berlisensi AAJI.", "Ok");
                    return;
                }

                if (App.CurrentUser.STATUSAAJI != "1")
                {
                    await DisplayAlert("3iWellario", "Bonus Bapak/Ibu ditangguhkan karena belum terdaftar sebagai Agen berlisensi AAJI.", "Ok");
                    return;
                }
            }

            HttpRequest http1 = new HttpRequest();

            string cekEpolis = await http1.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "Cekepolis",
                String.Format("Token={0}&Type={1}", App.CurrentUser.TOKEN, "notconfirm", ""),
                typeof(string)
            ) as string;

            if (cekEpolis == "true" || cekEpolis == "True")
            {
                await DisplayAlert("3iWellario", "Untuk dapat masuk ke menu Bonus silahkan Bapak/Ibu mempelajari dan menyetujui epolis terlebih dahulu.", "Ok");
                return;
            }

            var page = new NavigationPage(new FormListBonus())
            {
                Title = "Bonus",
                BarTextColor = Color.White
            };
            await Navigation.PushModalAsync(page, true);
        }

        /// <summary>
        /// Same two gates as Portofolio: membership, then a pending e-policy confirmation.
        /// </summary>
        private async void BtnBerita_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser.AKSES_USER == 1)
            {
                await DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                return;
            }

            HttpRequest http = new HttpRequest();

            string cekEpolis = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "Cekepolis",
                String.Format("Token={0}&Type={1}", App.CurrentUser.TOKEN, "notconfirm", ""),
                typeof(string)
            ) as string;

            if (cekEpolis == "true" || cekEpolis == "True")
            {
                await DisplayAlert("3iWellario", "Untuk dapat masuk ke menu News silahkan Bapak/Ibu mempelajari dan menyetujui epolis terlebih dahulu.", "Ok");
                return;
            }

            var page = new NavigationPage(new FormListBerita())
            {
                Title = "Berita",
                BarTextColor = Color.White
            };
            await Navigation.PushModalAsync(page, true);
        }

        /// <summary>
        /// When ParameterAAJI is anything but "0", entry is also refused while
        /// App.SERVICE_IS_RUNNING is true; after that the e-policy gate applies as for the other
        /// feature buttons.
        /// </summary>
        private async void BtnStaterKit_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser.AKSES_USER == 1)
            {
                await DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                return;
            }

            HttpRequest http = new HttpRequest();
            var cekSistem = await http.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "ParameterAAJI",
                String.Format("Tanggal={0}", DateTime.Now),
                typeof(string)
            ) as string;
            if (cekSistem != "0")
            {
                //check local first
                if (App.CurrentUser.AKSES_USER == 1)
                {
                    await DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                    return;
                }

                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("3iWellario", "Silahkan tunggu, aplikasi sedang melakukan sinkronisasi data eStater Kit.", "Ok");
                    return;
                }
            }

            HttpRequest http1 = new HttpRequest();

            string cekEpolis = await http1.RequestJSONObject(
                HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET,
                "Cekepolis",
                String.Format("Token={0}&Type={1}", App.CurrentUser.TOKEN, "notconfirm", ""),
                typeof(string)
            ) as string;

            if (cekEpolis == "true" || cekEpolis == "True")
            {
                await DisplayAlert("3iWellario", "Untuk dapat masuk ke menu Staterkit silahkan Bapak/Ibu mempelajari dan menyetujui epolis terlebih dahulu.", "Ok");
                return;
            }

            var page = new NavigationPage(new FormStaterKit())
            {
                Title = "eStarterKit",
                BarTextColor = Color.White
            };
            await Navigation.PushModalAsync(page, true);
        }

        /// <summary>
        /// Opens the registration list with no membership or e-policy gate.
        /// </summary>
        private async void BtnDaftarAgen_Clicked(object sender, EventArgs e)
        {

            var page = new NavigationPage(new FormListDaftar())
            {
                Title = "Daftar",
                BarTextColor = Color.White
            };

            await Navigation.PushModalAsync(page, true);
        }

        /// <summary>
        /// Also attached to the scroll view's Focused event when PROFILE builds the sub-menu, so
        /// losing focus hides the sub-menu.
        /// </summary>
        private void ListSubMenuHome_Focused(object sender, FocusEventArgs e)
        {
            if (!e.IsFocused)
            {
                layoutDrawSubMenu.IsVisible = false;
            }
        }

        //Sub Menu Event

        private async void ListSubMenuHome_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Each page entry opens only while its jml_ counter is 0; later selections only raise
            // the counter until OnAppearing resets it, so repeated taps before Home reappears do
            // not stack copies of the same page.
            if (e.SelectedItem != null)
            {
                string clsname = ((MenuHome)e.SelectedItem).ClassName;

                switch (clsname)
                {
                    case "DATADIRI":
                        {
                            if (jml_profil == 0)
                            {
                                // The counter rises before the membership check, so a non-member
                                // sees the alert once and later taps do nothing until Home appears
                                // again.
                                jml_profil++;
                                if (App.CurrentUser.AKSES_USER == 0)
                                {
                                    // App.Page is set to Home before the profile form opens.
                                    App.Page = this;
                                    var page = new NavigationPage(new FormProfile())
                                    {
                                        Title = "Profile",
                                        BarTextColor = Color.White
                                    };
                                    await Navigation.PushModalAsync(page, true);
                                }
                                else
                                {
                                    await DisplayAlert("3iWellario", "Anda belum bisa akses menu ini karena belum terdaftar sebagai anggota.", "Ok");
                                    return;
                                }
                            } else
                            {
                                jml_profil = jml_profil + 1;
                            }
                            break;
                        }
                    case "SPK":
                        {
                            if (jml_spk == 0)
                            {
                                jml_spk = jml_spk + 1;
                                var page = new NavigationPage(new MenuSPK())
                                {
                                    Title = "SPK",
                                    BarTextColor = Color.White
                                };
                                await Navigation.PushModalAsync(page, true);
                            }
                            else
                            {
                                jml_spk = jml_spk + 1;
                            }
                            break;
                        }
                    case "KARTUNAMA":
                        {
                            if (jml_kartunama == 0)
                            {
                                jml_kartunama = jml_kartunama + 1;
                                var page = new NavigationPage(new FormKartuNama())
                                {
                                    Title = "Kartu Nama",
                                    BarTextColor = Color.White
                                };
                                await Navigation.PushModalAsync(page, true);
                            }
                            else
                            {
                                jml_kartunama = jml_kartunama + 1;
                            }
                            break;
                        }
                    case "SERTIFIKAT":
                        {
                            if (jml_sertifikat == 0)
                            {
                                jml_sertifikat = jml_sertifikat + 1;
                                var page1 = new NavigationPage(new PembinaanSertifikat())
                                {
                                    Title = "Sertifikat",
                                    BarTextColor = Color.White
                                };
                                await App.PageHome.Navigation.PushModalAsync(page1, true);
                                break;
                            }
                            else
                            {
                                jml_sertifikat = jml_sertifikat + 1;
                            }
                            break;
                        }
                    case "MENUUTAMA":
                        {
                            // Goes back to the main drawer; the lines after the switch hide only
                            // the sub-menu, so the main drawer stays open.
                            layoutDrawSubMenu.IsVisible = false;

                            layoutDrawMenu.IsVisible = true;
                            break;
                        }
                    default:
                        break;
                }
            }

            // Clearing the selection fires ItemSelected again with a null item, which the null
            // check skips.
            listSubMenuHome.SelectedItem = null;
            layoutDrawSubMenu.IsVisible = false;
        }
    }
}
