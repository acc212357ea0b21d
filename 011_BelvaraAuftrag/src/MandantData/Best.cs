/*
 * Maps one row of the Best table to public fields and back. ReadData copies a reader row into the
 * fields by column name, and Insert writes the fields as a new row, then fetches the generated key
 * into Id. Each Parameter__ method wraps one field in an OleDbParameter with that column's type
 * and declared size, turning null strings, and dates with a year of 1800 or earlier, into DBNull.
 * Insert adds those parameters in the exact order of its column list, because OLE DB binds '?'
 * markers by position. The table name set in the constructor is later passed to m_pDatabase to
 * obtain the identity query that Insert runs after writing.
 */
using System;
using System.Data.OleDb;
using TorroVel.Data;
namespace Belvara.Auftrag.MandantData
{
  /// <summary>
  /// A record is filled either field by field before Insert or from a query row by ReadData.
  /// Nothing in this class checks field values before they are bound, so any length or range rule
  /// is left to whatever receives the parameters.
  /// </summary>
  public class Best : DataRecord
  {
    /// <summary>
    /// Insert never sends this value. After the row is written, Insert overwrites it with the
    /// identity value read back, so any Id set beforehand is replaced.
    /// </summary>
    public int Id;
    public string Bestnr;
    /// <summary>
    /// A DateTime cannot be null, so "no date" is expressed by a year of 1800 or earlier. An unset
    /// field has the default year 1, and Parameter__Datum then sends DBNull.
    /// </summary>
    public System.DateTime Datum;
    public string Uzeichen;
    public string Mwstart;
    public string Status;
    /// <summary>
    /// Radr* and Ladr* are two address blocks with the same six text columns. The key of each block
    /// is held separately, in Radrid or Ladrid, and nothing here keeps the text columns in step
    /// with those keys.
    /// </summary>
    public string Radrname;
    public string Radrbranche;
    public string Radrstrasse;
    public string Radrplz;
    public string Radrort;
    public string Radrzustaendig;
    public string Ladrname;
    public string Ladrbranche;
    public string Ladrstrasse;
    public string Ladrplz;
    public string Ladrort;
    public string Ladrzustaendig;
    public string Komnummer;
    public string Kombemerkung;
    /// <summary>
    /// Follows the same year-1800 rule as Datum. The time part is kept apart as text in
    /// Terminzeitpunkt, not inside this DateTime.
    /// </summary>
    public System.DateTime Termindatum;
    public string Terminzeitpunkt;
    public string Terminbemerkung;
    /// <summary>
    /// Kopftext and Fusstext are the only fields bound as LongVarChar, each with a declared size of
    /// 65500 instead of a short VarChar limit.
    /// </summary>
    public string Kopftext;
    public string Fusstext;
    /// <summary>
    /// Integer fields such as Lieferantid, Pknr, Bestlaufid, Buchtyp and Gfnr are always sent as
    /// values. An unset one goes in as 0, never as NULL.
    /// </summary>
    public int Lieferantid;
    public int Pknr;
    public string Pkbezeichnung;
    public string Pkzustaendig;
    public int Bestlaufid;
    /// <summary>
    /// Each amount has an LW twin, for example Subtotal and Subtotallw. This class derives none of
    /// them from the others, nor from Kurs or the percentages, so Insert writes whatever values the
    /// caller set.
    /// </summary>
    public decimal Subtotal;
    public decimal Subtotallw;
    public string Abzugtext;
    public decimal Abzugproz;
    public decimal Abzug;
    public decimal Abzuglw;
    public string Zuschlagtext;
    public decimal Zuschlagproz;
    public decimal Zuschlag;
    public decimal Zuschlaglw;
    public decimal Total;
    public decimal Totallw;
    public string Waehrung;
    /// <summary>
    /// Sent as a Double like the amounts. An unset rate is written as 0, not NULL.
    /// </summary>
    public decimal Kurs;
    public int Buchtyp;
    public int Gfnr;
    public string Konditionstyp;
    public string Konditionen;
    public string Abzugkonto;
    public string Abzugkostenstelle;
    public string Zuschlagkonto;
    public string Zuschlagkostenstelle;
    /// <summary>
    /// Bound as Boolean, so an unset field is written as false and never as NULL.
    /// </summary>
    public bool Gutschriftolgrbuch;
    /// <summary>
    /// Key strings for the two address blocks and the contact. Their parameters declare 13, 13 and
    /// 17 characters.
    /// </summary>
    public string Ladrid;
    public string Radrid;
    public string Kontaktid;

