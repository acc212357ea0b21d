using Belvara.Components.Configuration.Mandate;

namespace Belvara.DAL.SqlGenerator
{
    /// <summary>Builds the SQL of one database system's dialect.</summary>
    public interface ISqlGenerator
    {
    }

    /// <summary>Creates the SQL generator of a database system.</summary>
    public interface ISqlGeneratorFactory
    {
        ISqlGenerator CreateSqlGenerator(DbAccess.DbAccess dbAccess);

        ISqlGenerator CreateSqlGenerator(MandateConfiguration mandateConfiguration);
    }

    /// <summary>Table names of a fiscal year; with shared data tables all years lie in one database.</summary>
    public class TableNameManager
    {
        public TableNameManager(int fiscalYear, bool sharedDataTables)
        {
            FiscalYear = fiscalYear;
            SharedDataTables = sharedDataTables;
        }

        public int FiscalYear { get; private set; }

        public bool SharedDataTables { get; private set; }
    }
}
