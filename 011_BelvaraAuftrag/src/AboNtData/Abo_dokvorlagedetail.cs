/*
 * Represents one line of the Abo_DokVorlageDetail table, tied to its template through
 * Auto_dokvorlagenr. ReadData loads all 24 fields from a reader by column name. Insert writes the
 * same 24 columns, including the template number, through positional OleDb parameters produced by
 * the Parameter__ methods. Unlike the template record, no key is read back, so whatever the caller
 * put into Auto_dokvorlagenr and Zeilennummer is stored as it is. Decimal quantities, prices and
 * weights travel as OleDb Double, and null strings become SQL NULL.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.AboNtData;

public class Abo_dokvorlagedetail : DataRecord
{
  /// <summary>
  /// Written exactly as set. After an Abo_dokvorlage insert, the matching key is available in that
  /// record's Auto_dokvorlagenr.
  /// </summary>
  public int Auto_dokvorlagenr;
  /// <summary>
  /// Kept as decimal and sent as a Double parameter, so a value such as 1.5 is not rounded to a
  /// whole number on the C# side.
  /// </summary>
  public decimal Zeilennummer;
  /// <summary>
  /// Like every int and decimal field here, an unset value goes to the database as 0 rather than
  /// NULL; only strings get the DBNull mapping.
  /// </summary>
  public int Autom_artikelnr;
  public string Artnr;
  public string Artbez;
  public decimal Anz;
  public string Mengeneinheit;
  /// <summary>
  /// VP and EP are separate fields, and no relation between them or to Marge is enforced here; each
  /// is stored as given.
  /// </summary>
  public decimal Vp;
  /// <summary>
  /// Sent as a Double parameter with size 24, while every other decimal field of this class uses
  /// 53.
  /// </summary>
  public decimal Rabatt;
  public string Mwstcode;
  public string Ertragskonto;
  /// <summary>
  /// Stored as given, since this class never computes it from Anz, Vp or Rabatt; the same holds for
  /// Positotlw.
  /// </summary>
  public decimal Positot;
  public decimal Positotlw;
  public string Posityp;
  public decimal Marge;
  public decimal Ep;
  public string Posisteuerung;
  public string Kostenstelle;
  public int Sernrid;
  /// <summary>
  /// Text with a declared parameter size of 30. SerNrID beside it is an independent int, and
  /// nothing here checks that the two agree.
  /// </summary>
  public string Sernr;
  public decimal Einzelgewicht;
  /// <summary>
  /// Written as set, because Insert does not derive it from Einzelgewicht and Anz.
  /// </summary>
  public decimal Totalgewicht;
  public decimal Verkaufseinheit;
  public string Gruppe;
  public Abo_dokvorlagedetail(IDatabase pDatabase)
    : base(pDatabase)
  {
    // Insert repeats the table name in its own SQL text, so renaming the table means changing both
    // places.
    m_TableName = "Abo_DokVorlageDetail";
  }

  public OleDbParameter Parameter__Auto_DokVorlageNr()
  {
    var param = new OleDbParameter("Auto_DokVorlageNr", OleDbType.Integer, 10)
    {
      Value = Auto_dokvorlagenr
    };
    return param;
  }

  public OleDbParameter Parameter__Zeilennummer()
  {
    var param = new OleDbParameter("Zeilennummer", OleDbType.Double, 53)
    {
      Value = Zeilennummer
    };
    return param;
  }

  public OleDbParameter Parameter__Autom_ArtikelNr()
  {
    var param = new OleDbParameter("Autom_ArtikelNr", OleDbType.Integer, 10)
    {
      Value = Autom_artikelnr
    };
    return param;
  }

  public OleDbParameter Parameter__ArtNr()
  {
    var param = new OleDbParameter("ArtNr", OleDbType.VarChar, 20);
    // A null is mapped to DBNull.Value so the column receives SQL NULL, while an empty string is
    // sent as it is.
    if (Artnr == null)
      param.Value = DBNull.Value;
    else
      param.Value = Artnr;

    return param;
  }

  public OleDbParameter Parameter__ArtBez()
  {
    var param = new OleDbParameter("ArtBez", OleDbType.VarChar, 80);
    if (Artbez == null)
      param.Value = DBNull.Value;
    else
      param.Value = Artbez;

    return param;
  }

  public OleDbParameter Parameter__Anz()
  {
    var param = new OleDbParameter("Anz", OleDbType.Double, 53)
    {
      Value = Anz
    };
    return param;
  }

  public OleDbParameter Parameter__Mengeneinheit()
  {
    var param = new OleDbParameter("Mengeneinheit", OleDbType.VarChar, 8);
    if (Mengeneinheit == null)
      param.Value = DBNull.Value;
    else
      param.Value = Mengeneinheit;

    return param;
  }

  public OleDbParameter Parameter__VP()
  {
    var param = new OleDbParameter("VP", OleDbType.Double, 53)
    {
      Value = Vp
    };
    return param;
  }

  public OleDbParameter Parameter__Rabatt()
  {
    var param = new OleDbParameter("Rabatt", OleDbType.Double, 24)
    {
      Value = Rabatt
    };
    return param;
  }

  public OleDbParameter Parameter__MWSTCode()
  {
    var param = new OleDbParameter("MWSTCode", OleDbType.VarChar, 5);
    if (Mwstcode == null)
      param.Value = DBNull.Value;
    else
      param.Value = Mwstcode;

    return param;
  }

  public OleDbParameter Parameter__Ertragskonto()
  {
    var param = new OleDbParameter("Ertragskonto", OleDbType.VarChar, 10);
    if (Ertragskonto == null)
      param.Value = DBNull.Value;
    else
      param.Value = Ertragskonto;

    return param;
  }

  public OleDbParameter Parameter__PosiTot()
  {
    var param = new OleDbParameter("PosiTot", OleDbType.Double, 53)
    {
      Value = Positot
    };
    return param;
  }

  public OleDbParameter Parameter__PosiTotLW()
  {
    var param = new OleDbParameter("PosiTotLW", OleDbType.Double, 53)
    {
      Value = Positotlw
    };
    return param;
  }

  public OleDbParameter Parameter__PosiTyp()
  {
    var param = new OleDbParameter("PosiTyp", OleDbType.VarChar, 1);
    if (Posityp == null)
      param.Value = DBNull.Value;
    else
      param.Value = Posityp;

    return param;
  }

  public OleDbParameter Parameter__Marge()
  {
    var param = new OleDbParameter("Marge", OleDbType.Double, 53)
    {
      Value = Marge
    };
    return param;
  }

  public OleDbParameter Parameter__EP()
  {
    var param = new OleDbParameter("EP", OleDbType.Double, 53)
    {
      Value = Ep
    };
    return param;
  }

  public OleDbParameter Parameter__PosiSteuerung()
  {
    var param = new OleDbParameter("PosiSteuerung", OleDbType.VarChar, 1);
    if (Posisteuerung == null)
      param.Value = DBNull.Value;
    else
      param.Value = Posisteuerung;

    return param;
  }

  public OleDbParameter Parameter__Kostenstelle()
  {
    var param = new OleDbParameter("Kostenstelle", OleDbType.VarChar, 13);
    if (Kostenstelle == null)
      param.Value = DBNull.Value;
    else
      param.Value = Kostenstelle;

    return param;
  }

  public OleDbParameter Parameter__SerNrID()
  {
    var param = new OleDbParameter("SerNrID", OleDbType.Integer, 10)
    {
      Value = Sernrid
    };
    return param;
  }

  public OleDbParameter Parameter__SerNr()
  {
    var param = new OleDbParameter("SerNr", OleDbType.VarChar, 30);
    if (Sernr == null)
      param.Value = DBNull.Value;
    else
      param.Value = Sernr;

    return param;
  }

  public OleDbParameter Parameter__Einzelgewicht()
  {
    var param = new OleDbParameter("Einzelgewicht", OleDbType.Double, 53)
    {
      Value = Einzelgewicht
    };
    return param;
  }

  public OleDbParameter Parameter__TotalGewicht()
  {
    var param = new OleDbParameter("TotalGewicht", OleDbType.Double, 53)
    {
      Value = Totalgewicht
    };
    return param;
  }

  public OleDbParameter Parameter__Verkaufseinheit()
  {
    var param = new OleDbParameter("Verkaufseinheit", OleDbType.Double, 53)
    {
      Value = Verkaufseinheit
    };
    return param;
  }

  public OleDbParameter Parameter__Gruppe()
  {
    var param = new OleDbParameter("Gruppe", OleDbType.VarChar, 50);
    if (Gruppe == null)
      param.Value = DBNull.Value;
    else
      param.Value = Gruppe;

    return param;
  }

  /// <summary>
  /// Inserts the line with all 24 columns. Auto_dokvorlagenr keeps the parent's number.
  /// </summary>
  public void Insert(OleDbConnection conn)
  {
    using (var cmd = conn.CreateCommand())
    {
      // 24 columns and 24 placeholders. OleDb ignores parameter names for ?, so the Add sequence
      // below is the only link between values and columns. Adding a column means extending the
      // name list, the placeholder list and the Add calls at the same position.
      cmd.CommandText = string.Format("INSERT INTO Abo_DokVorlageDetail ([Auto_DokVorlageNr], [Zeilennummer], " + "[Autom_ArtikelNr], [ArtNr], [ArtBez], [Anz], [Mengeneinheit], [VP], " + "[Rabatt], [MWSTCode], [Ertragskonto], [PosiTot], [PosiTotLW], [PosiTyp], " + "[Marge], [EP], [PosiSteuerung], [Kostenstelle], [SerNrID], [SerNr], " + "[Einzelgewicht], [TotalGewicht], [Verkaufseinheit], [Gruppe]) " + "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
      cmd.Parameters.Add(Parameter__Auto_DokVorlageNr());
      cmd.Parameters.Add(Parameter__Zeilennummer());
      cmd.Parameters.Add(Parameter__Autom_ArtikelNr());
      cmd.Parameters.Add(Parameter__ArtNr());
      cmd.Parameters.Add(Parameter__ArtBez());
      cmd.Parameters.Add(Parameter__Anz());
      cmd.Parameters.Add(Parameter__Mengeneinheit());
      cmd.Parameters.Add(Parameter__VP());
      cmd.Parameters.Add(Parameter__Rabatt());
      cmd.Parameters.Add(Parameter__MWSTCode());
      cmd.Parameters.Add(Parameter__Ertragskonto());
      cmd.Parameters.Add(Parameter__PosiTot());
      cmd.Parameters.Add(Parameter__PosiTotLW());
      cmd.Parameters.Add(Parameter__PosiTyp());
      cmd.Parameters.Add(Parameter__Marge());
      cmd.Parameters.Add(Parameter__EP());
      cmd.Parameters.Add(Parameter__PosiSteuerung());
      cmd.Parameters.Add(Parameter__Kostenstelle());
      cmd.Parameters.Add(Parameter__SerNrID());
      cmd.Parameters.Add(Parameter__SerNr());
      cmd.Parameters.Add(Parameter__Einzelgewicht());
      cmd.Parameters.Add(Parameter__TotalGewicht());
      cmd.Parameters.Add(Parameter__Verkaufseinheit());
      cmd.Parameters.Add(Parameter__Gruppe());

      // Zero affected rows raise an exception.
      if (cmd.ExecuteNonQuery() <= 0)
        throw new Exception("Cannot insert Abo_DokVorlageDetail ");
    }
  }

  /// <summary>
  /// Reads only the reader's current row, because advancing the reader is left to the caller.
  /// </summary>
  public override void ReadData(DbDataReader reader)
  {
    Auto_dokvorlagenr = ReadInt32(reader, "Auto_DokVorlageNr");
    // The column names match those used in Insert. Each inherited Read helper takes the column by
    // name, so the order of these lines does not matter.
    Zeilennummer = ReadDecimal(reader, "Zeilennummer");
    Autom_artikelnr = ReadInt32(reader, "Autom_ArtikelNr");
    Artnr = ReadString(reader, "ArtNr");
    Artbez = ReadString(reader, "ArtBez");
    Anz = ReadDecimal(reader, "Anz");
    Mengeneinheit = ReadString(reader, "Mengeneinheit");
    Vp = ReadDecimal(reader, "VP");
    Rabatt = ReadDecimal(reader, "Rabatt");
    Mwstcode = ReadString(reader, "MWSTCode");
    Ertragskonto = ReadString(reader, "Ertragskonto");
    Positot = ReadDecimal(reader, "PosiTot");
    Positotlw = ReadDecimal(reader, "PosiTotLW");
    Posityp = ReadString(reader, "PosiTyp");
    Marge = ReadDecimal(reader, "Marge");
    Ep = ReadDecimal(reader, "EP");
    Posisteuerung = ReadString(reader, "PosiSteuerung");
    Kostenstelle = ReadString(reader, "Kostenstelle");
    Sernrid = ReadInt32(reader, "SerNrID");
    Sernr = ReadString(reader, "SerNr");
    Einzelgewicht = ReadDecimal(reader, "Einzelgewicht");
    Totalgewicht = ReadDecimal(reader, "TotalGewicht");
    Verkaufseinheit = ReadDecimal(reader, "Verkaufseinheit");
    Gruppe = ReadString(reader, "Gruppe");
  }
}
