// Opaque declarations of the native types of this mixed-mode DLL: its own native wrapper classes
// and their interfaces and enums, the native copies of the Belvara.Components enums and
// interfaces, and the MFC/ATL types. Their layout lives in the native half, which is not in this
// repository; the managed code only passes pointers to them, reads fields at fixed byte offsets
// (a 32-bit layout) and casts the enums by number, so they are declared empty.

namespace Belvara_DAL_Wrapper
{
    internal struct IBtrieveWrapper { }
    internal struct IBtrieveWrapperProperties { }
    internal struct IDbMigrationProperties { }
    internal struct IDbRecordData { }
    internal struct IDbKeyData { }
    internal struct IDbAccess { }
    internal struct ILockManager { }
    internal struct IBlobData { }
    internal struct BtrieveWrapperWrapper { }
    internal struct BtrieveWrapperPropertiesWrapper { }
    internal struct DbAccessWrapper { }
    internal struct LockManagerWrapperUnmanaged { }
    internal struct MigrationPropertiesWrapper { }
    internal struct BlobDataWrapper { }
    internal struct ZahlungslaufFinder { }
    internal struct ZahlungslaufFinderWrapper { }
    internal struct Belvara_DAL_Wrapper_CWinApp { }

    internal enum DbStatusCode { }
    internal enum DbAccessMode { }
    internal enum OpenSessionResult { }
    internal enum ExclusiveLockType { }
    internal enum DatabaseVersionUpdateResult { }
    internal enum StringFieldTooLongBehaviour { }
}

namespace Belvara_Components_Wrapper
{
    internal struct IMandateConfiguration { }
    internal struct IDbMeasuring { }

    internal enum DbTableType { }
    internal enum DalType { }
    internal enum DbmsType { }
}

namespace ATL
{
    internal struct CSimpleString { }
    internal struct CString { }
}

internal struct CWinApp { }

// The gcroot members of the wrappers: each holds the GCHandle of its managed object as a 32-bit int.
internal struct BtrievePropertiesRoot { }
internal struct BtrieveWrapperRoot { }
internal struct DbAccessRoot { }
internal struct LockManagerRoot { }
internal struct ZahlungslaufFinderRoot { }
internal struct MigrationPropertiesRoot { }
internal struct BlobDataRoot { }
