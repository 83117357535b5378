/*
 * Provides a form control for one image attachment: it shows a preview, lets the user take a photo
 * or pick one from the gallery, and uploads the bytes to the UploadAAJI service. Each upload goes
 * out twice, first tagged Thumbnail and then Full, and each pass repeats while the reply reports
 * failure and the user agrees to retry. After both passes succeed, the returned path plus ".thumb"
 * is written into the hidden txtFileUrl entry, and the bare path is stored in
 * App.CurrentTabunganAAJI. Changes to txtFileUrl drive the preview: its TextChanged handler may
 * fill an empty value from the member's saved draft, then downloads the image from the service
 * host and swaps it into layoutImg. The constructor must create CustomButton and txtFileUrl before
 * Init runs, since Init wires a handler onto the button and places both in the layout.
 */
using LorveBex.Utils;

using EAF.Utils;
using LorveBex.Models;
using Xamarin.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;


namespace LorveBex.Controls
{
    /// <summary>
    /// A StackLayout whose single child is a vertical stack holding the placeholder, preview,
    /// picker buttons, custom button, hint and hidden URL entry.
    /// </summary>
    public class ExtendFieldUploadAAJITabunganControls : StackLayout
    {
        private bool autoLock;
        public bool AutoLock {
            get{ return autoLock; }
            set{ autoLock = value; }
        }

        /// <summary>
        /// Binding path given through FieldBinding. The upload loops send it as the Attribute
        /// header and as the name argument of UploadJSONObject, and switch it to "/" when it is
        /// still empty.
        /// </summary>
        private string fieldBinding = "";
        public string FieldBinding
        {
            set
            {
                fieldBinding = value;
                // Binds this control's TextBinaryProperty to the path named by value, so the bound
                // source and TextBinary follow each other under the property's TwoWay default.
                this.SetBinding(TextBinaryProperty, value);
            }
        }

        public string FieldBindingUrl
        {
            // Passes the path on to the hidden txtFileUrl, so a bound value arriving there raises
            // TextChanged and reloads the preview.
            set => txtFileUrl.FieldBinding = value;
        }

        Button CustomButton;
        Page page;
        ExtendLabel lblPlaceHolder;
        ExtendLabel lblHint;
        /// <summary>
        /// Hidden Entry that serves only as the storage behind TextBinary.
        /// </summary>
        Entry txtData;
        Image imgView;
        /// <summary>
        /// Hidden entry holding the server-relative path of the current image; its TextChanged
        /// handler is what reloads the preview.
        /// </summary>
        EntryFieldTextEdit txtFileUrl;
        /// <summary>
        /// Container for the preview image; new images are added here after clearing it.
        /// </summary>
        StackLayout layoutImg;
        Button btnGallery;
        Button btnCamera;

        async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;

            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");
                using (var wc = new HttpClient(App.hdl))
                {
                    // The file is requested twice: GetAsync only checks the status, and
                    // GetByteArrayAsync fetches the body. Any status other than 200 returns null.
                    var getresp = await wc.GetAsync(url);
                    if (getresp.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (var wc = new HttpClient())
                {
                    var getresp = await wc.GetAsync(url);
                    if (getresp.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }

            return imageData;
        }

        public async void LoadImage()
        {
            if (!string.IsNullOrEmpty(txtFileUrl.Text))
            {
                try
                {
                    var url = string.Concat(App.UrlService.Replace("/api/", ""), "/", txtFileUrl.Text);
                    Stream imageData = null;
                    imageData = await GetStreamFromUrl(url);
                    layoutImg.Children.Clear();
                    // A new Image replaces imgView; its stream factory hands back the downloaded
                    // stream, or null when the download returned null.
                    imgView = new Image
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 150,
                        Source = ImageSource.FromStream(() => imageData)
                    };
                    layoutImg.Children.Add(imgView);
                }
                catch { }
            }
        }
        /// <summary>
        /// The page captured from MainPage here is the one the camera handler later uses for its
        /// no-camera alert.
        /// </summary>
        public ExtendFieldUploadAAJITabunganControls() : base()
        {
            CustomButton = new Button()
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Xamarin.Forms.Color.FromHex("#11C0EC"),
                TextColor = Xamarin.Forms.Color.White,
                FontSize = App.RatioTextSize
            };
            page = Xamarin.Forms.Application.Current.MainPage;
            txtFileUrl = new EntryFieldTextEdit
            {
                IsVisible = false,
                MaxLength = 500
            };
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;
            Init();
        }

