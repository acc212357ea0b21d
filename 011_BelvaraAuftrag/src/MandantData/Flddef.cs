/*
 * Maps one FldDef row to five fields. ReadData fills them from a reader by column name; Insert
 * sends Tabelle, Feld, DefTyp and Definition through four ? markers and then, on the same command,
 * runs the identity query that m_pDatabase gives for FldDef to set Id. Null strings are sent as
 * DBNull by the parameter methods.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// A field definition in the FldDef table: for field Feld of table Tabelle, a definition of
	/// type Deftyp. Insert reads back the ID the database gave the row.
	/// </summary>
	public class Flddef : DataRecord
	{
		public int Id;
		public string Tabelle;
		public string Feld;
		public string Deftyp;
		public string Definition;

		public Flddef(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "FldDef";
		}

		public OleDbParameter Parameter__Tabelle() => new OleDbParameter("Tabelle", OleDbType.VarChar, 50) { Value = (object)Tabelle ?? DBNull.Value };
		public OleDbParameter Parameter__Feld() => new OleDbParameter("Feld", OleDbType.VarChar, 50) { Value = (object)Feld ?? DBNull.Value };
		public OleDbParameter Parameter__DefTyp() => new OleDbParameter("DefTyp", OleDbType.VarChar, 20) { Value = (object)Deftyp ?? DBNull.Value };
		/// <summary>
		/// LongVarChar with size 65500, unlike the other text fields, which are VarChar capped at
		/// 50 or 20 characters.
		/// </summary>
		public OleDbParameter Parameter__Definition() => new OleDbParameter("Definition", OleDbType.LongVarChar, 65500) { Value = (object)Definition ?? DBNull.Value };

		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				// OleDb binds ? markers by position, so the Add calls below must stay in this
				// column order; the parameter names are only labels.
				cmd.CommandText = "INSERT INTO FldDef (Tabelle, Feld, DefTyp, Definition) VALUES (?, ?, ?, ?)";
				cmd.Parameters.Add(Parameter__Tabelle());
				cmd.Parameters.Add(Parameter__Feld());
				cmd.Parameters.Add(Parameter__DefTyp());
				cmd.Parameters.Add(Parameter__Definition());
				// ExecuteNonQuery returns the affected row count; zero or less throws before Id is
				// changed.
				if (cmd.ExecuteNonQuery() <= 0)
					throw new Exception("Cannot insert FldDef ");
				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("FldDef");
				// ExecuteScalar gives null for an empty result, which Convert.ToInt32 turns into
				// 0; a DBNull result throws instead.
				Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		public override void ReadData(DbDataReader reader)
		{
			Id = ReadInt32(reader, "ID");
			Tabelle = ReadString(reader, "Tabelle");
			Feld = ReadString(reader, "Feld");
			Deftyp = ReadString(reader, "DefTyp");
			Definition = ReadString(reader, "Definition");
		}
	}
}
