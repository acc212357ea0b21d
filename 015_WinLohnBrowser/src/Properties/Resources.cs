using System.Drawing;

namespace WinLohnBrowser.Properties
{
    /// <summary>
    /// Status icons of the declaration grid (blank placeholders: the original images are not in
    /// the sources).
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap info => Blank();
        internal static Bitmap Error => Blank();
        internal static Bitmap warn => Blank();
        internal static Bitmap ok => Blank();
        internal static Bitmap Stop => Blank();

        private static Bitmap Blank()
        {
            return new Bitmap(25, 25);
        }
    }
}
