/*
 * Maps one row of the Titel table to a record object. ReadData fills Id and Bezeichnung from a
 * reader row. Insert writes Bezeichnung through a positional OleDb parameter, then reads the
 * database-generated key back into Id.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
    // Belvara.Auftrag.MandantData

    public class Titel : DataRecord
    {
        // Fields

        public int Id;
        public string Bezeichnung;

        // Membership

        public Titel(IDatabase pDatabase)
            : base(pDatabase)
        {
            // The table name is kept in the base-class field m_TableName, but Insert also spells
            // "Titel" out literally in its SQL and identity call, so a rename must change all
            // three.
            this.m_TableName = "Titel";
        }

        public OleDbParameter Parameter__ID()
        {
            OleDbParameter param = new OleDbParameter("ID", OleDbType.Integer, 4);

            param.Value = Id;

            return param;
        }

        public OleDbParameter Parameter__Bezeichnung()
        {
            OleDbParameter param = new OleDbParameter("Bezeichnung", OleDbType.VarChar, 41);

            // A null string becomes DBNull so the column receives SQL NULL; Id needs no such check
            // because an int field cannot be null.
            if (Bezeichnung != null)
                param.Value = Bezeichnung;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand Command = conn.CreateCommand())
            {
                // Id is left out of the column list because the database assigns it, and the
                // single ? is bound by position.
                Command.CommandText = string.Format("INSERT INTO Titel (Bezeichnung) VALUES (?)");

                Command.Parameters.Add(Parameter__Bezeichnung());

                // If no row is affected, the method throws and Id keeps its previous value.
                if (Command.ExecuteNonQuery() <= 0)
                    throw new System.Exception("Cannot insert Titel ");

                // The same command and connection run the identity query right after the insert,
                // and its scalar result becomes Id.
                Command.CommandText = m_pDatabase.GetCommand__ReadIdentity("Titel");

                this.Id = Convert.ToInt32(Command.ExecuteScalar());
            }
        }
        public override void ReadData(DbDataReader reader)
        {
            this.Id = ReadInt32(reader, "ID");
            this.Bezeichnung = this.ReadString(reader, "Bezeichnung");;
        }
    }
}
