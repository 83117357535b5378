/*
 * Registers an insurance policy for e-Autodebet. The constructor fixes the policy number and
 * starts caridata, which fills the cboJenisAutodebet picker from the "jenisautodebet" service and
 * stores each type's key and HTML description in two arrays indexed by picker position. Picking a
 * type sets key_autodebet, shows its description in viewKontent and reveals the consent checkbox.
 * On submit the form posts to "RegistrasiADPolis". A success response opens the returned link in
 * FormWebAutodebet, and a status of "2" runs getCek, which may clear local data and send the user
 * back to LogIn.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Models;
using LorveBex.Controls;
using EAF.Utils;
using System.Net.Http;
using System.Threading.Tasks;

namespace LorveBex.Views
{
    public partial class FormRegistrasieAutodebet : ContentPage
    {
        /// <summary>
        /// Holds the unique key of the chosen type, which is sent as JENISAUTODEBET. It stays null
        /// until the picker raises ValueChanged.
        /// </summary>
        public string key_autodebet;
        public FormRegistrasieAutodebet(string nopolis)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle (this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            // The navigation bar is hidden, so this tap handler is the page's only way to close
            // itself.
            var TapGestureRecognizer = new TapGestureRecognizer();
            TapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(TapGestureRecognizer);

            txtNoPolis.Text = nopolis;
            txtNoPolis.Enabled = false;
            // caridata is async void and is not awaited, so the constructor returns before the
            // picker is filled.
            caridata();
            btnSubmit.Clicked += BtnSubmit_Clicked;

            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();


            if (Device.RuntimePlatform == Device.Android)
            {
                if (Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
                {

                    // If the status bar service is not registered, the height falls back to 24.
                    int heightStatBar = Xamarin.Forms.DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                    // Padding is set only while it is still under 10, so coming back to the page
                    // does not add the height again.
                    if (this.Padding.Top < 10)
                    {
                        this.Padding = new Thickness(0, heightStatBar, 0, 0);
                    }
                }
            }

        }

        /// <summary>
        /// Both arrays are indexed by picker position. Slot 0 belongs to the placeholder entry, so
        /// up to 499 fetched types fit.
        /// </summary>
        private string[] scode_ja = new string[500];
        private string[] str_ja = new string[500];
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // The dialog opens before the consent check so that HideDialog at the end closes it on
            // every branch.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            
            if (chksetuju.Checked)
            {

               
                HttpContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("TOKEN",App.CurrentUser.TOKEN),
                    new KeyValuePair<string, string>("POLIS",txtNoPolis.Text),
                    new KeyValuePair<string, string>("JENISAUTODEBET",key_autodebet),
                    new KeyValuePair<string, string>("USERID",App.CurrentUser.USERID),
                    new KeyValuePair<string, string>("JENISAUTODEBET_STR",cboJenisAutodebet.SelectedText),

                });

                HttpRequest request = new HttpRequest();
                DataResponRegistrasiADPolis data = await request.RequestJSONObject(HttpRequest.RESTServices.User, "RegistrasiADPolis", content, typeof(DataResponRegistrasiADPolis)) as DataResponRegistrasiADPolis;
                if (data!= null)
                {
                    // "0" opens the registration link in a new modal, "1" shows the server's
                    // message, "2" means the token was rejected, and any other value gets the
                    // generic failure text.
                    if (data.STATUS == "0")
                    {
                        var page = new NavigationPage(new FormWebAutodebet(data.REDIRECTLINK))
                        {
                            Title = "Pendaftaran e-Autodebet",
                            BarTextColor = Color.White
                        };
                        await App.PageHome.Navigation.PushModalAsync(page, true);
                    }
                    else
                    if (data.STATUS == "1")
                    {
                        await DisplayAlert("Registrasi e-Autodebet", data.MESSAGE , "Ok");
                    }
                    else
                    if (data.STATUS == "2")
                    {
                        await DisplayAlert("Registrasi e-Autodebet", "Token Not Valid", "Ok");
                        //Logout
                        await getCek();
                    }
                    else
                    {
                        await DisplayAlert("Registrasi e-Autodebet", "Registrasi e-Autodebet gagal, silahkan coba kembali.", "Ok");
                       
                    }

                }
                else
                {
                    await DisplayAlert("Registrasi e-Autodebet", "Registrasi e-Autodebet gagal, silahkan coba kembali.", "Ok");
                }
            }
            else
            {
                await DisplayAlert("Registrasi e-Autodebet", "Registrasi e-Autodebet gagal, silahkan membaca dan memahami semua syarat dan ketentuan yang tertera.", "Ok");

            }

            App.PageHome.HideDialog();
        }


        public class DataResponRegistrasiADPolis
        {
            public string STATUS { get; set; }
            public string MESSAGE { get; set; }
            public string REDIRECTLINK { get; set; }
          
        }


        public async Task getCek()
        {
            var request = new HttpRequest();
            var sessionT = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;

            // A reply of "0" is taken to mean the session is no longer valid for this user.
            if (sessionT == "0") {
                App.Page = this;
                App.CurrentUser = null;

                // While the service is running, the user is only asked to log out. Local data is
                // kept.
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                    // Cached user and starter-kit tables are wiped, and user.json is overwritten
                    // with an empty token.
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<Utils.Tables.TableTransaksiStaterKit>();

                    Utils.ServiceWellario.SaveFile(new Utils.Tables.Users { TOKEN = "" }, "user.json");
                    App.TABLE_STATERKIT = new List<Utils.Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<Utils.Tables.TableTransaksiStaterKit>();


                    var login = new LogIn();
                    // LogIn is inserted beneath the current root and then the stack pops to root,
                    // so LogIn becomes the only page.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.Navigation.InsertPageBefore(login, this.Navigation.NavigationStack[0]);
                        this.Navigation.PopToRootAsync();
                    });
                }
            }


        }

        public async void caridata()
        {
            int key2_choose = 0;
            // key2 and kunci_ja both start at 1 and step together, so picker key n lines up with
            // array slot n. For example, the second fetched type gets key 2 and slot 2.
            int key2 = 1;

            int kunci_ja = 1;
            scode_ja[0] = "Pilih : ";

            cboJenisAutodebet.ItemSource.Clear();
            cboJenisAutodebet.ItemSource.Add(0, "-- Pilih Jenis e-Autodebet --");

            var request = new HttpRequest();
            var data = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "jenisautodebet", string.Format("Token={0}", App.CurrentUser.TOKEN), typeof(List<Autodebet>)) as List<Autodebet>;
       
            // If the fetch returns null or an empty list, only the placeholder remains.
            if (data != null && data.Count > 0)
            {
                foreach (var item in data)
                {
                    cboJenisAutodebet.ItemSource.Add(key2, item.jenis_autodebet);

                    scode_ja[kunci_ja] = item.unique_key;
                    str_ja[kunci_ja] = item.deskripsi;
                    kunci_ja++;
                    key2++;

                }
            }
            // The index is set before the handler is attached, so selecting the placeholder does
            // not fire ValueChanged.
            cboJenisAutodebet.SelectedIndex = key2_choose;

        
            cboJenisAutodebet.ValueChanged += CboJenisAutodebet_ValueChanged;
          
        }

        private void CboJenisAutodebet_ValueChanged(object sender, EventArgs e)
        {
            // Choosing the placeholder at index 0 gives the key "Pilih : ". Its str_ja slot is
            // null, so the view shows empty HTML.
            key_autodebet = scode_ja[cboJenisAutodebet.SelectedIndex];

            viewKontent.Source = new HtmlWebViewSource()
            {
                Html = str_ja[cboJenisAutodebet.SelectedIndex] ?? ""
            };

            // The consent checkbox appears only after a type has been chosen.
            chksetuju.IsVisible = true;
            
        }
    }
}
