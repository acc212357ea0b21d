/*
 * Records one Abo_History row of Produktionsdatum, AboNr and DokNr. ReadData loads it by column
 * name, and Insert writes the three columns through positional parameters without reading a key
 * back.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.AboNtData;

public class Abo_history : DataRecord
{
  public DateTime Produktionsdatum;
  public string Abonr;
  public string Doknr;
  public Abo_history(IDatabase pDatabase)
    : base(pDatabase)
  {
    m_TableName = "Abo_History";
  }

  public OleDbParameter Parameter__Produktionsdatum()
  {
    var param = new OleDbParameter("Produktionsdatum", OleDbType.Date, 19);
    // Dates in year 1800 or earlier are written as NULL, which covers an unset field. For example,
    // default(DateTime) has year 1 and becomes NULL, a date in 1800 also becomes NULL, and a date
    // in 1801 is stored as given.
    if (Produktionsdatum.Year <= 1800)
      param.Value = DBNull.Value;
    else
      param.Value = Produktionsdatum;

    return param;
  }

  public OleDbParameter Parameter__AboNr()
  {
    var param = new OleDbParameter("AboNr", OleDbType.VarChar, 10);
    if (Abonr == null)
      param.Value = DBNull.Value;
    else
      param.Value = Abonr;

    return param;
  }

  public OleDbParameter Parameter__DokNr()
  {
    var param = new OleDbParameter("DokNr", OleDbType.VarChar, 15);
    if (Doknr == null)
      param.Value = DBNull.Value;
    else
      param.Value = Doknr;

    return param;
  }

  public void Insert(OleDbConnection conn)
  {
    using (var cmd = conn.CreateCommand())
    {
      // Parameters are matched to the three ? placeholders by position, so the Add order must
      // follow this column list.
      cmd.CommandText = string.Format("INSERT INTO Abo_History ([Produktionsdatum], [AboNr], [DokNr]) " + "VALUES (?, ?, ?)");
      cmd.Parameters.Add(Parameter__Produktionsdatum());
      cmd.Parameters.Add(Parameter__AboNr());
      cmd.Parameters.Add(Parameter__DokNr());

      if (cmd.ExecuteNonQuery() <= 0)
        throw new Exception("Cannot insert Abo_History ");
    }
  }

  public override void ReadData(DbDataReader reader)
  {
    Produktionsdatum = ReadDateTime(reader, "Produktionsdatum");
    Abonr = ReadString(reader, "AboNr");
    Doknr = ReadString(reader, "DokNr");
  }
}
