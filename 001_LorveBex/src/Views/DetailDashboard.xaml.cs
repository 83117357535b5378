/*
 * Shows a dashboard for one network member in a WebView, titled with the member's ID, name and
 * month/year period. Both loads require the BindingContext to be a TableJaringan. Each
 * binding-context change calls cari. cari shows a wait dialog, fetches the member's dashboard HTML
 * from the "Dashboard" REST endpoint for App.periode_jaringan, and renders it or alerts and closes
 * the modal. When the WebView lands on a URL containing "intent", webviewNavigated repeats the
 * same fetch and render, then opens the link's address in the external browser.
 */
namespace LorveBex.Views
{
    using LorveBex.Models;
    using LorveBex.Utils;
    using LorveBex.Utils.Tables;
    using EAF.Utils;
    using System.Net;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public partial class DetailDashboard : ContentPage
    {
        public DetailDashboard()
        {
            this.InitializeComponent();
            // The navigation bar and its back button are hidden; btnBack, wired below, acts as the
            // page's own back control.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The header scales with the app's pixel ratio; for example, a ratio of 1.5 gives a
            // 30-point font.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var BackGesture = new TapGestureRecognizer();
            BackGesture.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(BackGesture);
        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            // Returning true marks the hardware back press as handled, so only the modal pop above
            // runs.
            return true;
        }

        /// <summary>
        /// Turns any value into HTML-safe text: null becomes an empty string, and anything else is
        /// converted with ToString and then HTML-encoded.
        /// </summary>
        private static string HtmlTeks(object value)
        {
            return value == null ? "" : WebUtility.HtmlEncode(value.ToString());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// async void, so callers cannot await it. The method runs each time the binding context
        /// changes.
        /// </summary>
        async void cari()
        {
            // The wait dialog opened here is hidden at the end whether the fetch succeeded,
            // returned nothing or reported a failure.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            var item = BindingContext as TableJaringan;
            HttpRequest httpRequest = new HttpRequest();
            // The token, member ID and period are sent as query parameters, and the reply is cast
            // to ModelDashboard. A null result skips straight to hiding the dialog.
            var Datas = await httpRequest.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User,
                HttpRequest.METHOD.GET, "Dashboard",
                string.Format("Token={0}&UserID={1}&Periode={2}",
                App.CurrentUser.TOKEN, item.ID_ANGGOTA, App.periode_jaringan), typeof(ModelDashboard)) as ModelDashboard;

            if (Datas != null)
            {
                if (Datas.STATUS == 1)
                {
                    string periode = "";
                    string tahun = "";
                    string bulan = "";

                    // The period string is read as four characters of year followed by a two-digit
                    // month code. For example, month code "03" maps to Maret. A code outside 01–12
                    // leaves the month name empty, and a string shorter than six characters makes
                    // Substring throw.
                    tahun = App.periode_jaringan.Substring(0, 4);
                    periode = App.periode_jaringan.Substring(4, 2);
                    if (periode == "01")
                        bulan = "Januari";
                    else if (periode == "02")
                        bulan = "Februari";
                    else if (periode == "03")
                        bulan = "Maret";
                    else if (periode == "04")
                        bulan = "April";
                    else if (periode == "05")
                        bulan = "Mei";
                    else if (periode == "06")
                        bulan = "Juni";
                    else if (periode == "07")
                        bulan = "Juli";
                    else if (periode == "08")
                        bulan = "Agustus";
                    else if (periode == "09")
                        bulan = "September";
                    else if (periode == "10")
                        bulan = "Oktober";
                    else if (periode == "11")
                        bulan = "November";
                    else if (periode == "12")
                        bulan = "Desember";
                    
                    var htmlString = new HtmlWebViewSource();
                    // The header values go through HtmlTeks. The month name comes from the fixed
                    // table above and is inserted as is.
                    htmlString.Html = "<html><body style='margin:0px;padding:0px;'><div><h1>ID : " + HtmlTeks(item.ID_ANGGOTA) + "<br>Nama : " + HtmlTeks(item.NAMA_ANGGOTA) + "<br>Periode : " + bulan + "&nbsp;" + HtmlTeks(tahun) + "</h1></div><div>" + Datas.DATADASHBOARD + "</div></body></html>";
                    viewKontent.Source = htmlString;
                }
                else
                {
                    // Any STATUS other than 1 shows the server's MESSAGE and then closes this
                    // modal.
                    await DisplayAlert("Dashboard", Datas.MESSAGE, "Ok");
                    await Navigation.PopModalAsync();
                }
            }
            App.PageHome.HideDialog();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            cari();
        }

        public async void webviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            if (e.Url.Contains("intent"))
            {
                string[] arryURL = e.Url.Split('#');
                int UrlLong = arryURL[0].Length - 9;
                string ProssesUrl = arryURL[0].Substring(9, UrlLong);
                var item = BindingContext as TableJaringan;
                HttpRequest httpRequest = new HttpRequest();
                var Datas = await httpRequest.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User,
                    HttpRequest.METHOD.GET, "Dashboard",
                    string.Format("Token={0}&UserID={1}&Periode={2}",
                    App.CurrentUser.TOKEN, item.ID_ANGGOTA, App.periode_jaringan), typeof(ModelDashboard)) as ModelDashboard;

                if (Datas != null)
                {
                    if (Datas.STATUS == 1)
                    {
                        string periode = "";
                        string tahun = "";
                        string bulan = "";

                        tahun = App.periode_jaringan.Substring(0, 4);
                        periode = App.periode_jaringan.Substring(4, 2);
                        if (periode == "01")
                            bulan = "Januari";
                        else if (periode == "02")
                            bulan = "Februari";
                        else if (periode == "03")
                            bulan = "Maret";
                        else if (periode == "04")
                            bulan = "April";
                        else if (periode == "05")
                            bulan = "Mei";
                        else if (periode == "06")
                            bulan = "Juni";
                        else if (periode == "07")
                            bulan = "Juli";
                        else if (periode == "08")
                            bulan = "Agustus";
                        else if (periode == "09")
                            bulan = "September";
                        else if (periode == "10")
                            bulan = "Oktober";
                        else if (periode == "11")
                            bulan = "November";
                        else if (periode == "12")
                            bulan = "Desember";

                        var htmlString = new HtmlWebViewSource();
                        htmlString.Html = "<html><body style='margin:0px;padding:0px;'><div><h1>ID : " + HtmlTeks(item.ID_ANGGOTA) + "<br>Nama : " + HtmlTeks(item.NAMA_ANGGOTA) + "<br>Periode : " + bulan + "&nbsp;" + HtmlTeks(tahun) + "</h1></div><div>" + Datas.DATADASHBOARD + "</div></body></html>";
                        viewKontent.Source = htmlString;
                    }
                    else
                    {
                        await DisplayAlert("Dashboard", Datas.MESSAGE, "Ok");
                        await Navigation.PopModalAsync();
                    }
                }
                await Browser.OpenAsync("https://" + ProssesUrl);
            }
        }
    }
}
