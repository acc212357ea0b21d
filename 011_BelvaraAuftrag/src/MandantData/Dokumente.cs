/*
 * Maps one Dokumente row to Id and Bezeichnung: ReadData fills both from a reader by column name,
 * and the two parameter methods turn them back into OleDb parameters, a null Bezeichnung becoming
 * DBNull.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// A stored document in the Dokumente table, named by Bezeichnung.
	/// </summary>
	public class Dokumente : DataRecord
	{
		public int Id;
		public string Bezeichnung;

		public Dokumente(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "Dokumente";
		}

		public OleDbParameter Parameter__ID() => new OleDbParameter("ID", OleDbType.Integer, 4) { Value = Id };
		public OleDbParameter Parameter__Bezeichnung() => new OleDbParameter("Bezeichnung", OleDbType.VarChar, 100) { Value = (object)Bezeichnung ?? DBNull.Value };

		public override void ReadData(DbDataReader reader)
		{
			Id = ReadInt32(reader, "ID");
			Bezeichnung = ReadString(reader, "Bezeichnung");
		}
	}
}
