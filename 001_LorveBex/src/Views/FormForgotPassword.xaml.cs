/*
 * Drives a two-step forgot-password page: the first press of the submit button checks that a user
 * ID was entered, and the second validates an email address and sends it with the user ID to the
 * ForgotPass GET endpoint of the User REST service. The page field records the current step and is
 * read by BtnSubmit_Clicked and ChangeLayout. Each click hides the button and shows
 * ProgressIndicator while it runs, so the indicator's visibility also serves as a busy flag.
 * ChangeLayout runs after every click and shows the section that matches the new step.
 */
using LorveBex.Models;
using EAF.Utils;
using System;
using System.Linq;
using System.Text.RegularExpressions;

using Xamarin.Forms;

namespace LorveBex.Views
{
    public partial class FormForgotPassword : ContentPage
    {
        /// <summary>
        /// Step counter: 1 asks for the user ID, 2 asks for the email, and 3 is reached only after
        /// the server reports success.
        /// </summary>
        private int page = 1;
        public string no_polis_gabungan;

        public FormForgotPassword()
        {
            InitializeComponent();

            // The page hides its own navigation bar, so the back control below is the only way to
            // leave it.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            layoutBack.IsVisible = true;

            TapGestureRecognizer tapBack = new TapGestureRecognizer();

            // The tap closes the page by popping it from the modal stack, so the page must have
            // been pushed modally.
            tapBack.Tapped += (s, e) =>
            {
                // handle the tap
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);

            // It starts hidden because BtnSubmit_Clicked treats a visible indicator as a request
            // already in progress.
            ProgressIndicator.IsVisible = false;

            Footer.Padding = new Thickness(0, 40, 0, 0);
            btnSubmit.Clicked += BtnSubmit_Clicked;

            ((StackLayout)txtUserName.Parent).Padding = new Thickness(0, 30, 0, 10);
            // Sizes come from the App scale values, and the label uses 18 times the pixel ratio.
            txtUserName.FontSize = App.RatioTextSize;
            lblUserId.FontSize = App.PixelRatioTextSize * 18;
            btnSubmit.FontSize = App.RatioTextSize;

            // The field starts empty rather than null, so the Trim call in step 1 has a string to
            // work on.
            txtUserName.Text = "";
        }

        async private void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // A second tap while a request is pending returns at once, so two server calls cannot
            // overlap.
            if (ProgressIndicator.IsVisible)
                return;

            btnSubmit.IsVisible = false;
            ProgressIndicator.IsVisible = true;

            var request = new HttpRequest();

