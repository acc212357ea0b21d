/*
 * Maps one row of the BankenListe table onto seven string fields and writes or reads it over
 * OleDb. Each Parameter__ method builds one VarChar parameter sized to its column and sends null
 * as DBNull. Insert adds them in placeholder order and only checks that a row was affected, with
 * no identity read. ReadData fills every field from the reader's current row.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Bankenliste : DataRecord
	{
		/// <summary>
		/// BankId and BankKto use the same parameter lengths here, 13 and 25, as the fields of the
		/// same names in Banken.
		/// </summary>
		public string		Bankid;
		public string		Bankkto;
		public string		Bankzeile1;
		public string		Bankzeile2;
		public string		Bankzeile3;
		public string		Bankzeile4;
		public string		Swift;

		public Bankenliste(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "BankenListe";
		}

		#region Parameter-Methods
		public OleDbParameter Parameter__BankId() 
        {
			var p = new OleDbParameter("BankId", OleDbType.VarChar, 13);
			if (Bankid == null)
				p.Value = DBNull.Value;
			else
				p.Value = Bankid;
			return p;
		}
		public OleDbParameter Parameter__BankKto() 
        {
			var p = new OleDbParameter("BankKto", OleDbType.VarChar, 25);
			if (Bankkto == null)
				p.Value = DBNull.Value;
			else
				p.Value = Bankkto;
			return p;
		}
		public OleDbParameter Parameter__BankZeile1() 
        {
			var p = new OleDbParameter("BankZeile1", OleDbType.VarChar, 33);
			if (Bankzeile1 == null)
				p.Value = DBNull.Value;
			else
				p.Value = Bankzeile1;
			return p;
		}
		public OleDbParameter Parameter__BankZeile2() 
        {
			var p = new OleDbParameter("BankZeile2", OleDbType.VarChar, 33);
			if (Bankzeile2 == null)
				p.Value = DBNull.Value;
			else
				p.Value = Bankzeile2;
			return p;
		}
		public OleDbParameter Parameter__BankZeile3() 
        {
			var p = new OleDbParameter("BankZeile3", OleDbType.VarChar, 33);
			if (Bankzeile3 == null)
				p.Value = DBNull.Value;
			else
				p.Value = Bankzeile3;
			return p;
		}
		/// <summary>
		/// The column is spelled Bankzeile4 with a lower-case z here, in the INSERT text and in
		/// ReadData, unlike BankZeile1 to 3; keep all three spellings in step when changing it.
		/// </summary>
		public OleDbParameter Parameter__Bankzeile4() 
        {
			var p = new OleDbParameter("Bankzeile4", OleDbType.VarChar, 33);
			if (Bankzeile4 == null)
				p.Value = DBNull.Value;
			else
				p.Value = Bankzeile4;
			return p;
		}
		public OleDbParameter Parameter__SWIFT() 
        {
			var p = new OleDbParameter("SWIFT", OleDbType.VarChar, 13);
			if (Swift == null)
				p.Value = DBNull.Value;
			else
				p.Value = Swift;
			return p;
		}
		#endregion

		/// <summary>
		/// Insert the current data.
		/// </summary>
		public void Insert(OleDbConnection conn)
		{
			using (var comm = conn.CreateCommand())
			{
				// Seven placeholders are filled by position, so the Add order below must match
				// this column list.
				comm.CommandText = string.Format("INSERT INTO BankenListe (BankId, BankKto, BankZeile1, BankZeile2, BankZeile3, Bankzeile4, SWIFT) VALUES (?, ?, ?, ?, ?, ?, ?)");
				comm.Parameters.Add(Parameter__BankId());
				comm.Parameters.Add(Parameter__BankKto());
				comm.Parameters.Add(Parameter__BankZeile1());
				comm.Parameters.Add(Parameter__BankZeile2());
				comm.Parameters.Add(Parameter__BankZeile3());
				comm.Parameters.Add(Parameter__Bankzeile4());
				comm.Parameters.Add(Parameter__SWIFT());
				if (comm.ExecuteNonQuery() <= 0) 
					throw (new Exception("Cannot insert BankenListe "));
			}
		}

		/// <summary>
		/// Read the current data.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
			// Reads the row the reader currently points at and does not advance the reader.
			Bankid = ReadString(reader, "BankId");
			Bankkto = ReadString(reader, "BankKto");
			Bankzeile1 = ReadString(reader, "BankZeile1");
			Bankzeile2 = ReadString(reader, "BankZeile2");
			Bankzeile3 = ReadString(reader, "BankZeile3");
			Bankzeile4 = ReadString(reader, "Bankzeile4");
			Swift = ReadString(reader, "SWIFT");
		}
	}
}
