/*
 * Maps one row of the InventurPosi table onto public fields and moves it between reader and
 * database. ReadData fills the fields from a reader row by column name. Insert writes them as a
 * new row, checks that a row was affected and then reads the key back into Id. Each Parameter__
 * method wraps one field in an OleDbParameter of fixed type and size; only the string ones test
 * for null and send DBNull. Epbewertet, Epaktuell and Epmix each have a matching boolean flag, and
 * nothing here checks or converts any value beyond that null test.
 */
using System;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Einstiegspunkt für Zugriffe auf die Tabelle ''InventurPosi''
	/// </summary>
	public class Inventurposi : DataRecord
	{

		/// <summary>
		/// Set by ReadData and by Insert after the row is written. Insert never sends it.
		/// </summary>
		public int Id; //(OleDbType.Integer)
		/// <summary>
		/// Sent unchanged on insert. An unset field sends 0, and nothing here checks that a
		/// matching Inventur row exists.
		/// </summary>
		public int Inventurid; //(OleDbType.Integer)
		public int Artikelid; //(OleDbType.Integer)
		public String Aufwandkonto; //(OleDbType.VarChar)
		public String Aufwandkostenstelle; //(OleDbType.VarChar)
		public String Lagerort; //(OleDbType.VarChar)
		public String Lagerplatz; //(OleDbType.VarChar)
		/// <summary>
		/// Held as decimal in memory but bound as OleDbType.Double and read back with ReadDecimal,
		/// so the value passes through a double on its way to and from the column.
		/// </summary>
		public decimal Epbewertet; //(OleDbType.Double)
		public bool Useepbew; //(OleDbType.Boolean)
		public decimal Epaktuell; //(OleDbType.Double)
		public bool Useepakt; //(OleDbType.Boolean)
		public decimal Epmix; //(OleDbType.Double)
		public bool Useepmix; //(OleDbType.Boolean)
		public decimal Soll; //(OleDbType.Double)
		public decimal Ist; //(OleDbType.Double)


		/// <summary>
		/// Hands the database to the DataRecord base and sets the inherited table name to
		/// InventurPosi.
		/// </summary>
		public Inventurposi(IDatabase pDatabase)
			: base(pDatabase)
		{
			m_TableName = "InventurPosi";
		}


		/// <summary>
		/// Insert does not call this; its column list has no ID.
		/// </summary>
		public System.Data.OleDb.OleDbParameter Parameter__ID()
		{
			return new System.Data.OleDb.OleDbParameter("ID", System.Data.OleDb.OleDbType.Integer, 4) { Value = Id };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__InventurID()
		{
			return new System.Data.OleDb.OleDbParameter("InventurID", System.Data.OleDb.OleDbType.Integer, 4) { Value = Inventurid };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__ArtikelID()
		{
			return new System.Data.OleDb.OleDbParameter("ArtikelID", System.Data.OleDb.OleDbType.Integer, 4) { Value = Artikelid };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__AufwandKonto()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("AufwandKonto", System.Data.OleDb.OleDbType.VarChar, 13);
			// A null string becomes DBNull; an empty string is sent as an empty value. The
			// declared parameter size here is 13.
			if (null == Aufwandkonto)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Aufwandkonto;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__AufwandKostenstelle()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("AufwandKostenstelle", System.Data.OleDb.OleDbType.VarChar, 13);
			if (null == Aufwandkostenstelle)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Aufwandkostenstelle;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Lagerort()
		{
			// Same null rule as the other strings, with a declared size of 15.
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Lagerort", System.Data.OleDb.OleDbType.VarChar, 15);
			if (null == Lagerort)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Lagerort;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Lagerplatz()
		{
			System.Data.OleDb.OleDbParameter p = new System.Data.OleDb.OleDbParameter("Lagerplatz", System.Data.OleDb.OleDbType.VarChar, 15);
			if (null == Lagerplatz)
			{
				p.Value = System.DBNull.Value;
			}
			else
			{
				p.Value = Lagerplatz;
			}
			return p;
		} 

		public System.Data.OleDb.OleDbParameter Parameter__EPbewertet()
		{
			// The decimal field is boxed into a parameter declared as Double with size 8. An unset
			// field sends 0, not NULL.
			return new System.Data.OleDb.OleDbParameter("EPbewertet", System.Data.OleDb.OleDbType.Double, 8) { Value = Epbewertet };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__useEPbew()
		{
			// A bool cannot be null, so the flag is sent directly and an unset one sends false.
			return new System.Data.OleDb.OleDbParameter("useEPbew", System.Data.OleDb.OleDbType.Boolean, 1) { Value = Useepbew };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__EPaktuell()
		{
			return new System.Data.OleDb.OleDbParameter("EPaktuell", System.Data.OleDb.OleDbType.Double, 8) { Value = Epaktuell };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__useEPakt()
		{
			return new System.Data.OleDb.OleDbParameter("useEPakt", System.Data.OleDb.OleDbType.Boolean, 1) { Value = Useepakt };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__EPmix()
		{
			return new System.Data.OleDb.OleDbParameter("EPmix", System.Data.OleDb.OleDbType.Double, 8) { Value = Epmix };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__useEPmix()
		{
			return new System.Data.OleDb.OleDbParameter("useEPmix", System.Data.OleDb.OleDbType.Boolean, 1) { Value = Useepmix };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Soll()
		{
			// Soll and Ist are decimals sent as Double; both send 0 when never assigned.
			return new System.Data.OleDb.OleDbParameter("Soll", System.Data.OleDb.OleDbType.Double, 8) { Value = Soll };
		} 

		public System.Data.OleDb.OleDbParameter Parameter__Ist()
		{
			return new System.Data.OleDb.OleDbParameter("Ist", System.Data.OleDb.OleDbType.Double, 8) { Value = Ist };
		} 


		public void Insert(System.Data.OleDb.OleDbConnection conn)
		{
			using (System.Data.OleDb.OleDbCommand cmd = conn.CreateCommand())
			{
				// OleDb binds the ? markers by position, so the fourteen Add calls below must keep
				// this column order. Each flag follows its value, for example EPbewertet then
				// useEPbew. The text has no format arguments, so a literal brace would have to be
				// doubled.
				cmd.CommandText = String.Format("INSERT INTO InventurPosi (InventurID, ArtikelID, AufwandKonto, AufwandKostenstelle, Lagerort, Lagerplatz, EPbewertet, useEPbew, EPaktuell, useEPakt, EPmix, useEPmix, Soll, Ist) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)"
				);
				cmd.Parameters.Add(Parameter__InventurID());
				cmd.Parameters.Add(Parameter__ArtikelID());
				cmd.Parameters.Add(Parameter__AufwandKonto());
				cmd.Parameters.Add(Parameter__AufwandKostenstelle());
				cmd.Parameters.Add(Parameter__Lagerort());
				cmd.Parameters.Add(Parameter__Lagerplatz());
				cmd.Parameters.Add(Parameter__EPbewertet());
				cmd.Parameters.Add(Parameter__useEPbew());
				cmd.Parameters.Add(Parameter__EPaktuell());
				cmd.Parameters.Add(Parameter__useEPakt());
				cmd.Parameters.Add(Parameter__EPmix());
				cmd.Parameters.Add(Parameter__useEPmix());
				cmd.Parameters.Add(Parameter__Soll());
				cmd.Parameters.Add(Parameter__Ist());
				int rows = cmd.ExecuteNonQuery();
				// No affected row is treated as a failure and stops before the key query runs.
				if (rows <= 0)
				{
					throw new System.Exception("Cannot insert InventurPosi ");
				}
				// The same command runs the query text m_pDatabase supplies for InventurPosi; the
				// scalar result is converted to int and stored in Id.
				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("InventurPosi");
				Id = System.Convert.ToInt32(cmd.ExecuteScalar());
			}
		} 


#region generated code 
 
		public override void ReadData(System.Data.Common.DbDataReader reader)
		{
			// Reads every column by name, so reader column order is irrelevant. Decimal fields
			// come back through ReadDecimal even though they were bound as Double.
			Id = ReadInt32(reader, "ID");
			Inventurid = ReadInt32(reader, "InventurID");
			Artikelid = ReadInt32(reader, "ArtikelID");
			Aufwandkonto = ReadString(reader, "AufwandKonto");
			Aufwandkostenstelle = ReadString(reader, "AufwandKostenstelle");
			Lagerort = ReadString(reader, "Lagerort");
			Lagerplatz = ReadString(reader, "Lagerplatz");
			Epbewertet = ReadDecimal(reader, "EPbewertet");
			Useepbew = ReadBoolean(reader, "useEPbew");
			Epaktuell = ReadDecimal(reader, "EPaktuell");
			Useepakt = ReadBoolean(reader, "useEPakt");
			Epmix = ReadDecimal(reader, "EPmix");
			Useepmix = ReadBoolean(reader, "useEPmix");
			Soll = ReadDecimal(reader, "Soll");
			Ist = ReadDecimal(reader, "Ist");
		} 
#endregion  
	} 
} 