            switch (page)
            {
                case 1:
                    // A user ID of only spaces counts as empty. Otherwise the page moves to step 2
                    // without contacting the server.
                    if (txtUserName.Text.Trim() == "")
                        await DisplayAlert("Lupa Password", "User ID harus diisi.", "Ok");
                    else
                        page += 1;

                    break;

                case 2:
                    // The field stays disabled during validation and the request so its text
                    // cannot change. It is enabled again after every outcome.
                    txtVerifikasi.IsEnabled = false;

                    if (string.IsNullOrWhiteSpace(txtVerifikasi.Text))
                    {
                        await DisplayAlert("Lupa Password", "Alamat Email harus diisi.", "Ok");
                    }

                    else if (!Regex.IsMatch(txtVerifikasi.Text, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
                    {
                        await DisplayAlert("Lupa Password", "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)", "Ok");
                    }
                    else if (txtVerifikasi.Text.Contains("`") || txtVerifikasi.Text.Contains("!") || txtVerifikasi.Text.Contains("#") || txtVerifikasi.Text.Contains("$") || txtVerifikasi.Text.Contains("%"))
                    {
                        await DisplayAlert("Lupa Password", "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)", "Ok");
                    }
                    else if (txtVerifikasi.Text.Contains("^") || txtVerifikasi.Text.Contains("&") || txtVerifikasi.Text.Contains("*") || txtVerifikasi.Text.Contains("(") || txtVerifikasi.Text.Contains(")"))
                    {
                        await DisplayAlert("Lupa Password", "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)", "Ok");
                    }
                    else if (txtVerifikasi.Text.Contains("-") || txtVerifikasi.Text.Contains("+") || txtVerifikasi.Text.Contains("=") || txtVerifikasi.Text.Contains("~") || txtVerifikasi.Text.Contains("|"))
                    {
                        await DisplayAlert("Lupa Password", "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)", "Ok");
                    }
                    else if (txtVerifikasi.Text.Contains("{") || txtVerifikasi.Text.Contains("}") || txtVerifikasi.Text.Contains("[") || txtVerifikasi.Text.Contains("]") || txtVerifikasi.Text.Contains(">"))
                    {
                        await DisplayAlert("Lupa Password", "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)", "Ok");
                    }
                    else if (txtVerifikasi.Text.Contains(":") || txtVerifikasi.Text.Contains(";") || txtVerifikasi.Text.Contains("'") || txtVerifikasi.Text.Contains("<") || txtVerifikasi.Text.Contains(","))
                    {
                        await DisplayAlert("Lupa Password", "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)", "Ok");
                    }
                    else if (txtVerifikasi.Text.Contains("?") || txtVerifikasi.Text.Contains("/"))
                    {
                        await DisplayAlert("Lupa Password", "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)", "Ok");
                    }
                    else if (txtVerifikasi.Text.Split('@').GetUpperBound(0) > 1)
                    {
                        await DisplayAlert("Lupa Password", "Alamat Email hanya boleh berisi huruf (a-z), angka (0-9), dan titik (.)", "Ok");
                    }
                    else
                    {
                        // Sends the user ID as NoMember and the email as Data, and expects the
                        // reply as a ModelForgotPass.
                        var status = await request.RequestJSONObject(
                                HttpRequest.RESTServices.User,
                                HttpRequest.METHOD.GET,
                                "ForgotPass",
                                string.Format("NoMember={0}&Data={1}", txtUserName.Text, txtVerifikasi.Text),
                                typeof(ModelForgotPass)
                            ) as ModelForgotPass;

                        // A null result, from a failed call or a reply of another type, gets its
                        // own mismatch alert and leaves the page on step 2.
                        if (status != null)
                        {
                            // Only STATUS 1 counts as success. It moves page to 3, where neither
                            // switch has a case, so more clicks do nothing but redraw.
                            if (status.STATUS == 1)
                            {
                                page += 1;
                                await DisplayAlert("Lupa Password", "Email konfirmasi Password sudah terkirim melalui email.", "OK");
                            }
                            else
                            {
                                // A failed lookup picks its message by whether the input contains
                                // an @.
                                if (txtVerifikasi.Text.IndexOf("@") != -1)
                                {
                                    await DisplayAlert("Lupa Password", "Alamat Email tidak sesuai dengan User ID yang terdaftar.", "Ok");
                                }
                                else
                                {
                                    await DisplayAlert("Lupa Password", "No. HP tidak sesuai dengan User ID yang terdaftar.", "Ok");
                                }
                            }
                        }
                        else
                        {
                            await DisplayAlert("Lupa Password", "Email tidak sesuai dengan User ID yang terdaftar.", "OK");
                        }
                    }

                    txtVerifikasi.IsEnabled = true;
                    break;
            }

            // The layout is redrawn after every click, including failed ones, which then show the
            // same step again.
            ChangeLayout();

            btnSubmit.IsVisible = true;
            ProgressIndicator.IsVisible = false;
        }

        private void ChangeLayout()
        {
            // The user ID section is hidden first and shown again only on step 1. The verification
            // section is never hidden here, so it stays visible on step 3.
            LayoutUserID.IsVisible = false;
            switch (page)
            {
                case 1:
                    LayoutUserID.IsVisible = true;
                    break;
                case 2:
                    LayoutVerifikasi.IsVisible = true;
                    // From step 2 on the button text becomes Submit.
                    btnSubmit.Text = "Submit";
                    break;
            }
        }
    }
}