        /// <summary>
        /// Refreshes the preview whenever the hidden URL text changes. It first copies TextProperty
        /// back into Text. If the path is then empty, it asks the Agen service for the member's
        /// draft (DataDraftRefAAJI with idmember set to the current USERID) and uses its
        /// Tabungan_URL plus ".thumb". A null draft, or a Tabungan_URL of "/" or "", leaves the
        /// text empty.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                HttpRequest request = new HttpRequest();
                MST_DAFTAR_AAJI data = await request.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;
                if(data != null && data.Tabungan_URL != "/" && data.Tabungan_URL != "")
                {
                    txtFileUrl.Text = data.Tabungan_URL + ".thumb";
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }

            // The download and the layout swap are posted to the main thread because they change
            // layoutImg's children. An empty path or a path of "/" is treated as no image and
            // skipped, and exceptions are swallowed as in LoadImage.
            await Task.Run(delegate
            {
                Device.BeginInvokeOnMainThread(async delegate
                {
                    if (!string.IsNullOrEmpty(txtFileUrl.Text))
                    {
                        if(txtFileUrl.Text!="/")
                        {
                            try
                            {
                                var url = string.Concat(App.UrlService.Replace("/api/", ""), "/", txtFileUrl.Text);
                                Stream imageData = null;
                                imageData = await GetStreamFromUrl(url);
                                layoutImg.Children.Clear();
                                imgView = new Image
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.FillAndExpand,
                                    HeightRequest = 150,
                                    Source = ImageSource.FromStream(() => imageData)
                                };
                                layoutImg.Children.Add(imgView);
                            }
                            catch { }
                        }
                    }
                });
            });
        }


        /// <summary>
        /// Builds the child views and wires the gallery, camera and custom-button handlers. The
        /// final stack lists them top to bottom: placeholder, preview, the two picker buttons, the
        /// custom button, the hint and the hidden URL entry.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += CustomButton_Clicked;
            txtData = new Entry()
            {
                IsVisible = false
            };
            lblPlaceHolder = new ExtendLabel
            {
                FontSize = App.PixelRatioTextSize * 14,
                TextColor = Xamarin.Forms.Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
            };

            lblHint = new ExtendLabel
            {
                FontSize = App.PixelRatioTextSize * 12,
                TextColor = Xamarin.Forms.Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            // The preview starts as the bundled gallery128.png icon until a download or a new
            // photo replaces it.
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
                BackgroundColor = Xamarin.Forms.Color.Silver,
                HeightRequest = 150
            };
            layoutImg.Children.Add(imgView);

            btnGallery = new Button()
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Xamarin.Forms.Color.FromHex("#11C0EC"),
                TextColor = Xamarin.Forms.Color.White,
                WidthRequest = 73
            };
            btnGallery.Image = (FileImageSource)ImageSource.FromFile("gallery.png");
            btnGallery.Clicked += BtnGallery_Clicked;

            btnCamera = new Button()
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Xamarin.Forms.Color.FromHex("#11C0EC"),
                TextColor = Xamarin.Forms.Color.White,
                WidthRequest = 73
            };
            btnCamera.Image = (FileImageSource)ImageSource.FromFile("camera.png");
            // Takes a photo and uploads it. If the device has no camera or cannot take photos, an
            // alert is shown on the captured page and nothing else happens. The photo uses the
            // front camera and is saved to the album under Photos, named from the current time as
            // yyyyMMddHHmmss plus ".jpg". It is taken at quality 75 with MaxWidthHeight set to
            // 768.
            btnCamera.Clicked += async (s, e) =>
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "Photos",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = CameraDevice.Front
                });

                Stream binary;
                // A cancelled capture returns null: the dialog is hidden and nothing is uploaded.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");


                byte[] dataFull = null;

                // Binary keeps the stream, which is rewound to its start and copied into a buffer
                // sized from its Length. A null stream leaves dataFull null, which skips the
                // upload.
                binary = file.GetStream();
                if (binary != null)
                {
                    Binary = binary;
                    Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    HttpRequest req = new HttpRequest();
                    BindingUpload uploaded;
                    // The first pass sends the bytes tagged Tipe=Thumbnail. A null reply becomes a
                    // failed BindingUpload, so a failed call goes through the same prompt as a
                    // rejected upload. Answering Tidak ends the handler with no path stored, and
                    // Ya shows the wait dialog again and retries.
                    while (true)
                    {
                        var rjson = req;
                        KeyValuePair<string, string>[] headers = {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Thumbnail")
                        };

                        if (fieldBinding == "")
                        {
                            fieldBinding = "/";
                        }

                        uploaded = await rjson.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", headers, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (uploaded == null)
                        {
                            uploaded = new BindingUpload()
                            {
                                STATUS = false
                            };
                        }
                        if (uploaded.STATUS)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            {
                                return;
                            }
                            else
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            }
                        }
                    }

                    // The second pass sends the same bytes tagged Tipe=Full, with the same retry
                    // rules. Only the reply from this pass supplies the stored path.
                    while (true)
                    {
                        var rjson = req;
                        KeyValuePair<string, string>[] headers = {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Full")
                        };

                        uploaded = await rjson.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", headers, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                        if (uploaded == null)
                        {
                            uploaded = new BindingUpload()
                            {
                                STATUS = false
                            };
                        }
                        if (uploaded.STATUS)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            {
                                return;
                            }
                            else
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            }
                        }

                    }

                    // Writing PATH plus ".thumb" into the hidden entry raises its TextChanged
                    // handler, while App.CurrentTabunganAAJI gets the bare PATH.
                    txtFileUrl.Text = uploaded.PATH + ".thumb";

                    // Each time the image source asks for data, a stream is opened on the captured
                    // file and the MediaFile is disposed right after.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        System.IO.Stream imgFull = file.GetStream();
                        file.Dispose();
                        return imgFull;
                    });
                    App.CurrentTabunganAAJI = uploaded.PATH;
                }

                App.PageHome.HideDialog();
            };

            var btns = new StackLayout()
            {
                Children = { btnGallery, btnCamera },
                Orientation = StackOrientation.Horizontal,
                WidthRequest = 150
            };
            
            var ctrlimg = new StackLayout()
            {
                Children = {
                    layoutImg
                }
                ,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Xamarin.Forms.Color.Silver,
                HeightRequest = 150,
                WidthRequest = 150
            };

            StackLayout stcholder = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Children = { lblPlaceHolder, ctrlimg, btns, CustomButton, lblHint, txtFileUrl},
                WidthRequest = 150
            };
            this.Children.Add(stcholder);
        }

        /// <summary>
        /// Forwards clicks on the internal button to CustomButtonClick subscribers. With no
        /// subscribers, the click is ignored.
        /// </summary>
        void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (CustomButtonClick != null)
            {
                CustomButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Shows or hides the internal button, which starts hidden.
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

        public event EventHandler CustomButtonClick;


        /// <summary>
        /// Caption of the internal button.
        /// </summary>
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
        /// Picks a gallery photo and uploads it with the same Thumbnail-then-Full sequence as the
        /// camera handler. The wait dialog opens before the picker, so every early return hides it
        /// first: unsupported picking, a cancelled pick, or a declined retry.
        /// </summary>
        async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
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
            Stream imageFullSrc = file.GetStream();

            // Size is measured in kilobytes, and files over 1024 KB are resized. A 2,621,440-byte
            // photo is 2560 KB, so it goes to IImageService.ResizeImageSave with 768 by 768 and a
            // target path of the original plus ".order". A 512,000-byte photo is 500 KB and is
            // sent as picked.
            double imgGallerySize = 0;
            Stream binary = imageFullSrc;
            if (imageFullSrc != null)
                imgGallerySize = (imageFullSrc.Length / 1024d);

            if (imgGallerySize > 1024)
            {
                binary = await DependencyService.Get<IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
            }

            // Whichever stream was chosen is kept in Binary, rewound and copied whole into
            // dataFull. A null stream skips the upload and only hides the dialog.
            if (binary != null)
            {
                Binary = binary;
                Binary.Seek(0, SeekOrigin.Begin);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                HttpRequest req = new HttpRequest();
                BindingUpload uploaded;
                // Thumbnail pass with the same null-to-failure mapping and retry prompt as the
                // camera handler.
                while (true)
                {
                    var rjson = req;
                    KeyValuePair<string, string>[] headers = {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Thumbnail")
                    };

                    if (fieldBinding == "")
                    {
                        fieldBinding = "/";
                    }

                    uploaded = await rjson.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", headers, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                    if (uploaded == null)
                    {
                        uploaded = new BindingUpload()
                        {
                            STATUS = false
                        };
                    }
                    if (uploaded.STATUS)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        {
                            return;
                        }
                        else
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }
                }

                // Full pass with the same bytes; its successful reply supplies the path below.
                while (true)
                {
                    var rjson = req;
                    KeyValuePair<string, string>[] headers = {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Full")
                    };

                    uploaded = await rjson.UploadJSONObject(HttpRequest.RESTServices.User, "UploadAAJI", headers, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                    if (uploaded == null)
                    {
                        uploaded = new BindingUpload()
                        {
                            STATUS = false
                        };
                    }
                    if (uploaded.STATUS)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        if (!await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        {
                            return;
                        }
                        else
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }
                }

                // The thumbnail path goes into the hidden entry, raising TextChanged, and the bare
                // path goes to App.CurrentTabunganAAJI.
                txtFileUrl.Text = uploaded.PATH + ".thumb";

                // The preview reads the original picked file, not the resized copy, opening it on
                // each request and disposing the MediaFile afterwards.
                imgView.Source = ImageSource.FromStream(() =>
                {
                    var imgFull = file.GetStream();
                    file.Dispose();
                    return imgFull;
                });

                App.CurrentTabunganAAJI = uploaded.PATH;
            }
            App.PageHome.HideDialog();
        }



        /// <summary>
        /// Holds the last stream read for upload; both handlers set it before copying its bytes.
        /// </summary>
        Stream Binary
        {
            get;
            set;
        }

        /// <summary>
        /// Two-way bindable string with default "". Its change callback copies each new value into
        /// TextBinary, so values pushed from the binding land in the hidden txtData entry.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadAAJITabunganControls, string>(x => x.TextBinary, "", BindingMode.TwoWay, null, null, (bindable, oldvalue, newvalue) =>
        {
            ((ExtendFieldUploadAAJITabunganControls)bindable).TextBinary = newvalue;
        });

        /// <summary>
        /// Backed by the hidden txtData entry rather than a field.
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

        public double WidthImage
        {
            get;
            set;
        }

        public double HeightImage
        {
            get;
            set;
        }

        /// <summary>
        /// Text of the grey label placed above the preview, sized from App.PixelRatioTextSize times
        /// 14.
        /// </summary>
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
        /// Setting a hint that is empty or only whitespace hides the label, and any other value
        /// shows it. The text is assigned either way.
        /// </summary>
        public string Hint {
            get
            {
                return lblHint.Text;
            }
            set
            {
                lblHint.IsVisible = false;
                if (value.Trim() != "") {
                    lblHint.IsVisible = true;
                }
                lblHint.Text = value;
            }
        }
    }
}
