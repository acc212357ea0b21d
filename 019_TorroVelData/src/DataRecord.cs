using System;
using System.Data.Common;
using System.Globalization;

namespace TorroVel.Data
{
    /// <summary>
    /// Base of a record: one row of the table m_TableName in the database m_pDatabase. The Read
    /// helpers take a column by name from the current row of a reader; a NULL gives the type's
    /// empty value (null, 0, false or DateTime.MinValue).
    /// </summary>
    public abstract class DataRecord
    {
        protected internal IDatabase m_pDatabase;
        protected internal string m_TableName;

        protected DataRecord(IDatabase pDatabase)
        {
            m_pDatabase = pDatabase;
        }

        /// <summary>
        /// Fills the fields from the current row of reader.
        /// </summary>
        public abstract void ReadData(DbDataReader reader);

        private static object ReadValue(DbDataReader reader, string column)
        {
            object value = reader.GetValue(reader.GetOrdinal(column));
            return value == DBNull.Value ? null : value;
        }

        public string ReadString(DbDataReader reader, string column)
        {
            object value = ReadValue(reader, column);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int ReadInt32(DbDataReader reader, string column)
        {
            return Convert.ToInt32(ReadValue(reader, column));
        }

        public static short ReadInt16(DbDataReader reader, string column)
        {
            return Convert.ToInt16(ReadValue(reader, column));
        }

        public static byte ReadByte(DbDataReader reader, string column)
        {
            return Convert.ToByte(ReadValue(reader, column));
        }

        public static decimal ReadDecimal(DbDataReader reader, string column)
        {
            return Convert.ToDecimal(ReadValue(reader, column));
        }

        public static bool ReadBoolean(DbDataReader reader, string column)
        {
            return Convert.ToBoolean(ReadValue(reader, column));
        }

        public static DateTime ReadDateTime(DbDataReader reader, string column)
        {
            object value = ReadValue(reader, column);
            return value == null ? DateTime.MinValue : (DateTime)value;
        }
    }
}
