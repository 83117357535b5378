/*
 * A Xamarin.Forms control for a user's tax-document image. It looks up an image path for the
 * current user through REST calls, downloads it and shows it in a silver preview box. It also lets
 * the user pick a gallery photo or take a camera photo and upload it. Each upload goes to
 * "UploadPajak" twice, first tagged "Thumbnail" and then "Full", and the returned path is stored
 * in the hidden txtFileUrl entry and in App.CurrentNPWPPajak. Changing txtFileUrl's text is what
 * drives a fresh download of the preview. FieldBinding should be set before any upload, since its
 * value is sent as the upload attribute and file name.
 */
using EAF.Utils;
using ImageCircle.Forms.Plugin.Abstractions;
using LorveBex.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using static EAF.Utils.HttpRequest;
using Xamarin.Essentials;

namespace LorveBex.Controls
{
    public class ExtendFieldUploadNPWPPajak : StackLayout
    {
        /// <summary>
        /// Two-way bindable text; on each change the new value is copied into TextBinary, which
        /// writes it to the hidden txtData entry, so the binding set up by FieldBinding keeps that
        /// entry in step with the bound source.
        /// </summary>
        public static BindableProperty TextBinaryProperty = BindableProperty.Create<ExtendFieldUploadNPWPPajak, string>(p => p.TextBinary, "", BindingMode.TwoWay,
            propertyChanging: (bindable, oldvalue, newvalue) =>
            {
                var ctrl = bindable as ExtendFieldUploadNPWPPajak;
                ctrl.TextBinary = newvalue;           
            });

        ExtendLabel lblPlaceHolder;
        ExtendLabel lblHint;
        Entry txtData;
        Image imgView;
        /// <summary>
        /// Hidden entry holding the relative image path on the server; its TextChanged handler
        /// downloads and redraws the preview, and uploads write the returned path plus ".thumb"
        /// into it.
        /// </summary>
        EntryFieldTextEdit txtFileUrl;
        /// <summary>
        /// Container for the preview; downloads clear its children and add a newly created imgView,
        /// so imgView always refers to the image currently shown.
        /// </summary>
        StackLayout layoutImg;
        Button btnGallery;
        Button btnCamera;

        bool autoLock = false;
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
        /// Used both as the binding path for TextBinaryProperty and as the "Attribute" and file
        /// name in uploads; an upload replaces an empty value with "/" for the rest of the
        /// control's life.
        /// </summary>
        string fieldBinding = "";
        public string FieldBinding
        {
            set
            {
                    fieldBinding = value;
                    this.SetBinding(TextBinaryProperty, value);
            }
        }

        /// <summary>
        /// Hands the binding path to the hidden URL entry's own FieldBinding rather than binding
        /// anything on this control.
        /// </summary>
        public string FieldBindingUrl
        {
            set
            {
                txtFileUrl.FieldBinding = value;
            }
        }

        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;

            if (url.Substring(0, 5) == "https")
            {
                // Broadcasts "handlerssl" through MessagingCenter before the HTTPS request is made
                // with the shared App.hdl handler.
                MessagingCenter.Send<Object>(this, "handlerssl");
                using (var wc = new HttpClient(App.hdl))
                {
                    if ((int)(await wc.GetAsync(url)).StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }
            else
            {
                using (var wc = new System.Net.Http.HttpClient())
                {
                    if ((int)(await wc.GetAsync(url)).StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }

            return imageData;
        }

        /// <summary>
        /// Acts only while txtFileUrl is empty, and swallows every exception since it is async
        /// void. It first asks ShowDataPajak for a stored image name; failing that, it asks
        /// ShowNPWP for a path and downloads it at once.
        /// </summary>
        public async void LoadImage()
        {
            try
            {
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                var temp = await new HttpRequest().RequestJSONObject(RESTServices.User, METHOD.GET, "ShowDataPajak", string.Format("UserID={0}", new object[] { App.CurrentUser.USERID }), typeof(MST_SURAT_PAJAK)) as MST_SURAT_PAJAK;
                if (temp != null && temp.FOTONPWP != null)
                {
                    // The ".thumb" suffix makes later downloads fetch the thumbnail, while
                    // App.CurrentNPWPPajak keeps the bare name.
                    txtFileUrl.Text = temp.FOTONPWP + ".thumb";
                    App.CurrentNPWPPajak = temp.FOTONPWP;
                }
                else
                {
                    var path = await new HttpRequest().RequestJSONObject(RESTServices.User, METHOD.GET, "ShowNPWP", string.Format("UserId={0}", new object[] { App.CurrentUser.USERID }), typeof(string)) as string;
                    // Null, "", "/" and "0" are all treated as no image and leave the path empty.
                    if (path != null && path != "/" && path != "" && path != "0")
                    {
                        txtFileUrl.Text = path;
                        string imagePath = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + path;
                        Stream imageData = null;
                        imageData = await GetStreamFromUrl(imagePath);
                        layoutImg.Children.Clear();
                        imgView = new Image
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HeightRequest = 150,
                        };
                        // The source returns the same MemoryStream on each call, and that stream
                        // is null when the server did not answer 200.
                        imgView.Source = ImageSource.FromStream(() => { return imageData; });
                        layoutImg.Children.Add(imgView);
                    }
                    else
                    {
                        txtFileUrl.Text = "";
                    }
                }
            }
            }
            catch
            {
            }
        }

        Button CustomButton;
        Page page;
        /// <summary>
        /// CustomButton and txtFileUrl are created before Init because Init subscribes to
        /// CustomButton.Clicked and places txtFileUrl in the layout. The page is captured once, so
        /// the camera alert goes to whatever MainPage was when the control was built.
        /// </summary>
        public ExtendFieldUploadNPWPPajak()
        {
            CustomButton = new Button
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                FontSize = App.RatioTextSize,

            };
            page = App.Current.MainPage;
            txtFileUrl = new EntryFieldTextEdit
            {
                IsVisible = false,
                MaxLength = 500,
            };
            txtFileUrl.TextChanged += TxtFileUrl_TextChanged;

            Init();
        }

