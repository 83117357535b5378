/*
 * Provides a Xamarin.Forms form field that lets the user pick or take a photo, uploads it to the
 * server and shows a thumbnail of the stored file. The constructor creates the custom button and
 * the hidden URL entry, then Init builds the rest of the layout and wires the gallery and camera
 * handlers. Both handlers read the photo into a byte array and post it twice to UploadAAJI, first
 * tagged Thumbnail and then Full, retrying while the user agrees. On success they write the
 * returned path into the hidden URL field and App.CurrentSPKAAJI. Changes to that field, or a call
 * to LoadImage, fetch the draft record when the field is empty and download the thumbnail into the
 * image box through GetStreamFromUrl.
 */
using LorveBex.Models;
using LorveBex.Utils;
using EAF.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LorveBex.Controls
{
    /// <summary>
    /// The control adds a single vertical stack as its only child; every view in it is built in
    /// code.
    /// </summary>
    public class ExtendFieldUploadAAJISPKControls : StackLayout
    {
        /// <summary>
        /// Raised with the inner button as sender whenever CustomButton is clicked; see
        /// CustomButton_Clicked.
        /// </summary>
        public event EventHandler CustomButtonClick;
        /// <summary>
        /// Two-way bindable text with an empty default. Before the value changes, propertyChanging
        /// copies the new value into TextBinary, which stores it in the hidden txtData entry, so
        /// the binding and txtData stay in step.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create(
                                    (ExtendFieldUploadAAJISPKControls x) => x.TextBinary,
                                    "",
                                     BindingMode.TwoWay,
                                     propertyChanging: (bindable, oldvalue, newvalue) =>
                                     {
                                         var control = (ExtendFieldUploadAAJISPKControls)bindable;
                                         control.TextBinary = (string)newvalue;
                                     }
                            );
        private bool autoLock = false;
        public bool AutoLock { get { return autoLock; } set { autoLock = value; } }

        /// <summary>
        /// Holds the name given to FieldBinding. The upload handlers send it as the Attribute
        /// header and the path argument, and replace an empty value with "/" before the first
        /// upload.
        /// </summary>
        private string fieldBinding = "";
        public string FieldBinding
        {
            set
            {
                fieldBinding = value;
                // Binds TextBinary to the BindingContext property of that name, so a change on
                // either side flows to the other.
                this.SetBinding(TextBinaryProperty, value);
            }
        }
        public string FieldBindingUrl
        {
            set
            {
                // Passes the name on to the hidden URL field, whose own binding is handled by
                // EntryFieldTextEdit.
                txtFileUrl.FieldBinding = value;
            }
        }
        Button CustomButton;
        /// <summary>
        /// Captured once at construction. Only the camera's no-camera alert uses it, while every
        /// other alert goes through App.PageHome.
        /// </summary>
        Page page;
        ExtendLabel lblPlaceHolder;
        ExtendLabel lblHint;
        Entry txtData;
        Image imgView;
        /// <summary>
        /// Hidden entry holding the server path of the current thumbnail. Its TextChanged handler
        /// drives the image download.
        /// </summary>
        EntryFieldTextEdit txtFileUrl;
        StackLayout layoutImg;
        Button btnGallery;
        Button btnCamera;

        public ExtendFieldUploadAAJISPKControls()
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
            page = Xamarin.Forms.Application.Current.MainPage;
            txtFileUrl = new EntryFieldTextEdit { IsVisible = false, MaxLength = 500 };
            // Subscribed before Init, so any text set after construction refreshes the image.
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;

            // Init runs last because it subscribes to CustomButton.Clicked and places txtFileUrl
            // in the layout, so both must already exist.
            Init();
        }
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            // Re-reads the bindable TextProperty and writes it back to Text, so the checks below
            // see the value the binding set.
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                HttpRequest req = new HttpRequest();
                // With no path yet, the current member's draft record is requested. string.Format
                // ignores the extra empty argument, giving idmember followed by the USERID.
                var data = (await req.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID, ""), typeof(MST_DAFTAR_AAJI))) as MST_DAFTAR_AAJI;
                // A path of "/" or "" counts as none and clears the field. Otherwise the thumbnail
                // suffix is appended to the stored path.
                if (data != null && data.SPK_URL != "/" && data.SPK_URL != "")
                {
                    txtFileUrl.Text = data.SPK_URL + ".thumb";
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }
            // The download and the view swap are queued on the main thread, where layoutImg may be
            // changed. Awaiting Task.Run waits only for the queueing, not for the download.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Any failure, including a download that throws, is swallowed and leaves the
                    // previous image in place.
                    try
                    {
                        if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                        {
                            // Every "/api/" segment is removed from the base request URL, then "/"
                            // and the relative path are appended. A base ending in "/api/" thus
                            // becomes the site root followed by the stored thumbnail path.
                            var imageData = await GetStreamFromUrl(string.Concat(App.MainUrlRequest.Replace("/api/", ""), "/", txtFileUrl.Text));
                            // The old image is removed and a fresh Image takes its place. imgView
                            // is repointed to it, so later uploads set the source on the image
                            // that is actually shown.
                            layoutImg.Children.Clear();
                            imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150, };
                            imgView.Source = ImageSource.FromStream(() => imageData);
                            layoutImg.Children.Add(imgView);

                        }
                    }
                    catch
                    {
                    }
                });
            });
        }
        /// <summary>
        /// Downloads url into a MemoryStream, or returns null when the first response is not 200.
        /// The scheme test reads the first five characters, so a url shorter than that throws
        /// ArgumentOutOfRangeException; both callers catch it.
        /// </summary>
        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;

            if (url.Substring(0, 5) == "https")
            {
                // For https the "handlerssl" message is sent before the request, and the client
                // uses the shared App.hdl handler. Plain http uses a default HttpClient.
                MessagingCenter.Send<object>(this, "handlerssl");
                using (var wc = new HttpClient(App.hdl))
                {
                    {
                        // A GET checks the status first. Only a 200 leads to a second GET that
                        // fetches the bytes, so each image that loads costs two requests.
                        var response = await wc.GetAsync(url);
                        var statuscode = response.StatusCode;
                        if ((int)statuscode == 200)
                        {
                            imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                        }
                    }
                }
            }
            else
            {
                using (var wc = new HttpClient())
                {
                    {
                        var response = await wc.GetAsync(url);
                        var statuscode = response.StatusCode;
                        if ((int)statuscode == 200)
                        {
                            imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                        }
                    }
                }
            }
            return imageData;
        }
        /// <summary>
        /// Public counterpart of the empty-field path in TxtFileUrl_TextChanged. It acts only while
        /// the URL field is empty. A null record or a "/" path clears the field, and an empty path
        /// leaves it as is. A failed download returns before the image box is touched, though the
        /// field already holds the new path.
        /// </summary>
        public async void LoadImage()
        {
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                HttpRequest req = new HttpRequest();
                var data = (await req.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID, ""), typeof(MST_DAFTAR_AAJI))) as MST_DAFTAR_AAJI;
                if (data != null)
                {
                    if (data.SPK_URL != "/")
                    {
                        if (data.SPK_URL != "")
                        {
                            txtFileUrl.Text = data.SPK_URL + ".thumb";
                            string picurl = string.Concat(App.MainUrlRequest.Replace("/api/", ""), "/", data.SPK_URL, ".thumb");
                            Stream imageData = null;
                            try
                            {
                                imageData = await GetStreamFromUrl(picurl);
                            }
                            catch
                            {
                                return;
                            }

                            {
                                // The current image is replaced by a new one, and imgView is
                                // repointed to it.
                                layoutImg.Children.Clear();
                                imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150, };
                                imgView.Source = ImageSource.FromStream(() => imageData);
                                layoutImg.Children.Add(imgView);
                            }
                        }
                    }
                    else
                    {
                        txtFileUrl.Text = "";
                    }
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }
        }
        /// <summary>
        /// Builds every child except CustomButton and txtFileUrl, which the constructor creates
        /// first, and wires the gallery and camera handlers.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += CustomButton_Clicked;
            txtData = new Entry
            {
                IsVisible = false,
            };

            lblPlaceHolder = new ExtendLabel
            {
                FontSize = App.PixelRatioTextSize * 14,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblHint = new ExtendLabel
            {
                FontSize = App.PixelRatioTextSize * 12,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false,

            };
            
            imgView = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 150,
            };
            // Placeholder artwork, shown until a thumbnail is loaded or a photo is uploaded.
            imgView.Source = ImageSource.FromFile("gallery128.png");
            layoutImg = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150
            };
            layoutImg.Children.Add(imgView);

            btnGallery = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest=73
            };
            btnGallery.Image = (FileImageSource)ImageSource.FromFile("gallery.png");
            btnGallery.Clicked += BtnGallery_Clicked;

            btnCamera = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest=73
            };
            btnCamera.Image = (FileImageSource)ImageSource.FromFile("camera.png");

            btnCamera.Clicked += async (s, e) =>
            {
                // Without a usable camera the handler shows an alert and stops before any wait
                // dialog opens.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // Uses the front camera and scales the photo so its longer side fits 768 pixels,
                // at quality 75. It is saved to the album under a name built from the local time
                // in yyyyMMddHHmmss form.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "AppPhotos",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = CameraDevice.Front
                });
                // A cancelled capture returns here. The wait dialog opens only after a photo
                // exists.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }
                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                byte[] dataFull = null;
                // The whole capture is copied into dataFull from the start of the stream, and the
                // stream is kept in Binary.
                Stream binary = file.GetStream();
                if (binary != null)
                {
                    Binary = binary;
                    Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, (int)Binary.Length);
                }
                if (dataFull != null)
                {
                    // Two upload stages follow. The first loop posts the bytes tagged Thumbnail
                    // and the second posts the same bytes tagged Full. Each loop repeats until
                    // STATUS is true or the user answers No.
                    BindingUpload upStatus = null;
                    HttpRequest req = null;
                    while (true)
                    {
                        req = new HttpRequest();
                        // Headers are built before an empty name becomes "/". On a first pass with
                        // no field name, the Attribute header is therefore empty while the path
                        // argument is "/"; retries and the Full stage send "/" in both.
                        var headers = new[] {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Thumbnail")
                        };
                        if (fieldBinding == "")
                        {
                            fieldBinding = "/";
                        }
                        upStatus = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", headers, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        // A null reply, or one that is not a BindingUpload, counts as a failure,
                        // so the retry prompt appears.
                        if (upStatus == null) upStatus = new BindingUpload { STATUS = false };
                        if (upStatus.STATUS) break;
                        App.PageHome.HideDialog();
                        // The dialog is hidden so the question can be seen. Ya reopens the dialog
                        // and retries; Tidak ends the handler with nothing stored.
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                    while (true)
                    {
                        var headerfull = new[] {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Full")
                        };
                        // Reuses the HttpRequest from the thumbnail stage.
                        upStatus = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", headerfull, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (upStatus == null) upStatus = new BindingUpload { STATUS = false };
                        if (upStatus.STATUS) break;
                        App.PageHome.HideDialog();
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                    // The path is stored only after both stages succeed: with ".thumb" in the URL
                    // field, and without it in App.CurrentSPKAAJI.
                    txtFileUrl.Text = upStatus.PATH + ".thumb";

                    // The preview comes from the local file, not the server. When the image loads,
                    // the factory reopens the file stream and disposes the MediaFile.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        var stream = file.GetStream();
                        file.Dispose();
                        return stream;
                    });
                    App.CurrentSPKAAJI = upStatus.PATH;
                }
                App.PageHome.HideDialog();

            };

            // The gallery and camera buttons, 73 wide each, sit side by side under the image box.
            StackLayout galleryCamera = new StackLayout { Orientation = StackOrientation.Horizontal };
            galleryCamera.Children.Add(btnGallery);
            galleryCamera.Children.Add(btnCamera);
            galleryCamera.WidthRequest = 150;

            StackLayout imgC = new StackLayout { 

            };

            imgC.Children.Add(layoutImg);
            imgC.HorizontalOptions = LayoutOptions.FillAndExpand;
            imgC.BackgroundColor = Color.Silver;
            imgC.HeightRequest = 150;
            imgC.WidthRequest = 150;

            // Vertical order is placeholder, image box, buttons, custom button, hint, then the
            // hidden URL field, all within a column 150 wide.
            StackLayout sdivider = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    lblPlaceHolder,
                    imgC,
                    galleryCamera,
                    CustomButton,
                    lblHint,
                    txtFileUrl

                },
                WidthRequest = 150
            };

            this.Children.Add(sdivider);
        }
        /// <summary>
        /// Forwards the click with the button as sender; nothing happens when there are no
        /// subscribers.
        /// </summary>
        void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (CustomButtonClick != null)
            {
                CustomButtonClick(sender, e);
            }
        }
        /// <summary>
        /// Shows or hides the button that raises CustomButtonClick. The button starts hidden.
        /// </summary>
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
        /// Runs the same two-stage upload as the camera handler, for a picked photo. It also
        /// shrinks large picks and reports the stored path in an alert at the end.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            // The wait dialog opens before the support check, so the unsupported branch closes it
            // before returning.
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                await App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }
            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.Full });

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;
            double length = 0;

            Stream binary = file.GetStream();
            if (binary != null)
            {
                // Size in kilobytes. A missing stream leaves it at 0, which skips the resize and
                // leaves dataFull null, so the handler only hides the dialog.
                length = binary.Length / 1024d;
            }
            // Above 1024 KB the picture goes through the platform IImageService to fit 768 by 768.
            // The result is written beside the original with an ".order" suffix, and that stream
            // replaces the original. Example: a 2,097,152-byte pick is 2048 KB and is resized,
            // while a 512,000-byte pick is 500 KB and is sent unchanged.
            if (length > 1024)
            {
                binary = await DependencyService.Get<IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
            }
            if (binary != null)
            {
                Binary = binary;
                Binary.Seek(0, SeekOrigin.Begin);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, (int)Binary.Length);
            }
            if (dataFull != null)
            {
                BindingUpload upStatus = null;
                HttpRequest req = null;
                while (true)
                {
                    req = new HttpRequest();
                    var headers = new[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Thumbnail")
                    };
                    if (fieldBinding == "")
                    {
                        fieldBinding = "/";
                    }
                    // Same retry rules as the camera handler: a failed stage prompts the user, and
                    // a No answer returns with nothing stored.
                    upStatus = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", headers, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (upStatus == null) upStatus = new BindingUpload { STATUS = false };
                    if (upStatus.STATUS) break;
                    App.PageHome.HideDialog();
                    if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                    {
                        App.PageHome.HideDialog();
                        return;
                    }
                    App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                }
                while (true)
                {
                    var headerfull = new[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Full")
                    };
                    upStatus = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", headerfull, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (upStatus == null) upStatus = new BindingUpload { STATUS = false };
                    if (upStatus.STATUS) break;
                    App.PageHome.HideDialog();
                    if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                    {
                        App.PageHome.HideDialog();
                        return;
                    }
                    App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                }
                // As in the camera handler, the path is stored only after both stages succeed.
                txtFileUrl.Text = upStatus.PATH + ".thumb";

                imgView.Source = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    file.Dispose();
                    return stream;
                });
                App.CurrentSPKAAJI = upStatus.PATH;
                // Shows the stored path and the status as text; the answer is not used.
                await App.PageHome.DisplayAlert("Upload Gambar", string.Concat(upStatus.PATH, " ", upStatus.STATUS.ToString()), "Ya", "Tidak");
            }
            App.PageHome.HideDialog();
        }
        /// <summary>
        /// Last stream read for upload, kept after its bytes are copied.
        /// </summary>
        Stream Binary { set; get; }
        /// <summary>
        /// Backed by the hidden txtData entry, so the bound value is never shown on screen.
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
                string tes = txtData.Text;
            }
        }
        public double WidthImage { set; get; }
        public double HeightImage { set; get; }
        public string PlaceHolder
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
        public string Hint
        {
            get
            {
                return lblHint.Text;
            }
            set
            {
                // The hint label is visible only when the trimmed text is non-empty. A null value
                // throws at Trim.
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
