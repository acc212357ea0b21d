/*
 * Wraps the AutoID table, whose only writable column is dummy. Insert writes that column only to
 * create a row and then reads the new identity into _Autoid. ReadData loads both columns from a
 * reader row.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Autoid : DataRecord
	{
		/// <summary>
		/// Has a leading underscore because C# does not allow a member to share the name of its
		/// enclosing type Autoid.
		/// </summary>
		public int		_Autoid;
		public int		Dummy;

		public Autoid(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "AutoID";
		}

		#region Parameter-Methods
		public OleDbParameter Parameter__AutoID() 
        {
			return (new OleDbParameter("AutoID", OleDbType.Integer, 4) {Value = _Autoid});
		}
		public OleDbParameter Parameter__dummy() 
        {
			return (new OleDbParameter("dummy", OleDbType.Integer, 4) {Value = Dummy});
		}
		#endregion

		/// <summary>
		/// Insert the current data.
		/// </summary>
		public void Insert(OleDbConnection conn)
		{
			using (var comm = conn.CreateCommand())
			{
				comm.CommandText = string.Format("INSERT INTO AutoID (dummy) VALUES (?)");
				comm.Parameters.Add(Parameter__dummy());
				if (comm.ExecuteNonQuery() <= 0) 
					throw (new Exception("Cannot insert AutoID "));

				comm.CommandText = m_pDatabase.GetCommand__ReadIdentity("AutoID");
				this._Autoid = Convert.ToInt32(comm.ExecuteScalar());
			}
		}

		/// <summary>
		/// Read the current data.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
			_Autoid = ReadInt32(reader, "AutoID");
			Dummy = ReadInt32(reader, "dummy");
		}
	}
}
