/*
 * A StackLayout control that shows a KTP image and lets the user replace it with a gallery pick or
 * a camera shot. The image's relative server path is kept in the hidden txtFileUrl entry. Every
 * change to that text runs TxtFileUrl_TextChanged, which falls back to the tax record's FOTOKTP
 * when the text is empty and then downloads the image into layoutImg. The camera and gallery
 * handlers read the photo into bytes and post it to UploadPajak twice, first with Tipe Thumbnail
 * and then with Tipe Full, offering a retry after each failure. On success they write the returned
 * PATH plus ".thumb" back into txtFileUrl and App.CurrentKTPPengkinianData, while LoadImage fills
 * an empty control from the tax record or the AAJI draft record.
 */
#region Using Directives
using System.IO;
using Xamarin.Forms;
using EAF.Utils;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System;
using System.Net.Http;
using System.Net;
using LorveBex.Utils;
using Xamarin.Forms.Internals;
using System.Collections.Generic;
using LorveBex.Models;
using System.Runtime.CompilerServices;
#endregion

namespace LorveBex.Controls
{
    public class ExtendFieldUploadKTPPengkinianDataControls : StackLayout
    {
        /// <summary>
        /// Two-way bindable string with a default of "". Its change callback copies the new value
        /// into TextBinary, which stores it in the hidden txtData entry. FieldBinding binds this
        /// property to a path on the BindingContext.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadKTPPengkinianDataControls, string>(x => x.TextBinary, "", BindingMode.TwoWay, null, null, (bindable, oldvalue, newvalue) =>
        {
            var ctrl = (ExtendFieldUploadKTPPengkinianDataControls)bindable;
            ctrl.TextBinary = newvalue;
        });

        /// <summary>
        /// Only stored and returned by AutoLock; no other member here reads it.
        /// </summary>
        bool autoLock = false;
        /// <summary>
        /// Binding path from FieldBinding. The uploads send it as the Attribute value and as the
        /// file name argument, and turn "" into "/" before calling UploadJSONObject.
        /// </summary>
        string fieldBinding = "";
        /// <summary>
        /// Raised by CustomButton_Clicked, with the custom button passed as sender.
        /// </summary>
        public event EventHandler CustomButtonClick;

        public bool AutoLock
        {
            get { return this.autoLock; }
            set
            {
                this.autoLock = value;
            }
        }

        /// <summary>
        /// Write-only. It keeps the path for the uploads and binds TextBinaryProperty to the same
        /// path, so TextBinary follows that property of the BindingContext.
        /// </summary>
        public string FieldBinding
        {
            set
            {
                fieldBinding = value;
                this.SetBinding(TextBinaryProperty, value, BindingMode.Default, null, null);
            }
        }
        /// <summary>
        /// Write-only. The path goes to the image path entry, separate from the path kept by
        /// FieldBinding for uploads and TextBinary.
        /// </summary>
        public string FieldBindingUrl
        {
            set { this.txtFileUrl.FieldBinding = value; }
        }

