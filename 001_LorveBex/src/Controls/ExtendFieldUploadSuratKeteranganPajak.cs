/*
 * Builds a stacked picker control: an image preview, gallery and camera buttons, an optional extra
 * button, a hint label and a hidden path field. A chosen photo is read into a byte array and sent
 * twice to the "UploadPajak" endpoint, first tagged Thumbnail and then Full, with a retry prompt
 * after each failure. On success the returned PATH plus ".thumb" goes into the hidden field and
 * the bare PATH into App.CurrentSuratPernyataanPajak. Changes to that hidden field drive the
 * preview: an empty value triggers a "ShowDataPajak" lookup for the current user, and a non-empty
 * one is downloaded from the server root and shown. The string given to FieldBinding is both the
 * binding path for TextBinary and the Attribute sent with every upload.
 */
using LorveBex.Models;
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

namespace LorveBex.Controls
{
    public class ExtendFieldUploadSuratKeteranganPajak : StackLayout
    {
        /// <summary>
        /// Two-way bindable string with default "". Its change callback copies each new value into
        /// TextBinary, which stores it in the hidden txtData entry, so a bound model value and
        /// txtData stay in step.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadSuratKeteranganPajak, string>(x => x.TextBinary, "", BindingMode.TwoWay, null, null, (bindable, oldvalue, newvalue) =>
        {
            var ctrl = (ExtendFieldUploadSuratKeteranganPajak)bindable;
            ctrl.TextBinary = newvalue;
        }, null, null);

        private bool autoLock;
        /// <summary>
        /// Binding path for TextBinaryProperty, reused as the Attribute header and path argument of
        /// both uploads. Starts as "" and is turned into "/" on the first upload attempt.
        /// </summary>
        private string fieldBinding;

        public bool AutoLock { get => autoLock; set => autoLock = value; }

        /// <summary>
        /// Write-only: it records the path for later uploads and binds TextBinaryProperty to that
        /// path on this control's BindingContext.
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
        /// Write-only pass-through that hands the path to the hidden url field, so a bound value
        /// can fill it and, through its TextChanged handler, load a preview.
        /// </summary>
        public string FieldBindingUrl
        {
            set
            {
                txtFileUrl.FieldBinding = value;
            }
        }

        /// <summary>
        /// Downloads url into a MemoryStream, or returns null when the first GET does not answer
        /// 200 OK. It checks the status with one request and then fetches the bytes with a second
        /// request to the same url.
        /// </summary>
        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;
            HttpClient wc;
            // The scheme is tested by comparing the first five characters with "https". For those
            // urls the "handlerssl" message is sent first and the client is built on App.hdl;
            // other urls use a default HttpClient.
            if (url.Substring(0,5)== "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");
                using (wc = new HttpClient(App.hdl))
                {
                    if ((await wc.GetAsync(url)).StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            } else
            {
                using (wc = new HttpClient())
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
        /// Fills the hidden path field from the server only while it is empty; a field that already
        /// has a value is left alone.
        /// </summary>
        public async void LoadImage()
        {
            if (String.IsNullOrEmpty(txtFileUrl.Text))
            {
                HttpRequest req = new HttpRequest();

                // Only {0} appears in the format string, so the second array element is ignored.
                // For a USERID of "U7" the query becomes "UserID=U7".
                var resultObject = await req.RequestJSONObject(
                    HttpRequest.RESTServices.User,
                    HttpRequest.METHOD.GET,
                    "ShowDataPajak", string.Format("UserID={0}", new object[] { App.CurrentUser.USERID, "" }), typeof(MST_SURAT_PAJAK));

                if (resultObject != null)
                {
                    var dt = resultObject as MST_SURAT_PAJAK;
                    if (dt.FOTOSURATKETERANGAN != null)
                    {
                        // The field gets the thumbnail name, while App.CurrentSuratPernyataanPajak
                        // keeps the bare path. A stored path "a/b.jpg" shows as "a/b.jpg.thumb".
                        txtFileUrl.Text = dt.FOTOSURATKETERANGAN + ".thumb";
                        App.CurrentSuratPernyataanPajak = dt.FOTOSURATKETERANGAN;
                    } else
                    {
                        txtFileUrl.Text = "";
                    }
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }
        }

        /// <summary>
        /// CustomButton has to exist before Init runs, because Init subscribes to its Clicked
        /// event. txtFileUrl must also be created and hooked first, since Init places it in the
        /// layout.
        /// </summary>
        public ExtendFieldUploadSuratKeteranganPajak()
        {
            fieldBinding = "";
            CustomButton = new Button()
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                FontSize = App.RatioTextSize
            };
            // Captured once here, so camera alerts go to whatever page was MainPage when the
            // control was built.
            page = Xamarin.Forms.Application.Current.MainPage;

            txtFileUrl = new EntryFieldTextEdit() { IsVisible = false, MaxLength = 500 };
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;
            Init();
        }

        /// <summary>
        /// Runs on every change of the hidden path field. An empty value first tries to fill it
        /// from the server, then the preview is fetched if a real path remains.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            // Copies the value of the bindable TextProperty back into Text before the emptiness
            // test below reads it.
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));

