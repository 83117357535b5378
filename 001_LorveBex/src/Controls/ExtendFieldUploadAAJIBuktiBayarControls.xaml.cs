/*
 * Provides a form control for choosing a payment-proof image from the gallery or camera, uploading
 * it and showing a preview. A picked or captured photo is read into a byte array and uploaded
 * twice through UploadAAJI, first as "Thumbnail" and then as "Full". Each upload step retries
 * until the server reports success or the user declines to try again. The resulting server path
 * plus ".thumb" goes into the hidden txtFileUrl field, and App.CurrentBuktiBayarAAJI is set to the
 * path. When that field is empty, LoadImage and the field's TextChanged handler fall back to the
 * member's stored draft record to find an earlier upload and download its thumbnail for the
 * preview.
 */
using System;
using System.Collections.Generic;
using Plugin.Media;
using Xamarin.Forms;

namespace LorveBex.Controls
{
    public class ExtendFieldUploadAAJIBuktiBayarControls : StackLayout
    {
        /// <summary>
        /// Two-way bindable string whose default is "". Its change callback copies each new value
        /// into TextBinary, which stores it in the hidden txtData entry, so a bound source value
        /// lands there.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadAAJIBuktiBayarControls, string>(x => x.TextBinary, "", BindingMode.TwoWay, null, null, (BindableObject bindable, string oldvalue, string newvalue) => ((ExtendFieldUploadAAJIBuktiBayarControls)bindable).TextBinary = newvalue);

        bool autoLock = false;
        /// <summary>
        /// Binding path given through FieldBinding. The upload handlers also send it as the
        /// "Attribute" key and pass it as the upload's path argument, and they replace an empty
        /// value with "/".
        /// </summary>
        string fieldBinding = "";

        Button CustomButton;
        /// <summary>
        /// Captured from Application.Current.MainPage in the constructor and used only for the
        /// camera-unavailable alert; a later change of MainPage does not update it.
        /// </summary>
        Page page;
        ExtendLabel lblPlaceHolder;
        ExtendLabel lblHint;
        /// <summary>
        /// Hidden entry that holds the TextBinary value; it is never shown.
        /// </summary>
        Entry txtData;
        Image imgView;
        /// <summary>
        /// Hidden field holding the relative server path of the preview, normally ending in
        /// ".thumb". Its TextChanged handler reloads the preview, and the download URL is built
        /// from its text.
        /// </summary>
        EntryFieldTextEdit txtFileUrl;
        StackLayout layoutImg;
        Button btnGallery;
        Button btnCamera;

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
        /// Write-only: stores the path and binds TextBinaryProperty to it, so the bound property of
        /// the BindingContext flows into TextBinary.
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
        /// Write-only; hands the path straight to the hidden URL field's own FieldBinding, so the
        /// URL field binds independently of TextBinary.
        /// </summary>
        public string FieldBindingUrl
        {
            set
            {
                this.txtFileUrl.FieldBinding = value;
            }
        }