    /// <summary>
    /// Hands the database to the base class and sets m_TableName. Insert later passes that name to
    /// GetCommand__ReadIdentity, so it must name the same table as the INSERT text.
    /// </summary>
    public Best(IDatabase pDatabase)
      : base(pDatabase)
    {
      m_TableName = "Best";
    }

    /// <summary>
    /// Insert does not call this method, because the database assigns ID there. An Id of 0 is sent
    /// as 0, not as NULL.
    /// </summary>
    public OleDbParameter Parameter__ID()
    {
      return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = Id };
    }

    /// <summary>
    /// Every string parameter follows the pattern shown here: declare VarChar with the column size,
    /// then send DBNull when the field is null. An empty string is not null, so "" is written as an
    /// empty value rather than NULL.
    /// </summary>
    public OleDbParameter Parameter__BestNr()
    {
      OleDbParameter result = new OleDbParameter("BestNr", OleDbType.VarChar, 10);
      if(Bestnr == null)
        result.Value = DBNull.Value;
      else
        result.Value = Bestnr;
      return result;
    }

    /// <summary>
    /// Date parameters declare OleDbType.Date with a size of 6.
    /// </summary>
    public OleDbParameter Parameter__Datum()
    {
      OleDbParameter result = new OleDbParameter("Datum", OleDbType.Date, 6);
      // Worked cut-off: default(DateTime) has Year 1, and 1 <= 1800 sends DBNull. A date of
      // 1800-12-31 is also sent as NULL, while 1801-01-01 is sent as a real date.
      if(Datum.Year <= 1800)
        result.Value = DBNull.Value;
      else
        result.Value = Datum;
      return result;
    }

    public OleDbParameter Parameter__uZeichen()
    {
      OleDbParameter result = new OleDbParameter("uZeichen", OleDbType.VarChar, 25);
      if(Uzeichen == null)
        result.Value = DBNull.Value;
      else
        result.Value = Uzeichen;
      return result;
    }

    public OleDbParameter Parameter__MWStArt()
    {
      OleDbParameter result = new OleDbParameter("MWStArt", OleDbType.VarChar, 6);
      if(Mwstart == null)
        result.Value = DBNull.Value;
      else
        result.Value = Mwstart;
      return result;
    }

    public OleDbParameter Parameter__Status()
    {
      OleDbParameter result = new OleDbParameter("Status", OleDbType.VarChar, 15);
      if(Status == null)
        result.Value = DBNull.Value;
      else
        result.Value = Status;
      return result;
    }

    public OleDbParameter Parameter__RAdrName()
    {
      OleDbParameter result = new OleDbParameter("RAdrName", OleDbType.VarChar, 40);
      if(Radrname == null)
        result.Value = DBNull.Value;
      else
        result.Value = Radrname;
      return result;
    }

    public OleDbParameter Parameter__RAdrBranche()
    {
      OleDbParameter result = new OleDbParameter("RAdrBranche", OleDbType.VarChar, 40);
      if(Radrbranche == null)
        result.Value = DBNull.Value;
      else
        result.Value = Radrbranche;
      return result;
    }

    public OleDbParameter Parameter__RAdrStrasse()
    {
      OleDbParameter result = new OleDbParameter("RAdrStrasse", OleDbType.VarChar, 40);
      if(Radrstrasse == null)
        result.Value = DBNull.Value;
      else
        result.Value = Radrstrasse;
      return result;
    }

