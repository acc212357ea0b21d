using Belvara.Business.Domain;
using System;

namespace Belvara.DAL.Database.Finder.Common
{
    /// <summary>Reads the mandate's address table; written with the SQL Server data access.</summary>
    public class DbAdresseFinder
    {
        private readonly DbAccess.DbAccess dbAccess;

        public DbAdresseFinder(DbAccess.DbAccess dbAccess)
        {
            this.dbAccess = dbAccess;
        }

        public Adresse FindByAdresseID(string adresseID)
        {
            throw new NotSupportedException("DbAdresseFinder needs the SQL Server data access, which is not part of this build.");
        }
    }
}
