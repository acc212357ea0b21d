/*
 * Maps one StklistInfo row: an ArtikelID with a free-text Bemerkung. ReadData loads both columns
 * from a reader row. Insert writes both as a new row, binding ArtikelID and then Bemerkung to the
 * two positional placeholders.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Stklistinfo : DataRecord
	{
public int Artikelid;
/// <summary> Label: 'Bemerkung' </summary>
public string Bemerkung;

		public Stklistinfo(IDatabase pDatabase)
		:	base(pDatabase)
		{
m_TableName = "StklistInfo";
		}

		public OleDbParameter Parameter__ArtikelID()
		{ 
			return new OleDbParameter("ArtikelID", OleDbType.Integer, 4) { Value = this.Artikelid };
		}

		public OleDbParameter Parameter__Bemerkung()
		{ 
			// Bemerkung is bound as LongVarChar with size 65500, and a null field becomes
			// DBNull.Value.
			OleDbParameter parameter = new OleDbParameter("Bemerkung", OleDbType.LongVarChar, 65500);
			if (this.Bemerkung == null)
			{ 
				parameter.Value = DBNull.Value;
			}
			else
			{
				parameter.Value = this.Bemerkung;
			}
			return parameter;
		}



		/// <summary>
		/// The caller supplies ArtikelID, and no identity is read after the insert.
		/// </summary>
		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = string.Format(
@"INSERT INTO StklistInfo (ArtikelID, Bemerkung)
  VALUES (?, ?)");
				
				cmd.Parameters.Add(Parameter__ArtikelID());
				cmd.Parameters.Add(Parameter__Bemerkung());

				if (cmd.ExecuteNonQuery() <= 0)
				{
					throw new Exception("Cannot insert StklistInfo ");
				}
			}
		}

		public override void ReadData(DbDataReader reader)
		{
Artikelid = ReadInt32(reader, "ArtikelID");
Bemerkung = ReadString(reader, "Bemerkung");
		}
	}
}
