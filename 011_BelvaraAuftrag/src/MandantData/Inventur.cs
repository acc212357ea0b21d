/*
 * Maps one row of the Inventur table onto public fields. ReadData copies the current reader row
 * into the fields. Insert writes the fields back as a new row and then stores the value returned
 * by a follow-up query in Id. Each Parameter__ method wraps one field in an OleDbParameter with a
 * fixed type and size, turning a null string, or a date in or before year 1800, into DBNull. The
 * query that reads the key back comes from the inherited m_pDatabase.
 */
using System;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Einstiegspunkt für Zugriffe auf die Tabelle ''Inventur''
	/// </summary>
	public class Inventur : DataRecord
	{

		/// <summary>
		/// Set by ReadData and by Insert after the row is written. Insert never sends it, so any
		/// value assigned beforehand is overwritten.
		/// </summary>
		public int Id; //(OleDbType.Integer)
		public String Inventurnr; //(OleDbType.VarChar)
		public String Status; //(OleDbType.VarChar)
		public DateTime Datum; //(OleDbType.Date)
		public String Bezeichnung; //(OleDbType.VarChar)
		public bool Finanzbuchung; //(OleDbType.Boolean)
		public bool Lageranfang; //(OleDbType.Boolean)
		public bool Epupdate; //(OleDbType.Boolean)
		public String Uebergeben; //(OleDbType.VarChar)
		public bool Checked; //(OleDbType.Boolean)


		/// <summary>
		/// Hands the database to the DataRecord base and sets the inherited table name to Inventur.
		/// </summary>
		public Inventur(IDatabase pDatabase)
			: base(pDatabase)
		{
			m_TableName = "Inventur";
		}


		/// <summary>
		/// Insert does not call this; its column list has no ID.
		/// </summary>
		public System.Data.OleDb.OleDbParameter Parameter__ID()
		{
			return new System.Data.OleDb.OleDbParameter("ID", System.Data.OleDb.OleDbType.Integer, 4) { Value = Id };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__InventurNr()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("InventurNr", System.Data.OleDb.OleDbType.VarChar, 10);
			// A null string is sent as DBNull so the column gets SQL NULL; an empty string is sent
			// as an empty value, not NULL.
			if (null == Inventurnr)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Inventurnr;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Status()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Status", System.Data.OleDb.OleDbType.VarChar, 25);
			if (null == Status)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Status;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Datum()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Datum", System.Data.OleDb.OleDbType.Date, 6);
			// Years up to and including 1800 count as unset and become NULL. An unassigned field
			// holds DateTime.MinValue (year 1), so a new record inserted without a date stores
			// NULL, while 1801-01-01 is stored as given.
			if (Datum.Year <= 1800)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Datum;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Bezeichnung()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Bezeichnung", System.Data.OleDb.OleDbType.VarChar, 100);
			if (null == Bezeichnung)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Bezeichnung;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Finanzbuchung()
		{
			// A bool cannot be null, so the value is sent directly and an unset field sends false.
			return new System.Data.OleDb.OleDbParameter("Finanzbuchung", System.Data.OleDb.OleDbType.Boolean, 1) { Value = Finanzbuchung };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Lageranfang()
		{
			return new System.Data.OleDb.OleDbParameter("Lageranfang", System.Data.OleDb.OleDbType.Boolean, 1) { Value = Lageranfang };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__EPUpDate()
		{
			return new System.Data.OleDb.OleDbParameter("EPUpDate", System.Data.OleDb.OleDbType.Boolean, 1) { Value = Epupdate };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Uebergeben()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Uebergeben", System.Data.OleDb.OleDbType.VarChar, 5);
			if (null == Uebergeben)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Uebergeben;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__checked()
		{
			return new System.Data.OleDb.OleDbParameter("checked", System.Data.OleDb.OleDbType.Boolean, 1) { Value = Checked };
		} 


		public void Insert(System.Data.OleDb.OleDbConnection conn)
		{
			using (System.Data.OleDb.OleDbCommand cmd = conn.CreateCommand())
			{
				// OleDb binds the ? markers by position, not by parameter name, so the Add calls
				// below must follow this column order exactly. String.Format gets no arguments
				// here, so the text passes through unchanged, but a literal brace added to it
				// would have to be doubled.
				cmd.CommandText = String.Format("INSERT INTO Inventur (InventurNr, Status, Datum, Bezeichnung, Finanzbuchung, Lageranfang, EPUpDate, Uebergeben, checked) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)"
				);
				cmd.Parameters.Add(Parameter__InventurNr());
				cmd.Parameters.Add(Parameter__Status());
				cmd.Parameters.Add(Parameter__Datum());
				cmd.Parameters.Add(Parameter__Bezeichnung());
				cmd.Parameters.Add(Parameter__Finanzbuchung());
				cmd.Parameters.Add(Parameter__Lageranfang());
				cmd.Parameters.Add(Parameter__EPUpDate());
				cmd.Parameters.Add(Parameter__Uebergeben());
				cmd.Parameters.Add(Parameter__checked());
				int rows = cmd.ExecuteNonQuery();
				// A statement that reports no affected row counts as a failure and stops before
				// the key is read back.
				if (rows <= 0)
				{
					throw new System.Exception("Cannot insert Inventur ");
				}
				// The same command now runs the query text m_pDatabase supplies for this table;
				// its scalar result is converted to int and becomes Id.
				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("Inventur");
				Id = System.Convert.ToInt32(cmd.ExecuteScalar());
			}
		} 


#region generated code 
 
		public override void ReadData(System.Data.Common.DbDataReader reader)
		{
			// Columns are read by name, so their order in the reader does not matter; the names
			// match those used by Insert.
			Id = ReadInt32(reader, "ID");
			Inventurnr = ReadString(reader, "InventurNr");
			Status = ReadString(reader, "Status");
			Datum = ReadDateTime(reader, "Datum");
			Bezeichnung = ReadString(reader, "Bezeichnung");
			Finanzbuchung = ReadBoolean(reader, "Finanzbuchung");
			Lageranfang = ReadBoolean(reader, "Lageranfang");
			Epupdate = ReadBoolean(reader, "EPUpDate");
			Uebergeben = ReadString(reader, "Uebergeben");
			Checked = ReadBoolean(reader, "checked");
		} 
#endregion  
	} 
} 
