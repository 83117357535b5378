/*
 * A StackLayout control that shows a document image preview beside gallery and camera buttons,
 * uploads the chosen image to the "UploadAAJI" REST service, and reloads the server copy as a
 * thumbnail. Picked or captured bytes are read into memory and sent twice: first with Tipe
 * "Thumbnail", then with Tipe "Full". Each send repeats for as long as the user agrees to retry.
 * The returned PATH plus ".thumb" is written into the hidden txtFileUrl entry, whose TextChanged
 * handler downloads that image through GetStreamFromUrl and swaps a new Image into layoutImg. The
 * FieldBinding path is both the binding source for the hidden txtData text and the Attribute sent
 * with every upload.
 */
using System;
using Xamarin.Forms;
using System.Linq.Expressions;
using LorveBex.Models;
using System.Net.Http;
using Xamarin;

namespace LorveBex.Controls
{
    /// <summary>
    /// Apart from CustomButton, every child view is created in Init, which the constructor calls.
    /// Those fields are null until construction has reached that call.
    /// </summary>
    public class ExtendFieldUploadAAJIDocControls : StackLayout
     {
        /// <summary>
        /// Two-way bindable text with an empty-string default. Its propertyChanging callback copies
        /// the incoming value into TextBinary, which means into the hidden txtData entry. The
        /// binding itself is attached by the FieldBinding setter.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadAAJIDocControls,string>(x => x.TextBinary, "", BindingMode.TwoWay, propertyChanging: (bindable, oldvalue, newvalue) => ((ExtendFieldUploadAAJIDocControls)bindable).TextBinary = newvalue);
        bool autoLock = false;
        public bool AutoLock
        {
            get { return autoLock; }
            set { autoLock = value; }
        }

        string fieldBinding = "";
        /// <summary>
        /// Setting a path binds TextBinaryProperty to that path on the BindingContext and keeps the
        /// string in fieldBinding. Both upload handlers send fieldBinding as the Attribute header
        /// and the attribute argument. There is no getter.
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
        /// Only forwards the path to the hidden txtFileUrl entry's own FieldBinding; nothing is
        /// stored on this control.
        /// </summary>
        public string FieldBindingUrl
        {
            set
            {
                txtFileUrl.FieldBinding = value;
            }

        }

        /// <summary>
        /// Hidden until ShowCustomButton is set. Init subscribes its Clicked event and places it in
        /// the same horizontal row as the image and the buttons.
        /// </summary>
        Button CustomButton = new Button
        {
            IsVisible = false,
            BorderRadius = 4,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = Color.FromHex("#11C0EC"),
            TextColor = Color.White,
            FontSize = App.RatioTextSize
        };

        /// <summary>
        /// Raised by CustomButton_Clicked, with the button as sender.
        /// </summary>
        public event EventHandler CustomButtonClick;


        /// <summary>
        /// Main page captured in the constructor. The camera handler shows its no-camera alert on
        /// it, while upload dialogs go through App.PageHome.
        /// </summary>
        Page page;
         ExtendLabel lblPlaceHolder;
         ExtendLabel lblHint;
         Entry txtData;
         Image imgView;
         EntryFieldTextEdit txtFileUrl;
         StackLayout layoutImg;
         Button btnGallery;
         Button btnCamera;

