/*
 * Maps between int values and their text for data bindings, leaving any value that is not an int,
 * or not parseable text, unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public class IntegerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
                return value.ToString();

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int i;
            // A non-string value becomes null here, so TryParse fails and the original object is
            // returned as is.
            if (int.TryParse(value as string, out i))
                return i;

            return value;
        }
    }
}
