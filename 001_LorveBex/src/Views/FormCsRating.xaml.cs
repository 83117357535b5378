/*
 * Lets the user rate a complaint ticket on a 1–5 scale and close it. The constructor hides the
 * navigation bar, wires a back tap to close the modal and fills the rating picker. Submitting
 * sends part of the ticket number, the CMS id and the chosen index to the User service. On a
 * "sukses" reply it marks the local ticket row closed, refreshes the list page and reopens that
 * list page as a new modal. BindingContext must hold a TableKomplain before submit.
 */
using System;
using EAF.Utils;
using LorveBex.Utils.Tables;
using Xamarin.Forms;
namespace LorveBex.Views
{
    public partial class FormCsRating : ContentPage
    {
        public FormCsRating()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            TapGestureRecognizer tapback = new TapGestureRecognizer();
            tapback.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapback);
            // Key 0 is a placeholder prompt, and keys 1–5 are the ratings, from lowest to highest.
            cboKepuasan.ItemSource.Add(0, "Pilih : ");
            cboKepuasan.ItemSource.Add(1, "Tidak Puas");
            cboKepuasan.ItemSource.Add(2, "Kurang Puas");
            cboKepuasan.ItemSource.Add(3, "Cukup Puas");
            cboKepuasan.ItemSource.Add(4, "Puas");
            cboKepuasan.ItemSource.Add(5, "Sangat Puas");
            // Defaults the picker to index 3, so submitting without changing it sends Rating=3.
            cboKepuasan.SelectedIndex = 3;
            btnSubmit.Clicked += BtnSubmit_Clicked;
        }
        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            // All three checks reject a missing selection with the same alert.
            if (cboKepuasan.SelectedIndex == 0)
            {
                await DisplayAlert("Customer Care", "Silahkan pilih Rating", "Ok");
            }
            else if (cboKepuasan.SelectedText.Trim() == "")
            {
                await DisplayAlert("Customer Care", "Silahkan pilih Rating", "Ok");
            }
            else if (string.IsNullOrEmpty(cboKepuasan.SelectedText))
            {
                await DisplayAlert("Customer Care", "Silahkan pilih Rating", "Ok");
            }
            else
            {
                var news = BindingContext as TableKomplain;
                // Sends only characters 11–18 of the ticket number. NO_TIKET needs at least 19
                // characters, or Substring throws.
                var NoTiket = news.NO_TIKET.Substring(11, 8);
                // Drops the first 15 characters of REQUEST_TYPE and keeps the rest as the
                // complaint type shown in messages.
                var TipeComplain = news.REQUEST_TYPE.Substring(15, news.REQUEST_TYPE.Length - 15);
                // The selected index is sent as the rating. For example, "Puas" at index 4 sends
                // Rating=4.
                var Service = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CloseKomplainDariWellario", string.Format("No_Tiket={0}&IdCms={1}&Rating={2}", NoTiket, news.ID_CMS, cboKepuasan.SelectedIndex), typeof(string));

                // A reply that is not a string shows no message and goes straight to hiding the
                // dialog.
                if (Service is string)
                {
                    if (Service.ToString() == "sukses")
                    {
                        // Looks up the local row by the full ticket number, not the shortened one
                        // that was sent.
                        var queryku = App.CARDatabase.Connection.Table<TableKomplain>().Where(p => p.NO_TIKET == news.NO_TIKET).FirstOrDefault();
                        if (queryku != null)
                        {
                            queryku.STATUS = "Status Tiket : Closed";
                            App.CARDatabase.Connection.Update(queryku);
                        }
                        await DisplayAlert("Customer Care", TipeComplain + " Anda dengan " + news.NO_TIKET + " sudah di Close. Silahkan membuka " + TipeComplain + " dengan no tiket baru, bila ada yang ingin anda tanyakan.", "Ok");
                        ((FormAwalCS)App.Page).RefreshListView();
                        // Closes this rating modal, then pushes a fresh list page inside its own
                        // NavigationPage.
                        await Navigation.PopModalAsync();
                        var t = new FormAwalCS();
                        await Navigation.PushModalAsync(new NavigationPage(t));
                    }
                    else
                    {
                        await DisplayAlert("Customer Care", "Pastikan " + TipeComplain + " berstatus Complete sebelum di Close", "Ok");
                    }
                }
            }
            App.PageHome.HideDialog();
        }
    }
}
