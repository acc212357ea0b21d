/*
 * Maps one MgRabatte row between public fields and the database. The constructor passes the
 * database to the DataRecord base and sets the table name. ReadData fills all nine fields from a
 * reader by column name. Insert builds a positional INSERT from the Parameter__ methods and then
 * reads the new identity back into Id, so the record can be filled and saved and then knows its
 * key.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;
using TorroVel;
using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
    public class Mgrabatte
         : DataRecord
    {
        /// <summary>
        /// Key column; Insert leaves it out of the column list and sets it afterwards from the
        /// identity query.
        /// </summary>
        public Int32 Id;
        public Int32 Pknr;
        public String Artnr;
        public String Kdgrp;
        public String Artgrp;
        public Decimal Bisanz;
        public Decimal Bisbtrg;
        public Decimal Vp;
        public Decimal Rabatt;

        public Mgrabatte(IDatabase pDatabase)
            :base(pDatabase)
        {
            // The base keeps the table name in this protected field, so every instance is tied to
            // MgRabatte.
            m_TableName = "MgRabatte";
        }

        public OleDbParameter Parameter__ID()
        {
            return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = Id };
        }

        public OleDbParameter Parameter__PKNr()
        {
            return new OleDbParameter("PKNr", OleDbType.Integer, 4) { Value = Pknr };
        }

        public OleDbParameter Parameter__ArtNr()
        {
            OleDbParameter result = new OleDbParameter("ArtNr", OleDbType.VarChar, 20);
            // A null string is sent as DBNull.Value, which the provider writes as SQL NULL; an
            // empty string is still sent as text.
            if (Artnr != null)
            { result.Value = Artnr; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__KdGrp()
        {
            OleDbParameter result = new OleDbParameter("KdGrp", OleDbType.VarChar, 20);
            if (Kdgrp != null)
            { result.Value = Kdgrp; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__ArtGrp()
        {
            OleDbParameter result = new OleDbParameter("ArtGrp", OleDbType.VarChar, 20);
            if (Artgrp != null)
            { result.Value = Artgrp; }
            else
            { result.Value = DBNull.Value; }
            return result;
        }

        public OleDbParameter Parameter__bisAnz()
        {
            // The Decimal field is bound as OleDbType.Double, so the provider converts it to a
            // double on the way to the column; the same holds for bisBtrg, VP and Rabatt.
            return new OleDbParameter("bisAnz", OleDbType.Double, 8) { Value = Bisanz };
        }

        public OleDbParameter Parameter__bisBtrg()
        {
            return new OleDbParameter("bisBtrg", OleDbType.Double, 8) { Value = Bisbtrg };
        }

        public OleDbParameter Parameter__VP()
        {
            return new OleDbParameter("VP", OleDbType.Double, 8) { Value = Vp };
        }

        public OleDbParameter Parameter__Rabatt()
        {
            return new OleDbParameter("Rabatt", OleDbType.Double, 8) { Value = Rabatt };
        }

      
        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand command = conn.CreateCommand())
            {
                // OleDb binds "?" placeholders by position, not by parameter name, so the Add
                // calls below must follow this column order exactly; ID is left out because the
                // database generates it.
                command.CommandText = String.Format("INSERT INTO MgRabatte (PKNr, ArtNr, KdGrp, ArtGrp, bisAnz, bisBtrg, VP, Rabatt) VALUES (?, ?, ?, ?, ?, ?, ?, ?)");
                command.Parameters.Add(Parameter__PKNr());
                command.Parameters.Add(Parameter__ArtNr());
                command.Parameters.Add(Parameter__KdGrp());
                command.Parameters.Add(Parameter__ArtGrp());
                command.Parameters.Add(Parameter__bisAnz());
                command.Parameters.Add(Parameter__bisBtrg());
                command.Parameters.Add(Parameter__VP());
                command.Parameters.Add(Parameter__Rabatt());

                // Zero affected rows throws before the identity read, so Id keeps whatever value
                // it had before the call.
                if (command.ExecuteNonQuery() <= 0)
                {
                    throw new Exception("Cannot insert MgRabatte ");
                }
                // The same command on the same connection is reused for the identity query; its
                // SQL text comes from the database object for this table.
                command.CommandText = m_pDatabase.GetCommand__ReadIdentity("MgRabatte");
                Id = Convert.ToInt32(command.ExecuteScalar());
            }
        }


        public override void ReadData(DbDataReader reader)
        {
            // Column names here match the names used in the Parameter__ methods, so a row read
            // back carries the same values Insert wrote, plus its ID.
            Id = ReadInt32(reader, "ID");
            Pknr = ReadInt32(reader, "PKNr");
            Artnr = ReadString(reader, "ArtNr");
            Kdgrp = ReadString(reader, "KdGrp");
            Artgrp = ReadString(reader, "ArtGrp");
            Bisanz = ReadDecimal(reader, "bisAnz");
            Bisbtrg = ReadDecimal(reader, "bisBtrg");
            Vp = ReadDecimal(reader, "VP");
            Rabatt = ReadDecimal(reader, "Rabatt");
        }
    }
}
