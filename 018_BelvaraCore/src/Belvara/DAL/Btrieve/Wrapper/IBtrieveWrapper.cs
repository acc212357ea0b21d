using Belvara.Components;

namespace Belvara.DAL.Btrieve.Wrapper
{
    /// <summary>
    /// Status of a record call, as the Btrieve-era callers know it. The native DAL wrapper hands
    /// it on by number.
    /// </summary>
    public enum DbStatusCode
    {
    }

    /// <summary>A caller's record buffer that a record call reads from and writes into.</summary>
    public interface IDbRecordData
    {
    }

    /// <summary>A caller's key buffer (key number and key value) that a record call positions by.</summary>
    public interface IDbKeyData
    {
    }

    /// <summary>
    /// Record-level access to a mandate's tables in the style of the Btrieve record manager:
    /// positioned reads by key, key-only reads, writes and transactions.
    /// </summary>
    public interface IBtrieveWrapper
    {
        DbStatusCode InitLocalStorage(IDbRecordData recordData, IDbKeyData keyData);
        DbStatusCode ClearLocalStorage(IDbRecordData recordData, IDbKeyData keyData);

        DbStatusCode ReadFirst(IDbRecordData recordData, IDbKeyData keyData);
        DbStatusCode ReadLast(IDbRecordData recordData, IDbKeyData keyData);
        DbStatusCode ReadEqual(IDbRecordData recordData, IDbKeyData keyData);
        DbStatusCode ReadNext(IDbRecordData recordData, IDbKeyData keyData);
        DbStatusCode ReadPrevious(IDbRecordData recordData, IDbKeyData keyData);
        DbStatusCode ReadGreater(IDbRecordData recordData, IDbKeyData keyData);
        DbStatusCode ReadGreaterOrEqual(IDbRecordData recordData, IDbKeyData keyData);
        DbStatusCode ReadLess(IDbRecordData recordData, IDbKeyData keyData);
        DbStatusCode ReadLessOrEqual(IDbRecordData recordData, IDbKeyData keyData);

        DbStatusCode KeyFirst(IDbKeyData keyData);
        DbStatusCode KeyLast(IDbKeyData keyData);
        DbStatusCode KeyEqual(IDbKeyData keyData);
        DbStatusCode KeyNext(IDbKeyData keyData);
        DbStatusCode KeyPrevious(IDbKeyData keyData);
        DbStatusCode KeyGreater(IDbKeyData keyData);
        DbStatusCode KeyGreaterOrEqual(IDbKeyData keyData);
        DbStatusCode KeyLess(IDbKeyData keyData);
        DbStatusCode KeyLessOrEqual(IDbKeyData keyData);

        DbStatusCode Update(IDbRecordData recordData);
        DbStatusCode Insert(IDbRecordData recordData);
        DbStatusCode Delete(IDbRecordData recordData);

        DbStatusCode BeginTransaction();
        DbStatusCode CommitTransaction();
        DbStatusCode RollbackTransaction();

        DbStatusCode ReadRecordAtPosition(IDbRecordData recordData, IDbKeyData keyData, ushort position);
        DbStatusCode ReadRecordWithId(IDbRecordData recordData, IDbKeyData keyData);

        DbStatusCode CreateTable(DbTableType dbTableType, int tableID);
    }
}
