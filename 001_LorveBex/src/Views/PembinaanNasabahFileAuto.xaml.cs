/*
 * Loads the files attached to one coaching item, picked by a parent id, and opens each one in turn
 * according to its extension. The constructor wires a back tap that pops the modal and starts
 * InitData through getdata without awaiting it, so the request runs while the page is already
 * shown. InitData keeps the shared wait dialog on App.PageHome open for the whole loop and awaits
 * each opener in order.
 */
using LorveBex.Models;
using EAF.Utils;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using LorveBex.Utils;

namespace LorveBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PembinaanNasabahFileAuto : ContentPage
    {
        /// <summary>
        /// On Android with a major OS version of 15 or more, adds top padding equal to the status
        /// bar height, or 24 when no IStatusBarService is registered. The Padding.Top &lt; 10 check
        /// stops a later appearance from resetting padding that is already applied.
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

        public PembinaanNasabahFileAuto(int parentid)
        {
            InitializeComponent();

            // The page draws its own header label and back control, so the navigation bar and its
            // back button are hidden.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // Header text scales with App.PixelRatioTextSize; for example, a ratio of 1.5 gives a
            // font size of 30.
            lblHeaderMenu.FontSize = (App.PixelRatioTextSize * 20);

            layoutBack.IsVisible = true;

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };

            btnBack.GestureRecognizers.Add(tapGestureRecognizer);
            getdata(parentid);
        }
        public async Task getdata(int parentid)
        {
            await InitData(parentid);
        }

        public async Task InitData(int parentid)
        {
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            var httpRequest = new HttpRequest();
            // Asks the Agen service for the files, with jenis fixed to NASABAH and idparent set to
            // parentid. A result that is not a ModelPembinaan becomes null through the as cast.
            var obj = await httpRequest.RequestJSONObject(HttpRequest.RESTServices.Agen, HttpRequest.METHOD.GET, "getfilepembinaan", string.Format("Token={0}&jenis={1}&idparent={2}", App.CurrentUser.TOKEN, "NASABAH",parentid),typeof(ModelPembinaan)) as ModelPembinaan;
            if (obj != null)
            {
                foreach ( var items in obj.DATA)
                {
                    // Extensions are matched exactly and case-sensitively, so ".PDF" or ".html"
                    // fall through to the final OpenFileAsync branch. Every opener gets a name
                    // made of TITLE, a dash and a new Guid, so two items with the same title still
                    // get different names.
                    if (items.JENISFILE == ".ppt")
                    {
                        await App.OpenPptAsync(items.FILE, items.TITLE + '-' + (Guid.NewGuid()).ToString());
                    }
                    else if (items.JENISFILE == ".pptx")
                    {
                        await App.OpenPptxAsync(items.FILE, items.TITLE + '-' + (Guid.NewGuid()).ToString());
                    }
                    else if (items.JENISFILE == ".doc")
                    {
                        await App.OpenDocAsync(items.FILE, items.TITLE + '-' + (Guid.NewGuid()).ToString());
                    }
                    else if (items.JENISFILE == ".docx")
                    {
                        await App.OpenDocxAsync(items.FILE, items.TITLE + '-' + (Guid.NewGuid()).ToString());
                    }
                    else if (items.JENISFILE == ".xls")
                    {
                        await App.OpenXlsAsync(items.FILE, items.TITLE + '-' + (Guid.NewGuid()).ToString());
                    }
                    else if (items.JENISFILE == ".xlsx")
                    {
                        await App.OpenXlsxAsync(items.FILE, items.TITLE + '-' + (Guid.NewGuid()).ToString());
                    }
                    else if (items.JENISFILE == ".pps")
                    {
                        await App.OpenPpsAsync(items.FILE, items.TITLE + '-' + (Guid.NewGuid()).ToString());
                    }
                    else if (items.JENISFILE == ".ppsx")
                    {
                        await App.OpenPpsxAsync(items.FILE, items.TITLE + '-' + (Guid.NewGuid()).ToString());
                    }
                    else if (items.JENISFILE == ".pdf")
                    {
                        await App.OpenFileAsync(items.FILE, items.TITLE + '-' + (Guid.NewGuid()).ToString());
                    }
                    else if (items.JENISFILE == ".HTML")
                    {
                        // For ".HTML" items the VIDEO field, not FILE, goes to ForWebELearning.
                        // The page is pushed modally on App.PageHome's navigation, and the
                        // ModalStack check at the end looks for this page.
                        NavigationPage setpembinaan = new NavigationPage(new ForWebELearning(items.VIDEO));
                        setpembinaan.Title = "Pembinaan - " + items.TITLE;
                        setpembinaan.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(setpembinaan, true);
                    }
                    else
                    {
                        await App.OpenFileAsync(items.FILE, items.TITLE + '-' + (Guid.NewGuid()).ToString());
                    }
                }
            }
            // Reached on a null result too, which opens nothing.
            App.PageHome.HideDialog();
            // Unless a web material opened on top of this page.
            if (Navigation.ModalStack[Navigation.ModalStack.Count - 1] == Parent)
                Navigation.PopModalAsync();
        }
    }
}
