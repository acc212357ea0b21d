namespace Belvara.Components
{
    /// <summary>The kind of data access layer behind a mandate; handed on by number by the native DAL wrapper.</summary>
    public enum DalType
    {
        /// <summary>The Btrieve record manager of the former program versions.</summary>
        Btrieve,
        /// <summary>A SQL database (SQL Server).</summary>
        Sql,
    }
}
