/*
 * Shows an image field with a gray preview box, gallery and camera buttons, an optional extra
 * button and a hint, and keeps the image's server path in a hidden EntryFieldTextEdit. A picked or
 * captured photo is read into a byte array and sent twice through HttpRequest.UploadJSONObject to
 * "UploadAAJI", first with Tipe "Thumbnail" and then with "Full", and each phase is retried while
 * the user agrees. On success the hidden entry gets the returned PATH plus ".thumb". Its
 * TextChanged handler then downloads that path through GetStreamFromUrl and replaces the preview.
 * When the entry is empty, LoadImage and the TextChanged handler ask "DataDraftRefAAJI" for the
 * current user's saved KK_URL to fill it.
 */
using EAF.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Threading.Tasks;
using LorveBex.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace LorveBex.Controls
{
    public class ExtendFieldUploadAAJIKKControls : StackLayout
    {       
        public event EventHandler CustomButtonClick;
        /// <summary>
        /// Two-way bindable string behind TextBinary; its change callback copies the new value into
        /// TextBinary, which stores it in the hidden txtData entry.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadAAJIKKControls, string>(x => x.TextBinary, "", BindingMode.TwoWay, null, null, delegate (BindableObject bindable, string oldvalue, string newvalue)
        {
            var ctrl = (ExtendFieldUploadAAJIKKControls)bindable;
            ctrl.TextBinary = newvalue;
        });

        private bool autoLock;
        public bool AutoLock {
            get { return autoLock; }
            set { autoLock = value; }
        }

        /// <summary>
        /// Write-only; stores the path in fieldBinding, which the uploads also send as the
        /// Attribute parameter and as the upload name, and binds TextBinaryProperty to that path on
        /// this control's BindingContext.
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
        /// Write-only; hands the path straight to the hidden txtFileUrl entry, whose text holds the
        /// image's server path.
        /// </summary>
        public string FieldBindingUrl
        {
            set { txtFileUrl.FieldBinding = value; }
        }

        /// <summary>
        /// Downloads url into a MemoryStream, or returns null when the status is not 200. The
        /// branch is chosen by comparing the first five characters with "https": that branch first
        /// sends "handlerssl" on MessagingCenter and builds the client on App.hdl, while any other
        /// URL uses a default HttpClient. Network exceptions are not caught here; both callers
        /// catch them.
        /// </summary>
        private async Task<Stream> GetStreamFromUrl(string url)
        {        
            Stream imageData = null;

            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");
                using (var wc = new System.Net.Http.HttpClient(App.hdl))
                {
                    // Two requests go out: GetAsync checks the status, then GetByteArrayAsync fetches
                    // the body. Any status other than 200 returns null, so ImageSource.FromStream
                    // then gets a null stream.
                    var je = await wc.GetAsync(url);
                    if (je.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (var wc = new System.Net.Http.HttpClient())
                {
                    var je = await wc.GetAsync(url);
                    if (je.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            return imageData;
        }

        /// <summary>
        /// Fills the preview only while the hidden entry is empty. It asks "DataDraftRefAAJI" for
        /// the current user's record and, when KK_URL is neither empty nor "/", stores KK_URL +
        /// ".thumb" and downloads it. Any other answer, including null, leaves the entry empty and
        /// the preview unchanged.
        /// </summary>
        public async void LoadImage()
        {
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                // The format string has one placeholder, so the query is "idmember=" followed by
                // USERID.
                var returnObj = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI",
                       string.Format("idmember={0}", App.CurrentUser.USERID, ""), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;
                if (returnObj != null && returnObj.KK_URL != "/" && returnObj.KK_URL != "")
                {
                    // Setting Text here also raises TxtFileUrl_TextChanged, which queues its own
                    // download of the same path.
                    txtFileUrl.Text = returnObj.KK_URL + ".thumb";
                    // Removing "/api/" turns the API base into the site root; with an APIURL of
                    // the form base + "/api/" and a KK_URL of "a/b.jpg", the request goes to base
                    // + "/a/b.jpg.thumb".
                    var strurl = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + returnObj.KK_URL + ".thumb";

                    Stream imageData = null;

                    try
                    {
                        imageData = await GetStreamFromUrl(strurl);
                    }
                    catch
                    {
                        // A failed download returns quietly and keeps the current preview, which
                        // is gallery128.png until an image loads.
                        return;
                    }

                    // The preview gets a fresh Image instead of an updated old one; imgView then
                    // refers to the new child, so later Source assignments by the upload handlers
                    // reach the image on screen.
                    this.layoutImg.Children.Clear();
                    imgView = new Image() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
                    imgView.Source = ImageSource.FromStream(() => imageData);
                    this.layoutImg.Children.Add(imgView);
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }
        }

        /// <summary>
        /// Binding path set through FieldBinding; an empty value becomes "/" on the first upload
        /// attempt.
        /// </summary>
        private string fieldBinding = "";
        Button CustomButton;
        /// <summary>
        /// Main page captured at construction; the camera handler shows its "No camera" alert on
        /// this page, not on App.PageHome.
        /// </summary>
        Page page;

        public ExtendFieldUploadAAJIKKControls()
        {
            // CustomButton and txtFileUrl are created before Init because Init subscribes to
            // CustomButton.Clicked and adds both to the layout; with Init first, those accesses
            // would hit null.
            CustomButton = new Button
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex ("#11C0EC"),
                TextColor = Color.White,
                FontSize = App.RatioTextSize,
            };
            page = Application.Current.MainPage;
            // Hidden entry holding the image's server path; every change to its text goes through
            // TxtFileUrl_TextChanged, which refreshes the preview.
            txtFileUrl = new EntryFieldTextEdit()
            {
                IsVisible = false,
                MaxLength = 500,
            };
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;
            Init();
        }

        /// <summary>
        /// Runs on each change of the hidden entry's text. When the text is empty it first looks up
        /// the saved KK_URL the same way LoadImage does. Then, on the main thread, it downloads any
        /// non-empty path other than "/" and replaces the preview. Download errors are swallowed
        /// and the old preview stays.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            // Copies the value held in TextProperty back into Text before the checks below read
            // it.
            this.txtFileUrl.Text = Convert.ToString(this.txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));

            if (string.IsNullOrEmpty(this.txtFileUrl.Text))
            {
                HttpRequest httpreq = new HttpRequest();
                var returnObj = await httpreq.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI",
                       string.Format("idmember={0}", App.CurrentUser.USERID, ""), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;
                if (returnObj != null && returnObj.KK_URL != "/" && returnObj.KK_URL != "")
                {
                    // Assigning Text inside the handler raises TextChanged again, so a nested call
                    // also handles this path.
                    txtFileUrl.Text = returnObj.KK_URL + ".thumb";
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }

            // Task.Run only posts the work back to the UI thread through BeginInvokeOnMainThread,
            // so this await ends once it is posted; the layout changes inside must run on the main
            // thread.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (string.IsNullOrEmpty(txtFileUrl.Text) == false && txtFileUrl.Text != "/")
                    {
                        try
                        {
                            // Builds the same root-plus-path URL as LoadImage; when LoadImage, the
                            // lookup above or an upload filled the text, it already ends in
                            // ".thumb".
                            var strurl = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + txtFileUrl.Text;

                            Stream imageData = null;

                            imageData = await GetStreamFromUrl(strurl);

                            this.layoutImg.Children.Clear();
                            imgView = new Image() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
                            imgView.Source = ImageSource.FromStream(() => imageData);
                            this.layoutImg.Children.Add(imgView);
                        }
                        catch (Exception)
                        {

                        }
                    }
                });
            });
            
        }

        /// <summary>
        /// Hidden entry that stores TextBinary; it is never added to the layout and only keeps the
        /// bound value.
        /// </summary>
        Entry txtData;
        ExtendLabel lblPlaceHolder;
        ExtendLabel lblHint;
        Image imgView;
        /// <summary>
        /// Builds the child tree in this order: the placeholder label, a 150-high silver box
        /// wrapping layoutImg, a row with the gallery and camera buttons, CustomButton, the hint,
        /// and the hidden txtFileUrl. It also attaches the click handlers, so a second call adds
        /// another copy of the tree and another subscription.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += CustomButton_Clicked;
            txtData = new Entry { IsVisible = false };
            lblPlaceHolder = new ExtendLabel() { FontSize = App.PixelRatioTextSize * 14, TextColor = Color.Gray, VerticalTextAlignment = TextAlignment.Center };
            lblHint = new ExtendLabel() { FontSize = App.PixelRatioTextSize * 12, TextColor = Color.Gray, VerticalTextAlignment = TextAlignment.Center, IsVisible = false };
            imgView = new Image() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
            // Default picture shown until a download or upload replaces it.
            imgView.Source = "gallery128.png";            
            layoutImg = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Silver, HeightRequest = 150 };
            layoutImg.Children.Add(imgView);

            btnGallery = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73,
            };
            btnGallery.Image = (FileImageSource)ImageSource.FromFile("gallery.png");
            btnGallery.Clicked += BtnGallery_Clicked;

            btnCamera = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73,
            };
            btnCamera.Image = (FileImageSource)ImageSource.FromFile("camera.png");
            // Camera handler. It stops with an alert when no camera or photo capture is available.
            // Otherwise it takes a front-camera photo limited to 768 pixels on its longer side,
            // named from the current time. It then reads the whole file into dataFull and runs the
            // same two-phase upload as BtnGallery_Clicked.
            btnCamera.Clicked += async (object s, EventArgs e) =>
            {

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions()
                {
                    Directory = "AppPhotos",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front
                });

                // A cancelled capture returns null; this handler has not shown its wait dialog yet
                // at this point.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");


                byte[] dataFull = null;
                // Binary keeps the captured stream, which is rewound and copied into a byte array
                // of its full Length.
                Stream strmImageFull = file.GetStream();
                if (strmImageFull != null)
                {
                    Binary = strmImageFull;
                    Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    HttpRequest req;
                    BindingUpload returnObj;
                    // Thumbnail phase: repeats the upload until STATUS is true, and a null
                    // response counts as a failure. After each failure the wait dialog is hidden
                    // and the user is asked to retry; "Tidak" ends the handler with no path
                    // stored.
                    while (true)
                    {
                        req = new HttpRequest();
                        var param = new KeyValuePair<String, String>[] { new KeyValuePair<String, String>("Token", App.CurrentUser.TOKEN),
                new KeyValuePair<String, String>("IdStaterKit", App.CurrentUser.USERID) ,
                new KeyValuePair<String, String>("Attribute", this.fieldBinding) ,
                new KeyValuePair<String, String>("Tipe", "Thumbnail")};
                        // An empty binding path is replaced by "/" before it is passed as the
                        // upload's name argument; the Attribute parameter for this pass was
                        // already built from the earlier value.
                        if (fieldBinding == "")
                            fieldBinding = "/";
                        returnObj = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", param,
                                    this.fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                        if (returnObj == null)
                            returnObj = new BindingUpload() { STATUS = false };

                        if (returnObj.STATUS)
                            break;
                        else
                        {
                            App.PageHome.HideDialog();
                            if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                                return;
                            else
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }
                    // Full phase: sends the same dataFull with Tipe "Full", reusing the
                    // HttpRequest from the last thumbnail attempt, under the same retry rule.
                    while (true)
                    {
                        var param = new KeyValuePair<String, String>[] { new KeyValuePair<String, String>("Token", App.CurrentUser.TOKEN),
                new KeyValuePair<String, String>("IdStaterKit", App.CurrentUser.USERID) ,
                new KeyValuePair<String, String>("Attribute", this.fieldBinding) ,
                new KeyValuePair<String, String>("Tipe", "Full")};
                        returnObj = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", param,
                                    this.fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                        if (returnObj == null)
                            returnObj = new BindingUpload() { STATUS = false };

                        if (returnObj.STATUS)
                            break;
                        else
                        {
                            App.PageHome.HideDialog();
                            if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                                return;
                            else
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }

                    // Setting the path raises TxtFileUrl_TextChanged, which queues a download of
                    // PATH + ".thumb" and then swaps the preview; until then the local photo shows
                    // through imgView.
                    txtFileUrl.Text = returnObj.PATH + ".thumb";
                    // The factory reopens the photo's stream and disposes the MediaFile before
                    // returning that stream.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        var cek = file.GetStream();
                        file.Dispose();
                        return cek;
                    });
                    // App.CurrentKKAAJI receives the returned PATH without the ".thumb" suffix.
                    App.CurrentKKAAJI = returnObj.PATH;
                }

                // Reached after both phases succeed or when no bytes were read; in both cases the
                // wait dialog closes.
                App.PageHome.HideDialog();

            };




            var layoutButton = new StackLayout { Orientation = StackOrientation.Horizontal, WidthRequest = 150 };
            layoutButton.Children.Add(btnGallery);
            layoutButton.Children.Add(btnCamera);


            var layoutGambar = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Silver, HeightRequest = 150, WidthRequest = 150 };
            layoutGambar.Children.Add(layoutImg);

            var stackLain = new StackLayout { Orientation = StackOrientation.Vertical, WidthRequest = 150 };
            stackLain.Children.Add(lblPlaceHolder);
            stackLain.Children.Add(layoutGambar);
            stackLain.Children.Add(layoutButton);
            stackLain.Children.Add(CustomButton);
            stackLain.Children.Add(lblHint);
            stackLain.Children.Add(txtFileUrl);


            Children.Add(stackLain);
        }

        /// <summary>
        /// Forwards the click with the inner button as sender, not this control; without a
        /// subscriber nothing happens.
        /// </summary>
        void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (CustomButtonClick != null)
                CustomButtonClick(sender, e);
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
        /// Gallery handler: shows the wait dialog first, picks a full-size photo, shrinks it when
        /// it is over 1024 KB, and runs the thumbnail-then-full upload. An unsupported device or a
        /// cancelled picker closes the dialog and returns.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }

            Plugin.Media.Abstractions.MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full
            });

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;
            // Size in KB: a 3,145,728-byte photo gives 3072, above 1024, so it is swapped for the
            // ResizeImageSave stream; a 900,000-byte photo gives about 878.9 and is sent as
            // picked.
            double length = 0;
            Stream strmImageFull = file.GetStream();
            if (strmImageFull != null)
                length = strmImageFull.Length / 1024f;

            if (length > 1024)
                strmImageFull = await DependencyService.Get<LorveBex.Utils.IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);

            // With a null stream dataFull stays null, both upload phases are skipped, and only the
            // dialog is hidden.
            if (strmImageFull != null)
            {
                Binary = strmImageFull;
                Binary.Seek(0, SeekOrigin.Begin);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                HttpRequest req;
                BindingUpload returnObj;
                // Same thumbnail phase as the camera handler: retries until STATUS is true or the
                // user declines, and treats a null response as a failure.
                while (true)
                {
                    req = new HttpRequest();
                    var param = new KeyValuePair<String, String>[] { new KeyValuePair<String, String>("Token", App.CurrentUser.TOKEN),
                new KeyValuePair<String, String>("IdStaterKit", App.CurrentUser.USERID) ,
                new KeyValuePair<String, String>("Attribute", this.fieldBinding) ,
                new KeyValuePair<String, String>("Tipe", "Thumbnail")};
                    if (fieldBinding == "")
                        fieldBinding = "/";
                    returnObj = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", param,
                                    this.fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                    if (returnObj == null)
                        returnObj = new BindingUpload() { STATUS = false };

                    if (returnObj.STATUS)
                        break;
                    else
                    {
                        App.PageHome.HideDialog();
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            return;
                        else
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                }
                // Full phase with Tipe "Full", reusing req and the same bytes.
                while (true)
                {
                    var param = new KeyValuePair<String, String>[] { new KeyValuePair<String, String>("Token", App.CurrentUser.TOKEN),
                new KeyValuePair<String, String>("IdStaterKit", App.CurrentUser.USERID) ,
                new KeyValuePair<String, String>("Attribute", this.fieldBinding) ,
                new KeyValuePair<String, String>("Tipe", "Full")};
                    returnObj = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", param,
                                    this.fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                    if (returnObj == null)
                        returnObj = new BindingUpload() { STATUS = false };

                    if (returnObj.STATUS)
                        break;
                    else
                    {
                        App.PageHome.HideDialog();
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            return;
                        else
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                }

                // Storing the returned path triggers TxtFileUrl_TextChanged, which fetches the
                // server thumbnail for the preview.
                txtFileUrl.Text = returnObj.PATH + ".thumb";
                imgView.Source = ImageSource.FromStream(() => 
                { 
                    var cek = file.GetStream();
                    file.Dispose();
                    return cek;
                });
                App.CurrentKKAAJI = returnObj.PATH;
            }

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Last stream read by either handler; it is kept after dataFull is filled.
        /// </summary>
        Stream Binary { get; set; }
        /// <summary>
        /// Reads and writes the hidden txtData entry; TextBinaryProperty's change callback writes
        /// here whenever the bound value changes.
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

        public string PlaceHolder
        {
            get { return lblPlaceHolder.Text; }
            set { lblPlaceHolder.Text = value; }
        }

        /// <summary>
        /// Shows lblHint only for a value that has non-whitespace text; the value must not be null,
        /// because Trim is called on it.
        /// </summary>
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
        
        private EntryFieldTextEdit txtFileUrl;
        private StackLayout layoutImg;
        private Button btnGallery;
        private Button btnCamera;
    }
}
