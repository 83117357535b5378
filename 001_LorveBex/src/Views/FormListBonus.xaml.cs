/*
 * Shows two statement rows ("Income Statement" and "Mutasi Statement") through ListDaftarBonus
 * cells, using DataListBonus as the row model. It follows the same lifecycle as the other list
 * pages. The constructor hides the navigation bar and binds DataSource, then starts getCek without
 * awaiting it. getCek checks the login session, and on a "0" reply clears the current user. Unless
 * App.SERVICE_IS_RUNNING is set, it also wipes local tables and user.json and makes LogIn the
 * root.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EAF.Utils;
using LorveBex;
using System.Net.Http;
using LorveBex.Utils;
using Tables = LorveBex.Utils.Tables;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;

using ImageTools.IO.Png;
using ImageTools.IO.Bmp;
using ImageTools.IO.Jpeg;
using ImageTools.IO.Gif;
using System.Net.Http.Headers;

namespace LorveBex.Views
{
    /// <summary>
    /// Row model; the constructor here fills TIPE, JUDUL and KETERANGAN for each row.
    /// </summary>
    public class DataListBonus
    {
        public TipeListBonus TIPE { get; set; }
        public string JUDUL { get; set; }
        public string KETERANGAN { get; set; }
        public Page PAGE { get; set; }
        public List<DataListBonus> DETAIL { get; set; }
    }

	public partial class FormListBonus : ContentPage
    {
        public List<DataListBonus> DataSource;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Android at major OS version 15 or above gets status-bar top padding, defaulting to
            // 24. It is applied only while the top padding is under 10.
            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                var service = DependencyService.Get<IStatusBarService>();
                int statusBarHeight = service?.GetStatusBarHeight() ?? 24;

                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        public FormListBonus ()
		{
			InitializeComponent();

			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            TapGestureRecognizer btnBack_tap = new TapGestureRecognizer();
            btnBack_tap.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(btnBack_tap);

            listBonus.HasUnevenRows = true;
            listBonus.SeparatorVisibility = SeparatorVisibility.Default;
            listBonus.SeparatorColor = Color.Silver;
            // ListDaftarBonus builds each row from its DataListBonus binding context.
            listBonus.ItemTemplate = new DataTemplate(typeof(ListDaftarBonus));
            listBonus.ItemSelected += ListBonus_ItemSelected;

            DataSource = new List<DataListBonus>();
            DataSource.Add(new DataListBonus() { JUDUL = "Income Statement", KETERANGAN = "Fasilitas untuk melihat Income Statement", TIPE = TipeListBonus.INCOME_STATEMENT });
            DataSource.Add(new DataListBonus() { JUDUL = "Mutasi Statement", KETERANGAN = "Fasilitas untuk melihat Mutasi Statement", TIPE = TipeListBonus.MUTASI_STATEMENT });

            listBonus.ItemsSource = DataSource;

            // Runs without awaiting, so session handling finishes after construction.
            getCek();
		}

        public async Task getCek()
        {
            var request = new EAF.Utils.HttpRequest();
            string personalCode = (await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string);

            // Only an exact "0" reply ends the session; null or any other value does nothing.
            if (personalCode == "0")
            {
                App.Page = this;

                App.CurrentUser = null;
                // While the service flag is set, only the alert shows and local data stays.
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                    return;
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                    // Clears the five local tables, then resets user.json and the in-memory
                    // starter-kit lists.
                    App.CARDatabase.Connection.DeleteAll<Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<Tables.TableTransaksiStaterKit>();

                    ServiceWellario.SaveFile(new Tables.Users() { TOKEN = "" }, "user.json");

                    App.TABLE_STATERKIT = new List<Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<Tables.TableTransaksiStaterKit>();

                    LogIn _PageLogIn = new LogIn();

                    // On the main thread, LogIn is inserted below the current root and the stack
                    // is popped down to it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.Navigation.InsertPageBefore(_PageLogIn, this.Navigation.NavigationStack[0]);
                        this.Navigation.PopToRootAsync();
                    });
                }
            }

            return;
        }

        public void Refresh()
        {
            // Clearing ItemsSource first forces the rows to rebuild from the same list.
            listBonus.ItemsSource = null;
            listBonus.ItemsSource = DataSource;
        }

        private void ListBonus_ItemSelected(Object sender, SelectedItemChangedEventArgs e)
        {
            // Clears the selection at once; the null that this raises is handled as a no-op.
            listBonus.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            // Hardware back pops the modal stack; returning true blocks the default back handling.
            Navigation.PopModalAsync();
            return true;
        }
    }
}
