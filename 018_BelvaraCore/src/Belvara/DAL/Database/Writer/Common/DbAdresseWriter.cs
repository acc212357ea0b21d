using Belvara.Business.Domain;
using System;

namespace Belvara.DAL.Database.Writer.Common
{
    /// <summary>Writes the mandate's address table; written with the SQL Server data access.</summary>
    public class DbAdresseWriter
    {
        private readonly DbAccess.DbAccess dbAccess;

        public DbAdresseWriter(DbAccess.DbAccess dbAccess)
        {
            this.dbAccess = dbAccess;
        }

        public void Update(Adresse adresse)
        {
            throw new NotSupportedException("DbAdresseWriter needs the SQL Server data access, which is not part of this build.");
        }
    }
}
