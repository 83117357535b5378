/*
 * Shows the signed-in user's ePolis portfolio as a list and lets each row open the documents tied
 * to its policy. Each time the page appears it requests the "EPolis" list with the user's token,
 * then shows a loading indicator, a message panel or the list, depending on the reply. The nested
 * EpolisViewCell draws one row per ModelPortofolio item. Its buttons push modal pages, save a
 * bundled PDF, fetch a PDF for the row's NOMEMBER and open it, or open the file at the row's
 * PATHFILE. The constructor stores the page in App.Page, and the ePolis "View" handler reads it
 * back; dialogs, alerts and modals all go through App.PageHome.
 */
using LorveBex.Models;
using EAF.Utils;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;
using LorveBex.Utils;

namespace LorveBex.Views
{
    public partial class FormEPolis : ContentPage
    {
        /// <summary>
        /// Static flag shared by every FormEPolis instance; the constructor resets it to false each
        /// time a page is built.
        /// </summary>
        public static bool IsLoadingJaringan;

        /// <summary>
        /// Builds the page chrome once. Loading data is left to OnAppearing so that it happens each
        /// time the page is shown, not only when the page is created.
        /// </summary>
        public FormEPolis()
        {
            InitializeComponent();

            // Hides the platform navigation bar and back button, because this page draws its own
            // header and back control (layoutBack / btnBack).
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Header size scales with the device ratio; for example, a PixelRatioTextSize of 1.5
            // gives 1.5 × 20 = 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;

            // The custom back control pops the modal stack, so this page is expected to have been
            // pushed with PushModalAsync. The pop is not awaited, so the tap handler returns at
            // once.
            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);
            // Records this page as the current page. The row "View" handler casts App.Page to
            // choose how it opens the ePolis file, so this assignment must stay ahead of any row
            // taps.
            App.Page = this;
            lblKeterangan.TextColor = Color.Black;
            lblKeterangan.FontSize = 18 * App.PixelRatioTextSize;
            btnRefresh.FontSize = App.RatioTextSize;
            // Selection is cleared right away (see the handler below), so tapping a row never
            // leaves it highlighted; all actions run through the buttons inside each cell.
            ListViewPortofolio.ItemSelected += ListViewPortofolio_ItemSelected;
            // Starts the shared static flag in the off state for this new page.
            IsLoadingJaringan = false;
        }

