/*
 * Edits an existing event. The page fills its inputs from a stored TableEventBaru row and mirrors
 * input changes into shared static fields on App. On submit it builds an edit request from those
 * fields plus the event's speaker rows and posts it to the Event service. The App fields act as
 * the page's working copy: RefreshPage rebuilds the controls from them after a speaker is deleted,
 * so the change handlers must keep them current. Speakers live in the local DataPembicaraEventBaru
 * table, are listed through PembicaraViewCell, and are added or edited on a modal PembicaraEvent
 * page, while date text changes layout with the Android SDK level at load, refresh and submit.
 */
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public partial class FormEditEvent : ContentPage
    {
        /// <summary>
        /// Next key for the event-type combo. It starts at 1 because key 0 is the "Pilih : "
        /// placeholder added in the constructor, and it advances in step with kunci.
        /// </summary>
        public int key = 1;
        /// <summary>
        /// Next slot in Jenis_Event_Scode and Jenis_Event_Desc, kept equal to key so the combo's
        /// SelectedIndex can index the arrays directly. Slot 0 is left null for the placeholder.
        /// </summary>
        public int kunci = 1;
        /// <summary>
        /// Codes of the loaded event types by combo position, filled from slot 1; the selected one
        /// reaches the request through App.jenisevent_scode.
        /// </summary>
        public string[] Jenis_Event_Scode = new string[100];
        public string[] Jenis_Event_Desc = new string[100];

        /// <summary>
        /// Builds the page for event idevent. Inputs and most App fields are loaded from the local
        /// TableEventBaru row only when status_call is 0; otherwise those App fields keep whatever
        /// they already held. On every path it then loads the event types, sets the PIC to the
        /// current user, wires the handlers and lists the event's speakers.
        /// </summary>
        public FormEditEvent(string idevent, int status_call)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            lblPembicaraCaption.FontSize = App.PixelRatioTextSize * 25;
            lblDetailPembicaraCaption.FontSize = App.PixelRatioTextSize * 20;
            btnTambahPembicara.FontSize = App.RatioTextSize;
            layoutBack.IsVisible = true;
            // The back control only pops this page from the modal stack and clears no App fields,
            // so they keep the edited values.
            var tapRecBack = new TapGestureRecognizer();
            tapRecBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapRecBack);
            List<ViewDataPembicaraEventBaru> scheduleEvents;
            if (status_call == 0)
            {
                TableEventBaru dataEvent = App.CARDatabase.Connection.Table<TableEventBaru>().Where(p => p.IDEVENT == idevent).FirstOrDefault();

                // Each stored field has a fixed number of leading characters dropped: 18 for the
                // description, 16 for the maximum participants, 9 for location and place, 13 for
                // the name. A value shorter than its count throws.
                txtDeskripsiAcara.Text = dataEvent.DESCEVENT.Substring(18, dataEvent.DESCEVENT.Length - 18);
                txtJmlMaksPeserta.Text = dataEvent.MAKSPESERTAEVENT.Substring(16, dataEvent.MAKSPESERTAEVENT.Length - 16);
                txtLokasiEvent.Text = dataEvent.LOKASIEVENT.Substring(9, dataEvent.LOKASIEVENT.Length - 9);
                txtNamaEvent.Text = dataEvent.NAMAEVENT.Substring(13, dataEvent.NAMAEVENT.Length - 13);
                txtTempatEvent.Text = dataEvent.TEMPATEVENT.Substring(9, dataEvent.TEMPATEVENT.Length - 9);

                App.jenisevent_scode = dataEvent.IDJENISEVENT;
                // Start time is read from the five characters at offset 8 of FROMTIMEEVENT, and
                // end time from the first five of TOTIMEEVENT. Each is parsed as a time of day, so
                // "08:30" gives 08:30:00.
                txtWaktuFrom.Time = Convert.ToDateTime(dataEvent.FROMTIMEEVENT.Substring(8, 5)).TimeOfDay;
                txtWaktuTo.Time = Convert.ToDateTime(dataEvent.TOTIMEEVENT.Substring(0, 5)).TimeOfDay;

                // Above SDK 24 the end date's first two two-character fields are swapped before
                // parsing, so "AA/BB/YYYY" is read as "BB/AA/YYYY" with the current culture; older
                // levels parse TODATEEVENT as stored. On both paths the start date is rebuilt as
                // yyyy-MM-dd from offsets 16, 13 and 10, so ten characters "25/12/2020" at offset
                // 10 become "2020-12-25".
                if ((int)Android.OS.Build.VERSION.SdkInt > 24)
                {
                    string stgl = dataEvent.TODATEEVENT.Substring(3, 2) + "/" + dataEvent.TODATEEVENT.Substring(0, 2) + "/" + dataEvent.TODATEEVENT.Substring(6, 4);
                    txtTanggalTo.Date = Convert.ToDateTime(stgl).Date;

                    txtTanggalFrom.Date = Convert.ToDateTime(dataEvent.FROMDATEEVENT.Substring(16, 4) + "-" + dataEvent.FROMDATEEVENT.Substring(13, 2) + "-" + dataEvent.FROMDATEEVENT.Substring(10, 2)).Date;

                }
                else
                { 
                    txtTanggalTo.Date = Convert.ToDateTime(dataEvent.TODATEEVENT).Date;

                    txtTanggalFrom.Date = Convert.ToDateTime(dataEvent.FROMDATEEVENT.Substring(16, 4) + "-" + dataEvent.FROMDATEEVENT.Substring(13, 2) + "-" + dataEvent.FROMDATEEVENT.Substring(10, 2)).Date;
                }


                // The change handlers are attached only further down, so these assignments are
                // what seed the App working copy. Times take the TimeSpan text "hh:mm:ss" and
                // dates take the culture's default DateTime text.
                App.namaevent = txtNamaEvent.Text;
                App.deskacaraevent = txtDeskripsiAcara.Text;
                App.makspesertaevent = txtJmlMaksPeserta.Text;
                App.lokasievent = txtLokasiEvent.Text;
                App.tempatevent = txtTempatEvent.Text;
                App.darijamevent = txtWaktuFrom.Time.ToString();
                App.sampaijamevent = txtWaktuTo.Time.ToString();

                App.daritanggalevent = txtTanggalFrom.Date.ToString();
                App.sampaitanggalevent = txtTanggalTo.Date.ToString();
            }
            // Key 0 is the placeholder; cariJenisEvent appends the loaded types from key 1.
            cboJenisEvent.ItemSource.Add(0, "Pilih : ");
            // cariJenisEvent is async void and is not awaited, so the constructor can go on at its
            // first pending await while the type list is still loading, with ValueChanged attached
            // before the preselection is applied.
            cariJenisEvent();
            cboJenisEvent.ValueChanged += CboJenisEvent_ValueChanged;
            // The PIC is always the signed-in agent, shown as "code - name" and kept in the App
            // PIC fields that RefreshPage reads back.
            txtPICEvent.Text = App.CurrentUser.KODE_AGEN + " - " + App.CurrentUser.NAMA_AGEN;
            App.piceventkode = App.CurrentUser.KODE_AGEN;
            App.piceventname = App.CurrentUser.NAMA_AGEN;

            // Shared event id used by the speaker queries, the speaker pages and the submit
            // request.
            App.ideventtemp = idevent;
            // Handlers are attached after the initial values are set, so loading the controls
            // above does not pass through them.
            txtDeskripsiAcara.TextChanged += TxtDeskripsiAcara_TextChanged;
            txtJmlMaksPeserta.TextChanged += TxtJmlMaksPeserta_TextChanged;
            txtLokasiEvent.TextChanged += TxtLokasiEvent_TextChanged;
            txtNamaEvent.TextChanged += TxtNamaEvent_TextChanged;
            txtTanggalFrom.DateChanged += TxtTanggalFrom_DateChanged;
            txtTanggalTo.DateChanged += TxtTanggalTo_DateChanged;
            txtTempatEvent.TextChanged += TxtTempatEvent_TextChanged;
            txtWaktuFrom.PropertyChanged += TxtWaktuFrom_PropertyChanged;
            txtWaktuTo.PropertyChanged += TxtWaktuTo_PropertyChanged;
            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnTambahPembicara.Clicked += BtnTambahPembicara_Clicked;
            // Lists this event's speaker rows as view items whose caption properties feed the cell
            // labels; RefreshPage runs the same query.
            scheduleEvents = new Database().Connection.Table<DataPembicaraEventBaru>()
                .Where(p => p.IDEVENT == App.ideventtemp).Select(p => new ViewDataPembicaraEventBaru()
                {
                    JENISPEMBICARA = p.JENISPEMBICARA,
                    KODEAGENPEMBICARA = p.KODEAGENPEMBICARA,
                    NAMAPEMBICARA = p.NAMAPEMBICARA,
                    ID = p.ID,
                    IDEVENT = p.IDEVENT
                }).ToList();

            lstPembicara.ItemTemplate = new DataTemplate(typeof(PembicaraViewCell));
            lstPembicara.HasUnevenRows = true;
            // EndRefresh clears any running pull-to-refresh indicator once the items are set.
            lstPembicara.IsPullToRefreshEnabled = true;
            lstPembicara.ItemsSource = scheduleEvents;
            lstPembicara.EndRefresh();
        }

        /// <summary>
        /// Opens PembicaraEvent modally on App.PageHome's navigation, with first argument 2 and
        /// App.index_pembicara, bound to an empty speaker record for the current event. The Edit
        /// button in each cell passes 3 and the speaker's ID instead.
        /// </summary>
        private async void BtnTambahPembicara_Clicked(object sender, EventArgs e)
        {
            var ectForm = new PembicaraEvent(2, App.ideventtemp, App.index_pembicara);
            ectForm.Title = "Tambah Pembicara Event";
            ectForm.BindingContext = new DataPembicaraEventBaru()
            {
                IDEVENT = App.ideventtemp,
                JENISPEMBICARA = "",
                KODEAGENPEMBICARA = "",
                NAMAPEMBICARA = "",
            };
            await App.PageHome.Navigation.PushModalAsync((new NavigationPage(ectForm)));
        }

        /// <summary>
        /// Speaker row with display captions. The cell labels bind to these read-only properties by
        /// name, so renaming one breaks its binding without a compile error.
        /// </summary>
        public class ViewDataPembicaraEventBaru : DataPembicaraEventBaru
        {
            public string CAPTION_JENISPEMBICARA
            {
                get
                {
                    // Only the code "1" is shown as Internal; any other value, including empty or
                    // null, is shown as External.
                    if (JENISPEMBICARA == "1")
                    {
                        return "Jenis Pembicara : Internal";
                    }
                    else
                    {
                        return "Jenis Pembicara : External";
                    }
                }
            }

            public string CAPTION_KODEAGENPEMBICARA
            {
                get
                {
                    return "Kode Agen Pembicara : " + KODEAGENPEMBICARA;
                }
            }

            public string CAPTION_NAMAPEMBICARA
            {
                get
                {
                    return "Nama Pembicara : " + NAMAPEMBICARA;
                }
            }
        }

        /// <summary>
        /// List row for one speaker, with three caption labels and Edit and Hapus buttons. The
        /// button handlers look the speaker up again by the ID in the bound view item.
        /// </summary>
        public class PembicaraViewCell : ViewCell
        {
            private Label lblDeskripsi;

            async void BtnHapus_Clicked(object sender, EventArgs e)
            {
                // The row is fetched again by ID, so a speaker already removed from the table
                // produces no prompt and no delete.
                var penerimaPembicara = this.BindingContext as ViewDataPembicaraEventBaru;
                DataPembicaraEventBaru dataPembicara = App.CARDatabase.Connection.Table<DataPembicaraEventBaru>().Where(p => p.ID == penerimaPembicara.ID).FirstOrDefault();
                if (dataPembicara != null)
                {
                    // The question is shown on App.Page, and only a true answer from the "Ok"
                    // button deletes the row.
                    var answer = await App.Page.DisplayAlert("Pembicara Event", "Anda yakin untuk hapus data pembicara event ?", "Ok", "Cancel");
                    if (answer)
                    {
                        // After deletion the edit page holding this cell is refreshed.
                        App.CARDatabase.Connection.Delete(dataPembicara);

                        // Walks up the parent chain to the FormEditEvent hosting the list. If the
                        // cell is not under one, the row is still deleted but no list reloads.
                        Element apage = this.Parent;
                        while (apage != null && !(apage is FormEditEvent))
                            apage = apage.Parent;
                        if (apage != null)
                            ((FormEditEvent)apage).RefreshPage();
                    }
                }
            }

            /// <summary>
            /// Opens PembicaraEvent with first argument 3 and the speaker's ID, and only when the
            /// row still exists. Unlike the add button it sets no BindingContext, and it reuses the
            /// add title.
            /// </summary>
            async void BtnViewEdit_Clicked(object sender, EventArgs e)
            {
                var penerimaPembicara = this.BindingContext as ViewDataPembicaraEventBaru;
                DataPembicaraEventBaru dataPembicara = App.CARDatabase.Connection.Table<DataPembicaraEventBaru>().Where(p => p.ID == penerimaPembicara.ID).FirstOrDefault();
                if (dataPembicara != null)
                {
                    var ectForm = new PembicaraEvent(3, App.ideventtemp, penerimaPembicara.ID);
                    ectForm.Title = "Tambah Pembicara Event";
                    await App.PageHome.Navigation.PushModalAsync((new NavigationPage(ectForm)));
                }
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
            }

            /// <summary>
            /// Controls are built in code; the label bindings resolve against the cell's
            /// BindingContext, which the list sets to each ViewDataPembicaraEventBaru.
            /// </summary>
            public PembicaraViewCell()
            {

                Button btnViewEdit = new Button
                {
                    FontSize = App.RatioTextSize,
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    Text = "Edit"
                };

                Button btnHapus = new Button
                {
                    FontSize = App.RatioTextSize,
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    Text = "Hapus"
                };
                btnViewEdit.Clicked += BtnViewEdit_Clicked;
                btnHapus.Clicked += BtnHapus_Clicked;

                Label nameLabel = new Label
                {
                    FontSize = App.RatioTextSize,
                    TextColor = Color.Gray,
                };
                nameLabel.SetBinding(Label.TextProperty, "CAPTION_JENISPEMBICARA");

                Label nameLabel1 = new Label
                {
                    FontSize = App.RatioTextSize,
                    TextColor = Color.Gray,
                };
                nameLabel1.SetBinding(Label.TextProperty, "CAPTION_KODEAGENPEMBICARA");

                Label nameLabel2 = new Label
                {
                    FontSize = App.RatioTextSize,
                    TextColor = Color.Gray,
                };
                nameLabel2.SetBinding(Label.TextProperty, "CAPTION_NAMAPEMBICARA");

                // Captions stack in one column, with the two buttons in a horizontal row beneath
                // them.
                StackLayout stackPanel = new StackLayout
                {
                    Padding = new Thickness(10, 0, 0, 0),
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { nameLabel, nameLabel1, nameLabel2 }
                };
                StackLayout stackView = new StackLayout
                {
                    Padding = new Thickness(10, 5, 10, 5),
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = {
                        stackPanel,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = {
                                btnViewEdit,
                                btnHapus
                            }
                        }
                    }
                };

                View = stackView;
            }

        }
        /// <summary>
        /// Reloads every input from the App working copy and queries the speakers again, so values
        /// typed before a row was deleted come back. Empty date fields are first filled from the
        /// pickers in the SDK-dependent layout so the parses below see a value. Setting the
        /// controls can fire their change handlers, which write the values back to App.
        /// </summary>
        public void RefreshPage()
        {
            if (App.sampaitanggalevent == "")
            {
                if ((int)Android.OS.Build.VERSION.SdkInt > 24)
                {
                    App.sampaitanggalevent = txtTanggalTo.Date.ToString("MM/dd/yyyy");
                }
                else
                {
                    App.sampaitanggalevent = txtTanggalTo.Date.ToString();
                }
            }
            if (App.daritanggalevent == "")
            {
                if ((int)Android.OS.Build.VERSION.SdkInt > 24)
                {
                    App.daritanggalevent = txtTanggalFrom.Date.ToString("MM/dd/yyyy");
                }
                else
                {
                    App.daritanggalevent = txtTanggalFrom.Date.ToString();
                }
            }

            txtPICEvent.Text = App.piceventkode + " - " + App.piceventname;
            txtDeskripsiAcara.Text = App.deskacaraevent;
            txtJmlMaksPeserta.Text = App.makspesertaevent.ToString();
            txtLokasiEvent.Text = App.lokasievent;
            txtNamaEvent.Text = App.namaevent;
            DateTime tanggal;
            if (!string.IsNullOrEmpty(App.daritanggalevent))
            {
                // On SDK levels above 24 the field can hold "MM/dd/yyyy", which is read with that
                // pattern; the culture text stored at load is parsed with the current culture.
                txtTanggalFrom.Date = DateTime.TryParseExact(App.daritanggalevent, "MM/dd/yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out tanggal) ? tanggal : Convert.ToDateTime(App.daritanggalevent);
            }
            if (!string.IsNullOrEmpty(App.sampaitanggalevent))
            {
                txtTanggalTo.Date = DateTime.TryParseExact(App.sampaitanggalevent, "MM/dd/yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out tanggal) ? tanggal : Convert.ToDateTime(App.sampaitanggalevent);
            }
            txtTempatEvent.Text = App.tempatevent;
            // Times are parsed from the "hh:mm:ss" text the time handlers store; an empty field
            // leaves the picker unchanged.
            if (!string.IsNullOrEmpty(App.darijamevent))
            {
                txtWaktuFrom.Time = TimeSpan.Parse(App.darijamevent);
            }
            if (!string.IsNullOrEmpty(App.sampaijamevent))
            {
                txtWaktuTo.Time = TimeSpan.Parse(App.sampaijamevent);
            }

            List<ViewDataPembicaraEventBaru> scheduleEvents = new Database().Connection.Table<DataPembicaraEventBaru>()
                .Where(p => p.IDEVENT == App.ideventtemp).Select(p => new ViewDataPembicaraEventBaru()
                {
                    JENISPEMBICARA = p.JENISPEMBICARA,
                    KODEAGENPEMBICARA = p.KODEAGENPEMBICARA,
                    NAMAPEMBICARA = p.NAMAPEMBICARA,
                    ID = p.ID,
                    IDEVENT = p.IDEVENT
                }).ToList();

            // Template and source are set again on each refresh so the list shows the current
            // rows, without any deleted speaker.
            lstPembicara.ItemTemplate = new DataTemplate(typeof(PembicaraViewCell));
            lstPembicara.HasUnevenRows = true;
            lstPembicara.IsPullToRefreshEnabled = true;
            lstPembicara.ItemsSource = scheduleEvents;
            lstPembicara.EndRefresh();
        }

        /// <summary>
        /// Builds the edit request from the App working copy and the event's speakers, then posts
        /// it as JSON to the Event service's EditEvent call. On status 1 it clears the working copy
        /// and opens a new FormCreateEvent; otherwise it shows the server message.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            FormCreateEvent.ReqCreateEvent reg_event = new FormCreateEvent.ReqCreateEvent();
            // Only each speaker's name, type and agent code are sent; the local row ID is not
            // copied into the request.
            var scheduleEvents = App.CARDatabase.Connection.Table<DataPembicaraEventBaru>()
                .Where(p => p.IDEVENT == App.ideventtemp).ToList();
            var dataEvents = new List<FormCreateEvent.DataPembicaraEventDalam>();

            foreach (var eachItem in scheduleEvents)
            {
                FormCreateEvent.DataPembicaraEventDalam dataEvent = new FormCreateEvent.DataPembicaraEventDalam();
                dataEvent.NAMAPEMBICARA = eachItem.NAMAPEMBICARA;
                dataEvent.JENISPEMBICARA = eachItem.JENISPEMBICARA;
                dataEvent.KODEAGENPEMBICARA = eachItem.KODEAGENPEMBICARA;
                dataEvents.Add(dataEvent);
            }

            var penanggungjawab = new List<DataPICEventModel>();

            DataPICEventModel datapenanggungjawab = new DataPICEventModel();
            datapenanggungjawab.IDPICEVENT = App.piceventkode;
            datapenanggungjawab.NAMAPICEVENT = App.piceventname;
            penanggungjawab.Add(datapenanggungjawab);

            // Both dates are re-read from the pickers here, so the request uses what the pickers
            // show even if a date handler did not run.
            if ((int)Android.OS.Build.VERSION.SdkInt > 24)
            {
                App.sampaitanggalevent = txtTanggalTo.Date.ToString("MM/dd/yyyy");                
            }
            else
            {
                App.sampaitanggalevent = txtTanggalTo.Date.ToString();
            }
            if ((int)Android.OS.Build.VERSION.SdkInt > 24)
            {
                App.daritanggalevent = txtTanggalFrom.Date.ToString("MM/dd/yyyy");
            }
            else
            {
                App.daritanggalevent = txtTanggalFrom.Date.ToString();
            }

            reg_event.IDEVENT = App.ideventtemp;
            reg_event.IDJENISEVENT = App.jenisevent_scode;
            reg_event.LOKASIEVENT = App.lokasievent;
            reg_event.MAKSPESERTA = App.makspesertaevent;
            reg_event.NAMAEVENT = App.namaevent;
            reg_event.TEMPATEVENT = App.tempatevent;
            // Rebuilds the date from two-character fields at offsets 0, 3 and 6 with "/" between
            // them, so the source separator does not matter. Above SDK 24 the "MM/dd/yyyy" text
            // keeps its order, so "12/25/2020" stays "12/25/2020". On older levels the first two
            // fields of the culture's default text are swapped, so "25/12/2020 00:00:00" becomes
            // "12/25/2020".
            if ((int)Android.OS.Build.VERSION.SdkInt > 24)
            {
                reg_event.TODATE = App.sampaitanggalevent.Substring(0, 2) + "/" + App.sampaitanggalevent.Substring(3, 2) + "/" + App.sampaitanggalevent.Substring(6, 4);
            }
            else
            {
                reg_event.TODATE = App.sampaitanggalevent.Substring(3, 2) + "/" + App.sampaitanggalevent.Substring(0, 2) + "/" + App.sampaitanggalevent.Substring(6, 4);
                
            }
            reg_event.TOKEN = App.CurrentUser.TOKEN;
            // TOTIME and FROMTIME keep the first five characters of the stored TimeSpan text, so
            // "14:05:00" becomes "14:05".
            reg_event.TOTIME = App.sampaijamevent.Substring(0, 5);
            reg_event.DESCEVENT = App.deskacaraevent;
            if ((int)Android.OS.Build.VERSION.SdkInt > 24)
            {
                reg_event.FROMDATE = App.daritanggalevent.Substring(0, 2) + "/" + App.daritanggalevent.Substring(3, 2) + "/" + App.daritanggalevent.Substring(6, 4);
            }
            else
            {
                reg_event.FROMDATE = App.daritanggalevent.Substring(3, 2) + "/" + App.daritanggalevent.Substring(0, 2) + "/" + App.daritanggalevent.Substring(6, 4);
                
            }

            reg_event.FROMTIME = App.darijamevent.Substring(0, 5);
            reg_event.PEMBICARA = dataEvents;

            // Serialization runs on a pool thread, and the JSON is sent as a UTF-8
            // application/json body.
            var httpContent = new StringContent(await Task.Run(() => JsonConvert.SerializeObject(reg_event)), Encoding.UTF8, "application/json");

            // The helper returns an object. Anything other than a ResCreateEvent, including null,
            // makes the cast below null, and the handler then ends without an alert.
            object objResult = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.Event, "EditEvent", httpContent, typeof(FormCreateEvent.ResCreateEvent));

            FormCreateEvent.ResCreateEvent res = objResult as FormCreateEvent.ResCreateEvent;
            if (res != null)
            {
                if (res.status == 1)
                {
                    await DisplayAlert("Registrasi Event", "Revisi event anda sudah diterima dan akan direview.", "ok");

                    // Clears every App field this page uses as its working copy, including the
                    // selected type code and the speaker index, so none of this event's values
                    // remain in them.
                    App.jenisevent = "";
                    App.jenisevent_scode = "";
                    App.jenisevent_sdesc = "";
                    App.darijamevent = "";
                    App.daritanggalevent = "";
                    App.sampaijamevent = "";
                    App.sampaitanggalevent = "";
                    App.ideventtemp = "";
                    App.index_pembicara = 0;
                    App.lokasievent = "";
                    App.makspesertaevent = "";
                    App.namaevent = "";
                    App.piceventkode = "";
                    App.piceventname = "";
                    App.tempatevent = "";
                    App.deskacaraevent = "";

                    // The new FormCreateEvent page is pushed modally on App.PageHome; this page is
                    // not popped here.
                    NavigationPage nextpage = new NavigationPage(new FormCreateEvent());
                    nextpage.Title = "Register New Event";
                    nextpage.BarTextColor = Color.White;
                    await App.PageHome.Navigation.PushModalAsync(nextpage, true);

                    
                }
                else
                {
                    await DisplayAlert("Registrasi Event", "Pengajuan event anda gagal. " + res.message, "ok");
                }
                
            }
        }

        /// <summary>
        /// Stores the selected position as text, plus the code and description from the same array
        /// slot. Position 0, the placeholder, gives a null code and description.
        /// </summary>
        private void CboJenisEvent_ValueChanged(object sender, EventArgs e)
        {
            App.jenisevent = cboJenisEvent.SelectedIndex.ToString();
            App.jenisevent_scode = Jenis_Event_Scode[cboJenisEvent.SelectedIndex];
            App.jenisevent_sdesc = Jenis_Event_Desc[cboJenisEvent.SelectedIndex];
        }
        /// <summary>
        /// Fetches the JENISEVENT master list with the user's token while a wait dialog is shown.
        /// Each entry goes into the combo and the arrays at the same position, and the entry whose
        /// code equals App.jenisevent_scode is preselected.
        /// </summary>
        public async void cariJenisEvent()
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            int index_pilihan = 0;
            var HttpReg = new HttpRequest();
            List<MasterListPLResult> res = await HttpReg.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "getmaster", string.Format("kode={0}&Token={1}", "JENISEVENT", App.CurrentUser.TOKEN), typeof(List<MasterListPLResult>)) as List<MasterListPLResult>;
            if (res != null && res.Count > 0)
            {
                foreach (MasterListPLResult dta in res)
                {
                    MasterListPLResult iter = dta;
                    cboJenisEvent.ItemSource.Add(key, iter.SDESC);
                    Jenis_Event_Scode[kunci] = dta.SCODE;
                    Jenis_Event_Desc[kunci] = dta.SDESC;

                    // When a type code is held, the matching entry's position is remembered. If
                    // none matches, index_pilihan stays 0 and the placeholder gets selected.
                    if (App.jenisevent_scode != "")
                    {
                        if (dta.SCODE == App.jenisevent_scode)
                        {
                            index_pilihan = kunci;
                        }
                    }

                    kunci++;
                    key++;
                }

            }
            // Selection is applied only when a code is held, such as the IDJENISEVENT loaded in
            // the constructor; with an empty code the combo is left as it is.
            if (App.jenisevent_scode != "")
            {
                cboJenisEvent.SelectedIndex = index_pilihan;
            }
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Fires for any property change on the picker and each time copies the current time as
        /// "hh:mm:ss".
        /// </summary>
        private void TxtWaktuTo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            App.sampaijamevent = txtWaktuTo.Time.ToString();
        }

        private void TxtWaktuFrom_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            App.darijamevent = txtWaktuFrom.Time.ToString();
        }

        private void TxtTempatEvent_TextChanged(object sender, EventArgs e)
        {
            App.tempatevent = txtTempatEvent.Text;
        }

        private void TxtTanggalTo_DateChanged(object sender, EventArgs e)
        {
            // Above SDK 24 the date is stored as "MM/dd/yyyy", the layout that submit and
            // RefreshPage expect at that level. Older levels store the culture's default DateTime
            // text.
            if ((int)Android.OS.Build.VERSION.SdkInt > 24)
            {
                App.sampaitanggalevent = txtTanggalTo.Date.ToString("MM/dd/yyyy");
            }
            else
            {
                App.sampaitanggalevent = txtTanggalTo.Date.ToString();
            }
        }

        private void TxtTanggalFrom_DateChanged(object sender, EventArgs e)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt > 24)
            {
                App.daritanggalevent = txtTanggalFrom.Date.ToString("MM/dd/yyyy");
            }
            else
            {
                App.daritanggalevent = txtTanggalFrom.Date.ToString();
            }
        }

        private void TxtNamaEvent_TextChanged(object sender, EventArgs e)
        {
            App.namaevent = txtNamaEvent.Text;
        }

        private void TxtLokasiEvent_TextChanged(object sender, EventArgs e)
        {
            App.lokasievent = txtLokasiEvent.Text;
        }

        /// <summary>
        /// Only non-empty text is stored, so clearing the field keeps the last value, and submit
        /// sends that value.
        /// </summary>
        private void TxtJmlMaksPeserta_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtJmlMaksPeserta.Text))
            {
                App.makspesertaevent = txtJmlMaksPeserta.Text;
            }
        }

        /// <summary>
        /// The description is copied on every change, including a change to empty.
        /// </summary>
        private void TxtDeskripsiAcara_TextChanged(object sender, EventArgs e)
        {
            App.deskacaraevent = txtDeskripsiAcara.Text;
        }
    }
}
