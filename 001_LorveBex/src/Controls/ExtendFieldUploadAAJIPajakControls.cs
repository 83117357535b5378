/*
 * Shows an image field that takes a photo from the camera or gallery, uploads the bytes to the
 * User service's UploadAAJI endpoint twice (first as Thumbnail, then as Full) and shows a preview.
 * The hidden txtFileUrl entry holds the server-relative path of the preview. Any change to it runs
 * TxtFileUrl_TextChanged, whether it comes from FieldBindingUrl, a finished upload or the draft
 * lookup. That handler downloads the path through GetStreamFromUrl and swaps a fresh Image into
 * layoutImg. FieldBinding names the bound property behind TextBinary and is also the Attribute
 * sent with each upload. The constructor must create CustomButton and txtFileUrl before Init
 * builds the layout that uses them.
 */
using LorveBex.Models;
using LorveBex.Utils;
using EAF.Utils;
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Controls
{
    public class ExtendFieldUploadAAJIPajakControls : StackLayout
    {
        /// <summary>
        /// Two-way bindable text. Its change callback writes the new value through TextBinary into
        /// the hidden txtData entry, and FieldBinding attaches it to a path on the BindingContext.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadAAJIPajakControls, string>(p => p.TextBinary, "", BindingMode.TwoWay, null, null, (bindable, oldvalue, newvalue) => { ((ExtendFieldUploadAAJIPajakControls)bindable).TextBinary = newvalue; });
        private bool autoLock = false;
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
        /// Binding path name. It is also sent as the Attribute form value and as the fourth
        /// UploadJSONObject argument, where an empty value is first turned into "/".
        /// </summary>
        private string fieldBinding = "";
        public string FieldBinding
        {
            set
            {
                fieldBinding = value;
                // Binds TextBinaryProperty to the property named by value, so the control follows
                // whatever BindingContext it later receives.
                this.SetBinding(TextBinaryProperty, value);
            }
        }

        public string FieldBindingUrl
        {
            set
            {
                // Forwards the path to the hidden url entry, so a bound value arriving there
                // raises TextChanged and loads the preview.
                txtFileUrl.FieldBinding = value;
            }
        }

        private Button CustomButton;
        public event EventHandler CustomButtonClick;
        private Page page;
        private ExtendLabel lblPlaceHolder;
        private ExtendLabel lblHint;
        private Entry txtData;
        private Image imgView;
        private EntryFieldTextEdit txtFileUrl;
        private StackLayout layoutImg;

        /// <summary>
        /// Returns the whole response body as a MemoryStream, or null when the first GET does not
        /// answer 200. Each image costs two requests: GetAsync checks the status, then
        /// GetByteArrayAsync fetches the bytes again.
        /// </summary>
        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;

            // A url whose first five characters are "https" sends "handlerssl" on MessagingCenter
            // and uses a client built on App.hdl, while any other url uses a default HttpClient.
            // Substring needs the url to have at least five characters.
            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");
                using (var wc = new HttpClient(App.hdl))
                {
                    HttpResponseMessage response = await wc.GetAsync(url);
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    else
                        imageData = null;
                }
            }
            else
            {
                using (var wc = new HttpClient())
                {
                    HttpResponseMessage response = await wc.GetAsync(url);
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    else
                        imageData = null;
                }
            }

            return imageData;
        }

        /// <summary>
        /// Reloads the preview from the current txtFileUrl path. The download runs on a pool
        /// thread, and only the layout change goes back to the main thread. Exceptions are
        /// swallowed at each level, so a thrown error leaves the previous preview untouched. A
        /// non-200 answer still replaces it with an Image whose stream is null.
        /// </summary>
        public async void LoadImage()
        {
            try
            {
                if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                {
                    await Task.Run(async () =>
                    {
                        try
                        {
                            // Removes every "/api/" from the API base, then adds "/" and the
                            // relative path. A base ending in "/api/" plus the path p.jpg.thumb
                            // becomes the base without that segment, then "/", then p.jpg.thumb.
                            string url = (ApplicationSettings.APIURL.Replace("/api/", "") + "/" + txtFileUrl.Text);
                            var imageData = await GetStreamFromUrl(url);

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    // A new Image is built instead of reusing the old one, and
                                    // imgView is pointed at it, so later uploads set their local
                                    // preview on the control that is actually shown.
                                    layoutImg.Children.Clear();
                                    imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
                                    imgView.Source = ImageSource.FromStream(() => imageData);
                                    layoutImg.Children.Add(imgView);
                                }
                                catch { }
                            });
                        }
                        catch { }
                    });
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Captures Application.Current.MainPage once. The page field is used only for the
        /// no-camera alert, so a MainPage replaced after construction is not seen there.
        /// </summary>
        public ExtendFieldUploadAAJIPajakControls()
        {
            this.CustomButton = new Button
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                FontSize = App.RatioTextSize
            };

            page = Application.Current.MainPage;

            // Hidden entry that carries the preview path, capped at 500 characters. It must exist
            // before Init adds it to the layout.
            txtFileUrl = new EntryFieldTextEdit { IsVisible = false, MaxLength = 500 };
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;
            
            Init();
        }

        /// <summary>
        /// Rereads the text from the bindable property. If that text is empty, it falls back to the
        /// stored draft for App.CurrentUser.USERID from the Agen service's DataDraftRefAAJI call. A
        /// SuratKeteranganPajak_URL that is non-empty and not "/" becomes the path with ".thumb"
        /// appended; otherwise the path is cleared.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));

            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                var req = new HttpRequest();

                var aaji = await req.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID, ""), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;
                if (aaji != null && aaji.SuratKeteranganPajak_URL != "/" && aaji.SuratKeteranganPajak_URL != "")
                {
                    txtFileUrl.Text = aaji.SuratKeteranganPajak_URL + ".thumb";
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }

            // Task.Run only posts work back to the main thread. Unlike LoadImage, the request here
            // is started from the main thread and resumes there. Any exception from the request or
            // the layout change is swallowed.
            await Task.Run(() => {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                        {
                            string url = (ApplicationSettings.APIURL.Replace("/api/", "") + "/" + txtFileUrl.Text);

                            var imageData = await GetStreamFromUrl(url);
                            
                                layoutImg.Children.Clear();
                                imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
                                imgView.Source = ImageSource.FromStream(() => imageData);
                                layoutImg.Children.Add(imgView);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                });
            });
        }

        /// <summary>
        /// Builds the visual tree and wires the button handlers. It needs CustomButton and
        /// txtFileUrl to exist already, and each call subscribes the handlers again and appends
        /// another copy of the layout to this StackLayout.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += CustomButton_Clicked;

            // Hidden entry that only stores the value of TextBinary.
            this.txtData = new Entry
            {
                IsVisible = false
            };

            this.lblPlaceHolder = new ExtendLabel
            {
                FontSize = App.PixelRatioTextSize * 14,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center
            };

            this.lblHint = new ExtendLabel
            {
                FontSize = App.PixelRatioTextSize * 12,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            // Placeholder picture shown until a photo or server thumbnail replaces it. The loaders
            // clear and refill layoutImg, the container it sits in.
            imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
            imgView.Source = "gallery128.png";
            layoutImg = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Silver, HeightRequest = 150 };
            layoutImg.Children.Add(imgView);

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
            // Takes a front-camera photo, then runs the same two-stage upload as
            // BtnGallery_Clicked without the size check. The capture is already limited to 768
            // pixels by MaxWidthHeight.
            btnCamera.Clicked += async (s, e) =>
            {

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // The file name is the current time to the second, so two photos taken in the same
                // second get the same name.
                var Photos = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "AgentDocs",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = CameraDevice.Front
                });

                // A cancelled capture returns null. The dialog is hidden here even though this
                // path has not shown it yet.
                if (Photos == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

                // Binary keeps the photo stream, and dataFull receives its bytes read from
                // position zero. If there is no stream, dataFull stays null and the handler only
                // hides the dialog at the end.
                byte[] dataFull = null;
                var SteamFull = Photos.GetStream();
                if (SteamFull != null)
                {
                    this.Binary = SteamFull;
                    Binary.Seek(0, System.IO.SeekOrigin.Begin);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    var req = new HttpRequest();
                    // Thumbnail stage, repeated until the service reports STATUS true. A null
                    // reply, or one that is not a BindingUpload, counts as a failure. Declining
                    // the retry returns before any Full upload is sent.
                    while (true)
                    {
                        var data = new KeyValuePair<string, string>[]
                        {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", this.fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Thumbnail")
                        };
                        // The Attribute pair above is built before this check. On the first pass
                        // it still carries the empty value while the upload argument gets "/", and
                        // later passes see "/" in both.
                        if (fieldBinding == "")
                            fieldBinding = "/";

                        var BindingUpload = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", data, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        
                        if (BindingUpload == null)
                            BindingUpload = new BindingUpload { STATUS = false };

                        if (BindingUpload.STATUS == true)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            bool ya = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                            if (ya)
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            }
                            else
                            {
                                App.PageHome.HideDialog();
                                return;
                            }
                        }
                    }

                    // Full stage: sends the same bytes again with Tipe set to Full, and only this
                    // reply's PATH is kept. Declining a retry here just leaves the loop, so the
                    // dialog is still hidden below.
                    while (true)
                    {
                        var BindingUpload = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", new KeyValuePair<string, string>[]
                        {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", this.fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Full")
                        }, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                        if (BindingUpload == null)
                            BindingUpload = new BindingUpload { STATUS = false };

                        if (BindingUpload.STATUS == true)
                        {
                            // Setting the path raises TxtFileUrl_TextChanged, which loads
                            // PATH.thumb from the server and then swaps a new Image into
                            // layoutImg.
                            txtFileUrl.Text = BindingUpload.PATH + ".thumb";
                            // Until that swap, the current image shows the local photo. The
                            // factory takes a stream from the MediaFile and then disposes the
                            // file.
                            imgView.Source = ImageSource.FromStream(() =>
                            {
                                var cek = Photos.GetStream();
                                Photos.Dispose();
                                return cek;
                            });

                            // App.CurrentPajakAAJI gets the path without the ".thumb" suffix that
                            // the preview path carries.
                            App.CurrentPajakAAJI = BindingUpload.PATH;
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            bool ya = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                            if (ya)
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                // Reached after a successful Full upload, after a declined Full retry, or when no
                // bytes were read.
                App.PageHome.HideDialog();
            };
            var StackUpload = new StackLayout { Orientation = StackOrientation.Horizontal, WidthRequest = 150 };
            StackUpload.Children.Add(btnGallery);
            StackUpload.Children.Add(btnCamera);

            var StackLayoutImg = new StackLayout();
            StackLayoutImg.Children.Add(layoutImg);
            StackLayoutImg.HorizontalOptions = LayoutOptions.FillAndExpand;
            StackLayoutImg.BackgroundColor = Color.Silver;
            StackLayoutImg.HeightRequest = 150;
            StackLayoutImg.WidthRequest = 150;

            var StackVertikal = new StackLayout { Orientation = StackOrientation.Vertical, WidthRequest = 150 };
            StackVertikal.Children.Add(lblPlaceHolder);
            StackVertikal.Children.Add(StackLayoutImg);
            StackVertikal.Children.Add(StackUpload);
            StackVertikal.Children.Add(CustomButton);
            StackVertikal.Children.Add(lblHint);
            StackVertikal.Children.Add(txtFileUrl);

            this.Children.Add(StackVertikal);
        }

        /// <summary>
        /// Passes the internal button's click on with its original sender. Nothing happens when no
        /// handler is attached.
        /// </summary>
        private void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (CustomButtonClick != null)
                CustomButtonClick(sender, e);
        }

        /// <summary>
        /// CustomButton starts hidden, and this property toggles it.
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

        Button btnGallery;
        Button btnCamera;
        /// <summary>
        /// Shows the wait dialog before checking support, so each early exit must hide it again.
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

            // PhotoSize.Full keeps the picked file at its original size, so large files are
            // handled by the check below.
            var Photos = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Full
            });

            if (Photos == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;

            // Size in kilobytes. A 2,097,152-byte file gives 2048, which is above 1024, so it is
            // resized. A 512,000-byte file gives 500 and is sent as it is. With no stream, len
            // stays 0.
            var len = 0.0;
            var SteamFull = Photos.GetStream();
            if (SteamFull != null)
            {
                len = (double)SteamFull.Length / 1024;
            }

            if (len > 1024)
            {
                // Passes the original path, that path with ".order" appended, and a 768 by 768
                // limit to IImageService.ResizeImageSave, then uses the stream it returns. A null
                // result leaves dataFull null, so nothing is uploaded.
                SteamFull = await Xamarin.Forms.DependencyService.Get<IImageService>().ResizeImageSave(Photos.Path, Photos.Path + ".order", 768, 768);
            }

            if (SteamFull != null)
            {
                this.Binary = SteamFull;
                Binary.Seek(0, System.IO.SeekOrigin.Begin);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                var req = new HttpRequest();
                // Thumbnail stage, with the same retry and early-return rules as the camera
                // handler.
                while (true)
                {
                    var data = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", this.fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Thumbnail")
                    };
                    if (fieldBinding == "")
                        fieldBinding = "/";

                    var BindingUpload = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", data, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                    if (BindingUpload == null)
                        BindingUpload = new BindingUpload { STATUS = false };

                    if (BindingUpload.STATUS == true)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        bool ya = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (ya)
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                    }
                }

                // Full stage. A success stores PATH, and a declined retry falls through to hide
                // the dialog.
                while (true)
                {
                    var BindingUpload = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", this.fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Full")
                    }, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                    if (BindingUpload == null)
                        BindingUpload = new BindingUpload { STATUS = false };

                    if (BindingUpload.STATUS == true)
                    {
                        txtFileUrl.Text = BindingUpload.PATH + ".thumb";
                        // The local preview reads Photos.GetStream, the picked file itself, not
                        // the resized bytes that were uploaded.
                        imgView.Source = ImageSource.FromStream(() =>
                        {
                            var cek = Photos.GetStream();
                            Photos.Dispose();
                            return cek;
                        });

                        App.CurrentPajakAAJI = BindingUpload.PATH;
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        bool ya = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (ya)
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            App.PageHome.HideDialog();
        }
        /// <summary>
        /// Stream whose bytes were last read for upload. Each pick or capture replaces it.
        /// </summary>
        private Stream Binary { get; set; }

        /// <summary>
        /// Reads and writes txtData.Text directly. The callback on TextBinaryProperty is what feeds
        /// bound values into it.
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

        public double WidthImage { get; set; }
        public double HeightImage { get; set; }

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

        /// <summary>
        /// The label is visible only when the trimmed value is non-empty. A whitespace-only hint is
        /// still stored as text but stays hidden.
        /// </summary>
        public string Hint
        {
            get
            {
                return lblHint.Text;
            }
            set
            {
                lblHint.IsVisible = false;
                if (value.Trim() != "")
                    lblHint.IsVisible = true;

                lblHint.Text = value;
            }
        }
    }
}
