/*
 * Maps integer codes to configurable texts: 1 gives Male and 2 gives Female. Null, non-int values
 * such as a long, and any other code give an empty string. Converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace cytarel.elm.transmitter.gui.views.common.converters
{
    public class SexConverter : IValueConverter
    {
        public string Male { get; set; }
        public string Female { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as int? ?? 0)
            {
                case 1: return Male;
                case 2: return Female;
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
