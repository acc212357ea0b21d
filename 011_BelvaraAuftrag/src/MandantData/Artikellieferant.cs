/*
 * Maps one row of the ArtikelLieferant table onto public fields and moves it between those fields
 * and an OleDb connection. Each Parameter__ method wraps one field in an OleDbParameter with the
 * column's name, OLE DB type and size, and sends a null string as DBNull. Insert adds the
 * parameters in the same order as the question marks of its SQL and runs it. It then asks the
 * database object from the base class for the identity query and stores the new key in Id.
 * ReadData goes the other way and fills every field from the reader's current row, column by name.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Artikellieferant : DataRecord
	{
		/// <summary>
		/// Insert does not write this field; it sets it afterwards from the identity query.
		/// </summary>
		public int		Id;
		public int		Pkkrediid;
		public int		Artikelid;
		public decimal		Epinklaktuell;
		public decimal		Epexklaktuell;
		public decimal		Minbestellmenge;
		public string		Lartnr;
		public string		Lbezeichnung;
		public string		Lbezeichnung2;
		public string		Lbezeichnung3;
		public string		Lbestelltext;
		public string		Lbemerkung;
		public int		Lieferfrist;
		public string		Emengeneinheitd;
		public string		Emengeneinheitf;
		public string		Emengeneinheite;
		public int		Waehrungnr;

		public Artikellieferant(IDatabase pDatabase) : base(pDatabase)
		{
			// Sets the inherited table name, which must stay equal to the table named in the
			// INSERT text because that text is written out separately.
			m_TableName = "ArtikelLieferant";
		}

		#region Parameter-Methods
		public OleDbParameter Parameter__ID() 
        {
			return (new OleDbParameter("ID", OleDbType.Integer, 4) {Value = Id});
		}
		public OleDbParameter Parameter__PKKrediID() 
        {
			return (new OleDbParameter("PKKrediID", OleDbType.Integer, 4) {Value = Pkkrediid});
		}
		public OleDbParameter Parameter__ArtikelID() 
        {
			return (new OleDbParameter("ArtikelID", OleDbType.Integer, 4) {Value = Artikelid});
		}
		public OleDbParameter Parameter__EPInklaktuell() 
        {
			return (new OleDbParameter("EPInklaktuell", OleDbType.Double, 8) {Value = Epinklaktuell});
		}
		public OleDbParameter Parameter__EPExklaktuell() 
        {
			return (new OleDbParameter("EPExklaktuell", OleDbType.Double, 8) {Value = Epexklaktuell});
		}
		public OleDbParameter Parameter__MinBestellmenge() 
        {
			return (new OleDbParameter("MinBestellmenge", OleDbType.Double, 8) {Value = Minbestellmenge});
		}
		public OleDbParameter Parameter__LArtNr() 
        {
			// A null field is sent as DBNull.Value, so the column gets SQL NULL, while an empty
			// string is sent as it is; 20 is the declared parameter length.
			var p = new OleDbParameter("LArtNr", OleDbType.VarChar, 20);
			if (Lartnr == null)
				p.Value = DBNull.Value;
			else
				p.Value = Lartnr;
			return p;
		}
		public OleDbParameter Parameter__LBezeichnung() 
        {
			var p = new OleDbParameter("LBezeichnung", OleDbType.VarChar, 50);
			if (Lbezeichnung == null)
				p.Value = DBNull.Value;
			else
				p.Value = Lbezeichnung;
			return p;
		}
		public OleDbParameter Parameter__LBezeichnung2() 
        {
			var p = new OleDbParameter("LBezeichnung2", OleDbType.VarChar, 50);
			if (Lbezeichnung2 == null)
				p.Value = DBNull.Value;
			else
				p.Value = Lbezeichnung2;
			return p;
		}
		public OleDbParameter Parameter__LBezeichnung3() 
        {
			var p = new OleDbParameter("LBezeichnung3", OleDbType.VarChar, 50);
			if (Lbezeichnung3 == null)
				p.Value = DBNull.Value;
			else
				p.Value = Lbezeichnung3;
			return p;
		}
		public OleDbParameter Parameter__LBestelltext() 
        {
			var p = new OleDbParameter("LBestelltext", OleDbType.VarChar, 50);
			if (Lbestelltext == null)
				p.Value = DBNull.Value;
			else
				p.Value = Lbestelltext;
			return p;
		}
		public OleDbParameter Parameter__LBemerkung() 
        {
			// LongVarChar with size 65500 is used for the remark text, unlike the VarChar columns
			// of 8 to 50 characters.
			var p = new OleDbParameter("LBemerkung", OleDbType.LongVarChar, 65500);
			if (Lbemerkung == null)
				p.Value = DBNull.Value;
			else
				p.Value = Lbemerkung;
			return p;
		}
		public OleDbParameter Parameter__Lieferfrist() 
        {
			return (new OleDbParameter("Lieferfrist", OleDbType.Integer, 4) {Value = Lieferfrist});
		}
		public OleDbParameter Parameter__EMengenEinheitD() 
        {
			var p = new OleDbParameter("EMengenEinheitD", OleDbType.VarChar, 8);
			if (Emengeneinheitd == null)
				p.Value = DBNull.Value;
			else
				p.Value = Emengeneinheitd;
			return p;
		}
		public OleDbParameter Parameter__EMengenEinheitF() 
        {
			var p = new OleDbParameter("EMengenEinheitF", OleDbType.VarChar, 8);
			if (Emengeneinheitf == null)
				p.Value = DBNull.Value;
			else
				p.Value = Emengeneinheitf;
			return p;
		}
		public OleDbParameter Parameter__EMengenEinheitE() 
        {
			var p = new OleDbParameter("EMengenEinheitE", OleDbType.VarChar, 8);
			if (Emengeneinheite == null)
				p.Value = DBNull.Value;
			else
				p.Value = Emengeneinheite;
			return p;
		}
		public OleDbParameter Parameter__WaehrungNr() 
        {
			return (new OleDbParameter("WaehrungNr", OleDbType.Integer, 4) {Value = Waehrungnr});
		}
		#endregion

		/// <summary>
		/// Insert the current data.
		/// </summary>
		public void Insert(OleDbConnection conn)
		{
			// conn must already be open, because ExecuteNonQuery fails on a closed connection; the
			// command is disposed when the using block ends.
			using (var comm = conn.CreateCommand())
			{
				// OleDb binds '?' markers by position, not by name, so the Add calls below must
				// follow this column order exactly; sixteen markers match sixteen columns, and ID
				// is left out. string.Format gets no arguments, so the text passes through
				// unchanged as long as it contains no braces.
				comm.CommandText = string.Format("INSERT INTO ArtikelLieferant (PKKrediID, ArtikelID, EPInklaktuell, EPExklaktuell, MinBestellmenge, LArtNr, LBezeichnung, LBezeichnung2, LBezeichnung3, LBestelltext, LBemerkung, Lieferfrist, EMengenEinheitD, EMengenEinheitF, EMengenEinheitE, WaehrungNr) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
				comm.Parameters.Add(Parameter__PKKrediID());
				comm.Parameters.Add(Parameter__ArtikelID());
				comm.Parameters.Add(Parameter__EPInklaktuell());
				comm.Parameters.Add(Parameter__EPExklaktuell());
				comm.Parameters.Add(Parameter__MinBestellmenge());
				comm.Parameters.Add(Parameter__LArtNr());
				comm.Parameters.Add(Parameter__LBezeichnung());
				comm.Parameters.Add(Parameter__LBezeichnung2());
				comm.Parameters.Add(Parameter__LBezeichnung3());
				comm.Parameters.Add(Parameter__LBestelltext());
				comm.Parameters.Add(Parameter__LBemerkung());
				comm.Parameters.Add(Parameter__Lieferfrist());
				comm.Parameters.Add(Parameter__EMengenEinheitD());
				comm.Parameters.Add(Parameter__EMengenEinheitF());
				comm.Parameters.Add(Parameter__EMengenEinheitE());
				comm.Parameters.Add(Parameter__WaehrungNr());
				// Zero affected rows raises a plain Exception before any identity is read, so Id
				// keeps its old value.
				if (comm.ExecuteNonQuery() <= 0) 
					throw (new Exception("Cannot insert ArtikelLieferant "));

				// Reuses the same command, and so the same connection, directly after the insert;
				// the database object builds the query text from the table name.
				comm.CommandText = m_pDatabase.GetCommand__ReadIdentity("ArtikelLieferant");
				// Convert.ToInt32 accepts whatever numeric type the provider returns, e.g. a boxed
				// 42 becomes 42; a null scalar would give 0.
				this.Id = Convert.ToInt32(comm.ExecuteScalar());
			}
		}

		/// <summary>
		/// Read the current data.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
			// Reads the row the reader is on and never calls Read itself, so the caller must
			// position the reader first.
			Id = ReadInt32(reader, "ID");
			Pkkrediid = ReadInt32(reader, "PKKrediID");
			Artikelid = ReadInt32(reader, "ArtikelID");
			Epinklaktuell = ReadDecimal(reader, "EPInklaktuell");
			Epexklaktuell = ReadDecimal(reader, "EPExklaktuell");
			Minbestellmenge = ReadDecimal(reader, "MinBestellmenge");
			Lartnr = ReadString(reader, "LArtNr");
			Lbezeichnung = ReadString(reader, "LBezeichnung");
			Lbezeichnung2 = ReadString(reader, "LBezeichnung2");
			Lbezeichnung3 = ReadString(reader, "LBezeichnung3");
			Lbestelltext = ReadString(reader, "LBestelltext");
			Lbemerkung = ReadString(reader, "LBemerkung");
			Lieferfrist = ReadInt32(reader, "Lieferfrist");
			Emengeneinheitd = ReadString(reader, "EMengenEinheitD");
			Emengeneinheitf = ReadString(reader, "EMengenEinheitF");
			Emengeneinheite = ReadString(reader, "EMengenEinheitE");
			Waehrungnr = ReadInt32(reader, "WaehrungNr");
		}
	}
}
