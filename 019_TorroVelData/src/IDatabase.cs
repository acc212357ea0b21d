namespace TorroVel.Data
{
    /// <summary>
    /// The database a record works on. It knows the SQL that is special to its engine.
    /// </summary>
    public interface IDatabase
    {
        /// <summary>
        /// The command that reads the key the database gave to the row just inserted into
        /// tableName. It runs on the same connection right after the insert.
        /// </summary>
        string GetCommand__ReadIdentity(string tableName);
    }
}