    public OleDbParameter Parameter__RAdrPLZ()
    {
      OleDbParameter result = new OleDbParameter("RAdrPLZ", OleDbType.VarChar, 10);
      if(Radrplz == null)
        result.Value = DBNull.Value;
      else
        result.Value = Radrplz;
      return result;
    }

    public OleDbParameter Parameter__RAdrOrt()
    {
      OleDbParameter result = new OleDbParameter("RAdrOrt", OleDbType.VarChar, 40);
      if(Radrort == null)
        result.Value = DBNull.Value;
      else
        result.Value = Radrort;
      return result;
    }

    public OleDbParameter Parameter__RAdrZustaendig()
    {
      OleDbParameter result = new OleDbParameter("RAdrZustaendig", OleDbType.VarChar, 40);
      if(Radrzustaendig == null)
        result.Value = DBNull.Value;
      else
        result.Value = Radrzustaendig;
      return result;
    }

    public OleDbParameter Parameter__LAdrName()
    {
      OleDbParameter result = new OleDbParameter("LAdrName", OleDbType.VarChar, 40);
      if(Ladrname == null)
        result.Value = DBNull.Value;
      else
        result.Value = Ladrname;
      return result;
    }

    public OleDbParameter Parameter__LAdrBranche()
    {
      OleDbParameter result = new OleDbParameter("LAdrBranche", OleDbType.VarChar, 40);
      if(Ladrbranche == null)
        result.Value = DBNull.Value;
      else
        result.Value = Ladrbranche;
      return result;
    }

    public OleDbParameter Parameter__LAdrStrasse()
    {
      OleDbParameter result = new OleDbParameter("LAdrStrasse", OleDbType.VarChar, 40);
      if(Ladrstrasse == null)
        result.Value = DBNull.Value;
      else
        result.Value = Ladrstrasse;
      return result;
    }

    public OleDbParameter Parameter__LAdrPLZ()
    {
      OleDbParameter result = new OleDbParameter("LAdrPLZ", OleDbType.VarChar, 10);
      if(Ladrplz == null)
        result.Value = DBNull.Value;
      else
        result.Value = Ladrplz;
      return result;
    }

    public OleDbParameter Parameter__LAdrOrt()
    {
      OleDbParameter result = new OleDbParameter("LAdrOrt", OleDbType.VarChar, 40);
      if(Ladrort == null)
        result.Value = DBNull.Value;
      else
        result.Value = Ladrort;
      return result;
    }

    public OleDbParameter Parameter__LAdrZustaendig()
    {
      OleDbParameter result = new OleDbParameter("LAdrZustaendig", OleDbType.VarChar, 40);
      if(Ladrzustaendig == null)
        result.Value = DBNull.Value;
      else
        result.Value = Ladrzustaendig;
      return result;
    }

    public OleDbParameter Parameter__KomNummer()
    {
      OleDbParameter result = new OleDbParameter("KomNummer", OleDbType.VarChar, 30);
      if(Komnummer == null)
        result.Value = DBNull.Value;
      else
        result.Value = Komnummer;
      return result;
    }

    public OleDbParameter Parameter__KomBemerkung()
    {
      OleDbParameter result = new OleDbParameter("KomBemerkung", OleDbType.VarChar, 50);
      if(Kombemerkung == null)
        result.Value = DBNull.Value;
      else
        result.Value = Kombemerkung;
      return result;
    }

    /// <summary>
    /// Uses the same 1800 cut-off as Parameter__Datum. Changing only one of the two would make the
    /// date columns disagree on what counts as no date.
    /// </summary>
    public OleDbParameter Parameter__TerminDatum()
    {
      OleDbParameter result = new OleDbParameter("TerminDatum", OleDbType.Date, 6);
      if(Termindatum.Year <= 1800)
        result.Value = DBNull.Value;
      else
        result.Value = Termindatum;
      return result;
    }

    public OleDbParameter Parameter__TerminZeitpunkt()
    {
      OleDbParameter result = new OleDbParameter("TerminZeitpunkt", OleDbType.VarChar, 15);
      if(Terminzeitpunkt == null)
        result.Value = DBNull.Value;
      else
        result.Value = Terminzeitpunkt;
      return result;
    }

