/*
 * Maps one row of the LagerbewPosi table onto eighteen public fields: the key, article number and
 * ID, a date, six DOUBLE columns held as C# decimals, Lagerort and Lagerplatz texts, four document
 * or list numbers, and the integer Buchtyp and GFNr. Each Parameter__ method turns one field into
 * an OleDbParameter sized after the column note on that field, and null strings and dates up to
 * year 1800 are sent as NULL. Insert writes every column except ID through positional
 * placeholders, checks that a row was affected and then reads the identity result into Id.
 * ReadData fills all eighteen fields back from a reader row.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Lagerbewposi
	/// </summary>
	public class Lagerbewposi : DataRecord
	{
		//----------------------------------------------------------
		// Variablen
		//----------------------------------------------------------
		#region Datenbankfelder
    
		 /// <summary>
		/// ID                       LONGINTEGER( 4) NOT NULL ( -2147483648,  2147483647)
		/// </summary>
		public Int32 Id;

		/// <summary>
		/// ArtikelNr                TEXT(           20)
		/// </summary>
		public String Artikelnr;

		/// <summary>
		/// Datum                    DATETIME( 6)
		/// </summary>
		public DateTime Datum;

		/// <summary>
		/// TimeStamp                DOUBLE( 8)
		/// </summary>
		public Decimal Timestamp;

		/// <summary>
		/// Buchtyp                  LONGINTEGER( 4)
		/// </summary>
		public Int32 Buchtyp;

		/// <summary>
		/// Anzahl                   DOUBLE( 8)
		/// </summary>
		public Decimal Anzahl;

		/// <summary>
		/// AktBestand               DOUBLE( 8)
		/// </summary>
		public Decimal Aktbestand;

		/// <summary>
		/// Epalt                    DOUBLE( 8)
		/// </summary>
		public Decimal Epalt;

		/// <summary>
		/// Lagerort                 TEXT(           15)
		/// </summary>
		public String Lagerort;

		/// <summary>
		/// Lagerplatz               TEXT(           15)
		/// </summary>
		public String Lagerplatz;

		/// <summary>
		/// KrediDocNr               TEXT(           10)
		/// </summary>
		public String Kredidocnr;

		/// <summary>
		/// DebiDocNr                TEXT(           15)
		/// </summary>
		public String Debidocnr;

		/// <summary>
		/// ManBuchNr                TEXT(           10)
		/// </summary>
		public String Manbuchnr;

		/// <summary>
		/// InvListNr                TEXT(           10)
		/// </summary>
		public String Invlistnr;

		/// <summary>
		/// GFNr                     LONGINTEGER( 4)
		/// </summary>
		public Int32 Gfnr;

		/// <summary>
		/// BuchEP                   DOUBLE( 8)
		/// </summary>
		public Decimal Buchep;

		/// <summary>
		/// AbweichDatum             DOUBLE( 8)
		/// </summary>
		public Decimal Abweichdatum;

		/// <summary>
		/// ArtikelID                LONGINTEGER( 4)
		/// </summary>
		public Int32 Artikelid;

		#endregion //Datenbankfelder

		#region Konstructor
		//----------------------------------------------------------
		public Lagerbewposi(IDatabase pDatabase)
			: base(pDatabase)
		{
			// The table name LagerbewPosi differs in casing from the class name. It appears again
			// in the Insert SQL, the identity call and the error message, and all of these must
			// change together.
			m_TableName = "LagerbewPosi";
		}
		#endregion //Konstructor
		#region Parameter
		//----------------------------------------------------------
		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4)
			{
				Value = Id
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__ArtikelNr()
		{
			OleDbParameter lParameter = new OleDbParameter("ArtikelNr", OleDbType.VarChar, 20);
			if (Artikelnr == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Artikelnr;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__Datum()
		{
			// OleDbType.Date with size 6 follows the DATETIME(6) note on the field.
			OleDbParameter lParameter = new OleDbParameter("Datum", OleDbType.Date, 6);
			// A DateTime cannot be null, so any year up to 1800 is treated as no date. A default
			// DateTime has Year 1, passes this test and is written as SQL NULL. A value in year
			// 1801 or later is sent unchanged.
			if (Datum.Year <= 1800)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Datum;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__TimeStamp()
		{
			// Timestamp is a decimal, but the parameter is typed Double to match the DOUBLE(8)
			// column. The value therefore becomes a double when the command runs, and digits
			// beyond double precision are not kept.
			return new OleDbParameter("TimeStamp", OleDbType.Double, 8)
			{
				Value = Timestamp
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__Buchtyp()
		{
			return new OleDbParameter("Buchtyp", OleDbType.Integer, 4)
			{
				Value = Buchtyp
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__Anzahl()
		{
			// Anzahl, AktBestand, Epalt, BuchEP and AbweichDatum follow the same decimal-to-Double
			// pattern. None of them has a NULL path, so an unset field writes 0.
			return new OleDbParameter("Anzahl", OleDbType.Double, 8)
			{
				Value = Anzahl
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__AktBestand()
		{
			return new OleDbParameter("AktBestand", OleDbType.Double, 8)
			{
				Value = Aktbestand
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__Epalt()
		{
			return new OleDbParameter("Epalt", OleDbType.Double, 8)
			{
				Value = Epalt
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__Lagerort()
		{
			// Size 15 matches TEXT(15), and a null string becomes DBNull as in the other text
			// parameters.
			OleDbParameter lParameter = new OleDbParameter("Lagerort", OleDbType.VarChar, 15);
			if (Lagerort == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Lagerort;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__Lagerplatz()
		{
			OleDbParameter lParameter = new OleDbParameter("Lagerplatz", OleDbType.VarChar, 15);
			if (Lagerplatz == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Lagerplatz;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__KrediDocNr()
		{
			// KrediDocNr, ManBuchNr and InvListNr are 10 characters wide, while DebiDocNr is 15.
			// Each size is copied from its column note.
			OleDbParameter lParameter = new OleDbParameter("KrediDocNr", OleDbType.VarChar, 10);
			if (Kredidocnr == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Kredidocnr;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__DebiDocNr()
		{
			OleDbParameter lParameter = new OleDbParameter("DebiDocNr", OleDbType.VarChar, 15);
			if (Debidocnr == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Debidocnr;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__ManBuchNr()
		{
			OleDbParameter lParameter = new OleDbParameter("ManBuchNr", OleDbType.VarChar, 10);
			if (Manbuchnr == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Manbuchnr;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__InvListNr()
		{
			OleDbParameter lParameter = new OleDbParameter("InvListNr", OleDbType.VarChar, 10);
			if (Invlistnr == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Invlistnr;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__GFNr()
		{
			// GFNr and ArtikelID are plain Int32 values with no NULL path, so 0 is written when
			// they are unset.
			return new OleDbParameter("GFNr", OleDbType.Integer, 4)
			{
				Value = Gfnr
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__BuchEP()
		{
			return new OleDbParameter("BuchEP", OleDbType.Double, 8)
			{
				Value = Buchep
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__AbweichDatum()
		{
			// AbweichDatum is held as a decimal and sent as a Double, not as a date. The year-1800
			// rule used for Datum does not apply to it.
			return new OleDbParameter("AbweichDatum", OleDbType.Double, 8)
			{
				Value = Abweichdatum
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__ArtikelID()
		{
			return new OleDbParameter("ArtikelID", OleDbType.Integer, 4)
			{
				Value = Artikelid
			};
		}
 
		#endregion //Parameter
		#region Insert
		//----------------------------------------------------------
		/// <summary>
		/// Insert
		/// </summary>
		/// <param name="conn"></param>
		public void Insert(OleDbConnection conn)
		{
			// The command comes from the caller's connection, which has to be open. It is disposed
			// after both the insert and the identity read.
			using (OleDbCommand lCmd = conn.CreateCommand())
			{
				// There are seventeen placeholders for the seventeen columns after ID. OleDb
				// matches them by position, so this column list and the Add calls below must keep
				// the same order.
				lCmd.CommandText = string.Format("INSERT INTO LagerbewPosi (ArtikelNr, Datum, TimeStamp, Buchtyp, Anzahl, AktBestand, Epalt, Lagerort, Lagerplatz, KrediDocNr, DebiDocNr, ManBuchNr, InvListNr, GFNr, BuchEP, AbweichDatum, ArtikelID) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
 
				// The first Add fills the first ?, ArtikelNr, and the last one fills ArtikelID.
				// Adding a parameter out of sequence would shift values into neighbouring columns.
				lCmd.Parameters.Add(Parameter__ArtikelNr());
				lCmd.Parameters.Add(Parameter__Datum());
				lCmd.Parameters.Add(Parameter__TimeStamp());
				lCmd.Parameters.Add(Parameter__Buchtyp());
				lCmd.Parameters.Add(Parameter__Anzahl());
				lCmd.Parameters.Add(Parameter__AktBestand());
				lCmd.Parameters.Add(Parameter__Epalt());
				lCmd.Parameters.Add(Parameter__Lagerort());
				lCmd.Parameters.Add(Parameter__Lagerplatz());
				lCmd.Parameters.Add(Parameter__KrediDocNr());
				lCmd.Parameters.Add(Parameter__DebiDocNr());
				lCmd.Parameters.Add(Parameter__ManBuchNr());
				lCmd.Parameters.Add(Parameter__InvListNr());
				lCmd.Parameters.Add(Parameter__GFNr());
				lCmd.Parameters.Add(Parameter__BuchEP());
				lCmd.Parameters.Add(Parameter__AbweichDatum());
				lCmd.Parameters.Add(Parameter__ArtikelID());

				// When no row is affected, the exception stops the method before the identity
				// read, and Id keeps its previous value.
				if (lCmd.ExecuteNonQuery() <= 0)
					throw new Exception("Cannot insert LagerbewPosi ");
				// The same command is reused with the identity command text for LagerbewPosi,
				// which runs after the insert on the same connection.
				lCmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("LagerbewPosi");
				// A null scalar converts to 0, while DBNull makes Convert.ToInt32 throw.
				Id = Convert.ToInt32(lCmd.ExecuteScalar());
			}
		}
		#endregion //Insert

		#region ReadData
		//----------------------------------------------------------
		/// <summary>
		/// ReadData
		/// </summary>
		/// <param name="reader"></param>
		public override void ReadData(System.Data.Common.DbDataReader reader)
		{
			// Columns are read by name, so the order of these reads is free. Each string must
			// match the table's column spelling, for example ArtikelNr for field Artikelnr.
			Id = ReadInt32(reader, "ID");
			Artikelnr = ReadString(reader, "ArtikelNr");
			// There is no year check on the way back, so the 1800 rule applies only when writing
			// to the database.
			Datum = ReadDateTime(reader, "Datum");
			Timestamp = ReadDecimal(reader, "TimeStamp");
			Buchtyp = ReadInt32(reader, "Buchtyp");
			Anzahl = ReadDecimal(reader, "Anzahl");
			Aktbestand = ReadDecimal(reader, "AktBestand");
			Epalt = ReadDecimal(reader, "Epalt");
			Lagerort = ReadString(reader, "Lagerort");
			Lagerplatz = ReadString(reader, "Lagerplatz");
			Kredidocnr = ReadString(reader, "KrediDocNr");
			Debidocnr = ReadString(reader, "DebiDocNr");
			Manbuchnr = ReadString(reader, "ManBuchNr");
			Invlistnr = ReadString(reader, "InvListNr");
			Gfnr = ReadInt32(reader, "GFNr");
			Buchep = ReadDecimal(reader, "BuchEP");
			Abweichdatum = ReadDecimal(reader, "AbweichDatum");
			Artikelid = ReadInt32(reader, "ArtikelID");
		}
		#endregion

	}
}
