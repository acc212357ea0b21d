/*
 * Maps one Mitarbeiter row between public fields and the database. ReadData fills the fields from
 * a reader by column name. Insert sends eleven values through positional parameters built by the
 * Parameter__ methods and then reads the generated ID back into Id. String fields that are null
 * and a GebDatum in year 1800 or earlier are written as SQL NULL. The field Passwortsesam is
 * stored in the column PasswortBelvara, so the field name and the column name differ in both
 * directions.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;
using TorroVel;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
    public class Mitarbeiter
         : DataRecord
    {
        /// <summary>
        /// Filled by ReadData or by Insert after the row is written; callers do not set it for an
        /// insert.
        /// </summary>
        public Int32 Id;
        public String Name;
        public String Kürzel;
        public String Passwort;
        public Int32 Berechtigung;
        /// <summary>
        /// Holds the value of the PasswortBelvara column; Parameter__PasswortBelvara and ReadData
        /// both use that column name.
        /// </summary>
        public String Passwortsesam;
        public String Mitarbeitername;
        public String Mitarbeitervorname;
        public String Adressid;
        public String Funktion;
        public String Abteilung;
        /// <summary>
        /// A DateTime field can't be null, so a year of 1800 or earlier stands for "no date" when
        /// writing.
        /// </summary>
        public DateTime Gebdatum;

        public Mitarbeiter(IDatabase pDatabase)
            :base(pDatabase)
        {
            m_TableName = "Mitarbeiter";
        }

        public OleDbParameter Parameter__ID()
        {
            return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = Id };
        }

        public OleDbParameter Parameter__Name()
        {
            // The declared sizes (30 here, 5 for Kürzel, 20 for the password columns, 41, 13 and
            // 31 below) are the VarChar lengths given to the provider for each column.
            OleDbParameter result = new OleDbParameter("Name", OleDbType.VarChar, 30);
            if (Name != null)
            { result.Value = Name; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__Kürzel()
        {
            // The column name contains a non-ASCII character and is used the same way in the
            // INSERT text and in ReadData.
            OleDbParameter result = new OleDbParameter("Kürzel", OleDbType.VarChar, 5);
            if (Kürzel != null)
            { result.Value = Kürzel; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__Passwort()
        {
            OleDbParameter result = new OleDbParameter("Passwort", OleDbType.VarChar, 20);
            if (Passwort != null)
            { result.Value = Passwort; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__Berechtigung()
        {
            // Integer fields have no null case; an unset Berechtigung goes out as 0.
            return new OleDbParameter("Berechtigung", OleDbType.Integer, 4) { Value = Berechtigung };
        }

        public OleDbParameter Parameter__PasswortBelvara()
        {
            // The parameter name follows the column, while its value comes from the Passwortsesam
            // field.
            OleDbParameter result = new OleDbParameter("PasswortBelvara", OleDbType.VarChar, 20);
            if (Passwortsesam != null)
            { result.Value = Passwortsesam; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__MitarbeiterName()
        {
            OleDbParameter result = new OleDbParameter("MitarbeiterName", OleDbType.VarChar, 41);
            if (Mitarbeitername != null)
            { result.Value = Mitarbeitername; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__MitarbeiterVorname()
        {
            OleDbParameter result = new OleDbParameter("MitarbeiterVorname", OleDbType.VarChar, 41);
            if (Mitarbeitervorname != null)
            { result.Value = Mitarbeitervorname; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__AdressID()
        {
            OleDbParameter result = new OleDbParameter("AdressID", OleDbType.VarChar, 13);
            if (Adressid != null)
            { result.Value = Adressid; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__Funktion()
        {
            OleDbParameter result = new OleDbParameter("Funktion", OleDbType.VarChar, 31);
            if (Funktion != null)
            { result.Value = Funktion; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__Abteilung()
        {
            OleDbParameter result = new OleDbParameter("Abteilung", OleDbType.VarChar, 31);
            if (Abteilung != null)
            { result.Value = Abteilung; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__GebDatum()
        {
            OleDbParameter result = new OleDbParameter("GebDatum", OleDbType.Date, 6);
            // An unset DateTime has Year 1, which fails this test and is written as NULL; year
            // 1800 also gives NULL, and only year 1801 or later is sent as a date.
            if (Gebdatum.Year > 1800)
            { result.Value = Gebdatum; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

      
        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand command = conn.CreateCommand())
            {
                // The column list and the eleven Add calls below must stay in the same order,
                // because OleDb matches "?" placeholders by position; ID is not listed since the
                // database assigns it.
                command.CommandText = String.Format("INSERT INTO Mitarbeiter (Name, Kürzel, Passwort, Berechtigung, PasswortBelvara, MitarbeiterName, MitarbeiterVorname, AdressID, Funktion, Abteilung, GebDatum) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
                command.Parameters.Add(Parameter__Name());
                command.Parameters.Add(Parameter__Kürzel());
                command.Parameters.Add(Parameter__Passwort());
                command.Parameters.Add(Parameter__Berechtigung());
                command.Parameters.Add(Parameter__PasswortBelvara());
                command.Parameters.Add(Parameter__MitarbeiterName());
                command.Parameters.Add(Parameter__MitarbeiterVorname());
                command.Parameters.Add(Parameter__AdressID());
                command.Parameters.Add(Parameter__Funktion());
                command.Parameters.Add(Parameter__Abteilung());
                command.Parameters.Add(Parameter__GebDatum());

                // A result of zero rows throws before the identity read, leaving Id unchanged.
                if (command.ExecuteNonQuery() <= 0)
                {
                    throw new Exception("Cannot insert Mitarbeiter ");
                }
                // The command is reused on the same connection to fetch the identity value of the
                // row just inserted, with SQL supplied by the database object.
                command.CommandText = m_pDatabase.GetCommand__ReadIdentity("Mitarbeiter");
                Id = Convert.ToInt32(command.ExecuteScalar());
            }
        }


        /// <summary>
        /// Reads columns by name, so the order here doesn't matter, but every name must match a
        /// column in the reader's result set.
        /// </summary>
        public override void ReadData(DbDataReader reader)
        {
            Id = ReadInt32(reader, "ID");
            Name = ReadString(reader, "Name");
            Kürzel = ReadString(reader, "Kürzel");
            Passwort = ReadString(reader, "Passwort");
            Berechtigung = ReadInt32(reader, "Berechtigung");
            // The PasswortBelvara column is read into Passwortsesam, mirroring
            // Parameter__PasswortBelvara.
            Passwortsesam = ReadString(reader, "PasswortBelvara");
            Mitarbeitername = ReadString(reader, "MitarbeiterName");
            Mitarbeitervorname = ReadString(reader, "MitarbeiterVorname");
            Adressid = ReadString(reader, "AdressID");
            Funktion = ReadString(reader, "Funktion");
            Abteilung = ReadString(reader, "Abteilung");
            // ReadDateTime fills Gebdatum; writing it back goes through the year test in
            // Parameter__GebDatum.
            Gebdatum = ReadDateTime(reader, "GebDatum");
        }
    }
}
