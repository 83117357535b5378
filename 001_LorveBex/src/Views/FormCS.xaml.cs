/*
 * Provides a customer-care form where the user picks a category and a request type, fills in
 * email, phone and a description, and submits a ticket. On construction, cariKategori fetches the
 * categories and the user's contact details from the server. It stores each category's server
 * fields in parallel arrays, using the same index as the picker entry. BtnSubmit_Clicked validates
 * the form, asks the server for a ticket number, and posts the complaint. On success it stores a
 * copy in the local database. The constructor's status argument (state) decides which entries are
 * preselected and where the page navigates after a successful submit.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using LorveBex.Models;
using LorveBex.Controls;
using LorveBex.Utils;
using LorveBex.Utils.Tables;

namespace LorveBex.Views
{
	public partial class FormCS : ContentPage
	{
		/// <summary>
		/// key and kunci both start at 1 because picker slot 0 holds the "Pilih : " placeholder.
		/// They advance together, so picker index n and array index n describe the same category.
		/// </summary>
		public int subkunci;
		public int key = 1;
		public int kunci = 1;
		/// <summary>
		/// The parallel arrays are indexed by cboKategori.SelectedIndex, so the category list must
		/// stay below 50 entries to fit cms_id, site and listname.
		/// </summary>
		public string[] nama_kategori = new string[100];
		public string[] cms_id = new string[50];
		public string[] site = new string[50];
		public string[] listname = new string[50];
		/// <summary>
		/// A value of 1 preselects the first request type and the category whose cmsId is "20". It
		/// also sends the user to the EPolis carousel after a successful submit; any other value
		/// leaves both pickers on the placeholder.
		/// </summary>
		public int state;
		public string nama = "";
	
	    protected override void OnAppearing()
	    {
	        base.OnAppearing();
	        
	        // Fix untuk Android 15 - Force padding untuk status bar
	        if (Device.RuntimePlatform == "Android" && DeviceInfo.Version.Major >= 15)
	        {
	            // Falls back to 24 when no IStatusBarService implementation is registered.
	            var statusBarHeight = DependencyService.Get<LorveBex.Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
	            // Status-bar padding is only forced when the page has almost no top padding, so a
	            // larger padding that is already set is kept.
	            if (Padding.Top < 10) // Jika padding terlalu kecil
	            {
	                Padding = new Thickness(0, statusBarHeight, 0, 0);
	            }
	        }
	    }
	
		public FormCS(int status)
		{
			this.InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);
			lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
			layoutBack.IsVisible = true;
			var btnBackGesture = new TapGestureRecognizer();
			btnBackGesture.Tapped += (s, e) =>
			{
				// The form is shown modally, so the back tap closes the modal rather than popping
				// a navigation stack.
				Navigation.PopModalAsync();
			};
			btnBack.GestureRecognizers.Add(btnBackGesture);
			state = status;
			cboKategori.ItemSource.Add(0, "Pilih : ");
			// This call is not awaited, so the constructor returns before the categories arrive.
			// The request type options below are added while the request is still pending.
			cariKategori();
			cboRequestType.ItemSource.Add(0, "Pilih : ");
			cboRequestType.ItemSource.Add(1, "Keluhan");
			cboRequestType.ItemSource.Add(2, "Pertanyaan");
			cboRequestType.ItemSource.Add(3, "Saran");
			if (state == 1)
			{
				cboRequestType.SelectedIndex = 1;
			}
			else
			{
				cboRequestType.SelectedIndex = 0;
			}
			btnSubmit.Clicked += BtnSubmit_Clicked;
			btnSubmit.FontSize = App.RatioTextSize;
		}
		
		public async void cariKategori()
		{
			App.PageHome.ShowDialog("", "Harap tunggu sebentar");
			// Stays 0 (the placeholder) unless state is 1 and a category with cmsId "20" is found.
			// For example, if that category is the third one returned, index_pilihan becomes 3.
			int index_pilihan = 0;
			EAF.Utils.HttpRequest httpRequest = new EAF.Utils.HttpRequest();
			Task<object> task = httpRequest.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "CSNew", string.Format("Token={0}", new object[]
			{
				App.CurrentUser.TOKEN, ""
			}), typeof(CSBindingNew));
			var result = await task;
			if (result != null)
			{
				CSBindingNew csBinding = result as CSBindingNew;
				if (csBinding != null)
				{
					if (csBinding.Status == "1")
					{
						if (csBinding.ListKategori.Count > 0)
						{
							foreach (DataKategorinew kategori in csBinding.ListKategori)
							{
								// key and kunci hold the same value here, so the picker entry and
								// the array slots line up.
								cboKategori.ItemSource.Add(key, kategori.NamaKategori);
								if (state == 1)
								{
									if (kategori.cmsId == "20")
									{
										index_pilihan = kunci;
									}
								}
								else
								{
									index_pilihan = 0;
								}
								nama_kategori[kunci] = kategori.NamaKategori;
								cms_id[kunci] = kategori.cmsId;
								site[kunci] = kategori.Site;
								listname[kunci] = kategori.ListName;
								kunci++;
								key++;
							}
						}
						txtEmail.Text = csBinding.Email;
						// Only the first of several semicolon-separated numbers is shown; "A;B"
						// puts "A" in txtHP.
						string[] splitProduk = csBinding.Hp.Split(new char[] { ';' });
						txtHP.Text = splitProduk[0].Trim();
						nama = csBinding.Nama;
					}
					else if (csBinding.Status == "2")
					{
						App.Page = this;
						App.CurrentUser = null;
						IsServiceStop();
					}
				}
			}
			// This runs even when the request failed or returned nothing, so the picker then stays
			// on the placeholder.
			if (state == 1)
			{
				cboKategori.SelectedIndex = index_pilihan;
			}
			else
			{
				cboKategori.SelectedIndex = 0;
			}
			App.PageHome.HideDialog();
		}

		public void RefreshPage()
		{
			this.UploaderLampiran1.LoadImage();
			this.UploaderLampiran2.LoadImage();
		}
		
		private async void BtnSubmit_Clicked(object sender, EventArgs e)
		{
			App.PageHome.ShowDialog("", "Harap tunggu sebentar");
			string lampiran1 = "/";
			string lampiran1_url = "/";
			string lampiran2 = "/";
			string lampiran2_url = "/";
			int ret = 1;
			// The checks form one else-if chain, so only the first failing field is reported and
			// ret falls to 0.
			if (cboKategori.SelectedIndex == 0)
			{
				ret = 0;
				await DisplayAlert("Customer Care", "Silahkan pilih kategori", "Ok");
			}
			else if (cboKategori.SelectedText.Trim() == "")
			{
				ret = 0;
				await DisplayAlert("Customer Care", "Silahkan pilih kategori", "Ok");
			}
			else if (String.IsNullOrEmpty(cboKategori.SelectedText))
			{
				ret = 0;
				await DisplayAlert("Customer Care", "Silahkan pilih kategori", "Ok");
			}
			else if (cboRequestType.SelectedIndex == 0)
			{
				ret = 0;
				await DisplayAlert("Customer Care", "Silahkan pilih Request Type", "Ok");
			}
			else if (cboRequestType.SelectedText.Trim() == "")
			{
				ret = 0;
				await DisplayAlert("Customer Care", "Silahkan pilih Request Type", "Ok");
			}
			else if (String.IsNullOrEmpty(cboRequestType.SelectedText))
			{
				ret = 0;
				await DisplayAlert("Customer Care", "Silahkan pilih Request Type", "Ok");
			}
			else if (string.IsNullOrEmpty(txtEmail.Text))
			{
				ret = 0;
				await DisplayAlert("Customer Care", "Email tidak boleh kosong", "Ok");
			}
			else if (txtEmail.Text.Trim() == "")
			{
				ret = 0;
				await DisplayAlert("Customer Care", "Email tidak boleh kosong", "Ok");
			}
			else if (string.IsNullOrEmpty(txtHP.Text))
			{
				ret = 0;
				await DisplayAlert("Customer Care", "No HP tidak boleh kosong", "Ok");
			}
			else if (txtHP.Text.Trim() == "")
			{
				ret = 0;
				await DisplayAlert("Customer Care", "No HP tidak boleh kosong", "Ok");
			}
			else if (string.IsNullOrEmpty(txtDeskripsi.Text))
			{
				ret = 0;
				await DisplayAlert("Customer Care", "Deskripsi tidak boleh kosong", "Ok");
			}
			else if (txtDeskripsi.Text.Trim() == "")
			{
				ret = 0;
				await DisplayAlert("Customer Care", "Deskripsi tidak boleh kosong", "Ok");
			}
			if (ret == 1)
			{
				// Attachment values set elsewhere in the app are read from App. An empty or
				// missing value is sent as "/", matching the defaults above.
				lampiran1_url = App.CurrentLampiran1;
				lampiran2_url = App.CurrentLampiran2;
				if (lampiran1_url == null || lampiran1_url == "")
				{
					lampiran1_url = "/";
				}
				if (lampiran2_url == null || lampiran2_url == "")
				{
					lampiran2_url = "/";
				}
				EAF.Utils.HttpRequest httpRequest = new EAF.Utils.HttpRequest();
				// The ticket number is requested first, scoped to the current year. The complaint
				// is only sent when that request returns a string.
				Task<object> task = httpRequest.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "NoTiket", string.Format("thn={0}", new object[]
					{
						DateTime.Now.Year , ""
					}), typeof(string));
				var result = await task;
				var no_tiket = result as string;
				if (no_tiket != null)
				{
					// Only the first comma-separated policy number of the current user is sent as
					// NoPolis.
					string[] splitData = App.CurrentUser.NOPOLIS.Split(new char[] { ',' });
					EAF.Utils.HttpRequest httpRequest1 = new EAF.Utils.HttpRequest();
					// Kategori, CmsId and ListName come from the arrays filled by cariKategori at
					// the picker's selected index. Subject and SubKategori both carry the selected
					// category text.
					Task<object> task1 = httpRequest1.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "KomplainKeWellario", string.Format("No_Tiket={0}&Email={1}&Nama={2}&No_HP={3}&Message={4}&UserID={5}&Kategori={6}&Lampiran1={7}&Lampiran1_Url={8}&Lampiran2={9}&Lampiran2_Url={10}&SubKategori={11}&Subject={12}&NoPolis={13}&RequestType={14}&CmsId={15}&ListName={16}", new object[]
					{
						no_tiket, txtEmail.Text, nama, txtHP.Text ,Uri.EscapeDataString(txtDeskripsi.Text), App.CurrentUser.USERID, site[cboKategori.SelectedIndex], lampiran1, lampiran1_url, lampiran2, lampiran2_url, cboKategori.SelectedText, cboKategori.SelectedText, splitData[0].Trim(), cboRequestType.SelectedText, cms_id[cboKategori.SelectedIndex], listname[cboKategori.SelectedIndex], ""
					}), typeof(string));
					var result1 = await task1;
					var result_string = result1 as string;
					if (result_string != null)
					{
						// Only the exact reply "sukses" counts as success; any other reply is
						// shown to the user as the reason.
						if (result_string == "sukses")
						{
							// The local copy stores display-ready strings with their labels
							// already prefixed, for example "No Tiket : " followed by the ticket
							// number.
							TableKomplain komplain = new TableKomplain
							{
								TANGGAL = "Tanggal : " + DateTime.Now.ToString("dd/MM/yyyy"),
								USER_ID = App.CurrentUser.USERID,
								NO_TIKET = "No Tiket : " + no_tiket,
								EMAIL = txtEmail.Text,
								NAMA = nama,
								NO_HP = txtHP.Text,
								KATEGORI = "Site : " + site[cboKategori.SelectedIndex],
								SUB_KATEGORI = "Kategori : " + cboKategori.SelectedText,
								DESKRIPSI = "Deskripsi : " + txtDeskripsi.Text,
								JAWABAN = "Solusi : ",
								LAMPIRAN1 = lampiran1,
								LAMPIRAN1_URL = lampiran1_url,
								LAMPIRAN2 = lampiran2,
								LAMPIRAN2_URL = lampiran2_url,
								STATUS = "Status Tiket : Open",
								ID_CMS = "",
								SUBJECT = "Subject : " + cboKategori.SelectedText,
								REQUEST_TYPE = "Request Type : " + cboRequestType.SelectedText
							};
							Database database = new Database();
							database.Connection.Insert(komplain);
							// The attachments are cleared only after a successful submit, so a
							// failed attempt keeps them for a retry.
							App.CurrentLampiran1 = "";
							App.CurrentLampiran2 = "";
							await DisplayAlert("Customer Care", "Terimakasih, " + cboRequestType.SelectedText + " anda sedang di proses. Nomor tiket anda adalah " + no_tiket, "Ok");
							if (state == 1)
							{
								NavigationPage navigationPage = new NavigationPage(new FormCarouselEPolis());
								navigationPage.Title = "EPolis";
								navigationPage.BarTextColor = Color.White;
								await App.PageHome.Navigation.PushModalAsync(navigationPage);
							}
							else
							{
								// When state is not 1, App.Page must be the FormAwalCS that opened
								// this modal, so its list can be refreshed before closing.
								FormAwalCS formAwalCS = (FormAwalCS)(object)App.Page;
								formAwalCS.RefreshListView();
								await Navigation.PopModalAsync();
							}
						}
						else
						{
							await DisplayAlert("Customer Care", cboRequestType.SelectedText + " anda belum diproses, " + result_string, "Ok");
						}
					}
					else
					{
						await DisplayAlert("Customer Care", cboRequestType.SelectedText + " anda belum diproses, koneksi terputus, silahkan ulangi kembali beberapa saat lagi.", "Ok");
					}
				}
				else
				{
					await DisplayAlert("Customer Care", "" + cboRequestType.SelectedText + " anda belum terproses, ada kesalahan teknis, silahkan ulangi kembali beberapa saat lagi.", "Ok");
				}
			}
			// Reached on every path, including validation failures, so the wait dialog is always
			// hidden.
			App.PageHome.HideDialog();
		}
		
		public void IsServiceStop()
		{
			// While the service is running, only the logout message is shown and no local data is
			// cleared.
			if (App.SERVICE_IS_RUNNING)
			{
				DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
				return;
			}
			else
			{
				DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
			}
			// Wipes the locally cached user data. It also overwrites user.json with an empty
			// token, so the next start has no saved session.
			App.CARDatabase.Connection.DeleteAll<Users>();
			App.CARDatabase.Connection.DeleteAll<TableDaftar>();
			App.CARDatabase.Connection.DeleteAll<TableJaringan>();
			App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
			App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
			ServiceWellario.SaveFile(new Users
			{
				TOKEN = ""
			}, "user.json");
			App.TABLE_STATERKIT = new List<TableStaterKit>();
			App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
			LogIn login = new LogIn();
			Device.BeginInvokeOnMainThread(() =>
			{
				// Putting the login page under the current root and then popping to root leaves
				// the login page as the only page on the stack.
				Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
				Navigation.PopToRootAsync();
			});
		}
	}
}
