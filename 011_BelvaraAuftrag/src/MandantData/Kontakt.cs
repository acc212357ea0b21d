/*
 * Maps one row of the Kontakt table onto public fields, with two identifiers. Autnr is an integer
 * filled from the key query after an insert. Id is a string the caller supplies, which Insert
 * sends like any other column. ReadData fills all fields from a reader row by column name. Insert
 * builds a positional INSERT from the Parameter__ methods, checks that a row was written, then
 * reads the key into Autnr. String fields become DBNull when null, and Gebdatum becomes NULL when
 * its year is 1800 or earlier.
 */
using System;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Einstiegspunkt für Zugriffe auf die Tabelle ''Kontakt''
	/// </summary>
	public class Kontakt : DataRecord
	{

		/// <summary>
		/// This integer, not Id, receives the key after an insert. Insert never sends it, and
		/// ReadData fills it from the AutNr column.
		/// </summary>
		public int Autnr; //(OleDbType.Integer)
		/// <summary>
		/// A string, sent in a parameter of size 17, that the caller must set before Insert. Insert
		/// includes it in the column list, and a null value is sent as NULL.
		/// </summary>
		public String Id; //(OleDbType.VarChar)
		public String Adressid; //(OleDbType.VarChar)
		public String Vorname; //(OleDbType.VarChar)
		public String Name; //(OleDbType.VarChar)
		public String Kuerzel; //(OleDbType.VarChar)
		public String Anrede; //(OleDbType.VarChar)
		public String Titel; //(OleDbType.VarChar)
		public String Zustaendig; //(OleDbType.VarChar)
		public String Funktion; //(OleDbType.VarChar)
		public String Abteilung; //(OleDbType.VarChar)
		public DateTime Gebdatum; //(OleDbType.Date)
		/// <summary>
		/// An unset Kontakttyp sends 0, because the int field cannot be null.
		/// </summary>
		public int Kontakttyp; //(OleDbType.Integer)
		public String Kontaktart; //(OleDbType.VarChar)
		public bool Iststandard; //(OleDbType.Boolean)


		/// <summary>
		/// Hands the database to the DataRecord base and sets the inherited table name to Kontakt.
		/// </summary>
		public Kontakt(IDatabase pDatabase)
			: base(pDatabase)
		{
			m_TableName = "Kontakt";
		}


		/// <summary>
		/// Insert does not call this; its column list has no AutNr.
		/// </summary>
		public System.Data.OleDb.OleDbParameter Parameter__AutNr()
		{
			return new System.Data.OleDb.OleDbParameter("AutNr", System.Data.OleDb.OleDbType.Integer, 4) { Value = Autnr };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__ID()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("ID", System.Data.OleDb.OleDbType.VarChar, 17);
			// A null Id becomes DBNull; an empty string is sent as an empty value.
			if (null == Id)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Id;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__AdressID()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("AdressID", System.Data.OleDb.OleDbType.VarChar, 13);
			if (null == Adressid)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Adressid;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Vorname()
		{
			// Same null rule as the other strings; the name-like fields declare size 41.
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Vorname", System.Data.OleDb.OleDbType.VarChar, 41);
			if (null == Vorname)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Vorname;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Name()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Name", System.Data.OleDb.OleDbType.VarChar, 41);
			if (null == Name)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Name;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Kuerzel()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Kuerzel", System.Data.OleDb.OleDbType.VarChar, 31);
			if (null == Kuerzel)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Kuerzel;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Anrede()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Anrede", System.Data.OleDb.OleDbType.VarChar, 41);
			if (null == Anrede)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Anrede;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Titel()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Titel", System.Data.OleDb.OleDbType.VarChar, 41);
			if (null == Titel)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Titel;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Zustaendig()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Zustaendig", System.Data.OleDb.OleDbType.VarChar, 31);
			if (null == Zustaendig)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Zustaendig;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Funktion()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Funktion", System.Data.OleDb.OleDbType.VarChar, 31);
			if (null == Funktion)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Funktion;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Abteilung()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Abteilung", System.Data.OleDb.OleDbType.VarChar, 31);
			if (null == Abteilung)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Abteilung;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__GebDatum()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("GebDatum", System.Data.OleDb.OleDbType.Date, 6);
			// Years up to and including 1800 count as unset. Gebdatum left at DateTime.MinValue
			// (year 1) gives NULL, 1800-12-31 also gives NULL, and 1801-01-01 is stored as given.
			if (Gebdatum.Year <= 1800)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Gebdatum;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__KontaktTyp()
		{
			// The int is sent directly; unset means 0.
			return new System.Data.OleDb.OleDbParameter("KontaktTyp", System.Data.OleDb.OleDbType.Integer, 4) { Value = Kontakttyp };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__KontaktArt()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("KontaktArt", System.Data.OleDb.OleDbType.VarChar, 50);
			if (null == Kontaktart)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Kontaktart;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__IstStandard()
		{
			// A bool cannot be null, so an unset IstStandard sends false.
			return new System.Data.OleDb.OleDbParameter("IstStandard", System.Data.OleDb.OleDbType.Boolean, 1) { Value = Iststandard };
		} 


		public void Insert(System.Data.OleDb.OleDbConnection conn)
		{
			using (System.Data.OleDb.OleDbCommand cmd = conn.CreateCommand())
			{
				// OleDb binds the fourteen ? markers by position, so the Add calls below must
				// follow this column order, starting with ID. The text has no format arguments, so
				// a literal brace would have to be doubled.
				cmd.CommandText = String.Format("INSERT INTO Kontakt (ID, AdressID, Vorname, Name, Kuerzel, Anrede, Titel, Zustaendig, Funktion, Abteilung, GebDatum, KontaktTyp, KontaktArt, IstStandard) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)"
				);
				cmd.Parameters.Add(Parameter__ID());
				cmd.Parameters.Add(Parameter__AdressID());
				cmd.Parameters.Add(Parameter__Vorname());
				cmd.Parameters.Add(Parameter__Name());
				cmd.Parameters.Add(Parameter__Kuerzel());
				cmd.Parameters.Add(Parameter__Anrede());
				cmd.Parameters.Add(Parameter__Titel());
				cmd.Parameters.Add(Parameter__Zustaendig());
				cmd.Parameters.Add(Parameter__Funktion());
				cmd.Parameters.Add(Parameter__Abteilung());
				cmd.Parameters.Add(Parameter__GebDatum());
				cmd.Parameters.Add(Parameter__KontaktTyp());
				cmd.Parameters.Add(Parameter__KontaktArt());
				cmd.Parameters.Add(Parameter__IstStandard());
				int rows = cmd.ExecuteNonQuery();
				// No affected row counts as a failure; the exception stops the method before Autnr
				// is changed.
				if (rows <= 0)
				{
					throw new System.Exception("Cannot insert Kontakt ");
				}
				// The key query text comes from m_pDatabase for the Kontakt table, and its scalar
				// result is converted to int and stored in Autnr, leaving Id as the caller set it.
				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("Kontakt");
				Autnr = System.Convert.ToInt32(cmd.ExecuteScalar());
			}
		} 


#region generated code 
 
		public override void ReadData(System.Data.Common.DbDataReader reader)
		{
			// Columns are read by name, so reader order does not matter; AutNr and ID land in
			// Autnr and Id respectively.
			Autnr = ReadInt32(reader, "AutNr");
			Id = ReadString(reader, "ID");
			Adressid = ReadString(reader, "AdressID");
			Vorname = ReadString(reader, "Vorname");
			Name = ReadString(reader, "Name");
			Kuerzel = ReadString(reader, "Kuerzel");
			Anrede = ReadString(reader, "Anrede");
			Titel = ReadString(reader, "Titel");
			Zustaendig = ReadString(reader, "Zustaendig");
			Funktion = ReadString(reader, "Funktion");
			Abteilung = ReadString(reader, "Abteilung");
			Gebdatum = ReadDateTime(reader, "GebDatum");
			Kontakttyp = ReadInt32(reader, "KontaktTyp");
			Kontaktart = ReadString(reader, "KontaktArt");
			Iststandard = ReadBoolean(reader, "IstStandard");
		} 
#endregion  
	} 
} 
