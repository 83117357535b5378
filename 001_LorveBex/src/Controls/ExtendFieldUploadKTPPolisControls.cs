/*
 * Provides an image-upload field with a placeholder label, a silver 150-unit preview box, gallery
 * and camera buttons, an optional custom button, a hint label and a hidden url entry. A picked or
 * captured photo is read into bytes and sent to the User "Upload" service twice, first tagged
 * Thumbnail and then Full, with a retry prompt after each failure. The returned path drives the
 * hidden url entry, whose TextChanged handler (like LoadImage) falls back to the draft
 * registration record when empty and downloads the thumbnail preview. FieldBinding sets both the
 * TextBinary binding path and the upload attribute.
 */
using LorveBex.Models;
using LorveBex.Utils;
using EAF.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Controls
{
    public class ExtendFieldUploadKTPPolisControls : StackLayout
    {

        /// <summary>
        /// Two-way bindable mirror of TextBinary with default "". The callback runs on
        /// propertyChanging, so the new value is written into the hidden txtData entry before the
        /// bindable store updates, and the TextBinary getter reads txtData rather than this
        /// property.
        /// </summary>
        public static readonly BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadKTPPolisControls, String>(p => p.TextBinary, "", propertyChanging: (bindable, oldvalue, newvalue) =>
        {
            var control = (ExtendFieldUploadKTPPolisControls)bindable;
            control.TextBinary = newvalue;
        }, defaultBindingMode: BindingMode.TwoWay);

        private bool autoLock;
        public bool AutoLock
        {
            get
            {
                return autoLock;
            }
            set
            {
                autoLock = value;
            }
        }


        /// <summary>
        /// Holds the most recently read photo stream; it is rewound to 0 and fully read into a byte
        /// array just before each upload.
        /// </summary>
        private System.IO.Stream Binary
        {
            get;
            set;
        }
        /// <summary>
        /// Backed by the hidden txtData entry rather than a field, so reading it returns whatever
        /// the bindable callback or a direct set last wrote there.
        /// </summary>
        public string TextBinary
        {
            get
            {
                return txtData.Text;
            }
            set
            {
                txtData.Text = value;
                string datavalue = txtData.Text;
            }
        }

        public double WidthImage
        {
            get;
            set;
        }

        public double HeightImage
        {
            get;
            set;
        }




        private string fieldBinding = "";
        /// <summary>
        /// Write-only. Stores the path and binds TextBinaryProperty to it on the current
        /// BindingContext; the same string is sent as the Attribute entry and the path argument of
        /// every upload, with "" replaced by "/" at the first upload attempt.
        /// </summary>
        public string FieldBinding
        {
            set
            {
                fieldBinding = value;
                this.SetBinding(TextBinaryProperty, value);
            }
        }
        /// <summary>
        /// Write-only; hands the binding path to the hidden url entry, whose text changes start the
        /// preview download.
        /// </summary>
        public string FieldBindingUrl
        {
            set
            {

                txtFileUrl.FieldBinding = value;
            }
        }


        public String PlaceHolder
        {
            get
            {
                return lblPlaceHolder.Text;
            }
            set
            {
                lblPlaceHolder.Text = value;
            }
        }

        public String Hint
        {
            get
            {
                return lblHint.Text;
            }
            set
            {
                // Empty or whitespace-only text is still stored but keeps the label hidden; any
                // other text shows it.
                lblHint.IsVisible = false;
                if (value.Trim() != "")
                {
                    lblHint.IsVisible = true;
                }
                lblHint.Text = value;
            }
        }

        private Button CustomButton;
        public event EventHandler CustomButtonClick;
        /// <summary>
        /// Captured when the control is constructed, so a MainPage set later is not seen here; only
        /// the camera's no-camera alert uses it, while other prompts go through App.PageHome.
        /// </summary>
        private Page page = Application.Current.MainPage;

        private ExtendLabel lblPlaceHolder;
        private ExtendLabel lblHint;
        private Entry txtData;
        private Image imgView;
        private EntryFieldTextEdit txtFileUrl;
        private StackLayout layoutImg;
        private Button btnGallery;
        private Button btnCamera;
        /// <summary>
        /// Downloads url into a MemoryStream, or returns null when the first GET answers anything
        /// but 200. The url is requested twice: GetAsync for the status, then GetByteArrayAsync for
        /// the body.
        /// </summary>
        private async Task<System.IO.Stream> GetStreamFromUrl(string url)
        {
            System.IO.Stream imageData = null;
         
            // Only the first five characters choose the branch, so a url shorter than five
            // characters throws at Substring; both callers catch that exception.
            if (url.Substring(0, 5) == "https")
            {

                // Https urls first broadcast "handlerssl" through MessagingCenter and then use a
                // client built on App.hdl; any other url uses a default client.
                MessagingCenter.Send<object>(this, "handlerssl");
                using (var wc = new System.Net.Http.HttpClient(App.hdl))
                {
                    HttpResponseMessage RESPONSE = await wc.GetAsync(url);
                    if (((int)RESPONSE.StatusCode) == 200)
                    {
                        imageData = new System.IO.MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {

                using (var wc = new System.Net.Http.HttpClient())
                {


                    HttpResponseMessage RESPONSE = await wc.GetAsync(url);
                    if (((int)RESPONSE.StatusCode) == 200)
                    {
                        imageData = new System.IO.MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }

            return imageData;
        }
        /// <summary>
        /// Loads the thumbnail from the draft registration record only when the url entry is empty;
        /// a url already present leaves the preview untouched. Any exception is swallowed, and as
        /// an async void method it cannot be awaited by callers.
        /// </summary>
        public async void LoadImage()
        {
            try
            {
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                HttpRequest request = new HttpRequest();
                // The draft record is looked up by App.CurrentTableDaftar.IDSTATERKIT.
                TableDaftarReg resp = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "DataDraftReg", String.Format("idmember={0}", App.CurrentTableDaftar.IDSTATERKIT), typeof(TableDaftarReg)) as TableDaftarReg;
                // A "/" or empty BINARY_KTP_POLIS_URL counts as no image and clears the url entry
                // instead.
                if (resp != null && resp.BINARY_KTP_POLIS_URL != "/" && resp.BINARY_KTP_POLIS_URL != "")
                {
                    txtFileUrl.Text = resp.BINARY_KTP_POLIS_URL + ".thumb";

                    // Replace removes every "/api/" from APIURL, so for a root R followed by
                    // "/api/" and a record path P the url becomes R + "/" + P + ".thumb".
                    string url = (ApplicationSettings.APIURL.Replace("/api/", "")) + "/" + resp.BINARY_KTP_POLIS_URL + ".thumb";

                    System.IO.Stream imageData = null;
                    imageData = await GetStreamFromUrl(url);

                    // The preview Image is replaced rather than updated, so imgView afterwards
                    // refers to the new instance that later uploads set their source on.
                    layoutImg.Children.Clear();
                    imgView = new Image() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
                    imgView.Source = ImageSource.FromStream(() => imageData);
                    layoutImg.Children.Add(imgView);
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Handles TextChanged of the hidden url entry. It first copies the entry's bindable
        /// TextProperty value into Text, so a value arriving through FieldBindingUrl is what the
        /// rest of the method sees.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));
            // An empty url triggers a fetch of the draft record. As in LoadImage, a "/" or empty
            // BINARY_KTP_POLIS_URL leaves the url empty.
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                HttpRequest request = new HttpRequest();
                TableDaftarReg resp = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "DataDraftReg", String.Format("idmember={0}", App.CurrentTableDaftar.IDSTATERKIT), typeof(TableDaftarReg)) as TableDaftarReg;
                if (resp != null && resp.BINARY_KTP_POLIS_URL != "/" && resp.BINARY_KTP_POLIS_URL != "")
                {
                    txtFileUrl.Text = resp.BINARY_KTP_POLIS_URL + ".thumb";
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }
            // The download is queued to the main thread from a worker task because it replaces
            // children of layoutImg; the outer await finishes once the work is queued, not when
            // the download ends.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A "/" url is skipped. Exceptions from the download or the view replacement
                    // are swallowed, leaving the previous preview in place.
                    if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                    {
                        try
                        {
                            string url = (ApplicationSettings.APIURL.Replace("/api/", "")) + "/" + txtFileUrl.Text;

                            System.IO.Stream imageData = null;
                            imageData = await GetStreamFromUrl(url);

                            layoutImg.Children.Clear();
                            imgView = new Image() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
                            imgView.Source = ImageSource.FromStream(() => imageData);
                            layoutImg.Children.Add(imgView);
                        }
                        catch
                        {
                        }
                    }
                });
            });
        }
        /// <summary>
        /// CustomButton and txtFileUrl must exist before Init runs, because Init subscribes to
        /// CustomButton.Clicked and adds txtFileUrl to the layout.
        /// </summary>
        public ExtendFieldUploadKTPPolisControls()
        {


            CustomButton = new Button()
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Xamarin.Forms.Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                FontSize = App.RatioTextSize,

            };



            txtFileUrl = new EntryFieldTextEdit()
            {
                IsVisible = false,
                MaxLength = 500

            };
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;

            Init();
        }

        /// <summary>
        /// Builds the child views: a vertical stack of placeholder, preview box, gallery/camera
        /// row, custom button, hint and hidden url entry, 150 wide. Each call subscribes
        /// CustomButton_Clicked again and appends a new layout, so a second call doubles both the
        /// click forwarding and the visible field.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += CustomButton_Clicked;
            txtData = new Entry() { IsVisible = false };




            lblPlaceHolder = new ExtendLabel()
            {
                FontSize = App.PixelRatioTextSize * 14, //14
                TextColor = Xamarin.Forms.Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
            };


            lblHint = new ExtendLabel()
            {

                FontSize = App.PixelRatioTextSize * 12,
                TextColor = Xamarin.Forms.Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };


            // Default preview shown until an upload or a download replaces it.
            imgView = new Image() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
            imgView.Source = ImageSource.FromFile("gallery128.png");
            layoutImg = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Xamarin.Forms.Color.Silver, HeightRequest = 150 };
            layoutImg.Children.Add(imgView);

            btnGallery = new Button()
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Xamarin.Forms.Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };
            btnGallery.Image = (FileImageSource)FileImageSource.FromFile("gallery.png");
            btnGallery.Clicked += BtnGallery_Clicked;


            btnCamera = new Button()
            {
                BorderRadius = 4,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Xamarin.Forms.Color.FromHex("#11C0EC"),
                WidthRequest = 73
            };
            btnCamera.Image = (FileImageSource)FileImageSource.FromFile("camera.png");
            // Camera flow: takes a front-camera photo limited to 768 on its larger side at
            // compression quality 75, saved to the album under a timestamped name, then uploads it
            // like the gallery flow.
            btnCamera.Clicked += async (s, e) =>
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "CAR",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = CameraDevice.Front,
                });

                // Cancelling the camera gives a null file; the wait dialog is only shown after
                // this check.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");


                byte[] dataFull = null;

                // Rewinds and reads the whole photo into dataFull with one Read of Length bytes. A
                // null stream leaves dataFull null, which skips the upload and just hides the
                // dialog.
                var imgStreamFull = file.GetStream();
                if (imgStreamFull != null)
                {
                    Binary = imgStreamFull;
                    Binary.Seek(0, System.IO.SeekOrigin.Begin);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    HttpRequest req;
                    BindingUpload Resp;
                    // Thumbnail upload, repeated until it succeeds or the user declines. A null
                    // response counts as STATUS false. Declining returns before the Full upload,
                    // so the url entry and App.CurrentDaftarKTPPolis are left unchanged.
                    while (true)
                    {
                        req = new HttpRequest();
                        // The token array is built before the ""-to-"/" substitution below, so
                        // with an empty binding the first attempt sends Attribute "" while retries
                        // and the Full upload send "/".
                        var token = new System.Collections.Generic.KeyValuePair<string, string>[]{
                        new System.Collections.Generic.KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new System.Collections.Generic.KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new System.Collections.Generic.KeyValuePair<string, string>("Attribute", fieldBinding),
                        new System.Collections.Generic.KeyValuePair<string, string>("Tipe", "Thumbnail"),
                        };

                        if (fieldBinding == "")
                        {
                            fieldBinding = "/";
                        }
                        Resp = await req.UploadJSONObject(HttpRequest.RESTServices.User, "Upload", token, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (Resp == null)
                            Resp = new BindingUpload() { STATUS = false };

                        if (Resp.STATUS == false)
                        {
                            App.PageHome.HideDialog();
                            bool answer2 = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                            if (answer2)
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                                continue;
                            }
                            App.PageHome.HideDialog();
                            return;

                        }
                        break;
                    }

                    // Full upload of the same bytes, reusing the last HttpRequest from the
                    // thumbnail loop; only the Tipe entry differs, and its retry rules match the
                    // first loop.
                    while (true)
                    {
                        var token2 = new System.Collections.Generic.KeyValuePair<string, string>[]{
                        new System.Collections.Generic.KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new System.Collections.Generic.KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new System.Collections.Generic.KeyValuePair<string, string>("Attribute", fieldBinding),
                        new System.Collections.Generic.KeyValuePair<string, string>("Tipe", "Full"),
                        };
                        Resp = await req.UploadJSONObject(HttpRequest.RESTServices.User, "Upload", token2, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (Resp == null)
                            Resp = new BindingUpload() { STATUS = false };

                        if (Resp.STATUS == false)
                        {
                            App.PageHome.HideDialog();
                            bool answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                            if (answer)
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                                continue;
                            }
                            App.PageHome.HideDialog();
                            return;
                        }
                        break;
                    }



                    // PATH comes from the Full response. The url entry receives PATH + ".thumb"
                    // while App.CurrentDaftarKTPPolis keeps the bare PATH.
                    txtFileUrl.Text = Resp.PATH + ".thumb";
                    // The preview shows the local photo: the stream factory opens a new stream
                    // from the MediaFile and then disposes the MediaFile.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        var stream = file.GetStream();
                        file.Dispose();
                        return stream;
                    });
                    App.CurrentDaftarKTPPolis = Resp.PATH;

                }
                App.PageHome.HideDialog();
            };

            // Gallery and camera buttons sit side by side, each requesting 73, inside a row 150
            // wide.
            StackLayout layoutCam = new StackLayout() { Orientation = StackOrientation.Horizontal };
            layoutCam.Children.Add(btnGallery);
            layoutCam.Children.Add(btnCamera);
            layoutCam.WidthRequest = 150;


            StackLayout layoutImgBox = new StackLayout();
            layoutImgBox.Children.Add(this.layoutImg);
            layoutImgBox.HorizontalOptions = LayoutOptions.FillAndExpand;
            layoutImgBox.BackgroundColor = Xamarin.Forms.Color.Silver;
            layoutImgBox.HeightRequest = 150;
            layoutImgBox.WidthRequest = 150;

            StackLayout layout = new StackLayout() { Orientation = StackOrientation.Vertical };
            layout.Children.Add(this.lblPlaceHolder);
            layout.Children.Add(layoutImgBox);
            layout.Children.Add(layoutCam);
            layout.Children.Add(CustomButton);
            layout.Children.Add(this.lblHint);
            layout.Children.Add(this.txtFileUrl);
            layout.WidthRequest = 150;
            this.Children.Add(layout);
        }




        public bool ShowCustomButton
        {
            get
            {
                return CustomButton.IsVisible;
            }
            set
            {
                CustomButton.IsVisible = value;
            }
        }
        public bool ShowPlaceHolder
        {
            get
            {
                return lblPlaceHolder.IsVisible;
            }
            set
            {
                lblPlaceHolder.IsVisible = value;
            }
        }

        public string TextCustomButton
        {
            get
            {
                return CustomButton.Text;
            }
            set
            {
                CustomButton.Text = value;
            }
        }

        /// <summary>
        /// Forwards the click with the button, not this control, as sender; nothing happens when no
        /// handler is attached.
        /// </summary>
        private void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (CustomButtonClick != null)
                CustomButtonClick(sender, e);
        }
        /// <summary>
        /// Gallery flow: the wait dialog is shown before the support check, and the unsupported
        /// alert is not awaited, so the dialog is hidden while the alert is still open.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                App.PageHome.HideDialog();
                return;
            }


            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Full
            }
            );

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }





            byte[] dataFull = null;
            double totalreso = 0;
            // Size is measured in KiB. For example, a 3,145,728-byte photo gives 3072, above the
            // 1024 limit, so it goes to ResizeImageSave with 768 by 768 and is saved beside the
            // original with an ".order" suffix. A 900,000-byte photo gives about 878.9 and is sent
            // as picked.
            var imgStreamFull = file.GetStream();
            if (imgStreamFull != null)
                totalreso = imgStreamFull.Length / 1024d;

            if (totalreso > 1024)
            {
                imgStreamFull = await DependencyService.Get<IImageService>(DependencyFetchTarget.GlobalInstance).ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
                totalreso = imgStreamFull.Length / 1024d;
            }
            if (imgStreamFull != null)
            {
                Binary = imgStreamFull;
                Binary.Seek(0, System.IO.SeekOrigin.Begin);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                HttpRequest req;
                BindingUpload Resp;
                // Same two-stage Thumbnail-then-Full upload and retry prompts as the camera flow,
                // including the Attribute value captured before the "/" substitution.
                while (true)
                {
                    req = new HttpRequest();
                    var token = new System.Collections.Generic.KeyValuePair<string,string>[]{
                    new System.Collections.Generic.KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                    new System.Collections.Generic.KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                    new System.Collections.Generic.KeyValuePair<string, string>("Attribute", fieldBinding),
                    new System.Collections.Generic.KeyValuePair<string, string>("Tipe", "Thumbnail"),
                    };

                    if (fieldBinding == "")
                    {
                        fieldBinding = "/";
                    }
                    Resp = await req.UploadJSONObject(HttpRequest.RESTServices.User, "Upload", token, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;


                    if (Resp == null)
                        Resp = new BindingUpload() { STATUS = false };

                    if (Resp.STATUS == false)
                    {
                        App.PageHome.HideDialog();
                        bool answer2 = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (answer2)
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            continue;
                        }
                        App.PageHome.HideDialog();
                        return;

                    }
                    break;
                }

                while (true)
                {
                    var token2 = new System.Collections.Generic.KeyValuePair<string, string>[]{
                    new System.Collections.Generic.KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                    new System.Collections.Generic.KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                    new System.Collections.Generic.KeyValuePair<string, string>("Attribute", fieldBinding),
                    new System.Collections.Generic.KeyValuePair<string, string>("Tipe", "Full"),
                    };
                    Resp = await req.UploadJSONObject(HttpRequest.RESTServices.User, "Upload", token2, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (Resp == null)
                        Resp = new BindingUpload() { STATUS = false };


                    if (Resp.STATUS==false)
                    {
                        App.PageHome.HideDialog();
                        bool answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (answer)
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            continue;
                        }
                        App.PageHome.HideDialog();
                        return;
                    }
                    break;
                }


                // Same result handling as the camera flow: PATH + ".thumb" goes to the url entry,
                // the bare PATH goes to App.CurrentDaftarKTPPolis, and the local photo becomes the
                // preview.
                txtFileUrl.Text = Resp.PATH + ".thumb";
                imgView.Source = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    file.Dispose();
                    return stream;
                });
                App.CurrentDaftarKTPPolis = Resp.PATH;
            }
            // Reached after a successful upload or when no bytes could be read; every early return
            // above hides the dialog itself.
            App.PageHome.HideDialog();
        }
    }
}
