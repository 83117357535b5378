/*
 * Runs a customer care request form: the user picks a category and a request type, enters email,
 * phone and a description, and submits. The constructor fills the request-type picker and starts
 * cariKategori, which loads categories into cboKategori and into parallel arrays indexed by picker
 * position, and prefills the contact fields. BtnSubmit_Clicked validates the input, fetches
 * profile, SPAJ data and a ticket number, then posts JSON with or without attachment bytes taken
 * from static App fields. A successful post is saved as a local TableKomplain row. The state field
 * set at construction picks the preselections and where the page goes after a successful submit.
 */
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormCSNew : ContentPage
    {
        public int subkunci;
        /// <summary>
        /// Mode passed to the constructor. 1 preselects request type 1 and the category whose cmsId
        /// is "20", and opens a new modal page after a successful submit. Any other value starts
        /// both pickers on the placeholder and pops back to the previous page.
        /// </summary>
        public int state;

        /// <summary>
        /// Adjust Layout Status Bar
        /// Penambahan jika android 15 jadi harus padding 24;s
        /// </summary>
        protected override void OnAppearing()
        {
            // Pads the top of the page for the status bar, but only on Android with a major OS
            // version of 15 or higher.
            base.OnAppearing();
            if (Device.RuntimePlatform == "Android" &&
            Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                // When no IStatusBarService is registered, the null-conditional call yields null
                // and the height falls back to 24.
                int statusBarHeight =
                DependencyService.Get<LorveBex.Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;

                // Once the top padding is 10 or more, it is left alone, so later appearances of
                // the page do not reset it.
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }




        /// <summary>
        /// key is the picker key for the next category and kunci is the array slot for it. Both
        /// start at 1 and rise together, so picker key N and array index N describe the same
        /// category, and index 0 stays the placeholder.
        /// </summary>
        public int key = 1;
        public int kunci = 1;
        /// <summary>
        /// Parallel arrays filled by cariKategori and read at cboKategori.SelectedIndex during
        /// submit. Slot 0 is never filled, so the 50-slot arrays hold at most 49 categories.
        /// </summary>
        public string[] nama_kategori = new string[100];
        public string[] cms_id = new string[50];
        public string[] site = new string[50];
        public string[] listname = new string[50];
        /// <summary>
        /// Name from the categories reply. It is sent as both insured and policyholder and stored
        /// in the local record.
        /// </summary>
        public string nama = "";

        /// <summary>
        /// Builds the page without a navigation bar and with a custom back tap that pops the modal.
        /// </summary>
        public FormCSNew(int status)
        {
            this.InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;

            //back
            var tapGestureRecognizer14 = new TapGestureRecognizer();
            tapGestureRecognizer14.Tapped += (s, e) => {
                // The pop is not awaited, so the tap handler returns at once.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizer14);



            state = status;
            // Key 0 is the placeholder entry. The submit checks treat SelectedIndex 0 as nothing
            // chosen.
            cboKategori.ItemSource.Add(0, "Pilih : ");
        
           

            // The call is not awaited, so the constructor finishes while categories load.
            // cariKategori itself sets cboKategori.SelectedIndex once the reply arrives.
            cariKategori();


            // The keys 1 to 3 are the request types. state 1 preselects key 1.
            cboRequestType.ItemSource.Add(0, "Pilih : ");
            cboRequestType.ItemSource.Add(1, "Keluhan");
            cboRequestType.ItemSource.Add(2, "Pertanyaan");
            cboRequestType.ItemSource.Add(3, "Saran");
            if (state == 1)
            {
                cboRequestType.SelectedIndex = 1;
            }
            else
            {
                cboRequestType.SelectedIndex = 0;
            }
            btnSubmit.Clicked += BtnSubmit_Clicked;
            btnSubmit.FontSize = App.RatioTextSize;
            
        }

        /// <summary>
        /// Shows the wait dialog, then loads categories with the current user's token. Each
        /// category becomes a picker entry and fills one slot in each parallel array. The reply
        /// also prefills email, phone and nama. Status "1" is the normal reply, and status "2"
        /// hands off to IsServiceStop. Any other status, or a null reply, leaves the fields empty.
        /// In every case the category selection is set and the dialog is hidden afterwards.
        /// </summary>
        public async void cariKategori()
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            int index_pilihan = 0;
            HttpRequest MyApi = new HttpRequest();
            // String.Format uses only the first array element, so the query is just the token.
            CSBindingNew obj1 = await MyApi.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "LOVCategories", String.Format("Token={0}", new object[] { App.CurrentUser.TOKEN, "" }), typeof(CSBindingNew)) as CSBindingNew;
            if (obj1 != null)
            {
                if (obj1.Status == "1")
                {
                    if (obj1.ListKategori.Count > 0)
                    {
                        foreach (DataKategorinew item in obj1.ListKategori)
                        {
                            cboKategori.ItemSource.Add(key, item.NamaKategori);
                            // In mode 1 the last category whose cmsId is "20" wins. With
                            // categories at keys 1 to 3 and "20" at key 2, index_pilihan ends at
                            // 2. If none matches, it stays 0, the placeholder.
                            if (state == 1)
                            {
                                if(item.cmsId == "20")
                                {
                                    index_pilihan = kunci;
                                }
                            }
                            else
                            {
                                index_pilihan = 0;
                            }
                            // The slot is written at kunci before kunci and key increase, which
                            // keeps the arrays aligned with the picker key just added.
                            nama_kategori[kunci] = item.NamaKategori;
                            cms_id[kunci] = item.cmsId;
                            site[kunci] = item.Site;
                            listname[kunci] = item.ListName;
                            kunci++;
                            key++;
                        }
                    }

                    txtEmail.Text = obj1.Email;
                    // Only the first number from a semicolon-separated list is shown: "0812; 0813"
                    // gives "0812".
                    string[] tmp = obj1.Hp.Split(';');
                    txtHP.Text = tmp[0].Trim();
                    nama = obj1.Nama;

                }
                else if (obj1.Status == "2")
                {
                    // App.Page is pointed at this page and the user is cleared before the sign-out
                    // flow in IsServiceStop runs.
                    App.Page = this;
                    App.CurrentUser = null;
                    this.IsServiceStop();
                }

            }
            if (state == 1)
            {
                cboKategori.SelectedIndex = index_pilihan;
            }
            else
            {
                cboKategori.SelectedIndex = 0;
            }

            
            //hide dialog
          
            App.PageHome.HideDialog();
        }


        /// <summary>
        /// Reloads the images shown by the two attachment uploader controls.
        /// </summary>
        public void RefreshPage()
        {
            this.UploaderLampiran1.LoadImage();
            this.UploaderLampiran2.LoadImage();
        }

        /// <summary>
        /// Submits the form. First it runs validation. If that passes, it gathers profile and SPAJ
        /// data and a ticket number, builds one of two JSON payloads and posts it. On success it
        /// saves a local record and navigates. The wait dialog shown here is hidden on every path
        /// that returns: the early ticket and network-error returns, and the final line.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {

            //show dialog loader
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");


             // "/" is the no-attachment marker used in both the payload and the local record.
             // lampiran1 and lampiran2 never change from it in this method.
             string lampiran1 = "/";
            string lampiran1_url = "/";
            string lampiran2 = "/";
            string lampiran2_url = "/";

        
            // ret stays 1 only if every check below passes. Because the checks form one else-if
            // chain, only the first failing check shows its alert.
            int ret = 1;

            // Checks run in this order: category, request type, email, phone, description. A value
            // of only spaces counts as empty, like null or "".
            if (cboKategori.SelectedIndex == 0)
            {
                ret = 0;
                await DisplayAlert("Customer Care", "Silahkan pilih kategori", "Ok");
            }
            else if(cboKategori.SelectedText.Trim() == "")
            {
                ret = 0;
                await DisplayAlert("Customer Care", "Silahkan pilih kategori", "Ok");
            }
            else if (String.IsNullOrEmpty(cboKategori.SelectedText))
            {
                ret = 0;
                await DisplayAlert("Customer Care", "Silahkan pilih kategori", "Ok");
            }
            else if (cboRequestType.SelectedIndex == 0)
            {
                ret = 0;
                await DisplayAlert("Customer Care", "Silahkan pilih Request Type", "Ok");
            }
            else if (cboRequestType.SelectedText.Trim() == "")
            {
                ret = 0;
                await DisplayAlert("Customer Care", "Silahkan pilih Request Type", "Ok");
            }
            else if (String.IsNullOrEmpty(cboRequestType.SelectedText))
            {
                ret = 0;
                await DisplayAlert("Customer Care", "Silahkan pilih Request Type", "Ok");
            }
            else if (String.IsNullOrEmpty(txtEmail.Text))
            {
                ret = 0;
                await DisplayAlert("Customer Care", "Email tidak boleh kosong", "Ok");
            }
            else if (txtEmail.Text.Trim() == "")
            {
                ret = 0;
                await DisplayAlert("Customer Care", "Email tidak boleh kosong", "Ok");
            }
           
            else if (String.IsNullOrEmpty(txtHP.Text))
            {
                ret = 0;
                await DisplayAlert("Customer Care", "No HP tidak boleh kosong", "Ok");
            }
            else if (txtHP.Text.Trim() == "")
            {
                ret = 0;
                await DisplayAlert("Customer Care", "No HP tidak boleh kosong", "Ok");
            }
      
            else if (String.IsNullOrEmpty(txtDeskripsi.Text))
            {
                ret = 0;
                await DisplayAlert("Customer Care", "Deskripsi tidak boleh kosong", "Ok");
            }
            else if (txtDeskripsi.Text.Trim() == "")
            {
                ret = 0;
                await DisplayAlert("Customer Care", "Deskripsi tidak boleh kosong", "Ok");
            }
        

            if (ret == 1)
            {

                // Attachment URLs come from the static App fields, with null or "" turned into
                // "/".
                lampiran1_url = App.CurrentLampiran1;
                lampiran2_url = App.CurrentLampiran2;

                if ((lampiran1_url == null) || (lampiran1_url == ""))
                {
                    lampiran1_url = "/";
                }

                if ((lampiran2_url == null) || (lampiran2_url == ""))
                {
                    lampiran2_url = "/";
                }


                // alamat and dob stay empty strings when the profile lookup returns null.
                string alamat = "";
                string dob = "";
                HttpRequest ss = new HttpRequest();
                ProfileBinding obj = await ss.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "profile", String.Format("Token={0}", new object[] { App.CurrentUser.TOKEN, "" }), typeof(ProfileBinding)) as ProfileBinding;
                if (obj != null)
                {
                        alamat = obj.ALAMAT;
                        // The birth date is sent as yyyy-MM-dd, for example 1990-05-17.
                        dob = obj.TANGGALLAHIR.ToString("yyyy-MM-dd");
                }



                string uang_pertanggungan = "";
                string premi = "";
                string no_spaj = "";
                string city = "";
                string jenis_pertanggungan = "";
                string zip_code = "";

                HttpRequest sss = new HttpRequest();
                // SPAJ data is looked up by the user's id rather than by token.
                dataspaj obj2 = await sss.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "DataTrxSpaj", String.Format("idmember={0}", new object[] { App.CurrentUser.USERID, "" }), typeof(dataspaj)) as dataspaj;
                if (obj2 != null)
                {
                    zip_code = obj2.zip_code;
                    jenis_pertanggungan = obj2.jenis_pertanggungan;
                    city = obj2.city;
                    no_spaj = obj2.no_spaj;
                    // Drops the last five characters of the decimal's text, so a value whose text
                    // is "350000.00000" becomes "350000". A null amount gives "".
                    premi = obj2.premi.HasValue ? obj2.premi.ToString().Substring(0, obj2.premi.ToString().Length - 5) : "";
                    uang_pertanggungan = obj2.uang_pertanggungan.HasValue ? obj2.uang_pertanggungan.ToString().Substring(0, obj2.uang_pertanggungan.ToString().Length - 5) : "";

                }
                else
                {
                    // These fixed values are sent whenever the SPAJ lookup returns null.
                    zip_code = "12345";
                    jenis_pertanggungan = "jenispertanggungan";
                    city = "kota";
                    no_spaj = "SP0001";
                    premi = "350000";
                    uang_pertanggungan = "42000000";
                }


                string no_tiket = "";
                string no_tiket_lengkap = "";
                HttpRequest ssss = new HttpRequest();
                // The ticket number is requested for the current year. The as-cast yields null if
                // the reply is not a string, and that null is handled just below.
                no_tiket = await ssss.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "NoTiket", String.Format("thn={0}", new object[] { DateTime.Now.Year, "" }), typeof(string)) as string;
                no_tiket_lengkap = no_tiket;
                // Only the last two characters of the ticket number go out as queuenumber;
                // "T000123" gives "23". The full number is kept in no_tiket_lengkap for the
                // payload, the local record and the confirmation text. A missing reply or one
                // shorter than two characters stops the submit with an error message.
                if (no_tiket == null || no_tiket.Length < 2)
                {
                    await DisplayAlert("Customer Care", cboRequestType.SelectedText + " anda belum terproses, ada kesalahan teknis, silahkan ulangi kembali beberapa saat lagi.", "Ok");
                    App.PageHome.HideDialog();
                    return;
                }
                no_tiket = no_tiket.Substring(no_tiket.Length - 2, 2);




                // httpclient web api
                MessagingCenter.Send<Object>(this, "handlerssl");
                // MessagingCenter delivers messages synchronously, so any subscriber to the
                // message sent above runs before App.hdl is read here for the client.
                var url = ApplicationSettings.APIURL;
                var client = new HttpClient(App.hdl);
                client.BaseAddress = new Uri(url);
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                // httpclient web api end


                string filename1 = "";
                string filename2 = "";
                string filetype1 = "";
                string filetype2 = "";

                // File names come from the static App fields. The file type is the last three
                // characters of the name, so "scan.pdf" gives "pdf". No name gives an empty name
                // and type.
                if (String.IsNullOrEmpty(App.CurrenttNameByteDocCsLampiran))
                {
                    filename1 = "";
                    filetype1 = "";
                }
                else
                {
                    filename1 = App.CurrenttNameByteDocCsLampiran;
                    filetype1 = App.CurrenttNameByteDocCsLampiran.Substring(App.CurrenttNameByteDocCsLampiran.Length - 3, 3);
                }
                if (String.IsNullOrEmpty(App.CurrenttNameByteDocCs2Lampiran))
                {
                    filename2 = "";
                    filetype2 = "";
                }
                else
                {
                    filename2 = App.CurrenttNameByteDocCs2Lampiran;
                    filetype2 = App.CurrenttNameByteDocCs2Lampiran.Substring(App.CurrenttNameByteDocCs2Lampiran.Length - 3, 3);
                }


                string jsonString = "";
                string lmp1 = "/";
                string lmp1url = "/";
                string lmp2 = "/";
                string lmp2url = "/";

                // Whether the first attachment has bytes decides three things: the payload type
                // here, the endpoint, and the reply type parsed later. The same test is repeated
                // for each, so all three must stay in step.
                if (App.CurrentByteDocCsLampiran != null && App.CurrentByteDocCsLampiran.Length != 0)
                {
                    // lmp1url and lmp2url go through the same null-to-"/" rule as lampiran1_url
                    // and lampiran2_url above. lmp1 and lmp2 stay "/".
                    lmp1url = App.CurrentLampiran1;
                    lmp2url = App.CurrentLampiran2;

                    if ((lmp1url == null) || (lmp1url == ""))
                    {
                        lmp1url = "/";
                    }

                    if ((lmp2url == null) || (lmp2url == ""))
                    {
                        lmp2url = "/";
                    }

                    // Json.NET writes the byte arrays as base64 strings. NullValueHandling.Ignore
                    // leaves out null properties, such as fileupload2 when only one file is
                    // attached. The int filesize fields are never null, so they are always
                    // written.
                    jsonString = JsonConvert.SerializeObject(new uploadcs()
                    {
                        agentname = App.CurrentUser.NAMA_AGEN,
                        alamat = alamat,
                        alamat2 = "al",
                        category = cboKategori.SelectedText,
                        clientname = App.CurrentUser.NAMA_AGEN,
                        detailrequirement = txtDeskripsi.Text,
                        detailsolution = "ds",
                        dob = dob,
                        email = txtEmail.Text,
                        fileupload1 = App.CurrentByteDocCsLampiran,
                        fileupload2 = App.CurrentByteDocCs2Lampiran,
                        insured = nama,
                        kodeagen = App.CurrentUser.KODE_AGEN,
                        memberid = App.CurrentUser.USERID,
                        nombr = App.CurrentUser.USERID,
                        nopolicy = App.CurrentUser.NOPOLIS,
                        nospaj = no_spaj,
                        uangpertanggungan = uang_pertanggungan,
                        premi = premi,
                        city = city,
                        jenis_pertanggungan = jenis_pertanggungan,
                        notes = "no",
                        phonenumber = txtHP.Text,
                        policyholder = nama,
                        policystatus = "LAPSE",
                        queuenumber = no_tiket,
                        requesttype = cboRequestType.SelectedText,
                        title = cboKategori.SelectedText,
                        zipcode = zip_code,
                        filename1 = filename1,
                        filename2 = filename2,
                        filesize1 = App.CurrentLengthByteDocCsLampiran,
                        filesize2 = App.CurrentLengthByteDocCs2Lampiran,
                        filetype1 = filetype1,
                        filetype2 = filetype2,
                        notiketlengkap = no_tiket_lengkap,
                        lampiran1 = lmp1,
                        lampiran1_url = lmp1url,
                        lampiran2 = lmp2,
                        lampiran2_url = lmp2url,
                        listname = listname[cboKategori.SelectedIndex]

                    }, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                }
                else
                {
                    // Same fields as the attachment payload, minus every file and lampiran field.
                    jsonString = JsonConvert.SerializeObject(new uploadcsnoatt()
                    {
                        agentname = App.CurrentUser.NAMA_AGEN,
                        alamat = alamat,
                        alamat2 = "al",
                        category = cboKategori.SelectedText,
                        clientname = App.CurrentUser.NAMA_AGEN,
                        detailrequirement = txtDeskripsi.Text,
                        detailsolution = "ds",
                        dob = dob,
                        email = txtEmail.Text,
                        insured = nama,
                        kodeagen = App.CurrentUser.KODE_AGEN,
                        memberid = App.CurrentUser.USERID,
                        nombr = App.CurrentUser.USERID,
                        nopolicy = App.CurrentUser.NOPOLIS,
                        nospaj = no_spaj,
                        uangpertanggungan = uang_pertanggungan,
                        premi = premi,
                        city = city,
                        jenis_pertanggungan = jenis_pertanggungan,
                        notes = "no",
                        phonenumber = txtHP.Text,
                        policyholder = nama,
                        policystatus = "LAPSE",
                        queuenumber = no_tiket,
                        requesttype = cboRequestType.SelectedText,
                        title = cboKategori.SelectedText,
                        zipcode = zip_code,
                        notiketlengkap = no_tiket_lengkap,
                        listname = listname[cboKategori.SelectedIndex]
                    }, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                }
                


                HttpResponseMessage response;

                // A thrown exception during the post, such as a network failure, shows the failure
                // alert, hides the dialog and ends the submit. A non-success status code is
                // handled by the else branch further down instead.
                try
                {
                    if (App.CurrentByteDocCsLampiran != null && App.CurrentByteDocCsLampiran.Length != 0)
                    {
                        response = await client.PostAsync("user/KomplainKeWellarioNew", new StringContent(jsonString, Encoding.UTF8, "application/json"));
                    }
                    else
                    {
                        response = await client.PostAsync("user/KomplainKeWellarioNewNoAtt", new StringContent(jsonString, Encoding.UTF8, "application/json"));
                    }
                }
                catch (Exception)
                {
                    await DisplayAlert("Customer Care", cboRequestType.SelectedText + " anda belum terproses, ada kesalahan teknis, silahkan ulangi kembali beberapa saat lagi.", "Ok");
                    App.PageHome.HideDialog();
                    return;
                }
                



                // Only a success status leads to saving the local record and navigating.
                if (response.IsSuccessStatusCode)
                {
                    string data_api = await response.Content.ReadAsStringAsync();

                    string val;
                    if (App.CurrentByteDocCsLampiran != null && App.CurrentByteDocCsLampiran.Length != 0)
                    {
                        // A parse failure of the attachment reply shows the exception message, but
                        // execution continues to save the local record. The no-attachment reply is
                        // parsed without a catch.
                        try
                        {
                            val = JsonConvert.DeserializeObject<ModelReplyNewPortalAttachmentCSNew>(data_api).data.tableid;
                        }
                        catch (Exception ex)
                        {
                            await DisplayAlert("Customer Care", ex.Message, "Ok");
                        }

                    }
                    else
                    {
                        val = JsonConvert.DeserializeObject<ModelReplyNewPortalCS>(data_api).data.id;
                    }





                    // The local copy stores display-ready text, with a label prefix on most fields
                    // and the date as dd/MM/yyyy. KATEGORI holds the category's site from the
                    // parallel array, and SUB_KATEGORI holds the category name.
                    TableKomplain ss5 = new TableKomplain
                    {
                        TANGGAL = "Tanggal : " + DateTime.Now.ToString("dd/MM/yyyy"),
                        USER_ID = App.CurrentUser.USERID,
                        NO_TIKET = "No Tiket : " + no_tiket_lengkap,
                        EMAIL = txtEmail.Text,
                        NAMA = nama,
                        NO_HP = txtHP.Text,
                        KATEGORI = "Site : " + site[cboKategori.SelectedIndex],
                        SUB_KATEGORI = "Kategori : " + cboKategori.SelectedText,
                        DESKRIPSI = "Deskripsi : " + txtDeskripsi.Text,
                        JAWABAN = "Solusi : ",                       
                        LAMPIRAN1 = lampiran1,
                        LAMPIRAN1_URL = lampiran1_url,
                        LAMPIRAN2 = lampiran2,
                        LAMPIRAN2_URL = lampiran2_url,
                        STATUS = "Status Tiket : Open",
                        ID_CMS = "",
                        SUBJECT = "Subject : " + cboKategori.SelectedText,
                        REQUEST_TYPE = "Request Type : " + cboRequestType.SelectedText
                    };
                    var connection = new Database();
                    connection.Connection.Insert(ss5);
                    // The attachment URLs are cleared after the record is saved, so the next form
                    // starts without them.
                    App.CurrentLampiran1 = "";
                    App.CurrentLampiran2 = "";

                    // The confirmation shows the full ticket number, not the two-character
                    // queuenumber.
                    await DisplayAlert("Customer Care", "Terimakasih, " + cboRequestType.SelectedText + " anda sedang di proses. Nomor tiket anda adalah " + no_tiket_lengkap, "Ok");


                    if (state == 1)
                    {
                        // In mode 1 a new modal navigation stack is pushed from the home page
                        // instead of closing this page.
                        NavigationPage g = new NavigationPage(new FormCarouselEPolis());
                        g.Title = "EPolis";
                        g.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(g);
                    }
                    else
                    {
                        ((FormAwalCS)App.Page).RefreshListView();
                        await Navigation.PopModalAsync();
                    }
                }
                else
                {
                    // Shown for a non-success status. The dialog is then hidden by the last line
                    // of the method.
                    await DisplayAlert("Customer Care", cboRequestType.SelectedText + " anda belum terproses, ada kesalahan teknis, silahkan ulangi kembali beberapa saat lagi.", "Ok");
                }

            }

            //hide dialog
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Handles a reply saying the account is in use on another device. If
        /// App.SERVICE_IS_RUNNING is true, it only shows the log-out alert and returns. Otherwise
        /// it clears local user data and resets the navigation stack to a new LogIn page. The
        /// alerts are not awaited, so cleanup runs while the message is on screen.
        /// </summary>
        public void IsServiceStop()
        {
            if (App.SERVICE_IS_RUNNING)
            {
                this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                return;
            }
            else
            {
                this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
            }
            // Local tables are cleared, and user.json is overwritten with a user whose TOKEN is
            // empty, so the saved session no longer holds a token.
            App.CARDatabase.Connection.DeleteAll<Users>();
            App.CARDatabase.Connection.DeleteAll<TableDaftar>();
            App.CARDatabase.Connection.DeleteAll<TableJaringan>();
            App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
            App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();

            ServiceWellario.SaveFile(new Users()
            {
                TOKEN = ""
            }, "user.json");

            // The in-memory lists are replaced with empty ones to match the cleared tables.
            App.TABLE_STATERKIT = new List<TableStaterKit>();
            App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
            LogIn toPage = new LogIn();

            // Inserting LogIn before the current root and then popping to root makes LogIn the new
            // root, with every other page removed. This is done on the main thread because it
            // changes the navigation stack.
            Device.BeginInvokeOnMainThread(() => {
                Navigation.InsertPageBefore(toPage, Navigation.NavigationStack[0]);
                Navigation.PopToRootAsync();
            });
        }



        /// <summary>
        /// JSON body for the attachment endpoint. Property names are the wire names, and the two
        /// byte arrays carry the file contents.
        /// </summary>
        public class uploadcs
        {
            public byte[] fileupload1 { get; set; }
            public byte[] fileupload2 { get; set; }
            public string filename1 { get; set; }
            public string filename2 { get; set; }
            public int filesize1 { get; set; }
            public int filesize2 { get; set; }
            public string filetype1 { get; set; }
            public string filetype2 { get; set; }
            public string clientname { get; set; }
            public string phonenumber { get; set; }
            public string email { get; set; }
            public string requesttype { get; set; }
            public string category { get; set; }
            public string title { get; set; }
            public string queuenumber { get; set; }
            public string detailrequirement { get; set; }
            public string detailsolution { get; set; }
            public string nombr { get; set; }
            public string notes { get; set; }
            public string nopolicy { get; set; }
            public string policyholder { get; set; }
            public string insured { get; set; }
            public string uangpertanggungan { get; set; }
            public string premi { get; set; }
            public string jenis_pertanggungan { get; set; }
            public string alamat { get; set; }
            public string kodeagen { get; set; }
            public string nospaj { get; set; }
            public string agentname { get; set; }
            public string alamat2 { get; set; }
            public string city { get; set; }
            public string policystatus { get; set; }
            public string memberid { get; set; }
            public string dob { get; set; }
            public string zipcode { get; set; }
            public string notiketlengkap { get; set; }
            public string lampiran1 { get; set; }
            public string lampiran1_url { get; set; }
            public string lampiran2 { get; set; }
            public string lampiran2_url { get; set; }
            public string listname { get; set; }

        }

        /// <summary>
        /// JSON body for the no-attachment endpoint. It has the same text fields as uploadcs
        /// without any file or lampiran fields.
        /// </summary>
        public class uploadcsnoatt
        {
            
            public string clientname { get; set; }
            public string phonenumber { get; set; }
            public string email { get; set; }
            public string requesttype { get; set; }
            public string category { get; set; }
            public string title { get; set; }
            public string queuenumber { get; set; }
            public string detailrequirement { get; set; }
            public string detailsolution { get; set; }
            public string nombr { get; set; }
            public string notes { get; set; }
            public string nopolicy { get; set; }
            public string policyholder { get; set; }
            public string insured { get; set; }
            public string uangpertanggungan { get; set; }
            public string premi { get; set; }
            public string jenis_pertanggungan { get; set; }
            public string alamat { get; set; }
            public string kodeagen { get; set; }
            public string nospaj { get; set; }
            public string agentname { get; set; }
            public string alamat2 { get; set; }
            public string city { get; set; }
            public string policystatus { get; set; }
            public string memberid { get; set; }
            public string dob { get; set; }
            public string zipcode { get; set; }
            public string notiketlengkap { get; set; }
            public string listname { get; set; }
        }

        /// <summary>
        /// Same shape as uploadcs up to zipcode, with the file contents typed as strings instead of
        /// byte arrays.
        /// </summary>
        public class uploadcstest
        {
            public string fileupload1 { get; set; }
            public string fileupload2 { get; set; }
            public string filename1 { get; set; }
            public string filename2 { get; set; }
            public int filesize1 { get; set; }
            public int filesize2 { get; set; }
            public string filetype1 { get; set; }
            public string filetype2 { get; set; }
            public string clientname { get; set; }
            public string phonenumber { get; set; }
            public string email { get; set; }
            public string requesttype { get; set; }
            public string category { get; set; }
            public string title { get; set; }
            public string queuenumber { get; set; }
            public string detailrequirement { get; set; }
            public string detailsolution { get; set; }
            public string nombr { get; set; }
            public string notes { get; set; }
            public string nopolicy { get; set; }
            public string policyholder { get; set; }
            public string insured { get; set; }
            public string alamat { get; set; }
            public string kodeagen { get; set; }
            public string nospaj { get; set; }
            public string agentname { get; set; }
            public string alamat2 { get; set; }
            public string city { get; set; }
            public string policystatus { get; set; }
            public string memberid { get; set; }
            public string dob { get; set; }
            public string zipcode { get; set; }
        }



        /// <summary>
        /// Reply to the no-attachment post. The submit reads data.id from it.
        /// </summary>
        public class ModelReplyNewPortalCS
        {
            public string status { get; set; }
            public string message { get; set; }
            public string code { get; set; }
            public string timestamp { get; set; }
            public string path { get; set; }

            /// <summary>
            /// JsonProperty maps the JSON key "params", a C# keyword, onto paramss.
            /// </summary>
            [JsonProperty("params")]
            public modelParamsCs paramss { get; set; }
            public modelReplyCs data { get; set; }
        }

        public class modelParamsCs
        {
            public string isSuccess { get; set; }
            public modelerror error { get; set; }
            public string isFailure { get; set; }
        }

        public class modelerror
        {
            public string code { get; set; }
            public string description { get; set; }
            public string type { get; set; }

        }

        /// <summary>
        /// Record returned by the no-attachment endpoint. Every field is read as a string
        /// regardless of its JSON type.
        /// </summary>
        public class modelReplyCs
        {
            public string id { get; set; }
            public string tenantid { get; set; }
            public string extraprop { get; set; }
            public string isactive { get; set; }
            public string createdby { get; set; }
            public string createddt { get; set; }
            public string updatedby { get; set; }
            public string updateddt { get; set; }
            public string version { get; set; }
            public string title { get; set; }
            public string detailrequirement { get; set; }
            public string detailsolution { get; set; }
            public string nopolicy { get; set; }
            public string policyholder { get; set; }
            public string insured { get; set; }
            public string source { get; set; }
            public string email { get; set; }
            public string phonenumber { get; set; }
            public string category { get; set; }
            public string receiveddate { get; set; }
            public string registerdate { get; set; }
            public string responsedate { get; set; }
            public string assigndate { get; set; }
            public string completeddate { get; set; }
            public string requesttype { get; set; }
            public string registrationnumber { get; set; }
            public string durationcreate { get; set; }

            public string status { get; set; }
            public string isemailsent { get; set; }
            public string priority { get; set; }
            public string clientname { get; set; }
            public string closeddate { get; set; }
            public string lineofbusines { get; set; }
            public string uangpertanggungan { get; set; }
            public string carapembayaranpremi { get; set; }
            public string premi { get; set; }
            public string lancar { get; set; }
            public string kodecabang { get; set; }
            public string alamat { get; set; }
            public string kodeagen { get; set; }
            public string nospaj { get; set; }
            public string escalationstatus { get; set; }
            public string agentname { get; set; }
            public string alamat2 { get; set; }
            public string zipcode { get; set; }
            public string city { get; set; }
            public string policystatus { get; set; }
            public string memberId { get; set; }
            public string noregupload { get; set; }
            public string isfromupload { get; set; }
            public string dob { get; set; }
            public string uat { get; set; }
            public string rating { get; set; }
            public string reopencomment { get; set; }
            public string isreopen { get; set; }
            public string isautoclose { get; set; }
            public string queuenumber { get; set; }
            public string cophonenumber { get; set; }
            public string submitby { get; set; }
            public string appsource { get; set; }
            public string document { get; set; }
            public string transactiontype { get; set; }
            public string notes { get; set; }
            public string distributionchannel { get; set; }
            public string department { get; set; }
            public string emailtandaterima { get; set; }
            public string isemailttd { get; set; }
            public string etandatterima { get; set; }
            public string notestdterima { get; set; }

            public string deptappowner { get; set; }
            public string fkapp { get; set; }
        }


        /// <summary>
        /// Reply to the attachment post. The submit reads data.tableid from it.
        /// </summary>
        public class ModelReplyNewPortalAttachmentCSNew
        {
            public string status { get; set; }
            public string message { get; set; }
            public string code { get; set; }
            public string timestamp { get; set; }
            public string path { get; set; }

            [JsonProperty("params")]
            public modelParamsAttCsNew paramss { get; set; }
            public modelReplyAttCsNew data { get; set; }
        }

        public class modelParamsAttCsNew
        {
            public string isSuccess { get; set; }
            public modelerrorAttNew error { get; set; }
            public string isFailure { get; set; }
        }

        public class modelerrorAttNew
        {
            public string code { get; set; }
            public string description { get; set; }
            public string type { get; set; }

        }

        /// <summary>
        /// File record returned by the attachment endpoint. tableid is the value the submit reads.
        /// </summary>
        public class modelReplyAttCsNew
        {
            public string id { get; set; }
            public string tenantid { get; set; }
            public string extraprop { get; set; }
            public string isactive { get; set; }
            public string createdby { get; set; }
            public string createddt { get; set; }
            public string updatedby { get; set; }
            public string updateddt { get; set; }
            public string version { get; set; }

            public string tablename { get; set; }
            public string tableid { get; set; }
            public string filetype { get; set; }
            public string filecat { get; set; }
            public string filepath { get; set; }
            public string filename { get; set; }
            public string filenameori { get; set; }
            public string filebinary { get; set; }
            public string filesize { get; set; }
            public string tenant { get; set; }
        }

        /// <summary>
        /// SPAJ lookup result. The nullable amounts let a missing value become an empty string in
        /// the submit.
        /// </summary>
        public class dataspaj
        {
            public Nullable<decimal> uang_pertanggungan { get; set; }
            public Nullable<decimal> premi { get; set; }
            public string no_spaj { get; set; }
            public string city { get; set; }
            public string jenis_pertanggungan { get; set; }
            public string zip_code { get; set; }
        }
    }
}
