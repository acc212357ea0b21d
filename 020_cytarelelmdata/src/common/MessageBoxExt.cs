using System;
using System.Windows;

namespace cytarel.elm.data.common
{
    /// <summary>
    /// Message boxes under the program's title. The boxes that only report (one OK button) live
    /// in this class and the question boxes in its base, so code that only reports names no WPF
    /// type and its methods load where WPF is absent (Mono); the box itself still needs WPF.
    /// </summary>
    public class MessageBoxExt : QuestionBox
    {
        public static void Show(Exception e) => ShowError(e.Message);

        public static void ShowError(string text) => Show(text, null, MessageBoxButton.OK, MessageBoxImage.Error);
    }

    public class QuestionBox
    {
        private static string _title = string.Empty;

        public static void SetTitle(string title) => _title = title ?? string.Empty;

        /// <summary>
        /// A null caption shows the program's title.
        /// </summary>
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton buttons, MessageBoxImage image) =>
            MessageBox.Show(text, caption ?? _title, buttons, image);
    }

    /// <summary>
    /// Shows the wait cursor until disposed.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly System.Windows.Input.Cursor _previous = System.Windows.Input.Mouse.OverrideCursor;

        public WaitCursor() => System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

        public void Dispose() => System.Windows.Input.Mouse.OverrideCursor = _previous;
    }
}
