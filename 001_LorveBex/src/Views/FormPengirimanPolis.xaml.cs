/*
 * Tracks the delivery of a polis number for the signed-in user and lets them confirm that it
 * arrived. On construction the page scales its fonts, wires its buttons and calls getdata. getdata
 * first asks the server whether tracking is open and, if so, looks up the first number in
 * App.CurrentUser.NOPOLIS; BtnCari_Clicked runs the same lookup for whatever number is typed. Both
 * paths read a ModelTrackPolis reply, pick a branch from ERR and STATUS, fill or clear the labels
 * and tab rows, and render history and receipt photos as HTML into viewKontent. Photo links in
 * that HTML carry an 'x' prefix so that webviewNavigated can open them in a photo page, and
 * resi_no holds the last waybill for the copy button. A reply saying the token is no longer valid
 * clears App.CurrentUser and hands off to IsServiceStop, which may wipe local data and return to
 * the login page.
 */
using System;
using EAF.Utils;
using System.Net;
using System.Net.Http;
using System.Collections.Generic;
using Xamarin.Forms;
using LorveBex.Utils;
using LorveBex.Utils.Tables;

namespace LorveBex.Views
{
    public partial class FormPengirimanPolis : ContentPage
    {
        public FormPengirimanPolis()
        {
            // Must run first, because it creates the XAML-declared controls that every line below
            // refers to.
            InitializeComponent();

            // The platform navigation bar and its back button are hidden, so the tap handler wired
            // below on btnBack is the in-page way to leave. It pops a modal, so the page is
            // expected to have been pushed with PushModalAsync.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The header is sized from App.PixelRatioTextSize times 20, while every other label
            // uses App.RatioTextSize directly. For example, a ratio of 1.5 gives a header size of
            // 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            TapGestureRecognizer backPinjaman = new TapGestureRecognizer();
            backPinjaman.Tapped += delegate {
                // The pop is not awaited, so the tap handler returns at once while the modal
                // closes.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(backPinjaman);

            lblInputNoPolis.FontSize = App.RatioTextSize;
            lblJudulInformasi.FontSize = App.RatioTextSize;
            lblJudulHistory.FontSize = App.RatioTextSize;
            lblKurir.FontSize = App.RatioTextSize;
            lblKurirBatas.FontSize = App.RatioTextSize;
            lblKurirDesc.FontSize = App.RatioTextSize;
            lblResi.FontSize = App.RatioTextSize;
            lblResiBatas.FontSize = App.RatioTextSize;
            lblResiDesc.FontSize = App.RatioTextSize;
            lblStatusKirim.FontSize = App.RatioTextSize;
            lblStatusKirimBatas.FontSize = App.RatioTextSize;
            lblStatusKirimDesc.FontSize = App.RatioTextSize;
            lblAlamatPenerima.FontSize = App.RatioTextSize;
            lblAlamatPenerimaBatas.FontSize = App.RatioTextSize;
            lblAlamatPenerimaDesc.FontSize = App.RatioTextSize;

            btnCari.Clicked += BtnCari_Clicked;
            // The button is made visible and then hidden again two lines below. Only the last
            // assignment counts, so it starts hidden with its click handler already attached.
            btnPolisKu.IsVisible = true;
            btnPolisKu.Clicked += BtnPolisKu_Clicked;
            btnPolisKu.IsVisible = false;
            btnCopyResi.Clicked += BtnCopyResi_Clicked;

            // The receipt-confirmation row stays hidden until a lookup reports a STATUSTRACK of
            // delivered.
            tabterima1.IsVisible = false;
            btnTerima.Clicked += BtnTerima_Clicked;


            // getdata is async void, so the constructor returns before the server replies, and the
            // labels are filled in later on the UI context.
            getdata();
        }


        /// <summary>
        /// Confirms receipt of the polis whose number is currently in txtNoPolis, which may differ
        /// from the one last looked up if the user edited the field after searching. Does nothing
        /// once App.CurrentUser has been cleared, for example after an invalid-token reply.
        /// </summary>
        private async void BtnTerima_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser == null) return;
            var reply = await DisplayAlert("Status Pengiriman Polis", "Apakah Polis yang Anda terima sudah sesuai dan benar?", "Ya", "Tidak");