            if (String.IsNullOrEmpty(txtFileUrl.Text))
            {
                HttpRequest req = new HttpRequest();

                var resultObject = await req.RequestJSONObject(
                    HttpRequest.RESTServices.User,
                    HttpRequest.METHOD.GET,
                    "ShowDataPajak", string.Format("UserID={0}", new object[] { App.CurrentUser.USERID, "" }), typeof(MST_SURAT_PAJAK));

                if (resultObject != null && (resultObject as MST_SURAT_PAJAK).FOTOSURATKETERANGAN != null)
                {
                    var dt = resultObject as MST_SURAT_PAJAK;
                    // As in LoadImage, a null FOTOSURATKETERANGAN leaves the path empty.
                    txtFileUrl.Text = dt.FOTOSURATKETERANGAN + ".thumb";
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }

            // BeginInvokeOnMainThread only queues the work, so this await ends once the work is
            // queued, not when the image has loaded. The UI work itself runs on the main thread.
            await Task.Run(() => Device.BeginInvokeOnMainThread(async () =>
            {
                // "/" is skipped as well as empty, since it is the placeholder that fieldBinding
                // falls back to during uploads.
                if (!String.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                {
                    try
                    {
                        // Every "/api/" is removed from the API base before the relative path is
                        // appended. A base ending in "/api/" plus "x/y.jpg.thumb" gives the server
                        // root followed by "/x/y.jpg.thumb".
                        string destFilename = App.WebApiBaseUrl.Replace("/api/", "") + "/" + txtFileUrl.Text;
                        Stream imageData = await GetStreamFromUrl(destFilename);
                        // The old preview is cleared only after the download returns, and a new
                        // Image replaces imgView. Any exception is swallowed by the empty catch
                        // below, so the previous image stays when the fetch throws.
                        layoutImg.Children.Clear();
                        imgView = new Image()
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HeightRequest = 150
                        };
                        imgView.Source = ImageSource.FromStream(() => imageData);
                        layoutImg.Children.Add(imgView);
                    } catch { }
                }
            }));
        }

        /// <summary>
        /// Creates the child views, wires the gallery, camera and custom button handlers, and
        /// composes the layout. The constructor calls it once.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += this.CustomButton_Clicked;