    public OleDbParameter Parameter__TerminBemerkung()
    {
      OleDbParameter result = new OleDbParameter("TerminBemerkung", OleDbType.VarChar, 50);
      if(Terminbemerkung == null)
        result.Value = DBNull.Value;
      else
        result.Value = Terminbemerkung;
      return result;
    }

    public OleDbParameter Parameter__Kopftext()
    {
      // The declared size of 65500 lets header text far exceed the 10 to 50 characters declared
      // for the other text columns.
      OleDbParameter result = new OleDbParameter("Kopftext", OleDbType.LongVarChar, 65500);
      if(Kopftext == null)
        result.Value = DBNull.Value;
      else
        result.Value = Kopftext;
      return result;
    }

    public OleDbParameter Parameter__Fusstext()
    {
      OleDbParameter result = new OleDbParameter("Fusstext", OleDbType.LongVarChar, 65500);
      if(Fusstext == null)
        result.Value = DBNull.Value;
      else
        result.Value = Fusstext;
      return result;
    }

    /// <summary>
    /// No null check is needed because an int cannot be null, so an unset Lieferantid is written as
    /// 0.
    /// </summary>
    public OleDbParameter Parameter__LieferantID()
    {
      return new OleDbParameter("LieferantID", OleDbType.Integer, 4) { Value = Lieferantid };
    }

    public OleDbParameter Parameter__PKNr()
    {
      return new OleDbParameter("PKNr", OleDbType.Integer, 4) { Value = Pknr };
    }

    public OleDbParameter Parameter__PKBezeichnung()
    {
      OleDbParameter result = new OleDbParameter("PKBezeichnung", OleDbType.VarChar, 31);
      if(Pkbezeichnung == null)
        result.Value = DBNull.Value;
      else
        result.Value = Pkbezeichnung;
      return result;
    }

    public OleDbParameter Parameter__PKZustaendig()
    {
      OleDbParameter result = new OleDbParameter("PKZustaendig", OleDbType.VarChar, 40);
      if(Pkzustaendig == null)
        result.Value = DBNull.Value;
      else
        result.Value = Pkzustaendig;
      return result;
    }

    public OleDbParameter Parameter__BestLaufID()
    {
      return new OleDbParameter("BestLaufID", OleDbType.Integer, 4) { Value = Bestlaufid };
    }

    /// <summary>
    /// The decimal field is the value, but the parameter declares OleDbType.Double, so the amount
    /// is sent as a double and not as a decimal type. Every amount, percentage and Kurs parameter
    /// below works the same way.
    /// </summary>
    public OleDbParameter Parameter__Subtotal()
    {
      return new OleDbParameter("Subtotal", OleDbType.Double, 8) { Value = Subtotal };
    }

    public OleDbParameter Parameter__SubtotalLW()
    {
      return new OleDbParameter("SubtotalLW", OleDbType.Double, 8) { Value = Subtotallw };
    }

    public OleDbParameter Parameter__AbzugText()
    {
      OleDbParameter result = new OleDbParameter("AbzugText", OleDbType.VarChar, 25);
      if(Abzugtext == null)
        result.Value = DBNull.Value;
      else
        result.Value = Abzugtext;
      return result;
    }

    public OleDbParameter Parameter__AbzugProz()
    {
      // The percentage is sent as given. Nothing here computes Abzug from it or checks that the
      // two agree.
      return new OleDbParameter("AbzugProz", OleDbType.Double, 8) { Value = Abzugproz };
    }

    public OleDbParameter Parameter__Abzug()
    {
      return new OleDbParameter("Abzug", OleDbType.Double, 8) { Value = Abzug };
    }

    public OleDbParameter Parameter__AbzugLW()
    {
      return new OleDbParameter("AbzugLW", OleDbType.Double, 8) { Value = Abzuglw };
    }

