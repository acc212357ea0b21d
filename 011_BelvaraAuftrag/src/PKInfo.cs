/*
 * Loads one row of ID, PKNr and AdressID from the PKKredi or the PKDebi table, chosen by a type
 * code, into fields that the properties expose and callers may overwrite.
 */
using System;
using System.Data.OleDb;

namespace Belvara.Auftrag
{

    public class PKInfo
    {

        private int m_Id;
        private int m_PkNr;
        private string m_AdressID;

        public void Load(string PKType, int pkNr, OleDbConnection belvaraConnection)
        {
            OleDbCommand pkInfoSet;

            // Only "L" selects PKKredi, and trimming plus upper-casing lets " l " match too; any
            // other code, empty included, selects PKDebi. A null PKType throws here.
            if (PKType.Trim().ToUpper() == "L")
                pkInfoSet = new OleDbCommand(String.Format("SELECT ID, PKNr, AdressID FROM PKKredi WHERE PKNr = {0};", pkNr), belvaraConnection);
            else
                pkInfoSet = new OleDbCommand(String.Format("SELECT ID, PKNr, AdressID FROM PKDebi WHERE PKNr = {0};", pkNr), belvaraConnection);

            using (pkInfoSet)
            {
                OleDbDataReader pkInfoReader = pkInfoSet.ExecuteReader(System.Data.CommandBehavior.SingleRow);
                // With no matching row the fields keep their earlier values, zero and null on a
                // fresh instance.
                if (pkInfoReader.Read())
                {
                    m_Id = pkInfoReader.GetInt32(0);
                    m_PkNr = pkInfoReader.GetInt32(1);
                    m_AdressID = pkInfoReader.GetString(2);
                }

                pkInfoReader.Close();
            }
        }

        public int ID
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public int PKNr
        {
            get { return m_PkNr; }
            set { m_PkNr = value; }
        }

        public string AdressID
        {
            get { return m_AdressID; }
            set { m_AdressID = value; }
        }

    }
}
