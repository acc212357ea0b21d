using TorroVel.Data;
using System;
using System.Data.OleDb;
using System.Linq;

namespace Belvara.Auftrag.MandantData
{
    /// <summary>
    /// Class representing the historic positions
    /// </summary>
    public class Hposi : DataRecord
    {
        /// <summary>
        /// Numeric value corresponding to the column 'PosiNr'
        /// </summary>
        public int Posinr;

        /// <summary>
        /// Numeric value corresponding to the column 'HistoryNr'
        /// </summary>
        public int Historynr;

        /// <summary>
        /// Numeric value corresponding to the column 'HeadNr'
        /// </summary>
        public int Headnr;

        /// <summary>
        /// Numeric value corresponding to the column 'HeadPosNr'
        /// </summary>
        public decimal Headposnr;

        /// <summary>
        /// Numeric value corresponding to the column 'GrpNr'
        /// </summary>
        public decimal Grpnr;

        /// <summary>
        /// Text value corresponding to the column 'GrpStatus'
        /// </summary>
        public string Grpstatus;

        /// <summary>
        /// Numeric value corresponding to the column 'Autom_ArtikelNr'
        /// </summary>
        public int Autom_artikelnr;

        /// <summary>
        /// Text value corresponding to the column 'ArtNr'
        /// </summary>
        public string Artnr;

        /// <summary>
        /// Text value corresponding to the column 'ArtBez'
        /// </summary>
        public string Artbez;

        /// <summary>
        /// Numeric value corresponding to the column 'Anz'
        /// </summary>
        public decimal Anz;

        /// <summary>
        /// Numeric value corresponding to the column 'o_Anz'
        /// </summary>
        public decimal O_anz;

        /// <summary>
        /// Text value corresponding to the column 'Mengeneinheit'
        /// </summary>
        public string Mengeneinheit;

        /// <summary>
        /// Numeric value corresponding to the column 'EP'
        /// </summary>
        public decimal Ep;

        /// <summary>
        /// Numeric value corresponding to the column 'VP'
        /// </summary>
        public decimal Vp;

        /// <summary>
        /// Numeric value corresponding to the column 'Rabatt'
        /// </summary>
        public decimal Rabatt;

        /// <summary>
        /// Text value corresponding to the column 'MWSTCode'
        /// </summary>
        public string Mwstcode;

        /// <summary>
        /// Text value corresponding to the column 'ErtragsKonto'
        /// </summary>
        public string Ertragskonto;

        /// <summary>
        /// Text value corresponding to the column 'Kostenstelle'
        /// </summary>
        public string Kostenstelle;

        /// <summary>
        /// Numeric value corresponding to the column 'PosiTot'
        /// </summary>
        public decimal Positot;

        /// <summary>
        /// Numeric value corresponding to the column 'PosiTotLW'
        /// </summary>
        public decimal Positotlw;

        /// <summary>
        /// Numeric value corresponding to the column 'MWStBtrg'
        /// </summary>
        public decimal Mwstbtrg;

        /// <summary>
        /// Numeric value corresponding to the column 'MWStBtrgLW'
        /// </summary>
        public decimal Mwstbtrglw;

        /// <summary>
        /// Text value corresponding to the column 'PosiTyp'
        /// </summary>
        public string Posityp;

        /// <summary>
        /// Text value corresponding to the column 'PosiSteuerung'
        /// </summary>
        public string Posisteuerung;

        /// <summary>
        /// Numeric value corresponding to the column 'Marge'
        /// </summary>
        public decimal Marge;

        /// <summary>
        /// Numeric value corresponding to the column 'Einzelgewicht'
        /// </summary>
        public decimal Einzelgewicht;

        /// <summary>
        /// Numeric value corresponding to the column 'TotalGewicht'
        /// </summary>
        public decimal Totalgewicht;

        /// <summary>
        /// Numeric value corresponding to the column 'SerNrID'
        /// </summary>
        public int Sernrid;

        /// <summary>
        /// Text value corresponding to the column 'SerNr'
        /// </summary>
        public string Sernr;

        /// <summary>
        /// Numeric value corresponding to the column 'Verkaufseinheit'
        /// </summary>
        public decimal Verkaufseinheit;

