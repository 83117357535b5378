/*
 * Shows the NO_PENGAJUAN_ASLI of the bound TableTopUpPremi record in a label, on a page with its
 * own header and a back link that pops the modal stack.
 */
using LorveBex.Controls;
using LorveBex.Utils.Tables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailTopUpPremiList : ContentPage
    {
        public string pemegang_polis = "";
        public string tertanggung = "";
        public string no_hp = "";
        public string alamat = "";
        public string email = "";
        public string tgl_pembayaran = "";
        public string status_kewarganegaraan = "";
        public string ssourcetopup = "";
        public string ftotftuamt_1 = "";
        public string clproamt_1 = "";
        public string clproprcnt_1 = "";
        public string holdernationalcode_1 = "";
        public string spaymentstat_1 = "";
        public string sstatus_1 = "";
        public string table_va = "";
        /// <summary>
        /// Calls OnBindingContextChanged on every appearance, so the label is refreshed even when
        /// the binding context has not changed.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            OnBindingContextChanged();
        }
        /// <summary>
        /// The navigation bar and system back button are hidden, so btnBack is the only way back,
        /// and it closes the page with PopModalAsync.
        /// </summary>
        public DetailTopUpPremiList()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            btnBack.GestureRecognizers.Add(new TapGestureRecognizer((s, e) =>
            {
                Navigation.PopModalAsync();
            }));
        }

        /// <summary>
        /// Expects BindingContext to be a TableTopUpPremi and copies its number into
        /// lblNoPengajuanIsi; no request is made here.
        /// </summary>
        protected async override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            TableTopUpPremi news = this.BindingContext as TableTopUpPremi;

            lblNoPengajuanIsi.Text = news.NO_PENGAJUAN_ASLI;
        }
    }
}
