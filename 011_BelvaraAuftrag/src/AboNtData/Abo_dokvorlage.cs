/*
 * Holds one Abo_DokVorlage row as public fields and moves it between the database and memory.
 * ReadData copies a reader's current row in by column name. Insert writes eleven columns through
 * positional parameters built by the Parameter__ methods, then stores the generated key in
 * Auto_dokvorlagenr. Decimal amounts and percentages are sent as OleDb Double parameters and read
 * back as decimal, and null strings are written as SQL NULL.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.AboNtData;

public class Abo_dokvorlage : DataRecord
{
  /// <summary>
  /// Key of the template. Insert does not send it and overwrites it with the value returned by the
  /// identity query, so any value set before Insert is lost.
  /// </summary>
  public int Auto_dokvorlagenr;
  public string Dokvorlage;
  public string Doktyp;
  public int Id_zuschlag;
  /// <summary>
  /// Held as decimal in memory but passed to the database as Double. The two amount parameters use
  /// size 53, while the two percentage parameters use 24.
  /// </summary>
  public decimal Zuschlagbetrag;
  public decimal Zuschlagprozent;
  public int Id_abzug;
  public decimal Abzugbetrag;
  public decimal Abzugprozent;
  public string Sprache;
  public string Mwstart;
  public string Waehrung;
  public Abo_dokvorlage(IDatabase pDatabase)
    : base(pDatabase)
  {
    m_TableName = "Abo_DokVorlage";
  }

  public OleDbParameter Parameter__Auto_DokVorlageNr()
  {
    var param = new OleDbParameter("Auto_DokVorlageNr", OleDbType.Integer, 10)
    {
      Value = Auto_dokvorlagenr
    };
    return param;
  }

  public OleDbParameter Parameter__DokVorlage()
  {
    var param = new OleDbParameter("DokVorlage", OleDbType.VarChar, 50);
    if (Dokvorlage == null)
      param.Value = DBNull.Value;
    else
      param.Value = Dokvorlage;

    return param;
  }

  public OleDbParameter Parameter__DokTyp()
  {
    var param = new OleDbParameter("DokTyp", OleDbType.VarChar, 50);
    if (Doktyp == null)
      param.Value = DBNull.Value;
    else
      param.Value = Doktyp;

    return param;
  }

  public OleDbParameter Parameter__ID_Zuschlag()
  {
    var param = new OleDbParameter("ID_Zuschlag", OleDbType.Integer, 10)
    {
      Value = Id_zuschlag
    };
    return param;
  }

  public OleDbParameter Parameter__ZuschlagBetrag()
  {
    var param = new OleDbParameter("ZuschlagBetrag", OleDbType.Double, 53)
    {
      Value = Zuschlagbetrag
    };
    return param;
  }

  public OleDbParameter Parameter__ZuschlagProzent()
  {
    var param = new OleDbParameter("ZuschlagProzent", OleDbType.Double, 24)
    {
      Value = Zuschlagprozent
    };
    return param;
  }

  public OleDbParameter Parameter__ID_Abzug()
  {
    var param = new OleDbParameter("ID_Abzug", OleDbType.Integer, 10)
    {
      Value = Id_abzug
    };
    return param;
  }

  public OleDbParameter Parameter__AbzugBetrag()
  {
    var param = new OleDbParameter("AbzugBetrag", OleDbType.Double, 53)
    {
      Value = Abzugbetrag
    };
    return param;
  }

  public OleDbParameter Parameter__ABzugProzent()
  {
    var param = new OleDbParameter("ABzugProzent", OleDbType.Double, 24)
    {
      Value = Abzugprozent
    };
    return param;
  }

  public OleDbParameter Parameter__Sprache()
  {
    var param = new OleDbParameter("Sprache", OleDbType.VarChar, 1);
    if (Sprache == null)
      param.Value = DBNull.Value;
    else
      param.Value = Sprache;

    return param;
  }

  public OleDbParameter Parameter__MWStArt()
  {
    var param = new OleDbParameter("MWStArt", OleDbType.VarChar, 6);
    if (Mwstart == null)
      param.Value = DBNull.Value;
    else
      param.Value = Mwstart;

    return param;
  }

  public OleDbParameter Parameter__Waehrung()
  {
    var param = new OleDbParameter("Waehrung", OleDbType.VarChar, 5);
    if (Waehrung == null)
      param.Value = DBNull.Value;
    else
      param.Value = Waehrung;

    return param;
  }

  public void Insert(OleDbConnection conn)
  {
    using (var cmd = conn.CreateCommand())
    {
      // Eleven column names for eleven placeholders, with the key column left out so the database
      // assigns it. Because OleDb matches ? by position, the Add calls below must stay in exactly
      // this order; swapping ID_Zuschlag and ZuschlagBetrag, for example, would store each value
      // in the other's column.
      cmd.CommandText = string.Format("INSERT INTO Abo_DokVorlage ([DokVorlage], [DokTyp], [ID_Zuschlag], [ZuschlagBetrag], " + "[ZuschlagProzent], [ID_Abzug], [AbzugBetrag], [ABzugProzent], [Sprache], [MWStArt], [Waehrung]) " + "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
      cmd.Parameters.Add(Parameter__DokVorlage());
      cmd.Parameters.Add(Parameter__DokTyp());
      cmd.Parameters.Add(Parameter__ID_Zuschlag());
      cmd.Parameters.Add(Parameter__ZuschlagBetrag());
      cmd.Parameters.Add(Parameter__ZuschlagProzent());
      cmd.Parameters.Add(Parameter__ID_Abzug());
      cmd.Parameters.Add(Parameter__AbzugBetrag());
      cmd.Parameters.Add(Parameter__ABzugProzent());
      cmd.Parameters.Add(Parameter__Sprache());
      cmd.Parameters.Add(Parameter__MWStArt());
      cmd.Parameters.Add(Parameter__Waehrung());

      // No affected row counts as failure. The exception leaves Auto_dokvorlagenr unchanged, and
      // the using block still disposes the command.
      if (cmd.ExecuteNonQuery() <= 0)
        throw new Exception("Cannot insert Abo_DokVorlage ");

      // The same command and connection then run the identity read supplied by the database
      // object, replacing the insert text, and the scalar result is converted to int.
      cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("Abo_DokVorlage");
      Auto_dokvorlagenr = Convert.ToInt32(cmd.ExecuteScalar());
    }
  }

  public override void ReadData(DbDataReader reader)
  {
    Auto_dokvorlagenr = ReadInt32(reader, "Auto_DokVorlageNr");
    Dokvorlage = ReadString(reader, "DokVorlage");
    Doktyp = ReadString(reader, "DokTyp");
    Id_zuschlag = ReadInt32(reader, "ID_Zuschlag");
    Zuschlagbetrag = ReadDecimal(reader, "ZuschlagBetrag");
    Zuschlagprozent = ReadDecimal(reader, "ZuschlagProzent");
    Id_abzug = ReadInt32(reader, "ID_Abzug");
    Abzugbetrag = ReadDecimal(reader, "AbzugBetrag");
    Abzugprozent = ReadDecimal(reader, "ABzugProzent");
    Sprache = ReadString(reader, "Sprache");
    Mwstart = ReadString(reader, "MWStArt");
    Waehrung = ReadString(reader, "Waehrung");
  }
}
