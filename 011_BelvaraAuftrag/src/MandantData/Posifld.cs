/*
 * Maps one row of the PosiFld table onto public fields and moves it to and from the database over
 * OLE DB. Parameter__ methods wrap each field in a typed OleDbParameter and send null strings as
 * DBNull. Insert adds fifteen of these in the order of its positional column list, runs the
 * INSERT, and reads the generated key into Fldid through the identity query of the inherited
 * m_pDatabase. ReadData fills all sixteen fields, key included, from a reader by column name.
 */
namespace Belvara.Auftrag.MandantData
{
    /// <summary>
    /// Field values are plain public data. Nothing reaches the table until Insert runs, and
    /// ReadData replaces all of them at once.
    /// </summary>
    public class Posifld : TorroVel.Data.DataRecord
    {
        #region data members

        /// <summary>
        /// Key filled by the database. Insert leaves it out of the column list and assigns it from
        /// the identity query afterwards, and ReadData reads it from FldID.
        /// </summary>
        public int Fldid;
        /// <summary>
        /// Written to the ID column as an ordinary integer, separate from the Fldid key. An unset
        /// field is written as 0.
        /// </summary>
        public int Id;
        /// <summary>
        /// VarChar with a declared size of 20, like Sptitel, Onchange and Onclick. Null is sent as
        /// SQL NULL.
        /// </summary>
        public string Dbfldname;
        public string Sptitel;
        public int Dfltbreite;
        /// <summary>
        /// VarChar with a declared size of 10, like Dispformat.
        /// </summary>
        public string Fldtyp;
        /// <summary>
        /// Plain integer column. It is always written as a number, so 0 when unset.
        /// </summary>
        public int Color;
        public string Dispformat;
        /// <summary>
        /// The boolean fields from here to Standard each bind as an OLE DB Boolean parameter of
        /// size 1 and are read back through ReadBoolean.
        /// </summary>
        public bool Readnly;
        public bool Visible;
        public bool Button;
        public bool Picklist;
        public bool Standard;
        /// <summary>
        /// Onchange and Onclick are both VarChar of declared size 20, with null mapped to SQL NULL.
        /// </summary>
        public string Onchange;
        public string Onclick;
        /// <summary>
        /// Integer column Zusatz, written as 0 when unset.
        /// </summary>
        public int Zusatz;


        #endregion

        #region methods

        /// <summary>
        /// Hands the database object to the base record. Insert later uses the inherited
        /// m_pDatabase for its identity query.
        /// </summary>
        public Posifld(TorroVel.Data.IDatabase pDatabase)
            : base(pDatabase)
        {
            // The same table name appears literally in Insert's SQL and identity call, so the
            // three must stay in step.
            m_TableName = "PosiFld";
        }

        #region Parameters for insert and update

