/*
 * Shows the signed-in user's complaint tickets in a list view and lets them open a new one. Each
 * load clears the local TableKomplain table, fetches tickets from the REST service, and stores
 * each one with its display labels already prefixed. The list is then bound from that local table,
 * sorted by ticket number in descending order. The status picker chooses between the unfiltered
 * "Complain" call and the filtered "ComplainStatus" call, and the new-ticket buttons check a
 * ticket count from "JmlKomplain" before opening the form. PAGE and TOTAL_PAGING hold paging state
 * that the arrow taps and GetDataTotalKomplain keep in range.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using LorveBex.Utils.Tables;
using LorveBex.Utils;

namespace LorveBex.Views
{
    public partial class FormAwalCS : ContentPage
    {

        /// <summary>
        /// Reads the local complaint rows through App.CARDatabase, while the rest of this page
        /// opens a new Database for each operation.
        /// </summary>
        public static IEnumerable<TableKomplain> TABLE_KOMPLAIN
        {
            get
            {
                return from p in App.CARDatabase.Connection.Table<TableKomplain>()
                       select p;
            }
        }

        /// <summary>
        /// Holds the list most recently bound to listViewStaterKit.ItemsSource, so pull-to-refresh
        /// and the load methods replace it together with the binding.
        /// </summary>
        List<TableKomplain> DataSource;

        /// <summary>
        /// One-based page index, set to 1 in the constructor and kept between 1 and TOTAL_PAGING by
        /// the tap handlers.
        /// </summary>
        private int PAGE
        {
            get;
            set;
        }

        /// <summary>
        /// Number of 20-row pages computed by GetDataTotalKomplain; 0 means no count is known or
        /// there are no tickets, and both tap handlers then reset PAGE to 1.
        /// </summary>
        private int TOTAL_PAGING
        {
            get;
            set;
        }

        public FormAwalCS()
        {
            PAGE = 1;
            InitializeComponent();

			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The picker keys match the indices tested in CboStatus_ValueChanged: 0 loads every
            // ticket, and 1 to 3 pass these same words as the Status filter.
            cboStatus.ItemSource.Add(0, "Semua");
            cboStatus.ItemSource.Add(1, "Open");
            cboStatus.ItemSource.Add(2, "Completed");
            cboStatus.ItemSource.Add(3, "Closed");
            cboStatus.SelectedIndex = 0;
            // The handler is attached after SelectedIndex is set to 0, so this initial selection
            // does not trigger its own fetch through this handler.
            cboStatus.ValueChanged += CboStatus_ValueChanged;

            ToolbarItems.Add(new ToolbarItem() { Text = "Buka Tiket Baru", Order = ToolbarItemOrder.Primary });
            // Index 0 is the item added just above, which holds only while no toolbar item was
            // added before it.
            ToolbarItems[0].Clicked += BtnBukaTiketBaru_Clicked;


            // Font sizes are scaled by App.PixelRatioTextSize so text keeps the same relative size
            // across screen densities.
            btnBukaTiketBaru.FontSize = App.PixelRatioTextSize * 18;
            btnBukaTiketBaru.Clicked += BtnBukaTiketBaru_Clicked;


            lblNoDataKomplain.FontSize = App.PixelRatioTextSize * 24;
            lblNoDataKomplain.IsVisible = true;
            lblNoData.HeightRequest = 1000;

            lblPaging.FontSize = App.PixelRatioTextSize * 18;

            var tgrPrev = new TapGestureRecognizer();
            tgrPrev.Tapped += TapPrev_Tapped;
            imgPrev.GestureRecognizers.Add(tgrPrev);

            var tgrNext = new TapGestureRecognizer();
            tgrNext.Tapped += TapNext_Tapped;
            imgNext.GestureRecognizers.Add(tgrNext);

            layoutBack.IsVisible = true;
            // Pops a modal page, like OnBackButtonPressed, so both back paths need this page to
            // have been pushed modally.
            var tgrBack = new TapGestureRecognizer();
            tgrBack.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tgrBack);

            lblNoDataKomplain.FontSize = App.PixelRatioTextSize * 24;
            lblNoDataKomplain.IsVisible = true;
            CriteriaFilter.Padding = new Thickness(10);
            lblNoData.HeightRequest = 1000;

            // Registers this instance as the app's current page.
            App.Page = this;
        }

		/// <summary>
		/// Shows the wait dialog, awaits the fetch that matches the selected index, then hides it;
		/// any index outside 0 to 3 does no fetch and only flashes the dialog.
		/// </summary>
		private async void CboStatus_ValueChanged(object sender, EventArgs e)
		{
			App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data komplain.");
			if (cboStatus.SelectedIndex == 0)
			{
                await GetKomplainSesudah();
			}
			else if (cboStatus.SelectedIndex == 1)
			{
                await GetKomplainStatus("Open");
			}
			else if (cboStatus.SelectedIndex == 2)
			{
                await GetKomplainStatus("Completed");
			}
			else if (cboStatus.SelectedIndex == 3)
			{
                await GetKomplainStatus("Closed");
			}
			App.PageHome.HideDialog();
		}

        /// <summary>
        /// Moves forward one page unless already on the last one. For example, with TOTAL_PAGING =
        /// 3, PAGE goes 1 to 2 to 3 and then stays at 3.
        /// </summary>
        private void TapNext_Tapped(object sender, EventArgs e)
        {
            if (TOTAL_PAGING == 0)
            {
                PAGE = 1;
                return;
            }

            if (PAGE == TOTAL_PAGING)
            {
                return;
            }

            PAGE++;
        }

        /// <summary>
        /// Moves back one page while PAGE is above 1; the first decrement branch and the general
        /// one give the same result, so PAGE = 1 stays at 1.
        /// </summary>
        private void TapPrev_Tapped(object sender, EventArgs e)
        {
            if (TOTAL_PAGING == 0)
            {
                PAGE = 1;
                return;
            }

            if (PAGE == TOTAL_PAGING && PAGE > 1)
            {
                PAGE--;
                return;
            }

            if (PAGE > 1)
            {
                PAGE--;
                return;
            }
        }

        /// <summary>
        /// Turns the ticket count into a page count by rounding up to whole pages of 20. For
        /// example, 41 gives 41 / 20 = 2 with remainder 1, so there are 3 pages. A null result
        /// converts to 0, and text that is not a number makes Convert.ToInt32 throw.
        /// </summary>
        private async System.Threading.Tasks.Task GetDataTotalKomplain()
        {
            lblNoData.IsVisible = false;

            App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data.");

            EAF.Utils.HttpRequest request = new EAF.Utils.HttpRequest();
            var result = await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET,
                "JmlKomplain", string.Format("userid={0}", App.CurrentUser.USERID), typeof(string)) as string;

            int val = Convert.ToInt32(result);
            int val_page = val / 20;
            if (val % 20 != 0)
            {
                val_page++;
            }
            TOTAL_PAGING = val_page;
            // Clamps PAGE after the count shrinks, for example PAGE 4 with only 3 pages becomes 3;
            // with 0 pages PAGE is left unchanged.
            if (TOTAL_PAGING > 0)
            {
                if (PAGE > TOTAL_PAGING)
                {
                    PAGE = TOTAL_PAGING;
                }
            }
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so only the modal pop above
        /// runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopModalAsync();
            return true;
        }

		/// <summary>
		/// Runs each time the page becomes visible and always reloads the unfiltered list, whatever
		/// cboStatus shows.
		/// </summary>
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			App.PageHome.ShowDialog("", "Silahkan tunggu, aplikasi sedang mengambil data.");
			await this.GetKomplain();

			App.PageHome.HideDialog();

            if (Device.RuntimePlatform == "Android" && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                // Uses 24 as the status bar height when no IStatusBarService is registered; the
                // result becomes the top padding.
                int statusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                // Only replaces a top padding below 10, so a larger padding set elsewhere is kept
                // and later appearances do not change it.
                if (Padding.Top < 10)
                {
                    Padding = new Thickness(0, statusBarHeight, 0, 0);
                }
            }
		}

        /// <summary>
        /// Starts GetKomplain without awaiting it, so the caller continues before the list is
        /// filled.
        /// </summary>
        public void InitData()
        {
            GetKomplain();
        }

        /// <summary>
        /// Clears the local table first, so if the request returns nothing usable the list is
        /// rebuilt from an empty table and shows no tickets. Failures while deleting are swallowed
        /// and do not stop the fetch.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetKomplain()
        {

            try
            {
                Database database = new Database();

                foreach (var dbKomplain in (from p in database.Connection.Table<TableKomplain>() select p).ToList())
                {
                    database.Connection.Delete(dbKomplain);
                }
            }
            catch { }

            bool ret = true;

            EAF.Utils.HttpRequest request = new EAF.Utils.HttpRequest();

            // The `as` cast yields null when the response is not a ComplainBindingViewModel, and
            // that case skips straight to rebinding the list.
            var result = await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET,
                "Complain", string.Format("User_ID={0}", App.CurrentUser.USERID),
                typeof(Models.ComplainBindingViewModel)) as Models.ComplainBindingViewModel;

            if (result != null)
            {
                if (result.Status)
                {
                    if (result.Result != null)
                    {
                        // Clears the table again just before inserting, so rows written in the
                        // meantime are not duplicated by this load.
                        try
                        {
                            Database database = new Database();

                            foreach (var dbForm in (from p in database.Connection.Table<TableKomplain>() select p).ToList())
                            {
                                database.Connection.Delete(dbForm);
                            }
                        }
                        catch { }

                        foreach (var obj in result.Result)
                        {
                            // Stores display-ready text instead of raw values: labels are prefixed
                            // here, and the date is reduced to dd/MM/yyyy. Anything reading
                            // TableKomplain therefore sees strings such as "Status Tiket : Open",
                            // not bare values.
                            TableKomplain item = new TableKomplain
                            {
                                TANGGAL = "Tanggal : " + obj.Tanggal.ToString("dd/MM/yyyy"),
                                USER_ID = obj.User_ID,
                                NO_TIKET = "No Tiket : " + obj.No_Tiket,
                                EMAIL = obj.Email,
                                NAMA = obj.Nama,
                                NO_HP = obj.No_HP,
                                KATEGORI = "Site : " + obj.Kategori,
                                SUB_KATEGORI = "Kategori : " + obj.Sub_Kategori,
                                DESKRIPSI = "Deskripsi : " + obj.Deskripsi,
                                JAWABAN = "Solusi : " + obj.Jawaban,
                                LAMPIRAN1 = obj.Lampiran1,
                                LAMPIRAN1_URL = obj.Lampiran1_Url,
                                LAMPIRAN2 = obj.Lampiran2,
                                LAMPIRAN2_URL = obj.Lampiran2_Url,
                                STATUS = "Status Tiket : " + obj.Status,
                                ID_CMS = obj.id_cms,
                                SUBJECT = "Subject : " + obj.subject,
                                REQUEST_TYPE = "Request Type : " + obj.request_type,
                            };


                            // Each row is inserted through its own new Database instance.
                            Database database = new Database();
                            database.Connection.Insert(item);
                        }
                    }
                }
                else
                {
                    // An empty Message shows no alert, so a failed status with no text only shows
                    // the list rebuilt from the already-cleared table.
                    if (!result.Message.Equals(""))
                        await this.DisplayAlert("Customer Care", result.Message, "Ok");
                }
            }


            // Rebinds from the local table, not from result.Result, so the list follows whatever
            // the table holds after the steps above.
            DataSource = GetData();

            listViewStaterKit.SeparatorVisibility = SeparatorVisibility.None;
            listViewStaterKit.SeparatorColor = Color.Silver;
            listViewStaterKit.HasUnevenRows = true;
            listViewStaterKit.ItemTemplate = new DataTemplate(typeof(KomplainListViewCell));
            listViewStaterKit.ItemsSource = DataSource;
            listViewStaterKit.Refreshing += ListViewStaterKit_Refreshing;
            // Setting SelectedItem to null below raises ItemSelected again with a null item, and
            // the early return ends that second call. As a result, rows never stay highlighted.
            listViewStaterKit.ItemSelected += (s, e) =>
            {
                // don't do anything if we just de-selected the row.
                if (e.SelectedItem == null) return;
                this.listViewStaterKit.SelectedItem = null; // de-select the row
            };

            return ret;
        }

        /// <summary>
        /// Makes the same "Complain" call and follows the same clear, insert and rebind steps as
        /// GetKomplain; the "Semua" choice of the status picker uses this method.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetKomplainSesudah()
        {

            try
            {
                Database database = new Database();

                foreach (var dbKomplain in (from p in database.Connection.Table<TableKomplain>() select p).ToList())
                {
                    database.Connection.Delete(dbKomplain);
                }
            }
            catch { }

            bool ret = true;

            EAF.Utils.HttpRequest request = new EAF.Utils.HttpRequest();

            var result = await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET,
                "Complain", string.Format("User_ID={0}", App.CurrentUser.USERID),
                typeof(Models.ComplainBindingViewModel)) as Models.ComplainBindingViewModel;

            if (result != null)
            {
                if (result.Status)
                {
                    if (result.Result != null)
                    {
                        try
                        {
                            Database database = new Database();

                            foreach (var dbForm in (from p in database.Connection.Table<TableKomplain>() select p).ToList())
                            {
                                database.Connection.Delete(dbForm);
                            }
                        }
                        catch { }

                        foreach (var obj in result.Result)
                        {
                                TableKomplain item = new TableKomplain
                                {
                                    TANGGAL = "Tanggal : " + obj.Tanggal.ToString("dd/MM/yyyy"),
                                    USER_ID = obj.User_ID,
                                    NO_TIKET = "No Tiket : " + obj.No_Tiket,
                                    EMAIL = obj.Email,
                                    NAMA = obj.Nama,
                                    NO_HP = obj.No_HP,
                                    KATEGORI = "Site : " + obj.Kategori,
                                    SUB_KATEGORI = "Kategori : " + obj.Sub_Kategori,
                                    DESKRIPSI = "Deskripsi : " + obj.Deskripsi,
                                    JAWABAN = "Solusi : " + obj.Jawaban,
                                    LAMPIRAN1 = obj.Lampiran1,
                                    LAMPIRAN1_URL = obj.Lampiran1_Url,
                                    LAMPIRAN2 = obj.Lampiran2,
                                    LAMPIRAN2_URL = obj.Lampiran2_Url,
                                    STATUS = "Status Tiket : " + obj.Status,
                                    ID_CMS = obj.id_cms,
                                    SUBJECT = "Subject : " + obj.subject,
                                    REQUEST_TYPE = "Request Type : " + obj.request_type,
                                };


                                Database database = new Database();
                                database.Connection.Insert(item);
                        }
                    }
                }
                else
                {
                    if (!result.Message.Equals(""))
                        await this.DisplayAlert("Customer Care", result.Message, "Ok");
                }
            }


            DataSource = GetData();

            listViewStaterKit.SeparatorVisibility = SeparatorVisibility.None;
            listViewStaterKit.SeparatorColor = Color.Silver;
            listViewStaterKit.HasUnevenRows = true;
            listViewStaterKit.ItemTemplate = new DataTemplate(typeof(KomplainListViewCell));
            listViewStaterKit.ItemsSource = DataSource;
            listViewStaterKit.Refreshing += ListViewStaterKit_Refreshing;
            listViewStaterKit.ItemSelected += (s, e) =>
            {
                // don't do anything if we just de-selected the row.
                if (e.SelectedItem == null) return;
                this.listViewStaterKit.SelectedItem = null; // de-select the row
            };

            return ret;
        }

        /// <summary>
        /// Uses the "ComplainStatus" endpoint with Status placed directly into the query string, so
        /// the value should be a plain word such as the three the picker passes.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetKomplainStatus(string Status)
        {

            try
            {
                Database database = new Database();

                foreach (var dbKomplain in (from p in database.Connection.Table<TableKomplain>() select p).ToList())
                {
                    database.Connection.Delete(dbKomplain);
                }
            }
            catch { }

            bool ret = true;

            EAF.Utils.HttpRequest request = new EAF.Utils.HttpRequest();

            var result = await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET,
                "ComplainStatus", string.Format("User_ID={0}&Status={1}", App.CurrentUser.USERID, Status),
                typeof(Models.ComplainBindingViewModel)) as Models.ComplainBindingViewModel;

            if (result != null)
            {
                if (result.Status)
                {
                    if (result.Result != null)
                    {
                        try
                        {
                            Database database = new Database();

                            // As in GetKomplain, the table is cleared a second time only when the
                            // call succeeded with a non-null Result.
                            foreach (var dbForm in (from p in database.Connection.Table<TableKomplain>() select p).ToList())
                            {
                                database.Connection.Delete(dbForm);
                            }
                        }
                        catch { }

                        foreach (var obj in result.Result)
                        {
                            TableKomplain item = new TableKomplain
                            {
                                TANGGAL = "Tanggal : " + obj.Tanggal.ToString("dd/MM/yyyy"),
                                USER_ID = obj.User_ID,
                                NO_TIKET = "No Tiket : " + obj.No_Tiket,
                                EMAIL = obj.Email,
                                NAMA = obj.Nama,
                                NO_HP = obj.No_HP,
                                KATEGORI = "Site : " + obj.Kategori,
                                SUB_KATEGORI = "Kategori : " + obj.Sub_Kategori,
                                DESKRIPSI = "Deskripsi : " + obj.Deskripsi,
                                JAWABAN = "Solusi : " + obj.Jawaban,
                                LAMPIRAN1 = obj.Lampiran1,
                                LAMPIRAN1_URL = obj.Lampiran1_Url,
                                LAMPIRAN2 = obj.Lampiran2,
                                LAMPIRAN2_URL = obj.Lampiran2_Url,
                                STATUS = "Status Tiket : " + obj.Status,
                                ID_CMS = obj.id_cms,
                                SUBJECT = "Subject : " + obj.subject,
                                REQUEST_TYPE = "Request Type : " + obj.request_type,
                            };


                            Database database = new Database();
                            database.Connection.Insert(item);
                        }
                    }
                }
                else
                {
                    if (!result.Message.Equals(""))
                        await this.DisplayAlert("Customer Care", result.Message, "Ok");
                }
            }


            // Filtered rows go into the same TableKomplain table, so after this call the table
            // holds only tickets with the chosen status until the next load.
            DataSource = GetData();

            listViewStaterKit.SeparatorVisibility = SeparatorVisibility.None;
            listViewStaterKit.SeparatorColor = Color.Silver;
            listViewStaterKit.HasUnevenRows = true;
            listViewStaterKit.ItemTemplate = new DataTemplate(typeof(KomplainListViewCell));
            listViewStaterKit.ItemsSource = DataSource;
            listViewStaterKit.Refreshing += ListViewStaterKit_Refreshing;
            listViewStaterKit.ItemSelected += (s, e) =>
            {
                // don't do anything if we just de-selected the row.
                if (e.SelectedItem == null) return;
                this.listViewStaterKit.SelectedItem = null; // de-select the row
            };

            return ret;
        }

        /// <summary>
        /// Pull-to-refresh rereads only the local table without calling the service, then
        /// EndRefresh stops the refresh indicator.
        /// </summary>
        private void ListViewStaterKit_Refreshing(object sender, EventArgs e)
        {
            DataSource = GetData();
            listViewStaterKit.ItemsSource = DataSource;
            listViewStaterKit.EndRefresh();
        }

        /// <summary>
        /// Sorts on NO_TIKET, which carries the "No Tiket : " prefix for rows written by this page,
        /// so the order compares ticket numbers as text. For example, "No Tiket : 9" comes before
        /// "No Tiket : 10" in descending order.
        /// </summary>
        public List<TableKomplain> GetData()
        {
            Database database = new Database();

            var _DataSource = database.Connection.Table<TableKomplain>()
                .OrderByDescending(p => p.NO_TIKET).ToList();

            return _DataSource;

        }
        /// <summary>
        /// Lets other pages re-show the local table through the same path as pull-to-refresh.
        /// </summary>
        public void RefreshListView()
        {
            this.ListViewStaterKit_Refreshing(listViewStaterKit, new EventArgs());
        }

        /// <summary>
        /// Opens the new-ticket form only when the count returned by "JmlKomplain" is below 4. A
        /// null result converts to 0 and passes, while text that is not a number makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private async void BtnBukaTiketBaru_Clicked(object sender, EventArgs e)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            EAF.Utils.HttpRequest request = new EAF.Utils.HttpRequest();
            var result = await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET,
                "JmlKomplain", string.Format("userid={0}", App.CurrentUser.USERID), typeof(string)) as string;
            
            if (Convert.ToInt32(result) < 4) 
            {
                var formCS = new FormCS(0);                                                            
                // The form is wrapped in a NavigationPage so it has its own navigation bar while
                // shown modally.
                await Navigation.PushModalAsync(new NavigationPage(formCS));
            }
            else
            {
                await this.DisplayAlert("Customer Care", "Maaf, Anda tidak bisa membuat tiket baru karena sudah mempunyai 4 tiket dengan status open.", "Ok");
            }
            // Runs after the modal push has been awaited or the alert has been closed, so the wait
            // dialog covers both paths.
            App.PageHome.HideDialog();
        }
    }
}
