/*
 * A composite control lets the user pick an image from the gallery or take one with the camera,
 * uploads it to the UploadAAJI service and shows a preview. Each upload runs in two phases on the
 * same bytes: first tagged Thumbnail, then tagged Full. After both phases succeed, the returned
 * server path with ".thumb" appended is written into the hidden txtFileUrl entry, and the bare
 * path is stored in App.CurrentKTPAAJI. When txtFileUrl's text changes, or LoadImage runs with an
 * empty URL, the control downloads the image at that path and swaps it into layoutImg. If the path
 * is empty, it first looks up the KTP_URL of the member's DataDraftRefAAJI draft. FieldBinding
 * supplies both the binding path for TextBinaryProperty and the Attribute sent with every upload.
 */
using LorveBex.Utils;
using EAF.Utils;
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
    /// <summary>
    /// Its only direct child is the single horizontal row that Init appends, holding the
    /// placeholder, image board, gallery and camera buttons, the custom button, the hint and the
    /// hidden URL entry.
    /// </summary>
    public class ExtendFieldUploadAAJIControls : StackLayout
    {
        #region Event

        /// <summary>
        /// Raised by CustomButton_Clicked with the custom button as sender. That button starts
        /// hidden, so ShowCustomButton must be set for the event to fire.
        /// </summary>
        public event EventHandler CustomButtonClick;

        #endregion Event

        public bool AutoLock { get; set; }

        /// <summary>
        /// Two-way bindable property with default "". Its change callback copies the new value into
        /// TextBinary, which keeps it in the hidden txtData entry.
        /// </summary>
        public static BindableProperty TextBinaryProperty =
            BindableProperty.Create<ExtendFieldUploadAAJIControls, string>(x => x.TextBinary, "", BindingMode.TwoWay, null, null,
            (bindable, oldvalue, newvalue) =>
            {
                var control = (ExtendFieldUploadAAJIControls)bindable;
                control.TextBinary = newvalue;
            });

        /// <summary>
        /// Starts as "" and is set through FieldBinding. It is sent both as the Attribute form
        /// value and as a separate argument of each upload. The upload handlers replace an empty
        /// value with "/".
        /// </summary>
        private string fieldBinding;
        private Button CustomButton;
        private Page page;
        private ExtendLabel lblPlaceHolder;
        private ExtendLabel lblHint;
        private Entry txtData;
        private Image imgView;
        /// <summary>
        /// Hidden entry holding the server-relative path of the current image. Writing its text is
        /// what drives TxtFileUrl_TextChanged to reload the preview.
        /// </summary>
        private EntryFieldTextEdit txtFileUrl;
        private StackLayout layoutImg;
        private Button btnGallery;
        private Button btnCamera;

        /// <summary>
        /// Write-only property. The given string becomes the binding path of TextBinaryProperty
        /// against the BindingContext, so TextBinary follows that source property in both
        /// directions.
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
        /// Write-only property that forwards the binding path to txtFileUrl. It relies on the
        /// constructor having created txtFileUrl first.
        /// </summary>
        public string FieldBindingUrl
        {
            set
            {
                txtFileUrl.FieldBinding = value;
            }
        }


        /// <summary>
        /// Holds the stream most recently read for upload by either the camera handler or the
        /// gallery handler.
        /// </summary>
        Stream Binary { get; set; }

        /// <summary>
        /// Picks the client by the first five characters of url. "https" gets the App.hdl handler,
        /// sent after a "handlerssl" message. For example, a url starting "http:" uses a plain
        /// HttpClient. A url shorter than five characters makes Substring throw before any request
        /// is sent. Only a 200 OK answer leads to a second GET that fetches the bytes; any other
        /// status returns null.
        /// </summary>
        async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;
            string head = url.Substring(0, 5);
            if (head == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");
                using (var client = new HttpClient(App.hdl))
                {
                    var response = await client.GetAsync(url);
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // Copying the bytes into a MemoryStream keeps the result readable after
                        // the client is disposed at the end of the using block.
                        imageData = new MemoryStream(await client.GetByteArrayAsync(url));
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
                        imageData = new MemoryStream(await client.GetByteArrayAsync(url));
                    }
                }
            }
            return imageData;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. It does nothing unless txtFileUrl is
        /// empty. In that case it asks the server for the member's draft, writes KTP_URL plus
        /// ".thumb" into txtFileUrl and loads that thumbnail into the preview itself.
        /// </summary>
        public async void LoadImage()
        {
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                var Req = new HttpRequest();
                var Post = await Req.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID, ""), typeof(Models.MST_DAFTAR_AAJI)) as Models.MST_DAFTAR_AAJI;
                // A null response, "/" or "" clears the URL instead. A null KTP_URL passes these
                // checks, giving ".thumb" as the path.
                if (Post != null && Post.KTP_URL != "/" && Post.KTP_URL != "")
                {
                    txtFileUrl.Text = Post.KTP_URL + ".thumb";
                    // Every "/api/" is removed from APIURL. For example, "base/api/" becomes
                    // "base", so the url is "base/" + KTP_URL + ".thumb".
                    var baseAddress = ApplicationSettings.APIURL.Replace("/api/", "");
                    var url = baseAddress + "/" + Post.KTP_URL + ".thumb";

                    Stream imageData = null;
                    try
                    {
                        imageData = await GetStreamFromUrl(url);
                    }
                    catch
                    {
                        // A download error ends the method quietly, leaving the old preview in
                        // place while the new URL stays in txtFileUrl.
                        return;
                    }

                    // The preview is rebuilt rather than updated. The imgView field now points at
                    // the new Image, so a later upload sets its source on this one.
                    layoutImg.Children.Clear();

                    imgView = new Image() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
                    // The factory returns the same downloaded stream each time. That stream is
                    // null when the server answered with a status other than 200 OK.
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


        /// <summary>
        /// CustomButton and txtFileUrl are created before Init because Init subscribes to
        /// CustomButton.Clicked and places txtFileUrl in the row.
        /// </summary>
        public ExtendFieldUploadAAJIControls()
        {
            fieldBinding = "";

            CustomButton = new Button
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                FontSize = App.RatioTextSize
            };

            // Captures the main page once, at construction. The camera handler shows its "No
            // Camera" alert on this page even if MainPage later changes.
            page = Application.Current.MainPage;

            txtFileUrl = new EntryFieldTextEdit()
            {
                IsVisible = false,
                MaxLength = 500
            };
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;

            Init();
        }

        /// <summary>
        /// Declared async void. When the URL is empty, it first fills it from the member's draft,
        /// then downloads and shows the image at that URL.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                // With an empty URL the draft is fetched from the server. As in LoadImage, a null
                // response or a KTP_URL of "/" or "" leaves the URL empty.
                var Req = new HttpRequest();
                var Post = await Req.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID, ""), typeof(Models.MST_DAFTAR_AAJI)) as Models.MST_DAFTAR_AAJI;
                if (Post != null && !string.IsNullOrEmpty(Post.KTP_URL) && Post.KTP_URL != "/")
                {
                    // Appends the same ".thumb" suffix that the upload handlers add to a returned
                    // path.
                    txtFileUrl.Text = Post.KTP_URL + ".thumb";
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }
            // Task.Run only posts the work to the main thread, so this await finishes once the
            // post is made, before the image has been downloaded.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // An empty URL or "/" leaves the preview alone. Any download error is
                    // swallowed and keeps the previous image.
                    if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                    {
                        var baseAddress = ApplicationSettings.APIURL.Replace("/api/", "");
                        var url = baseAddress + "/" + txtFileUrl.Text;
                        try
                        {
                            Stream imageData = null;
                            imageData = await GetStreamFromUrl(url);

                            layoutImg.Children.Clear();

                            imgView = new Image() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
                            imgView.Source = ImageSource.FromStream(() =>
                            {
                                return imageData;
                            });

                            layoutImg.Children.Add(imgView);
                        }
                        catch
                        {
                        }
                    }
                });
            });
        }

        
        /// <summary>
        /// The constructor calls this once. Each further call would subscribe CustomButton_Clicked
        /// again and append another copy of the row, with new controls, to Children.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += CustomButton_Clicked;

            txtData = new Entry
            {
                IsVisible = false
            };

            lblPlaceHolder = new ExtendLabel
            {
                FontSize = App.PixelRatioTextSize * 14,
                TextColor = Color.Gray,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
            };

            lblHint = new ExtendLabel
            {
                FontSize = App.PixelRatioTextSize * 12,
                TextColor = Color.Gray,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                IsVisible = false
            };

            // This is the placeholder image shown until a preview replaces it. The upload handlers
            // set their preview on whichever Image imgView references at that moment.
            imgView = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 150,
                Source = "gallery128.png",
            };

            layoutImg = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150,
                Children = {
                    imgView
                }
            };

            btnGallery = new Button()
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73,
            };
            btnGallery.Image = (FileImageSource)ImageSource.FromFile("gallery.png");
            btnGallery.Clicked += BtnGallery_Clicked;

            btnCamera = new Button()
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73,
            };
            btnCamera.Image = (FileImageSource)ImageSource.FromFile("camera.png");
            // Captures a photo with the front camera, saves it under AppPhotos with a timestamped
            // name, and copies it to the album. The photo is compressed at quality 75 and its
            // longest side is limited to 768. The photo is then uploaded through the same
            // two-phase loop the gallery handler uses.
            btnCamera.Clicked += async (s, e) =>
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }
                var btn = CrossMedia.Current;
                var file = await btn.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "AppPhotos",
                    Name = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = CameraDevice.Front
                });

                // A cancelled capture returns null, and the handler stops without uploading.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

                // The whole photo is copied into dataFull, sized from Binary.Length after
                // rewinding. Both upload phases send these same bytes.
                byte[] dataFull = null;
                Stream strResized;
                strResized = file.GetStream();
                if (strResized != null)
                {
                    Binary = strResized;
                    Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    // The Thumbnail phase repeats until STATUS is true or the user answers
                    // "Tidak". A null response counts as a failure. Declining sets proceed to
                    // false, which skips the Full phase, the preview and App.CurrentKTPAAJI.
                    HttpRequest Req = null;
                    Models.BindingUpload post = null;
                    bool proceed = true;

                    while (true)
                    {
                        Req = new HttpRequest();
                        var kvp = new[] {
                        new KeyValuePair<string,string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string,string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string,string>("Attribute", fieldBinding),
                        new KeyValuePair<string,string>("Tipe", "Thumbnail")
                    };
                        // The kvp array is built before this check. On the first pass with an
                        // empty fieldBinding, the Attribute entry carries "" while the path
                        // argument is "/". Later requests carry "/" in both.
                        if (fieldBinding == "")
                            fieldBinding = "/";

                        post = await Req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", kvp, fieldBinding, dataFull, typeof(Models.BindingUpload)) as Models.BindingUpload;
                        if (post == null)
                            post = new Models.BindingUpload { STATUS = false };
                        if (post.STATUS)
                            break;

                        App.PageHome.HideDialog();
                        if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        else
                        {
                            proceed = false;
                            break;
                        }
                    }

                    // The Full phase reuses the Req object from the Thumbnail phase and sends the
                    // same bytes. It prompts for retries in the same way.
                    while (proceed)
                    {
                        var kvp = new[] {
                        new KeyValuePair<string,string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string,string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string,string>("Attribute", fieldBinding),
                        new KeyValuePair<string,string>("Tipe", "Full")
                    };

                        post = await Req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", kvp, fieldBinding, dataFull, typeof(Models.BindingUpload)) as Models.BindingUpload;
                        if (post == null)
                            post = new Models.BindingUpload { STATUS = false };
                        if (post.STATUS)
                            break;

                        App.PageHome.HideDialog();
                        if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        else
                        {
                            proceed = false;
                            break;
                        }
                    }

                    // Only reached after both phases succeed. The stored PATH comes from the last
                    // Full response.
                    if (proceed)
                    {
                        txtFileUrl.Text = post.PATH + ".thumb";

                        // The preview shows the local photo instead of downloading it. The factory
                        // opens a fresh stream from the MediaFile and then disposes the MediaFile.
                        imgView.Source = ImageSource.FromStream(() =>
                        {
                            Stream cek = file.GetStream();
                            file.Dispose();
                            return cek;
                        });
                        App.CurrentKTPAAJI = post.PATH;
                    }
                }
                // Hides the wait dialog on every path through the upload, including a declined
                // retry or an empty stream.
                App.PageHome.HideDialog();
            };

            StackLayout buttonLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { btnGallery, btnCamera },
                WidthRequest = 150
            };

            StackLayout imgboard = new StackLayout()
            {
                Children = { layoutImg },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150,
                WidthRequest = 150
            };

            // The order of this list sets the left-to-right order of the parts in the row.
            this.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { lblPlaceHolder, imgboard, buttonLayout, CustomButton, lblHint, txtFileUrl },
                WidthRequest = 150
            });
        }

        /// <summary>
        /// Forwards the click with its original sender. Nothing happens when no handler is
        /// attached.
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
        /// Unlike the camera handler, this shows the wait dialog before the picker opens. Every
        /// exit path hides the dialog again.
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
            Stream strResized;
            double dlength = 0;
            strResized = file.GetStream();
            if (strResized != null)
            {
                // The size is measured in kilobytes. For example, 2,500,000 bytes gives about 2441
                // KB and is resized, while 800,000 bytes gives about 781 KB and is sent as picked.
                dlength = strResized.Length / 1024d;
            }
            if (dlength > 1024)
            {
                // The resized copy is written next to the original as file.Path + ".order". If the
                // service returns null, dataFull stays null and nothing is uploaded.
                strResized = await DependencyService.Get<IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
            }

            if (strResized != null)
            {
                Binary = strResized;
                Binary.Seek(0, SeekOrigin.Begin);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                var sFull = System.Convert.ToBase64String(dataFull);            

                HttpRequest Req = null;
                Models.BindingUpload post = null;
                bool proceed = true;

                // Same two-phase Thumbnail and Full loop as the camera handler, with the same
                // handling of an empty fieldBinding and of declined retries.
                while (true)
                {
                    Req = new HttpRequest();
                    var kvp = new[] {
                        new KeyValuePair<string,string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string,string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string,string>("Attribute", fieldBinding),
                        new KeyValuePair<string,string>("Tipe", "Thumbnail")
                    };
                    if (fieldBinding == "")
                        fieldBinding = "/";

                    post = await Req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", kvp, fieldBinding, dataFull, typeof(Models.BindingUpload)) as Models.BindingUpload;
                    if (post == null)
                        post = new Models.BindingUpload { STATUS = false };
                    if (post.STATUS)
                        break;

                    App.PageHome.HideDialog();
                    if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    else
                    {
                        proceed = false;
                        break;
                    }
                }

                while (proceed)
                {
                    var kvp = new[] {
                        new KeyValuePair<string,string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string,string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string,string>("Attribute", fieldBinding),
                        new KeyValuePair<string,string>("Tipe", "Full")
                    };
                    
                    post = await Req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", kvp, fieldBinding, dataFull, typeof(Models.BindingUpload)) as Models.BindingUpload;
                    if (post == null)
                        post = new Models.BindingUpload { STATUS = false };
                    if (post.STATUS)
                        break;

                    App.PageHome.HideDialog();
                    if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    else
                    {
                        proceed = false;
                        break;
                    }
                }

                if (proceed)
                {
                    txtFileUrl.Text = post.PATH + ".thumb";
                    // The preview comes from the originally picked file, even when a resized copy
                    // was uploaded.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        Stream cek = file.GetStream();
                        file.Dispose();
                        return cek;
                    });

                    // Holds the uploaded path without the ".thumb" suffix that was added to
                    // txtFileUrl.
                    App.CurrentKTPAAJI = post.PATH;
                }
            }
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Backed by the hidden txtData entry. The change callback of TextBinaryProperty writes
        /// here.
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
        /// The hint label is shown only when the value has non-whitespace text. For example, "  "
        /// is stored but stays hidden. A null value throws at Trim.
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
