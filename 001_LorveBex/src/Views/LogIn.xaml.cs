/*
 * Runs the login screen. On construction it starts a storage (Photos) permission check, lays out
 * the form, and wires taps that open the terms page and the forgot-password page as modals. The
 * login button does nothing but warn unless the agreement checkbox is ticked. Otherwise it sends
 * the user id and password as URL-escaped query values to the "Login" endpoint and builds a Users
 * record from the reply. It then replaces the locally stored user and agent rows, saves the user
 * to "user.json", initializes app data and makes Home the navigation root. NotificationScreen then
 * fetches a notice with the new token and shows it on the home page.
 */
using EAF.Utils;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using XLabs.Forms.Controls;

using Xamarin.Essentials;



using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
	public partial class LogIn : ContentPage
	{
		int i = 0;
		/// <summary>
		/// Both fields are reset and rebuilt on each login. The first joins policy numbers with ",
		/// " for NOPOLIS, and the second joins them with "," for NOPOLIS_FORTOPUP.
		/// </summary>
		public string no_polis_gabungan;
		public string no_polis_gabungan_for_top_up;



		/// <summary>
		/// CheckPermission is started without being awaited, so the constructor carries on building
		/// the page while the permission prompt and its alerts run.
		/// </summary>
		public LogIn()
		{
			CheckPermission();

			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);

			ProgressIndicator.IsVisible = false;
			Header.Padding = new Thickness(10, 10, 10, 10);
			Footer.Padding = new Thickness(0, 40, 0, 0);
			btnLogin.Clicked += BtnLogin_Clicked;
			((StackLayout)txtUserName.Parent).Padding = new Thickness(0, 30, 0, 10);
			((StackLayout)txtPassword.Parent).Padding = new Thickness(0, 10, 0, 30);
			txtUserName.FontSize = App.RatioTextSize;
			txtPassword.FontSize = App.RatioTextSize;
			// Both fields get a numeric keyboard, so the user id and the password are typed as
			// digits.
			txtUserName.Keyboard = Keyboard.Numeric;
			txtPassword.Keyboard = Keyboard.Numeric;
			btnLogin.FontSize = App.RatioTextSize;
			lblForgotPassword.FontSize = App.RatioTextSize;

			var tap = new TapGestureRecognizer();
			tap.Tapped += Tap_Tapped;
			lblForgotPassword.GestureRecognizers.Add(tap);

			lblWellarioLogin.FontSize = App.RatioTextSize;

			var tapKetentuan = new TapGestureRecognizer();
			tapKetentuan.Tapped += TapKetentuan_Tapped;
			lblWellarioLogin.GestureRecognizers.Add(tapKetentuan);
		}

		/// <summary>
		/// On Android major version 13 or above, the top padding becomes the status bar height so
		/// content does not sit under it. The height is 24 when no IStatusBarService is registered.
		/// The Padding.Top &lt; 10 check applies this once, and later appearances leave it alone.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			//Xamarin iOS not support this kind of tricky
			if (Device.RuntimePlatform == Device.Android)
			{
				var version = Xamarin.Essentials.DeviceInfo.Version;
				if (version.Major >= 13)
				{
					int statusHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;

					if (Padding.Top < 10)
					{
						Padding = new Thickness(0, statusHeight, 0, 0);
					}
				}
			}
		}

		private async void TapKetentuan_Tapped(object sender, EventArgs e)
		{
			// Wrapping the page in a NavigationPage gives the modal its own title bar, with this
			// title and white bar text.
			NavigationPage formksword = new NavigationPage(new FormKetentuan());
			formksword.Title = "Syarat dan Ketentuan";
			formksword.BarTextColor = Color.White;
			await Navigation.PushModalAsync(formksword, true);
		}


		private async void Tap_Tapped(object sender, EventArgs e)
		{
			NavigationPage formksword = new NavigationPage(new FormForgotPassword());
			formksword.Title = "Lupa Password";
			formksword.BarTextColor = Color.White;
			await Navigation.PushModalAsync(formksword, true);
		}

		/// <summary>
		/// If Photos is not granted, this may show a rationale, then requests the permission and
		/// takes the returned status when the result has one. The denial alert appears only when
		/// the final status is neither Granted nor Unknown. Any exception is shown as an alert
		/// rather than thrown to the caller.
		/// </summary>
		async Task CheckPermission()
		{
			try
			{
				var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);

				if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
				{
					if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Photos))
					{
						await DisplayAlert("Need permission to access storage", "Gunna need that location", "OK");
					}


					var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Photos });
					if (results.ContainsKey(Permission.Photos))
						status = results[Permission.Photos];
				}

				if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted && status != Plugin.Permissions.Abstractions.PermissionStatus.Unknown)
				{
					await DisplayAlert("Storage Denied", "Can not continue, try again." + status.ToString(), "OK");
				}
			}
			catch (Exception ex)
			{
				await DisplayAlert("Storage Denied", ex.Message, "OK");
			}
		}

		/// <summary>
		/// A null value becomes an empty string before escaping. Reserved characters are
		/// percent-encoded, so "a&amp;b" becomes "a%26b" and cannot split the query string.
		/// </summary>
		private static string EncodeQueryValue(string value)
		{
			return Uri.EscapeDataString(value ?? "");
		}

		/// <summary>
		/// This is async void, so callers cannot await it. It reads App.CurrentUser.TOKEN, so it
		/// must run after CurrentUser is set. The alert appears on App.PageHome only when STATUS is
		/// exactly the string "True".
		/// </summary>
		public async static void NotificationScreen()
		{

			var result = new HttpRequest();
			PopUpNotif loss_ratio = (await result.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "notifaaji", $"Token={EncodeQueryValue(App.CurrentUser.TOKEN)}", typeof(PopUpNotif))) as PopUpNotif;
			if (loss_ratio != null && loss_ratio.STATUS == "True")
			{
				await App.PageHome.DisplayAlert("3i Wellario", loss_ratio.NOTIF.ToString(), "Tutup");
			}
		}

		private async void BtnLogin_Clicked(object sender, EventArgs e)
		{
			if (chkWellarioLogin.Checked)
			{
				no_polis_gabungan = "";
				no_polis_gabungan_for_top_up = "";
				// The local FAQ table is cleared before the request, whatever its outcome.
				App.CARDatabase.Connection.DeleteAll<TableFaq>();

				ProgressIndicator.IsVisible = true;
				btnLogin.IsVisible = false;
				var result = new HttpRequest();
				BindingLoginViewModel loss_ratio = (await result.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "Login", string.Format("UserId={0}&Password={1}",
					EncodeQueryValue(txtUserName.Text),
					EncodeQueryValue(txtPassword.Text)), typeof(BindingLoginViewModel))) as BindingLoginViewModel;

				if (loss_ratio != null)
				{
					if (loss_ratio.Status)
					{
						// Status true with an empty Token is still treated as wrong credentials.
						if (loss_ratio.Result.Token != "")
						{

							if (loss_ratio.Result.NoPolis != null && loss_ratio.Result.NoPolis.Count > 0)
							{
								// For policies ["A","B"] the loop yields "A, B" for display and
								// "A,B" for top-up. With no policies, both stay empty.
								foreach (string NoPolis in loss_ratio.Result.NoPolis)
								{
									if (no_polis_gabungan == "")
									{
										no_polis_gabungan += NoPolis;
									}
									else
									{
										no_polis_gabungan += ", " + NoPolis;
									}


									if (no_polis_gabungan_for_top_up == "")
									{
										no_polis_gabungan_for_top_up += NoPolis;
									}
									else
									{
										no_polis_gabungan_for_top_up += "," + NoPolis;
									}
								}
							}


							string expiredLisensi;

							// The sentinel string "01/01/0001" is stored as an empty expiry
							// instead.
							if (loss_ratio.Result.ExpiredLisensi == "01/01/0001")
							{
								expiredLisensi = "";
							}
							else
							{
								expiredLisensi = loss_ratio.Result.ExpiredLisensi;
							}


							Users CurrentUsers = new Users()
							{
								USERID = txtUserName.Text,
								NAMA_AGEN = loss_ratio.Result.NamaAgen,
								TOKEN = loss_ratio.Result.Token,
								TGL_JOIN = loss_ratio.Result.TglJoin,
								AKSES_USER = loss_ratio.Result.AksesUser,
								KODE_AGEN = loss_ratio.Result.KodeAgen,
								KODE_REFENENSI = loss_ratio.Result.KodeReferensi,
								NAMA_REFERENSI = loss_ratio.Result.NamaReferensi,
								KODE_AGEN_AAJI = loss_ratio.Result.KodeAgenAAJI,
								NAMA_AGEN_AAJI = loss_ratio.Result.NamaAgenAAJI,
								KODE_LISENSI_AAJI = loss_ratio.Result.KodeLisensiAAJI,
								VERSION = Home.VERSION,
								NOPOLIS = no_polis_gabungan,
								STATUSAAJI = loss_ratio.Result.StatusAAJI,
								EXPIREDLISENSI = expiredLisensi,
								EXPIREDLISENSISYARIAH = loss_ratio.Result.EXPIREDLISENSISYARIAH,
								NOLISENSISYARIAH = loss_ratio.Result.NOLISENSISYARIAH,
								NOPOLIS_FORTOPUP = no_polis_gabungan_for_top_up
							};



							// When AKSES_USER is 0, the user becomes their own referral, so the
							// referral code and name are copied from the user's own id and name.
							if (CurrentUsers.AKSES_USER == 0)
							{
								CurrentUsers.KODE_REFENENSI = CurrentUsers.USERID;
								CurrentUsers.NAMA_REFERENSI = CurrentUsers.NAMA_AGEN;
							}


							// Clearing both tables before the insert leaves exactly one Users row
							// stored locally.
							App.CARDatabase.Connection.DeleteAll<TableAgent>();
							App.CARDatabase.Connection.DeleteAll<Users>();
							App.CARDatabase.Connection.Insert(CurrentUsers);


							// CurrentUser must be assigned first, because SaveFile, InitializeData
							// and NotificationScreen read it.
							App.CurrentUser = CurrentUsers;
							ServiceWellario.SaveFile(App.CurrentUser, "user.json");
							await App.InitializeData();
							App.TOTAL_STATERKIT = 0;
							App.FORCE_SYNC_STATERKIT_NOW = true;
							NotificationScreen();
							App.CurrentStatusAAJI = "0";
							// Home goes in below the current root, then PopToRootAsync removes
							// every page above it. Home becomes the root, and the login page is
							// gone from the stack.
							Navigation.InsertPageBefore(new Home(), Navigation.NavigationStack[0]);
							await Navigation.PopToRootAsync();
						}
						else // login gagal
						{
							await DisplayAlert("Log In", "User Id atau Password salah.", "OK");
						}
					}
					else
					{
						// The message "error 1" separates a server-side problem from rejected
						// credentials.
						if (loss_ratio.Message == "error 1")
						{
							await DisplayAlert("Log In", "Wellario sedang masalah teknis, silahkan coba kembali nanti.", "OK");
						}
						else
						{
							await DisplayAlert("Log In", "User Id atau Password salah.", "OK");
						}
					}
				}
				else
				{
					// A null result means the request failed or its reply could not be read as
					// BindingLoginViewModel.
					await DisplayAlert("Log In", "Tidak dapat terhubung dengan Server.", "OK");
				}
				// This is reached on every path of the ticked branch, so the button always comes
				// back after the request.
				ProgressIndicator.IsVisible = false;
				btnLogin.IsVisible = true;
			}
			else
			{
				await DisplayAlert("Log In", "Anda belum setuju dengan syarat dan ketentuan yang berlaku", "OK");
			}
		}
	}
}
