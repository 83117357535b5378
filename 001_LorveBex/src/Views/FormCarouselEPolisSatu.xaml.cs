/*
 * Shows one page of the user's ePolis entries and gives each entry a panel of document rows. The
 * constructor stores this page's 1-based position (status) and the page count (total). OnAppearing
 * then runs InitData, which fetches the list through the "EPolis" REST call, rebuilds the local
 * TableEPolis1 table when on page 1, and binds the rows from EPolisData.GetData to a ListView of
 * EpolisViewCell. Each cell picks which document rows to show from the entry's PRODUK and
 * FLAGCONFIRM values and from a date-keyed server flag. Its buttons fetch PDFs or images over HTTP
 * and open them, or send the user's agree or disagree answer. App.Page is set to this page so the
 * cell's View button can test which page hosts it.
 */
using LorveBex.Models;
using LorveBex.Utils;
using EAF.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Asset = Plugin.Media.Abstractions.MediaFile;

namespace LorveBex.Views
{
    public partial class FormCarouselEPolisSatu : ContentPage
    {
        /// <summary>
        /// A deferred LINQ query over the local SQLite table. Nothing is read until a caller
        /// enumerates it, and each enumeration queries App.CARDatabase again. A caller therefore
        /// sees the rows as InitData last left them, not a snapshot taken when the property was
        /// read.
        /// </summary>
        public static IEnumerable<Utils.Tables.TableEPolis1> TABLE_EPOLIS
        {
            get { return from p in App.CARDatabase.Connection.Table<Utils.Tables.TableEPolis1>() select p; }
        }

        /// <summary>
        /// Rows shown in the list. InitData fills it through EPolisData.GetData on a worker thread,
        /// then assigns it as the ListView's ItemsSource on the UI thread after the await. It stays
        /// null until a load succeeds with a non-empty reply.
        /// </summary>
        private List<ViewTableEPolis> DataSource;
        /// <summary>
        /// Static, so every instance of this page shares one value; each constructor sets it back
        /// to false.
        /// </summary>
        public static bool IsLoadingJaringan;
        /// <summary>
        /// 1-based position of this page among the ePolis pages, taken from the constructor.
        /// InitData treats 1 as the first page. Only there does it recount total_r from the server,
        /// clear and refill the local table, and pick the first-page header text.
        /// </summary>
        public int status_r;
        /// <summary>
        /// Number of ePolis pages. On page 1, InitData replaces the constructor value with the
        /// number of results the server returned. On later pages the constructor value is kept and
        /// is used only to build the header text.
        /// </summary>
        public int total_r;

        /// <summary>
        /// Sets up the page chrome and the fixed help text; no data is loaded here. Loading waits
        /// for OnAppearing, so the two arguments only land in status_r and total_r for InitData to
        /// read later.
        /// </summary>
        public FormCarouselEPolisSatu(int status, int total)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            // The navigation bar and its back arrow are hidden. The page uses its own back control
            // (layoutBack holding btnBack) and closes itself as a modal, both from the tap and
            // from the hardware back button.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Header text scales with App.PixelRatioTextSize. For example, a ratio of 1.5 gives 20
            // × 1.5 = 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;

            // Tapping btnBack pops the modal this page was shown in. The returned task is not
            // awaited, so the tap handler returns before the pop finishes.
            TapGestureRecognizer backButtonTapped = new TapGestureRecognizer();
            backButtonTapped.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(backButtonTapped);

            // Stores this page in the static App.Page. EpolisViewCell.BtnView_Clicked casts
            // App.Page to a page type to choose which of its two branches opens the ePolis file,
            // so App.Page should still be this page while its cells are on screen.
            App.Page = this;

            lblKeterangan.TextColor = Color.Black;
            // The first help label is sized from App.PixelRatioTextSize; the bold spans in all
            // four help texts use a fixed 14-point bold system font.
            lblKeterangan.FontSize = 18 * App.PixelRatioTextSize;

            btnRefresh.FontSize = App.RatioTextSize;

            // Rows are used only through their own buttons, so the handler below undoes every
            // selection.
            ListViewPortofolio.ItemSelected += ListViewPortofolio_ItemSelected;

            IsLoadingJaringan = false;

            status_r = status;
            total_r = total;

            // Four numbered help notes are built as FormattedStrings so the key phrase in each can
            // be bold while the rest keeps the label's own style. Each note goes to its own label,
            // lblKeterangan to lblKeterangan4. The third note tells the user the PDF password is
            // the date of birth in one of two digit formats.
            FormattedString keterangan1 = new FormattedString();
            keterangan1.Spans.Add(new Span { Text = "1. Untuk membuka file ePolis, anda harus " });
            keterangan1.Spans.Add(new Span { Text = "install / mempunyai aplikasi PDF viewer (Google PDF viewer, Adobe Reader, dsb)", Font = Font.BoldSystemFontOfSize(14) });
            lblKeterangan.FormattedText = keterangan1;

            FormattedString keterangan2 = new FormattedString();
            keterangan2.Spans.Add(new Span { Text = "2. Yang bisa ditampilkan hanya " });
            keterangan2.Spans.Add(new Span { Text = "Agen / Pemegang Polis yg terdaftar secara online (Wellario)", Font = Font.BoldSystemFontOfSize(14) });
            lblKeterangan2.FormattedText = keterangan2;

            FormattedString keterangan3 = new FormattedString();
            keterangan3.Spans.Add(new Span { Text = "3. Password ePolis anda adalah " });
            keterangan3.Spans.Add(new Span { Text = "tanggal lahir ", Font = Font.BoldSystemFontOfSize(14) });
            keterangan3.Spans.Add(new Span { Text = "anda dengan " });
            keterangan3.Spans.Add(new Span { Text = "format ddMMyy (cth : 010580) ", Font = Font.BoldSystemFontOfSize(14) });
            keterangan3.Spans.Add(new Span { Text = "atau " });
            keterangan3.Spans.Add(new Span { Text = "ddMMyyyy (cth :01051980)", Font = Font.BoldSystemFontOfSize(14) });
            lblKeterangan3.FormattedText = keterangan3;

            FormattedString keterangan4 = new FormattedString();
            keterangan4.Spans.Add(new Span { Text = "4. Jika anda mempunyai lebih dari 1 ePolis, silahkan " });
            keterangan4.Spans.Add(new Span { Text = "slide / geser layar anda ke kiri atau kanan ", Font = Font.BoldSystemFontOfSize(14) });
            keterangan4.Spans.Add(new Span { Text = "untuk melihat ePolis anda" });
            lblKeterangan4.FormattedText = keterangan4;
        }

        /// <summary>
        /// Handles the hardware back button by popping the modal itself. It returns true, which
        /// tells Xamarin.Forms the press was handled, so the default back navigation does not also
        /// run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();

