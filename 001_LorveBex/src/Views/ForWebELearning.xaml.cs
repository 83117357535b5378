/*
 * Shows a web view that loads the URL passed to the constructor on a page with no navigation bar,
 * where a tappable back area closes the modal page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Models;
using EAF.Utils;

namespace LorveBex.Views
{
    public partial class ForWebELearning : ContentPage
    {
        public ForWebELearning(string url)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            // The header size scales with App.PixelRatioTextSize, so a ratio of 1.5 gives a font
            // size of 30.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var gesturebackbutton = new TapGestureRecognizer();
            gesturebackbutton.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(gesturebackbutton);

            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

            viewKontent.Source = url;

            // The wait dialog is hidden in the same constructor call that sets the source, not
            // when loading finishes.
            App.PageHome.HideDialog();
        }
    }
}
