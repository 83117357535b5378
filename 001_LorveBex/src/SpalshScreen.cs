/*
 * Acts as the start-up Application. The constructor registers image decoders, shows a splash page
 * and sets text-scaling ratios. OpenApplication then chooses the first real page from the stored
 * user. It loops over the local Users table until it reaches either a login page or, when the
 * user's VERSION equals Home.VERSION, the Home page followed by data initialisation. A blank or
 * different VERSION deletes all stored users, and the table is read again.
 */
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using LorveBex.Views;
using ImageTools.IO.Bmp;
using ImageTools.IO.Gif;
using ImageTools.IO.Jpeg;
using ImageTools.IO.Png;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LorveBex
{
    public class SpalshScreen : Application
    {
        public bool nav;

        public SpalshScreen(bool shallNavigate)
        {
			ImageTools.IO.Decoders.AddDecoder<BmpDecoder>();
			ImageTools.IO.Decoders.AddDecoder<PngDecoder>();
			ImageTools.IO.Decoders.AddDecoder<JpegDecoder>();
			ImageTools.IO.Decoders.AddDecoder<GifDecoder>();
            MainPage = new ContentPage()
            {
                BackgroundImage = "bg.png",
                Content = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.Center,
                    Children = {
                        new Image() {Source = "car_12.png"},
                        
                    }
                }
            };
			// Both ratios divide 10.6666666666667 by the platform's Small label size. If that size
			// is 14, PixelRatioTextSize is about 0.762 and RatioTextSize is 18 times that, about
			// 13.71.
			App.RatioTextSize = 18 * (10.6666666666667 / Device.GetNamedSize(NamedSize.Small, new Label()));
            App.PixelRatioTextSize = 10.6666666666667 / Device.GetNamedSize(NamedSize.Small, new Label());
            nav = shallNavigate;
        }

		public async Task OpenApplication()
        {
            // The splash page is recorded in App.CurrentMainPage before MainPage is replaced
            // below.
            App.CurrentMainPage = MainPage;

            App.CARDatabase = new LorveBex.Utils.Database();
            while(true)
            {
                var tblUsers = new LorveBex.Utils.Tables.Users(App.CARDatabase.Connection);
                if (tblUsers.GetUsers().Count() == 0)
                {
                    MainPage = new NavigationPage(new LogIn());
                    break;
                }
                else
                {
                    // Only the first row returned by GetUsers becomes App.CurrentUser.
                    App.CurrentUser = tblUsers.GetUsers().First();
                    if (String.IsNullOrWhiteSpace(App.CurrentUser.VERSION))
                    {
                        App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.Users>();
                    }
                    else if (App.CurrentUser.VERSION == Home.VERSION)
                    {
                        MainPage = new NavigationPage(new Home());

						// Home becomes MainPage before InitializeData is awaited, so it is shown
						// first. SYNC_STATERKIT_NOW is set only after initialisation completes.
						await App.InitializeData();
						App.SYNC_STATERKIT_NOW = true;

                        break;
                    }
                    else
                    {
                        App.CARDatabase.Connection.DeleteAll<LorveBex.Utils.Tables.Users>();
                    }
                }
            }
        }

        protected override void OnStart()
		{
            // Handle when your app starts
        }

        protected override void OnSleep()
		{
            // Handle when your app sleeps
        }

        /// <summary>
        /// Every resume broadcasts a "testview" message through MessagingCenter, with this
        /// application as the sender, to any subscriber of that message.
        /// </summary>
        protected override void OnResume()
		{
            // Handle when your app resumes
            MessagingCenter.Send<Object>(this, "testview");
        }
    }
}
