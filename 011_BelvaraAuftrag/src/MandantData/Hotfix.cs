/*
 * Maps rows of the Hotfix table to a record: an auto-increment ID plus the HotfixNr and ErrStr
 * text columns. Insert binds the two text columns, turning null into database NULL, runs the
 * insert and reads the generated ID back into Id. ReadData fills all three fields from a reader
 * row by column name.
 */
using System;
using TorroVel.Data;
using System.Data.OleDb;
using System.Data.Common;

namespace Belvara.Auftrag.MandantData
{
	public class Hotfix : TorroVel.Data.DataRecord
	{
		public int Id; // Autoinccolumn
		public string Hotfixnr;
		public string Errstr;

		public Hotfix(TorroVel.Data.IDatabase pDatabase): base(pDatabase)
		{
			m_TableName = "Hotfix";
		}

		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4){ Value = Id };
		}

		public OleDbParameter Parameter__HotfixNr()
		{
			var rbResult = new OleDbParameter("HotfixNr", OleDbType.VarChar, 20);
			if(Hotfixnr == null)
				rbResult.Value = DBNull.Value;
			else
				rbResult.Value = Hotfixnr;
			return rbResult;
		}

		public OleDbParameter Parameter__ErrStr()
		{
			var rbResult = new OleDbParameter("ErrStr", OleDbType.LongVarChar, 65500);
			if(Errstr == null)
				rbResult.Value = DBNull.Value;
			else
				rbResult.Value = Errstr;
			return rbResult;
		}

		public void Insert(OleDbConnection conn)
		{
			using(OleDbCommand oCmd = conn.CreateCommand())
			{
				// Placeholders bind by position, so HotfixNr must be added before ErrStr to match
				// this column list.
				oCmd.CommandText = $"INSERT INTO Hotfix (HotfixNr, ErrStr) " +
					$"VALUES (?, ?)";
				oCmd.Parameters.Add(Parameter__HotfixNr());
				oCmd.Parameters.Add(Parameter__ErrStr());
				var result = oCmd.ExecuteNonQuery();
				if(result <= 0)
					throw new Exception("Cannot insert Hotfix ");
				// This is read right after the insert on the same connection, so Id receives this
				// row's key.
				oCmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("Hotfix");

				Id = Convert.ToInt32(oCmd.ExecuteScalar());
			}
		}

		public override void ReadData(DbDataReader reader)
		{
			{
			Id = ReadInt32(reader, "ID");
			Hotfixnr = ReadString(reader, "HotfixNr");
			Errstr = ReadString(reader, "ErrStr");
			}
		}
	}
}