        /// <summary>
        /// Downloads a URL into a MemoryStream, or returns null when the first response's status is
        /// not 200. A URL beginning with "https" first sends the "handlerssl" message and builds
        /// the client from App.hdl; other URLs use a plain HttpClient. The bytes are copied into
        /// memory, so the returned stream stays readable after the client is disposed in the
        /// finally block. Exceptions are not caught here and reach the caller.
        /// </summary>
        private async System.Threading.Tasks.Task<System.IO.Stream> GetStreamFromUrl(string url)
        {
            System.Net.Http.HttpClient wc = null;
            System.IO.Stream imageData = null;

            try
            {
                //check https
                if (url.Substring(0, 5) == "https")
                {
                    MessagingCenter.Send<object>(this, "handlerssl");
                    wc = new System.Net.Http.HttpClient(App.hdl);

                    var ru = await wc.GetAsync(url);

                    if ((int)ru.StatusCode == 200)
                    {
                        imageData = new System.IO.MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
                else
                {
                    wc = new System.Net.Http.HttpClient();

                    var ru = await wc.GetAsync(url);

                    if ((int)ru.StatusCode == 200)
                    {
                        imageData = new System.IO.MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            finally
            {
                if (wc != null)
                    wc.Dispose();
            }

            return imageData;
        }

        /// <summary>
        /// Fills the preview from the stored draft, but only while the URL field is empty;
        /// otherwise it does nothing.
        /// </summary>
        public async void LoadImage()
        {
            if (string.IsNullOrEmpty(this.txtFileUrl.Text))
            {
                try
                {
                EAF.Utils.HttpRequest req = new EAF.Utils.HttpRequest();
                // GET request for the current user's draft record, passing the user id as
                // idmember.
                LorveBex.Models.MST_DAFTAR_AAJI refobj = await req.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.Agen, EAF.Utils.HttpRequest.METHOD.GET, "DataDraftRefAAJI", String.Format("idmember={0}", App.CurrentUser.USERID, ""), typeof(LorveBex.Models.MST_DAFTAR_AAJI)) as LorveBex.Models.MST_DAFTAR_AAJI;

                // A draft URL of "/" or "" counts as no stored file.
                if (refobj != null && refobj.BuktiBayar_URL != "/" && refobj.BuktiBayar_URL != "")
                {
                    this.txtFileUrl.Text = refobj.BuktiBayar_URL + ".thumb";

                    // The API base loses its "/api/" segment to give the site root. A base of the
                    // form X/api/ yields X + "/" + path + ".thumb".
                    string url = EAF.Utils.ApplicationSettings.APIURL.Replace("/api/", "") + "/" + refobj.BuktiBayar_URL + ".thumb";

                    System.IO.Stream imageData = null;

                    imageData = await GetStreamFromUrl(url);

                    // The old preview image is removed and a new Image is created instead of
                    // reusing imgView, so the preview always shows the freshly downloaded stream.
                    this.layoutImg.Children.Clear();
                    this.imgView = new Image()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 150
                    };
                    this.imgView.Source = ImageSource.FromStream(() => imageData);
                    this.layoutImg.Children.Add(this.imgView);
                }
                else
                {
                    this.txtFileUrl.Text = "";
                }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// CustomButton and txtFileUrl must exist before Init runs, because Init subscribes to the
        /// button's Clicked event and adds the URL field to the layout.
        /// </summary>
        public ExtendFieldUploadAAJIBuktiBayarControls() : base()
        {
            this.CustomButton = new Button()
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                FontSize = App.RatioTextSize
            };

            this.page = Application.Current.MainPage;

            this.txtFileUrl = new EntryFieldTextEdit() { IsVisible = false, MaxLength = 500 };
            this.txtFileUrl.TextChanged += TxtFileUrl_TextChanged;
            Init();
        }  

        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {            
            // Reads the value back through the field's own TextProperty so that a value pushed in by a
            // binding is what the checks below see.
            this.txtFileUrl.Text = Convert.ToString(this.txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));

            // An empty URL falls back to the stored draft. As in LoadImage, a draft URL of "/" or
            // "" counts as no file and leaves the field empty.
            if (string.IsNullOrEmpty(this.txtFileUrl.Text))
            {
                EAF.Utils.HttpRequest req = new EAF.Utils.HttpRequest();
                LorveBex.Models.MST_DAFTAR_AAJI refobj = await req.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.Agen, EAF.Utils.HttpRequest.METHOD.GET, "DataDraftRefAAJI", String.Format("idmember={0}", App.CurrentUser.USERID, "") , typeof(LorveBex.Models.MST_DAFTAR_AAJI)) as LorveBex.Models.MST_DAFTAR_AAJI;

                if (refobj != null && refobj.BuktiBayar_URL != "/" && refobj.BuktiBayar_URL != "")
                {
                    this.txtFileUrl.Text = refobj.BuktiBayar_URL + ".thumb";
                }
                else
                {
                    this.txtFileUrl.Text = "";
                }                
            }

            // The download and the replacement of layoutImg's children are posted to the main
            // thread. The surrounding Task.Run only schedules that post.
            await System.Threading.Tasks.Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A path of "/" is treated like an empty one and leaves the preview untouched.
                    if (!string.IsNullOrEmpty(this.txtFileUrl.Text) && this.txtFileUrl.Text != "/")
                    {
                        try
                        {
                            System.IO.Stream imageData = null;

                            // Unlike LoadImage, no ".thumb" is appended here, because the field's
                            // text already carries that suffix.
                            string url = EAF.Utils.ApplicationSettings.APIURL.Replace("/api/", "") + "/" + this.txtFileUrl.Text;

                            imageData = await GetStreamFromUrl(url);

                            this.layoutImg.Children.Clear();
                            this.imgView = new Image()
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HeightRequest = 150
                            };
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
        /// Builds the visual tree, top to bottom: placeholder label, the 150-high silver image
        /// area, the gallery and camera button row, the optional custom button, the hint label and
        /// the hidden URL field. It is called once from the constructor, and a second call would
        /// add another full set of children and handlers.
        /// </summary>
        public void Init()
        {
            this.CustomButton.Clicked += CustomButton_Clicked;

            txtData = new Entry();
            txtData.IsVisible = false;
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

            this.imgView = new Image()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 150,
                Source = "gallery128.png"
            };

            layoutImg = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150
            };
            layoutImg.Children.Add(imgView);

            btnGallery = new Button()
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };
            btnGallery.Image = (FileImageSource)ImageSource.FromFile("gallery.png");
            btnGallery.Clicked += BtnGallery_Clicked;

            btnCamera = new Button()
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };
            btnCamera.Image = (FileImageSource)ImageSource.FromFile("camera.png");
            // The camera handler follows the same two-stage upload as BtnGallery_Clicked but skips
            // the size check, since the capture options already cap the photo at 768 pixels on its
            // longest side.
            btnCamera.Clicked += async (object s, EventArgs e) =>
            {
                if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                {
                    // Returns before any wait dialog is shown, so there is nothing to hide.
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "Example",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front
                });

                // A cancelled capture returns null. HideDialog is called here although no dialog
                // has been shown yet on this path.
                if (file == null)
                {
                    App.PageHome.HideDialog();

                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

                byte[] dataFull = null;
                System.IO.Stream streamFull = file.GetStream();

                // The whole stream is read into dataFull, and this byte array is what gets
                // uploaded. Binary just keeps a reference to the last stream.
                if (streamFull != null)
                {
                    this.Binary = streamFull;
                    this.Binary.Seek(0, System.IO.SeekOrigin.Begin);
                    dataFull = new byte[this.Binary.Length];
                    this.Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    EAF.Utils.HttpRequest req = null;
                    Models.BindingUpload binduploadresult = null;

                    // Thumbnail stage. A null reply is turned into a failed result, so a failed
                    // request and a refusal from the server both lead to the retry prompt.
                    // Choosing "Ya" (the accept button, so DisplayAlert returns true) repeats the
                    // upload, while "Tidak" ends the handler with nothing stored.
                    while (true)
                    {
                        req = new EAF.Utils.HttpRequest();
                        KeyValuePair<string, string>[] keys = new KeyValuePair<string, string>[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN)
                        , new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID)
                        , new KeyValuePair<string, string>("Attribute", fieldBinding)
                        , new KeyValuePair<string, string>("Tipe", "Thumbnail")
                    };

                        if (fieldBinding == "") fieldBinding = "/";

                        binduploadresult = await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadAAJI", keys, fieldBinding, dataFull, typeof(Models.BindingUpload)) as Models.BindingUpload;

                        if (binduploadresult == null)
                        {
                            binduploadresult = new Models.BindingUpload() { STATUS = false };
                        }

                        if (binduploadresult.STATUS)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();

                            bool isCobaLagi = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");

                            if (isCobaLagi)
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

                    // Full-size stage. It sends the same bytes with "Tipe" set to "Full" and
                    // reuses the request object from the last thumbnail attempt. Its retry rules
                    // match the thumbnail stage.
                    while (true)
                    {
                        KeyValuePair<string, string>[] keys = new KeyValuePair<string, string>[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN)
                        , new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID)
                        , new KeyValuePair<string, string>("Attribute", fieldBinding)
                        , new KeyValuePair<string, string>("Tipe", "Full")
                    };

                        binduploadresult = await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadAAJI", keys, fieldBinding, dataFull, typeof(Models.BindingUpload)) as Models.BindingUpload;

                        if (binduploadresult == null)
                        {
                            binduploadresult = new Models.BindingUpload() { STATUS = false };
                        }

                        if (binduploadresult.STATUS)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();

                            bool isCobaLagi = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");

                            if (isCobaLagi)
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

                    // Only the path from the full-size reply is kept. The preview field gets path
                    // + ".thumb", while App.CurrentBuktiBayarAAJI gets the bare path.
                    this.txtFileUrl.Text = binduploadresult.PATH + ".thumb";
                    // The local file is used for the preview. The stream factory opens the file's
                    // stream and then disposes the media file, so it can serve one read only.
                    this.imgView.Source = ImageSource.FromStream(() =>
                    {
                        var streamCek = file.GetStream();
                        file.Dispose();
                        return streamCek;
                    });

                    App.CurrentBuktiBayarAAJI = binduploadresult.PATH;
                }

                // Reached on success, and also when the photo stream gave no bytes, in which case
                // nothing is uploaded.
                App.PageHome.HideDialog();
            };

