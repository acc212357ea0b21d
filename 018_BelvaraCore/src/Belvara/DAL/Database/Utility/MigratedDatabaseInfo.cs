namespace Belvara.DAL.Database.Utility
{
    /// <summary>A per-year database to be merged into the one-database layout.</summary>
    public class MigratedDatabaseInfo
    {
        public string Name { get; set; }

        /// <summary>The fiscal year; its tables become &lt;Table&gt;&lt;Year&gt;.</summary>
        public int Year { get; set; }

        public bool DropSourceTablesAfterMigration { get; set; }
    }
}
