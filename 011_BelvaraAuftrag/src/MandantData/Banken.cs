/*
 * Maps one row of the Banken table onto six public fields, with one Parameter__ method per column
 * that turns null strings into DBNull. Insert writes all six columns, including BankNr, and reads
 * no identity back, unlike the tables with an ID column. ReadData fills the fields from the
 * reader's current row.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	public class Banken : DataRecord
	{
		/// <summary>
		/// Nothing here generates this value, so whatever the caller sets before Insert is stored,
		/// and a null is stored as SQL NULL.
		/// </summary>
		public string		Banknr;
		public int		Typ;
		public string		Bankid;
		public string		Ktoid;
		public string		Bankkto;
		public string		Iban;

		public Banken(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "Banken";
		}

		#region Parameter-Methods
		public OleDbParameter Parameter__BankNr() 
        {
			var p = new OleDbParameter("BankNr", OleDbType.VarChar, 5);
			if (Banknr == null)
				p.Value = DBNull.Value;
			else
				p.Value = Banknr;
			return p;
		}
		public OleDbParameter Parameter__Typ() 
        {
			return (new OleDbParameter("Typ", OleDbType.Integer, 4) {Value = Typ});
		}
		public OleDbParameter Parameter__BankId() 
        {
			var p = new OleDbParameter("BankId", OleDbType.VarChar, 13);
			if (Bankid == null)
				p.Value = DBNull.Value;
			else
				p.Value = Bankid;
			return p;
		}
		public OleDbParameter Parameter__KtoId() 
        {
			var p = new OleDbParameter("KtoId", OleDbType.VarChar, 13);
			if (Ktoid == null)
				p.Value = DBNull.Value;
			else
				p.Value = Ktoid;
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
		public OleDbParameter Parameter__IBAN() 
        {
			var p = new OleDbParameter("IBAN", OleDbType.VarChar, 34);
			if (Iban == null)
				p.Value = DBNull.Value;
			else
				p.Value = Iban;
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
				// Six '?' markers are bound positionally to the six Add calls that follow, so the
				// column list and the Add order must change together.
				comm.CommandText = string.Format("INSERT INTO Banken (BankNr, Typ, BankId, KtoId, BankKto, IBAN) VALUES (?, ?, ?, ?, ?, ?)");
				comm.Parameters.Add(Parameter__BankNr());
				comm.Parameters.Add(Parameter__Typ());
				comm.Parameters.Add(Parameter__BankId());
				comm.Parameters.Add(Parameter__KtoId());
				comm.Parameters.Add(Parameter__BankKto());
				comm.Parameters.Add(Parameter__IBAN());
				// Success is judged only by the affected row count; zero rows raises a plain
				// Exception, and nothing else is read back afterwards.
				if (comm.ExecuteNonQuery() <= 0) 
					throw (new Exception("Cannot insert Banken "));
			}
		}

		/// <summary>
		/// Read the current data.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
			Banknr = ReadString(reader, "BankNr");
			Typ = ReadInt32(reader, "Typ");
			Bankid = ReadString(reader, "BankId");
			Ktoid = ReadString(reader, "KtoId");
			Bankkto = ReadString(reader, "BankKto");
			Iban = ReadString(reader, "IBAN");
		}
	}
}
