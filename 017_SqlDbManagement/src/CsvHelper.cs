/*
 * Moves table rows between SQL Server and delimited text files. ExportTableToCsv writes every row
 * of a table with no header line and no quoting, nulls as empty fields, dates in an invariant
 * millisecond format and binary as "0x" hex. ImportCsvIntoDataTable reads such a file back into a
 * DataTable shaped by the target table's schema and undoes the empty-field and hex encodings. The
 * two methods therefore pair up as long as no value contains the delimiter or a line break.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;

namespace SqlDbManagement
{
    public static class CsvHelper
    {
        public static void ExportTableToCsv(ServerConnection connectionContext, string mandantDbName, string tableName, string outputPath, string delimiter)
        {
            Directory.CreateDirectory(outputPath);

            // Closing brackets in either name are doubled so each name stays inside its bracket
            // quotes; SET NOCOUNT ON keeps row-count messages out of the result.
            string sql = $"SET NOCOUNT ON; SELECT * FROM [{mandantDbName?.Replace("]", "]]")}].[dbo].[{tableName?.Replace("]", "]]")}]";
            using (SqlDataReader reader = connectionContext.ExecuteReader(sql))
            {
                // The file is overwritten, named after the table, and written as UTF-8 without a
                // byte order mark.
                using (var w = new StreamWriter(Path.Combine(outputPath, $"{tableName}.csv"), false, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false)))
                {
                    while (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // Binary {0x0A, 0xFF} becomes "0x0AFF"; types not matched above use
                            // ToString with the current culture.
                            string field = reader.IsDBNull(i)
                                ? ""
                                : reader.GetValue(i) switch
                                {
                                    DateTime dt => dt.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture),
                                    DateTimeOffset dto => dto.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture),
                                    byte[] bytes => "0x" + BitConverter.ToString(bytes).Replace("-", string.Empty),
                                    System.Data.SqlTypes.SqlBytes sqlBytes when sqlBytes.Value is { } b => "0x" + BitConverter.ToString(b).Replace("-", string.Empty),
                                    _ => reader.GetValue(i).ToString()
                                };

                            w.Write(field);
                            // The delimiter goes only between fields, so a row of three fields
                            // gets two delimiters.
                            if (i + 1 < reader.FieldCount)
                            {
                                w.Write(delimiter);
                            }
                        }
                        w.WriteLine();
                    }
                }
            }
        }

        public static DataTable ImportCsvIntoDataTable(SqlConnection conn, string tableName, string filePath, string delimiter)
        {
            DataTable dt = new DataTable();
            // WHERE 0=1 returns no rows, so FillSchema gets column names and types without reading
            // data.
            using (SqlCommand schemaCmd = new SqlCommand($"SELECT * FROM {tableName} WHERE 0=1", conn))
            using (SqlDataAdapter da = new SqlDataAdapter(schemaCmd))
            {
                da.FillSchema(dt, SchemaType.Source);
            }

            foreach (string line in File.ReadLines(filePath, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false)))
            {
                if (string.IsNullOrWhiteSpace(line))
                    continue;

                // StringSplitOptions.None keeps empty fields, so "1;;x" split on ";" gives three
                // values and positions stay aligned with columns.
                string[] values = line.Split(new[] { delimiter }, StringSplitOptions.None);
                // Empty fields in non-string columns become null and "0x" hex becomes bytes, as written
                // by ExportTableToCsv.
                object[] row = new object[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    // Fields beyond the table's columns are treated as strings.
                    Type t = i < dt.Columns.Count ? dt.Columns[i].DataType : typeof(string);
                    if (values[i].Length == 0 && t != typeof(string))
                        row[i] = DBNull.Value;
                    else if (t == typeof(byte[]) && values[i].StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                        row[i] = HexToBytes(values[i].Substring(2));
                    else
                        row[i] = values[i];
                }
                // Rows.Add converts each remaining string to its column's DataType.
                dt.Rows.Add(row);
            }

            return dt;
        }

        private static byte[] HexToBytes(string hex)
        {
            // Two hex digits make one byte, so "0AFF" gives {0x0A, 0xFF}; with an odd count the
            // last digit is ignored.
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }
    }
}
