/*
 * Collects the details of a new event and its speakers, then posts them as JSON to the event
 * service's CreateEvent call. Each control's change handler copies its value into a static App
 * field, and RefreshPage copies those fields back into the controls. That is how a fresh instance
 * of the page, such as the one the delete button opens, shows the same entries. Speakers are rows
 * in the local DataPembicaraEventBaru table, linked by IDEVENT to App.ideventtemp. When the reply
 * has status 1, the event fields held in App are cleared and FormCreateEvent is opened.
 */
using Android.OS;
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using EAF.Utils;

using static EAF.Utils.HttpRequest;

namespace LorveBex.Views
{
    public partial class FormCreateNewEvent : ContentPage
    {
        /// <summary>
        /// Row type for the speaker list: the stored speaker record plus caption properties that
        /// PembicaraViewCell binds to by name.
        /// </summary>
        public class ViewDataPembicaraEventBaru : DataPembicaraEventBaru
        {
            public string CAPTION_JENISPEMBICARA
            {
                get
                {
                    // Only the exact text "1" counts as internal; any other value, including empty
                    // or null, gives the external caption.
                    if (this.JENISPEMBICARA == "1")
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
                    return "Kode Agen Pembicara : " + this.KODEAGENPEMBICARA;
                }
            }

            public string CAPTION_NAMAPEMBICARA
            {
                get
                {
                    return "Nama Pembicara : " + this.NAMAPEMBICARA;
                }
            }
        }

        /// <summary>
        /// List row that shows the three caption lines of one speaker, with an Edit and a Hapus
        /// button stacked on the right.
        /// </summary>
        public class PembicaraViewCell : ViewCell
        {


            Label lblDeskripsi;
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();

            }

            public PembicaraViewCell()
            {
                var lblJenisPembicara = new Label() { FontSize = App.RatioTextSize, TextColor = Color.Gray };
                // Binding paths are plain strings, so each must match a caption property name on
                // ViewDataPembicaraEventBaru. A renamed property leaves the label blank instead of
                // raising an error.
                lblJenisPembicara.SetBinding(Label.TextProperty, "CAPTION_JENISPEMBICARA");
                var lblKodeAgenPembicara = new Label() { FontSize = App.RatioTextSize, TextColor = Color.Gray };
                lblKodeAgenPembicara.SetBinding(Label.TextProperty, "CAPTION_KODEAGENPEMBICARA");
                var lblNamaPembicara = new Label() { FontSize = App.RatioTextSize, TextColor = Color.Gray };
                lblNamaPembicara.SetBinding(Label.TextProperty, "CAPTION_NAMAPEMBICARA");

                var views = new StackLayout
                {
                    Padding = new Thickness(10, 0, 0, 0),
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                          lblJenisPembicara,
                          lblKodeAgenPembicara,
                          lblNamaPembicara
                    }
                };

                var BtnView = new Button
                {
                    FontSize = App.RatioTextSize,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    TextColor = Color.White,
                    Text = "Edit"
                };
                var BtnViewHapus = new Button
                {
                    FontSize = App.RatioTextSize,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.FromHex("#11C0EC"),
                    BorderRadius = 4,
                    HeightRequest = 42,
                    TextColor = Color.White,
                    Text = "Hapus"
                };

                BtnView.Clicked += BtnViewEdit_Clicked;
                BtnViewHapus.Clicked += BtnHapus_Clicked;

                // The outer horizontal stack puts the caption column first and the button column
                // after it.
                View = new StackLayout { Spacing = 0, Padding = new Thickness(10, 5, 10, 5), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, Children = { views, new StackLayout { Orientation = StackOrientation.Vertical, Children = { BtnView, BtnViewHapus } } } };
            }

