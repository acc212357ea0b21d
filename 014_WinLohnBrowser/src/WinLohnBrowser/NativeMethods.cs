/*
 * Wraps the kernel32 functions for loading a native DLL at run time, finding one of its exports by
 * name, and unloading it again.
 */
using System;
using System.Runtime.InteropServices;

namespace WinLohnBrowser
{
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);
    }
}