            txtData = new Entry() { IsVisible = false };
            lblPlaceHolder = new ExtendLabel() { FontSize = App.PixelRatioTextSize * 14, TextColor = Color.Gray, VerticalTextAlignment = TextAlignment.Center };
            lblHint = new ExtendLabel() { FontSize = App.PixelRatioTextSize * 12, TextColor = Color.Gray, VerticalTextAlignment = TextAlignment.Center, IsVisible = false };
            // Starts with a placeholder picture until a photo is chosen or a stored one is
            // downloaded.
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
            // Camera flow: check the hardware, take a photo capped at 768 pixels, then upload it.
            // Unlike the gallery flow it never resizes by file size.
            btnCamera.Clicked += async (s, e) =>
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // The file name is a fourteen-digit timestamp with ".jpg", stored under the "CAR"
                // directory and also saved to the album. The front camera is the default.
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
                // The whole stream is read into dataFull after rewinding it. Binary keeps the
                // stream, and a null stream leaves dataFull null, which skips the upload.
                Stream strm = file.GetStream();
                if (strm != null)
                {
                    Binary = strm;
                    Binary.Seek(0, SeekOrigin.Begin);

                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    HttpRequest req;
                    KeyValuePair<string, string>[] headers;
                    BindingUpload binding;
                    // Thumbnail upload loop. It repeats until the server reports STATUS true,
                    // asking "Coba lagi ?" after each failure; answering "Tidak" hides the dialog
                    // and abandons both uploads.
                    while (true)
                    {
                        req = new HttpRequest();
                        headers = new KeyValuePair<string, string>[]
                        {
                        new KeyValuePair<string,string>("Token",App.CurrentUser.TOKEN),
                        new KeyValuePair<string,string>("IdStaterKit",App.CurrentUser.USERID),
                        new KeyValuePair<string,string>("Attribute",fieldBinding),
                        new KeyValuePair<string,string>("Tipe","Thumbnail")
                        };
                        // The headers above are built before this substitution. On the very first
                        // attempt the Attribute header still holds the empty value while the path
                        // argument already holds "/"; later attempts send "/" in both.
                        if (fieldBinding == "")
                        {
                            fieldBinding = "/";
                        }
                        object result = await req.UploadJSONObject(HttpRequest.RESTServices.User,

                            "UploadPajak",
                            headers,
                            fieldBinding,
                            dataFull, typeof(BindingUpload));

                        // A result that is not a BindingUpload, including null, is treated as a
                        // failed upload.
                        binding = result as BindingUpload;
                        if (binding == null)
                        {
                            binding = new BindingUpload()
                            {
                                STATUS = false
                            };
                        }
                        if (binding.STATUS)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            var answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                            if (!answer)
                            {
                                App.PageHome.HideDialog();
                                return;
                            }
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }

                    // Full-size upload of the same bytes, with the same retry prompt. It reuses
                    // the req instance created in the first loop and runs only after the thumbnail
                    // upload has succeeded.
                    while (true)
                    {
                        headers = new KeyValuePair<string, string>[]
                        {
                        new KeyValuePair<string,string>("Token",App.CurrentUser.TOKEN),
                        new KeyValuePair<string,string>("IdStaterKit",App.CurrentUser.USERID),
                        new KeyValuePair<string,string>("Attribute",fieldBinding),
                        new KeyValuePair<string,string>("Tipe","Full")
                        };
                        binding = await req.UploadJSONObject(
                                HttpRequest.RESTServices.User,
                                "UploadPajak",
                                headers,
                                fieldBinding,
                                dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (binding == null)
                        {
                            binding = new BindingUpload()
                            {
                                STATUS = false
                            };
                        }
                        if (binding.STATUS)
                        {
                            break;
                        } else
                        {
                            App.PageHome.HideDialog();
                            var answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                            if (!answer)
                            {
                                App.PageHome.HideDialog();
                                return;
                            }
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }
                    // The PATH from the last successful response (the Full upload) is used.
                    // Assigning the field changes the value that TxtFileUrl_TextChanged reads to
                    // fetch the server preview.
                    txtFileUrl.Text = binding.PATH + ".thumb";
                    // The local photo is shown at once: the factory opens a fresh stream from the
                    // media file and then disposes the file.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        var result = file.GetStream();
                        file.Dispose();
                        return result;
                    });
                    App.CurrentSuratPernyataanPajak = binding.PATH;
                }
                App.PageHome.HideDialog();
            };
            

            // Gallery and camera buttons sit side by side in a 150-wide row.
            var box = new StackLayout() { Orientation = StackOrientation.Horizontal };
            box.Children.Add(btnGallery);
            box.Children.Add(btnCamera);
            box.WidthRequest = 150;

            var boximg = new StackLayout()
            {
                Children = { layoutImg },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150,
                WidthRequest = 150
            };

            // Vertical order: placeholder label, image box, button row, custom button, hint, then
            // the hidden path field. That field is added although invisible so it sits in this
            // control's tree and shares its BindingContext.
            var layout = new StackLayout { Orientation = StackOrientation.Vertical, Children = { lblPlaceHolder, boximg, box, CustomButton, lblHint, txtFileUrl }, WidthRequest = 150 };
            Children.Add(layout);

        }
        Button CustomButton { get; set; }
        Page page;
        /// <summary>
        /// Forwards the click to CustomButtonClick with the original sender, so subscribers receive
        /// the inner button rather than this control. With no subscribers nothing happens.
        /// </summary>
        private void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (CustomButtonClick != null)
                CustomButtonClick(sender, e);
        }
        public event EventHandler CustomButtonClick;
        private ExtendLabel lblPlaceHolder, lblHint;
        private Entry txtData;
        private Image imgView;
        private EntryFieldTextEdit txtFileUrl;
        private StackLayout layoutImg;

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
        private Button btnGallery, btnCamera;
        /// <summary>
        /// Gallery flow: pick a full-size photo, shrink it if large, then run the same two-stage
        /// upload as the camera flow.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
            // This return hides the wait dialog opened above first; the alert is not awaited.
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }
            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Full
            });

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;
            // The size is in kilobytes. A 2,097,152-byte photo gives 2048 and is resized; a
            // 524,288-byte one gives 512 and is sent as is.
            double length = 0;
            Stream strm = file.GetStream();
            if (strm != null)
            {
                length = strm.Length / 1024d;
            }

            // Only files over 1024 KB are resized: the service writes a copy bounded by 768 by 768
            // next to the original with ".order" appended, and returns its stream. A file of
            // exactly 1,048,576 bytes is not resized.
            if (length > 1024)
            {
                strm = await DependencyService.Get<IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
            }

            if (strm != null)
            {
                Binary = strm;

                Binary.Seek(0, SeekOrigin.Begin);

                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                string base64 = Convert.ToBase64String(dataFull);

                HttpRequest req;
                KeyValuePair<string, string>[] headers;
                BindingUpload binding;
                // Same thumbnail retry loop as the camera handler, with the same "/" substitution
                // after the headers are built.
                while (true)
                {
                    req = new HttpRequest();
                    headers = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string,string>("Token",App.CurrentUser.TOKEN),
                        new KeyValuePair<string,string>("IdStaterKit",App.CurrentUser.USERID),
                        new KeyValuePair<string,string>("Attribute",fieldBinding),
                        new KeyValuePair<string,string>("Tipe","Thumbnail")
                    };
                    if (fieldBinding == "")
                    {
                        fieldBinding = "/";
                    }
                    object result = await req.UploadJSONObject(HttpRequest.RESTServices.User,
                        
                        "UploadPajak", 
                        headers, 
                        fieldBinding,
                        dataFull, typeof(BindingUpload));

                    binding = result as BindingUpload;
                    if (binding == null)
                    {
                        binding = new BindingUpload()
                        {
                            STATUS = false
                        };
                    }
                    if (binding.STATUS)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        var answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (!answer)
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                }

                // Full-size stage, run only after the thumbnail stage succeeded, using the same
                // req and bytes.
                while (true)
                {
                    headers = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string,string>("Token",App.CurrentUser.TOKEN),
                        new KeyValuePair<string,string>("IdStaterKit",App.CurrentUser.USERID),
                        new KeyValuePair<string,string>("Attribute",fieldBinding),
                        new KeyValuePair<string,string>("Tipe","Full")
                    };
                    binding = await req.UploadJSONObject(
                            HttpRequest.RESTServices.User, 
                            "UploadPajak",
                            headers, 
                            fieldBinding,     
                            dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (binding == null)
                    {
                        binding = new BindingUpload()
                        {
                            STATUS = false
                        };
                    }
                    if (binding.STATUS)
                    {
                        break;
                    } else
                    {
                        App.PageHome.HideDialog();
                        var answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (!answer)
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                    }
                }
                // Sets the thumbnail path and the global bare path exactly as the camera flow
                // does.
                txtFileUrl.Text = binding.PATH + ".thumb";
                // The preview stream comes from the picked media file, not from any resized copy.
                imgView.Source = ImageSource.FromStream(() =>
                {
                    var result = file.GetStream();
                    file.Dispose();
                    return result;
                });

                App.CurrentSuratPernyataanPajak = binding.PATH;
            }
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Stream dari gambar
        /// </summary>
        Stream Binary { set; get; }
        /// <summary>
        /// Stored in the hidden txtData entry. That entry is never added to the layout, so the
        /// value is kept but never displayed.
        /// </summary>
        public string TextBinary
        {
            set
            {
                txtData.Text = value;
            }
            get
            {
                return txtData.Text;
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
        /// The label is visible only when the trimmed value is non-empty. A value of "  " is stored
        /// but left hidden.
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
                {
                    lblHint.IsVisible = true;
                }
                lblHint.Text = value;
            }
        }
    }
    /// <summary>
    /// A Label subclass with an empty constructor, used for the placeholder and hint labels.
    /// </summary>
    public class ExtendLabel : Label
    {
        public ExtendLabel()
        {

        }
    }
}
