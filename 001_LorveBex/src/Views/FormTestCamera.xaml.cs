using LorveBex.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class FormTestCamera : ContentPage
    {
        /// <summary>
        /// The event is static, so every page instance adds its handler to this one shared event.
        /// Handlers are never removed.
        /// </summary>
        public static event EventHandler<ImageSource> PhotoCapturedEvent;

        public FormTestCamera()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            FormTestCamera.PhotoCapturedEvent += (sender, source) =>
            {
                PhotoCaptured.Source = source;
            };


        }
        //this will be called to publish the event with new source
        public static void OnPhotoCaptured(ImageSource src)
        {
            // Every subscribed page receives the new image. No sender is passed, since the
            // event is raised from a static method.
            PhotoCapturedEvent?.Invoke(null, src);
        }
    }
}
