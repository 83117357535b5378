/*
 * A Xamarin.Forms control for one document image: it shows a preview, lets the user take or pick a
 * photo, uploads the bytes and keeps the returned server path. A hidden txtFileUrl field holds
 * that path plus ".thumb". LoadImage and its TextChanged handler build a URL from the API root and
 * that path, download the preview and swap it into layoutImg. When the field is empty they first
 * ask the DataDraftRefAAJI endpoint for the current user's NPWP_URL. Both photo handlers send the
 * same bytes twice, as Thumbnail and then Full, then write the path back to the field and to
 * App.CurrentNPWPAAJI. The constructor must create CustomButton and txtFileUrl before Init,
 * because Init wires and places them.
 */
using System;
using System.Net;
using LorveBex.Utils;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Threading.Tasks;
using LorveBex.Models;

namespace LorveBex.Controls
{
    using Xamarin.Forms;
    using EAF.Utils;
    using System.IO;
    using XLabs.Forms.Controls;

    public class ExtendFieldUploadAAJINPWPControls : StackLayout
    {
        private bool autoLock = false;

        public bool AutoLock
        {
            get { return autoLock; }
            set
            {
                autoLock = value;
            }
        }

        #region TextBinaryProperty

        /// <summary>
        /// Two-way bindable text, default "". Its propertyChanging callback copies each incoming
        /// value into TextBinary, which stores it in the hidden txtData entry, so the bound value
        /// lives in that entry's Text.
        /// </summary>
        public static BindableProperty TextBinaryProperty =
                  BindableProperty.Create<ExtendFieldUploadAAJINPWPControls, string>(p => p.TextBinary, "",
                  BindingMode.TwoWay,
                propertyChanging: (bindable, oldvalue, newvalue) =>
                {
                    var ctrl = bindable as ExtendFieldUploadAAJINPWPControls;
                    ctrl.TextBinary = newvalue;
                });

        /// <summary>
        /// Serves as the binding path for TextBinaryProperty, as the upload "Attribute" parameter
        /// and as a path argument to UploadJSONObject. The upload handlers replace "" with "/".
        /// </summary>
        private string fieldBinding = "";

        /// <summary>
        /// Write-only. It records the path and binds TextBinaryProperty to that path on this
        /// control's BindingContext.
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
        /// Forwards the path to the hidden txtFileUrl field, so the stored file path binds
        /// separately from TextBinary.
        /// </summary>
        public string FieldBindingUrl
        {
            set
            {
                txtFileUrl.FieldBinding = value;
            }
        }
        #endregion

        private Button CustomButton;
        /// <summary>
        /// Taken from Application.Current.MainPage at construction time. The camera alert is shown
        /// on this page, not on App.PageHome.
        /// </summary>
        private Page page;

        #region Getter / Setter

        /// <summary>
        /// These accessors delegate straight to child controls, so they depend on the constructor
        /// having created CustomButton and on Init having created lblPlaceHolder.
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

        #endregion

        public event EventHandler CustomButtonClick;
        private ExtendLabel lblPlaceHolder, lblHint;
        private Entry txtData;

        private Image imgView;

        private EntryFieldTextEdit txtFileUrl;
        private StackLayout layoutImg;

        /// <summary>
        /// Holds the stream of the last photo taken or picked. The handlers rewind it to the start
        /// before copying it into a byte array.
        /// </summary>
        private Stream Binary
        {
            get; set;
        }

