/*
 * Converts a System.Drawing icon into a WPF ImageSource by building a bitmap source from the
 * icon's native handle.
 */
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows;

namespace Belvara.Components.UI.Extension
{
    public static class IconExtension
    {
        public static ImageSource ToImageSource(this Icon icon)
        {
            // An empty rectangle takes the whole icon, and empty size options keep its own pixel
            // size.
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