            return true;
        }

        /// <summary>
        /// Clears the selection at once so no row stays highlighted. Setting SelectedItem to null
        /// raises ItemSelected again with a null item. That call just sets null once more, and the
        /// chain stops there.
        /// </summary>
        void ListViewPortofolio_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            this.ListViewPortofolio.SelectedItem = null;
        }

        /// <summary>
        /// Loads data on every appearance. InitData is awaited before base.OnAppearing, so the base
        /// call runs only after the network call, the local table update and the list binding have
        /// finished.
        /// </summary>
        protected override async void OnAppearing()
        {
            await InitData();
            base.OnAppearing();

            // On Android with a major OS version of 15 or more, top padding is set to the status
            // bar height read through IStatusBarService. If no such service is registered,
            // DependencyService.Get returns null and the ?? falls back to 24. The Padding.Top < 10
            // test leaves a top padding of 10 or more untouched, so a later appearance does not
            // replace a padding already set.
            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                var statusBarHeight = Xamarin.Forms.DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        /// <summary>
        /// Fetches the user's ePolis list, sets the header text, syncs TableEPolis1 on page 1, and
        /// finally shows either the list or the NoData panel. With no logged-in user it returns at
        /// once and leaves the views as they were. The three visibility lines put the page into its
        /// loading state: indicator shown, list and NoData hidden.
        /// </summary>
        public async Task InitData()
        {
            if (App.CurrentUser == null) return;
            this.NoData.IsVisible = false;
            this.LayoutIndicator.IsVisible = true;
            this.ListViewPortofolio.IsVisible = false;

            // IsCompleted becomes true only when the reply has at least one result, and it decides
            // at the end between binding the list and showing NoData. i is the 1-based position of
            // each result in the reply and is stored in ID_ARRAY.
            bool IsCompleted = false;
            int i = 1;

            // A GET to the "EPolis" call on the User service with the session token, deserialised
            // as BindingGetEPolis. The trailing empty-string argument has no placeholder in the
            // format, so string.Format ignores it and the query is just Token= followed by the
            // token.
            object epolisLogin = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "EPolis",
             string.Format("Token={0}", App.CurrentUser.TOKEN, ""), typeof(BindingGetEPolis));

            // The as-cast leaves epolis null for a null reply or one of another type, and the code
            // below treats that the same as having no data.
            BindingGetEPolis epolis = epolisLogin as BindingGetEPolis;

            if (epolis != null)
            {
                 // The header depends on where this page sits. On page 1, total_r is recounted
                 // from the reply: 1 result gives "Halaman 1 dari 1 halaman.", and 3 results add
                 // the swipe-left hint. A middle page (2 of 3) gets both hints, and the last page
                 // (3 of 3) gets only the swipe-right hint. With 0 results on page 1, total_r
                 // becomes 0 and the swipe-left text is chosen, but the NoData panel then replaces
                 // the list below.
                 if (status_r == 1)
                    {
                        total_r = epolis.Result?.Count ?? 0;
                        if (status_r == total_r)
                        {
                            lblhalaman.Text = "Halaman " + status_r + " dari " + total_r + " halaman.";
                        }
                        else
                        {
                            lblhalaman.Text = "Halaman " + status_r + " dari " + total_r + " halaman. >> (Geser ke kiri untuk melihat epolis selanjutnya)";
                        }
                    }
                    else if (status_r != total_r && status_r != 1)
                    {
                        lblhalaman.Text = "(Geser ke kanan untuk melihat epolis sebelumnya) <<. Halaman " + status_r + " dari " + total_r + " halaman. >> (Geser ke kiri untuk melihat epolis selanjutnya)";
                    }
                    else if (status_r == total_r)
                    {
                        lblhalaman.Text = "(Geser ke kanan untuk melihat epolis sebelumnya) <<. Halaman " + status_r + " dari " + total_r + " halaman.";
                    }

                // On page 1, every local TableEPolis1 row is deleted on a worker thread before the
                // results are written back, so the table ends up holding only the rows from this
                // reply. The await makes the delete finish before the insert loop starts. Later
                // pages skip both the delete and the loop and leave the table as page 1 left it.
                if (status_r == 1)
                {
                    await Task.Run(() =>
                    {
                        var collectionOld = from p in App.CARDatabase.Connection.Table<Utils.Tables.TableEPolis1>() select p;
                        foreach (Utils.Tables.TableEPolis1 item in collectionOld)
                            App.CARDatabase.Connection.Delete(item);
                    });
                }
            }
            else
            {
                // For a missing reply this sets NoData with a Refresh button. The second null
                // check below then relabels the button Retry and returns, so Retry is what the
                // user ends up seeing.
                this.LayoutIndicator.IsVisible = false;
                this.ListViewPortofolio.IsVisible = false;
                this.NoData.IsVisible = true;
                lblMessage.Text = "Tidak ada data yang dapat ditampilkan.";
                btnRefresh.Text = "Refresh";
            }

            if (epolis != null)
            {
                // A reply whose Result is null or empty leaves IsCompleted false and ends in the
                // NoData panel with a Refresh button.
                if (epolis.Result != null)
                {
                    if (epolis.Result.Count > 0)
                    {
                        if (status_r == 1)
                        {
                            // Writes each result on page 1, matching first on NOPOLIS and then on
                            // NOPOLIS with NAMAFILE. If no row has that policy number, it inserts.
                            // If the policy number exists but not with that file name, it inserts
                            // a second row. If both match, it updates the row found by NOPOLIS
                            // alone. For results A/f1, A/f2, A/f1: the first two insert with
                            // ID_ARRAY 1 and 2, and the third overwrites whichever A row the
                            // NOPOLIS query returns first, giving it NAMAFILE f1 and ID_ARRAY 3.
                            // Unlike the delete, these queries run on the calling thread.
                            foreach (var value in epolis.Result)
                            {
                                Utils.Tables.TableEPolis1 table = App.CARDatabase.Connection.Table<Utils.Tables.TableEPolis1>().Where(p => p.NOPOLIS == value.NOPOLIS).FirstOrDefault();
                                if (table == null)
                                {
                                    Utils.Tables.TableEPolis1 epol = new Utils.Tables.TableEPolis1()
                                    {
                                        NOMEMBER = value.NOMEMBER,
                                        NOPOLIS = value.NOPOLIS,
                                        NOSPAJ = value.NOSPAJ,
                                        PATHFILE = value.PATHFILE,
                                        STATUS = value.STATUS,
                                        ID_ARRAY = i,
                                        NAMAFILE = value.NAMAFILE,
                                        FLAGCONFIRM = value.FLAGCONFIRM,
                                        TGLCONFIRM = value.TGLCONFIRM,
                                        PRODUK = value.PRODUK,
                                        TGLISSUED = value.TGLISSUED,
                                        TGLJATUHTEMPO = value.TGLJATUHTEMPO
                                    };
                                    App.CARDatabase.Connection.Insert(epol);
                                }
                                else if (App.CARDatabase.Connection.Table<Utils.Tables.TableEPolis1>().Where(p => p.NOPOLIS == value.NOPOLIS && p.NAMAFILE == value.NAMAFILE).FirstOrDefault() == null)
                                {
                                    Utils.Tables.TableEPolis1 epol = new Utils.Tables.TableEPolis1()
                                    {
                                        NOMEMBER = value.NOMEMBER,
                                        NOPOLIS = value.NOPOLIS,
                                        NOSPAJ = value.NOSPAJ,
                                        PATHFILE = value.PATHFILE,
                                        STATUS = value.STATUS,
                                        ID_ARRAY = i,
                                        NAMAFILE = value.NAMAFILE,
                                        FLAGCONFIRM = value.FLAGCONFIRM,
                                        TGLCONFIRM = value.TGLCONFIRM,
                                        PRODUK = value.PRODUK,
                                        TGLISSUED = value.TGLISSUED,
                                        TGLJATUHTEMPO = value.TGLJATUHTEMPO
                                    };
                                    App.CARDatabase.Connection.Insert(epol);
                                }
                                else
                                {
                                    // Every field, ID_ARRAY included, is copied from the current
                                    // result. The matched row therefore takes the latest result's
                                    // data and position, even if an earlier result had written it.
                                    table.NOMEMBER = value.NOMEMBER;
                                    table.NOPOLIS = value.NOPOLIS;
                                    table.NOSPAJ = value.NOSPAJ;
                                    table.PATHFILE = value.PATHFILE;
                                    table.STATUS = value.STATUS;
                                    table.ID_ARRAY = i;
                                    table.NAMAFILE = value.NAMAFILE;
                                    table.FLAGCONFIRM = value.FLAGCONFIRM;
                                    table.TGLCONFIRM = value.TGLCONFIRM;
                                    table.PRODUK = value.PRODUK;
                                    table.TGLISSUED = value.TGLISSUED;
                                    table.TGLJATUHTEMPO = value.TGLJATUHTEMPO;
                                    App.CARDatabase.Connection.Update(table);
                                }
                                // i advances for every result, whichever branch ran, so ID_ARRAY
                                // follows reply order: the fifth result gets 5 even if it only
                                // updated an existing row.
                                i++;
                            }
                        }

                        // Set for any non-empty reply, including on later pages where nothing was
                        // written locally, so those pages still go on to read rows through
                        // GetData.
                        IsCompleted = true;
                    }
                }
            }
            else
            {
                // Shown when the reply was not a BindingGetEPolis. The return skips the
                // IsCompleted branch, so the list stays hidden and the button reads Retry.
                this.LayoutIndicator.IsVisible = false;
                this.NoData.IsVisible = true;
                lblMessage.Text = "Tidak ada data yang dapat ditampilkan.";
                btnRefresh.Text = "Retry";
                return;
            }

            // On success, rows are read through EPolisData.GetData on a worker thread with this
            // page's position. After the await, the ListView is configured and shown on the UI
            // thread. HasUnevenRows lets each EpolisViewCell take its own height, since cells hide
            // and show different sets of rows.
            if (IsCompleted)
            {
                await Task.Run(() =>
                {
                    DataSource = EPolisData.GetData(status_r);
                });

                this.ListViewPortofolio.ItemsSource = DataSource;
                this.ListViewPortofolio.SeparatorVisibility = SeparatorVisibility.Default;
                this.ListViewPortofolio.SeparatorColor = Color.Silver;
                this.ListViewPortofolio.IsPullToRefreshEnabled = false;
                this.ListViewPortofolio.HasUnevenRows = true;
                // DataTemplate(typeof(EpolisViewCell)) builds each cell with its parameterless
                // constructor and sets the cell's BindingContext to one item of DataSource. Every
                // cell handler relies on that by casting BindingContext to ViewTableEPolis.
                this.ListViewPortofolio.ItemTemplate = new DataTemplate(typeof(EpolisViewCell));
                this.ListViewPortofolio.EndRefresh();
                this.LayoutIndicator.IsVisible = false;
                this.ListViewPortofolio.IsVisible = true;
            }
            else
            {
                // Reached when the reply existed but had no results. The panel offers Refresh, not
                // the Retry used for a failed reply.
                this.LayoutIndicator.IsVisible = false;
                this.ListViewPortofolio.IsVisible = false;
                this.NoData.IsVisible = true;
                lblMessage.Text = "Tidak ada data yang dapat ditampilkan.";
                btnRefresh.Text = "Refresh";
            }
        }

        /// <summary>
        /// One ePolis entry drawn in code as two side-by-side columns: captions on the left, View
        /// buttons on the right. The constructor creates every control, wires the click handlers
        /// and lays them out once. OnAppearing shows or hides rows for the bound ViewTableEPolis.
        /// Each handler reads the same BindingContext to build its request and pushes any new page
        /// on App.PageHome.
        /// </summary>
        public class EpolisViewCell : ViewCell
        {
            /// <summary>
            /// Controls are kept as fields so OnAppearing and the handlers can change their text
            /// and visibility after the constructor has placed them. Several of the Button fields
            /// are display-only boxes with a white background and no click handler.
            /// </summary>
            private Label lblNoPolis, lblNoSPAJ, lblTglMulai, lblTglJatuhTempo, lblNamaPolis, lblNamaTertanggung;
            private Button lblJudulNoSPAJ, lblIlustrasi, lblSpasi;
            private Button btnView, btnSPAJ, btnPernyataan, btnIlustrasi, btnGalriDor, lblePolis, lblGalriDor, lblPernyataan, lblPersetujuan, btnPersetujuan, lblCatatan, btnCatatan, lblKup,
                          btnKup, lblKtp, btnKtp, lblPernyataanUrl, btnPernyataanUrl, lblKtpPolis, btnKtpPolis, lblKtpTertanggung, btnKtpTertanggung;
            /// <summary>
            /// Mostly blank-text labels placed between the named rows of a column. OnAppearing
            /// shows and hides several of them together with particular buttons so the two columns
            /// stay level. lblLampiran and lblDokumen carry the "Lampiran : " and "Dokumen : "
            /// headings.
            /// </summary>
            private Label lblLampiran, lblKosong, lblDokumen, lblEmpty, lblsatu, lbldua, lbltiga, lblempat, lblllima, lblenam, lbltujuh, lbldelapan, lblsembilan, lblsepuluh,
                          lblsebelas, lblduabelas, lbltigabelas, lblempatbelas, lbllimabelas;
            private Button lblgrafik;
            private Button btngrafik;
            private Label lblePolisBaru, lblSPAJBaru, lblGalriDorBaru, lblIlustrasiBaru, lblGrafikBaru, lblCatatanBaru, lblPernyataanBaru, lblKupBaru, lblPernyataanUrlBaru, lblKtpBaru,
                          lblKtpPolisBaru, lblKtpTertanggungBaru, lblTandaTerima;
            private Label lblSpasiSatu, lblSpasiDua, lblSpasiTiga, lblSpasiEmpat, lblSpasiLima;
            private Button btnSetuju, btnTdkSetuju;
            private Label lblDataAsuransi, lblRincianManfaat, lblIlustrasiManfaat;
            private Button btnDataAsuransi, btnRincianManfaat, btnIlustrasiManfaat;

            private Label lblSpaceOne, lblSpaceTwo, lblSpaceThree;

            /// <summary>
            /// Blank labels; susah1 and susah3 sit in the left column and susah2 in the right
            /// column.
            /// </summary>
            private Label susah1, susah2, susah3;

            /// <summary>
            /// Runs when the cell is shown and fills it from the bound ViewTableEPolis. It sets the
            /// fixed texts first, then the agreement block from FLAGCONFIRM, then the document rows
            /// from PRODUK. For products other than 2 it also uses a server flag. BindingContext
            /// must already hold a ViewTableEPolis, or the cast throws.
            /// </summary>
            protected override async void OnAppearing()
            {
                ViewTableEPolis obj = (ViewTableEPolis)BindingContext;
                // Spaces inside the captions push the colons toward one column. TGLISSUED is
                // formatted as two-digit day, short month name in the current culture, and
                // four-digit year. TGLJATUHTEMPO is appended in its default string form.
                lblNoPolis.Text = "No. Polis                       : " + obj.NOPOLIS;
                lblNoSPAJ.Text = "No. SPAJ                      : " + obj.NOSPAJ;
                lblTglMulai.Text = "Tanggal Mulai              : " + obj.TGLISSUED.ToString("dd-MMM-yyyy");
                lblTglJatuhTempo.Text = "Tanggal Jatuh Tempo : " + obj.TGLJATUHTEMPO;

                #region Pengaturan fungsi tombol Setuju dan Tidak Setuju

                //FlagConfirm = 0 (Belum memilih Setuju/Tidak Setuju)
                //FlagConfirm = 1 (Sudah memilih Setuju)
                //FlagConfirm = 2 (Sudah memilih Tidak Setuju)

                if (obj.FLAGCONFIRM == 0)
                {
                    // With no answer yet (0), the statement ends with "hal dibawah ini", and both
                    // buttons and all five spacers show. After agreeing (1), both buttons and all
                    // spacers but the first are hidden, so the choice cannot be changed from this
                    // cell. After disagreeing (2), the same controls as for 0 show, so the user
                    // can still agree. Any other value hides the whole block.
                    lblTandaTerima.Text = "Saya telah menerima, membaca, memahami dan saya menyatakan hal dibawah ini terhadap isi polis tersebut";
                    lblTandaTerima.IsVisible = true;
                    btnSetuju.IsVisible = true;
                    btnTdkSetuju.IsVisible = true;
                    lblSpasiSatu.IsVisible = true;
                    lblSpasiDua.IsVisible = true;
                    lblSpasiTiga.IsVisible = true;
                    lblSpasiEmpat.IsVisible = true;
                    lblSpasiLima.IsVisible = true;
                }
                else if (obj.FLAGCONFIRM == 1)
                {
                    lblTandaTerima.Text = "Saya telah menerima, membaca, memahami dan saya menyatakan setuju terhadap isi polis tersebut";
                    lblTandaTerima.IsVisible = true;
                    btnSetuju.IsVisible = false;
                    btnTdkSetuju.IsVisible = false;
                    lblSpasiSatu.IsVisible = true;
                    lblSpasiDua.IsVisible = false;
                    lblSpasiTiga.IsVisible = false;
                    lblSpasiEmpat.IsVisible = false;
                    lblSpasiLima.IsVisible = false;
                }
                else if (obj.FLAGCONFIRM == 2)
                {
                    lblTandaTerima.Text = "Saya telah menerima, membaca, memahami dan saya menyatakan tidak setuju terhadap isi polis tersebut";
                    lblTandaTerima.IsVisible = true;
                    btnSetuju.IsVisible = true;
                    btnTdkSetuju.IsVisible = true;
                    lblSpasiSatu.IsVisible = true;
                    lblSpasiDua.IsVisible = true;
                    lblSpasiTiga.IsVisible = true;
                    lblSpasiEmpat.IsVisible = true;
                    lblSpasiLima.IsVisible = true;
                }
                else
                {
                    lblTandaTerima.IsVisible = false;
                    btnSetuju.IsVisible = false;
                    btnTdkSetuju.IsVisible = false;
                    lblSpasiSatu.IsVisible = false;
                    lblSpasiDua.IsVisible = false;
                    lblSpasiTiga.IsVisible = false;
                    lblSpasiEmpat.IsVisible = false;
                    lblSpasiLima.IsVisible = false;
                }

                #endregion

                #region Pengaturan Tabel

                // Product 2 shows the Data Asuransi, Ringkasan Manfaat and Ilustrasi Manfaat rows
                // with their spacers and hides the Lampiran group, with no server call. Every
                // other product takes the else branch, which hides those three rows and decides
                // the Lampiran rows from the ParameterEPolisGalridorPro flag.
                if (obj.PRODUK == 2)
                {
                    this.lblDataAsuransi.IsVisible = true;
                    this.lblRincianManfaat.IsVisible = true;
                    this.lblIlustrasiManfaat.IsVisible = true;
                    this.btnDataAsuransi.IsVisible = true;
                    this.btnRincianManfaat.IsVisible = true;
                    this.btnIlustrasiManfaat.IsVisible = true;

                    this.lblSpaceOne.IsVisible = true;
                    this.lblSpaceTwo.IsVisible = true;
                    this.lblSpaceThree.IsVisible = true;

                    this.lblLampiran.IsVisible = false;
                    this.lblGalriDorBaru.IsVisible = false;
                    this.lblempat.IsVisible = false;
                    this.lblIlustrasiBaru.IsVisible = false;
                    this.lblllima.IsVisible = false;
                    this.lblGrafikBaru.IsVisible = false;
                    this.lblenam.IsVisible = false;
                    this.lblCatatanBaru.IsVisible = false;
                    this.lbltujuh.IsVisible = false;
                    this.lblPernyataanBaru.IsVisible = false;

                    this.btnGalriDor.IsVisible = false;
                    this.btnIlustrasi.IsVisible = false;
                    this.btngrafik.IsVisible = false;
                    this.btnCatatan.IsVisible = false;
                    this.btnPernyataan.IsVisible = false;
                }
                else
                {
                    this.lblDataAsuransi.IsVisible = false;
                    this.lblRincianManfaat.IsVisible = false;
                    this.lblIlustrasiManfaat.IsVisible = false;
                    this.btnDataAsuransi.IsVisible = false;
                    this.btnRincianManfaat.IsVisible = false;
                    this.btnIlustrasiManfaat.IsVisible = false;

                    this.lblSpaceOne.IsVisible = false;
                    this.lblSpaceTwo.IsVisible = false;
                    this.lblSpaceThree.IsVisible = false;

                    // With no logged-in user the method returns here. The Lampiran rows keep the
                    // state they already had, and base.OnAppearing at the end is skipped.
                    if (App.CurrentUser == null) return;
                    // The flag is first asked for the user's join date, sent as yyyy-MM-dd.
                    string tgljoin = Convert.ToDateTime(App.CurrentUser.TGL_JOIN).ToString("yyyy-MM-dd");

                    HttpRequest req = new HttpRequest();
                    // ParameterEPolisGalridorPro returns a string flag for a date. Only the exact
                    // string "1" turns on the Ilustrasi, Grafik and Catatan rows below; any other
                    // value, or a null reply, hides them.
                    object idFlag = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ParameterEPolisGalridorPro",
                                  string.Format("Tanggal={0}", tgljoin), typeof(string));

                    string idParam = idFlag as string;


                    // If the entry has a confirmation date, the flag for that date replaces the
                    // join-date flag. An unset DateTime formats as 0001-01-01, so an entry never
                    // confirmed keeps the join-date flag. If the second call returns nothing
                    // usable, idParam becomes null, which counts as not "1".
                    if (obj.TGLCONFIRM.ToString("yyyy-MM-dd") != "0000-00-00")
                    {
                        if (obj.TGLCONFIRM.ToString("yyyy-MM-dd") != "0001-01-01")
                        {
                            string tglconfirm = Convert.ToDateTime(obj.TGLCONFIRM).ToString("yyyy-MM-dd");

                            object idFlag2 = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ParameterEPolisGalridorPro",
                                          string.Format("Tanggal={0}", tglconfirm), typeof(string));

                            idParam = idFlag2 as string;
                        }
                    }

                    // The Lampiran heading, the main attachment row and its spacer are switched on
                    // before the flag checks. The three identical flag tests then show or hide the
                    // Ilustrasi, Grafik and Catatan rows together with their buttons.
                    this.lblLampiran.IsVisible = true;
                    this.lblGalriDorBaru.IsVisible = true;
                    this.lblempat.IsVisible = true;

                    if (idParam == "1")
                    {
                        this.lblIlustrasiBaru.IsVisible = true;
                        this.btnIlustrasi.IsVisible = true;
                        this.lblempat.IsVisible = true;
                    }
                    else
                    {
                        this.lblIlustrasiBaru.IsVisible = false;
                        this.btnIlustrasi.IsVisible = false;
                        this.lblempat.IsVisible = false;
                    }

                    this.lblllima.IsVisible = true;

                    if (idParam == "1")
                    {
                        this.lblGrafikBaru.IsVisible = true;
                        this.btngrafik.IsVisible = true;
                        this.lblllima.IsVisible = true;
                    }
                    else
                    {
                        this.lblGrafikBaru.IsVisible = false;
                        this.btngrafik.IsVisible = false;
                        this.lbllimabelas.IsVisible = false;
                    }

                    this.lblenam.IsVisible = true;

                    if (idParam == "1")
                    {
                        this.lblCatatanBaru.IsVisible = true;
                        this.btnCatatan.IsVisible = true;
                        this.lblenam.IsVisible = true;
                        this.lbltujuh.IsVisible = true;
                    }
                    else
                    {
                        this.lblCatatanBaru.IsVisible = false;
                        this.btnCatatan.IsVisible = false;
                        this.lblenam.IsVisible = false;
                        this.lbltujuh.IsVisible = false;
                    }

                    // The Surat Pernyataan row and the main attachment button are shown whatever
                    // the flag; products 3, 4 and 5 below hide the Surat Pernyataan row again.
                    this.lbltujuh.IsVisible = true;
                    this.lblPernyataanBaru.IsVisible = true;

                    this.btnGalriDor.IsVisible = true;
                    this.btnPernyataan.IsVisible = true;

                    // Products 3, 4 and 5 rename the main attachment row and then hide rows
                    // regardless of the flag chosen above. Any other product keeps the GalriDorPro
                    // labels.
                    if (obj.PRODUK == 3)
                    {
                        // Product 3 keeps only the renamed main attachment row from the Lampiran
                        // group. It also hides the KUP row and the Surat Pernyataan Calon row with
                        // its second line in lblsepuluh. Its KTP caption is changed to "KTP
                        // Peserta".
                        this.lblGalriDorBaru.Text = "     RensaZo";
                        this.lblKtpTertanggungBaru.Text = "     KTP Peserta";

                        this.lblIlustrasiBaru.IsVisible = false;
                        this.btnIlustrasi.IsVisible = false;
                        this.lblGrafikBaru.IsVisible = false;
                        this.btngrafik.IsVisible = false;
                        this.lblCatatanBaru.IsVisible = false;
                        this.btnCatatan.IsVisible = false;
                        this.lblenam.IsVisible = false;
                        this.lbltujuh.IsVisible = false;
                        this.lblPernyataanBaru.IsVisible = false;
                        this.btnPernyataan.IsVisible = false;
                        this.lblKup.IsVisible = false;
                        this.lblKupBaru.IsVisible = false;
                        this.btnKup.IsVisible = false;
                        this.btnPernyataanUrl.IsVisible = false;
                        this.lblPernyataanUrl.IsVisible = false;
                        this.lblPernyataan.IsVisible = false;
                        this.lblllima.IsVisible = false;
                        this.lbldelapan.IsVisible = false;
                        this.lblPernyataanUrlBaru.IsVisible = false;
                        this.lblsepuluh.IsVisible = false;
                    }
                    else if (obj.PRODUK == 4)
                    {
                        // Product 4 shows the KUP row, whose button opens that product's own KUP
                        // asset in BtnKup_Clicked. It also shows the Surat Pernyataan Calon row
                        // with its "Pemegang Polis" second line in lblsepuluh and the lbllimabelas
                        // spacer.
                        this.lblGalriDorBaru.Text = "     Asuransi Istikmal";
                        this.lblKtpTertanggungBaru.Text = "     KTP Peserta";

                        this.lblIlustrasiBaru.IsVisible = false;
                        this.btnIlustrasi.IsVisible = false;
                        this.lblGrafikBaru.IsVisible = false;
                        this.btngrafik.IsVisible = false;
                        this.lbllimabelas.IsVisible = true;
                        this.lblCatatanBaru.IsVisible = false;
                        this.btnCatatan.IsVisible = false;
                        this.lblenam.IsVisible = false;
                        this.lbltujuh.IsVisible = false;
                        this.lblPernyataanBaru.IsVisible = false;
                        this.btnPernyataan.IsVisible = false;
                        this.lblKup.IsVisible = true;
                        this.lblKupBaru.IsVisible = true;
                        this.btnKup.IsVisible = true;
                        this.btnPernyataanUrl.IsVisible = true;
                        this.lblPernyataanUrl.IsVisible = false;
                        this.lblPernyataan.IsVisible = false;
                        this.lblllima.IsVisible = true;
                        this.lbldelapan.IsVisible = false;
                        this.lblPernyataanUrlBaru.IsVisible = true;
                        this.lblsepuluh.IsVisible = true;
                    }else if(obj.PRODUK == 5)
                    {
                        // Product 5 matches product 4 except that the KUP row and the lbllimabelas
                        // spacer are hidden, lblsembilan is hidden too, and the last KTP caption
                        // reads "KTP Tertanggung".
                        this.lblGalriDorBaru.Text = "     Proteksi 8";
                        this.lblKtpTertanggungBaru.Text = "     KTP Tertanggung";

                        this.lblIlustrasiBaru.IsVisible = false;
                        this.btnIlustrasi.IsVisible = false;
                        this.lblGrafikBaru.IsVisible = false;
                        this.btngrafik.IsVisible = false;
                        this.lbllimabelas.IsVisible = false;
                        this.lblCatatanBaru.IsVisible = false;
                        this.btnCatatan.IsVisible = false;
                        this.lblenam.IsVisible = false;
                        this.lbltujuh.IsVisible = false;
                        this.lblPernyataanBaru.IsVisible = false;
                        this.btnPernyataan.IsVisible = false;
                        this.lblKup.IsVisible = false;
                        this.lblKupBaru.IsVisible = false;
                        this.btnKup.IsVisible = false;
                        this.btnPernyataanUrl.IsVisible = true;
                        this.lblPernyataanUrl.IsVisible = false;
                        this.lblPernyataan.IsVisible = false;
                        this.lblllima.IsVisible = true;
                        this.lbldelapan.IsVisible = false;
                        this.lblsembilan.IsVisible = false;
                        this.lblPernyataanUrlBaru.IsVisible = true;
                        this.lblsepuluh.IsVisible = true;
                    }
                    else
                    {
                        // Any product other than 2 to 5 gets the constructor's captions back. KUP,
                        // Surat Pernyataan Calon and KTP rows are not set here and keep the
                        // visibility they already had.
                        this.lblGalriDorBaru.Text = "     GalriDorPro";
                        this.lblKtpTertanggungBaru.Text = "     KTP Tertanggung";
                    }
                }

    #endregion

                base.OnAppearing();
            }

            /// <summary>
            /// The shared pattern of the PDF handlers: show the wait dialog, GET a BindingFile for
            /// this entry's NOMEMBER and NOSPAJ, and open DATA through App.OpenPdfBinary when
            /// STATUS is 1 and DATA is present. A STATUS other than 1 shows "Session Login
            /// Expired". A null DATA, or a reply that is not a BindingFile, shows a "nothing to
            /// show" alert. Errors from opening the PDF are swallowed, so those cases still reach
            /// HideDialog.
            /// </summary>
            private async void BtnIlustrasiManfaat_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                ViewTableEPolis vte = (ViewTableEPolis)BindingContext;

                HttpRequest req = new HttpRequest();

                // The IlustrasiGainShowShowNew call with the entry's member and SPAJ numbers; no
                // session token goes with it.
                object response = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "IlustrasiGainShowShowNew",
                                  string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile));

                BindingFile files = response as BindingFile;

                if (files != null)
                {
                    if (files.STATUS == 1)
                    {
                        if (files.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(files.DATA);
                            }
                            catch { }
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("ePolis", "Tidak ada Ilustrasi Manfaat yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await App.PageHome.DisplayAlert("ePolis", "Tidak ada Ilustrasi Manfaat yang dapat ditampilkan.", "Ok");
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Same flow as BtnIlustrasiManfaat_Clicked against FormRINCIANMANFAATASURANSISHOWNEW.
            /// Its alerts call the document Ringkasan Manfaat, the caption on its row.
            /// </summary>
            private async void BtnRincianManfaat_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                ViewTableEPolis vte = (ViewTableEPolis)BindingContext;

                HttpRequest req = new HttpRequest();

                object response = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormRINCIANMANFAATASURANSISHOWNEW",
                                  string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile));

                BindingFile files = response as BindingFile;

                if (files != null)
                {
                    if (files.STATUS == 1)
                    {
                        if (files.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(files.DATA);
                            }
                            catch { }
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("ePolis", "Tidak ada Ringkasan Manfaat yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await App.PageHome.DisplayAlert("ePolis", "Tidak ada Ringkasan Manfaat yang dapat ditampilkan.", "Ok");
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Same flow as BtnIlustrasiManfaat_Clicked against FormDATAASURANSISHOWNEW, for the
            /// Data Asuransi row that only product 2 shows.
            /// </summary>
            private async void BtnDataAsuransi_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                ViewTableEPolis vte = (ViewTableEPolis)BindingContext;

                HttpRequest req = new HttpRequest();

                object response = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormDATAASURANSISHOWNEW",
                                  string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile));

                BindingFile files = response as BindingFile;

                if (files != null)
                {
                    if (files.STATUS == 1)
                    {
                        if (files.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(files.DATA);
                            }
                            catch { }
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("ePolis", "Tidak ada Data Asuransi yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await App.PageHome.DisplayAlert("ePolis", "Tidak ada Data Asuransi yang dapat ditampilkan.", "Ok");
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Records a disagree answer (flagconfirm=2) for this policy after a Ya/Tidak prompt;
            /// choosing Tidak does nothing. On STATUS 1 it confirms with an alert and pushes
            /// FormCS(1) as a new modal page. Any other STATUS shows the server's MESSAGE. A reply
            /// that is not a ModelConfirmePolis shows nothing. This handler does not change
            /// FLAGCONFIRM or the cell's buttons itself.
            /// </summary>
            private async void BtnTdkSetuju_Clicked(object sender, EventArgs e)
            {
                bool a = await App.PageHome.DisplayAlert("ePolis", "Apakah anda sudah yakin untuk memilih tidak setuju terhadap isi polis tersebut ?", "Ya", "Tidak");

                if (a)
                {
                    ViewTableEPolis vte = (ViewTableEPolis)BindingContext;

                    HttpRequest req = new HttpRequest();
                    // The policy number and flag go in the query with the session token. As in
                    // other calls, the trailing empty-string argument has no placeholder and is
                    // ignored.
                    ModelConfirmePolis mc = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "confirmepolis",
                                  string.Format("token={0}&nopolis={1}&flagconfirm={2}", App.CurrentUser.TOKEN, vte.NOPOLIS, 2, ""), typeof(ModelConfirmePolis)) as ModelConfirmePolis;

                    if (mc != null)
                    {
                        if (mc.STATUS == 1)
                        {
                            await App.PageHome.DisplayAlert("ePolis", "Saya telah menerima, membaca, memahami dan saya menyatakan tidak setuju terhadap isi polis tersebut.", "Ok");
                            // New pages are pushed as modal NavigationPages on App.PageHome's
                            // navigation, not on this cell's, each with a title and white bar
                            // text.
                            NavigationPage nav = new NavigationPage(new FormCS(1));
                            nav.Title = "Layanan";
                            nav.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(nav, true);
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("ePolis", mc.MESSAGE, "Ok");
                        }
                    }
                }
            }

            /// <summary>
            /// Records an agree answer (flagconfirm=1) with no prompt first. On STATUS 1 it
            /// confirms with an alert and pushes a new FormCarouselEPolis as a modal page. Any
            /// other STATUS shows the server's MESSAGE, and a reply of another type shows nothing.
            /// </summary>
            private async void BtnSetuju_Clicked(object sender, EventArgs e)
            {
                ViewTableEPolis vte = (ViewTableEPolis)BindingContext;

                HttpRequest req = new HttpRequest();
                ModelConfirmePolis mc = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "confirmepolis",
                              string.Format("token={0}&nopolis={1}&flagconfirm={2}", App.CurrentUser.TOKEN, vte.NOPOLIS, 1, ""), typeof(ModelConfirmePolis)) as ModelConfirmePolis;

                if (mc != null)
                {
                    if (mc.STATUS == 1)
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Saya telah menerima, membaca, memahami dan saya menyatakan setuju terhadap isi polis tersebut.", "Ok");
                        NavigationPage nav = new NavigationPage(new FormCarouselEPolis());
                        nav.Title = "EPolis";
                        nav.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("ePolis", mc.MESSAGE, "Ok");
                    }
                }
            }

            /// <summary>
            /// Opens FormGrafik in a modal NavigationPage on App.PageHome; nothing from the bound
            /// entry is passed to it.
            /// </summary>
            private async void Btngrafik_Clicked(object sender, EventArgs e)
            {
                NavigationPage nav = new NavigationPage(new FormGrafik());
                nav.Title = "Grafik";
                nav.BarTextColor = Color.White;
                await App.PageHome.Navigation.PushModalAsync(nav, true);
            }

            /// <summary>
            /// The two-step lookup shared by the four image handlers. ShowKTPTertanggung returns a
            /// stored path for the user, and null or "0" means there is none, so nothing happens.
            /// Otherwise the fourth '/'-separated part, minus its last 10 characters, goes to
            /// getdokumen as nmfile. The path needs at least four parts and that part at least 10
            /// characters, or the index or Substring throws. A getdokumen value other than null or
            /// "0" is opened as an image; otherwise the KTPTertanggung page is pushed.
            /// </summary>
            private async void BtnKtpTertanggung_Clicked(object sender, EventArgs e)
            {
                HttpRequest req = new HttpRequest();

                string namafile = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                                          "ShowKTPTertanggung", string.Format("UserId={0}", App.CurrentUser.USERID, ""), typeof(string)) as string;

                if (namafile != null && namafile != "0")
                {
                    var fileKtp = namafile.Split('/');
                    // For a reply such as a/b/c/ABCDEFGHIJKLMN, fileKtp[3] is ABCDEFGHIJKLMN (14
                    // characters), and Substring(0, 14 - 10) gives ABCD.
                    string hasilfilektp = fileKtp[3].Substring(0, fileKtp[3].Length - 10);

                    HttpRequest req2 = new HttpRequest();

                    object namafileAPI = await req2.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                                          "getdokumen", string.Format("Token={0}&nmfile={1}", App.CurrentUser.TOKEN, hasilfilektp, ""), typeof(string));

                    string namafileapi = namafileAPI as string;

                    if (namafileapi != null)
                    {
                        if (namafileapi != "0")
                        {
                            // The display name joins the caption, the user id and a new Guid, so
                            // each open uses a name that has not been used before.
                            await App.OpenImageAsync(namafileapi, "KTP Tertanggung-" + App.CurrentUser.USERID + "-" + System.Guid.NewGuid().ToString());
                        }
                        else
                        {
                            // A "0" from getdokumen and a reply of another type both end on the
                            // KTPTertanggung page.
                            NavigationPage nav = new NavigationPage(new KTPTertanggung());
                            nav.Title = "KTP Tertanggung ";
                            nav.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(nav, true);
                        }
                    }
                    else
                    {
                        NavigationPage nav = new NavigationPage(new KTPTertanggung());
                        nav.Title = "KTP Tertanggung ";
                        nav.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                }
            }

            /// <summary>
            /// Same two-step lookup as BtnKtpTertanggung_Clicked, starting from ShowKTPPolis. It
            /// opens the image as "KTP Pemegang Polis" or pushes the KtpPolis page.
            /// </summary>
            private async void BtnKtpPolis_Clicked(object sender, EventArgs e)
            {
                HttpRequest req = new HttpRequest();

                string namafile = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                                          "ShowKTPPolis", string.Format("UserId={0}", App.CurrentUser.USERID, ""), typeof(string)) as string;

                if (namafile != null && namafile != "0")
                {
                    var fileKtp = namafile.Split('/');
                    string hasilfilektp = fileKtp[3].Substring(0, fileKtp[3].Length - 10);

                    HttpRequest req2 = new HttpRequest();

                    object namafileAPI = await req2.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                                          "getdokumen", string.Format("Token={0}&nmfile={1}", App.CurrentUser.TOKEN, hasilfilektp, ""), typeof(string));

                    string namafileapi = namafileAPI as string;

                    if (namafileapi != null)
                    {
                        if (namafileapi != "0")
                        {
                            await App.OpenImageAsync(namafileapi, "KTP Pemegang Polis-" + App.CurrentUser.USERID + "-" + System.Guid.NewGuid().ToString());
                        }
                        else
                        {
                            NavigationPage nav = new NavigationPage(new KtpPolis());
                            nav.Title = "KTP Pemegang Polis ";
                            nav.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(nav, true);
                        }
                    }
                    else
                    {
                        NavigationPage nav = new NavigationPage(new KtpPolis());
                        nav.Title = "KTP Pemegang Polis ";
                        nav.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                }
            }

            /// <summary>
            /// Same two-step lookup as BtnKtpTertanggung_Clicked, starting from ShowSurat. It opens
            /// the image as "Surat Pernyataan" or pushes the PersetujuanPolis page titled Surat
            /// Persetujuan Polis.
            /// </summary>
            private async void BtnPernyataanUrl_Clicked(object sender, EventArgs e)
            {
                HttpRequest req = new HttpRequest();

                string namafile = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                                          "ShowSurat", string.Format("UserId={0}", App.CurrentUser.USERID, ""), typeof(string)) as string;

                if (namafile != null && namafile != "0")
                {
                    var fileKtp = namafile.Split('/');
                    string hasilfilektp = fileKtp[3].Substring(0, fileKtp[3].Length - 10);

                    HttpRequest req2 = new HttpRequest();

                    object namafileAPI = await req2.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                                          "getdokumen", string.Format("Token={0}&nmfile={1}", App.CurrentUser.TOKEN, hasilfilektp, ""), typeof(string));

                    string namafileapi = namafileAPI as string;

                    if (namafileapi != null)
                    {
                        if (namafileapi != "0")
                        {
                            await App.OpenImageAsync(namafileapi, "Surat Pernyataan-" + App.CurrentUser.USERID + "-" + System.Guid.NewGuid().ToString());
                        }
                        else
                        {
                            NavigationPage nav = new NavigationPage(new PersetujuanPolis());
                            nav.Title = "Surat Persetujuan Polis";
                            nav.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(nav, true);
                        }
                    }
                    else
                    {
                        NavigationPage nav = new NavigationPage(new PersetujuanPolis());
                        nav.Title = "Surat Persetujuan Polis";
                        nav.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                }
            }

            /// <summary>
            /// Same two-step lookup as BtnKtpTertanggung_Clicked, starting from ShowKTP. It opens
            /// the image as "KTP" or pushes the KTP page.
            /// </summary>
            private async void BtnKtp_Clicked(object sender, EventArgs e)
            {
                HttpRequest req = new HttpRequest();

                string namafile = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                                          "ShowKTP", string.Format("UserId={0}", App.CurrentUser.USERID, ""), typeof(string)) as string;

                if (namafile != null && namafile != "0")
                {
                    var fileKtp = namafile.Split('/');
                    string hasilfilektp = fileKtp[3].Substring(0, fileKtp[3].Length - 10);

                    HttpRequest req2 = new HttpRequest();

                    object namafileAPI = await req2.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
                                          "getdokumen", string.Format("Token={0}&nmfile={1}", App.CurrentUser.TOKEN, hasilfilektp, ""), typeof(string));

                    string namafileapi = namafileAPI as string;

                    if (namafileapi != null)
                    {
                        if (namafileapi != "0")
                        {
                            await App.OpenImageAsync(namafileapi, "KTP-" + App.CurrentUser.USERID + "-" + System.Guid.NewGuid().ToString());
                        }
                        else
                        {
                            NavigationPage nav = new NavigationPage(new KTP());
                            nav.Title = "KTP";
                            nav.BarTextColor = Color.White;
                            await App.PageHome.Navigation.PushModalAsync(nav, true);
                        }
                    }
                    else
                    {
                        NavigationPage nav = new NavigationPage(new KTP());
                        nav.Title = "KTP";
                        nav.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                }
            }

            /// <summary>
            /// Opens a PDF bundled with the app instead of a server document. ILoadAsset loads it
            /// by file name, the bytes are copied into a MemoryStream, and the copy goes to the
            /// ISave service with the PDF MIME type. Any exception, from a missing asset to a
            /// service that is not registered, is caught and shown as one alert.
            /// </summary>
            private async void BtnKup_Clicked(object sender, EventArgs e)
            {
                try
                {
                    ILoadAsset load = DependencyService.Get<ILoadAsset>();

                    Stream stream;

                    // Product 4 gets its own KUP file. Every other product falls back to
                    // SUP_Galridor.pdf.
                    if (((ViewTableEPolis)BindingContext).PRODUK == 4)
                    {
                        stream = await load.LoadStreamAsync("KUP_Asuransi_Istikmal.pdf");
                    }
                    else
                    {
                        stream = await load.LoadStreamAsync("SUP_Galridor.pdf");
                    }

                    MemoryStream ms = new MemoryStream();
                    stream.CopyTo(ms);

                    // Both products' files are saved under the name SUP_Galridor.pdf.
                    await Xamarin.Forms.DependencyService.Get<ISave>().Save("SUP_Galridor.pdf", "application/pdf", ms);

                    // Both streams are disposed only after the Save call has completed.
                    ms.Dispose();
                    stream.Dispose();
                }
                catch
                {
                    await App.PageHome.DisplayAlert("ePolis", "Failed to open document or File Not Found.", "Ok");
                }
            }

            /// <summary>
            /// Same flow as BtnIlustrasiManfaat_Clicked against FormCatatanShowNew, for the Catatan
            /// row that OnAppearing shows only when the date flag is "1" and the product is not 3
            /// to 5.
            /// </summary>
            private async void BtnCatatan_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                ViewTableEPolis vte = (ViewTableEPolis)BindingContext;

                HttpRequest req = new HttpRequest();

                object response = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormCatatanShowNew",
                                  string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile));

                BindingFile files = response as BindingFile;

                if (files != null)
                {
                    if (files.STATUS == 1)
                    {
                        if (files.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(files.DATA);
                            }
                            catch { }
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("ePolis", "Tidak ada Catatan yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await App.PageHome.DisplayAlert("ePolis", "Tidak ada Catatan yang dapat ditampilkan.", "Ok");
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Same flow as BtnIlustrasiManfaat_Clicked against FormPersetujuanShowNew. Its alerts
            /// name the document Surat Pernyataan Pemegang Polis.
            /// </summary>
            private async void BtnPersetujuan_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                ViewTableEPolis vte = (ViewTableEPolis)BindingContext;

                HttpRequest req = new HttpRequest();

                object response = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormPersetujuanShowNew",
                                  string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile));

                BindingFile files = response as BindingFile;

                if (files != null)
                {
                    if (files.STATUS == 1)
                    {
                        if (files.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(files.DATA);
                            }
                            catch { }
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("ePolis", "Tidak ada Surat Pernyataan Pemegang Polis yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await App.PageHome.DisplayAlert("ePolis", "Tidak ada Surat Pernyataan Pemegang Polis yang dapat ditampilkan.", "Ok");
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Opens the main attachment row's document. The call depends on the same date flag as
            /// OnAppearing and on PRODUK. A join-date flag "1" with no confirmation date uses
            /// FormGALRIDORPROShowNew. A join-date flag "1", a confirmation date, and a flag for
            /// that date other than "1" use the product's Lampiran call, e.g. PRODUK 4 →
            /// FormDocumentsIstikmalLampiran. A join-date flag other than "1" goes straight to the
            /// Lampiran call without looking at the confirmation date.
            /// </summary>
            private async void BtnGalriDor_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                // The join-date flag is fetched again on each click rather than kept from
                // OnAppearing, so the click follows the server's current answer.
                string tgljoin = Convert.ToDateTime(App.CurrentUser.TGL_JOIN).ToString("yyyy-MM-dd");

                HttpRequest reqq = new HttpRequest();
                object idFlag = await reqq.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ParameterEPolisGalridorPro",
                              string.Format("Tanggal={0}", tgljoin), typeof(string));

                string id = idFlag as string;

                // vte is read only after the flag request has returned, and all later branches key
                // off its TGLCONFIRM and PRODUK.
                ViewTableEPolis vte = (ViewTableEPolis)BindingContext;

                HttpRequest req = new HttpRequest();

                BindingFile files;
                int num;
                // num records which kind of endpoint was called. With 1, a FormGALRIDORPROShowNew
                // reply, STATUS must be 1 before the PDF opens. With 0, a product "Lampiran"
                // reply, DATA is opened without checking STATUS.
                if (id == "1")
                {
                    // With a join-date flag of "1", an entry that has a confirmation date is
                    // decided by the flag for that date. "1" keeps FormGALRIDORPROShowNew;
                    // anything else switches to the product's Lampiran call. An unset confirmation
                    // date formats as 0001-01-01 and goes straight to FormGALRIDORPROShowNew.
                    if (vte.TGLCONFIRM.ToString("yyyy-MM-dd") != "0000-00-00")
                    {
                        if (vte.TGLCONFIRM.ToString("yyyy-MM-dd") != "0001-01-01")
                        {
                            string tglconfirm = Convert.ToDateTime(vte.TGLCONFIRM).ToString("yyyy-MM-dd");

                            object idFlag2 = await reqq.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ParameterEPolisGalridorPro",
                                          string.Format("Tanggal={0}", tglconfirm), typeof(string));

                            string pilihFlag = idFlag2 as string;

                            if (pilihFlag == "1")
                            {
                                files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormGALRIDORPROShowNew",
                                                  string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;

                                num = 1;
                            }
                            else
                            {
                                // Lampiran endpoint by product: 3, 4 and 5 each have their own,
                                // and any other product uses FormDocumentsgalridornewLampiran.
                                // These calls identify the entry by UserID and nospaj.
                                if (vte.PRODUK == 3)
                                {
                                    files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormDocumentsrensazoLampiran",
                                                    string.Format("Token={0}&UserID={1}&nospaj={2}", "", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;
                                }
                                else if (vte.PRODUK == 4)
                                {
                                    files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormDocumentsIstikmalLampiran",
                                                    string.Format("Token={0}&UserID={1}&nospaj={2}", "", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;
                                }
                                else if (vte.PRODUK == 5)
                                {
                                    files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormDocumentsProteksi8lampiran",
                                                    string.Format("Token={0}&UserID={1}&nospaj={2}", "", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;
                                }
                                else
                                {
                                    files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormDocumentsgalridornewLampiran",
                                                    string.Format("Token={0}&UserID={1}&nospaj={2}", "", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;
                                }

                                num = 0;
                            }
                        }
                        else
                        {
                            files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormGALRIDORPROShowNew",
                                                  string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;

                            num = 1;
                        }
                    }
                    else
                    {
                        files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormGALRIDORPROShowNew",
                                                  string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;
                        num = 1;
                    }
                }
                else
                {
                    // The same product-to-endpoint choice as in the confirmation branch above,
                    // reached here when the join-date flag is not "1".
                    if (vte.PRODUK == 3)
                    {
                        files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormDocumentsrensazoLampiran",
                                            string.Format("Token={0}&UserID={1}&nospaj={2}", "", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;
                    }
                    else if (vte.PRODUK == 4)
                    {
                        files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormDocumentsIstikmalLampiran",
                                            string.Format("Token={0}&UserID={1}&nospaj={2}", "", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;
                    }
                    else if (vte.PRODUK == 5)
                    {
                        files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormDocumentsProteksi8lampiran",
                                            string.Format("Token={0}&UserID={1}&nospaj={2}", "", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;
                    }
                    else
                    {
                        files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormDocumentsgalridornewLampiran",
                                            string.Format("Token={0}&UserID={1}&nospaj={2}", "", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;
                    }

                    num = 0;
                }

                // Beyond the num rule above, missing DATA and a null reply both give an alert
                // named after the product. For example, PRODUK 5 gives the Proteksi 8 message, and
                // any product outside 3 to 5 gets the GalriDorPro one.
                if (files != null)
                {
                    if (num == 1)
                    {
                        if (files.STATUS == 1)
                        {
                            if (files.DATA != null)
                            {
                                try
                                {
                                    await App.OpenPdfBinary(files.DATA);
                                }
                                catch { }
                            }
                            else
                            {
                                if (vte.PRODUK == 3)
                                {
                                    await App.PageHome.DisplayAlert("ePolis", "Tidak ada RensaZo yang dapat ditampilkan.", "Ok");
                                }
                                else if (vte.PRODUK == 4)
                                {
                                    await App.PageHome.DisplayAlert("ePolis", "Tidak ada Asuransi Istikmal yang dapat ditampilkan.", "Ok");
                                }
                                else if (vte.PRODUK == 5)
                                {
                                    await App.PageHome.DisplayAlert("ePolis", "Tidak ada Proteksi 8 yang dapat ditampilkan.", "Ok");
                                }
                                else
                                {
                                    await App.PageHome.DisplayAlert("ePolis", "Tidak ada GalriDorPro yang dapat ditampilkan.", "Ok");
                                }
                            }
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("ePolis", "Session Login Expired", "Ok");
                        }
                    }
                    else
                    {
                        if (files.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(files.DATA);
                            }
                            catch { }
                        }
                        else
                        {
                            if (vte.PRODUK == 3)
                            {
                                await App.PageHome.DisplayAlert("ePolis", "Tidak ada RensaZo yang dapat ditampilkan.", "Ok");
                            }
                            else if (vte.PRODUK == 4)
                            {
                                await App.PageHome.DisplayAlert("ePolis", "Tidak ada Asuransi Istikmal yang dapat ditampilkan.", "Ok");
                            }
                            else if (vte.PRODUK == 5)
                            {
                                await App.PageHome.DisplayAlert("ePolis", "Tidak ada Proteksi 8 yang dapat ditampilkan.", "Ok");
                            }
                            else
                            {
                                await App.PageHome.DisplayAlert("ePolis", "Tidak ada GalriDorPro yang dapat ditampilkan.", "Ok");
                            }
                        }
                    }
                }
                else
                {
                    if (vte.PRODUK == 3)
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Tidak ada RensaZo yang dapat ditampilkan.", "Ok");
                    }
                    else if (vte.PRODUK == 4)
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Tidak ada Asuransi Istikmal yang dapat ditampilkan.", "Ok");
                    }
                    else if (vte.PRODUK == 5)
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Tidak ada Proteksi 8 yang dapat ditampilkan.", "Ok");
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Tidak ada GalriDorPro yang dapat ditampilkan.", "Ok");
                    }
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Same flow as BtnIlustrasiManfaat_Clicked against FormSuratPernyataanShowNew. Its
            /// alerts name the document Surat Pernyataan.
            /// </summary>
            private async void BtnPernyataan_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                ViewTableEPolis vte = (ViewTableEPolis)BindingContext;

                HttpRequest req = new HttpRequest();

                object response = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormSuratPernyataanShowNew",
                                  string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile));

                BindingFile files = response as BindingFile;

                if (files != null)
                {
                    if (files.STATUS == 1)
                    {
                        if (files.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(files.DATA);
                            }
                            catch { }
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("ePolis", "Tidak ada Surat Pernyataan yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await App.PageHome.DisplayAlert("ePolis", "Tidak ada Surat Pernyataan yang dapat ditampilkan.", "Ok");
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// SPAJ endpoint by product: 3 → FormSPAJSyariahShowNew, 4 → FormSPAJIstikmalShowNew,
            /// anything else FormSPAJShowNew. The BindingFile created first is always replaced by
            /// the as-cast of the reply, which is null for a reply of another type, so the null
            /// check below still decides.
            /// </summary>
            private async void BtnSPAJ_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                ViewTableEPolis vte = (ViewTableEPolis)BindingContext;

                HttpRequest req = new HttpRequest();

                BindingFile files = new BindingFile();

                if (vte.PRODUK == 3)
                {
                    files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormSPAJSyariahShowNew",
                              string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;
                }
                else if(vte.PRODUK == 4)
                {
                    files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormSPAJIstikmalShowNew",
                              string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;
                }
                else
                {
                    files = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormSPAJShowNew",
                              string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile)) as BindingFile;
                }

                if (files != null)
                {
                    if (files.STATUS == 1)
                    {
                        if (files.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(files.DATA);
                            }
                            catch { }
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("ePolis", "Tidak ada SPAJ yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await App.PageHome.DisplayAlert("ePolis", "Tidak ada SPAJ yang dapat ditampilkan.", "Ok");
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Same flow as BtnIlustrasiManfaat_Clicked against FormIlustrasiShowNew, for the
            /// Ilustrasi row that OnAppearing shows only when the date flag is "1".
            /// </summary>
            private async void btnIlustrasi_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                ViewTableEPolis vte = (ViewTableEPolis)BindingContext;

                HttpRequest req = new HttpRequest();

                object response = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormIlustrasiShowNew",
                                  string.Format("UserID={0}&nospaj={1}", vte.NOMEMBER, vte.NOSPAJ), typeof(BindingFile));

                BindingFile files = response as BindingFile;

                if (files != null)
                {
                    if (files.STATUS == 1)
                    {
                        if (files.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(files.DATA);
                            }
                            catch { }
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("ePolis", "Tidak ada ilustrasi yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await App.PageHome.DisplayAlert("ePolis", "Tidak ada ilustrasi yang dapat ditampilkan.", "Ok");
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Opens the entry's ePolis file at PATHFILE through App.OpenFileAsync, named from the
            /// policy number and a new Guid. While the file opens, the cell's ActivityIndicator
            /// shows in place of the button. With no PATHFILE, an alert says the ePolis is not yet
            /// available, and the button comes back.
            /// </summary>
            private async void BtnView_Clicked(object sender, EventArgs e)
            {
                Button btn = (Button)sender;
                ViewTableEPolis vte = (ViewTableEPolis)this.BindingContext;

                // ParentView is the right-hand StackLayout built in the constructor, and its first
                // child must be the ActivityIndicator. Moving the button into another layout type,
                // or putting anything before the indicator, makes these casts throw.
                StackLayout sl = (StackLayout)btn.ParentView;

                if (sl != null)
                {
                    ActivityIndicator ai = (ActivityIndicator)sl.Children[0];
                    if (ai != null)
                    {
                        App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                        ai.IsVisible = true;
                        btn.IsVisible = false;

                        // The first attempt casts App.Page to FormPortofolio. When App.Page holds
                        // a page of another type, such as this FormCarouselEPolisSatu, the cast
                        // throws, the catch sets num to 1, and the second block repeats the open
                        // with App.Page cast to this page type. An exception from the first
                        // OpenFileAsync also lands in that catch, so the open is tried once more.
                        int num = 0;
                        try
                        {
                            if ((FormPortofolio)App.Page != null)
                            {
                                if (vte.PATHFILE != null)
                                {
                                    await App.OpenFileAsync(vte.PATHFILE, vte.NOPOLIS + "-" + Guid.NewGuid().ToString());
                                    try
                                    {
                                        ai.IsVisible = false;
                                        btn.IsVisible = true;
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    await App.PageHome.DisplayAlert("ePolis", "ePolis Anda belum tersedia", "Ok");
                                    ai.IsVisible = false;
                                    btn.IsVisible = true;
                                }
                            }
                        }
                        catch
                        {
                            num = 1;
                        }
                        // The second attempt is reached only through the catch above. Errors from
                        // opening are swallowed here, so the indicator is hidden, the button
                        // restored and the dialog closed afterwards.
                        if (num == 1 && (FormCarouselEPolisSatu)App.Page != null)
                        {
                            if (vte.PATHFILE != null)
                            {
                                try
                                {
                                    await App.OpenFileAsync(vte.PATHFILE, vte.NOPOLIS + "-" + Guid.NewGuid().ToString());
                                }
                                catch { }
                                try
                                {
                                    ai.IsVisible = false;
                                    btn.IsVisible = true;
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                await App.PageHome.DisplayAlert("ePolis", "ePolis Anda belum tersedia", "Ok");
                                ai.IsVisible = false;
                                btn.IsVisible = true;
                            }
                        }
                        App.PageHome.HideDialog();
                    }
                }
            }

            /// <summary>
            /// Builds every control and the layout once; OnAppearing only changes text and
            /// visibility afterwards. Captions on the left are plain Labels indented with leading
            /// spaces. Most View buttons share one style: 95 wide, 42 high, white text on the
            /// #11C0EC fill.
            /// </summary>
            public EpolisViewCell()
            {
                lblNoPolis = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize
                };

                lblNoSPAJ = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize
                };

                lblTglJatuhTempo = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize
                };

                lblTglMulai = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize
                };

                lblNamaPolis = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize
                };

                lblNamaTertanggung = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize
                };

                #region Label BARU

                // Captions of the left column. Their leading spaces indent them under the
                // "Lampiran : " and "Dokumen : " headings. OnAppearing rewrites lblGalriDorBaru
                // and lblKtpTertanggungBaru by product, and the constructor texts here are the
                // values it restores for products outside 2 to 5.
                lblePolisBaru = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     ePolis"
                };

                lblSPAJBaru = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     SPAJ"
                };

                lblIlustrasiBaru = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     Ilustrasi GalriDorPro"
                };

                lblGalriDorBaru = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     GalriDorPro"
                };

                lblGrafikBaru = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     Grafik"
                };

                lblCatatanBaru = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     Catatan"
                };

                lblPernyataanBaru = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     Surat Pernyataan"
                };

                lblKupBaru = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     Ketentuan Umum Polis (KUP)"
                };

                lblPernyataanUrlBaru = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     Surat Pernyataan Calon"
                };

                lblKtpBaru = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     KTP"
                };

                lblKtpPolisBaru = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     KTP Pemegang Polis"
                };

                lblKtpTertanggungBaru = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     KTP Tertanggung"
                };

                lblLampiran = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "Lampiran : "
                };

                #endregion

                #region label SPAJ

                // Blank labels at the shared font size, each taking one text line. They pad the
                // two columns so the captions on the left sit roughly level with the taller
                // buttons on the right.
                lblKosong = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                susah1 = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                susah2 = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                susah3 = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblEmpty = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblDokumen = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "Dokumen : "
                };

                lblsatu = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lbldua = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lbltiga = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblempat = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblllima = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblenam = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lbltujuh = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lbldelapan = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblsembilan = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                // Second line of the Surat Pernyataan Calon caption. In the left column
                // lblPernyataanUrlBaru shows the first part and this label sits under it, opposite
                // the taller 62-high btnPernyataanUrl.
                lblsepuluh = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     Pemegang Polis"
                };

                lblsebelas = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblduabelas = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lbltigabelas = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblempatbelas = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lbllimabelas = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                #endregion

                #region Label untuk keterangan Tanggal Penandatanganan Afirmasi

                // The agreement statement at the top of the cell; it starts empty, and OnAppearing
                // sets its text from FLAGCONFIRM or hides it.
                lblTandaTerima = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                #endregion

                #region label untuk spasi

                // Spacers of the agreement block. lblSpasiEmpat, lblSpasiTiga and lblSpasiLima sit
                // beside and between the Setuju and Tidak Setuju buttons in one horizontal row,
                // and lblSpasiSatu sits above that row. OnAppearing shows and hides them together
                // with the buttons.
                lblSpasiSatu = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblSpasiDua = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblSpasiTiga = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblSpasiEmpat = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblSpasiLima = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                #endregion

                // White buttons with no Clicked handler, so they only display their text. Trailing
                // spaces in the captions pad them toward one visual width inside the 200-wide box.
                lblIlustrasi = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "Ilustrasi GalriDorPro       ",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 200
                };

                lblGalriDor = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "GalriDorPro                       ",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 200
                };

                lblPernyataan = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "Surat Pernyataan           ",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 200
                };

                lblPersetujuan = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "Surat Pernyataan Polis           ",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 200
                };

                lblCatatan = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "Catatan                             ",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 200
                };

                lblKup = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "Ketentuan Umum Polis (KUP)",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 52,
                    WidthRequest = 200
                };

                lblKtp = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "KTP                                     ",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 200
                };

                lblPernyataanUrl = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "Surat Pernyataan Calon Pemegang Polis",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 52,
                    WidthRequest = 200
                };

                lblKtpPolis = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "KTP Pemegang Polis      ",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 200
                };

                // lblSpasi, the narrow 95-wide blank box, sits directly under the
                // ActivityIndicator at the top of the right column.
                lblSpasi = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95
                };

                lblKtpTertanggung = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "KTP Tertanggung            ",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 200
                };

                //Data Asuransi, Ringkasan manfaat dan Ilustrasi manfaat 
                lblDataAsuransi = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     Data Asuransi"
                };

                // The three product-2 rows: a caption in the left column and a View button in the
                // right, each wired to the handler that fetches that document with the entry's
                // member and SPAJ numbers.
                btnDataAsuransi = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnDataAsuransi.Clicked += BtnDataAsuransi_Clicked;

                lblRincianManfaat = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     Ringkasan Manfaat"
                };

                btnRincianManfaat = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnRincianManfaat.Clicked += BtnRincianManfaat_Clicked;

                lblIlustrasiManfaat = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = "     Ilustrasi Manfaat"
                };

                btnIlustrasiManfaat = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnIlustrasiManfaat.Clicked += BtnIlustrasiManfaat_Clicked;

                lblSpaceOne = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblSpaceTwo = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                lblSpaceThree = new Label
                {
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    Text = ""
                };

                // Setuju sends flagconfirm 1 and Tidak Setuju sends flagconfirm 2 through the
                // confirmepolis call. Tidak Setuju is 120 wide, not 95, to fit its longer text.
                btnSetuju = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "Setuju",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnSetuju.Clicked += BtnSetuju_Clicked;



                btnTdkSetuju = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "Tidak Setuju",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 120,
                    TextColor = Color.White
                };
                btnTdkSetuju.Clicked += BtnTdkSetuju_Clicked;

                // Opens the ePolis file itself. It must stay a direct child of the right-hand
                // StackLayout, whose first child is the ActivityIndicator that BtnView_Clicked
                // reads by index.
                btnView = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnView.Clicked += BtnView_Clicked;

                lblJudulNoSPAJ = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "SPAJ           ",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95
                };

                lblePolis = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "ePolis         ",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95
                };

                lblgrafik = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "Grafik  ",
                    TextColor = Color.Black,
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95
                };

                // btnSPAJ is aligned Start and btnIlustrasi End, while the other View buttons are
                // centred in the right column.
                btnSPAJ = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnSPAJ.Clicked += BtnSPAJ_Clicked;

                btnIlustrasi = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.End,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnIlustrasi.Clicked += btnIlustrasi_Clicked;

                btnPernyataan = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnPernyataan.Clicked += BtnPernyataan_Clicked;

                btnGalriDor = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnGalriDor.Clicked += BtnGalriDor_Clicked;

                btnPersetujuan = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnPersetujuan.Clicked += BtnPersetujuan_Clicked;

                btnCatatan = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnCatatan.Clicked += BtnCatatan_Clicked;

                btnKup = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnKup.Clicked += BtnKup_Clicked;

                btnKtp = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnKtp.Clicked += BtnKtp_Clicked;

                // At 62 high, taller than the other View buttons, so it stands opposite the two
                // caption lines lblPernyataanUrlBaru and lblsepuluh.
                btnPernyataanUrl = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 62,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnPernyataanUrl.Clicked += BtnPernyataanUrl_Clicked;

                btnKtpPolis = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnKtpPolis.Clicked += BtnKtpPolis_Clicked;

                btnKtpTertanggung = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btnKtpTertanggung.Clicked += BtnKtpTertanggung_Clicked;

                btngrafik = new Button
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "View",
                    FontSize = App.RatioTextSize,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    WidthRequest = 95,
                    TextColor = Color.White
                };
                btngrafik.Clicked += Btngrafik_Clicked;

                #region Container Layout stacklayout

                // The cell is one vertical stack with no spacing between children. It holds the
                // agreement statement, the Setuju/Tidak Setuju row, and then a horizontal pair of
                // columns. The columns are not tied row by row: a button lines up with its caption
                // only through the order and heights of the items above it. Adding, removing or
                // hiding an item in one column shifts every row below it unless the other column
                // changes to match.
                StackLayout body = new StackLayout();
                body.Spacing = 0;
                body.Padding = new Thickness(10, 10, 10, 10);
                body.Orientation = StackOrientation.Vertical;
                body.HorizontalOptions = LayoutOptions.FillAndExpand;

                body.Children.Add(lblTandaTerima);

                body.Children.Add(lblSpasiSatu);
                // The agreement row: the two answer buttons with blank labels around them, all
                // hidden together by OnAppearing once the answer is agree.
                body.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        lblSpasiEmpat, btnSetuju, lblSpasiTiga, lblSpasiLima, btnTdkSetuju
                    }
                });
                body.Children.Add(lblSpasiDua);
                // Left column: captions in display order with spacer labels between them. Right
                // column: the ActivityIndicator first, then spacers and the View buttons in the
                // same order as their captions. The indicator must stay first because
                // BtnView_Clicked reads it as Children[0].
                body.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Orientation = StackOrientation.Vertical,
                            Children =
                            {
                                lblNoSPAJ, lblNoPolis, lblTglMulai, lblTglJatuhTempo, lblePolisBaru, lblsatu, lbldua,
                                susah1,lblSPAJBaru, lbltiga, lblSpasiDua, lblLampiran, lblGalriDorBaru, lblempat, lblIlustrasiBaru,
                                lblllima, lblGrafikBaru, lblenam, lblCatatanBaru, lblPernyataanBaru,

                                lblSpaceOne, lblDataAsuransi, lblSpaceTwo, lblRincianManfaat, lblSpaceThree, lblIlustrasiManfaat,
                                lbldelapan, lblKupBaru, lblsembilan, lblDokumen, lblPernyataanUrlBaru, lblsepuluh, lbllimabelas, susah3,
                                lblKtpBaru, lblduabelas, lblKtpPolisBaru, lbltigabelas, lblKtpTertanggungBaru, lblempatbelas
                            }
                        },
                        new StackLayout
                        {
                            Children =
                            {
                                new ActivityIndicator { IsRunning = true, IsVisible = false},
                                lblSpasi, lblKosong, lblEmpty, btnView, btnSPAJ, new Label { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" },
                                susah2, btnGalriDor, btnIlustrasi, btngrafik, btnCatatan, btnPernyataan,

                                btnDataAsuransi, btnRincianManfaat, btnIlustrasiManfaat, btnKup, lblsebelas, btnPernyataanUrl, btnKtp, btnKtpPolis, btnKtpTertanggung
                            }
                        }
                    }
                });
                // Assigning View makes the stack the cell's content. The ListView's HasUnevenRows
                // lets the cell's height follow whichever rows OnAppearing leaves visible.
                View = body;

                #endregion
            }
        }
    }
}
