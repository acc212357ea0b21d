/*
 * Maps one row of the Abo_Abolauf table onto eleven public fields and moves it to or from an OLE
 * DB database. ReadData fills the fields from the reader's current row by column name. Insert
 * builds one OleDbParameter per field through the Parameter__ methods and adds them in the same
 * order as the columns in its INSERT text, because the "?" placeholders are matched by position. A
 * null string, or a date whose year is 1800 or earlier, is sent as NULL; the integer AdrNr is
 * always sent as its value. The record keeps no connection of its own, so the caller passes an
 * open OleDbConnection to Insert.
 */
using TorroVel.Data;
using System;
using System.Data.Common;
using System.Data.OleDb;

namespace Belvara.Auftrag.AboNtData
{
    /// <summary>
    /// Represents a records in table 'Abo_Abolauf '
    /// </summary>
    public class Abo_abolauf : DataRecord
    {

        /// <summary>
        /// Represents the content of the field 'AdrNr'
        /// </summary>
        public Int32 Adrnr;

        /// <summary>
        /// Represents the content of the field 'Kdnr'
        /// </summary>
        public string Kdnr;

        /// <summary>
        /// Represents the content of the field 'Firma'
        /// </summary>
        public string Firma;

        /// <summary>
        /// Represents the content of the field 'Plz'
        /// </summary>
        public string Plz;

        /// <summary>
        /// Represents the content of the field 'Ort'
        /// </summary>
        public string Ort;

        /// <summary>
        /// Represents the content of the field 'Code'
        /// </summary>
        public string Code;

        /// <summary>
        /// Represents the content of the field 'Id_zahlbed'
        /// </summary>
        public string Id_zahlbed;

        /// <summary>
        /// Represents the content of the field 'Markiert'
        /// </summary>
        public string Markiert;

        /// <summary>
        /// Represents the content of the field 'Abc_kunde'
        /// </summary>
        public string Abc_kunde;

        /// <summary>
        /// Represents the content of the field 'Mutation'
        /// </summary>
        public DateTime Mutation;

        /// <summary>
        /// Represents the content of the field 'Sprachcode'
        /// </summary>
        public string Sprachcode;

        /// <summary>
        /// The base constructor runs first with the database object, and only then is the table
        /// name stored, so the base constructor itself runs before m_TableName holds this value.
        /// </summary>
        public Abo_abolauf(TorroVel.Data.IDatabase pDatabase) : base(pDatabase)
        {
            this.m_TableName = "Abo_Abolauf";
        }

      
        /// <summary>
        /// AdrNr is an Int32 and cannot be null, so there is no NULL branch: a record whose AdrNr
        /// was never set is inserted with 0, not NULL.
        /// </summary>
        public OleDbParameter Parameter__AdrNr()
        {
            return new OleDbParameter("AdrNr", OleDbType.Integer, 10)
            {
                Value = this.Adrnr
            };
        }

        public OleDbParameter Parameter__Kdnr()
        {
            // Every string parameter below has this shape: a null field is replaced by
            // DBNull.Value, which is how ADO.NET expresses SQL NULL in a parameter, while an empty
            // string is not null and is sent as an empty value.
            OleDbParameter lParameter = new OleDbParameter("Kdnr", OleDbType.VarChar, 10);
            if (this.Kdnr == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Kdnr;
            }
            return lParameter;
        }

        public OleDbParameter Parameter__Firma()
        {
            OleDbParameter lParameter = new OleDbParameter("Firma", OleDbType.VarChar, 40);
            if (this.Firma == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Firma;
            }
            return lParameter;
        }

        public OleDbParameter Parameter__PLZ()
        {
            OleDbParameter lParameter = new OleDbParameter("PLZ", OleDbType.VarChar, 10);
            if (this.Plz == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Plz;
            }
            return lParameter;
        }

        public OleDbParameter Parameter__Ort()
        {
            OleDbParameter lParameter = new OleDbParameter("Ort", OleDbType.VarChar, 40);
            if (this.Ort == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Ort;
            }
            return lParameter;
        }

        public OleDbParameter Parameter__Code()
        {
            OleDbParameter lParameter = new OleDbParameter("Code", OleDbType.VarChar, 20);
            if (this.Code == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Code;
            }
            return lParameter;
        }

        public OleDbParameter Parameter__ID_ZahlBed()
        {
            OleDbParameter lParameter = new OleDbParameter("ID_ZahlBed", OleDbType.VarChar, 5);
            if (this.Id_zahlbed == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Id_zahlbed;
            }
            return lParameter;
        }