        /// <summary>
        /// Re-reads the value from TextProperty and assigns it back. When the path is empty it
        /// tries ShowDataPajak for a stored name with ".thumb" appended, and otherwise leaves it
        /// empty. It then downloads the image for any non-empty path other than "/".
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                var temp = await new HttpRequest().RequestJSONObject(RESTServices.User, METHOD.GET, "ShowDataPajak", string.Format("UserID={0}", new object[] { App.CurrentUser.USERID }), typeof(MST_SURAT_PAJAK)) as MST_SURAT_PAJAK;
                if (temp != null && temp.FOTONPWP != null)
                {
                    txtFileUrl.Text = temp.FOTONPWP + ".thumb"; 
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }
            // The redraw is queued on the main thread because it clears and refills layoutImg;
            // download failures inside are swallowed, leaving the previous preview in place.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                    {
                        try
                        {
                            string imagePath = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + txtFileUrl.Text;
                            Stream imageData = null;
                            imageData = await GetStreamFromUrl(imagePath);
                            layoutImg.Children.Clear();
                            imgView = new Image
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HeightRequest = 150,
                            };
                            imgView.Source = ImageSource.FromStream(() => { return imageData; });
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
        /// Builds the child views and the vertical layout, from top to bottom: placeholder label,
        /// preview box, gallery and camera row, custom button, hint and hidden URL entry. It must
        /// run only once, since each call adds another set of children and another Clicked
        /// subscription.
        /// </summary>
        public void Init(){

            CustomButton.Clicked += CustomButton_Clicked;
            txtData = new Entry();
            txtData.IsVisible = false;
            lblPlaceHolder = new ExtendLabel { FontSize = App.PixelRatioTextSize * 14, TextColor = Color.Gray, VerticalTextAlignment = 
                                                    TextAlignment.Center };
            lblHint = new ExtendLabel
            {
                FontSize = App.PixelRatioTextSize * 12,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false,
            };

            imgView = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150  };
            // Placeholder icon shown until a download or upload replaces the preview.
            imgView.Source = "gallery128.png";
            layoutImg = new StackLayout 
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { imgView },
                BackgroundColor = Color.Silver,
                HeightRequest = 150,
            };

