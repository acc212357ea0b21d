using System.Windows;

namespace Belvara.Components.UI
{
    /// <summary>A window whose size, position and marked view-model values are kept in the UI configuration.</summary>
    public interface IUIConfigWindow
    {
        Window WpfWindow { get; }

        /// <summary>Copies the window's current UI state into its data context before it is saved.</summary>
        void SaveUISettingsToDataContext();
    }
}
