/*
 * Shows one event as a row in a list: a column of labels bound by property name to the row's
 * binding context, with a Detail button beside them. ViewListEvent is a flat row of string
 * properties whose names match those bindings. Pressing Detail treats the context as a
 * TableEventBaru and reloads that record from the app's database by IDEVENT. It then opens
 * FormEditEvent modally inside a NavigationPage, with the reloaded record as its binding context.
 */
using System;
using System.Linq;
using System.Net.Http;
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorveBex.Views
{
    /// <summary>
    /// Every property is a string, including dates, times and the participant limit, so the cell
    /// shows values exactly as they are stored, with no formatting.
    /// </summary>
    public class ViewListEvent : BaseViewModel
    {
        public string IDEVENT { get; set; }
        public string IDJENISEVENT { get; set; }
        public string NAMAEVENT { get; set; }
        public string FROMDATEEVENT { get; set; }
        public string TODATEEVENT { get; set; }
        public string FROMTIMEEVENT { get; set; }
        public string TOTIMEEVENT { get; set; }
        public string TEMPATEVENT { get; set; }
        public string LOKASIEVENT { get; set; }
        public string DESCEVENT { get; set; }
        public string MAKSPESERTAEVENT { get; set; }
        public string NAMAJENISEVENT { get; set; }
        public string STATUSEVENT { get; set; }
    }

    public class EventListViewCell : ViewCell
    {
        /// <summary>
        /// This is the only label kept as a field. It is bound to IDEVENT but never added to a
        /// layout, so it holds the id without showing it.
        /// </summary>
        ExtendLabel lblIdEvent;

        /// <summary>
        /// Only calls the base method. All bindings are set once in the constructor and follow the
        /// new context on their own.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }

        public EventListViewCell()
        {
            // instantiate each of our views
            lblIdEvent = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black

            };

            Label lblNamaJnsEvent = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black

            };

            Label lblNamaEvent = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black

            };

            Label lblDateEvent = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };

            Label lblDescEvent = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black

            };

            Label lblTimeEvent = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black

            };

            Label lblTempatEvent = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black

            };

            Label lblLokasiEvent = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black

            };

            Label lblStatusEvent = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black

            };


            // set up bindings for each property name
            lblIdEvent.SetBinding(Label.TextProperty, "IDEVENT");
            // Bindings go by property name. A context without a matching property leaves that
            // label empty and throws nothing.
            lblNamaEvent.SetBinding(Label.TextProperty, "NAMAEVENT");
            lblNamaJnsEvent.SetBinding(Label.TextProperty, "NAMAJENISEVENT");
            lblDateEvent.SetBinding(Label.TextProperty, "FROMDATEEVENT");
            // Only the start date and start time are bound. TODATEEVENT and TOTIMEEVENT are not
            // shown.
            lblTimeEvent.SetBinding(Label.TextProperty, "FROMTIMEEVENT");
            lblDescEvent.SetBinding(Label.TextProperty, "DESCEVENT");
            lblTempatEvent.SetBinding(Label.TextProperty, "TEMPATEVENT");
            lblLokasiEvent.SetBinding(Label.TextProperty, "LOKASIEVENT");
            lblStatusEvent.SetBinding(Label.TextProperty, "STATUSEVENT");

            Button btnBooking = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Detail",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                TextColor = Color.White

            };

            // The handler is attached once per cell. Recycled cells keep it and read whatever
            // context they hold when pressed.
            btnBooking.Clicked += BtnBooking_Clicked;

            // This stack is vertical by default, so the labels read top to bottom in the order
            // listed here, not in binding order.
            StackLayout btn = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    lblNamaEvent,
                    lblNamaJnsEvent,
                    lblDescEvent,
                    lblDateEvent,
                    lblTimeEvent,
                    lblTempatEvent,
                    lblLokasiEvent,
                    lblStatusEvent
                }
            };

            var btnView = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 5, 10, 5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                 {
                     btn
                 }
            };

            // In this horizontal row the label column expands to fill the width. The button keeps
            // its natural width at the right, and its Start option pins it to the top.
            StackLayout main = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0, 5, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {

                    btnView, btnBooking

                }

            };

            View = main;

        }

        private async void BtnBooking_Clicked(object sender, EventArgs e)
        {
            // The context must be a TableEventBaru. With any other type, such as ViewListEvent,
            // evnt is null and the next statements throw.
            var evnt = this.BindingContext as TableEventBaru;
            var idEvent = this.lblIdEvent.Text;
            // FirstOrDefault returns null when no row has this IDEVENT, and the detail page then
            // gets a null binding context.
            TableEventBaru ev = App.CARDatabase.Connection.Table<TableEventBaru>().Where(p => p.IDEVENT == evnt.IDEVENT).FirstOrDefault();
            var detailPage = new FormEditEvent(evnt.IDEVENT, 0);
            detailPage.BindingContext = ev;
            // Wrapping the page in a NavigationPage gives the modal its own navigation bar and
            // stack.
            await App.Page.Navigation.PushModalAsync(new NavigationPage(detailPage));
        }
    }
}
