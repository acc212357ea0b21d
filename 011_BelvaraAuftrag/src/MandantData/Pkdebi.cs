using System;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// A single debtor row of table PKDebi. Each public field maps to one column. Parameter__
	/// methods build typed OLE DB parameters from the current field values, Insert writes a new row
	/// and stores its generated ID, and ReadData fills the fields from a reader row.
	/// </summary>
	public class Pkdebi : DataRecord
	{
		/// <summary>
		/// Id is only filled by the database: by ReadData or after Insert. It is not part of the
		/// INSERT column list.
		/// </summary>
		public Int32 Id;
		public Int32 Pknr;
		public String Adressid;
		public String Bezeichnung;
		public String Kontaktperson;
		public String Debikto;
		public String Waehrung;
		public String Konditionstyp;
		public String Konditionen;
		public String Banknr;
		public String Code;
		public String Egident;
		public String Kontakttelefon;
		public String Zahlungsart;
		public String Mwstart;
		public String Iban;
		public Decimal Budget;
		public String Funktion;
		public String Memo;
		public String Memodoku;
		public Boolean Memoshow;
		public Int32 Vpcode;
		public Boolean Aktiv;
		public String Abckunde;
		public Boolean Mahnlock;
		public String Verrechart;
		public Boolean Provision;
		public Decimal Provisionssatz;
		public String Vertreter;
		public String Sprachcode;
		public Decimal Zahltage;
		public Decimal Positionenrabatt;
		public Decimal Rechnungsrabatt;
		public Boolean Ipreisactiv;
		public String Ipreisgrp;
		public Boolean Vpsactiv;
		public String Vpsgrp;
		public Boolean Umsatzactiv;
		public String Umsatzgrp;
		public Boolean Aktionactiv;
		public String Aktiongrp;
		public Boolean Irabattactiv;
		public String Irabattgrp;
		public Boolean Mgrabattactiv;
		public String Mgrabattgrp;
		public Boolean Sperrcode;
		public Decimal Kreditlimite;
		public String Coadresse;
		/// <summary>
		/// Bearbeitung and Mutation are written as NULL when their year is 1800 or earlier. An
		/// unset DateTime is therefore not written as year 1.
		/// </summary>
		public DateTime Bearbeitung;
		public String Mutation_von;
		public DateTime Mutation;
		public Int32 Mwstpflicht;
		public Int32 Vorgangsnr;
		public String Ebppbillaccountid;
		public String Rechnungsart;
		public Boolean Einmalkunde;
		public Boolean Mahngebuehr;
		public String Bankid;
		public String Bankkto;
		public String Pkindex;
		public String Bvid;
		public Boolean IsMahnungPerEmail;

		/// <summary>
		/// The table name is given to the base class here. The base also holds the database object
		/// used by Insert to build the identity query.
		/// </summary>
		public Pkdebi(IDatabase pDatabase) : base(pDatabase)
		{
			// Database Table
			m_TableName = "PKDebi";
		}

		/// <summary>
		/// Get OleDb Parameter for field "ID"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__ID()
		{
			// Value types such as Int32, Boolean and Decimal have no null check. A field that was
			// never set is written as 0 or false, never as NULL.
			OleDbParameter param = new OleDbParameter("ID", OleDbType.Integer, 4);
			param.Value = this.Id;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "PKNr"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__PKNr()
		{
			OleDbParameter param = new OleDbParameter("PKNr", OleDbType.Integer, 4);
			param.Value = this.Pknr;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "AdressID"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__AdressID()
		{
			// Each string parameter sends a null field as DBNull. An empty string is sent as-is,
			// so "" and null end up as different values in the table. The size limits the length
			// the provider will send for the value, here 14 for AdressID.
			OleDbParameter param = new OleDbParameter("AdressID", OleDbType.VarChar, 14);
			if (this.Adressid == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Adressid;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Bezeichnung"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Bezeichnung()
		{
			OleDbParameter param = new OleDbParameter("Bezeichnung", OleDbType.VarChar, 41);
			if (this.Bezeichnung == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Bezeichnung;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Kontaktperson"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Kontaktperson()
		{
			OleDbParameter param = new OleDbParameter("Kontaktperson", OleDbType.VarChar, 41);
			if (this.Kontaktperson == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Kontaktperson;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "DebiKto"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__DebiKto()
		{
			OleDbParameter param = new OleDbParameter("DebiKto", OleDbType.VarChar, 14);
			if (this.Debikto == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Debikto;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Waehrung"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Waehrung()
		{
			OleDbParameter param = new OleDbParameter("Waehrung", OleDbType.VarChar, 6);
			if (this.Waehrung == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Waehrung;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "KonditionsTyp"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__KonditionsTyp()
		{
			OleDbParameter param = new OleDbParameter("KonditionsTyp", OleDbType.VarChar, 6);
			if (this.Konditionstyp == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Konditionstyp;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Konditionen"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Konditionen()
		{
			OleDbParameter param = new OleDbParameter("Konditionen", OleDbType.VarChar, 51);
			if (this.Konditionen == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Konditionen;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "BankNr"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__BankNr()
		{
			OleDbParameter param = new OleDbParameter("BankNr", OleDbType.VarChar, 6);
			if (this.Banknr == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Banknr;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Code"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Code()
		{
			OleDbParameter param = new OleDbParameter("Code", OleDbType.VarChar, 21);
			if (this.Code == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Code;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "EGIdent"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__EGIdent()
		{
			OleDbParameter param = new OleDbParameter("EGIdent", OleDbType.VarChar, 16);
			if (this.Egident == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Egident;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "KontaktTelefon"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__KontaktTelefon()
		{
			OleDbParameter param = new OleDbParameter("KontaktTelefon", OleDbType.VarChar, 22);
			if (this.Kontakttelefon == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Kontakttelefon;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Zahlungsart"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Zahlungsart()
		{
			OleDbParameter param = new OleDbParameter("Zahlungsart", OleDbType.VarChar, 51);
			if (this.Zahlungsart == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Zahlungsart;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "MWStArt"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__MWStArt()
		{
			OleDbParameter param = new OleDbParameter("MWStArt", OleDbType.VarChar, 7);
			if (this.Mwstart == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Mwstart;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "IBAN"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__IBAN()
		{
			OleDbParameter param = new OleDbParameter("IBAN", OleDbType.VarChar, 35);
			if (this.Iban == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Iban;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Budget"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Budget()
		{
			// Decimal values are sent as OleDbType.Double, so amounts are passed through a binary
			// floating-point type. A value such as 0.1 may not be stored exactly. The size 53
			// matches the mantissa precision of a double; it is not a character length.
			OleDbParameter param = new OleDbParameter("Budget", OleDbType.Double, 53);
			param.Value = this.Budget;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Funktion"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Funktion()
		{
			OleDbParameter param = new OleDbParameter("Funktion", OleDbType.VarChar, 31);
			if (this.Funktion == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Funktion;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Memo"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Memo()
		{
			// A size of 0 for a VarChar lets the provider take the length from the value, so memo
			// text is not cut to a fixed width the way the other string fields are.
			OleDbParameter param = new OleDbParameter("Memo", OleDbType.VarChar, 0);
			if (this.Memo == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Memo;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "MemoDoku"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__MemoDoku()
		{
			OleDbParameter param = new OleDbParameter("MemoDoku", OleDbType.VarChar, 0);
			if (this.Memodoku == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Memodoku;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "MemoShow"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__MemoShow()
		{
			OleDbParameter param = new OleDbParameter("MemoShow", OleDbType.Boolean, 1);
			param.Value = this.Memoshow;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "VPCode"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__VPCode()
		{
			OleDbParameter param = new OleDbParameter("VPCode", OleDbType.Integer, 4);
			param.Value = this.Vpcode;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "aktiv"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__aktiv()
		{
			OleDbParameter param = new OleDbParameter("aktiv", OleDbType.Boolean, 1);
			param.Value = this.Aktiv;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "ABCKunde"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__ABCKunde()
		{
			OleDbParameter param = new OleDbParameter("ABCKunde", OleDbType.VarChar, 2);
			if (this.Abckunde == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Abckunde;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Mahnlock"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Mahnlock()
		{
			OleDbParameter param = new OleDbParameter("Mahnlock", OleDbType.Boolean, 1);
			param.Value = this.Mahnlock;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "IsMahnungPerEmail"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__IsMahnungPerEmail()
		{
			OleDbParameter param = new OleDbParameter("IsMahnungPerEmail", OleDbType.Boolean, 1);
			param.Value = this.IsMahnungPerEmail;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "VerrechArt"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__VerrechArt()
		{
			OleDbParameter param = new OleDbParameter("VerrechArt", OleDbType.VarChar, 21);
			if (this.Verrechart == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Verrechart;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Provision"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Provision()
		{
			OleDbParameter param = new OleDbParameter("Provision", OleDbType.Boolean, 1);
			param.Value = this.Provision;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "ProvisionsSatz"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__ProvisionsSatz()
		{
			OleDbParameter param = new OleDbParameter("ProvisionsSatz", OleDbType.Double, 53);
			param.Value = this.Provisionssatz;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Vertreter"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Vertreter()
		{
			OleDbParameter param = new OleDbParameter("Vertreter", OleDbType.VarChar, 5);
			if (this.Vertreter == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Vertreter;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "SprachCode"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__SprachCode()
		{
			OleDbParameter param = new OleDbParameter("SprachCode", OleDbType.VarChar, 2);
			if (this.Sprachcode == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Sprachcode;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Zahltage"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Zahltage()
		{
			OleDbParameter param = new OleDbParameter("Zahltage", OleDbType.Double, 53);
			param.Value = this.Zahltage;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "PositionenRabatt"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__PositionenRabatt()
		{
			OleDbParameter param = new OleDbParameter("PositionenRabatt", OleDbType.Double, 53);
			param.Value = this.Positionenrabatt;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "RechnungsRabatt"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__RechnungsRabatt()
		{
			OleDbParameter param = new OleDbParameter("RechnungsRabatt", OleDbType.Double, 53);
			param.Value = this.Rechnungsrabatt;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "iPreisActiv"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__iPreisActiv()
		{
			OleDbParameter param = new OleDbParameter("iPreisActiv", OleDbType.Boolean, 1);
			param.Value = this.Ipreisactiv;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "iPreisGrp"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__iPreisGrp()
		{
			OleDbParameter param = new OleDbParameter("iPreisGrp", OleDbType.VarChar, 21);
			if (this.Ipreisgrp == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Ipreisgrp;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "VPsActiv"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__VPsActiv()
		{
			OleDbParameter param = new OleDbParameter("VPsActiv", OleDbType.Boolean, 1);
			param.Value = this.Vpsactiv;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "VPsGrp"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__VPsGrp()
		{
			OleDbParameter param = new OleDbParameter("VPsGrp", OleDbType.VarChar, 21);
			if (this.Vpsgrp == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Vpsgrp;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "UmsatzActiv"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__UmsatzActiv()
		{
			OleDbParameter param = new OleDbParameter("UmsatzActiv", OleDbType.Boolean, 1);
			param.Value = this.Umsatzactiv;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "UmsatzGrp"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__UmsatzGrp()
		{
			OleDbParameter param = new OleDbParameter("UmsatzGrp", OleDbType.VarChar, 21);
			if (this.Umsatzgrp == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Umsatzgrp;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "AktionActiv"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__AktionActiv()
		{
			OleDbParameter param = new OleDbParameter("AktionActiv", OleDbType.Boolean, 1);
			param.Value = this.Aktionactiv;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "AktionGrp"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__AktionGrp()
		{
			OleDbParameter param = new OleDbParameter("AktionGrp", OleDbType.VarChar, 21);
			if (this.Aktiongrp == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Aktiongrp;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "iRabattActiv"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__iRabattActiv()
		{
			OleDbParameter param = new OleDbParameter("iRabattActiv", OleDbType.Boolean, 1);
			param.Value = this.Irabattactiv;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "iRabattGrp"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__iRabattGrp()
		{
			OleDbParameter param = new OleDbParameter("iRabattGrp", OleDbType.VarChar, 21);
			if (this.Irabattgrp == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Irabattgrp;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "MgRabattActiv"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__MgRabattActiv()
		{
			OleDbParameter param = new OleDbParameter("MgRabattActiv", OleDbType.Boolean, 1);
			param.Value = this.Mgrabattactiv;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "MgRabattGrp"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__MgRabattGrp()
		{
			OleDbParameter param = new OleDbParameter("MgRabattGrp", OleDbType.VarChar, 21);
			if (this.Mgrabattgrp == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Mgrabattgrp;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "SperrCode"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__SperrCode()
		{
			OleDbParameter param = new OleDbParameter("SperrCode", OleDbType.Boolean, 1);
			param.Value = this.Sperrcode;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "KreditLimite"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__KreditLimite()
		{
			OleDbParameter param = new OleDbParameter("KreditLimite", OleDbType.Double, 53);
			param.Value = this.Kreditlimite;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "CoAdresse"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__CoAdresse()
		{
			OleDbParameter param = new OleDbParameter("CoAdresse", OleDbType.VarChar, 14);
			if (this.Coadresse == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Coadresse;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Bearbeitung"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Bearbeitung()
		{
			OleDbParameter param = new OleDbParameter("Bearbeitung", OleDbType.Date, 23);
			// Any date whose year is 1800 or earlier is stored as NULL. This includes an unset
			// DateTime, whose default is 0001-01-01. So a record built without setting Bearbeitung
			// writes NULL instead of a date the database column may reject. Example: new
			// DateTime(1800, 12, 31) is stored as NULL, and new DateTime(1801, 1, 1) is stored as
			// given.
			if (this.Bearbeitung.Year <= 1800)
				param.Value = DBNull.Value;
			else
				param.Value = this.Bearbeitung;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Mutation_von"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Mutation_von()
		{
			OleDbParameter param = new OleDbParameter("Mutation_von", OleDbType.VarChar, 6);
			if (this.Mutation_von == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Mutation_von;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Mutation"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Mutation()
		{
			OleDbParameter param = new OleDbParameter("Mutation", OleDbType.Date, 23);
			// Same cutoff as Bearbeitung. An unset Mutation (year 1) is written as NULL, and only
			// years after 1800 reach the column.
			if (this.Mutation.Year <= 1800)
				param.Value = DBNull.Value;
			else
				param.Value = this.Mutation;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "MWStPflicht"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__MWStPflicht()
		{
			OleDbParameter param = new OleDbParameter("MWStPflicht", OleDbType.Integer, 4);
			param.Value = this.Mwstpflicht;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "VorgangsNr"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__VorgangsNr()
		{
			OleDbParameter param = new OleDbParameter("VorgangsNr", OleDbType.Integer, 4);
			param.Value = this.Vorgangsnr;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "EBPPBillAccountID"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__EBPPBillAccountID()
		{
			OleDbParameter param = new OleDbParameter("EBPPBillAccountID", OleDbType.VarChar, 21);
			if (this.Ebppbillaccountid == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Ebppbillaccountid;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Rechnungsart"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Rechnungsart()
		{
			OleDbParameter param = new OleDbParameter("Rechnungsart", OleDbType.VarChar, 21);
			if (this.Rechnungsart == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Rechnungsart;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "Einmalkunde"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__Einmalkunde()
		{
			OleDbParameter param = new OleDbParameter("Einmalkunde", OleDbType.Boolean, 1);
			param.Value = this.Einmalkunde;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "MahnGebuehr"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__MahnGebuehr()
		{
			OleDbParameter param = new OleDbParameter("MahnGebuehr", OleDbType.Boolean, 1);
			param.Value = this.Mahngebuehr;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "BankId"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__BankId()
		{
			OleDbParameter param = new OleDbParameter("BankId", OleDbType.VarChar, 14);
			if (this.Bankid == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Bankid;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "BankKto"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__BankKto()
		{
			OleDbParameter param = new OleDbParameter("BankKto", OleDbType.VarChar, 26);
			if (this.Bankkto == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Bankkto;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "PkIndex"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__PkIndex()
		{
			OleDbParameter param = new OleDbParameter("PkIndex", OleDbType.VarChar, 18);
			if (this.Pkindex == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Pkindex;
			return param;
		}

		/// <summary>
		/// Get OleDb Parameter for field "BVId"
		/// </summary>
		/// <returns></returns>
		public OleDbParameter Parameter__BVId()
		{
			OleDbParameter param = new OleDbParameter("BVId", OleDbType.VarChar, 21);
			if (this.Bvid == null)
				param.Value = DBNull.Value;
			else
				param.Value = this.Bvid;
			return param;
		}

		/// <summary>
		/// Writes all columns except ID, which the database generates, then sets Id to the new key.
		/// The connection must already be open. Fields must be set before the call, because each
		/// parameter takes the field value at the moment it is built.
		/// </summary>
		public void Insert(OleDbConnection conn)
		{
			// A single command is used both for the insert and for the identity read, and it is
			// disposed when the block ends.
			using(OleDbCommand cmd = conn.CreateCommand())
			{
				// OLE DB binds "?" placeholders by position, not by name, so the parameters added
				// below must follow exactly the column order of this list. The list has 61 columns
				// and 61 placeholders, and a new column needs a matching entry in all three
				// places: column list, placeholder list and Add call.
				cmd.CommandText = string.Format("INSERT INTO PKDebi (PKNr, AdressID, Bezeichnung, Kontaktperson, DebiKto, Waehrung, KonditionsTyp, Konditionen, BankNr, Code, EGIdent, KontaktTelefon, Zahlungsart, MWStArt, IBAN, Budget, Funktion, Memo, MemoDoku, MemoShow, VPCode, aktiv, ABCKunde, Mahnlock, VerrechArt, Provision, ProvisionsSatz, Vertreter, SprachCode, Zahltage, PositionenRabatt, RechnungsRabatt, iPreisActiv, iPreisGrp, VPsActiv, VPsGrp, UmsatzActiv, UmsatzGrp, AktionActiv, AktionGrp, iRabattActiv, iRabattGrp, MgRabattActiv, MgRabattGrp, SperrCode, KreditLimite, CoAdresse, Bearbeitung, Mutation_von, Mutation, MWStPflicht, VorgangsNr, EBPPBillAccountID, Rechnungsart, Einmalkunde, MahnGebuehr, BankId, BankKto, PkIndex, BVId, IsMahnungPerEmail) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
				cmd.Parameters.Add(Parameter__PKNr());
				cmd.Parameters.Add(Parameter__AdressID());
				cmd.Parameters.Add(Parameter__Bezeichnung());
				cmd.Parameters.Add(Parameter__Kontaktperson());
				cmd.Parameters.Add(Parameter__DebiKto());
				cmd.Parameters.Add(Parameter__Waehrung());
				cmd.Parameters.Add(Parameter__KonditionsTyp());
				cmd.Parameters.Add(Parameter__Konditionen());
				cmd.Parameters.Add(Parameter__BankNr());
				cmd.Parameters.Add(Parameter__Code());
				cmd.Parameters.Add(Parameter__EGIdent());
				cmd.Parameters.Add(Parameter__KontaktTelefon());
				cmd.Parameters.Add(Parameter__Zahlungsart());
				cmd.Parameters.Add(Parameter__MWStArt());
				cmd.Parameters.Add(Parameter__IBAN());
				cmd.Parameters.Add(Parameter__Budget());
				cmd.Parameters.Add(Parameter__Funktion());
				cmd.Parameters.Add(Parameter__Memo());
				cmd.Parameters.Add(Parameter__MemoDoku());
				cmd.Parameters.Add(Parameter__MemoShow());
				cmd.Parameters.Add(Parameter__VPCode());
				cmd.Parameters.Add(Parameter__aktiv());
				cmd.Parameters.Add(Parameter__ABCKunde());
				cmd.Parameters.Add(Parameter__Mahnlock());
				cmd.Parameters.Add(Parameter__VerrechArt());
				cmd.Parameters.Add(Parameter__Provision());
				cmd.Parameters.Add(Parameter__ProvisionsSatz());
				cmd.Parameters.Add(Parameter__Vertreter());
				cmd.Parameters.Add(Parameter__SprachCode());
				cmd.Parameters.Add(Parameter__Zahltage());
				cmd.Parameters.Add(Parameter__PositionenRabatt());
				cmd.Parameters.Add(Parameter__RechnungsRabatt());
				cmd.Parameters.Add(Parameter__iPreisActiv());
				cmd.Parameters.Add(Parameter__iPreisGrp());
				cmd.Parameters.Add(Parameter__VPsActiv());
				cmd.Parameters.Add(Parameter__VPsGrp());
				cmd.Parameters.Add(Parameter__UmsatzActiv());
				cmd.Parameters.Add(Parameter__UmsatzGrp());
				cmd.Parameters.Add(Parameter__AktionActiv());
				cmd.Parameters.Add(Parameter__AktionGrp());
				cmd.Parameters.Add(Parameter__iRabattActiv());
				cmd.Parameters.Add(Parameter__iRabattGrp());
				cmd.Parameters.Add(Parameter__MgRabattActiv());
				cmd.Parameters.Add(Parameter__MgRabattGrp());
				cmd.Parameters.Add(Parameter__SperrCode());
				cmd.Parameters.Add(Parameter__KreditLimite());
				cmd.Parameters.Add(Parameter__CoAdresse());
				cmd.Parameters.Add(Parameter__Bearbeitung());
				cmd.Parameters.Add(Parameter__Mutation_von());
				cmd.Parameters.Add(Parameter__Mutation());
				cmd.Parameters.Add(Parameter__MWStPflicht());
				cmd.Parameters.Add(Parameter__VorgangsNr());
				cmd.Parameters.Add(Parameter__EBPPBillAccountID());
				cmd.Parameters.Add(Parameter__Rechnungsart());
				cmd.Parameters.Add(Parameter__Einmalkunde());
				cmd.Parameters.Add(Parameter__MahnGebuehr());
				cmd.Parameters.Add(Parameter__BankId());
				cmd.Parameters.Add(Parameter__BankKto());
				cmd.Parameters.Add(Parameter__PkIndex());
				cmd.Parameters.Add(Parameter__BVId());
				// IsMahnungPerEmail is the last column in the INSERT list, so its parameter must
				// stay last here, even though its Parameter__ method sits between Mahnlock and
				// VerrechArt.
				cmd.Parameters.Add(Parameter__IsMahnungPerEmail());
				// A result of zero or fewer rows affected is treated as a failed insert. In that
				// case the identity read below is skipped and Id keeps its earlier value.
				if (cmd.ExecuteNonQuery() <= 0)
					throw new Exception("Cannot insert PKDebi ");

				// The generated ID is read on the same command, so on the same connection, right
				// after the insert. Identity functions are generally scoped to a connection or
				// session. Running this on another connection, or putting another insert in
				// between, could return an unrelated ID.
				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("PKDebi");
				// ExecuteScalar returns null when the identity query yields no row, and
				// Convert.ToInt32 turns null into 0. A returned Id of 0 therefore means no
				// identity was read back, not a valid key.
				this.Id = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		/// <summary>
		/// Fills every field from the reader's current row by column name, so the query must return
		/// all 62 columns, including ID, under these names. The order of the columns in the query
		/// does not matter here, unlike in Insert.
		/// </summary>
		public override void ReadData(System.Data.Common.DbDataReader reader)
		{
			// ID is read back here but never written by Insert. It is only set from the database,
			// either through this reader or through the identity query.
			this.Id = ReadInt32(reader, "ID");
			this.Pknr = ReadInt32(reader, "PKNr");
			this.Adressid = this.ReadString(reader, "AdressID");
			this.Bezeichnung = this.ReadString(reader, "Bezeichnung");
			this.Kontaktperson = this.ReadString(reader, "Kontaktperson");
			this.Debikto = this.ReadString(reader, "DebiKto");
			this.Waehrung = this.ReadString(reader, "Waehrung");
			this.Konditionstyp = this.ReadString(reader, "KonditionsTyp");
			this.Konditionen = this.ReadString(reader, "Konditionen");
			this.Banknr = this.ReadString(reader, "BankNr");
			this.Code = this.ReadString(reader, "Code");
			this.Egident = this.ReadString(reader, "EGIdent");
			this.Kontakttelefon = this.ReadString(reader, "KontaktTelefon");
			this.Zahlungsart = this.ReadString(reader, "Zahlungsart");
			this.Mwstart = this.ReadString(reader, "MWStArt");
			this.Iban = this.ReadString(reader, "IBAN");
			this.Budget = ReadDecimal(reader, "Budget");
			this.Funktion = this.ReadString(reader, "Funktion");
			this.Memo = this.ReadString(reader, "Memo");
			this.Memodoku = this.ReadString(reader, "MemoDoku");
			this.Memoshow = ReadBoolean(reader, "MemoShow");
			this.Vpcode = ReadInt32(reader, "VPCode");
			this.Aktiv = ReadBoolean(reader, "aktiv");
			this.Abckunde = this.ReadString(reader, "ABCKunde");
			this.Mahnlock = ReadBoolean(reader, "Mahnlock");
			this.Verrechart = this.ReadString(reader, "VerrechArt");
			this.Provision = ReadBoolean(reader, "Provision");
			this.Provisionssatz = ReadDecimal(reader, "ProvisionsSatz");
			this.Vertreter = this.ReadString(reader, "Vertreter");
			this.Sprachcode = this.ReadString(reader, "SprachCode");
			this.Zahltage = ReadDecimal(reader, "Zahltage");
			this.Positionenrabatt = ReadDecimal(reader, "PositionenRabatt");
			this.Rechnungsrabatt = ReadDecimal(reader, "RechnungsRabatt");
			this.Ipreisactiv = ReadBoolean(reader, "iPreisActiv");
			this.Ipreisgrp = this.ReadString(reader, "iPreisGrp");
			this.Vpsactiv = ReadBoolean(reader, "VPsActiv");
			this.Vpsgrp = this.ReadString(reader, "VPsGrp");
			this.Umsatzactiv = ReadBoolean(reader, "UmsatzActiv");
			this.Umsatzgrp = this.ReadString(reader, "UmsatzGrp");
			this.Aktionactiv = ReadBoolean(reader, "AktionActiv");
			this.Aktiongrp = this.ReadString(reader, "AktionGrp");
			this.Irabattactiv = ReadBoolean(reader, "iRabattActiv");
			this.Irabattgrp = this.ReadString(reader, "iRabattGrp");
			this.Mgrabattactiv = ReadBoolean(reader, "MgRabattActiv");
			this.Mgrabattgrp = this.ReadString(reader, "MgRabattGrp");
			this.Sperrcode = ReadBoolean(reader, "SperrCode");
			this.Kreditlimite = ReadDecimal(reader, "KreditLimite");
			this.Coadresse = this.ReadString(reader, "CoAdresse");
			// ReadDateTime comes from the base class. If it maps NULL to a default date of year
			// 1800 or earlier, writing the record again turns that back into NULL through the
			// cutoff in the date parameters.
			this.Bearbeitung = ReadDateTime(reader, "Bearbeitung");
			this.Mutation_von = this.ReadString(reader, "Mutation_von");
			this.Mutation = ReadDateTime(reader, "Mutation");
			this.Mwstpflicht = ReadInt32(reader, "MWStPflicht");
			this.Vorgangsnr = ReadInt32(reader, "VorgangsNr");
			this.Ebppbillaccountid = this.ReadString(reader, "EBPPBillAccountID");
			this.Rechnungsart = this.ReadString(reader, "Rechnungsart");
			this.Einmalkunde = ReadBoolean(reader, "Einmalkunde");
			this.Mahngebuehr = ReadBoolean(reader, "MahnGebuehr");
			this.Bankid = this.ReadString(reader, "BankId");
			this.Bankkto = this.ReadString(reader, "BankKto");
			this.Pkindex = this.ReadString(reader, "PkIndex");
			this.Bvid = this.ReadString(reader, "BVId");
			// This is the last column read. Like the matching parameter, it comes after BVId even
			// though the field is declared there too.
			this.IsMahnungPerEmail = ReadBoolean(reader, "IsMahnungPerEmail");
		}
	}
}