        /// <summary>
        /// Builds an Integer parameter from Fldid. Insert does not add it, since the database
        /// assigns FldID.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__FldID()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("FldID", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Fldid;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__ID()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("ID", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Id;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__DbFldname()
        {
            // A null string becomes DBNull.Value, which ADO.NET sends as SQL NULL. An empty string
            // is sent as an empty string.
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("DbFldname", System.Data.OleDb.OleDbType.VarChar, 20);
            if (Dbfldname == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Dbfldname;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__SpTitel()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("SpTitel", System.Data.OleDb.OleDbType.VarChar, 20);
            if (Sptitel == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Sptitel;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__DfltBreite()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("DfltBreite", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Dfltbreite;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__FldTyp()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("FldTyp", System.Data.OleDb.OleDbType.VarChar, 10);
            if (Fldtyp == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Fldtyp;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Color()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Color", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Color;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__DispFormat()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("DispFormat", System.Data.OleDb.OleDbType.VarChar, 10);
            if (Dispformat == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Dispformat;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Readnly()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Readnly", System.Data.OleDb.OleDbType.Boolean, 1);
            param.Value = this.Readnly;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Visible()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Visible", System.Data.OleDb.OleDbType.Boolean, 1);
            param.Value = this.Visible;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Button()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Button", System.Data.OleDb.OleDbType.Boolean, 1);
            param.Value = this.Button;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__PickList()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("PickList", System.Data.OleDb.OleDbType.Boolean, 1);
            param.Value = this.Picklist;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Standard()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Standard", System.Data.OleDb.OleDbType.Boolean, 1);
            param.Value = this.Standard;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__OnChange()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("OnChange", System.Data.OleDb.OleDbType.VarChar, 20);
            if (Onchange == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Onchange;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__OnClick()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("OnClick", System.Data.OleDb.OleDbType.VarChar, 20);
            if (Onclick == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Onclick;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Zusatz()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Zusatz", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Zusatz;
            return param;
        }

        #endregion

        public void Insert(System.Data.OleDb.OleDbConnection conn)
        {
            using (System.Data.OleDb.OleDbCommand cmd = conn.CreateCommand())
            {
                // The ? placeholders are bound by position, so the fifteen Add calls below must
                // match this column order one for one. FldID is omitted because the database
                // generates it.
                cmd.CommandText = string.Format("INSERT INTO PosiFld (ID, DbFldname, SpTitel, DfltBreite, FldTyp, Color, DispFormat, Readnly, Visible, Button, PickList, Standard, OnChange, OnClick, Zusatz) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
                cmd.Parameters.Add(Parameter__ID());
                cmd.Parameters.Add(Parameter__DbFldname());
                cmd.Parameters.Add(Parameter__SpTitel());
                cmd.Parameters.Add(Parameter__DfltBreite());
                cmd.Parameters.Add(Parameter__FldTyp());
                cmd.Parameters.Add(Parameter__Color());
                cmd.Parameters.Add(Parameter__DispFormat());
                cmd.Parameters.Add(Parameter__Readnly());
                cmd.Parameters.Add(Parameter__Visible());
                cmd.Parameters.Add(Parameter__Button());
                cmd.Parameters.Add(Parameter__PickList());
                cmd.Parameters.Add(Parameter__Standard());
                cmd.Parameters.Add(Parameter__OnChange());
                cmd.Parameters.Add(Parameter__OnClick());
                cmd.Parameters.Add(Parameter__Zusatz());

                // Zero or fewer affected rows aborts with an exception before the identity is
                // read, leaving Fldid unchanged.
                if (cmd.ExecuteNonQuery() <= 0)
                    throw new System.Exception("Cannot insert PosiFld ");

                // Read identity value
                cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("PosiFld");
                // Runs on the same command and connection right after the insert. Convert.ToInt32
                // turns whatever numeric type the identity query returns into the int key.
                Fldid = System.Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Reads all sixteen fields from the reader's current row by column name, so column order
        /// in the query does not matter. Unlike Insert, it also loads the FldID key.
        /// </summary>
        public override void ReadData(System.Data.Common.DbDataReader reader)
        {
            this.Fldid = ReadInt32(reader, "FldID");
            this.Id = ReadInt32(reader, "ID");
            this.Dbfldname = ReadString(reader, "DbFldname");
            this.Sptitel = ReadString(reader, "SpTitel");
            this.Dfltbreite = ReadInt32(reader, "DfltBreite");
            this.Fldtyp = ReadString(reader, "FldTyp");
            this.Color = ReadInt32(reader, "Color");
            this.Dispformat = ReadString(reader, "DispFormat");
            this.Readnly = ReadBoolean(reader, "Readnly");
            this.Visible = ReadBoolean(reader, "Visible");
            this.Button = ReadBoolean(reader, "Button");
            this.Picklist = ReadBoolean(reader, "PickList");
            this.Standard = ReadBoolean(reader, "Standard");
            this.Onchange = ReadString(reader, "OnChange");
            this.Onclick = ReadString(reader, "OnClick");
            this.Zusatz = ReadInt32(reader, "Zusatz");
        }

        #endregion
    }
}
