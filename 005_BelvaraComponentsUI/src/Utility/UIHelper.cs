using System.Windows;
using System.Windows.Media;

namespace Belvara.Components.Utility
{
    public static class UIHelper
    {
        /// <summary>The first element of type T below the parent in the visual tree (depth first), or null.</summary>
        public static T GetVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var result = child as T ?? GetVisualChild<T>(child);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
    }
}
