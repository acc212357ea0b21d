/*
 * Defines an attached bool property, AutoScroll, that scrolls a ScrollViewer to the bottom when
 * the value changes to true on it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ELBELOR.Auth0
{
    public static class ScrollbarAutoHelper
    {
        public static readonly DependencyProperty AutoScrollProperty =
        DependencyProperty.RegisterAttached("AutoScroll", typeof(bool), typeof(ScrollbarAutoHelper),
        new PropertyMetadata(false, AutoScrollPropertyChanged));
        public static bool GetAutoScroll(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoScrollProperty);
        }
        public static void SetAutoScroll(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoScrollProperty, value);
        }
        /// <summary>
        /// WPF calls this only when the value actually changes, so it scrolls once per
        /// false-to-true change; targets other than ScrollViewer and changes to false do nothing.
        /// </summary>
        private static void AutoScrollPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ScrollViewer scroll)
            {
                if ((bool)e.NewValue)
                {
                    scroll.ScrollToBottom();
                }
            }
        }
    }
}
