/*
 * Declares the COM interface for reading and changing the splash-screen mode, with a link back to
 * a security manager.
 */
namespace ELBELOR
{
    [global::System.Runtime.InteropServices.Guid("D3DE1117-6EF2-41FD-817D-8BAEFE2538F0")]
    [global::System.Runtime.InteropServices.TypeIdentifier]
    [global::System.Runtime.InteropServices.ComImport]
    public interface ISPISplashScreenManager
    {
        [global::System.Runtime.InteropServices.DispId(1)]
        ISPISecurityManager SecurityManager
        {
            [global::System.Runtime.InteropServices.DispId(1)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
        }

        /// <summary>
        /// The mode is read-only here; changes go through SetSplashMode rather than a setter.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(2)]
        MELRADEXSplashMode SplashMode
        {
            [global::System.Runtime.InteropServices.DispId(2)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
        }

        /// <summary>
        /// It returns a bool result, and the mode is passed as its integer value, for example -2
        /// for Hide or 2000 for Timed.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(3)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool SetSplashMode([global::System.Runtime.InteropServices.In] MELRADEXSplashMode mode);
    }
}
