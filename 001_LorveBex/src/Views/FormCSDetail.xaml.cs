/*
 * Shows one customer-care ticket as generated HTML in a WebView, and offers rating or reopening
 * when the ticket is finished. The page expects a ticket record as its BindingContext. Setting it
 * runs OnBindingContextChanged, which toggles the buttons and fetches the ticket's reopen history
 * over HTTP. It then builds the HTML from the ticket's fixed-width label prefixes, its answer text
 * and up to two attachment thumbnails. Both button handlers read the same BindingContext at click
 * time and open a follow-up page modally with that record, and ticket text goes through Encode
 * before it is put into the markup.
 */
using LorveBex.Models;
using LorveBex.Utils;
using EAF.Utils;
using System;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace LorveBex.Views
{
	/// <summary>
	/// Menu CS Detail
	/// </summary>
	public partial class FormCSDetail : ContentPage
	{
        /// <summary>
        /// Builds a page without the navigation bar or system back button, so the back image wired
        /// below is the page's own way out.
        /// </summary>
        public FormCSDetail()
		{
			// Loads the XAML and fills the named control fields; it has to run before any control
			// is touched on the following lines.
			InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The header size scales with App.PixelRatioTextSize; a ratio of 1.5 gives a font size
            // of 30.
            lblHeaderMenu.FontSize = (App.PixelRatioTextSize * 20);
            // Makes the container of the back image visible so the tap target below can be
            // reached.
            layoutBack.IsVisible = true;

            // The back tap calls PopModalAsync, so this page assumes it was pushed onto the modal
            // stack, the same way its handlers push their own follow-up pages.
            TapGestureRecognizer tap_back = new TapGestureRecognizer();
            tap_back.Tapped += (s, e) =>
            {
                // The pop is started without awaiting, so the handler returns at once.
                this.Navigation.PopModalAsync();
            };

            // The recognizer is attached to the image, because an Image has no Clicked event of
            // its own.
            btnBack.GestureRecognizers.Add(tap_back);

            // The handlers are subscribed once, here. They read BindingContext when clicked, so
            // they act on whichever ticket is bound at that moment.
            btnReOpen.Clicked += BtnReOpen_Clicked;

            btnClose.Clicked += BtnClose_Clicked;
		}

        /// <summary>
        /// Opens the rating page for a finished ticket. The status must equal one of two exact
        /// strings, and any other text, including other casing or spacing, leads to the alert. The
        /// test is repeated here on its own and does not depend on the button having been hidden by
        /// OnBindingContextChanged.
        /// </summary>
        private async void BtnClose_Clicked(object sender, EventArgs e)
        {
            // The as-cast gives null when the context is not a TableKomplain, and the next line
            // reads STATUS from it. A ticket must therefore be bound before the button is tapped.
            var datax = this.BindingContext as Utils.Tables.TableKomplain;

            if ((datax.STATUS == "Status Tiket : Complete") || (datax.STATUS == "Status Tiket : Completed"))
            {
                // The rating page gets the same ticket object as its BindingContext, so both pages
                // refer to one instance.
                var page = new FormCsRating();
                page.BindingContext = datax;
                // The push goes through App.Page's navigation, not this page's own. The new page
                // is wrapped in a NavigationPage so that it has its own navigation stack inside
                // the modal.
                await App.Page.Navigation.PushModalAsync(new NavigationPage(page));
            }
            else
            {
                // Shown for any status other than the two accepted strings. The message stays in
                // the app's display language.
                await this.DisplayAlert("Customer Care", "Status tiket sudah close. Apabila ada pertanyaan silahkan buka tiket baru", "Ok");

                return;
            }
        }

        /// <summary>
        /// Mirrors BtnClose_Clicked with the same status test but opens FormCsReOpen. The accepted
        /// statuses appear as separate copies in both handlers and in OnBindingContextChanged, so a
        /// change to them has to be made in all three places.
        /// </summary>
        private async void BtnReOpen_Clicked(object sender, EventArgs e)
        {
            var datax = this.BindingContext as Utils.Tables.TableKomplain;

            if ((datax.STATUS == "Status Tiket : Complete") || (datax.STATUS == "Status Tiket : Completed"))
            {
                var page = new FormCsReOpen();
                // The reopen page also receives the bound ticket instance itself as its
                // BindingContext.
                page.BindingContext = datax;

                await App.Page.Navigation.PushModalAsync(new NavigationPage(page));
            }
            else
            {
                await this.DisplayAlert("Customer Care", "Status tiket sudah close. Apabila ada pertanyaan silahkan buka tiket baru", "Ok");

                return;
            }
        }

        /// <summary>
        /// HTML-escapes a value before it is concatenated into the page markup. Characters such as
        /// &lt;, &gt;, &amp; and quotes become entities, so ticket text and attachment paths are
        /// shown as text instead of closing the surrounding tags or the src attribute's quotes.
        /// </summary>
        private static string Encode(string value)
        {
            return WebUtility.HtmlEncode(value);
        }

        /// <summary>
        /// Adds top padding on Android 15 and later so that the page content clears the status bar.
        /// </summary>
        protected override void OnAppearing()
        {
            // The base call comes first, so the framework's own appearing work runs before the
            // padding is adjusted.
            base.OnAppearing();

            // Pastikan layout tidak ketumpuk notch (dan aman di Android 15)
            if (Device.RuntimePlatform == "Android" && DeviceInfo.Version.Major >= 15)
            {
                // Ambil tinggi status bar native dan kasih padding atas jika belum
                var statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;

                // Padding is changed only while its top edge is below 10. Once a status-bar height
                // of 10 or more is applied, later appearances leave it as it is. If no service is
                // registered, the fallback gives a top padding of 24.
                if (Padding.Top < 10)
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
            }
        }

        /// <summary>
        /// Rebuilds the whole view each time the BindingContext changes. It awaits the
        /// reopen-history request before it builds any HTML, so the WebView keeps its previous
        /// content until the call returns. If the context changes twice in quick succession,
        /// whichever request finishes last sets the Source.
        /// </summary>
        protected override async void OnBindingContextChanged()
        {
            // The base call keeps the framework's propagation of the new context to child
            // elements.
            base.OnBindingContextChanged();
            // Collects one HTML block per reopen record. It stays empty when the request fails or
            // returns no records, and the page then renders without any history.
            string detail_reopen = "";

            // Attachment paths are resolved against the site root instead of the API path, so
            // every "/api/" in the configured URL becomes "/". For example, "base/api/" becomes
            // "base/".
            var url = ApplicationSettings.APIURL.Replace("/api/", "/");

            // Precondition: BindingContext is a TableKomplain whose STATUS, NO_TIKET, TANGGAL,
            // SUB_KATEGORI, REQUEST_TYPE, DESKRIPSI and JAWABAN are non-null and long enough for
            // the fixed Substring offsets used below.
            var news = this.BindingContext as Utils.Tables.TableKomplain;

            // Only Complete/Completed tickets show the comment label, the button that leads to
            // rating and the reopen button.
            if ((news.STATUS == "Status Tiket : Complete") || (news.STATUS == "Status Tiket : Completed"))
            {
                lblKomentar.IsVisible = true;
                btnClose.IsVisible = true;
                btnReOpen.IsVisible = true;
            }
            else
            {
                lblKomentar.IsVisible = false;
                btnClose.IsVisible = false;
                btnReOpen.IsVisible = false;

            }

            // Holds the ticket number that is sent to the CSDetail endpoint.
            string notehp;

            // GetUpperBound(0) of the split array equals the number of '-' characters, so a ticket
            // number with at least one dash is sent unchanged.
            if (news.NO_TIKET.Split('-').GetUpperBound(0) > 0)
            {
                notehp = news.NO_TIKET;
            }
            else
            {
                // A number without a dash is cut down to the 8 characters at positions 11 to 18,
                // so it must be at least 19 characters long.
                notehp = news.NO_TIKET.Substring(11, 8);
            }

            // Exactly one of the nine branches below fills this source, and it is assigned to the
            // WebView at the end.
            var htmlSource = new HtmlWebViewSource();
            var http = new HttpRequest();


            // Sends a GET to the User service's CSDetail endpoint with the parameter string
            // "NoTiket=" plus the number, and deserializes into CsDetailBindingViewModel. The
            // as-cast gives null for any other result.
            var respons = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CSDetail", string.Format("NoTiket={0}", notehp), typeof(CsDetailBindingViewModel)) as CsDetailBindingViewModel;

            // Reopen history is added only for a non-null response whose Status is true. Result is
            // then expected to be non-null.
            if ((respons != null) && respons.Status == true)
            {
                if (respons.Result.Count > 0)
                {
                    foreach (var item in respons.Result)
                    {
                        // Each record becomes a block separated by a rule, with its date formatted
                        // day/month/year using two-digit day and month. The '/' in that format is
                        // the current culture's date separator. The question and answer texts are
                        // encoded, and the date is not, because it is produced by formatting.
                        detail_reopen += "<hr><div><strong>Tanggal ReOpen : </strong>" + item.Tanggal.ToString("dd/MM/yyyy") + "</div>" +
                            "<br /><div><strong>Deskripsi : </strong>" + Encode(item.Tanya) + "</div><br />" +
                        "<div><strong>Solusi : </strong>" + Encode(item.Jawab) + "</div><br />";
                    }
                }
            }

            // An attachment field equal to "/" means no attachment. The three branches cover: both
            // attachments present; only the first present; and the rest, which is every case where
            // the first is missing, whatever the second holds.
            if ((news.LAMPIRAN1_URL != "/") && (news.LAMPIRAN2_URL != "/"))
            {
                // The letter test needs at least 19 characters so that Substring(9, 10) can read
                // positions 9 to 18. Shorter answers go straight to the plain layout.
                if (news.JAWABAN.Length >= 19)
                {
                    // A letter-style answer has "Kepada Yth" at positions 9 to 18. Its first 8
                    // characters are later shown as the bold label, and position 8 appears nowhere
                    // in the page.
                    if (news.JAWABAN.Substring(9, 10) == "Kepada Yth")
                    {
                        // The first 9 characters are dropped before splitting. The loop below
                        // joins elements up to and including the last index.
                        var list_solusi = news.JAWABAN.Substring(9, news.JAWABAN.Length - 9).Split('\n');
                        // An upper bound of 0 means no newline was found. The text is then treated
                        // as one run-on letter and split by sentence instead.
                        var max_row_solusi = list_solusi.GetUpperBound(0);

                        var solusi = "";

                        if (max_row_solusi > 0)
                        {
                            // Multi-line letters are rendered one line per entry, and the line
                            // that starts with "Kepada Yth" comes first.
                            for (int i = 0; i <= max_row_solusi; i++)
                            {
                                solusi = solusi + Encode(list_solusi[i]) + "<br />";
                            }
                        }
                        else
                        {
                            // Splitting on '.' removes the periods, so most slots below add "."
                            // back. Slots are found by their distance from the last index. With 16
                            // pieces (max_row_solusi 15), index 0 is the address, 1 to 4 are
                            // generic paragraphs, and 5 to 15 are the eleven fixed slots. The i ==
                            // 0 test comes first, so it wins if a relative slot also lands on 0.
                            list_solusi = news.JAWABAN.Substring(9, news.JAWABAN.Length - 9).Split('.');
                            max_row_solusi = list_solusi.GetUpperBound(0);

                            // A one-line letter without any period produces no pieces here. solusi
                            // then stays empty, and only the bold label appears in the answer
                            // section.
                            if (max_row_solusi > 0)
                            {
                                for (int i = 0; i <= max_row_solusi; i++)
                                {
                                    if (i == 0)
                                    {
                                        // The address piece loses its first 17 and last 9
                                        // characters; a 50-character piece yields its characters
                                        // 17 to 40, which is 24 characters. The piece must hold at
                                        // least 26 characters. Its leading "Kepada Yth" falls
                                        // inside the dropped 17 and is written again as a literal,
                                        // followed by a literal "Di tempat.".
                                        solusi = solusi + "Kepada Yth<br />" + Encode(list_solusi[0].Substring(17, list_solusi[0].Length - 26)) + "<br />" + "Di tempat.<br /><br /><br />";
                                    }
                                    else if (i == (max_row_solusi - 10))
                                    { //Dengan hormat
                                        // The slot ten before the last is closed with its period
                                        // and three line breaks.
                                        solusi = solusi + Encode(list_solusi[i]) + ".<br /><br /><br />";
                                    }
                                    else if (i == (max_row_solusi - 9))
                                    { //Dengan ini
                                        // This slot is cut at fixed widths: 18 characters, then
                                        // three lines of 33. The piece needs at least 135
                                        // characters in total, and anything past position 135 is
                                        // not shown.
                                        solusi = solusi + Encode(list_solusi[i].Substring(0, 18)) + "<br /><br />" + Encode(list_solusi[i].Substring(18, 33)) + "<br />" +
                                        Encode(list_solusi[i].Substring(51, 33)) + "<br />" +
                                        Encode(list_solusi[i].Substring(84, 33)) + "<br />";

                                        // The last two cuts take 15 and then 3 characters, ending
                                        // at position 135, and the removed period is restored
                                        // after them.
                                        solusi = solusi + Encode(list_solusi[i].Substring(117, 15)) + "<br />" + Encode(list_solusi[i].Substring(132, 3)) + ".";
                                    }
                                    else if (i == (max_row_solusi - 8))
                                    { //selanjutnya
                                        // A plain sentence slot is encoded and closed with its
                                        // period but gets no line break, so it runs into the next
                                        // slot's text.
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi - 7))
                                    { //berkenaan
                                        // This slot is split into lines of 4, 20, 26 and 28
                                        // characters. A blank line and 20 more characters follow,
                                        // so the piece needs at least 98 characters.
                                        solusi = solusi + Encode(list_solusi[i].Substring(0, 4)) + "<br />" + Encode(list_solusi[i].Substring(4, 20)) + "<br />" +
                                        Encode(list_solusi[i].Substring(24, 26)) + "<br />" +
                                        Encode(list_solusi[i].Substring(50, 28)) + "<br />";

                                        solusi = solusi + "<br />" + Encode(list_solusi[i].Substring(78, 20)) + ".";
                                    }
                                    else if (i == (max_row_solusi - 6))
                                    { //Adapun [Surat Perjanjian Berlangganan]
                                        // Another run-on sentence, joined directly to the next
                                        // slot.
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi - 5))
                                    { //Blok
                                        // A 5-character lead on its own line, then 25 characters,
                                        // so the piece needs at least 30 characters.
                                        solusi = solusi + Encode(list_solusi[i].Substring(0, 5)) + "<br />" + Encode(list_solusi[i].Substring(5, 25)) + ".";
                                    }
                                    else if (i == (max_row_solusi - 4))
                                    { //Disampaikan
                                        // Run-on sentence, closed with its period only.
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi - 3))
                                    { //Tembusan
                                        // A 3-character lead, then 20 characters on the next line,
                                        // so the piece needs at least 23 characters.
                                        solusi = solusi + Encode(list_solusi[i].Substring(0, 3)) + "<br />" + Encode(list_solusi[i].Substring(3, 20)) + ".";
                                    }
                                    else if (i == (max_row_solusi - 2))
                                    { //SBU
                                        // The slot two before the last is a run-on sentence with
                                        // its period restored.
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi - 1))
                                    { //BAPP
                                        // The slot just before the last is likewise joined without
                                        // a break.
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi))
                                    { //sate
                                        // The last piece is a 3-character lead followed by three
                                        // 32-character lines and needs at least 99 characters. It
                                        // is indexed through max_row_solusi, which equals i in
                                        // this branch. No period is added, because nothing
                                        // followed it in the split.
                                        solusi = solusi + Encode(list_solusi[max_row_solusi].Substring(0, 3)) + "<br />" + Encode(list_solusi[max_row_solusi].Substring(3, 32)) + "<br />" +
                                        Encode(list_solusi[max_row_solusi].Substring(35, 32)) + "<br />" +
                                        Encode(list_solusi[max_row_solusi].Substring(67, 32));
                                    }
                                    else
                                    {
                                        // Pieces between the address and the slot ten before the
                                        // last become paragraphs, each closed by its period and a
                                        // blank line.
                                        solusi = solusi + Encode(list_solusi[i]) + ".<br /><br />";
                                    }
                                }
                            }
                        }

                        // In the header, the ticket number is paired with STATUS minus its first
                        // 15 characters, so "Status Tiket : Complete" becomes "Complete". Each
                        // field below is split into a bold label of fixed width (TANGGAL 9,
                        // SUB_KATEGORI 10, REQUEST_TYPE 15, DESKRIPSI 12) followed by the
                        // remaining value. The answer's bold label is JAWABAN's first 8
                        // characters, and the letter starts on the next line, followed by both
                        // thumbnails and the reopen history.
                        htmlSource.Html = "<html>" +
                        "<body style='margin:0px;padding:0px;'>" +
                        "<div><h2>" + Encode(news.NO_TIKET) + "&nbsp;<font color=green>-</font>&nbsp;<font color=blue>" + Encode(news.STATUS.Substring(15, news.STATUS.Length - 15)) +
                        "</font></h2></div><div><strong>" + Encode(news.TANGGAL.Substring(0, 9)) + "</strong>" + Encode(news.TANGGAL.Substring(9, news.TANGGAL.Length - 9)) + "</div><br />" +
                        "<div><strong>" + Encode(news.SUB_KATEGORI.Substring(0, 10)) + "</strong>" + Encode(news.SUB_KATEGORI.Substring(10, news.SUB_KATEGORI.Length - 10)) + "</div><br />" +
                        "<div><strong>" + Encode(news.REQUEST_TYPE.Substring(0, 15)) + "</strong>" + Encode(news.REQUEST_TYPE.Substring(15, news.REQUEST_TYPE.Length - 15)) + " </div><br />" +
                        "<div><strong>" + Encode(news.DESKRIPSI.Substring(0, 12)) + "</strong>" + Encode(news.DESKRIPSI.Substring(12, news.DESKRIPSI.Length - 12)) + "</div><br />" +
                        "<div><strong>" + Encode(news.JAWABAN.Substring(0, 8)) + "</strong><br />" + solusi + "</div><br />" +
                        "<div><strong>Lampiran 1 : </strong></div>" +
                        "<div><img src=\"" + Encode(url + news.LAMPIRAN1_URL + ".thumb") + "\" /></div><br /><div><strong>Lampiran 2 : </strong></div>" +
                        "<div><img src=\"" + Encode(url + news.LAMPIRAN2_URL + ".thumb") + "\" /></div><br /><br />" +  detail_reopen + "<br /></body>" +
                        "</html>";
                    }
                    else
                    {
                        // Plain answer: it is split on newlines, and each line is encoded and
                        // ended with a line break.
                        var list_solusi = news.JAWABAN.Split('\n');
                        var max_row_solusi = list_solusi.GetUpperBound(0);

                        var solusi = "";

                        if (max_row_solusi > 0)
                        {
                            for (int i = 0; i <= max_row_solusi; i++)
                            {
                                solusi = solusi + Encode(list_solusi[i]) + "<br />";
                            }
                        }
                        else
                        {
                            // A single-line answer is encoded whole and gets no trailing break.
                            solusi = Encode(news.JAWABAN);
                        }

                        // Same header as the letter layout. After the bold label, the encoded
                        // answer is shown with the label's encoded length cut off: for "ABCDEFGH
                        // xyz" the label is "ABCDEFGH" and the rest is " xyz". The cut works
                        // because encoding the 8-character label gives the same text as the start
                        // of the encoded answer.
                        htmlSource.Html = "<html>" +
                            "<body style='margin:0px;padding:0px;'>" +
                            "<div><h2>" + Encode(news.NO_TIKET) + "&nbsp;<font color=green>-</font>&nbsp;<font color=blue>" + Encode(news.STATUS.Substring(15, news.STATUS.Length - 15)) +
                            "</font></h2></div><div><strong>" + Encode(news.TANGGAL.Substring(0, 9)) + "</strong>" + Encode(news.TANGGAL.Substring(9, news.TANGGAL.Length - 9)) + "</div><br />" +
                            "<div><strong>" + Encode(news.SUB_KATEGORI.Substring(0, 10)) + "</strong>" + Encode(news.SUB_KATEGORI.Substring(10, news.SUB_KATEGORI.Length - 10)) + "</div><br />" +
                            "<div><strong>" + Encode(news.REQUEST_TYPE.Substring(0, 15)) + "</strong>" + Encode(news.REQUEST_TYPE.Substring(15, news.REQUEST_TYPE.Length - 15)) + " </div><br />" +
                            "<div><strong>" + Encode(news.DESKRIPSI.Substring(0, 12)) + "</strong>" + Encode(news.DESKRIPSI.Substring(12, news.DESKRIPSI.Length - 12)) + "</div><br />" +
                            "<div><strong>" + Encode(news.JAWABAN.Substring(0, 8)) + "</strong>" + solusi.Substring(Encode(news.JAWABAN.Substring(0, 8)).Length) + "</div><br />" +
                            "<div><strong>Lampiran 1 : </strong></div>" +
                            "<div><img src=\"" + Encode(url + news.LAMPIRAN1_URL + ".thumb") + "\" /></div><br /><div><strong>Lampiran 2 : </strong></div>" +
                            "<div><img src=\"" + Encode(url + news.LAMPIRAN2_URL + ".thumb") + "\" /></div><br /><br />" + detail_reopen + "<br /></body>" +
                        "</html>";
                    }
                }
                else
                {
                    // Answers shorter than 19 characters skip the letter test and use the plain
                    // layout. They still need at least 8 characters for the label cut.
                    var list_solusi = news.JAWABAN.Split('\n');
                    var max_row_solusi = list_solusi.GetUpperBound(0);

                    var solusi = "";

                    if (max_row_solusi > 0)
                    {
                        for (int i = 0; i <= max_row_solusi; i++)
                        {
                            solusi = solusi + Encode(list_solusi[i]) + "<br />";
                        }
                    }
                    else
                    {
                        // A one-line short answer is kept whole; the label length is cut from it
                        // when the page is built.
                        solusi = Encode(news.JAWABAN);
                    }

                    // Same markup as the plain layout above, with both thumbnails and the reopen
                    // history at the end.
                    htmlSource.Html = "<html>" +
                        "<body style='margin:0px;padding:0px;'>" +
                        "<div><h2>" + Encode(news.NO_TIKET) + "&nbsp;<font color=green>-</font>&nbsp;<font color=blue>" + Encode(news.STATUS.Substring(15, news.STATUS.Length - 15)) +
                        "</font></h2></div><div><strong>" + Encode(news.TANGGAL.Substring(0, 9)) + "</strong>" + Encode(news.TANGGAL.Substring(9, news.TANGGAL.Length - 9)) + "</div><br />" +
                        "<div><strong>" + Encode(news.SUB_KATEGORI.Substring(0, 10)) + "</strong>" + Encode(news.SUB_KATEGORI.Substring(10, news.SUB_KATEGORI.Length - 10)) + "</div><br />" +
                        "<div><strong>" + Encode(news.REQUEST_TYPE.Substring(0, 15)) + "</strong>" + Encode(news.REQUEST_TYPE.Substring(15, news.REQUEST_TYPE.Length - 15)) + " </div><br />" +
                        "<div><strong>" + Encode(news.DESKRIPSI.Substring(0, 12)) + "</strong>" + Encode(news.DESKRIPSI.Substring(12, news.DESKRIPSI.Length - 12)) + "</div><br />" +
                        "<div><strong>" + Encode(news.JAWABAN.Substring(0, 8)) + "</strong>" + solusi.Substring(Encode(news.JAWABAN.Substring(0, 8)).Length) + "</div><br />" +
                        "<div><strong>Lampiran 1 : </strong></div>" +
                        "<div><img src=\"" + Encode(url + news.LAMPIRAN1_URL + ".thumb") + "\" /></div><br /><div><strong>Lampiran 2 : </strong></div>" +
                        "<div><img src=\"" + Encode(url + news.LAMPIRAN2_URL + ".thumb") + "\" /></div><br /><br />" + detail_reopen + "<br /></body>" +
                    "</html>";
                }
            }
            else if ((news.LAMPIRAN1_URL != "/") && (news.LAMPIRAN2_URL == "/"))
            {
                // Only the first attachment is set here. The answer is classified by the same
                // length and "Kepada Yth" tests as in the branch above.
                if (news.JAWABAN.Length >= 19)
                {
                    if (news.JAWABAN.Substring(9, 10) == "Kepada Yth")
                    {
                        // The letter handling is the same copy as in the two-attachment branch. A
                        // change to the line or sentence layout has to be made in each of the
                        // three copies.
                        var list_solusi = news.JAWABAN.Substring(9, news.JAWABAN.Length - 9).Split('\n');
                        var max_row_solusi = list_solusi.GetUpperBound(0);

                        var solusi = "";

                        if (max_row_solusi > 0)
                        {
                            for (int i = 0; i <= max_row_solusi; i++)
                            {
                                solusi = solusi + Encode(list_solusi[i]) + "<br />";
                            }
                        }
                        else
                        {
                            // The same sentence slots and fixed widths as above apply: 135, 98,
                            // 30, 23 and 99 characters at least for the cut slots.
                            list_solusi = news.JAWABAN.Substring(9, news.JAWABAN.Length - 9).Split('.');
                            max_row_solusi = list_solusi.GetUpperBound(0);

                            if (max_row_solusi > 0)
                            {
                                for (int i = 0; i <= max_row_solusi; i++)
                                {
                                    if (i == 0)
                                    { //Kepada Yth
                                        solusi = solusi + "Kepada Yth<br />" + Encode(list_solusi[0].Substring(17, list_solusi[0].Length - 26)) + "<br />" + "Di tempat.<br /><br /><br />";
                                    }
                                    else if (i == (max_row_solusi - 10))
                                    { //Dengan hormat
                                        solusi = solusi + Encode(list_solusi[i]) + ".<br /><br /><br />";
                                    }
                                    else if (i == (max_row_solusi - 9))
                                    { //Dengan ini
                                        solusi = solusi + Encode(list_solusi[i].Substring(0, 18)) + "<br /><br />" + Encode(list_solusi[i].Substring(18, 33)) + "<br />" +
                                        Encode(list_solusi[i].Substring(51, 33)) + "<br />" +
                                        Encode(list_solusi[i].Substring(84, 33)) + "<br />";

                                        solusi = solusi + Encode(list_solusi[i].Substring(117, 15)) + "<br />" + Encode(list_solusi[i].Substring(132, 3)) + ".";
                                    }
                                    else if (i == (max_row_solusi - 8))
                                    { //selanjutnya
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi - 7))
                                    { //berkenaan
                                        solusi = solusi + Encode(list_solusi[i].Substring(0, 4)) + "<br />" + Encode(list_solusi[i].Substring(4, 20)) + "<br />" +
                                        Encode(list_solusi[i].Substring(24, 26)) + "<br />" +
                                        Encode(list_solusi[i].Substring(50, 28)) + "<br />";

                                        solusi = solusi + "<br />" + Encode(list_solusi[i].Substring(78, 20)) + ".";
                                    }
                                    else if (i == (max_row_solusi - 6))
                                    { //Adapun [Surat Perjanjian Berlangganan]
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi - 5))
                                    { //Blok
                                        solusi = solusi + Encode(list_solusi[i].Substring(0, 5)) + "<br />" + Encode(list_solusi[i].Substring(5, 25)) + ".";
                                    }
                                    else if (i == (max_row_solusi - 4))
                                    { //Disampaikan
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi - 3))
                                    { //Tembusan
                                        solusi = solusi + Encode(list_solusi[i].Substring(0, 3)) + "<br />" + Encode(list_solusi[i].Substring(3, 20)) + ".";
                                    }
                                    else if (i == (max_row_solusi - 2))
                                    { //SBU
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi - 1))
                                    { //BAPP
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi))
                                    { //sate
                                        solusi = solusi + Encode(list_solusi[max_row_solusi].Substring(0, 3)) + "<br />" + Encode(list_solusi[max_row_solusi].Substring(3, 32)) + "<br />" +
                                        Encode(list_solusi[max_row_solusi].Substring(35, 32)) + "<br />" +
                                        Encode(list_solusi[max_row_solusi].Substring(67, 32));
                                    }
                                    else
                                    {
                                        solusi = solusi + Encode(list_solusi[i]) + ".<br /><br />";
                                    }
                                }
                            }
                        }

                        // Letter layout with one attachment: the answer block gets an extra
                        // trailing break, and only the first thumbnail is emitted, followed
                        // directly by the reopen history.
                        htmlSource.Html = "<html>" +
                        "<body style='margin:0px;padding:0px;'>" +
                        "<div><h2>" + Encode(news.NO_TIKET) + "&nbsp;<font color=green>-</font>&nbsp;<font color=blue>" + Encode(news.STATUS.Substring(15, news.STATUS.Length - 15)) +
                        "</font></h2></div><div><strong>" + Encode(news.TANGGAL.Substring(0, 9)) + "</strong>" + Encode(news.TANGGAL.Substring(9, news.TANGGAL.Length - 9)) + "</div><br />" +
                        "<div><strong>" + Encode(news.SUB_KATEGORI.Substring(0, 10)) + "</strong>" + Encode(news.SUB_KATEGORI.Substring(10, news.SUB_KATEGORI.Length - 10)) + "</div><br />" +
                        "<div><strong>" + Encode(news.REQUEST_TYPE.Substring(0, 15)) + "</strong>" + Encode(news.REQUEST_TYPE.Substring(15, news.REQUEST_TYPE.Length - 15)) + "</div><br />" +
                        "<div><strong>" + Encode(news.DESKRIPSI.Substring(0, 12)) + "</strong>" + Encode(news.DESKRIPSI.Substring(12, news.DESKRIPSI.Length - 12)) + "</div><br />" +
                        "<div><strong>" + Encode(news.JAWABAN.Substring(0, 8)) + "</strong><br />" + solusi + "<br /></div><br />" +
                        "<div><strong>Lampiran 1 : </strong></div>" +
                        "<div><img src=\"" + Encode(url + news.LAMPIRAN1_URL + ".thumb") + "\" /><br /><br /></div>" +  detail_reopen + "<br /></body>" +
                        "</html>";
                    }
                    else
                    {
                        // For a non-letter answer, this branch emits the same markup as the
                        // two-attachment plain layout, with both thumbnail blocks included.
                        var list_solusi = news.JAWABAN.Split('\n');
                        var max_row_solusi = list_solusi.GetUpperBound(0);

                        var solusi = "";

                        if (max_row_solusi > 0)
                        {
                            for (int i = 0; i <= max_row_solusi; i++)
                            {
                                solusi = solusi + Encode(list_solusi[i]) + "<br />";
                            }
                        }
                        else
                        {
                            // A single-line answer is stored encoded, and the label length is cut
                            // from it in the markup below.
                            solusi = Encode(news.JAWABAN);
                        }

                        // Header and field labels use the same fixed widths as in the other
                        // layouts. The REQUEST_TYPE value is followed by a space here, as in the
                        // other plain layouts.
                        htmlSource.Html = "<html>" +
                            "<body style='margin:0px;padding:0px;'>" +
                            "<div><h2>" + Encode(news.NO_TIKET) + "&nbsp;<font color=green>-</font>&nbsp;<font color=blue>" + Encode(news.STATUS.Substring(15, news.STATUS.Length - 15)) +
                            "</font></h2></div><div><strong>" + Encode(news.TANGGAL.Substring(0, 9)) + "</strong>" + Encode(news.TANGGAL.Substring(9, news.TANGGAL.Length - 9)) + "</div><br />" +
                            "<div><strong>" + Encode(news.SUB_KATEGORI.Substring(0, 10)) + "</strong>" + Encode(news.SUB_KATEGORI.Substring(10, news.SUB_KATEGORI.Length - 10)) + "</div><br />" +
                            "<div><strong>" + Encode(news.REQUEST_TYPE.Substring(0, 15)) + "</strong>" + Encode(news.REQUEST_TYPE.Substring(15, news.REQUEST_TYPE.Length - 15)) + " </div><br />" +
                            "<div><strong>" + Encode(news.DESKRIPSI.Substring(0, 12)) + "</strong>" + Encode(news.DESKRIPSI.Substring(12, news.DESKRIPSI.Length - 12)) + "</div><br />" +
                            "<div><strong>" + Encode(news.JAWABAN.Substring(0, 8)) + "</strong>" + solusi.Substring(Encode(news.JAWABAN.Substring(0, 8)).Length) + "</div><br />" +
                            "<div><strong>Lampiran 1 : </strong></div>" +
                            "<div><img src=\"" + Encode(url + news.LAMPIRAN1_URL + ".thumb") + "\" /></div><br /><div><strong>Lampiran 2 : </strong></div>" +
                            "<div><img src=\"" + Encode(url + news.LAMPIRAN2_URL + ".thumb") + "\" /></div><br /><br />" + detail_reopen + "<br /></body>" +
                        "</html>";
                    }
                }
                else
                {
                    // A short answer with only the first attachment follows the same plain path as
                    // the two-attachment short case.
                    var list_solusi = news.JAWABAN.Split('\n');
                    var max_row_solusi = list_solusi.GetUpperBound(0);

                    var solusi = "";

                    if (max_row_solusi > 0)
                    {
                        for (int i = 0; i <= max_row_solusi; i++)
                        {
                            solusi = solusi + Encode(list_solusi[i]) + "<br />";
                        }
                    }
                    else
                    {
                        solusi = Encode(news.JAWABAN);
                    }

                    // Identical markup to the two-attachment short-answer layout.
                    htmlSource.Html = "<html>" +
                        "<body style='margin:0px;padding:0px;'>" +
                        "<div><h2>" + Encode(news.NO_TIKET) + "&nbsp;<font color=green>-</font>&nbsp;<font color=blue>" + Encode(news.STATUS.Substring(15, news.STATUS.Length - 15)) +
                        "</font></h2></div><div><strong>" + Encode(news.TANGGAL.Substring(0, 9)) + "</strong>" + Encode(news.TANGGAL.Substring(9, news.TANGGAL.Length - 9)) + "</div><br />" +
                        "<div><strong>" + Encode(news.SUB_KATEGORI.Substring(0, 10)) + "</strong>" + Encode(news.SUB_KATEGORI.Substring(10, news.SUB_KATEGORI.Length - 10)) + "</div><br />" +
                        "<div><strong>" + Encode(news.REQUEST_TYPE.Substring(0, 15)) + "</strong>" + Encode(news.REQUEST_TYPE.Substring(15, news.REQUEST_TYPE.Length - 15)) + " </div><br />" +
                        "<div><strong>" + Encode(news.DESKRIPSI.Substring(0, 12)) + "</strong>" + Encode(news.DESKRIPSI.Substring(12, news.DESKRIPSI.Length - 12)) + "</div><br />" +
                        "<div><strong>" + Encode(news.JAWABAN.Substring(0, 8)) + "</strong>" + solusi.Substring(Encode(news.JAWABAN.Substring(0, 8)).Length) + "</div><br />" +
                        "<div><strong>Lampiran 1 : </strong></div>" +
                        "<div><img src=\"" + Encode(url + news.LAMPIRAN1_URL + ".thumb") + "\" /></div><br /><div><strong>Lampiran 2 : </strong></div>" +
                        "<div><img src=\"" + Encode(url + news.LAMPIRAN2_URL + ".thumb") + "\" /></div><br /><br />" + detail_reopen + "<br /></body>" +
                    "</html>";
                }
            }
            else
            {
                // The first attachment is missing. The letter layout in this branch shows no
                // attachment section, while the plain layouts below still emit both thumbnail
                // blocks.
                if (news.JAWABAN.Length >= 19)
                {
                    if (news.JAWABAN.Substring(9, 10) == "Kepada Yth")
                    {
                        // Same line split as in the other letter branches, after the 9-character
                        // lead is dropped.
                        var list_solusi = news.JAWABAN.Substring(9, news.JAWABAN.Length - 9).Split('\n');
                        var max_row_solusi = list_solusi.GetUpperBound(0);

                        var solusi = "";

                        if (max_row_solusi > 0)
                        {
                            for (int i = 0; i <= max_row_solusi; i++)
                            {
                                solusi = solusi + Encode(list_solusi[i]) + "<br />";
                            }
                        }
                        else
                        {
                            // The same sentence-slot split and relative indexing as in the first
                            // branch are used.
                            list_solusi = news.JAWABAN.Substring(9, news.JAWABAN.Length - 9).Split('.');
                            max_row_solusi = list_solusi.GetUpperBound(0);

                            if (max_row_solusi > 0)
                            {
                                for (int i = 0; i <= max_row_solusi; i++)
                                {
                                    if (i == 0)
                                    { //Kepada Yth
                                        solusi = solusi + "Kepada Yth<br />" + Encode(list_solusi[0].Substring(17, list_solusi[0].Length - 26)) + "<br />" + "Di tempat.<br /><br /><br />";
                                    }
                                    else if (i == (max_row_solusi - 10))
                                    { //Dengan hormat
                                        solusi = solusi + Encode(list_solusi[i]) + ".<br /><br /><br />";
                                    }
                                    else if (i == (max_row_solusi - 9))
                                    { //Dengan ini
                                        solusi = solusi + Encode(list_solusi[i].Substring(0, 18)) + "<br /><br />" + Encode(list_solusi[i].Substring(18, 33)) + "<br />" +
                                        Encode(list_solusi[i].Substring(51, 33)) + "<br />" +
                                        Encode(list_solusi[i].Substring(84, 33)) + "<br />";

                                        solusi = solusi + Encode(list_solusi[i].Substring(117, 15)) + "<br />" + Encode(list_solusi[i].Substring(132, 3)) + ".";
                                    }
                                    else if (i == (max_row_solusi - 8))
                                    { //selanjutnya
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi - 7))
                                    { //berkenaan
                                        solusi = solusi + Encode(list_solusi[i].Substring(0, 4)) + "<br />" + Encode(list_solusi[i].Substring(4, 20)) + "<br />" +
                                        Encode(list_solusi[i].Substring(24, 26)) + "<br />" +
                                        Encode(list_solusi[i].Substring(50, 28)) + "<br />";

                                        solusi = solusi + "<br />" + Encode(list_solusi[i].Substring(78, 20)) + ".";
                                    }
                                    else if (i == (max_row_solusi - 6))
                                    { //Adapun [Surat Perjanjian Berlangganan]
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi - 5))
                                    { //Blok
                                        solusi = solusi + Encode(list_solusi[i].Substring(0, 5)) + "<br />" + Encode(list_solusi[i].Substring(5, 25)) + ".";
                                    }
                                    else if (i == (max_row_solusi - 4))
                                    { //Disampaikan
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi - 3))
                                    { //Tembusan
                                        solusi = solusi + Encode(list_solusi[i].Substring(0, 3)) + "<br />" + Encode(list_solusi[i].Substring(3, 20)) + ".";
                                    }
                                    else if (i == (max_row_solusi - 2))
                                    { //SBU
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi - 1))
                                    { //BAPP
                                        solusi = solusi + Encode(list_solusi[i]) + ".";
                                    }
                                    else if (i == (max_row_solusi))
                                    { //sate
                                        solusi = solusi + Encode(list_solusi[max_row_solusi].Substring(0, 3)) + "<br />" + Encode(list_solusi[max_row_solusi].Substring(3, 32)) + "<br />" +
                                        Encode(list_solusi[max_row_solusi].Substring(35, 32)) + "<br />" +
                                        Encode(list_solusi[max_row_solusi].Substring(67, 32));
                                    }
                                    else
                                    {
                                        solusi = solusi + Encode(list_solusi[i]) + ".<br /><br />";
                                    }
                                }
                            }
                        }

                        // No attachment divs are written: the answer block is followed directly by
                        // two breaks and the reopen history.
                        htmlSource.Html = "<html>" +
                        "<body style='margin:0px;padding:0px;'>" +
                        "<div><h2>" + Encode(news.NO_TIKET) + "&nbsp;<font color=green>-</font>&nbsp;<font color=blue>" + Encode(news.STATUS.Substring(15, news.STATUS.Length - 15)) +
                        "</font></h2></div><div><strong>" + Encode(news.TANGGAL.Substring(0, 9)) + "</strong>" + Encode(news.TANGGAL.Substring(9, news.TANGGAL.Length - 9)) + "</div><br />" +
                        "<div><strong>" + Encode(news.SUB_KATEGORI.Substring(0, 10)) + "</strong>" + Encode(news.SUB_KATEGORI.Substring(10, news.SUB_KATEGORI.Length - 10)) + "</div><br />" +
                        "<div><strong>" + Encode(news.REQUEST_TYPE.Substring(0, 15)) + "</strong>" + Encode(news.REQUEST_TYPE.Substring(15, news.REQUEST_TYPE.Length - 15)) + "</div><br />" +
                        "<div><strong>" + Encode(news.DESKRIPSI.Substring(0, 12)) + "</strong>" + Encode(news.DESKRIPSI.Substring(12, news.DESKRIPSI.Length - 12)) + "</div><br />" +
                        "<div><strong>" + Encode(news.JAWABAN.Substring(0, 8)) + "</strong><br />" + solusi + "</div><br /><br />" +  detail_reopen + "<br /></body>" +
                        "</html>";
                    }
                    else
                    {
                        // A non-letter answer without a first attachment uses the newline split as
                        // above.
                        var list_solusi = news.JAWABAN.Split('\n');
                        var max_row_solusi = list_solusi.GetUpperBound(0);

                        var solusi = "";

                        if (max_row_solusi > 0)
                        {
                            for (int i = 0; i <= max_row_solusi; i++)
                            {
                                solusi = solusi + Encode(list_solusi[i]) + "<br />";
                            }
                        }
                        else
                        {
                            solusi = Encode(news.JAWABAN);
                        }

                        // This markup matches the two-attachment plain layout, with both thumbnail
                        // URLs built from the "/" fields.
                        htmlSource.Html = "<html>" +
                       "<body style='margin:0px;padding:0px;'>" +
                       "<div><h2>" + Encode(news.NO_TIKET) + "&nbsp;<font color=green>-</font>&nbsp;<font color=blue>" + Encode(news.STATUS.Substring(15, news.STATUS.Length - 15)) +
                       "</font></h2></div><div><strong>" + Encode(news.TANGGAL.Substring(0, 9)) + "</strong>" + Encode(news.TANGGAL.Substring(9, news.TANGGAL.Length - 9)) + "</div><br />" +
                       "<div><strong>" + Encode(news.SUB_KATEGORI.Substring(0, 10)) + "</strong>" + Encode(news.SUB_KATEGORI.Substring(10, news.SUB_KATEGORI.Length - 10)) + "</div><br />" +
                       "<div><strong>" + Encode(news.REQUEST_TYPE.Substring(0, 15)) + "</strong>" + Encode(news.REQUEST_TYPE.Substring(15, news.REQUEST_TYPE.Length - 15)) + " </div><br />" +
                       "<div><strong>" + Encode(news.DESKRIPSI.Substring(0, 12)) + "</strong>" + Encode(news.DESKRIPSI.Substring(12, news.DESKRIPSI.Length - 12)) + "</div><br />" +
                       "<div><strong>" + Encode(news.JAWABAN.Substring(0, 8)) + "</strong>" + solusi.Substring(Encode(news.JAWABAN.Substring(0, 8)).Length) + "</div><br />" +
                       "<div><strong>Lampiran 1 : </strong></div>" +
                       "<div><img src=\"" + Encode(url + news.LAMPIRAN1_URL + ".thumb") + "\" /></div><br /><div><strong>Lampiran 2 : </strong></div>" +
                       "<div><img src=\"" + Encode(url + news.LAMPIRAN2_URL + ".thumb") + "\" /></div><br /><br />" + detail_reopen + "<br /></body>" +
                    "</html>";
                    }
                }
                else
                {

                    // Short answers in this branch go through the same plain handling, so JAWABAN
                    // still needs at least 8 characters.
                    var list_solusi = news.JAWABAN.Split('\n');
                    var max_row_solusi = list_solusi.GetUpperBound(0);

                    var solusi = "";

                    if (max_row_solusi > 0)
                    {
                        for (int i = 0; i <= max_row_solusi; i++)
                        {
                            solusi = solusi + Encode(list_solusi[i]) + "<br />";
                        }
                    }
                    else
                    {
                        solusi = Encode(news.JAWABAN);
                    }

                    // The same plain markup with both thumbnails is emitted for short answers as
                    // well.
                    htmlSource.Html = "<html>" +
                        "<body style='margin:0px;padding:0px;'>" +
                        "<div><h2>" + Encode(news.NO_TIKET) + "&nbsp;<font color=green>-</font>&nbsp;<font color=blue>" + Encode(news.STATUS.Substring(15, news.STATUS.Length - 15)) +
                        "</font></h2></div><div><strong>" + Encode(news.TANGGAL.Substring(0, 9)) + "</strong>" + Encode(news.TANGGAL.Substring(9, news.TANGGAL.Length - 9)) + "</div><br />" +
                        "<div><strong>" + Encode(news.SUB_KATEGORI.Substring(0, 10)) + "</strong>" + Encode(news.SUB_KATEGORI.Substring(10, news.SUB_KATEGORI.Length - 10)) + "</div><br />" +
                        "<div><strong>" + Encode(news.REQUEST_TYPE.Substring(0, 15)) + "</strong>" + Encode(news.REQUEST_TYPE.Substring(15, news.REQUEST_TYPE.Length - 15)) + " </div><br />" +
                        "<div><strong>" + Encode(news.DESKRIPSI.Substring(0, 12)) + "</strong>" + Encode(news.DESKRIPSI.Substring(12, news.DESKRIPSI.Length - 12)) + "</div><br />" +
                        "<div><strong>" + Encode(news.JAWABAN.Substring(0, 8)) + "</strong>" + solusi.Substring(Encode(news.JAWABAN.Substring(0, 8)).Length) + "</div><br />" +
                        "<div><strong>Lampiran 1 : </strong></div>" +
                        "<div><img src=\"" + Encode(url + news.LAMPIRAN1_URL + ".thumb") + "\" /></div><br /><div><strong>Lampiran 2 : </strong></div>" +
                        "<div><img src=\"" + Encode(url + news.LAMPIRAN2_URL + ".thumb") + "\" /></div><br /><br />" + detail_reopen + "<br /></body>" +
                    "</html>";
                }

            }

            // The WebView renders the composed HTML only from this point on, after the history
            // request has completed.
            viewKontent.Source = htmlSource;
   
        }
    }
}
