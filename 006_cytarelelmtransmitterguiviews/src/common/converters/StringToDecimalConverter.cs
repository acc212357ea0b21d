/*
 * Converts between invariant-culture number strings and decimals rounded to AfterComma places,
 * with a negative AfterComma treated as zero. Convert parses a string into a decimal, and
 * ConvertBack formats a decimal as a string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace cytarel.elm.transmitter.gui.views.common.converters
{
    public class StringToDecimalConverter : IValueConverter
    {
        public int AfterComma { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var decimalPlaces = AfterComma < 0 ? 0 : AfterComma;
            decimal localValue = default(decimal);

            if (value is string stringRepresentation && !string.IsNullOrEmpty(stringRepresentation))
            {
                // If parsing fails, TryParse sets localValue to zero. NumberStyles.Number accepts
                // thousands separators, so "1,234.5" parses to 1234.5.
                decimal.TryParse(stringRepresentation, NumberStyles.Number, CultureInfo.InvariantCulture, out localValue);
            }

            // decimal.Round defaults to round-half-to-even: with AfterComma 2, "12.345" becomes
            // 12.34 and "12.355" becomes 12.36.
            return decimal.Round(localValue, decimalPlaces);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var decimalPlaces = AfterComma < 0 ? 0 : AfterComma;
            decimal localValue = default(decimal);

            // Any value that is not a decimal, including null, is written back as "0".
            if (value is decimal)
            {
                var decimalValue = (decimal)value;
                localValue = decimalValue;
            }

            // Output always uses '.' as the separator, and Round never pads digits, so 1.5 with
            // AfterComma 2 becomes "1.5".
            return decimal.Round(localValue, decimalPlaces).ToString(CultureInfo.InvariantCulture);
        }
    }
}
