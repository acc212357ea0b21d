/*
 * Carries one Abo_Feldaliase row of six string columns. ReadData fills the fields from a reader by
 * column name, and Insert writes all six through positional OleDb parameters. No key is handled
 * here, so Insert reads nothing back and the record keeps exactly the values it was given. Every
 * parameter is VarChar with size 50, and a null field is written as SQL NULL.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.AboNtData;

public class Abo_feldaliase : DataRecord
{
  public string Feldbezeichnung;
  public string Bezeichnung;
  public string Typ;
  /// <summary>
  /// Vorgabe, Vorgabef and Vorgabee are three independent strings. Nothing here fills one from
  /// another, so a null in any of them is stored as NULL.
  /// </summary>
  public string Vorgabe;
  public string Vorgabef;
  public string Vorgabee;
  public Abo_feldaliase(IDatabase pDatabase)
    : base(pDatabase)
  {
    m_TableName = "Abo_Feldaliase";
  }

  public OleDbParameter Parameter__Feldbezeichnung()
  {
    var param = new OleDbParameter("Feldbezeichnung", OleDbType.VarChar, 50);
    if (Feldbezeichnung == null)
      param.Value = DBNull.Value;
    else
      param.Value = Feldbezeichnung;

    return param;
  }

  public OleDbParameter Parameter__Bezeichnung()
  {
    var param = new OleDbParameter("Bezeichnung", OleDbType.VarChar, 50);
    if (Bezeichnung == null)
      param.Value = DBNull.Value;
    else
      param.Value = Bezeichnung;

    return param;
  }

  public OleDbParameter Parameter__Typ()
  {
    var param = new OleDbParameter("Typ", OleDbType.VarChar, 50);
    if (Typ == null)
      param.Value = DBNull.Value;
    else
      param.Value = Typ;

    return param;
  }

  public OleDbParameter Parameter__Vorgabe()
  {
    var param = new OleDbParameter("Vorgabe", OleDbType.VarChar, 50);
    if (Vorgabe == null)
      param.Value = DBNull.Value;
    else
      param.Value = Vorgabe;

    return param;
  }

  public OleDbParameter Parameter__VorgabeF()
  {
    var param = new OleDbParameter("VorgabeF", OleDbType.VarChar, 50);
    if (Vorgabef == null)
      param.Value = DBNull.Value;
    else
      param.Value = Vorgabef;

    return param;
  }

  public OleDbParameter Parameter__VorgabeE()
  {
    var param = new OleDbParameter("VorgabeE", OleDbType.VarChar, 50);
    if (Vorgabee == null)
      param.Value = DBNull.Value;
    else
      param.Value = Vorgabee;

    return param;
  }

  public void Insert(OleDbConnection conn)
  {
    using (var cmd = conn.CreateCommand())
    {
      // Six names for six placeholders. Since OleDb binds ? by position, the Add calls must keep
      // this order.
      cmd.CommandText = string.Format("INSERT INTO Abo_Feldaliase ([Feldbezeichnung], [Bezeichnung], [Typ], " + "[Vorgabe], [VorgabeF], [VorgabeE]) " + "VALUES (?, ?, ?, ?, ?, ?)");
      cmd.Parameters.Add(Parameter__Feldbezeichnung());
      cmd.Parameters.Add(Parameter__Bezeichnung());
      cmd.Parameters.Add(Parameter__Typ());
      cmd.Parameters.Add(Parameter__Vorgabe());
      cmd.Parameters.Add(Parameter__VorgabeF());
      cmd.Parameters.Add(Parameter__VorgabeE());

      // Failure shows up only as an exception when no row is reported. Duplicates are not checked
      // here, so how a repeated insert behaves depends on the table's constraints.
      if (cmd.ExecuteNonQuery() <= 0)
        throw new Exception("Cannot insert Abo_Feldaliase ");
    }
  }

  public override void ReadData(DbDataReader reader)
  {
    Feldbezeichnung = ReadString(reader, "Feldbezeichnung");
    Bezeichnung = ReadString(reader, "Bezeichnung");
    Typ = ReadString(reader, "Typ");
    Vorgabe = ReadString(reader, "Vorgabe");
    Vorgabef = ReadString(reader, "VorgabeF");
    Vorgabee = ReadString(reader, "VorgabeE");
  }
}
