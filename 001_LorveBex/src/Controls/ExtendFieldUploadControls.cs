using LorveBex.Models;
using EAF.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LorveBex.Controls
{
    /// <summary>
    /// A picture upload field. It shows an image preview with gallery and camera buttons, sends the
    /// chosen picture to the server, and writes the returned server path into a hidden URL field;
    /// changes to that field reload the preview from the server. Two hidden inputs carry data:
    /// txtData holds the value bound through FieldBinding, and txtFileUrl holds the server path
    /// bound through FieldBindingUrl.
    /// </summary>
    public class ExtendFieldUploadControls : StackLayout
    {
        /// <summary>
        /// Two-way property whose propertyChanging callback copies the incoming value into
        /// TextBinary. The hidden txtData entry therefore follows the bound model member before the
        /// property itself finishes changing.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadControls, string>(x => x.TextBinary, "", BindingMode.TwoWay, propertyChanging: (bindable, oldvalue, newvalue) =>
        {
            ((ExtendFieldUploadControls)bindable).TextBinary = newvalue;
        });

        /// <summary>
        /// Backing field for AutoLock. The setter may reset it to false after checking the
        /// database, so reading AutoLock afterwards tells whether the lock actually took effect.
        /// </summary>
        private bool autoLock = false;

        /// <summary>
        /// Raised from CustomButton_Clicked when the optional extra button is tapped.
        /// </summary>
        public event EventHandler CustomButtonClick;

        public bool AutoLock
        {
            get { return autoLock; }
            // Locking is attempted only when a current registration exists and the new value is
            // true. It reads the first TableStaterKit row whose ID_SPAJ equals the registration's
            // NOSPAJ. STATUS 3 or 5 disables both picture buttons; any other status, or no row at
            // all, sets autoLock back to false. Neither branch enables the buttons, so assigning
            // false after a lock leaves them disabled.
            set
            {
                autoLock = value;

                if (App.CurrentTableDaftar != null)
                {
                    if (AutoLock)
                    {
                        var cek = App.CARDatabase.Connection.Table<Utils.Tables.TableStaterKit>()
                             .Where(p => p.ID_SPAJ == App.CurrentTableDaftar.NOSPAJ)
                             .FirstOrDefault();
                        if (cek != null)
                        {
                            if (cek.STATUS == 3 || cek.STATUS == 5)
                            {
                                btnGallery.IsEnabled = false;
                                btnCamera.IsEnabled = false;
                            }
                            else
                            {
                                autoLock = false;
                            }
                        }
                        else
                        {
                            autoLock = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binding path given to FieldBinding. Besides setting up the binding, it is sent as the
        /// Attribute value and as the file name in every upload request.
        /// </summary>
        private string fieldBinding = "";

        public string FieldBinding
        {
            set
            {
                fieldBinding = value;
                // Binds TextBinaryProperty to the given path on the binding context, so TextBinary
                // mirrors that model member through the hidden txtData entry.
                this.SetBinding(TextBinaryProperty, value);
            }
        }

        public string FieldBindingUrl
        {
            set
            {
                // Hands the path to the hidden URL field. Whenever that field's text changes,
                // TxtFileUrl_TextChanged loads the picture stored at that server path.
                txtFileUrl.FieldBinding = value;
            }
        }

        Button CustomButton;
        Page page;
        ExtendLabel lblPlaceHolder;
        ExtendLabel lblHint;
        Entry txtData;
        Image imgView;
        EntryFieldTextEdit txtFileUrl;
        StackLayout layoutImg;
        Button btnGallery;
        Button btnCamera;

        public void LoadImage()
        {
            // Runs the URL handler directly with null arguments. This fetches a path that is
            // already present, for example one set by binding, without waiting for a text change.
            TxtFileUrl_TextChanged(null, null);
        }

        public ExtendFieldUploadControls()
        {
            fieldBinding = "";
            // CustomButton and txtFileUrl are created here, before Init, because Init subscribes
            // to the button's click and places both controls in the layout.
            CustomButton = new Button
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                FontSize = App.RatioTextSize,
            };

            // The page used for the camera alert is captured once, at construction. It stays
            // whichever main page was current at that moment.
            page = Application.Current.MainPage;

            txtFileUrl = new EntryFieldTextEdit { IsVisible = false };
            // Every change of the stored server path triggers a download of that picture into the
            // preview area.
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;

            Init();
        }

        /// <summary>
        /// Downloads a picture into memory, returning null when the status is not 200. A URL whose
        /// first five characters are "https" first sends the "handlerssl" message and uses the
        /// App.hdl handler; any other URL uses a default HttpClient. In both branches one GET
        /// checks the status and a second request fetches the bytes. Because the first five
        /// characters are compared, url must be at least five characters long.
        /// </summary>
        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;

            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");

                using (var wc = new System.Net.Http.HttpClient(App.hdl))
                {
                    var statusResponse = await wc.GetAsync(url);
                    if ((int)statusResponse.StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (var wc = new System.Net.Http.HttpClient())
                {
                    var statusResponse = await wc.GetAsync(url);
                    if ((int)statusResponse.StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }

            return imageData;
        }

        /// <summary>
        /// Async void handler. The work is posted to the main thread because it rebuilds layoutImg,
        /// and any exception inside the try block is swallowed.
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Re-reads the value stored in TextProperty and assigns it to Text before the
                    // path is used.
                    txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));

                    if (!string.IsNullOrEmpty(txtFileUrl.Text))
                    {
                        try
                        {
                            var endpoint = ApplicationSettings.APIURL;
                            // Removes every "/api/" from the configured API address and appends a
                            // slash plus the stored relative path. For example, an address
                            // "X/api/" and a text of "doc.jpg.thumb" give "X/doc.jpg.thumb".
                            var url = endpoint.Replace("/api/", "") + "/" + txtFileUrl.Text;

                            Stream imageData = null;
                            // If fetching throws, the catch skips the rest and the existing
                            // preview stays. If the fetch returns null, the layout is still
                            // cleared and the new Image gets a null stream.
                            imageData = await GetStreamFromUrl(url);

                            layoutImg.Children.Clear();

                            // A new Image replaces imgView. Local previews set later by the upload
                            // handlers go to this new instance.
                            imgView = new Image
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HeightRequest = 150,
                            };

                            // The factory hands back the same downloaded stream object each time
                            // it is called.
                            imgView.Source = ImageSource.FromStream(() => { return imageData; });
                            layoutImg.Children.Add(imgView);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                });
            });
        }

        /// <summary>
        /// Builds the visual tree and wires the button handlers. Each call appends another layout
        /// to Children; the constructor calls it once.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += CustomButton_Clicked;

            txtData = new Entry { IsVisible = false };

            lblPlaceHolder = new ExtendLabel
            {
                FontSize = (double)(App.PixelRatioTextSize * 14),
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center                
            };

            lblHint = new ExtendLabel
            {
                FontSize = (double)(App.PixelRatioTextSize * 12),
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            // Placeholder picture, shown until a local pick or a server path loads.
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
                HeightRequest = 150,
                Children =
                {
                    imgView
                }
            };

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
            // Camera flow: take a photo and read its bytes. Upload them twice, tagged "Thumbnail"
            // and then "Full". Finally store the returned path and show the local photo.
            btnCamera.Clicked += async (s, e) => {
                if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // The photo is scaled to at most 768 pixels on its larger side, opens on the front
                // camera by default, is saved to the album, and is named from the current time to
                // the second.
                var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "AppPhotos",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 100,
                    CustomPhotoSize = 100,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front
                });

                // A cancelled capture returns null. The wait dialog is hidden here even though
                // this flow has not shown it yet.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar.");

                byte[] dataFull = null;

                Stream img = file.GetStream();
                var size = 0d;
                if (img != null) { size = (double)img.Length / 1024; }

                if (img != null)
                {
                    Binary = img;
                    // Rewinds to the start so that the whole length can be read into dataFull.
                    Binary.Seek(0, 0);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    HttpRequest req = null;
                    BindingUpload data = null;
                    var uploaded = true;

                    // Retries until the server reports STATUS true or the user declines. A null
                    // reply counts as a failure. The dialog is hidden while the retry question is
                    // open and shown again on "Ya".
                    while (true)
                    {
                        req = new HttpRequest();
                        // req is kept after this loop and reused for the second upload.
                        data = await req.UploadJSONObject(HttpRequest.RESTServices.User, "Upload",
                            new[]
                            {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentTableDaftar.IDSTATERKIT),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Thumbnail")
                            },
                            fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                        if (data == null)
                        {
                            data = new BindingUpload
                            {
                                STATUS = false
                            };
                        }

                        if (data.STATUS == true)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();

                            var answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");

                            if (answer)
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar.");
                            }
                            else
                            {
                                uploaded = false;
                                break;
                            }
                        }
                    }

                    // The second phase runs only after the first succeeded. It sends the same
                    // bytes with Tipe "Full" and uses the same retry rules.
                    if (uploaded)
                    {
                        while (true)
                        {
                            data = await req.UploadJSONObject(HttpRequest.RESTServices.User, "Upload",
                                new[]
                                {
                                new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                                new KeyValuePair<string, string>("IdStaterKit", App.CurrentTableDaftar.IDSTATERKIT),
                                new KeyValuePair<string, string>("Attribute", fieldBinding),
                                new KeyValuePair<string, string>("Tipe", "Full")
                                },
                                fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                            if (data == null)
                            {
                                data = new BindingUpload
                                {
                                    STATUS = false
                                };
                            }

                            if (data.STATUS == true)
                            {
                                break;
                            }
                            else
                            {
                                App.PageHome.HideDialog();

                                var answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");

                                if (answer)
                                {
                                    App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar.");
                                }
                                else
                                {
                                    uploaded = false;
                                    break;
                                }
                            }
                        }
                    }

                    if (uploaded)
                    {
                        // Stores the server path plus ".thumb" in the hidden URL field. The
                        // field's TextChanged handler fetches that file from the server.
                        txtFileUrl.Text = data.PATH + ".thumb";
                        // Local preview: the factory opens a fresh stream from the taken photo and
                        // then disposes the media file.
                        imgView.Source = ImageSource.FromStream(() =>
                        {
                            var cekStream = file.GetStream();
                            file.Dispose();
                            return cekStream;
                        });
                    }
                }

                // Reached on every path past the capture check, including success, a declined
                // retry and an unreadable stream.
                App.PageHome.HideDialog();
            };

            var layoutButton = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                WidthRequest = 150
            };

            layoutButton.Children.Add(btnGallery);
            layoutButton.Children.Add(btnCamera);

            var imageStack = new StackLayout();
            imageStack.Children.Add(layoutImg);
            imageStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            imageStack.BackgroundColor = Color.Silver;
            imageStack.HeightRequest = 150;
            imageStack.WidthRequest = 150;

            // Vertical order from the top: placeholder label, image area, picture buttons,
            // optional custom button, hint, and the hidden URL field.
            var layoutStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = 
                {
                    lblPlaceHolder,
                    imageStack,
                    layoutButton,
                    CustomButton,
                    lblHint,
                    txtFileUrl
                },
                WidthRequest = 150
            };

            Children.Add(layoutStack);
        }

        private void CustomButton_Clicked(object sender, EventArgs e)
        {
            if(CustomButtonClick != null)
            {
                // Forwards the button itself as sender to subscribers. Nothing happens if there
                // are no subscribers.
                CustomButtonClick(sender, e);
            }
        }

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
        /// Gallery flow. It mirrors the camera handler, adds a resize step for large pictures, and
        /// shows an alert when picking is not supported.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            // The wait dialog is shown before the support check; that early return hides it first.
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

            if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }

            // PhotoSize.Full returns the picked picture at its original size; shrinking is handled
            // below.
            var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full,
            });

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;

            Stream img = file.GetStream();
            var size = 0d;
            // Size is in kilobytes: a file of 2,097,152 bytes gives 2048.
            if (img != null) { size = (double)img.Length / 1024; }

            // Pictures over 1024 KB are resized to fit 768 by 768 and saved next to the original
            // with ".order" appended. The resized stream replaces img and is what gets uploaded. A
            // file of exactly 1,048,576 bytes gives 1024 and is not resized.
            if (size > 1024)
            {
                img = await DependencyService.Get<Utils.IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);                                
            }

            if (img != null)
            {
                Binary = img;
                // Rewinds to the start so that the whole length can be read into dataFull.
                Binary.Seek(0, 0);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                var dataStr = Convert.ToBase64String(dataFull);

                HttpRequest req = null;
                BindingUpload data = null;
                var uploaded = true;

                // Same retry rule as the camera flow: loop until STATUS is true or the user
                // declines. A null reply is treated as a failure.
                while (true)
                {
                    req = new HttpRequest();
                    data = await req.UploadJSONObject(HttpRequest.RESTServices.User, "Upload",
                        new[]
                        {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentTableDaftar.IDSTATERKIT),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Thumbnail")
                        },
                        fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                    if (data == null)
                    {
                        data = new BindingUpload
                        {
                            STATUS = false
                        };
                    }

                    if (data.STATUS == true)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();

                        var answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");

                        if (answer)
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar.");
                        }
                        else
                        {
                            uploaded = false;
                            break;
                        }
                    }
                }

                if (uploaded)
                {
                    // Full-size upload of the same bytes, attempted only after the thumbnail
                    // upload succeeded.
                    while (true)
                    {
                        data = await req.UploadJSONObject(HttpRequest.RESTServices.User, "Upload",
                            new[]
                            {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentTableDaftar.IDSTATERKIT),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Full")
                            },
                            fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                        if (data == null)
                        {
                            data = new BindingUpload
                            {
                                STATUS = false
                            };
                        }

                        if (data.STATUS == true)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();

                            var answer = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");

                            if (answer)
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar.");
                            }
                            else
                            {
                                uploaded = false;
                                break;
                            }
                        }
                    }
                }

                if (uploaded)
                {
                    // Stores the server path plus ".thumb"; the URL field's TextChanged handler
                    // loads that file from the server.
                    txtFileUrl.Text = data.PATH + ".thumb";
                    // The preview reads the originally picked file rather than the resized copy,
                    // and disposes the media file after opening the stream.
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        var cekStream = file.GetStream();
                        file.Dispose();
                        return cekStream;
                    });
                }
            }

            // Reached after success, a declined retry, or an unreadable stream.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Stream of the most recent picture read by either handler. It is rewound before its bytes
        /// are copied out.
        /// </summary>
        private Stream Binary { get; set; }

        /// <summary>
        /// Stored in the hidden txtData entry. The binding made by FieldBinding keeps it in step
        /// with the model member.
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
            set
            {

                lblPlaceHolder.Text = value;
            }
            get
            {
                return lblPlaceHolder.Text;
            }
        }

        public string Hint
        {
            set
            {
                // The hint is shown only when the value is non-blank after trimming: "  " hides it
                // and "abc" shows it. The text is stored in either case.
                lblHint.IsVisible = false;
                if (value.Trim() != "")
                {
                    lblHint.IsVisible = true;
                }
                lblHint.Text = value;
            }
            get
            {
                return lblHint.Text;
            }
        }
    }
}
