/*
 * Maps one row of the Teillieferung table to public fields and back. ReadData fills every field
 * from a data reader row, looking each column up by name. Insert writes all fields except Id as a
 * new row through positional OleDb parameters. Each Parameter__ method wraps one field in an
 * OleDbParameter with a database type and size, and the string methods send DBNull for a null
 * field. After a successful insert, the same command is reused to read the generated identity into
 * Id, so Id holds a database value only after Insert or ReadData has run.
 */
using TorroVel.Data;
using System;
using System.Data.OleDb;

namespace Belvara.Auftrag.MandantData
{
    public class Teillieferung : DataRecord
    {
        public int Id;
        public int Headnr;
        public int Posinr;
        /// <summary>
        /// Held as decimal in memory but sent as an 8-byte Double parameter and read back with
        /// ReadDecimal. The quantity fields Bestellmenge, Geliefert, Lagermenge and Lieferung
        /// follow the same pattern.
        /// </summary>
        public decimal Grpnr;
        public int Artid;
        public string Artnr;
        public string Artbez;
        public int Arttyp;
        public decimal Bestellmenge;
        public decimal Geliefert;
        public decimal Lagermenge;
        public decimal Lieferung;
        public bool Fiktivelagermenge;

        public Teillieferung(IDatabase pDatabase) : base(pDatabase)
        {
            // Insert and the identity lookup spell the table name out again rather than reading
            // this field.
            m_TableName = "Teillieferung";
        }
        
        public OleDbParameter Parameter__ID()
        {
            return new OleDbParameter("ID", OleDbType.Integer, 4) { Value = Id };
        }
        
        public OleDbParameter Parameter__HeadNr()
        {
            return new OleDbParameter("HeadNr", OleDbType.Integer, 4) { Value = Headnr };
        }
        
        public OleDbParameter Parameter__PosiNr()
        {
            return new OleDbParameter("PosiNr", OleDbType.Integer, 4) { Value = Posinr };
        }
        
        public OleDbParameter Parameter__GrpNr()
        {
            return new OleDbParameter("GrpNr", OleDbType.Double, 8) { Value = Grpnr };
        }
        
        public OleDbParameter Parameter__ArtID()
        {
            return new OleDbParameter("ArtID", OleDbType.Integer, 4) { Value = Artid };
        }
        
        public OleDbParameter Parameter__ArtNr()
        {
            OleDbParameter ret = new OleDbParameter("ArtNr", OleDbType.VarChar, 20);
            // A null string becomes DBNull.Value so the column is written as SQL NULL. An empty
            // string is passed through unchanged.
            if (Artnr == null) {
              ret.Value = DBNull.Value;
            } else {
              ret.Value = Artnr;
            }
            return ret;
        }
        
        public OleDbParameter Parameter__ArtBez()
        {
            OleDbParameter ret = new OleDbParameter("ArtBez", OleDbType.VarChar, 80);
            if (Artbez == null) {
              ret.Value = DBNull.Value;
            } else {
              ret.Value = Artbez;
            }
            return ret;
        }
        
        public OleDbParameter Parameter__ArtTyp()
        {
            return new OleDbParameter("ArtTyp", OleDbType.Integer, 4) { Value = Arttyp };
        }
        
        public OleDbParameter Parameter__BestellMenge()
        {
            return new OleDbParameter("BestellMenge", OleDbType.Double, 8) { Value = Bestellmenge };
        }
        
        public OleDbParameter Parameter__Geliefert()
        {
            return new OleDbParameter("Geliefert", OleDbType.Double, 8) { Value = Geliefert };
        }
        
        public OleDbParameter Parameter__LagerMenge()
        {
            return new OleDbParameter("LagerMenge", OleDbType.Double, 8) { Value = Lagermenge };
        }
        
        public OleDbParameter Parameter__Lieferung()
        {
            return new OleDbParameter("Lieferung", OleDbType.Double, 8) { Value = Lieferung };
        }
        
        public OleDbParameter Parameter__FiktiveLagerMenge()
        {
            // The bool is sent as a one-byte Boolean parameter.
            return new OleDbParameter("FiktiveLagerMenge", OleDbType.Boolean, 1) { Value = Fiktivelagermenge };
        }
        
        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand cmd = conn.CreateCommand())
            {
                // OleDb binds ? placeholders by position, not by parameter name, so the twelve Add
                // calls below must follow this column list exactly. ID is left out because the
                // database assigns it.
                cmd.CommandText = string.Format("INSERT INTO Teillieferung (HeadNr, PosiNr, GrpNr, ArtID, ArtNr, ArtBez, ArtTyp, BestellMenge, Geliefert, LagerMenge, Lieferung, FiktiveLagerMenge) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
                cmd.Parameters.Add(Parameter__HeadNr());
                cmd.Parameters.Add(Parameter__PosiNr());
                cmd.Parameters.Add(Parameter__GrpNr());
                cmd.Parameters.Add(Parameter__ArtID());
                cmd.Parameters.Add(Parameter__ArtNr());
                cmd.Parameters.Add(Parameter__ArtBez());
                cmd.Parameters.Add(Parameter__ArtTyp());
                cmd.Parameters.Add(Parameter__BestellMenge());
                cmd.Parameters.Add(Parameter__Geliefert());
                cmd.Parameters.Add(Parameter__LagerMenge());
                cmd.Parameters.Add(Parameter__Lieferung());
                cmd.Parameters.Add(Parameter__FiktiveLagerMenge());
                // Zero affected rows counts as failure and throws, leaving Id at its previous
                // value.
                if (cmd.ExecuteNonQuery() <= 0) {
                  throw new System.Exception("Cannot insert Teillieferung ");
                } else {
                  // The same command object runs the identity query, and m_pDatabase supplies the
                  // text for it. The parameters added above stay attached to the command.
                  cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("Teillieferung");
                  Id = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
        }
        
        public override void ReadData(System.Data.Common.DbDataReader reader)
        {
            // Columns are read by name, so the column order of the query that feeds the reader
            // does not matter.
            Id = ReadInt32(reader, "ID");
            Headnr = ReadInt32(reader, "HeadNr");
            Posinr = ReadInt32(reader, "PosiNr");
            Grpnr = ReadDecimal(reader, "GrpNr");
            Artid = ReadInt32(reader, "ArtID");
            Artnr = ReadString(reader, "ArtNr");
            Artbez = ReadString(reader, "ArtBez");
            Arttyp = ReadInt32(reader, "ArtTyp");
            Bestellmenge = ReadDecimal(reader, "BestellMenge");
            Geliefert = ReadDecimal(reader, "Geliefert");
            Lagermenge = ReadDecimal(reader, "LagerMenge");
            Lieferung = ReadDecimal(reader, "Lieferung");
            Fiktivelagermenge = ReadBoolean(reader, "FiktiveLagerMenge");
        }
    }
}