    public OleDbParameter Parameter__ZuschlagText()
    {
      OleDbParameter result = new OleDbParameter("ZuschlagText", OleDbType.VarChar, 25);
      if(Zuschlagtext == null)
        result.Value = DBNull.Value;
      else
        result.Value = Zuschlagtext;
      return result;
    }

    public OleDbParameter Parameter__ZuschlagProz()
    {
      return new OleDbParameter("ZuschlagProz", OleDbType.Double, 8) { Value = Zuschlagproz };
    }

    public OleDbParameter Parameter__Zuschlag()
    {
      return new OleDbParameter("Zuschlag", OleDbType.Double, 8) { Value = Zuschlag };
    }

    public OleDbParameter Parameter__ZuschlagLW()
    {
      return new OleDbParameter("ZuschlagLW", OleDbType.Double, 8) { Value = Zuschlaglw };
    }

    public OleDbParameter Parameter__Total()
    {
      return new OleDbParameter("Total", OleDbType.Double, 8) { Value = Total };
    }

    public OleDbParameter Parameter__TotalLW()
    {
      return new OleDbParameter("TotalLW", OleDbType.Double, 8) { Value = Totallw };
    }

    public OleDbParameter Parameter__Waehrung()
    {
      // The currency code parameter allows 5 characters, and a null field becomes DBNull like the
      // other strings.
      OleDbParameter result = new OleDbParameter("Waehrung", OleDbType.VarChar, 5);
      if(Waehrung == null)
        result.Value = DBNull.Value;
      else
        result.Value = Waehrung;
      return result;
    }

    public OleDbParameter Parameter__Kurs()
    {
      return new OleDbParameter("Kurs", OleDbType.Double, 8) { Value = Kurs };
    }

    public OleDbParameter Parameter__BuchTyp()
    {
      return new OleDbParameter("BuchTyp", OleDbType.Integer, 4) { Value = Buchtyp };
    }

    public OleDbParameter Parameter__GFNr()
    {
      return new OleDbParameter("GFNr", OleDbType.Integer, 4) { Value = Gfnr };
    }

    public OleDbParameter Parameter__KonditionsTyp()
    {
      OleDbParameter result = new OleDbParameter("KonditionsTyp", OleDbType.VarChar, 5);
      if(Konditionstyp == null)
        result.Value = DBNull.Value;
      else
        result.Value = Konditionstyp;
      return result;
    }

    public OleDbParameter Parameter__Konditionen()
    {
      OleDbParameter result = new OleDbParameter("Konditionen", OleDbType.VarChar, 50);
      if(Konditionen == null)
        result.Value = DBNull.Value;
      else
        result.Value = Konditionen;
      return result;
    }

    public OleDbParameter Parameter__AbzugKonto()
    {
      OleDbParameter result = new OleDbParameter("AbzugKonto", OleDbType.VarChar, 13);
      if(Abzugkonto == null)
        result.Value = DBNull.Value;
      else
        result.Value = Abzugkonto;
      return result;
    }

    public OleDbParameter Parameter__AbzugKostenstelle()
    {
      OleDbParameter result = new OleDbParameter("AbzugKostenstelle", OleDbType.VarChar, 13);
      if(Abzugkostenstelle == null)
        result.Value = DBNull.Value;
      else
        result.Value = Abzugkostenstelle;
      return result;
    }

    public OleDbParameter Parameter__ZuschlagKonto()
    {
      OleDbParameter result = new OleDbParameter("ZuschlagKonto", OleDbType.VarChar, 13);
      if(Zuschlagkonto == null)
        result.Value = DBNull.Value;
      else
        result.Value = Zuschlagkonto;
      return result;
    }

    public OleDbParameter Parameter__ZuschlagKostenstelle()
    {
      OleDbParameter result = new OleDbParameter("ZuschlagKostenstelle", OleDbType.VarChar, 13);
      if(Zuschlagkostenstelle == null)
        result.Value = DBNull.Value;
      else
        result.Value = Zuschlagkostenstelle;
      return result;
    }

