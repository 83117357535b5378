/*
 * Provides a form control that lets the user pick or photograph a document image, uploads it to a
 * REST service and shows a preview. A chosen photo is read into a byte array and uploaded twice,
 * first tagged "Thumbnail" and then "Full". Each upload repeats until it succeeds or the user
 * declines the retry prompt. A successful upload stores the returned path in a hidden url entry
 * and in App.CurrentAktaAAJI. When that entry's text becomes empty, the control looks up the
 * current user's saved draft record to recover a path, then downloads the ".thumb" image from the
 * API host into the preview area. The progress dialog and retry prompts go through App.PageHome,
 * so that page must exist when a button is used.
 */
using EAF.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LorveBex.Controls
{
    /// <summary>
    /// Vertical control whose children are built in Init. The constructor creates the url entry
    /// before calling Init because Init adds that entry to the layout and FieldBindingUrl writes to
    /// it.
    /// </summary>
    public class ExtendFieldUploadAAJIAktaControls : StackLayout
    {
        /// <summary>
        /// Two-way bindable property with an empty-string default. Its change callback copies each
        /// new value into TextBinary, which stores it in the hidden txtData entry.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadAAJIAktaControls, string>(x => x.TextBinary, "", BindingMode.TwoWay, null, null, (bindable, oldvalue, newvalue) => ((ExtendFieldUploadAAJIAktaControls)bindable).TextBinary = newvalue);
        private bool autoLock;
        public bool AutoLock
        {
            get { return autoLock; }
            set { autoLock = value; }
        }

        /// <summary>
        /// Binding path set through FieldBinding. It is also sent as the upload "Attribute" header
        /// and as the upload argument, and an empty value is replaced with "/" at the first upload.
        /// </summary>
        private string fieldBinding = "";
        // Custom button Action
        public event EventHandler CustomButtonClick;
        // Custom button
        private Button CustomButton = new Button
        {
            IsVisible = false,
            BorderRadius = 4,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = Color.FromHex("#11C0EC"),
            TextColor = Color.White,
            FontSize = App.RatioTextSize,
        };
        /// <summary>
        /// Captured once when the control is constructed, so the camera alert appears on whichever
        /// page was the main page at that moment.
        /// </summary>
        Page page = Xamarin.Forms.Application.Current.MainPage;

        ExtendLabel lblPlaceHolder;
        ExtendLabel lblHint;
        Entry txtData;
        /// <summary>
        /// Replaced by a new Image each time a download finishes, so the upload handlers set the
        /// source on whichever image is current.
        /// </summary>
        Image imgView;
        /// <summary>
        /// Hidden entry holding the image path relative to the server, with a ".thumb" suffix. Its
        /// text drives the preview download.
        /// </summary>
        EntryFieldTextEdit txtFileUrl;
        /// <summary>
        /// Preview holder. Each download clears it and adds one fresh image.
        /// </summary>
        StackLayout layoutImg;

        Button btnGallery;
        Button btnCamera;
        public string FieldBinding
        {
            set
            {
                fieldBinding = value;
                // The string is used as a binding path against the control's BindingContext, so
                // the bound model value flows into TextBinary through the property callback.
                this.SetBinding(TextBinaryProperty, value);
            }
        }

        public string FieldBindingUrl
        {
            set
            {
                // Forwarded to the hidden url entry. This property has no getter.
                txtFileUrl.FieldBinding = value;
            }
        }

        public ExtendFieldUploadAAJIAktaControls()
        {
            txtFileUrl = new EntryFieldTextEdit() { IsVisible = false, MaxLength = 500 };
            // Subscribed before Init so the handler is in place before the entry is placed in the
            // layout.
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;
            Init();
        }

        /// <summary>
        /// Runs when the url entry's text changes. An empty value triggers a lookup of the user's
        /// saved draft so a previously uploaded image can be recovered. After that, any path that
        /// is neither empty nor "/" is downloaded and shown.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            // Copies the entry's TextProperty value into Text before the checks. Convert.ToString
            // turns a null object into an empty string, so a null value takes the lookup branch.
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));

            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                // Sends a GET for "DataDraftRefAAJI" on the Agen service with a query such as
                // "idmember=42" for the current user. The result is cast with as, so a response of
                // any other type gives null.
                var getStaterKit = await new EAF.Utils.HttpRequest().RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.Agen, EAF.Utils.HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID), typeof(Models.MST_DAFTAR_AAJI)) as Models.MST_DAFTAR_AAJI;

                if (getStaterKit != null && getStaterKit.AktaIjazah_URL != "/" && getStaterKit.AktaIjazah_URL != "")
                {
                    // The ".thumb" suffix picks the thumbnail copy of the stored image. A null
                    // response, or a path of "/" or "", clears the text instead of leaving the bound
                    // value.
                    txtFileUrl.Text = getStaterKit.AktaIjazah_URL + ".thumb";
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }
            // Task.Run only queues the work, which is posted straight back to the main thread
            // because the layout and image must be changed there. The download itself is awaited
            // inside that main-thread callback.
            await Task.Run(() => {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    //If we don't have an image, don't try to download it.
                    if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                    {
                        try
                        {
                            // Get the image from the url.
                            string url = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + txtFileUrl.Text;
                            Stream imageData = null;
                            imageData = null;
                            // Returns null for any status other than 200. Even then, the layout is
                            // still cleared and the new Image is given a null stream.
                            imageData = await GetStreamFromUrl(url);

                            // Clear the imageArea layout holder.
                            layoutImg.Children.Clear();
                            // Create an image from the data we just downloaded.
                            imgView = new Image
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HeightRequest = 150
                            };
                            imgView.Source = ImageSource.FromStream(() => imageData);
                            // Add the image to the image area holder.
                            layoutImg.Children.Add(imgView);
                        }
                        catch { }
                    }
                });
            });
        }

        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;
            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");

                using (var wc = new HttpClient(App.hdl))
                {
                    // Each download makes two requests: the GET checks for status 200, then
                    // GetByteArrayAsync fetches the body again. On any other status the method
                    // returns null instead of throwing.
                    if ((await wc.GetAsync(url)).StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (var wc = new HttpClient())
                {
                    if ((await wc.GetAsync(url)).StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            // Null when the GET did not return status 200.
            return imageData;
        }

        /// <summary>
        /// Public entry to the same download-and-show steps, run in the caller's context instead of
        /// being posted to the main thread, so it must be called on the UI thread. It uses the
        /// current url text and does nothing when that text is empty or "/".
        /// </summary>
        public async void LoadImage()
        {
            //If we don't have an image, don't try to download it.
            if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
            {
                try
                {
                    // Get the image from the url.
                    string url = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + txtFileUrl.Text;
                    Stream imageData = null;
                    imageData = null;
                    imageData = await GetStreamFromUrl(url);

                    // Clear the imageArea layout holder.
                    layoutImg.Children.Clear();
                    // Create an image from the data we just downloaded.
                    imgView = new Image
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 150
                    };
                    imgView.Source = ImageSource.FromStream(() => imageData);
                    // Add the image to the image area holder.
                    layoutImg.Children.Add(imgView);
                }
                catch { }
            }
        }

        //Initialization
        public void Init()
        {
            //Actions
            CustomButton.Clicked += CustomButton_Clicked;

            // The constructor already calls Init. A second call would add another full layout and
            // a second Clicked handler on each button. txtData is the hidden store behind
            // TextBinary.
            txtData = new Entry { IsVisible = false };
            // Font sizes scale with App.PixelRatioTextSize; for example, a ratio of 1.5 gives 21
            // for the caption and 18 for the hint.
            lblPlaceHolder = new ExtendLabel { FontSize = App.PixelRatioTextSize * 14, TextColor = Color.Gray, VerticalTextAlignment = TextAlignment.Center };

            lblHint = new ExtendLabel { FontSize = App.PixelRatioTextSize * 12, TextColor = Color.Gray, VerticalTextAlignment = TextAlignment.Center, IsVisible = false };
            
            // Placeholder picture, shown until a download or upload replaces the preview.
            imgView = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 150,
                Source = "gallery128.png"
            };
            layoutImg = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150
            };
            {
                layoutImg.Children.Add(imgView);
            }

#region PhotoStyle
            btnGallery = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };
            // Both photo buttons show only an icon and no text.
            btnGallery.Image = (FileImageSource)Xamarin.Forms.ImageSource.FromFile("gallery.png");
            btnGallery.Clicked += BtnGallery_Clicked;

            btnCamera = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73
            };
            btnCamera.Image = (FileImageSource)Xamarin.Forms.ImageSource.FromFile("camera.png");
            // Camera flow: check camera support, take a photo, read it into bytes, upload it as
            // "Thumbnail" then "Full", then show the local photo. Unlike the gallery handler, this
            // one shows the progress dialog only after a photo has been taken.
            btnCamera.Clicked += async (s, e) =>
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // The file name is the local time formatted as yyyyMMddHHmmss plus ".jpg", so two
                // photos taken within the same second get the same name.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "AppPhotos",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75, // kualitas kompresi 75 %
                    CustomPhotoSize = 50, // Mengatur ukuran maksimum di persen. Sebagai contoh, cuplikan 25% akan 1/4 dari ukuran aslinya. default : 100
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,// maximum, dipake saat kualitas gambarnya besar / besar dari 768
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front
                });
                // A null file means the camera was cancelled. No dialog has been shown at this
                // point, so hiding it here changes nothing visible.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }
                else
                {
                    App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                }
                byte[] dataFull = null;
                // Binary keeps the stream, Seek rewinds it to the start, and a byte array sized to
                // its Length is filled from it in one Read call.
                var cekStream = file.GetStream();
                if (cekStream != null)
                {
                    Binary = cekStream;
                    Binary.Seek(0, 0);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }
                // Without a stream, dataFull stays null and the handler goes straight to hiding
                // the dialog.
                if (dataFull != null)
                {
                    HttpRequest req;
                    Models.BindingUpload datax = null;
                    bool canceled = false;
                    {
                        // Thumbnail loop: repeats until the server answers with STATUS true, or
                        // until the user answers "Tidak" to the retry prompt, which sets canceled.
                        while (true)
                        {
                            req = new HttpRequest();
                            // This header array is built before the empty-to-"/" replacement
                            // below. So on a first attempt with an empty binding, the header
                            // carries "" while the upload argument carries "/".
                            KeyValuePair<string, string>[] reqHeadThumb = {
                                new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                                new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                                new KeyValuePair<string, string>("Attribute", fieldBinding),
                                new KeyValuePair<string, string>("Tipe", "Thumbnail")
                            };
                            if (fieldBinding == "")
                            {
                                fieldBinding = "/";
                            }
                            // A null result, including a response of another type rejected by the
                            // as cast, becomes a failed BindingUpload so that it takes the retry
                            // path.
                            datax = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", reqHeadThumb, fieldBinding, dataFull, typeof(Models.BindingUpload)) as Models.BindingUpload;
                            if (datax == null)
                            {
                                datax = new Models.BindingUpload
                                {
                                    STATUS = false
                                };
                            }

                            if (datax.STATUS == true)
                            {
                                break;
                            }
                            else
                            {
                                // The progress dialog is hidden while the prompt is open and shown
                                // again if the user chooses to retry.
                                App.PageHome.HideDialog();
                                var answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                                if (answer == false)
                                {
                                    canceled = true;
                                    break;
                                }
                                else
                                {
                                    App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                                }
                            }
                        }

                        // Full-size upload of the same bytes, reusing the HttpRequest from the
                        // last thumbnail attempt. It is skipped entirely when the thumbnail step
                        // was cancelled.
                        while (!canceled)
                        {
                            KeyValuePair<string, string>[] reqHeadFull = {
                                new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                                new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                                new KeyValuePair<string, string>("Attribute", fieldBinding),
                                new KeyValuePair<string, string>("Tipe", "Full")
                            };
                            datax = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", reqHeadFull, fieldBinding, dataFull, typeof(Models.BindingUpload)) as Models.BindingUpload;
                            if (datax == null)
                            {
                                datax = new Models.BindingUpload
                                {
                                    STATUS = false
                                };
                            }

                            if (datax.STATUS == true)
                            {
                                break;
                            }
                            else
                            {
                                App.PageHome.HideDialog();
                                var answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                                if (answer == false)
                                {
                                    canceled = true;
                                    break;
                                }
                                else
                                {
                                    App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                                }
                            }
                        }

                        // Reached only after both steps returned STATUS true, so datax holds the
                        // full-size response and its PATH.
                        if (!canceled)
                        {
                            // Appends ".thumb" to the path, the same form the draft lookup in
                            // TxtFileUrl_TextChanged builds.
                            txtFileUrl.Text = datax.PATH + ".thumb";
                            // The preview comes from the local file, not from a download. The
                            // MediaFile is disposed inside the factory once its stream has been
                            // obtained.
                            imgView.Source = ImageSource.FromStream(() =>
                            {
                                var cek = file.GetStream();
                                file.Dispose();
                                return cek;
                            });
                            // App.CurrentAktaAAJI receives the path without the ".thumb" suffix.
                            App.CurrentAktaAAJI = datax.PATH;
                        }
                    }
                }

                // Closes the dialog after a success, after a cancelled retry prompt, or when no
                // stream was read.
                App.PageHome.HideDialog();
            };
