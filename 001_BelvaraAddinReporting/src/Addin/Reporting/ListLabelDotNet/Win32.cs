/*
 * Imports user32 GetKeyState to query a virtual key's current state.
 */
using System.Runtime.InteropServices;

namespace Addin.Reporting.ListLabelDotNet
{
   public class Win32
   {
      [DllImport("user32.dll")]
      public static extern short GetKeyState(int key);
   }
}
