using Belvara.Components;
using Belvara.Components.Utility;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Belvara.DAL.Database
{
    /// <summary>Creates the ADO.NET objects of the mandate's database system.</summary>
    public static class DatabaseObjectFactory
    {
        /// <summary>A command on the session's connection, in its open transaction.</summary>
        public static DbCommand CreateDbCommand(string commandText, DbAccess.DbAccess dbAccess)
        {
            if (dbAccess.DbmsType != DbmsType.MsSqlServer)
            {
                ExceptionUtility.ThrowUnhandledDbmsType(dbAccess.DbmsType, typeof(DatabaseObjectFactory));
            }
            return new SqlCommand(commandText, (SqlConnection)dbAccess.DbConnection, (SqlTransaction)dbAccess.DbTransaction);
        }

        public static DbDataAdapter CreateDbDataAdapter(DbmsType dbmsType, DbCommand dbCommand)
        {
            if (dbmsType != DbmsType.MsSqlServer)
            {
                ExceptionUtility.ThrowUnhandledDbmsType(dbmsType, typeof(DatabaseObjectFactory));
            }
            return new SqlDataAdapter((SqlCommand)dbCommand);
        }

        /// <summary>Runs a query with its parameters (name, value, name, value, ...) and returns its rows.</summary>
        public static DataTable Fill(DbAccess.DbAccess dbAccess, string commandText, params object[] parameters)
        {
            var table = new DataTable();
            using (var command = CreateCommand(dbAccess, commandText, parameters))
            {
                CreateDbDataAdapter(dbAccess.DbmsType, command).Fill(table);
            }
            return table;
        }

        /// <summary>Runs a statement with its parameters (name, value, ...) and returns the number of rows it changed.</summary>
        public static int Execute(DbAccess.DbAccess dbAccess, string commandText, params object[] parameters)
        {
            using (var command = CreateCommand(dbAccess, commandText, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        private static DbCommand CreateCommand(DbAccess.DbAccess dbAccess, string commandText, object[] parameters)
        {
            var command = CreateDbCommand(commandText, dbAccess);
            for (int i = 0; i + 1 < parameters.Length; i += 2)
            {
                command.Parameters.Add(new SqlParameter((string)parameters[i], parameters[i + 1] ?? System.DBNull.Value));
            }
            return command;
        }
    }
}
