/*
 * Runs a change-password screen. The constructor wires the back tap and the submit handler and
 * sets font sizes and paddings. OnAppearing pads the page top for the Android status bar.
 * Submitting checks the three fields in order and asks for confirmation. It then posts the token
 * with the old, new and repeated passwords as form data to the User service's ChangePassword call.
 * It reports the result, closes the modal page on success, and shows a progress indicator in place
 * of the button while the request runs.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using LorveBex.Models;
using LorveBex.Utils;
using EAF.Utils;


namespace LorveBex.Views
{
    public partial class FormChangePassword : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Handling Padding Top Status Bar
            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                // The null-conditional call gives null when no status-bar service is registered,
                // so the height falls back to 24.
                int height = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24; // Safeguard for null object reference

                // Only a top padding under 10 is replaced, so a page that already has enough top
                // padding keeps it.
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, height, 0, 0);
                }
            }
        }
    
        public FormChangePassword()
        {
            InitializeComponent();
            
            // Hides the stock navigation bar and back button; layoutBack and btnBack act as the
            // back control instead.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            
            layoutBack.IsVisible = true;

            TapGestureRecognizer tapRecog = new TapGestureRecognizer();
            tapRecog.Tapped += (s, e) => {
                // Closes the page with PopModalAsync, so the page is expected to be pushed
                // modally; the task is not awaited.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapRecog);

            // Font
            txtKataSandiLama.FontSize = App.RatioTextSize;
            // All three entries and the button share App.RatioTextSize, and each entry starts
            // empty for the checks below.
            txtKataSandiBaru.FontSize = App.RatioTextSize;
            txtKonfirmasiKataSandiBaru.FontSize = App.RatioTextSize;
            txtKataSandiLama.Text = "";
            txtKataSandiBaru.Text = "";
            txtKonfirmasiKataSandiBaru.Text = "";
            btnSubmit.FontSize = App.RatioTextSize;
            btnSubmit.Clicked += BtnSubmit_Clicked;
            ProgressIndicator.IsVisible = false;
            Footer.Padding = new Thickness(0, 40, 0, 0);

            // Control Layout
            (txtKataSandiLama.Parent as StackLayout).Padding = new Thickness(0, 30, 0, 10);
            (txtKataSandiBaru.Parent as StackLayout).Padding = new Thickness(0, 10, 0, 10);
            (txtKonfirmasiKataSandiBaru.Parent as StackLayout).Padding = new Thickness(0, 10, 0, 10);
        }

        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // Checks run in order and only the first failing one is shown: old empty, new empty,
            // confirmation empty, mismatch, then length.
            if (txtKataSandiLama.Text == "")
            {
                await DisplayAlert("Ganti Password", "Password lama harus diisi.", "Ok");
            }
            else if (txtKataSandiBaru.Text == "")
            {
                await DisplayAlert("Ganti Password", "Password baru harus diisi.", "Ok");
            }
            else if (txtKonfirmasiKataSandiBaru.Text == "")
            {
                await DisplayAlert("Ganti Password", "Konfirmasi Password baru harus diisi.", "Ok");
            }
            else if (txtKataSandiBaru.Text != txtKonfirmasiKataSandiBaru.Text)
            {
                await DisplayAlert("Ganti Password", "Konfirmasi Password baru harus sama dengan Password baru.", "Ok");
            }
            else if (txtKataSandiBaru.Text.Length < 6)
            {
                await DisplayAlert("Ganti Password", "Password harus lebih besar dari 6 karakter.", "Ok");
            }
            else
            {
                // The two-button DisplayAlert returns true only when "Ya" is chosen; otherwise
                // nothing is sent.
                if (await DisplayAlert("Ganti Password", "Anda yakin akan mengganti Password lama dengan yang baru?", "Ya", "Tidak"))
                {
                    // Swapping the button for the indicator keeps the user from submitting again
                    // while the request is pending.
                    ProgressIndicator.IsVisible = true;
                    btnSubmit.IsVisible = false;
                    HttpRequest request = new HttpRequest();
                    // A missing token is sent as an empty string. The as cast yields null for a
                    // result of another type, which the null branch below treats as failure.
                    BindingChangePasswordViewModel DataRespondChangePassword = await request.RequestJSONObject(HttpRequest.RESTServices.User,
                        "ChangePassword", new FormUrlEncodedContent(new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN ?? ""), new KeyValuePair<string, string>("Old", txtKataSandiLama.Text), new KeyValuePair<string, string>("New", txtKataSandiBaru.Text), new KeyValuePair<string, string>("ReNew", txtKonfirmasiKataSandiBaru.Text) }),
                        typeof(BindingChangePasswordViewModel)) as BindingChangePasswordViewModel;

                    if (DataRespondChangePassword != null)
                    {
                        if (DataRespondChangePassword.Status)
                        {
                            await DisplayAlert("Ganti Password", "Password berhasil diperbaharui.", "Ok");
                            await Navigation.PopModalAsync();
                        }
                        else
                        {
                            // When Status is false, the server's Message is shown as it stands.
                            await DisplayAlert("Ganti Password", DataRespondChangePassword.Message, "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Ganti Password", "Gagal memperbaharui Password.", "Ok");
                    }
                    // Restores the button and hides the indicator after either outcome.
                    ProgressIndicator.IsVisible = false;
                    btnSubmit.IsVisible = true;
                }
            }
        }
    }
}
