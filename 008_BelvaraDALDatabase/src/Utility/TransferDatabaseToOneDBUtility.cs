/*
 * Copies the user tables of one SQL Server database into a target database, appending the source
 * year to each table name so that several yearly databases can sit side by side in one.
 * DoMigrationWork runs the steps in a fixed order: read table metadata through SMO, script the
 * tables with their indexes and checks, rewrite the scripts to the target database and the
 * suffixed names, create the tables, copy the rows, add the held-back foreign keys, and optionally
 * drop the unsuffixed tables. Tables on the shared list keep their names and are created only if
 * absent. The connection string and table list from the last DoMigrationWork call are held in
 * fields and reused by the revert and drop steps. Any failure drops the year-suffixed tables and
 * rethrows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using DravaLio;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using Belvara.DAL.Database.Utility.SqlClient;

namespace Belvara.DAL.Database.Utility
{
    /// <summary>
    /// Migrates database structure and data from many databases to one database
    /// Supports migration from Sql Server
    /// 1) Migrate whole database structure w/o data to new database
    /// 2) Migrate user data
    /// No revert and error-recovery is implemented.
    /// </summary>
    public class TransferDatabaseToOneDBUtility
    {
        public const int TotalProgressSteps = 150;
        /// <summary>
        /// Set by DoMigrationWork and used by the SMO connection and every ExecuteNonQuery. A
        /// DoRevertMigrationWork call therefore needs a prior DoMigrationWork on the same instance.
        /// </summary>
        private string _connectionString;
        private IList<Table> _tables;
        /// <summary>
        /// Foreign key scripts of year-suffixed tables. GenerateCreateTablesSQLScripts holds them
        /// back, and CreateForeignKeys runs them only after CopyData, so rows can be inserted in
        /// any table order without failing on constraints.
        /// </summary>
        private readonly List<(Table Table, ForeignKey ForeignKey, string Script)> _foreignKeyScripts = new List<(Table Table, ForeignKey ForeignKey, string Script)>();

        /// <summary>
        /// GetTables skips these tables, just as it skips system tables, so they are never created,
        /// copied or dropped.
        /// </summary>
        private IReadOnlyCollection<string> TablesToIgnore = new List<string>
        {
            "__EFMigrationsHistory",
            "PoolData",
            "CloudServiceUsers"
        };

        /// <summary>
        /// Shared tables get no year suffix, and their create scripts are guarded to run only once.
        /// Their foreign keys stay inline in the table script, and both CopyData and
        /// DropSourceTables skip them.
        /// </summary>
        private List<string> TablesToIncludeWithoutYearPostFix = new List<string>
        {
            "PLZ",
            "RevisionInfo",
            "DatabaseVersionUpdateHistory",
            "DatabaseSession",
            "DatabaseLock",
            "DatabaseDescription"
        };

        /// <summary>
        /// When this is null, no cancellation checks happen. A cancellation throws
        /// OperationCanceledException, which the catch in DoMigrationWork turns into a revert.
        /// </summary>
        public CancellationToken? CancellationToken { get; set; } = null;

        public void DoRevertMigrationWork(int year, string targetDatabaseName)
        {
            // Throws when no migration has run on this instance, because the table list comes only
            // from DoMigrationWork.
            if (_tables == null)
            {
                throw new NullReferenceException();
            }

            foreach (Table table in _tables)
            {
                // Example: table Invoice, year 2023 and target OneDb drop
                // [OneDb].[dbo].[Invoice2023]. Shared tables have no suffixed copy, so IF EXISTS
                // turns their drop into a no-op.
                string sqlQuery = $"DROP TABLE IF EXISTS [{targetDatabaseName}].[{table.Schema}].[{table.Name}{year}]";
                ExecuteNonQuery(sqlQuery);
            }
        }

        public void DoMigrationWork(string connectionString, MigratedDatabaseInfo sourceDatabaseInfoItem, string targetDatabaseName)
        {
            try
            {
                _connectionString = connectionString;
                _tables = GetTablesFromSourceDatabase(sourceDatabaseInfoItem.Name);

                CancellationToken?.ThrowIfCancellationRequested();

                var createTablesScripts = 
                    GenerateCreateTablesSQLScripts(_tables, sourceDatabaseInfoItem.Name);

                CancellationToken?.ThrowIfCancellationRequested();

                ModifyScriptsForFinancialYear(createTablesScripts, targetDatabaseName, sourceDatabaseInfoItem.Year);
                
                CancellationToken?.ThrowIfCancellationRequested();
                 
                // The tables must exist before CopyData inserts into them, and CreateForeignKeys
                // runs only after the copy.
                CreateTables(sourceDatabaseInfoItem, createTablesScripts);
                CancellationToken?.ThrowIfCancellationRequested();

                CopyData(_tables, sourceDatabaseInfoItem, targetDatabaseName);
                CreateForeignKeys(targetDatabaseName, sourceDatabaseInfoItem.Year);

                if (sourceDatabaseInfoItem.DropSourceTablesAfterMigration)
                {
                    DropSourceTables(targetDatabaseName);
                }
            }
            catch (Exception exception)
            {
                // Each statement commits on its own connection, so cleanup drops the suffixed
                // tables instead of rolling anything back.
                DoRevertMigrationWork(sourceDatabaseInfoItem.Year, targetDatabaseName);
                throw exception;
            }
        }

        private void DropSourceTables(string targetDatabaseName)
        {
            if (_tables == null)
            {
                throw new NullReferenceException();
            }

            foreach (Table table in _tables)
            {
                if (TablesToIncludeWithoutYearPostFix.Contains(table.Name))
                {
                    continue;
                }

                // Drops the unsuffixed name of each migrated table inside the target database,
                // leaving the shared tables in place.
                string dropScript = "DROP TABLE IF EXISTS [" + targetDatabaseName + "].[" + table.Schema + "].[" + table.Name + "]";
                ExecuteNonQuery(dropScript);
            }
        }

        private IList<Table> GetTables(Microsoft.SqlServer.Management.Smo.Database databaseObjects)
        {
            var result = new List<Table>();
            // Walks the SMO table collection and filters out ignored names and system tables.
            foreach (Table tableItem in databaseObjects.Tables)
            {
                if (TablesToIgnore.Contains(tableItem.Name) || tableItem.IsSystemObject)
                {
                    continue;
                }
                result.Add(tableItem);
            }
            return result;
        }

        /// <summary>
        /// NoCollation leaves out column collations so that the target database's default applies.
        /// DriDefaults keeps the default constraints in the table script.
        /// </summary>
        private readonly ScriptingOptions _structureCopyOptions = new ScriptingOptions()
        {
            AllowSystemObjects = false,
            NoCollation = true,
            TargetServerVersion = SqlServerVersion.Version150,
            IncludeIfNotExists = false,
            DriDefaults = true,
        };

        private readonly ScriptingOptions _constraintCopyOptions = new ScriptingOptions
        {
            AllowSystemObjects = false,
            DriChecks = true,
            DriAllConstraints = true,
            TargetServerVersion = SqlServerVersion.Version150,
            IncludeIfNotExists = false
        };
        
        /// <summary>
        /// Indexes together with primary and unique keys are scripted separately from the table,
        /// then appended to the same per-table script after its CREATE TABLE.
        /// </summary>
        private readonly ScriptingOptions _indexCopyOptions = new ScriptingOptions
        {
            AllowSystemObjects = false,
            Indexes = true,
            ClusteredIndexes = true,
            ColumnStoreIndexes = true,
            DriIndexes = true,
            FullTextIndexes = true,
            NonClusteredIndexes = true,
            SpatialIndexes = true,
            XmlIndexes = true,
            DriUniqueKeys = true,
            DriPrimaryKey = true,
            TargetServerVersion = SqlServerVersion.Version150,
            IncludeIfNotExists = false
        };

        private readonly ScriptingOptions _foreignKeyCopyOptions = new ScriptingOptions
        {
            AllowSystemObjects = false,
            TargetServerVersion = SqlServerVersion.Version150,
            IncludeIfNotExists = false
        };

        private void CreateTables(MigratedDatabaseInfo sourceDatabaseInfoItem, Dictionary<string, string> scripts)
        {
            // Runs the shared-table scripts first, in list order, and then every other script in
            // dictionary order. A shared table without a script is simply skipped.
            foreach (var scriptKey in TablesToIncludeWithoutYearPostFix)
            {
                if (scriptKey != null && scripts.ContainsKey(scriptKey))
                {
                    var script = scripts[scriptKey];
                    if (!string.IsNullOrEmpty(script))
                    {
                        ExecuteNonQuery(script);
                    } 
                }
            }
            
            foreach (var script in scripts)
            {
                if (script.Value == null)
                {
                    continue;
                }
                
                if(TablesToIncludeWithoutYearPostFix.Contains(script.Key))
                {
                    continue;
                }

                // Cancellation is checked between tables, so tables already created stay in place
                // until the revert drops them.
                CancellationToken?.ThrowIfCancellationRequested();
                ExecuteNonQuery(script.Value);
            }
        }

        private void CreateForeignKeys(string targetDatabaseName, int targetYear)
        {
            foreach (var (table, foreignKey, script) in _foreignKeyScripts)
            {
                CancellationToken?.ThrowIfCancellationRequested();
                var referencedTable = foreignKey.ReferencedTable;
                // Example: FK_Order_Customer on Order, referencing Customer, with year 2023 and
                // target OneDb. The name becomes [FK_Order_Customer2023], [dbo].[Customer] becomes
                // [OneDb].[dbo].[Customer2023], and [dbo].[Order] becomes
                // [OneDb].[dbo].[Order2023]. A reference to a shared table such as PLZ keeps its
                // bare name.
                var referencedName = TablesToIncludeWithoutYearPostFix.Contains(referencedTable) ? referencedTable : referencedTable + targetYear;
                var foreignKeyScript = script
                    .Replace($"[{foreignKey.Name}]", $"[{foreignKey.Name}{targetYear}]")
                    .Replace($"[{foreignKey.ReferencedTableSchema}].[{referencedTable}]", $"[{targetDatabaseName}].[{foreignKey.ReferencedTableSchema}].[{referencedName}]")
                    .Replace($"[{table.Schema}].[{table.Name}]", $"[{targetDatabaseName}].[{table.Schema}].[{table.Name}{targetYear}]");
                ExecuteNonQuery(foreignKeyScript);
            }
        }

        private Dictionary<string, string> GenerateCreateTablesSQLScripts(IList<Table> tables, string sourceDatabaseName)
        {
            var result = new Dictionary<string, string>();
            // Cleared so that a second DoMigrationWork on the same instance does not rerun the
            // previous database's foreign keys.
            _foreignKeyScripts.Clear();
            StringBuilder stringBuilder = new StringBuilder();
            foreach (Table table in tables)
            {
                // scripts tables
                foreach (string tableScript in table.Script(_structureCopyOptions))
                {
                    CancellationToken?.ThrowIfCancellationRequested();
                    // All statements of one table collect in the builder and become a single
                    // dictionary entry keyed by the table name.
                    stringBuilder.AppendLine(tableScript);
                }

                // scripts indexes
                foreach (Index indexItem in table.Indexes)
                {
                    if (indexItem.IsSystemObject)
                    {
                        continue;
                    }

                    foreach (string scriptIndex in indexItem.Script(_indexCopyOptions))
                    {
                        CancellationToken?.ThrowIfCancellationRequested();
                        stringBuilder.AppendLine(scriptIndex);
                    }
                }

                foreach (Check checkItem in table.Checks)
                {
                    foreach (string checkScript in checkItem.Script(_constraintCopyOptions))
                    {
                        CancellationToken?.ThrowIfCancellationRequested();
                        stringBuilder.AppendLine(checkScript);
                    }
                }

                foreach (ForeignKey foreignKeyItem in table.ForeignKeys)
                {
                    foreach (string foreignKeyScript in foreignKeyItem.Script(_foreignKeyCopyOptions))
                    {
                        CancellationToken?.ThrowIfCancellationRequested();
                        // Only shared tables keep their foreign keys inline. The keys of every
                        // other table are deferred, because the tables they reference may not
                        // exist yet or may be renamed.
                        if (!TablesToIncludeWithoutYearPostFix.Contains(table.Name))
                        {
                            _foreignKeyScripts.Add((table, foreignKeyItem, foreignKeyScript));
                            continue;
                        }
                        stringBuilder.AppendLine(foreignKeyScript);
                    }
                }

                // A table that produces no script lines gets no entry, so it is never created.
                if (stringBuilder.Length > 0)
                {
                    result.Add(table.Name, stringBuilder.ToString());
                    stringBuilder.Clear();
                } 
            }
            return result;
        }

        private IList<Table> GetTablesFromSourceDatabase(string sourceDatabase)
        {
            var newConnection = new Microsoft.Data.SqlClient.SqlConnection(_connectionString);
            var connection = new ServerConnection(newConnection);
            var sqlServer = new Server(connection);

            // Makes SMO load IsSystemObject and Name with the first enumeration instead of running
            // one query per object. GetTables and the index loop read exactly these properties.
            sqlServer.SetDefaultInitFields(typeof(Schema), "IsSystemObject", "Name");
            sqlServer.SetDefaultInitFields(typeof(Table), "IsSystemObject", "Name");
            sqlServer.SetDefaultInitFields(typeof(Index), "IsSystemObject", "Name");
            sqlServer.SetDefaultInitFields(typeof(ForeignKey), "IsSystemObject", "Name");
            sqlServer.SetDefaultInitFields(typeof(Check), "IsSystemObject", "Name");

            var sourceDatabaseObjects = sqlServer.Databases[sourceDatabase];

            // Prefetch objects for scripting into cache (relatively smaller read ops)
            sourceDatabaseObjects.PrefetchObjects();
            return GetTables(sourceDatabaseObjects);
        }

        private void ModifyScriptsForFinancialYear(Dictionary<string, string> createTablesScripts, string targetDatabaseName, int targetYear)
        {
            foreach (var key in createTablesScripts.Keys.ToList())
            {
                if (!createTablesScripts.ContainsKey(key) || createTablesScripts[key] == null)
                {
                    continue;
                }

                if (!TablesToIncludeWithoutYearPostFix.Contains(key))
                {
                    // add year post fix to table name
                    createTablesScripts[key] = createTablesScripts[key].Replace($"[dbo].[{key}]", $"[{targetDatabaseName}].[dbo].[{key}]");
                    // Example: key Invoice, year 2023 and target OneDb. The first Replace gives
                    // [OneDb].[dbo].[Invoice], and this one gives [OneDb].[dbo].[Invoice2023]. Any
                    // other identifier ending in Invoice], such as [PK_Invoice], also becomes
                    // [PK_Invoice2023], which keeps constraint names apart across years.
                    createTablesScripts[key] = createTablesScripts[key].Replace($"{key}]", $"{key}{targetYear.ToString()}]");
                    // Dropping first lets the same year be migrated again without a "table already
                    // exists" failure.
                    createTablesScripts[key] = $"DROP TABLE IF EXISTS [{targetDatabaseName}].[dbo].[{key}{targetYear}]" + Environment.NewLine + createTablesScripts[key];
                    continue;
                }

                // shared tables
                createTablesScripts[key] = createTablesScripts[key].Replace($"[dbo].[{key}]", $"[{targetDatabaseName}].[dbo].[{key}]");
                // The OBJECT_ID guard creates a shared table only when it is missing, so later
                // source databases reuse the table made by the first migration.
                createTablesScripts[key] = $"IF OBJECT_ID('[{targetDatabaseName}].[dbo].[{key}]', 'U') IS NULL BEGIN " + Environment.NewLine + createTablesScripts[key] + Environment.NewLine + " END";
            }
        }

        private void CopyData(IList<Table> tables, MigratedDatabaseInfo sourceDatabaseInfoItem, string targetDatabaseName)
        {
            var tablesForStructureCreation = new List<Table>();

            // filter duplicate tables
            foreach (Table table in tables)
            {
                // Shared tables are excluded here, so only their structure is created and their
                // rows are never copied.
                if (!tablesForStructureCreation.Contains(table) && !TablesToIncludeWithoutYearPostFix.Contains(table.Name))
                {
                    tablesForStructureCreation.Add(table);
                }
            }

            foreach (Table table in tablesForStructureCreation)
            {
                CancellationToken?.ThrowIfCancellationRequested();

                var sourceDatabaseTableName = $"[{sourceDatabaseInfoItem.Name}].[{table.Schema}].[{table.Name}]";
                var targetDatabaseTableName = $"[{targetDatabaseName}].[{table.Schema}].[{table.Name}{sourceDatabaseInfoItem.Year}]";
                
                if (TablesToIncludeWithoutYearPostFix.Contains(table.Name))
                {
                    targetDatabaseTableName = $"[{targetDatabaseName}].[{table.Schema}].[{table.Name}]";
                }

                // Column names are listed explicitly in the same order on both sides, which
                // IDENTITY_INSERT requires for the insert into the identity column.
                var columnNames = GenerateColumnNamesForSql(table);

                string moveDataQuery = $"SET IDENTITY_INSERT {targetDatabaseTableName} ON; ";
                moveDataQuery += $"INSERT INTO {targetDatabaseTableName} ({columnNames}) SELECT {columnNames} FROM {sourceDatabaseTableName}; ";
                moveDataQuery += $"SET IDENTITY_INSERT {targetDatabaseTableName} OFF;";

                // SQL Server rejects SET IDENTITY_INSERT on a table without an identity column, so
                // such tables take the plain INSERT below.
                if (ContainsIdentityColumn(table))
                {
                    ExecuteNonQuery(moveDataQuery);
                    continue; 
                }

                ExecuteNonQuery("INSERT INTO " + targetDatabaseTableName + "  (" + columnNames + ") SELECT " + columnNames + " FROM " + sourceDatabaseTableName + "; ");
            }
        }

        private string GenerateColumnNamesForSql(Table table)
        {
            List<string> columnNames = new List<string>();
            foreach (Column column in table.Columns)
            {
                columnNames.Add($"[{column.Name}]");
            }

            return string.Join(", ", columnNames);
        }

        private bool ContainsIdentityColumn(Table table)
        {
            foreach (Column column in table.Columns)
            {
                if (column.Identity)
                {
                    return true;
                }
            }

            return false;
        }

        private void ExecuteNonQuery(string sqlQuery)
        {
            using var sqlConnection = new SqlConnection(this._connectionString);
            sqlConnection.Open();
            // CommandTimeout 0 removes the time limit, which large INSERT ... SELECT copies may
            // need. Each call opens its own connection and commits on its own.
            using var command = new SqlCommand(sqlQuery, sqlConnection) {CommandTimeout = 0};
            command.ExecuteNonQuery();
            sqlConnection.Close();
        }
    }
}
