/*
 * A Xamarin.Forms control that shows an image slot, lets the user fill it from the gallery or the
 * camera, uploads the picture to the REST service, and shows the stored result. Both pick paths
 * read the photo into a byte array and post it twice under the same attribute, first tagged
 * "Thumbnail" and then "Full". Each post repeats until it succeeds or the user declines a retry.
 * On success the returned path plus ".thumb" goes into the hidden txtFileUrl, and the bare path
 * goes into App.CurrentSPKPengkinianDataFoto. Remote images are fetched by GetStreamFromUrl,
 * either on demand through LoadImage or whenever txtFileUrl's text changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace LorveBex.Controls
{
    /// <summary>
    /// A vertical stack that holds a placeholder label, the image area, gallery and camera buttons,
    /// an optional custom button, a hint label and the hidden URL field, in that order.
    /// </summary>
    public class ExtendFieldUploadPengkinianDataSPKFotoControls : StackLayout
    {

        /// <summary>
        /// A two-way bindable string whose default is the empty string. Its changing callback
        /// copies the incoming value into the hidden txtData entry, which is where TextBinary reads
        /// from.
        /// </summary>
        public static BindableProperty TextBinaryProperty =
            BindableProperty.Create<ExtendFieldUploadPengkinianDataSPKFotoControls, string>(p => p.TextBinary, "",
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanging: (bindable, oldvalue, newvalue) =>
            {
                var control = (ExtendFieldUploadPengkinianDataSPKFotoControls)bindable;
                control.TextBinary = newvalue;
            });

        private bool autoLock;
        public bool AutoLock
        {
            get { return this.autoLock; }
            set { this.autoLock = value; }
        }

        /// <summary>
        /// Holds the binding path. It is also sent as the upload "Attribute" and path, and is
        /// replaced by "/" when empty just before an upload.
        /// </summary>
        private String fieldBinding;
        public String FieldBinding
        {
            set
            {
                this.fieldBinding = value;
                // Binds TextBinaryProperty to the binding context member named by value, so the
                // bound text ends up in txtData.
                this.SetBinding(TextBinaryProperty, value);
            }
        }

        /// <summary>
        /// Forwards the binding path to txtFileUrl, so a bound URL value reaches
        /// TxtFileUrl_TextChanged and is displayed.
        /// </summary>
        public string FieldBindingUrl
        {
            set
            {
                this.txtFileUrl.FieldBinding = value;
            }
        }

        /// <summary>
        /// Captured once at construction and used only for the "No Camera" alert. A later change of
        /// MainPage is not picked up here.
        /// </summary>
        Page page = Application.Current.MainPage;

        private Button CustomButton;

        /// <summary>
        /// Raised with the original sender and arguments each time the custom button is clicked.
        /// </summary>
        public event EventHandler CustomButtonClick;

        private ExtendLabel lblPlaceHolder;
        private ExtendLabel lblHint;

        /// <summary>
        /// Hidden entry that stores the TextBinary value. It is never added to the layout.
        /// </summary>
        private Entry txtData;
        private Image imgView;
        /// <summary>
        /// Hidden text field whose text is the server path of the current image, for example the
        /// upload result plus ".thumb".
        /// </summary>
        private EntryFieldTextEdit txtFileUrl;
        private StackLayout layoutImg;

        private Button btnGallery, btnCamera;

        /// <summary>
        /// Downloads url into a MemoryStream and returns null for any non-200 status. Network
        /// errors propagate to the caller.
        /// </summary>
        private async Task<Stream>  GetStreamFromUrl(string url)
        {
            Stream imageData = null;
            // The scheme is taken from the first five characters, so only URLs starting with
            // "https" use the shared App.hdl handler.
            if (url.Substring(0, 5) == "https")
            {

                // Sends the "handlerssl" message before any HTTPS request is made.
                MessagingCenter.Send<object>(this, "handlerssl");

                using (var wc = new HttpClient(App.hdl))
                {
                    // The URL is requested twice: GetAsync checks for 200 OK, then GetByteArrayAsync
                    // fetches the body. Any other status returns null.
                    if ((await wc.GetAsync(url)).StatusCode == HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (var wc = new HttpClient())
                {
                    if ((await wc.GetAsync(url)).StatusCode == HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }

            // Fully buffered, so the stream stays readable after the HttpClient is disposed.
            return imageData;
        }

        /// <summary>
        /// Shows the thumbnail for a server-relative path. An empty string leaves the view
        /// unchanged.
        /// </summary>
        public async void LoadImage(String url)
        {
            if (url != "")
            {
                // The base is APIURL with "/api/" removed. For example, a base "X/api/" and url
                // "p" give "X/p.thumb".
                String keluar = EAF.Utils.ApplicationSettings.APIURL.Replace("/api/", "") + "/" + url + ".thumb";
                Stream imageData = null;
                try
                {
                    imageData = await GetStreamFromUrl(keluar);
                }
                catch
                {
                    // A failed download leaves the current image in place. No message is shown.
                    return;
                }

                // Replaces the current image view with a new one instead of changing the existing
                // view's source.
                this.layoutImg.Children.Clear();

                this.imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };

                // A null result from GetStreamFromUrl still adds an Image whose source stream is
                // null.
                this.imgView.Source = ImageSource.FromStream(() => imageData);
                this.layoutImg.Children.Add(this.imgView);
            }
        }

        /// <summary>
        /// Creates CustomButton and txtFileUrl before Init, because Init subscribes to
        /// CustomButton.Clicked and adds txtFileUrl to the layout.
        /// </summary>
        public ExtendFieldUploadPengkinianDataSPKFotoControls()
		{
            this.fieldBinding = "";
			this.CustomButton = new Button
			{
				IsVisible = false,
				BorderRadius = 4,
				HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
				TextColor = Color.White,
				FontSize = App.RatioTextSize
			};

            // Hidden field with a 500-character limit that carries the image path.
            this.txtFileUrl = new EntryFieldTextEdit { IsVisible = false, MaxLength = 500 };

            // Attached before Init, so any text set on this field from then on triggers a remote
            // image load.
            this.txtFileUrl.TextChanged += TxtFileUrl_TextChanged;

            Init();
		}

        /// <summary>
        /// Loads the image named by txtFileUrl's text whenever it changes.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            // Reloads the text from TextProperty and maps null or empty to "", so the checks below
            // see a non-null string.
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));
            if (String.IsNullOrEmpty(txtFileUrl.Text))
            {
                txtFileUrl.Text = "";
            }
            // Layout children are touched, so the work is posted back to the main thread. The
            // background task only does that posting.
            await Task.Run(() =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    // Skips empty text and "/", the value fieldBinding is given when it was empty.
                    if (!String.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                    {
                        try
                        {
                            // Unlike LoadImage, no ".thumb" is appended. The text already holds
                            // the full relative path, such as the upload result plus ".thumb".
                            String keluar = EAF.Utils.ApplicationSettings.APIURL.Replace("/api/", "") + "/" + txtFileUrl.Text;
                            Stream imageData = null;
                            imageData = await GetStreamFromUrl(keluar);

                            // Any exception from the download or the layout change is swallowed,
                            // and the old image stays.
                            this.layoutImg.Children.Clear();

                            this.imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };

                            this.imgView.Source = ImageSource.FromStream(() => imageData);
                            this.layoutImg.Children.Add(this.imgView);
                        }
                        catch
                        {
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Builds the child views, wires the gallery and camera buttons, and assembles the layout.
        /// CustomButton must already exist when this runs.
        /// </summary>
        public void  Init()
        {

            this.CustomButton.Clicked += CustomButton_Clicked;
            
            this.txtData = new Entry
            {
                IsVisible = false
            };

            lblPlaceHolder = new ExtendLabel
            {
                FontSize = (App.PixelRatioTextSize * 14),
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center
            };

            lblHint = new ExtendLabel
            {
                FontSize = (App.PixelRatioTextSize * 12),
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            // The initial view shows the local "gallery128.png" placeholder inside a silver
            // 150-high area.
            this.imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
            this.imgView.Source = "gallery128.png";
            this.layoutImg = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Silver, HeightRequest = 150 };
            this.layoutImg.Children.Add(this.imgView);

            this.btnGallery = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };

            this.btnGallery.Image = (FileImageSource)ImageSource.FromFile("gallery.png");
            this.btnGallery.Clicked += BtnGallery_Clicked;

            this.btnCamera = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };

            this.btnCamera.Image = (FileImageSource)ImageSource.FromFile("camera.png");
            // Camera path: take a photo, read its bytes, upload them as Thumbnail and then as
            // Full, then show the result.
            this.btnCamera.Clicked += async (s, e) => {
                // Ends with an alert on the captured page when there is no camera or photo capture
                // is unsupported.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // Front camera, JPEG named by the current local time down to seconds, saved to the
                // album, scaled to at most 768 pixels, quality 75.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Foto",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = CameraDevice.Front
                });

                // A cancelled capture returns null. No dialog has been shown yet at this point, so
                // HideDialog only keeps the state consistent.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

                byte[] dataFull = null;
                
                // The photo stream is kept in Binary and copied whole into dataFull. If GetStream
                // returns null, nothing is uploaded.
                var psThumbnail = file.GetStream();
                if (psThumbnail != null)
                {
                    this.Binary = psThumbnail;
                    Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    EAF.Utils.HttpRequest req = null;
                    LorveBex.Models.BindingUpload jsonResult = null;
                    // Retries until STATUS is true. A null response counts as failure. Choosing
                    // "Tidak" in the retry prompt ends the handler with no preview and no stored
                    // path.
                    while (true)
                    {
                        req = new EAF.Utils.HttpRequest();
                        var lis = new KeyValuePair<String, String>[] {
                            new KeyValuePair<string, string>("Token",App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit",App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute",this.fieldBinding),
                            new KeyValuePair<string, string>("Tipe","Thumbnail")
                        };
                        // The Attribute pair is built before this swap, so on a first attempt with
                        // an empty binding it still carries "". Retries and the Full upload send
                        // "/".
                        if (this.fieldBinding == "")
                            this.fieldBinding = "/";
                        jsonResult = await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadSPK", lis, this.fieldBinding, dataFull, typeof(LorveBex.Models.BindingUpload)) as LorveBex.Models.BindingUpload;
                        if (jsonResult == null)
                            jsonResult = new LorveBex.Models.BindingUpload { STATUS = false };
                        if (jsonResult.STATUS == true)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak") == false)
                            {
                                App.PageHome.HideDialog();
                                return;
                            }

                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }

                    // Reuses the request object from the thumbnail loop. That object is never null
                    // here, since the first loop only exits with a success.
                    while (true)
                    {
                        var lis = new KeyValuePair<String, String>[] {
                            new KeyValuePair<string, string>("Token",App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit",App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute",this.fieldBinding),
                            new KeyValuePair<string, string>("Tipe","Full")
                        };
                        // Posts the same dataFull bytes as the thumbnail upload. Only the Tipe
                        // value differs.
                        jsonResult = await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadSPK", lis, this.fieldBinding, dataFull, typeof(LorveBex.Models.BindingUpload)) as LorveBex.Models.BindingUpload;
                        if (jsonResult == null)
                            jsonResult = new LorveBex.Models.BindingUpload { STATUS = false };
                        if (jsonResult.STATUS == true)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak") == false)
                            {
                                App.PageHome.HideDialog();
                                return;
                            }

                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }

                    // The server path with ".thumb" appended. This may also trigger
                    // TxtFileUrl_TextChanged to load it remotely.
                    txtFileUrl.Text = jsonResult.PATH + ".thumb";
                    // The local preview is read from the picked file when the image source opens
                    // it, and the media file is disposed right after.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        var stream = file.GetStream();
                        file.Dispose();
                        return stream;
                    });

                    // The full-image path without the ".thumb" suffix is shared through App for
                    // use outside this control.
                    App.CurrentSPKPengkinianDataFoto = jsonResult.PATH;
                }
                App.PageHome.HideDialog();
            };

            // The gallery and camera buttons sit side by side, each requesting a width of 73
            // within a 150-wide row.
            StackLayout stackHorizontal = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
                WidthRequest = 150
			};

            stackHorizontal.Children.Add(this.btnGallery);
            stackHorizontal.Children.Add(this.btnCamera);

            StackLayout stackHorizontalx = new StackLayout
            {
            };
            stackHorizontalx.Children.Add(this.layoutImg);

            stackHorizontalx.HorizontalOptions = LayoutOptions.FillAndExpand;
            stackHorizontalx.BackgroundColor = Color.Silver;
            stackHorizontalx.HeightRequest = 150;
            stackHorizontalx.WidthRequest = 150;

            // Top-to-bottom order: placeholder, image area, button row, custom button, hint,
            // hidden URL field.
            StackLayout stackMainRow2 = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            stackMainRow2.Children.Add(lblPlaceHolder);
            stackMainRow2.Children.Add(stackHorizontalx);
            stackMainRow2.Children.Add(stackHorizontal);
            stackMainRow2.Children.Add(CustomButton);
            stackMainRow2.Children.Add(lblHint);
            stackMainRow2.Children.Add(this.txtFileUrl);
            stackMainRow2.WidthRequest = 150;

            this.Children.Add(stackMainRow2);
        }

        /// <summary>
        /// Forwards clicks only when CustomButtonClick has subscribers.
        /// </summary>
        private void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (CustomButtonClick != null)
                CustomButtonClick(sender, e);
        }

        /// <summary>
        /// The custom button starts hidden. Setting this shows or hides it.
        /// </summary>
        public bool ShowCustomButton
        {
            set { this.CustomButton.IsVisible = value; }
            get { return this.CustomButton.IsVisible; }
        }

        public bool ShowPlaceHolder
        {
            get { return this.lblPlaceHolder.IsVisible; }
            set { this.lblPlaceHolder.IsVisible = value; }
        }

        public string TextCustomButton
        {
            get { return this.CustomButton.Text; }
            set { this.CustomButton.Text = value; }
        }

        /// <summary>
        /// Gallery path: pick a photo, shrink it when it is larger than 1024 KB, then upload and
        /// display it the same way as the camera path.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            // The wait dialog is shown before the capability check, so every early exit below
            // hides it again.
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }
            var size = new PickMediaOptions
            {
                PhotoSize = PhotoSize.Full

            };
            var file = await CrossMedia.Current.PickPhotoAsync(size);

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;

            // Size in kilobytes. For example, 2,097,152 bytes gives 2048, which is above 1024 and
            // so is resized.
            double fileSize = 0;
            var filestreamSize = file.GetStream();
            if (filestreamSize != null)
            {
                fileSize = ((filestreamSize.Length / 1024d));
            }
            Stream psThumbnail;
            if (fileSize > 1024)
            {
                // Resizes to 768 by 768 through the platform IImageService, writing to the picked
                // path plus ".order", and uses the returned stream.
                psThumbnail = await DependencyService.Get<LorveBex.Utils.IImageService>().ResizeImageSave(file.Path,
                    file.Path + ".order", 768, 768);
            }
            else
            {
                // A small file uploads the same stream that was measured. Seeking to 0 below
                // rewinds it before reading.
                psThumbnail = filestreamSize;
            }

            if (psThumbnail != null)
            {
                this.Binary = psThumbnail;
                Binary.Seek(0, SeekOrigin.Begin);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                EAF.Utils.HttpRequest req = null;
                LorveBex.Models.BindingUpload jsonResult = null;
                // Same retry rules as the camera path. A "Tidak" answer leaves fieldBinding
                // possibly changed to "/" but stores no new path.
                while (true)
                {
                    req = new EAF.Utils.HttpRequest();
                    var lis = new KeyValuePair<String, String>[] {
                        new KeyValuePair<string, string>("Token",App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit",App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute",this.fieldBinding),
                        new KeyValuePair<string, string>("Tipe","Thumbnail")
                    };
                    // Keeps the server-side path non-empty. A "/" URL is then ignored by
                    // TxtFileUrl_TextChanged.
                    if (this.fieldBinding == "")
                        this.fieldBinding = "/";
                    jsonResult = await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadSPK", lis, this.fieldBinding, dataFull, typeof(LorveBex.Models.BindingUpload)) as LorveBex.Models.BindingUpload;
                    if (jsonResult == null)
                        jsonResult = new LorveBex.Models.BindingUpload { STATUS = false };
                    if (jsonResult.STATUS == true)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak") == false)
                        {
                            App.PageHome.HideDialog();
                            return;
                        }

                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                }

                // The second post sends the same bytes tagged "Full" and also needs a true STATUS
                // before continuing.
                while (true)
                {
                    var lis = new KeyValuePair<String, String>[] {
                        new KeyValuePair<string, string>("Token",App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit",App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute",this.fieldBinding),
                        new KeyValuePair<string, string>("Tipe","Full")
                    };
                    jsonResult = await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadSPK", lis, this.fieldBinding, dataFull, typeof(LorveBex.Models.BindingUpload)) as LorveBex.Models.BindingUpload;
                    if (jsonResult == null)
                        jsonResult = new LorveBex.Models.BindingUpload { STATUS = false };
                    if (jsonResult.STATUS == true)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak") == false)
                        {
                            App.PageHome.HideDialog();
                            return;
                        }

                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                }

                // Same completion steps as the camera path: the thumbnail path is written to the
                // URL field, a local preview is shown, and the full path is stored app-wide.
                txtFileUrl.Text = jsonResult.PATH + ".thumb";
                imgView.Source = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    file.Dispose();
                    return stream;
                });

                App.CurrentSPKPengkinianDataFoto = jsonResult.PATH;
            }
            App.PageHome.HideDialog();
        }


        /// <summary>
        /// The last picked or captured photo stream, as read for upload.
        /// </summary>
        private Stream Binary { get; set; }

        /// <summary>
        /// Reads and writes the hidden txtData entry that TextBinaryProperty's callback fills.
        /// </summary>
        public String TextBinary
        {
            get { return this.txtData.Text; }
            set
            {
                this.txtData.Text = value;
            }
        }

        public double WidthImage { get; set; }
        public double HeightImage { get; set; }

        /// <summary>
        /// Text of the label shown above the image area. ShowPlaceHolder controls whether it is
        /// visible.
        /// </summary>
        public String PlaceHolder
        {
            set { this.lblPlaceHolder.Text = value; }
            get { return lblPlaceHolder.Text; }
        }

        public String Hint
        {
            set
            {
                // The hint label is shown only when the trimmed value is non-empty. A blank or
                // whitespace value hides it but is still stored as the text.
                this.lblHint.IsVisible = false;
                if (value.Trim() != "")
                    this.lblHint.IsVisible = true;
                this.lblHint.Text = value;
            }
            get { return lblHint.Text; }
        }

    }
}
