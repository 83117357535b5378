/*
 * Shows one FAQ entry's HTML in a web view and defines a list row for FAQ items. The page looks up
 * the row whose RECNUM equals App.RecNumFAQ in the local database. It wraps any App.SearchFAQ text
 * in a yellow-highlighted bold tag. It hides the navigation bar and closes itself through its own
 * back button. FAQListViewCell binds each item's TANYA and JAWAB values to two stacked labels.
 */
using LorveBex.Utils.Tables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{

	/***************************************************************
    * 
    * FAQ CELL
    * 
    ***************************************************************/ 

    public class FAQListViewCell : ViewCell
    {
        StackLayout main;
        Label tanya, jawab;
        StackLayout layoutContent;


        public FAQListViewCell()
        { 
            // Size is 40 times half of App.PixelRatioTextSize, so a ratio of 1.5 gives 30; the
            // page header uses the same formula.
            tanya = new Label { FontSize = (40 * (App.PixelRatioTextSize/2)), TextColor = Color.Black };
            tanya.SetBinding(Label.TextProperty, "TANYA");

            jawab = new Label { FontSize = (App.RatioTextSize), TextColor = Color.Gray };
            jawab.SetBinding(Label.TextProperty, "JAWAB");

            layoutContent = new StackLayout()
            {
				Padding = new Thickness(10,0,0,0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    tanya,
                    jawab
                }
            };

            main = new StackLayout()
            {
                Spacing = 0,
				Padding = new Thickness(10,5,10,5),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    layoutContent
                }
            };

            // The horizontal outer stack becomes the row's root view, with the two labels nested
            // inside it.
            View = main;
        }
    }

    /***************************************************************
    * 
    * FORM FAQ
    * 
    ***************************************************************/ 

    public partial class FormFNQDetail : ContentPage
	{
		public FormFNQDetail()
		{
			this.InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            //header
            lblHeaderMenu.FontSize = (40 * (App.PixelRatioTextSize / 2));

            //visibility backbutton Header
            layoutBack.IsVisible = true;
            var tapGestureRecognizerBack = new TapGestureRecognizer();
            tapGestureRecognizerBack.Tapped += (s, e) => {
                // Pops the modal stack without awaiting, so this page is expected to have been
                // pushed modally.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizerBack);

            // FirstOrDefault gives null when no row matches, and the web view is then left without
            // a source.
            var results = App.CARDatabase.Connection.Table<TableFaq>().Where(p => p.RECNUM == App.RecNumFAQ).FirstOrDefault();

            if (results != null) {
                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                // A blank or whitespace-only search shows the content unchanged.
                if (App.SearchFAQ.Trim() == "")
                {
                    htmlSource.Html = results.CONTENT;
                } else {
                    // Every exact, case-sensitive occurrence is wrapped, so searching "kartu"
                    // highlights "kartu" but not "Kartu".
                    htmlSource.Html = results.CONTENT.Replace(App.SearchFAQ,"<b style='background-color:yellow;'>"+ App.SearchFAQ + "</b>");
                }

                webViewContent.Source = htmlSource;
            }
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.Android)
            {
                if (Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
                { 
                    // Falls back to 24 when no status bar service is registered.
                    int statusBarHeight = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                    // Padding is skipped when the top is already 10 or more, for example after an
                    // earlier appearance set it.
                    if (Padding.Top < 10)
                    {
                        Padding = new Thickness(0, statusBarHeight, 0, 0);
                    }
                }
            }
        }
    }
}