            btnGallery = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73,
            };
            btnGallery.Image = new FileImageSource
            {
                File = "gallery.png"
            };
            
            btnGallery.Clicked += BtnGallery_Clicked;
            btnCamera = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73,
            };
            btnCamera.Image = new FileImageSource
            {
                File = "camera.png"
            };
            // Camera path: refuses when no camera can take photos. Otherwise it takes a
            // front-camera photo named by the current timestamp, saves it to the album, limits it
            // to 768 px on the longer side at quality 75, and then uploads it.
            btnCamera.Clicked += async (s, e) =>
            {
                if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }
                var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "Photos",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front
                });

                // A cancelled capture returns here before any progress dialog has been shown.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }
                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                byte[] dataFull = null;


                // Reads the whole photo into dataFull from the start of the stream; Binary keeps
                // that stream until the next pick.
                Stream stream = file.GetStream();

                if (stream != null)
                {
                    Binary = stream;
                    Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new Byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    // Phase one sends the bytes tagged "Thumbnail" with a fresh HttpRequest on
                    // each try. A null response counts as failure. On failure the dialog is hidden
                    // and the user is asked to retry: "Tidak" returns with nothing saved, and "Ya"
                    // shows the dialog again and loops.
                    HttpRequest request = null;
                    while (true)
                    {
                        request = new HttpRequest();
                        var data = new KeyValuePair<String, String>[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Thumbnail")
                    };
                        // Runs after the form data is built, so on a first attempt with an empty
                        // binding the "Attribute" field is "" while the file name is already "/".
                        // Every later attempt sends "/" for both.
                        if (fieldBinding == "") { fieldBinding = "/"; }
                        var tempRes = await request.UploadJSONObject(RESTServices.User, "UploadPajak", data, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (tempRes == null) { tempRes = new BindingUpload { STATUS = false }; }
                        if (tempRes.STATUS)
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
                            else
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            }
                        }
                    }

                    // Phase two sends the same bytes tagged "Full", reusing the request object
                    // from the last successful thumbnail attempt, with the same retry prompt.
                    while (true)
                    {
                        var data = new KeyValuePair<String, String>[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Full")
                    };
                        var tempRes = await request.UploadJSONObject(RESTServices.User, "UploadPajak", data, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (tempRes == null) { tempRes = new BindingUpload { STATUS = false }; }
                        if (tempRes.STATUS)
                        {
                            // Writing the path hands it to the hidden entry's change handler. The
                            // preview, however, is set from the local photo, and the file object
                            // is disposed as soon as its stream is opened.
                            txtFileUrl.Text = tempRes.PATH + ".thumb";

                            imgView.Source = ImageSource.FromStream(() =>
                            {
                                var stream = file.GetStream();
                                file.Dispose();
                                return stream;    
                            });

                            App.CurrentNPWPPajak = tempRes.PATH;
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
                            else
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            }
                        }
                    }
                }
                // Also reached when the photo produced no stream, in which case nothing is
                // uploaded.
                App.PageHome.HideDialog();
            };
            var stacklayout = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { btnGallery, btnCamera }, WidthRequest = 150};
            var stacklayout2 = new StackLayout { Children = { layoutImg }, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Silver, HeightRequest = 150, WidthRequest = 150 };
            var stacklayout3 = new StackLayout { Orientation = StackOrientation.Vertical, Children = { lblPlaceHolder, stacklayout2,  stacklayout, CustomButton,
                                                                                        lblHint, txtFileUrl }, WidthRequest = 150 }; 
            Children.Add(stacklayout3);
        }

        /// <summary>
        /// Passes the button's click, with its original sender, to CustomButtonClick subscribers;
        /// it does nothing when there are none.
        /// </summary>
        void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (CustomButtonClick != null)
                CustomButtonClick(sender, e);
        }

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
        /// Gallery path: shows the progress dialog first and hides it on every early exit. It then
        /// picks a full-size photo and shrinks it when large. The upload sequence is the same
        /// two-phase "Thumbnail" then "Full" sequence as the camera path.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
            if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }

            var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full
            });
            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;


            double sizefile = 0;
            Stream stream = file.GetStream();

            if (stream != null)
            {
                // Size in kilobytes: 2,097,152 bytes gives 2048 KB, which is above 1024 and so
                // gets resized, while exactly 1 MB gives 1024 KB and is sent as is.
                sizefile = stream.Length / 1024d;
                if (sizefile > 1024) //jika sizenya lebih besar dari 1 MB maka di kompress
                {
                    // The platform image service writes a copy at most 768 by 768 beside the
                    // original with ".order" appended to its path and returns its stream; if it
                    // returns null, the upload is skipped and only the dialog is hidden.
                    stream = await DependencyService.Get<Utils.IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
                }

                if (stream != null)
                {
                    Binary = stream;
                    Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new Byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }
            }

            if (dataFull != null)
            {
                string base64 = Convert.ToBase64String(dataFull);
                HttpRequest request = null;
                while (true)
                {
                    request = new HttpRequest();
                    var data = new KeyValuePair<String, String>[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Thumbnail")
                    };
                    // As in the camera path, an empty binding becomes "/" only after the first
                    // attempt's form data is built.
                    if (fieldBinding == "") { fieldBinding = "/"; }
                    var tempRes = await request.UploadJSONObject(RESTServices.User, "UploadPajak", data, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (tempRes == null) { tempRes = new BindingUpload { STATUS = false }; }
                    if (tempRes.STATUS)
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
                        else
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }
                }

                while (true)
                {
                    var data = new KeyValuePair<String, String>[] {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Full")
                    };
                    var tempRes = await request.UploadJSONObject(RESTServices.User, "UploadPajak", data, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (tempRes == null) { tempRes = new BindingUpload { STATUS = false }; }
                    if (tempRes.STATUS)
                    {
                        // The stored path gets ".thumb" for previews, while App.CurrentNPWPPajak
                        // receives the bare path returned by the server.
                        txtFileUrl.Text = tempRes.PATH + ".thumb";

                        imgView.Source = ImageSource.FromStream(() =>
                        {
                            var st = file.GetStream();
                            file.Dispose();
                            return st;
                        });
                        App.CurrentNPWPPajak = tempRes.PATH;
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
                        else
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                    }
                }
            }
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Holds the stream of the most recently read photo, replaced on each camera or gallery
        /// pick.
        /// </summary>
        Stream Binary { get; set; }
        /// <summary>
        /// Reads and writes the hidden txtData entry, which is the value the TextBinaryProperty
        /// binding mirrors.
        /// </summary>
        public string TextBinary
        {
            get { return txtData.Text; }
            set 
            {
                txtData.Text = value;
                var ini = txtData.Text;
            }
        }

        public double WidthImage { set; get; } 
        public double HeightImage { set; get; }  
        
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
        /// The hint label is shown only when the value has non-whitespace text. A null value throws
        /// at Trim before the text is assigned.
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

}
