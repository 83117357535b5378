/*
 * Lets the user reopen a complaint whose TableKomplain row is the page's BindingContext. The
 * constructor hides the navigation chrome, makes the back control pop this modal page, and binds
 * three labels to ticket fields. On submit, a wait dialog is shown and a non-blank description is
 * required. The description is then sent by GET to ReOpenKomplainDariWellario with parts of the
 * ticket number and request type. On a "sukses" reply, the local row is marked Open, the list is
 * refreshed and a new FormAwalCS is pushed.
 */
using System;
using System.Linq;

using Xamarin.Forms;

using EAF.Utils;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using LorveBex.Controls;

namespace LorveBex.Views
{
	public partial class FormCsReOpen : ContentPage
	{
		public FormCsReOpen()
		{
			InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // Header size scales with App.PixelRatioTextSize, so a ratio of 1.5 gives 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            TapGestureRecognizer btnBackTap = new TapGestureRecognizer();
            btnBackTap.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(btnBackTap);

            // These bindings read property names from whatever BindingContext the page is given.
            lblNoTiket.SetBinding(ExtendLabel.TextProperty, "NO_TIKET");
            lblKategori.SetBinding(ExtendLabel.TextProperty, "SUB_KATEGORI");
            lblRequestType.SetBinding(ExtendLabel.TextProperty, "REQUEST_TYPE");

            btnSubmit.Clicked += BtnSubmit_Clicked;
        }

        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            bool checking = true;

            // Null is turned into an empty string first, so whitespace-only input is also
            // rejected.
            if((txtDeskripsi.Text ?? "").Trim() == "")
            {
                checking = false;
                await DisplayAlert("Customer Care", "Deskripsi tidak boleh kosong", "Ok");
            }
            else if (string.IsNullOrEmpty(txtDeskripsi.Text))
            {
                checking = false;
                await DisplayAlert("Customer Care", "Deskripsi tidak boleh kosong", "Ok");
            }

            if (checking)
            {
                TableKomplain news = BindingContext as TableKomplain;

                // Takes the eight characters at indexes 11 to 18, so a NO_TIKET shorter than 19
                // characters throws ArgumentOutOfRangeException.
                string notiket = news.NO_TIKET.Substring(11, 8);
                string reqtipe = news.REQUEST_TYPE.Substring(15, news.REQUEST_TYPE.Length - 15);

                // The description is URI-escaped because it travels in the query string, and the
                // reply is expected as a string.
                var json = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "ReOpenKomplainDariWellario",
                                                                    string.Format("No_Tiket={0}&IdCms={1}&Deskripsi={2}", notiket, news.ID_CMS, Uri.EscapeDataString(txtDeskripsi.Text), ""), typeof(string));

                if (json != null && json is string)
                {
                    if((string)json == "sukses")
                    {
                        // The local row is matched on the full NO_TIKET, not the shortened one
                        // sent to the server, and is updated only if found.
                        var post = App.CARDatabase.Connection.Table<TableKomplain>().Where(p => p.NO_TIKET == news.NO_TIKET).FirstOrDefault();
                        if (post != null)
                        {
                            post.STATUS = "Status Tiket : Open";
                            App.CARDatabase.Connection.Update(post);
                        }

                        await DisplayAlert("Customer Care", "Re-Open berhasil, " + news.NO_TIKET + " sudah di Re-Open dan sedang diproses. Terima Kasih", "Ok");

                        ((FormAwalCS)App.Page).RefreshListView();

                        await Navigation.PopModalAsync();

                        FormAwalCS homeCS = new FormAwalCS();
                        await Navigation.PushModalAsync(new NavigationPage(homeCS));
                    }
                    else
                    {
                        await DisplayAlert("Customer Care", "Pastikan " + reqtipe + " berstatus Complete sebelum di Re-Open", "Ok");
                    }
                }
            }

            // Reached after a validation failure, a refusal or a success, so the wait dialog
            // closes in each of those cases.
            App.PageHome.HideDialog();
        }
    }
}
