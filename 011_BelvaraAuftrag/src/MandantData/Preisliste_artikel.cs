/*
 * Maps one row of the Preisliste_Artikel table to fields. ReadData copies a reader row into those
 * fields, and Insert writes them back as a new row. Each Parameter__ method wraps one field in an
 * OleDbParameter. Insert adds the parameters in the same order as its column list, because the ?
 * placeholders are bound by position.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Preisliste_artikel : DataRecord
	{
public int Pl_id;
/// <summary> Label: 'Artikel-Nr. = 'Autom_ArtikelNr' </summary>
public int Autom_artikelnr;
/// <summary> Label: 'VP1' </summary>
public decimal Pl_vp1;
/// <summary> Label: 'VP2' </summary>
public decimal Pl_vp2;

		public Preisliste_artikel(IDatabase pDatabase)
		:	base(pDatabase)
		{
m_TableName = "Preisliste_Artikel";
		}

		public OleDbParameter Parameter__PL_ID()
		{ 
			return new OleDbParameter("PL_ID", OleDbType.Integer, 4) { Value = this.Pl_id };
		}

		public OleDbParameter Parameter__Autom_Artikelnr()
		{ 
			return new OleDbParameter("Autom_Artikelnr", OleDbType.Integer, 4) { Value = this.Autom_artikelnr };
		}

		public OleDbParameter Parameter__PL_VP1()
		{ 
			// The decimal Pl_vp1 is handed to a parameter typed OleDbType.Double, and Pl_vp2 is
			// handled the same way.
			return new OleDbParameter("PL_VP1", OleDbType.Double, 8) { Value = this.Pl_vp1 };
		}

		public OleDbParameter Parameter__PL_VP2()
		{ 
			return new OleDbParameter("PL_VP2", OleDbType.Double, 8) { Value = this.Pl_vp2 };
		}



		/// <summary>
		/// All four columns come from the fields, PL_ID included, so no identity value is read back
		/// after the insert.
		/// </summary>
		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = string.Format(
@"INSERT INTO Preisliste_Artikel (PL_ID, Autom_Artikelnr, PL_VP1, PL_VP2)
  VALUES (?, ?, ?, ?)");
				
				cmd.Parameters.Add(Parameter__PL_ID());
				cmd.Parameters.Add(Parameter__Autom_Artikelnr());
				cmd.Parameters.Add(Parameter__PL_VP1());
				cmd.Parameters.Add(Parameter__PL_VP2());

				// A result of zero affected rows is treated as a failure and raised as an
				// exception.
				if (cmd.ExecuteNonQuery() <= 0)
				{
					throw new Exception("Cannot insert Preisliste_Artikel ");
				}
			}
		}

		public override void ReadData(DbDataReader reader)
		{
Pl_id = ReadInt32(reader, "PL_ID");
Autom_artikelnr = ReadInt32(reader, "Autom_Artikelnr");
Pl_vp1 = ReadDecimal(reader, "PL_VP1");
Pl_vp2 = ReadDecimal(reader, "PL_VP2");
		}
	}
}