            // The button row and image area are fixed at 150 wide, so the gallery and camera
            // buttons, each asking for 73, share that width.
            StackLayout stackButton = new StackLayout() { Orientation = StackOrientation.Horizontal };
            stackButton.Children.Add(btnGallery);
            stackButton.Children.Add(btnCamera);
            stackButton.WidthRequest = 150;

            StackLayout stackImg = new StackLayout();
            stackImg.Children.Add(layoutImg);
            stackImg.HorizontalOptions = LayoutOptions.FillAndExpand;
            stackImg.BackgroundColor = Color.Silver;
            stackImg.HeightRequest = 150;
            stackImg.WidthRequest = 150;

            StackLayout stackHor = new StackLayout() { Orientation = StackOrientation.Vertical };
            stackHor.Children.Add(lblPlaceHolder);
            stackHor.Children.Add(stackImg);
            stackHor.Children.Add(stackButton);
            stackHor.Children.Add(CustomButton);
            stackHor.Children.Add(lblHint);
            stackHor.Children.Add(txtFileUrl);
            stackHor.WidthRequest = 150;

            this.Children.Add(stackHor);
        }

        /// <summary>
        /// Re-raises the click on CustomButtonClick, passing the inner button as sender rather than
        /// this control. The null check covers the case of no subscribers.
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

