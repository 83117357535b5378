/*
 * A Xamarin.Forms control that shows one KK image for the current user and lets them replace it
 * from the gallery or the camera. The hidden txtFileUrl field holds the image's server path, and
 * its TextChanged handler downloads and shows whatever path it holds. LoadImage fills that field
 * from the user's tax data, or else from the AAJI draft. A picked or captured photo is uploaded to
 * UploadPajak twice, first as "Thumbnail" and then as "Full". The returned PATH then goes into the
 * field and into App.CurrentKKPajak. The path set through FieldBinding serves both as the binding
 * for TextBinary and as the upload attribute.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using LorveBex.Models;
using System.Net.Http;
using System.Threading.Tasks;
using LorveBex.Utils;
using System.IO;
using EAF.Utils;

namespace LorveBex.Controls
{
	public class ExtendFieldUploadKKPajak : StackLayout
	{
		/// <summary>
		/// Two-way bindable string behind TextBinary. Its propertyChanging callback copies each
		/// incoming value into TextBinary, which writes it to the hidden txtData entry.
		/// </summary>
		public static BindableProperty TextBinaryProperty =
			BindableProperty.Create<ExtendFieldUploadKKPajak, string>(p => p.TextBinary, "", defaultBindingMode: BindingMode.TwoWay, propertyChanging: (bindable, oldvalue, newvalue) => ((ExtendFieldUploadKKPajak)bindable).TextBinary = newvalue);

		ExtendLabel lblPlaceHolder;
		ExtendLabel lblHint;
		Entry txtData;
		Image imgView;
		EntryFieldTextEdit txtFileUrl;
		StackLayout layoutImg;
		Button btnGallery;
		Button btnCamera;

		bool autoLock = false;
		public bool AutoLock
		{
			get
			{
				return this.autoLock;
			}
			set
			{
				this.autoLock = value;
			}
		}

		/// <summary>
		/// Holds the path given to FieldBinding. Besides the binding, both upload handlers send it
		/// as the Attribute value and as the path argument, and they replace an empty value with
		/// "/".
		/// </summary>
		string fieldBinding = "";
		public string FieldBinding
		{
			set
			{
				this.fieldBinding = value;
				// Binds TextBinaryProperty to the given path, resolved against this control's
				// BindingContext.
				this.SetBinding(ExtendFieldUploadKKPajak.TextBinaryProperty, value);
			}
		}

		public string FieldBindingUrl
		{
			set
			{
				// Forwarded to the hidden URL field.
				this.txtFileUrl.FieldBinding = value;
			}
		}

        /// <summary>
        /// Returns the bytes at url wrapped in a MemoryStream, or null when the first GET's status
        /// is not 200. Each branch sends a GET to check the status and then a second request to
        /// read the bytes. URLs starting with "https" first send the "handlerssl" message and use
        /// App.hdl as the client handler, while the others use a default HttpClient. Request
        /// exceptions are not caught here, and a url shorter than five characters throws at
        /// Substring.
        /// </summary>
        private async Task<Stream> GetStreamFromUrl(string url)
        {
            Stream imageData = null;

            if (url.Substring(0, 5) == "https")
            {
                MessagingCenter.Send<object>(this, "handlerssl");
                using (HttpClient wc = new HttpClient(App.hdl))
                {
                    HttpResponseMessage response = await wc.GetAsync(url);
                    if ((int)response.StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));                        
                    }
                }
            }
            else
            {
                using (HttpClient wc = new HttpClient())
                {
                    HttpResponseMessage response = await wc.GetAsync(url);
                    if ((int)response.StatusCode == 200)
                    {
                        imageData = new MemoryStream(await wc.GetByteArrayAsync(url));
                    }
                }
            }

            return imageData;
        }

        /// <summary>
        /// Acts only when the URL field is empty. It first asks ShowDataPajak for the current user.
        /// A non-null FOTOKK goes into the field with ".thumb" appended and into
        /// App.CurrentKKPajak, and the method returns without downloading, leaving that to
        /// TxtFileUrl_TextChanged. Otherwise it falls back to the DataDraftRefAAJI draft and
        /// downloads that thumbnail itself. Being async void, it cannot be awaited, and exceptions
        /// from the two requests are not caught.
        /// </summary>
        public async void LoadImage()
        {
			if (string.IsNullOrEmpty(txtFileUrl.Text))
			{
				MST_SURAT_PAJAK pajak = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ShowDataPajak", string.Format("UserID={0}", App.CurrentUser.USERID), typeof(MST_SURAT_PAJAK)) as MST_SURAT_PAJAK;
				if (pajak != null && pajak.FOTOKK != null)
				{
					this.txtFileUrl.Text = pajak.FOTOKK + ".thumb";
					App.CurrentKKPajak = pajak.FOTOKK;
					return;
				}

				MST_DAFTAR_AAJI ret = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;
				if(ret != null)
				{
					// A KK_URL of "/" or "" counts as no draft image, so the field is cleared and
					// the current image stays.
					if((ret.KK_URL != "/") && (ret.KK_URL != ""))
					{
						this.txtFileUrl.Text = ret.KK_URL+".thumb";
						// Replace removes every "/api/" from the base. For example, an APIURL of
						// "B/api/" becomes "B", and a KK_URL of "k.jpg" then gives
						// "B/k.jpg.thumb".
						string urlPath = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + ret.KK_URL+".thumb";
                        Stream imageData = null;
                        // A failed download returns quietly, keeping the text set above and the
                        // image already shown.
                        try
                        {
                            imageData = await GetStreamFromUrl(urlPath);
                        }
                        catch
                        {
                            return;
                        }
                        if (imageData != null)
                        {
                            // Replaces the frame's contents with a new 150-high Image. imgView is
                            // repointed to it, so a later upload sets its preview on the image
                            // that is visible.
                            this.layoutImg.Children.Clear();
                            this.imgView = new Image() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
                            this.imgView.Source = ImageSource.FromStream(() => { return imageData; });
                            this.layoutImg.Children.Add(this.imgView);							
						}
					}
					else
					{
						this.txtFileUrl.Text = "";
						return;
					}
				}
				else
				{
					this.txtFileUrl.Text = "";
					return;
				}
			}
		}


		Button CustomButton;
		Page page;
		/// <summary>
		/// CustomButton and txtFileUrl must exist before Init runs, since Init subscribes to
		/// CustomButton.Clicked and adds txtFileUrl to the layout. page is the MainPage at
		/// construction time, and the camera's "No camera" alert is shown on it.
		/// </summary>
		public ExtendFieldUploadKKPajak()
		{
			this.CustomButton = new Button()
			{
				IsVisible = false,
				BorderRadius = 4,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex("#11C0EC"),
				TextColor = Color.White,
				FontSize = App.RatioTextSize,
			};
			
            this.page = Xamarin.Forms.Application.Current.MainPage;
			
			this.txtFileUrl = new EntryFieldTextEdit { IsVisible = false, MaxLength=500 };
			this.txtFileUrl.TextChanged += TxtFileUrl_TextChanged;
			this.Init();
        }
      
        
		/// <summary>
		/// The first line writes the field's TextProperty value back into Text, with
		/// Convert.ToString turning a null value into "". The background task only posts work to
		/// the main thread. There, a text that is neither empty nor "/" is appended to the API
		/// base, built the same way as in LoadImage, and downloaded. Any failure is swallowed and
		/// leaves the current image.
		/// </summary>
		private async void TxtFileUrl_TextChanged(object sender, EventArgs e)
		{
			this.txtFileUrl.Text = Convert.ToString(this.txtFileUrl.GetValue(EntryFieldTextEdit.TextProperty));
            // An empty URL falls back to the AAJI draft. Setting Text here raises this handler
            // again with the new value. A null draft, or a KK_URL of "/" or "", leaves the text empty.
            if (String.IsNullOrEmpty(this.txtFileUrl.Text))
            {
				// cek folder sebelah ke RefAAJI
				MST_DAFTAR_AAJI ret = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DataDraftRefAAJI", string.Format("idmember={0}", App.CurrentUser.USERID), typeof(MST_DAFTAR_AAJI)) as MST_DAFTAR_AAJI;

                if (ret != null && ret.KK_URL != "/" && ret.KK_URL != "")
                {
                    this.txtFileUrl.Text = ret.KK_URL + ".thumb";
                }
                else
                {
                    this.txtFileUrl.Text = "";
                }
            }
            await System.Threading.Tasks.Task.Run(() =>
			   {
				   Device.BeginInvokeOnMainThread(async () =>
				   {
                       if (!String.IsNullOrEmpty(this.txtFileUrl.Text) && this.txtFileUrl.Text != "/")
                       {
                           try
                           {
							   string urlPath = ApplicationSettings.APIURL.Replace("/api/", "") + "/" + this.txtFileUrl.Text;
                               Stream imageData = await GetStreamFromUrl(urlPath);
                               if (imageData != null)
                               {
                                   this.layoutImg.Children.Clear();
                                   this.imgView = new Image() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150 };
                                   this.imgView.Source = ImageSource.FromStream(() => { return imageData; });
                                   this.layoutImg.Children.Add(this.imgView);
                               }
                           }
                           catch { }
                       }
				   });
			   });
		}

		/// <summary>
		/// Builds one horizontal row holding the placeholder label, a silver 150-wide image frame,
		/// a column with the gallery and camera buttons, the optional custom button, the hint label
		/// and the hidden URL field. Each call adds another row and subscribes the button handlers
		/// again.
		/// </summary>
		public void Init()
		{
			CustomButton.Clicked += CustomButton_Clicked;

			this.txtData = new Entry()
			{
				IsVisible = false,
			};

            this.lblPlaceHolder = new ExtendLabel
			{  FontSize= App.PixelRatioTextSize * 14,
				TextColor = Color.Gray,
				VerticalTextAlignment = TextAlignment.Center,
			};

			this.lblHint = new ExtendLabel
			{
				FontSize = App.PixelRatioTextSize * 12,
				TextColor = Color.Gray,
				VerticalTextAlignment = TextAlignment.Center,
				IsVisible = false,
			};

			// Placeholder picture, shown until a download or an upload replaces the source.
			this.imgView = new Image() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 150, Source = "gallery128.png" };
			this.layoutImg = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Silver, HeightRequest = 150 };
			this.layoutImg.Children.Add(this.imgView);

			this.btnGallery = new Button() { BorderRadius = 4, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.FromHex("#11C0EC"), TextColor = Color.White, WidthRequest = 73 };
            this.btnGallery.Image = (FileImageSource)ImageSource.FromFile("gallery.png");
            
            this.btnGallery.Clicked += this.BtnGallery_Clicked;

			this.btnCamera = new Button() { BorderRadius = 4, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.FromHex("#11C0EC"), TextColor = Color.White, WidthRequest = 73 };
			this.btnCamera.Image = (FileImageSource)ImageSource.FromFile("camera.png");
            // Takes a front-camera JPEG at quality 75, capped at 768 pixels and saved to the album
            // under a timestamp name. Unlike the gallery path it has no size check or resize step.
            // It then runs the same two-phase upload as BtnGallery_Clicked.
            this.btnCamera.Clicked += async (s, e) =>
            {
                if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                {
                    await page.DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }
                var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "CAR",
                    Name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 768,
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front
                });

                // A cancelled capture returns null. HideDialog runs here even though this path has
                // not yet shown the wait dialog.
                if (file == null)
                {
                    App.PageHome.HideDialog();
                    return;
                }
                
                App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");

                byte[] dataFull = null;
                // Copies the whole photo into dataFull, reading from position 0, and keeps the
                // stream in Binary.
                Stream Resize = file.GetStream();
                if (Resize != null)
                {
                    Binary = Resize;
                    Binary.Seek(0, SeekOrigin.Begin);
                    dataFull = new byte[Binary.Length];
                    Binary.Read(dataFull, 0, dataFull.Length);
                }
                if (dataFull != null)
                {
                    HttpRequest req;
                    BindingUpload cek = null;
                    bool isCancelled = false;
                    // Thumbnail phase. It repeats until the server reports STATUS true or the user
                    // declines to retry.
                    while (true)
                    {
                        req = new HttpRequest();
                        var fileUpload = new[] {
                            new KeyValuePair<string, string>("Token" , App.CurrentUser.TOKEN), 
                            new KeyValuePair<string, string>("IdStaterKit" , App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute" , fieldBinding),
                            new KeyValuePair<string, string>("Tipe" , "Thumbnail")
                        };

                        // The substitution comes after fileUpload is built. So with an empty
                        // binding, the first attempt sends "" as Attribute but "/" as the path
                        // argument, while retries and the Full phase send "/" for both.
                        if (fieldBinding == "")
                            fieldBinding = "/";

						BindingUpload cekT = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadPajak", fileUpload, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        // A null result, or a response that is not a BindingUpload, counts as a
                        // failure.
                        if (cekT == null)
                            cekT = new BindingUpload() { STATUS = false };
                        
                        if (cekT.STATUS)
                            break;
                        
                        // On failure the dialog is hidden and the user is asked whether to retry.
                        // "Ya" reopens the dialog and loops with a fresh HttpRequest. "Tidak" sets
                        // isCancelled, which skips the Full phase and the final update.
                        App.PageHome.HideDialog();
                        bool isRetry = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (isRetry)
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            continue;
                        }
                        else
                        {
                            isCancelled = true;
                            break;
                        }
                    }
                    // Full phase, reached only after a successful thumbnail. It sends the same
                    // bytes with Tipe "Full" and reuses req from the last thumbnail attempt, with
                    // the same retry and cancel rules.
                    while (!isCancelled)
                    {
                        var fileUpload = new[] {
                            new KeyValuePair<string, string>("Token" , App.CurrentUser.TOKEN), 
                            new KeyValuePair<string, string>("IdStaterKit" , App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute" , fieldBinding),
                            new KeyValuePair<string, string>("Tipe" , "Full")
                        };
                        cek = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadPajak", fileUpload, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                        if (cek == null)
                            cek = new BindingUpload() { STATUS = false };

                        if (cek.STATUS)
                            break;

                        App.PageHome.HideDialog();
                        bool isRetry = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                        if (isRetry)
                        {
                            App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                            continue;
                        }
                        else
                            isCancelled = true;
                    }
                    // On success the field gets PATH plus ".thumb", and the preview comes from the
                    // local photo. The file is disposed when the stream factory first runs.
                    // App.CurrentKKPajak gets PATH without the suffix.
                    if (!isCancelled)
                    {
                        this.txtFileUrl.Text = cek.PATH + ".thumb";
                        imgView.Source = ImageSource.FromStream(() =>
                        {
                            var stream = file.GetStream();
                            file.Dispose();
                            return stream;
                        });
                        App.CurrentKKPajak = cek.PATH;
                    }
                }
                // Closes the wait dialog on every exit after a photo was obtained, including
                // cancel and an empty read.
                App.PageHome.HideDialog();
            };

            var stk = new StackLayout { Orientation = StackOrientation.Vertical };
			stk.Children.Add(btnGallery);
			stk.Children.Add(btnCamera);
			stk.WidthRequest = 150;

			var stkImg = new StackLayout();
			stkImg.Children.Add(layoutImg);
			stkImg.HorizontalOptions = LayoutOptions.FillAndExpand;
			stkImg.BackgroundColor = Color.Silver;
			stkImg.HeightRequest = 150;
			stkImg.WidthRequest = 150;

			var box = new StackLayout { Orientation = StackOrientation.Horizontal  };
            box.Children.Add(this.lblPlaceHolder);
			box.Children.Add(stkImg);
			box.Children.Add(stk);
			box.Children.Add(this.CustomButton);
			box.Children.Add(this.lblHint);
			box.Children.Add(this.txtFileUrl);
			box.WidthRequest = 150;
			this.Children.Add(box);
		}

		/// <summary>
		/// Raises CustomButtonClick with the button as sender. With no subscribers a click does
		/// nothing.
		/// </summary>
		void CustomButton_Clicked(object sender, EventArgs e)
		{
			if (this.CustomButtonClick != null)
				this.CustomButtonClick(sender, e);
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
				return this.lblPlaceHolder.IsVisible;
			}

			set
			{
				this.lblPlaceHolder.IsVisible = value;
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
		/// Picks a full-size photo, shrinks it when it is over 1024 KiB, and uploads it with the
		/// same Thumbnail-then-Full retry loops as the camera handler.
		/// </summary>
		private async void BtnGallery_Clicked(object sender, EventArgs e)
        {
            // The wait dialog is shown before the support check, so the early return below closes
            // it first.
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
            double LimitList = 0;
            Stream Resize = file.GetStream();
            if (Resize != null) {
                // Size in KiB. For example, 2,097,152 bytes gives 2048, which is over 1024, so the
                // photo is resized, while 1,048,576 bytes gives exactly 1024 and is sent as is. A
                // null stream leaves 0, no bytes are read, and nothing is uploaded.
                LimitList = (Resize.Length / 1024d);
            }
            if (LimitList > 1024)
            {
                var resizeImageService = DependencyService.Get<IImageService>();
                // The platform IImageService fits the image into 768 by 768 and saves it beside
                // the original with ".order" appended. Its stream replaces the original for the
                // upload.
                Resize = await resizeImageService.ResizeImageSave(file.Path, file.Path + ".order", 768f, 768f);
            }
            if (Resize != null)
            {
                Binary = Resize;
                Binary.Seek(0, SeekOrigin.Begin);
                dataFull = new byte[Binary.Length];
                Binary.Read(dataFull, 0, dataFull.Length);
            }
            if (dataFull != null) { 
                var tResult = Convert.ToBase64String(dataFull);
                
                HttpRequest req;
                BindingUpload cek = null;
                bool isCancelled = false;
                while (true)
                {
                    req = new HttpRequest();
                    var fileUpload = new[] {
                            new KeyValuePair<string, string>("Token" , App.CurrentUser.TOKEN), 
                            new KeyValuePair<string, string>("IdStaterKit" , App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute" , fieldBinding),
                            new KeyValuePair<string, string>("Tipe" , "Thumbnail")
                        };

                    // As in the camera handler, this first attempt with an empty binding sends ""
                    // as Attribute but "/" as the path argument.
                    if (fieldBinding == "")
                        fieldBinding = "/";
					BindingUpload cekT = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadPajak", fileUpload, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
					if (cekT == null)
						cekT = new BindingUpload() { STATUS = false };

					if(cekT.STATUS)
						break;

                    App.PageHome.HideDialog();
                    bool isRetry = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                    if (isRetry)
                    {
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        continue;
                    }
                    else
                    {
                        isCancelled = true;
                        break;
                    }
                }
                // Full phase, skipped when the thumbnail was cancelled. It reuses req from the
                // last thumbnail attempt.
                while (!isCancelled)
                {
                    var fileUpload = new[] {
                            new KeyValuePair<string, string>("Token" , App.CurrentUser.TOKEN), 
                            new KeyValuePair<string, string>("IdStaterKit" , App.CurrentUser.USERID),
                            new KeyValuePair<string, string>("Attribute" , fieldBinding),
                            new KeyValuePair<string, string>("Tipe" , "Full")
                        };
                    cek = await req.UploadJSONObject(HttpRequest.RESTServices.User, "UploadPajak", fileUpload, fieldBinding, dataFull, typeof(BindingUpload)) as BindingUpload;
                    if (cek == null)
                        cek = new BindingUpload() { STATUS = false };

                    if (cek.STATUS)
                        break;

                    App.PageHome.HideDialog();
                    bool isRetry = await App.PageHome.DisplayAlert("Upload Gambar", "Upload gambar gagal. Coba lagi ?", "Ya", "Tidak");
                    if (isRetry)
                    {
                        App.PageHome.ShowDialog("Upload Gambar", "Harap tunggu sebentar");
                        continue;
                    }
                    else
                        isCancelled = true;
                }
                // The preview shows the original picked file, not the resized bytes that were
                // uploaded. App.CurrentKKPajak gets PATH without the ".thumb" suffix.
                if (!isCancelled)
                {
                    this.txtFileUrl.Text = cek.PATH + ".thumb";
                    imgView.Source = ImageSource.FromStream(() =>
                    {
                        var stream = file.GetStream();
                        file.Dispose();
                        return stream;
                    });
                    App.CurrentKKPajak = cek.PATH;
                }
            }
            App.PageHome.HideDialog();
        }
        /// <summary>
        /// Stream whose bytes were last read for an upload by either handler.
        /// </summary>
        Stream Binary { get; set; }
		/// <summary>
		/// Value stored in the hidden txtData entry and kept in sync through TextBinaryProperty.
		/// </summary>
		public string TextBinary
		{
			get { return txtData.Text; }
			set { txtData.Text = value; }
		}
		public double WidthImage { get; set; }

		public double HeightImage { get; set; }

        public string PlaceHolder
		{
			get
			{
				return this.lblPlaceHolder.Text;
			}

			set
			{
				this.lblPlaceHolder.Text = value;
			}
		}

		/// <summary>
		/// The hint label is visible only when the trimmed text is non-empty. A null value throws
		/// at Trim.
		/// </summary>
		public string Hint
		{
			get
			{
				return this.lblHint.Text;
			}

			set
			{
				lblHint.IsVisible = false;
				if(value.Trim() != "")
					lblHint.IsVisible = true;
				this.lblHint.Text = value;
			}
		}
	}
}
