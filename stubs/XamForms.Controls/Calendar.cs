// Stand-in for XamForms.Controls.Calendar (XamForms.Controls): a month calendar whose day buttons select a date and raise DateClicked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class DateTimeEventArgs : EventArgs
    {
        public DateTimeEventArgs(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; }
    }

    /// <summary>A date drawn with its own colours.</summary>
    public class SpecialDate
    {
        public SpecialDate(DateTime date)
        {
            Date = date;
        }

        public DateTime Date { get; }
        public Color? BackgroundColor { get; set; }
        public Color? TextColor { get; set; }
        /// <summary>Lets the date be picked where the calendar bars dates; this calendar bars none, so every day can be picked.</summary>
        public bool Selectable { get; set; }
    }

    /// <summary>Shows one month (the current one at first) as a title, buttons to the previous and next month and one button
    /// per day; tapping a day sets SelectedDate and raises DateClicked.</summary>
    public class Calendar : ContentView
    {
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(Calendar), null, BindingMode.TwoWay);

        public static readonly BindableProperty SpecialDatesProperty = BindableProperty.Create(nameof(SpecialDates), typeof(List<SpecialDate>), typeof(Calendar), null,
            propertyChanged: (bindable, oldValue, newValue) => ((Calendar)bindable).ShowMonth());

        readonly Label title = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Center };
        readonly Grid days = new Grid { ColumnSpacing = 1, RowSpacing = 1 };
        DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        public event EventHandler<DateTimeEventArgs> DateClicked;

        public Calendar()
        {
            var previous = new Button { Text = "<" };
            previous.Clicked += (s, e) => { month = month.AddMonths(-1); ShowMonth(); };
            var next = new Button { Text = ">" };
            next.Clicked += (s, e) => { month = month.AddMonths(1); ShowMonth(); };
            for (int column = 0; column < 7; column++)
                days.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { previous, title, next } },
                    days
                }
            };
            ShowMonth();
        }

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public List<SpecialDate> SpecialDates
        {
            get { return (List<SpecialDate>)GetValue(SpecialDatesProperty); }
            set { SetValue(SpecialDatesProperty, value); }
        }

        /// <summary>Lays out the shown month: a row of day names, then the days under their weekday.</summary>
        void ShowMonth()
        {
            var format = CultureInfo.CurrentCulture.DateTimeFormat;
            title.Text = month.ToString("MMMM yyyy", CultureInfo.CurrentCulture);
            days.Children.Clear();
            for (int column = 0; column < 7; column++)
                days.Children.Add(new Label { Text = format.ShortestDayNames[(column + (int)format.FirstDayOfWeek) % 7], HorizontalTextAlignment = TextAlignment.Center }, column, 0);
            int offset = ((int)month.DayOfWeek - (int)format.FirstDayOfWeek + 7) % 7;
            for (var date = month; date.Month == month.Month; date = date.AddDays(1))
            {
                var day = date;
                var button = new Button { Text = day.Day.ToString(CultureInfo.InvariantCulture) };
                var special = SpecialDates?.LastOrDefault(d => d.Date.Date == day);
                if (special?.BackgroundColor != null)
                    button.BackgroundColor = special.BackgroundColor.Value;
                if (special?.TextColor != null)
                    button.TextColor = special.TextColor.Value;
                button.Clicked += (s, e) =>
                {
                    SelectedDate = day;
                    DateClicked?.Invoke(this, new DateTimeEventArgs(day));
                };
                int cell = offset + day.Day - 1;
                days.Children.Add(button, cell % 7, cell / 7 + 1);
            }
        }
    }
}
