/*
 * Gives the SQL Server finders and writers one shared session and three helpers. Table turns a
 * table type into the name the session's SQL generator produces. Fill and Execute hand a statement
 * and its parameters, together with this session, to DatabaseObjectFactory.
 */
using Belvara.Components;
using Belvara.Components.Database;
using System.Data;

namespace Belvara.DAL.Database
{
    /// <summary>Base of the SQL Server finders and writers: the session, table names, and statements with parameters.</summary>
    public abstract class SqlDalObject
    {
        protected SqlDalObject(DbAccess.DbAccess dbAccess)
        {
            DbAccess = dbAccess;
        }

        protected DbAccess.DbAccess DbAccess { get; private set; }

        protected string Table(DbTableType tableType)
        {
            return DbAccess.SqlGenerator.TableName(new DbTableProperties(tableType));
        }

        protected DataTable Fill(string sql, params object[] parameters)
        {
            return DatabaseObjectFactory.Fill(DbAccess, sql, parameters);
        }

        protected int Execute(string sql, params object[] parameters)
        {
            return DatabaseObjectFactory.Execute(DbAccess, sql, parameters);
        }
    }
}
