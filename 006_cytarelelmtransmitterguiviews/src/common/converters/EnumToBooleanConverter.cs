/*
 * Converts an enum value to whether it equals the member named by the string parameter, and
 * converts back to that member when the target is true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace cytarel.elm.transmitter.gui.views.common.converters
{
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var refParam = parameter as string;
            if (refParam == null)
                return DependencyProperty.UnsetValue;

            // A null value, or a value not defined in its enum (such as a cast integer with no
            // member), gives UnsetValue instead of false.
            if (value == null || !Enum.IsDefined(value.GetType(), value))
                return DependencyProperty.UnsetValue;

            // The parameter must name a member of the value's own enum type, otherwise Enum.Parse
            // throws.
            return Enum.Parse(value.GetType(), refParam).Equals(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var refParam = parameter as string;
            if (refParam == null)
                return DependencyProperty.UnsetValue;

            // A false target returns Binding.DoNothing, so the source keeps its current value.
            if (value is bool && !(bool) value)
                return Binding.DoNothing;

            // The parameter is parsed against targetType, the type of the bound source property.
            return Enum.Parse(targetType, refParam);
        }
    }
}
