/*
 * Maps one row of the Tempus table, an Id plus three text fields, to public fields and back.
 * ReadData copies the columns in by name. Insert writes Data, Tabelle and FeldName as a new row,
 * then reuses its command to fetch the generated identity into Id. Each string parameter is
 * declared as VarChar of size 50 and turns a null field into DBNull.
 */
using TorroVel.Data;
using System;
using System.Data.OleDb;

namespace Belvara.Auftrag.MandantData
{
    public class Tempus : DataRecord
    {
        public int Id;
        public string Data;
        public string Tabelle;
        public string Feldname;

        public Tempus(IDatabase pDatabase) : base(pDatabase)
        {
            m_TableName = "Tempus";
        }

        public OleDbParameter Parameter__ID()
        {
            return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = Id };
        }

        public OleDbParameter Parameter__Data()
        {
            OleDbParameter ret = new OleDbParameter("Data", OleDbType.VarChar, 50);
            // Null maps to DBNull.Value so the column stores SQL NULL, while an empty string is
            // sent as it is.
            if (Data == null)
            {
                ret.Value = DBNull.Value;
            }
            else
            {
                ret.Value = Data;
            }
            return ret;
        }

        public OleDbParameter Parameter__Tabelle()
        {
            OleDbParameter ret = new OleDbParameter("Tabelle", OleDbType.VarChar, 50);
            if (Tabelle == null)
            {
                ret.Value = DBNull.Value;
            }
            else
            {
                ret.Value = Tabelle;
            }
            return ret;
        }

        public OleDbParameter Parameter__FeldName()
        {
            OleDbParameter ret = new OleDbParameter("FeldName", OleDbType.VarChar, 50);
            if (Feldname == null)
            {
                ret.Value = DBNull.Value;
            }
            else
            {
                ret.Value = Feldname;
            }
            return ret;
        }

        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand cmd = conn.CreateCommand())
            {
                // The placeholders are positional, so the Add order below must stay Data, Tabelle,
                // FeldName to match the column list.
                cmd.CommandText = string.Format("INSERT INTO Tempus (Data, Tabelle, FeldName) VALUES (?, ?, ?)");
                cmd.Parameters.Add(Parameter__Data());
                cmd.Parameters.Add(Parameter__Tabelle());
                cmd.Parameters.Add(Parameter__FeldName());
                // A result of zero rows throws, so Id is updated only after a row was actually
                // written.
                if (cmd.ExecuteNonQuery() <= 0)
                {
                    throw new System.Exception("Cannot insert Tempus ");
                }
                else
                {
                    cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("Tempus");
                    // Convert.ToInt32 turns the scalar returned by the identity query into the int
                    // stored in Id.
                    Id = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
        }

        public override void ReadData(System.Data.Common.DbDataReader reader)
        {
            Id = ReadInt32(reader, "ID");
            Data = ReadString(reader, "Data");
            Tabelle = ReadString(reader, "Tabelle");
            Feldname = ReadString(reader, "FeldName");
        }
    }
}
