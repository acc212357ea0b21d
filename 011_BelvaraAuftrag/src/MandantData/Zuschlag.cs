/*
 * Maps one Zuschlag row to and from OLE DB: three text labels, two amounts, two account strings
 * and a flag. Insert binds eight parameters in INSERT column order, then reads the identity of the
 * new row into Id. ReadData fills all nine fields from a reader row by column name.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Tools;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
  public class Zuschlag : DataRecord
  {
    public int Id;
    public string Bezeichnungd;
    public string Bezeichnungf;
    public string Bezeichnunge;
    public decimal Prozent;
    public decimal Wert;
    public string Konto;
    public string Kostenstelle;
    /// <summary>
    /// Stored in the column debi, bound as OleDbType.Boolean and read back with ReadBoolean.
    /// </summary>
    public bool Debi;

    public Zuschlag(IDatabase pDatabase)
      : base(pDatabase)
    {
      // This is the same literal that Insert uses for the INSERT text and the identity query.
      m_TableName = "Zuschlag";
    }

    public OleDbParameter Parameter__ID()
    {
      return new OleDbParameter("ID", OleDbType.Integer, 4)
      {
        Value = Id
      };
    }

    public OleDbParameter Parameter__BezeichnungD()
    {
      OleDbParameter Result = new OleDbParameter("BezeichnungD", OleDbType.VarChar, 25);

      if (Bezeichnungd == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Bezeichnungd;

      return Result;
    }

    public OleDbParameter Parameter__BezeichnungF()
    {
      OleDbParameter Result = new OleDbParameter("BezeichnungF", OleDbType.VarChar, 25);

      if (Bezeichnungf == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Bezeichnungf;

      return Result;
    }

    public OleDbParameter Parameter__BezeichnungE()
    {
      OleDbParameter Result = new OleDbParameter("BezeichnungE", OleDbType.VarChar, 25);

      if (Bezeichnunge == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Bezeichnunge;

      return Result;
    }

    /// <summary>
    /// The decimal is passed as a Double parameter, and Wert below is bound the same way; ReadData
    /// converts both back with ReadDecimal.
    /// </summary>
    public OleDbParameter Parameter__Prozent()
    {
      return new OleDbParameter("Prozent", OleDbType.Double, 8)
      {
        Value = Prozent
      };
    }

    public OleDbParameter Parameter__Wert()
    {
      return new OleDbParameter("Wert", OleDbType.Double, 8)
      {
        Value = Wert
      };
    }

    public OleDbParameter Parameter__Konto()
    {
      // Konto and Kostenstelle both use a declared VarChar length of 13, and a null value is sent
      // as DBNull.Value.
      OleDbParameter Result = new OleDbParameter("Konto", OleDbType.VarChar, 13);

      if (Konto == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Konto;

      return Result;
    }

    public OleDbParameter Parameter__Kostenstelle()
    {
      OleDbParameter Result = new OleDbParameter("Kostenstelle", OleDbType.VarChar, 13);

      if (Kostenstelle == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Kostenstelle;

      return Result;
    }

    public OleDbParameter Parameter__debi()
    {
      return new OleDbParameter("debi", OleDbType.Boolean, 1)
      {
        Value = Debi
      };
    }

    /// <summary>
    /// The insert must succeed before the identity query runs; otherwise the method throws and Id
    /// keeps its old value.
    /// </summary>
    public void Insert(OleDbConnection conn)
    {
      using (OleDbCommand Command = conn.CreateCommand())
      {
        // Placeholders are matched by position, so the fourth ? is Prozent and the eighth is debi,
        // and the Add calls below must stay in this order.
        Command.CommandText = String.Format("INSERT INTO Zuschlag (BezeichnungD, BezeichnungF, BezeichnungE, Prozent, Wert, Konto, Kostenstelle, debi) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", new object[0]);

        Command.Parameters.Add(this.Parameter__BezeichnungD());
        Command.Parameters.Add(this.Parameter__BezeichnungF());
        Command.Parameters.Add(this.Parameter__BezeichnungE());
        Command.Parameters.Add(this.Parameter__Prozent());
        Command.Parameters.Add(this.Parameter__Wert());
        Command.Parameters.Add(this.Parameter__Konto());
        Command.Parameters.Add(this.Parameter__Kostenstelle());
        Command.Parameters.Add(this.Parameter__debi());

        if (Command.ExecuteNonQuery() <= 0)
          throw new Exception("Cannot insert Zuschlag ");

        Command.CommandText = m_pDatabase.GetCommand__ReadIdentity("Zuschlag");
        Id = Convert.ToInt32(Command.ExecuteScalar());
      }
    }

    /// <summary>
    /// Expects the reader to be on a row and reads ID and each of the other columns by name.
    /// </summary>
    public override void ReadData(DbDataReader reader)
    {
      Id = ReadInt32(reader, "ID");
      Bezeichnungd = ReadString(reader, "BezeichnungD");
      Bezeichnungf = ReadString(reader, "BezeichnungF");
      Bezeichnunge = ReadString(reader, "BezeichnungE");
      Prozent = ReadDecimal(reader, "Prozent");
      Wert = ReadDecimal(reader, "Wert");
      Konto = ReadString(reader, "Konto");
      Kostenstelle = ReadString(reader, "Kostenstelle");
      Debi = ReadBoolean(reader, "debi");
    }
  }
}
