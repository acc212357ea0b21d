namespace Belvara.Components.Database
{
    /// <summary>Which table a domain object belongs to: its type, the table ID of numbered tables, and whether it is a temporary table.</summary>
    public interface IDbTableProperties
    {
        DbTableType TableType { get; }
        int TableID { get; }
        bool IsTempTable { get; }
    }

    public class DbTableProperties : IDbTableProperties
    {
        public DbTableProperties(DbTableType tableType) : this(tableType, 0, false)
        {
        }

        public DbTableProperties(DbTableType tableType, int tableID, bool isTempTable)
        {
            TableType = tableType;
            TableID = tableID;
            IsTempTable = isTempTable;
        }

        public DbTableType TableType { get; private set; }
        public int TableID { get; private set; }
        public bool IsTempTable { get; private set; }
    }
}
