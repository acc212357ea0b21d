/*
 * Maps one Stkliste row: an autonumber ID, the StklistID and ArtikelID references, the integers
 * links and rechts, and four decimal amounts. ReadData copies a reader row into these fields.
 * Insert writes every field except ID through positional ? placeholders, then reads the new
 * identity back into Id. OleDb binds parameters by position, so the eight Parameter__ calls in
 * Insert must stay in the same order as the column list in the SQL text.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Stkliste : DataRecord
	{
public int Id;
/// <summary> Label: 'StklistID' </summary>
public int Stklistid;
/// <summary> Label: 'links' </summary>
public int Links;
/// <summary> Label: 'rechts' </summary>
public int Rechts;
/// <summary> Label: 'ArtikelID' </summary>
public int Artikelid;
/// <summary> Label: 'Menge' </summary>
public decimal Menge;
/// <summary> Label: 'GrundMenge' </summary>
public decimal Grundmenge;
/// <summary> Label: 'ShadowVPInkl' </summary>
public decimal Shadowvpinkl;
/// <summary> Label: 'ShadowVPExkl' </summary>
public decimal Shadowvpexkl;

		public Stkliste(IDatabase pDatabase)
		:	base(pDatabase)
		{
m_TableName = "Stkliste";
		}

		public OleDbParameter Parameter__ID()
		{ 
			return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = this.Id };
		}

		public OleDbParameter Parameter__StklistID()
		{ 
			return new OleDbParameter("StklistID", OleDbType.Integer, 4) { Value = this.Stklistid };
		}

		public OleDbParameter Parameter__links()
		{ 
			return new OleDbParameter("links", OleDbType.Integer, 4) { Value = this.Links };
		}

		public OleDbParameter Parameter__rechts()
		{ 
			return new OleDbParameter("rechts", OleDbType.Integer, 4) { Value = this.Rechts };
		}

		public OleDbParameter Parameter__ArtikelID()
		{ 
			return new OleDbParameter("ArtikelID", OleDbType.Integer, 4) { Value = this.Artikelid };
		}

		/// <summary>
		/// The decimal Menge is given to a parameter typed OleDbType.Double, so the provider
		/// receives a value converted to double. The same holds for GrundMenge, ShadowVPInkl and
		/// ShadowVPExkl.
		/// </summary>
		public OleDbParameter Parameter__Menge()
		{ 
			return new OleDbParameter("Menge", OleDbType.Double, 8) { Value = this.Menge };
		}

		public OleDbParameter Parameter__GrundMenge()
		{ 
			return new OleDbParameter("GrundMenge", OleDbType.Double, 8) { Value = this.Grundmenge };
		}

		public OleDbParameter Parameter__ShadowVPInkl()
		{ 
			return new OleDbParameter("ShadowVPInkl", OleDbType.Double, 8) { Value = this.Shadowvpinkl };
		}

		public OleDbParameter Parameter__ShadowVPExkl()
		{ 
			return new OleDbParameter("ShadowVPExkl", OleDbType.Double, 8) { Value = this.Shadowvpexkl };
		}



		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				// ID is left out of the column list because the database generates it.
				cmd.CommandText = string.Format(
@"INSERT INTO Stkliste (StklistID, links, rechts, ArtikelID, Menge, GrundMenge, ShadowVPInkl, ShadowVPExkl)
  VALUES (?, ?, ?, ?, ?, ?, ?, ?)");
				
				cmd.Parameters.Add(Parameter__StklistID());
				cmd.Parameters.Add(Parameter__links());
				cmd.Parameters.Add(Parameter__rechts());
				cmd.Parameters.Add(Parameter__ArtikelID());
				cmd.Parameters.Add(Parameter__Menge());
				cmd.Parameters.Add(Parameter__GrundMenge());
				cmd.Parameters.Add(Parameter__ShadowVPInkl());
				cmd.Parameters.Add(Parameter__ShadowVPExkl());

				// Throwing on zero rows stops the identity query below from running after a failed
				// insert.
				if (cmd.ExecuteNonQuery() <= 0)
				{
					throw new Exception("Cannot insert Stkliste ");
				}

				// ID is autonumber

				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("Stkliste");
				// Convert.ToInt32 turns the scalar result into the int Id, which then serves as
				// this row's key.
				Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		/// <summary>
		/// Columns are looked up by the names as written in the table, including the lowercase
		/// links and rechts.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
Id = ReadInt32(reader, "ID");
Stklistid = ReadInt32(reader, "StklistID");
Links = ReadInt32(reader, "links");
Rechts = ReadInt32(reader, "rechts");
Artikelid = ReadInt32(reader, "ArtikelID");
Menge = ReadDecimal(reader, "Menge");
Grundmenge = ReadDecimal(reader, "GrundMenge");
Shadowvpinkl = ReadDecimal(reader, "ShadowVPInkl");
Shadowvpexkl = ReadDecimal(reader, "ShadowVPExkl");
		}
	}
}
