/*
 * A Xamarin.Forms control that lets the user take a photo or pick one from the gallery, uploads
 * its bytes to the "UploadCS" service twice (a "Thumbnail" pass, then a "Full" pass) and shows a
 * preview. A successful upload writes the returned PATH plus ".thumb" into the hidden txtFileUrl.
 * txtFileUrl's TextChanged handler builds a URL from the API host and that path, downloads the
 * image and swaps it into layoutImg. fieldBinding is shared by both paths: it names the binding
 * for TextBinaryProperty and is sent as the upload Attribute. Both upload paths drive
 * App.PageHome's wait dialog and set App.CurrentLampiran2 on success.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.IO;
using System.Net.Http;
using XLabs.Forms.Controls;
using ImageCircle.Forms.Plugin.Abstractions;
using LorveBex.Models;
using LorveBex.Utils;

namespace LorveBex.Controls
{
    public class ExtendFieldUploadCs2Controls : StackLayout
    {
        private bool autoLock;

        public bool AutoLock
        {
            get { return autoLock; }
            set { autoLock = value; }
        }

        /// <summary>
        /// Binding path given through FieldBinding; it is also the Attribute and path argument of
        /// every upload, and an empty value is replaced by "/" before the first upload request.
        /// </summary>
        string fieldBinding = "";
        public string FieldBinding
        {
            set
            {
                this.fieldBinding = value;
                // Binds TextBinaryProperty to the BindingContext property named by value, so the
                // bound value flows into the hidden txtData through the property-changed callback.
                this.SetBinding(TextBinaryProperty, value);
            }
        }

        public string FieldBindingUrl
        {
            set
            {
                // Hands the binding path to txtFileUrl, whose text holds the stored image path
                // that TxtFileUrl_TextChanged downloads.
                this.txtFileUrl.FieldBinding = value;
            }
        }

        /// <summary>
        /// Hidden until ShowCustomButton is set; its clicks are re-raised as CustomButtonClick by
        /// CustomButton_Clicked.
        /// </summary>
        Button CustomButton = new Button()
        {
            IsVisible = false,
            BorderRadius = 4,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = Color.FromHex("#11C0EC"),
            TextColor = Color.White,
            FontSize = App.RatioTextSize
        };

        public event EventHandler CustomButtonClick;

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
        /// Stream read into a byte array before upload: the camera file's stream, the picked file's
        /// stream, or the resized stream from IImageService.
        /// </summary>
        private Stream Binary { get; set; }

        ExtendLabel lblPlaceHolder;
        ExtendLabel lblHint;

        /// <summary>
        /// Two-way property whose change callback copies the new value into TextBinary, which
        /// stores it in the hidden txtData Entry; the getter reads txtData.Text rather than the
        /// bindable value.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadCs2Controls, string>(
            p => p.TextBinary, "", BindingMode.TwoWay, null, null, (bindable, oldvalue, newvalue) =>
            {
                var ctrl = (ExtendFieldUploadCs2Controls)bindable;
                ctrl.TextBinary = newvalue;
            });

        Entry txtData;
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

        Image imgView;
        EntryFieldTextEdit txtFileUrl;
        StackLayout layoutImg;
        Button btnGallery;
        Button btnCamera;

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

        public string Hint
        {
            get
            {
                return lblHint.Text;
            }
            set
            {
                // The label is shown only when the trimmed value is non-blank, e.g. "  " hides it;
                // a null value throws at Trim.
                lblHint.IsVisible = false;
                if (value.Trim() != "")
                    lblHint.IsVisible = true;
                lblHint.Text = value;
            }
        }

        private Page page;
        /// <summary>
        /// Reruns the download-and-preview path for the current stored path, passing null sender
        /// and args.
        /// </summary>
        public void LoadImage()
        {
            TxtFileUrl_TextChanged(null, null);
        }

        /// <summary>
        /// Re-reads txtFileUrl's bindable text, then on the main thread downloads and shows the
        /// image; the awaited Task.Run finishes once the work is queued, not when the image
        /// appears.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));

            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // An empty path or "/" means no image is stored, so the current preview stays.
                    if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                    {
                        try
                        {
                            string url = EAF.Utils.ApplicationSettings.APIURL.Replace("/api/", "") + "/" + txtFileUrl.Text;
                            var imageData =await GetStreamFromUrl(url);

                            // The old preview is removed and imgView now refers to the new Image,
                            // so later uploads set the Source of this new one; any exception,
                            // including a failed download, is swallowed and leaves the old
                            // preview.
                            layoutImg.Children.Clear();

                            imgView = new Image()
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HeightRequest = 150,
                            };
                            // If the server did not answer 200, imageData is null and the new
                            // Image gets a stream source that returns null.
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

        /// <summary>
        /// Returns the image bytes as a MemoryStream, or null when the status is not 200; the URL
        /// is fetched twice, once to check the status and once for the bytes.
        /// </summary>
        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;

            // URLs starting with "https" go through App.hdl after sending the "handlerssl"
            // message; a URL shorter than five characters throws here.
            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");
                using (var wc = new HttpClient(App.hdl))
                {
                    var req = await wc.GetAsync(url);
                    if ((int)req.StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (var wc = new HttpClient())
                {
                    var req = await wc.GetAsync(url);
                    if ((int)req.StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }

            return imageData;
        }

        public ExtendFieldUploadCs2Controls()
        {
            // The page current at construction time is kept for the camera alert; later page
            // changes are not seen.
            page = global::Xamarin.Forms.Application.Current.MainPage;

            txtFileUrl = new EntryFieldTextEdit()
            {
                IsVisible = false,
                MaxLength = 500
            };
            // txtFileUrl exists before Init so that Init can add it to the layout.
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;

            Init();
        }

        /// <summary>
        /// Builds the child controls and the camera handler; each call subscribes
        /// CustomButton_Clicked again and adds another full layout to this control.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += CustomButton_Clicked;

            txtData = new Entry()
            {
                IsVisible = false
            };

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

            // Placeholder shown until an upload or a download replaces it.
            imgView = new Image()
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
            // Camera flow: check support, take a photo, read all its bytes, upload thumbnail then
            // full, then set the stored path and the preview.
            btnCamera.Clicked += async (s, e) =>
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // The file name comes from the current time to the second; photos are capped at
                // 768 pixels per side at quality 75.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "AppPhotos",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    CompressionQuality = 75,
                    MaxWidthHeight = 768,
                    CustomPhotoSize = 50,
                    DefaultCamera = CameraDevice.Front
                });

                // A cancelled capture returns null; no dialog has been shown yet on this path, so
                // hiding it is only a reset.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

                byte[] dataFull = null;

                Binary = file.GetStream();

                if (Binary != null)
                {
                    Binary.Seek(0, SeekOrigin.Begin);
                    // The whole stream is read with a single Read call sized to the stream's
                    // length.
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    EAF.Utils.HttpRequest req;
                    BindingUpload response;

                    // Thumbnail upload, repeated until the response STATUS is true or the user
                    // answers "Tidak"; a null or non-BindingUpload response counts as a failure.
                    while (true)
                    {
                        req = new EAF.Utils.HttpRequest();
                        var data = new KeyValuePair<string, string>[] {
                                new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                                new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                                new KeyValuePair<string, string>("Attribute", fieldBinding),
                                new KeyValuePair<string, string>("Tipe", "Thumbnail")
                            };

                        // The data array is built before this line, so on the first attempt with
                        // an empty binding the Attribute is "" while the path argument is "/";
                        // later attempts send "/" in both.
                        if (fieldBinding == "") fieldBinding = "/";
                        response = await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadCS", data, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (response == null) response = new BindingUpload() { STATUS = false };

                        if (response.STATUS)
                            break;
                        else
                        {
                            App.PageHome.HideDialog();
                            if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                                goto exit;

                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }

                    // Full-size upload of the same bytes; it reuses the HttpRequest from the last
                    // thumbnail attempt.
                    while (true)
                    {
                        var data = new KeyValuePair<string, string>[] {
                                new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                                new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                                new KeyValuePair<string, string>("Attribute", fieldBinding),
                                new KeyValuePair<string, string>("Tipe", "Full")
                            };

                        response = await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadCS", data, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (response == null) response = new BindingUpload() { STATUS = false };

                        if (response.STATUS)
                            break;
                        else
                        {
                            App.PageHome.HideDialog();
                            if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                                goto exit;

                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }

                    // Assigning the text goes through TxtFileUrl_TextChanged, which can later
                    // replace the preview with the server's thumbnail; until then the local photo
                    // set below is shown.
                    txtFileUrl.Text = (response as BindingUpload).PATH + ".thumb";

                    // The factory opens a fresh stream and then disposes the MediaFile, so it
                    // relies on being invoked only once.
                    imgView.Source = ImageSource.FromStream
                        (
                            () =>
                            {
                                var cek = file.GetStream();
                                file.Dispose();
                                return cek;
                            }
                        );

                    // The shared attachment path is the uploaded PATH without the ".thumb" suffix.
                    App.CurrentLampiran2 = (response as BindingUpload).PATH;
                }
            // Every path that reaches here, after success or after the user declines a retry,
            // hides the wait dialog.
            exit:

                App.PageHome.HideDialog();
            };

            // Gallery and camera buttons sit side by side under the 150 by 150 preview; the
            // placeholder label, custom button, hint and hidden URL entry stack around them.
            var prevstep = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };
            prevstep.Children.Add(btnGallery);
            prevstep.Children.Add(btnCamera);

            prevstep.WidthRequest = 150;

            var prevo1 = new StackLayout();
            prevo1.Children.Add(layoutImg);
            prevo1.HorizontalOptions = LayoutOptions.FillAndExpand;
            prevo1.BackgroundColor = Color.Silver;
            prevo1.HeightRequest = 150;
            prevo1.WidthRequest = 150;

            var prevo = new StackLayout()
            {
                Orientation = StackOrientation.Vertical
            };
            prevo.Children.Add(lblPlaceHolder);
            prevo.Children.Add(prevo1);
            prevo.Children.Add(prevstep);
            prevo.Children.Add(CustomButton);
            prevo.Children.Add(lblHint);
            prevo.Children.Add(txtFileUrl);

            prevo.WidthRequest = 150;

            this.Children.Add(prevo);
        }

        /// <summary>
        /// Forwards the click with the button as sender when anyone has subscribed.
        /// </summary>
        private void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (CustomButtonClick != null)
                CustomButtonClick(sender, e);
        }

        /// <summary>
        /// Gallery flow: same thumbnail-then-full upload as the camera, but the wait dialog is
        /// shown before picking and large images are resized first.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                // The alert is not awaited, so the method returns while it is still open.
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }

            MediaFile file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions { PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full });
            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;

            // Size in kilobytes; e.g. 2,500,000 bytes gives about 2441.4, above the 1024 limit, so
            // the image is resized.
            var sizenya = 0.0;

            var cekx = file.GetStream();
            if (cekx != null)
                sizenya = (double)cekx.Length / 1024.0;

            if (sizenya > 1024)
            {
                // Images over 1024 KB are resized to at most 768 by 768 by the platform
                // IImageService and saved beside the original with ".order" appended to its path.
                Binary = await Xamarin.Forms.DependencyService.Get<IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
            }
            else
            {
                // Smaller images are uploaded from the original stream unchanged.
                Binary = cekx;
            }

            if (Binary != null)
            {
                Binary.Seek(0, SeekOrigin.Begin);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                EAF.Utils.HttpRequest req;
                BindingUpload response;

                // Thumbnail upload loop, repeated until STATUS is true or the user declines a
                // retry.
                while (true)
                {
                    req = new EAF.Utils.HttpRequest();
                    var data = new KeyValuePair<string, string>[] {
                                new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                                new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                                new KeyValuePair<string, string>("Attribute", fieldBinding),
                                new KeyValuePair<string, string>("Tipe", "Thumbnail")
                            };

                    // As in the camera flow, the first attempt sends an empty Attribute with "/"
                    // as the path argument.
                    if (fieldBinding == "") fieldBinding = "/";
                    response = await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadCS", data, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (response == null) response = new BindingUpload() { STATUS = false };

                    if (response.STATUS)
                        break;
                    else
                    {
                        App.PageHome.HideDialog();
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            goto exit;

                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                }

                // Full-size upload of the same bytes, reusing the last request object.
                while (true)
                {
                    var data = new KeyValuePair<string, string>[] {
                                new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                                new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                                new KeyValuePair<string, string>("Attribute", fieldBinding),
                                new KeyValuePair<string, string>("Tipe", "Full")
                            };

                    response = await req.UploadJSONObject(EAF.Utils.HttpRequest.RESTServices.User, "UploadCS", data, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (response == null) response = new BindingUpload() { STATUS = false };

                    if (response.STATUS)
                        break;
                    else
                    {
                        App.PageHome.HideDialog();
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            goto exit;

                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                }

                // The stored path gets ".thumb" appended so that the downloaded preview fetches
                // the thumbnail copy.
                txtFileUrl.Text = (response as BindingUpload).PATH + ".thumb";

                // Shows the picked file locally; the factory disposes the MediaFile after opening
                // its stream.
                imgView.Source = ImageSource.FromStream
                    (
                        () =>
                        {
                            var cek = file.GetStream();
                            file.Dispose();
                            return cek;
                        }
                    );

                // Keeps the uploaded PATH, without ".thumb", as the app-wide attachment path.
                App.CurrentLampiran2 = (response as BindingUpload).PATH;
            }
            // Shared exit that hides the wait dialog after success or a declined retry.
            exit:

            App.PageHome.HideDialog();
        }
    }
}
