/*
 * Maps a bool to one of two configurable texts and back; a null or non-bool value shows FalseText.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace cytarel.elm.transmitter.gui.views.common.converters
{
    public class BoolToStringConverter : IValueConverter
    {
        public string TrueText { get; set; }
        public string FalseText { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as bool? ?? false) ? TrueText : FalseText;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only text equal to TrueText gives true, and any other text gives false; if TrueText
            // is null, a null value matches it.
            return value as string == TrueText;
        }
    }
}
