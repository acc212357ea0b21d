using Belvara.Business.Domain;
using Belvara.Business.Transaction;
using Belvara.DAL.DbAccess;

namespace Belvara.Business.BusinessObjectFactoryRegistry
{
    /// <summary>Creates the business objects that work on a mandate's database.</summary>
    public static partial class BusinessObjectFactory
    {
        public static BelegComposer CreateBelegComposer(DbAccess dbAccess, Beleg beleg)
        {
            return new BelegComposer(dbAccess, beleg);
        }
    }
}