#endregion

            // Holds the gallery and camera buttons side by side, each asking for 73 of the 150
            // width.
            var btnLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                WidthRequest = 150
            };
            btnLayout.Children.Add(btnGallery);
            btnLayout.Children.Add(btnCamera);
            var imgLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150,
                WidthRequest = 150,
            };
            imgLayout.Children.Add(layoutImg);
            // The order in which children are added sets the order on screen: caption, preview,
            // photo buttons, custom button, hint, then the hidden url entry.
            var mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                WidthRequest = 150
            };
            mainLayout.Children.Add(lblPlaceHolder);
            mainLayout.Children.Add(imgLayout);
            mainLayout.Children.Add(btnLayout);
            mainLayout.Children.Add(CustomButton);
            mainLayout.Children.Add(lblHint);
            mainLayout.Children.Add(txtFileUrl);
            this.Children.Add(mainLayout);
        }

        /// <summary>
        /// The last stream read for upload. Both handlers set it and use it only to read the bytes.
        /// </summary>
        private Stream Binary { get; set; }

        //Custom button Action
        private void CustomButton_Clicked(object sender, EventArgs e)
        {
            // Re-raises the event with the inner button as sender, not this control.
            if (CustomButtonClick != null)
                CustomButtonClick(sender, e);
        }

        //ShowCustomButton
        public bool ShowCustomButton
        {
            // Visibility passes straight through to the button, which starts hidden.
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

        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            // The dialog is shown before the support check, so each early return below has to hide
            // it again.
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                // The alert is not awaited, so the method returns while the alert is still on
                // screen.
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }
            // Asks for the picked image at full size; its size is checked next.
            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.Full });
            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }
            byte[] dataFull = null;
            double size = 0;
            var stream = file.GetStream();
            if (stream != null)
            {
                // Size in kilobytes; for example, 3,145,728 bytes gives 3072.
                size = stream.Length / 1024d;
            }
            // Only files over 1024 KB are resized. Exactly 1,048,576 bytes gives 1024 and is
            // uploaded as is, and a null stream leaves size at 0.
            if (size > 1024)
            {
                // The image service receives the original path, a target path with ".order"
                // appended, and 768 by 768. The stream it returns replaces the original one for
                // upload.
                stream = await DependencyService.Get<Utils.IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
            }
            if (stream != null)
            {
                Binary = stream;
                Binary.Seek(0, 0);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }
            // Same two-step upload, "Thumbnail" then "Full", as the camera handler. Each step
            // retries until it succeeds or the user answers "Tidak".
            if (dataFull != null)
            {
                HttpRequest req;
                Models.BindingUpload datax = null;
                bool canceled = false;
                while (true)
                {
                    req = new HttpRequest();
                    KeyValuePair<string, string>[] reqHeadThumb = {
                                new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                                new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                                new KeyValuePair<string, string>("Attribute", fieldBinding),
                                new KeyValuePair<string, string>("Tipe", "Thumbnail")
                            };
                    // Once replaced with "/", the binding stays "/" for every later upload from
                    // this control.
                    if (fieldBinding == "")
                    {
                        fieldBinding = "/";
                    }
                    datax = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", reqHeadThumb, fieldBinding, dataFull, typeof(Models.BindingUpload)) as Models.BindingUpload;
                    if (datax == null)
                    {
                        datax = new Models.BindingUpload
                        {
                            STATUS = false
                        };
                    }

                    if (datax.STATUS == true)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        var answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (answer == false)
                        {
                            canceled = true;
                            break;
                        }
                        else
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }
                }

                // Skipped when the thumbnail loop ended through cancellation.
                while (!canceled)
                {
                    KeyValuePair<string, string>[] reqHeadFull = {
                                new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                                new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                                new KeyValuePair<string, string>("Attribute", fieldBinding),
                                new KeyValuePair<string, string>("Tipe", "Full")
                            };
                    datax = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", reqHeadFull, fieldBinding, dataFull, typeof(Models.BindingUpload)) as Models.BindingUpload;
                    if (datax == null)
                    {
                        datax = new Models.BindingUpload
                        {
                            STATUS = false
                        };
                    }

                    if (datax.STATUS == true)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        var answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (answer == false)
                        {
                            canceled = true;
                            break;
                        }
                        else
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }
                }

                if (!canceled)
                {
                    txtFileUrl.Text = datax.PATH + ".thumb";
                    // The preview reads the originally picked file, not the resized stream that
                    // was sent to the server.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        Stream cek = file.GetStream();
                        file.Dispose();
                        return cek;
                    });
                    // Set only after both uploads succeeded.
                    App.CurrentAktaAAJI = datax.PATH;
                }
            }
            // Closes the dialog after a success, after cancellation, or when no bytes were read.
            App.PageHome.HideDialog();
        }

        //Text
        public string TextBinary
        {
            // The getter returns the hidden entry's text, not the bindable property value.
            // Assigning TextBinary directly changes only the entry, so nothing flows back to the
            // bound source.
            get { return txtData.Text; }
            set
            {
                txtData.Text = value;
            }
        }

        //Width foto
        public double WidthImage { get; set; }

        //Height foto
        public double HeightImage { get; set; }

        public string PlaceHolder
        {
            // Caption text. Its visibility is controlled separately by ShowPlaceHolder.
            get { return lblPlaceHolder.Text; }
            set { lblPlaceHolder.Text = value; }
        }
        //Hint
        public string Hint
        {
            get { return lblHint.Text; }
            set
            {
                // The hint is visible only when the text has non-whitespace characters; for
                // example, "  " keeps it hidden. A null value throws at Trim.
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
