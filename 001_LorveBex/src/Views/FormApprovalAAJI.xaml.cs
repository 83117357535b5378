/*
 * Shows the pending approval entries for the current user's token, grouped by pending date, and
 * lets the user tick entries and submit them for approval. RequestData pulls one page of up to 50
 * entries from the User service and replaces the rows in the local TablePendingApprove table.
 * InitData then rebuilds the grouped list from that table through GetData and binds it to the
 * list. Ticking a row sets ViewPendingApprove.STATUS_APPROVE, whose setter reaches the page
 * through App.Page so that RefreshPage can show or hide the Approve toolbar item. Submitting posts
 * the ticked IDs and reloads the list, and IsRequest stops loads and submits from overlapping.
 */
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils.Tables;
using EAF.Utils;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormApprovalAAJI : ContentPage
    {
        #region Properties

        /// <summary>
        /// Stays true until RequestData has run InitData once. OnAppearing reads it so the list is
        /// not built twice on the first showing.
        /// </summary>
        public bool IsFirstLoading = true;
        /// <summary>
        /// Busy flag shared by RequestData and the submit handler. While it is set, both return at
        /// once and do nothing.
        /// </summary>
        public bool IsRequest;
        /// <summary>
        /// One-based page number. The request sends Paging - 1, so the first page goes out as
        /// Page=0.
        /// </summary>
        private int Paging = 1;
        /// <summary>
        /// Groups currently bound to the list. The submit handler reads them, and they are handed
        /// to the form opened from a cell. The field is null until InitData first runs.
        /// </summary>
        public List<StaterKitApproveGroup> DataSource;

        #endregion

        #region Overrides

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Only the first load fills the list inside RequestData.
            bool wasFirstLoading = IsFirstLoading;

            await RequestData();

            if (!wasFirstLoading)
                await InitData();
        }

        #endregion

        #region Constructors

        public FormApprovalAAJI()
        {
            this.InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, true);

            // Cells and ViewPendingApprove reach this page only by casting App.Page, so it must be
            // set before any row is ticked or viewed.
            App.Page = this;

            this.listApproval.Refreshing += this.ListApproval_Refreshing;
            this.listApproval.ItemSelected += this.ListApproval_ItemSelected;
            this.lblNoDataStaterKit.FontSize = App.PixelRatioTextSize * 24;

            this.btnRefresh.FontSize = App.PixelRatioTextSize * 18;
            this.btnRefresh.Clicked += BtnRefresh_Clicked; ;
        }

        #endregion

        /// <summary>
        /// Reloads from the server and then rebuilds the list from the local table. InitData must
        /// run after RequestData so that it reads the rows just stored.
        /// </summary>
        public async void BtnRefresh_Clicked(object sender, EventArgs e)
        {
            await this.RequestData();

            await this.InitData();
        }

        #region Methods

        /// <summary>
        /// Submit handler for the Approve toolbar item, which returns at once while a load or
        /// submit is running. It gathers the ID_STATERKIT of every ticked entry across all groups
        /// and posts them as a JSON array with the token. It then reports the outcome and reloads
        /// the list.
        /// </summary>
        private async void FormApprovalAAJI_Clicked(object sender, EventArgs e)
        {
            if (this.IsRequest)
                return;

            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            this.IsRequest = true;

            List<string> SObjectSPAJ = new List<string>();

            string teststs = "";

            // RefreshPage only adds the toolbar item when DataSource holds a ticked entry, so
            // DataSource is set by the time this runs.
            foreach (StaterKitApproveGroup GroupNya in this.DataSource)
            {
                foreach (var p in GroupNya)
                {
                    if (p.STATUS_APPROVE)
                    {
                        SObjectSPAJ.Add(p.ID_STATERKIT);

                        if (teststs != "") { teststs += "\n"; }
                        teststs += p.ID_STATERKIT;
                    }
                }
            }

            // For example, two ticked IDs A1 and B2 become the string ["A1","B2"], sent as the
            // Data form field.
            string str_json = JsonConvert.SerializeObject(SObjectSPAJ);

            FormUrlEncodedContent Postation = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                new KeyValuePair<string, string>("Data", str_json)
            });

            BindingViewModel tes = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, "SubmitApproval", Postation, typeof(BindingViewModel)) as BindingViewModel;

            // A null result, from a failed request or an unreadable reply, is reported the same
            // way as Status false.
            if (tes != null && tes.Status)
            {
                await DisplayAlert("Approval SPAJ", "Approve SPAJ berhasil.", "Ok");

            }
            else
            {
                await DisplayAlert("Approval SPAJ", "Approve SPAJ tidak berhasil.", "Ok");
            }

            // IsRequest is cleared before RequestData, which checks the same flag and would
            // return without loading while it is still set.
            this.IsRequest = false;

            await this.RequestData();

            await this.InitData();

            // The wait dialog stays up through the reload and is hidden only after the list has
            // been rebuilt.
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Clears the selection at once so no row stays highlighted. Rows are used through their
        /// checkbox and View button instead.
        /// </summary>
        private void ListApproval_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            listApproval.SelectedItem = null;
        }

        /// <summary>
        /// Loads the pending entries for the current page and copies them into TablePendingApprove.
        /// The loop repeats only when Paging is past the last page, after clamping it. On a null
        /// reply or Status false, the stored rows are left unchanged. On the first load this method
        /// also builds the list, because OnAppearing leaves that step to it.
        /// </summary>
        public async Task RequestData()
        {
            if (this.IsRequest)
                return;

            this.IsRequest = true;

            // The list and the no-data label stay hidden behind the spinner until InitData decides
            // which of them to show.
            this.listApproval.IsVisible = false;
            this.activityIndicator.IsVisible = true;
            NoData.IsVisible = false;

            while (true)
            {
                BindingPendingApprove resp = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "PendingApprove", "Token=" + App.CurrentUser.TOKEN + "&Page=" + (this.Paging - 1) + "&Data=", typeof(BindingPendingApprove)) as BindingPendingApprove;

                if (resp != null)
                {
                    if (resp.Status)
                    {
                        // The page count is Total / 50 rounded up. Total 120 gives 2.4 and then 3,
                        // Total 100 stays 2, Total 30 gives 0.6 and then 1, and Total 0 stays 0.
                        Decimal i = (Decimal)resp.Total / 50;

                        if (i != 0 && resp.Total % 50 != 0)
                            i = (int)i + 1;

                        // If the server now has fewer pages than Paging, this moves to the last
                        // page and asks again. With Total 120 and Paging 4, Paging becomes 3 and
                        // the next request sends Page=2. A page count of 0 never clamps.
                        if (i > 0 && i < this.Paging)
                        {
                            this.Paging = (int)i;

                            continue;
                        }

                        // Old rows are deleted only after a successful reply, so after this the
                        // table holds just the latest page.
                        App.CARDatabase.Connection.DeleteAll<TablePendingApprove>();

                        // Stores at most 50 rows, and the index check stops early when the reply
                        // holds fewer.
                        for (int index = 0; index < 50; index++)
                        {
                            if (index > resp.Result.Count - 1)
                                break;

                            var p = resp.Result[index];

                            // The date is stored as yyyy/MM/dd text. GetData groups on this exact
                            // text, and StaterKitApproveGroup parses it back into a date.
                            TablePendingApprove StaterKitPending = new TablePendingApprove()
                            {
                                ID_SPAJ = p.ID_SPAJ,
                                ID_STATERKIT = p.ID_STATERKIT,
                                NAMA = p.NAMA,
                                PREMI = p.PREMI,
                                APPROVAL_TGL_PENDING = p.APPROVAL_TGL_PENDING.ToString("yyyy/MM/dd")
                            };

                            App.CARDatabase.Connection.Insert(StaterKitPending);
                        }
                    }
                }

                break;
            }

            if (IsFirstLoading)
            {
                await this.InitData();

                IsFirstLoading = false;
            }

            // The flag is cleared last, so a refresh started during the first InitData returns
            // without loading.
            this.IsRequest = false;
        }

        /// <summary>
        /// Pull-to-refresh handler. InitData calls EndRefresh, which stops the list's refresh
        /// indicator.
        /// </summary>
        private async void ListApproval_Refreshing(object sender, EventArgs e)
        {
            await this.RequestData();

            await this.InitData();
        }

        /// <summary>
        /// Rebuilds the toolbar. It is cleared, and one Approve item is added if any entry in
        /// DataSource is ticked, so unticking the last entry removes the button. Returning after
        /// the first ticked entry keeps it to a single item, which is why index 0 is the item just
        /// added.
        /// </summary>
        public void RefreshPage()
        {
            this.ToolbarItems.Clear();

            if (this.DataSource != null)
            {
                foreach (StaterKitApproveGroup SKA in this.DataSource)
                {
                    foreach (var p in SKA)
                    {
                        if (p.STATUS_APPROVE)
                        {
                            this.ToolbarItems.Add(new ToolbarItem()
                            {
                                Text = "Approve",
                                Order = ToolbarItemOrder.Primary
                            });

                            this.ToolbarItems[0].Clicked += this.FormApprovalAAJI_Clicked;

                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the grouped list from the local table, with the database read done through
        /// Task.Run. It then shows either the list or the no-data label and refreshes the toolbar.
        /// GetData creates entries with STATUS_APPROVE false, so every rebuild clears all ticks.
        /// </summary>
        public async Task InitData()
        {
            this.listApproval.SeparatorVisibility = SeparatorVisibility.Default;
            this.listApproval.SeparatorColor = Color.Silver;
            this.listApproval.IsPullToRefreshEnabled = true;

            this.listApproval.HasUnevenRows = true;
            this.listApproval.ItemTemplate = new DataTemplate(typeof(StaterKitApproveListViewCell));

            await Task.Run(() => {
                DataSource = GetData();
            });

            this.listApproval.ItemsSource = DataSource;
            listApproval.IsGroupingEnabled = true;
            listApproval.GroupDisplayBinding = new Binding("GROUPTITLE");
            listApproval.GroupShortNameBinding = new Binding("GROUPTITLE");
            this.listApproval.EndRefresh();

            this.activityIndicator.IsVisible = false;

            // This counts groups, not entries. A group exists only when at least one row has its
            // date, so zero groups means no rows.
            if (this.DataSource.Count > 0)
            {
                this.listApproval.IsVisible = true;
                NoData.IsVisible = false;
            }
            else
            {
                this.listApproval.IsVisible = false;
                NoData.IsVisible = true;
            }

            RefreshPage();
        }

        /// <summary>
        /// Reads TablePendingApprove into one StaterKitApproveGroup per distinct
        /// APPROVAL_TGL_PENDING value, in the order each date first appears. Each group then
        /// queries the table again for its own rows and copies them into ViewPendingApprove
        /// objects.
        /// </summary>
        public List<StaterKitApproveGroup> GetData()
        {
            List<StaterKitApproveGroup> ObjectLives = new List<StaterKitApproveGroup>();

            // For example, five rows spread over two dates, three and two, give two groups.
            var GroupListViewSKApprove = App.CARDatabase.Connection.Table<TablePendingApprove>().Select(p => p).ToList().GroupBy(p => p.APPROVAL_TGL_PENDING).ToList();

            foreach (var item in GroupListViewSKApprove)
            {
                var result = item.Key;

                var join = new StaterKitApproveGroup(result);

                // Setting STATUS_APPROVE to false matches the field's default, so the setter
                // returns early. No RefreshPage call is made while rows are built inside Task.Run.
                var TableSK = App.CARDatabase.Connection.Table<TablePendingApprove>().Where(p => p.APPROVAL_TGL_PENDING == result).Select(p => new ViewPendingApprove()
                {
                    ID_SPAJ = p.ID_SPAJ,
                    APPROVAL_TGL_PENDING = p.APPROVAL_TGL_PENDING,
                    DATA = p.DATA,
                    ID_STATERKIT = p.ID_STATERKIT,
                    ID = p.ID,
                    NAMA = p.NAMA,
                    PREMI = p.PREMI,
                    STATUS_APPROVE = false
                }).ToList();

                foreach (var pp in TableSK)
                {
                    try
                    {
                        join.Add(pp);
                    }
                    catch (Exception ex) { var err = ex.Message; }
                }

                ObjectLives.Add(join);
            }

            return ObjectLives;
        }

        #endregion
    }

    /// <summary>
    /// One list section: the pending entries that share a date, with that date as the header text.
    /// </summary>
    public class StaterKitApproveGroup : List<ViewPendingApprove>
    {
        #region Properties

        public string GROUPTITLE { get; private set; }

        #endregion

        #region Constructors

        public StaterKitApproveGroup(string groupTitle)
        {
            // Parses the stored yyyy/MM/dd text with the current culture. It writes the date as a
            // two-digit day, the full month name and the year.
            this.GROUPTITLE = Convert.ToDateTime(groupTitle).ToString("dd MMMM yyyy");
        }

        #endregion
    }

    /// <summary>
    /// A pending entry as shown in a row, adding the tick state bound to the cell's checkbox.
    /// </summary>
    public class ViewPendingApprove : TablePendingApprove
    {
        #region Properties

        private bool status_approve;
        /// <summary>
        /// Changing the value asks the page to rebuild its toolbar through App.Page, and setting
        /// the same value again does nothing. If App.Page is not a FormApprovalAAJI, the cast
        /// throws and the exception is caught, but the new value is still stored.
        /// </summary>
        public bool STATUS_APPROVE
        {
            get { return this.status_approve; }
            set
            {
                if (this.status_approve == value)
                    return;

                this.status_approve = value;

                try
                {
                    ((FormApprovalAAJI)App.Page).RefreshPage();
                }
                catch(Exception ex) { var err = ex.Message; }
            }
        }

        #endregion
    }

    /// <summary>
    /// Row view with a checkbox, three labelled text lines and a View button that opens the row's
    /// stored draft.
    /// </summary>
    public class StaterKitApproveListViewCell : ViewCell
    {
        #region Private Accessors

        ActivityIndicator activityIndicator;
        ExtendCheckBox chkApproveSelected;
        Button btnView;
        Label lblNama;
        Label lblIdStaterKitNumber;
        Label lblIdSPAJ;

        #endregion

        #region Overridables

        /// <summary>
        /// Bindings apply during base.OnBindingContextChanged, so the raw values are already in
        /// place when the prefixes are added. BtnView_Clicked depends on the "No.ID : " prefix to
        /// split out the ID. The step is skipped while the name text is null.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (lblNama.GetValue(Label.TextProperty) != null)
            {
                this.lblNama.Text = "Nama : " + lblNama.Text;
                this.lblIdStaterKitNumber.Text = "No.ID : " + lblIdStaterKitNumber.Text;
                this.lblIdSPAJ.Text = "No. SPAJ : " + lblIdSPAJ.Text;
            }
        }

        #endregion

        #region Constructors

        public StaterKitApproveListViewCell()
        {
            this.activityIndicator = new ActivityIndicator() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, IsRunning = true, IsVisible = false };

            chkApproveSelected = new ExtendCheckBox()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            // Binds the checkbox to the row's STATUS_APPROVE property, whose setter updates the
            // page's toolbar.
            chkApproveSelected.SetBinding(ExtendCheckBox.CheckedProperty, "STATUS_APPROVE");

            this.btnView = new Button()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "View",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = (16 * App.PixelRatioTextSize)
            };

            btnView.Clicked += this.BtnView_Clicked;

            this.lblNama = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            this.lblNama.SetBinding(Label.TextProperty, "NAMA");

            this.lblIdStaterKitNumber = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            this.lblIdStaterKitNumber.SetBinding(Label.TextProperty, "ID_STATERKIT");

            this.lblIdSPAJ = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            this.lblIdSPAJ.SetBinding(Label.TextProperty, "ID_SPAJ");

            StackLayout DetailFormStack = new StackLayout()
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    this.lblNama,
                    this.lblIdStaterKitNumber,
                    this.lblIdSPAJ
                }
            };

            var horizontal = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 5, 10, 5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    chkApproveSelected,
                    DetailFormStack
                }
            };

            var view = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0, 5, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    horizontal,
                    btnView,
                    activityIndicator
                }
            };

            // Important for cell layout
            this.View = view;
        }

        #endregion

        #region Events

        /// <summary>
        /// Looks up the local row by the ID taken from the label, fetches its draft, decodes it and
        /// opens it in FormFormulirSPAJ as a modal page. The button is swapped for the spinner
        /// during the request. Any exception is caught, and the button comes back either way.
        /// </summary>
        async void BtnView_Clicked(object sender, EventArgs e)
        {
            // "No.ID : A1" splits on ':' into "No.ID " and " A1", and Trim leaves "A1". An ID that
            // itself contains ':' is cut at that colon.
            var key = this.lblIdStaterKitNumber.Text.Split(':')[1].Trim();

            var DataSK = App.CARDatabase.Connection.Table<TablePendingApprove>().Where(p => p.ID_STATERKIT == key).FirstOrDefault();

            if (DataSK != null)
            {
                this.activityIndicator.IsVisible = true;
                this.btnView.IsVisible = false;
                HttpRequest req = new HttpRequest();

                try
                {
                    BindingDraft tes = await req.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "DataDraft", "Token=" + App.CurrentUser.TOKEN + "&StaterKitID=" + DataSK.ID_STATERKIT, typeof(BindingDraft)) as BindingDraft;

                    // Data holds Base64 text of UTF-8 JSON for a TableDaftar. A null reply makes
                    // the tes.Data access throw, which ends in the catch.
                    byte[] DataJSON = System.Convert.FromBase64String(tes.Data);

                    TableDaftar CurrentData = JsonConvert.DeserializeObject(System.Text.Encoding.UTF8.GetString(DataJSON, 0, DataJSON.Length), typeof(TableDaftar)) as TableDaftar;

                    if (CurrentData != null)
                    {
                        var Page = new FormFormulirSPAJ(true)
                        {
                            BindingContext = CurrentData,
                            FrmApproveAAJI = (FormApprovalAAJI)App.Page
                        };

                        await App.Page.Navigation.PushModalAsync(new NavigationPage(Page));
                        // DataSourceApproval and IsApprovalAAJI are set on the form after
                        // PushModalAsync completes, not before.
                        Page.DataSourceApproval = ((FormApprovalAAJI)App.Page).DataSource;
                        Page.IsApprovalAAJI = true;
                        Page = null;
                    }
                }
                catch
                {
                }

                this.activityIndicator.IsVisible = false;
                this.btnView.IsVisible = true;
            }
        }

        #endregion
    }

    /// <summary>
    /// Reply of the DataDraft call, whose Data carries the Base64-encoded JSON of the draft.
    /// </summary>
    public class BindingDraft
    {
        #region Properties

        public bool Status { get; set; }
        public string Data { get; set; }

        #endregion
    }
}
