/*
 * Chooses the SQL generator for either a database access object or a mandate configuration by its
 * DBMS type. Only MsSqlServer yields a SqlSqlGenerator; any other type is handed to
 * ExceptionUtility.ThrowUnhandledDbmsType together with this factory's type.
 */
using Belvara.DAL.DbAccess;
using Belvara.DAL.SqlGenerator;
using Belvara.Components;
using Belvara.Components.Configuration.Mandate;
using Belvara.Components.Utility;
using Belvara.DAL.Database.SqlGenerator.SqlClient;

namespace Belvara.DAL.Database.SqlGenerator
{
    public class DatabaseSqlGeneratorFactory : ISqlGeneratorFactory
    {
        public ISqlGenerator CreateSqlGenerator(DbAccess.DbAccess dbAccess)
        {
            ISqlGenerator returnValue = null;

            if (dbAccess.DbmsType == DbmsType.MsSqlServer)
            {
                returnValue = new SqlSqlGenerator(dbAccess);
            }
            else
            {
                ExceptionUtility.ThrowUnhandledDbmsType(dbAccess.DbmsType, GetType());
            }

            return returnValue;
        }

        public ISqlGenerator CreateSqlGenerator(MandateConfiguration mandateConfiguration)
        {
            ISqlGenerator returnValue = null;

            if (mandateConfiguration.DbmsType == DbmsType.MsSqlServer)
            {
                // This overload has no DbAccess to draw on, so it builds a TableNameManager from
                // the mandate's fiscal year and shared data tables and passes it to the generator
                // along with the configuration.
                TableNameManager tableNameManager = new TableNameManager(
                    mandateConfiguration.MandateFiscalYear,
                    mandateConfiguration.SharedDataTables);
                returnValue = new SqlSqlGenerator(mandateConfiguration, tableNameManager);
            }
            else
            {
                ExceptionUtility.ThrowUnhandledDbmsType(mandateConfiguration.DbmsType, GetType());
            }

            return returnValue;
        }
    }
}
