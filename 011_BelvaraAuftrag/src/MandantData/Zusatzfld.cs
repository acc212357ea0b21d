/*
 * Maps one ZusatzFld row to public fields for OLE DB access, using Fldid rather than Id as the
 * key. The Parameter__ methods wrap single fields as typed parameters. Insert binds twelve of them
 * positionally, then reuses the command with the identity query to fill Fldid. ReadData reloads
 * all thirteen fields by column name.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Tools;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
  public class Zusatzfld : DataRecord
  {
    /// <summary>
    /// Mirrors the FldID column; it is not in the INSERT list and gets its value from the identity
    /// query after Insert, or from ReadData.
    /// </summary>
    public int Fldid;
    public string Tabelle;
    public string Typ;
    public string Name;
    public string Caption;
    public string Fldname;
    public string Fldtyp;
    /// <summary>
    /// Held and written as text (VarChar 10), not as a number, both in the parameter and in
    /// ReadData.
    /// </summary>
    public string Fldlg;
    public int Lft;
    public int Width;
    public int Top_;
    public string Hilfstabelle;
    public int Zusatz;

    public Zusatzfld(IDatabase pDatabase)
      : base(pDatabase)
    {
      // This is the table name for the base record; Insert spells it ZusatzFld as well, in both
      // the INSERT text and the identity lookup.
      m_TableName = "ZusatzFld";
    }

    public OleDbParameter Parameter__FldID()
    {
      return new OleDbParameter("FldID", OleDbType.Integer, 4)
      {
        Value = Fldid
      };
    }

    /// <summary>
    /// A null value becomes DBNull.Value so the column is written as NULL; every string parameter
    /// below repeats this pattern with its own declared VarChar length.
    /// </summary>
    public OleDbParameter Parameter__Tabelle()
    {
      OleDbParameter Result = new OleDbParameter("Tabelle", OleDbType.VarChar, 10);

      if (Tabelle == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Tabelle;

      return Result;
    }

    public OleDbParameter Parameter__Typ()
    {
      OleDbParameter Result = new OleDbParameter("Typ", OleDbType.VarChar, 10);

      if (Typ == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Typ;

      return Result;
    }

    public OleDbParameter Parameter__Name()
    {
      OleDbParameter Result = new OleDbParameter("Name", OleDbType.VarChar, 30);

      if (Name == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Name;

      return Result;
    }

    public OleDbParameter Parameter__Caption()
    {
      OleDbParameter Result = new OleDbParameter("Caption", OleDbType.VarChar, 30);

      if (Caption == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Caption;

      return Result;
    }

    public OleDbParameter Parameter__FldName()
    {
      OleDbParameter Result = new OleDbParameter("FldName", OleDbType.VarChar, 20);

      if (Fldname == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Fldname;

      return Result;
    }

    public OleDbParameter Parameter__FldTyp()
    {
      OleDbParameter Result = new OleDbParameter("FldTyp", OleDbType.VarChar, 10);

      if (Fldtyp == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Fldtyp;

      return Result;
    }

    public OleDbParameter Parameter__FldLg()
    {
      OleDbParameter Result = new OleDbParameter("FldLg", OleDbType.VarChar, 10);

      if (Fldlg == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Fldlg;

      return Result;
    }

    public OleDbParameter Parameter__Lft()
    {
      return new OleDbParameter("Lft", OleDbType.Integer, 4)
      {
        Value = Lft
      };
    }

    public OleDbParameter Parameter__Width()
    {
      return new OleDbParameter("Width", OleDbType.Integer, 4)
      {
        Value = Width
      };
    }

    /// <summary>
    /// The column, the parameter and the field all carry the name Top_.
    /// </summary>
    public OleDbParameter Parameter__Top_()
    {
      return new OleDbParameter("Top_", OleDbType.Integer, 4)
      {
        Value = Top_
      };
    }

    public OleDbParameter Parameter__Hilfstabelle()
    {
      OleDbParameter Result = new OleDbParameter("Hilfstabelle", OleDbType.VarChar, 20);

      if (Hilfstabelle == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Hilfstabelle;

      return Result;
    }

    public OleDbParameter Parameter__Zusatz()
    {
      return new OleDbParameter("Zusatz", OleDbType.Integer, 4)
      {
        Value = Zusatz
      };
    }

    /// <summary>
    /// Requires an open connection. It throws if no row is inserted; otherwise it leaves the new
    /// key in Fldid.
    /// </summary>
    public void Insert(OleDbConnection conn)
    {
      using (OleDbCommand Command = conn.CreateCommand())
      {
        // The ? markers are matched by position, so the Add calls must keep this order: the eighth
        // ? is Lft and the twelfth is Zusatz. FldID is left out because its value comes back from
        // the identity query.
        Command.CommandText = String.Format("INSERT INTO ZusatzFld (Tabelle, Typ, Name, Caption, FldName, FldTyp, FldLg, Lft, Width, Top_, Hilfstabelle, Zusatz) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", new object[0]);

        Command.Parameters.Add(this.Parameter__Tabelle());
        Command.Parameters.Add(this.Parameter__Typ());
        Command.Parameters.Add(this.Parameter__Name());
        Command.Parameters.Add(this.Parameter__Caption());
        Command.Parameters.Add(this.Parameter__FldName());
        Command.Parameters.Add(this.Parameter__FldTyp());
        Command.Parameters.Add(this.Parameter__FldLg());
        Command.Parameters.Add(this.Parameter__Lft());
        Command.Parameters.Add(this.Parameter__Width());
        Command.Parameters.Add(this.Parameter__Top_());
        Command.Parameters.Add(this.Parameter__Hilfstabelle());
        Command.Parameters.Add(this.Parameter__Zusatz());

        // A row count of 0 stops the method here, so Fldid keeps its previous value.
        if (Command.ExecuteNonQuery() <= 0)
          throw new Exception("Cannot insert ZusatzFld ");

        // Reuses the command on the same connection to read the key just generated for ZusatzFld.
        Command.CommandText = m_pDatabase.GetCommand__ReadIdentity("ZusatzFld");
        Fldid = Convert.ToInt32(Command.ExecuteScalar());
      }
    }

    /// <summary>
    /// Reads FldID into Fldid and every other column into its matching field, which requires the
    /// reader to be positioned on a row.
    /// </summary>
    public override void ReadData(DbDataReader reader)
    {
      Fldid = ReadInt32(reader, "FldID");
      Tabelle = ReadString(reader, "Tabelle");
      Typ = ReadString(reader, "Typ");
      Name = ReadString(reader, "Name");
      Caption = ReadString(reader, "Caption");
      Fldname = ReadString(reader, "FldName");
      Fldtyp = ReadString(reader, "FldTyp");
      Fldlg = ReadString(reader, "FldLg");
      Lft = ReadInt32(reader, "Lft");
      Width = ReadInt32(reader, "Width");
      Top_ = ReadInt32(reader, "Top_");
      Hilfstabelle = ReadString(reader, "Hilfstabelle");
      Zusatz = ReadInt32(reader, "Zusatz");
    }
  }
}
