using Belvara.Components;
using Belvara.Components.Database;
using Belvara.DAL.Writer;

namespace Belvara.DAL.Database.Writer
{
    /// <summary>The blob column of a table's rows, addressed by an integer key column (names set by the caller).</summary>
    public class SqlBlobData : SqlDalObject, IBlobData
    {
        private readonly DbTableType tableType;

        public SqlBlobData(DbAccess.DbAccess dbAccess, DbTableType tableType) : base(dbAccess)
        {
            this.tableType = tableType;
        }

        public string KeyFieldName { private get; set; }

        public string BlobFieldName { private get; set; }

        /// <summary>Empties the blob of the row; false when no row has the key.</summary>
        public bool Delete(int keyFieldValue)
        {
            return Execute("update " + Table(tableType) + " set [" + BlobFieldName + "] = NULL where [" + KeyFieldName + "] = @Key", "@Key", keyFieldValue) == 1;
        }
    }
}