        public OleDbParameter Parameter__Markiert()
        {
            OleDbParameter lParameter = new OleDbParameter("Markiert", OleDbType.VarChar, 10);
            if (this.Markiert == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Markiert;
            }
            return lParameter;
        }

        public OleDbParameter Parameter__ABCKunde()
        {
            // The column name contains a hyphen; here it only labels the parameter, and in the
            // INSERT text the square brackets keep [ABC-Kunde] a single identifier rather than a
            // subtraction.
            OleDbParameter lParameter = new OleDbParameter("ABC-Kunde", OleDbType.VarChar, 1);
            if ((this.Abc_kunde == null))
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Abc_kunde;
            }
            return lParameter;
        }
        
        public OleDbParameter Parameter__Mutation()
        {
            OleDbParameter lParameter = new OleDbParameter("Mutation", OleDbType.Date, 19);
            // DateTime is a value type, so an unset Mutation holds DateTime.MinValue in year 1
            // rather than null; any year up to and including 1800 counts as empty and goes out as
            // NULL. Example: 0001-01-01 and 1800-12-31 both give NULL, while 1801-01-01 is sent
            // unchanged.
            if (this.Mutation.Year <= 1800)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Mutation;
            }
            return lParameter;
        }

        public OleDbParameter Parameter__SprachCode()
        {
            // SprachCode is the last placeholder in the INSERT, so its Add call has to stay last.
            OleDbParameter lParameter = new OleDbParameter("SprachCode", OleDbType.VarChar, 1);
            if (this.Sprachcode == null)
            {
                lParameter.Value = DBNull.Value;
            }
            else
            {
                lParameter.Value = this.Sprachcode;
            }
            return lParameter;
        }
        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand cmd = conn.CreateCommand())
            {
                // String.Format gets no arguments and the text has no braces, so the SQL passes
                // through unchanged. Its eleven placeholders take the eleven Add calls below in
                // order.
                cmd.CommandText = String.Format("INSERT INTO Abo_Abolauf ([AdrNr], [Kdnr], [Firma], [PLZ], [Ort], [Code], [ID_ZahlBed], [Markiert], [ABC-Kunde], [Mutation], [SprachCode]) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
                cmd.Parameters.Add(this.Parameter__AdrNr());
                cmd.Parameters.Add(this.Parameter__Kdnr());
                cmd.Parameters.Add(this.Parameter__Firma());
                cmd.Parameters.Add(this.Parameter__PLZ());
                cmd.Parameters.Add(this.Parameter__Ort());
                cmd.Parameters.Add(this.Parameter__Code());
                cmd.Parameters.Add(this.Parameter__ID_ZahlBed());
                cmd.Parameters.Add(this.Parameter__Markiert());
                cmd.Parameters.Add(this.Parameter__ABCKunde());
                cmd.Parameters.Add(this.Parameter__Mutation());
                cmd.Parameters.Add(this.Parameter__SprachCode());

                // ExecuteNonQuery returns the number of affected rows; a count of zero or less is
                // treated as failure and raised as a plain Exception. The using block still
                // disposes the command on that path.
                if (cmd.ExecuteNonQuery() <= 0)
                {
                    throw new Exception("Cannot insert Abo_Abolauf ");
                }
            }
        }

        /// <summary>
        /// Copies each column of the reader's current row into its field by column name, so the
        /// reader must already be positioned on a row. The names match the INSERT column list, so a
        /// record read here and then passed to Insert writes the same eleven columns into a new
        /// row.
        /// </summary>
        public override void ReadData(DbDataReader reader)
        {
            this.Adrnr = DataRecord.ReadInt32(reader, "AdrNr");
            this.Kdnr = this.ReadString(reader, "Kdnr");
            this.Firma = this.ReadString(reader, "Firma");
            this.Plz = this.ReadString(reader, "PLZ");
            this.Ort = this.ReadString(reader, "Ort");
            this.Code = this.ReadString(reader, "Code");
            this.Id_zahlbed = this.ReadString(reader, "ID_ZahlBed");
            this.Markiert = this.ReadString(reader, "Markiert");
            this.Abc_kunde = this.ReadString(reader, "ABC-Kunde");
            this.Mutation = DataRecord.ReadDateTime(reader, "Mutation");
            this.Sprachcode = this.ReadString(reader, "SprachCode");
        }

    }

}
