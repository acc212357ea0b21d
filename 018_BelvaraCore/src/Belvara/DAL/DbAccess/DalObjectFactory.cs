using Belvara.DAL.Finder;
using Belvara.DAL.Writer;
using System;

namespace Belvara.DAL.DbAccess
{
    /// <summary>
    /// Creates the finders and writers of a mandate's database. They are written with the SQL
    /// Server data access; until then each call reports that it is missing.
    /// </summary>
    public static class DalObjectFactory
    {
        public static IBudgetFinder CreateBudgetFinder(DbAccess dbAccess) { throw Missing(nameof(IBudgetFinder)); }
        public static IEinstellungFinder CreateEinstellungFinder(DbAccess dbAccess) { throw Missing(nameof(IEinstellungFinder)); }
        public static ISteuersatzFinder CreateSteuersatzFinder(DbAccess dbAccess) { throw Missing(nameof(ISteuersatzFinder)); }
        public static IBuchungFinder CreateBuchungFinder(DbAccess dbAccess) { throw Missing(nameof(IBuchungFinder)); }
        public static IBudgetWriter CreateBudgetWriter(DbAccess dbAccess) { throw Missing(nameof(IBudgetWriter)); }

        private static NotSupportedException Missing(string name)
        {
            return new NotSupportedException(name + " needs the SQL Server data access, which is not part of this build.");
        }
    }
}
