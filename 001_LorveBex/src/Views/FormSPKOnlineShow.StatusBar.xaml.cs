/*
 * Pads the page below the Android status bar and sets up the content size and the back tap.
 * setEvents uses the XAML-named elements, so it only works once InitializeComponent has created
 * them.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Models;
using System;
using System.Runtime.Serialization.Json;
using EAF.Utils;
using Newtonsoft.Json;
using System.Net.Http;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormSPKOnlineShow : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.Android && Xamarin.Essentials.DeviceInfo.Version.Major >= 15)
            {
                int height = DependencyService.Get<Utils.IStatusBarService>()?.GetStatusBarHeight() ?? 24;
                if (this.Padding.Top < 10)
                {
                    this.Padding = new Thickness(0, height, 0, 0);
                }
            }
        }

        public void setEvents()
        {
            
            // The content spans the screen width, and its height is the screen height less 60.
            viewKontent.WidthRequest = App.ScreenWidth;
            viewKontent.HeightRequest = App.ScreenHeight - 60;

            TapGestureRecognizer TapViewBack = new TapGestureRecognizer();
            TapViewBack.Tapped += (object s, EventArgs e) => { this.Navigation.PopModalAsync();  };
            layoutBack.IsVisible = true;
            btnBack.GestureRecognizers.Add(TapViewBack);
        }
    }

}
