/*
 * A page that shows a web view of a recording address built from the SPAJ number passed in. It has
 * the same hidden navigation bar and modal back tap as the other forms, and a wait dialog wraps
 * the step that sets the source.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

namespace LorveBex.Views
{
    public partial class FormWebPerekaman : ContentPage
    {
        public string judul;

        public FormWebPerekaman(String nospajvalid)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            layoutBack.IsVisible = true;
            var tapDetails = new TapGestureRecognizer();
            tapDetails.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapDetails);

            // HideDialog is called right after Source is set, with no await in between.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;
            // The argument goes into the spaj query parameter exactly as it is passed, with no
            // encoding.
            viewKontent.Source = "https://recording.example/video_agent/?spaj=" + nospajvalid;
            App.PageHome.HideDialog();


        }


    }
}