        /// <summary>
        /// Downloads url into a MemoryStream, or returns null when the first GET does not answer
        /// 200 OK. Because the bytes are buffered in memory, the returned stream stays readable
        /// after the client is disposed. Exceptions propagate to the caller, and both callers wrap
        /// the call in a catch.
        /// </summary>
        private async System.Threading.Tasks.Task<System.IO.Stream> GetStreamFromUrl(string url)
        {
            System.IO.Stream imageData = null;

            // The prefix test is case-sensitive, so only a lowercase "https" start takes this
            // branch. That branch posts the "handlerssl" message first and builds its client on
            // App.hdl.
            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");
                using (var wc = new HttpClient(App.hdl))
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
        /// Acts only when txtFileUrl is empty. It asks the Agen service for the current user's
        /// DataDraftRefAAJI record and, if that record has a usable Dokumen_URL, shows the ".thumb"
        /// image for it. Any exception from the request, the download or the view swap is
        /// swallowed, so the existing preview stays. Being async void, it cannot be awaited by
        /// callers.
        /// </summary>
        public async void LoadImage()
        {

            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                try
                {
                var http = new EAF.Utils.HttpRequest();
                // The format has one placeholder, so the query is "idmember=" followed by the user
                // id; for USERID "u1" it is "idmember=u1".
                var m_draft = await http.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.Agen, EAF.Utils.HttpRequest.METHOD.GET,
                "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID, ""), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;

                // A null result, including a response that is not an MST_DAFTAR_AAJI, goes to the
                // else branch and clears the path.
                if (m_draft != null && m_draft.Dokumen_URL != "/" && m_draft.Dokumen_URL != "")
                {
                    txtFileUrl.Text = m_draft.Dokumen_URL + ".thumb";

                    // The server root is APIURL with every "/api/" removed. For APIURL "base/api/"
                    // and Dokumen_URL "doc/x.jpg" this gives "base" + "/" + "doc/x.jpg.thumb",
                    // that is "base/doc/x.jpg.thumb".
                    string targetUrl = EAF.Utils.ApplicationSettings.APIURL
                        .Replace("/api/", "") + "/" + m_draft.Dokumen_URL + ".thumb";

                    System.IO.Stream imageData = null;
                    imageData = await GetStreamFromUrl(targetUrl);


                    // The old view is removed and a fresh Image with a height of 150 is added.
                    // imgView is repointed at it, so later gallery or camera previews update the
                    // view that is actually visible.
                    this.layoutImg.Children.Clear();
                    this.imgView = new Image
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
                    txtFileUrl.Text = "";
                }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// txtFileUrl is created and its handler attached before Init runs, because Init places
        /// that entry in the layout row.
        /// </summary>
        public ExtendFieldUploadAAJIDocControls()
        {
            page = Application.Current.MainPage;
            txtFileUrl = new EntryFieldTextEdit
            {
                IsVisible = false,
                MaxLength = 500
            };
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;

            Init();

        }

        /// <summary>
        /// Runs on every change of the hidden path entry. When the entry is empty, it first tries
        /// to fill it from the member's draft record, using the same lookup as LoadImage. Then, if
        /// a path other than "" or "/" is present, it downloads the image at the server root + "/"
        /// + path and replaces the preview.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            // Convert.ToString turns a null TextProperty value into "", so the emptiness test
            // below sees a string.
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));

            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                var http = new EAF.Utils.HttpRequest();
                var m_draft = await http.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.Agen, EAF.Utils.HttpRequest.METHOD.GET,
                "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID, ""), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;

                // As in LoadImage, a stored URL of "/" or "" counts as "no draft document".
                if (m_draft != null && !string.IsNullOrEmpty(m_draft.Dokumen_URL) && m_draft.Dokumen_URL != "/")
                {
                    txtFileUrl.Text =
                        m_draft.Dokumen_URL + ".thumb";
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }

            // Task.Run only posts work to the UI thread with BeginInvokeOnMainThread, so awaiting
            // it does not wait for the download. The path is therefore read when the queued work
            // runs, not when this handler started.
            await System.Threading.Tasks.Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                    {
                        try
                        {
                            // Unlike LoadImage, the path is used as stored, so it already carries
                            // the ".thumb" suffix added by whichever code set it.
                            string targetUrl = EAF.Utils.ApplicationSettings.APIURL
                                .Replace("/api/", "") + "/" + this.txtFileUrl.Text;

                            System.IO.Stream imageData = null;
                            imageData = await GetStreamFromUrl(targetUrl);


                            this.layoutImg.Children.Clear();
                            this.imgView = new Image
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
        /// Inits this instance.
        /// </summary>
        public void Init()
        {
            // Init builds every child view and subscribes the handlers. The constructor already
            // calls it; a second call would subscribe CustomButton_Clicked again.
            CustomButton.Clicked += CustomButton_Clicked;

            // txtData is never shown; it only holds the TextBinary value that arrives through
            // TextBinaryProperty.
            txtData = new Entry { IsVisible = false };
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
                IsVisible = false
            };

            // Placeholder picture, shown until a draft, gallery or camera image replaces it.
            imgView = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 150,
                Source = "gallery128.png"
        };


            // layoutImg is the container whose children LoadImage and TxtFileUrl_TextChanged clear
            // and refill.
            layoutImg = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150,
                Children = { imgView }
            };

            btnGallery = new Button { BorderRadius = 4, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.FromHex("#11C0EC"), TextColor = Color.White, WidthRequest = 73 };
            btnGallery.Image = (FileImageSource)FileImageSource.FromFile("gallery.png");
            btnGallery.Clicked += BtnGallery_Clicked;

            btnCamera = new Button { BorderRadius = 4, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.FromHex("#11C0EC"), TextColor = Color.White, WidthRequest = 73 };
            btnCamera.Image = (FileImageSource)FileImageSource.FromFile("camera.png");
            // Camera path: checks device support, takes a front-camera photo limited by
            // MaxWidthHeight 768, then runs the same two-stage upload as BtnGallery_Clicked. The
            // busy dialog appears only after a photo has been taken.
            btnCamera.Clicked += async (s, e) =>
            {
                if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // The file Name is local time to the second, so two photos taken within the same
                // second get the same Name. The photo is also saved to the album.
                var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions()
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

                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                byte[] dataFull = null;

                // The whole capture is copied into dataFull, which both upload stages send. Binary
                // keeps the stream the bytes were read from.
                var streams = file.GetStream();
                if (streams != null)
                {
                    this.Binary = streams;
                    this.Binary.Seek(0, System.IO.SeekOrigin.Begin);
                    dataFull = new byte[this.Binary.Length];
                    this.Binary.Read(dataFull, 0, dataFull.Length);
                }


                if (dataFull != null)
                {
                    var http = new EAF.Utils.HttpRequest();

                    BindingUpload res;


                    // Thumbnail stage: repeats the upload until STATUS is true, and a null
                    // response counts as a failure. After a failure the busy dialog is hidden and
                    // the user is asked whether to retry. Declining returns with no path, preview
                    // or App field changed.
                    while (true)
                    {
                        var headers = new System.Collections.Generic.KeyValuePair<string, string>[]
                       {
                            new System.Collections.Generic.KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new System.Collections.Generic.KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new System.Collections.Generic.KeyValuePair<string, string>("Attribute", fieldBinding),
                            new System.Collections.Generic.KeyValuePair<string, string>("Tipe", "Thumbnail")
                       };

                        // The header array is built before this substitution. So on the first pass
                        // with an empty binding, the Attribute header holds "" while the attribute
                        // argument holds "/". Retries, the Full stage and later uploads from
                        // either button see "/" in both, because the substitution is kept in
                        // fieldBinding.
                        if (fieldBinding == "")
                        {
                            fieldBinding = "/";
                        }
                        res = await http.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadAAJI",
                           headers: headers, attribute: fieldBinding,
                            binaryImage: dataFull, typeOfT: typeof(BindingUpload)) as BindingUpload;

                        if (res == null)
                        {
                            res = new BindingUpload { STATUS = false };
                        }

                        if (res.STATUS == true)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            if (!(await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak")))
                            {
                                App.PageHome.HideDialog();
                                return;
                            }
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }

                    // The Full stage runs only after the thumbnail stage succeeded. It sends the
                    // same bytes and Attribute; only the Tipe header differs. If the user gives up
                    // here, the thumbnail upload has already gone through, but nothing local
                    // changes.
                    while (true)
                    {
                        var headersfull = new System.Collections.Generic.KeyValuePair<string, string>[]
                         {
                            new System.Collections.Generic.KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new System.Collections.Generic.KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new System.Collections.Generic.KeyValuePair<string, string>("Attribute", fieldBinding),
                            new System.Collections.Generic.KeyValuePair<string, string>("Tipe", "Full")
                         };

                        res = await http.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadAAJI",
                           headers: headersfull, attribute: fieldBinding,
                            binaryImage: dataFull, typeOfT: typeof(BindingUpload)) as BindingUpload;

                        if (res == null)
                        {
                            res = new BindingUpload { STATUS = false };
                        }

                        if (res.STATUS == true)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            if (!(await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak")))
                            {
                                App.PageHome.HideDialog();
                                return;
                            }
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }

                    // Stores the returned PATH with ".thumb" appended, the form
                    // TxtFileUrl_TextChanged downloads; for example, PATH "doc/a.jpg" becomes
                    // "doc/a.jpg.thumb". Because that handler is attached to this entry's
                    // TextChanged, the local preview set next can later be replaced by the server
                    // thumbnail.
                    this.txtFileUrl.Text = res.PATH + ".thumb";

                    // The preview opens a fresh stream from the media file whenever the source is
                    // loaded, and disposes the file once that stream has been handed out.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        var cek = file.GetStream();
                        file.Dispose();
                        return cek;
                    });

                    // Unlike txtFileUrl, CurrentDocAAJI keeps the bare PATH without the ".thumb"
                    // suffix.
                    App.CurrentDocAAJI = res.PATH;
                    // The picked document is also the attachment a rejected AASI registration is resubmitted with.
                    App.CurrentByteDocAASI = dataFull;
                }

                App.PageHome.HideDialog();
            };

            // The row holds the placeholder label, the 150-wide image box, gallery above camera,
            // the custom button, the hint and the hidden path entry.
            var btns = new StackLayout { Orientation = StackOrientation.Vertical, Children = { btnGallery, btnCamera }, WidthRequest = 150 };

            var sl = new StackLayout
            {
                Children = {layoutImg }, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Silver,
                HeightRequest = 150, WidthRequest = 150
            };

            var st = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { lblPlaceHolder, sl, btns, CustomButton, lblHint, txtFileUrl }, WidthRequest = 150 };

