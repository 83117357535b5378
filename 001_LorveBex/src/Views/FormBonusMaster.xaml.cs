/*
 * Shows a page with two fixed menu entries, each drawn as a ListBns cell. It hides the navigation
 * bar, and both the back tap area and the hardware back button push a new Home page modally. The
 * constructor also starts a server check of the current user's token. If the server answers "0",
 * the page clears the current user. Unless the service flag is set, it also wipes local tables and
 * the saved user file and makes LogIn the root page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LorveBex.Utils;
using EAF.Utils;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public partial class FormBonusMaster : ContentPage
    {
        /// <summary>
        /// The list bound to listBns; Refresh rebinds this same instance.
        /// </summary>
        public List<DataBns> DataSource;

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public FormBonusMaster()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var tgrBack = new TapGestureRecognizer();
            // Pushes a fresh Home modally instead of popping, so each tap adds another page.
            tgrBack.Tapped += (s, e) =>
            {
                Home page = new Home();
                Navigation.PushModalAsync(page);
            };
            btnBack.GestureRecognizers.Add(tgrBack);

            listBns.HasUnevenRows = true;
            listBns.SeparatorVisibility = SeparatorVisibility.Default;
            listBns.SeparatorColor = Color.Silver;
            // Each row is a new ListBns cell that reads its DataBns from the binding context.
            listBns.ItemTemplate = new DataTemplate(typeof(ListBns));
            listBns.ItemSelected += ListBns_ItemSelected;

            DataSource = new List<DataBns>();
            DataSource.Add(new DataBns { JUDUL = "Income Statement", KETERANGAN = "Fasilitas untuk melihat Income Statement", TIPE = TipeBns.BNS});
            DataSource.Add(new DataBns { JUDUL = "Bukti Potong Pajak (Pph 21)", KETERANGAN = "Fasilitas untuk mengunduh Bukti Potong Pajak (Pph 21)", TIPE = TipeBns.BK_POT });

            listBns.ItemsSource = DataSource;

            // Started without await, so the constructor returns before the login check finishes.
            getCek();
        }

        public async Task getCek()
        {
            HttpRequest request = new HttpRequest();
            //CENEK LOGIN DR USER YANG BERBEDA
            string cekLogin = await request.RequestJSONObject(HttpRequest.RESTServices.User,
                                                               HttpRequest.METHOD.GET,
                                                               "ceklogin",
                                                               string.Format("token={0}&userid={1}",
                                                                             App.CurrentUser.TOKEN,
                                                                             App.CurrentUser.USERID), typeof(string)) as string;
            if (cekLogin == "0")
            {
                // App.Page and CurrentUser are set before the alert, so the user is already
                // cleared while the message is on screen.
                App.Page = this;
                App.CurrentUser = null;
                if (App.SERVICE_IS_RUNNING)
                {
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
 
                    await this.DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                    // Deletes all rows from the local tables and overwrites user.json with an
                    // empty token. It then resets the in-memory starter-kit lists so no data from
                    // the old session remains.
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.Users>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.TableTransaksiStaterKit>();
                    ServiceWellario.SaveFile(new LorveBex.Utils.Tables.Users { TOKEN = ""}, "user.json");
                    App.TABLE_STATERKIT = new List<LorveBex.Utils.Tables.TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<LorveBex.Utils.Tables.TableTransaksiStaterKit>();
            
                    var page = new LogIn();
                    // Inserts LogIn before the current root and then pops to root, which leaves
                    // LogIn as the only page. This runs on the main thread because it changes the
                    // navigation stack.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.Navigation.InsertPageBefore(page, this.Navigation.NavigationStack[0]);
                        this.Navigation.PopToRootAsync();
                    });
                }
            }
        }

        public void Refresh()
        {
            // Setting null first makes the ListView rebuild its rows even though DataSource is the
            // same instance.
            listBns.ItemsSource = null;
            listBns.ItemsSource = DataSource;
        }

        void ListBns_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection removes the highlight, so the same row can be picked again.
            listBns.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            
            Home page = new Home();
            Navigation.PushModalAsync(page);


            // Returning true marks the back press as handled, so the platform's default pop does
            // not run.
            return true;
        }
    }
}