        /// <summary>
        /// Resets SelectedItem to null. Xamarin raises ItemSelected again with a null item, and
        /// that second call sets null again, which changes nothing and raises no further event.
        /// </summary>
        private void ListViewPortofolio_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ListViewPortofolio.SelectedItem = null;
        }

        /// <summary>
        /// Awaits the reload before calling the base method, so the list is refreshed from the
        /// server on every appearance. Because this is async void, any exception from InitData is
        /// not returned to a caller.
        /// </summary>
        protected override async void OnAppearing()
        {
            await InitData();

            base.OnAppearing();
        }

        /// <summary>
        /// Fetches the portfolio list and moves the page into one of three states. A connection
        /// failure shows a message with "Retry", an empty result shows a message with "Refresh",
        /// and a non-empty result shows the list.
        /// </summary>
        public async Task InitData()
        {
            // Enters the loading state: only the indicator is visible while the request is in
            // flight.
            NoData.IsVisible = false;
            LayoutIndicator.IsVisible = true;
            ListViewPortofolio.IsVisible = false;

            // Becomes true only when the reply has a non-null, non-empty Result collection.
            var ListData = false;
            var request = new HttpRequest();
            var additionalPath = "EPolis";

            // GET on the User service at path "EPolis". The query string is "Token=" followed by
            // the current user's token. The reply is parsed as BindingGetPortofolio.
            var data = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, additionalPath,
                string.Format("Token={0}", App.CurrentUser.TOKEN, ""), typeof(BindingGetPortofolio)) as BindingGetPortofolio;
            // A null here covers both a null reply and a reply of another type, because `as` gives
            // null for both. Either way the page treats it as a failure to reach the server.
            if (data != null)
            {
                // For example, Result with 3 items sets ListData to true and three rows are shown.
                // A null Result or 0 items leaves ListData false, which leads to the "no data"
                // state below rather than the connection-error state.
                if ((data.Result != null) && (data.Result.Count > 0))
                    ListData = true;
            }
            else
            {
                // Connection-failure state: hides the indicator, shows the message panel and
                // labels the button "Retry", then returns before any list setup.
                NoData.IsVisible = true;
                LayoutIndicator.IsVisible = false;
                lblMessage.Text = "Tidak dapat terhubung ke server.";
                btnRefresh.Text = "Retry";
                return;
            }            

            // The reply arrived. At this point only the size of Result decides between the list
            // and the empty message.
            if (ListData)
            {
                // Setting ItemsSource makes each element of data.Result the BindingContext of one
                // row cell.
                ListViewPortofolio.ItemsSource = data.Result;
                ListViewPortofolio.SeparatorVisibility = SeparatorVisibility.Default;
                ListViewPortofolio.SeparatorColor = Color.Silver;
                // Pull-to-refresh is turned off. EndRefresh then clears any refresh spinner that
                // might still be showing.
                ListViewPortofolio.IsPullToRefreshEnabled = false;
                ListViewPortofolio.HasUnevenRows = true;
                // The ListView builds one EpolisViewCell per item. HasUnevenRows lets each row
                // take the height of the cell's two stacked sections instead of a fixed RowHeight.
                ListViewPortofolio.ItemTemplate = new DataTemplate(typeof(EpolisViewCell));
                ListViewPortofolio.EndRefresh();
                LayoutIndicator.IsVisible = false;
                ListViewPortofolio.IsVisible = true;
            }
            else
            {
                // Empty-result state: shows the message panel with "Refresh" instead of "Retry",
                // so the user can tell "no data" from "no connection".
                LayoutIndicator.IsVisible = false;
                ListViewPortofolio.IsVisible = false;
                NoData.IsVisible = true;
                lblMessage.Text = "Tidak ada data yang dapat ditampilkan.";
                btnRefresh.Text = "Refresh";
            }
        }

        /// <summary>
        /// Row view for one ModelPortofolio item. It reads NOPOLIS, NOSPAJ, NOMEMBER and PATHFILE
        /// from its BindingContext when drawing and when a button is clicked, so BindingContext
        /// must be a ModelPortofolio by that time.
        /// </summary>
        public class EpolisViewCell : ViewCell
        {
            /// <summary>
            /// Labels for the row. The ones ending in "Baru" carry fixed titles; the numbered ones
            /// (satu to limabelas) are mostly blank spacers placed between titles in the horizontal
            /// row.
            /// </summary>
            Label lblNoPolis, lblNoSPAJ, lblNamaPolis, lblNamaTertanggung, lblePolisBaru, lblSPAJBaru, lblGalriDorBaru, lblIlustrasiBaru, lblGrafikBaru, lblCatatanBaru,
                lblPernyataanBaru, lblKupBaru, lblPernyataanUrlBaru, lblKtpBaru, lblKtpPolisBaru, lblKtpTertanggungBaru, lblLampiran, lblKosong, lblDokumen, lblEmpty,
                lblsatu, lbldua, lbltiga, lblempat, lbllima, lblenam, lbltujuh, lbldelapan, lblsembilan, lblsepuluh, lblsebelas, lblduabelas, lbltigabelas, lblempatbelas, lbllimabelas;
            /// <summary>
            /// Field initializers run for each cell instance, so every row gets its own buttons.
            /// App.RatioTextSize is read at the moment the cell is built.
            /// </summary>
            Button btnView = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            /// <summary>
            /// The white, black-text buttons such as this one are styled as caption cells that sit
            /// beside the blue "View" buttons. They have no Clicked handlers.
            /// </summary>
            Button lblgrafik = new Button
            {
                Text = "Grafik  ",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Button btngrafik = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Button btnSPAJ = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            /// <summary>
            /// Blank white button that sits at the top of the button column and serves as a
            /// vertical spacer.
            /// </summary>
            Button lblSpasi = new Button
            {
                Text = "",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Button lblePolis = new Button
            {
                Text = "ePolis         ",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Button btnIlustrasi = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            Button btnGalriDor = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Button btnPernyataan = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Button btnPersetujuan = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Button btnCatatan = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Button btnKup = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Button btnKtp = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            /// <summary>
            /// Same style as the other "View" buttons but 62 high instead of 42, which makes room
            /// for its longer caption.
            /// </summary>
            Button btnPernyataanUrl = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 62,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            /// <summary>
            /// Caption cells for the longer document names are 200 wide instead of 95. The trailing
            /// spaces pad the text inside the button.
            /// </summary>
            Button lblIlustrasi = new Button
            {
                Text = "Ilustrasi GalriDorPro       ",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Button lblGalriDor = new Button
            {
                Text = "GalriDorPro                       ",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Button lblPernyataan = new Button
            {
                Text = "Surat Pernyataan           ",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Button lblPersetujuan = new Button
            {
                Text = "Surat Pernyataan Polis           ",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Button lblCatatan = new Button
            {
                Text = "Catatan                             ",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            /// <summary>
            /// Caption cells whose text may wrap (this one and the "Calon Pemegang Polis" caption)
            /// are 52 high instead of 42.
            /// </summary>
            Button lblKup = new Button
            {
                Text = "Ketentuan Umum Polis (KUP)",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 52,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Button lblKtp = new Button
            {
                Text = "KTP                                     ",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Button lblPernyataanUrl = new Button
            {
                Text = "Surat Pernyataan Calon Pemegang Polis",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 52,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Button lblKtpPolis = new Button
            {
                Text = "KTP Pemegang Polis      ",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Button lblKtpTertanggung = new Button
            {
                Text = "KTP Tertanggung            ",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Button btnKtpPolis = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Button btnKtpTertanggung = new Button
            {
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Button lblJudulNoSPAJ = new Button
            {
                Text = "SPAJ           ",
                TextColor = Color.Black,
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                BorderRadius = 4,
                HeightRequest = 42,
                WidthRequest = 95,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };

            /// <summary>
            /// Creates the labels, assembles the layout and wires the click handlers. The cell's
            /// View is assigned last, after everything it contains has been built.
            /// </summary>
            public EpolisViewCell()
            {
                // The two number labels start empty; OnAppearing fills them from the bound item.
                lblNoPolis = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
                lblNoSPAJ = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
                lblNamaPolis = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
                lblNamaTertanggung = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
                // The five leading spaces indent each document title within the label row.
                lblePolisBaru = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     ePolis" };
                lblSPAJBaru = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     SPAJ" };
                lblIlustrasiBaru = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     Ilustrasi GalriDorPro" };
                lblGalriDorBaru = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     GalriDorPro" };
                lblGrafikBaru = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     Grafik" };
                lblCatatanBaru = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     Catatan" };
                lblPernyataanBaru = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     Surat Pernyataan" };
                lblKupBaru = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     Ketentuan Umum Polis (KUP)" };
                lblPernyataanUrlBaru = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     Surat Pernyataan Calon" };
                lblKtpBaru = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     KTP" };
                lblKtpPolisBaru = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     KTP Pemegang Polis" };
                lblKtpTertanggungBaru = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     KTP Tertanggung" };
                // Section headings in the label row, followed by blank labels used only as
                // spacing.
                lblLampiran = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "Lampiran : " };
                lblKosong = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lblEmpty = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lblDokumen = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "Dokumen : " };
                // Empty spacer labels; only lblsepuluh among the numbered labels carries text.
                lblsatu = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lbldua = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lbltiga = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lblempat = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lbllima = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lblenam = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lbltujuh = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lbldelapan = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lblsembilan = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lblsepuluh = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "     Pemegang Polis" };
                lblsebelas = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lblduabelas = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lbltigabelas = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lblempatbelas = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                lbllimabelas = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize, Text = "" };
                // The outer vertical stack holds two sections: a horizontal row of labels on top
                // and a vertical column of the indicator and buttons below. The ActivityIndicator
                // must stay the first child (index 0) of the column, because BtnView_Clicked finds
                // it through Children[0] of the clicked button's parent.
                StackLayout stackLayout = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = {
                        new StackLayout {
                        // The order of this list is the order shown: the policy and SPAJ numbers
                        // first, then document titles separated by spacer labels.
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Horizontal,
                        Children = {lblNoSPAJ, lblNoPolis, lblsatu,
                            lblePolisBaru , lbldua, lblSPAJBaru, lbltiga, lblLampiran , lblGalriDorBaru,
                            lblempat, lblIlustrasiBaru, lbllima, lblGrafikBaru, lblenam, lblCatatanBaru ,
                            lbltujuh, lblPernyataanBaru, lbldelapan, lblKupBaru, lblsembilan,
                            lblDokumen, lblPernyataanUrlBaru,lblsepuluh, lbllimabelas, lblKtpBaru, lblduabelas,
                            lblKtpPolisBaru, lbltigabelas, lblKtpTertanggungBaru, lblempatbelas}
                        },
                        new StackLayout
                        {
                            Children = {new ActivityIndicator { IsRunning=true, IsVisible = false }, lblSpasi, lblKosong, btnView, btnSPAJ, lblEmpty, btnGalriDor, btnIlustrasi,
                                        btngrafik,btnCatatan, btnPernyataan, btnKup, lblsebelas, btnPernyataanUrl,btnKtp,
                                       btnKtpPolis, btnKtpTertanggung }
                        }
                    }
                };

                // Each handler reads BindingContext when it runs, not when it is wired here, so a
                // handler always uses whatever item the cell is bound to at the time of the click.
                btnView.Clicked += BtnView_Clicked;
                btnSPAJ.Clicked += BtnSPAJ_Clicked;
                btnIlustrasi.Clicked += btnIlustrasi_Clicked;
                btnPernyataan.Clicked += BtnPernyataan_Clicked;
                btnGalriDor.Clicked += BtnGalriDor_Clicked;
                btnPersetujuan.Clicked += BtnPersetujuan_Clicked;
                btnCatatan.Clicked += BtnCatatan_Clicked;
                btnKup.Clicked += BtnKup_Clicked;
                btnKtp.Clicked += BtnKtp_Clicked;
                btnPernyataanUrl.Clicked += BtnPernyataanUrl_Clicked;
                btnKtpPolis.Clicked += BtnKtpPolis_Clicked;
                btnKtpTertanggung.Clicked += BtnKtpTertanggung_Clicked;
                btngrafik.Clicked += Btngrafik_Clicked;

                // Setting View publishes the whole layout as the cell's content.
                View = stackLayout;
            }

            /// <summary>
            /// A cell has no page of its own, so every modal is pushed on App.PageHome's
            /// navigation, wrapped in a NavigationPage with a title and white bar text.
            /// </summary>
            private async void Btngrafik_Clicked(object sender, EventArgs e)
            {
                var nav = new NavigationPage(new FormGrafik()) { Title = "Grafik", BarTextColor = Color.White };
                await App.PageHome.Navigation.PushModalAsync(nav, true);
            }

            /// <summary>
            /// Opens the KTPTertanggung page modally with an animated push.
            /// </summary>
            private async void BtnKtpTertanggung_Clicked(object sender, EventArgs e)
            {
                var nav = new NavigationPage(new KTPTertanggung()) { Title = "KTP Pemegang Polis ", BarTextColor = Color.White };
                await App.PageHome.Navigation.PushModalAsync(nav, true);
            }


            /// <summary>
            /// Opens the KtpPolis page modally with an animated push.
            /// </summary>
            private async void BtnKtpPolis_Clicked(object sender, EventArgs e)
            {
                var nav = new NavigationPage(new KtpPolis()) { Title = "KTP Pemegang Polis ", BarTextColor = Color.White };
                await App.PageHome.Navigation.PushModalAsync(nav, true);
            }

            /// <summary>
            /// Opens the PersetujuanPolis page modally under the "Surat Persetujuan Polis" title.
            /// </summary>
            private async void BtnPernyataanUrl_Clicked(object sender, EventArgs e)
            {
                var nav = new NavigationPage(new PersetujuanPolis()) { Title = "Surat Persetujuan Polis", BarTextColor = Color.White };
                await App.PageHome.Navigation.PushModalAsync(nav, true);
            }

            /// <summary>
            /// Opens the KTP page modally with an animated push.
            /// </summary>
            private async void BtnKtp_Clicked(object sender, EventArgs e)
            {
                var nav = new NavigationPage(new KTP()) { Title = "KTP", BarTextColor = Color.White };
                await App.PageHome.Navigation.PushModalAsync(nav, true);
            }

            /// <summary>
            /// Handles the KUP button with a PDF bundled in the app instead of a server request.
            /// The PDF is passed to a platform save service, and any failure along the way shows
            /// one alert.
            /// </summary>
            private async void BtnKup_Clicked(object sender, EventArgs e)
            {
                try
                {
                    // GlobalInstance returns the shared platform implementation registered for
                    // ILoadAsset.
                    ILoadAsset loadAsset = DependencyService.Get<ILoadAsset>(DependencyFetchTarget.GlobalInstance);
                    // Loads the asset "SUP_Galridor.pdf". A missing asset, or a null service, ends
                    // in the catch below.
                    Stream stream = await loadAsset.LoadStreamAsync("SUP_Galridor.pdf");

                    // Copies the asset into memory so the save service receives a MemoryStream.
                    // CopyTo leaves the memory stream's position at its end.
                    MemoryStream memoryStream = new MemoryStream();
                    stream.CopyTo(memoryStream);

                    // Hands the bytes to the platform ISave service with the same file name and
                    // the "application/pdf" MIME type.
                    ISave save = DependencyService.Get<ISave>(DependencyFetchTarget.GlobalInstance);
                    await save.Save("SUP_Galridor.pdf", "application/pdf", memoryStream);

                    memoryStream.Dispose();
                    stream.Dispose();
                }
                catch
                {
                    // A single message covers every failure in the try block: a missing service, a
                    // missing asset, a copy error or a save error.
                    await App.PageHome.DisplayAlert("ePolis", "Failed to open document or File Not Found.", "Ok");
                }
            }

            /// <summary>
            /// Server-document pattern shared by the next five handlers. It shows a wait dialog,
            /// sends a GET to a form path with "UserID=" plus the row's NOMEMBER, checks the reply
            /// in three steps and opens the PDF bytes. The steps are: a null reply means no
            /// connection, STATUS not 1 means the session expired, and null DATA means there is
            /// nothing to show.
            /// </summary>
            private async void BtnCatatan_Clicked(object sender, EventArgs e)
            {
                // The wait dialog is shown before the request and closed by the final HideDialog
                // call.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                // The member number sent to the server comes from the bound row item.
                ModelPortofolio context = (ModelPortofolio)this.BindingContext;

                var http = new HttpRequest();

                // Path "FormCatatanShow"; the reply is parsed as BindingFile, and `as` turns a
                // reply of any other type into null.
                var downloadFeed = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormCatatanShow",
                        string.Format("UserID={0}", context.NOMEMBER), typeof(BindingFile)) as BindingFile;

                // Null means the request gave nothing usable, which is reported as a connection
                // failure.
                if (downloadFeed != null)
                {
                    // Any STATUS other than 1 (for example 0) is reported as an expired login
                    // session.
                    if (downloadFeed.STATUS == 1)
                    {
                        // STATUS 1 with null DATA means the server has no notes for this member.
                        if (downloadFeed.DATA != null)
                        {
                            // Exceptions from opening the PDF are caught and dropped without a
                            // message, so the flow still reaches HideDialog.
                            try
                            {
                                await App.OpenPdfBinary(downloadFeed.DATA);
                            }
                            catch
                            {

                            }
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
                    // The three alerts are awaited, so the wait dialog stays up until the user
                    // dismisses the alert.
                    await App.PageHome.DisplayAlert("ePolis", "Tidak dapat terhubung ke server.", "Ok");
                }

                // Reached on all of the branches above, so the wait dialog closes whichever one
                // was taken.
                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Same pattern as the notes handler, using path "FormPersetujuanShow" and its own "no
            /// document" message.
            /// </summary>
            private async void BtnPersetujuan_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                ModelPortofolio context = (ModelPortofolio)this.BindingContext;

                var http = new HttpRequest();

                // The request differs from the notes handler only in its path.
                var downloadFeed = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormPersetujuanShow",
                        string.Format("UserID={0}", context.NOMEMBER), typeof(BindingFile)) as BindingFile;

                if (downloadFeed != null)
                {
                    if (downloadFeed.STATUS == 1)
                    {
                        if (downloadFeed.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(downloadFeed.DATA);
                            }
                            catch
                            {

                            }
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
                    await App.PageHome.DisplayAlert("ePolis", "Tidak dapat terhubung ke server.", "Ok");
                }

                // Closes the wait dialog after any of the branches.
                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Fetches the GalriDorPro document from the FormGALRIDORPROShow path and handles the
            /// reply like the notes handler.
            /// </summary>
            private async void BtnGalriDor_Clicked(object sender, EventArgs e)
            {
                // Wait dialog shown before the "FormGALRIDORPROShow" request.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                ModelPortofolio context = (ModelPortofolio)this.BindingContext;

                var http = new HttpRequest();

                // Requests the GalriDorPro document for this row's NOMEMBER.
                var downloadFeed = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormGALRIDORPROShow",
                        string.Format("UserID={0}", context.NOMEMBER), typeof(BindingFile)) as BindingFile;

                if (downloadFeed != null)
                {
                    if (downloadFeed.STATUS == 1)
                    {
                        if (downloadFeed.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(downloadFeed.DATA);
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            await App.PageHome.DisplayAlert("ePolis", "Tidak ada GalriDorPro yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await App.PageHome.DisplayAlert("ePolis", "Session Login Expired", "Ok");
                    }
                }
                else
                {
                    await App.PageHome.DisplayAlert("ePolis", "Tidak dapat terhubung ke server.", "Ok");
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Same pattern, using path "FormSuratPernyataanShow" and the "Surat Pernyataan"
            /// message when DATA is null.
            /// </summary>
            private async void BtnPernyataan_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                ModelPortofolio context = (ModelPortofolio)this.BindingContext;

                var http = new HttpRequest();

                // Requests the statement letter for this row's NOMEMBER.
                var downloadFeed = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormSuratPernyataanShow",
                        string.Format("UserID={0}", context.NOMEMBER), typeof(BindingFile)) as BindingFile;

                if (downloadFeed != null)
                {
                    if (downloadFeed.STATUS == 1)
                    {
                        if (downloadFeed.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(downloadFeed.DATA);
                            }
                            catch
                            {

                            }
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
                    await App.PageHome.DisplayAlert("ePolis", "Tidak dapat terhubung ke server.", "Ok");
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Same pattern, using path "FormSPAJShow"; this is the handler for the blue button in
            /// the SPAJ slot.
            /// </summary>
            private async void BtnSPAJ_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                ModelPortofolio context = (ModelPortofolio)this.BindingContext;

                var http = new HttpRequest();

                // Requests the SPAJ document for this row's NOMEMBER.
                var downloadFeed = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormSPAJShow",
                        string.Format("UserID={0}", context.NOMEMBER), typeof(BindingFile)) as BindingFile;

                if (downloadFeed != null)
                {
                    if (downloadFeed.STATUS == 1)
                    {
                        if (downloadFeed.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(downloadFeed.DATA);
                            }
                            catch
                            {

                            }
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
                    await App.PageHome.DisplayAlert("ePolis", "Tidak dapat terhubung ke server.", "Ok");
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Same pattern, using path "FormIlustrasiShow" and the "ilustrasi" message when DATA
            /// is null.
            /// </summary>
            private async void btnIlustrasi_Clicked(object sender, EventArgs e)
            {
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                ModelPortofolio context = (ModelPortofolio)this.BindingContext;

                var http = new HttpRequest();

                // Requests the illustration document for this row's NOMEMBER.
                var downloadFeed = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "FormIlustrasiShow",
                        string.Format("UserID={0}", context.NOMEMBER), typeof(BindingFile)) as BindingFile;

                if (downloadFeed != null)
                {
                    if (downloadFeed.STATUS == 1)
                    {
                        if (downloadFeed.DATA != null)
                        {
                            try
                            {
                                await App.OpenPdfBinary(downloadFeed.DATA);
                            }
                            catch
                            {

                            }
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
                    await App.PageHome.DisplayAlert("ePolis", "Tidak dapat terhubung ke server.", "Ok");
                }

                App.PageHome.HideDialog();
            }

            /// <summary>
            /// Fills the number labels from the bound item each time the cell appears, since those
            /// two labels are set here rather than through bindings.
            /// </summary>
            protected override void OnAppearing()
            {
                // Expects BindingContext to already hold the row's ModelPortofolio, which the
                // ListView assigns from ItemsSource.
                ModelPortofolio context = (ModelPortofolio)this.BindingContext;

                // For example, NOPOLIS "123" gives the text "No. Polis : 123"; a null NOPOLIS
                // leaves just "No. Polis : ".
                lblNoPolis.Text = "No. Polis : " + context.NOPOLIS;
                lblNoSPAJ.Text = "No. SPAJ : " + context.NOSPAJ;

                base.OnAppearing();
            }

            /// <summary>
            /// Opens the row's ePolis file at PATHFILE. While it runs, the button is swapped for
            /// the spinner in the same column and the wait dialog is shown.
            /// </summary>
            private async void BtnView_Clicked(object sender, EventArgs e)
            {
                var btn = (Button)sender;
                var context = (ModelPortofolio)BindingContext;
                // The clicked button's parent is the vertical button column built in the
                // constructor.
                var stackLayout = (StackLayout)btn.ParentView;
                if (stackLayout != null)
                {
                    // Index 0 of that column is the ActivityIndicator placed first in the
                    // constructor.
                    var actInd = (ActivityIndicator)stackLayout.Children[0];
                    if (actInd != null)
                    {
                        // Hides the button while the file opens, so it cannot be tapped again
                        // until the spinner is swapped back.
                        App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                        actInd.IsVisible = true;
                        btn.IsVisible = false;

                        // Set to 1 when the first attempt throws, which routes control to the
                        // second attempt below.
                        var stt = 0;
                        try
                        {
                            // Casting App.Page to FormPortofolio throws when App.Page holds
                            // another page type, such as this FormEPolis set by its constructor.
                            // That exception lands in the catch, which sets stt to 1.
                            if ((FormPortofolio)App.Page != null)
                            {
                                if (context.PATHFILE != null)
                                {
                                    // A new GUID is appended to the policy number, so each open
                                    // uses a fresh name, for example "123-" followed by a GUID.
                                    await App.OpenFileAsync(context.PATHFILE, context.NOPOLIS + "-" + Guid.NewGuid().ToString());
                                    try
                                    {
                                        actInd.IsVisible = false;
                                        btn.IsVisible = true;
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // A null PATHFILE means the file is not available yet; the
                                    // alert is shown and the button is restored.
                                    await App.PageHome.DisplayAlert("ePolis", "ePolis Anda belum tersedia", "Ok");
                                    actInd.IsVisible = false;
                                    btn.IsVisible = true;
                                }
                            }
                        }
                        catch
                        {
                            // Any exception in the first attempt counts: the failed cast, a failed
                            // open or a failed alert.
                            stt = 1;
                        }

                        // Second attempt, used when the first one threw. Here App.Page is cast to
                        // FormEPolis before the same open-or-alert logic runs.
                        if ((stt == 1) && (FormEPolis)App.Page != null)
                        {
                            if (context.PATHFILE != null)
                            {
                                try
                                {
                                    // Open errors are dropped here, and the following block still
                                    // restores the button.
                                    await App.OpenFileAsync(context.PATHFILE, context.NOPOLIS + "-" + Guid.NewGuid().ToString());
                                }
                                catch { }
                                try
                                {
                                    actInd.IsVisible = false;
                                    btn.IsVisible = true;
                                }
                                catch { }
                            }
                            else
                            {
                                // Same "not available yet" alert as in the first attempt.
                                await App.PageHome.DisplayAlert("ePolis", "ePolis Anda belum tersedia", "Ok");
                                actInd.IsVisible = false;
                                btn.IsVisible = true;
                            }
                        }

                        // Closes the wait dialog after both attempts, once the code has passed the
                        // checks for the parent column and the indicator.
                        App.PageHome.HideDialog();
                    }
                }
            }

        }
    }
}