            this.Children.Add(st);
        }

        /// <summary>
        /// Handles the Clicked event of the CustomButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void CustomButton_Clicked(object sender, System.EventArgs e)
        {
            // Re-raises with the original sender; nothing happens when no handler is attached.
            if (this.CustomButtonClick != null)
            {
                this.CustomButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the custom button.
        /// </summary>
        /// <value><c>true</c> if to show custom button; otherwise, <c>false</c>.</value>
        public bool ShowCustomButton
        {
            get { return this.CustomButton.IsVisible; }
            set { this.CustomButton.IsVisible = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to Show Place Holder.
        /// </summary>
        /// <value><c>true</c> to Show Place Holder; otherwise, <c>false</c>.</value>
        public bool ShowPlaceHolder
        {
            get { return this.lblPlaceHolder.IsVisible; }
            set { this.lblPlaceHolder.IsVisible = value; }
        }

        /// <summary>
        /// Gets or sets the Text Custom Button.
        /// </summary>
        /// <value>The Text Custom Button.</value>
        public string TextCustomButton
        {
            get { return CustomButton.Text; }
            set { CustomButton.Text = value; }
        }

        /// <summary>
        /// Gallery path: shows the busy dialog, lets the user pick a full-size photo, shrinks it
        /// when it is large, then uploads it in the same two stages as the camera handler. The
        /// alert for unsupported picking is not awaited, so the method returns while that alert is
        /// still open.
        /// </summary>
        async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
            if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }
            var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions()
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full
            });

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;

            // Size is measured in KB. A 3,145,728-byte photo is 3072 KB, which is above the 1024
            // limit, so it is resized. If GetStream returns null, fileInKB stays 0, dataFull stays
            // null and only the dialog is hidden.
            double fileInKB = 0;
            var stream = file.GetStream();
            if (stream != null)
                fileInKB = (stream.Length / 1024d);


            if (fileInKB > 1024)
            {
                // The platform IImageService receives the picked path, that path with ".order"
                // appended, and 768 for both size arguments. The stream it returns replaces the
                // original as the source of the upload bytes.
                stream = await Xamarin.Forms.DependencyService.Get<LorveBex.Utils.IImageService>().ResizeImageSave(
                   file.Path, file.Path + ".order", Convert.ToSingle(768), Convert.ToSingle(768));
            }

            if (stream != null)
            {

                this.Binary = stream;
                this.Binary.Seek(0, System.IO.SeekOrigin.Begin);
                dataFull = new byte[this.Binary.Length];
                this.Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                var http = new EAF.Utils.HttpRequest();

                BindingUpload result;
                // Thumbnail stage, with the same retry, decline and null-response rules as in the
                // camera handler.
                while (true)
                {
                    var headers = new System.Collections.Generic.KeyValuePair<string, string>[]
                       {
                            new System.Collections.Generic.KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new System.Collections.Generic.KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new System.Collections.Generic.KeyValuePair<string, string>("Attribute", fieldBinding),
                            new System.Collections.Generic.KeyValuePair<string, string>("Tipe", "Thumbnail")
                       };

                    // Same substitution as in the camera handler: an empty binding becomes "/" and
                    // stays that way in fieldBinding.
                    if (fieldBinding == "")
                    {
                        fieldBinding = "/";
                    }
                    result = await http.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadAAJI",
                       headers: headers, attribute: fieldBinding,
                        binaryImage: dataFull, typeOfT: typeof(BindingUpload)) as BindingUpload;

                    if (result == null)
                    {
                        result = new BindingUpload { STATUS = false };
                    }

                    if (result.STATUS == true)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        if (!(await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak")))
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                }

                // The Full stage starts only once the thumbnail has been accepted.
                while (true)
                {
                    var headersfull = new System.Collections.Generic.KeyValuePair<string, string>[]
                       {
                            new System.Collections.Generic.KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new System.Collections.Generic.KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new System.Collections.Generic.KeyValuePair<string, string>("Attribute", fieldBinding),
                            new System.Collections.Generic.KeyValuePair<string, string>("Tipe", "Full")
                       };

                    result = await http.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadAAJI",
                       headers: headersfull, attribute: fieldBinding,
                        binaryImage: dataFull, typeOfT: typeof(BindingUpload)) as BindingUpload;

                    if (result == null)
                    {
                        result = new BindingUpload { STATUS = false };
                    }

                    if (result.STATUS == true)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        if (!(await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak")))
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                }

                // As in the camera handler, the server path goes into txtFileUrl. The local
                // preview, however, reads the picked file, not the resized copy that was uploaded.
                this.txtFileUrl.Text = result.PATH + ".thumb";
                imgView.Source = ImageSource.FromStream(() =>
                {
                    var cek = file.GetStream();
                    file.Dispose();
                    return cek;
                });
                App.CurrentDocAAJI = result.PATH;
                App.CurrentByteDocAASI = dataFull;
            }

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Gets or sets the binary stream of the selected image.
        /// </summary>
        System.IO.Stream Binary { get; set; }

        /// <summary>
        /// Gets or sets the text binary.
        /// </summary>
        /// <value>The text binary.</value>
        public string TextBinary
        {
            get
            {
                    return txtData.Text;
            }
            set
            {
                // Writes straight into the hidden txtData entry; TextBinaryProperty's callback
                // routes bound values through here.
                txtData.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the width image.
        /// </summary>
        /// <value>The width image.</value>
        public double WidthImage { get; set; }

        /// <summary>
        /// Gets or sets the height image.
        /// </summary>
        /// <value>The height.</value>
        public double HeightImage { get; set; }

        /// <summary>
        /// Gets the PlaceHolder.
        /// </summary>
        /// <value>The PlaceHolder.</value>
        public string PlaceHolder
        {
            get { return lblPlaceHolder.Text; }
            set { lblPlaceHolder.Text = value; }
        }

        /// <summary>
        /// Gets or sets the hint.
        /// </summary>
        /// <value>The hint.</value>
        public string Hint
        {
            get { return lblHint.Text; }
            // The label is shown only when the trimmed value is non-empty. For example, "  " hides
            // the label but is still stored as its Text.
            set { lblHint.IsVisible = false; if (value.Trim() != "") { lblHint.IsVisible = true; } lblHint.Text = value; }
        }
    }
}