        /// <summary>
        /// Returns a MemoryStream of the image at url, or null when the status is not 200. For
        /// https it posts "handlerssl" on MessagingCenter and uses the shared App.hdl handler; any
        /// other scheme uses a default HttpClient. Network exceptions reach the caller.
        /// </summary>
        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;

            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");
                using (var client = new HttpClient(App.hdl))
                {
                    // A status-only check. The image is then fetched a second time by
                    // GetByteArrayAsync, and any status other than 200 returns null.
                    var response = await client.GetAsync(url);

                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new System.IO.MemoryStream(await client.GetByteArrayAsync(url));
                    }
                }

            }
            else
            {
                using (var client = new HttpClient())
                {
                    var response = await client.GetAsync(url);

                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new System.IO.MemoryStream(await client.GetByteArrayAsync(url));
                    }
                }
            }

            return imageData;
        }

        #region Methods

        /// <summary>
        /// Load the saved draft image when no file url is set
        /// </summary>
        public async void LoadImage()
        {
            // A field already holding a path means an image is set or loading, so the draft lookup
            // runs only when it is empty.
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                HttpRequest request = new HttpRequest();
                var result = await request.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}",
                           App.CurrentUser.USERID, ""), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;

                // A path of "/" or "" counts as no saved image. That also clears the field.
                if (result != null && result.NPWP_URL != "/" && result.NPWP_URL != "")
                {
                    txtFileUrl.Text = result.NPWP_URL + ".thumb";
                    // Removing "/api/" from the configured API URL gives the server root. A base
                    // "<root>/api/" and path "p" yield "<root>/p.thumb".
                    string url = EAF.Utils.ApplicationSettings.APIURL.Replace("/api/", "") + "/" + result.NPWP_URL + ".thumb";
                    System.IO.Stream imageData = null;
                    try
                    {
                        imageData = await GetStreamFromUrl(url);
                    }
                    catch
                    {
                        // On a failed download the old preview stays, because layoutImg is cleared
                        // only after the stream arrives.
                        return;
                    }

                    layoutImg.Children.Clear();

                    // A new Image replaces the old one, so imgView points at the one on screen and
                    // the upload handlers set the source of the current preview.
                    imgView = new Image
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 150
                    };

                    // The lambda returns the captured stream. If the download gave a non-200
                    // status, imageData is null and the preview shows nothing.
                    imgView.Source = ImageSource.FromStream(() => imageData);
                    layoutImg.Children.Add(imgView);
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }
        }

        private void CustomButton_Clicked(object sender, EventArgs e)
        {
            // Relays the click with the button as sender. Without subscribers nothing happens.
            if (CustomButtonClick != null)
                CustomButtonClick(sender, e);
        }

        public ExtendFieldUploadAAJINPWPControls()
        {
            // Created here, before Init, because Init attaches the Clicked handler and adds this
            // button to the layout. Hidden until ShowCustomButton is set.
            CustomButton = new Button
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                FontSize=App.RatioTextSize
            };
            page = Application.Current.MainPage;
            // Hidden field that holds the current server path. Its TextChanged handler is what
            // refreshes the preview.
            txtFileUrl = new EntryFieldTextEdit
            {
                IsVisible = false,
                MaxLength = 500
            };
            this.txtFileUrl.TextChanged += TxtFileUrl_TextChanged;

            Init();
        }

        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            // Rereads the value from TextProperty and writes it back to Text, so the following
            // checks work on the bindable property's value.
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                HttpRequest request = new HttpRequest();
                // Same draft lookup as LoadImage: a stored NPWP_URL other than "/" or "" becomes
                // the path with ".thumb" added, and anything else empties the field.
                var result = await request.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}",
                           App.CurrentUser.USERID, ""), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;

                if (result != null && result.NPWP_URL != "/" && result.NPWP_URL != "")
                {                    
                    txtFileUrl.Text = result.NPWP_URL+".thumb";
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }

            // Task.Run only hops off the caller's context. The download and the layout swap run
            // through BeginInvokeOnMainThread, because layoutImg is a view and must change on the
            // UI thread.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // "/" is the empty marker the upload code uses, so it is not fetched.
                    if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                    {
                        try
                        {
                            // The URL is built as in LoadImage, but txtFileUrl.Text already ends
                            // in ".thumb" here.
                            string url = EAF.Utils.ApplicationSettings.APIURL.Replace("/api/", "") + "/" + txtFileUrl.Text;
                            System.IO.Stream imageData = null;
                            imageData = await GetStreamFromUrl(url);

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
                        catch
                        {

                        }
                    }
                });

            });
        }

        #region Init

        /// <summary>
        /// Builds the child views and the tree: placeholder, grey image box, gallery/camera row,
        /// custom button, hint and the hidden URL field. It expects CustomButton and txtFileUrl to
        /// exist already, so it is called from the constructor after they are created.
        /// </summary>
        public void Init()
        {
            this.CustomButton.Clicked += CustomButton_Clicked;

            // Never added to the layout. It only stores the TextBinary value.
            txtData = new Entry()
            {
                IsVisible = false
            };
            lblPlaceHolder = new ExtendLabel
            {
                FontSize = (App.PixelRatioTextSize * 14),
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
            };

            lblHint = new ExtendLabel
            {
                FontSize = (App.PixelRatioTextSize * 12),
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            imgView = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 150                
            };

            // Placeholder picture shown until a preview is downloaded or a photo is chosen.
            imgView.Source = "gallery128.png";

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
            // Camera flow: check support, take a photo, read it into memory, upload Thumbnail then
            // Full with a retry prompt on each failure, then show the photo and store the path.
            btnCamera.Clicked += async (s, e) =>
            {
                if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable ||
               !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // Uses the front camera and limits the longer side to 768 px at quality 75. The
                // photo is also saved to the album under a yyyyMMddHHmmss.jpg name in
                // MemberPhotos.
                var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "MemberPhotos",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front
                });

                // The user cancelled. The progress dialog is not shown yet at this point.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                var dataFull = default(byte[]);
                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                Stream stream = file.GetStream();
                if (stream != null)
                {
                    this.Binary = stream;
                    // The stream is rewound and copied whole into dataFull. The (int) cast caps
                    // the length that can be read.
                    this.Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new byte[this.Binary.Length];
                    this.Binary.Read(dataFull, 0, (int)this.Binary.Length);
                }

                if (dataFull != null)
                {
                    HttpRequest request;
                    KeyValuePair<string, string>[] param;
                    BindingUpload result;

                    while (true)
                    {
                        request = new HttpRequest();
                        // The array is built before "" is swapped for "/". On the first try with
                        // an empty fieldBinding, Attribute is sent as "" while the call's argument
                        // is already "/"; retries and the Full loop send "/".
                        param = new[] { new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN)
                        , new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID)
                        , new KeyValuePair<string, string>("Attribute", fieldBinding)
                        , new KeyValuePair<string, string>("Tipe", "Thumbnail")
                    };
                        if (fieldBinding == "")
                        {
                            fieldBinding = "/";
                        }

                        result = await request.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", param, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                        // A null or non-JSON result counts as a failed upload, so it reaches the
                        // retry prompt instead of throwing.
                        if (result == null)
                            result = new BindingUpload { STATUS = false };

                        if (result.STATUS)
                            break;

                        App.PageHome.HideDialog();
                        // "Tidak" (false) ends the flow without changing the path. "Ya" shows the
                        // dialog again and repeats only the step that failed.
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }

                    // Starts only after the Thumbnail upload succeeds. It reuses the last
                    // HttpRequest from the first loop and sends the same bytes with Tipe Full.
                    while (true)
                    {
                        KeyValuePair<string, string>[] param2 = new[] { new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN)
                        , new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID)
                        , new KeyValuePair<string, string>("Attribute", fieldBinding)
                        , new KeyValuePair<string, string>("Tipe", "Full")
                    };

                        result = await request.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", param2, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                        if (result == null)
                            result = new BindingUpload { STATUS = false };

                        if (result.STATUS)
                            break;

                        App.PageHome.HideDialog();
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                    // The field gets the Full result's PATH with ".thumb" added, the same form
                    // LoadImage uses. App.CurrentNPWPAAJI below gets the bare PATH.
                    txtFileUrl.Text = result.PATH+".thumb";
                    // The preview opens a new stream from the media file when the image loads,
                    // then disposes the file.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        Stream cek = file.GetStream();
                        file.Dispose();
                        return cek;
                    });
                    App.CurrentNPWPAAJI = result.PATH;
                }
                App.PageHome.HideDialog();
            };

            StackLayout stackButton = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = {
                    btnGallery,
                    btnCamera
                },
                WidthRequest = 150,
            };

            StackLayout layoutImg2 = new StackLayout
            {
                Children = {
                    layoutImg
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150,
                WidthRequest = 150,
            };

            StackLayout sl = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = {
                    lblPlaceHolder,
                    layoutImg2,      
                    stackButton,
                    CustomButton,
                    lblHint,
                    txtFileUrl
                },
                WidthRequest = 150
            };
            this.Children.Add(sl);
        }

        #endregion Init

        public string TextBinary
        {
            get { return this.txtData.Text; }
            set
            {
                this.txtData.Text = value;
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

        public string Hint
        {
            get { return lblHint.Text; }
            set
            {
                lblHint.IsVisible = false;
                if (value.Trim() != "")
                    lblHint.IsVisible = true;

                lblHint.Text = value;
            }
        }

        private Button btnGallery;
        private Button btnCamera;

        /// <summary>
        /// Gallery flow: the same two-step upload as the camera handler, except the progress dialog
        /// opens first and large files are resized before reading.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
            if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                // The dialog is hidden before the alert so the message is visible.
                await App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }
            else
            {
                // Picked at full size. Any shrinking is done below by IImageService.
                var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                {
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full
                });

                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                var dataFull = default(byte[]);

                double lfile = 0;
                Stream stream = file.GetStream();
                if (stream != null)
                {
                    // Size in KiB: 2,621,440 bytes gives 2560, which is over 1024 and gets
                    // resized. 800,000 bytes gives about 781 and is sent as is.
                    lfile = stream.Length / 1024d;
                }

                if (lfile > 1024)
                {
                    // The platform service fits the image within 768×768, writes it next to the
                    // original with ".order" added, and returns that stream in place of the
                    // original.
                    stream = await DependencyService.Get<IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768f, 768f);
                }

                // Also catches a null stream from the resize service. In that case dataFull stays
                // null and nothing is uploaded.
                if (stream != null)
                {
                    this.Binary = stream;
                    this.Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new byte[this.Binary.Length];
                    this.Binary.Read(dataFull, 0, (int)this.Binary.Length);
                }

                if (dataFull != null)
                {
                    HttpRequest request;
                    KeyValuePair<string, string>[] param;
                    BindingUpload result;

                    while (true)
                    {
                        request = new HttpRequest();
                        param = new[] { new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN)
                        , new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID)
                        , new KeyValuePair<string, string>("Attribute", fieldBinding)
                        , new KeyValuePair<string, string>("Tipe", "Thumbnail")
                    };
                        if (fieldBinding == "")
                        {
                            fieldBinding = "/";
                        }

                        result = await request.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", param, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                        if (result == null)
                            result = new BindingUpload { STATUS = false };

                        if (result.STATUS)
                            break;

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
                        KeyValuePair<string, string>[] param2 = new[] { new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN)
                        , new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID)
                        , new KeyValuePair<string, string>("Attribute", fieldBinding)
                        , new KeyValuePair<string, string>("Tipe", "Full")
                    };

                        result = await request.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", param2, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                        if (result == null)
                            result = new BindingUpload { STATUS = false };

                        if (result.STATUS)
                            break;

                        App.PageHome.HideDialog();
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                    // On success the field and App.CurrentNPWPAAJI get the same values as in the
                    // camera flow. The preview shows the picked file, not the resized copy.
                    txtFileUrl.Text = result.PATH + ".thumb";
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        Stream cek = file.GetStream();
                        file.Dispose();
                        return cek;
                    });
                    App.CurrentNPWPAAJI = result.PATH;
                }
            }

            // Closes the dialog on success and on the path where no bytes were read. The earlier
            // returns already hid it.
            App.PageHome.HideDialog();

        }
        #endregion Methods
    }
}