            /// <summary>
            /// Deletes the speaker behind this row after the user confirms. It then pushes a new
            /// FormCreateNewEvent instead of updating the page already shown.
            /// </summary>
            private async void BtnHapus_Clicked(object sender, EventArgs e)
            {
                var penerimaPembicara = this.BindingContext as ViewDataPembicaraEventBaru;

                // Reads the row again by ID, so the delete works on the stored record; if no row
                // has that ID, nothing happens.
                var data = App.CARDatabase.Connection.Table<DataPembicaraEventBaru>().Where(p => p.ID == penerimaPembicara.ID).FirstOrDefault();

                if (data != null)
                {
                    if (await App.Page.DisplayAlert("Pembicara Event", "Anda yakin untuk hapus data pembicara event ?", "Ok", "Cancel"))
                    {
                        App.CARDatabase.Connection.Delete(data);

                        // The new instance gets its list and field values from RefreshPage, which
                        // reads the App fields and the table. This is why those fields must stay
                        // current while the user types.
                        var exist = new FormCreateNewEvent();
                        exist.RefreshPage();

                        await App.PageHome.Navigation.PushModalAsync(new NavigationPage(exist));
                    }
                }
            }

            /// <summary>
            /// Opens PembicaraEvent for this speaker, passing 1 and the row's ID where the add
            /// button passes 0 and App.index_pembicara.
            /// </summary>
            private async void BtnViewEdit_Clicked(object sender, EventArgs e)
            {
                var penerimaPembicara = this.BindingContext as ViewDataPembicaraEventBaru;

                var data = App.CARDatabase.Connection.Table<DataPembicaraEventBaru>().Where(p => p.ID == penerimaPembicara.ID).FirstOrDefault();

                if (data != null)
                {
                    PembicaraEvent pembicaraEvent = new PembicaraEvent(1, App.ideventtemp, penerimaPembicara.ID);
                    pembicaraEvent.Title = "Tambah Pembicara Event";
                    await App.PageHome.Navigation.PushModalAsync(new NavigationPage(pembicaraEvent));
                }
            }
        }

        /// <summary>
        /// Both counters start at 1 and are advanced together in cariJenisEvent. key is the combo
        /// item key and kunci the array slot, so combo entry n lines up with slot n of the arrays.
        /// </summary>
        public int key = 1;
        public int kunci = 1;

        /// <summary>
        /// Parallel arrays indexed like the combo. Slot 0 belongs to the "Pilih : " placeholder and
        /// stays null, which leaves slots 1 to 99 for event types.
        /// </summary>
        public string[] Jenis_Event_Scode = new string[100];
        public string[] Jenis_Event_Desc = new string[100];
        /// <summary>
        /// Replaced in the constructor with the generated id; only used there, to seed
        /// App.ideventtemp.
        /// </summary>
        public string idevent = "1";

        /// <summary>
        /// Sets up the page, loads the event types and wires every control to its App field. No
        /// control is filled from App here; RefreshPage does that.
        /// </summary>
        public FormCreateNewEvent()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            #region font size

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            lblPembicaraCaption.FontSize = App.PixelRatioTextSize * 25;
            lblDetailPembicaraCaption.FontSize = App.PixelRatioTextSize * 20;
            btnTambahPembicara.FontSize = App.RatioTextSize;

            #endregion

            // Tapping the back control pops this modal page without clearing any App field, so the
            // entries stay for the next time the form is opened.
            layoutBack.IsVisible = true;
            TapGestureRecognizer tap_recognizer2 = new TapGestureRecognizer();
            tap_recognizer2.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tap_recognizer2);

            // Key 0 is the placeholder, so the real types loaded later start at key 1.
            cboJenisEvent.ItemSource.Add(0, "Pilih : ");

            // Not awaited. The part after the web request runs once the reply arrives, which can
            // be after the rest of the constructor has finished.
            cariJenisEvent();

            // With no type chosen yet the placeholder is shown. A type chosen earlier is selected
            // again by cariJenisEvent after the list loads.
            if (App.jenisevent == "")
            {
                cboJenisEvent.SelectedIndex = 0;
            }

            // Subscribed after the placeholder is selected, so setting index 0 above does not
            // write to the App type fields.
            cboJenisEvent.ValueChanged += CboJenisEvent_ValueChanged;

            // The person in charge always starts as the current user, and the App PIC fields are
            // overwritten to match.
            txtPICEvent.Text = App.CurrentUser.KODE_AGEN + " - " + App.CurrentUser.NAMA_AGEN;

            App.piceventkode = App.CurrentUser.KODE_AGEN;
            App.piceventname = App.CurrentUser.NAMA_AGEN;

            btnTambahPembicara.Clicked += BtnTambahPembicara_Clicked;
            // Builds the id from USERID, a dash and the time as day, month, year, hour, minute and
            // second. "hh" is the 12-hour clock hour.
            idevent = App.CurrentUser.USERID + "-" + DateTime.Now.ToString("ddMMyyyyhhmmss");

            // Only set when empty, so every later instance in the same session, including those
            // made by the delete button, keeps the same id and finds the same speakers. A
            // successful submit clears it, and the next page then makes a new one.
            if (App.ideventtemp=="")
            {
                App.ideventtemp = idevent;
            }

            // Each of these handlers writes one control's value into its App field as the user
            // edits it.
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

            txtJmlMaksPeserta.Keyboard = Keyboard.Numeric;
        }

        /// <summary>
        /// Builds ReqCreateEvent from the App fields and the stored speakers, sends it and acts on
        /// the status in the reply.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            FormCreateEvent.ReqCreateEvent reg_event = new FormCreateEvent.ReqCreateEvent();

            List<FormCreateEvent.DataPembicaraEventDalam> pembicara = new List<FormCreateEvent.DataPembicaraEventDalam>();

            // Only speakers saved under the current App.ideventtemp are sent.
            var qtable = App.CARDatabase.Connection.Table<DataPembicaraEventBaru>().Where(p => p.IDEVENT == App.ideventtemp).ToList();

            #region pembicara

            foreach (var item in qtable)
            {
                FormCreateEvent.DataPembicaraEventDalam dp = new FormCreateEvent.DataPembicaraEventDalam();

                dp.NAMAPEMBICARA = item.NAMAPEMBICARA;
                dp.JENISPEMBICARA = item.JENISPEMBICARA;
                dp.KODEAGENPEMBICARA = item.KODEAGENPEMBICARA;

                pembicara.Add(dp);
            }

            #endregion

            #region caraddc

            List<LorveBex.Models.DataPICEventModel> dPICEvents = new List<LorveBex.Models.DataPICEventModel>();

            var p = new LorveBex.Models.DataPICEventModel();

            p.IDPICEVENT = App.piceventkode;
            p.NAMAPICEVENT = App.piceventname;

            dPICEvents.Add(p);

            #endregion

            #region date checking

            // In the "MM/dd/yyyy" pattern "/" stands for the current culture's date separator.
            // With a separator of "." the text is like "03.15.2024", and the slicing below puts a
            // literal "/" back at offsets 2 and 5.
            if ((int)Build.VERSION.SdkInt > 24)
            {
                App.sampaitanggalevent = this.txtTanggalTo.Date.ToString("MM/dd/yyyy");
            }
            else
            {
                App.sampaitanggalevent = this.txtTanggalTo.Date.ToString();
            }

            // The start date is stored by the same rule as the end date above.
            if ((int)Build.VERSION.SdkInt > 24)
            {
                App.daritanggalevent = this.txtTanggalFrom.Date.ToString("MM/dd/yyyy");
            }
            else
            {
                App.daritanggalevent = this.txtTanggalFrom.Date.ToString();
            }

            #endregion

            reg_event.IDEVENT = "1";
            reg_event.IDJENISEVENT = App.jenisevent_scode;
            reg_event.LOKASIEVENT = App.lokasievent;
            reg_event.MAKSPESERTA = App.makspesertaevent;
            reg_event.NAMAEVENT = App.namaevent;
            reg_event.TEMPATEVENT = App.tempatevent;
            // Slices the stored date by fixed offsets: 0-2, 3-5 and 6-10. Above API 24 the
            // "MM/dd/yyyy" text passes through in the same order. On older versions the same
            // "MM/dd/yyyy" text is built straight from the picker date. The sliced path needs at
            // least 10 characters, with the separators at offsets 2 and 5.
            if ((int)Build.VERSION.SdkInt > 24)
                reg_event.TODATE = App.sampaitanggalevent.Substring(0, 2) + "/" + App.sampaitanggalevent.Substring(3, 2) + "/" + App.sampaitanggalevent.Substring(6, 4);
            else
                reg_event.TODATE = this.txtTanggalTo.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

            reg_event.TOKEN = App.CurrentUser.TOKEN;

            // App.sampaijamevent holds TimeSpan text such as "14:30:00", so the first five
            // characters give "14:30". If it is shorter than five characters, Substring throws
            // ArgumentOutOfRangeException.
            reg_event.TOTIME = App.sampaijamevent.Substring(0, 5);

            reg_event.DESCEVENT = App.deskacaraevent;

            // Same slicing as the end date, applied to App.daritanggalevent.
            if ((int)Build.VERSION.SdkInt > 24)
                reg_event.FROMDATE = App.daritanggalevent.Substring(0, 2) + "/" + App.daritanggalevent.Substring(3, 2) + "/" + App.daritanggalevent.Substring(6, 4);
            else
                reg_event.FROMDATE = this.txtTanggalFrom.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

            // Cut to "hh:mm" the same way as the end time, with the same need for at least five
            // characters.
            reg_event.FROMTIME = App.darijamevent.Substring(0, 5);
            reg_event.PEMBICARA = pembicara;

            // Serialization runs on a worker thread; the rest of the method continues after it.
            var jsonString = await Task.Run(() => JsonConvert.SerializeObject(reg_event));

            HttpContent content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            // The reply is read as ResCreateEvent. If it is null or of another type, the user gets
            // no message at all.
            var recResult = await new EAF.Utils.HttpRequest().RequestJSONObject(RESTServices.Event, "CreateEvent", content, typeof(FormCreateEvent.ResCreateEvent));

            if (recResult != null)
            {
                var ress = recResult as FormCreateEvent.ResCreateEvent;

                if (ress != null)
                {
                    // Status 1 means the event was accepted; any other status shows the server's
                    // message and keeps every entry for another try.
                    if (ress.status == 1)
                    {
                        await this.DisplayAlert("Registrasi Event", "Pengajuan event anda sudah diterima dan akan direview.", "ok");

                        // Resets all event fields in App so the next form starts blank. The empty
                        // ideventtemp makes the next constructor create a new id, and
                        // index_pembicara goes back to 0.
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

                        // Opens the event list page with its own navigation bar, on top of the
                        // current modal stack.
                        var newcreateevent = new NavigationPage(new FormCreateEvent());
                        newcreateevent.Title = "Register New Event";
                        newcreateevent.BarTextColor = Color.White;

                        await App.PageHome.Navigation.PushModalAsync(newcreateevent, true);
                    }
                    else
                    {
                        await this.DisplayAlert("Registrasi Event", "Pengajuan event anda gagal. "+ress.message, "ok");
                    }
                }
            }
        }

        /// <summary>
        /// Maps the combo position to the stored code and description. Position 0, the placeholder,
        /// gives null for both.
        /// </summary>
        private void CboJenisEvent_ValueChanged(object sender, EventArgs e)
        {
            App.jenisevent = this.cboJenisEvent.SelectedIndex.ToString();

            App.jenisevent_scode = Jenis_Event_Scode[cboJenisEvent.SelectedIndex];
            App.jenisevent_sdesc = Jenis_Event_Desc[cboJenisEvent.SelectedIndex];
        }

        /// <summary>
        /// Copies the App fields back into the controls and reloads the speaker list. Empty App
        /// dates are first filled from the pickers, so the date restore below always has text to
        /// parse.
        /// </summary>
        public void RefreshPage()
        {
            if (App.sampaitanggalevent == "")
            {
                if ((int)Build.VERSION.SdkInt > 24)
                {
                    App.sampaitanggalevent = this.txtTanggalTo.Date.ToString("MM/dd/yyyy");
                }
                else
                {
                    App.sampaitanggalevent = this.txtTanggalTo.Date.ToString();
                }
            }

            if (App.daritanggalevent == "")
            {
                if ((int)Build.VERSION.SdkInt > 24)
                {
                    App.daritanggalevent = this.txtTanggalFrom.Date.ToString("MM/dd/yyyy");
                }
                else
                {
                    App.daritanggalevent = this.txtTanggalFrom.Date.ToString();
                }
            }

            // Shows the stored PIC instead of the current user that the constructor put there.
            txtPICEvent.Text = App.piceventkode + " - " + App.piceventname;

            txtDeskripsiAcara.Text = App.deskacaraevent;
            // makspesertaevent is already a string here; ToString returns the same text.
            txtJmlMaksPeserta.Text = App.makspesertaevent.ToString();
            txtLokasiEvent.Text = App.lokasievent;
            txtNamaEvent.Text = App.namaevent;

            DateTime tanggal;
            if (!string.IsNullOrEmpty(App.daritanggalevent))
            {
                // Above API 24 the stored string is read with its fixed month-first pattern;
                // otherwise, or for the culture text an edit page leaves, Convert.ToDateTime reads
                // it using the current culture.
                if ((int)Build.VERSION.SdkInt > 24 && DateTime.TryParseExact(App.daritanggalevent, "MM/dd/yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out tanggal))
                    txtTanggalFrom.Date = tanggal;
                else
                    txtTanggalFrom.Date = Convert.ToDateTime(App.daritanggalevent);
            }

            // The end date is read back by the same rule as the start date above.
            if (!string.IsNullOrEmpty(App.sampaitanggalevent))
            {
                if ((int)Build.VERSION.SdkInt > 24 && DateTime.TryParseExact(App.sampaitanggalevent, "MM/dd/yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out tanggal))
                    txtTanggalTo.Date = tanggal;
                else
                    txtTanggalTo.Date = Convert.ToDateTime(App.sampaitanggalevent);
            }

            txtTempatEvent.Text = App.tempatevent;

            // The stored text comes from TimeSpan.ToString in the time handlers, such as
            // "08:00:00", which TimeSpan.Parse reads back.
            if (!string.IsNullOrEmpty(App.darijamevent))
            {
                txtWaktuFrom.Time = TimeSpan.Parse(App.darijamevent);
            }

            if (!string.IsNullOrEmpty(App.sampaijamevent))
            {
                txtWaktuTo.Time = TimeSpan.Parse(App.sampaijamevent);
            }

            // Reads the speakers through a separate Database object, not App.CARDatabase used by
            // the row buttons and submit.
            var db = new Database();

            // Projects each stored row into the view type so the cells can bind to its caption
            // properties; ID is copied for the Edit and Hapus lookups.
            List<ViewDataPembicaraEventBaru> datadpembicara = db.Connection.Table<DataPembicaraEventBaru>().Where(p => p.IDEVENT == App.ideventtemp).Select(p => new ViewDataPembicaraEventBaru { JENISPEMBICARA = p.JENISPEMBICARA, KODEAGENPEMBICARA = p.KODEAGENPEMBICARA, NAMAPEMBICARA = p.NAMAPEMBICARA, ID = p.ID, IDEVENT = p.IDEVENT }).ToList();

            lstPembicara.ItemTemplate = new DataTemplate(typeof(PembicaraViewCell));
            lstPembicara.HasUnevenRows = true;
            lstPembicara.IsPullToRefreshEnabled = true;

            lstPembicara.ItemsSource = datadpembicara;

            // Stops the pull-to-refresh indicator in case it is showing.
            lstPembicara.EndRefresh();
        }

        /// <summary>
        /// PropertyChanged fires for any property of the picker, not only Time, so the field is
        /// rewritten often; the text is "hh:mm:ss".
        /// </summary>
        private void TxtWaktuTo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            App.sampaijamevent = this.txtWaktuTo.Time.ToString();
        }

        /// <summary>
        /// Same as the end time: stores the start time as "hh:mm:ss" text on any property change.
        /// </summary>
        private void TxtWaktuFrom_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            App.darijamevent = this.txtWaktuFrom.Time.ToString();
        }

        private void TxtTempatEvent_TextChanged(object sender, EventArgs e)
        {
            App.tempatevent = this.txtTempatEvent.Text;
        }

        /// <summary>
        /// Uses the same API-level rule as submit: "MM/dd/yyyy" above API 24, the default DateTime
        /// text otherwise.
        /// </summary>
        private void TxtTanggalTo_DateChanged(object sender, EventArgs e)
        {
            if ((int)Build.VERSION.SdkInt > 24)
                App.sampaitanggalevent = this.txtTanggalTo.Date.ToString("MM/dd/yyyy");
            else
                App.sampaitanggalevent = this.txtTanggalTo.Date.ToString();
        }

        /// <summary>
        /// Stores the start date by the same rule as the end date.
        /// </summary>
        private void TxtTanggalFrom_DateChanged(object sender, EventArgs e)
        {
            if ((int)Build.VERSION.SdkInt > 24)
                App.daritanggalevent = this.txtTanggalFrom.Date.ToString("MM/dd/yyyy");
            else
                App.daritanggalevent = this.txtTanggalFrom.Date.ToString();
        }

        private void TxtNamaEvent_TextChanged(object sender, EventArgs e)
        {
            App.namaevent = this.txtNamaEvent.Text;
        }

        private void TxtLokasiEvent_TextChanged(object sender, EventArgs e)
        {
            App.lokasievent = this.txtLokasiEvent.Text;
        }

        /// <summary>
        /// Empty text is not stored, so clearing the field keeps the last value. Erasing "25"
        /// stores "2", then the empty text is skipped and "2" remains.
        /// </summary>
        private void TxtJmlMaksPeserta_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtJmlMaksPeserta.Text))
            {
                App.makspesertaevent = this.txtJmlMaksPeserta.Text;
            }
        }

        private void TxtDeskripsiAcara_TextChanged(object sender, EventArgs e)
        {
            App.deskacaraevent = this.txtDeskripsiAcara.Text;
        }

        /// <summary>
        /// Opens PembicaraEvent in mode 0 with a blank speaker already linked to the current event
        /// id.
        /// </summary>
        private async void BtnTambahPembicara_Clicked(object sender, EventArgs e)
        {
            PembicaraEvent pembicaraEvent = new PembicaraEvent(0, App.ideventtemp, App.index_pembicara);

            pembicaraEvent.Title = "Tambah Pembicara Event";
            pembicaraEvent.BindingContext = new DataPembicaraEventBaru { IDEVENT = App.ideventtemp, JENISPEMBICARA = "", KODEAGENPEMBICARA = "", NAMAPEMBICARA = "" };

            await App.PageHome.Navigation.PushModalAsync(new NavigationPage(pembicaraEvent));
        }

        /// <summary>
        /// Loads the event types from the master data service and adds them to the combo from key 1
        /// on. It also fills the parallel arrays and selects the type saved in
        /// App.jenisevent_scode, if there is one.
        /// </summary>
        public async void cariJenisEvent()
        {
            // Shows a wait dialog for the duration of the request; it is hidden at the end of the
            // method.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            int index_pilihan = 0;

            HttpRequest httpRequest = new HttpRequest();
            // Sends a GET to getmaster with the query text "kode=JENISEVENT&Token=" followed by
            // the user's token.
            var jeniseventResult = await httpRequest.RequestJSONObject(RESTServices.User, METHOD.GET, "getmaster", string.Format("kode={0}&Token={1}", "JENISEVENT", App.CurrentUser.TOKEN), typeof(List<Models.MasterListPLResult>));

            var jeniseventList = jeniseventResult as List<Models.MasterListPLResult>;


            if (jeniseventList != null)
            {
                if (jeniseventList.Count > 0)
                {
                    foreach (var item in jeniseventList)
                    {
                        var result = item;

                        cboJenisEvent.ItemSource.Add(key, result.SDESC);

                        // kunci matches key here, so the array slot is the same as the combo key
                        // just added.
                        Jenis_Event_Scode[kunci] = item.SCODE;
                        Jenis_Event_Desc[kunci] = item.SDESC;

                        // Only searched when a type was chosen before. With types A, B and C and
                        // B's code saved, B sits at slot 2 and index_pilihan becomes 2.
                        if (App.jenisevent!="")
                        {
                            if (item.SCODE == App.jenisevent_scode)
                            {
                                index_pilihan = kunci;
                            }
                        }

                        kunci++;
                        key++;
                    }
                }
            }

            // If no loaded code matches, index_pilihan stays 0 and the placeholder is selected.
            if (App.jenisevent != "")
            {
                cboJenisEvent.SelectedIndex = index_pilihan;
            }

            // Reached after both a filled list and an empty or failed one, so the wait dialog
            // closes in those cases too.
            App.PageHome.HideDialog();
        }
    }
}
