using System;
using System.Data.Common;

namespace TorroVel.Data
{
    /// <summary>
    /// Browses the table of m_BaseData in the order of its key columns. Open starts at the first
    /// row or at the row with the given key values; each Read loads the next row into m_BaseData.
    /// </summary>
    public class DataBrowser
    {
        protected DataRecord m_BaseData;
        private readonly string[] m_KeyColumns;
        private DbCommand m_Command;
        private DbDataReader m_Reader;

        /// <summary>
        /// keyColumns: the key columns, comma separated, e.g. "PL_ID, Autom_Artikelnr".
        /// </summary>
        public DataBrowser(string keyColumns)
        {
            m_KeyColumns = keyColumns.Split(',');
            for (int i = 0; i < m_KeyColumns.Length; i++)
                m_KeyColumns[i] = m_KeyColumns[i].Trim();
        }

        /// <summary>
        /// Opens the browser on conn. Without key values it starts at the first row; with them
        /// (one per leading key column) it shows only the rows with these values.
        /// </summary>
        public void Open(DbConnection conn, params object[] keyValues)
        {
            Close();
            if (keyValues.Length > m_KeyColumns.Length)
                throw new ArgumentException("More key values than key columns", nameof(keyValues));
            m_Command = conn.CreateCommand();
            string where = "";
            for (int i = 0; i < keyValues.Length; i++)
            {
                where += (i == 0 ? " WHERE " : " AND ") + m_KeyColumns[i] + " = ?";
                DbParameter param = m_Command.CreateParameter();
                param.ParameterName = m_KeyColumns[i];
                param.Value = keyValues[i] ?? DBNull.Value;
                m_Command.Parameters.Add(param);
            }
            m_Command.CommandText = "SELECT * FROM " + m_BaseData.m_TableName + where
                + " ORDER BY " + string.Join(", ", m_KeyColumns);
            m_Reader = m_Command.ExecuteReader();
        }

        /// <summary>
        /// Loads the next row into m_BaseData. False at the end, and m_BaseData keeps the last row.
        /// </summary>
        public bool Read()
        {
            if (!m_Reader.Read())
                return false;
            m_BaseData.ReadData(m_Reader);
            return true;
        }

        public void Close()
        {
            m_Reader?.Dispose();
            m_Command?.Dispose();
            m_Reader = null;
            m_Command = null;
        }
    }
}
