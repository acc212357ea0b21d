/*
 * Maps one row of the OP table between public fields and the database. The key field is Opnr, not
 * Id: Insert writes the other seventeen columns through positional parameters, then reads the
 * generated identity into Opnr, and ReadData fills all eighteen fields from a reader by column
 * name. Each Parameter__ method turns one field into a typed OleDbParameter. Null strings become
 * DBNull, the three dates become NULL when their year is 1800 or less, and integers and the
 * Boolean are always sent as values.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;
using TorroVel;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
    public class Op
         : DataRecord
    {
        /// <summary>
        /// Key of the OP row; Insert leaves it out of the INSERT and sets it from the identity
        /// query afterwards.
        /// </summary>
        public Int32 Opnr;
        public Int32 Headnr;
        public String Doknr;
        public Int32 Adrdnr;
        /// <summary>
        /// DokDat and Faellig use the same rule when written: a year of 1800 or less stands for "no
        /// date".
        /// </summary>
        public DateTime Dokdat;
        public String Rechnungsart;
        public String Esrnr;
        public String Bezeichnung;
        public String Referenz;
        public String Zbid;
        public String Uebergeben;
        /// <summary>
        /// A plain Boolean, so it is always written as true or false and never as NULL.
        /// </summary>
        public Boolean Checked;
        public DateTime Faellig;
        public String Bankid;
        public String Bankkto;
        public String Zahlungsart;
        public String Iban;
        public String Erechnungsart;

        public Op(IDatabase pDatabase)
            :base(pDatabase)
        {
            // The table name is "OP", which differs in case from the class name; the INSERT text
            // and the identity query use the same spelling.
            m_TableName = "OP";
        }

        public OleDbParameter Parameter__OPNr()
        {
            // Insert does not use this parameter, because the database supplies OPNr; it is there
            // for commands that need the key.
            return new OleDbParameter("OPNr", OleDbType.Integer, 4) { Value = Opnr };
        }

        public OleDbParameter Parameter__HeadNr()
        {
            return new OleDbParameter("HeadNr", OleDbType.Integer, 4) { Value = Headnr };
        }

        public OleDbParameter Parameter__DokNr()
        {
            OleDbParameter result = new OleDbParameter("DokNr", OleDbType.VarChar, 15);
            if (Doknr != null)
            { result.Value = Doknr; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__AdrdNr()
        {
            return new OleDbParameter("AdrdNr", OleDbType.Integer, 4) { Value = Adrdnr };
        }

        public OleDbParameter Parameter__DokDat()
        {
            OleDbParameter result = new OleDbParameter("DokDat", OleDbType.Date, 6);
            // For example, an Op created without setting Dokdat has Year 1 and writes NULL; a date
            // in year 1801 or later is sent unchanged.
            if (Dokdat.Year > 1800)
            { result.Value = Dokdat; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__Rechnungsart()
        {
            // Declared with size 1, the smallest string column in this record.
            OleDbParameter result = new OleDbParameter("Rechnungsart", OleDbType.VarChar, 1);
            if (Rechnungsart != null)
            { result.Value = Rechnungsart; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__ESRNr()
        {
            OleDbParameter result = new OleDbParameter("ESRNr", OleDbType.VarChar, 59);
            if (Esrnr != null)
            { result.Value = Esrnr; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__Bezeichnung()
        {
            OleDbParameter result = new OleDbParameter("Bezeichnung", OleDbType.VarChar, 50);
            if (Bezeichnung != null)
            { result.Value = Bezeichnung; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__Referenz()
        {
            OleDbParameter result = new OleDbParameter("Referenz", OleDbType.VarChar, 27);
            if (Referenz != null)
            { result.Value = Referenz; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__ZbId()
        {
            OleDbParameter result = new OleDbParameter("ZbId", OleDbType.VarChar, 5);
            if (Zbid != null)
            { result.Value = Zbid; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__uebergeben()
        {
            OleDbParameter result = new OleDbParameter("uebergeben", OleDbType.VarChar, 5);
            if (Uebergeben != null)
            { result.Value = Uebergeben; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__checked()
        {
            // Bound as OleDbType.Boolean with size 1; the value goes straight from the field.
            return new OleDbParameter("checked", OleDbType.Boolean, 1) { Value = Checked };
        }

        public OleDbParameter Parameter__Faellig()
        {
            OleDbParameter result = new OleDbParameter("Faellig", OleDbType.Date, 6);
            // Same year test as DokDat: an unset Faellig is written as NULL.
            if (Faellig.Year > 1800)
            { result.Value = Faellig; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__BankId()
        {
            OleDbParameter result = new OleDbParameter("BankId", OleDbType.VarChar, 13);
            if (Bankid != null)
            { result.Value = Bankid; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__BankKto()
        {
            OleDbParameter result = new OleDbParameter("BankKto", OleDbType.VarChar, 25);
            if (Bankkto != null)
            { result.Value = Bankkto; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__Zahlungsart()
        {
            OleDbParameter result = new OleDbParameter("Zahlungsart", OleDbType.VarChar, 50);
            if (Zahlungsart != null)
            { result.Value = Zahlungsart; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__IBAN()
        {
            OleDbParameter result = new OleDbParameter("IBAN", OleDbType.VarChar, 34);
            if (Iban != null)
            { result.Value = Iban; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__ERechnungsart()
        {
            OleDbParameter result = new OleDbParameter("ERechnungsart", OleDbType.VarChar, 20);
            if (Erechnungsart != null)
            { result.Value = Erechnungsart; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

      
        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand command = conn.CreateCommand())
            {
                // Seventeen placeholders, one for each column named here; OleDb matches them by
                // position, so the Add calls below must keep this exact order, and adding a column
                // means changing both lists together.
                command.CommandText = String.Format("INSERT INTO OP (HeadNr, DokNr, AdrdNr, DokDat, Rechnungsart, ESRNr, Bezeichnung, Referenz, ZbId, uebergeben, checked, Faellig, BankId, BankKto, Zahlungsart, IBAN, ERechnungsart) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
                command.Parameters.Add(Parameter__HeadNr());
                command.Parameters.Add(Parameter__DokNr());
                command.Parameters.Add(Parameter__AdrdNr());
                command.Parameters.Add(Parameter__DokDat());
                command.Parameters.Add(Parameter__Rechnungsart());
                command.Parameters.Add(Parameter__ESRNr());
                command.Parameters.Add(Parameter__Bezeichnung());
                command.Parameters.Add(Parameter__Referenz());
                command.Parameters.Add(Parameter__ZbId());
                command.Parameters.Add(Parameter__uebergeben());
                // The Boolean sits between the string uebergeben and the date Faellig in both the
                // column list and the Add order.
                command.Parameters.Add(Parameter__checked());
                command.Parameters.Add(Parameter__Faellig());
                command.Parameters.Add(Parameter__BankId());
                command.Parameters.Add(Parameter__BankKto());
                command.Parameters.Add(Parameter__Zahlungsart());
                command.Parameters.Add(Parameter__IBAN());
                command.Parameters.Add(Parameter__ERechnungsart());

                // If no row is reported, the method throws and skips the identity read, so Opnr
                // keeps its earlier value.
                if (command.ExecuteNonQuery() <= 0)
                {
                    throw new Exception("Cannot insert OP ");
                }
                // Reuses the command on the same connection to read back the key of the row just
                // inserted, using SQL supplied by the database object for "OP".
                command.CommandText = m_pDatabase.GetCommand__ReadIdentity("OP");
                // The scalar comes back as an object, so Convert.ToInt32 turns it into the Int32
                // key stored in Opnr.
                Opnr = Convert.ToInt32(command.ExecuteScalar());
            }
        }


        /// <summary>
        /// Fills each field from the column of the same name that the Parameter__ methods use,
        /// including OPNr, which Insert never writes itself.
        /// </summary>
        public override void ReadData(DbDataReader reader)
        {
            Opnr = ReadInt32(reader, "OPNr");
            Headnr = ReadInt32(reader, "HeadNr");
            Doknr = ReadString(reader, "DokNr");
            Adrdnr = ReadInt32(reader, "AdrdNr");
            Dokdat = ReadDateTime(reader, "DokDat");
            Rechnungsart = ReadString(reader, "Rechnungsart");
            Esrnr = ReadString(reader, "ESRNr");
            Bezeichnung = ReadString(reader, "Bezeichnung");
            Referenz = ReadString(reader, "Referenz");
            Zbid = ReadString(reader, "ZbId");
            Uebergeben = ReadString(reader, "uebergeben");
            // ReadBoolean fills Checked, the only Boolean field, from the checked column.
            Checked = ReadBoolean(reader, "checked");
            Faellig = ReadDateTime(reader, "Faellig");
            Bankid = ReadString(reader, "BankId");
            Bankkto = ReadString(reader, "BankKto");
            Zahlungsart = ReadString(reader, "Zahlungsart");
            Iban = ReadString(reader, "IBAN");
            Erechnungsart = ReadString(reader, "ERechnungsart");
        }
    }
}
