/*
 * Lets the user pick an agent row from the local TableAgent table and save it as App.CurrentUser's
 * AAJI code, name and licence. The constructor copies the user's three current AAJI values into
 * the OLD_ fields, binds the page to App.CurrentUser and shows one ListSetupView row built by
 * Refresh. Tapping that row opens an action sheet, writes the chosen agent's fields straight onto
 * App.CurrentUser, sets IsChange and calls Refresh through the static CurrentPage. Saving asks the
 * "Agent" endpoint about the chosen code; on success it writes App.CurrentUser to the local
 * database, refreshes the Home page held in App.Page and closes the modal. Pressing back after a
 * change copies the saved OLD_ values back onto the user.
 */
using LorveBex.Controls;
using LorveBex.Utils.Tables;
using LorveBex.Models;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LorveBex.Views
{
    /// <summary>
    /// One row of the setup list: ListSetupView shows TITLE over VALUE, and SETUP decides what
    /// tapping the row does.
    /// </summary>
    public class DataSetup
    {
        public string TITLE { get; set; }
        public string VALUE { get; set; }
        public TIPESETUP SETUP { get; set; }
    }
    public partial class FormUpdateKodeAAJI : ContentPage
    {
        /// <summary>
        /// Set by each constructor so ListSetupView, which holds no reference to its page, can flag
        /// a change and call Refresh; a newer instance replaces the older one here.
        /// </summary>
        public static FormUpdateKodeAAJI CurrentPage;
        /// <summary>
        /// Copies of App.CurrentUser's AAJI code, name and licence taken before any edit;
        /// OnBackButtonPressed writes them back.
        /// </summary>
        public string OLD_KODE_AAJI = "";
        public string OLD_NAMA_AAJI = "";
        public string OLD_LISENSI_AAJI = "";
        /// <summary>
        /// Set by any text edit or agent pick and cleared only after a successful save; while it is
        /// true, back restores the OLD_ values.
        /// </summary>
        public bool IsChange = false;

        protected override bool OnBackButtonPressed()
        {
            // Tap_Tapped edits App.CurrentUser in place, so without this restore a pick that was
            // never saved would stay on the shared user after leaving the page.
            if (IsChange)
            {
                App.CurrentUser.KODE_AGEN_AAJI = OLD_KODE_AAJI;
                App.CurrentUser.NAMA_AGEN_AAJI = OLD_NAMA_AAJI;
                App.CurrentUser.KODE_LISENSI_AAJI = OLD_LISENSI_AAJI;
            }
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Rebuilt by each Refresh and always holding a single AGENT entry.
        /// </summary>
        private List<DataSetup> DataSource = new List<DataSetup>();

        public FormUpdateKodeAAJI()
        {
            InitializeComponent();
            FormUpdateKodeAAJI.CurrentPage = this;

            lblKodeAAJICaption.FontSize = App.RatioTextSize; 
            lblNamaAAJICaption.FontSize = App.RatioTextSize; 
            lblNoLisensiCaption.FontSize = App.RatioTextSize; 

            // The boxes are emptied before the TextChanged handlers are attached, so these
            // assignments neither set IsChange nor start a name lookup.
            txtKodeAAJI.Text = "";
            txtNamaAAJI.Text = "";
            txtNoLisensiAAJI.Text = "";

            txtKodeAAJI.TextChanged += TxtKodeAAJI_TextChanged;
            txtNoLisensiAAJI.TextChanged += TxtNoLisensiAAJI_TextChanged;

            // Bindings on this page resolve against the shared App.CurrentUser object itself.
            this.BindingContext = App.CurrentUser;

            // Taken after binding but before any handler can run, so the copies hold the values
            // the page opened with.
            this.OLD_KODE_AAJI = App.CurrentUser.KODE_AGEN_AAJI;
            this.OLD_NAMA_AAJI = App.CurrentUser.NAMA_AGEN_AAJI;
            this.OLD_LISENSI_AAJI = App.CurrentUser.KODE_LISENSI_AAJI;

            // This is the only toolbar item, so index 0 below is the save item.
            ToolbarItems.Add(new ToolbarItem() { Text = "Simpan", Order = ToolbarItemOrder.Primary });
            ToolbarItems[0].Clicked += FormUpdateKodeAAJI_Clicked;

            listSetup.HasUnevenRows = true;
            listSetup.SeparatorVisibility = SeparatorVisibility.Default;
            listSetup.SeparatorColor = Color.Silver;
            listSetup.ItemTemplate = new DataTemplate(typeof(ListSetupView));
            listSetup.ItemSelected += ListSetup_ItemSelected;

            // Fills the list with the caption of the currently chosen agent.
            Refresh();
        }

        /// <summary>
        /// Finds the agent whose NOIDAGENT equals the user's KODE_AGEN_AAJI (Tap_Tapped stores
        /// NOIDAGENT there, not KODEAGENT) and shows its code, name and licence. Code K, name N and
        /// licence L give "K - N", a line break, then "No. Lisensi : L". With no match the row's
        /// value is empty.
        /// </summary>
        public void Refresh()
        {
            TableAgent agents = App.CARDatabase.Connection.Table<TableAgent>().Where(p => p.NOIDAGENT == App.CurrentUser.KODE_AGEN_AAJI).FirstOrDefault();
            string caption = "";
            if (agents != null)
            {
                caption = agents.KODEAGENT + " - " + agents.NAMAAGENT + "\nNo. Lisensi : " + agents.NOLISENSI;
            }
            // A new list is assigned as ItemsSource instead of editing the old one, so the
            // ListView takes the new caption.
            DataSource = new List<DataSetup>() {
                new DataSetup() { TITLE = "Parameter Agen AAJI",  VALUE = caption, SETUP = TIPESETUP.AGENT }
            };

            listSetup.ItemsSource = DataSource;
        }

        private void ListSetup_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Selection is cleared at once so the same row can be chosen again; the action itself
            // comes from the cell's tap recognizer. Setting null fires this handler again, which
            // only sets null once more.
            listSetup.SelectedItem = null;
        }

        private void TxtNoLisensiAAJI_TextChanged(object sender, EventArgs e)
        {
            IsChange = true;
        }

        /// <summary>
        /// IsBusy blocks a second tap while the request runs. The only local check is that a code
        /// is chosen; the server reply decides the rest. Only a reply with Status true persists
        /// App.CurrentUser and closes the page; a null reply or false Status shows a message, and
        /// the pick stays on the in-memory user.
        /// </summary>
        private async void FormUpdateKodeAAJI_Clicked(object sender, EventArgs e)
        {
            if (this.IsBusy)
                return;

            // validation is never set false, so once the empty-code check passes the request
            // always runs.
            bool validation = true;
            if (string.IsNullOrEmpty(App.CurrentUser.KODE_AGEN_AAJI))
            {
                await DisplayAlert("Parameter Setup", "Kode AAJI harus dipilih.", "Ok");
                return;
            }

            if (validation)
            {

                IsBusy = true;
                EAF.Utils.HttpRequest request = new EAF.Utils.HttpRequest();
                // Sends the session token and the chosen NOIDAGENT to the "Agent" endpoint of the
                // User service and reads the reply as a BindingViewModel.
                BindingViewModel result = await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "Agent", string.Format("Token={0}&NoIdAgent={1}", App.CurrentUser.TOKEN, App.CurrentUser.KODE_AGEN_AAJI), typeof(BindingViewModel)) as BindingViewModel;
                if (result != null)
                {
                    if (result.Status)
                    {
                        await this.DisplayAlert("Kode AAJI", "Update kode agen berhasil diperbaharui.", "Ok");
                        // Writes the whole user row, including the new AAJI fields, to the local
                        // database. Home sets App.Page to itself before opening this form, and its
                        // RefreshPage redraws the agent and licence labels from App.CurrentUser.
                        App.CARDatabase.Connection.Update(App.CurrentUser);
                        (App.Page as Home).RefreshPage();
                        IsBusy = false;
                        // Cleared so the saved values count as the new baseline.
                        IsChange = false;
                        await this.Navigation.PopModalAsync();
                    }
                    else
                    {
                        await this.DisplayAlert("Kode AAJI", result.Message, "Ok");
                        IsBusy = false;
                    }
                }
                else
                {
                    await this.DisplayAlert("Kode AAJI", "Gagal memperbaharui kode agen.", "Ok");
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Each keystroke sets IsChange and starts a lookup of the typed code. The empty check
        /// reads the box after the await, so a box cleared meanwhile always ends with an empty name
        /// whatever the lookup returned.
        /// </summary>
        private async void TxtKodeAAJI_TextChanged(object sender, EventArgs e)
        {
            IsChange = true;
            string strNama = await GetNama(txtKodeAAJI.Text);
            if (txtKodeAAJI.Text == "")
            {
                txtNamaAAJI.Text = "";
            }
            else
            {
                txtNamaAAJI.Text = strNama;
            }
        }

        /// <summary>
        /// Asks the "Valid" endpoint for the user with this code and returns NamaAgen from the
        /// reply; a null reply or false Status gives an empty string.
        /// </summary>
        private async Task<string> GetNama(string Kode)
        {
            EAF.Utils.HttpRequest request = new EAF.Utils.HttpRequest();
            BindingLoginViewModel result = await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, "Valid", string.Format("Token={0}&UserId={1}", App.CurrentUser.TOKEN, Kode), typeof(BindingLoginViewModel)) as BindingLoginViewModel;
            if (result != null)
            {
                if (result.Status)
                {
                    return result.Result.NamaAgen;
                }
            }
            return "";
        }
    }

    /// <summary>
    /// List cell for DataSetup rows: shows TITLE over VALUE and, for AGENT rows, opens the agent
    /// picker on tap.
    /// </summary>
    public class ListSetupView : ViewCell
    {
        Label lblJudul;
        Label lblDeskripsi;
        protected override void OnAppearing()
        {
            // The labels are filled from the binding context each time the cell appears, not
            // through bindings, so the cell shows whatever DataSetup it holds at that moment.
            DataSetup data = this.BindingContext as DataSetup;
            lblJudul.Text = data.TITLE;
            lblDeskripsi.Text = data.VALUE;

            base.OnAppearing();
        }

        public ListSetupView()
        {
            lblJudul = new Label()
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };

            lblDeskripsi = new Label()
            {
                TextColor = Color.Gray, 
                FontSize = App.PixelRatioTextSize * 16d
            };

            var mainPanel = new StackLayout();
            mainPanel.Padding = new Thickness(10);
            mainPanel.Orientation = StackOrientation.Horizontal;
            mainPanel.HorizontalOptions = LayoutOptions.FillAndExpand;
            mainPanel.VerticalOptions = LayoutOptions.FillAndExpand;
            mainPanel.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10, 0, 0, 0),
                Children = {  lblJudul, lblDeskripsi }
            });

            // The tap is caught on the panel, because the page clears ItemSelected at once and
            // does nothing else with it.
            var Tap = new TapGestureRecognizer();
            Tap.Tapped += Tap_Tapped;
            mainPanel.GestureRecognizers.Add(Tap);
            View = mainPanel;
        }

        /// <summary>
        /// Lists every TableAgent row as "code - name" in an action sheet shown on the Home page,
        /// then copies the chosen row's NOIDAGENT, NAMAAGENT and NOLISENSI onto App.CurrentUser.
        /// Nothing is saved here; FormUpdateKodeAAJI's save button persists it.
        /// </summary>
        private async void Tap_Tapped(object sender, EventArgs e)
        {
            if ((this.BindingContext as DataSetup).SETUP == TIPESETUP.AGENT)
            {
                    List<TableAgent> agents = App.CARDatabase.Connection.Table<TableAgent>().Select(p => p).ToList();
                    // arrDesc runs parallel to agents: entry i describes agents[i], which the
                    // lookup after the choice relies on.
                    string[] arrDesc = new string[agents.Count];
                    int index = 0;
                    foreach (TableAgent row in agents)
                    {
                        arrDesc[index] = row.KODEAGENT + " - " + row.NAMAAGENT;
                        index++;
                    }

                    // The sheet returns the tapped text; its cancel button returns "Batal", which
                    // is handled below together with null or empty.
                    string KodeAgen = await App.PageHome.DisplayActionSheet("Agen AAJI", "Batal", null, arrDesc);

                    if (!string.IsNullOrEmpty(KodeAgen) && KodeAgen != "Batal")
                    {
                        // The chosen text is matched back to its row by its position in arrDesc,
                        // so dashes in the code or the name do not matter.
                        int indexSelect = Array.IndexOf(arrDesc, KodeAgen);
                        string KodeAgenSelect = agents[indexSelect].KODEAGENT;
                        string NamaAgenSelect = agents[indexSelect].NAMAAGENT;

                        // The row is looked up again by KODEAGENT, so if two rows share a code the
                        // first of them supplies the stored values.
                        TableAgent agen = agents.Where(p => p.KODEAGENT == KodeAgenSelect).FirstOrDefault();
                        App.CurrentUser.KODE_AGEN_AAJI = agen.NOIDAGENT;
                        App.CurrentUser.NAMA_AGEN_AAJI = agen.NAMAAGENT;
                        App.CurrentUser.KODE_LISENSI_AAJI = agen.NOLISENSI;

                        // Flags the change through the static page so back restores the old
                        // values, then redraws the row's caption.
                        FormUpdateKodeAAJI.CurrentPage.IsChange = true;

                        FormUpdateKodeAAJI.CurrentPage.Refresh();
                    }
            }
        }
    }
}