        /// <summary>
        /// Numeric value corresponding to the column 'StklisteLinks'
        /// </summary>
        public int Stklistelinks;

        /// <summary>
        /// Numeric value corresponding to the column 'StklisteRechts'
        /// </summary>
        public int Stklisterechts;

        /// <summary>
        /// Numeric value corresponding to the column 'StklisteGrundMenge'
        /// </summary>
        public decimal Stklistegrundmenge;

        /// <summary>
        /// Numeric value corresponding to the column 'StklisteNichtLager'
        /// </summary>
        public int Stklistenichtlager;

        /// <summary>
        /// Text value corresponding to the column 'PosiNum'
        /// </summary>
        public string Posinum;

        /// <summary>
        /// Text value corresponding to the column 'SubNum'
        /// </summary>
        public string Subnum;

        /// <summary>
        /// Numeric value corresponding to the column 'PosArtikelTyp'
        /// </summary>
        public byte Posartikeltyp;

        /// <summary>
        /// Numeric value corresponding to the column 'PosLagerVerbuchung'
        /// </summary>
        public byte Poslagerverbuchung;

        /// <summary>
        /// Numeric value corresponding to the column 'TeillieferPosiNr'
        /// </summary>
        public int Teillieferposinr;

        /// <summary>
        /// Numeric value corresponding to the column 'Bestellmenge'
        /// </summary>
        public decimal Bestellmenge;

        /// <summary>
        /// Numeric value corresponding to the column 'Geliefert'
        /// </summary>
        public decimal Geliefert;

        /// <summary>
        /// Numeric value corresponding to the column 'Ausstand'
        /// </summary>
        public decimal Ausstand;

        /// <summary>
        /// Numeric value corresponding to the column 'Liefermenge'
        /// </summary>
        public decimal Liefermenge;

        /// <summary>
        /// Text value corresponding to the column 'MemPosi'
        /// </summary>
        public string Memposi;

        /// <summary>
        /// Numeric value corresponding to the column 'FormelnID'
        /// </summary>
        public int Formelnid;

        /// <summary>
        /// Logical value corresponding to the column 'nichtRabatt'
        /// </summary>
        public bool Nichtrabatt;

        /// <summary>
        /// Logical value corresponding to the column 'nichtZuschlag'
        /// </summary>
        public bool Nichtzuschlag;

