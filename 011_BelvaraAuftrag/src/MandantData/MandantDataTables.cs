/*
 * Three classes map rows of small code tables to public fields, and each derives from DataRecord
 * and sets its table name in the constructor. For every column there is a Parameter__ method that
 * builds an OleDbParameter with a fixed provider type and size, and most of them turn a null or
 * unset value into DBNull. Insert fills a positional INSERT from those methods. Verrechart and
 * Vertreter then reuse the same command to read back the generated identity into Id. ReadData
 * copies one reader row into the fields through base-class helpers.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
    /// <summary>
    /// Codetable for the type of a service
    /// </summary>
    public class Verrechart : DataRecord
    {
        /// <summary>
        /// Insert never writes Id; it is filled from the database's identity value after a
        /// successful insert, or by ReadData.
        /// </summary>
        public Int32 Id;
        public String Bezeichnung;

        #region Constructor

        public Verrechart(IDatabase pDatabase)
            : base(pDatabase)
        {
            m_TableName = "VerrechArt";
        }

        #endregion

        #region Parameterfunction

        public OleDbParameter Parameter__ID()
        {
            // Int32 cannot be null, so unlike the string parameters no DBNull branch is needed and
            // an unset Id goes out as 0.
            return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = Id };
        }

        public OleDbParameter Parameter__Bezeichnung()
        {
            // A null Bezeichnung is sent as DBNull, which stores SQL NULL; the declared size is
            // 20.
            OleDbParameter __parameter = new OleDbParameter("Bezeichnung", OleDbType.VarChar, 20);
            if (Bezeichnung == null)
            { __parameter.Value = System.DBNull.Value; }
            else
            { __parameter.Value = Bezeichnung; }

            return __parameter;
        }


        #endregion

        #region ADO.NET Access functions

        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand __command = conn.CreateCommand())
            {
                // OleDb binds the ? placeholders by position, not by parameter name, so the Add
                // order below must follow the column list.
                __command.CommandText = String.Format("INSERT INTO VerrechArt (Bezeichnung) VALUES (?)");
                __command.Parameters.Add(Parameter__Bezeichnung());

                // Zero affected rows counts as failure and throws before any identity is read, so
                // Id keeps its old value.
                if (__command.ExecuteNonQuery() <= 0)
                { throw new System.Exception("Cannot insert VerrechArt "); }

                // The same command and connection run the identity query right after the insert,
                // and the scalar result is converted to Int32 and stored in Id.
                __command.CommandText = m_pDatabase.GetCommand__ReadIdentity("VerrechArt");
                Id = Convert.ToInt32(__command.ExecuteScalar());
            }
        }

        public override void ReadData(DbDataReader reader)
        {
            // Column names given here must match the reader's result columns exactly, e.g. "ID"
            // and "Bezeichnung".
            Id = ReadInt32(reader, "ID");
            Bezeichnung = ReadString(reader, "Bezeichnung");
        }
        #endregion
    }

    /// <summary>
    /// Codetable for the shipping method
    /// </summary>
    public class Versandart : DataRecord
    {
        /// <summary>
        /// Versandart has no Id field, so its Insert reads no identity back after inserting.
        /// </summary>
        public String Bezeichnung;
        public String Ertragskonto;

        #region Constructor

        public Versandart(IDatabase pDatabase)
            : base(pDatabase)
        {
            m_TableName = "Versandart";
        }

        #endregion

        #region Parameterfunction

       public OleDbParameter Parameter__Bezeichnung()
        {
            OleDbParameter __parameter = new OleDbParameter("Bezeichnung", OleDbType.VarChar, 30);
            if (Bezeichnung == null)
            { __parameter.Value = System.DBNull.Value; }
            else
            { __parameter.Value = Bezeichnung; }

            return __parameter;
        }

        /// <summary>
        /// The method name spells ErtragsKonto while the field is Ertragskonto; the parameter
        /// carries the column name, and its size is 13.
        /// </summary>
        public OleDbParameter Parameter__ErtragsKonto()
        {
            OleDbParameter __parameter = new OleDbParameter("ErtragsKonto", OleDbType.VarChar, 13);
            if (Ertragskonto == null)
            { __parameter.Value = System.DBNull.Value; }
            else
            { __parameter.Value = Ertragskonto; }

            return __parameter;
        }


        #endregion

        #region ADO.NET Access functions

        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand __command = conn.CreateCommand())
            {
                // Two positional placeholders, filled by the two Add calls in the same order:
                // Bezeichnung first, then ErtragsKonto.
                __command.CommandText = String.Format("INSERT INTO Versandart (Bezeichnung, ErtragsKonto) VALUES (?, ?)");
                __command.Parameters.Add(Parameter__Bezeichnung());
                __command.Parameters.Add(Parameter__ErtragsKonto());

                // Failure to insert throws; on success nothing is read back and the object is
                // unchanged.
                if (__command.ExecuteNonQuery() <= 0)
                { throw new System.Exception("Cannot insert Versandart "); }
            }
         }

        public override void ReadData(DbDataReader reader)
        {
            Bezeichnung = ReadString(reader, "Bezeichnung");
            Ertragskonto = ReadString(reader, "ErtragsKonto");
        }
        #endregion
    }

    /// <summary>
    /// Codetable for the sales representatives
    /// </summary>
    public class Vertreter : DataRecord
    {
        public Int32 Id;
        public String Name;
        public String Kürzel;
        /// <summary>
        /// Provision is held as Decimal but is sent as an 8-byte Double parameter and read back
        /// with ReadDecimal.
        /// </summary>
        public Decimal Provision;

        public String Vorname;
        public string Adressid;
        public String Funktion;
        public String Abteilung;
        /// <summary>
        /// A DateTime field defaults to year 1, which Parameter__GebDatum treats as unset.
        /// </summary>
        public DateTime Gebdatum;
      

        #region Constructor

        public Vertreter(IDatabase pDatabase)
            : base(pDatabase)
        {
            m_TableName = "Vertreter";
        }

        #endregion

        #region Parameterfunction

        public OleDbParameter Parameter__ID()
        {
            return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = Id };
        }

        public OleDbParameter Parameter__Name()
        {
            OleDbParameter __parameter = new OleDbParameter("Name", OleDbType.VarChar, 30);
            if (Name == null)
            { __parameter.Value = System.DBNull.Value; }
            else
            { __parameter.Value = Name; }

            return __parameter;
        }

        public OleDbParameter Parameter__Kürzel()
        {
            OleDbParameter __parameter = new OleDbParameter("Kürzel", OleDbType.VarChar, 5);
            if (Kürzel == null)
            { __parameter.Value = System.DBNull.Value; }
            else
            { __parameter.Value = Kürzel; }

            return __parameter;
        }

        public OleDbParameter Parameter__Provision()
        {
            // The Decimal value is placed into a parameter declared as OleDbType.Double, so the
            // provider converts it on send.
            return new OleDbParameter("Provision", OleDbType.Double, 8) { Value = Provision };
        }


        public OleDbParameter Parameter__Vorname()
        {
            OleDbParameter __parameter = new OleDbParameter("Vorname", OleDbType.VarChar, 41);
            if (Vorname == null)
            { __parameter.Value = System.DBNull.Value; }
            else
            { __parameter.Value = Vorname; }

            return __parameter;
        }

        public OleDbParameter Parameter__AdressID()
        {
            OleDbParameter __parameter = new OleDbParameter("AdressID", OleDbType.VarChar, 13);
            if (Adressid == null)
            { __parameter.Value = System.DBNull.Value; }
            else
            { __parameter.Value = Adressid; }

            return __parameter;
        }

        public OleDbParameter Parameter__Funktion()
        {
            OleDbParameter __parameter = new OleDbParameter("Funktion", OleDbType.VarChar, 31);
            if (Funktion == null)
            { __parameter.Value = System.DBNull.Value; }
            else
            { __parameter.Value = Funktion; }

            return __parameter;
        }

        public OleDbParameter Parameter__Abteilung()
        {
            OleDbParameter __parameter = new OleDbParameter("Abteilung", OleDbType.VarChar, 31);
            if (Abteilung == null)
            { __parameter.Value = System.DBNull.Value; }
            else
            { __parameter.Value = Abteilung; }

            return __parameter;
        }

        public OleDbParameter Parameter__GebDatum()
        {
            OleDbParameter __parameter = new OleDbParameter("GebDatum", OleDbType.Date, 6);
            // Any year up to 1800 counts as no birth date and stores NULL. An unassigned Gebdatum
            // (year 1) becomes DBNull, while 1801-01-01 is sent as is.
            if (Gebdatum.Year <= 1800)
            { __parameter.Value = System.DBNull.Value; }
            else
            { __parameter.Value = Gebdatum; }

            return __parameter;
        }


        #endregion

        #region ADO.NET Access functions

        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand __command = conn.CreateCommand())
            {
                // Eight placeholders are bound by the eight Add calls below in this exact order;
                // adding or moving a column means changing both the column list and the Add
                // sequence together.
                __command.CommandText = String.Format("INSERT INTO Vertreter (Name, Kürzel, Provision, Vorname, AdressID, Funktion, Abteilung, GebDatum) VALUES (?, ?, ?, ?, ?, ?, ?, ?)");
                __command.Parameters.Add(Parameter__Name());
                __command.Parameters.Add(Parameter__Kürzel());
                __command.Parameters.Add(Parameter__Provision());

                __command.Parameters.Add(Parameter__Vorname());
                __command.Parameters.Add(Parameter__AdressID());
                __command.Parameters.Add(Parameter__Funktion());
                __command.Parameters.Add(Parameter__Abteilung());
                __command.Parameters.Add(Parameter__GebDatum());

                // Zero affected rows throws, so the identity query runs only after a successful
                // insert.
                if (__command.ExecuteNonQuery() <= 0)
                { throw new System.Exception("Cannot insert Vertreter "); }

                // The identity of the new Vertreter row is read on the same command and becomes
                // Id, so later code can refer to this record.
                __command.CommandText = m_pDatabase.GetCommand__ReadIdentity("Vertreter");
                Id = Convert.ToInt32(__command.ExecuteScalar());
            }
        }

        public override void ReadData(DbDataReader reader)
        {
            Id = ReadInt32(reader, "ID");
            Name = ReadString(reader, "Name");
            Kürzel = ReadString(reader, "Kürzel");
            // Provision is read as Decimal here although it is written as Double, so the value
            // returns in the field's own type.
            Provision = ReadDecimal(reader, "Provision");

            Vorname = ReadString(reader, "Vorname");
            Adressid = ReadString(reader, "AdressID");
            Funktion = ReadString(reader, "Funktion");
            Abteilung = ReadString(reader, "Abteilung");
            // A NULL GebDatum comes back through ReadDateTime; the result must still satisfy the
            // year check to be written back as NULL.
            Gebdatum = ReadDateTime(reader, "GebDatum");
         
        }
        #endregion
    }
}
