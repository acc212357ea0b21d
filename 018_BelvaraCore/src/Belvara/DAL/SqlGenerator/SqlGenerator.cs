using Belvara.Components;
using Belvara.Components.Configuration.Mandate;
using Belvara.Components.Database;
using Belvara.Components.Filter;
using System.Data.Common;

namespace Belvara.DAL.SqlGenerator
{
    /// <summary>Builds the SQL of one database system's dialect.</summary>
    public interface ISqlGenerator
    {
        /// <summary>The table's name as it stands in SQL.</summary>
        string TableName(IDbTableProperties tableProperties);

        /// <summary>The provider's columns, each qualified with its table, separated by commas.</summary>
        string FieldList(IDbColumnProvider columnProvider);

        /// <summary>FieldList followed by the table's record ID column.</summary>
        string FieldListWithRecordId(IDbColumnProvider columnProvider);

        /// <summary>
        /// The filter's active criteria that have a column in the table, as conditions joined by
        /// "and" (without "where"; empty for none), with their values as parameters.
        /// </summary>
        void WhereEqualsFilter(IFilter filter, IDbTableNameProvider tableNameProvider, out string whereClause, out DbParameter[] parameters);
    }

    /// <summary>Creates the SQL generator of a database system.</summary>
    public interface ISqlGeneratorFactory
    {
        ISqlGenerator CreateSqlGenerator(DbAccess.DbAccess dbAccess);

        ISqlGenerator CreateSqlGenerator(MandateConfiguration mandateConfiguration);
    }

    /// <summary>
    /// Table names of a fiscal year. A table is named after its table type; with shared data
    /// tables all years lie in one database and each year's table carries the year (Buchung2026).
    /// </summary>
    public class TableNameManager
    {
        public const string RecordIdColumn = "RecordId";

        public TableNameManager(int fiscalYear, bool sharedDataTables)
        {
            FiscalYear = fiscalYear;
            SharedDataTables = sharedDataTables;
        }

        public int FiscalYear { get; private set; }

        public bool SharedDataTables { get; private set; }

        public string TableName(DbTableType tableType)
        {
            return SharedDataTables ? tableType.ToString() + FiscalYear : tableType.ToString();
        }
    }
}
