/*
 * Shows the signed-in agent's business card and lets the agent download it or upload a new photo.
 * The constructor sizes the labels, wires the back tap and both buttons, then starts init. init
 * fetches the card with App.CurrentUser.TOKEN and fills the labels and the photo control; on any
 * failure it alerts and closes the modal page. The download handler fetches a card file and opens
 * it through App.OpenFileAsync, or, on a particular server message, clears the session and returns
 * to LogIn. The upload handler posts App.CurrentFotoKartuNama to the server. Both handlers show
 * App.PageHome's wait dialog while they run.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EAF.Utils;
using LorveBex.Models;
using Xamarin.Essentials;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using System.Net.Http;

namespace LorveBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormKartuNama : ContentPage
    {
        public FormKartuNama()
        {
            InitializeComponent();

            // The built-in navigation bar and back button are hidden because the page provides its
            // own header and back control.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Header size scales with App.PixelRatioTextSize; for example, a ratio of 1.5 gives
            // 1.5 × 20 = 30.
            this.lblHeaderMenu.FontSize = ((App.PixelRatioTextSize) * 20f);
            layoutBack.IsVisible = true;
            TapGestureRecognizer TapViewBack = new TapGestureRecognizer();
            // Back pops the modal stack, so the page works as a modal page; the returned task is
            // not awaited.
            TapViewBack.Tapped += (object s, EventArgs e) => { this.Navigation.PopModalAsync(); };
            btnBack.GestureRecognizers.Add(TapViewBack);

            // Caption labels and value labels share App.RatioTextSize, so each row's two texts
            // match in size.
            this.lblKodeAgen.FontSize = App.RatioTextSize;
            this.lblNamaAgen.FontSize = App.RatioTextSize;
            this.lblTelpAgen.FontSize = App.RatioTextSize;
            this.lblEmailAgen.FontSize = App.RatioTextSize;
            this.lblLevelAgen.FontSize = App.RatioTextSize;

            this.lblIsiKodeAgen.FontSize = App.RatioTextSize;
            this.lblIsiNamaAgen.FontSize = App.RatioTextSize;
            this.lblIsiTelpAgen.FontSize = App.RatioTextSize;
            this.lblIsiEmailAgen.FontSize = App.RatioTextSize;
            this.lblIsiLevelAgen.FontSize = App.RatioTextSize;

            this.btnDownload.Clicked += BtnDownload_Clicked;

            this.btnUpload.Clicked += BtnUpload_Clicked;

            // init is async void, so the constructor returns before the card arrives and the
            // labels fill in when the GET completes.
            init();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only Android with a major version of 15 or above gets top padding for the status
            // bar.
            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                // With no IStatusBarService registered, the null-conditional gives null and the
                // height falls back to 24.
                int height = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // Padding is replaced only while its top is under 10, so a top padding already
                // set, including one from an earlier appearance, is kept.
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, height, 0, 0);
                }
            }
        }

        private async void BtnUpload_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            // A null, empty or whitespace photo means there is nothing to upload, and no request
            // is made.
            if (!string.IsNullOrWhiteSpace(App.CurrentFotoKartuNama))
            {
                // The token and the photo travel as form-urlencoded body fields.
                HttpContent content = new FormUrlEncodedContent(new[]{
                new KeyValuePair<string, string>("TOKEN", App.CurrentUser.TOKEN),
                new KeyValuePair<string, string>("FOTO", App.CurrentFotoKartuNama),
                });
                HttpRequest APIService = new HttpRequest();
                string status = await APIService.RequestJSONObject(HttpRequest.RESTServices.Agen, "UpdateFoto", content, typeof(string)) as string;

                // Only the exact text "True" counts as success; null, "true" or any other value
                // shows the failure alert.
                if (status != null && status == "True")
                {
                    await DisplayAlert("Update Foto", "Update foto sukses", "Ok");
                }
                else
                {
                    await DisplayAlert("Update Foto", "Update foto gagal", "Ok");
                }
            }
            else
            {
                await DisplayAlert("Update Foto", "Update foto gagal, tidak ada foto baru untuk diupdate", "Ok");
            }
            App.PageHome.HideDialog();
        }

        private async void init()
        {
            HttpRequest APIService = new HttpRequest();
            // GET KartuNama with the token in the query string; the 'as' cast gives null when the
            // result is not a ModelKartuNama.
            ModelKartuNama form = await APIService.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "KartuNama", string.Format("Token={0}", new object[] { App.CurrentUser.TOKEN }), typeof(ModelKartuNama)) as ModelKartuNama;

            if (form != null)
            {
                // STATUS 1 means a card exists; any other status shows the server's MESSAGE and
                // closes the page.
                if (form.STATUS == 1)
                {
                    DataKartuNama data = new DataKartuNama();
                    data = form.DATA;

                    this.lblIsiKodeAgen.Text = data.KODEAGEN;
                    this.lblIsiNamaAgen.Text = data.NAMAAGEN;
                    this.lblIsiTelpAgen.Text = data.TELPAGEN;
                    this.lblIsiEmailAgen.Text = data.EMAILAGEN;
                    this.lblIsiLevelAgen.Text = data.LEVELAGEN;
                    // FOTOAGEN goes to the uploader control as bytes, so the current photo appears
                    // in it.
                    this.UploaderDokumenLainLain.LoadImageFromByte(data.FOTOAGEN);
                }
                else
                {
                    await DisplayAlert("Kartu Nama", form.MESSAGE, "Ok");
                    await Navigation.PopModalAsync();
                }
            }
            else
            {
                // A null response also closes the page, so the page never stays open with empty
                // labels.
                await DisplayAlert("Kartu Nama", "Kartu Nama belum tersedia.", "Ok");
                await Navigation.PopModalAsync();
            }
        }

        private async void BtnDownload_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            HttpRequest APIService = new HttpRequest();
            ModelDonwloadKartuNama form = await APIService.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "DownloadKartuNama", string.Format("Token={0}", new object[] { App.CurrentUser.TOKEN }), typeof(ModelDonwloadKartuNama)) as ModelDonwloadKartuNama;

            if (form != null)
            {
                if (form.STATUS == 1)
                {
                    // A success status whose MESSAGE is exactly .NET's null-reference text is
                    // treated as the account being used on another device.
                    if (form.MESSAGE == "Object reference not set to an instance of an object.")
                    {
                        App.Page = this;
                        App.CurrentUser = null;
                        // When the background service is running, the user is only told to log
                        // out; otherwise all local session data is wiped here.
                        if (App.SERVICE_IS_RUNNING)
                        {
                            await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                        }
                        else
                        {
                            await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                            // The wipe clears five local tables, rewrites user.json with an empty
                            // token and resets both in-memory starter-kit lists.
                            App.CARDatabase.Connection.DeleteAll<Users>();
                            App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                            App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                            App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                            App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                            Utils.ServiceWellario.SaveFile(new Users() { TOKEN = "" }, "user.json");
                            App.TABLE_STATERKIT = new List<TableStaterKit>();
                            App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
                            var logIn = new LogIn();
                            // LogIn is inserted beneath the current root and the stack is popped
                            // to it, which leaves LogIn as the only page; this runs on the main
                            // thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Navigation.InsertPageBefore(logIn, Navigation.NavigationStack[0]);
                                Navigation.PopToRootAsync();
                            });
                        }
                    }
                    else if (form.MESSAGE == "Sukses" || form.MESSAGE == "Success")
                    {
                        if (form.TEMPLATE != null)
                        {
                            try
                            {
                                // The name joins the user ID and a new GUID, for example "Kartu
                                // Nama -U01-<guid>", so each download is distinct; any exception
                                // from opening is discarded.
                                await App.OpenFileAsync(form.TEMPLATE, "Kartu Nama -" + App.CurrentUser.USERID + "-" + Guid.NewGuid().ToString());
                            }
                            catch { }
                        }
                        else
                        {
                            await DisplayAlert("Kartu Nama", "Tidak ada kartu nama yang dapat ditampilkan.", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Kartu Nama", form.MESSAGE, "Ok");
                    }
                }
                else
                {
                    await DisplayAlert("Kartu Nama", form.MESSAGE, "Ok");
                }
            }
            else
            {
                // A null response is reported as a failure to reach the server.
                await DisplayAlert("Kartu Nama", "Tidak dapat terhubung ke server.", "Ok");
            }
            App.PageHome.HideDialog();

        }
    }
}
