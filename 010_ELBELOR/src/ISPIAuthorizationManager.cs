/*
 * Declares the COM interface that asks whether a function ID is allowed, whether the user
 * administers the user database, and fetches an authorization set. Every call goes through a
 * runtime callable wrapper to the COM object behind this GUID.
 */
namespace ELBELOR
{
    /// <summary>
    /// TypeIdentifier makes this type equivalent to any other declaration with the same GUID, so
    /// the GUID must stay exactly as the type library defines it.
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("757AA5CD-80F7-437A-8E88-7A93CC28DE5D")]
    [global::System.Runtime.InteropServices.TypeIdentifier]
    [global::System.Runtime.InteropServices.ComImport]
    public interface ISPIAuthorizationManager
    {
        [global::System.Runtime.InteropServices.DispId(1)]
        ISPISecurityManager SecurityManager
        {
            [global::System.Runtime.InteropServices.DispId(1)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
        }

        [global::System.Runtime.InteropServices.DispId(2)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool IsUserDatabaseAdministrator();
        /// <summary>
        /// functionID is marshalled as a BSTR, a length-prefixed COM string that the runtime
        /// allocates and frees around the call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(3)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool IsAuthorized([global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string functionID);
        [global::System.Runtime.InteropServices.DispId(4)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        ISPIAuthorizationSet GetAuthorizations();
    }
}