            if (reply == true)
            {
                // The form body carries the polis number and the session token under the keys
                // itemnumber and token, the same names that confirm_delivery declares.
                HttpContent content = new FormUrlEncodedContent(new[]
                {
                        new KeyValuePair<string,string>("itemnumber", txtNoPolis.Text),
                        new KeyValuePair<string,string>("token", App.CurrentUser.TOKEN)
                    });
                HttpRequest request = new HttpRequest();
                // This overload takes form content and no method argument, unlike the GET lookups
                // below. The as cast yields null when the result is not a receive_delivery, and
                // that case is handled as a failure below.
                var obj = await request.RequestJSONObject(HttpRequest.RESTServices.User, "receiveitem", content, typeof(receive_delivery)) as receive_delivery;

                if (obj != null)
                {
                    // The server's MESSAGE is shown as is, and STATUS is not inspected. Any parsed
                    // reply therefore counts as done and disables the button, which stops a second
                    // confirmation from this page instance.
                    await DisplayAlert("Status Penerimaan Polis", obj.MESSAGE, "Ok");
                    btnTerima.IsEnabled = false;
                }
                else
                {
                    await DisplayAlert("Status Penerimaan Polis", "Update status penerimaan polis gagal", "Ok");
                }
            }
            return;
        }

        /// <summary>
        /// Copies the waybill saved by the most recent successful lookup. The button is made
        /// visible only on success paths and is hidden again on every failure branch.
        /// </summary>
        private async void BtnCopyResi_Clicked(object sender, EventArgs e)
        {
            await Xamarin.Essentials.Clipboard.SetTextAsync(resi_no);
        }

