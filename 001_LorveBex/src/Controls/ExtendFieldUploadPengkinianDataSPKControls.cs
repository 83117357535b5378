/*
 * A StackLayout control lets the user take a photo with the camera or pick one from the gallery,
 * uploads the image bytes to the "UploadSPK" service twice (first tagged "Thumbnail", then
 * "Full"), then shows the image and records the returned server path. The hidden txtFileUrl entry
 * holds that server path, and its TextChanged handler downloads the image from the API host into
 * the layoutImg preview. LoadImage does the same download for a path passed in, adding ".thumb".
 * TextBinary is bound two-way through the hidden txtData entry. FieldBinding should be set before
 * any upload, because it supplies both the "Attribute" value and the upload name.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Newtonsoft.Json;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using EAF.Utils;
using System.Runtime.CompilerServices;
using LorveBex.Models;
using Plugin.Media;
using LorveBex.Utils;

namespace LorveBex.Controls
{
    public class ExtendFieldUploadPengkinianDataSPKControls : StackLayout
    {
        /// <summary>
        /// Two-way bindable text. Its change callback copies each new value into TextBinary, so a
        /// binding update ends up in the hidden txtData entry.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadPengkinianDataSPKControls, string>(arg => arg.TextBinary, "", BindingMode.TwoWay, null, null, (bindable, oldvalue, newvalue) =>
        {
            var control = (ExtendFieldUploadPengkinianDataSPKControls)bindable;

            control.TextBinary = newvalue;
        });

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

        private string fieldBinding;
        /// <summary>
        /// Keeps the path for later use in upload requests and binds TextBinaryProperty to that
        /// path on the current BindingContext. Setting it again replaces the binding.
        /// </summary>
        public string FieldBinding
        {
            set
            {
                this.fieldBinding = value;
                this.SetBinding(TextBinaryProperty, value);
            }
        }

        /// <summary>
        /// Hands the path to txtFileUrl, so a bound server path reaches its TextChanged handler and
        /// loads the preview.
        /// </summary>
        public string FieldBindingUrl
        {
            set
            {
                this.txtFileUrl.FieldBinding = value;
            }
        }

        Button CustomButton;

        Page page;
        ExtendLabel
        lblPlaceHolder,
        lblHint;


        Entry txtData;

        /// <summary>
        /// Holds the last stream read for upload. The camera and gallery handlers both rewind it
        /// and copy it into a byte array.
        /// </summary>
        Stream Binary { get; set; }

        /// <summary>
        /// Reads and writes the hidden txtData entry directly, so it holds whatever text the
        /// binding last set.
        /// </summary>
        public string TextBinary
        {
            get { return txtData.Text; }
            set
            {
                txtData.Text = value;
            }
        }

        public double WidthImage { get; set; }
        public double HeightImage { get; set; }
        public event EventHandler CustomButtonClick;
        Image imgView;

        EntryFieldTextEdit txtFileUrl;

        /// <summary>
        /// Returns the whole response body as a MemoryStream, or null when the status is not 200.
        /// It sends a GET to check the status and then a second GET to fetch the bytes.
        /// </summary>
        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;

            // Picks the client by scheme. Substring(0, 5) throws for a URL shorter than five
            // characters, and both callers catch that.
            if (url.Substring(0, 5) == "https")
            {
                // Sends the "handlerssl" message before the HttpClient is built on App.hdl, so any
                // subscriber runs before the HTTPS request starts.
                MessagingCenter.Send<Object>(this, "handlerssl");
                using (var wc = new HttpClient(App.hdl))
                {
                    var respon = await wc.GetAsync(url);
                    if ((int)respon.StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (var wc = new HttpClient())
                {
                    var respon = await wc.GetAsync(url);
                    if ((int)respon.StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }

            return imageData;
        }

        /// <summary>
        /// Shows the server thumbnail for a relative path. Any failure is swallowed, and an empty
        /// string does nothing.
        /// </summary>
        public async void LoadImage(string url)
        {
            if (url != "")
            {
                try
                {
                    Stream imageData = null;
                    // Strips "/api/" from the API base URL and appends the path plus ".thumb". For
                    // example, "base/api/" with url "x" gives "base/x.thumb".
                    var realUrl = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + url + ".thumb";

                    imageData = await GetStreamFromUrl(realUrl);

                    // The old preview is cleared only after the download returns, so an exception
                    // during the fetch leaves the previous image on screen.
                    layoutImg.Children.Clear();

                    imgView = new Image
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 150
                    };

                    imgView.Source = ImageSource.FromStream(() => imageData);

                    layoutImg.Children.Add(imgView);


                }
                catch { }
            }
        }

        ExtendLabel lblLabel;

        StackLayout layoutImg;

        Button btnGallery, btnCamera;

        /// <summary>
        /// fieldBinding starts as "", which the upload handlers replace with "/" before sending.
        /// </summary>
        public ExtendFieldUploadPengkinianDataSPKControls()
        {
            fieldBinding = "";
           
            CustomButton = new Button()
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                FontSize = App.RatioTextSize
            };

            // Captures the main page once, at construction. The camera handler shows its "No
            // Camera" alert on this page.
            this.page = Application.Current.MainPage;

            txtFileUrl = new EntryFieldTextEdit()
            {
                IsVisible = false,
                MaxLength = 500
            };
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;

            // Must come after CustomButton and txtFileUrl are created, because Init subscribes to
            // CustomButton.Clicked and puts txtFileUrl into the layout.
            Init();
        }

        /// <summary>
        /// Reloads the preview whenever the server path in txtFileUrl changes. A null value is
        /// normalised to "" first.
        /// </summary>
        async private void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            this.txtFileUrl.Text = Convert.ToString(this.txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));
            if (string.IsNullOrEmpty(this.txtFileUrl.Text))
            {
                this.txtFileUrl.Text = "";
            }

            // Queues the work back onto the main thread, because it clears and adds children of
            // layoutImg.
            await Task.Run(delegate
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Skips "" and "/". "/" is the upload name used when no field binding is set.
                    if (!string.IsNullOrEmpty(this.txtFileUrl.Text) && this.txtFileUrl.Text != "/")
                    {
                        try
                        {
                            Stream imageData = null;
                            // No ".thumb" is appended here, because the upload handlers already
                            // store PATH + ".thumb" in txtFileUrl.
                            var realUrl = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + this.txtFileUrl.Text;

                            imageData = await GetStreamFromUrl(realUrl);

                            layoutImg.Children.Clear();

                            imgView = new Image
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HeightRequest = 150
                            };

                            imgView.Source = ImageSource.FromStream(() => imageData);

                            layoutImg.Children.Add(imgView);
                        }
                        catch { }
                    }
                });
            });
        }

        /// <summary>
        /// Builds the child views and the layout. Each call adds another Clicked handler to
        /// CustomButton and another container to this control.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += CustomButton_Clicked;

            // Invisible entry that only carries the bound TextBinary value.
            txtData = new Entry() { IsVisible = false };

            lblPlaceHolder = new ExtendLabel()
            {
                FontSize = App.PixelRatioTextSize * 14,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center
            };

            lblHint = new ExtendLabel()
            {
                FontSize = App.PixelRatioTextSize * 12,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            // Placeholder preview shown until an image is loaded. The upload handlers later reset
            // the Source of whichever imgView is current.
            imgView = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 150,
                Source = "gallery128.png"
            };

            this.layoutImg = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150
            };
            this.layoutImg.Children.Add(this.imgView);
            

            this.btnGallery = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };
           
            btnGallery.Image = (FileImageSource)ImageSource.FromFile("gallery.png");
            btnGallery.Clicked += BtnGallery_Clicked;

            this.btnCamera = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };

            btnCamera.Image = (FileImageSource)ImageSource.FromFile("camera.png");
            // Camera flow: check for a camera, take the photo, show progress, read the bytes, run
            // the two upload passes, then update the preview and the shared path.
            btnCamera.Clicked += async (object s, EventArgs e) =>
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // Front camera, file named by a timestamp, saved to the album, longest side
                // limited to 768, JPEG quality 75.
                var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "UploadPhotos",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front
                });
            
                // A null file means the capture was cancelled. HideDialog is called even though no
                // dialog has been shown yet on this path.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }
            
                // The progress dialog stays up through both upload passes, except while the retry
                // prompt is showing.
                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
            
                    byte[] dataFull = null;
                    Stream imgStream = null;
                
                imgStream = file.GetStream();

                if (imgStream != null)
                {
                        Binary = imgStream;

                    // Rewinds to the start and copies the whole stream into dataFull. The same
                    // bytes are sent in both passes.
                    Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new Byte[Binary.Length];
                    Binary.Read(dataFull, 0, (int)(dataFull.Length));
                }

                if (dataFull != null)
                {
                    HttpRequest req;
                    BindingUpload resultUploadImg;

                    // Retries until the service reports STATUS true. A null reply counts as
                    // failure. Answering "Tidak" returns without changing the preview or the
                    // stored path.
                    while (true)
                    {
                        req = new HttpRequest();

                        var include = new[]
                        {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Thumbnail")
                        };

                        // The "Attribute" pair above is built before this substitution. With an
                        // empty binding, the first attempt therefore sends "" as Attribute but "/"
                        // as the name, while retries and the Full pass send "/" for both.
                        if (fieldBinding == "")
                            fieldBinding = "/";

                        // fieldBinding goes both in the "Attribute" form value and as the upload
                        // name. "Tipe" tells the service which pass this is.
                        resultUploadImg = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadSPK", include, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (resultUploadImg == null)
                        {
                            resultUploadImg = new BindingUpload() { STATUS = false };
                        }

                        if (resultUploadImg.STATUS)
                            break;

                        App.PageHome.HideDialog();
                        var dialog = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (!dialog)
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }

                    // Second pass with "Tipe" set to "Full". It reuses the HttpRequest from the
                    // thumbnail pass instead of creating a new one.
                    while (true)
                    {
                        var include = new[]
                        {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Full")
                        };

                        resultUploadImg = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadSPK", include, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (resultUploadImg == null)
                        {
                            resultUploadImg = new BindingUpload() { STATUS = false };
                        }

                        if (resultUploadImg.STATUS)
                            break;

                        App.PageHome.HideDialog();
                        var dialog = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (!dialog)
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }

                    // Setting the text fires TxtFileUrl_TextChanged, which fetches the server
                    // thumbnail and may later replace the local preview set just below.
                    txtFileUrl.Text = resultUploadImg.PATH + ".thumb";
                    // The lambda opens a fresh stream from the media file and disposes the file as
                    // it goes. Later reads therefore depend on that first stream staying valid.
                    imgView.Source = ImageSource.FromStream(() => { var cek = file.GetStream(); file.Dispose(); return cek; });

                    // Application-wide value: every instance of this control writes to it, so the
                    // most recent successful upload wins.
                    App.CurrentSPKPengkinianData = resultUploadImg.PATH;
                }
            
            App.PageHome.HideDialog();
            };

            StackLayout takePhotoButtonLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children = { btnGallery, btnCamera },
                WidthRequest = 150
            };

            StackLayout stackLF = new StackLayout()
            {
                Children = { layoutImg },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150,
                WidthRequest = 150
            };

            // Top-to-bottom order: label, preview, gallery/camera buttons, optional custom button,
            // hint, hidden server path entry.
            var containerLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Children = {
                    lblPlaceHolder,
                    stackLF,
                    takePhotoButtonLayout,
                    CustomButton,
                    lblHint,
                    txtFileUrl
                },
                WidthRequest = 150
            };

            Children.Add(containerLayout);
        }

        /// <summary>
        /// Re-raises the click to subscribers with the button, not this control, as sender.
        /// </summary>
        void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (CustomButtonClick != null)
            {
                CustomButtonClick(sender, e);
            }
        }

        public bool ShowCustomButton
        {
            get { return CustomButton.IsVisible; }
            set { CustomButton.IsVisible = value; }
        }

        public bool ShowPlaceHolder
        {
            get { return lblPlaceHolder.IsVisible; }

            set { lblPlaceHolder.IsVisible = value; }
        }

        public string TextCustomButton
        {
            get { return CustomButton.Text; }

            set { CustomButton.Text = value; }
        }

        /// <summary>
        /// Gallery flow: show progress, pick a full-size photo, shrink it if it is large, then run
        /// the same two upload passes as the camera flow.
        /// </summary>
        async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                // The alert is not awaited, so the method returns at once with the dialog still
                // open.
                var chk = App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;

            }

            var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full
            });

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }
            
                    byte[] dataFull = null;
                    Stream imgStream = null;
                
                // Size in KB. It stays 0 when there is no stream, which skips resizing.
                double length = 0;
                imgStream = file.GetStream();
                if (imgStream != null)
                    length = imgStream.Length / 1024d;

                // Resizes only files over 1024 KB. For example, 2,500,000 bytes is about 2441 KB
                // and gets resized, while 900,000 bytes is about 879 KB and is sent as is.
                if (length > (1024))
                {
                    // The resized copy is written next to the original with ".order" appended, and
                    // its stream replaces imgStream for the upload.
                    imgStream = await DependencyService.Get<IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
                }

                if (imgStream != null)
                {
                    Binary = imgStream;
                    Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new Byte[Binary.Length];
                    Binary.Read(dataFull, 0, (int)(dataFull.Length));
                }

                if(dataFull!=null)
                {
                    HttpRequest req;
                    BindingUpload resultUploadImg;

                    while (true)
                    {
                        req = new HttpRequest();

                        var include = new[]
                        {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Thumbnail")
                        };

                        if (fieldBinding == "")
                            fieldBinding = "/";

                        resultUploadImg = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadSPK", include, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (resultUploadImg == null)
                        {
                            resultUploadImg = new BindingUpload() { STATUS = false };
                        }

                        if (resultUploadImg.STATUS)
                            break;

                        App.PageHome.HideDialog();
                        var dialog = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (!dialog)
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }

                    while (true)
                    {
                        var include = new[]
                        {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Full")
                        };

                        resultUploadImg = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadSPK", include, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (resultUploadImg == null)
                        {
                            resultUploadImg = new BindingUpload() { STATUS = false };
                        }

                        if (resultUploadImg.STATUS)
                            break;

                        App.PageHome.HideDialog();
                        var dialog = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (!dialog)
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }

                    // Same completion steps as the camera flow. The preview below reads the
                    // original picked file, not the resized copy.
                    txtFileUrl.Text = resultUploadImg.PATH + ".thumb";

                    imgView.Source = ImageSource.FromStream(() => { var cek = file.GetStream(); file.Dispose(); return cek; });

                    App.CurrentSPKPengkinianData = resultUploadImg.PATH;
                }
                
            App.PageHome.HideDialog();
        }

        public string PlaceHolder
        {
            get { return lblPlaceHolder.Text; }
            set { lblPlaceHolder.Text = value; }
        }

        /// <summary>
        /// Shows the hint label only when the text has non-whitespace content. The value must not
        /// be null, because Trim is called on it.
        /// </summary>
        public string Hint
        {
            get { return lblHint.Text; }
            set
            {
                lblHint.IsVisible = false;

                if (value.Trim() != "")
                {
                    lblHint.IsVisible = true;
                }

                lblHint.Text = value;
            }
        }
    }
}
