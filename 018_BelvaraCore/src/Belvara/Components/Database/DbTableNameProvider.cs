using Belvara.DAL.SqlGenerator;

namespace Belvara.Components.Database
{
    /// <summary>The name under which a query refers to a table: its table name or an alias.</summary>
    public interface IDbTableNameProvider
    {
        IDbTableProperties TableProperties { get; }

        string TableName { get; }
    }

    public class DbTableNameProvider : IDbTableNameProvider
    {
        /// <summary>The table under an alias.</summary>
        public DbTableNameProvider(string tableName, IDbTableProperties tableProperties)
        {
            TableName = tableName;
            TableProperties = tableProperties;
        }

        /// <summary>The table under its name in the dialect.</summary>
        public DbTableNameProvider(IDbTableProperties tableProperties, ISqlGenerator sqlGenerator)
            : this(sqlGenerator.TableName(tableProperties), tableProperties)
        {
        }

        public IDbTableProperties TableProperties { get; private set; }

        public string TableName { get; private set; }
    }
}