    public OleDbParameter Parameter__GutschriftOLgrBuch()
    {
      // Boolean parameter with size 1. A false field is sent as false, so Insert never writes NULL
      // to this column.
      return new OleDbParameter("GutschriftOLgrBuch", OleDbType.Boolean, 1) { Value = Gutschriftolgrbuch };
    }

    public OleDbParameter Parameter__LAdrID()
    {
      OleDbParameter result = new OleDbParameter("LAdrID", OleDbType.VarChar, 13);
      if(Ladrid == null)
        result.Value = DBNull.Value;
      else
        result.Value = Ladrid;
      return result;
    }

    public OleDbParameter Parameter__RAdrID()
    {
      OleDbParameter result = new OleDbParameter("RAdrID", OleDbType.VarChar, 13);
      if(Radrid == null)
        result.Value = DBNull.Value;
      else
        result.Value = Radrid;
      return result;
    }

    public OleDbParameter Parameter__KontaktID()
    {
      // Declared one size larger than LAdrID and RAdrID, at 17 characters instead of 13.
      OleDbParameter result = new OleDbParameter("KontaktID", OleDbType.VarChar, 17);
      if(Kontaktid == null)
        result.Value = DBNull.Value;
      else
        result.Value = Kontaktid;
      return result;
    }

    /// <summary>
    /// Looks up every column by name, so the column order of the query does not matter. Unlike
    /// Insert, this method also reads ID, so a loaded record carries its key.
    /// </summary>
    public override void ReadData(System.Data.Common.DbDataReader reader)
    {
      Id = ReadInt32(reader, "ID");
      Bestnr = ReadString(reader, "BestNr");
      // Read back as a DateTime. If the record is written again, Parameter__Datum decides from the
      // year whether the value goes in as NULL.
      Datum = ReadDateTime(reader, "Datum");
      Uzeichen = ReadString(reader, "uZeichen");
      Mwstart = ReadString(reader, "MWStArt");
      Status = ReadString(reader, "Status");
      Radrname = ReadString(reader, "RAdrName");
      Radrbranche = ReadString(reader, "RAdrBranche");
      Radrstrasse = ReadString(reader, "RAdrStrasse");
      Radrplz = ReadString(reader, "RAdrPLZ");
      Radrort = ReadString(reader, "RAdrOrt");
      Radrzustaendig = ReadString(reader, "RAdrZustaendig");
      Ladrname = ReadString(reader, "LAdrName");
      Ladrbranche = ReadString(reader, "LAdrBranche");
      Ladrstrasse = ReadString(reader, "LAdrStrasse");
      Ladrplz = ReadString(reader, "LAdrPLZ");
      Ladrort = ReadString(reader, "LAdrOrt");
      Ladrzustaendig = ReadString(reader, "LAdrZustaendig");
      Komnummer = ReadString(reader, "KomNummer");
      Kombemerkung = ReadString(reader, "KomBemerkung");
      Termindatum = ReadDateTime(reader, "TerminDatum");
      Terminzeitpunkt = ReadString(reader, "TerminZeitpunkt");
      Terminbemerkung = ReadString(reader, "TerminBemerkung");
      Kopftext = ReadString(reader, "Kopftext");
      Fusstext = ReadString(reader, "Fusstext");
      Lieferantid = ReadInt32(reader, "LieferantID");
      Pknr = ReadInt32(reader, "PKNr");
      Pkbezeichnung = ReadString(reader, "PKBezeichnung");
      Pkzustaendig = ReadString(reader, "PKZustaendig");
      Bestlaufid = ReadInt32(reader, "BestLaufID");
      // Amounts are read as decimal here but written as Double by Insert, so a value that is
      // loaded and then inserted again passes through a double on the way back.
      Subtotal = ReadDecimal(reader, "Subtotal");
      Subtotallw = ReadDecimal(reader, "SubtotalLW");
      Abzugtext = ReadString(reader, "AbzugText");
      Abzugproz = ReadDecimal(reader, "AbzugProz");
      Abzug = ReadDecimal(reader, "Abzug");
      Abzuglw = ReadDecimal(reader, "AbzugLW");
      Zuschlagtext = ReadString(reader, "ZuschlagText");
      Zuschlagproz = ReadDecimal(reader, "ZuschlagProz");
      Zuschlag = ReadDecimal(reader, "Zuschlag");
      Zuschlaglw = ReadDecimal(reader, "ZuschlagLW");
      Total = ReadDecimal(reader, "Total");
      Totallw = ReadDecimal(reader, "TotalLW");
      Waehrung = ReadString(reader, "Waehrung");
      Kurs = ReadDecimal(reader, "Kurs");
      Buchtyp = ReadInt32(reader, "BuchTyp");
      Gfnr = ReadInt32(reader, "GFNr");
      Konditionstyp = ReadString(reader, "KonditionsTyp");
      Konditionen = ReadString(reader, "Konditionen");
      Abzugkonto = ReadString(reader, "AbzugKonto");
      Abzugkostenstelle = ReadString(reader, "AbzugKostenstelle");
      Zuschlagkonto = ReadString(reader, "ZuschlagKonto");
      Zuschlagkostenstelle = ReadString(reader, "ZuschlagKostenstelle");
      // The flag is read as a bool, matching the Boolean parameter Insert uses for it.
      Gutschriftolgrbuch = ReadBoolean(reader, "GutschriftOLgrBuch");
      // The three key strings are read as strings, matching the VarChar parameters Insert binds
      // for them.
      Ladrid = ReadString(reader, "LAdrID");
      Radrid = ReadString(reader, "RAdrID");
      Kontaktid = ReadString(reader, "KontaktID");
    }

