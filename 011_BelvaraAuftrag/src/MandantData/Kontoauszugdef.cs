/*
 * Maps one row of the KontoauszugDef table onto public fields: a Bezeichnung, a Report number, six
 * Kopftext and six Fusstext columns in variants D, E and F for slots 1 and 2, and an Ablage flag.
 * Each Parameter__ method wraps one field in an OleDbParameter whose type and size follow the
 * column note on that field. Insert builds a positional INSERT from those parameters for every
 * column except ID, runs it, then runs the identity command supplied by the database object and
 * stores the result in Id. ReadData works the other way and fills all sixteen fields, ID included,
 * from the current reader row through the inherited Read helpers.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Kontoauszugdef
	/// </summary>
	public class Kontoauszugdef : DataRecord
	{
		//----------------------------------------------------------
		// Variablen
		//----------------------------------------------------------
		#region Datenbankfelder
    
		 /// <summary>
		/// ID                       LONGINTEGER( 4) NOT NULL (  -2147483648,  2147483647)
		/// </summary>
		public Int32 Id;

		/// <summary>
		/// Bezeichnung              TEXT(           30)
		/// </summary>
		public String Bezeichnung;

		/// <summary>
		/// Report                   LONGINTEGER( 4)
		/// </summary>
		public Int32 Report;

		/// <summary>
		/// KopftextD1               BIGTEXT(        65500)
		/// </summary>
		public String Kopftextd1;

		/// <summary>
		/// KopftextE1               BIGTEXT(        65500)
		/// </summary>
		public String Kopftexte1;

		/// <summary>
		/// KopftextF1               BIGTEXT(        65500)
		/// </summary>
		public String Kopftextf1;

		/// <summary>
		/// KopftextD2               BIGTEXT(        65500)
		/// </summary>
		public String Kopftextd2;

		/// <summary>
		/// KopftextE2               BIGTEXT(        65500)
		/// </summary>
		public String Kopftexte2;

		/// <summary>
		/// KopftextF2               BIGTEXT(        65500)
		/// </summary>
		public String Kopftextf2;

		/// <summary>
		/// FusstextD1               BIGTEXT(        65500)
		/// </summary>
		public String Fusstextd1;

		/// <summary>
		/// FusstextE1               BIGTEXT(        65500)
		/// </summary>
		public String Fusstexte1;

		/// <summary>
		/// FusstextF1               BIGTEXT(        65500)
		/// </summary>
		public String Fusstextf1;

		/// <summary>
		/// FusstextD2               BIGTEXT(        65500)
		/// </summary>
		public String Fusstextd2;

		/// <summary>
		/// FusstextE2               BIGTEXT(        65500)
		/// </summary>
		public String Fusstexte2;

		/// <summary>
		/// FusstextF2               BIGTEXT(        65500)
		/// </summary>
		public String Fusstextf2;

		/// <summary>
		/// Ablage                   BIT( 1) NOT NULL
		/// </summary>
		public Boolean Ablage;

		#endregion //Datenbankfelder

		#region Konstructor
		//----------------------------------------------------------
		public Kontoauszugdef(IDatabase pDatabase)
			: base(pDatabase)
		{
			// The inherited m_TableName gets the table name here. Insert spells the same name
			// again in its SQL text, in the identity call and in the error message, so renaming
			// the table means changing all four places.
			m_TableName = "KontoauszugDef";
		}
		#endregion //Konstructor
		#region Parameter
		//----------------------------------------------------------
		public OleDbParameter Parameter__ID()
		{
			// Id is an Int32 and can never be null, so unlike the string parameters it needs no
			// DBNull check, and an unsaved record sends 0. Insert does not add this parameter,
			// because ID is not in its column list.
			return new OleDbParameter("ID", OleDbType.Integer, 4)
			{
				Value = Id
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__Bezeichnung()
		{
			// Size 30 matches the TEXT(30) width noted on the Bezeichnung field.
			OleDbParameter lParameter = new OleDbParameter("Bezeichnung", OleDbType.VarChar, 30);
			// A null string is sent as DBNull.Value so that the column is written as SQL NULL. An
			// empty string is not null and is sent unchanged.
			if (Bezeichnung == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Bezeichnung;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__Report()
		{
			// Report is a value type and goes in directly, so an unset record writes 0 rather than
			// NULL.
			return new OleDbParameter("Report", OleDbType.Integer, 4)
			{
				Value = Report
			};
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__KopftextD1()
		{
			// LongVarChar with size 65500 follows the BIGTEXT(65500) note. This parameter and the
			// eleven Kopftext and Fusstext parameters after it all repeat the same null-to-DBNull
			// pattern.
			OleDbParameter lParameter = new OleDbParameter("KopftextD1", OleDbType.LongVarChar, 65500);
			if (Kopftextd1 == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Kopftextd1;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__KopftextE1()
		{
			OleDbParameter lParameter = new OleDbParameter("KopftextE1", OleDbType.LongVarChar, 65500);
			if (Kopftexte1 == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Kopftexte1;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__KopftextF1()
		{
			OleDbParameter lParameter = new OleDbParameter("KopftextF1", OleDbType.LongVarChar, 65500);
			if (Kopftextf1 == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Kopftextf1;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__KopftextD2()
		{
			OleDbParameter lParameter = new OleDbParameter("KopftextD2", OleDbType.LongVarChar, 65500);
			if (Kopftextd2 == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Kopftextd2;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__KopftextE2()
		{
			OleDbParameter lParameter = new OleDbParameter("KopftextE2", OleDbType.LongVarChar, 65500);
			if (Kopftexte2 == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Kopftexte2;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__KopftextF2()
		{
			OleDbParameter lParameter = new OleDbParameter("KopftextF2", OleDbType.LongVarChar, 65500);
			if (Kopftextf2 == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Kopftextf2;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__FusstextD1()
		{
			// The Fusstext parameters mirror the Kopftext ones in type, size and null handling,
			// and differ only in the column name and the field they read.
			OleDbParameter lParameter = new OleDbParameter("FusstextD1", OleDbType.LongVarChar, 65500);
			if (Fusstextd1 == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Fusstextd1;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__FusstextE1()
		{
			OleDbParameter lParameter = new OleDbParameter("FusstextE1", OleDbType.LongVarChar, 65500);
			if (Fusstexte1 == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Fusstexte1;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__FusstextF1()
		{
			OleDbParameter lParameter = new OleDbParameter("FusstextF1", OleDbType.LongVarChar, 65500);
			if (Fusstextf1 == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Fusstextf1;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__FusstextD2()
		{
			OleDbParameter lParameter = new OleDbParameter("FusstextD2", OleDbType.LongVarChar, 65500);
			if (Fusstextd2 == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Fusstextd2;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__FusstextE2()
		{
			OleDbParameter lParameter = new OleDbParameter("FusstextE2", OleDbType.LongVarChar, 65500);
			if (Fusstexte2 == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Fusstexte2;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__FusstextF2()
		{
			OleDbParameter lParameter = new OleDbParameter("FusstextF2", OleDbType.LongVarChar, 65500);
			if (Fusstextf2 == null)
				lParameter.Value = DBNull.Value;
			else
				lParameter.Value = Fusstextf2;
			return lParameter;
		}
 
		//----------------------------------------------------------
		public OleDbParameter Parameter__Ablage()
		{
			// Ablage is a non-nullable bool that matches the NOT NULL BIT column, so an unset
			// record writes false and never NULL.
			return new OleDbParameter("Ablage", OleDbType.Boolean, 1)
			{
				Value = Ablage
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
			// The command is created from the caller's connection, which therefore has to be open
			// already. The using block disposes the command after both the insert and the identity
			// read.
			using (OleDbCommand lCmd = conn.CreateCommand())
			{
				// OleDb binds ? placeholders by position, not by parameter name, so these fifteen
				// columns must stay in the same order as the Parameters.Add calls below.
				// string.Format gets no arguments here and returns the text as it is.
				lCmd.CommandText = string.Format("INSERT INTO KontoauszugDef (Bezeichnung, Report, KopftextD1, KopftextE1, KopftextF1, KopftextD2, KopftextE2, KopftextF2, FusstextD1, FusstextE1, FusstextF1, FusstextD2, FusstextE2, FusstextF2, Ablage) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
 
				// The order of these adds is the binding order. The first add fills the first ?,
				// so Bezeichnung goes to Bezeichnung, Report to Report, and so on down to Ablage
				// as the fifteenth. Moving one call would shift the values into neighbouring
				// columns.
				lCmd.Parameters.Add(Parameter__Bezeichnung());
				lCmd.Parameters.Add(Parameter__Report());
				lCmd.Parameters.Add(Parameter__KopftextD1());
				lCmd.Parameters.Add(Parameter__KopftextE1());
				lCmd.Parameters.Add(Parameter__KopftextF1());
				lCmd.Parameters.Add(Parameter__KopftextD2());
				lCmd.Parameters.Add(Parameter__KopftextE2());
				lCmd.Parameters.Add(Parameter__KopftextF2());
				lCmd.Parameters.Add(Parameter__FusstextD1());
				lCmd.Parameters.Add(Parameter__FusstextE1());
				lCmd.Parameters.Add(Parameter__FusstextF1());
				lCmd.Parameters.Add(Parameter__FusstextD2());
				lCmd.Parameters.Add(Parameter__FusstextE2());
				lCmd.Parameters.Add(Parameter__FusstextF2());
				lCmd.Parameters.Add(Parameter__Ablage());

				// ExecuteNonQuery returns the number of affected rows. When it returns 0 or less,
				// the exception is thrown before any identity is read, so Id keeps its old value.
				if (lCmd.ExecuteNonQuery() <= 0)
					throw new Exception("Cannot insert KontoauszugDef ");
				// The same command object is reused with command text from the database object for
				// this table. It runs after the insert and on the same connection.
				lCmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("KontoauszugDef");
				// ExecuteScalar returns the first column of the first row, and Convert.ToInt32
				// turns it into the new key. A null result gives 0, while a DBNull result makes
				// the conversion throw.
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
			// The string is the column name as spelled in the table, and the field uses different
			// casing; for example, column KopftextD1 fills field Kopftextd1. Because columns are
			// looked up by name, the order of these reads need not match the column order of the
			// query.
			Id = ReadInt32(reader, "ID");
			Bezeichnung = ReadString(reader, "Bezeichnung");
			Report = ReadInt32(reader, "Report");
			Kopftextd1 = ReadString(reader, "KopftextD1");
			Kopftexte1 = ReadString(reader, "KopftextE1");
			Kopftextf1 = ReadString(reader, "KopftextF1");
			Kopftextd2 = ReadString(reader, "KopftextD2");
			Kopftexte2 = ReadString(reader, "KopftextE2");
			Kopftextf2 = ReadString(reader, "KopftextF2");
			Fusstextd1 = ReadString(reader, "FusstextD1");
			Fusstexte1 = ReadString(reader, "FusstextE1");
			Fusstextf1 = ReadString(reader, "FusstextF1");
			Fusstextd2 = ReadString(reader, "FusstextD2");
			Fusstexte2 = ReadString(reader, "FusstextE2");
			Fusstextf2 = ReadString(reader, "FusstextF2");
			// Ablage is read as a Boolean to match the BIT column. ID is read here although Insert
			// never writes it.
			Ablage = ReadBoolean(reader, "Ablage");
		}
		#endregion

	}
}
