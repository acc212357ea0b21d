/*
 * Declares a COM interface imported by its GUID, whose members are called on the native object. It
 * has a security manager property, calls that return or take ISPICredentials, a bool status query,
 * and a void Logout.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ELBELOR;
#pragma warning disable IDE1006 // Benennungsstile
/// <summary>
/// With ComImport, the members map to the native interface slots in declaration order, so they must
/// not be reordered; the DispId values 1 to 6 serve late-bound calls.
/// </summary>
[ComImport]
[Guid("89D27448-4B8D-4B4A-97B9-CBB3D591C290")]
public interface ISPIAuthenticationManager
{
    [DispId(1)]
    ISPISecurityManager SecurityManager { [MethodImpl(MethodImplOptions.InternalCall)][DispId(1)][return: MarshalAs(UnmanagedType.Interface)] get; }
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    [return: MarshalAs(UnmanagedType.Interface)]
    ISPICredentials AcquireCredentials([In] bool forceInteractive, [In] bool allowCredentialsPersistence);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    bool Authenticate([In][MarshalAs(UnmanagedType.Interface)] ISPICredentials credentials);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    bool IsAuthenticated();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(5)]
    [return: MarshalAs(UnmanagedType.Interface)]
    ISPICredentials GetAuthenticatedCredentials();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(6)]
    void Logout();
}
#pragma warning restore IDE1006 // Benennungsstile