        /// <summary>
        /// Constructor of Hposi
        /// </summary>
        /// <param name="pDatabase">Database object</param>
        public Hposi(IDatabase pDatabase) : base(pDatabase)
        {
            // The table name is kept in the base class for its shared logic. It must stay equal to
            // the literal used in Insert and in the identity lookup.
            m_TableName = "HPOSI";
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'PosiNr'
        /// </summary>
        public OleDbParameter Parameter__PosiNr()
        {
            // This parameter is built for completeness only: Insert never adds it, because the
            // database assigns PosiNr on insert.
            OleDbParameter parameter = new OleDbParameter("PosiNr", OleDbType.Integer, 4);
            parameter.Value = this.Posinr;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'HistoryNr'
        /// </summary>
        public OleDbParameter Parameter__HistoryNr()
        {
            OleDbParameter parameter = new OleDbParameter("HistoryNr", OleDbType.Integer, 4);
            parameter.Value = this.Historynr;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'HeadNr'
        /// </summary>
        public OleDbParameter Parameter__HeadNr()
        {
            OleDbParameter parameter = new OleDbParameter("HeadNr", OleDbType.Integer, 4);
            parameter.Value = this.Headnr;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'HeadPosNr'
        /// </summary>
        public OleDbParameter Parameter__HeadPosNr()
        {
            // Decimal fields are sent as OleDbType.Double, so they take on binary floating-point
            // precision when stored. For example, 0.1m goes out as the nearest double. Amounts
            // read back through ReadDecimal may differ from the original in the last digits.
            OleDbParameter parameter = new OleDbParameter("HeadPosNr", OleDbType.Double, 8);
            parameter.Value = this.Headposnr;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'GrpNr'
        /// </summary>
        public OleDbParameter Parameter__GrpNr()
        {
            OleDbParameter parameter = new OleDbParameter("GrpNr", OleDbType.Double, 8);
            parameter.Value = this.Grpnr;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'GrpStatus'
        /// </summary>
        public OleDbParameter Parameter__GrpStatus()
        {
            // A null string is sent as DBNull so the column stores SQL NULL. A null value on an
            // OLE DB parameter is not treated as NULL in the same way. An empty string is not
            // converted and is stored as an empty string. The same rule holds for every text
            // parameter in this class.
            OleDbParameter parameter = new OleDbParameter("GrpStatus", OleDbType.VarChar, 5);
            if (this.Grpstatus == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Grpstatus;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'Autom_ArtikelNr'
        /// </summary>
        public OleDbParameter Parameter__Autom_ArtikelNr()
        {
            OleDbParameter parameter = new OleDbParameter("Autom_ArtikelNr", OleDbType.Integer, 4);
            parameter.Value = this.Autom_artikelnr;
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
        /// Generates a OleDbParameter corresponding to the column 'ArtBez'
        /// </summary>
        public OleDbParameter Parameter__ArtBez()
        {
            // The size of 65500 lets long descriptions be bound as LongVarChar, where a VarChar of
            // that size would not be. The size also bounds how much text the parameter carries.
            OleDbParameter parameter = new OleDbParameter("ArtBez", OleDbType.LongVarChar, 65500);
            if (this.Artbez == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Artbez;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'Anz'
        /// </summary>
        public OleDbParameter Parameter__Anz()
        {
            OleDbParameter parameter = new OleDbParameter("Anz", OleDbType.Double, 8);
            parameter.Value = this.Anz;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'o_Anz'
        /// </summary>
        public OleDbParameter Parameter__o_Anz()
        {
            OleDbParameter parameter = new OleDbParameter("o_Anz", OleDbType.Double, 8);
            parameter.Value = this.O_anz;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'Mengeneinheit'
        /// </summary>
        public OleDbParameter Parameter__Mengeneinheit()
        {
            OleDbParameter parameter = new OleDbParameter("Mengeneinheit", OleDbType.VarChar, 8);
            if (this.Mengeneinheit == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Mengeneinheit;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'EP'
        /// </summary>
        public OleDbParameter Parameter__EP()
        {
            OleDbParameter parameter = new OleDbParameter("EP", OleDbType.Double, 8);
            parameter.Value = this.Ep;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'VP'
        /// </summary>
        public OleDbParameter Parameter__VP()
        {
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
        /// Generates a OleDbParameter corresponding to the column 'MWSTCode'
        /// </summary>
        public OleDbParameter Parameter__MWSTCode()
        {
            OleDbParameter parameter = new OleDbParameter("MWSTCode", OleDbType.VarChar, 5);
            if (this.Mwstcode == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Mwstcode;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'ErtragsKonto'
        /// </summary>
        public OleDbParameter Parameter__ErtragsKonto()
        {
            OleDbParameter parameter = new OleDbParameter("ErtragsKonto", OleDbType.VarChar, 13);
            if (this.Ertragskonto == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Ertragskonto;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'Kostenstelle'
        /// </summary>
        public OleDbParameter Parameter__Kostenstelle()
        {
            OleDbParameter parameter = new OleDbParameter("Kostenstelle", OleDbType.VarChar, 13);
            if (this.Kostenstelle == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Kostenstelle;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'PosiTot'
        /// </summary>
        public OleDbParameter Parameter__PosiTot()
        {
            OleDbParameter parameter = new OleDbParameter("PosiTot", OleDbType.Double, 8);
            parameter.Value = this.Positot;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'PosiTotLW'
        /// </summary>
        public OleDbParameter Parameter__PosiTotLW()
        {
            OleDbParameter parameter = new OleDbParameter("PosiTotLW", OleDbType.Double, 8);
            parameter.Value = this.Positotlw;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'MWStBtrg'
        /// </summary>
        public OleDbParameter Parameter__MWStBtrg()
        {
            OleDbParameter parameter = new OleDbParameter("MWStBtrg", OleDbType.Double, 8);
            parameter.Value = this.Mwstbtrg;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'MWStBtrgLW'
        /// </summary>
        public OleDbParameter Parameter__MWStBtrgLW()
        {
            OleDbParameter parameter = new OleDbParameter("MWStBtrgLW", OleDbType.Double, 8);
            parameter.Value = this.Mwstbtrglw;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'PosiTyp'
        /// </summary>
        public OleDbParameter Parameter__PosiTyp()
        {
            // The size is 1, so only the first character is meant to be stored. Longer values
            // depend on the provider, which may truncate them or reject the insert.
            OleDbParameter parameter = new OleDbParameter("PosiTyp", OleDbType.VarChar, 1);
            if (this.Posityp == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Posityp;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'PosiSteuerung'
        /// </summary>
        public OleDbParameter Parameter__PosiSteuerung()
        {
            OleDbParameter parameter = new OleDbParameter("PosiSteuerung", OleDbType.VarChar, 1);
            if (this.Posisteuerung == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Posisteuerung;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'Marge'
        /// </summary>
        public OleDbParameter Parameter__Marge()
        {
            OleDbParameter parameter = new OleDbParameter("Marge", OleDbType.Double, 8);
            parameter.Value = this.Marge;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'Einzelgewicht'
        /// </summary>
        public OleDbParameter Parameter__Einzelgewicht()
        {
            OleDbParameter parameter = new OleDbParameter("Einzelgewicht", OleDbType.Double, 8);
            parameter.Value = this.Einzelgewicht;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'TotalGewicht'
        /// </summary>
        public OleDbParameter Parameter__TotalGewicht()
        {
            OleDbParameter parameter = new OleDbParameter("TotalGewicht", OleDbType.Double, 8);
            parameter.Value = this.Totalgewicht;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'SerNrID'
        /// </summary>
        public OleDbParameter Parameter__SerNrID()
        {
            OleDbParameter parameter = new OleDbParameter("SerNrID", OleDbType.Integer, 4);
            parameter.Value = this.Sernrid;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'SerNr'
        /// </summary>
        public OleDbParameter Parameter__SerNr()
        {
            OleDbParameter parameter = new OleDbParameter("SerNr", OleDbType.VarChar, 30);
            if (this.Sernr == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Sernr;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'Verkaufseinheit'
        /// </summary>
        public OleDbParameter Parameter__Verkaufseinheit()
        {
            OleDbParameter parameter = new OleDbParameter("Verkaufseinheit", OleDbType.Double, 8);
            parameter.Value = this.Verkaufseinheit;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'StklisteLinks'
        /// </summary>
        public OleDbParameter Parameter__StklisteLinks()
        {
            OleDbParameter parameter = new OleDbParameter("StklisteLinks", OleDbType.Integer, 4);
            parameter.Value = this.Stklistelinks;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'StklisteRechts'
        /// </summary>
        public OleDbParameter Parameter__StklisteRechts()
        {
            OleDbParameter parameter = new OleDbParameter("StklisteRechts", OleDbType.Integer, 4);
            parameter.Value = this.Stklisterechts;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'StklisteGrundMenge'
        /// </summary>
        public OleDbParameter Parameter__StklisteGrundMenge()
        {
            OleDbParameter parameter = new OleDbParameter("StklisteGrundMenge", OleDbType.Double, 8);
            parameter.Value = this.Stklistegrundmenge;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'StklisteNichtLager'
        /// </summary>
        public OleDbParameter Parameter__StklisteNichtLager()
        {
            OleDbParameter parameter = new OleDbParameter("StklisteNichtLager", OleDbType.Integer, 4);
            parameter.Value = this.Stklistenichtlager;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'PosiNum'
        /// </summary>
        public OleDbParameter Parameter__PosiNum()
        {
            OleDbParameter parameter = new OleDbParameter("PosiNum", OleDbType.VarChar, 50);
            if (this.Posinum == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Posinum;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'SubNum'
        /// </summary>
        public OleDbParameter Parameter__SubNum()
        {
            OleDbParameter parameter = new OleDbParameter("SubNum", OleDbType.VarChar, 50);
            if (this.Subnum == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Subnum;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'PosArtikelTyp'
        /// </summary>
        public OleDbParameter Parameter__PosArtikelTyp()
        {
            // The byte field maps to UnsignedTinyInt, so the stored range is 0 to 255, the same range as a
            // C# byte.
            OleDbParameter parameter = new OleDbParameter("PosArtikelTyp", OleDbType.UnsignedTinyInt, 1);
            parameter.Value = this.Posartikeltyp;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'PosLagerVerbuchung'
        /// </summary>
        public OleDbParameter Parameter__PosLagerVerbuchung()
        {
            OleDbParameter parameter = new OleDbParameter("PosLagerVerbuchung", OleDbType.UnsignedTinyInt, 1);
            parameter.Value = this.Poslagerverbuchung;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'TeillieferPosiNr'
        /// </summary>
        public OleDbParameter Parameter__TeillieferPosiNr()
        {
            OleDbParameter parameter = new OleDbParameter("TeillieferPosiNr", OleDbType.Integer, 4);
            parameter.Value = this.Teillieferposinr;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'Bestellmenge'
        /// </summary>
        public OleDbParameter Parameter__Bestellmenge()
        {
            OleDbParameter parameter = new OleDbParameter("Bestellmenge", OleDbType.Double, 8);
            parameter.Value = this.Bestellmenge;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'Geliefert'
        /// </summary>
        public OleDbParameter Parameter__Geliefert()
        {
            OleDbParameter parameter = new OleDbParameter("Geliefert", OleDbType.Double, 8);
            parameter.Value = this.Geliefert;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'Ausstand'
        /// </summary>
        public OleDbParameter Parameter__Ausstand()
        {
            OleDbParameter parameter = new OleDbParameter("Ausstand", OleDbType.Double, 8);
            parameter.Value = this.Ausstand;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'Liefermenge'
        /// </summary>
        public OleDbParameter Parameter__Liefermenge()
        {
            OleDbParameter parameter = new OleDbParameter("Liefermenge", OleDbType.Double, 8);
            parameter.Value = this.Liefermenge;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'MemPosi'
        /// </summary>
        public OleDbParameter Parameter__MemPosi()
        {
            OleDbParameter parameter = new OleDbParameter("MemPosi", OleDbType.LongVarChar, 65500);
            if (this.Memposi == null)
                parameter.Value = System.DBNull.Value;
            else
                parameter.Value = this.Memposi;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'FormelnID'
        /// </summary>
        public OleDbParameter Parameter__FormelnID()
        {
            OleDbParameter parameter = new OleDbParameter("FormelnID", OleDbType.Integer, 4);
            parameter.Value = this.Formelnid;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'nichtRabatt'
        /// </summary>
        public OleDbParameter Parameter__nichtRabatt()
        {
            // The bool fields are sent as OleDbType.Boolean. An unset field goes to the database
            // as false, never as NULL.
            OleDbParameter parameter = new OleDbParameter("nichtRabatt", OleDbType.Boolean, 1);
            parameter.Value = this.Nichtrabatt;
            return parameter;
        }

        /// <summary>
        /// Generates a OleDbParameter corresponding to the column 'nichtZuschlag'
        /// </summary>
        public OleDbParameter Parameter__nichtZuschlag()
        {
            OleDbParameter parameter = new OleDbParameter("nichtZuschlag", OleDbType.Boolean, 1);
            parameter.Value = this.Nichtzuschlag;
            return parameter;
        }

        /// <summary>
        /// Inserts the data in a the table HPOSI of the mandant database. The field 'PosiNr' is set to the last generated
        /// identity value by the database and set to this data object.
        /// </summary>
        /// <param name="conn">Connection to the database</param>
        public void Insert(OleDbConnection conn)
        {
            // The command is disposed at the end of the using block. The connection is not: it
            // must already be open, and it stays owned by the caller.
            using (OleDbCommand cmd = conn.CreateCommand())
            {
                // OLE DB binds "?" placeholders by position, not by name, so the order of the
                // Parameters.Add calls below must match this column list exactly. Inserting a
                // column here without adding its parameter at the same index shifts every later
                // value into the wrong column. PosiNr is left out because the database generates
                // it as the identity.
                cmd.CommandText = string.Format(@"INSERT INTO HPOSI (HistoryNr, HeadNr, HeadPosNr, GrpNr, GrpStatus, Autom_ArtikelNr, ArtNr, ArtBez, Anz, o_Anz, Mengeneinheit, EP, VP, Rabatt, MWSTCode, ErtragsKonto, Kostenstelle, PosiTot, PosiTotLW, MWStBtrg, MWStBtrgLW, PosiTyp, PosiSteuerung, Marge, Einzelgewicht, TotalGewicht, SerNrID, SerNr, Verkaufseinheit, StklisteLinks, StklisteRechts, StklisteGrundMenge, StklisteNichtLager, PosiNum, SubNum, PosArtikelTyp, PosLagerVerbuchung, TeillieferPosiNr, Bestellmenge, Geliefert, Ausstand, Liefermenge, MemPosi, FormelnID, nichtRabatt, nichtZuschlag) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
                cmd.Parameters.Add(this.Parameter__HistoryNr());
                cmd.Parameters.Add(this.Parameter__HeadNr());
                cmd.Parameters.Add(this.Parameter__HeadPosNr());
                cmd.Parameters.Add(this.Parameter__GrpNr());
                cmd.Parameters.Add(this.Parameter__GrpStatus());
                cmd.Parameters.Add(this.Parameter__Autom_ArtikelNr());
                cmd.Parameters.Add(this.Parameter__ArtNr());
                cmd.Parameters.Add(this.Parameter__ArtBez());
                cmd.Parameters.Add(this.Parameter__Anz());
                cmd.Parameters.Add(this.Parameter__o_Anz());
                cmd.Parameters.Add(this.Parameter__Mengeneinheit());
                cmd.Parameters.Add(this.Parameter__EP());
                cmd.Parameters.Add(this.Parameter__VP());
                cmd.Parameters.Add(this.Parameter__Rabatt());
                cmd.Parameters.Add(this.Parameter__MWSTCode());
                cmd.Parameters.Add(this.Parameter__ErtragsKonto());
                cmd.Parameters.Add(this.Parameter__Kostenstelle());
                cmd.Parameters.Add(this.Parameter__PosiTot());
                cmd.Parameters.Add(this.Parameter__PosiTotLW());
                cmd.Parameters.Add(this.Parameter__MWStBtrg());
                cmd.Parameters.Add(this.Parameter__MWStBtrgLW());
                cmd.Parameters.Add(this.Parameter__PosiTyp());
                cmd.Parameters.Add(this.Parameter__PosiSteuerung());
                cmd.Parameters.Add(this.Parameter__Marge());
                cmd.Parameters.Add(this.Parameter__Einzelgewicht());
                cmd.Parameters.Add(this.Parameter__TotalGewicht());
                cmd.Parameters.Add(this.Parameter__SerNrID());
                cmd.Parameters.Add(this.Parameter__SerNr());
                cmd.Parameters.Add(this.Parameter__Verkaufseinheit());
                cmd.Parameters.Add(this.Parameter__StklisteLinks());
                cmd.Parameters.Add(this.Parameter__StklisteRechts());
                cmd.Parameters.Add(this.Parameter__StklisteGrundMenge());
                cmd.Parameters.Add(this.Parameter__StklisteNichtLager());
                cmd.Parameters.Add(this.Parameter__PosiNum());
                cmd.Parameters.Add(this.Parameter__SubNum());
                cmd.Parameters.Add(this.Parameter__PosArtikelTyp());
                cmd.Parameters.Add(this.Parameter__PosLagerVerbuchung());
                cmd.Parameters.Add(this.Parameter__TeillieferPosiNr());
                cmd.Parameters.Add(this.Parameter__Bestellmenge());
                cmd.Parameters.Add(this.Parameter__Geliefert());
                cmd.Parameters.Add(this.Parameter__Ausstand());
                cmd.Parameters.Add(this.Parameter__Liefermenge());
                cmd.Parameters.Add(this.Parameter__MemPosi());
                cmd.Parameters.Add(this.Parameter__FormelnID());
                cmd.Parameters.Add(this.Parameter__nichtRabatt());
                cmd.Parameters.Add(this.Parameter__nichtZuschlag());
                // ExecuteNonQuery returns the number of affected rows. Zero or less means nothing
                // was written, so the method throws before reading an identity that would belong
                // to no row of this insert.
                if (cmd.ExecuteNonQuery() <= 0) throw new System.Exception("Cannot insert HPOSI ");
                // The identity is read on the same command, and so on the same connection, right
                // after the insert. It has to stay on this connection and come directly after the
                // insert, or the value read may belong to another row. The SQL text comes from the
                // database object, so this class does not depend on one engine's identity syntax.
                cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("HPOSI");
                // Convert.ToInt32 is applied because ExecuteScalar returns object and the identity
                // may come back as a wider or decimal numeric type. A null or DBNull result would
                // not yield a valid key here.
                Posinr = System.Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Reads the data from the reader object and set it to the member variable of the data object.
        /// </summary>
        /// <param name="reader">Reader created by a select statement</param>
        public override void ReadData(System.Data.Common.DbDataReader reader)
        {
            // Values are read by column name, so the column order of the select does not matter,
            // but every column named here must be present in the reader. How NULL columns are
            // mapped depends on the base class Read helpers.
            Posinr = ReadInt32(reader, "PosiNr");
            Historynr = ReadInt32(reader, "HistoryNr");
            Headnr = ReadInt32(reader, "HeadNr");
            // HeadPosNr and GrpNr are decimal in the record, although each is a number. The
            // database sends them as Double, and they are converted back here.
            Headposnr = ReadDecimal(reader, "HeadPosNr");
            Grpnr = ReadDecimal(reader, "GrpNr");
            Grpstatus = ReadString(reader, "GrpStatus");
            Autom_artikelnr = ReadInt32(reader, "Autom_ArtikelNr");
            Artnr = ReadString(reader, "ArtNr");
            Artbez = ReadString(reader, "ArtBez");
            Anz = ReadDecimal(reader, "Anz");
            O_anz = ReadDecimal(reader, "o_Anz");
            Mengeneinheit = ReadString(reader, "Mengeneinheit");
            Ep = ReadDecimal(reader, "EP");
            Vp = ReadDecimal(reader, "VP");
            Rabatt = ReadDecimal(reader, "Rabatt");
            Mwstcode = ReadString(reader, "MWSTCode");
            Ertragskonto = ReadString(reader, "ErtragsKonto");
            Kostenstelle = ReadString(reader, "Kostenstelle");
            Positot = ReadDecimal(reader, "PosiTot");
            Positotlw = ReadDecimal(reader, "PosiTotLW");
            Mwstbtrg = ReadDecimal(reader, "MWStBtrg");
            Mwstbtrglw = ReadDecimal(reader, "MWStBtrgLW");
            Posityp = ReadString(reader, "PosiTyp");
            Posisteuerung = ReadString(reader, "PosiSteuerung");
            Marge = ReadDecimal(reader, "Marge");
            Einzelgewicht = ReadDecimal(reader, "Einzelgewicht");
            Totalgewicht = ReadDecimal(reader, "TotalGewicht");
            Sernrid = ReadInt32(reader, "SerNrID");
            Sernr = ReadString(reader, "SerNr");
            Verkaufseinheit = ReadDecimal(reader, "Verkaufseinheit");
            Stklistelinks = ReadInt32(reader, "StklisteLinks");
            Stklisterechts = ReadInt32(reader, "StklisteRechts");
            Stklistegrundmenge = ReadDecimal(reader, "StklisteGrundMenge");
            Stklistenichtlager = ReadInt32(reader, "StklisteNichtLager");
            Posinum = ReadString(reader, "PosiNum");
            Subnum = ReadString(reader, "SubNum");
            Posartikeltyp = ReadByte(reader, "PosArtikelTyp");
            Poslagerverbuchung = ReadByte(reader, "PosLagerVerbuchung");
            Teillieferposinr = ReadInt32(reader, "TeillieferPosiNr");
            Bestellmenge = ReadDecimal(reader, "Bestellmenge");
            Geliefert = ReadDecimal(reader, "Geliefert");
            Ausstand = ReadDecimal(reader, "Ausstand");
            Liefermenge = ReadDecimal(reader, "Liefermenge");
            Memposi = ReadString(reader, "MemPosi");
            Formelnid = ReadInt32(reader, "FormelnID");
            Nichtrabatt = ReadBoolean(reader, "nichtRabatt");
            Nichtzuschlag = ReadBoolean(reader, "nichtZuschlag");
        }
    }
}
