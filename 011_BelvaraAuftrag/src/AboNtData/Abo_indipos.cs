/*
 * Holds one row of the Abo_IndiPos table as public fields and moves it between those fields and an
 * OLE DB database. ReadData copies each column of the reader's current row into the matching field
 * through helpers of the DataRecord base class. Insert does the reverse: it builds one
 * OleDbParameter per field through the Parameter__ methods and runs a positional INSERT. String
 * fields turn null into DBNull so the column gets SQL NULL, while numeric fields always send their
 * value, so an unset number goes in as 0. The caller supplies the connection and must have it open
 * before Insert.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;
using TorroVel.Data;

namespace Belvara.Auftrag.AboNtData
{
	/// <summary>
	/// Field order here matches the INSERT column list, the order of the Add calls and the order of
	/// ReadData. A new column needs a field, a Parameter__ method, a column in the INSERT text with
	/// its Add call at the same position, and a line in ReadData.
	/// </summary>
	public class Abo_indipos : DataRecord
	{
	/// <summary>
	/// String fields may be null, and Insert then writes NULL. Each parameter carries the VarChar
	/// size declared for its column, for example 10 for AboNr.
	/// </summary>
	public string Abonr;
	/// <summary>
	/// Zeilennummer and the other decimal fields are bound as OleDbType.Double parameters, so the
	/// provider receives them as floating-point values.
	/// </summary>
	public decimal Zeilennummer;
	public int Autom_artikelnr;
	public string Artnr;
	public string Artbez;
	public decimal Anz;
	public string Mengeneinheit;
	public decimal Vp;
	public decimal Rabatt;
	public string Mwstcode;
	public string Ertragskonto;
	public decimal Positot;
	public decimal Positotlw;
	public string Posityp;
	public decimal Marge;
	public decimal Ep;
	public string Posisteuerung;
	public string Kostenstelle;
	public int Sernrid;
	public string Sernr;
	public decimal Einzelgewicht;
	public decimal Totalgewicht;
	public decimal Verkaufseinheit;
	public string Gruppe;

		/// <summary>
		/// Records Abo_IndiPos as the table name in the base class field m_TableName and passes the
		/// database handle to the DataRecord constructor.
		/// </summary>
		public Abo_indipos( IDatabase pDatabase ) : base( pDatabase )
		{
			m_TableName = "Abo_IndiPos";
		}

		/// <summary>
		/// Each Parameter__ method builds a new parameter from the field value at the moment of the
		/// call, so fields must be set before Insert. For AboNr a null string becomes DBNull.Value
		/// and any other string is sent as it is.
		/// </summary>
		public	OleDbParameter	Parameter__AboNr()
		{
			OleDbParameter param = new OleDbParameter( "AboNr", OleDbType.VarChar, 10 );
			if( Abonr == null ) param.Value = System.DBNull.Value;
			else param.Value = Abonr;

			return param;
		}
		/// <summary>
		/// Value fields such as Zeilennummer have no null check because a decimal cannot be null; a
		/// field never set is sent as 0.
		/// </summary>
		public	OleDbParameter	Parameter__Zeilennummer()
		{
			OleDbParameter param = new OleDbParameter( "Zeilennummer", OleDbType.Double, 53 );
			param.Value = Zeilennummer;

			return param;
		}
		public	OleDbParameter	Parameter__Autom_ArtikelNr()
		{
			OleDbParameter param = new OleDbParameter( "Autom_ArtikelNr", OleDbType.Integer, 10 );
			param.Value = Autom_artikelnr;

			return param;
		}
		public	OleDbParameter	Parameter__ArtNr()
		{
			OleDbParameter param = new OleDbParameter( "ArtNr", OleDbType.VarChar, 20 );
			if( Artnr == null ) param.Value = System.DBNull.Value;
			else param.Value = Artnr;

			return param;
		}
		public	OleDbParameter	Parameter__ArtBez()
		{
			OleDbParameter param = new OleDbParameter( "ArtBez", OleDbType.VarChar, 80 );
			if( Artbez == null ) param.Value = System.DBNull.Value;
			else param.Value = Artbez;

			return param;
		}
		public	OleDbParameter	Parameter__Anz()
		{
			OleDbParameter param = new OleDbParameter( "Anz", OleDbType.Double, 53 );
			param.Value = Anz;

			return param;
		}
		public	OleDbParameter	Parameter__Mengeneinheit()
		{
			OleDbParameter param = new OleDbParameter( "Mengeneinheit", OleDbType.VarChar, 8 );
			if( Mengeneinheit == null ) param.Value = System.DBNull.Value;
			else param.Value = Mengeneinheit;

			return param;
		}
		public	OleDbParameter	Parameter__VP()
		{
			OleDbParameter param = new OleDbParameter( "VP", OleDbType.Double, 53 );
			param.Value = Vp;

			return param;
		}
		public	OleDbParameter	Parameter__Rabatt()
		{
			OleDbParameter param = new OleDbParameter( "Rabatt", OleDbType.Double, 24 );
			param.Value = Rabatt;

			return param;
		}
		public	OleDbParameter	Parameter__MWSTCode()
		{
			OleDbParameter param = new OleDbParameter( "MWSTCode", OleDbType.VarChar, 5 );
			if( Mwstcode == null ) param.Value = System.DBNull.Value;
			else param.Value = Mwstcode;

			return param;
		}
		public	OleDbParameter	Parameter__Ertragskonto()
		{
			OleDbParameter param = new OleDbParameter( "Ertragskonto", OleDbType.VarChar, 10 );
			if( Ertragskonto == null ) param.Value = System.DBNull.Value;
			else param.Value = Ertragskonto;

			return param;
		}
		public	OleDbParameter	Parameter__PosiTot()
		{
			OleDbParameter param = new OleDbParameter( "PosiTot", OleDbType.Double, 53 );
			param.Value = Positot;

			return param;
		}
		public	OleDbParameter	Parameter__PosiTotLW()
		{
			OleDbParameter param = new OleDbParameter( "PosiTotLW", OleDbType.Double, 53 );
			param.Value = Positotlw;

			return param;
		}
		public	OleDbParameter	Parameter__PosiTyp()
		{
			OleDbParameter param = new OleDbParameter( "PosiTyp", OleDbType.VarChar, 1 );
			if( Posityp == null ) param.Value = System.DBNull.Value;
			else param.Value = Posityp;

			return param;
		}
		public	OleDbParameter	Parameter__Marge()
		{
			OleDbParameter param = new OleDbParameter( "Marge", OleDbType.Double, 53 );
			param.Value = Marge;

			return param;
		}
		public	OleDbParameter	Parameter__EP()
		{
			OleDbParameter param = new OleDbParameter( "EP", OleDbType.Double, 53 );
			param.Value = Ep;

			return param;
		}
		public	OleDbParameter	Parameter__PosiSteuerung()
		{
			OleDbParameter param = new OleDbParameter( "PosiSteuerung", OleDbType.VarChar, 1 );
			if( Posisteuerung == null ) param.Value = System.DBNull.Value;
			else param.Value = Posisteuerung;

			return param;
		}
		public	OleDbParameter	Parameter__Kostenstelle()
		{
			OleDbParameter param = new OleDbParameter( "Kostenstelle", OleDbType.VarChar, 13 );
			if( Kostenstelle == null ) param.Value = System.DBNull.Value;
			else param.Value = Kostenstelle;

			return param;
		}
		public	OleDbParameter	Parameter__SerNrID()
		{
			OleDbParameter param = new OleDbParameter( "SerNrID", OleDbType.Integer, 10 );
			param.Value = Sernrid;

			return param;
		}
		public	OleDbParameter	Parameter__SerNr()
		{
			OleDbParameter param = new OleDbParameter( "SerNr", OleDbType.VarChar, 30 );
			if( Sernr == null ) param.Value = System.DBNull.Value;
			else param.Value = Sernr;

			return param;
		}
		public	OleDbParameter	Parameter__Einzelgewicht()
		{
			OleDbParameter param = new OleDbParameter( "Einzelgewicht", OleDbType.Double, 53 );
			param.Value = Einzelgewicht;

			return param;
		}
		public	OleDbParameter	Parameter__TotalGewicht()
		{
			OleDbParameter param = new OleDbParameter( "TotalGewicht", OleDbType.Double, 53 );
			param.Value = Totalgewicht;

			return param;
		}
		public	OleDbParameter	Parameter__Verkaufseinheit()
		{
			OleDbParameter param = new OleDbParameter( "Verkaufseinheit", OleDbType.Double, 53 );
			param.Value = Verkaufseinheit;

			return param;
		}
		public	OleDbParameter	Parameter__Gruppe()
		{
			OleDbParameter param = new OleDbParameter( "Gruppe", OleDbType.VarChar, 50 );
			if( Gruppe == null ) param.Value = System.DBNull.Value;
			else param.Value = Gruppe;

			return param;
		}

		/// <summary>
		/// Inserts this record as a new row on an open connection, and the using block disposes the
		/// command. If ExecuteNonQuery reports zero rows affected, an Exception is thrown, so a
		/// normal return means at least one row was written.
		/// </summary>
		public void Insert( OleDbConnection conn )
		{
			using( OleDbCommand cmd = conn.CreateCommand() )
			{
				// OLE DB binds ? placeholders by position, not by parameter name, so the 24 Add
				// calls below must stay in the same order as the 24 bracketed columns. Swapping
				// two calls would put values into the wrong columns or fail on a type mismatch.
				cmd.CommandText = string.Format( "INSERT INTO Abo_IndiPos ([AboNr], [Zeilennummer], [Autom_ArtikelNr], [ArtNr], [ArtBez], [Anz], [Mengeneinheit], [VP], [Rabatt], [MWSTCode], [Ertragskonto], [PosiTot], [PosiTotLW], [PosiTyp], [Marge], [EP], [PosiSteuerung], [Kostenstelle], [SerNrID], [SerNr], [Einzelgewicht], [TotalGewicht], [Verkaufseinheit], [Gruppe]) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)" );
				cmd.Parameters.Add( Parameter__AboNr() );
				cmd.Parameters.Add( Parameter__Zeilennummer() );
				cmd.Parameters.Add( Parameter__Autom_ArtikelNr() );
				cmd.Parameters.Add( Parameter__ArtNr() );
				cmd.Parameters.Add( Parameter__ArtBez() );
				cmd.Parameters.Add( Parameter__Anz() );
				cmd.Parameters.Add( Parameter__Mengeneinheit() );
				cmd.Parameters.Add( Parameter__VP() );
				cmd.Parameters.Add( Parameter__Rabatt() );
				cmd.Parameters.Add( Parameter__MWSTCode() );
				cmd.Parameters.Add( Parameter__Ertragskonto() );
				cmd.Parameters.Add( Parameter__PosiTot() );
				cmd.Parameters.Add( Parameter__PosiTotLW() );
				cmd.Parameters.Add( Parameter__PosiTyp() );
				cmd.Parameters.Add( Parameter__Marge() );
				cmd.Parameters.Add( Parameter__EP() );
				cmd.Parameters.Add( Parameter__PosiSteuerung() );
				cmd.Parameters.Add( Parameter__Kostenstelle() );
				cmd.Parameters.Add( Parameter__SerNrID() );
				cmd.Parameters.Add( Parameter__SerNr() );
				cmd.Parameters.Add( Parameter__Einzelgewicht() );
				cmd.Parameters.Add( Parameter__TotalGewicht() );
				cmd.Parameters.Add( Parameter__Verkaufseinheit() );
				cmd.Parameters.Add( Parameter__Gruppe() );

				// all good ?

				if( cmd.ExecuteNonQuery() <= 0 )
					throw new Exception( "Cannot insert Abo_IndiPos " );

			}
		}

		/// <summary>
		/// Fills every field from the reader's current row by column name, so the reader must
		/// already be on a row, for example after Read returned true. ReadString, ReadDecimal and
		/// ReadInt32 come from DataRecord.
		/// </summary>
		public override void ReadData( DbDataReader reader )
		{

			Abonr = ReadString( reader, "AboNr" );
			Zeilennummer = ReadDecimal( reader, "Zeilennummer" );
			Autom_artikelnr = ReadInt32( reader, "Autom_ArtikelNr" );
			Artnr = ReadString( reader, "ArtNr" );
			Artbez = ReadString( reader, "ArtBez" );
			Anz = ReadDecimal( reader, "Anz" );
			Mengeneinheit = ReadString( reader, "Mengeneinheit" );
			Vp = ReadDecimal( reader, "VP" );
			Rabatt = ReadDecimal( reader, "Rabatt" );
			Mwstcode = ReadString( reader, "MWSTCode" );
			Ertragskonto = ReadString( reader, "Ertragskonto" );
			Positot = ReadDecimal( reader, "PosiTot" );
			Positotlw = ReadDecimal( reader, "PosiTotLW" );
			Posityp = ReadString( reader, "PosiTyp" );
			Marge = ReadDecimal( reader, "Marge" );
			Ep = ReadDecimal( reader, "EP" );
			Posisteuerung = ReadString( reader, "PosiSteuerung" );
			Kostenstelle = ReadString( reader, "Kostenstelle" );
			Sernrid = ReadInt32( reader, "SerNrID" );
			Sernr = ReadString( reader, "SerNr" );
			Einzelgewicht = ReadDecimal( reader, "Einzelgewicht" );
			Totalgewicht = ReadDecimal( reader, "TotalGewicht" );
			Verkaufseinheit = ReadDecimal( reader, "Verkaufseinheit" );
			Gruppe = ReadString( reader, "Gruppe" );

		}
		
	}
}
