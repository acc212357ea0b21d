/*
 * Maps rows of the HilfsTabs table, which has only an auto-increment ID, to a record. Insert adds
 * a row and reads the new key into Id, and ReadData fills Id from a reader row.
 */
using System;
using TorroVel.Data;
using System.Data.OleDb;
using System.Data.Common;

namespace Belvara.Auftrag.MandantData
{
	public class Hilfstabs : TorroVel.Data.DataRecord
	{
		public int Id; // Autoinccolumn

		public Hilfstabs(TorroVel.Data.IDatabase pDatabase): base(pDatabase)
		{
			m_TableName = "HilfsTabs";
		}

		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4){ Value = Id };
		}

		public void Insert(OleDbConnection conn)
		{
			using(OleDbCommand oCmd = conn.CreateCommand())
			{
				oCmd.CommandText = $"INSERT INTO HilfsTabs () VALUES ()";
				var result = oCmd.ExecuteNonQuery();
				if(result <= 0)
					throw new Exception("Cannot insert HilfsTabs ");
				// Runs the identity query on the same command and connection, so Id gets the key
				// just generated.
				oCmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("HilfsTabs");

				Id = Convert.ToInt32(oCmd.ExecuteScalar());
			}
		}

		public override void ReadData(DbDataReader reader)
		{
			{
			Id = ReadInt32(reader, "ID");
			}
		}
	}
}
