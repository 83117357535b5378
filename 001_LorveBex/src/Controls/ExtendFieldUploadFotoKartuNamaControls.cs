/*
 * Builds a form control that shows a photo preview above gallery and camera buttons, and uploads
 * the chosen photo to the User REST service. A picked or taken photo is read into a byte array and
 * sent twice to UploadFotoKartuNama, first with Tipe Thumbnail and then with Full, and each send
 * has its own retry prompt. On success the returned path goes into the hidden txtFileUrl entry and
 * into App.CurrentFotoKartuNama. A text change on txtFileUrl, or a call to LoadImage, downloads
 * the image at App.BASE_URL_RESOURCE plus that path and swaps it into the preview area.
 * FieldBinding binds the hidden txtData entry through TextBinaryProperty and also supplies the
 * Attribute sent with each upload, while FieldBindingUrl binds txtFileUrl.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace LorveBex.Controls
{
    /// <summary>
    /// The control is the outer StackLayout, and Init adds a single vertical mainLayout that holds
    /// every visual.
    /// </summary>
    public class ExtendFieldUploadFotoKartuNamaControls : StackLayout
    {
        #region Fields
        private Button CustomButton;
        private Page page;
        private ExtendLabel lblPlaceHolder;
        private ExtendLabel lblHint;
        private Entry txtData;
        /// <summary>
        /// Current preview image. LoadImageFromByte and the URL loader replace it with a new Image,
        /// so later assignments to imgView.Source in the upload handlers act on whichever Image was
        /// created last.
        /// </summary>
        private Image imgView;
        /// <summary>
        /// Hidden entry holding the server-relative path of the current photo. Its text changes
        /// drive the preview download, and FieldBindingUrl binds it.
        /// </summary>
        private EntryFieldTextEdit txtFileUrl;
        /// <summary>
        /// Preview container whose children are cleared and refilled each time the preview is
        /// replaced.
        /// </summary>
        private StackLayout layoutImg;
        private Button btnGallery;
        private Button btnCamera;
        #endregion

        #region BindingSupport
        /// <summary>
        /// Two-way bindable property with an empty-string default. Its change callback copies the
        /// new value into the hidden txtData entry, which is where TextBinary actually reads and
        /// writes.
        /// </summary>
        public static readonly BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadFotoKartuNamaControls, string>(x => x.TextBinary, "", BindingMode.TwoWay, null, null, (bindable, oldvalue, newvalue) =>
        {
            var ctrl = (ExtendFieldUploadFotoKartuNamaControls)bindable;
            ctrl.TextBinary = newvalue;
        });

        private bool autoLock = false;
        private string fieldBinding = "";
        public bool AutoLock
        {
            set
            {
                autoLock = value;
            }
            get
            {
                return autoLock;
            }
        }
        /// <summary>
        /// Write-only. The stored path is reused as the Attribute parameter and path argument of
        /// every upload, and SetBinding makes TextBinaryProperty follow that path on the
        /// BindingContext.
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
        /// Write-only. It forwards the binding path to txtFileUrl, so a bound path value lands in
        /// the entry whose text changes trigger the preview download.
        /// </summary>
        public string FieldBindingUrl
        {
            set
            {
                txtFileUrl.FieldBinding = value;
            }
        }

        /// <summary>
        /// Reads and writes only txtData.Text, not the bindable property value. Setting TextBinary
        /// from code therefore updates the hidden entry without pushing a change back through the
        /// two-way binding.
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
            }
        }

        /// <summary>
        /// Reloads the preview from the current txtFileUrl value by running the text-changed
        /// handler directly. The handler never reads the null sender and args.
        /// </summary>
        public void LoadImage()
        {
            TxtFileUrl_TextChanged(null, null);
        }

        /// <summary>
        /// Replaces the preview with an image decoded from the given bytes. The stream factory
        /// wraps the same array in a new MemoryStream on every call, so the image can reload
        /// without consuming a shared stream.
        /// </summary>
        public void LoadImageFromByte(byte[] img)
        {
            layoutImg.Children.Clear();

            imgView = new Image()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 150
            };

            imgView.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(img));

            layoutImg.Children.Add(imgView);
        }

        /// <summary>
        /// Downloads the resource at url and returns it as an in-memory stream, or null when the
        /// first GET does not answer 200 OK. The resource is requested twice: GetAsync only checks
        /// the status, and GetByteArrayAsync fetches the body again.
        /// </summary>
        private async Task<System.IO.Stream> GetStreamFromUrl(string url)
        {
            System.IO.Stream imageData = null;

            // Chooses the client by scheme. Substring throws for a url shorter than five
            // characters, and the caller's catch absorbs that exception.
            if (url.Substring(0, 5) == "https")
            {
                // Sends the handlerssl message with this control as sender before the request,
                // then uses the shared App.hdl handler for https.
                MessagingCenter.Send<object>(this, "handlerssl");
                using (var wc = new System.Net.Http.HttpClient(App.hdl))
                {
                    if ((await wc.GetAsync(url)).StatusCode == HttpStatusCode.OK)
                        imageData = new System.IO.MemoryStream(await wc.GetByteArrayAsync(url));
                }
            }
            else
            {
                using (var wc = new System.Net.Http.HttpClient())
                {
                    if ((await wc.GetAsync(url)).StatusCode == HttpStatusCode.OK)
                        imageData = new System.IO.MemoryStream(await wc.GetByteArrayAsync(url));
                }
            }

            return imageData;
        }

        #endregion

        #region Constructor
        /// <summary>
        /// CustomButton and txtFileUrl are created here, before Init, because Init subscribes to
        /// CustomButton.Clicked and places txtFileUrl in the layout.
        /// </summary>
        public ExtendFieldUploadFotoKartuNamaControls()
        {
            CustomButton = new Button
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                FontSize = App.RatioTextSize
            };
            // Captured once at construction. The camera's no-camera alert appears on this page
            // even if MainPage changes later.
            page = Application.Current.MainPage;

            txtFileUrl = new EntryFieldTextEdit()
            { 
                IsVisible = false,
                MaxLength = 500
            };
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;

            Init();
        }

        /// <summary>
        /// Loads the preview for the current path. The work is posted to the main thread because it
        /// clears and adds layout children. Any download or decode failure is swallowed, and the
        /// previous preview stays.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            // Copies the bindable TextProperty value into Text so the check below sees a value
            // that arrived through the binding.
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));

            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // An empty path or a lone slash leaves the preview untouched. For a path
                        // a/b.thumb, the request goes to App.BASE_URL_RESOURCE followed by
                        // /a/b.thumb.
                        if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                        {
                            var url = string.Concat(App.BASE_URL_RESOURCE, "/", txtFileUrl.Text);

                            System.IO.Stream imageData = await GetStreamFromUrl(url);

                            layoutImg.Children.Clear();
                            imgView = new Image()
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HeightRequest = 150
                            };

                            // The factory hands back the one downloaded stream on each call; if
                            // GetStreamFromUrl returned null, the factory returns null.
                            imgView.Source = ImageSource.FromStream(() => imageData);

                            layoutImg.Children.Add(imgView);
                        }
                    }
                    catch { }
                });
            });
        }

        /// <summary>
        /// Builds the hidden data entry, the labels, the default preview, the buttons and the final
        /// layout. Being public, a second call would attach CustomButton_Clicked again and add
        /// another copy of the whole layout.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += CustomButton_Clicked;

            txtData = new Entry();
            txtData.IsVisible = false;

            lblPlaceHolder = new ExtendLabel
            {
                FontSize = App.PixelRatioTextSize * 14,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
            };

            lblHint = new ExtendLabel
            {
                FontSize = App.PixelRatioTextSize * 12,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            // Default preview before any photo is loaded: the bundled gallery128.png inside a
            // silver box 150 high.
            imgView = new Image {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 150
            };
            imgView.Source = "gallery128.png";

            layoutImg = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150
            };

            layoutImg.Children.Add(imgView);


            // The gallery and camera buttons each request width 73 inside a row 150 wide and show
            // only an icon.
            btnGallery = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };
            btnGallery.Image = (FileImageSource)FileImageSource.FromFile("gallery.png");
            btnGallery.Clicked += BtnGallery_Clicked;

            btnCamera = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };
            btnCamera.Image = (FileImageSource)FileImageSource.FromFile("camera.png");
            // Camera flow: take a photo, upload it as thumbnail and then as full, and show it
            // locally once both uploads succeed.
            btnCamera.Clicked += async (s, e) => {
                // Both checks must pass. Otherwise an alert is shown and nothing is uploaded.
                if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // Uses the front camera by default and names the file from the local time in
                // yyyyMMddHHmmss form plus .jpg. The photo is saved to the album at quality 75
                // with PhotoSize.MaxWidthHeight and a limit of 768.
                var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "CAR",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front
                });

                // A null file means no photo came back, such as a cancelled capture. No wait
                // dialog has been shown yet at this point.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

                byte[] dataFull = null;

                // After rewinding, a single Read call copies the stream into dataFull, and Binary
                // keeps a reference to that stream.
                var p = file.GetStream();
                if (p != null)
                {
                    Binary = p;
                    Binary.Seek(0, System.IO.SeekOrigin.Begin);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    EAF.Utils.HttpRequest req;
                    Models.BindingUpload response;

                    // Thumbnail loop that repeats until the service reports STATUS true. A null or
                    // non-BindingUpload reply counts as failure. Declining the retry prompt
                    // returns with the path, preview and App.CurrentFotoKartuNama unchanged.
                    while (true)
                    {
                        req = new EAF.Utils.HttpRequest();

                        var param = new[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Thumbnail")
                    };

                        // This check runs after param is built. With an empty fieldBinding, the
                        // first request sends an empty Attribute but / as the path argument. Every
                        // later request, including the Full one, sends / for both, and the field
                        // stays / afterwards.
                        if (fieldBinding == "")
                            fieldBinding = "/";

                        response = (await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadFotoKartuNama", param, fieldBinding, dataFull, typeof(Models.BindingUpload))) as Models.BindingUpload;
                        if (response == null)
                            response = new Models.BindingUpload { STATUS = false };

                        if (response.STATUS)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();

                            if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            else
                            {
                                App.PageHome.HideDialog();
                                return;
                            }
                        }
                    }

                    // Full loop with the same bytes and retry rules. It reuses the req from the
                    // last thumbnail attempt and differs only in Tipe Full.
                    while (true)
                    {
                        var param = new[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Full")
                    };

                        response = (await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadFotoKartuNama", param, fieldBinding, dataFull, typeof(Models.BindingUpload))) as Models.BindingUpload;
                        if (response == null)
                            response = new Models.BindingUpload { STATUS = false };

                        if (response.STATUS)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();

                            if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            else
                            {
                                App.PageHome.HideDialog();
                                return;
                            }
                        }
                    }

                    // Uses PATH from the Full reply. For PATH a/b, txtFileUrl gets a/b.thumb,
                    // which the text-changed handler resolves against App.BASE_URL_RESOURCE, while
                    // App.CurrentFotoKartuNama keeps a/b.
                    txtFileUrl.Text = response.PATH + ".thumb";
                    // The local preview opens a fresh stream from the media file, then disposes
                    // the media file inside the factory before returning that stream.
                    imgView.Source = ImageSource.FromStream(() => {
                        var cek = file.GetStream();
                        file.Dispose();
                        return cek;
                    });
                    App.CurrentFotoKartuNama = response.PATH;
                }

                // Reached after a successful upload and also when no bytes could be read, so the
                // wait dialog closes in either case.
                App.PageHome.HideDialog();
            };

            var stLayoutButton = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };
            stLayoutButton.Children.Add(btnGallery);
            stLayoutButton.Children.Add(btnCamera);
            stLayoutButton.WidthRequest = 150;

            var layout = new StackLayout {

            };
            layout.Children.Add(layoutImg);
            layout.HorizontalOptions = LayoutOptions.FillAndExpand;
            layout.BackgroundColor = Color.Silver;
            layout.HeightRequest = 150;
            layout.WidthRequest = 150;

            // From top to bottom: the placeholder label, the preview box, the gallery and camera
            // row, the optional custom button, the hint and the hidden path entry.
            var mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = {
                    lblPlaceHolder,
                    layout,
                    stLayoutButton,
                    CustomButton,
                    lblHint,
                    txtFileUrl
                },
                WidthRequest = 150
            };

            Children.Add(mainLayout);
        }

        /// <summary>
        /// Forwards custom-button clicks to CustomButtonClick with the button as sender. Nothing
        /// happens when there are no subscribers.
        /// </summary>
        void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (CustomButtonClick != null)
                CustomButtonClick(sender, e);
        }
        #endregion

        #region Property
        public bool ShowCustomButton
        {
            set
            {
                CustomButton.IsVisible = value;
            }
            get
            {
                return CustomButton.IsVisible;
            }
        }

        public bool ShowPlaceHolder
        {
            set
            {
                lblPlaceHolder.IsVisible = value;
            }
            get
            {
                return lblPlaceHolder.IsVisible;
            }
        }

        public string TextCustomButton
        {
            set
            {
                CustomButton.Text = value;
            }
            get
            {
                return CustomButton.Text;
            }
        }

        public double WidthImage
        {
            set;
            get;
        }

        public double HeightImage
        {
            set;
            get;
        }

        public string PlaceHolder
        {
            set
            {
                lblPlaceHolder.Text = value;
            }
            get
            {
                return lblPlaceHolder.Text;
            }
        }

        /// <summary>
        /// Shows the hint label only when the value has non-whitespace text. The value must be
        /// non-null because the setter trims it.
        /// </summary>
        public string Hint
        {
            set
            {
                lblHint.IsVisible = false;
                if (value.Trim() != "")
                    lblHint.IsVisible = true;
                lblHint.Text = value;
            }
            get
            {
                return lblHint.Text;
            }
        }
        #endregion

        #region Event
        public event EventHandler CustomButtonClick;
        #endregion

        #region Uploading
        /// <summary>
        /// Gallery flow: the same two-stage upload as the camera handler, except the wait dialog
        /// opens before the picker and large photos are resized first.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

            // The wait dialog is already shown at this point. This early return calls
            // HideDialog before the alert.
            if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                // The alert is not awaited, so the handler returns while the alert is still open.
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }

            var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full
            });

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;

            // File size in kilobytes. A file with no stream stays at 0, so no resize happens and
            // nothing is uploaded.
            double lenghts = 0;
            var stream = file.GetStream();
            if (stream != null)
                lenghts = stream.Length / 1024d;

            // Files over 1024 KB go to IImageService.ResizeImageSave with 768 by 768 and a copy
            // path ending in .order, and its returned stream replaces the original for upload. A
            // 2,097,152-byte file (2048 KB) takes this path, while a 900 KB file is sent as is.
            if (lenghts > 1024)
                stream = await DependencyService.Get<Utils.IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);

            if (stream != null)
            {
                Binary = stream;
                Binary.Seek(0, System.IO.SeekOrigin.Begin);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                string photoBase64 = Convert.ToBase64String(dataFull);

                EAF.Utils.HttpRequest req;
                Models.BindingUpload response;

                // Same thumbnail retry loop as the camera handler, including the
                // empty-fieldBinding switch to / after the first param is built.
                while (true)
                {
                    req = new EAF.Utils.HttpRequest();

                    var param = new[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Thumbnail")
                    };

                    if (fieldBinding == "")
                        fieldBinding = "/";

                    response = (await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadFotoKartuNama", param, fieldBinding, dataFull, typeof(Models.BindingUpload))) as Models.BindingUpload;
                    if (response == null)
                        response = new Models.BindingUpload { STATUS = false };

                    if (response.STATUS)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();

                        if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        else
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                    }
                }

                while (true)
                {
                    var param = new[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Full")
                    };

                    response = (await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadFotoKartuNama", param, fieldBinding, dataFull, typeof(Models.BindingUpload))) as Models.BindingUpload;
                    if (response == null)
                        response = new Models.BindingUpload { STATUS = false };

                    if (response.STATUS)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();

                        if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        else
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                    }
                }

                txtFileUrl.Text = response.PATH + ".thumb";
                // The preview reads the originally picked file rather than the resized copy, and
                // it disposes the media file inside the factory.
                imgView.Source = ImageSource.FromStream(() =>
                {
                    var cek = file.GetStream();
                    file.Dispose();
                    return cek;
                });
                App.CurrentFotoKartuNama = response.PATH;
            }

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Holds the last stream read for upload, and each upload handler overwrites it.
        /// </summary>
        private System.IO.Stream Binary
        {
            set;
            get;
        }
        #endregion
    }
}
