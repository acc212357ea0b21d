/*
 * Builds a mandate's configuration from the key/value file in its folder. It returns null when the
 * file is absent and throws when the server, database or fiscal year is missing. The database type
 * is always set to SQL Server.
 */
using Belvara.Components.Configuration.Mandate;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Belvara.Components.Configuration
{
    /// <summary>
    /// Reads a mandate's configuration from the file Mandant.config in its folder: one
    /// "Key=Value" per line (DataSource, Database, UserID, Password, FiscalYear, SharedDataTables, MandantName).
    /// </summary>
    public class MandateConfigurationFactory : IConfigurationFactory
    {
        public const string ConfigurationFileName = "Mandant.config";

        public MandateConfiguration TryCreateMandateConfiguration(string mandateFolder)
        {
            // A null folder becomes empty, so the file name alone is looked up relative to the
            // current directory.
            var file = Path.Combine(mandateFolder ?? string.Empty, ConfigurationFileName);
            if (!File.Exists(file))
            {
                return null;
            }

            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var line in File.ReadAllLines(file))
            {
                int separator = line.IndexOf('=');
                // Lines without '=', or starting with '=', and lines starting with '#' after
                // leading spaces are skipped. Keys are case-insensitive, and a repeated key keeps
                // its last value.
                if (separator > 0 && !line.TrimStart().StartsWith("#"))
                {
                    // Only the first '=' splits, so "Password=a=b" stores "a=b".
                    values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }

            values.TryGetValue("DataSource", out var dataSource);
            values.TryGetValue("Database", out var database);
            values.TryGetValue("FiscalYear", out var fiscalYear);
            // Keys that are present but have empty values count as missing.
            if (string.IsNullOrEmpty(dataSource) || string.IsNullOrEmpty(database) || string.IsNullOrEmpty(fiscalYear))
            {
                throw new Exception.InvalidConfigurationException(Exception.ConfigurationErrorTyp.DateiUngueltig, file + ": DataSource, Database and FiscalYear are required.");
            }

            values.TryGetValue("UserID", out var userID);
            values.TryGetValue("Password", out var password);
            values.TryGetValue("SharedDataTables", out var shared);
            values.TryGetValue("MandantName", out var mandantName);
            // A non-numeric FiscalYear makes int.Parse throw. SharedDataTables is true only for
            // "true" in any case, and a missing MandantName becomes empty.
            return new MandateConfiguration
            {
                DbmsType = DbmsType.MsSqlServer,
                MandateFolder = mandateFolder,
                DataSource = dataSource,
                DatabaseName = database,
                UserID = userID,
                Password = password,
                MandateFiscalYear = int.Parse(fiscalYear, CultureInfo.InvariantCulture),
                SharedDataTables = string.Equals(shared, "true", StringComparison.OrdinalIgnoreCase),
                MandantName = mandantName ?? string.Empty,
            };
        }
    }
}
