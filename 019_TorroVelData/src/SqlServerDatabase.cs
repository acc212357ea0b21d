namespace TorroVel.Data
{
    /// <summary>
    /// A database on SQL Server. @@IDENTITY holds the last key given on this connection, so the
    /// table name is not needed.
    /// </summary>
    public class SqlServerDatabase : IDatabase
    {
        public string GetCommand__ReadIdentity(string tableName)
        {
            return "SELECT @@IDENTITY";
        }
    }
}
