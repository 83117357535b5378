/*
 * Shows the details of the TableTopUpPremi record that is bound to the page. When the binding
 * context is set, the page requests that submission's detail from the topuppremi REST service. It
 * copies each returned field into a public string, using "-" when the field is empty, and builds
 * an HTML table of VA rows. It then renders everything as one HTML document in the viewKontent web
 * view. webviewNavigated handles a web view navigation by cutting a value out of the URL, placing
 * it on the clipboard and closing the page, while the nested classes describe the JSON shapes the
 * response is read into.
 */
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils.Tables;
using EAF.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailTopUpPremi : ContentPage
    {
        /// <summary>
        /// Display values that OnBindingContextChanged fills from the detail response and splices
        /// into the HTML. They start empty. After a response with STATUS 200, the ones it assigns
        /// hold either the server value or "-". A failed or non-200 response leaves them at
        /// whatever they held before.
        /// </summary>
        public string pemegang_polis = "";
        public string tertanggung = "";
        public string no_hp = "";
        public string alamat = "";
        public string email = "";
        public string tgl_pembayaran = "";
        public string status_kewarganegaraan = "";
        public string ssourcetopup = "";
        public string ftotftuamt_1 = "";
        public string clproamt_1 = "";
        public string clproprcnt_1 = "";
        public string holdernationalcode_1 = "";
        public string spaymentstat_1 = "";
        public string sstatus_1 = "";


        /// <summary>
        /// HTML table of VA rows whose parts are encoded while it is built, so it goes into the
        /// page without another HtmlText pass; it stays empty when the request fails.
        /// </summary>
        public string table_va = "";

        /// <summary>
        /// The navigation bar and system back button are hidden so only the page's own header
        /// shows. The btnBack tap pops the modal stack, so the page has to have been pushed modally
        /// for it to close.
        /// </summary>
        public DetailTopUpPremi()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The header font scales with App.PixelRatioTextSize; for example, a ratio of 1.5
            // gives a size of 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;

            btnBack.GestureRecognizers.Add(new TapGestureRecognizer((s, e) =>
            {
                Navigation.PopModalAsync();
            }));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // On Android with a major OS version of 15 or more, the page reserves room at the top
            // for the status bar. The height comes from IStatusBarService when one is registered,
            // otherwise 24. The < 10 check sets the padding only while the top padding is still
            // small, so a padding already in place is not overwritten.
            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Version.Major >= 15)
            {
                var statusBarService = DependencyService.Get<LorveBex.Utils.IStatusBarService>();
                int statusBarHeight = statusBarService?.GetStatusBarHeight() ?? 24;

                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        /// <summary>
        /// Expects BindingContext to be a TableTopUpPremi. Its NO_PENGAJUAN_ASLI and the current
        /// user's token form the query of a GET to the "detail" action. Because the call is
        /// awaited, the HTML is set only after the response returns.
        /// </summary>
        protected async override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            TableTopUpPremi news = this.BindingContext as TableTopUpPremi;
            HttpRequest request = new HttpRequest();
            var listDetail = await request.RequestJSONObject(HttpRequest.RESTServices.topuppremi, HttpRequest.METHOD.GET, "detail", string.Format("idpengajuan={0}&token={1}", news.NO_PENGAJUAN_ASLI, App.CurrentUser.TOKEN, ""), typeof(GetDetailPengajuan)) as GetDetailPengajuan;


            // Only a non-null response with STATUS 200 fills the fields. Otherwise they keep their
            // earlier values, and the page still renders the three values taken straight from the
            // binding context.
            if (listDetail != null && listDetail.STATUS == 200)
            {
                // Each field below follows the same pattern: use the server string when it is
                // non-empty, else "-", so the page shows a placeholder instead of a blank line.
                if (!string.IsNullOrEmpty(listDetail.data.holname))
                {
                    pemegang_polis = listDetail.data.holname;
                }
                else
                {
                    pemegang_polis = "-";
                }

                if (!string.IsNullOrEmpty(listDetail.data.insname))
                {
                    tertanggung = listDetail.data.insname;
                }
                else
                {
                    tertanggung = "-";
                }

                if (!string.IsNullOrEmpty(listDetail.data.accountmobileno))
                {
                    no_hp = listDetail.data.accountmobileno;
                }
                else
                {
                    no_hp = "-";
                }

                if (!string.IsNullOrEmpty(listDetail.data.saddr1))
                {
                    alamat = listDetail.data.saddr1;
                }
                else
                {
                    alamat = "-";
                }

                // saddr2 is appended directly, with no separator, to whatever alamat holds. For
                // example, saddr1 "A" and saddr2 "B" give "AB", and an empty saddr1 gives "-B".
                if (!string.IsNullOrEmpty(listDetail.data.saddr2))
                {
                    alamat = alamat + listDetail.data.saddr2;
                }
                else
                {
                    alamat = alamat;
                }

                if (!string.IsNullOrEmpty(listDetail.data.accountemail))
                {
                    email = listDetail.data.accountemail;
                }
                else
                {
                    email = "-";
                }

                if (!string.IsNullOrEmpty(listDetail.data.holdernationalcode))
                {
                    status_kewarganegaraan = listDetail.data.holdernationalcode;
                }
                else
                {
                    status_kewarganegaraan = "-";
                }
                if (!string.IsNullOrEmpty(listDetail.data.ssourcetopup))
                {
                    ssourcetopup = listDetail.data.ssourcetopup;
                }
                else
                {
                    ssourcetopup = "-";
                }

                // Amounts and percentages arrive as strings and are shown exactly as received,
                // without number formatting.
                if (!string.IsNullOrEmpty(listDetail.data.ftotftuamt))
                {
                    ftotftuamt_1 = listDetail.data.ftotftuamt;
                }
                else
                {
                    ftotftuamt_1 = "-";
                }

                if (!string.IsNullOrEmpty(listDetail.data.clproamt))
                {
                    clproamt_1 = listDetail.data.clproamt;
                }
                else
                {
                    clproamt_1 = "-";
                }

                if (!string.IsNullOrEmpty(listDetail.data.clproprcnt))
                {
                    clproprcnt_1 = listDetail.data.clproprcnt;
                }
                else
                {
                    clproprcnt_1 = "-";
                }

                // The payment date is also kept as the raw server string.
                if (!string.IsNullOrEmpty(listDetail.data.dpaymentdate))
                {
                    tgl_pembayaran = listDetail.data.dpaymentdate;
                }
                else
                {
                    tgl_pembayaran = "-";
                }

                if (!string.IsNullOrEmpty(listDetail.data.spaymentstat))
                {
                    spaymentstat_1 = listDetail.data.spaymentstat;
                }
                else
                {
                    spaymentstat_1 = "-";
                }

                if (!string.IsNullOrEmpty(listDetail.data.sstatus))
                {
                    sstatus_1 = listDetail.data.sstatus;
                }
                else
                {
                    sstatus_1 = "-";
                }

                // i counts rows so that even indexes (0, 2, 4…) get a background colour and odd
                // ones do not, which gives striped rows. Each row shows the bank name, the number,
                // and a Copy link whose href is the encoded number.
                int i = 0;

                table_va = "<table cellpadding=0 cellspacing=0 border=0 > ";
                foreach (ListVA item in listDetail.data.VA)
                {
                    if (i % 2 == 0)
                    {
                        table_va = table_va + "<tr bgcolor=#c6e2f>" +
                             "<td><font size=2>" + HtmlText(item.collbankname) + "</font></td>" +
                             "<td>&nbsp;" +
                             "<font size=2>" + HtmlText(item.vanumber) + "</font></td>" +
                             "<td>&nbsp;&nbsp;&nbsp;" +
                             "<font size=2><a href=\"" + HtmlText(item.vanumber) + "\">Copy</a></font></td></tr>";
                    }
                    else
                    {
                        table_va = table_va + "<tr>" +
                             "<td><font size=2>" + HtmlText(item.collbankname) + "</font></td>" +
                             "<td>&nbsp;" +
                             "<font size=2>" + HtmlText(item.vanumber) + "</font></td>" +
                             "<td>&nbsp;&nbsp;&nbsp;" +
                             "<font size=2><a href=\"" + HtmlText(item.vanumber) + "\">Copy</a></font></td></tr>";

                    }

                    i++;
                }

                // The closing tag is appended after the loop, so an empty VA list still yields a
                // well-formed empty table.
                table_va = table_va + "</table>";

            }



            // The page is rebuilt in full whether or not the request succeeded. Every server and
            // binding-context value passes through HtmlText so characters such as < or & display
            // as text. table_va is the exception, because its parts were encoded when it was
            // built.
            var HtmlWebViewSource = new HtmlWebViewSource();

            HtmlWebViewSource.Html = @"<html><body style='margin:0px;padding:0px;'>" +
                "<div>" +
                     "<font color=gray>Nomor Pengajuan</font>" +
                     "<br/>" + HtmlText(news.NO_PENGAJUAN_ASLI) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Tanggal Pengajuan</font>" +
                    "<br/>" + HtmlText(news.TGL_PENGAJUAN_ASLI) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Nomor Polis</font>" +
                    "<br/>" + HtmlText(news.NO_POLIS) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Pemegang Polis</font>" +
                    "<br/>" + HtmlText(pemegang_polis) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Tertanggung</font>" +
                    "<br/>" + HtmlText(tertanggung) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Nomor Handphone</font>" +
                    "<br/>" + HtmlText(no_hp) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Alamat Korespondensi</font>" +
                    "<br/>" + HtmlText(alamat) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Email</font>" +
                    "<br/>" + HtmlText(email) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Sumber Dana</font>" +
                    "<br/>" + HtmlText(ssourcetopup) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Jumlah Dana</font>" +
                    "<br/>" + HtmlText(ftotftuamt_1) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Alokasi Dana</font>" +
                    "<br/>" + HtmlText(clproamt_1) + " (" + HtmlText(clproprcnt_1) + "%)" +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Nomor VA</font>" +
                    "<br/>" + table_va +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Status Pembayaran</font>" +
                    "<br/>" + HtmlText(spaymentstat_1) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Tanggal Pembayaran</font>" +
                    "<br/>" + HtmlText(tgl_pembayaran) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Status Transaksi</font>" +
                    "<br/>" + HtmlText(sstatus_1) +
                "</div><hr/>" +
                "<div>" +
                    "<font color=gray>Status Kewarganegaraan</font>" +
                    "<br/>" + HtmlText(status_kewarganegaraan) +
                "</div><br/></body></html>";
            // Assigning Source replaces whatever the web view showed for a previous binding
            // context.
            viewKontent.Source = HtmlWebViewSource;

        }


        /// <summary>
        /// Encodes a value for HTML and maps null to an empty string; for example, "A&amp;B"
        /// becomes "A&amp;amp;B".
        /// </summary>
        private static string HtmlText(string value)
        {
            return value == null ? "" : WebUtility.HtmlEncode(value);
        }

        /// <summary>
        /// Splits e.Url on every 't', takes the second piece and drops its first character. For
        /// example, "abtxyz" splits into "ab" and "xyz", which gives "yz". A URL containing no 't'
        /// yields a single piece, and indexing tmp[1] then throws IndexOutOfRangeException.
        /// </summary>
        public async void webviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            string[] tmp = e.Url.Split('t');
            int count = tmp[1].Length;
            string tmp1 = tmp[1].Substring(1, count - 1);

            // Both branches write the cut value and close the page, so the clipboard is
            // overwritten whether or not it already held text.
            if (Clipboard.HasText)
            {
                await Clipboard.SetTextAsync(tmp1);
                await Navigation.PopModalAsync();
            }
            else
            {
                await Clipboard.SetTextAsync(tmp1);
                await Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// JSON envelope with a status code, message, path and timestamp around a data object of
        /// client and policy fields.
        /// </summary>
        public class RootDetailPolis
        {
            public string MESSAGE { get; set; }
            public int STATUS { get; set; }
            public string code { get; set; }
            public data data { get; set; }
            public string path { get; set; }
            public string timestamp { get; set; }
        }

        public class data
        {
            public string address { get; set; }
            public string clientid { get; set; }
            public string dob { get; set; }
            public string email { get; set; }
            public string firstname { get; set; }
            public string fkpoldet { get; set; }
            public string fkuserclient { get; set; }
            public string ins_name { get; set; }
            public string lifeno { get; set; }
            public string mobileno { get; set; }
            public string nationcode { get; set; }
            public string outstandingind { get; set; }
            public string pendingefrmind { get; set; }
            public string ph_name { get; set; }
            public string placeob { get; set; }
            public string polno { get; set; }
            public string polstat { get; set; }
            public string prod_str { get; set; }
            public string prodcode { get; set; }
            public string refno { get; set; }
            public string reftype { get; set; }
            public string status { get; set; }
            public string syar_ind { get; set; }
            public string ulink_ind { get; set; }
            public string username { get; set; }
        }

        /// <summary>
        /// Type the detail response is read into. OnBindingContextChanged checks STATUS for 200
        /// before it reads data. The JSON key "params" is mapped to paramss because params is a C#
        /// keyword.
        /// </summary>
        public class GetDetailPengajuan
        {
            public string MESSAGE { get; set; }
            public int STATUS { get; set; }
            public string code { get; set; }
            public ModelData data { get; set; }
            [JsonProperty("params")]
            public modelParams paramss { get; set; }
            public string path { get; set; }
            public string timestamp { get; set; }
        }

        /// <summary>
        /// Fields of one submission, all kept as strings. OnBindingContextChanged reads the names,
        /// contact, address lines, amounts, payment and status fields, and iterates VA to build the
        /// table.
        /// </summary>
        public class ModelData
        {
            public List<ListVA> VA { get; set; }
            public string accountemail { get; set; }
            public string accountmobileno { get; set; }
            public string clientemail { get; set; }
            public string clientmobiletelno { get; set; }
            public string clienttelno { get; set; }
            public string clproamt { get; set; }
            public string clproprcnt { get; set; }
            public string clult1amt { get; set; }
            public string clult1prcnt { get; set; }
            public string clult2amt { get; set; }
            public string clult2prcnt { get; set; }
            public string clult3amt { get; set; }
            public string clult3prcnt { get; set; }
            public string createddt { get; set; }
            public string dpaymentdate { get; set; }
            public string ftotftuamt { get; set; }
            public string holdernationalcode { get; set; }
            public string holname { get; set; }
            public string id { get; set; }
            public string insname { get; set; }
            public string no { get; set; }
            public List<ListNote> note { get; set; }
            public string saddr1 { get; set; }
            public string saddr2 { get; set; }
            public string saddr3 { get; set; }
            public string salttype { get; set; }
            public string sformtype { get; set; }
            public string spaymentstat { get; set; }
            public string splannarrative { get; set; }
            public string splname { get; set; }
            public string spolno { get; set; }
            public string sproductcode { get; set; }
            public string ssourcetopup { get; set; }
            public string sstatus { get; set; }
            public string stranstype { get; set; }
            public string username { get; set; }
        }

        /// <summary>
        /// One VA entry; in this page only collbankname and vanumber go into the rendered table.
        /// </summary>
        public class ListVA
        {
            public string collbank { get; set; }
            public string collbankname { get; set; }
            public int id { get; set; }
            public string vanumber { get; set; }
            public string viracctype { get; set; }
            public string viracctypestr { get; set; }
        }

        /// <summary>
        /// One note entry of a submission, as listed in ModelData.note.
        /// </summary>
        public class ListNote
        {
            public string createdby { get; set; }
            public string createddt { get; set; }
            public string enabled { get; set; }
            public string extraprop { get; set; }
            public string id { get; set; }
            public string sclientid { get; set; }
            public string sdescription { get; set; }
            public string slifeno { get; set; }
            public string snote1 { get; set; }
            public string snote2 { get; set; }
            public string stype { get; set; }
            public string updatedby { get; set; }
            public string updateddt { get; set; }
            public string version { get; set; }
        }

        /// <summary>
        /// Holds the response's params object with its error text.
        /// </summary>
        public class modelParams
        {
            public string error { get; set; }
        }
    }
}