        /// <summary>
        /// NOPOLIS is a comma-separated list. When Split returns one element the whole string is
        /// used, otherwise the first entry is used, so both branches yield the first number. For
        /// example, "P1,P2" gives P1 and "P1" gives P1.
        /// </summary>
        private void BtnPolisKu_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser == null) return;
            string idPolisKu;
            string[] arrListIDPolis = App.CurrentUser.NOPOLIS.Split(',');
            if ((arrListIDPolis.GetUpperBound(0)) == 0)
                idPolisKu = App.CurrentUser.NOPOLIS;
            else
                idPolisKu = arrListIDPolis[0];
            txtNoPolis.Text = idPolisKu;
        }

        /// <summary>
        /// Waybill of the last successful lookup, kept for BtnCopyResi_Clicked. Failed lookups
        /// leave the previous value in place.
        /// </summary>
        public string resi_no = "";

        /// <summary>
        /// Every server string placed into the WebView HTML goes through this method, so characters
        /// such as &lt; and ' become entities and cannot end the surrounding tag or attribute. A
        /// null value becomes an empty string; for example, "a&lt;b" becomes "a&amp;lt;b".
        /// </summary>
        private static string Enc(string value)
        {
            return WebUtility.HtmlEncode(value ?? "");
        }

        /// <summary>
        /// Looks up the number typed in txtNoPolis and updates the page from the reply. The wait
        /// dialog is raised before validation, so each return path must call HideDialog; the
        /// empty-input branch and the final line of the else block both do.
        /// </summary>
        private async void BtnCari_Clicked(object sender, EventArgs e)
        {
            if (App.CurrentUser == null) return;
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            HtmlWebViewSource htmlSource = new HtmlWebViewSource();
            if (txtNoPolis.Text == "" || string.IsNullOrEmpty(txtNoPolis.Text))
            {

                await DisplayAlert("Pengiriman Polis", "No Polis harus diisi.", "Ok");
                App.PageHome.HideDialog();
            }
            else
            {
                HttpRequest reqJSON = new HttpRequest();
                // Sends a GET to wstrackpolis with the token and the number as query parameters. A
                // result that is not a ModelTrackPolis becomes null and takes the last else
                // branch, which blanks the page.
                var obj = await reqJSON.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "wstrackpolis", "token=" + App.CurrentUser.TOKEN + "&nopolis=" + txtNoPolis.Text, typeof(ModelTrackPolis));
                
                ModelTrackPolis model = obj as ModelTrackPolis;
                
                if (model != null)
                {
                    
                    // Branches are tested in order, so ERR and STATUS may disagree. A reply with
                    // ERR "Sukses" and STATUS 2 is shown as a success, and one with ERR "Token Not
                    // Valid" and STATUS 3 ends the session rather than showing an alert.
                    if (model.ERR == "Sukses"|| model.STATUS == 1)
                    {
                        resi_no = model.AWB;

                        btnCopyResi.IsVisible = true;

                        lblKurir.Text = "Kurir ";
                        lblKurirDesc.Text = model.EXPEDISI;
                        lblResi.Text = "No Resi / No AWB ";
                        lblResiDesc.Text = model.AWB;
                        lblStatusKirim.Text = "Status Pengiriman ";
                        lblStatusKirimDesc.Text = model.STATUSTRACK;
                        lblAlamatPenerima.Text = "Alamat Penerima ";
                        lblAlamatPenerimaDesc.Text = model.AlamatPengiriman;

                        // This comparison ignores case. A null STATUSTRACK in a success reply
                        // is treated as empty.
                        if ((model.STATUSTRACK ?? "").ToUpper() == "DELIVERED") {
                            tabterima1.IsVisible = true;
                        } else {
                            tabterima1.IsVisible = false;
                        }

                        // The HTML is built by string concatenation. Each history entry adds its
                        // date as a list item and its description as a paragraph, and an entry
                        // with both fields empty adds nothing. With two full entries, the result
                        // holds two date items and two description paragraphs inside one list.
                        string scr_html = "";
                        if (model.History != null && model.History.Count > 0)
                        {
                            scr_html = scr_html + "<ul style=list - style - type:circle;>";
                            foreach (History his in model.History)
                            {
                                if(!(string.IsNullOrEmpty(his.date)))
                                {
                                    scr_html = scr_html + "<p><li>" + Enc(his.date) + "<br /></li></p>";
                                }
                                if (!(string.IsNullOrEmpty(his.desc)))
                                {
                                    scr_html = scr_html + "<p>" + Enc(his.desc) + "<br /></p>";
                                }
                            }
                            scr_html = scr_html + "</ui>";
                        }

                        // Receipt details are appended after the history. Each non-empty field
                        // adds one block, so an entry with a recipient photo, a location photo and
                        // a URL adds three blocks.
                        if (model.DetailTandaTerima != null && model.DetailTandaTerima.Count > 0)
                        {
                            foreach (DetailTandaTerima tt in model.DetailTandaTerima)
                            {
                                if(!(String.IsNullOrEmpty(tt.PhotoTandaTerima)))
                                {
                                    // The link target is the photo address prefixed with 'x',
                                    // which marks it for webviewNavigated. The thumbnail itself
                                    // loads from the unprefixed address at a quarter of the view's
                                    // width.
                                    scr_html = scr_html + "<br /><br /><p>Foto Penerima</p><br /><a href='x" + Enc(tt.PhotoTandaTerima) + "'><img src='"+Enc(tt.PhotoTandaTerima)+"' width='25%' /></a><br />";
                                }
                                if (!(String.IsNullOrEmpty(tt.PhotoLokasi)))
                                {
                                    scr_html = scr_html + "<p>Foto Lokasi</p><br /><a href='x" + Enc(tt.PhotoLokasi) + "'><img src='" + Enc(tt.PhotoLokasi) + "' width='25%' /></a><br />";
                                }
                                if (!(String.IsNullOrEmpty(tt.Url)))
                                {
                                    // URL links get no 'x' prefix, so webviewNavigated returns
                                    // early on them unless the address itself begins with 'x'.
                                    scr_html = scr_html + "<p>Url</p><br /><a href='" + Enc(tt.Url) + "' />" + Enc(tt.Url) + "<br />";
                                }
                            }
                        }

                        // Assigning a new source reloads the WebView with this document and
                        // replaces the previous lookup's history and photos.
                        htmlSource.Html = "<html><body style='margin:0px;padding:0px;'><br/>" + scr_html + "</body></html>";
                        viewKontent.Source = htmlSource;


                        // All detail labels and tab rows are shown together here. The failure
                        // branches below undo this either by blanking the texts or by hiding the
                        // controls.
                        lblKurir.IsVisible = true;
                        lblKurirBatas.IsVisible = true;
                        lblKurirDesc.IsVisible = true;
                        lblJudulInformasi.IsVisible = true;
                        lblResi.IsVisible = true;
                        lblResiBatas.IsVisible = true;
                        lblResiDesc.IsVisible = true;
                        lblStatusKirim.IsVisible = true;
                        lblStatusKirimBatas.IsVisible = true;
                        lblStatusKirimDesc.IsVisible = true;
                        lblAlamatPenerima.IsVisible = true;
                        lblAlamatPenerimaBatas.IsVisible = true;
                        lblAlamatPenerimaDesc.IsVisible = true;
                        tab1.IsVisible = true;
                        tab2.IsVisible = true;
                        tab3.IsVisible = true;
                        tab4.IsVisible = true;
                        tab5.IsVisible = true;
                        tabtrack1.IsVisible = true;
                    }
                    else if (model.ERR == "Token Not Valid" || model.STATUS == 2)
                    {
                        btnCopyResi.IsVisible = false;
                        tabterima1.IsVisible = false;

                        // Clearing the user makes BtnTerima_Clicked, BtnPolisKu_Clicked and
                        // BtnCari_Clicked return at once from then on.
                        App.CurrentUser = null;

                        IsServiceStop();
                    }
                    else if (model.STATUS == 3)
                    {
                        btnCopyResi.IsVisible = false;
                        tabterima1.IsVisible = false;
                        // The alert joins ERR and the numeric status with a comma; for example, an
                        // ERR of E shows E,3.
                        await DisplayAlert("Pengiriman Polis", model.ERR + "," + model.STATUS, "Ok");
                        // This branch clears label texts but leaves their IsVisible flags alone,
                        // whereas the matching branch in getdata hides the labels instead.
                        lblKurir.Text = "";
                        lblJudulInformasi.IsVisible = false;
                        lblKurir.Text = "";
                        lblKurirBatas.Text = "";
                        lblKurirDesc.Text = "";
                        lblResi.Text = "";
                        lblResiBatas.Text = "";
                        lblResiDesc.Text = "";
                        lblStatusKirim.Text = "";
                        lblStatusKirimBatas.Text = "";
                        lblStatusKirimDesc.Text = "";
                        lblAlamatPenerima.Text = "";
                        lblAlamatPenerimaBatas.Text = "";
                        lblAlamatPenerimaDesc.Text = "";
                        tab1.IsVisible = false;
                        tab2.IsVisible = false;
                        tab3.IsVisible = false;
                        tab4.IsVisible = false;
                        tab5.IsVisible = false;
                        tabtrack1.IsVisible = false;
                    }
                    else
                    {
                        // Any other reply, such as a STATUS of 0 or 4 with an ERR that matches
                        // neither text, blanks the details without showing a message.
                        btnCopyResi.IsVisible = false;
                        tabterima1.IsVisible = false;
                        lblJudulInformasi.IsVisible = false;
                        lblKurir.Text = "";
                        lblKurirBatas.Text = "";
                        lblKurirDesc.Text = "";
                        lblResi.Text = "";
                        lblResiBatas.Text = "";
                        lblResiDesc.Text = "";
                        lblStatusKirim.Text = "";
                        lblStatusKirimBatas.Text = "";
                        lblStatusKirimDesc.Text = "";
                        lblAlamatPenerima.Text = "";
                        lblAlamatPenerimaBatas.Text = "";
                        lblAlamatPenerimaDesc.Text = "";
                        tab1.IsVisible = false;
                        tab2.IsVisible = false;
                        tab3.IsVisible = false;
                        tab4.IsVisible = false;
                        tab5.IsVisible = false;
                        tabtrack1.IsVisible = false;
                    }
                }
                else
                {
                    // A reply that did not parse to ModelTrackPolis is handled like an unknown
                    // status: the details are blanked and no alert is shown.
                    btnCopyResi.IsVisible = false;
                    tabterima1.IsVisible = false;
                    lblJudulInformasi.IsVisible = false;
                    lblKurir.Text = "";
                    lblKurirBatas.Text = "";
                    lblKurirDesc.Text = "";
                    lblResi.Text = "";
                    lblResiBatas.Text = "";
                    lblResiDesc.Text = "";
                    lblStatusKirim.Text = "";
                    lblStatusKirimBatas.Text = "";
                    lblStatusKirimDesc.Text = "";
                    lblAlamatPenerima.Text = "";
                    lblAlamatPenerimaBatas.Text = "";
                    lblAlamatPenerimaDesc.Text = "";
                    tab1.IsVisible = false;
                    tab2.IsVisible = false;
                    tab3.IsVisible = false;
                    tab4.IsVisible = false;
                    tab5.IsVisible = false;
                    tabtrack1.IsVisible = false;
                }

                App.PageHome.HideDialog();
            }
        }

        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
           

            string idPolisKu;
            string[] arrListIDPolis = App.CurrentUser.NOPOLIS.Split(',');
            if ((arrListIDPolis.GetUpperBound(0)) == 0)
                idPolisKu = App.CurrentUser.NOPOLIS;
            else
                idPolisKu = arrListIDPolis[0];
        }

        /// <summary>
        /// Runs once from the constructor. It first asks ParameterPolis whether tracking is
        /// available, sending the current local time as Tanggal in DateTime's default string form.
        /// A reply of exactly "0" hides the search controls and shows a notice, and any other
        /// reply, including a null one, goes on to track the user's first polis number.
        /// </summary>
        public async void getdata()
        {
            HttpRequest statusreq = new HttpRequest();
            var obj_status = await statusreq.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ParameterPolis", "Tanggal=" + DateTime.Now, typeof(string));
            var ret_message = obj_status as string;
            if (ret_message == "0")
            {
                lblInputNoPolis.IsVisible = false;
                txtNoPolis.IsVisible = false;
                btnCari.IsVisible = false;
                btnPolisKu.IsVisible = false;

                await DisplayAlert("renlaVan", "Coming Soon.", "Ok");
            }
            else
            {
                // The wait dialog raised here is closed by the HideDialog at the end of this
                // branch, after every status case.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");
                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                string idPolisKu;
                string[] arrListIDPolis = App.CurrentUser.NOPOLIS.Split(',');
                if ((arrListIDPolis.GetUpperBound(0)) == 0)
                    idPolisKu = App.CurrentUser.NOPOLIS;
                else
                    idPolisKu = arrListIDPolis[0];

                // The chosen number is written into the input first, so BtnTerima_Clicked and a
                // later search use it unless the user edits it.
                txtNoPolis.Text = idPolisKu;
                HttpRequest reqJSON = new HttpRequest();
                // Uses the same endpoint and query parameters as BtnCari_Clicked, with the first
                // stored number in place of the typed one.
                var obj = await reqJSON.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "wstrackpolis", "token=" + App.CurrentUser.TOKEN + "&nopolis=" + idPolisKu, typeof(ModelTrackPolis));

                ModelTrackPolis model = obj as ModelTrackPolis;
                if (model != null)
                {
                    // Same status rules as BtnCari_Clicked.
                    if (model.ERR == "Sukses" || model.STATUS == 1)
                    {
                        btnCopyResi.IsVisible = true;
                        resi_no = model.AWB;
                        lblKurir.Text = "Kurir";
                        lblKurirDesc.Text = model.EXPEDISI;
                        lblResi.Text = "No Resi / No AWB ";
                        lblResiDesc.Text = model.AWB;
                        lblStatusKirim.Text = "Status Pengiriman ";
                        lblStatusKirimDesc.Text = model.STATUSTRACK;
                        lblAlamatPenerima.Text = "Alamat Penerima ";
                        lblAlamatPenerimaDesc.Text = model.AlamatPengiriman;

                        lblKurir.IsVisible = true;
                        lblKurirBatas.IsVisible = true;
                        lblKurirDesc.IsVisible = true;
                        lblJudulInformasi.IsVisible = true;
                        lblResi.IsVisible = true;
                        lblResiBatas.IsVisible = true;
                        lblResiDesc.IsVisible = true;
                        lblStatusKirim.IsVisible = true;
                        lblStatusKirimBatas.IsVisible = true;
                        lblStatusKirimDesc.IsVisible = true;
                        lblAlamatPenerima.IsVisible = true;
                        lblAlamatPenerimaBatas.IsVisible = true;
                        lblAlamatPenerimaDesc.IsVisible = true;
                        tab1.IsVisible = true;
                        tab2.IsVisible = true;
                        tab3.IsVisible = true;
                        tab4.IsVisible = true;
                        tab5.IsVisible = true;
                        tabtrack1.IsVisible = true;

                        // STATUSTRACK is upper-cased before the comparison, so "Delivered" and
                        // "delivered" both reveal the confirmation row.
                        if (model.STATUSTRACK.ToUpper() == "DELIVERED")
                        {
                            tabterima1.IsVisible = true;
                        }
                        else
                        {
                            tabterima1.IsVisible = false;
                        }

                        string scr_html = "";
                        if (model.History != null && model.History.Count > 0)
                        {
                            scr_html = scr_html + "<ul style=list - style - type:circle;>";
                            foreach (History his in model.History)
                            {
                                if (!(string.IsNullOrEmpty(his.date)))
                                {
                                    scr_html = scr_html + "<p><li>" + Enc(his.date) + "<br /></li></p>";
                                }
                                if (!(string.IsNullOrEmpty(his.desc)))
                                {
                                    scr_html = scr_html + "<p>" + Enc(his.desc) + "<br /></p>";
                                }
                            }
                            scr_html = scr_html + "</ui>";
                        }

                        if (model.DetailTandaTerima != null && model.DetailTandaTerima.Count > 0)
                        {
                            foreach (DetailTandaTerima tt in model.DetailTandaTerima)
                            {
                                if (!(String.IsNullOrEmpty(tt.PhotoTandaTerima)))
                                {
                                    scr_html = scr_html + "<br /><br /><p>Foto Penerima</p><br /><a href='x" + Enc(tt.PhotoTandaTerima) + "'><img src='" + Enc(tt.PhotoTandaTerima) + "' width='25%' /></a><br />";
                                }
                                if (!(String.IsNullOrEmpty(tt.PhotoLokasi)))
                                {
                                    scr_html = scr_html + "<p>Foto Lokasi</p><br /><a href='x" + Enc(tt.PhotoLokasi) + "'><img src='" + Enc(tt.PhotoLokasi) + "' width='25%' /></a><br />";
                                }
                                if (!(String.IsNullOrEmpty(tt.Url)))
                                {
                                    scr_html = scr_html + "<p>Url</p><br /><a href='" + Enc(tt.Url) + "' />" + Enc(tt.Url) + "<br />";
                                }
                            }
                        }

                        htmlSource.Html = "<html><body style='margin:0px;padding:0px;'><br/>" + scr_html + "</body></html>";
                        viewKontent.Source = htmlSource;
                    }
                    else if (model.ERR == "Token Not Valid" || model.STATUS == 2)
                    {
                        btnCopyResi.IsVisible = false;
                        tabterima1.IsVisible = false;

                        App.CurrentUser = null;

                        IsServiceStop();
                    }
                    else if (model.STATUS == 3)
                    {
                        // On this path a STATUS of 3 hides the detail labels, the tab rows and the
                        // confirmation row once the alert is dismissed, instead of blanking their
                        // texts.
                        btnCopyResi.IsVisible = false;
                        await DisplayAlert("Pengiriman Polis", model.ERR + "," + model.STATUS, "Ok");
                        lblJudulInformasi.IsVisible = false;
                        lblKurir.IsVisible = false;
                        lblKurirBatas.IsVisible = false;
                        lblKurirDesc.IsVisible = false;
                        lblResi.IsVisible = false;
                        lblResiBatas.IsVisible = false;
                        lblResiDesc.IsVisible = false;
                        lblStatusKirim.IsVisible = false;
                        lblStatusKirimBatas.IsVisible = false;
                        lblStatusKirimDesc.IsVisible = false;
                        lblAlamatPenerima.IsVisible = false;
                        lblAlamatPenerimaBatas.IsVisible = false;
                        lblAlamatPenerimaDesc.IsVisible = false;
                        tab1.IsVisible = false;
                        tab2.IsVisible = false;
                        tab3.IsVisible = false;
                        tab4.IsVisible = false;
                        tab5.IsVisible = false;
                        tabtrack1.IsVisible = false;
                        tabterima1.IsVisible = false;
                    }
                    else
                    {
                        // For an unrecognised status, only some labels are hidden and the rest are
                        // blanked. The tab rows and the confirmation row are hidden either way.
                        btnCopyResi.IsVisible = false;
                        tabterima1.IsVisible = false;
                        lblJudulInformasi.IsVisible = false;
                        lblResi.IsVisible = false;
                        lblResiDesc.IsVisible = false;
                        lblStatusKirim.IsVisible = false;
                        lblKurir.Text = "";
                        lblKurirBatas.Text = "";
                        lblKurirDesc.Text = "";
                        lblResi.Text = "";
                        lblResiBatas.Text = "";
                        lblResiDesc.Text = "";
                        lblStatusKirim.Text = "";
                        lblStatusKirimBatas.Text = "";
                        lblStatusKirimDesc.Text = "";
                        lblAlamatPenerima.Text = "";
                        lblAlamatPenerimaBatas.Text = "";
                        lblAlamatPenerimaDesc.Text = "";
                        tab1.IsVisible = false;
                        tab2.IsVisible = false;
                        tab3.IsVisible = false;
                        tab4.IsVisible = false;
                        tab5.IsVisible = false;
                        tabtrack1.IsVisible = false;
                    }
                }
                else
                {
                    btnCopyResi.IsVisible = false;
                    tabterima1.IsVisible = false;
                    lblJudulInformasi.IsVisible = false;
                    lblKurir.Text = "";
                    lblKurirBatas.Text = "";
                    lblKurirDesc.Text = "";
                    lblResi.Text = "";
                    lblResiBatas.Text = "";
                    lblResiDesc.Text = "";
                    lblStatusKirim.Text = "";
                    lblStatusKirimBatas.Text = "";
                    lblStatusKirimDesc.Text = "";
                    lblAlamatPenerima.Text = "";
                    lblAlamatPenerimaBatas.Text = "";
                    lblAlamatPenerimaDesc.Text = "";
                    tab1.IsVisible = false;
                    tab2.IsVisible = false;
                    tab3.IsVisible = false;
                    tab4.IsVisible = false;
                    tab5.IsVisible = false;
                    tabtrack1.IsVisible = false;
                }
                App.PageHome.HideDialog();
            }
        }

        /// <summary>
        /// Fired when a link in the WebView is followed. Only a URL that starts with 'x' is
        /// handled, and everything after that first 'x' is treated as the photo address. Any
        /// other URL is ignored.
        /// </summary>
        public async void webviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Splitting at most once on 'x' gives an empty first part only when the URL begins
            // with 'x'. For "xfoto.jpg" the parts are "" and "foto.jpg". A URL with no 'x' yields
            // a single part, and one with an 'x' later on yields a non-empty first part; the
            // handler returns in both cases.
            string[] a = e.Url.Split(new[] { 'x' }, 2);
            if (a.Length < 2 || a[0] != "") return;
            // g is the full length of the remainder, so the Substring call passes everything after
            // the first 'x' unchanged.
            int g = a[1].Length;
            var content = new FormFotoPengirimanPolis(a[1].Substring(0, g));
            var navigationPage = new NavigationPage(content);
            navigationPage.Title = "Status Pengiriman Polis";
            navigationPage.BarTextColor = Color.White;
            // The photo page is wrapped in its own NavigationPage with a title and white bar text.
            // It is pushed modally on App.PageHome's navigation rather than on this page's stack.
            await App.PageHome.Navigation.PushModalAsync(navigationPage);
        }

        /// <summary>
        /// Handles a session that has been taken over on another device. When
        /// App.SERVICE_IS_RUNNING is set, it only tells the user to log out. Otherwise it deletes
        /// all rows from five local tables, replaces the saved user.json with a new Users object,
        /// resets two in-memory lists and makes a new LogIn page the root of the navigation stack.
        /// </summary>
        public void IsServiceStop()
        {
            if (App.SERVICE_IS_RUNNING)
            {
                // DisplayAlert is not awaited in either branch, so the method continues without
                // waiting for the user to close the message.
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
            }
            else
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                // Rows are deleted before the user file is saved and navigation starts, so the
                // cached tables are already empty by the time the LogIn page is created.
                App.CARDatabase.Connection.DeleteAll<Users>();
                App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();

                var user = new Users()
                {
                    TOKEN = ""
                };

                ServiceWellario.SaveFile(user, "user.json");

                App.TABLE_STATERKIT = new List<TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                var login = new LogIn();

                // The navigation changes are posted to the main thread. Inserting LogIn before the
                // current root makes it the new root, and PopToRootAsync then removes every page
                // above it, leaving LogIn alone on this page's Navigation stack.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                    Navigation.PopToRootAsync();
                });
            }
        }

        /// <summary>
        /// Reply of the receiveitem call. STATUS is kept as text here, unlike the numeric STATUS of
        /// ModelTrackPolis, and only MESSAGE is displayed.
        /// </summary>
        public class receive_delivery
        {
            public string STATUS { get; set; }
            public string MESSAGE { get; set; }
        }
        /// <summary>
        /// Property names mirror the form keys that BtnTerima_Clicked posts.
        /// </summary>
        public class confirm_delivery
        {
            public string itemnumber { get; set; }
            public string token { get; set; }
        }

        /// <summary>
        /// One entry of the reply's receipt-detail list. Each non-empty field becomes a block in
        /// the tracking HTML, and the two photo fields become 'x'-prefixed links around thumbnails.
        /// </summary>
        public class DetailTandaTerima
        {
            public string PhotoLokasi { get; set; }
            public string PhotoTandaTerima { get; set; }
            public string Url { get; set; }

        }

        /// <summary>
        /// One tracking event. An entry whose date and desc are both empty adds nothing to the
        /// HTML.
        /// </summary>
        public class History
        {
            public string date { get; set; }
            public string desc { get; set; }

        }

        /// <summary>
        /// Reply of wstrackpolis. ERR and STATUS together choose the branch in BtnCari_Clicked and
        /// getdata. A success fills the labels from EXPEDISI, AWB, STATUSTRACK and AlamatPengiriman
        /// and builds HTML from History and DetailTandaTerima.
        /// </summary>
        public class ModelTrackPolis
        {
            public string AWB { get; set; }
            public string AlamatPengiriman { get; set; }
            public List<DetailTandaTerima> DetailTandaTerima { get; set; }
            public string ERR { get; set; }
            public string EXPEDISI { get; set; }
            public List<History> History { get; set; }
            public string NAMAPP { get; set; }
            public string NOPOLIS { get; set; }
            public string NOTES { get; set; }
            /// <summary>
            /// Compared against 1, 2 and 3. If the deserializer leaves it unset, it keeps the int
            /// default of 0, which falls to the unknown-status branch unless ERR matches one of the
            /// two texts.
            /// </summary>
            public int STATUS { get; set; }
            public string STATUSTRACK { get; set; }
            public String TipeTandaTerima { get; set; }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Atur padding untuk Android
            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                // Dapatkan tinggi status bar dari platform-specific code
                int statusBarHeight = Xamarin.Forms.DependencyService.Get<LorveBex.Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                
                // Padding is set only while the top inset is under 10. A page that already has a
                // larger top padding keeps it, and later appearances do not change it after the
                // first assignment. When no IStatusBarService is registered, the height falls back
                // to 24.
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }

        }
    }
}
