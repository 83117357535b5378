/*
 * Fetches the training files under a given parent id and opens each of them in turn, then closes
 * itself. The constructor starts getdata without waiting, and InitData asks the agent service
 * "getfilepembinaan" for the list. It then sends each item to an App opener chosen by its
 * JENISFILE. A wait dialog on App.PageHome covers the fetch and the opening. On newer Android
 * versions OnAppearing pushes the content below the status bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Threading.Tasks;
using LorveBex.Utils;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    public partial class PembinaanAgenFileAuto : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only on Android with major version 15 or higher is the top padding set to the status
            // bar height.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (DeviceInfo.Version.Major >= 15)
                {
                    // The height is 24 when no IStatusBarService is registered or it yields null.
                    int StatusBarHeight = DependencyService.Get<IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                    // The check keeps the padding from being reset each time the page reappears
                    // once a top padding of 10 or more is in place.
                    if (this.Padding.Top < 10)
                    {
                        this.Padding = new Thickness(0, StatusBarHeight, 0, 0);
                    }
                }
            }
        }
        public PembinaanAgenFileAuto(int parentid)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizer);
            // Not awaited, so the constructor returns at the first await and the files open after
            // the page exists.
            getdata(parentid);
        }

        public async Task getdata(int parentid)
        {
            await InitData(parentid);
        }

        public async Task InitData(int parentid)
        {
            // With no logged-in user the method returns before the dialog is shown, and the page
            // stays open.
            if (App.CurrentUser == null)
            {
                return;
            }
            // A null result opens nothing; the wait dialog is hidden and this page closed all the
            // same.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            var request = new EAF.Utils.HttpRequest();
            // The request always sends jenis "AGEN" with the user's token and parentid, and the
            // answer is read as a ModelPembinaan.
            var obj = await request.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.Agen, EAF.Utils.HttpRequest.METHOD.GET, "getfilepembinaan", string.Format("Token={0}&jenis={1}&idparent={2}", App.CurrentUser.TOKEN, "AGEN", parentid), typeof(Models.ModelPembinaan)) as Models.ModelPembinaan;
            if (obj != null)
            {
                // Items are handled strictly in order; each opener is awaited before the next item
                // starts.
                foreach (var item in obj.DATA)
                {
                    if (item.JENISFILE == ".ppt")
                    {
                        // A new GUID is added to the title on every call, e.g. "Guide-" plus a
                        // GUID, so the same item gives a different name each time.
                        await App.OpenPptAsync(item.FILE, item.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (item.JENISFILE == ".pptx")
                    {
                        await App.OpenPptxAsync(item.FILE, item.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (item.JENISFILE == ".doc")
                    {
                        await App.OpenDocAsync(item.FILE, item.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (item.JENISFILE == ".docx")
                    {
                        await App.OpenDocxAsync(item.FILE, item.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (item.JENISFILE == ".xls")
                    {
                        await App.OpenXlsAsync(item.FILE, item.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (item.JENISFILE == ".xlsx")
                    {
                        await App.OpenXlsxAsync(item.FILE, item.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (item.JENISFILE == ".pps")
                    {
                        await App.OpenPpsAsync(item.FILE, item.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (item.JENISFILE == ".ppsx")
                    {
                        await App.OpenPpsxAsync(item.FILE, item.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (item.JENISFILE == ".pdf")
                    {
                        await App.OpenFileAsync(item.FILE, item.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                    else if (item.JENISFILE == ".HTML")
                    {
                        var nav = new NavigationPage(new ForWebELearning(item.VIDEO));
                        nav.Title = "Pembinaan - " + item.TITLE;
                        nav.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(nav, true);
                    }
                    else
                    {
                        await App.OpenFileAsync(item.FILE, item.TITLE + "-" + Guid.NewGuid().ToString());
                    }
                }
            }
            App.PageHome.HideDialog();
            // Closes this page once every file has been handled, unless a web material opened on top of it.
            if (Navigation.ModalStack[Navigation.ModalStack.Count - 1] == Parent)
                this.Navigation.PopModalAsync();
        }
    }
}
