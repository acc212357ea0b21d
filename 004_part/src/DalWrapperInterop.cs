internal partial class DalWrapperInterop {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* block, uint size);
    /// <summary>
    /// Allocates size bytes of native memory for the wrapper objects built in this class. Every
    /// caller checks the result for null before constructing into it. On null it skips construction
    /// and returns null to native code instead of throwing.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(uint size);
    /// <summary>
    /// Imported from the MFC runtime with the thiscall convention, so the CSimpleString pointer
    /// travels as the object pointer rather than as an ordinary argument. The sbyte* result points
    /// at an 8-bit character buffer owned by the string object. SetLastError makes the marshaller
    /// save the thread's last Win32 error after the call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("mfc140.dll", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* GetString(ATL.CSimpleString* str);
    /// <summary>
    /// Returns the character count of the same string object. ToManagedString pairs this with
    /// GetString, so the conversion gets an explicit length along with the buffer pointer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("mfc140.dll", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetLength(ATL.CSimpleString* str);
    /// <summary>
    /// Runs the MFC base-class exit routine on the application object. App_ExitInstance returns its
    /// result unchanged as the exit code, after it has detached the assembly resolver.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("mfc140.dll", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ExitInstanceBase(CWinApp* app);
    /// <summary>
    /// Reads the access mode from the managed properties object whose GCHandle sits 4 bytes into
    /// the native wrapper. The enum is converted by numeric value only, so a mode keeps its meaning
    /// across the boundary only while both enum types use the same numbering.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbAccessMode BtrieveWrapperProperties_GetDbAccessMode(Belvara_DAL_Wrapper.BtrieveWrapperPropertiesWrapper* self) {
        return (Belvara_DAL_Wrapper.DbAccessMode)GetBtrieveWrapperProperties((BtrievePropertiesRoot*)((nint)self + 4)).DbAccessMode;
    }
    /// <summary>
    /// Setter counterpart. C# enum casts do no range check, so a native number with no matching
    /// managed member is stored as it is.
    /// </summary>
    internal static unsafe void BtrieveWrapperProperties_SetDbAccessMode(Belvara_DAL_Wrapper.BtrieveWrapperPropertiesWrapper* self, Belvara_DAL_Wrapper.DbAccessMode dbAccessMode) {
        GetBtrieveWrapperProperties((BtrievePropertiesRoot*)((nint)self + 4)).DbAccessMode = (Belvara.DAL.Btrieve.Wrapper.DbAccessMode)dbAccessMode;
    }
    /// <summary>
    /// Every Get... helper in this class follows this pattern. The root points at a 32-bit slot
    /// holding a GCHandle value, which is widened to an IntPtr, turned back into a GCHandle and
    /// dereferenced. A zero slot makes the GCHandle conversion throw InvalidOperationException. A
    /// target of another type makes the interface cast throw InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Belvara.DAL.Btrieve.Wrapper.IBtrieveWrapperProperties GetBtrieveWrapperProperties(BtrievePropertiesRoot* root) {
        // Reading the slot as int ties the layout to 4-byte handles. This matches the 4-byte
        // spacing of every field offset used in this class (4, 8, 12, 16, 20).
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (Belvara.DAL.Btrieve.Wrapper.IBtrieveWrapperProperties)gcHandle.Target;
    }
    /// <summary>
    /// Returns the native pointer stored at offset 8 of the wrapper. No managed call is made, so
    /// the GCHandle at offset 4 is not read here.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.IBtrieveWrapperProperties* BtrieveWrapper_GetProperties(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self) {
        return *(Belvara_DAL_Wrapper.IBtrieveWrapperProperties**)((nint)self + 8);
    }
    /// <summary>
    /// Same shape as the properties getter, one 4-byte slot further on at offset 12.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.IDbMigrationProperties* BtrieveWrapper_GetMigrationProperties(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self) {
        return *(Belvara_DAL_Wrapper.IDbMigrationProperties**)((nint)self + 12);
    }
    /// <summary>
    /// Each record-and-key operation follows the same steps. It wraps the two native interface
    /// pointers in DbRecordDataWrapper and DbKeyDataWrapper, so the managed method receives objects
    /// rather than raw pointers. It then resolves the managed wrapper from the handle at offset 4
    /// and returns the status converted by number. The record wrapper is built first; if either
    /// constructor throws, the managed call is never made.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_InitLocalStorage(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        // The status crosses the boundary as a plain number. A managed status with no matching
        // native member is still returned unchanged.
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).InitLocalStorage(recordWrapper, keyWrapper);
    }
    /// <summary>
    /// Takes the same pair of arguments as InitLocalStorage and is dispatched the same way; only
    /// the managed method called differs.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_ClearLocalStorage(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).ClearLocalStorage(recordWrapper, keyWrapper);
    }
    /// <summary>
    /// The positioned reads from here down to ReadLessOrEqual differ only in the managed method
    /// they call. Fresh wrappers are created on every call rather than cached between calls.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_ReadFirst(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).ReadFirst(recordWrapper, keyWrapper);
    }
    /// <summary>
    /// Same wrapping as ReadFirst, with the managed ReadLast as the target; the caller's record and
    /// key objects are reached only through the two wrappers.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_ReadLast(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).ReadLast(recordWrapper, keyWrapper);
    }
    /// <summary>
    /// Record wrapper first, key wrapper second, then dispatch to the managed ReadEqual.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_ReadEqual(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).ReadEqual(recordWrapper, keyWrapper);
    }
    /// <summary>
    /// Takes no cursor argument; whatever position ReadNext moves from is held by the managed
    /// object, not by this layer.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_ReadNext(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).ReadNext(recordWrapper, keyWrapper);
    }
    /// <summary>
    /// Mirror of ReadNext, dispatched to ReadPrevious with the same two wrappers.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_ReadPrevious(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).ReadPrevious(recordWrapper, keyWrapper);
    }
    /// <summary>
    /// ReadGreater and the three comparison reads after it use the same wrapping and status
    /// conversion as ReadEqual.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_ReadGreater(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).ReadGreater(recordWrapper, keyWrapper);
    }
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_ReadGreaterOrEqual(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).ReadGreaterOrEqual(recordWrapper, keyWrapper);
    }
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_ReadLess(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).ReadLess(recordWrapper, keyWrapper);
    }
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_ReadLessOrEqual(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).ReadLessOrEqual(recordWrapper, keyWrapper);
    }
    /// <summary>
    /// The key-only operations from here to KeyLessOrEqual take no record data, so only one wrapper
    /// is built. The status conversion is the same as for the reads.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_KeyFirst(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).KeyFirst(keyWrapper);
    }
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_KeyLast(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).KeyLast(keyWrapper);
    }
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_KeyEqual(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).KeyEqual(keyWrapper);
    }
    /// <summary>
    /// Like ReadNext, KeyNext carries no position argument; any position is kept by the managed
    /// object.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_KeyNext(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).KeyNext(keyWrapper);
    }
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_KeyPrevious(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).KeyPrevious(keyWrapper);
    }
    /// <summary>
    /// KeyGreater and the three comparison key operations after it differ only in the managed
    /// method called.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_KeyGreater(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).KeyGreater(keyWrapper);
    }
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_KeyGreaterOrEqual(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).KeyGreaterOrEqual(keyWrapper);
    }
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_KeyLess(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).KeyLess(keyWrapper);
    }
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_KeyLessOrEqual(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).KeyLessOrEqual(keyWrapper);
    }
    /// <summary>
    /// Update, Insert and Delete pass only a record wrapper; no key wrapper is created for them.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_Update(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData) {
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).Update(recordWrapper);
    }
    /// <summary>
    /// Same shape as Update, dispatched to the managed Insert.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_Insert(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData) {
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).Insert(recordWrapper);
    }
    /// <summary>
    /// Same shape as Update, dispatched to the managed Delete.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_Delete(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData) {
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).Delete(recordWrapper);
    }
    /// <summary>
    /// Transaction calls carry no data, and the native caller sees only the numeric status. This
    /// layer keeps no transaction state of its own, so it does not enforce Begin before Commit or
    /// Rollback.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_BeginTransaction(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self) {
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).BeginTransaction();
    }
    /// <summary>
    /// Forwards to the managed CommitTransaction and returns its status by number.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_CommitTransaction(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self) {
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).CommitTransaction();
    }
    /// <summary>
    /// Forwards to the managed RollbackTransaction and returns its status by number.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_RollbackTransaction(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self) {
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).RollbackTransaction();
    }
    /// <summary>
    /// The position is passed on unchanged as a 16-bit value, so only 0 through 65535 can be
    /// expressed.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_ReadRecordAtPosition(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData, ushort position) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).ReadRecordAtPosition(recordWrapper, keyWrapper, position);
    }
    /// <summary>
    /// Same two-wrapper pattern as the positioned reads, dispatched to ReadRecordWithId.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_ReadRecordWithId(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_DAL_Wrapper.IDbRecordData* recordData, Belvara_DAL_Wrapper.IDbKeyData* keyData) {
        Belvara_DAL_Wrapper.DbKeyDataWrapper keyWrapper;
        Belvara_DAL_Wrapper.DbRecordDataWrapper recordWrapper = new Belvara_DAL_Wrapper.DbRecordDataWrapper(recordData);
        keyWrapper = new Belvara_DAL_Wrapper.DbKeyDataWrapper(keyData);
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).ReadRecordWithId(recordWrapper, keyWrapper);
    }
    /// <summary>
    /// The table type is converted into the managed enum by numeric value. Both it and the table ID
    /// are forwarded without validation.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DbStatusCode BtrieveWrapper_CreateTable(Belvara_DAL_Wrapper.BtrieveWrapperWrapper* self, Belvara_Components_Wrapper.DbTableType dbTableType, int tableID) {
        return (Belvara_DAL_Wrapper.DbStatusCode)GetBtrieveWrapper((BtrieveWrapperRoot*)((nint)self + 4)).CreateTable((Belvara.Components.DbTableType)dbTableType, tableID);
    }
    /// <summary>
    /// Same handle lookup as GetBtrieveWrapperProperties. The root here is the slot at offset 4 of
    /// a BtrieveWrapperWrapper.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Belvara.DAL.Btrieve.Wrapper.IBtrieveWrapper GetBtrieveWrapper(BtrieveWrapperRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (Belvara.DAL.Btrieve.Wrapper.IBtrieveWrapper)gcHandle.Target;
    }
    /// <summary>
    /// Converts a native CString using the buffer and length from the two MFC imports. The int
    /// length is reinterpreted as uint before it is passed on.
    /// </summary>
    internal static unsafe string ToManagedString(ATL.CString* value) {
        return MarshalString(GetString((ATL.CSimpleString*)value), (uint)GetLength((ATL.CSimpleString*)value));
    }
    /// <summary>
    /// Asks the managed factory for an access object for the given path. When one comes back, it
    /// places a 24-byte native DbAccessWrapper around it. A null from the factory returns null
    /// before anything is allocated.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.IDbAccess* DbAccessFactory_TryCreateDbAccess(ATL.CString* mandatePath) {
        Belvara.DAL.DbAccess.IDbAccess dbAccess = Belvara.DAL.DbAccess.DbAccessFactory.TryCreateDbAccess(ToManagedString(mandatePath));
        if (null == dbAccess) {
            return null;
        }
        // 24 bytes covers six 4-byte slots. The handle root is at offset 4, and the four native
        // pointers are read at offsets 8, 12, 16 and 20 by the DbAccess getters below (20 + 4 =
        // 24).
        Belvara_DAL_Wrapper.DbAccessWrapper* memory = (Belvara_DAL_Wrapper.DbAccessWrapper*)@new(24u);
        Belvara_DAL_Wrapper.DbAccessWrapper* wrapper = null;
        // The flag becomes true only after construction returns. The finally block therefore frees
        // the memory only when DbAccessWrapper_Construct threw, and that exception then continues
        // to the caller.
        bool constructed = false;
        try {
            // If allocation failed, construction is skipped but the flag is still set. The method
            // then returns null without calling delete.
            if (memory != null) {
                wrapper = DbAccessWrapper_Construct(memory, dbAccess);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(memory, 24u);
            }
        }
        // A C# pointer cast does not adjust the address, so the native side receives the wrapper's
        // own address as its IDbAccess pointer.
        return (Belvara_DAL_Wrapper.IDbAccess*)wrapper;
    }
    /// <summary>
    /// Both strings are converted before the managed check runs. The result is marshalled as a
    /// single byte (U1), so the native side must read a one-byte bool, not a 4-byte BOOL.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DbAccessFactory_CheckIfExists(ATL.CString* mandatePath, ATL.CString* databaseName) {
        string managedMandatePath = ToManagedString(mandatePath);
        string managedDatabaseName = ToManagedString(databaseName);
        return Belvara.DAL.DbAccess.DbAccessFactory.CheckIfExists(managedMandatePath, managedDatabaseName);
    }
    /// <summary>
    /// DalType and DbmsType are read from the managed object on every call. The four getters after
    /// them instead return native pointers stored in the wrapper.
    /// </summary>
    internal static unsafe Belvara_Components_Wrapper.DalType DbAccess_GetDalType(Belvara_DAL_Wrapper.DbAccessWrapper* self) {
        return (Belvara_Components_Wrapper.DalType)GetDbAccess((DbAccessRoot*)((nint)self + 4)).DalType;
    }
    internal static unsafe Belvara_Components_Wrapper.DbmsType DbAccess_GetDbmsType(Belvara_DAL_Wrapper.DbAccessWrapper* self) {
        return (Belvara_Components_Wrapper.DbmsType)GetDbAccess((DbAccessRoot*)((nint)self + 4)).DbmsType;
    }
    /// <summary>
    /// Mandate configuration pointer stored at offset 8; no managed code runs.
    /// </summary>
    internal static unsafe Belvara_Components_Wrapper.IMandateConfiguration* DbAccess_GetMandateConfiguration(Belvara_DAL_Wrapper.DbAccessWrapper* self) {
        return *(Belvara_Components_Wrapper.IMandateConfiguration**)((nint)self + 8);
    }
    /// <summary>
    /// Native wrapper pointer stored at offset 12.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.IBtrieveWrapper* DbAccess_GetBtrieveWrapper(Belvara_DAL_Wrapper.DbAccessWrapper* self) {
        return *(Belvara_DAL_Wrapper.IBtrieveWrapper**)((nint)self + 12);
    }
    /// <summary>
    /// Lock manager pointer stored at offset 16.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.ILockManager* DbAccess_GetLockManager(Belvara_DAL_Wrapper.DbAccessWrapper* self) {
        return *(Belvara_DAL_Wrapper.ILockManager**)((nint)self + 16);
    }
    /// <summary>
    /// Measuring pointer stored at offset 20, the last slot of the 24-byte allocation.
    /// </summary>
    internal static unsafe Belvara_Components_Wrapper.IDbMeasuring* DbAccess_GetDbMeasuring(Belvara_DAL_Wrapper.DbAccessWrapper* self) {
        return *(Belvara_Components_Wrapper.IDbMeasuring**)((nint)self + 20);
    }
    /// <summary>
    /// The managed result enum is returned by numeric value. Whether a session was already open is
    /// decided by the managed object, not here.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.OpenSessionResult DbAccess_TryOpenSessionIfNotOpen(Belvara_DAL_Wrapper.DbAccessWrapper* self) {
        return (Belvara_DAL_Wrapper.OpenSessionResult)GetDbAccess((DbAccessRoot*)((nint)self + 4)).TryOpenSessionIfNotOpen();
    }
    /// <summary>
    /// The lock type is converted by number into the managed enum. The success flag is marshalled
    /// as one byte.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DbAccess_TryGetExclusiveLock(Belvara_DAL_Wrapper.DbAccessWrapper* self, Belvara_DAL_Wrapper.ExclusiveLockType exclusiveLockType) {
        return GetDbAccess((DbAccessRoot*)((nint)self + 4)).TryGetExclusiveLock((Belvara.DAL.DbAccess.ExclusiveLockType)exclusiveLockType);
    }
    /// <summary>
    /// This layer keeps no record of acquired locks, so the release is forwarded whether or not an
    /// earlier TryGetExclusiveLock succeeded.
    /// </summary>
    internal static unsafe void DbAccess_ReleaseExclusiveLock(Belvara_DAL_Wrapper.DbAccessWrapper* self, Belvara_DAL_Wrapper.ExclusiveLockType exclusiveLockType) {
        GetDbAccess((DbAccessRoot*)((nint)self + 4)).ReleaseExclusiveLock((Belvara.DAL.DbAccess.ExclusiveLockType)exclusiveLockType);
    }
    /// <summary>
    /// The managed update result is handed back by numeric value, with no interpretation in
    /// between.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.DatabaseVersionUpdateResult DbAccess_TryUpdateDatabaseVersion(Belvara_DAL_Wrapper.DbAccessWrapper* self) {
        return (Belvara_DAL_Wrapper.DatabaseVersionUpdateResult)GetDbAccess((DbAccessRoot*)((nint)self + 4)).TryUpdateDatabaseVersion();
    }
    /// <summary>
    /// Resolves the managed access object from the slot at offset 4 of a DbAccessWrapper, using the
    /// same lookup as the other Get helpers.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Belvara.DAL.DbAccess.IDbAccess GetDbAccess(DbAccessRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (Belvara.DAL.DbAccess.IDbAccess)gcHandle.Target;
    }
    /// <summary>
    /// Uses the handle at offset 4 of the lock manager wrapper; the managed ReleaseAllLocks decides
    /// which locks that covers.
    /// </summary>
    internal static unsafe void LockManager_ReleaseAllLocks(Belvara_DAL_Wrapper.LockManagerWrapperUnmanaged* self) {
        GetLockManager((LockManagerRoot*)((nint)self + 4)).ReleaseAllLocks();
    }
    /// <summary>
    /// Same handle lookup, cast to the managed lock manager interface.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Belvara.DAL.DbAccess.ILockManager GetLockManager(LockManagerRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (Belvara.DAL.DbAccess.ILockManager)gcHandle.Target;
    }
    /// <summary>
    /// Builds a two-level native object. The inner ZahlungslaufFinderWrapper holds the handle to
    /// the managed finder, and the outer ZahlungslaufFinder holds a pointer to that wrapper. The
    /// access pointer is marshalled before the table type is checked, so that conversion runs even
    /// when the type is then rejected.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.ZahlungslaufFinder* FinderFactory_CreateZahlungslaufFinder(Belvara_DAL_Wrapper.IDbAccess* dbAccess, Belvara_Components_Wrapper.DbTableType dbTableType) {
        Belvara.DAL.DbAccess.DbAccess managedDbAccess = Belvara_DAL_Wrapper.DbAccessUtility.MarshalIDbAccessAsDbAccess(dbAccess);
        // Only the four listed table type values go on. Any other value returns null before the
        // managed factory is called. For example, 42 falls to default and yields null, while 43
        // continues.
        switch (dbTableType) {
        case (Belvara_Components_Wrapper.DbTableType)41:
        case (Belvara_Components_Wrapper.DbTableType)43:
        case (Belvara_Components_Wrapper.DbTableType)44:
        case (Belvara_Components_Wrapper.DbTableType)45:
            break;
        default:
            return null;
        }
        // The table type is forwarded to the managed factory by numeric value.
        Belvara.DAL.Finder.IZahlungslaufEintragFinder managedFinder = Belvara.DAL.DbAccess.DalObjectFactory.CreateZahlungslaufEintragFinder(managedDbAccess, (Belvara.Components.DbTableType)dbTableType);
        // 8 bytes: the handle root sits at offset 4, which
        // ZahlungslaufFinderWrapper_ZahlungslaufAnzahlOp reads.
        Belvara_DAL_Wrapper.ZahlungslaufFinderWrapper* wrapperMemory = (Belvara_DAL_Wrapper.ZahlungslaufFinderWrapper*)@new(8u);
        Belvara_DAL_Wrapper.ZahlungslaufFinderWrapper* finderWrapper = null;
        // Same guard as in DbAccessFactory_TryCreateDbAccess: the inner memory is freed only if
        // its constructor throws.
        bool wrapperConstructed = false;
        try {
            if (wrapperMemory != null) {
                finderWrapper = ZahlungslaufFinderWrapper_Construct(wrapperMemory, managedFinder);
            }
            wrapperConstructed = true;
        } finally {
            if (!wrapperConstructed) {
                delete(wrapperMemory, 8u);
            }
        }
        // Second 8-byte allocation. The outer object keeps the inner wrapper pointer at offset 4.
        // It has its own flag, so a throw here frees only finderMemory.
        Belvara_DAL_Wrapper.ZahlungslaufFinder* finderMemory = (Belvara_DAL_Wrapper.ZahlungslaufFinder*)@new(8u);
        Belvara_DAL_Wrapper.ZahlungslaufFinder* finder = null;
        bool finderConstructed = false;
        try {
            if (finderMemory != null) {
                finder = ZahlungslaufFinder_Construct(finderMemory, finderWrapper);
            }
            finderConstructed = true;
        } finally {
            if (!finderConstructed) {
                delete(finderMemory, 8u);
            }
        }
        return finder;
    }
    /// <summary>
    /// Takes two hops: it reads the inner wrapper pointer at offset 4 of the outer object, then
    /// that wrapper reads its handle at offset 4 to reach the managed finder.
    /// </summary>
    internal static unsafe int ZahlungslaufFinder_ZahlungslaufAnzahlOp(Belvara_DAL_Wrapper.ZahlungslaufFinder* self, int zahlungslaufNummer) {
        return ZahlungslaufFinderWrapper_ZahlungslaufAnzahlOp(*(Belvara_DAL_Wrapper.ZahlungslaufFinderWrapper**)((nint)self + 4), zahlungslaufNummer);
    }
    internal static unsafe int ZahlungslaufFinderWrapper_ZahlungslaufAnzahlOp(Belvara_DAL_Wrapper.ZahlungslaufFinderWrapper* self, int zahlungslaufNummer) {
        return GetZahlungslaufEintragFinder((ZahlungslaufFinderRoot*)((nint)self + 4)).ZahlungslaufAnzahlOp(zahlungslaufNummer);
    }
    /// <summary>
    /// Same handle lookup, cast to the managed finder interface.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Belvara.DAL.Finder.IZahlungslaufEintragFinder GetZahlungslaufEintragFinder(ZahlungslaufFinderRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (Belvara.DAL.Finder.IZahlungslaufEintragFinder)gcHandle.Target;
    }
    /// <summary>
    /// The bool crosses the boundary as a single byte in both the getter and the setter below.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool MigrationProperties_GetMigratingFromBtrieve(Belvara_DAL_Wrapper.MigrationPropertiesWrapper* self) {
        return GetMigrationProperties((MigrationPropertiesRoot*)((nint)self + 4)).MigratingFromBtrieve;
    }
    internal static unsafe void MigrationProperties_SetMigratingFromBtrieve(Belvara_DAL_Wrapper.MigrationPropertiesWrapper* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool migratingFromBtrieve) {
        GetMigrationProperties((MigrationPropertiesRoot*)((nint)self + 4)).MigratingFromBtrieve = migratingFromBtrieve;
    }
    /// <summary>
    /// Converted by numeric value, so both enum types need the same numbering for a behaviour to
    /// survive the round trip.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.StringFieldTooLongBehaviour MigrationProperties_GetStringFieldTooLongBehaviour(Belvara_DAL_Wrapper.MigrationPropertiesWrapper* self) {
        return (Belvara_DAL_Wrapper.StringFieldTooLongBehaviour)GetMigrationProperties((MigrationPropertiesRoot*)((nint)self + 4)).StringFieldTooLongBehaviour;
    }
    /// <summary>
    /// The native value is stored without a range check; an undefined number is kept as it is.
    /// </summary>
    internal static unsafe void MigrationProperties_SetStringFieldTooLongBehaviour(Belvara_DAL_Wrapper.MigrationPropertiesWrapper* self, Belvara_DAL_Wrapper.StringFieldTooLongBehaviour stringFieldTooLongBehaviour) {
        GetMigrationProperties((MigrationPropertiesRoot*)((nint)self + 4)).StringFieldTooLongBehaviour = (Belvara.DAL.Migration.StringFieldTooLongBehaviour)stringFieldTooLongBehaviour;
    }
    /// <summary>
    /// Resolves the managed migration properties from the slot at offset 4 of the native wrapper.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Belvara.DAL.Migration.IDbMigrationProperties GetMigrationProperties(MigrationPropertiesRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (Belvara.DAL.Migration.IDbMigrationProperties)gcHandle.Target;
    }
    /// <summary>
    /// Registers ResolveAssembly on the current AppDomain, so the listed companion assemblies can
    /// be found beside this one. Returning 1, a nonzero value, reports to MFC that initialisation
    /// succeeded.
    /// </summary>
    internal static unsafe int App_InitInstance(Belvara_DAL_Wrapper.Belvara_DAL_Wrapper_CWinApp* self) {
        System.AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(ResolveAssembly);
        return 1;
    }
    /// <summary>
    /// Removing with a new delegate instance works because delegates for the same static method
    /// compare equal. The handler added in App_InitInstance is therefore the one removed, and this
    /// must happen before the base exit routine runs.
    /// </summary>
    internal static unsafe int App_ExitInstance(Belvara_DAL_Wrapper.Belvara_DAL_Wrapper_CWinApp* self) {
        System.AppDomain.CurrentDomain.AssemblyResolve -= new System.ResolveEventHandler(ResolveAssembly);
        return ExitInstanceBase((CWinApp*)self);
    }
    internal static System.Reflection.Assembly ResolveAssembly(object sender, System.ResolveEventArgs args) {
        // AssemblyName parses the full display name, so version, culture and public key token are
        // dropped and only the simple name is compared.
        string assemblyName = new System.Reflection.AssemblyName(args.Name).Name;
        // string.Equals compares ordinally and case-sensitively. Any other name, or a known name
        // in different case, returns null so the runtime goes on to its normal lookup failure or
        // to other handlers.
        if (!assemblyName.Equals("Belvara.Components") && !assemblyName.Equals("Belvara.Components.Wrapper") && !assemblyName.Equals("Belvara.DAL") && !assemblyName.Equals("Belvara.DataModel")) {
            return null;
        }
        string assemblyPath;
        string fileName = string.Concat(assemblyName, ".dll");
        // The companion file is looked up next to this assembly's own location, not the process's
        // current directory. For example, if this assembly is loaded from C:\App\Bridge.dll, a
        // request for Belvara.DAL resolves to C:\App\Belvara.DAL.dll.
        assemblyPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), fileName);
        // A missing file returns null rather than letting LoadFrom throw FileNotFoundException.
        if (!System.IO.File.Exists(assemblyPath)) {
            return null;
        }
        // Loading by path means a second request for the same file returns the assembly already
        // loaded from it.
        return System.Reflection.Assembly.LoadFrom(assemblyPath);
    }
    /// <summary>
    /// Asks the managed factory for blob data for the table type. A null result returns null before
    /// any native memory is allocated.
    /// </summary>
    internal static unsafe Belvara_DAL_Wrapper.IBlobData* BlobDataFactory_CreateBlobData(Belvara_DAL_Wrapper.IDbAccess* dbAccess, Belvara_Components_Wrapper.DbTableType dbTableType) {
        Belvara.DAL.Writer.IBlobData blobData = Belvara.DAL.DbAccess.DalObjectFactory.CreateBlobData(Belvara_DAL_Wrapper.DbAccessUtility.MarshalIDbAccessAsDbAccess(dbAccess), (Belvara.Components.DbTableType)dbTableType);
        if (null == blobData) {
            return null;
        }
        // 8 bytes: the handle root at offset 4 is the only slot the BlobData methods below read.
        Belvara_DAL_Wrapper.BlobDataWrapper* memory = (Belvara_DAL_Wrapper.BlobDataWrapper*)@new(8u);
        Belvara_DAL_Wrapper.BlobDataWrapper* wrapper = null;
        // Same throw-only cleanup as the access wrapper: memory is freed only when
        // BlobDataWrapper_Construct throws.
        bool constructed = false;
        try {
            if (memory != null) {
                wrapper = BlobDataWrapper_Construct(memory, blobData);
            }
            constructed = true;
        } finally {
            if (!constructed) {
                delete(memory, 8u);
            }
        }
        return (Belvara_DAL_Wrapper.IBlobData*)wrapper;
    }
    /// <summary>
    /// The name is converted to a managed string on every call and assigned directly; no copy is
    /// kept on the native side.
    /// </summary>
    internal static unsafe void BlobData_SetKeyFieldName(Belvara_DAL_Wrapper.BlobDataWrapper* self, ATL.CString* keyFieldName) {
        string managedKeyFieldName = ToManagedString(keyFieldName);
        GetBlobData((BlobDataRoot*)((nint)self + 4)).KeyFieldName = managedKeyFieldName;
    }
    /// <summary>
    /// Same conversion as SetKeyFieldName, assigned to the blob field name instead.
    /// </summary>
    internal static unsafe void BlobData_SetBlobFieldName(Belvara_DAL_Wrapper.BlobDataWrapper* self, ATL.CString* blobFieldName) {
        string managedBlobFieldName = ToManagedString(blobFieldName);
        GetBlobData((BlobDataRoot*)((nint)self + 4)).BlobFieldName = managedBlobFieldName;
    }
    /// <summary>
    /// The integer key is forwarded as is. The managed success flag comes back as a single byte.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool BlobData_Delete(Belvara_DAL_Wrapper.BlobDataWrapper* self, int keyFieldValue) {
        return GetBlobData((BlobDataRoot*)((nint)self + 4)).Delete(keyFieldValue);
    }
    /// <summary>
    /// Resolves the managed blob data object from the slot at offset 4 of a BlobDataWrapper.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Belvara.DAL.Writer.IBlobData GetBlobData(BlobDataRoot* root) {
        nint handle = new System.IntPtr(*(int*)root);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handle;
        return (Belvara.DAL.Writer.IBlobData)gcHandle.Target;
    }
}
