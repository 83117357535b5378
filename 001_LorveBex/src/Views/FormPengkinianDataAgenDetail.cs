/*
 * Shows one TablePengkinianDataAgen record as a read-only page. The constructor hides the
 * navigation bar and makes a tap on the back control close the modal page. When such a record
 * becomes the binding context, the page builds an HTML document from its fields and loads it into
 * a web view. Every field value passes through HtmlText before insertion. The SPK image address is
 * formed from the API base address with "/api/" replaced by "/".
 */
using Xamarin.Forms;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    public partial class FormPengkinianDataAgenDetail : global::Xamarin.Forms.ContentPage
    {
        public FormPengkinianDataAgenDetail()
        {
            InitializeComponent();
            // An empty title keeps a page pushed on top of this one from showing this page's title
            // next to its back arrow.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Header font scales with App.PixelRatioTextSize; for example, a ratio of 1.5 gives
            // size 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var btnBackEvent = new TapGestureRecognizer();
            btnBackEvent.Tapped += (s, e) => {
                // Closes the top modal page; the returned task is not awaited.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(btnBackEvent);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();        
        }

        /// <summary>
        /// Runs on every binding context change and rebuilds the whole HTML each time.
        /// </summary>
        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Derives the file root by dropping the "api" segment, so "x/api/" becomes "x/". The
            // SPK thumbnail address is this root followed by FILE_SPK and ".thumb".
            var viewFoto = EAF.Utils.ApplicationSettings.APIURL.Replace("/api/", "/"); 

            var _obj = BindingContext as Utils.Tables.TablePengkinianDataAgen;
            // A null context or one of another type returns here, leaving whatever HTML was shown
            // before.
            if (_obj == null)
                return;
            var htmlSrc = new HtmlWebViewSource();
            htmlSrc.Html = "<html><body style='margin:0px;padding:0px;'>" +
                            "<div><h2>" + HtmlText(_obj.NOPENGAJUAN) + "&nbsp;<font color=green>-</font>&nbsp;<font color=blue>" + HtmlText(_obj.STATUS_PENGAJUAN) + "</font></h2></div>" +
                            "<div><strong>" + HtmlText(_obj.TGLPENGAJUAN) + "</strong></div>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.IDMEMBER) + "</strong></div>" +
                            "<br />"+
                            "<div><strong>" + HtmlText(_obj.KODEAGEN) + "</strong></div>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.NAMAAGEN) + "</strong></div>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.NIK) + "</strong></div>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.ALAMAT) + "</strong></div>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.PROVINSI) + "</strong></div>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.KAB_KOTA) + "</strong></div>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.KECAMATAN) + "</strong></div>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.KELURAHAN) + "<br /></strong>" +
                            "<br />" +                                                      
                            "<div><strong>" + HtmlText(_obj.RT) + "</strong><br /></div>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.RW) + "</strong><br /></div>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.KODEPOS) + "<br /></strong></div>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.HP) + "<br /></strong>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.EMAIL) + "</strong><br /></div>" +
                            "<br />" +
                            "<div><strong>File SPK : </strong></div>" +
                            "<div><img src=\"" + HtmlText(viewFoto + _obj.FILE_SPK + ".thumb") + "\" />" + "<br /></div>" +
                            "<br />" +
                            "<div><strong>" + HtmlText(_obj.KETERANGAN) + "</strong><br /></div>" +
                            "<br />" +
                            "<br />" +
                            "<br />" +
                            "</body></html>";
            // Assigning a new source makes the web view render the built document.
            viewKontent.Source = htmlSrc;
        }

        /// <summary>
        /// Escapes text for use in HTML content and attributes; null becomes an empty string. The
        /// ampersand is replaced first so the entities added afterwards are not escaped again; for
        /// example, "a&lt;b" becomes "a&amp;lt;b".
        /// </summary>
        private static string HtmlText(object value)
        {
            var text = value == null ? string.Empty : value.ToString();
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                       .Replace("\"", "&quot;").Replace("'", "&#39;");
        }
    }
}
