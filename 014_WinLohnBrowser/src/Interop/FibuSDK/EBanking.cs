/*
 * Declares an interface reached only through IDispatch, so each member is invoked by its DispId;
 * TypeIdentifier makes it type-equivalent to the same interface in the registered COM library.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.FibuSDK
{
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("C0ECC25D-B40F-4AD3-9971-B96F4F5A8291")]
    public interface EBanking
    {
        [DispId(3)]
        string PoolPfad { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Returns a pool name built from the file name, type and sequence number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4), PreserveSig] [return: MarshalAs(UnmanagedType.BStr)]
        string PoolnamenErstellen([MarshalAs(UnmanagedType.BStr)] string DateiName, int Typ, int SequenzNummer);

        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        int SequenzNummerErstellen(int SequenzBasis);
    }
}
