/*
 * Provides an image-upload field that lets the user pick a photo from the gallery or take one with
 * the camera, posts the bytes to the "UploadCS" user service, and then shows a preview. A
 * successful upload runs two passes with the same bytes, one tagged "Thumbnail" and one tagged
 * "Full". Each pass retries as long as the user agrees after a failure. The returned path plus
 * ".thumb" goes into the hidden txtFileUrl entry, and the full path goes into
 * App.CurrentLampiran1. Whenever that entry's text changes, TxtFileUrl_TextChanged downloads the
 * stored image from the API host and replaces the preview, and LoadImage triggers the same
 * download on demand.
 */
using EAF.Utils;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using LorveBex.Models;
using LorveBex.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorveBex.Controls
{
    /// <summary>
    /// Vertical control: a placeholder label, a silver 150-unit image box, a row with gallery and
    /// camera buttons, an optional custom button, a hint label and the hidden URL entry.
    /// </summary>
    public class ExtendFieldUploadCsControls : StackLayout
    {

        /// <summary>
        /// Two-way bindable text with a default of "". Before the stored value changes, the
        /// callback copies the new value into TextBinary, which writes it to the hidden txtData
        /// entry, so the entry and the binding stay in step.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadCsControls, string>((x => x.TextBinary), "", BindingMode.TwoWay, propertyChanging: (BindableObject bindable, string oldvalue, string newvalue) =>
        {
            ((ExtendFieldUploadCsControls)bindable).TextBinary = newvalue;
        });

        /// <summary>
        /// Stored and returned only; no other member of this class reads it.
        /// </summary>
        private bool autoLock;
        private string fieldBinding;
        public bool AutoLock
        {
            get => this.autoLock;
            set
            {
                this.autoLock = value;
            }
        }
        /// <summary>
        /// The path given here does two jobs: it binds TextBinaryProperty to that path of the
        /// BindingContext, and it is sent as the Attribute value and the path argument of every
        /// upload.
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
        /// Forwards the binding path to the hidden URL entry, which holds the server-relative image
        /// path.
        /// </summary>
        public string FieldBindingUrl
        {
            set
            {
                this.txtFileUrl.FieldBinding = value;
            }
        }

        /// <summary>
        /// Reuses the text-changed handler with null arguments, which the handler never reads, so
        /// the image currently named in txtFileUrl is fetched and shown.
        /// </summary>
        public void LoadImage()
        {
            this.TxtFileUrl_TextChanged(null, null);
        }
        /// <summary>
        /// Returns a MemoryStream of the response bytes, or null when the first GET does not answer
        /// 200 OK. A successful fetch issues two requests: GetAsync to check the status, then
        /// GetByteArrayAsync for the body.
        /// </summary>
        private async Task<System.IO.Stream> GetStreamFromUrl(String url)
        {
            System.IO.Stream imageData = null;
            // Scheme test on the first five characters; "https" URLs first send the "handlerssl"
            // message and then use the App.hdl handler, while every other URL uses a default
            // HttpClient.
            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send((object)this, "handlerssl");
                using(var wc = new HttpClient(App.hdl))
                {
                    if ((await wc.GetAsync(url)).StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new System.IO.MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (var wc = new HttpClient())
                {
                    if ((await wc.GetAsync(url)).StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new System.IO.MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            return imageData;
        }


        /// <summary>
        /// fieldBinding starts as "" so the upload code can turn it into "/" later. CustomButton
        /// stays hidden until ShowCustomButton is set.
        /// </summary>
        public ExtendFieldUploadCsControls()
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
            // Captured once at construction; the camera's "No camera available" alert is shown on
            // this page rather than on App.PageHome.
            this.page = Xamarin.Forms.Application.Current.MainPage;
            this.txtFileUrl = new EntryFieldTextEdit() { IsVisible = false, MaxLength = 500 };
            // Subscribed before Init adds txtFileUrl to the layout, so every later Text
            // assignment, including the one after an upload, can raise the server download.
            this.txtFileUrl.TextChanged += this.TxtFileUrl_TextChanged;
            // Init must run after CustomButton and txtFileUrl exist, because it subscribes to the
            // first and places both in the layout.
            this.Init();
        }
        /// <summary>
        /// The download runs inside Device.BeginInvokeOnMainThread, so the awaited Task.Run only
        /// posts the work. The handler returns before the image has been fetched.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            // Sets Text from the raw TextProperty value through Convert.ToString, so a null value
            // becomes "".
            this.txtFileUrl.Text = Convert.ToString(this.txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // An empty path or a bare "/" means no image is stored, and the current
                        // preview is kept.
                        if (!String.IsNullOrEmpty(this.txtFileUrl.Text) && this.txtFileUrl.Text != "/")
                        {
                            // Every "/api/" is removed from the API URL, and "/" plus the stored
                            // relative path is appended. For example, "X/api/" with "p.jpg.thumb"
                            // gives "X/p.jpg.thumb".
                            var url = $"{ApplicationSettings.APIURL.Replace("/api/", "")}/{this.txtFileUrl.Text}";
                            System.IO.Stream imageData = await this.GetStreamFromUrl(url);
                            // The box is cleared and a new Image takes its place, so imgView then
                            // points at this downloaded image. If the status was not OK, the new
                            // Image gets a null stream.
                            this.layoutImg.Children.Clear();
                            this.imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
                            this.imgView.Source = ImageSource.FromStream(() => imageData);
                            this.layoutImg.Children.Add(this.imgView);
                        }
                    }
                    catch
                    {

                    }
                });
            });

        }
        /// <summary>
        /// Builds the child controls and the layout tree, and wires the gallery, camera and
        /// custom-button handlers.
        /// </summary>
        public void Init()
        {
            this.CustomButton.Clicked += this.CustomButton_Clicked;
            this.txtData = new Entry { IsVisible = false };

            this.lblPlaceHolder = new ExtendLabel { FontSize = App.PixelRatioTextSize * 14, TextColor = Color.Gray, VerticalTextAlignment = TextAlignment.Center };
            this.lblHint = new ExtendLabel { FontSize = App.PixelRatioTextSize * 12, TextColor = Color.Gray, VerticalTextAlignment = TextAlignment.Center, IsVisible = false };

            // Initial preview is the bundled "gallery128.png" until an upload or a download
            // replaces it.
            this.imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
            this.imgView.Source = "gallery128.png";
            this.layoutImg = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Silver, HeightRequest = 150 };
            this.layoutImg.Children.Add(this.imgView);

            this.btnGallery = new Button { BorderRadius = 4, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.FromHex("#11C0EC"), TextColor = Color.White, WidthRequest = 73 };
            this.btnGallery.Image = (FileImageSource)ImageSource.FromFile("gallery.png");
            this.btnGallery.Clicked += this.BtnGallery_Clicked;

            this.btnCamera = new Button { BorderRadius = 4, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.FromHex("#11C0EC"), TextColor = Color.White, WidthRequest = 73 };
            this.btnCamera.Image = (FileImageSource)ImageSource.FromFile("camera.png");
            // The camera path matches the gallery path, except that the photo is shrunk by the
            // media plugin and never by IImageService.
            this.btnCamera.Clicked += async (s, e) =>
            {
                // Both checks must pass: the device needs a camera and the plugin must support
                // taking photos.
                if (!(CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported))
                {
                    await this.page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }
                var media = CrossMedia.Current;


                // The name is the local time to the second plus ".jpg". The photo is limited to
                // 768 on its longer side at quality 75, saved to the album, and the front camera
                // is preferred.
                var btn = new StoreCameraMediaOptions
                {
                    Directory = "Photos",
                    Name = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = CameraDevice.Front
                };
                var file = await media.TakePhotoAsync(btn);


                // A null file means the user cancelled. No dialog has been shown yet on this path,
                // so HideDialog only makes sure none stays open.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                byte[] dataFull = null;
                System.IO.Stream p = file.GetStream();
                // The whole stream is read into dataFull after rewinding. Binary keeps this stream
                // as the last one uploaded.
                if (p != null)
                {
                    this.Binary = p;
                    this.Binary.Seek(0, System.IO.SeekOrigin.Begin);
                    dataFull = new Byte[this.Binary.Length];
                    this.Binary.Read(dataFull, 0, dataFull.Length);
                }
                if (dataFull != null)
                {
                    HttpRequest req;
                    BindingUpload res;
                    // Thumbnail pass: it loops until STATUS is true. A null response counts as a
                    // failure, and declining the retry prompt jumps to _end, which skips the Full
                    // pass and all state updates.
                    while (true)
                    {
                        req = new HttpRequest();
                        // This pair array is built before the "" to "/" step below, so on the
                        // first pass Attribute carries fieldBinding as it was.
                        KeyValuePair<string, string>[] user = {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", this.fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Thumbnail")

                        };
                        // An empty binding becomes "/" for this call and every later one, since
                        // the field itself is changed.
                        if (this.fieldBinding == "")
                            this.fieldBinding = "/";
                        res = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadCS", user, this.fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (res == null)
                            res = new BindingUpload { STATUS = false };

                        if (res.STATUS)
                            break;
                        else
                        {
                            App.PageHome.HideDialog();
                            if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                                goto _end;
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }

                    // Full pass: it reuses the req from the last Thumbnail attempt and sends the
                    // same bytes with Tipe "Full", using the same retry and cancel rules.
                    while (true)
                    {
                        KeyValuePair<string, string>[] user = {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", this.fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Full")

                        };
                        res = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadCS", user, this.fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (res == null)
                            res = new BindingUpload { STATUS = false };
                        if (res.STATUS)
                            break;
                        else
                        {
                            App.PageHome.HideDialog();
                            if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                                goto _end;
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }
                    // Only the ".thumb" variant of the returned path is stored. Assigning it can
                    // raise TxtFileUrl_TextChanged, which later replaces this local preview with
                    // the server copy.
                    this.txtFileUrl.Text = res.PATH + ".thumb";

                    // The preview is read from the captured file; the lambda opens a new stream
                    // and disposes the MediaFile when it is called.
                    this.imgView.Source = ImageSource.FromStream(
                        () =>
                        {
                            System.IO.Stream cek = file.GetStream();
                            file.Dispose();
                            return cek;
                        }
                    );
                    // The full path without ".thumb" is published to shared App state for other
                    // screens to read.
                    App.CurrentLampiran1 = res.PATH;
                }
                // Shared exit of both passes and of a cancelled retry, so the progress dialog is
                // always hidden.
                _end:
                App.PageHome.HideDialog();
            };

            var stlBtnUpload = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { this.btnGallery, this.btnCamera }, WidthRequest = 150 };

            var stlImg = new StackLayout { Children = { this.layoutImg }, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Silver, HeightRequest = 150, WidthRequest = 150 };

            var strUpload = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    this.lblPlaceHolder,
                    stlImg,
                    stlBtnUpload,
                    this.CustomButton,
                    this.lblHint,
                    this.txtFileUrl
                },
                WidthRequest = 150
            };
            this.Children.Add(strUpload);
        }

        /// <summary>
        /// Forwards the click to CustomButtonClick subscribers only when at least one is attached.
        /// </summary>
        private void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (this.CustomButtonClick != null)
                this.CustomButtonClick(sender, e);
        }

        public event EventHandler CustomButtonClick;

        public bool ShowCustomButton
        {
            get
            {
                return this.CustomButton.IsVisible;
            }
            set
            {
                this.CustomButton.IsVisible = value;
            }
        }
        public bool ShowPlaceHolder
        {
            get
            {
                return this.lblPlaceHolder.IsVisible;
            }
            set
            {
                this.lblPlaceHolder.IsVisible = value;
            }
        }
        public String TextCustomButton
        {
            get
            {
                return this.CustomButton.Text;
            }
            set
            {
                this.CustomButton.Text = value;
            }
        }


        /// <summary>
        /// Gallery upload: the progress dialog opens first and is hidden on every exit, whether the
        /// picker is unsupported, cancelled, declined or successful.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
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
            // Size in KB: the byte length divided by 1024. For example, 2,097,152 bytes gives 2048
            // KB and is resized, while 500,000 bytes gives about 488 KB and is sent unchanged.
            double length = 0;
            byte[] dataFull = null;
            System.IO.Stream cekImageDimen = file.GetStream();
            #region Load properti image size
            if (cekImageDimen != null)
            {
                length = Convert.ToDouble(cekImageDimen.Length) / 1024;
            }
            if (length > 1024)//cek ukuran gambar 1 MB = 1024 KB
            {
                // Larger files are replaced by the image service's result, at most 768×768, saved
                // next to the original with ".order" appended. That returned stream is the one
                // uploaded.
                cekImageDimen = await DependencyService.Get<LorveBex.Utils.IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
            }
            #endregion
            // If the stream was null, or the resize returned null, nothing is uploaded and only
            // the dialog is hidden.
            if (cekImageDimen != null)
            {
                this.Binary = cekImageDimen;
                this.Binary.Seek(0, System.IO.SeekOrigin.Begin);
                dataFull = new Byte[this.Binary.Length];
                this.Binary.Read(dataFull, 0, dataFull.Length);
            }
            if (dataFull != null)
            {
                String base64Str = System.Convert.ToBase64String(dataFull);

                HttpRequest req;
                BindingUpload res;
                // Same two-pass upload as the camera button: Thumbnail until it succeeds or the
                // user declines, then Full with the same req and bytes.
                while (true)
                {
                    req = new HttpRequest();
                    KeyValuePair<string, string>[] user = {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", this.fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Thumbnail")

                    };
                    if (this.fieldBinding == "")
                        this.fieldBinding = "/";
                    res = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadCS", user, this.fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (res == null)
                        res = new BindingUpload { STATUS = false };

                    if (res.STATUS)
                        break;
                    else
                    {
                        App.PageHome.HideDialog();
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            goto _end;
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }

                }
                while (true)
                {
                    KeyValuePair<string, string>[] user = {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", this.fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Full")

                    };
                    res = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadCS", user, this.fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (res == null)
                        res = new BindingUpload { STATUS = false };

                    if (res.STATUS)
                        break;
                    else
                    {
                        App.PageHome.HideDialog();
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            goto _end;
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                }

                // Stores the thumbnail path. The preview below comes from the picked file, not
                // from the resized stream.
                this.txtFileUrl.Text = res.PATH + ".thumb";
                this.imgView.Source = ImageSource.FromStream(
                    () =>
                    {
                        System.IO.Stream cek = file.GetStream();
                        file.Dispose();
                        return cek;
                    }
                );
                // Publishes the full path, without ".thumb", for other screens.
                App.CurrentLampiran1 = res.PATH;
            }
            _end:
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Holds the last stream read for upload; both buttons overwrite it.
        /// </summary>
        private System.IO.Stream Binary { get; set; }

        /// <summary>
        /// Backed by the hidden txtData entry instead of the bindable property's own store, so
        /// reads return whatever the entry currently holds.
        /// </summary>
        public string TextBinary
        {
            get
            {
                return this.txtData.Text;
            }
            set
            {
                this.txtData.Text = value;
                String t = txtData.Text;
            }
        }


        Button CustomButton;
        Page page;
        public double WidthImage { get; set; }
        public double HeightImage { get; set; }

        ExtendLabel lblPlaceHolder;
        ExtendLabel lblHint;
        /// <summary>
        /// Hidden entry that only serves as the backing store for TextBinary.
        /// </summary>
        Entry txtData;
        Image imgView;
        /// <summary>
        /// Hidden entry holding the server-relative image path; its TextChanged event drives the
        /// download preview.
        /// </summary>
        EntryFieldTextEdit txtFileUrl;
        StackLayout layoutImg;
        Button btnGallery;
        Button btnCamera;
        public string PlaceHolder
        {
            get
            {
                return this.lblPlaceHolder.Text;
            }
            set
            {
                this.lblPlaceHolder.Text = value;
            }
        }

        /// <summary>
        /// The hint label is shown only when the value has text besides whitespace, and the text is
        /// stored either way.
        /// </summary>
        public string Hint
        {
            get
            {
                return this.lblHint.Text;
            }
            set
            {
                this.lblHint.IsVisible = false;
                if (value.Trim() != "")
                    this.lblHint.IsVisible = true;
                this.lblHint.Text = value;
            }
        }
    }
}
