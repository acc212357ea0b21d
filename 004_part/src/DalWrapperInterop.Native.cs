internal partial class DalWrapperInterop {
    /// <summary>Copies length ANSI characters of a native string into a managed one.</summary>
    internal static unsafe string MarshalString(sbyte* value, uint length) {
        // Exactly length bytes are read from value, so the native text needs no terminating null;
        // a length above int.MaxValue turns negative in the cast, and the string constructor then
        // throws.
        return new string(value, 0, (int)length);
    }
    // The constructors of the native wrapper classes (their vtables and handle roots), in the native
    // half of this DLL, which is not in this repository.
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Belvara_DAL_Wrapper.DbAccessWrapper* DbAccessWrapper_Construct(Belvara_DAL_Wrapper.DbAccessWrapper* self, Belvara.DAL.DbAccess.IDbAccess dbAccess);
    /// <summary>
    /// MethodImplOptions.Unmanaged marks these entry points as native code in this image, and
    /// SuppressUnmanagedCodeSecurity skips the security stack walk on each call. Each entry point
    /// takes the native storage to build in as self. This one wraps a managed
    /// IZahlungslaufEintragFinder.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Belvara_DAL_Wrapper.ZahlungslaufFinderWrapper* ZahlungslaufFinderWrapper_Construct(Belvara_DAL_Wrapper.ZahlungslaufFinderWrapper* self, Belvara.DAL.Finder.IZahlungslaufEintragFinder finder);
    /// <summary>
    /// Unlike the wrapper above, the finder is built from a native ZahlungslaufFinderWrapper
    /// pointer, so the wrapper is constructed first.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Belvara_DAL_Wrapper.ZahlungslaufFinder* ZahlungslaufFinder_Construct(Belvara_DAL_Wrapper.ZahlungslaufFinder* self, Belvara_DAL_Wrapper.ZahlungslaufFinderWrapper* finderWrapper);
    /// <summary>
    /// The blob-data wrapper takes the managed IBlobData directly, with no intermediate native
    /// wrapper.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Belvara_DAL_Wrapper.BlobDataWrapper* BlobDataWrapper_Construct(Belvara_DAL_Wrapper.BlobDataWrapper* self, Belvara.DAL.Writer.IBlobData blobData);
}
