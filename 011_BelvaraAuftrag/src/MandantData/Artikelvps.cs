/*
 * Follows the same record pattern for the ArtikelVPs table with four fields. Parameter methods
 * wrap each field, and Insert writes VPTyp, ArtNr and VP, then reads the new Id back through the
 * database's identity query. ReadData fills all four fields from a reader row.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Artikelvps : DataRecord
	{
		public int		Id;
		public string		Vptyp;
		public string		Artnr;
		public decimal		Vp;

		public Artikelvps(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "ArtikelVPs";
		}

		#region Parameter-Methods
		public OleDbParameter Parameter__ID() 
        {
			return (new OleDbParameter("ID", OleDbType.Integer, 4) {Value = Id});
		}
		public OleDbParameter Parameter__VPTyp() 
        {
			// A null string is sent as DBNull.Value, giving SQL NULL rather than an empty value.
			var p = new OleDbParameter("VPTyp", OleDbType.VarChar, 20);
			if (Vptyp == null)
				p.Value = DBNull.Value;
			else
				p.Value = Vptyp;
			return p;
		}
		public OleDbParameter Parameter__ArtNr() 
        {
			var p = new OleDbParameter("ArtNr", OleDbType.VarChar, 20);
			if (Artnr == null)
				p.Value = DBNull.Value;
			else
				p.Value = Artnr;
			return p;
		}
		public OleDbParameter Parameter__VP() 
        {
			return (new OleDbParameter("VP", OleDbType.Double, 8) {Value = Vp});
		}
		#endregion

		/// <summary>
		/// Insert the current data.
		/// </summary>
		public void Insert(OleDbConnection conn)
		{
			using (var comm = conn.CreateCommand())
			{
				// Three markers are bound by position to the three Add calls below; Id is omitted
				// here and is read back after the insert instead.
				comm.CommandText = string.Format("INSERT INTO ArtikelVPs (VPTyp, ArtNr, VP) VALUES (?, ?, ?)");
				comm.Parameters.Add(Parameter__VPTyp());
				comm.Parameters.Add(Parameter__ArtNr());
				comm.Parameters.Add(Parameter__VP());
				if (comm.ExecuteNonQuery() <= 0) 
					throw (new Exception("Cannot insert ArtikelVPs "));

				comm.CommandText = m_pDatabase.GetCommand__ReadIdentity("ArtikelVPs");
				this.Id = Convert.ToInt32(comm.ExecuteScalar());
			}
		}

		/// <summary>
		/// Read the current data.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
			Id = ReadInt32(reader, "ID");
			Vptyp = ReadString(reader, "VPTyp");
			Artnr = ReadString(reader, "ArtNr");
			Vp = ReadDecimal(reader, "VP");
		}
	}
}
