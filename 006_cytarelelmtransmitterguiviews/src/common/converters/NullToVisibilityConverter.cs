/*
 * Collapses an element for null or for an empty enumerable and shows it otherwise. Strings are
 * enumerable, so an empty string also collapses.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace cytarel.elm.transmitter.gui.views.common.converters
{
    public class NullToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Visibility.Collapsed;

            // gibt es eine Collection und enthaelt keine Elemente
            var collection = value as IEnumerable;
            if (collection != null)
            {
                // MoveNext only checks for a first element, so the collection is never fully
                // counted.
                return collection.GetEnumerator().MoveNext()? Visibility.Visible: Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way, so converting back throws.
            throw new NotImplementedException();
        }
    }
}
