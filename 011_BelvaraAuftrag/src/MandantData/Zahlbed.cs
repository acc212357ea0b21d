/*
 * Maps one row of the Zahlbed table to public fields and back through OLE DB. Each Parameter__
 * method wraps one field in a typed OleDbParameter. Insert adds those parameters in column-list
 * order to a positional INSERT, then swaps in the identity query to store the new key in Id.
 * ReadData refills every field from a reader by column name. The constructor's table name, the
 * INSERT column list and ReadData's column names must change together when a column changes.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using TorroVel.Tools;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
  public class Zahlbed : DataRecord
  {
    /// <summary>
    /// Holds the key that the database assigns: the INSERT leaves ID out, and Insert sets this
    /// field afterwards from the identity query, while ReadData sets it from the ID column.
    /// </summary>
    public int Id;
    public string Zbid;
    public string Text;
    public decimal Skonto1;
    public int Tage1;
    public decimal Skonto2;
    public int Tage2;
    public int Tagenetto;
    public int Mahntag1;
    public decimal Mahngeb1;
    public int Mahntag2;
    public decimal Mahngeb2;
    public int Mahntag3;
    public decimal Mahngeb3;
    public int Mahntag4;
    public decimal Mahngeb4;
    public decimal Mahnlimit;
    public decimal Erllimit;

    public Zahlbed(IDatabase pDatabase)
      : base(pDatabase)
    {
      // This is the same table name that Insert uses in the INSERT text and in the identity
      // lookup, so a rename has to touch all three places.
      m_TableName = "Zahlbed";
    }

    public OleDbParameter Parameter__ID()
    {
      return new OleDbParameter("ID", OleDbType.Integer, 4)
      {
        Value = Id
      };
    }

    /// <summary>
    /// A null Zbid is sent as DBNull.Value so the column receives NULL; every other string
    /// parameter in this class uses the same pattern with its own declared VarChar length.
    /// </summary>
    public OleDbParameter Parameter__ZbId()
    {
      OleDbParameter Result = new OleDbParameter("ZbId", OleDbType.VarChar, 5);

      if (Zbid == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Zbid;

      return Result;
    }

    public OleDbParameter Parameter__Text()
    {
      OleDbParameter Result = new OleDbParameter("Text", OleDbType.VarChar, 31);

      if (Text == null)
        Result.Value = DBNull.Value;
      else
        Result.Value = Text;

      return Result;
    }

    /// <summary>
    /// The decimal field is bound with OleDbType.Double, so the provider converts it to an 8-byte
    /// floating value; ReadData reads it back with ReadDecimal. The same applies to every Skonto,
    /// MahnGeb and limit parameter.
    /// </summary>
    public OleDbParameter Parameter__Skonto1()
    {
      return new OleDbParameter("Skonto1", OleDbType.Double, 8)
      {
        Value = Skonto1
      };
    }

    public OleDbParameter Parameter__Tage1()
    {
      return new OleDbParameter("Tage1", OleDbType.Integer, 4)
      {
        Value = Tage1
      };
    }

    public OleDbParameter Parameter__Skonto2()
    {
      return new OleDbParameter("Skonto2", OleDbType.Double, 8)
      {
        Value = Skonto2
      };
    }

    public OleDbParameter Parameter__Tage2()
    {
      return new OleDbParameter("Tage2", OleDbType.Integer, 4)
      {
        Value = Tage2
      };
    }

    public OleDbParameter Parameter__TageNetto()
    {
      return new OleDbParameter("TageNetto", OleDbType.Integer, 4)
      {
        Value = Tagenetto
      };
    }

    public OleDbParameter Parameter__MahnTag1()
    {
      return new OleDbParameter("MahnTag1", OleDbType.Integer, 4)
      {
        Value = Mahntag1
      };
    }

    public OleDbParameter Parameter__MahnGeb1()
    {
      return new OleDbParameter("MahnGeb1", OleDbType.Double, 8)
      {
        Value = Mahngeb1
      };
    }

    public OleDbParameter Parameter__MahnTag2()
    {
      return new OleDbParameter("MahnTag2", OleDbType.Integer, 4)
      {
        Value = Mahntag2
      };
    }

    public OleDbParameter Parameter__MahnGeb2()
    {
      return new OleDbParameter("MahnGeb2", OleDbType.Double, 8)
      {
        Value = Mahngeb2
      };
    }

    public OleDbParameter Parameter__MahnTag3()
    {
      return new OleDbParameter("MahnTag3", OleDbType.Integer, 4)
      {
        Value = Mahntag3
      };
    }

    public OleDbParameter Parameter__MahnGeb3()
    {
      return new OleDbParameter("MahnGeb3", OleDbType.Double, 8)
      {
        Value = Mahngeb3
      };
    }

    public OleDbParameter Parameter__MahnTag4()
    {
      return new OleDbParameter("MahnTag4", OleDbType.Integer, 4)
      {
        Value = Mahntag4
      };
    }

    public OleDbParameter Parameter__MahnGeb4()
    {
      return new OleDbParameter("MahnGeb4", OleDbType.Double, 8)
      {
        Value = Mahngeb4
      };
    }

    public OleDbParameter Parameter__MahnLimit()
    {
      return new OleDbParameter("MahnLimit", OleDbType.Double, 8)
      {
        Value = Mahnlimit
      };
    }

    public OleDbParameter Parameter__ErlLimit()
    {
      return new OleDbParameter("ErlLimit", OleDbType.Double, 8)
      {
        Value = Erllimit
      };
    }

    /// <summary>
    /// Needs an open connection. On success the row exists and Id holds its new key; if no row is
    /// written it throws before Id is changed.
    /// </summary>
    public void Insert(OleDbConnection conn)
    {
      using (OleDbCommand Command = conn.CreateCommand())
      {
        // OLE DB binds ? markers by position, not by parameter name, so the Add calls below must
        // follow this column list exactly: the first ? takes ZbId, the third Skonto1 and the
        // seventeenth ErlLimit. String.Format gets no arguments and returns the text unchanged,
        // but a literal brace added here would make it throw.
        Command.CommandText = String.Format("INSERT INTO Zahlbed (ZbId, Text, Skonto1, Tage1, Skonto2, Tage2, TageNetto, MahnTag1, MahnGeb1, MahnTag2, MahnGeb2, MahnTag3, MahnGeb3, MahnTag4, MahnGeb4, MahnLimit, ErlLimit) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", new object[0]);

        Command.Parameters.Add(this.Parameter__ZbId());
        Command.Parameters.Add(this.Parameter__Text());
        Command.Parameters.Add(this.Parameter__Skonto1());
        Command.Parameters.Add(this.Parameter__Tage1());
        Command.Parameters.Add(this.Parameter__Skonto2());
        Command.Parameters.Add(this.Parameter__Tage2());
        Command.Parameters.Add(this.Parameter__TageNetto());
        Command.Parameters.Add(this.Parameter__MahnTag1());
        Command.Parameters.Add(this.Parameter__MahnGeb1());
        Command.Parameters.Add(this.Parameter__MahnTag2());
        Command.Parameters.Add(this.Parameter__MahnGeb2());
        Command.Parameters.Add(this.Parameter__MahnTag3());
        Command.Parameters.Add(this.Parameter__MahnGeb3());
        Command.Parameters.Add(this.Parameter__MahnTag4());
        Command.Parameters.Add(this.Parameter__MahnGeb4());
        Command.Parameters.Add(this.Parameter__MahnLimit());
        Command.Parameters.Add(this.Parameter__ErlLimit());

        // ExecuteNonQuery returns the affected row count; a count of 0 means nothing was written,
        // so the identity is never read.
        if (Command.ExecuteNonQuery() <= 0)
          throw new Exception("Cannot insert Zahlbed ");

        // The same command runs the identity query on the same connection right after the insert,
        // and its scalar result is converted to int for Id.
        Command.CommandText = m_pDatabase.GetCommand__ReadIdentity("Zahlbed");
        Id = Convert.ToInt32(Command.ExecuteScalar());
      }
    }

    /// <summary>
    /// Fills every field, Id included, from the current row, so the reader must already be
    /// positioned on a row; how nulls are handled depends on the base ReadInt32, ReadString and
    /// ReadDecimal helpers.
    /// </summary>
    public override void ReadData(DbDataReader reader)
    {
      Id = ReadInt32(reader, "ID");
      Zbid = ReadString(reader, "ZbId");
      Text = ReadString(reader, "Text");
      Skonto1 = ReadDecimal(reader, "Skonto1");
      Tage1 = ReadInt32(reader, "Tage1");
      Skonto2 = ReadDecimal(reader, "Skonto2");
      Tage2 = ReadInt32(reader, "Tage2");
      Tagenetto = ReadInt32(reader, "TageNetto");
      Mahntag1 = ReadInt32(reader, "MahnTag1");
      Mahngeb1 = ReadDecimal(reader, "MahnGeb1");
      Mahntag2 = ReadInt32(reader, "MahnTag2");
      Mahngeb2 = ReadDecimal(reader, "MahnGeb2");
      Mahntag3 = ReadInt32(reader, "MahnTag3");
      Mahngeb3 = ReadDecimal(reader, "MahnGeb3");
      Mahntag4 = ReadInt32(reader, "MahnTag4");
      Mahngeb4 = ReadDecimal(reader, "MahnGeb4");
      Mahnlimit = ReadDecimal(reader, "MahnLimit");
      Erllimit = ReadDecimal(reader, "ErlLimit");
    }
  }
}
