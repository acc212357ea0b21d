/*
 * Maps rows of the Adresse table to and from a record object with one public field for each of its
 * 38 data columns plus ID. Each Parameter__ method wraps one field in an OleDbParameter with a
 * fixed OleDb type and size. Strings that are null and dates whose year is 1800 or earlier are
 * sent as DBNull. Insert binds all columns except ID by position, executes, and reads the
 * generated identity back into Id. ReadData fills every field, ID included, from the current
 * reader row by column name through the inherited DataRecord helpers.
 */
using System;
using TorroVel.Data;
using System.Data.OleDb;
using System.Data.Common;
namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Record for one Adresse row. Field names differ in case from the column names they map to,
	/// for example Plz for PLZ and Email for eMail.
	/// </summary>
	public class Adresse: DataRecord
	{
		public Int32 Id;
		public String Adressid;
		public String Anrede;
		public String Briefanrede;
		public String Code;
		public String Firma;
		public String Land;
		public Boolean Mahnsperrcode;
		public String Plz;
		public String Ort;
		public String Sortid;
		public String Sprache;
		public String Strasse;
		public String Telefon1;
		public String Telefon2;
		public String Telefon3;
		public String Telefon4;
		public String Zusatz1;
		public String Zusatz2;
		public Boolean Druckinfo1;
		public Boolean Druckinfo2;
		public Boolean Druckinfo3;
		public Boolean Druckinfo4;
		public String Landesvorwahl;
		public String Postfach;
		public String Email;
		public String Url;
		public String Adresstyp;
		/// <summary>
		/// An unset DateTime is 0001-01-01, so a record created without a value for this field
		/// stores NULL through Parameter__Bearbeitung.
		/// </summary>
		public DateTime Bearbeitung;
		public String Mutation_von;
		/// <summary>
		/// Treated like Bearbeitung: a year of 1800 or earlier is written as NULL.
		/// </summary>
		public DateTime Mutation;
		public Boolean Debi;
		public Boolean Kredi;
		public String Zustaendig;
		public String Funktion;
		public Boolean Aktiv;
		public Int32 Mandantid;
		public String Kanton;
		/// <summary>
		/// Integer column AdressArt, read with ReadInt32 and sent as a 4-byte Integer.
		/// </summary>
		public Int32 Adressart;
		/// <summary>
		/// Stores the table name in the inherited m_TableName; Insert still names the table as a
		/// literal.
		/// </summary>
		public Adresse( IDatabase pDatabase ) : base( pDatabase )
		{
			m_TableName = "Adresse";
		}
		/// <summary>
		/// ID is not part of the INSERT; this parameter is only available to other callers.
		/// </summary>
		public OleDbParameter Parameter__ID()
		{
			OleDbParameter myParameter = new OleDbParameter( "ID", OleDbType.Integer, 4 );
			myParameter.Value = Id;
			return myParameter;
		}
		public OleDbParameter Parameter__AdressID()
		{
			OleDbParameter myParameter = new OleDbParameter( "AdressID", OleDbType.VarChar, 13 );
			// Every string parameter in this class follows this pattern: null becomes DBNull so
			// the column stores NULL, and any other value, the empty string included, is sent
			// unchanged.
			if( Adressid == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Adressid;
			return myParameter;
		}
		public OleDbParameter Parameter__Anrede()
		{
			OleDbParameter myParameter = new OleDbParameter( "Anrede", OleDbType.VarChar, 40 );
			if( Anrede == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Anrede;
			return myParameter;
		}
		public OleDbParameter Parameter__Briefanrede()
		{
			OleDbParameter myParameter = new OleDbParameter( "Briefanrede", OleDbType.VarChar, 65 );
			if( Briefanrede == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Briefanrede;
			return myParameter;
		}
		public OleDbParameter Parameter__Code()
		{
			OleDbParameter myParameter = new OleDbParameter( "Code", OleDbType.VarChar, 9 );
			if( Code == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Code;
			return myParameter;
		}
		public OleDbParameter Parameter__Firma()
		{
			OleDbParameter myParameter = new OleDbParameter( "Firma", OleDbType.VarChar, 40 );
			if( Firma == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Firma;
			return myParameter;
		}
		public OleDbParameter Parameter__Land()
		{
			OleDbParameter myParameter = new OleDbParameter( "Land", OleDbType.VarChar, 3 );
			if( Land == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Land;
			return myParameter;
		}
		public OleDbParameter Parameter__MahnSperrCode()
		{
			OleDbParameter myParameter = new OleDbParameter( "MahnSperrCode", OleDbType.Boolean, 1 );
			// Boolean fields cannot be null, so this parameter and the other Boolean ones always
			// carry true or false and never NULL.
			myParameter.Value = Mahnsperrcode;
			return myParameter;
		}
		public OleDbParameter Parameter__PLZ()
		{
			OleDbParameter myParameter = new OleDbParameter( "PLZ", OleDbType.VarChar, 10 );
			if( Plz == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Plz;
			return myParameter;
		}
		public OleDbParameter Parameter__Ort()
		{
			OleDbParameter myParameter = new OleDbParameter( "Ort", OleDbType.VarChar, 40 );
			if( Ort == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Ort;
			return myParameter;
		}
		public OleDbParameter Parameter__SortID()
		{
			OleDbParameter myParameter = new OleDbParameter( "SortID", OleDbType.VarChar, 20 );
			if( Sortid == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Sortid;
			return myParameter;
		}
		public OleDbParameter Parameter__Sprache()
		{
			// Declared VarChar of size 1, the narrowest text column of this table.
			OleDbParameter myParameter = new OleDbParameter( "Sprache", OleDbType.VarChar, 1 );
			if( Sprache == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Sprache;
			return myParameter;
		}
		public OleDbParameter Parameter__Strasse()
		{
			OleDbParameter myParameter = new OleDbParameter( "Strasse", OleDbType.VarChar, 40 );
			if( Strasse == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Strasse;
			return myParameter;
		}
		public OleDbParameter Parameter__Telefon1()
		{
			OleDbParameter myParameter = new OleDbParameter( "Telefon1", OleDbType.VarChar, 21 );
			if( Telefon1 == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Telefon1;
			return myParameter;
		}
		public OleDbParameter Parameter__Telefon2()
		{
			OleDbParameter myParameter = new OleDbParameter( "Telefon2", OleDbType.VarChar, 21 );
			if( Telefon2 == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Telefon2;
			return myParameter;
		}
		public OleDbParameter Parameter__Telefon3()
		{
			OleDbParameter myParameter = new OleDbParameter( "Telefon3", OleDbType.VarChar, 21 );
			if( Telefon3 == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Telefon3;
			return myParameter;
		}
		public OleDbParameter Parameter__Telefon4()
		{
			OleDbParameter myParameter = new OleDbParameter( "Telefon4", OleDbType.VarChar, 21 );
			if( Telefon4 == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Telefon4;
			return myParameter;
		}
		public OleDbParameter Parameter__Zusatz1()
		{
			OleDbParameter myParameter = new OleDbParameter( "Zusatz1", OleDbType.VarChar, 40 );
			if( Zusatz1 == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Zusatz1;
			return myParameter;
		}
		public OleDbParameter Parameter__Zusatz2()
		{
			OleDbParameter myParameter = new OleDbParameter( "Zusatz2", OleDbType.VarChar, 40 );
			if( Zusatz2 == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Zusatz2;
			return myParameter;
		}
		public OleDbParameter Parameter__DruckInfo1()
		{
			OleDbParameter myParameter = new OleDbParameter( "DruckInfo1", OleDbType.Boolean, 1 );
			myParameter.Value = Druckinfo1;
			return myParameter;
		}
		public OleDbParameter Parameter__DruckInfo2()
		{
			OleDbParameter myParameter = new OleDbParameter( "DruckInfo2", OleDbType.Boolean, 1 );
			myParameter.Value = Druckinfo2;
			return myParameter;
		}
		public OleDbParameter Parameter__DruckInfo3()
		{
			OleDbParameter myParameter = new OleDbParameter( "DruckInfo3", OleDbType.Boolean, 1 );
			myParameter.Value = Druckinfo3;
			return myParameter;
		}
		public OleDbParameter Parameter__DruckInfo4()
		{
			OleDbParameter myParameter = new OleDbParameter( "DruckInfo4", OleDbType.Boolean, 1 );
			myParameter.Value = Druckinfo4;
			return myParameter;
		}
		public OleDbParameter Parameter__Landesvorwahl()
		{
			OleDbParameter myParameter = new OleDbParameter( "Landesvorwahl", OleDbType.VarChar, 8 );
			if( Landesvorwahl == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Landesvorwahl;
			return myParameter;
		}
		public OleDbParameter Parameter__Postfach()
		{
			OleDbParameter myParameter = new OleDbParameter( "Postfach", OleDbType.VarChar, 30 );
			if( Postfach == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Postfach;
			return myParameter;
		}
		public OleDbParameter Parameter__eMail()
		{
			OleDbParameter myParameter = new OleDbParameter( "eMail", OleDbType.VarChar, 40 );
			if( Email == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Email;
			return myParameter;
		}
		public OleDbParameter Parameter__URL()
		{
			OleDbParameter myParameter = new OleDbParameter( "URL", OleDbType.VarChar, 60 );
			if( Url == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Url;
			return myParameter;
		}
		public OleDbParameter Parameter__AdressTyp()
		{
			OleDbParameter myParameter = new OleDbParameter( "AdressTyp", OleDbType.VarChar, 20 );
			if( Adresstyp == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Adresstyp;
			return myParameter;
		}
		public OleDbParameter Parameter__Bearbeitung()
		{
			OleDbParameter myParameter = new OleDbParameter( "Bearbeitung", OleDbType.Date, 6 );
			// The year check is the only way to write NULL from a non-nullable DateTime. Example:
			// default DateTime has year 1, 1 <= 1800, so DBNull is sent; a date in year 1801 is
			// sent as the date itself.
			if( Bearbeitung.Year <= 1800 ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Bearbeitung;
			return myParameter;
		}
		public OleDbParameter Parameter__Mutation_von()
		{
			OleDbParameter myParameter = new OleDbParameter( "Mutation_von", OleDbType.VarChar, 5 );
			if( Mutation_von == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Mutation_von;
			return myParameter;
		}
		public OleDbParameter Parameter__Mutation()
		{
			OleDbParameter myParameter = new OleDbParameter( "Mutation", OleDbType.Date, 6 );
			// Same rule as Bearbeitung: a year of 1800 or earlier becomes DBNull, any later date
			// is passed through.
			if( Mutation.Year <= 1800 ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Mutation;
			return myParameter;
		}
		public OleDbParameter Parameter__Debi()
		{
			OleDbParameter myParameter = new OleDbParameter( "Debi", OleDbType.Boolean, 1 );
			myParameter.Value = Debi;
			return myParameter;
		}
		public OleDbParameter Parameter__Kredi()
		{
			OleDbParameter myParameter = new OleDbParameter( "Kredi", OleDbType.Boolean, 1 );
			myParameter.Value = Kredi;
			return myParameter;
		}
		public OleDbParameter Parameter__Zustaendig()
		{
			OleDbParameter myParameter = new OleDbParameter( "Zustaendig", OleDbType.VarChar, 30 );
			if( Zustaendig == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Zustaendig;
			return myParameter;
		}
		public OleDbParameter Parameter__Funktion()
		{
			OleDbParameter myParameter = new OleDbParameter( "Funktion", OleDbType.VarChar, 30 );
			if( Funktion == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Funktion;
			return myParameter;
		}
		public OleDbParameter Parameter__aktiv()
		{
			OleDbParameter myParameter = new OleDbParameter( "aktiv", OleDbType.Boolean, 1 );
			myParameter.Value = Aktiv;
			return myParameter;
		}
		public OleDbParameter Parameter__MandantID()
		{
			// MandantID is a plain Int32, so an unset field is sent as 0, not as NULL.
			OleDbParameter myParameter = new OleDbParameter( "MandantID", OleDbType.Integer, 4 );
			myParameter.Value = Mandantid;
			return myParameter;
		}
		public OleDbParameter Parameter__Kanton()
		{
			// Kanton is the only column here declared as fixed-length Char rather than VarChar;
			// its size is 2.
			OleDbParameter myParameter = new OleDbParameter( "Kanton", OleDbType.Char, 2 );
			if( Kanton == null ) myParameter.Value = DBNull.Value;
			else myParameter.Value = Kanton;
			return myParameter;
		}
		public OleDbParameter Parameter__AdressArt()
		{
			OleDbParameter myParameter = new OleDbParameter( "AdressArt", OleDbType.Integer, 4 );
			myParameter.Value = Adressart;
			return myParameter;
		}
		/// <summary>
		/// Inserts one row from the current field values and then sets Id to the generated key. The
		/// caller supplies and owns the open connection; the command is disposed when the using
		/// block ends.
		/// </summary>
		public void Insert( OleDbConnection conn )
		{
			using( OleDbCommand command = conn.CreateCommand() )
			{
				// The 38 columns listed here appear in the same order as the Parameters.Add calls
				// below, since OleDb matches "?" placeholders by position. Adding a column means
				// adding it to this list, to the VALUES placeholders and to the Add calls at the
				// same position.
				command.CommandText = String.Format( "INSERT INTO Adresse (AdressID, Anrede, Briefanrede, Code, Firma, Land, MahnSperrCode, PLZ, Ort, SortID, Sprache, Strasse, Telefon1, Telefon2, Telefon3, Telefon4, Zusatz1, Zusatz2, DruckInfo1, DruckInfo2, DruckInfo3, DruckInfo4, Landesvorwahl, Postfach, eMail, URL, AdressTyp, Bearbeitung, Mutation_von, Mutation, Debi, Kredi, Zustaendig, Funktion, aktiv, MandantID, Kanton, AdressArt) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)" );
				// The first Add call fills the first placeholder, AdressID, and each later call
				// fills the next one in turn.
				command.Parameters.Add( Parameter__AdressID() );
				command.Parameters.Add( Parameter__Anrede() );
				command.Parameters.Add( Parameter__Briefanrede() );
				command.Parameters.Add( Parameter__Code() );
				command.Parameters.Add( Parameter__Firma() );
				command.Parameters.Add( Parameter__Land() );
				command.Parameters.Add( Parameter__MahnSperrCode() );
				command.Parameters.Add( Parameter__PLZ() );
				command.Parameters.Add( Parameter__Ort() );
				command.Parameters.Add( Parameter__SortID() );
				command.Parameters.Add( Parameter__Sprache() );
				command.Parameters.Add( Parameter__Strasse() );
				command.Parameters.Add( Parameter__Telefon1() );
				command.Parameters.Add( Parameter__Telefon2() );
				command.Parameters.Add( Parameter__Telefon3() );
				command.Parameters.Add( Parameter__Telefon4() );
				command.Parameters.Add( Parameter__Zusatz1() );
				command.Parameters.Add( Parameter__Zusatz2() );
				command.Parameters.Add( Parameter__DruckInfo1() );
				command.Parameters.Add( Parameter__DruckInfo2() );
				command.Parameters.Add( Parameter__DruckInfo3() );
				command.Parameters.Add( Parameter__DruckInfo4() );
				command.Parameters.Add( Parameter__Landesvorwahl() );
				command.Parameters.Add( Parameter__Postfach() );
				command.Parameters.Add( Parameter__eMail() );
				command.Parameters.Add( Parameter__URL() );
				command.Parameters.Add( Parameter__AdressTyp() );
				// Bearbeitung and Mutation pass through the year check in their parameter methods,
				// so unset dates arrive as NULL here.
				command.Parameters.Add( Parameter__Bearbeitung() );
				command.Parameters.Add( Parameter__Mutation_von() );
				command.Parameters.Add( Parameter__Mutation() );
				command.Parameters.Add( Parameter__Debi() );
				command.Parameters.Add( Parameter__Kredi() );
				command.Parameters.Add( Parameter__Zustaendig() );
				command.Parameters.Add( Parameter__Funktion() );
				command.Parameters.Add( Parameter__aktiv() );
				command.Parameters.Add( Parameter__MandantID() );
				command.Parameters.Add( Parameter__Kanton() );
				command.Parameters.Add( Parameter__AdressArt() );
				// A result of zero or less means no row was written; the exception stops Insert
				// before Id is changed.
				if( command.ExecuteNonQuery() <= 0 ) throw new Exception( "Cannot insert Adresse " );
				// The identity query text is taken from the database object for table "Adresse"
				// and run on the same command and connection that did the insert.
				command.CommandText = m_pDatabase.GetCommand__ReadIdentity( "Adresse" );
				// Stores the returned key in Id so the object now matches its new row.
				Id = Convert.ToInt32( command.ExecuteScalar() );
			}
		}
		/// <summary>
		/// Overwrites every field, ID included, from the reader's current row. Columns are looked
		/// up by name, so this order need not match Insert.
		/// </summary>
		public override void ReadData( DbDataReader reader )
		{
			// Integer, Boolean and DateTime columns are read through static DataRecord helpers,
			// and string columns through the instance method ReadString.
			Id = DataRecord.ReadInt32( reader , "ID");
			Adressid = this.ReadString( reader , "AdressID");
			Anrede = this.ReadString( reader , "Anrede");
			Briefanrede = this.ReadString( reader , "Briefanrede");
			Code = this.ReadString( reader , "Code");
			Firma = this.ReadString( reader , "Firma");
			Land = this.ReadString( reader , "Land");
			Mahnsperrcode = DataRecord.ReadBoolean( reader , "MahnSperrCode");
			Plz = this.ReadString( reader , "PLZ");
			Ort = this.ReadString( reader , "Ort");
			Sortid = this.ReadString( reader , "SortID");
			Sprache = this.ReadString( reader , "Sprache");
			Strasse = this.ReadString( reader , "Strasse");
			Telefon1 = this.ReadString( reader , "Telefon1");
			Telefon2 = this.ReadString( reader , "Telefon2");
			Telefon3 = this.ReadString( reader , "Telefon3");
			Telefon4 = this.ReadString( reader , "Telefon4");
			Zusatz1 = this.ReadString( reader , "Zusatz1");
			Zusatz2 = this.ReadString( reader , "Zusatz2");
			Druckinfo1 = DataRecord.ReadBoolean( reader , "DruckInfo1");
			Druckinfo2 = DataRecord.ReadBoolean( reader , "DruckInfo2");
			Druckinfo3 = DataRecord.ReadBoolean( reader , "DruckInfo3");
			Druckinfo4 = DataRecord.ReadBoolean( reader , "DruckInfo4");
			Landesvorwahl = this.ReadString( reader , "Landesvorwahl");
			Postfach = this.ReadString( reader , "Postfach");
			Email = this.ReadString( reader , "eMail");
			Url = this.ReadString( reader , "URL");
			Adresstyp = this.ReadString( reader , "AdressTyp");
			// A date stored as NULL by Insert comes back however DataRecord.ReadDateTime handles
			// NULL; Parameter__Bearbeitung writes NULL again only if the year it returns is 1800
			// or earlier.
			Bearbeitung = DataRecord.ReadDateTime( reader , "Bearbeitung");
			Mutation_von = this.ReadString( reader , "Mutation_von");
			Mutation = DataRecord.ReadDateTime( reader , "Mutation");
			Debi = DataRecord.ReadBoolean( reader , "Debi");
			Kredi = DataRecord.ReadBoolean( reader , "Kredi");
			Zustaendig = this.ReadString( reader , "Zustaendig");
			Funktion = this.ReadString( reader , "Funktion");
			Aktiv = DataRecord.ReadBoolean( reader , "aktiv");
			// MandantID is read into an Int32 field, so the reader helper decides what value a
			// NULL column yields.
			Mandantid = DataRecord.ReadInt32( reader , "MandantID");
			Kanton = this.ReadString( reader , "Kanton");
			Adressart = DataRecord.ReadInt32( reader , "AdressArt");
		}
	}
}
