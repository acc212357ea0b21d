/*
 * Declares the COM interface that leads back to a security manager and asks for a connection to
 * the licence server.
 */
namespace ELBELOR
{
    [global::System.Runtime.InteropServices.Guid("959F3628-0FFF-4A6F-BD36-888ADA0874DF")]
    [global::System.Runtime.InteropServices.TypeIdentifier]
    [global::System.Runtime.InteropServices.ComImport]
    public interface ISPILicenceManager
    {
        [global::System.Runtime.InteropServices.DispId(1)]
        ISPISecurityManager SecurityManager
        {
            [global::System.Runtime.InteropServices.DispId(1)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
        }

        /// <summary>
        /// A false result reports failure as a value, while an error HRESULT from the COM side
        /// surfaces instead as a COMException.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(2)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool ConnectToLicenceServer();
    }
}
