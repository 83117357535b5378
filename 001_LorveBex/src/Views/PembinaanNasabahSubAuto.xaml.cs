/*
 * Shows one level of coaching material for a parent id as a list and lets each row open either its
 * files or a further level of the same list. The constructor starts InitData without awaiting it.
 * InitData fetches the rows, fills DataSource and binds it to the ListView with
 * PembinaanNasabahSubViewCell as the row template, or hides the list when no rows come back. A
 * "Token Not Valid." reply with no rows clears the session through IsServiceStop. Each row's View
 * button pushes PembinaanNasabahFileAuto or another PembinaanNasabahSubAuto modally on
 * App.PageHome, so levels nest as deep as the data goes.
 */
using LorveBex.Models;
using LorveBex.Utils;
using Tables = LorveBex.Utils.Tables;
using System;
using EAF.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PembinaanNasabahSubAuto : ContentPage
    {
        /// <summary>
        /// Rows currently bound to the list. The constructor creates it empty, InitData fills it
        /// once, and Refresh replaces it.
        /// </summary>
        List<DataPembinaanAuto> DataSource;

        /// <summary>
        /// Uses the same status bar rule as the file page: on Android 15 or later it applies the
        /// service height, or 24 by default, but only while Padding.Top is below 10.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == "Android" && DeviceInfo.Version.Major >= 15)
            {
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
        }

        public PembinaanNasabahSubAuto(int parentid)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = (App.PixelRatioTextSize * 20);

            layoutBack.IsVisible = true;

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };

            btnBack.GestureRecognizers.Add(tapGestureRecognizer);
            // DataSource must exist before getdata runs, because InitData reads its Count to
            // decide whether to take the server rows.
            DataSource = new List<DataPembinaanAuto>();
            getdata(parentid);
        }
        public async Task getdata(int parentid)
        {
            await InitData(parentid);
        }

        public async Task InitData(int parentid)
        {
            bool ListData = false;
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            var httpRequest = new HttpRequest();
            // Calls the PEMBINAANSUB endpoint with the same token, jenis and idparent parameters
            // as the file page. A failed or mismatched result leaves obj null, which ends in the
            // hidden-list branch.
            var obj = await httpRequest.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "PEMBINAANSUB", string.Format("Token={0}&jenis={1}&idparent={2}", App.CurrentUser.TOKEN, "NASABAH",parentid), typeof(ModelPembinaan)) as ModelPembinaan;

            if (obj != null)
            {
                // Only a non-empty DATA list counts as success. An empty list is checked below for
                // its STATUS and MESSAGE.
                if (obj.DATA.Count > 0)
                {
                    ListData = true;
                }
                else
                {
                    // Status 2 with any message other than "Token Not Valid." is shown and ends
                    // the load after closing the wait dialog.
                    if (obj.STATUS == 2 && obj.MESSAGE != "Token Not Valid.")
                    {
                        App.PageHome.HideDialog();
                        await App.PageHome.DisplayAlert ("3iWellario", obj.MESSAGE, "Ok");
                        return;
                    }
                    if (obj.MESSAGE == "Token Not Valid.")
                    {
                        // An empty list with "Token Not Valid." is treated as the session being
                        // used on another device, so the current user is cleared.
                        App.Page = this;
                        App.CurrentUser = null;
                        IsServiceStop();
                    }
                }
            }

            // ListData stays false for a null result, for an empty list with the token message,
            // and for an empty list with any status other than 2.
            if (ListData)
            {
                // Server rows are taken only while DataSource is still empty, so rows set earlier
                // through Refresh are kept if InitData runs again.
                if (DataSource.Count == 0)
                {
                    DataSource = obj.DATA;
                }
                listPembinaanNasabah.ItemsSource = DataSource;
                listPembinaanNasabah.SeparatorVisibility = SeparatorVisibility.Default;
                listPembinaanNasabah.SeparatorColor = Color.Silver;
                listPembinaanNasabah.IsPullToRefreshEnabled = false;
                listPembinaanNasabah.HasUnevenRows = true;
                // Each row is built by PembinaanNasabahSubViewCell, which reads a
                // DataPembinaanAuto from its BindingContext. Pull-to-refresh is off here, so
                // EndRefresh only resets the refreshing state.
                listPembinaanNasabah.ItemTemplate = new DataTemplate(typeof(PembinaanNasabahSubViewCell));
                listPembinaanNasabah.EndRefresh();
            }
            else
            {
                listPembinaanNasabah.IsVisible = false;
            }

            // The wait dialog is closed here on every path except the status-2 alert, which closes
            // it itself before returning.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Handles a session taken over by another device. While App.SERVICE_IS_RUNNING is set, it
        /// only asks the user to log out. Otherwise it deletes the local user, list and starter kit
        /// tables, writes a Users record with an empty TOKEN to user.json, resets the two in-memory
        /// starter kit lists and makes a new LogIn page the root. The alerts are not awaited, so
        /// the cleanup runs while they are on screen.
        /// </summary>
        public void IsServiceStop()
        {
            if (App.SERVICE_IS_RUNNING)
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
            }
            else
            {
                DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");

                App.CARDatabase.Connection.DeleteAll<Tables.Users>();
                App.CARDatabase.Connection.DeleteAll<Tables.TableDaftar>();
                App.CARDatabase.Connection.DeleteAll<Tables.TableJaringan>();
                App.CARDatabase.Connection.DeleteAll<Tables.TableStaterKit>();
                App.CARDatabase.Connection.DeleteAll<Tables.TableTransaksiStaterKit>();
                ServiceWellario.SaveFile(new Tables.Users { TOKEN = "" }, "user.json");
                App.TABLE_STATERKIT = new List<Tables.TableStaterKit>();
                App.TABLE_TRANSAKSI_STATERKIT = new List<Tables.TableTransaksiStaterKit>();

                LogIn login = new LogIn();

                // Inserting LogIn before the current first page and then popping to root leaves
                // LogIn as the first page of this navigation stack. The work is posted to the main
                // thread because it changes the UI.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                    Navigation.PopToRootAsync();
                });
            }
        }

        /// <summary>
        /// Setting ItemsSource to null first makes the ListView rebind even when Data is the same
        /// list instance, since setting a bindable property to an equal value raises no change.
        /// DataSource then follows the new data.
        /// </summary>
        public void Refresh(List<DataPembinaanAuto> Data)
        {
            listPembinaanNasabah.ItemsSource = null;
            listPembinaanNasabah.ItemsSource = Data;
            DataSource = Data;
        }
    }

    /// <summary>
    /// Row for one DataPembinaanAuto: an attachment icon, a title and description, and View and
    /// Video buttons.
    /// </summary>
    public class PembinaanNasabahSubViewCell : ViewCell
    {
        Label lblTitle, lblDesc;
        Button btnView, btnYoutube;
        Image img;

        /// <summary>
        /// Fills the row from BindingContext each time the row appears; BindingContext must be a
        /// DataPembinaanAuto here. The Video button shows only when VIDEO is not null.
        /// </summary>
        protected override void OnAppearing()
        {
            DataPembinaanAuto data = (DataPembinaanAuto)BindingContext;
            lblTitle.Text = data.TITLE;
            lblDesc.Text = data.DESC;
            if(data.VIDEO != null)
            {
                btnYoutube.IsVisible = true;
            }
            else
            {
                btnYoutube.IsVisible = false;
            }
            img.Source = "attachment.png";

            base.OnAppearing();
        }

        /// <summary>
        /// Controls are created once per cell and then reused. Font sizes follow App.RatioTextSize,
        /// and the two buttons share one look.
        /// </summary>
        public PembinaanNasabahSubViewCell()
        {
            img = new Image() { WidthRequest = 32, HeightRequest = 32 };
            lblTitle = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblDesc = new Label() { TextColor = Color.Gray, FontSize = App.RatioTextSize };
            btnView = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "View",
                FontSize = App.RatioTextSize,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                TextColor = Color.White
            };

            btnView.Clicked += BtnView_Clicked;

            btnYoutube = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Video",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = App.RatioTextSize,
                TextColor = Color.White
            };

            btnYoutube.Clicked += BtnYoutube_Clicked;

            // Three columns from left to right: the icon, a text column that expands to fill the
            // width, and the button column pinned to the end.
            StackLayout layoutUtama = new StackLayout() { Padding = new Thickness(10), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            layoutUtama.Children.Add(new StackLayout()
            {
                Children = { img }
            });
     
            layoutUtama.Children.Add(new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10, 0, 0, 0),
                Children = { lblTitle, lblDesc }
            });

            layoutUtama.Children.Add(new StackLayout()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Children = { btnView, btnYoutube }
            });

            View = layoutUtama;
        }

        /// <summary>
        /// Refreshes the labels, then picks the next page by ADASUB, whether or not FILE is set. A
        /// value of 0 opens PembinaanNasabahFileAuto for the row's IDPARENT, and any other value
        /// opens another PembinaanNasabahSubAuto level. The new page is wrapped in a NavigationPage
        /// titled with the row title and pushed modally on App.PageHome.
        /// </summary>
        async void BtnView_Clicked(object sender, EventArgs e)
        {
            DataPembinaanAuto data = this.BindingContext as DataPembinaanAuto;

            if (data != null)
            {
                lblTitle.Text = data.TITLE;
                lblDesc.Text = data.DESC;

                if(data.FILE != null)
                {
                if (data.ADASUB == 0)
                {
                    NavigationPage setpembinaan = new NavigationPage(new PembinaanNasabahFileAuto(data.IDPARENT));
                    setpembinaan.Title = "Pembinaan - " + data.TITLE;
                    setpembinaan.BarTextColor = Color.White;
                    await App.PageHome.Navigation.PushModalAsync(setpembinaan, true);
                }
                else
                {
                    NavigationPage setpembinaan = new NavigationPage(new PembinaanNasabahSubAuto(data.IDPARENT));
                    setpembinaan.Title = "Pembinaan - " + data.TITLE;
                    setpembinaan.BarTextColor = Color.White;
                    await App.PageHome.Navigation.PushModalAsync(setpembinaan, true);
                }
                }else if (data.ADASUB == 0)
                {
                    NavigationPage setpembinaan = new NavigationPage(new PembinaanNasabahFileAuto(data.IDPARENT));
                    setpembinaan.Title = "Pembinaan - " + data.TITLE;
                    setpembinaan.BarTextColor = Color.White;
                    await App.PageHome.Navigation.PushModalAsync(setpembinaan, true);
                }
                else
                {
                    NavigationPage setpembinaan = new NavigationPage(new PembinaanNasabahSubAuto(data.IDPARENT));
                    setpembinaan.Title = "Pembinaan - " + data.TITLE;
                    setpembinaan.BarTextColor = Color.White;
                    await App.PageHome.Navigation.PushModalAsync(setpembinaan, true);
                }
            }
        }

        /// <summary>
        /// Uses the same BindingContext check as the View button, so a cell with no
        /// DataPembinaanAuto bound does nothing.
        /// </summary>
        void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            DataPembinaanAuto data = this.BindingContext as DataPembinaanAuto;

            if (data != null)
            {
                lblTitle.Text = data.TITLE;
                lblDesc.Text = data.DESC;

                // VIDEO is opened only when it forms an absolute Uri; the button is hidden when
                // VIDEO is null.
                if (Uri.TryCreate(data.VIDEO, UriKind.Absolute, out Uri videoUri))
                    Device.OpenUri(videoUri);
            }
        }
    }
}
