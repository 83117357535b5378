/*
 * Lists events for the current user, lets the list be filtered by approval status, and opens the
 * form for creating a new event. GetEvent and GetEventStatus both clear the local TableEventBaru
 * table, fetch ListRegEvent from the Event service, and write each event back with display-ready
 * labels. They also rewrite that event's speaker and PIC rows before binding listEvent from the
 * local table. The status combo picks which of the two loaders runs, and OnAppearing always runs
 * the unfiltered one. Shared App fields carry the user token and the home page, and the
 * constructor blanks the App-wide event fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using LorveBex.Models;
using LorveBex.Utils.Tables;
using LorveBex.Utils;
using LorveBex.Controls;
using System.Net.Http;
using EAF.Utils;
using LorveBex.Views;

using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Text;
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;
using Syncfusion.SfChart.XForms;



namespace LorveBex.Views
{
    public partial class FormCreateEvent : ContentPage
    {
        /// <summary>
        /// Rows last bound to listEvent; replaced on every load or refresh rather than updated in
        /// place.
        /// </summary>
        public List<TableEventBaru> DataSource;
        /// <summary>
        /// Current page number for the prev/next arrows; starts at 1 and the tap handlers keep it
        /// between 1 and TOTAL_PAGING.
        /// </summary>
        private int PAGE { get; set; } = 1;
        /// <summary>
        /// Page count used by the arrow handlers; while it is 0 (its default) both handlers just
        /// reset PAGE to 1.
        /// </summary>
        private int TOTAL_PAGING { get; set; }
        /// <summary>
        /// Builds the page, wires the status combo, buttons, paging arrows and custom back button,
        /// then resets the App-wide event fields.
        /// </summary>
        public FormCreateEvent()
        {
   

            // Must run first so the XAML controls used below (cboStatus, listEvent, the buttons
            // and labels) exist.
            InitializeComponent();

            // The navigation bar is hidden, so the tappable layoutBack/btnBack below is the only
            // on-screen way back.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Add item to status combo box
            cboStatus.ItemSource.Add(0, "Semua");
            // Combo keys 1–3 do not equal the server status codes; CboStatus_ValueChanged maps
            // index 1→0, 2→1, 3→2.
            cboStatus.ItemSource.Add(1, "Pengajuan");
            cboStatus.ItemSource.Add(2, "Approved");
            cboStatus.ItemSource.Add(3, "Reject");

            // Set before ValueChanged is subscribed, so choosing "Semua" here does not trigger a
            // load; OnAppearing does the first load.
            cboStatus.SelectedIndex = 0;
            cboStatus.ValueChanged += CboStatus_ValueChanged;

            // Toolbar item
            ToolbarItems.Add(new ToolbarItem { Text = "Buka Event Baru", Order = ToolbarItemOrder.Primary });
            ((ToolbarItem)ToolbarItems[0]).Clicked += this.btnRegisterEventBaru_Clicked;
            // Font sizes are scaled by App.PixelRatioTextSize, e.g. 18 points times the ratio.
            btnRegisterEventBaru.FontSize = App.PixelRatioTextSize * 18;
            btnRegisterEventBaru.Clicked += this.btnRegisterEventBaru_Clicked;
            btnRegisterEventTest.FontSize = App.PixelRatioTextSize * 18;
            // The test button posts a fixed sample event instead of opening the form.
            btnRegisterEventTest.Clicked += this.BtnRegisterEventTest_Clicked;


            lblNoDataKomplain.FontSize = App.PixelRatioTextSize * 24;
            lblNoDataKomplain.IsVisible = true;
            lblNoData.HeightRequest = 1000;

            // paging custom
            lblPaging.FontSize = App.PixelRatioTextSize * 18;
            // Arrow images are not buttons, so a tap recognizer is attached to each to move PAGE.
            var TapGestureRecognizerPrev = new TapGestureRecognizer();
            TapGestureRecognizerPrev.Tapped += TapPrev_Tapped;
            imgPrev.GestureRecognizers.Add(TapGestureRecognizerPrev);

            var TapGestureRecognizerNext = new TapGestureRecognizer();
            TapGestureRecognizerNext.Tapped += TapNext_Tapped;
            imgNext.GestureRecognizers.Add(TapGestureRecognizerNext);

            // custom back button
            layoutBack.IsVisible = true;
            // Custom back tap closes this page as a modal, matching OnBackButtonPressed for the
            // hardware back key.
            var TapGestureRecognizer = new TapGestureRecognizer();
            TapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(TapGestureRecognizer);

            lblNoDataKomplain.FontSize = App.PixelRatioTextSize * 24;
            lblNoDataKomplain.IsVisible = true;
            CriteriaFilter.Padding = new Thickness(10);
            lblNoData.HeightRequest = 1000;
            // Stores this page in App.Page so other code can reach the open page.
            App.Page = this;

            // Re-enabled on each construction because GetEvent disables both controls when the
            // server answers STATUS 0.
            btnRegisterEventBaru.IsEnabled = true;
            cboStatus.IsEnabled = true;
            // Blanks the App-wide event fields and sets the speaker index to 0, so values left
            // from an earlier event do not carry into the next one.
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
        }

        /// <summary>
        /// Posts a hard-coded event with one sample speaker to CreateEvent and shows the server's
        /// status and message; only the token comes from the logged-in user.
        /// </summary>
        private async void BtnRegisterEventTest_Clicked(object sender, EventArgs e)
        {
            List<DataPembicaraEventDalam> model = new List<DataPembicaraEventDalam>();

            DataPembicaraEventDalam marketing = new DataPembicaraEventDalam();
            marketing.NAMAPEMBICARA = "PEMBICARA CONTOH";
            marketing.JENISPEMBICARA = "1";
            marketing.KODEAGENPEMBICARA = "168-999";

            // The request carries its speakers as a list, so even one speaker goes into PEMBICARA
            // as a single-item list.
            model.Add(marketing);
            // create data event
            ReqCreateEvent reg_event = new ReqCreateEvent();
            reg_event.IDEVENT = "1";
            reg_event.IDJENISEVENT = "1";
            reg_event.LOKASIEVENT = "TEST";
            reg_event.MAKSPESERTA = "10";
            reg_event.NAMAEVENT = "TEST";
            reg_event.TEMPATEVENT = "TEST";
            reg_event.TODATE = "01/01/2021";
            reg_event.TOKEN = App.CurrentUser.TOKEN;
            reg_event.TOTIME = "14:00";
            reg_event.DESCEVENT = "test";
            reg_event.FROMDATE = "01/01/2021";
            reg_event.FROMTIME = "10:00";


            reg_event.PEMBICARA = model;


            // Serialization runs on a background task; the property names of ReqCreateEvent become
            // the JSON keys as written.
            var str = await Task<string>.Run(() =>
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(reg_event);
            });

            var htc = new StringContent(str, Encoding.UTF8, "application/json");

            var http = new HttpRequest();

            // The reply is cast with `as`, so a missing reply or one of another type gives null
            // and no alert is shown.
            var respont = await http.RequestJSONObject(HttpRequest.RESTServices.Event, "CreateEvent", htc, typeof(ResCreateEvent)) as ResCreateEvent;

            if (respont != null)
            {
                // Builds the alert from the three reply fields, e.g. "Status : 1" as the title and
                // the message plus the returned event id as the text.
                await DisplayAlert("Status : " + respont.status, respont.message + " untuk id event " + respont.idevent, "ok");
            }



        }

        /// <summary>
        /// Shape of the CreateEvent reply; only these three fields are read from it.
        /// </summary>
        public class ResCreateEvent
        {
            public int status { get; set; }
            public string message { get; set; }
            public string idevent { get; set; }
        }
        /// <summary>
        /// JSON body for CreateEvent; dates, times and the participant limit are sent as strings,
        /// not typed values.
        /// </summary>
        public class ReqCreateEvent
        {
            public string TOKEN { get; set; }
            public string IDEVENT { get; set; }
            public string IDJENISEVENT { get; set; }
            public string NAMAEVENT { get; set; }
            public string FROMDATE { get; set; }
            public string TODATE { get; set; }
            public string FROMTIME { get; set; }
            public string TOTIME { get; set; }
            public string TEMPATEVENT { get; set; }
            public string LOKASIEVENT { get; set; }
            public string DESCEVENT { get; set; }
            public string MAKSPESERTA { get; set; }
            public List<DataPembicaraEventDalam> PEMBICARA { get; set; }
        }

        /// <summary>
        /// One speaker inside ReqCreateEvent.PEMBICARA, holding kind, agent code and name as
        /// strings.
        /// </summary>
        public class DataPembicaraEventDalam
        {
            public string JENISPEMBICARA { get; set; }
            public string KODEAGENPEMBICARA { get; set; }
            public string NAMAPEMBICARA { get; set; }
        }
        /// <summary>
        /// Reloads the list for the chosen filter while a wait dialog from the home page is shown,
        /// and hides the dialog once the load finishes.
        /// </summary>
        private async void CboStatus_ValueChanged(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data komplain.");
            // Index 0 ("Semua") shows every stored event; the other indexes pass the server status
            // code, which is the index minus one.
            if (cboStatus.SelectedIndex == 0)
            {
                await GetEvent();
            }
            else if (cboStatus.SelectedIndex == 1)
            {
                await GetEventStatus(0);
            }
            else if (cboStatus.SelectedIndex == 2)
            {
                await GetEventStatus(1);
            }
            else if (cboStatus.SelectedIndex == 3)
            {
                await GetEventStatus(2);
            }
            App.PageHome.HideDialog();
        }


        /// <summary>
        /// Moves PAGE forward by one, stopping at TOTAL_PAGING; e.g. with 3 pages, PAGE 2 becomes 3
        /// and a further tap leaves it at 3.
        /// </summary>
        private void TapNext_Tapped(object sender, EventArgs e)
        {
            if (TOTAL_PAGING == 0)
            {
                PAGE = 1;
                return;
            }
            if (PAGE == TOTAL_PAGING)
            {
                return;
            }
            PAGE = PAGE + 1;
        }

        /// <summary>
        /// Moves PAGE back by one but never below 1; e.g. with 3 pages, PAGE 3 becomes 2, and PAGE
        /// 1 stays 1.
        /// </summary>
        private void TapPrev_Tapped(object sender, EventArgs e)
        {
            if (TOTAL_PAGING == 0)
            {
                PAGE = 1;
                return;
            }
            // The last page and a middle page both step back the same way; the separate branch
            // changes nothing in the result.
            if ((PAGE == TOTAL_PAGING) && (PAGE > 1))
            {
                PAGE = PAGE - 1;
                return;
            }
            if (PAGE > 1)
            {
                PAGE = PAGE - 1;
                return;
            }
        }

        /// <summary>
        /// Returning true stops the platform's default back handling, so the only effect is closing
        /// this modal page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            return true;
        }

        /// <summary>
        /// Every time the page shows it reloads the unfiltered list, whatever the combo currently
        /// shows.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data.");
            await GetEvent();
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Starts GetEvent without awaiting it, so this returns before the fetch and list binding
        /// are done.
        /// </summary>
        public void InitData()
        {
            GetEvent();
        }

        
        /// <summary>
        /// Fetches all registered events for the user's token, rewrites the local tables and binds
        /// the whole TableEventBaru table to listEvent; returns true only when the server gave
        /// STATUS 1 with non-null DATA.
        /// </summary>
        public async Task<bool> GetEvent()
        {
            try
            {
                // The local event table is emptied before the request, so if the request fails the
                // list shows no rows rather than older data.
                var db = new Database();
                var getData = from p in db.Connection.Table<TableEventBaru>()
                              select p;
                foreach (var p in getData.ToList())
                    db.Connection.Delete(p);
            }
            catch (Exception ex)
            {
                // A local database error is shown as text and loading goes on to the request.
                await DisplayAlert("error", Convert.ToString(ex), "ok");
            }
            bool IsSuccess = false;

            // GET request on the Event service's ListRegEvent with the user token as the query,
            // e.g. "token=<token>".
            var response = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.Event,
                                                                                 HttpRequest.METHOD.GET,
                                                                                 "ListRegEvent",string.Format("token={0}",App.CurrentUser.TOKEN), typeof(ResListRegEvent));
            // A null reply or one of another type skips every update, and the list is then bound
            // from the already emptied table.
            if (response is ResListRegEvent)
            {
                ResListRegEvent resultobj = response as ResListRegEvent;

                if (resultobj != null)
                {
                    if (resultobj.STATUS == 1)
                    {
                        if (resultobj.DATA != null)
                        {
                            IsSuccess = true;
                            try
                            {
                                // Cleared again just before inserting, so rows that arrived while
                                // the request was pending are not kept next to the new data.
                                var db = new Database();
                                var getData = from p in db.Connection.Table<TableEventBaru>()
                                              select p;

                                foreach (var p in getData.ToList())
                                    db.Connection.Delete(p);


                            }
                            catch (Exception ex)
                            {
                            }
                            // Create data
                            foreach (var data in resultobj.DATA)
                            {
                                // Turns the numeric status into the text that GetDataStatus later
                                // matches: 0→"Pengajuan", 1→"Approve", 2→"Reject".
                                string str_status = "";
                                if (data.STATUSEVENT == 0)
                                {
                                    str_status = "Pengajuan";
                                }
                                else if (data.STATUSEVENT == 1)
                                {
                                    str_status = "Approve";
                                }
                                else if (data.STATUSEVENT == 2)
                                {
                                    str_status = "Reject";
                                }
                                else
                                {
                                    // Other codes are stored as their number, e.g. 5 gives "Status
                                    // : 5", which none of the status filters match, so such rows
                                    // show only under "Semua".
                                    str_status = data.STATUSEVENT + "" ?? "";
                                }
                                // Most fields are stored with an Indonesian label already in
                                // front, e.g. FROMDATEEVENT becomes "Tanggal : A s/d B" from the
                                // from and to dates; TODATEEVENT and TOTIMEEVENT stay raw.
                                TableEventBaru ev = new TableEventBaru()
                                {
                                    DESCEVENT = "Deskripsi Event : "+ data.DESCEVENT,
                                    FROMDATEEVENT = "Tanggal : "+ data.FROMDATEEVENT+" s/d "+data.TODATEEVENT,
                                    FROMTIMEEVENT = "Waktu : " + data.FROMTIMEEVENT + " s/d " + data.TOTIMEEVENT,
                                    IDEVENT = data.IDEVENT,
                                    IDJENISEVENT = data.IDJENISEVENT,
                                    LOKASIEVENT = "Lokasi : " + data.LOKASIEVENT,
                                    MAKSPESERTAEVENT ="Peserta maks. : " + data.MAKSPESERTAEVENT,
                                    NAMAEVENT= "Nama Event : " + data.NAMAEVENT,
                                    NAMAJENISEVENT= "Jenis Event : " + data.NAMAJENISEVENT,
                                    STATUSEVENT= "Status : " + str_status,
                                    TEMPATEVENT= "Tempat : " + data.TEMPATEVENT,
                                    TODATEEVENT= data.TODATEEVENT,
                                    TOTIMEEVENT = data.TOTIMEEVENT
                                };
                                // Each row is written through a new Database instance rather than
                                // the one opened above.
                                new Database().Connection.Insert(ev);
                                // Cek Existing Data
                                var result = App.CARDatabase.Connection.Table<DataPembicaraEventBaru>().Where(p => p.IDEVENT == data.IDEVENT).ToList();
                                foreach (var reg in result) App.CARDatabase.Connection.Delete(reg);

                                // Speaker rows carry the parent IDEVENT so they can be found again
                                // by event.
                                foreach (var data2 in data.PEMBICARAEVENT)
                                {
                                    DataPembicaraEventBaru pembicara = new DataPembicaraEventBaru()
                                    {
                                        IDEVENT = data.IDEVENT,
                                        JENISPEMBICARA = data2.JENISPEMBICARA,
                                        KODEAGENPEMBICARA = data2.KODEAGENPEMBICARA,
                                        NAMAPEMBICARA = data2.NAMAPEMBICARA
                                    };
                                    new Database().Connection.Insert(pembicara);

                                }

                                // Same replace-by-event-id step for the event's PIC rows as for
                                // the speakers above.
                                var result3 = App.CARDatabase.Connection.Table<DataPICEvent>().Where(p => p.IDEVENT == data.IDEVENT).ToList();
                                foreach (var reg in result3) App.CARDatabase.Connection.Delete(reg);

                                // EVENT PIC

                                foreach (var data3 in data.PICEVENT)
                                {
                                    DataPICEvent picevent = new DataPICEvent()
                                    {
                                        IDEVENT = data.IDEVENT,
                                        IDPICEVENT = data3.IDPICEVENT,
                                        NAMAPICEVENT = data3.NAMAPICEVENT
                                    };
                                   new Database().Connection.Insert(picevent);
                                }

                            }
                        }
                    }
                    else
                    {
                        // Reached when STATUS is not 1. The message is shown whether or not DATA
                        // is null.
                        if(resultobj.DATA == null || !resultobj.DATA.Equals(""))
                        {
                            // The server's MESSAGE is shown as is; STATUS 0 additionally turns off
                            // the create button and status filter until the page is built again.
                            await DisplayAlert("Event", resultobj.MESSAGE, "Ok");
                            if(resultobj.STATUS == 0)
                            {
                                btnRegisterEventBaru.IsEnabled = false;
                                cboStatus.IsEnabled = false;
                            }
                        }
                        
                    }
                }
            }

            // Binding happens on every path, so the list always reflects whatever the local table
            // holds after the steps above.
            DataSource = GetData();
            listEvent.SeparatorVisibility = SeparatorVisibility.Default;
            listEvent.SeparatorColor = Color.Silver;
            listEvent.HasUnevenRows = true;
            // Each row is drawn by EventListViewCell, and uneven row heights let cells size to
            // their content.
            listEvent.ItemTemplate = new DataTemplate(typeof(EventListViewCell));
            listEvent.ItemsSource = DataSource;
            // Pull-to-refresh rebinds from the local table only; it does not call the server.
            listEvent.Refreshing += this.ListEvent_Refreshing;
            // Selection is cleared at once, so a tapped row does not stay highlighted and can be
            // tapped again.
            listEvent.ItemSelected += (s, e) =>
            {
                var selectedItem = e.SelectedItem;
                listEvent.SelectedItem = null;
            };

            return IsSuccess;
        }


        /// <summary>
        /// Same fetch and table rewrite as GetEvent, but binds only rows whose stored status
        /// matches `status` (0, 1 or 2); STATUS 0 from the server does not disable any controls
        /// here.
        /// </summary>
        public async Task<bool> GetEventStatus(int status)
        {
            try
            {
                // Emptied before the request, so a failed request leaves the filtered list empty.
                var db = new Database();
                var getData = from p in db.Connection.Table<TableEventBaru>()
                              select p;
                foreach (var p in getData.ToList())
                    db.Connection.Delete(p);
            }
            catch (Exception ex)
            {
                await DisplayAlert("error", Convert.ToString(ex), "ok");
            }
            bool IsSuccess = false;

            // Always fetches the full list for the token; filtering happens locally in
            // GetDataStatus after the rows are stored.
            var response = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.Event,
                                                                                 HttpRequest.METHOD.GET,
                                                                                 "ListRegEvent", string.Format("token={0}", App.CurrentUser.TOKEN), typeof(ResListRegEvent));

            if (response is ResListRegEvent)
            {
                ResListRegEvent resultobj = response as ResListRegEvent;

                if (resultobj != null)
                {
                    if (resultobj.STATUS == 1)
                    {
                        if (resultobj.DATA != null)
                        {
                            IsSuccess = true;
                            try
                            {
                                var db = new Database();
                                var getData = from p in db.Connection.Table<TableEventBaru>()
                                              select p;

                                foreach (var p in getData.ToList())
                                    db.Connection.Delete(p);

                               
                            }
                            catch (Exception ex)
                            {
                            }
                            // Create data
                            foreach (var data in resultobj.DATA)
                            {
                                // Must produce the same text as GetDataStatus expects, e.g. code 1
                                // stored as "Status : Approve" is found by GetDataStatus(1).
                                string str_status = "";
                                if (data.STATUSEVENT == 0)
                                {
                                    str_status = "Pengajuan";
                                }
                                else if (data.STATUSEVENT == 1)
                                {
                                    str_status = "Approve";
                                }
                                else if (data.STATUSEVENT == 2)
                                {
                                    str_status = "Reject";
                                }
                                else
                                {
                                    // Unknown codes become their number as text and fall outside
                                    // every status filter.
                                    str_status = data.STATUSEVENT + "" ?? "";
                                }
                                TableEventBaru ev = new TableEventBaru()
                                {
                                    DESCEVENT = "Deskripsi Event : " + data.DESCEVENT,
                                    FROMDATEEVENT = "Tanggal : " + data.FROMDATEEVENT + " s/d " + data.TODATEEVENT,
                                    FROMTIMEEVENT = "Waktu : " + data.FROMTIMEEVENT + " s/d " + data.TOTIMEEVENT,
                                    IDEVENT = data.IDEVENT,
                                    IDJENISEVENT = data.IDJENISEVENT,
                                    LOKASIEVENT = "Lokasi : " + data.LOKASIEVENT,
                                    MAKSPESERTAEVENT = "Peserta maks. : " + data.MAKSPESERTAEVENT,
                                    NAMAEVENT = "Nama Event : " + data.NAMAEVENT,
                                    NAMAJENISEVENT = "Jenis Event : " + data.NAMAJENISEVENT,
                                    STATUSEVENT = "Status : " + str_status,
                                    TEMPATEVENT = "Tempat : " + data.TEMPATEVENT,
                                    TODATEEVENT = data.TODATEEVENT,
                                    TOTIMEEVENT = data.TOTIMEEVENT
                                };
                                // Stored rows are the full server list; the filter only applies
                                // when reading them back.
                                new Database().Connection.Insert(ev);
                                // Replaces this event's speaker rows so repeated loads do not pile
                                // up copies.
                                var result = App.CARDatabase.Connection.Table<DataPembicaraEventBaru>().Where(p => p.IDEVENT == data.IDEVENT).ToList();
                                foreach (var reg in result) App.CARDatabase.Connection.Delete(reg);

                                foreach (var data2 in data.PEMBICARAEVENT)
                                {
                                    DataPembicaraEventBaru pembicara = new DataPembicaraEventBaru()
                                    {
                                        IDEVENT = data.IDEVENT,
                                        JENISPEMBICARA = data2.JENISPEMBICARA,
                                        KODEAGENPEMBICARA = data2.KODEAGENPEMBICARA,
                                        NAMAPEMBICARA = data2.NAMAPEMBICARA
                                    };
                                    new Database().Connection.Insert(pembicara);

                                }


                                // Replaces this event's PIC rows in the same way.
                                var result3 = App.CARDatabase.Connection.Table<DataPICEvent>().Where(p => p.IDEVENT == data.IDEVENT).ToList();
                                foreach (var reg in result3) App.CARDatabase.Connection.Delete(reg);

                                foreach (var data3 in data.PICEVENT)
                                {
                                    DataPICEvent picevent = new DataPICEvent()
                                    {
                                        IDEVENT = data.IDEVENT,
                                        IDPICEVENT = data3.IDPICEVENT,
                                        NAMAPICEVENT = data3.NAMAPICEVENT
                                    };
                                    new Database().Connection.Insert(picevent);
                                }


                            }
                        }
                    }
                    else
                    {
                        if (resultobj.DATA == null || !resultobj.DATA.Equals(""))
                        {
                            // Only the message is shown here; unlike GetEvent, the controls stay
                            // enabled.
                            await DisplayAlert("Event", resultobj.MESSAGE, "Ok");
                        }
                       
                    }

                   
                }
            }

            // Binds only matching rows, e.g. status 2 keeps rows whose STATUSEVENT is exactly
            // "Status : Reject".
            DataSource = GetDataStatus(status);
            listEvent.SeparatorVisibility = SeparatorVisibility.Default;
            listEvent.SeparatorColor = Color.Silver;
            listEvent.HasUnevenRows = true;
            listEvent.ItemTemplate = new DataTemplate(typeof(EventListViewCell));
            listEvent.ItemsSource = DataSource;
            // Pull-to-refresh goes through ListEvent_Refreshing, which reads the whole table, so
            // after a refresh the list shows all statuses.
            listEvent.Refreshing += this.ListEvent_Refreshing;
            listEvent.ItemSelected += (s, e) =>
            {
                var selectedItem = e.SelectedItem;
                listEvent.SelectedItem = null;
            };
            return IsSuccess;
        }

        /// <summary>
        /// Reloads every stored event from the local table, not from the server, then ends the
        /// refresh spinner.
        /// </summary>
        private void ListEvent_Refreshing(object sender, EventArgs e)
        {
            DataSource = GetData();
            listEvent.ItemsSource = DataSource;
            listEvent.EndRefresh();
        }

        /// <summary>
        /// Lets other code refresh the list as if the user had pulled it down.
        /// </summary>
        public void RefreshListView()
        {
            ListEvent_Refreshing(listEvent, new EventArgs());
        }

        /// <summary>
        /// Reads the whole local event table sorted by IDEVENT in descending order.
        /// </summary>
        public List<TableEventBaru> GetData()
        {

            var db = new Database();
            return db.Connection.Table<TableEventBaru>().OrderByDescending(p => p.IDEVENT).ToList();
        }

        /// <summary>
        /// Matches on the full stored label, so the text here must stay equal to the text written
        /// by the loaders ("Status : " plus the word).
        /// </summary>
        public List<TableEventBaru> GetDataStatus(int status)
        {
            string status_str = "";
            if (status == 0)
            {
                status_str = "Status : Pengajuan";
            }
            else if (status == 1)
            {
                status_str = "Status : Approve";
            }
            else if (status == 2)
            {
                status_str = "Status : Reject";
            }
            // Any status other than 0–2 leaves status_str empty; rows written by this page all
            // start with "Status : ", so none of them match.
            var db = new Database();
            return db.Connection.Table<TableEventBaru>().Where(p => p.STATUSEVENT == status_str).OrderByDescending(p => p.IDEVENT).ToList();
        }

        /// <summary>
        /// Turns an object-valued pair into a string-valued one using ToString, keeping a null
        /// value as null.
        /// </summary>
        public static KeyValuePair<string, string> ConvertRules(KeyValuePair<string, object> kv)
        {
            return new KeyValuePair<string, string>(kv.Key, kv.Value != null ? kv.Value.ToString() : null);

        }

        /// <summary>
        /// Opens FormCreateNewEvent inside its own navigation page with a white title bar text,
        /// pushed modally over the home page's navigation rather than this page's.
        /// </summary>
        private async void btnRegisterEventBaru_Clicked(object sender, EventArgs e)
        {
            NavigationPage setPage = new NavigationPage(new FormCreateNewEvent())
            {
                Title = "Register New Event",
                BarTextColor = Color.White,
            };
            await App.PageHome.Navigation.PushModalAsync(setPage, true);
        }
    }
}
