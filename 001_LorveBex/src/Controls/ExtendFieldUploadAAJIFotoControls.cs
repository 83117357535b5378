/*
 * Builds a photo-upload field with a preview area, gallery and camera buttons, an optional custom
 * button, placeholder and hint labels, and a hidden path entry. Picking or taking a photo reads
 * its bytes and uploads them twice to the "UploadAAJI" endpoint, first as "Thumbnail" and then as
 * "Full". Each failed upload brings a yes/no retry prompt. On success the returned path plus
 * ".thumb" goes into the hidden entry, and the bare path goes into App.CurrentFotoAAJI. Changing
 * that entry's text, or calling LoadImage, downloads the thumbnail from the API host and replaces
 * the preview; an empty path first queries the "DataDraftRefAAJI" draft for the current user.
 * FieldBinding both binds TextBinary and supplies the upload attribute, so set it before the user
 * uploads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using LorveBex.Models;
using LorveBex.Utils;
using EAF.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace LorveBex.Controls
{
    public class ExtendFieldUploadAAJIFotoControls : StackLayout
    {
        /// <summary>
        /// Two-way bindable text with an empty default. Its propertyChanging callback copies each
        /// incoming value into TextBinary, which writes it to the hidden txtData entry.
        /// </summary>
        public static BindableProperty TextBinaryProperty =
               BindableProperty.Create(propertyName: "TextBinary",
               returnType: typeof(string),
               declaringType: typeof(ExtendFieldUploadAAJIFotoControls),
               defaultValue: string.Empty,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanging: (bindable, oldvalue, newvalue) =>
               {
                   ((ExtendFieldUploadAAJIFotoControls)bindable).TextBinary = (string)newvalue;
               });

        private bool autoLock = false;

        /// <summary>
        /// Hidden until ShowCustomButton is set. Its clicks are forwarded to CustomButtonClick.
        /// </summary>
        private Button CustomButton;
        /// <summary>
        /// Taken from MainPage once, at construction. The camera's no-camera alert is shown on this
        /// page even if MainPage changes later.
        /// </summary>
        private Page page;
        private ExtendLabel lblPlaceHolder;
        private ExtendLabel lblHint;
        private Entry txtData;
        private Image imgView;
        /// <summary>
        /// Hidden entry that holds the server-relative thumbnail path. Every change to its text
        /// reloads the preview through TxtFileUrl_TextChanged.
        /// </summary>
        private EntryFieldTextEdit txtFileUrl;
        /// <summary>
        /// Preview container. The reload paths clear it and add a fresh Image, while the upload
        /// handlers only swap the Source of whatever imgView currently refers to.
        /// </summary>
        private StackLayout layoutImg;
        private Button btnGallery;
        private Button btnCamera;

        public bool AutoLock
        {
            get { return autoLock; }
            set { autoLock = value; }
        }

        private string fieldBinding = "";
        /// <summary>
        /// Write-only. It binds TextBinaryProperty to the given path on the BindingContext and
        /// keeps the value for uploads. An empty value becomes "/" only after the first Thumbnail
        /// parameter array is built, so that first request sends "" as Attribute and every later
        /// request sends "/".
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
        /// Passes the binding path to the hidden path entry. Once bound, a changed source value
        /// raises TextChanged and reloads the preview.
        /// </summary>
        public string FieldBindingUrl
        {
            set
            {
                txtFileUrl.FieldBinding = value;
            }
        }

        /// <summary>
        /// Downloads the image at url. A url whose first five characters are "https" sends the
        /// "handlerssl" message and uses a client built on App.hdl; any other url uses a default
        /// client. A first GET checks for status 200, and only then does a second GET fetch the
        /// bytes into a MemoryStream. Any other status returns null. Exceptions are not caught
        /// here; callers handle them. Urls shorter than five characters make Substring throw.
        /// </summary>
        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;
            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");

                using (var wc = new HttpClient(App.hdl))
                {
                    var req = await wc.GetAsync(url);
                    if ((int)req.StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (var wc = new HttpClient())
                {
                    var req = await wc.GetAsync(url);
                    if ((int)req.StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            return imageData;
        }

        /// <summary>
        /// Acts only while the path entry is empty, filling it from the saved draft. Setting
        /// txtFileUrl.Text here also raises TxtFileUrl_TextChanged, which loads the same thumbnail
        /// on its own, in addition to the load below.
        /// </summary>
        public async void LoadImage()
        {
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                var obj = new HttpRequest();
                var data = await obj.RequestJSONObject(HttpRequest.RESTServices.Agen,
                    HttpRequest.METHOD.GET,
                    "DataDraftRefAAJI",
                    string.Format("idmember={0}", App.CurrentUser.USERID, ""),
                    typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;

                // A missing draft, a "/" or an empty Foto_URL clears the path and leaves the
                // current preview untouched.
                if (data != null && data.Foto_URL != "/" && data.Foto_URL != "")
                {
                    txtFileUrl.Text = data.Foto_URL + ".thumb";
                    // "/api/" is removed from the API setting to get the host. For example, an
                    // APIURL of "x/api/" and a Foto_URL of "p.jpg" give "x/p.jpg.thumb".
                    string url = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + data.Foto_URL + ".thumb";
                    Stream imageData = null;
                    try
                    {
                        imageData = await GetStreamFromUrl(url);
                    }
                    catch
                    {
                        // A failed download returns with the path already set and the old preview
                        // still shown.
                        return;
                    }

                    layoutImg.Children.Clear();
                    imgView = new Image
                    { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };

                    // The factory returns the same downloaded stream on every call. A null stream
                    // from a non-200 reply leaves the new Image empty.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        return imageData;
                    });

                    layoutImg.Children.Add(imgView);
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }
        }

        public ExtendFieldUploadAAJIFotoControls()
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
            // Init must run after CustomButton and txtFileUrl exist, because it wires the button
            // and places both in the layout.
            page = Xamarin.Forms.Application.Current.MainPage;
            txtFileUrl = new EntryFieldTextEdit { IsVisible = false, MaxLength = 500 };
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;
            Init();
        }

        /// <summary>
        /// Runs on every change to the path entry, whether from typing, binding, an upload or
        /// LoadImage.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));
            // An empty path falls back to the saved draft. As in LoadImage, a Foto_URL of "/" or ""
            // leaves the path empty.
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                var obj = new HttpRequest();
                var data = await obj.RequestJSONObject(HttpRequest.RESTServices.Agen,
                    HttpRequest.METHOD.GET,
                    "DataDraftRefAAJI",
                    string.Format("idmember={0}", App.CurrentUser.USERID, ""),
                    typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;

                // Assigning the text here raises this handler again from inside itself. The nested
                // call sees a non-empty path and loads the thumbnail too.
                if (data != null && data.Foto_URL != "/" && data.Foto_URL != "")
                { 
                    txtFileUrl.Text = data.Foto_URL + ".thumb";
                } else
                {
                    txtFileUrl.Text = "";
                }
            }

            // The download is posted back to the main thread because it replaces children of
            // layoutImg. Awaiting Task.Run finishes once the work is posted, not once the image
            // has loaded.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // "/" is skipped as well as empty text, matching the draft values treated as
                    // no photo.
                    if (!string.IsNullOrEmpty(txtFileUrl.Text) &&
                         txtFileUrl.Text != "/")
                    {
                        // Any failure, including a network error, is swallowed and leaves the
                        // previous preview in place.
                        try
                        {
                            // The path is used as it stands, with no ".thumb" added here, because
                            // the uploads and the draft lookup already store it with that suffix.
                            string url = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + txtFileUrl.Text;
                            Stream imageData = null;
                            imageData = await GetStreamFromUrl(url);

                            layoutImg.Children.Clear();
                            imgView = new Image
                            { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };

                            imgView.Source = ImageSource.FromStream(() =>
                            {
                                return imageData;
                            });

                            layoutImg.Children.Add(imgView);
                        }
                        catch { }
                    }
                });
            });
        }

        /// <summary>
        /// The constructor calls it once. It creates the labels and the preview, wires the button
        /// handlers, and stacks everything into one vertical column.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += CustomButton_Clicked;
            txtData = new Entry { IsVisible = false };
            lblPlaceHolder = new ExtendLabel { FontSize = App.PixelRatioTextSize * 14, TextColor = Color.Gray, VerticalTextAlignment = TextAlignment.Center };
            lblHint = new ExtendLabel { FontSize = App.PixelRatioTextSize * 12, TextColor = Color.Gray, VerticalTextAlignment = TextAlignment.Center, IsVisible = false };

            imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
            // Bundled placeholder shown until a thumbnail or a new photo replaces it.
            imgView.Source = "gallery128.png";
            layoutImg = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Silver, HeightRequest = 150 };
            layoutImg.Children.Add(imgView);

            btnGallery = new Button { BorderRadius = 4, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.FromHex("#11C0EC"), TextColor = Color.White, WidthRequest = 73 };
            btnGallery.Image = (FileImageSource)ImageSource.FromFile("gallery.png");
            btnGallery.Clicked += BtnGallery_Clicked;

            btnCamera = new Button { BorderRadius = 4, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.FromHex("#11C0EC"), TextColor = Color.White, WidthRequest = 73 };
            btnCamera.Image = (FileImageSource)ImageSource.FromFile("camera.png");
            btnCamera.Clicked += async (s, e) =>
            {
                // Without a usable camera the user gets an alert and nothing is uploaded.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // Front camera, saved to the album, file named from the current time, with the
                // longest side limited to 768 pixels.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Fabrikam",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = CameraDevice.Front
                });

                // A cancelled capture returns before any upload; the dialog is hidden even though
                // it was not shown yet in this handler.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }
                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

                byte[] dataFull = null;

                // The stream is kept in Binary, rewound, and read into dataFull with a single Read
                // call sized to the whole stream length.
                var strm = file.GetStream();
                if (strm != null)
                {
                    Binary = strm;
                    Binary.Seek(0, 0);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    HttpRequest req = null;
                    BindingUpload responseBinary = null;
                    bool loop = true;
                    // Thumbnail upload loop. Each attempt uses a new HttpRequest, and a null reply
                    // counts as a failure. "Ya" retries with the dialog shown again; "Tidak"
                    // returns, leaving the path and preview unchanged.
                    while (loop)
                    {
                        req = new HttpRequest();
                        KeyValuePair<string, string>[] param = new KeyValuePair<string, string>[]
                        {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Thumbnail")
                        };

                        if (fieldBinding == "")
                        {
                            fieldBinding = "/";
                        }

                        responseBinary = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", param, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (responseBinary == null)
                        {
                            responseBinary = new BindingUpload { STATUS = false };
                        }

                        if (!responseBinary.STATUS)
                        {
                            App.PageHome.HideDialog();
                            var check = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                            if (!check)
                            {
                                App.PageHome.HideDialog();
                                return;
                            }
                            else
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            }
                        }
                        else
                        {
                            loop = false;
                        }
                    }

                    // Full-size upload of the same bytes, reusing the request object from the last
                    // thumbnail attempt. Declining a retry here returns after the thumbnail has
                    // already been accepted, without updating the path.
                    while (true)
                    {
                        KeyValuePair<string, string>[] param = new KeyValuePair<string, string>[]
                        {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Full")
                        };

                        responseBinary = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", param, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (responseBinary == null)
                        {
                            responseBinary = new BindingUpload { STATUS = false };
                        }

                        if (!responseBinary.STATUS)
                        {
                            App.PageHome.HideDialog();
                            var check = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                            if (!check)
                            {
                                App.PageHome.HideDialog();
                                return;
                            }
                            else
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Only the Full reply's PATH is used. Setting the text raises TextChanged,
                    // which downloads that thumbnail and can replace the preview assigned just
                    // below.
                    txtFileUrl.Text = responseBinary.PATH + ".thumb";
                    // The factory opens a new stream from the captured file and disposes the file
                    // on its first call.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        var photoStream = file.GetStream();
                        file.Dispose();
                        return photoStream;
                    });
                    // The shared app value holds the path without the ".thumb" suffix.
                    App.CurrentFotoAAJI = responseBinary.PATH;
                }

                App.PageHome.HideDialog();
            };

            // Gallery and camera buttons sit side by side in a 150-wide row under the preview.
            var WidthControl = new StackLayout { Orientation = StackOrientation.Horizontal };
            WidthControl.Children.Add(btnGallery);
            WidthControl.Children.Add(btnCamera);
            WidthControl.WidthRequest = 150;

            var mainViewColumn = new StackLayout { };
            mainViewColumn.Children.Add(layoutImg);
            mainViewColumn.HorizontalOptions = LayoutOptions.FillAndExpand;
            mainViewColumn.BackgroundColor = Color.Silver;
            mainViewColumn.HeightRequest = 150;
            mainViewColumn.WidthRequest = 150;

            // Top-to-bottom order: placeholder label, preview, buttons, custom button, hint, then
            // the hidden path entry.
            var paddedView = new StackLayout { Orientation = StackOrientation.Vertical };
            paddedView.Children.Add(lblPlaceHolder);
            paddedView.Children.Add(mainViewColumn);
            paddedView.Children.Add(WidthControl);
            paddedView.Children.Add(CustomButton);
            paddedView.Children.Add(lblHint);
            paddedView.Children.Add(txtFileUrl);
            paddedView.WidthRequest = 150;

            Children.Add(paddedView);
        }

        /// <summary>
        /// Raised only by clicks on the custom button, with that button's sender and arguments.
        /// </summary>
        public event EventHandler CustomButtonClick;

        void CustomButton_Clicked(object sender, EventArgs e)
        {
            // Si el evento tiene receptores, llevamos a cabo un ClickHandler
            if (CustomButtonClick != null)
                CustomButtonClick(sender, e);
        }

        /// <summary>
        /// Shows or hides the custom button; it is hidden by default.
        /// </summary>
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
        /// Unlike the camera handler, this one shows the wait dialog before it checks support or
        /// opens the picker.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                // The alert is not awaited, so the handler returns right away.
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }

            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Full,
            });

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;
            double FileSize = 0;
            Stream fotoStream = file.GetStream();

            if (fotoStream != null)
            {
                // Size in KiB. A stream of 2,097,152 bytes gives 2048, which is over the 1024
                // limit and so gets resized; exactly 1024 is not resized.
                FileSize = fotoStream.Length / 1024d;
            }

            if (FileSize > 1024) //1 Mb
            {
                // The resized copy is written next to the original with ".order" appended, and its
                // returned stream replaces the picked one for the upload.
                fotoStream = await Xamarin.Forms.DependencyService.Get<Utils.IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
            }

            if (fotoStream != null)
            {
                Binary = fotoStream;
                Binary.Seek(0, 0);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                string foto = Convert.ToBase64String(dataFull);

                HttpRequest req = null;
                BindingUpload responseBinary = null;
                bool loop = true;
                // Same thumbnail-then-full upload and retry rules as the camera handler, applied
                // to the possibly resized bytes.
                while (loop)
                {
                    req = new HttpRequest();
                    KeyValuePair<string, string>[] param = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Thumbnail")
                    };

                    if (fieldBinding == "")
                    {
                        fieldBinding = "/";
                    }

                    responseBinary = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", param, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (responseBinary == null)
                    {
                        responseBinary = new BindingUpload { STATUS = false };
                    }

                    if (!responseBinary.STATUS)
                    {
                        App.PageHome.HideDialog();
                        var check = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (!check)
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        else
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }
                    else
                    {
                        loop = false;
                    }
                }

                while (true)
                {
                    KeyValuePair<string, string>[] param = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Full")
                    };

                    responseBinary = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", param, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (responseBinary == null)
                    {
                        responseBinary = new BindingUpload { STATUS = false };
                    }

                    if (!responseBinary.STATUS)
                    {
                        App.PageHome.HideDialog();
                        var check = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (!check)
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        else
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                txtFileUrl.Text = responseBinary.PATH + ".thumb";
                // The preview reads the originally picked file, not the resized copy that was
                // uploaded.
                imgView.Source = ImageSource.FromStream(() =>
                {
                    var strm = file.GetStream();
                    file.Dispose();
                    return strm;
                });
                // Shared path without ".thumb", as in the camera handler.
                App.CurrentFotoAAJI = responseBinary.PATH;
            }
            App.PageHome.HideDialog();
        }

        #region Text Binary

        /// <summary>
        /// Holds the last photo stream read for upload; it is not cleared after the upload.
        /// </summary>
        private Stream Binary { get; set; }

        /// <summary>
        /// Backed by the hidden txtData entry, so the bound value is kept there and not shown.
        /// </summary>
        public string TextBinary
        {
            get { return txtData.Text; }
            set
            {
                txtData.Text = value;
                var text = txtData.Text;
            }
        }

        public double WidthImage { get; set; }

        public double HeightImage { get; set; }

        public string PlaceHolder
        {
            get { return lblPlaceHolder.Text; }
            set
            {
                lblPlaceHolder.Text = value;
            }
        }

        /// <summary>
        /// The hint label is shown only when the value has non-whitespace text. The value must not
        /// be null, since Trim is called on it.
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

        #endregion

    }
}
