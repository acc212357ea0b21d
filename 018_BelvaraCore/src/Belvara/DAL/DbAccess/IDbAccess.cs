using Belvara.Components;

namespace Belvara.DAL.DbAccess
{
    /// <summary>The exclusive locks a caller can take on a mandate database.</summary>
    public enum ExclusiveLockType
    {
    }

    /// <summary>Outcome of bringing a mandate database up to the program's version.</summary>
    public enum DatabaseVersionUpdateResult
    {
        /// <summary>The database has the program's schema version.</summary>
        Aktuell,
    }

    /// <summary>Access to the database of one mandate, as the native DAL wrapper uses it.</summary>
    public interface IDbAccess
    {
        DalType DalType { get; }

        DbmsType DbmsType { get; }

        OpenSessionResult TryOpenSessionIfNotOpen();

        bool TryGetExclusiveLock(ExclusiveLockType exclusiveLockType);

        void ReleaseExclusiveLock(ExclusiveLockType exclusiveLockType);

        DatabaseVersionUpdateResult TryUpdateDatabaseVersion();
    }

    public interface ILockManager
    {
        void ReleaseAllLocks();
    }
}
