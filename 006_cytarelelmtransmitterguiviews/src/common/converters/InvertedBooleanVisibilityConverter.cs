/*
 * Shows an element when the value is false, null or not a bool, and collapses it when true;
 * converting back yields true only for Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace cytarel.elm.transmitter.gui.views.common.converters
{
    public class InvertedBooleanVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool? boolVal = value as bool?;

            // GetValueOrDefault treats a null or non-bool value as false, so the element stays
            // visible.
            if (boolVal.GetValueOrDefault())
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Visible and Hidden both map back to false.
            if (value as Visibility? == Visibility.Collapsed)
            {
                return true;
            }
            return false;
        }
    }
}
