using System.Windows.Forms;

namespace Belvara.Components.UI
{
    /// <summary>Shows the wait cursor while the program is busy; WinForms resets it when the program is idle again.</summary>
    public static class BusyStateHelper
    {
        public static void SetBusyState()
        {
            if (Application.OpenForms.Count > 0)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
        }
    }
}
