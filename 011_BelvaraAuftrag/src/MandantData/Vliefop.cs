/*
 * Holds one row of the VLiefOP table in public fields, turns those fields into typed OLE DB
 * parameters, inserts the row and reads rows back. Insert calls the Parameter__ methods in the
 * same order as the column list in its SQL text, because OLE DB binds "?" placeholders by
 * position, not by parameter name. After the insert it runs identity SQL obtained from the
 * database object and stores the new key in Id. ReadData fills the fields by column name through
 * helpers inherited from DataRecord. Null strings and dates in year 1800 or earlier are sent as
 * DBNull, while every numeric and boolean field is sent as its plain value.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Record class for VLiefOP, built on DataRecord; Insert uses the inherited m_pDatabase for the
	/// identity query, and ReadData overrides the base hook that fills the fields from a reader.
	/// </summary>
	public class Vliefop:DataRecord
	{
        public Vliefop(IDatabase pDatabase)
			: base(pDatabase)
		{
			// The same table name is also written as a literal in Insert's SQL and in its identity
			// call, so changing it here alone does not redirect Insert.
			m_TableName = "VLiefOP";
		}

		/// <summary>
		/// Primary key. Insert never sends it; after a successful insert it is overwritten with the
		/// identity value the database reports.
		/// </summary>
		public int Id; // ID
		public string Opnr; // OPNr
		public string Rgnrlief; // RgNrLief
		/// <summary>
		/// A DateTime cannot be null, so a year of 1800 or earlier, including year 1 of
		/// default(DateTime), is what marks "no date" when the record is written.
		/// </summary>
		public DateTime Datum; // Datum
		/// <summary>
		/// Integer fields have no null marker: an unset value is written as 0, not as NULL, unlike
		/// the string fields.
		/// </summary>
		public int Bestid; // BestID
		public int Lieferantid; // LieferantID
		public int Pknr; // PKNr
		public string Pkbezeichnung; // PKBezeichnung
		public string Pkzustaendig; // PKZustaendig
		public string Komnummer; // KomNummer
		public string Kombemerkung; // KomBemerkung
		public string Konditionstyp; // KonditionsTyp
		public string Konditionen; // Konditionen
		public DateTime Faellig; // Faellig
		public string Mwstart; // MWSTArt
		public string Refnr; // RefNr
		public string Banknr; // BankNr
		public string Bankid; // BankID
		public string Bankkto; // BankKto
		public string Zahlungsart; // Zahlungsart
		public string Waehrung; // Waehrung
		/// <summary>
		/// The decimal amounts and the rate are kept as decimal here but bound as OleDbType.Double
		/// when written, and read back through ReadDecimal.
		/// </summary>
		public decimal Kurs; // Kurs
		public decimal Subtotal; // Subtotal
		public decimal Subtotallw; // SubtotalLW
		public decimal Abzug; // Abzug
		public decimal Abzuglw; // AbzugLW
		public string Abzugkonto; // AbzugKonto
		public string Abzugkostenstelle; // AbzugKostenstelle
		public decimal Zuschlag; // Zuschlag
		public decimal Zuschlaglw; // ZuschlagLW
		public string Zuschlagkonto; // ZuschlagKonto
		public string Zuschlagkostenstelle; // ZuschlagKostenstelle
		public decimal Mwstbetrag; // MWSTBetrag
		public decimal Mwstbetraglw; // MWSTBetragLW
		public decimal Difbetrag; // DifBetrag
		public decimal Difbetraglw; // DifBetragLW
		public string Difbetragkonto; // DifBetragKonto
		public string Difbtrgkostenstelle; // DifBtrgKostenstelle
		public decimal Total; // Total
		public decimal Totallw; // TotalLW
		public int Buchtyp; // BuchTyp
		/// <summary>
		/// Boolean flags are written as OleDbType.Boolean with their current value; false is sent,
		/// never NULL.
		/// </summary>
		public bool Verbucht; // verbucht
		public bool Checked; // checked
		public int Gfnr; // GFNr
		public string Iban; // IBAN
		public string Bvid; // BVId
		public string Kontaktid; // KontaktID

		public OleDbParameter Parameter__ID()
		{
			// Insert does not call this method, since the key comes from the database; it is
			// available to other code that needs the key as a parameter.
			return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = Id };
		}

		public OleDbParameter Parameter__OPNr()
		{
			// Every string parameter follows this pattern: a null field becomes DBNull.Value,
			// while an empty string is sent as an empty string. Only null produces a database
			// NULL.
			OleDbParameter Cmd = new OleDbParameter("OPNr", OleDbType.VarChar, 11);
			if (Opnr == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Opnr;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__RgNrLief()
		{
			OleDbParameter Cmd = new OleDbParameter("RgNrLief", OleDbType.VarChar, 16);
			if (Rgnrlief == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Rgnrlief;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__Datum()
		{
			OleDbParameter Cmd = new OleDbParameter("Datum", OleDbType.Date, 23);
			// Example: default(DateTime) has year 1 and is sent as DBNull, a date in 1800 is also
			// sent as DBNull, and any date from 1801 on is sent unchanged.
			if (Datum.Year <= 1800)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Datum;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__BestID()
		{
			// Sends Bestid as it stands; 0 is written as 0, so a missing reference cannot be told
			// apart from key 0 by this parameter.
			return new OleDbParameter("BestID", OleDbType.Integer, 4) { Value = Bestid };
		}

		public OleDbParameter Parameter__LieferantID()
		{
			return new OleDbParameter("LieferantID", OleDbType.Integer, 4) { Value = Lieferantid };
		}

		public OleDbParameter Parameter__PKNr()
		{
			return new OleDbParameter("PKNr", OleDbType.Integer, 4) { Value = Pknr };
		}

		public OleDbParameter Parameter__PKBezeichnung()
		{
			OleDbParameter Cmd = new OleDbParameter("PKBezeichnung", OleDbType.VarChar, 32);
			if (Pkbezeichnung == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Pkbezeichnung;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__PKZustaendig()
		{
			OleDbParameter Cmd = new OleDbParameter("PKZustaendig", OleDbType.VarChar, 41);
			if (Pkzustaendig == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Pkzustaendig;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__KomNummer()
		{
			OleDbParameter Cmd = new OleDbParameter("KomNummer", OleDbType.VarChar, 31);
			if (Komnummer == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Komnummer;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__KomBemerkung()
		{
			OleDbParameter Cmd = new OleDbParameter("KomBemerkung", OleDbType.VarChar, 51);
			if (Kombemerkung == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Kombemerkung;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__KonditionsTyp()
		{
			OleDbParameter Cmd = new OleDbParameter("KonditionsTyp", OleDbType.VarChar, 6);
			if (Konditionstyp == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Konditionstyp;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__Konditionen()
		{
			OleDbParameter Cmd = new OleDbParameter("Konditionen", OleDbType.VarChar, 51);
			if (Konditionen == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Konditionen;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__Faellig()
		{
			OleDbParameter Cmd = new OleDbParameter("Faellig", OleDbType.Date, 23);
			// Same cutoff as Parameter__Datum: a due date with a year of 1800 or earlier is
			// written as NULL.
			if (Faellig.Year <= 1800)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Faellig;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__MWSTArt()
		{
			OleDbParameter Cmd = new OleDbParameter("MWSTArt", OleDbType.VarChar, 7);
			if (Mwstart == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Mwstart;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__RefNr()
		{
			OleDbParameter Cmd = new OleDbParameter("RefNr", OleDbType.VarChar, 51);
			if (Refnr == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Refnr;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__BankNr()
		{
			OleDbParameter Cmd = new OleDbParameter("BankNr", OleDbType.VarChar, 6);
			if (Banknr == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Banknr;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__BankID()
		{
			OleDbParameter Cmd = new OleDbParameter("BankID", OleDbType.VarChar, 14);
			if (Bankid == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Bankid;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__BankKto()
		{
			OleDbParameter Cmd = new OleDbParameter("BankKto", OleDbType.VarChar, 26);
			if (Bankkto == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Bankkto;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__Zahlungsart()
		{
			OleDbParameter Cmd = new OleDbParameter("Zahlungsart", OleDbType.VarChar, 51);
			if (Zahlungsart == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Zahlungsart;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__Waehrung()
		{
			OleDbParameter Cmd = new OleDbParameter("Waehrung", OleDbType.VarChar, 6);
			if (Waehrung == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Waehrung;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__Kurs()
		{
			// The decimal value is placed in a parameter typed as Double; the provider does the
			// conversion when the command runs.
			return new OleDbParameter("Kurs", OleDbType.Double, 53) { Value = Kurs };
		}

		public OleDbParameter Parameter__Subtotal()
		{
			return new OleDbParameter("Subtotal", OleDbType.Double, 53) { Value = Subtotal };
		}

		public OleDbParameter Parameter__SubtotalLW()
		{
			return new OleDbParameter("SubtotalLW", OleDbType.Double, 53) { Value = Subtotallw };
		}

		public OleDbParameter Parameter__Abzug()
		{
			return new OleDbParameter("Abzug", OleDbType.Double, 53) { Value = Abzug };
		}

		public OleDbParameter Parameter__AbzugLW()
		{
			return new OleDbParameter("AbzugLW", OleDbType.Double, 53) { Value = Abzuglw };
		}

		public OleDbParameter Parameter__AbzugKonto()
		{
			OleDbParameter Cmd = new OleDbParameter("AbzugKonto", OleDbType.VarChar, 14);
			if (Abzugkonto == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Abzugkonto;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__AbzugKostenstelle()
		{
			OleDbParameter Cmd = new OleDbParameter("AbzugKostenstelle", OleDbType.VarChar, 14);
			if (Abzugkostenstelle == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Abzugkostenstelle;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__Zuschlag()
		{
			return new OleDbParameter("Zuschlag", OleDbType.Double, 53) { Value = Zuschlag };
		}

		public OleDbParameter Parameter__ZuschlagLW()
		{
			return new OleDbParameter("ZuschlagLW", OleDbType.Double, 53) { Value = Zuschlaglw };
		}

		public OleDbParameter Parameter__ZuschlagKonto()
		{
			OleDbParameter Cmd = new OleDbParameter("ZuschlagKonto", OleDbType.VarChar, 14);
			if (Zuschlagkonto == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Zuschlagkonto;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__ZuschlagKostenstelle()
		{
			OleDbParameter Cmd = new OleDbParameter("ZuschlagKostenstelle", OleDbType.VarChar, 14);
			if (Zuschlagkostenstelle == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Zuschlagkostenstelle;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__MWSTBetrag()
		{
			return new OleDbParameter("MWSTBetrag", OleDbType.Double, 53) { Value = Mwstbetrag };
		}

		public OleDbParameter Parameter__MWSTBetragLW()
		{
			return new OleDbParameter("MWSTBetragLW", OleDbType.Double, 53) { Value = Mwstbetraglw };
		}

		public OleDbParameter Parameter__DifBetrag()
		{
			return new OleDbParameter("DifBetrag", OleDbType.Double, 53) { Value = Difbetrag };
		}

		public OleDbParameter Parameter__DifBetragLW()
		{
			return new OleDbParameter("DifBetragLW", OleDbType.Double, 53) { Value = Difbetraglw };
		}

		public OleDbParameter Parameter__DifBetragKonto()
		{
			OleDbParameter Cmd = new OleDbParameter("DifBetragKonto", OleDbType.VarChar, 14);
			if (Difbetragkonto == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Difbetragkonto;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__DifBtrgKostenstelle()
		{
			OleDbParameter Cmd = new OleDbParameter("DifBtrgKostenstelle", OleDbType.VarChar, 14);
			if (Difbtrgkostenstelle == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Difbtrgkostenstelle;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__Total()
		{
			return new OleDbParameter("Total", OleDbType.Double, 53) { Value = Total };
		}

		public OleDbParameter Parameter__TotalLW()
		{
			return new OleDbParameter("TotalLW", OleDbType.Double, 53) { Value = Totallw };
		}

		public OleDbParameter Parameter__BuchTyp()
		{
			return new OleDbParameter("BuchTyp", OleDbType.Integer, 4) { Value = Buchtyp };
		}

		public OleDbParameter Parameter__verbucht()
		{
			// Sent as the column named "verbucht"; the lower-case name matches the column list in
			// Insert.
			return new OleDbParameter("verbucht", OleDbType.Boolean, 1) { Value = Verbucht };
		}

		public OleDbParameter Parameter__checked()
		{
			return new OleDbParameter("checked", OleDbType.Boolean, 1) { Value = Checked };
		}

		public OleDbParameter Parameter__GFNr()
		{
			return new OleDbParameter("GFNr", OleDbType.Integer, 4) { Value = Gfnr };
		}

		public OleDbParameter Parameter__IBAN()
		{
			OleDbParameter Cmd = new OleDbParameter("IBAN", OleDbType.VarChar, 35);
			if (Iban == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Iban;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__BVId()
		{
			OleDbParameter Cmd = new OleDbParameter("BVId", OleDbType.VarChar, 21);
			if (Bvid == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Bvid;
			}
			return Cmd;
		}

		public OleDbParameter Parameter__KontaktID()
		{
			OleDbParameter Cmd = new OleDbParameter("KontaktID", OleDbType.VarChar, 17);
			if (Kontaktid == null)
			{
				Cmd.Value = DBNull.Value;
			}
			else
			{
				Cmd.Value = Kontaktid;
			}
			return Cmd;
		}

		public void Insert(OleDbConnection conn)
		{
			// Only the command is disposed here. The connection belongs to the caller, must
			// already be open, and stays open afterwards.
			using (OleDbCommand Cmd = conn.CreateCommand())
			{
				// Lists the 46 columns without ID, so the database assigns the key. The
				// Parameters.Add calls below must keep exactly this order. Adding, removing or
				// reordering a column in this text without doing the same below shifts every later
				// value into the wrong column.
				Cmd.CommandText = "INSERT INTO VLiefOP (OPNr, RgNrLief, Datum, BestID, LieferantID, PKNr, PKBezeichnung, PKZustaendig, KomNummer, KomBemerkung, KonditionsTyp, Konditionen, Faellig, MWSTArt, RefNr, BankNr, BankID, BankKto, Zahlungsart, Waehrung, Kurs, Subtotal, SubtotalLW, Abzug, AbzugLW, AbzugKonto, AbzugKostenstelle, Zuschlag, ZuschlagLW, ZuschlagKonto, ZuschlagKostenstelle, MWSTBetrag, MWSTBetragLW, DifBetrag, DifBetragLW, DifBetragKonto, DifBtrgKostenstelle, Total, TotalLW, BuchTyp, verbucht, checked, GFNr, IBAN, BVId, KontaktID) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				// First parameter, bound to the first "?" (OPNr). Each following Add fills the
				// next placeholder in turn.
				Cmd.Parameters.Add(Parameter__OPNr());
				Cmd.Parameters.Add(Parameter__RgNrLief());
				Cmd.Parameters.Add(Parameter__Datum());
				Cmd.Parameters.Add(Parameter__BestID());
				Cmd.Parameters.Add(Parameter__LieferantID());
				Cmd.Parameters.Add(Parameter__PKNr());
				Cmd.Parameters.Add(Parameter__PKBezeichnung());
				Cmd.Parameters.Add(Parameter__PKZustaendig());
				Cmd.Parameters.Add(Parameter__KomNummer());
				Cmd.Parameters.Add(Parameter__KomBemerkung());
				Cmd.Parameters.Add(Parameter__KonditionsTyp());
				Cmd.Parameters.Add(Parameter__Konditionen());
				Cmd.Parameters.Add(Parameter__Faellig());
				Cmd.Parameters.Add(Parameter__MWSTArt());
				Cmd.Parameters.Add(Parameter__RefNr());
				Cmd.Parameters.Add(Parameter__BankNr());
				Cmd.Parameters.Add(Parameter__BankID());
				Cmd.Parameters.Add(Parameter__BankKto());
				Cmd.Parameters.Add(Parameter__Zahlungsart());
				Cmd.Parameters.Add(Parameter__Waehrung());
				Cmd.Parameters.Add(Parameter__Kurs());
				Cmd.Parameters.Add(Parameter__Subtotal());
				Cmd.Parameters.Add(Parameter__SubtotalLW());
				Cmd.Parameters.Add(Parameter__Abzug());
				Cmd.Parameters.Add(Parameter__AbzugLW());
				Cmd.Parameters.Add(Parameter__AbzugKonto());
				Cmd.Parameters.Add(Parameter__AbzugKostenstelle());
				Cmd.Parameters.Add(Parameter__Zuschlag());
				Cmd.Parameters.Add(Parameter__ZuschlagLW());
				Cmd.Parameters.Add(Parameter__ZuschlagKonto());
				Cmd.Parameters.Add(Parameter__ZuschlagKostenstelle());
				Cmd.Parameters.Add(Parameter__MWSTBetrag());
				Cmd.Parameters.Add(Parameter__MWSTBetragLW());
				Cmd.Parameters.Add(Parameter__DifBetrag());
				Cmd.Parameters.Add(Parameter__DifBetragLW());
				Cmd.Parameters.Add(Parameter__DifBetragKonto());
				Cmd.Parameters.Add(Parameter__DifBtrgKostenstelle());
				Cmd.Parameters.Add(Parameter__Total());
				Cmd.Parameters.Add(Parameter__TotalLW());
				Cmd.Parameters.Add(Parameter__BuchTyp());
				Cmd.Parameters.Add(Parameter__verbucht());
				Cmd.Parameters.Add(Parameter__checked());
				Cmd.Parameters.Add(Parameter__GFNr());
				Cmd.Parameters.Add(Parameter__IBAN());
				Cmd.Parameters.Add(Parameter__BVId());
				Cmd.Parameters.Add(Parameter__KontaktID());
				// ExecuteNonQuery returns the number of affected rows; a result of zero or less
				// throws, and then Id is not updated.
				if (Cmd.ExecuteNonQuery() <= 0)
				{
					throw new Exception("Cannot insert VLiefOP ");
				}
				// Reuses the same command, and so the same connection, for the identity query.
				// That way it runs right after the insert in the same session. The 46 insert
				// parameters stay attached to the command while the new text runs.
				Cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("VLiefOP");
				// Convert.ToInt32 accepts whatever numeric type the identity query returns; a null
				// result would give 0, while DBNull would throw an InvalidCastException.
				Id = Convert.ToInt32(Cmd.ExecuteScalar());
			}
		}

		/// <summary>
		/// Expects a reader already positioned on a row, for example after a successful Read().
		/// Columns are looked up by name, so the column order of the SELECT does not matter. How
		/// NULL columns map to field values is decided by the inherited Read helpers.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
			// Id is read like any other column here, unlike Insert, which leaves it to the
			// database.
			Id = ReadInt32(reader, "ID"); // ID
			Opnr = ReadString(reader, "OPNr"); // OPNr
			Rgnrlief = ReadString(reader, "RgNrLief"); // RgNrLief
			// Dates come back through ReadDateTime. Whether a NULL date returns as a value with a
			// year of 1800 or earlier, so that it writes back as NULL again, depends on that
			// helper.
			Datum = ReadDateTime(reader, "Datum"); // Datum
			Bestid = ReadInt32(reader, "BestID"); // BestID
			Lieferantid = ReadInt32(reader, "LieferantID"); // LieferantID
			Pknr = ReadInt32(reader, "PKNr"); // PKNr
			Pkbezeichnung = ReadString(reader, "PKBezeichnung"); // PKBezeichnung
			Pkzustaendig = ReadString(reader, "PKZustaendig"); // PKZustaendig
			Komnummer = ReadString(reader, "KomNummer"); // KomNummer
			Kombemerkung = ReadString(reader, "KomBemerkung"); // KomBemerkung
			Konditionstyp = ReadString(reader, "KonditionsTyp"); // KonditionsTyp
			Konditionen = ReadString(reader, "Konditionen"); // Konditionen
			Faellig = ReadDateTime(reader, "Faellig"); // Faellig
			Mwstart = ReadString(reader, "MWSTArt"); // MWSTArt
			Refnr = ReadString(reader, "RefNr"); // RefNr
			Banknr = ReadString(reader, "BankNr"); // BankNr
			Bankid = ReadString(reader, "BankID"); // BankID
			Bankkto = ReadString(reader, "BankKto"); // BankKto
			Zahlungsart = ReadString(reader, "Zahlungsart"); // Zahlungsart
			Waehrung = ReadString(reader, "Waehrung"); // Waehrung
			// Read as decimal, although Insert writes these columns as Double parameters.
			Kurs = ReadDecimal(reader, "Kurs"); // Kurs
			Subtotal = ReadDecimal(reader, "Subtotal"); // Subtotal
			Subtotallw = ReadDecimal(reader, "SubtotalLW"); // SubtotalLW
			Abzug = ReadDecimal(reader, "Abzug"); // Abzug
			Abzuglw = ReadDecimal(reader, "AbzugLW"); // AbzugLW
			Abzugkonto = ReadString(reader, "AbzugKonto"); // AbzugKonto
			Abzugkostenstelle = ReadString(reader, "AbzugKostenstelle"); // AbzugKostenstelle
			Zuschlag = ReadDecimal(reader, "Zuschlag"); // Zuschlag
			Zuschlaglw = ReadDecimal(reader, "ZuschlagLW"); // ZuschlagLW
			Zuschlagkonto = ReadString(reader, "ZuschlagKonto"); // ZuschlagKonto
			Zuschlagkostenstelle = ReadString(reader, "ZuschlagKostenstelle"); // ZuschlagKostenstelle
			Mwstbetrag = ReadDecimal(reader, "MWSTBetrag"); // MWSTBetrag
			Mwstbetraglw = ReadDecimal(reader, "MWSTBetragLW"); // MWSTBetragLW
			Difbetrag = ReadDecimal(reader, "DifBetrag"); // DifBetrag
			Difbetraglw = ReadDecimal(reader, "DifBetragLW"); // DifBetragLW
			Difbetragkonto = ReadString(reader, "DifBetragKonto"); // DifBetragKonto
			Difbtrgkostenstelle = ReadString(reader, "DifBtrgKostenstelle"); // DifBtrgKostenstelle
			Total = ReadDecimal(reader, "Total"); // Total
			Totallw = ReadDecimal(reader, "TotalLW"); // TotalLW
			Buchtyp = ReadInt32(reader, "BuchTyp"); // BuchTyp
			// The flag columns are read under the lower-case names "verbucht" and "checked", the
			// same names used in Insert.
			Verbucht = ReadBoolean(reader, "verbucht"); // verbucht
			Checked = ReadBoolean(reader, "checked"); // checked
			Gfnr = ReadInt32(reader, "GFNr"); // GFNr
			Iban = ReadString(reader, "IBAN"); // IBAN
			Bvid = ReadString(reader, "BVId"); // BVId
			// Last column read; it matches the last column in Insert's list.
			Kontaktid = ReadString(reader, "KontaktID"); // KontaktID
		}
	}
}
