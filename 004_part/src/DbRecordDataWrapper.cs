namespace Belvara_DAL_Wrapper
{
    /// <summary>Hands a native caller's record buffer to the managed Btrieve wrapper.</summary>
    internal unsafe class DbRecordDataWrapper : Belvara.DAL.Btrieve.Wrapper.IDbRecordData
    {
        private readonly IDbRecordData* recordData;

        internal DbRecordDataWrapper(IDbRecordData* recordData)
        {
            this.recordData = recordData;
        }
    }

    /// <summary>Hands a native caller's key buffer to the managed Btrieve wrapper.</summary>
    internal unsafe class DbKeyDataWrapper : Belvara.DAL.Btrieve.Wrapper.IDbKeyData
    {
        private readonly IDbKeyData* keyData;

        internal DbKeyDataWrapper(IDbKeyData* keyData)
        {
            this.keyData = keyData;
        }
    }

    internal static class DbAccessUtility
    {
        /// <summary>
        /// The managed DbAccess behind a native IDbAccess pointer, which points at a DbAccessWrapper
        /// that keeps the managed object's handle at offset 4.
        /// </summary>
        internal static unsafe Belvara.DAL.DbAccess.DbAccess MarshalIDbAccessAsDbAccess(IDbAccess* dbAccess)
        {
            return (Belvara.DAL.DbAccess.DbAccess)DalWrapperInterop.GetDbAccess((DbAccessRoot*)((nint)dbAccess + 4));
        }
    }
}