    /// <summary>
    /// Writes every field except Id as one new row, then reads the generated key into Id with the
    /// same command on the same connection. The connection must already be open, because
    /// ExecuteNonQuery throws InvalidOperationException on a closed one. If any step throws, Id
    /// keeps its previous value.
    /// </summary>
    public void Insert(OleDbConnection conn)
    {
      // The using block disposes the command whether the insert succeeds or throws. The connection
      // is neither opened nor closed here and remains the caller's.
      using(OleDbCommand command = conn.CreateCommand())
      {
        // ID is left out of the column list so that the database assigns it. The '?' markers are
        // positional, and the parameter names play no part in matching, so the Add calls below
        // must follow this column order exactly. Swapping two lines would put values into the
        // wrong columns or fail on a type mismatch. A new column needs a name here, another '?',
        // and an Add call at the same position.
        command.CommandText = string.Format("INSERT INTO Best (BestNr, Datum, uZeichen, MWStArt, Status, RAdrName, RAdrBranche, RAdrStrasse, RAdrPLZ, RAdrOrt, RAdrZustaendig, LAdrName, LAdrBranche, LAdrStrasse, LAdrPLZ, LAdrOrt, LAdrZustaendig, KomNummer, KomBemerkung, TerminDatum, TerminZeitpunkt, TerminBemerkung, Kopftext, Fusstext, LieferantID, PKNr, PKBezeichnung, PKZustaendig, BestLaufID, Subtotal, SubtotalLW, AbzugText, AbzugProz, Abzug, AbzugLW, ZuschlagText, ZuschlagProz, Zuschlag, ZuschlagLW, Total, TotalLW, Waehrung, Kurs, BuchTyp, GFNr, KonditionsTyp, Konditionen, AbzugKonto, AbzugKostenstelle, ZuschlagKonto, ZuschlagKostenstelle, GutschriftOLgrBuch, LAdrID, RAdrID, KontaktID) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
        // Each Add builds a fresh parameter from the current field value, so the fields must be
        // set before Insert is called.
        command.Parameters.Add(Parameter__BestNr());
        command.Parameters.Add(Parameter__Datum());
        command.Parameters.Add(Parameter__uZeichen());
        command.Parameters.Add(Parameter__MWStArt());
        command.Parameters.Add(Parameter__Status());
        command.Parameters.Add(Parameter__RAdrName());
        command.Parameters.Add(Parameter__RAdrBranche());
        command.Parameters.Add(Parameter__RAdrStrasse());
        command.Parameters.Add(Parameter__RAdrPLZ());
        command.Parameters.Add(Parameter__RAdrOrt());
        command.Parameters.Add(Parameter__RAdrZustaendig());
        command.Parameters.Add(Parameter__LAdrName());
        command.Parameters.Add(Parameter__LAdrBranche());
        command.Parameters.Add(Parameter__LAdrStrasse());
        command.Parameters.Add(Parameter__LAdrPLZ());
        command.Parameters.Add(Parameter__LAdrOrt());
        command.Parameters.Add(Parameter__LAdrZustaendig());
        command.Parameters.Add(Parameter__KomNummer());
        command.Parameters.Add(Parameter__KomBemerkung());
        command.Parameters.Add(Parameter__TerminDatum());
        command.Parameters.Add(Parameter__TerminZeitpunkt());
        command.Parameters.Add(Parameter__TerminBemerkung());
        // The two LongVarChar texts sit between the date and time columns and the first integer
        // column, exactly as they do in the column list.
        command.Parameters.Add(Parameter__Kopftext());
        command.Parameters.Add(Parameter__Fusstext());
        command.Parameters.Add(Parameter__LieferantID());
        command.Parameters.Add(Parameter__PKNr());
        command.Parameters.Add(Parameter__PKBezeichnung());
        command.Parameters.Add(Parameter__PKZustaendig());
        command.Parameters.Add(Parameter__BestLaufID());
        command.Parameters.Add(Parameter__Subtotal());
        command.Parameters.Add(Parameter__SubtotalLW());
        command.Parameters.Add(Parameter__AbzugText());
        command.Parameters.Add(Parameter__AbzugProz());
        command.Parameters.Add(Parameter__Abzug());
        command.Parameters.Add(Parameter__AbzugLW());
        command.Parameters.Add(Parameter__ZuschlagText());
        command.Parameters.Add(Parameter__ZuschlagProz());
        command.Parameters.Add(Parameter__Zuschlag());
        command.Parameters.Add(Parameter__ZuschlagLW());
        command.Parameters.Add(Parameter__Total());
        command.Parameters.Add(Parameter__TotalLW());
        command.Parameters.Add(Parameter__Waehrung());
        command.Parameters.Add(Parameter__Kurs());
        command.Parameters.Add(Parameter__BuchTyp());
        command.Parameters.Add(Parameter__GFNr());
        command.Parameters.Add(Parameter__KonditionsTyp());
        command.Parameters.Add(Parameter__Konditionen());
        command.Parameters.Add(Parameter__AbzugKonto());
        command.Parameters.Add(Parameter__AbzugKostenstelle());
        command.Parameters.Add(Parameter__ZuschlagKonto());
        command.Parameters.Add(Parameter__ZuschlagKostenstelle());
        // The flag is bound between the cost-centre strings and the three key strings, matching
        // its place in the column list.
        command.Parameters.Add(Parameter__GutschriftOLgrBuch());
        command.Parameters.Add(Parameter__LAdrID());
        command.Parameters.Add(Parameter__RAdrID());
        command.Parameters.Add(Parameter__KontaktID());
        // An affected row count of zero or less is treated as failure and throws before the
        // identity is read, which leaves Id unchanged.
        if(command.ExecuteNonQuery() <= 0) throw new System.Exception("Cannot insert Best ");
        // The command is reused with new text fetched from m_pDatabase for m_TableName. It runs on
        // the same connection directly after the insert succeeds.
        command.CommandText = m_pDatabase.GetCommand__ReadIdentity(m_TableName);
        // Convert.ToInt32 returns 0 for a null scalar and throws for DBNull or for a value outside
        // the Int32 range. A key returned as a long or decimal, such as 42, is converted to 42.
        Id = Convert.ToInt32(command.ExecuteScalar());
      }
    }
  }
}
