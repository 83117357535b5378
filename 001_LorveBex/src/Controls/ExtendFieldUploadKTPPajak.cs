/*
 * Provides a bindable control that shows a KTP photo for the tax form, lets the user pick one from
 * the gallery or take one with the camera, and uploads it to the UploadPajak endpoint. A hidden
 * EntryFieldTextEdit holds the server-relative thumbnail path, and changes to that path download
 * the image from the API host and redraw the preview inside layoutImg. Both pick paths read the
 * photo into a byte array and upload it twice, first tagged Thumbnail and then Full, with a retry
 * prompt after each failure. On success they store the returned path in the hidden entry and in
 * App.CurrentKtpPajak. LoadImage fills the path from the server while the entry is still empty,
 * and the constructor must create the custom button and URL entry before Init runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using LorveBex;
using LorveBex.Models;
using LorveBex.Utils;
using EAF.Utils;
using Xamarin.Forms;

using System.Net.Http;
using Plugin.Media;
using Plugin.Media.Abstractions;
using LorveBex.Views;

namespace LorveBex.Controls
{
    /// <summary>
    /// Lays out a placeholder label, the image frame, the gallery and camera buttons, an optional
    /// custom button, a hint and the hidden URL entry in one vertical column with a requested width
    /// of 150.
    /// </summary>
    public class ExtendFieldUploadKTPPajak : StackLayout
    {
        /// <summary>
        /// Raised with the original sender and arguments when the optional custom button is
        /// clicked; with no subscriber the click does nothing.
        /// </summary>
        public event EventHandler CustomButtonClick;

        /// <summary>
        /// Two-way bindable text whose value lands in the hidden txtData entry; the
        /// propertyChanging callback pushes the incoming value through the TextBinary setter, so
        /// the entry already holds the new value before the property change completes.
        /// </summary>
        public static BindableProperty TextBinaryProperty =
            BindableProperty.Create<ExtendFieldUploadKTPPajak, string>(arg => arg.TextBinary,
                defaultValue: "",
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanging: (bindable, oldvalue, newvalue) =>
                {
                    var ctrl = bindable as ExtendFieldUploadKTPPajak;
                    ctrl.TextBinary = (string) newvalue;
                });

        private bool autoLock = false;
        public bool AutoLock
        {
            set
            {
                autoLock = value;
            }
            get
            {
                return autoLock;
            }
        }

        /// <summary>
        /// Binding path set through FieldBinding; besides binding TextBinaryProperty, it is sent as
        /// the Attribute value and as the path argument of every UploadPajak call, and an empty
        /// value is rewritten to "/" during the first upload.
        /// </summary>
        private string fieldBinding = "";
        public string FieldBinding
        {
            set
            {
                fieldBinding = value;
                // Binds TextBinaryProperty to the given path on the current BindingContext, so
                // TextBinary follows that source member in both directions.
                this.SetBinding(TextBinaryProperty, value);
            }
        }

        public string FieldBindingUrl {
            set {
                // Hands the path on to the hidden URL entry, whose text drives the preview
                // download in TxtFileUrl_TextChanged.
                this.txtFileUrl.FieldBinding = value;
            }
        }

        /// <summary>
        /// Downloads a URL into a MemoryStream, or returns null when the first GET does not answer
        /// with status 200. The client is chosen by comparing the first five characters with
        /// "https". The status is checked on one request, and the bytes come from a second GET of
        /// the same URL. Exceptions from the requests propagate, and both callers wrap the call in
        /// a try block.
        /// </summary>
        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;

			if (url.Substring(0, 5) == "https")
			{
				// Subscribers to "handlerssl" are notified before the HTTPS client is created on
				// the shared App.hdl handler; the plain branch below uses a default HttpClient.
				MessagingCenter.Send<object>(this, "handlerssl");

				using (var wc = new HttpClient(App.hdl))
				{
					var response = await wc.GetAsync(url);

					if ((int)response.StatusCode == 200)
					{
						imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
					}
				}
			}
			else
			{
				using (var wc = new HttpClient())
				{
					var response = await wc.GetAsync(url);

					if ((int)response.StatusCode == 200)
					{
						imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
					}
				}
			}

			return imageData;
        }

        /// <summary>
        /// Shows the stored image only while the URL entry is empty. The tax record's FOTOKTP is
        /// used first. If that record has no photo, or there is no tax record at all, KTP_URL from
        /// the AAJI draft is used.
        /// </summary>
        public async void LoadImage()
        {
            // Runs only while no path is known, so a path set by an earlier upload or load is kept
            // and no request is made.
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                HttpRequest enq = new HttpRequest();
                MST_SURAT_PAJAK dmu = await enq.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ShowDataPajak", string.Format("UserID={0}", App.CurrentUser.USERID), typeof(MST_SURAT_PAJAK)) as MST_SURAT_PAJAK;

                if (dmu != null)
                {
                    if (dmu.FOTOKTP != null)
                    {
                        // The entry gets the path with ".thumb" appended while App.CurrentKtpPajak
                        // keeps the bare path; this branch builds no Image itself.
                        txtFileUrl.Text = dmu.FOTOKTP + ".thumb";
                        App.CurrentKtpPajak = dmu.FOTOKTP;
                    }
                    else
                    {
                        MST_DAFTAR_AAJI aaji = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;

                        // An AAJI KTP_URL of "/" or "" counts as no photo and clears the entry
                        // path instead of drawing anything.
                        if (aaji != null && aaji.KTP_URL != "/" && aaji.KTP_URL != "")
                        {
                            txtFileUrl.Text = aaji.KTP_URL + ".thumb";
                            // The image URL is the API base with every "/api/" segment removed,
                            // followed by "/" and the thumbnail path; for example, a base ending
                            // in "/api/" and a KTP_URL of "a/b.jpg" give the base without that
                            // segment plus "/a/b.jpg.thumb".
                            string img = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + aaji.KTP_URL + ".thumb";

                            Stream imageData = null;
                            try
                            {
                                imageData = await GetStreamFromUrl(img);
                            }
                            catch
                            {
                                // A failed download returns with the path already set in the entry
                                // and keeps whatever preview is shown.
                                return;
                            }

                            // The preview is replaced with a fresh Image rather than having its
                            // Source changed, so the camera and gallery handlers later write to
                            // this new imgView instance.
                            this.layoutImg.Children.Clear();
                            this.imgView = new Image()
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HeightRequest = 150,
                            };
                            // The factory returns the same downloaded stream object each time it
                            // is called.
                            this.imgView.Source = ImageSource.FromStream(() => imageData);
                            this.layoutImg.Children.Add(imgView);
                        }
                        else
                        {
                            txtFileUrl.Text = "";
                        }
                    }
                }
                else
                {
                    // A missing tax record takes the same AAJI lookup, URL building and preview
                    // replacement as the branch above, without setting App.CurrentKtpPajak.
                    MST_DAFTAR_AAJI aaji = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;

                    if (aaji != null && aaji.KTP_URL != "/" && aaji.KTP_URL != "")
                    {
                        txtFileUrl.Text = aaji.KTP_URL + ".thumb";
                        string img = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + aaji.KTP_URL + ".thumb";

                        Stream imageData = null;
                        try
                        {
                            imageData = await GetStreamFromUrl(img);
                        }
                        catch
                        {
                            return;
                        }

                        this.layoutImg.Children.Clear();
                        this.imgView = new Image()
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HeightRequest = 150,
                        };
                        this.imgView.Source = ImageSource.FromStream(() => imageData);
                        this.layoutImg.Children.Add(imgView);
                    }
                    else
                    {
                        txtFileUrl.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// CustomButton and txtFileUrl are created before Init because Init subscribes to the
        /// button's Clicked event and adds the entry to the layout.
        /// </summary>
        public ExtendFieldUploadKTPPajak()
        {
            this.CustomButton = new Button
            {
                IsVisible = false,
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                FontSize = App.RatioTextSize
            };
            // The main page is captured once here and used only for the no-camera alert, so that
            // alert goes to the page that was current when this control was built.
            page = Application.Current.MainPage;
            this.txtFileUrl = new EntryFieldTextEdit() { IsVisible = false, MaxLength = 500 };
            this.txtFileUrl.TextChanged += TxtFileUrl_TextChanged;
            this.Init();
        }

        /// <summary>
        /// Keeps the preview in step with the hidden path. It reads the entry's bindable
        /// TextProperty back into Text and fills an empty path from the tax record. It then
        /// downloads and shows the image for any path other than "" or "/".
        /// </summary>
        private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
        {
            txtFileUrl.Text = Convert.ToString(txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));

            // When empty, falls back to the tax record's photo path. A record
            // without a photo leaves the path empty.
            if (string.IsNullOrEmpty(txtFileUrl.Text))
            {
                HttpRequest enq = new HttpRequest();
                MST_SURAT_PAJAK dmu = await enq.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ShowDataPajak", string.Format("UserID={0}", App.CurrentUser.USERID), typeof(MST_SURAT_PAJAK)) as MST_SURAT_PAJAK;

                if (dmu != null && dmu.FOTOKTP != null)
                {
                    txtFileUrl.Text = dmu.FOTOKTP + ".thumb";
                }
                else
                {
                    txtFileUrl.Text = "";
                }
            }

            // The download and the layout change are marshalled onto the main thread because they
            // replace children of layoutImg.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!string.IsNullOrEmpty(txtFileUrl.Text) && txtFileUrl.Text != "/")
                    {
                        try
                        {
                            // Unlike LoadImage, the path is used as stored, so it must already
                            // carry the ".thumb" suffix added by the upload or load code.
                            string img = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + txtFileUrl.Text;

                            Stream imageData = null;
                            imageData = await GetStreamFromUrl(img);

                            this.layoutImg.Children.Clear();
                            this.imgView = new Image()
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HeightRequest = 150,
                            };
                            this.imgView.Source = ImageSource.FromStream(() => imageData);
                            this.layoutImg.Children.Add(imgView);
                        }
                        catch (Exception ex)
                        {
                            // Download or layout errors go only to the debug output, and the
                            // previous preview stays.
                            System.Diagnostics.Debug.WriteLine(ex.ToString());
                        }
                    }
                });
            });
        }

        private Button CustomButton;
        private Page page;
        private ExtendLabel lblPlaceHolder;
        private ExtendLabel lblHint;
        /// <summary>
        /// Hidden entry holding the bound TextBinary value; it is never added to the layout.
        /// </summary>
        private Entry txtData;
        private Image imgView;
        /// <summary>
        /// Hidden entry holding the uploaded or loaded thumbnail path; its TextChanged handler
        /// drives the preview.
        /// </summary>
        private EntryFieldTextEdit txtFileUrl;
        /// <summary>
        /// Container whose only child is the current preview image; the download code clears and
        /// refills it.
        /// </summary>
        private StackLayout layoutImg;
        private Button btnGallery;
        private Button btnCamera;

        /// <summary>
        /// Builds all child views and wires the button handlers. It uses CustomButton and
        /// txtFileUrl, so it can only run after the constructor has created them. Calling it again
        /// would add a second column and subscribe the handlers twice.
        /// </summary>
        public void Init()
        {
            CustomButton.Clicked += CustomButton_Clicked;
            this.txtData = new Entry() { IsVisible = false };
            this.lblPlaceHolder = new ExtendLabel()
            {
                FontSize = App.PixelRatioTextSize * 14.0,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
            };
            this.lblHint = new ExtendLabel()
            {
                FontSize = App.PixelRatioTextSize * 12.0,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };
            // The initial preview shows the local gallery128.png until a photo is loaded or taken.
            this.imgView = new Image()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 150,
                Source = "gallery128.png"
            };
            this.layoutImg = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                HeightRequest = 150
            };
            this.layoutImg.Children.Add(imgView);
            this.btnGallery = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73,
                Image = (FileImageSource)ImageSource.FromFile("gallery.png")
            };
            this.btnGallery.Clicked += BtnGallery_Clicked;
            this.btnCamera = new Button
            {
                BorderRadius = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#11C0EC"),
                TextColor = Color.White,
                WidthRequest = 73,
                Image = (FileImageSource)ImageSource.FromFile("camera.png")
            };
            this.btnCamera.Clicked += async (object s, EventArgs e) =>
            {
                // Devices without a usable camera get an alert on the captured page, and nothing
                // is uploaded.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // The photo is saved to the album under a timestamp name to the second and scaled
                // so its larger side is at most 768 pixels at quality 75. For that reason this
                // path does no further resize, unlike the gallery path.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "AppPhotos",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = CameraDevice.Front
                });

                // A cancelled capture returns null; HideDialog runs here even though no dialog has
                // been shown yet on this path.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }

                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

                byte[] dataFull = null;
                var origin = file.GetStream();
                if (origin != null)
                {

                    // The whole stream is copied into dataFull from position 0, and Binary keeps a
                    // reference to that stream.
                    Binary = origin;
                    Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }

                if (dataFull != null)
                {
                    HttpRequest enq = new HttpRequest();
                    BindingUpload pk = null;
                    // Uploads the bytes tagged Thumbnail and repeats until the server answers with
                    // STATUS true. A null or unparsed response counts as failure. Answering
                    // "Tidak" to the retry prompt ends the handler without touching the path.
                    while (true)
                    {
                        KeyValuePair<string, string>[] param = new KeyValuePair<string, string>[]
                        {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Thumbnail")
                        };

                        // The Attribute pair above is built before this substitution. With an
                        // empty binding, the first Thumbnail attempt therefore sends Attribute ""
                        // while the path argument is "/"; retries and the Full loop send "/" for
                        // both.
                        if (fieldBinding == "")
                        {
                            fieldBinding = "/";
                        }

                        pk = await enq.UploadJSONObject(HttpRequest.RESTServices.User, "UploadPajak", param, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        
                        if (pk == null) 
                        {
                            pk = new BindingUpload { STATUS = false };
                        }

                        if (pk.STATUS)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            }
                            else
                            {
                                App.PageHome.HideDialog();
                                return;
                            }
                        }
                    }

                    // Sends the same bytes tagged Full under the same retry rule; giving up here
                    // leaves the successful Thumbnail upload in place and the path unchanged.
                    while (true)
                    {
                        KeyValuePair<string, string>[] param = new KeyValuePair<string, string>[]
                        {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Full")
                        };

                        pk = await enq.UploadJSONObject(HttpRequest.RESTServices.User, "UploadPajak", param, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                        if (pk == null)
                        {
                            pk = new BindingUpload { STATUS = false };
                        }

                        if (pk.STATUS)
                        {
                            break;
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                            {
                                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            }
                            else
                            {
                                App.PageHome.HideDialog();
                                return;
                            }
                        }
                    }

                    // Only the Full response's PATH is kept; the entry receives it with ".thumb"
                    // appended, while App.CurrentKtpPajak below receives it bare.
                    txtFileUrl.Text = pk.PATH + ".thumb";

                    // The factory reopens the captured file and disposes the MediaFile once the
                    // new stream has been obtained.
                    this.imgView.Source = ImageSource.FromStream(() =>
                    {
                        var cek = file.GetStream();
                        file.Dispose();
                        return cek;
                    });

                    App.CurrentKtpPajak = pk.PATH;
                }

                // Reached on success, or when the stream was null and nothing was uploaded.
                App.PageHome.HideDialog();
            };


            StackLayout frmImageButton = new StackLayout() { Orientation = StackOrientation.Horizontal, WidthRequest = 150, };
            frmImageButton.Children.Add(this.btnGallery);
            frmImageButton.Children.Add(this.btnCamera);
            StackLayout frmImage = new StackLayout();
            frmImage.Children.Add(layoutImg);
            frmImage.HorizontalOptions = LayoutOptions.FillAndExpand;
            frmImage.BackgroundColor = Color.Silver;
            frmImage.HeightRequest = 150;
            frmImage.WidthRequest = 150;
            StackLayout frmHorizontalField = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                WidthRequest = 150,
            };
            frmHorizontalField.Children.Add(lblPlaceHolder);
            frmHorizontalField.Children.Add(frmImage);
            frmHorizontalField.Children.Add(frmImageButton);
            frmHorizontalField.Children.Add(CustomButton);
            frmHorizontalField.Children.Add(lblHint);
            frmHorizontalField.Children.Add(txtFileUrl);
            frmHorizontalField.WidthRequest = 150;
            this.Children.Add(frmHorizontalField);
        }

        private void CustomButton_Clicked(object sender, EventArgs e)
        {
            if (CustomButtonClick != null)
            {
                this.CustomButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Shows or hides the optional custom button, which starts hidden.
        /// </summary>
        public Boolean ShowCustomButton
        {
            get { return this.CustomButton.IsVisible; }
            set { this.CustomButton.IsVisible = value; }
        }

        public Boolean ShowPlaceHolder
        {
            get { return this.lblPlaceHolder.IsVisible; }
            set { this.lblPlaceHolder.IsVisible = value; }
        }

        public String TextCustomButton
        {
            get { return this.CustomButton.Text; }
            set { this.CustomButton.Text = value; }
        }

        /// <summary>
        /// Handles the gallery path. The wait dialog is shown first, and a picked photo over 1024
        /// KB is resized. The bytes then go through the same Thumbnail-then-Full uploads as the
        /// camera path, and the preview shows the picked file rather than the resized copy.
        /// </summary>
        private async void BtnGallery_Clicked(object sender, EventArgs e)
        {

            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                App.PageHome.HideDialog();
                // The alert is not awaited, so the handler returns while the alert is still on
                // screen.
                App.PageHome.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }
            var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions()
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full
            });

            if (file == null)
            {
                App.PageHome.HideDialog();
                return;
            }

            byte[] dataFull = null;

            var myimg = 0.0;
            var origin = file.GetStream();
            if (origin != null)
            {
                // The size is computed in kilobytes. A 3,145,728-byte photo gives 3072 and is
                // resized, while a 512,000-byte photo gives 500 and is sent unchanged. A null
                // stream leaves 0.
                myimg = origin.Length / 1024.00;
            }

            if (myimg > 1024)
            {
                // The resize writes a copy next to the original with ".order" appended, bounded to
                // 768 by 768, and its stream replaces origin. A null result means no upload, and
                // only the dialog is hidden.
                origin = await DependencyService.Get<IImageService>().ResizeImageSave(file.Path, file.Path + ".order", 768, 768);
            }

            if (origin != null)
            {
                Binary = origin;
                Binary.Seek(0, SeekOrigin.Begin);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }

            if (dataFull != null)
            {
                var fileCooded = Convert.ToBase64String(dataFull);

                HttpRequest enq = new HttpRequest();
                BindingUpload pk = null;

                while (true)
                {
                    KeyValuePair<string, string>[] param = new KeyValuePair<string, string>[]
                        {
                            new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                            new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute", fieldBinding),
                            new KeyValuePair<string, string>("Tipe", "Thumbnail")
                        };

                    if (fieldBinding == "")
                    {
                        fieldBinding = "/";
                    }

                    pk = await enq.UploadJSONObject(HttpRequest.RESTServices.User, "UploadPajak", param, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                    if (pk == null)
                    {
                        pk = new BindingUpload { STATUS = false };
                    }

                    if (pk.STATUS)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                    }
                }

                while (true)
                {
                    KeyValuePair<string, string>[] param = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                        new KeyValuePair<string, string>("IdStaterKit", App.CurrentUser.USERID),
                        new KeyValuePair<string, string>("Attribute", fieldBinding),
                        new KeyValuePair<string, string>("Tipe", "Full")
                    };

                    pk = await enq.UploadJSONObject(HttpRequest.RESTServices.User, "UploadPajak", param, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;

                    if (pk == null)
                    {
                        pk = new BindingUpload { STATUS = false };
                    }

                    if (pk.STATUS)
                    {
                        break;
                    }
                    else
                    {
                        App.PageHome.HideDialog();
                        if (await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak"))
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        }
                        else
                        {
                            App.PageHome.HideDialog();
                            return;
                        }
                    }
                }



                // As in the camera path, the thumbnail path goes to the entry and the bare path to
                // App.CurrentKtpPajak.
                txtFileUrl.Text = pk.PATH + ".thumb";

                // The preview comes from the picked file, not the resized copy, and the MediaFile
                // is disposed when the stream is taken.
                this.imgView.Source = ImageSource.FromStream(() =>
                {
                    var cek = file.GetStream();
                    file.Dispose();
                    return cek;
                });

                App.CurrentKtpPajak = pk.PATH;
            }

            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Holds the last stream read for upload by either handler.
        /// </summary>
        private Stream Binary
        {
            set; get;
        }

        /// <summary>
        /// Reads and writes the hidden txtData entry, which stores the value behind
        /// TextBinaryProperty.
        /// </summary>
        public String TextBinary
        {
            set
            {
                this.txtData.Text = value;
                var fdk = this.txtData.Text;
            }
            get { return this.txtData.Text; }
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

        public String PlaceHolder
        {
            set { this.lblPlaceHolder.Text = value; }
            get { return this.lblPlaceHolder.Text; }
        }

        public String Hint
        {
            set
            {
                this.lblHint.IsVisible = false;
                // Visibility follows the trimmed text, so a whitespace-only hint is stored but
                // stays hidden.
                if (value.Trim() != "")
                {
                    this.lblHint.IsVisible = true;
                }
                this.lblHint.Text = value;
            }
            get { return this.lblHint.Text; }
        }
    }
}
