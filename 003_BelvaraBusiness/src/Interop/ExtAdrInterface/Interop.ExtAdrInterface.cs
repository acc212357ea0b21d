/*
 * Declares two COM interfaces with no managed bodies: each call is forwarded to an external COM
 * object. TypeIdentifier, together with each Guid, lets these local declarations count as
 * equivalent to other definitions that carry the same Guid.
 */
namespace Interop.ExtAdrInterface {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The Guid is the interface identity the runtime requests from the COM object when a caller
    /// casts to IAddress.
    /// </summary>
    [ComImport()]
    [Guid("96E38D6C-F71B-430C-9558-F128500B7E76")]
    [TypeIdentifier()]
    public interface IAddress {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void SetKey([In()] int key);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        short Read([In(), MarshalAs(UnmanagedType.BStr)] string adrId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        short ReadRel([In()] short how);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetData([In()] int code);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        int ShowBrowser([In()] uint wnd, [MarshalAs(UnmanagedType.BStr)] string adrId);
    }
    
    [ComImport()]
    [Guid("74DDF69E-088D-49EE-A39D-8E15D3227046")]
    [TypeIdentifier()]
    public interface IAddressApplication {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        bool Open([In(), MarshalAs(UnmanagedType.BStr)] string name);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Close();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void ShowEditor([In()] uint wnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object NewObject([In()] int type);
    }
}
