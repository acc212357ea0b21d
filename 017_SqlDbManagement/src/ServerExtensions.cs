/*
 * Produces T-SQL scripts that drop and recreate stored procedures. GetStoredProcedureList reads
 * each procedure's schema and name straight from sys.objects over a SqlClient connection.
 * GenerateStoredProceduresSQL looks each of those pairs up in an SMO Database and scripts it.
 * SetDefaultAllInitFields and PrefetchAllObjects tune how SMO loads objects when its collections
 * are filled.
 */
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using System.Collections.Generic;

namespace SqlDbManagement
{
    public static class ServerExtensions
    {
        public static void SetDefaultAllInitFields(this Server o)
        {
            // Each listed SMO type loads IsSystemObject and Name on first fetch, which is the
            // property the later IsSystemObject check reads.
            o.SetDefaultInitFields(typeof(Schema), new[] { "IsSystemObject", "Name" });
            o.SetDefaultInitFields(typeof(Table), new[] { "IsSystemObject", "Name" });
            o.SetDefaultInitFields(typeof(View), new[] { "IsSystemObject", "Name" });
            o.SetDefaultInitFields(typeof(Index), new[] { "IsSystemObject", "Name" });
            o.SetDefaultInitFields(typeof(ForeignKey), new[] { "IsSystemObject", "Name" });
            o.SetDefaultInitFields(typeof(StoredProcedure), new[] { "IsSystemObject", "Name" });
            o.SetDefaultInitFields(typeof(UserDefinedFunction), new[] { "IsSystemObject", "Name" });
            o.SetDefaultInitFields(typeof(Check), new[] { "IsSystemObject", "Name" });
        }

        public static void PrefetchAllObjects(this Database o)
        {
            // Prefetching runs only when the server's major version is above 12, so a version 13
            // server prefetches and a version 12 server does not.
            if (o.ServerVersion.Major > 12)
            {
                o.PrefetchObjects();
            }
        }

        public static IList<KeyValuePair<string, string>> GetStoredProcedureList(string sqlConnectionString)
        {
            IList<KeyValuePair<string, string>> storedProcedures = new List<KeyValuePair<string, string>>();
            string query = @"
        SELECT 
            s.name AS [Schema],
            o.name AS Name,
            CONCAT(s.name, '.', o.name) AS FullName,
            o.type_desc AS Type
        FROM sys.objects AS o
        INNER JOIN sys.schemas s ON o.schema_id = s.schema_id
        WHERE o.type = 'P'";

            using (SqlConnection cnn = new SqlConnection(sqlConnectionString))
            {
                cnn.Open();
                using (SqlCommand cmd = new SqlCommand(query, cnn))
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each pair holds the schema as Key and the procedure name as Value, which
                        // is the order GenerateStoredProceduresSQL expects.
                        storedProcedures.Add(new KeyValuePair<string, string>(reader["Schema"].ToString(), reader["Name"].ToString()));
                    }
                }
            }
            return storedProcedures;
        }
      
        public static List<string> GenerateStoredProceduresSQL(this Database databaseObjects, IList<KeyValuePair<string, string>> storedProcedures)
        {
            // With ScriptDrops and IncludeIfNotExists, this option set yields a drop statement
            // guarded by an existence check rather than a create.
            ScriptingOptions so = new ScriptingOptions
            {
                AllowSystemObjects = false,
                TargetServerVersion = SqlServerVersion.Version120,
                ScriptDrops = true, 
                ScriptForCreateDrop = true, 
                IncludeIfNotExists = true
            };

            ScriptingOptions cso = new ScriptingOptions
            {
                AllowSystemObjects = false,
                TargetServerVersion = SqlServerVersion.Version120
            };
            var list = new List<string>();

            foreach (var pair in storedProcedures)
            {
                // The SMO indexer takes the name first and the schema second, so Value precedes
                // Key here. A pair with no matching procedure gives null and is skipped.
                StoredProcedure s = databaseObjects.StoredProcedures[pair.Value, pair.Key];
                if (s != null && !s.IsSystemObject)
                {
                    foreach (var item in s.Script(so))
                    {
                        list.Add(item);
                    }
                    list.Add("GO");
                    // Every string from the create script gets its own GO, so each statement SMO
                    // returns runs as a separate batch.
                    foreach (var item in s.Script(cso))
                    {
                        list.Add(item);
                        list.Add("GO");
                    }
                }
            }
            return list;
        }
    }
}
