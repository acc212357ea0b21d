using Belvara.Components.Configuration.Mandate;
using Belvara.Components.Database;
using Belvara.DAL.SqlGenerator;
using System.Linq;

namespace Belvara.DAL.Database.SqlGenerator.SqlClient
{
    /// <summary>The SQL Server dialect (System.Data.SqlClient): bracketed names.</summary>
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

        public string TableName(IDbTableProperties tableProperties)
        {
            return "[" + TableNameManager.TableName(tableProperties.TableType) + "]";
        }

        public string FieldList(IDbColumnProvider columnProvider)
        {
            var table = TableName(columnProvider.TableProperties);
            return string.Join(", ", columnProvider.ColumnList.Select(column => table + ".[" + column + "]"));
        }

        public string FieldListWithRecordId(IDbColumnProvider columnProvider)
        {
            return FieldList(columnProvider) + ", " + TableName(columnProvider.TableProperties) + ".[" + TableNameManager.RecordIdColumn + "]";
        }
    }
}
