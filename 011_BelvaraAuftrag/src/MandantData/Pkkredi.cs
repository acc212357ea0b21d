/*
 * Maps one row of the PKKredi table onto public fields and moves it to and from the database.
 * There is one method per column that builds a typed OleDb parameter from the matching field.
 * Insert adds 34 of those parameters to positional "?" placeholders in the same order as its
 * column list. After the insert, it runs an identity query supplied by the database object to
 * store the new key in Id. ReadData does the reverse, filling every field from a data reader by
 * column name through base-class helpers.
 */
using TorroVel.Data;
using System;
using System.Data.Common;
using System.Data.OleDb;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Each instance holds one row. The fields are plain public members with no validation, so
	/// callers set them directly before Insert or read them after ReadData.
	/// </summary>
	public class Pkkredi : DataRecord
	{
		/// <summary>
		/// Id is left out of the INSERT. The database assigns it, and Insert then fills it in from
		/// the identity query; ReadData also sets it.
		/// </summary>
		public System.Int32 Id;
		public System.Int32 Pknr;
		public System.String Pkindex;
		public System.String Adressid;
		public System.String Bezeichnung;
		public System.String Kontaktperson;
		public System.String Kundennr;
		public System.String Kredikto;
		public System.String Waehrung;
		public System.String Konditionstyp;
		public System.String Konditionen;
		public System.String Banknr;
		public System.String Bankid;
		public System.String Bankkto;
		public System.String Code;
		public System.String Abccode;
		public System.String Egident;
		public System.String Kontakttelefon;
		public System.String Zahlungsart;
		public System.String Mwstart;
		public System.String Iban;
		/// <summary>
		/// Budget and Kreditlimite are decimal in memory, but their parameter methods declare
		/// OleDbType.Double.
		/// </summary>
		public System.Decimal Budget;
		/// <summary>
		/// An unset DateTime defaults to year 1. Parameter__Bearbeitung and Parameter__Mutation
		/// write any year up to 1800 as NULL, so an unset date is stored as NULL rather than as
		/// that early value.
		/// </summary>
		public System.DateTime Bearbeitung;
		public System.String Mutation_von;
		public System.DateTime Mutation;
		public System.Boolean Aktiv;
		public System.String Sprachcode;
		public System.String Memo;
		public System.String Memodoku;
		public System.Boolean Memoshow;
		public System.Decimal Kreditlimite;
		public System.String Bvid;
		public System.Boolean Einmallieferant;
		public System.String Rechnungsart;
		public System.String Ebppbillaccountid;

		/// <summary>
		/// The table name given to the base class is also hard-coded in Insert's SQL and in its
		/// identity lookup, so renaming the table means changing all three.
		/// </summary>
		public Pkkredi(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "PKKredi";
		}
		
		/// <summary>
		/// Insert never calls this, because ID is not in its column list.
		/// </summary>
		public OleDbParameter Parameter__ID()
		{
			return new OleDbParameter("ID", OleDbType.Integer, 4) {Value = Id};
		}
		
		public OleDbParameter Parameter__PKNr()
		{
			return new OleDbParameter("PKNr", OleDbType.Integer, 4) {Value = Pknr};
		}
		
		public OleDbParameter Parameter__PKIndex()
		{
			// The widths declared in these parameter methods (18 here) are fixed per column. A
			// change to a column's width in the table needs the matching number changed in its
			// method.
			var comm = new OleDbParameter("PKIndex", OleDbType.VarChar, 18);
			// Only null becomes DBNull. An empty string is sent as an empty string, so NULL and ""
			// stay distinct in the table.
			if(Pkindex is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Pkindex;
			return comm;
		}
		
		public OleDbParameter Parameter__AdressID()
		{
			var comm = new OleDbParameter("AdressID", OleDbType.VarChar, 14);
			if(Adressid is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Adressid;
			return comm;
		}
		
		public OleDbParameter Parameter__Bezeichnung()
		{
			var comm = new OleDbParameter("Bezeichnung", OleDbType.VarChar, 41);
			if(Bezeichnung is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Bezeichnung;
			return comm;
		}
		
		public OleDbParameter Parameter__Kontaktperson()
		{
			var comm = new OleDbParameter("Kontaktperson", OleDbType.VarChar, 41);
			if(Kontaktperson is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Kontaktperson;
			return comm;
		}
		
		public OleDbParameter Parameter__KundenNr()
		{
			var comm = new OleDbParameter("KundenNr", OleDbType.VarChar, 26);
			if(Kundennr is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Kundennr;
			return comm;
		}
		
		public OleDbParameter Parameter__KrediKto()
		{
			var comm = new OleDbParameter("KrediKto", OleDbType.VarChar, 14);
			if(Kredikto is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Kredikto;
			return comm;
		}
		
		public OleDbParameter Parameter__Waehrung()
		{
			var comm = new OleDbParameter("Waehrung", OleDbType.VarChar, 6);
			if(Waehrung is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Waehrung;
			return comm;
		}
		
		public OleDbParameter Parameter__KonditionsTyp()
		{
			var comm = new OleDbParameter("KonditionsTyp", OleDbType.VarChar, 6);
			if(Konditionstyp is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Konditionstyp;
			return comm;
		}
		
		public OleDbParameter Parameter__Konditionen()
		{
			var comm = new OleDbParameter("Konditionen", OleDbType.VarChar, 51);
			if(Konditionen is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Konditionen;
			return comm;
		}
		
		public OleDbParameter Parameter__BankNr()
		{
			var comm = new OleDbParameter("BankNr", OleDbType.VarChar, 6);
			if(Banknr is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Banknr;
			return comm;
		}
		
		public OleDbParameter Parameter__BankId()
		{
			var comm = new OleDbParameter("BankId", OleDbType.VarChar, 14);
			if(Bankid is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Bankid;
			return comm;
		}
		
		public OleDbParameter Parameter__BankKto()
		{
			var comm = new OleDbParameter("BankKto", OleDbType.VarChar, 26);
			if(Bankkto is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Bankkto;
			return comm;
		}
		
		public OleDbParameter Parameter__Code()
		{
			var comm = new OleDbParameter("Code", OleDbType.VarChar, 21);
			if(Code is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Code;
			return comm;
		}
		
		public OleDbParameter Parameter__ABCCode()
		{
			var comm = new OleDbParameter("ABCCode", OleDbType.VarChar, 2);
			if(Abccode is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Abccode;
			return comm;
		}
		
		public OleDbParameter Parameter__EGIdent()
		{
			var comm = new OleDbParameter("EGIdent", OleDbType.VarChar, 16);
			if(Egident is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Egident;
			return comm;
		}
		
		public OleDbParameter Parameter__KontaktTelefon()
		{
			var comm = new OleDbParameter("KontaktTelefon", OleDbType.VarChar, 22);
			if(Kontakttelefon is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Kontakttelefon;
			return comm;
		}
		
		public OleDbParameter Parameter__Zahlungsart()
		{
			var comm = new OleDbParameter("Zahlungsart", OleDbType.VarChar, 51);
			if(Zahlungsart is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Zahlungsart;
			return comm;
		}
		
		public OleDbParameter Parameter__MWStArt()
		{
			var comm = new OleDbParameter("MWStArt", OleDbType.VarChar, 7);
			if(Mwstart is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Mwstart;
			return comm;
		}
		
		public OleDbParameter Parameter__IBAN()
		{
			var comm = new OleDbParameter("IBAN", OleDbType.VarChar, 35);
			if(Iban is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Iban;
			return comm;
		}
		
		public OleDbParameter Parameter__Budget()
		{
			// No null handling is needed, because a decimal field always has a value. An unset
			// Budget is sent as 0, not NULL.
			return new OleDbParameter("Budget", OleDbType.Double, 53) {Value = Budget};
		}
		
		public OleDbParameter Parameter__Bearbeitung()
		{
			var comm = new OleDbParameter("Bearbeitung", OleDbType.Date, 23);
			// The cutoff uses the year alone. For example, 1800-12-31 has Year 1800 and is sent as
			// NULL, while 1801-01-01 is sent as a date; default(DateTime), year 1, also becomes
			// NULL.
			if (Bearbeitung.Year <= 1800)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Bearbeitung;
			return comm;
		}
		
		public OleDbParameter Parameter__Mutation_von()
		{
			var comm = new OleDbParameter("Mutation_von", OleDbType.VarChar, 6);
			if(Mutation_von is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Mutation_von;
			return comm;
		}
		
		public OleDbParameter Parameter__Mutation()
		{
			var comm = new OleDbParameter("Mutation", OleDbType.Date, 23);
			// The same year-1800 cutoff as Bearbeitung applies to Mutation.
			if (Mutation.Year <= 1800)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Mutation;
			return comm;
		}
		
		public OleDbParameter Parameter__aktiv()
		{
			// Booleans are always sent as true or false, so this column can never be written as
			// NULL by Insert.
			return new OleDbParameter("aktiv", OleDbType.Boolean, 1) {Value = Aktiv};
		}
		
		public OleDbParameter Parameter__SprachCode()
		{
			// SprachCode is declared one character wide.
			var comm = new OleDbParameter("SprachCode", OleDbType.VarChar, 1);
			if(Sprachcode is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Sprachcode;
			return comm;
		}
		
		public OleDbParameter Parameter__Memo()
		{
			// Memo and MemoDoku are the only string parameters declared with size 0, so no fixed
			// width is stated for them here.
			var comm = new OleDbParameter("Memo", OleDbType.VarChar, 0);
			if(Memo is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Memo;
			return comm;
		}
		
		public OleDbParameter Parameter__MemoDoku()
		{
			var comm = new OleDbParameter("MemoDoku", OleDbType.VarChar, 0);
			if(Memodoku is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Memodoku;
			return comm;
		}
		
		public OleDbParameter Parameter__MemoShow()
		{
			return new OleDbParameter("MemoShow", OleDbType.Boolean, 1) {Value = Memoshow};
		}
		
		public OleDbParameter Parameter__Kreditlimite()
		{
			return new OleDbParameter("Kreditlimite", OleDbType.Double, 53) {Value = Kreditlimite};
		}
		
		public OleDbParameter Parameter__BVId()
		{
			var comm = new OleDbParameter("BVId", OleDbType.VarChar, 21);
			if(Bvid is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Bvid;
			return comm;
		}
		
		public OleDbParameter Parameter__EinmalLieferant()
		{
			// An unset EinmalLieferant is written as false, the bool default.
			return new OleDbParameter("EinmalLieferant", OleDbType.Boolean, 1) {Value = Einmallieferant};
		}
		
		public OleDbParameter Parameter__Rechnungsart()
		{
			var comm = new OleDbParameter("Rechnungsart", OleDbType.VarChar, 20);
			if(Rechnungsart is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Rechnungsart;
			return comm;
		}
		
		public OleDbParameter Parameter__EBPPBillAccountID()
		{
			var comm = new OleDbParameter("EBPPBillAccountID", OleDbType.VarChar, 20);
			if(Ebppbillaccountid is null)
			    comm.Value = DBNull.Value;
			else
			    comm.Value = Ebppbillaccountid;
			return comm;
		}
		
		/// <summary>
		/// The connection must already be open, since the command is created from it and executed
		/// straight away. On success the object's Id is overwritten with the key the database
		/// generated.
		/// </summary>
		public void Insert(OleDbConnection conn)
		{
			using (var cmd = conn.CreateCommand())
			{
				// With OleDb the parameter names are not matched to placeholders; only position
				// counts. The Parameters.Add calls below must stay in exactly the order of this
				// column list, and adding a column means adding both a name here and a "?" and a
				// call in the same position.
				cmd.CommandText = "INSERT INTO PKKredi (PKNr, PKIndex, AdressID, Bezeichnung, Kontaktperson, KundenNr, KrediKto, Waehrung, KonditionsTyp, Konditionen, BankNr, BankId, BankKto, Code, ABCCode, EGIdent, KontaktTelefon, Zahlungsart, MWStArt, IBAN, Budget, Bearbeitung, Mutation_von, Mutation, aktiv, SprachCode, Memo, MemoDoku, MemoShow, Kreditlimite, BVId, EinmalLieferant, Rechnungsart, EBPPBillAccountID) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				// There are 34 parameters, one per listed column, starting with PKNr because ID is
				// excluded.
				cmd.Parameters.Add(Parameter__PKNr());
				cmd.Parameters.Add(Parameter__PKIndex());
				cmd.Parameters.Add(Parameter__AdressID());
				cmd.Parameters.Add(Parameter__Bezeichnung());
				cmd.Parameters.Add(Parameter__Kontaktperson());
				cmd.Parameters.Add(Parameter__KundenNr());
				cmd.Parameters.Add(Parameter__KrediKto());
				cmd.Parameters.Add(Parameter__Waehrung());
				cmd.Parameters.Add(Parameter__KonditionsTyp());
				cmd.Parameters.Add(Parameter__Konditionen());
				cmd.Parameters.Add(Parameter__BankNr());
				cmd.Parameters.Add(Parameter__BankId());
				cmd.Parameters.Add(Parameter__BankKto());
				cmd.Parameters.Add(Parameter__Code());
				cmd.Parameters.Add(Parameter__ABCCode());
				cmd.Parameters.Add(Parameter__EGIdent());
				cmd.Parameters.Add(Parameter__KontaktTelefon());
				cmd.Parameters.Add(Parameter__Zahlungsart());
				cmd.Parameters.Add(Parameter__MWStArt());
				cmd.Parameters.Add(Parameter__IBAN());
				cmd.Parameters.Add(Parameter__Budget());
				cmd.Parameters.Add(Parameter__Bearbeitung());
				cmd.Parameters.Add(Parameter__Mutation_von());
				cmd.Parameters.Add(Parameter__Mutation());
				cmd.Parameters.Add(Parameter__aktiv());
				cmd.Parameters.Add(Parameter__SprachCode());
				cmd.Parameters.Add(Parameter__Memo());
				cmd.Parameters.Add(Parameter__MemoDoku());
				cmd.Parameters.Add(Parameter__MemoShow());
				cmd.Parameters.Add(Parameter__Kreditlimite());
				cmd.Parameters.Add(Parameter__BVId());
				cmd.Parameters.Add(Parameter__EinmalLieferant());
				cmd.Parameters.Add(Parameter__Rechnungsart());
				cmd.Parameters.Add(Parameter__EBPPBillAccountID());
				// ExecuteNonQuery returns the number of affected rows. If it is zero or less, a
				// plain Exception is thrown and Id keeps its previous value.
				if(cmd.ExecuteNonQuery() <= 0)
				    throw new Exception("Cannot insert PKKredi ");
				// The same command object, and so the same connection, is reused for the identity
				// query right after the insert. The SQL text is replaced, but the 34 parameters
				// added above stay attached to the command.
				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("PKKredi");
				// Convert.ToInt32 turns a null scalar into 0 and throws InvalidCastException for
				// DBNull, so an identity query that yields nothing usable surfaces here.
				Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}
		
		/// <summary>
		/// Fields are read by column name, so the column order in the query does not matter. The
		/// reader is expected to supply every column listed here, including ID.
		/// </summary>
		public override void ReadData(System.Data.Common.DbDataReader reader)
		{
			Id = ReadInt32(reader, "ID");
			Pknr = ReadInt32(reader, "PKNr");
			Pkindex = ReadString(reader, "PKIndex");
			Adressid = ReadString(reader, "AdressID");
			Bezeichnung = ReadString(reader, "Bezeichnung");
			Kontaktperson = ReadString(reader, "Kontaktperson");
			Kundennr = ReadString(reader, "KundenNr");
			Kredikto = ReadString(reader, "KrediKto");
			Waehrung = ReadString(reader, "Waehrung");
			Konditionstyp = ReadString(reader, "KonditionsTyp");
			Konditionen = ReadString(reader, "Konditionen");
			Banknr = ReadString(reader, "BankNr");
			Bankid = ReadString(reader, "BankId");
			Bankkto = ReadString(reader, "BankKto");
			Code = ReadString(reader, "Code");
			Abccode = ReadString(reader, "ABCCode");
			Egident = ReadString(reader, "EGIdent");
			Kontakttelefon = ReadString(reader, "KontaktTelefon");
			Zahlungsart = ReadString(reader, "Zahlungsart");
			Mwstart = ReadString(reader, "MWStArt");
			Iban = ReadString(reader, "IBAN");
			// Budget and Kreditlimite come back through ReadDecimal, matching their decimal
			// fields, although they are written as Double parameters.
			Budget = ReadDecimal(reader, "Budget");
			// The dates are read back with ReadDateTime. Together with the year-1800 rule on
			// writing, an unset date is stored as NULL.
			Bearbeitung = ReadDateTime(reader, "Bearbeitung");
			Mutation_von = ReadString(reader, "Mutation_von");
			Mutation = ReadDateTime(reader, "Mutation");
			Aktiv = ReadBoolean(reader, "aktiv");
			Sprachcode = ReadString(reader, "SprachCode");
			Memo = ReadString(reader, "Memo");
			Memodoku = ReadString(reader, "MemoDoku");
			Memoshow = ReadBoolean(reader, "MemoShow");
			Kreditlimite = ReadDecimal(reader, "Kreditlimite");
			Bvid = ReadString(reader, "BVId");
			Einmallieferant = ReadBoolean(reader, "EinmalLieferant");
			Rechnungsart = ReadString(reader, "Rechnungsart");
			// ReadData ends with EBPPBillAccountID, mirroring the last parameter Insert adds, so
			// each field written by Insert is also read here.
			Ebppbillaccountid = ReadString(reader, "EBPPBillAccountID");
		}
	}
}
