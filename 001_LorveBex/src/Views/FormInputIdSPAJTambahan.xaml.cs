/*
 * Modal page where the user types a customer ID, sees the matching customer name looked up as they
 * type, and submits a request for an additional SPAJ. The constructor hides the navigation bar,
 * makes the back button close the modal and hooks up the text and button handlers. OnAppearing
 * adds top padding for the status bar on newer Android versions. Each text change calls GetNama
 * against the User "Valid" endpoint, and the input button posts the trimmed ID with the current
 * user's token and user ID.
 */
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils;
using EAF.Utils;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormInputIdSPAJTambahan : ContentPage
    {
        public FormInputIdSPAJTambahan()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");

            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            TapGestureRecognizer layoutBackTap = new TapGestureRecognizer();
            layoutBackTap.Tapped += (s, e) =>
            {
                // Pops the modal stack rather than the navigation stack, matching how the success
                // path closes the page.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(layoutBackTap);

            btnInput.Clicked += BtnInput_Clicked;

            lblInputIDCaption.FontSize = App.PixelRatioTextSize * 30;
            txtID.FontSize = App.PixelRatioTextSize * 20;

            lblIDCaption.FontSize = App.RatioTextSize;

            btnInput.FontSize = App.PixelRatioTextSize * 20;

            lblInputIDCaption.TextColor = Color.White;
            lblIDCaption.TextColor = Color.White;
            lblNamaCaption.FontSize = App.RatioTextSize;
            lblNamaCaption.TextColor = Color.White;
            txtID.TextChanged += TxtID_TextChanged;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Applies only on Android with a major version of 15 or higher; 24 is used when no
            // IStatusBarService implementation is registered.
            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // Padding is set only while the top padding is under 10, so a later appearance
                // does not replace padding that is already in place.
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        private async  void TxtID_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty field resets the name label without sending a request.
            if(txtID.Text == "")
            {
                lblNamaCaption.Text = "Nama Nasabah : -";
                return;
            }
            // The ID is captured before the await so the response can be matched against what the
            // field holds when it arrives.
            string kode = txtID.Text;
            BindingLoginViewModel resultInput = await GetNama(kode);
            // Drops stale responses: typing "A1" then "A12" starts two lookups, and if the "A1"
            // reply arrives after "A12" was typed it is ignored.
            if (kode != txtID.Text)
            {
                return;
            }
                // On success the name is shown only when the returned UserId equals the current
                // text exactly; otherwise the label keeps its previous value.
                if(resultInput.Status)
                {
                    if (resultInput.Result.UserId == txtID.Text)
                    {
                        lblNamaCaption.Text = "Nama Nasabah : " + resultInput.Result.NamaAgen;
                    }
                }
                else
                {
                // A failed lookup can still carry a record, and its name is shown if the IDs
                // match; every other failure shows "-".
                if(resultInput.Result != null)
                {
                    if (resultInput.Result.UserId == txtID.Text)
                    {
                        lblNamaCaption.Text = "Nama Nasabah : " + resultInput.Result.NamaAgen;
                    }
                    else
                    {
                    lblNamaCaption.Text = "Nama Nasabah : -";
                    } 
                }
                else
                {
                    lblNamaCaption.Text = "Nama Nasabah : -";
                }
            }
            
            
        }

        /// <summary>
        /// Requests an additional SPAJ for the customer ID (User/RequestSPAJTambahan); on success the
        /// SPAJ Tambahan list (App.Page) is reloaded and this page closes.
        /// </summary>
        private async void BtnInput_Clicked(object sender, EventArgs e)
        {
            // IDs that are empty or whitespace-only are rejected before any request is sent.
            if (string.IsNullOrWhiteSpace(txtID.Text))
            {
                await DisplayAlert("SPAJ Tambahan", "ID Nasabah harus diisi.", "Ok");
                return;
            }
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            var content = new System.Net.Http.FormUrlEncodedContent(new[]
            {
                new System.Collections.Generic.KeyValuePair<string, string>("token", App.CurrentUser.TOKEN),
                new System.Collections.Generic.KeyValuePair<string, string>("userid", App.CurrentUser.USERID),
                new System.Collections.Generic.KeyValuePair<string, string>("idnasabah", txtID.Text.Trim())
            });
            var result = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, "RequestSPAJTambahan", content, typeof(ModelDataSPAJTambahan)) as ModelDataSPAJTambahan;
            // The wait dialog is hidden before any alert is shown, whatever result came back.
            App.PageHome.HideDialog();
            // A null result means the response could not be obtained or read as
            // ModelDataSPAJTambahan.
            if (result == null)
            {
                await DisplayAlert("SPAJ Tambahan", "Tidak dapat terhubung ke server.", "Ok");
            }
            else if (result.STATUS != "1")
            {
                // Any STATUS other than "1" counts as a failure and shows the server message, or a
                // default text if none was sent.
                await DisplayAlert("SPAJ Tambahan", string.IsNullOrEmpty(result.MESSAGE) ? "Permintaan SPAJ Tambahan gagal." : result.MESSAGE, "Ok");
            }
            else
            {
                // The list is refreshed only when App.Page is a ListSpajTambahan, and the page
                // closes after the alert is dismissed.
                await DisplayAlert("SPAJ Tambahan", string.IsNullOrEmpty(result.MESSAGE) ? "Permintaan SPAJ Tambahan berhasil." : result.MESSAGE, "Ok");
                (App.Page as ListSpajTambahan)?.RefreshListView();
                await Navigation.PopModalAsync();
            }
        }

        private async Task<BindingLoginViewModel> GetNama(string Kode)
        {
            HttpRequest request = new HttpRequest();
            // This is a GET request that sends the token and the typed code as UserId in the query
            // string.
            var result = await request.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "Valid", string.Format("Token={0}&UserId={1}", App.CurrentUser.TOKEN,Kode), typeof(BindingLoginViewModel)) as BindingLoginViewModel;

            if (result!= null)
            {
                return result;
            }
            // A failure object is returned instead of null, so the caller can read Status
            // directly.
            return new BindingLoginViewModel() { Status = false, Result = null };
        }
    }
}
