/*
 * Holds one Preisliste_Kunde row, which links a PL_ID and a PK_ID with a Prioritaet, and moves it
 * between a data reader and an INSERT. Insert binds the three Parameter__ results by position to
 * the ? placeholders, so their order must match the column list.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Preisliste_kunde : DataRecord
	{
public int Pl_id;
/// <summary> Label: 'PK-ID' </summary>
public int Pk_id;
/// <summary> Label: 'Prioritaet' </summary>
public int Prioritaet;

		public Preisliste_kunde(IDatabase pDatabase)
		:	base(pDatabase)
		{
m_TableName = "Preisliste_Kunde";
		}

		public OleDbParameter Parameter__PL_ID()
		{ 
			return new OleDbParameter("PL_ID", OleDbType.Integer, 4) { Value = this.Pl_id };
		}

		public OleDbParameter Parameter__PK_ID()
		{ 
			return new OleDbParameter("PK_ID", OleDbType.Integer, 4) { Value = this.Pk_id };
		}

		public OleDbParameter Parameter__Prioritaet()
		{ 
			return new OleDbParameter("Prioritaet", OleDbType.Integer, 4) { Value = this.Prioritaet };
		}



		/// <summary>
		/// Every column, PL_ID included, is taken from the fields. Nothing is read back after the
		/// insert, and zero affected rows throws an exception.
		/// </summary>
		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = string.Format(
@"INSERT INTO Preisliste_Kunde (PL_ID, PK_ID, Prioritaet)
  VALUES (?, ?, ?)");
				
				cmd.Parameters.Add(Parameter__PL_ID());
				cmd.Parameters.Add(Parameter__PK_ID());
				cmd.Parameters.Add(Parameter__Prioritaet());

				if (cmd.ExecuteNonQuery() <= 0)
				{
					throw new Exception("Cannot insert Preisliste_Kunde ");
				}
			}
		}

		public override void ReadData(DbDataReader reader)
		{
Pl_id = ReadInt32(reader, "PL_ID");
Pk_id = ReadInt32(reader, "PK_ID");
Prioritaet = ReadInt32(reader, "Prioritaet");
		}
	}
}
