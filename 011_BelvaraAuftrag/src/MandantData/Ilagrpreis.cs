using TorroVel.Data;
using System;
using System.Data.OleDb;
using System.Linq;

namespace Belvara.Auftrag.MandantData
{
    /// <summary>
    /// Class representing the table iLagrPreis
    /// </summary>
    public class Ilagrpreis : DataRecord
    {
        /// <summary>
        /// Numeric value corresponding to the column 'ID'
        /// </summary>
        public int Id;

        /// <summary>
        /// Numeric value corresponding to the column 'PKNr'
        /// </summary>
        public int Pknr;

        /// <summary>
        /// Text value corresponding to the column 'ArtNr'
        /// </summary>
        public string Artnr;

        /// <summary>
        /// Text value corresponding to the column 'KdGrp'
        /// </summary>
        public string Kdgrp;

        /// <summary>
        /// Numeric value corresponding to the column 'VP'
        /// </summary>
        public decimal Vp;

        /// <summary>
        /// Numeric value corresponding to the column 'Rabatt'
        /// </summary>
        public decimal Rabatt;

        /// <summary>
        /// Constructor of Ilagrpreis
        /// </summary>
        /// <param name="pDatabase">Database object</param>
        public Ilagrpreis(IDatabase pDatabase) : base(pDatabase)
        {
            m_TableName = "iLagrPreis";
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'ID'
        /// </summary>
        public OleDbParameter Parameter__ID()
        {
            // This parameter is not used by Insert, because ID is the identity column the database
            // assigns.
            OleDbParameter parameter = new OleDbParameter("ID", OleDbType.Integer, 4);
            parameter.Value = this.Id;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'PKNr'
        /// </summary>
        public OleDbParameter Parameter__PKNr()
        {
            OleDbParameter parameter = new OleDbParameter("PKNr", OleDbType.Integer, 4);
            parameter.Value = this.Pknr;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'ArtNr'
        /// </summary>
        public OleDbParameter Parameter__ArtNr()
        {
            OleDbParameter parameter = new OleDbParameter("ArtNr", OleDbType.VarChar, 20);
            if (this.Artnr == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Artnr;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'KdGrp'
        /// </summary>
        public OleDbParameter Parameter__KdGrp()
        {
            OleDbParameter parameter = new OleDbParameter("KdGrp", OleDbType.VarChar, 20);
            // A null customer group is stored as SQL NULL, while an empty string is stored as an
            // empty string. Lookups must take both cases into account.
            if (this.Kdgrp == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Kdgrp;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'VP'
        /// </summary>
        public OleDbParameter Parameter__VP()
        {
            // The decimal price and discount are sent as Double, so they may lose decimal
            // precision when stored.
            OleDbParameter parameter = new OleDbParameter("VP", OleDbType.Double, 8);
            parameter.Value = this.Vp;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'Rabatt'
        /// </summary>
        public OleDbParameter Parameter__Rabatt()
        {
            OleDbParameter parameter = new OleDbParameter("Rabatt", OleDbType.Double, 8);
            parameter.Value = this.Rabatt;
            return parameter;
        }

        /// <summary>
        /// Inserts the data in a the table iLagrPreis of the mandant database. The field 'ID' is set to the last generated
        /// identity value by the database and set to this data object.
        /// </summary>
        /// <param name="conn">Connection to the database</param>
        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand cmd = conn.CreateCommand())
            {
                // Parameters bind by position in the order PKNr, ArtNr, KdGrp, VP, Rabatt, and the
                // Add calls below must follow that same order. ID is omitted because the database
                // generates it as the identity.
                cmd.CommandText = string.Format(@"INSERT INTO iLagrPreis (PKNr, ArtNr, KdGrp, VP, Rabatt) VALUES (?, ?, ?, ?, ?)");
                cmd.Parameters.Add(this.Parameter__PKNr());
                cmd.Parameters.Add(this.Parameter__ArtNr());
                cmd.Parameters.Add(this.Parameter__KdGrp());
                cmd.Parameters.Add(this.Parameter__VP());
                cmd.Parameters.Add(this.Parameter__Rabatt());
                // If no row was affected, the method throws, so Id is never assigned from a failed
                // insert.
                if (cmd.ExecuteNonQuery() <= 0) throw new System.Exception("Cannot insert iLagrPreis ");
                cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("iLagrPreis");
                // The new identity is taken from the same command and connection right after the
                // insert, and it is written back to Id. Id is only valid after Insert has
                // succeeded.
                Id = System.Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Reads the data from the reader object and set it to the member variable of the data object.
        /// </summary>
        /// <param name="reader">Reader created by a select statement</param>
        public override void ReadData(System.Data.Common.DbDataReader reader)
        {
            Id = ReadInt32(reader, "ID");
            Pknr = ReadInt32(reader, "PKNr");
            Artnr = ReadString(reader, "ArtNr");
            Kdgrp = ReadString(reader, "KdGrp");
            Vp = ReadDecimal(reader, "VP");
            Rabatt = ReadDecimal(reader, "Rabatt");
        }
    }
}