        /// <summary>
        /// Returns the body at url as a MemoryStream, or null when the first GET does not answer
        /// 200 OK. The url is requested twice: GetAsync checks the status and GetByteArrayAsync
        /// then reads the bytes. Exceptions from HttpClient reach the caller.
        /// </summary>
        async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;
            // A url shorter than five characters makes Substring throw. A url starting with
            // "https" first sends "handlerssl" through MessagingCenter and then uses the App.hdl
            // handler; any other url uses a default HttpClient.
            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");
                using (HttpClient wc = new HttpClient(App.hdl))
                {
                    if ((await wc.GetAsync(url)).StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (HttpClient wc = new HttpClient())
                {
                    if ((await wc.GetAsync(url)).StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            return imageData;
        }

        /// <summary>
        /// Returns at once when txtFileUrl already has text, so it only fills an empty control. It
        /// asks ShowDataPajak for the current user's tax record first and the AAJI draft record
        /// second.
        /// </summary>
        public async void LoadImage()
        {
            if (!string.IsNullOrEmpty(this.txtFileUrl.Text))
                return;

            HttpRequest req = new HttpRequest();
            var pajak = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ShowDataPajak", $"UserID={App.CurrentUser.USERID}", typeof(MST_SURAT_PAJAK)) as MST_SURAT_PAJAK;
            // Setting Text here starts TxtFileUrl_TextChanged, which downloads the thumbnail. This
            // branch also stores the raw FOTOKTP path, without ".thumb", in App.CurrentKtpPajak.
            if (pajak != null && pajak.FOTOKTP != null)
            {
                this.txtFileUrl.Text = pajak.FOTOKTP + ".thumb";
                App.CurrentKtpPajak = pajak.FOTOKTP;
                return;
            }

            req = new HttpRequest();
            var aaji = await req.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", $"idmember={App.CurrentUser.USERID}", typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;
            // With no AAJI record either, the path is cleared. TxtFileUrl_TextChanged then retries
            // the tax record because the text is empty.
            if (aaji == null)
            {
                this.txtFileUrl.Text = "";
                return;
            }

            // Only reached when the tax record is null or has no FOTOKTP; the registration
            // record's KTP_URL is shown.
            string docUrl = aaji.KTP_URL;
            // A KTP_URL of "/" or "" means no document, and the path is cleared.
            if (docUrl == "/" || docUrl == "")
            {
                this.txtFileUrl.Text = "";
                return;
            }

            // This assignment raises TxtFileUrl_TextChanged, which starts its own download of the
            // same path. The code below downloads it again and replaces layoutImg's content.
            this.txtFileUrl.Text = docUrl + ".thumb";
            // Every "/api/" is removed from the server base and the relative path is appended. For
            // example, a base of "X/api/" and a docUrl of "a/b.jpg" give "X/a/b.jpg.thumb".
            var url = (App.serverBase.Replace("/api/", "")) + "/" + docUrl + ".thumb";
            Stream imageData = null;
            // If the download throws, the current image stays in place.
            try
            {
                imageData = await GetStreamFromUrl(url);
            }
            catch
            {
                return;
            }
            // The placeholder is swapped for a new Image 150 high. When the GET was not 200 OK,
            // imageData is null and the source factory returns null.
            this.layoutImg.Children.Clear();
            this.imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            this.imgView.HeightRequest = 150;
            this.imgView.Source = ImageSource.FromStream(() => imageData);
            this.layoutImg.Children.Add(this.imgView);
        }

        /// <summary>
        /// Current image view. Each download creates a new instance, and the upload handlers set
        /// Source on whichever instance is current at that moment.
        /// </summary>
        Image imgView;
        /// <summary>
        /// Main page captured when the control is built. Only the camera-missing alert uses it.
        /// </summary>
        Page page;

        ExtendLabel lblPlaceHolder;
        ExtendLabel lblHint;

        /// <summary>
        /// CustomButton and txtFileUrl are created before Init. Init subscribes to
        /// CustomButton.Clicked and adds both controls to the layout, so they must already exist.
        /// </summary>
        public ExtendFieldUploadKTPPengkinianDataControls()
        {
            this.fieldBinding = "";
            this.CustomButton = new Xamarin.Forms.Button
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                FontSize=App.RatioTextSize
            };

            this.page = Xamarin.Forms.Application.Current.MainPage;
            // Hidden entry holding the relative image path. It is subscribed before Init, so any
            // text set later by a binding, LoadImage or an upload triggers a reload.
            this.txtFileUrl = new EntryFieldTextEdit() { IsVisible = false, MaxLength = 500 };
            this.txtFileUrl.TextChanged += TxtFileUrl_TextChanged;
            Init();
        }

        /// <summary>
        /// Reloads the image whenever the path text changes, falling back to the tax record's
        /// FOTOKTP thumbnail when the text is empty.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            // The Text property is written back from the bound value; an unchanged value raises no
            // TextChanged again.
            this.txtFileUrl.Text = System.Convert.ToString(this.txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));
            // Setting Text inside this branch raises this handler again with the new value. That
            // nested run does the download, and if the value is still "" the lookup repeats.
            if (string.IsNullOrEmpty(this.txtFileUrl.Text))
            {
                HttpRequest req = new HttpRequest();
                var users = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ShowDataPajak", $"UserID={App.CurrentUser.USERID}", typeof(MST_SURAT_PAJAK)) as MST_SURAT_PAJAK;
                if (users != null && users.FOTOKTP != null)
                {
                    this.txtFileUrl.Text = users.FOTOKTP + ".thumb";
                }
                else
                {
                    this.txtFileUrl.Text = "";
                }
            }

            // The work is posted to the main thread because it changes layoutImg. The await
            // returns once the work is posted, not when the image has loaded, and the empty catch
            // swallows any download exception.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(this.txtFileUrl.Text))
                        {
                            // A path of "/" means there is no image, and the current image is left
                            // alone.
                            if (this.txtFileUrl.Text != "/")
                            {
                                // The server root plus the relative text. Paths set by this class
                                // already end in ".thumb".
                                var url = (App.serverBase.Replace("/api/", "")) + "/" + this.txtFileUrl.Text;
                                Stream imageData = null;
                                imageData = await GetStreamFromUrl(url);
                                this.layoutImg.Children.Clear();
                                this.imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                                this.imgView.HeightRequest = 150;
                                this.imgView.Source = ImageSource.FromStream(() => imageData);
                                this.layoutImg.Children.Add(this.imgView);
                            }
                        }
                    }
                    catch { };
                });
            });
        }

        /// <summary>
        /// Builds the view tree once, from the constructor: placeholder label, a 150-wide silver
        /// image box, a row with the gallery and camera buttons, the custom button, the hint, and
        /// the hidden path entry. Calling it again would add a second tree and subscribe
        /// CustomButton_Clicked a second time.
        /// </summary>
        public void Init()
        {
            this.CustomButton.Clicked += CustomButton_Clicked;
            // Hidden entry used only as the backing store for TextBinary.
            txtData = new Xamarin.Forms.Entry
            {
                IsVisible = false
            };

            lblPlaceHolder = new ExtendLabel()
            {
                FontSize=App.PixelRatioTextSize * 14,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center
            };

            lblHint = new ExtendLabel()
            {
                FontSize=App.PixelRatioTextSize * 12,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            imgView.HeightRequest = 150;
            // Local placeholder shown until a download or an upload replaces it.
            imgView.Source = "gallery128.png";

            layoutImg = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            layoutImg.BackgroundColor = Color.Silver;
            layoutImg.HeightRequest = 150;
            layoutImg.Children.Add(this.imgView);

            btnGallery = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };
            btnGallery.Image = (FileImageSource)ImageSource.FromFile("gallery.png");
            btnGallery.Clicked += BtnGallery_Clicked;

            btnCamera = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };
            btnCamera.Image = (FileImageSource)ImageSource.FromFile("camera.png");
            // Camera flow. It takes a photo, uploads it in the same two steps as the gallery
            // handler, and shows it once both uploads succeed.
            btnCamera.Clicked += async (s, e) =>
            {
                // Both a camera and photo capture support are required. The alert uses the page
                // captured in the constructor.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // The photo is saved to the album under CAR, named from the local time to the
                // second, so two shots in the same second get the same name. The front camera is
                // the default, JPEG quality is 75 and the longer side is limited to 768 pixels.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "CAR",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = CameraDevice.Front
                });

                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                byte[] dataFull = null;
                Stream stream = file.GetStream();

                // The stream is kept in Binary, rewound, and read in one Read call into an array
                // sized to its Length.
                if (stream != null)
                {
                    this.Binary = stream;
                    this.Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new byte[this.Binary.Length];
                    this.Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    HttpRequest req;
                    BindingUpload data = null;
                    bool uploaded = true;

                    // Thumbnail upload. A null reply counts as STATUS false. On failure the user
                    // may retry; otherwise uploaded becomes false and the Full upload is skipped.
                    while (true)
                    {
                        req = new HttpRequest();
                        var kvp1 = new[]
                       {
                            new KeyValuePair<string,string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string,string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string,string>("Attribute", fieldBinding),
                            new KeyValuePair<string,string>("Tipe", "Thumbnail")
                        };

                        // kvp1 is built before this substitution, so when fieldBinding starts as
                        // "", the first attempt sends Attribute "" and later attempts send "/".
                        if (fieldBinding == "")
                            fieldBinding = "/";

                        // The same bytes are sent each time; only the Tipe value tells the
                        // thumbnail and full uploads apart.
                        data = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadPajak", kvp1, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (data == null)
                            data = new BindingUpload { STATUS = false };

                        if (data.STATUS)
                            break;

                        App.PageHome.HideDialog();
                        if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            continue;
                        }

                        uploaded = false;
                        break;
                    }

                    if (uploaded)
                    {
                        // Full upload. It reuses the req from the last thumbnail attempt and the
                        // same bytes, and its returned PATH is the one kept.
                        while (true)
                        {
                            var kvp2 = new[]
                           {
                                new KeyValuePair<string,string>("Token", App.CurrentUser.TOKEN),
                                new KeyValuePair<string,string>("IdStaterKit", App.CurrentUser.USERID),
                                new KeyValuePair<string,string>("Attribute", fieldBinding),
                                new KeyValuePair<string,string>("Tipe", "Full")
                            };

                            data = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadPajak", kvp2, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                            if (data == null)
                                data = new BindingUpload { STATUS = false };

                            if (data.STATUS)
                                break;

                            App.PageHome.HideDialog();
                            if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                                continue;
                            }

                            uploaded = false;
                            break;
                        }
                    }

                    // Only when both uploads succeeded. Writing PATH plus ".thumb" raises
                    // TxtFileUrl_TextChanged, and its later download can replace the local preview
                    // set below.
                    if (uploaded)
                    {
                        this.txtFileUrl.Text = data.PATH + ".thumb";
                        // The preview comes from the local file. The factory opens a fresh stream
                        // and then disposes the MediaFile.
                        this.imgView.Source = ImageSource.FromStream(() =>
                        {
                            var stream2 = file.GetStream();
                            file.Dispose();
                            return stream2;
                        });

                        // The path is stored without the ".thumb" suffix.
                        App.CurrentKTPPengkinianData = data.PATH;
                    }
                }

                // Reached on every path after a photo was taken, including when no bytes were read
                // or an upload was abandoned.
                App.PageHome.HideDialog();
            };

            var layout2 = new StackLayout { Orientation = StackOrientation.Horizontal, WidthRequest = 150 };
            layout2.Children.Add(btnGallery);
            layout2.Children.Add(btnCamera);

            var layout3 = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Silver };
            layout3.Children.Add(this.layoutImg);
            layout3.HeightRequest = 150;
            layout3.WidthRequest = 150;

            var layout1 = new StackLayout { Orientation = StackOrientation.Vertical, WidthRequest = 150 };
            layout1.Children.Add(this.lblPlaceHolder);
            layout1.Children.Add(layout3);
            layout1.Children.Add(layout2);
            layout1.Children.Add(this.CustomButton);

            layout1.Children.Add(this.lblHint);
            layout1.Children.Add(this.txtFileUrl);           

            this.Children.Add(layout1);

        }

        /// <summary>
        /// Passes the click to CustomButtonClick subscribers; with none, nothing happens.
        /// </summary>
        void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (this.CustomButtonClick != null)
                this.CustomButtonClick(sender, e);

        }

        public bool ShowCustomButton
        {
            get { return this.CustomButton.IsVisible; }
            set { this.CustomButton.IsVisible = value; }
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
        /// Gallery flow. Same upload sequence as the camera handler, but the wait dialog is shown
        /// before the picker and large picks are resized first.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                // The alert is not awaited, so the dialog is hidden while the alert is still open.
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                App.PageHome.HideDialog();
                return;
            }

            var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
            {
                PhotoSize = PhotoSize.Full,
            });

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;

            // Stays 0 when the stream is null, so no resize happens in that case.
            double fileKB = 0;

            Stream stream = file.GetStream();

            if (stream != null)
            {
                fileKB = stream.Length / 1024d;
            }

            // Picks over 1024 KB are resized. For example, 1,572,864 bytes is 1536 KB. The
            // platform IImageService receives 768 and 768, and the output path is the original
            // path with ".order" appended; its stream replaces the original.
            if (fileKB > 1024)
            {
                stream = await DependencyService.Get<IImageService>().ResizeImageSave(file.Path,
                file.Path + ".order", 768, 768);
            }


            if (stream != null)
            {
                this.Binary = stream;
                this.Binary.Seek(0, SeekOrigin.Begin);
                dataFull = new byte[this.Binary.Length];
                this.Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                HttpRequest req;
                BindingUpload data = null;
                bool uploaded = true;

                while (true)
                {
                    req = new HttpRequest();
                    var kvp1 = new[]
                    {
                        new KeyValuePair<string,string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string,string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string,string>("Attribute", fieldBinding),
                        new KeyValuePair<string,string>("Tipe", "Thumbnail")
                    };

                    if (fieldBinding == "")
                        fieldBinding = "/";

                    data = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadPajak", kvp1, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (data == null)
                        data = new BindingUpload { STATUS = false };

                    if (data.STATUS)
                        break;

                    App.PageHome.HideDialog();
                    if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                    {
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        continue;
                    }

                    uploaded = false;
                    break;
                }

                if (uploaded)
                {
                    while (true)
                    {
                        var kvp2 = new[]
                        {
                            new KeyValuePair<string,string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string,string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string,string>("Attribute", fieldBinding),
                            new KeyValuePair<string,string>("Tipe", "Full")
                        };

                        data = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadPajak", kvp2, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (data == null)
                            data = new BindingUpload { STATUS = false };

                        if (data.STATUS)
                            break;

                        App.PageHome.HideDialog();
                        if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            continue;
                        }

                        uploaded = false;
                        break;
                    }
                }

                if (uploaded)
                {
                    this.txtFileUrl.Text = data.PATH + ".thumb";
                    // The preview reads the original picked file, not the resized copy that was
                    // uploaded.
                    this.imgView.Source = ImageSource.FromStream(() =>
                    {
                        var stream2 = file.GetStream();
                        file.Dispose();
                        return stream2;
                    });

                    App.CurrentKTPPengkinianData = data.PATH;
                }
            }

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Holds the last photo stream read for upload; it is only used to fill dataFull.
        /// </summary>
        Stream Binary { get; set; }

        Button CustomButton;
        Button btnGallery;
        Button btnCamera;
        Xamarin.Forms.Entry txtData;
        EntryFieldTextEdit txtFileUrl;
        StackLayout layoutImg;

        /// <summary>
        /// Backed by the hidden txtData entry and fed by TextBinaryProperty. The upload code never
        /// reads it.
        /// </summary>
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
            set { lblPlaceHolder.Text = value; }
        }

        /// <summary>
        /// The label shows only for a value that is not blank. A null value makes Trim throw.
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
    }
}
