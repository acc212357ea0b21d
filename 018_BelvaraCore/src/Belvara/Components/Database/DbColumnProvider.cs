namespace Belvara.Components.Database
{
    /// <summary>The columns of one table that a query reads or a domain object holds.</summary>
    public interface IDbColumnProvider
    {
        IDbTableProperties TableProperties { get; }
        string[] ColumnList { get; }
    }

    /// <summary>Maps the columns of a source row (SourceColumnProvider) onto the columns of a domain object (TargetColumnProvider), position by position.</summary>
    public interface IDbColumnMapping
    {
        IDbColumnProvider SourceColumnProvider { get; }
        IDbColumnProvider TargetColumnProvider { get; }
    }

    public class DbColumnProvider : IDbColumnProvider
    {
        public DbColumnProvider(DbTableType tableType, string[] columnList)
            : this(new DbTableProperties(tableType), columnList)
        {
        }

        public DbColumnProvider(IDbTableProperties tableProperties, string[] columnList)
        {
            TableProperties = tableProperties;
            ColumnList = columnList;
        }

        public IDbTableProperties TableProperties { get; private set; }
        public string[] ColumnList { get; private set; }
    }
}
