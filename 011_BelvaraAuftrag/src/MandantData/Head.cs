/*
 * Carries every column of one sales document header as a public field and moves it in both
 * directions. ReadData copies a reader row into the fields by column name; Insert joins Columns
 * and Markers into one INSERT for m_TableName, binds the values from InsertParameters, then reuses
 * the command for the identity query that fills Headnr. Because OleDb binds ? markers by position,
 * Columns, Markers and InsertParameters form one contract and must change together. The
 * Parameter__ methods are the single place where each field's OleDb type, size and NULL rule are
 * fixed.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
	/// <summary>
	/// Header of a sales document in the HEAD table, one field per IHead member. Insert writes a new
	/// row and reads the HeadNr the database gave it. Null strings and dates in year 1800 or earlier
	/// are written as NULL. Vhead and Hhead are the same row in VHEAD and HHEAD.
	/// </summary>
	public class Head : DataRecord
	{
		/// <summary>
		/// Key of the row. Insert never sends it, since it is absent from Columns and
		/// InsertParameters, and overwrites it with the value read back, so anything set here
		/// before Insert is lost.
		/// </summary>
		public int Headnr;
		public string Doknr;
		public string Doktyp;
		/// <summary>
		/// A DateTime cannot be null, so an unset field holds default(DateTime), year 1, which
		/// Parameter__DokDat turns into NULL.
		/// </summary>
		public DateTime Dokdat;
		/// <summary>
		/// Plain int with no NULL case: an unset address number is written as 0.
		/// </summary>
		public int Adrdnr;
		public string Kdnr;
		public string Firma;
		public string Zustaendig;
		/// <summary>
		/// The L-prefixed fields from here to Lzustaendig have their own columns and follow the
		/// same int and string rules as Adrdnr and Firma.
		/// </summary>
		public int Ladrdnr;
		public string Lfirma;
		public string Lbranche;
		public string Lstrasse;
		public string Lplz;
		public string Lort;
		public string Lland;
		public string Lzustaendig;
		public DateTime Liefdat;
		public string Liefzeitpunkt;
		public string Lieferbemerkung;
		/// <summary>
		/// Amounts, rates and totals are decimal in memory but are bound as Double-typed parameters
		/// and read back through ReadDecimal.
		/// </summary>
		public decimal Totalpos;
		public decimal Totalposlw;
		/// <summary>
		/// Steuer1..5 and Steuerlw1..5 are interleaved in pairs (Steuer1, Steuerlw1, Steuer2, ...)
		/// in both Columns and InsertParameters; a new pair goes at the same position in both.
		/// </summary>
		public decimal Steuer1;
		public decimal Steuerlw1;
		public decimal Steuer2;
		public decimal Steuerlw2;
		public decimal Steuer3;
		public decimal Steuerlw3;
		public decimal Steuer4;
		public decimal Steuerlw4;
		public decimal Steuer5;
		public decimal Steuerlw5;
		/// <summary>
		/// Unlike the tax amounts, Steuersatz1..5 form one block after Steuerlw5, and the
		/// Totalsatz/Totalsatzlw pairs then resume the paired layout.
		/// </summary>
		public decimal Steuersatz1;
		public decimal Steuersatz2;
		public decimal Steuersatz3;
		public decimal Steuersatz4;
		public decimal Steuersatz5;
		public decimal Totalsatz1;
		public decimal Totalsatzlw1;
		public decimal Totalsatz2;
		public decimal Totalsatzlw2;
		public decimal Totalsatz3;
		public decimal Totalsatzlw3;
		public decimal Totalsatz4;
		public decimal Totalsatzlw4;
		public decimal Totalsatz5;
		public decimal Totalsatzlw5;
		public decimal Totalsteuer;
		public decimal Totalsteuerlw;
		public string Banknr;
		public string Esr;
		public string Referenz;
		public string Abzugart;
		/// <summary>
		/// The Abzug and Zuschlag groups mirror each other column for column (art, prozent, amount,
		/// LW amount, Konto, Kostenstelle); their Konto and Kostenstelle parameters are capped at
		/// 14 characters.
		/// </summary>
		public decimal Abzugprozent;
		public decimal Abzug;
		public decimal Abzuglw;
		public string Abzugkonto;
		public string Abzugkostenstelle;
		public string Zuschlagart;
		public decimal Zuschlagprozent;
		public decimal Zuschlag;
		public decimal Zuschlaglw;
		public string Zuschlagkonto;
		public string Zuschlagkostenstelle;
		public decimal Totaldok;
		public decimal Totaldoklw;
		/// <summary>
		/// Written to and read from the column spelled uZeichen.
		/// </summary>
		public string Uzeichen;
		public string Izeichen;
		public string Ibestellung;
		public string Versandart;
		public string Vertreter;
		public string Zahlung;
		public string Zahlungid;
		public string Bemerkung;
		public string Verrechnet;
		public string Verbucht;
		public string Archiviert;
		public string Bezahlt;
		public decimal Saldo;
		public int Buchtyp;
		public string Mwstart;
		public decimal Marge;
		public decimal Margep;
		/// <summary>
		/// Maps to the lowercase column checked in both Parameter__checked and ReadData; as a bool
		/// it is written as false rather than NULL when unset.
		/// </summary>
		public bool Checked;
		public int Druckcount;
		public string Waehrung;
		public decimal Kurs;
		/// <summary>
		/// Pooldetail, like Posinumprint, is a bool sent with OleDbType.Boolean and read with
		/// ReadBoolean.
		/// </summary>
		public bool Pooldetail;
		public string Kopftext;
		public string Fusstext1;
		public string Fusstext2;
		public decimal Portobetrag;
		public decimal Portogrundgewicht;
		public decimal Portogewicht;
		public decimal Portokonto;
		public decimal Wiranteil;
		public decimal Wirbetrag;
		public decimal Esrbetrag;
		public DateTime Faellig;
		public int Gfnr;
		public string Vdoknr;
		public string Ndoknr;
		public int Vorgangsnr;
		public int Vorgang;
		public bool Posinumprint;
		public int Teillieferheadnr;
		public string Rechnungsart;
		public string Bankid;
		public string Bankkto;
		public string Zahlungsart;
		public string Iban;
		public string Bvid;
		public int Mahnstufe;
		public string Kontaktid;

		/// <summary>
		/// Sets m_TableName to HEAD, which Insert uses both in the INSERT text and when asking for
		/// the identity query.
		/// </summary>
		public Head(IDatabase pDatabase) : base(pDatabase)
		{
			m_TableName = "HEAD";
		}

		#region Parameter-Methods
		/// <summary>
		/// Insert does not use this one, since InsertParameters starts at DokNr; it is public for
		/// callers. Each call returns a new parameter object, which matters because an
		/// OleDbParameter already in one command's collection cannot be added to another.
		/// </summary>
		public OleDbParameter Parameter__HeadNr() => new OleDbParameter("HeadNr", OleDbType.Integer, 4) { Value = Headnr };
		/// <summary>
		/// The (object) cast gives ?? a common type for string and DBNull. An empty string is not
		/// null and is written as an empty string. Size 15 caps what is sent: a 20-character Doknr
		/// reaches the database as its first 15 characters.
		/// </summary>
		public OleDbParameter Parameter__DokNr() => new OleDbParameter("DokNr", OleDbType.VarChar, 15) { Value = (object)Doknr ?? DBNull.Value };
		public OleDbParameter Parameter__DokTyp() => new OleDbParameter("DokTyp", OleDbType.VarChar, 51) { Value = (object)Doktyp ?? DBNull.Value };
		/// <summary>
		/// Example: an unset Dokdat is 0001-01-01, year 1 &lt;= 1800, so DBNull is sent; 1800-12-31
		/// is also sent as NULL, while 1801-01-01 is sent as a date. The (object) cast gives both
		/// branches of ?: one type.
		/// </summary>
		public OleDbParameter Parameter__DokDat() => new OleDbParameter("DokDat", OleDbType.Date, 6) { Value = Dokdat.Year <= 1800 ? DBNull.Value : (object)Dokdat };
		/// <summary>
		/// Integer parameters take the int as is, so zero is stored as 0.
		/// </summary>
		public OleDbParameter Parameter__AdrdNr() => new OleDbParameter("AdrdNr", OleDbType.Integer, 4) { Value = Adrdnr };
		public OleDbParameter Parameter__Kdnr() => new OleDbParameter("Kdnr", OleDbType.VarChar, 50) { Value = (object)Kdnr ?? DBNull.Value };
		public OleDbParameter Parameter__Firma() => new OleDbParameter("Firma", OleDbType.VarChar, 40) { Value = (object)Firma ?? DBNull.Value };
		public OleDbParameter Parameter__Zustaendig() => new OleDbParameter("Zustaendig", OleDbType.VarChar, 31) { Value = (object)Zustaendig ?? DBNull.Value };
		public OleDbParameter Parameter__LAdrdNr() => new OleDbParameter("LAdrdNr", OleDbType.Integer, 4) { Value = Ladrdnr };
		public OleDbParameter Parameter__LFirma() => new OleDbParameter("LFirma", OleDbType.VarChar, 40) { Value = (object)Lfirma ?? DBNull.Value };
		public OleDbParameter Parameter__Lbranche() => new OleDbParameter("Lbranche", OleDbType.VarChar, 50) { Value = (object)Lbranche ?? DBNull.Value };
		public OleDbParameter Parameter__LStrasse() => new OleDbParameter("LStrasse", OleDbType.VarChar, 41) { Value = (object)Lstrasse ?? DBNull.Value };
		public OleDbParameter Parameter__LPLZ() => new OleDbParameter("LPLZ", OleDbType.VarChar, 11) { Value = (object)Lplz ?? DBNull.Value };
		public OleDbParameter Parameter__LOrt() => new OleDbParameter("LOrt", OleDbType.VarChar, 41) { Value = (object)Lort ?? DBNull.Value };
		public OleDbParameter Parameter__LLand() => new OleDbParameter("LLand", OleDbType.VarChar, 4) { Value = (object)Lland ?? DBNull.Value };
		public OleDbParameter Parameter__LZustaendig() => new OleDbParameter("LZustaendig", OleDbType.VarChar, 31) { Value = (object)Lzustaendig ?? DBNull.Value };
		/// <summary>
		/// Same year cutoff as DokDat; DokDat, Liefdat and Faellig are the only parameters whose
		/// NULL case is not a null reference.
		/// </summary>
		public OleDbParameter Parameter__Liefdat() => new OleDbParameter("Liefdat", OleDbType.Date, 6) { Value = Liefdat.Year <= 1800 ? DBNull.Value : (object)Liefdat };
		public OleDbParameter Parameter__Liefzeitpunkt() => new OleDbParameter("Liefzeitpunkt", OleDbType.VarChar, 50) { Value = (object)Liefzeitpunkt ?? DBNull.Value };
		/// <summary>
		/// LongVarChar with size 65500 is used for each free-text field here: Lieferbemerkung,
		/// Bemerkung, Kopftext, Fusstext1 and Fusstext2.
		/// </summary>
		public OleDbParameter Parameter__Lieferbemerkung() => new OleDbParameter("Lieferbemerkung", OleDbType.LongVarChar, 65500) { Value = (object)Lieferbemerkung ?? DBNull.Value };
		/// <summary>
		/// The decimal is boxed as is into a parameter typed Double; zero amounts are written as 0,
		/// never NULL.
		/// </summary>
		public OleDbParameter Parameter__Totalpos() => new OleDbParameter("Totalpos", OleDbType.Double, 8) { Value = Totalpos };
		public OleDbParameter Parameter__Totalposlw() => new OleDbParameter("Totalposlw", OleDbType.Double, 8) { Value = Totalposlw };
		public OleDbParameter Parameter__Steuer1() => new OleDbParameter("Steuer1", OleDbType.Double, 8) { Value = Steuer1 };
		public OleDbParameter Parameter__Steuerlw1() => new OleDbParameter("Steuerlw1", OleDbType.Double, 8) { Value = Steuerlw1 };
		public OleDbParameter Parameter__Steuer2() => new OleDbParameter("Steuer2", OleDbType.Double, 8) { Value = Steuer2 };
		public OleDbParameter Parameter__Steuerlw2() => new OleDbParameter("Steuerlw2", OleDbType.Double, 8) { Value = Steuerlw2 };
		public OleDbParameter Parameter__Steuer3() => new OleDbParameter("Steuer3", OleDbType.Double, 8) { Value = Steuer3 };
		public OleDbParameter Parameter__Steuerlw3() => new OleDbParameter("Steuerlw3", OleDbType.Double, 8) { Value = Steuerlw3 };
		public OleDbParameter Parameter__Steuer4() => new OleDbParameter("Steuer4", OleDbType.Double, 8) { Value = Steuer4 };
		public OleDbParameter Parameter__Steuerlw4() => new OleDbParameter("Steuerlw4", OleDbType.Double, 8) { Value = Steuerlw4 };
		public OleDbParameter Parameter__Steuer5() => new OleDbParameter("Steuer5", OleDbType.Double, 8) { Value = Steuer5 };
		public OleDbParameter Parameter__Steuerlw5() => new OleDbParameter("Steuerlw5", OleDbType.Double, 8) { Value = Steuerlw5 };
		public OleDbParameter Parameter__Steuersatz1() => new OleDbParameter("Steuersatz1", OleDbType.Double, 8) { Value = Steuersatz1 };
		public OleDbParameter Parameter__Steuersatz2() => new OleDbParameter("Steuersatz2", OleDbType.Double, 8) { Value = Steuersatz2 };
		public OleDbParameter Parameter__Steuersatz3() => new OleDbParameter("Steuersatz3", OleDbType.Double, 8) { Value = Steuersatz3 };
		public OleDbParameter Parameter__Steuersatz4() => new OleDbParameter("Steuersatz4", OleDbType.Double, 8) { Value = Steuersatz4 };
		public OleDbParameter Parameter__Steuersatz5() => new OleDbParameter("Steuersatz5", OleDbType.Double, 8) { Value = Steuersatz5 };
		public OleDbParameter Parameter__Totalsatz1() => new OleDbParameter("Totalsatz1", OleDbType.Double, 8) { Value = Totalsatz1 };
		public OleDbParameter Parameter__Totalsatzlw1() => new OleDbParameter("Totalsatzlw1", OleDbType.Double, 8) { Value = Totalsatzlw1 };
		public OleDbParameter Parameter__Totalsatz2() => new OleDbParameter("Totalsatz2", OleDbType.Double, 8) { Value = Totalsatz2 };
		public OleDbParameter Parameter__Totalsatzlw2() => new OleDbParameter("Totalsatzlw2", OleDbType.Double, 8) { Value = Totalsatzlw2 };
		public OleDbParameter Parameter__Totalsatz3() => new OleDbParameter("Totalsatz3", OleDbType.Double, 8) { Value = Totalsatz3 };
		public OleDbParameter Parameter__Totalsatzlw3() => new OleDbParameter("Totalsatzlw3", OleDbType.Double, 8) { Value = Totalsatzlw3 };
		public OleDbParameter Parameter__Totalsatz4() => new OleDbParameter("Totalsatz4", OleDbType.Double, 8) { Value = Totalsatz4 };
		public OleDbParameter Parameter__Totalsatzlw4() => new OleDbParameter("Totalsatzlw4", OleDbType.Double, 8) { Value = Totalsatzlw4 };
		public OleDbParameter Parameter__Totalsatz5() => new OleDbParameter("Totalsatz5", OleDbType.Double, 8) { Value = Totalsatz5 };
		public OleDbParameter Parameter__Totalsatzlw5() => new OleDbParameter("Totalsatzlw5", OleDbType.Double, 8) { Value = Totalsatzlw5 };
		public OleDbParameter Parameter__Totalsteuer() => new OleDbParameter("Totalsteuer", OleDbType.Double, 8) { Value = Totalsteuer };
		public OleDbParameter Parameter__Totalsteuerlw() => new OleDbParameter("Totalsteuerlw", OleDbType.Double, 8) { Value = Totalsteuerlw };
		/// <summary>
		/// Short caps apply to several codes: BankNr and Waehrung take 6 characters, LLand 4 and
		/// Vertreter 5; longer values are sent cut to that length.
		/// </summary>
		public OleDbParameter Parameter__BankNr() => new OleDbParameter("BankNr", OleDbType.VarChar, 6) { Value = (object)Banknr ?? DBNull.Value };
		public OleDbParameter Parameter__Esr() => new OleDbParameter("Esr", OleDbType.VarChar, 50) { Value = (object)Esr ?? DBNull.Value };
		public OleDbParameter Parameter__Referenz() => new OleDbParameter("Referenz", OleDbType.VarChar, 27) { Value = (object)Referenz ?? DBNull.Value };
		public OleDbParameter Parameter__Abzugart() => new OleDbParameter("Abzugart", OleDbType.VarChar, 50) { Value = (object)Abzugart ?? DBNull.Value };
		public OleDbParameter Parameter__Abzugprozent() => new OleDbParameter("Abzugprozent", OleDbType.Double, 8) { Value = Abzugprozent };
		public OleDbParameter Parameter__Abzug() => new OleDbParameter("Abzug", OleDbType.Double, 8) { Value = Abzug };
		public OleDbParameter Parameter__AbzugLW() => new OleDbParameter("AbzugLW", OleDbType.Double, 8) { Value = Abzuglw };
		public OleDbParameter Parameter__AbzugKonto() => new OleDbParameter("AbzugKonto", OleDbType.VarChar, 14) { Value = (object)Abzugkonto ?? DBNull.Value };
		public OleDbParameter Parameter__AbzugKostenstelle() => new OleDbParameter("AbzugKostenstelle", OleDbType.VarChar, 14) { Value = (object)Abzugkostenstelle ?? DBNull.Value };
		public OleDbParameter Parameter__Zuschlagart() => new OleDbParameter("Zuschlagart", OleDbType.VarChar, 50) { Value = (object)Zuschlagart ?? DBNull.Value };
		public OleDbParameter Parameter__Zuschlagprozent() => new OleDbParameter("Zuschlagprozent", OleDbType.Double, 8) { Value = Zuschlagprozent };
		public OleDbParameter Parameter__Zuschlag() => new OleDbParameter("Zuschlag", OleDbType.Double, 8) { Value = Zuschlag };
		public OleDbParameter Parameter__ZuschlagLW() => new OleDbParameter("ZuschlagLW", OleDbType.Double, 8) { Value = Zuschlaglw };
		public OleDbParameter Parameter__ZuschlagKonto() => new OleDbParameter("ZuschlagKonto", OleDbType.VarChar, 14) { Value = (object)Zuschlagkonto ?? DBNull.Value };
		public OleDbParameter Parameter__ZuschlagKostenstelle() => new OleDbParameter("ZuschlagKostenstelle", OleDbType.VarChar, 14) { Value = (object)Zuschlagkostenstelle ?? DBNull.Value };
		public OleDbParameter Parameter__Totaldok() => new OleDbParameter("Totaldok", OleDbType.Double, 8) { Value = Totaldok };
		public OleDbParameter Parameter__Totaldoklw() => new OleDbParameter("Totaldoklw", OleDbType.Double, 8) { Value = Totaldoklw };
		public OleDbParameter Parameter__uZeichen() => new OleDbParameter("uZeichen", OleDbType.VarChar, 25) { Value = (object)Uzeichen ?? DBNull.Value };
		public OleDbParameter Parameter__Izeichen() => new OleDbParameter("Izeichen", OleDbType.VarChar, 50) { Value = (object)Izeichen ?? DBNull.Value };
		public OleDbParameter Parameter__Ibestellung() => new OleDbParameter("Ibestellung", OleDbType.VarChar, 50) { Value = (object)Ibestellung ?? DBNull.Value };
		public OleDbParameter Parameter__Versandart() => new OleDbParameter("Versandart", OleDbType.VarChar, 50) { Value = (object)Versandart ?? DBNull.Value };
		public OleDbParameter Parameter__Vertreter() => new OleDbParameter("Vertreter", OleDbType.VarChar, 5) { Value = (object)Vertreter ?? DBNull.Value };
		public OleDbParameter Parameter__Zahlung() => new OleDbParameter("Zahlung", OleDbType.VarChar, 50) { Value = (object)Zahlung ?? DBNull.Value };
		public OleDbParameter Parameter__Zahlungid() => new OleDbParameter("Zahlungid", OleDbType.VarChar, 50) { Value = (object)Zahlungid ?? DBNull.Value };
		public OleDbParameter Parameter__Bemerkung() => new OleDbParameter("Bemerkung", OleDbType.LongVarChar, 65500) { Value = (object)Bemerkung ?? DBNull.Value };
		public OleDbParameter Parameter__Verrechnet() => new OleDbParameter("Verrechnet", OleDbType.VarChar, 50) { Value = (object)Verrechnet ?? DBNull.Value };
		public OleDbParameter Parameter__Verbucht() => new OleDbParameter("Verbucht", OleDbType.VarChar, 50) { Value = (object)Verbucht ?? DBNull.Value };
		public OleDbParameter Parameter__Archiviert() => new OleDbParameter("Archiviert", OleDbType.VarChar, 50) { Value = (object)Archiviert ?? DBNull.Value };
		public OleDbParameter Parameter__Bezahlt() => new OleDbParameter("Bezahlt", OleDbType.VarChar, 50) { Value = (object)Bezahlt ?? DBNull.Value };
		public OleDbParameter Parameter__Saldo() => new OleDbParameter("Saldo", OleDbType.Double, 8) { Value = Saldo };
		public OleDbParameter Parameter__BuchTyp() => new OleDbParameter("BuchTyp", OleDbType.Integer, 4) { Value = Buchtyp };
		public OleDbParameter Parameter__MWStArt() => new OleDbParameter("MWStArt", OleDbType.VarChar, 7) { Value = (object)Mwstart ?? DBNull.Value };
		public OleDbParameter Parameter__Marge() => new OleDbParameter("Marge", OleDbType.Double, 8) { Value = Marge };
		public OleDbParameter Parameter__Margep() => new OleDbParameter("Margep", OleDbType.Double, 8) { Value = Margep };
		/// <summary>
		/// Lowercase name to match the column; the name only labels the parameter, since binding is
		/// by position.
		/// </summary>
		public OleDbParameter Parameter__checked() => new OleDbParameter("checked", OleDbType.Boolean, 1) { Value = Checked };
		public OleDbParameter Parameter__Druckcount() => new OleDbParameter("Druckcount", OleDbType.Integer, 4) { Value = Druckcount };
		public OleDbParameter Parameter__Waehrung() => new OleDbParameter("Waehrung", OleDbType.VarChar, 6) { Value = (object)Waehrung ?? DBNull.Value };
		public OleDbParameter Parameter__Kurs() => new OleDbParameter("Kurs", OleDbType.Double, 8) { Value = Kurs };
		public OleDbParameter Parameter__Pooldetail() => new OleDbParameter("Pooldetail", OleDbType.Boolean, 1) { Value = Pooldetail };
		public OleDbParameter Parameter__Kopftext() => new OleDbParameter("Kopftext", OleDbType.LongVarChar, 65500) { Value = (object)Kopftext ?? DBNull.Value };
		public OleDbParameter Parameter__Fusstext1() => new OleDbParameter("Fusstext1", OleDbType.LongVarChar, 65500) { Value = (object)Fusstext1 ?? DBNull.Value };
		public OleDbParameter Parameter__Fusstext2() => new OleDbParameter("Fusstext2", OleDbType.LongVarChar, 65500) { Value = (object)Fusstext2 ?? DBNull.Value };
		public OleDbParameter Parameter__Portobetrag() => new OleDbParameter("Portobetrag", OleDbType.Double, 8) { Value = Portobetrag };
		public OleDbParameter Parameter__Portogrundgewicht() => new OleDbParameter("Portogrundgewicht", OleDbType.Double, 8) { Value = Portogrundgewicht };
		public OleDbParameter Parameter__Portogewicht() => new OleDbParameter("Portogewicht", OleDbType.Double, 8) { Value = Portogewicht };
		public OleDbParameter Parameter__Portokonto() => new OleDbParameter("Portokonto", OleDbType.Double, 8) { Value = Portokonto };
		public OleDbParameter Parameter__Wiranteil() => new OleDbParameter("Wiranteil", OleDbType.Double, 8) { Value = Wiranteil };
		public OleDbParameter Parameter__Wirbetrag() => new OleDbParameter("Wirbetrag", OleDbType.Double, 8) { Value = Wirbetrag };
		public OleDbParameter Parameter__Esrbetrag() => new OleDbParameter("Esrbetrag", OleDbType.Double, 8) { Value = Esrbetrag };
		/// <summary>
		/// Due date, following the same 1800 cutoff as DokDat and Liefdat.
		/// </summary>
		public OleDbParameter Parameter__Faellig() => new OleDbParameter("Faellig", OleDbType.Date, 6) { Value = Faellig.Year <= 1800 ? DBNull.Value : (object)Faellig };
		public OleDbParameter Parameter__GFNr() => new OleDbParameter("GFNr", OleDbType.Integer, 4) { Value = Gfnr };
		public OleDbParameter Parameter__Vdoknr() => new OleDbParameter("Vdoknr", OleDbType.VarChar, 50) { Value = (object)Vdoknr ?? DBNull.Value };
		public OleDbParameter Parameter__Ndoknr() => new OleDbParameter("Ndoknr", OleDbType.VarChar, 50) { Value = (object)Ndoknr ?? DBNull.Value };
		public OleDbParameter Parameter__VorgangsNr() => new OleDbParameter("VorgangsNr", OleDbType.Integer, 4) { Value = Vorgangsnr };
		public OleDbParameter Parameter__Vorgang() => new OleDbParameter("Vorgang", OleDbType.Integer, 4) { Value = Vorgang };
		public OleDbParameter Parameter__Posinumprint() => new OleDbParameter("Posinumprint", OleDbType.Boolean, 1) { Value = Posinumprint };
		public OleDbParameter Parameter__Teillieferheadnr() => new OleDbParameter("Teillieferheadnr", OleDbType.Integer, 4) { Value = Teillieferheadnr };
		public OleDbParameter Parameter__Rechnungsart() => new OleDbParameter("Rechnungsart", OleDbType.VarChar, 21) { Value = (object)Rechnungsart ?? DBNull.Value };
		public OleDbParameter Parameter__BankId() => new OleDbParameter("BankId", OleDbType.VarChar, 14) { Value = (object)Bankid ?? DBNull.Value };
		public OleDbParameter Parameter__BankKto() => new OleDbParameter("BankKto", OleDbType.VarChar, 26) { Value = (object)Bankkto ?? DBNull.Value };
		public OleDbParameter Parameter__Zahlungsart() => new OleDbParameter("Zahlungsart", OleDbType.VarChar, 51) { Value = (object)Zahlungsart ?? DBNull.Value };
		/// <summary>
		/// IBAN is capped at 35 characters; BankId at 14 and BankKto at 26.
		/// </summary>
		public OleDbParameter Parameter__IBAN() => new OleDbParameter("IBAN", OleDbType.VarChar, 35) { Value = (object)Iban ?? DBNull.Value };
		public OleDbParameter Parameter__BVId() => new OleDbParameter("BVId", OleDbType.VarChar, 21) { Value = (object)Bvid ?? DBNull.Value };
		public OleDbParameter Parameter__Mahnstufe() => new OleDbParameter("Mahnstufe", OleDbType.Integer, 4) { Value = Mahnstufe };
		/// <summary>
		/// Last entry both here and in InsertParameters; a new column appended after it needs its
		/// name added at the end of Columns, one more marker and a new array entry.
		/// </summary>
		public OleDbParameter Parameter__KontaktID() => new OleDbParameter("KontaktID", OleDbType.VarChar, 17) { Value = (object)Kontaktid ?? DBNull.Value };
		#endregion

		/// <summary>
		/// The columns after HeadNr, in the order of InsertParameters.
		/// </summary>
		protected const string Columns = "DokNr, DokTyp, DokDat, AdrdNr, Kdnr, Firma, Zustaendig, LAdrdNr, LFirma, Lbranche, LStrasse, LPLZ, LOrt, LLand, LZustaendig, Liefdat, Liefzeitpunkt, Lieferbemerkung, Totalpos, Totalposlw, Steuer1, Steuerlw1, Steuer2, Steuerlw2, Steuer3, Steuerlw3, Steuer4, Steuerlw4, Steuer5, Steuerlw5, Steuersatz1, Steuersatz2, Steuersatz3, Steuersatz4, Steuersatz5, Totalsatz1, Totalsatzlw1, Totalsatz2, Totalsatzlw2, Totalsatz3, Totalsatzlw3, Totalsatz4, Totalsatzlw4, Totalsatz5, Totalsatzlw5, Totalsteuer, Totalsteuerlw, BankNr, Esr, Referenz, Abzugart, Abzugprozent, Abzug, AbzugLW, AbzugKonto, AbzugKostenstelle, Zuschlagart, Zuschlagprozent, Zuschlag, ZuschlagLW, ZuschlagKonto, ZuschlagKostenstelle, Totaldok, Totaldoklw, uZeichen, Izeichen, Ibestellung, Versandart, Vertreter, Zahlung, Zahlungid, Bemerkung, Verrechnet, Verbucht, Archiviert, Bezahlt, Saldo, BuchTyp, MWStArt, Marge, Margep, checked, Druckcount, Waehrung, Kurs, Pooldetail, Kopftext, Fusstext1, Fusstext2, Portobetrag, Portogrundgewicht, Portogewicht, Portokonto, Wiranteil, Wirbetrag, Esrbetrag, Faellig, GFNr, Vdoknr, Ndoknr, VorgangsNr, Vorgang, Posinumprint, Teillieferheadnr, Rechnungsart, BankId, BankKto, Zahlungsart, IBAN, BVId, Mahnstufe, KontaktID";
		/// <summary>
		/// One ? per entry of Columns. The provider binds these by position to cmd.Parameters, so
		/// the count must equal both the Columns count and the length of InsertParameters. A shift
		/// in order puts values into the wrong columns wherever the types still convert.
		/// </summary>
		protected const string Markers = "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?";

		/// <summary>
		/// Builds a fresh array of fresh parameter objects on each call, in exactly the Columns
		/// order: 112 entries, every field but Headnr. It is protected, so a subclass can reuse it
		/// with Columns and Markers.
		/// </summary>
		protected OleDbParameter[] InsertParameters() => new[]
		{
			Parameter__DokNr(), Parameter__DokTyp(), Parameter__DokDat(), Parameter__AdrdNr(),
			Parameter__Kdnr(), Parameter__Firma(), Parameter__Zustaendig(), Parameter__LAdrdNr(),
			Parameter__LFirma(), Parameter__Lbranche(), Parameter__LStrasse(), Parameter__LPLZ(),
			Parameter__LOrt(), Parameter__LLand(), Parameter__LZustaendig(), Parameter__Liefdat(),
			Parameter__Liefzeitpunkt(), Parameter__Lieferbemerkung(), Parameter__Totalpos(), Parameter__Totalposlw(),
			Parameter__Steuer1(), Parameter__Steuerlw1(), Parameter__Steuer2(), Parameter__Steuerlw2(),
			Parameter__Steuer3(), Parameter__Steuerlw3(), Parameter__Steuer4(), Parameter__Steuerlw4(),
			Parameter__Steuer5(), Parameter__Steuerlw5(), Parameter__Steuersatz1(), Parameter__Steuersatz2(),
			Parameter__Steuersatz3(), Parameter__Steuersatz4(), Parameter__Steuersatz5(), Parameter__Totalsatz1(),
			Parameter__Totalsatzlw1(), Parameter__Totalsatz2(), Parameter__Totalsatzlw2(), Parameter__Totalsatz3(),
			Parameter__Totalsatzlw3(), Parameter__Totalsatz4(), Parameter__Totalsatzlw4(), Parameter__Totalsatz5(),
			Parameter__Totalsatzlw5(), Parameter__Totalsteuer(), Parameter__Totalsteuerlw(), Parameter__BankNr(),
			Parameter__Esr(), Parameter__Referenz(), Parameter__Abzugart(), Parameter__Abzugprozent(),
			Parameter__Abzug(), Parameter__AbzugLW(), Parameter__AbzugKonto(), Parameter__AbzugKostenstelle(),
			Parameter__Zuschlagart(), Parameter__Zuschlagprozent(), Parameter__Zuschlag(), Parameter__ZuschlagLW(),
			Parameter__ZuschlagKonto(), Parameter__ZuschlagKostenstelle(), Parameter__Totaldok(), Parameter__Totaldoklw(),
			Parameter__uZeichen(), Parameter__Izeichen(), Parameter__Ibestellung(), Parameter__Versandart(),
			Parameter__Vertreter(), Parameter__Zahlung(), Parameter__Zahlungid(), Parameter__Bemerkung(),
			Parameter__Verrechnet(), Parameter__Verbucht(), Parameter__Archiviert(), Parameter__Bezahlt(),
			Parameter__Saldo(), Parameter__BuchTyp(), Parameter__MWStArt(), Parameter__Marge(),
			Parameter__Margep(), Parameter__checked(), Parameter__Druckcount(), Parameter__Waehrung(),
			Parameter__Kurs(), Parameter__Pooldetail(), Parameter__Kopftext(), Parameter__Fusstext1(),
			Parameter__Fusstext2(), Parameter__Portobetrag(), Parameter__Portogrundgewicht(), Parameter__Portogewicht(),
			Parameter__Portokonto(), Parameter__Wiranteil(), Parameter__Wirbetrag(), Parameter__Esrbetrag(),
			Parameter__Faellig(), Parameter__GFNr(), Parameter__Vdoknr(), Parameter__Ndoknr(),
			Parameter__VorgangsNr(), Parameter__Vorgang(), Parameter__Posinumprint(), Parameter__Teillieferheadnr(),
			Parameter__Rechnungsart(), Parameter__BankId(), Parameter__BankKto(), Parameter__Zahlungsart(),
			Parameter__IBAN(), Parameter__BVId(), Parameter__Mahnstufe(), Parameter__KontaktID(),
		};

		/// <summary>
		/// Inserts the current data into m_TableName; HeadNr is given by the database and read back.
		/// </summary>
		public virtual void Insert(OleDbConnection conn)
		{
			// The command is disposed at the end of the block. Nothing here opens the connection,
			// so it must already be open, and it is left open for the caller.
			using (OleDbCommand cmd = conn.CreateCommand())
			{
				// Only the table name is concatenated into the text; every value travels through a
				// marker. A subclass that sets another m_TableName inserts the same column list
				// into its own table.
				cmd.CommandText = "INSERT INTO " + m_TableName + " (" + Columns + ") VALUES (" + Markers + ")";
				// Added in array order, which is the marker order the provider binds.
				foreach (OleDbParameter param in InsertParameters())
					cmd.Parameters.Add(param);
				// Zero or a negative count counts as a failed insert and throws before Headnr is
				// touched, so Headnr keeps its earlier value.
				if (cmd.ExecuteNonQuery() <= 0)
					throw new Exception("Cannot insert " + m_TableName + " ");
				// Runs on the same command and connection straight after the insert, before any
				// other statement, asking m_pDatabase for the identity query of the same table
				// name.
				cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity(m_TableName);
				// ExecuteScalar returns the first column of the first row, or null for no rows,
				// which Convert.ToInt32 turns into 0; a DBNull result throws.
				Headnr = Convert.ToInt32(cmd.ExecuteScalar());
			}
		}

		/// <summary>
		/// Fills every field from the reader's current row, so the caller must have advanced the
		/// reader with Read() first. Columns are addressed by name, so the SELECT's column order
		/// does not matter.
		/// </summary>
		public override void ReadData(DbDataReader reader)
		{
			// Apart from Insert, this is the only place in this class that sets Headnr.
			Headnr = ReadInt32(reader, "HeadNr");
			Doknr = ReadString(reader, "DokNr");
			Doktyp = ReadString(reader, "DokTyp");
			Dokdat = ReadDateTime(reader, "DokDat");
			Adrdnr = ReadInt32(reader, "AdrdNr");
			Kdnr = ReadString(reader, "Kdnr");
			Firma = ReadString(reader, "Firma");
			Zustaendig = ReadString(reader, "Zustaendig");
			Ladrdnr = ReadInt32(reader, "LAdrdNr");
			Lfirma = ReadString(reader, "LFirma");
			Lbranche = ReadString(reader, "Lbranche");
			Lstrasse = ReadString(reader, "LStrasse");
			Lplz = ReadString(reader, "LPLZ");
			Lort = ReadString(reader, "LOrt");
			Lland = ReadString(reader, "LLand");
			Lzustaendig = ReadString(reader, "LZustaendig");
			Liefdat = ReadDateTime(reader, "Liefdat");
			Liefzeitpunkt = ReadString(reader, "Liefzeitpunkt");
			Lieferbemerkung = ReadString(reader, "Lieferbemerkung");
			// Values bound as Double on insert come back through ReadDecimal into the decimal
			// fields.
			Totalpos = ReadDecimal(reader, "Totalpos");
			Totalposlw = ReadDecimal(reader, "Totalposlw");
			Steuer1 = ReadDecimal(reader, "Steuer1");
			Steuerlw1 = ReadDecimal(reader, "Steuerlw1");
			Steuer2 = ReadDecimal(reader, "Steuer2");
			Steuerlw2 = ReadDecimal(reader, "Steuerlw2");
			Steuer3 = ReadDecimal(reader, "Steuer3");
			Steuerlw3 = ReadDecimal(reader, "Steuerlw3");
			Steuer4 = ReadDecimal(reader, "Steuer4");
			Steuerlw4 = ReadDecimal(reader, "Steuerlw4");
			Steuer5 = ReadDecimal(reader, "Steuer5");
			Steuerlw5 = ReadDecimal(reader, "Steuerlw5");
			Steuersatz1 = ReadDecimal(reader, "Steuersatz1");
			Steuersatz2 = ReadDecimal(reader, "Steuersatz2");
			Steuersatz3 = ReadDecimal(reader, "Steuersatz3");
			Steuersatz4 = ReadDecimal(reader, "Steuersatz4");
			Steuersatz5 = ReadDecimal(reader, "Steuersatz5");
			Totalsatz1 = ReadDecimal(reader, "Totalsatz1");
			Totalsatzlw1 = ReadDecimal(reader, "Totalsatzlw1");
			Totalsatz2 = ReadDecimal(reader, "Totalsatz2");
			Totalsatzlw2 = ReadDecimal(reader, "Totalsatzlw2");
			Totalsatz3 = ReadDecimal(reader, "Totalsatz3");
			Totalsatzlw3 = ReadDecimal(reader, "Totalsatzlw3");
			Totalsatz4 = ReadDecimal(reader, "Totalsatz4");
			Totalsatzlw4 = ReadDecimal(reader, "Totalsatzlw4");
			Totalsatz5 = ReadDecimal(reader, "Totalsatz5");
			Totalsatzlw5 = ReadDecimal(reader, "Totalsatzlw5");
			Totalsteuer = ReadDecimal(reader, "Totalsteuer");
			Totalsteuerlw = ReadDecimal(reader, "Totalsteuerlw");
			Banknr = ReadString(reader, "BankNr");
			Esr = ReadString(reader, "Esr");
			Referenz = ReadString(reader, "Referenz");
			Abzugart = ReadString(reader, "Abzugart");
			Abzugprozent = ReadDecimal(reader, "Abzugprozent");
			Abzug = ReadDecimal(reader, "Abzug");
			// The string literal must match the database spelling (AbzugLW, ZuschlagLW, uZeichen),
			// not the field name.
			Abzuglw = ReadDecimal(reader, "AbzugLW");
			Abzugkonto = ReadString(reader, "AbzugKonto");
			Abzugkostenstelle = ReadString(reader, "AbzugKostenstelle");
			Zuschlagart = ReadString(reader, "Zuschlagart");
			Zuschlagprozent = ReadDecimal(reader, "Zuschlagprozent");
			Zuschlag = ReadDecimal(reader, "Zuschlag");
			Zuschlaglw = ReadDecimal(reader, "ZuschlagLW");
			Zuschlagkonto = ReadString(reader, "ZuschlagKonto");
			Zuschlagkostenstelle = ReadString(reader, "ZuschlagKostenstelle");
			Totaldok = ReadDecimal(reader, "Totaldok");
			Totaldoklw = ReadDecimal(reader, "Totaldoklw");
			Uzeichen = ReadString(reader, "uZeichen");
			Izeichen = ReadString(reader, "Izeichen");
			Ibestellung = ReadString(reader, "Ibestellung");
			Versandart = ReadString(reader, "Versandart");
			Vertreter = ReadString(reader, "Vertreter");
			Zahlung = ReadString(reader, "Zahlung");
			Zahlungid = ReadString(reader, "Zahlungid");
			Bemerkung = ReadString(reader, "Bemerkung");
			Verrechnet = ReadString(reader, "Verrechnet");
			Verbucht = ReadString(reader, "Verbucht");
			Archiviert = ReadString(reader, "Archiviert");
			Bezahlt = ReadString(reader, "Bezahlt");
			Saldo = ReadDecimal(reader, "Saldo");
			Buchtyp = ReadInt32(reader, "BuchTyp");
			Mwstart = ReadString(reader, "MWStArt");
			Marge = ReadDecimal(reader, "Marge");
			Margep = ReadDecimal(reader, "Margep");
			// Lowercase checked, the same column name Parameter__checked uses.
			Checked = ReadBoolean(reader, "checked");
			Druckcount = ReadInt32(reader, "Druckcount");
			Waehrung = ReadString(reader, "Waehrung");
			Kurs = ReadDecimal(reader, "Kurs");
			Pooldetail = ReadBoolean(reader, "Pooldetail");
			Kopftext = ReadString(reader, "Kopftext");
			Fusstext1 = ReadString(reader, "Fusstext1");
			Fusstext2 = ReadString(reader, "Fusstext2");
			Portobetrag = ReadDecimal(reader, "Portobetrag");
			Portogrundgewicht = ReadDecimal(reader, "Portogrundgewicht");
			Portogewicht = ReadDecimal(reader, "Portogewicht");
			Portokonto = ReadDecimal(reader, "Portokonto");
			Wiranteil = ReadDecimal(reader, "Wiranteil");
			Wirbetrag = ReadDecimal(reader, "Wirbetrag");
			Esrbetrag = ReadDecimal(reader, "Esrbetrag");
			Faellig = ReadDateTime(reader, "Faellig");
			Gfnr = ReadInt32(reader, "GFNr");
			Vdoknr = ReadString(reader, "Vdoknr");
			Ndoknr = ReadString(reader, "Ndoknr");
			Vorgangsnr = ReadInt32(reader, "VorgangsNr");
			Vorgang = ReadInt32(reader, "Vorgang");
			Posinumprint = ReadBoolean(reader, "Posinumprint");
			Teillieferheadnr = ReadInt32(reader, "Teillieferheadnr");
			Rechnungsart = ReadString(reader, "Rechnungsart");
			Bankid = ReadString(reader, "BankId");
			Bankkto = ReadString(reader, "BankKto");
			Zahlungsart = ReadString(reader, "Zahlungsart");
			Iban = ReadString(reader, "IBAN");
			Bvid = ReadString(reader, "BVId");
			Mahnstufe = ReadInt32(reader, "Mahnstufe");
			// Last column read. A column added to Columns and InsertParameters also needs a read
			// here, or Insert writes it while ReadData leaves the field at its default.
			Kontaktid = ReadString(reader, "KontaktID");
		}
	}
}
