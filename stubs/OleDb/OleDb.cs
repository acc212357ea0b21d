// Stand-in for System.Data.OleDb (Mono has only a "not implemented" one): the OLE DB classes that
// 011_BelvaraAuftrag calls, handing each command on to System.Data.SqlClient and so to SQL Server
// (here the stand-in in stubs/SqlServer). The "Provider" keyword is dropped from the connection
// string; positional ? placeholders become the named parameters @p0, @p1, ...; the SQL text stays.
// Compiled into the assembly that calls it, where its types take the place of System.Data's.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;

namespace System.Data.OleDb
{
    /// <summary>
    /// Only these ten members exist here, numbered from zero; in System.Data.OleDb the enum has
    /// many more members and its values follow the OLE DB type codes, so casting to or from int
    /// gives other results.
    /// </summary>
    public enum OleDbType { Boolean, Char, Date, Double, Integer, LongVarChar, SmallInt, TinyInt, UnsignedTinyInt, VarChar }

    public sealed class OleDbConnection : DbConnection
    {
        internal readonly SqlConnection m_Sql = new SqlConnection();
        private string m_ConnectionString;

        public OleDbConnection() { }
        public OleDbConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get { return m_ConnectionString; }
            set
            {
                m_ConnectionString = value;
                // A string without a Provider keyword is accepted here, where the real
                // OleDbConnection rejects it with an ArgumentException.
                var builder = new DbConnectionStringBuilder { ConnectionString = value };
                builder.Remove("Provider");
                m_Sql.ConnectionString = builder.ConnectionString;
            }
        }
        public override string Database => m_Sql.Database;
        public override string DataSource => m_Sql.DataSource;
        public override string ServerVersion => m_Sql.ServerVersion;
        public override ConnectionState State => m_Sql.State;
        public override void ChangeDatabase(string databaseName) => m_Sql.ChangeDatabase(databaseName);
        public override void Open() => m_Sql.Open();
        public override void Close() => m_Sql.Close();
        public new OleDbCommand CreateCommand() => new OleDbCommand(null, this);
        protected override DbCommand CreateDbCommand() => CreateCommand();
        /// <summary>
        /// BeginTransaction always throws NotSupportedException here, while the real
        /// OleDbConnection starts a transaction through the provider.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw new NotSupportedException();
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_Sql.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class OleDbCommand : DbCommand
    {
        private readonly OleDbParameterCollection m_Parameters = new OleDbParameterCollection();

        public OleDbCommand() { }
        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OleDbConnection Connection { get; set; }
        protected override DbConnection DbConnection { get => Connection; set => Connection = (OleDbConnection)value; }
        public new OleDbParameterCollection Parameters => m_Parameters;
        protected override DbParameterCollection DbParameterCollection => m_Parameters;
        /// <summary>
        /// A transaction set here is never handed to the SqlCommand that ToSql builds, so it has no
        /// effect, unlike the real OleDbCommand, which runs inside its transaction.
        /// </summary>
        protected override DbTransaction DbTransaction { get; set; }
        /// <summary>
        /// Cancel and Prepare do nothing here, while the real OleDbCommand asks the provider to
        /// cancel the running command or to prepare the statement.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() => new OleDbParameter();

        public override int ExecuteNonQuery()
        {
            using (SqlCommand sql = ToSql())
                return sql.ExecuteNonQuery();
        }
        public override object ExecuteScalar()
        {
            using (SqlCommand sql = ToSql())
                return sql.ExecuteScalar();
        }
        public new OleDbDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);
        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqlCommand sql = ToSql();
            return new OleDbDataReader(sql, sql.ExecuteReader(behavior));
        }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);

        /// <summary>
        /// The same statement for SqlClient: the n-th ? outside quotes and brackets becomes @pn,
        /// bound to the n-th parameter.
        /// </summary>
        private SqlCommand ToSql()
        {
            var sql = new SqlCommand { Connection = Connection.m_Sql, CommandTimeout = CommandTimeout, CommandType = CommandType };
            var text = new StringBuilder();
            char quote = '\0';
            foreach (char c in CommandText)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '\'' || c == '"')
                    quote = c;
                else if (c == '[')
                    quote = ']';
                else if (c == '?')
                {
                    string name = "@p" + sql.Parameters.Count;
                    sql.Parameters.Add(m_Parameters[sql.Parameters.Count].ToSql(name));
                    text.Append(name);
                    continue;
                }
                text.Append(c);
            }
            sql.CommandText = text.ToString();
            return sql;
        }
    }

    public sealed class OleDbParameter : DbParameter
    {
        private OleDbType? m_OleDbType;

        public OleDbParameter() { }
        public OleDbParameter(string name, OleDbType dataType, int size)
        {
            ParameterName = name;
            OleDbType = dataType;
            Size = size;
        }
        public OleDbParameter(string parameterName, OleDbType dbType, int size, ParameterDirection direction, bool isNullable,
            byte precision, byte scale, string srcColumn, DataRowVersion srcVersion, object value)
            : this(parameterName, dbType, size)
        {
            Direction = direction;
            IsNullable = isNullable;
            Precision = precision;
            Scale = scale;
            SourceColumn = srcColumn;
            SourceVersion = srcVersion;
            Value = value;
        }

        public OleDbType OleDbType { get => m_OleDbType ?? OleDbType.VarChar; set => m_OleDbType = value; }
        /// <summary>
        /// DbType is a plain property here, separate from OleDbType, and ToSql ignores it; on the
        /// real OleDbParameter, setting either one sets the other.
        /// </summary>
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
        public override void ResetDbType() => m_OleDbType = null;

        /// <summary>
        /// The SqlClient parameter of the same type; text goes as Unicode, like an OLE DB provider
        /// converts it. Without a set type SqlClient takes it from the value.
        /// </summary>
        internal SqlParameter ToSql(string name)
        {
            if (Value == null)
                throw new InvalidOperationException("Parameter " + ParameterName + " has no value.");
            var sql = new SqlParameter(name, Value) { Direction = Direction };
            if (m_OleDbType == null)
                return sql;
            switch (m_OleDbType.Value)
            {
                case OleDbType.Boolean: sql.SqlDbType = SqlDbType.Bit; break;
                case OleDbType.Char: sql.SqlDbType = SqlDbType.NChar; sql.Size = Size; break;
                case OleDbType.Date: sql.SqlDbType = SqlDbType.DateTime; break;
                case OleDbType.Double: sql.SqlDbType = SqlDbType.Float; break;
                case OleDbType.Integer: sql.SqlDbType = SqlDbType.Int; break;
                case OleDbType.LongVarChar: sql.SqlDbType = SqlDbType.NVarChar; sql.Size = -1; break;
                case OleDbType.SmallInt: sql.SqlDbType = SqlDbType.SmallInt; break;
                case OleDbType.TinyInt: sql.SqlDbType = SqlDbType.TinyInt; break;
                case OleDbType.UnsignedTinyInt: sql.SqlDbType = SqlDbType.TinyInt; break;
                default: sql.SqlDbType = SqlDbType.NVarChar; sql.Size = Size; break;
            }
            return sql;
        }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> m_Items = new List<OleDbParameter>();

        /// <summary>
        /// There is no check here; the real collection throws ArgumentNullException for null and
        /// ArgumentException for a parameter that another collection already holds.
        /// </summary>
        public OleDbParameter Add(OleDbParameter value)
        {
            m_Items.Add(value);
            return value;
        }
        public new OleDbParameter this[int index] => m_Items[index];
        public override int Add(object value) { m_Items.Add((OleDbParameter)value); return m_Items.Count - 1; }
        public override void AddRange(Array values) { foreach (object value in values) Add(value); }
        public override void Clear() => m_Items.Clear();
        public override bool Contains(object value) => m_Items.Contains(value as OleDbParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)m_Items).CopyTo(array, index);
        public override int Count => m_Items.Count;
        public override IEnumerator GetEnumerator() => m_Items.GetEnumerator();
        protected override DbParameter GetParameter(int index) => m_Items[index];
        /// <summary>
        /// An unknown name makes IndexOf give -1, so this getter, RemoveAt by name and SetParameter
        /// by name throw ArgumentOutOfRangeException from the list, where the real collection
        /// throws IndexOutOfRangeException.
        /// </summary>
        protected override DbParameter GetParameter(string parameterName) => m_Items[IndexOf(parameterName)];
        public override int IndexOf(object value) => m_Items.IndexOf(value as OleDbParameter);
        public override int IndexOf(string parameterName) => m_Items.FindIndex(p => p.ParameterName == parameterName);
        public override void Insert(int index, object value) => m_Items.Insert(index, (OleDbParameter)value);
        public override bool IsFixedSize => false;
        public override bool IsReadOnly => false;
        public override bool IsSynchronized => false;
        public override void Remove(object value) => m_Items.Remove(value as OleDbParameter);
        public override void RemoveAt(int index) => m_Items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => m_Items.RemoveAt(IndexOf(parameterName));
        protected override void SetParameter(int index, DbParameter value) => m_Items[index] = (OleDbParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => m_Items[IndexOf(parameterName)] = (OleDbParameter)value;
        public override object SyncRoot => m_Items;
    }

    /// <summary>
    /// Reads the rows of the SqlClient reader; closing it disposes the command too.
    /// </summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqlCommand m_Command;
        private readonly SqlDataReader m_Reader;

        internal OleDbDataReader(SqlCommand command, SqlDataReader reader)
        {
            m_Command = command;
            m_Reader = reader;
        }

        public override void Close()
        {
            m_Reader.Close();
            m_Command.Dispose();
        }
        public override int Depth => m_Reader.Depth;
        public override int FieldCount => m_Reader.FieldCount;
        public override bool HasRows => m_Reader.HasRows;
        public override bool IsClosed => m_Reader.IsClosed;
        public override int RecordsAffected => m_Reader.RecordsAffected;
        public override object this[int ordinal] => m_Reader[ordinal];
        public override object this[string name] => m_Reader[name];
        public override bool GetBoolean(int ordinal) => m_Reader.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => m_Reader.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => m_Reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => m_Reader.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => m_Reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => m_Reader.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => m_Reader.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => m_Reader.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => m_Reader.GetDouble(ordinal);
        public override IEnumerator GetEnumerator() => m_Reader.GetEnumerator();
        public override Type GetFieldType(int ordinal) => m_Reader.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => m_Reader.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => m_Reader.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => m_Reader.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => m_Reader.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => m_Reader.GetInt64(ordinal);
        public override string GetName(int ordinal) => m_Reader.GetName(ordinal);
        public override int GetOrdinal(string name) => m_Reader.GetOrdinal(name);
        public override DataTable GetSchemaTable() => m_Reader.GetSchemaTable();
        public override string GetString(int ordinal) => m_Reader.GetString(ordinal);
        public override object GetValue(int ordinal) => m_Reader.GetValue(ordinal);
        public override int GetValues(object[] values) => m_Reader.GetValues(values);
        public override bool IsDBNull(int ordinal) => m_Reader.IsDBNull(ordinal);
        public override bool NextResult() => m_Reader.NextResult();
        public override bool Read() => m_Reader.Read();
    }
}
