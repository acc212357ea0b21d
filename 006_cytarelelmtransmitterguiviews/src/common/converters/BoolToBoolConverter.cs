/*
 * WPF value converter that turns a bool into an equality test against a bool given as the binding
 * parameter, and maps back only when the target reports true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace cytarel.elm.transmitter.gui.views.common.converters
{
    public class BoolToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool refParam;
            // If value or parameter is null, or the parameter text does not parse as a bool, the
            // value passes through unchanged. Example: value false with parameter "False" gives
            // true.
            if (value != null && parameter != null && bool.TryParse(parameter.ToString(), out refParam))
            {
                if ((bool) value == refParam)
                    return true;
                else
                    return false;
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool refParam;
            // Only a true target value with a parseable parameter writes the parsed parameter
            // back. For example, a checked control with parameter "False" sets the source to
            // false.
            if (value is bool && (bool) value && parameter != null && bool.TryParse(parameter.ToString(), out refParam))
                return refParam;
            // A true value with an unparseable parameter returns the raw parameter. A false value
            // returns UnsetValue, so the source is not written.
            if (value is bool)
                return (bool) value ? parameter : DependencyProperty.UnsetValue;

            return DependencyProperty.UnsetValue;
        }
    }
}
