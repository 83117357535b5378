/*
 * Calendar page for events that opens as a modal and has its own back control. It highlights two
 * dates and shows a scheduling title for whichever date the user clicks. The constructor hides the
 * navigation bar, hooks up the back tap and sets up the calendar, and the click handler then reads
 * the calendar's selected date.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using XamForms.Controls;

namespace LorveBex.Views
{
    public partial class FormJadwalEvent : ContentPage
    {
        public FormJadwalEvent()
        {
            InitializeComponent();

            //heading label font size
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            // With the bar and its back button hidden, the tap on btnBack is the page's own way
            // back.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            layoutBack.IsVisible = true;
            TapGestureRecognizer TGRback = new TapGestureRecognizer();
            TGRback.Tapped += (s, e) =>
            {
                // Popping the modal stack means the page expects to have been opened with
                // PushModalAsync.
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(TGRback);
            calendar.DateClicked += Calendar_DateClicked;
            // Both highlighted dates stay selectable, and the first is taken two days ahead of the
            // time the page was built.
            calendar.SpecialDates = new List<SpecialDate>
            {
                new SpecialDate(DateTime.Now.AddDays(2))
                {
                    BackgroundColor = Color.Yellow,
                    TextColor = Color.Accent,
                    Selectable = true
                },
                new SpecialDate(DateTime.ParseExact("20/01/2020", "dd/MM/yyyy", CultureInfo.InvariantCulture))
                {
                    BackgroundColor = Color.Red,
                    TextColor = Color.Accent,
                    Selectable = true
                }
            };
        }
        
        private void Calendar_DateClicked(object sender, DateTimeEventArgs e)
        {
            // The alert shows the clicked date's default string beside the date two days from now.
            DisplayAlert("Result", calendar.SelectedDate.Value.ToString() + " " + DateTime.Now.AddDays(2).ToString(), "Ok");
            lblJudulJadwal.IsVisible = true;
            // The date is built without zero padding, so day 5 of month 3 gives "5/3/" followed by
            // the year.
            lblJudulJadwal.Text = "Jadwal Event Tanggal " + calendar.SelectedDate.Value.Day +"/" + calendar.SelectedDate.Value.Month + "/" + calendar.SelectedDate.Value.Year;
        }

    }
}