        public string TextCustomButton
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

        public event EventHandler CustomButtonClick;

        /// <summary>
        /// Gallery path: the wait dialog is shown before the support check, so each early return
        /// hides it again.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                // The alert is not awaited, so the handler returns while the alert is still open.
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }

            var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions() { PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full });

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;
            // The size in KB is length / 1024. For example, 2,097,152 bytes gives 2048 KB and
            // triggers the resize, while exactly 1,048,576 bytes gives 1024 and does not.
            double ukuranKB = 0;
            System.IO.Stream streamFull = file.GetStream();

            if (streamFull != null)
            {
                ukuranKB = streamFull.Length / 1024d;
            }

            if (ukuranKB > 1024)
            {
                // Images over 1024 KB are replaced by a copy resized to fit 768 x 768 and saved
                // beside the original with ".order" appended. The upload then uses that stream.
                streamFull = await DependencyService.Get<Utils.IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
            }

            if (streamFull != null)
            {
                this.Binary = streamFull;
                this.Binary.Seek(0, System.IO.SeekOrigin.Begin);
                dataFull = new byte[this.Binary.Length];
                this.Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                EAF.Utils.HttpRequest req = null;
                Models.BindingUpload binduploadresult = null;

                // Same two-stage upload as the camera handler. It retries until "Thumbnail" and
                // then "Full" both report STATUS true, or returns when the user chooses "Tidak".
                while (true)
                {
                    req = new EAF.Utils.HttpRequest();
                    KeyValuePair<string, string>[] keys = new KeyValuePair<string, string>[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN)
                        , new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID)
                        , new KeyValuePair<string, string>("Attribute", fieldBinding)
                        , new KeyValuePair<string, string>("Tipe", "Thumbnail")
                    };

                    if (fieldBinding == "") fieldBinding = "/";

                    binduploadresult = await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadAAJI", keys, fieldBinding, dataFull, typeof(Models.BindingUpload)) as Models.BindingUpload;

                    if (binduploadresult == null)
                    {
                        binduploadresult = new Models.BindingUpload() { STATUS = false };
                    }

                    if (binduploadresult.STATUS)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();

                        bool isCobaLagi = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");

                        if (isCobaLagi)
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

                while (true)
                {
                    KeyValuePair<string, string>[] keys = new KeyValuePair<string, string>[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN)
                        , new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID)
                        , new KeyValuePair<string, string>("Attribute", fieldBinding)
                        , new KeyValuePair<string, string>("Tipe", "Full")
                    };

                    binduploadresult = await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadAAJI", keys, fieldBinding, dataFull, typeof(Models.BindingUpload)) as Models.BindingUpload;

                    if (binduploadresult == null)
                    {
                        binduploadresult = new Models.BindingUpload() { STATUS = false };
                    }

                    if (binduploadresult.STATUS)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();

                        bool isCobaLagi = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");

                        if (isCobaLagi)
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

                // As in the camera handler, the preview field takes path + ".thumb", and the image
                // reads the picked file once, disposing it inside the factory. The preview comes
                // from the original pick even when a resized copy was uploaded.
                this.txtFileUrl.Text = binduploadresult.PATH + ".thumb";
                this.imgView.Source = ImageSource.FromStream(() =>
                {
                    var streamCek = file.GetStream();
                    file.Dispose();
                    return streamCek;
                });

                App.CurrentBuktiBayarAAJI = binduploadresult.PATH;
            }

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Holds the last picked or captured stream after it has been read into the upload array.
        /// It is private and is not read again in the shown code.
        /// </summary>
        private System.IO.Stream Binary { get; set; }

        /// <summary>
        /// Backed by the hidden txtData entry. TextBinaryProperty's change callback writes here,
        /// but setting this property directly does not update the bindable property.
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
            }
        }

        public double WidthImage { get; set; }
        public double HeightImage { get; set; }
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
        /// The hint label is shown only when the trimmed value is non-empty. For example, "   "
        /// stores the text but keeps the label hidden.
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
