using Belvara.Components.Configuration.Mandate;
using Belvara.DAL.SqlGenerator;

namespace Belvara.DAL.Database.SqlGenerator.SqlClient
{
    /// <summary>The SQL Server dialect (System.Data.SqlClient).</summary>
    public class SqlSqlGenerator : ISqlGenerator
    {
        public SqlSqlGenerator(DbAccess.DbAccess dbAccess)
            : this(dbAccess.MandateConfiguration, new TableNameManager(dbAccess.MandateConfiguration.MandateFiscalYear, dbAccess.MandateConfiguration.SharedDataTables))
        {
        }

        public SqlSqlGenerator(MandateConfiguration mandateConfiguration, TableNameManager tableNameManager)
        {
            MandateConfiguration = mandateConfiguration;
            TableNameManager = tableNameManager;
        }

        public MandateConfiguration MandateConfiguration { get; private set; }

        public TableNameManager TableNameManager { get; private set; }
    }
}
