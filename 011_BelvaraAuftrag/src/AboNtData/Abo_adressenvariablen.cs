/*
 * Maps one row of Abo_AdressenVariablen, four string columns, onto public fields and copies it to
 * or from an OLE DB database. ReadData fills the fields from the reader's current row by column
 * name. Insert binds the four Parameter__ results to the "?" placeholders in column order, sends
 * null strings as NULL, and throws if no row is reported. No identity is read back after the
 * insert.
 */
using TorroVel.Data;
using System;
using System.Data.Common;
using System.Data.OleDb;

namespace Belvara.Auftrag.AboNtData
{
    /// <summary>
    /// Represents a records in table 'Abo_AdressenVariablen '
    /// </summary>
    public class Abo_adressenvariablen : DataRecord
    {

        /// <summary>
        /// Represents the content of the field 'Abonr'
        /// </summary>
        public string Abonr;

        /// <summary>
        /// Represents the content of the field 'Feldbezeichnung'
        /// </summary>
        public string Feldbezeichnung;

        /// <summary>
        /// Represents the content of the field 'Bezeichnung'
        /// </summary>
        public string Bezeichnung;

        /// <summary>
        /// Represents the content of the field 'Inhalt'
        /// </summary>
        public string Inhalt;

        /// <summary>
        /// Only the table name is set, and every string field starts as null, so an Insert straight
        /// after construction writes a row of four NULLs.
        /// </summary>
        public Abo_adressenvariablen(TorroVel.Data.IDatabase pDatabase) : base(pDatabase)
        {
            this.m_TableName = "Abo_AdressenVariablen";
        }

      
        public OleDbParameter Parameter__AboNr()
        {
            // Each of the four parameters has this shape: only null becomes DBNull.Value, and an
            // empty string is sent as an empty value.
            OleDbParameter lParameter = new OleDbParameter("AboNr", OleDbType.VarChar, 10);
            if (this.Abonr == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Abonr;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__Feldbezeichnung()
        {
            OleDbParameter lParameter = new OleDbParameter("Feldbezeichnung", OleDbType.VarChar, 50);
            if (this.Feldbezeichnung == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Feldbezeichnung;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__Bezeichnung()
        {
            OleDbParameter lParameter = new OleDbParameter("Bezeichnung", OleDbType.VarChar, 50);
            if (this.Bezeichnung == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Bezeichnung;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__Inhalt()
        {
            OleDbParameter lParameter = new OleDbParameter("Inhalt", OleDbType.VarChar, 50);
            if (this.Inhalt == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Inhalt;
            }
            return lParameter;
        }

        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand cmd = conn.CreateCommand())
            {
                // String.Format receives no arguments and the text has no braces, so the SQL is
                // used as written; the four placeholders take the Add calls below in order.
                cmd.CommandText = String.Format("INSERT INTO Abo_AdressenVariablen ([AboNr], [Feldbezeichnung], [Bezeichnung], [Inhalt]) VALUES (?, ?, ?, ?)");
                cmd.Parameters.Add(this.Parameter__AboNr());
                cmd.Parameters.Add(this.Parameter__Feldbezeichnung());
                cmd.Parameters.Add(this.Parameter__Bezeichnung());
                cmd.Parameters.Add(this.Parameter__Inhalt());

                // A count of zero or less ends in a plain Exception. No check for an existing row
                // with the same AboNr and Feldbezeichnung runs beforehand, so whether duplicates
                // are rejected depends on the table itself.
                if (cmd.ExecuteNonQuery() <= 0)
                {
                    throw new Exception("Cannot insert Abo_AdressenVariablen ");
                }
            }
        }

        /// <summary>
        /// Reads the four columns by the same names that the INSERT uses, so a record read here can
        /// be passed to Insert unchanged to write a copy of the row.
        /// </summary>
        public override void ReadData(DbDataReader reader)
        {
            this.Abonr = this.ReadString(reader, "AboNr");
            this.Feldbezeichnung = this.ReadString(reader, "Feldbezeichnung");
            this.Bezeichnung = this.ReadString(reader, "Bezeichnung");
            this.Inhalt = this.ReadString(reader, "Inhalt");
        }


    }

}
