/*
 * Shows the given URL in the viewKontent web view on a page whose back control closes the modal.
 * ShowDialog and HideDialog are both called synchronously inside the constructor, so the dialog is
 * already closed before the web content loads.
 */
using LorveBex.Utils.Tables;
using EAF.Utils;
using Newtonsoft.Json;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace LorveBex.Views
{
    public partial class FormWebAutodebet : ContentPage
    {   
       
        public FormWebAutodebet (string url)
        {
            InitializeComponent ();

           
            NavigationPage.SetBackButtonTitle (this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
           lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;
            var TapGestureRecognizer = new TapGestureRecognizer();
            TapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(TapGestureRecognizer);

            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;
            // Assigning the string relies on the implicit conversion from a string to a URL web
            // view source.
            viewKontent.Source = url;
           

            App.PageHome.HideDialog();

        }
    }
}
