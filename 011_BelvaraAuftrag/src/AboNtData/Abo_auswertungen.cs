/*
 * Maps one row of the Abo_Auswertungen table onto public fields. ReadData fills the fields from a
 * reader by column name. Insert writes them back through positional OleDb parameters built by the
 * Parameter__ methods. Insert leaves the ID column to the database, then reads the generated key
 * into Id on the same connection.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Data;

namespace Belvara.Auftrag.AboNtData;

public class Abo_auswertungen : DataRecord
{
  /// <summary>
  /// Zero until ReadData or a successful Insert sets it. Insert never sends it, but overwrites it
  /// with the key read back afterwards.
  /// </summary>
  public int Id;
  public string Typ;
  public string Name;
  public string Filename;
  public short Index;
  public short Printdef;
  public Abo_auswertungen(IDatabase pDatabase)
    : base(pDatabase)
  {
    // Insert repeats the table name in its own SQL text, so renaming the table means changing both
    // places.
    m_TableName = "Abo_Auswertungen";
  }

  public OleDbParameter Parameter__ID()
  {
    var param = new OleDbParameter("ID", OleDbType.Integer, 10)
    {
      Value = Id
    };
    return param;
  }

  public OleDbParameter Parameter__Typ()
  {
    var param = new OleDbParameter("Typ", OleDbType.VarChar, 50);
    // A C# null becomes DBNull.Value so the column is stored as SQL NULL, and an empty string is
    // sent as it is. Every string parameter in this class uses the same mapping.
    if (Typ == null)
      param.Value = DBNull.Value;
    else
      param.Value = Typ;

    return param;
  }

  public OleDbParameter Parameter__Name()
  {
    var param = new OleDbParameter("Name", OleDbType.VarChar, 50);
    if (Name == null)
      param.Value = DBNull.Value;
    else
      param.Value = Name;

    return param;
  }

  public OleDbParameter Parameter__Filename()
  {
    var param = new OleDbParameter("Filename", OleDbType.VarChar, 50);
    if (Filename == null)
      param.Value = DBNull.Value;
    else
      param.Value = Filename;

    return param;
  }

  public OleDbParameter Parameter__Index()
  {
    var param = new OleDbParameter("Index", OleDbType.SmallInt, 5)
    {
      Value = Index
    };
    return param;
  }

  public OleDbParameter Parameter__PrintDef()
  {
    var param = new OleDbParameter("PrintDef", OleDbType.SmallInt, 5)
    {
      Value = Printdef
    };
    return param;
  }

  public void Insert(OleDbConnection conn)
  {
    using (var cmd = conn.CreateCommand())
    {
      // OleDb binds ? placeholders by position, not by name, so the Add calls below must follow
      // this column order exactly.
      cmd.CommandText = string.Format("INSERT INTO Abo_Auswertungen ([Typ], [Name], [Filename], [Index], [PrintDef]) " + "VALUES (?, ?, ?, ?, ?)");
      cmd.Parameters.Add(Parameter__Typ());
      cmd.Parameters.Add(Parameter__Name());
      cmd.Parameters.Add(Parameter__Filename());
      cmd.Parameters.Add(Parameter__Index());
      cmd.Parameters.Add(Parameter__PrintDef());

      if (cmd.ExecuteNonQuery() <= 0)
        throw new Exception("Cannot insert Abo_Auswertungen ");

      cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("Abo_Auswertungen");
      Id = Convert.ToInt32(cmd.ExecuteScalar());
    }
  }

  public override void ReadData(DbDataReader reader)
  {
    Id = ReadInt32(reader, "ID");
    Typ = ReadString(reader, "Typ");
    Name = ReadString(reader, "Name");
    Filename = ReadString(reader, "Filename");
    Index = ReadInt16(reader, "Index");
    Printdef = ReadInt16(reader, "PrintDef");
  }
}
