/*
 * Declares the COM interface for a credentials record: a read-only emptiness flag, plus a user
 * name and password hash that can be read and written. The values are held by the COM object, so
 * each property access is a call across the interop boundary rather than a field read.
 */
namespace ELBELOR
{
    [global::System.Runtime.InteropServices.Guid("11C01A9C-6C30-4052-A5FC-7F07805FDC20")]
    [global::System.Runtime.InteropServices.TypeIdentifier]
    [global::System.Runtime.InteropServices.ComImport]
    public interface ISPICredentials
    {
        /// <summary>
        /// Only a getter is declared, so callers can read this flag but cannot set it through this
        /// interface.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(1)]
        bool IsEmpty
        {
            [global::System.Runtime.InteropServices.DispId(1)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
        }
        [global::System.Runtime.InteropServices.DispId(2)]
        string UserName
        {
            [global::System.Runtime.InteropServices.DispId(2)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            // The getter and setter share DispId 2 because IDispatch treats a property as one
            // member with separate get and put calls.
            [global::System.Runtime.InteropServices.DispId(2)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }
        /// <summary>
        /// Like UserName, this is marshalled as a BSTR in both directions, so the value is copied
        /// into and out of COM string memory on every access.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(3)]
        string PasswordHash
        {
            [global::System.Runtime.InteropServices.DispId(3)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get;
            [global::System.Runtime.InteropServices.DispId(3)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set;
        }
    }
}
