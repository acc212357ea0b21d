/*
 * Declares the COM interface that holds client details for the security layer: a version string
 * and a client kind. Both are read-write properties whose values live on the COM object.
 * SecurityManager leads back to a security manager.
 */
namespace ELBELOR
{
    /// <summary>
    /// The GUID identifies this interface both for QueryInterface and, through TypeIdentifier, for
    /// type equivalence.
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("6E1B014D-0D9A-428F-830B-B2EC5624E390")]
    [global::System.Runtime.InteropServices.TypeIdentifier]
    [global::System.Runtime.InteropServices.ComImport]
    public interface ISPIPropertyManager
    {
        [global::System.Runtime.InteropServices.DispId(1)]
        ISPISecurityManager SecurityManager
        {
            [global::System.Runtime.InteropServices.DispId(1)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
        }

        /// <summary>
        /// The version is exchanged as a BSTR in both directions, and nothing here puts a format on
        /// it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(2)]
        string ClientVersion
        {
            [global::System.Runtime.InteropServices.DispId(2)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [global::System.Runtime.InteropServices.DispId(2)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }
        /// <summary>
        /// Enums go across as their integer values, so the numbers in MELRADEXClientType must match the
        /// COM definition.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(3)]
        MELRADEXClientType ClientType
        {
            [global::System.Runtime.InteropServices.DispId(3)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            // The setter passes the enum's integer value in. A value outside MELRADEXClientType,
            // such as 7, is still passed as it is, because a C# enum can hold any integer of its
            // underlying type.
            [global::System.Runtime.InteropServices.DispId(3)]
            [param: global::System.Runtime.InteropServices.In]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }
    }
}
