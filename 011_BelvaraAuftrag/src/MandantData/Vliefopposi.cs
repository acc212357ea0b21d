/*
 * Maps one row of VLiefOPPosi to a class with public fields, so it can be read from a query or
 * inserted as a new row. Each column has its own method that builds an OleDbParameter from the
 * matching field. Insert puts eleven of these parameters into an INSERT command in a fixed order,
 * runs it, and then reuses the same command to read back the new identity into Id. ReadData goes
 * the other way, filling every field from the current row of a DbDataReader by column name.
 */
using System;
using TorroVel.Data;
using System.Data.Common;
using System.Data.OleDb;

namespace Belvara.Auftrag.MandantData
{
	public class Vliefopposi : DataRecord
	{
		/// <summary>
		/// Holds the row key. Insert leaves it out of the column list and sets it afterwards from
		/// the identity query, and ReadData fills it from the ID column.
		/// </summary>
		public Int32 Id;
		public Int32 Liefopid;
		public Int32 Artikelid;
		public Int32 Lieferantid;
		public Int32 Bestposiid;
		public string Aufwandkonto;
		public string Aufwandmwstcode;
		public string Aufwandkostenstelle;
		/// <summary>
		/// These four amounts are decimal fields, but their parameter methods send them as
		/// OleDbType.Double, and ReadData reads them back with ReadDecimal.
		/// </summary>
		public decimal Total;
		public decimal Totallw;
		public decimal Mwstbetrag;
		public decimal Mwstbetraglw;

		public Vliefopposi(IDatabase pDatabase)
			: base(pDatabase)
		{
			// The base class's m_TableName is set here, so every instance refers to VLiefOPPosi.
			m_TableName = "VLiefOPPosi";
		}
		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = Id };
		}
		public OleDbParameter Parameter__LiefOPID()
		{
			return new OleDbParameter("LiefOPID", OleDbType.Integer, 4) { Value = Liefopid };
		}
		public OleDbParameter Parameter__ArtikelID()
		{
			return new OleDbParameter("ArtikelID", OleDbType.Integer, 4) { Value = Artikelid };
		}
		public OleDbParameter Parameter__LieferantID()
		{
			return new OleDbParameter("LieferantID", OleDbType.Integer, 4) { Value = Lieferantid };
		}
		public OleDbParameter Parameter__BestPosiID()
		{
			return new OleDbParameter("BestPosiID", OleDbType.Integer, 4) { Value = Bestposiid };
		}
		public OleDbParameter Parameter__Aufwandkonto()
		{
			OleDbParameter p =new OleDbParameter("Aufwandkonto", OleDbType.VarChar, 13);
			// A null string becomes DBNull.Value, so the column is written as SQL NULL rather than
			// the parameter being left without a value.
			if(Aufwandkonto==null)
				p.Value = DBNull.Value;
			else
				p.Value = Aufwandkonto;
			return(p);
		}
		public OleDbParameter Parameter__AufwandMWSTCode()
		{
			OleDbParameter p =new OleDbParameter("AufwandMWSTCode", OleDbType.VarChar, 5);
			if(Aufwandmwstcode==null)
				p.Value = DBNull.Value;
			else
				p.Value = Aufwandmwstcode;
			return(p);
		}
		public OleDbParameter Parameter__AufwandKostenstelle()
		{
			OleDbParameter p =new OleDbParameter("AufwandKostenstelle", OleDbType.VarChar, 13);
			if(Aufwandkostenstelle==null)
				p.Value = DBNull.Value;
			else
				p.Value = Aufwandkostenstelle;
			return(p);
		}
		public OleDbParameter Parameter__Total()
		{
			return new OleDbParameter("Total", OleDbType.Double, 8) { Value = Total };
		}
		public OleDbParameter Parameter__TotalLW()
		{
			return new OleDbParameter("TotalLW", OleDbType.Double, 8) { Value = Totallw };
		}
		public OleDbParameter Parameter__MWSTBetrag()
		{
			return new OleDbParameter("MWSTBetrag", OleDbType.Double, 8) { Value = Mwstbetrag };
		}
		public OleDbParameter Parameter__MWSTBetragLW()
		{
			return new OleDbParameter("MWSTBetragLW", OleDbType.Double, 8) { Value = Mwstbetraglw };
		}

		public void Insert(OleDbConnection conn)
		{
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				// OLE DB binds the ? placeholders by position, not by parameter name, so the Add
				// calls below must follow the column list exactly: LiefOPID first, MWSTBetragLW
				// eleventh.
				cmd.CommandText = string.Format("INSERT INTO VLiefOPPosi (LiefOPID, ArtikelID, LieferantID, BestPosiID, Aufwandkonto, AufwandMWSTCode, AufwandKostenstelle, Total, TotalLW, MWSTBetrag, MWSTBetragLW) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
				cmd.Parameters.Add(Parameter__LiefOPID());
				cmd.Parameters.Add(Parameter__ArtikelID());
				cmd.Parameters.Add(Parameter__LieferantID());
				cmd.Parameters.Add(Parameter__BestPosiID());
				cmd.Parameters.Add(Parameter__Aufwandkonto());
				cmd.Parameters.Add(Parameter__AufwandMWSTCode());
				cmd.Parameters.Add(Parameter__AufwandKostenstelle());
				cmd.Parameters.Add(Parameter__Total());
				cmd.Parameters.Add(Parameter__TotalLW());
				cmd.Parameters.Add(Parameter__MWSTBetrag());
				cmd.Parameters.Add(Parameter__MWSTBetragLW());
				int rc = cmd.ExecuteNonQuery();
				// If no row was affected, the insert is treated as failed and Id is left
				// unchanged.
				if (rc <= 0)
				{
					throw new Exception("Cannot insert VLiefOPPosi ");
				}
				// The same command object is reused for the identity query the database object
				// supplies, and the scalar it returns becomes the new Id.
				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("VLiefOPPosi");
				Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		/// <summary>
		/// The reader must already be on a row, and every column named below must be present in its
		/// result.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
			Id = DataRecord.ReadInt32(reader, "ID");
			Liefopid = DataRecord.ReadInt32(reader, "LiefOPID");
			Artikelid = DataRecord.ReadInt32(reader, "ArtikelID");
			Lieferantid = DataRecord.ReadInt32(reader, "LieferantID");
			Bestposiid = DataRecord.ReadInt32(reader, "BestPosiID");
			Aufwandkonto = ReadString(reader, "Aufwandkonto");
			Aufwandmwstcode = ReadString(reader, "AufwandMWSTCode");
			Aufwandkostenstelle = ReadString(reader, "AufwandKostenstelle");
			Total = DataRecord.ReadDecimal(reader, "Total");
			Totallw = DataRecord.ReadDecimal(reader, "TotalLW");
			Mwstbetrag = DataRecord.ReadDecimal(reader, "MWSTBetrag");
			Mwstbetraglw = DataRecord.ReadDecimal(reader, "MWSTBetragLW");
		}
	}
}
