/*
 * Shows and edits the booking of one TableStaterKit record, which is supplied as the
 * BindingContext, in a modal page over the FormStaterKit held in App.Page. The constructor binds
 * labels and the name entry to the record's fields. Pressing booking checks the name, then sends
 * it with the user token and record ID to the remote Booking call. On success it stores the name,
 * status 1 and the returned PIN locally, shifts the parent's counters and closes the modal.
 */
using System;

using LorveBex.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using EAF.Utils;
using LorveBex.Utils.Tables;
using LorveBex.Models;
using LorveBex.Controls;

namespace LorveBex.Views
{
	public partial class FormBooking : ContentPage
	{
		public FormBooking()
		{
			InitializeComponent();

            txtNama.Focus();
            txtNama.Text = "";
			// These bindings read from whatever TableStaterKit is set as BindingContext later; the
			// constructor sets none itself.
			txtIDStaterKit.SetBinding(Label.TextProperty, "ID_STATERKIT");
			txtPIN.SetBinding(Label.TextProperty, "PIN_LOGIN");
			lblStatus.SetBinding(Label.TextProperty, "STATUS");

			txtNama.SetBinding(EntryFieldTextEdit.TextProperty, "NAMA_BOOKING");
			btnBooking.Clicked += BtnBooking_Clicked;
			btnCancel.Clicked += BtnCancel_Clicked;
			lblNoIDStaterKit.FontSize = App.PixelRatioTextSize * 20;
            lblPIN.FontSize = App.PixelRatioTextSize * 20;
			lblStatus.FontSize = App.PixelRatioTextSize * 20;
			txtIDStaterKit.FontSize = App.PixelRatioTextSize * 20;
			txtPIN.FontSize = App.PixelRatioTextSize * 20;
			btnBooking.FontSize = App.RatioTextSize;
			btnCancel.FontSize = App.RatioTextSize;
		}

		private async void BtnCancel_Clicked(object sender, EventArgs e)
		{
			var detailPage = (FormStaterKit)App.Page;
			if (detailPage != null)
			{
				await detailPage.Navigation.PopModalAsync();
			}
		}

		private async void BtnBooking_Clicked(object sender, EventArgs e)
		{
			if(string.IsNullOrWhiteSpace(txtNama.Text))
            {
				await DisplayAlert("Booking", "Nama harus diisi.", "Ok");
				return;
            }
			if (Convert.ToString(txtNama.Text).Trim() != "")
			{
				App.PageHome.ShowDialog("", "Harap tunggu sebentar");

				TableStaterKit table = (TableStaterKit)BindingContext;
				HttpRequest httpReq = new HttpRequest();

				// The trimmed name goes into the GET query string alongside the token and
				// ID_STATERKIT.
				BindingViewModel model = await httpReq.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, 
					"Booking", $"Token={App.CurrentUser.TOKEN}&IdStaterKit={table.ID_STATERKIT}&Nama={Convert.ToString(txtNama.Text).Trim()}", typeof(BindingViewModel)) as BindingViewModel;

				// A null result skips both branches, so nothing is saved or queued and only the
				// waiting dialog is hidden.
				if (model != null)
				{
					if (model.Status)
					{
						table.NAMA_BOOKING = this.txtNama.Text.Trim();
						table.STATUS = 1;
						table.PIN_LOGIN = model.NewPass;

						Database database = new Database();
						database.Connection.Update(table);
						database.Connection.Close();

						await DisplayAlert("Booking", "Update booking eStaterKit berhasil.", "Ok");

						App.CHECK_TOTAL_STATERKIT = true;
						var detailPage = (FormStaterKit)App.Page;
						if (detailPage != null)
						{
							// One unit moves from StaterKitStatus[0] to StaterKitStatus[1] before
							// InitData and UpdateStokByDatabase refresh the parent page.
							detailPage.StaterKitStatus[0] = detailPage.StaterKitStatus[0] - 1;
							detailPage.StaterKitStatus[1] = detailPage.StaterKitStatus[1] + 1;
							await detailPage.InitData();
							detailPage.UpdateStokByDatabase();
							await detailPage.Navigation.PopModalAsync();
						}
						//Sync ID staterkit
						App.SYNC_ID_STATERKIT.Add(table.ID_STATERKIT);
					}
					else
					{
						//Sync ID staterkit
						App.SYNC_ID_STATERKIT.Add(table.ID_STATERKIT);

						if (!string.IsNullOrEmpty(model.Message))
							await DisplayAlert("Booking", model.Message, "Ok");
						else
							await DisplayAlert("Booking", "Update booking eStaterKit gagal.", "Ok");
					}
				}

				App.PageHome.HideDialog();
			}
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (lblStatus.GetValue(Label.TextProperty) != null)
			{
				// Status "0" gives the Booking caption and masks the PIN as ****; "1" gives
				// Update; any other value leaves both as they were.
				switch (lblStatus.GetValue(Label.TextProperty).ToString())
				{
					case "0":
						btnBooking.Text = "Booking";
						txtPIN.Text = "****";
						break;
					case "1":
						btnBooking.Text = "Update";
						break;
				}
			}
		}
	}
}
