/*
 * Maps one row of the TPOSI table to a record object with 46 public fields, one per column. Each
 * Parameter__ method wraps a single field in an OleDbParameter with a fixed OleDb type and size,
 * turning a null string into DBNull. Insert adds 45 of these parameters, every field except the
 * key Posinr, in the order of its column list. It runs the insert and then stores the
 * database-generated key in Posinr. ReadData goes the other way, copying each column of a reader
 * row into its field through helpers inherited from DataRecord.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;

using TorroVel.Data;

namespace Belvara.Auftrag.MandantData
{
    // Belvara.Auftrag.MandantData

    public class Tposi : DataRecord
    {
        // Fields

        public int Posinr;
        public int Headnr;
        /// <summary>
        /// Headposnr, Grpnr and the other decimal fields are held as decimal in memory but bound as
        /// OleDbType.Double with size 8. On insert they travel as 8-byte floating point, and
        /// ReadData reads them back through ReadDecimal.
        /// </summary>
        public decimal Headposnr;
        public decimal Grpnr;
        public string Grpstatus;
        public int Autom_artikelnr;
        public string Artnr;
        public string Artbez;
        public decimal Anz;
        public decimal O_anz;
        public string Mengeneinheit;
        public decimal Ep;
        public decimal Vp;
        public decimal Rabatt;
        public string Mwstcode;
        public string Ertragskonto;
        public string Kostenstelle;
        public decimal Positot;
        public decimal Positotlw;
        public decimal Mwstbtrg;
        public decimal Mwstbtrglw;
        public string Posityp;
        public string Posisteuerung;
        public decimal Marge;
        public decimal Einzelgewicht;
        public decimal Totalgewicht;
        public int Sernrid;
        public string Sernr;
        public decimal Verkaufseinheit;
        public int Stklistelinks;
        public int Stklisterechts;
        public decimal Stklistegrundmenge;
        public int Stklistenichtlager;
        public string Posinum;
        public string Subnum;
        /// <summary>
        /// PosArtikelTyp and PosLagerVerbuchung are single bytes, bound as UnsignedTinyInt, so values range
        /// from 0 to 255.
        /// </summary>
        public byte Posartikeltyp;
        public byte Poslagerverbuchung;
        public int Teillieferposinr;
        public decimal Bestellmenge;
        public decimal Geliefert;
        public decimal Ausstand;
        public decimal Liefermenge;
        public string Memposi;
        public int Formelnid;
        public bool Nichtrabatt;
        public bool Nichtzuschlag;

        // Membership

        public Tposi(IDatabase pDatabase)
            : base(pDatabase)
        {
            // The base class gets the table name through m_TableName, while Insert repeats "TPOSI"
            // as literal text in both the SQL and the identity call, so a rename must touch all
            // three.
            this.m_TableName = "TPOSI";
        }

        public OleDbParameter Parameter__PosiNr()
        {
            // Posinr is the generated key: this parameter is built like the others, but Insert
            // does not add it because the database assigns the value.
            OleDbParameter param = new OleDbParameter("PosiNr", OleDbType.Integer, 4);

            param.Value = Posinr;

            return param;
        }

        public OleDbParameter Parameter__HeadNr()
        {
            // Integer fields are bound as OleDbType.Integer with size 4, matching a 32-bit int. A
            // field that was never assigned sends 0, not NULL, because a value-type field cannot
            // hold null.
            OleDbParameter param = new OleDbParameter("HeadNr", OleDbType.Integer, 4);

            param.Value = Headnr;

            return param;
        }

        public OleDbParameter Parameter__HeadPosNr()
        {
            // For example, Headposnr = 2.5m goes to the provider as the double 2.5. A decimal with
            // more significant digits than a double can hold loses the extra digits on the way.
            OleDbParameter param = new OleDbParameter("HeadPosNr", OleDbType.Double, 8);

            param.Value = Headposnr;

            return param;
        }

        public OleDbParameter Parameter__GrpNr()
        {
            OleDbParameter param = new OleDbParameter("GrpNr", OleDbType.Double, 8);

            param.Value = Grpnr;

            return param;
        }

        public OleDbParameter Parameter__GrpStatus()
        {
            OleDbParameter param = new OleDbParameter("GrpStatus", OleDbType.VarChar, 5);

            // A null string becomes DBNull so the column is set to SQL NULL. An empty string is
            // not null and is sent as an empty value.
            if (Grpstatus != null)
                param.Value = Grpstatus;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__Autom_ArtikelNr()
        {
            OleDbParameter param = new OleDbParameter("Autom_ArtikelNr", OleDbType.Integer, 4);

            param.Value = Autom_artikelnr;

            return param;
        }

        public OleDbParameter Parameter__ArtNr()
        {
            // The size of 20 is the most characters this parameter carries for ArtNr; each string
            // parameter sets its own limit in the same way.
            OleDbParameter param = new OleDbParameter("ArtNr", OleDbType.VarChar, 20);

            if (Artnr != null)
                param.Value = Artnr;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__ArtBez()
        {
            // ArtBez and MemPosi are the two fields bound as LongVarChar with size 65500, for long
            // text. All other string fields use VarChar with small sizes.
            OleDbParameter param = new OleDbParameter("ArtBez", OleDbType.LongVarChar, 65500);

            if (Artbez != null)
                param.Value = Artbez;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__Anz()
        {
            // Anz and o_Anz are both bound as Double in the same way, and Insert adds them one
            // after the other in that order.
            OleDbParameter param = new OleDbParameter("Anz", OleDbType.Double, 8);

            param.Value = Anz;

            return param;
        }

        public OleDbParameter Parameter__o_Anz()
        {
            OleDbParameter param = new OleDbParameter("o_Anz", OleDbType.Double, 8);

            param.Value = O_anz;

            return param;
        }

        public OleDbParameter Parameter__Mengeneinheit()
        {
            OleDbParameter param = new OleDbParameter("Mengeneinheit", OleDbType.VarChar, 8);

            if (Mengeneinheit != null)
                param.Value = Mengeneinheit;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__EP()
        {
            // EP, VP and Rabatt follow the same Double pattern. Their values are taken from the
            // fields exactly as set, with no rounding or scaling here.
            OleDbParameter param = new OleDbParameter("EP", OleDbType.Double, 8);

            param.Value = Ep;

            return param;
        }

        public OleDbParameter Parameter__VP()
        {
            OleDbParameter param = new OleDbParameter("VP", OleDbType.Double, 8);

            param.Value = Vp;

            return param;
        }

        public OleDbParameter Parameter__Rabatt()
        {
            OleDbParameter param = new OleDbParameter("Rabatt", OleDbType.Double, 8);

            param.Value = Rabatt;

            return param;
        }

        public OleDbParameter Parameter__MWSTCode()
        {
            // MWSTCode allows at most 5 characters, the same limit as GrpStatus.
            OleDbParameter param = new OleDbParameter("MWSTCode", OleDbType.VarChar, 5);

            if (Mwstcode != null)
                param.Value = Mwstcode;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__ErtragsKonto()
        {
            // ErtragsKonto and Kostenstelle share the same VarChar size of 13.
            OleDbParameter param = new OleDbParameter("ErtragsKonto", OleDbType.VarChar, 13);

            if (Ertragskonto != null)
                param.Value = Ertragskonto;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__Kostenstelle()
        {
            OleDbParameter param = new OleDbParameter("Kostenstelle", OleDbType.VarChar, 13);

            if (Kostenstelle != null)
                param.Value = Kostenstelle;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__PosiTot()
        {
            // PosiTot and PosiTotLW, like MWStBtrg and MWStBtrgLW below, are plain copies of the
            // fields. No total or tax amount is computed here, so callers must fill them before
            // Insert.
            OleDbParameter param = new OleDbParameter("PosiTot", OleDbType.Double, 8);

            param.Value = Positot;

            return param;
        }

        public OleDbParameter Parameter__PosiTotLW()
        {
            OleDbParameter param = new OleDbParameter("PosiTotLW", OleDbType.Double, 8);

            param.Value = Positotlw;

            return param;
        }

        public OleDbParameter Parameter__MWStBtrg()
        {
            OleDbParameter param = new OleDbParameter("MWStBtrg", OleDbType.Double, 8);

            param.Value = Mwstbtrg;

            return param;
        }

        public OleDbParameter Parameter__MWStBtrgLW()
        {
            OleDbParameter param = new OleDbParameter("MWStBtrgLW", OleDbType.Double, 8);

            param.Value = Mwstbtrglw;

            return param;
        }

        public OleDbParameter Parameter__PosiTyp()
        {
            // PosiTyp and PosiSteuerung are VarChar with size 1, single-character columns. A null
            // field still becomes DBNull rather than an empty character.
            OleDbParameter param = new OleDbParameter("PosiTyp", OleDbType.VarChar, 1);

            if (Posityp != null)
                param.Value = Posityp;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__PosiSteuerung()
        {
            OleDbParameter param = new OleDbParameter("PosiSteuerung", OleDbType.VarChar, 1);

            if (Posisteuerung != null)
                param.Value = Posisteuerung;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__Marge()
        {
            OleDbParameter param = new OleDbParameter("Marge", OleDbType.Double, 8);

            param.Value = Marge;

            return param;
        }

        public OleDbParameter Parameter__Einzelgewicht()
        {
            OleDbParameter param = new OleDbParameter("Einzelgewicht", OleDbType.Double, 8);

            param.Value = Einzelgewicht;

            return param;
        }

        public OleDbParameter Parameter__TotalGewicht()
        {
            OleDbParameter param = new OleDbParameter("TotalGewicht", OleDbType.Double, 8);

            param.Value = Totalgewicht;

            return param;
        }

        public OleDbParameter Parameter__SerNrID()
        {
            // SerNrID is an int and is bound alone; the matching text SerNr has its own VarChar
            // parameter of size 30.
            OleDbParameter param = new OleDbParameter("SerNrID", OleDbType.Integer, 4);

            param.Value = Sernrid;

            return param;
        }

        public OleDbParameter Parameter__SerNr()
        {
            OleDbParameter param = new OleDbParameter("SerNr", OleDbType.VarChar, 30);

            if (Sernr != null)
                param.Value = Sernr;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__Verkaufseinheit()
        {
            OleDbParameter param = new OleDbParameter("Verkaufseinheit", OleDbType.Double, 8);

            param.Value = Verkaufseinheit;

            return param;
        }

        public OleDbParameter Parameter__StklisteLinks()
        {
            // The four Stkliste values mix types: StklisteLinks, StklisteRechts and
            // StklisteNichtLager are Integer, while StklisteGrundMenge is Double.
            OleDbParameter param = new OleDbParameter("StklisteLinks", OleDbType.Integer, 4);

            param.Value = Stklistelinks;

            return param;
        }

        public OleDbParameter Parameter__StklisteRechts()
        {
            OleDbParameter param = new OleDbParameter("StklisteRechts", OleDbType.Integer, 4);

            param.Value = Stklisterechts;

            return param;
        }

        public OleDbParameter Parameter__StklisteGrundMenge()
        {
            OleDbParameter param = new OleDbParameter("StklisteGrundMenge", OleDbType.Double, 8);

            param.Value = Stklistegrundmenge;

            return param;
        }

        public OleDbParameter Parameter__StklisteNichtLager()
        {
            OleDbParameter param = new OleDbParameter("StklisteNichtLager", OleDbType.Integer, 4);

            param.Value = Stklistenichtlager;

            return param;
        }

        public OleDbParameter Parameter__PosiNum()
        {
            // PosiNum and SubNum are strings of up to 50 characters with the same null-to-DBNull
            // handling.
            OleDbParameter param = new OleDbParameter("PosiNum", OleDbType.VarChar, 50);

            if (Posinum != null)
                param.Value = Posinum;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__SubNum()
        {
            OleDbParameter param = new OleDbParameter("SubNum", OleDbType.VarChar, 50);

            if (Subnum != null)
                param.Value = Subnum;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__PosArtikelTyp()
        {
            // The byte field goes out as OleDbType.UnsignedTinyInt with size 1 and comes back in
            // ReadData through ReadByte.
            OleDbParameter param = new OleDbParameter("PosArtikelTyp", OleDbType.UnsignedTinyInt, 1);

            param.Value = Posartikeltyp;

            return param;
        }

        public OleDbParameter Parameter__PosLagerVerbuchung()
        {
            OleDbParameter param = new OleDbParameter("PosLagerVerbuchung", OleDbType.UnsignedTinyInt, 1);

            param.Value = Poslagerverbuchung;

            return param;
        }

        public OleDbParameter Parameter__TeillieferPosiNr()
        {
            OleDbParameter param = new OleDbParameter("TeillieferPosiNr", OleDbType.Integer, 4);

            param.Value = Teillieferposinr;

            return param;
        }

        public OleDbParameter Parameter__Bestellmenge()
        {
            // Bestellmenge, Geliefert, Ausstand and Liefermenge are four independent Double
            // parameters. Nothing here keeps them consistent with each other, such as Ausstand
            // relative to the other two.
            OleDbParameter param = new OleDbParameter("Bestellmenge", OleDbType.Double, 8);

            param.Value = Bestellmenge;

            return param;
        }

        public OleDbParameter Parameter__Geliefert()
        {
            OleDbParameter param = new OleDbParameter("Geliefert", OleDbType.Double, 8);

            param.Value = Geliefert;

            return param;
        }

        public OleDbParameter Parameter__Ausstand()
        {
            OleDbParameter param = new OleDbParameter("Ausstand", OleDbType.Double, 8);

            param.Value = Ausstand;

            return param;
        }

        public OleDbParameter Parameter__Liefermenge()
        {
            OleDbParameter param = new OleDbParameter("Liefermenge", OleDbType.Double, 8);

            param.Value = Liefermenge;

            return param;
        }

        public OleDbParameter Parameter__MemPosi()
        {
            OleDbParameter param = new OleDbParameter("MemPosi", OleDbType.LongVarChar, 65500);

            if (Memposi != null)
                param.Value = Memposi;
            else
                param.Value = System.DBNull.Value;

            return param;
        }

        public OleDbParameter Parameter__FormelnID()
        {
            // FormelnID is sent as an int and follows the same rule as other ints: an unset field
            // sends 0, not NULL.
            OleDbParameter param = new OleDbParameter("FormelnID", OleDbType.Integer, 4);

            param.Value = Formelnid;

            return param;
        }

        public OleDbParameter Parameter__nichtRabatt()
        {
            // The bool fields are bound as OleDbType.Boolean. A record whose flag was never set
            // sends false.
            OleDbParameter param = new OleDbParameter("nichtRabatt", OleDbType.Boolean, 1);

            param.Value = Nichtrabatt;

            return param;
        }

        public OleDbParameter Parameter__nichtZuschlag()
        {
            OleDbParameter param = new OleDbParameter("nichtZuschlag", OleDbType.Boolean, 1);

            param.Value = Nichtzuschlag;

            return param;
        }

        public void Insert(OleDbConnection conn)
        {
            using (OleDbCommand Command = conn.CreateCommand())
            {
                // The OleDb ? placeholders are matched by position, not by the names given to the
                // parameters. The Parameters.Add calls below must therefore follow this column
                // list exactly.
                Command.CommandText = string.Format("INSERT INTO TPOSI (HeadNr, HeadPosNr, GrpNr, GrpStatus, Autom_ArtikelNr, ArtNr, ArtBez, Anz, o_Anz, Mengeneinheit, EP, VP, Rabatt, MWSTCode, ErtragsKonto, Kostenstelle, PosiTot, PosiTotLW, MWStBtrg, MWStBtrgLW, PosiTyp, PosiSteuerung, Marge, Einzelgewicht, TotalGewicht, SerNrID, SerNr, Verkaufseinheit, StklisteLinks, StklisteRechts, StklisteGrundMenge, StklisteNichtLager, PosiNum, SubNum, PosArtikelTyp, PosLagerVerbuchung, TeillieferPosiNr, Bestellmenge, Geliefert, Ausstand, Liefermenge, MemPosi, FormelnID, nichtRabatt, nichtZuschlag) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");

                // For example, adding GrpNr before HeadPosNr would write each value into the
                // other's column without any error. Both are Double, so the types would not reveal
                // the swap.
                Command.Parameters.Add(Parameter__HeadNr());
                Command.Parameters.Add(Parameter__HeadPosNr());
                Command.Parameters.Add(Parameter__GrpNr());
                Command.Parameters.Add(Parameter__GrpStatus());
                Command.Parameters.Add(Parameter__Autom_ArtikelNr());
                Command.Parameters.Add(Parameter__ArtNr());
                Command.Parameters.Add(Parameter__ArtBez());
                Command.Parameters.Add(Parameter__Anz());
                Command.Parameters.Add(Parameter__o_Anz());
                Command.Parameters.Add(Parameter__Mengeneinheit());
                Command.Parameters.Add(Parameter__EP());
                Command.Parameters.Add(Parameter__VP());
                Command.Parameters.Add(Parameter__Rabatt());
                Command.Parameters.Add(Parameter__MWSTCode());
                Command.Parameters.Add(Parameter__ErtragsKonto());
                Command.Parameters.Add(Parameter__Kostenstelle());
                Command.Parameters.Add(Parameter__PosiTot());
                Command.Parameters.Add(Parameter__PosiTotLW());
                Command.Parameters.Add(Parameter__MWStBtrg());
                Command.Parameters.Add(Parameter__MWStBtrgLW());
                Command.Parameters.Add(Parameter__PosiTyp());
                Command.Parameters.Add(Parameter__PosiSteuerung());
                Command.Parameters.Add(Parameter__Marge());
                Command.Parameters.Add(Parameter__Einzelgewicht());
                Command.Parameters.Add(Parameter__TotalGewicht());
                Command.Parameters.Add(Parameter__SerNrID());
                Command.Parameters.Add(Parameter__SerNr());
                Command.Parameters.Add(Parameter__Verkaufseinheit());
                Command.Parameters.Add(Parameter__StklisteLinks());
                Command.Parameters.Add(Parameter__StklisteRechts());
                Command.Parameters.Add(Parameter__StklisteGrundMenge());
                Command.Parameters.Add(Parameter__StklisteNichtLager());
                Command.Parameters.Add(Parameter__PosiNum());
                Command.Parameters.Add(Parameter__SubNum());
                Command.Parameters.Add(Parameter__PosArtikelTyp());
                Command.Parameters.Add(Parameter__PosLagerVerbuchung());
                Command.Parameters.Add(Parameter__TeillieferPosiNr());
                Command.Parameters.Add(Parameter__Bestellmenge());
                Command.Parameters.Add(Parameter__Geliefert());
                Command.Parameters.Add(Parameter__Ausstand());
                Command.Parameters.Add(Parameter__Liefermenge());
                Command.Parameters.Add(Parameter__MemPosi());
                Command.Parameters.Add(Parameter__FormelnID());
                Command.Parameters.Add(Parameter__nichtRabatt());
                // Parameter__PosiNr is not added here, since the key comes from the database; this
                // is why the list has 45 entries and not 46.
                Command.Parameters.Add(Parameter__nichtZuschlag());

                // ExecuteNonQuery returns the number of affected rows. Zero or less throws a plain
                // Exception, and Posinr then keeps its previous value.
                if (Command.ExecuteNonQuery() <= 0)
                    throw new System.Exception("Cannot insert TPOSI ");

                // CommandText is replaced on the same command, so the identity query runs on the
                // same connection right after the insert.
                Command.CommandText = m_pDatabase.GetCommand__ReadIdentity("TPOSI");

                // Convert.ToInt32 turns the scalar result into the key. A null result would give
                // 0, while a DBNull result would throw an InvalidCastException.
                this.Posinr = Convert.ToInt32(Command.ExecuteScalar());
            }
        }
        /// <summary>
        /// Each field is filled by passing its column name to an inherited helper. The reader's
        /// columns must carry these names, such as "PosiNr" and "o_Anz", for the row to load.
        /// </summary>
        public override void ReadData(DbDataReader reader)
        {
            this.Posinr = ReadInt32(reader, "PosiNr");
            this.Headnr = ReadInt32(reader, "HeadNr");
            // The columns bound as Double on insert are read back with ReadDecimal, so their
            // values come back into decimal fields.
            this.Headposnr = ReadDecimal(reader, "HeadPosNr");
            this.Grpnr = ReadDecimal(reader, "GrpNr");
            this.Grpstatus = this.ReadString(reader, "GrpStatus");;
            this.Autom_artikelnr = ReadInt32(reader, "Autom_ArtikelNr");
            this.Artnr = this.ReadString(reader, "ArtNr");;
            this.Artbez = this.ReadString(reader, "ArtBez");;
            this.Anz = ReadDecimal(reader, "Anz");
            this.O_anz = ReadDecimal(reader, "o_Anz");
            this.Mengeneinheit = this.ReadString(reader, "Mengeneinheit");;
            this.Ep = ReadDecimal(reader, "EP");
            this.Vp = ReadDecimal(reader, "VP");
            this.Rabatt = ReadDecimal(reader, "Rabatt");
            this.Mwstcode = this.ReadString(reader, "MWSTCode");;
            this.Ertragskonto = this.ReadString(reader, "ErtragsKonto");;
            this.Kostenstelle = this.ReadString(reader, "Kostenstelle");;
            this.Positot = ReadDecimal(reader, "PosiTot");
            this.Positotlw = ReadDecimal(reader, "PosiTotLW");
            this.Mwstbtrg = ReadDecimal(reader, "MWStBtrg");
            this.Mwstbtrglw = ReadDecimal(reader, "MWStBtrgLW");
            this.Posityp = this.ReadString(reader, "PosiTyp");;
            this.Posisteuerung = this.ReadString(reader, "PosiSteuerung");;
            this.Marge = ReadDecimal(reader, "Marge");
            this.Einzelgewicht = ReadDecimal(reader, "Einzelgewicht");
            this.Totalgewicht = ReadDecimal(reader, "TotalGewicht");
            this.Sernrid = ReadInt32(reader, "SerNrID");
            this.Sernr = this.ReadString(reader, "SerNr");;
            this.Verkaufseinheit = ReadDecimal(reader, "Verkaufseinheit");
            this.Stklistelinks = ReadInt32(reader, "StklisteLinks");
            this.Stklisterechts = ReadInt32(reader, "StklisteRechts");
            this.Stklistegrundmenge = ReadDecimal(reader, "StklisteGrundMenge");
            this.Stklistenichtlager = ReadInt32(reader, "StklisteNichtLager");
            this.Posinum = this.ReadString(reader, "PosiNum");;
            this.Subnum = this.ReadString(reader, "SubNum");;
            // These two columns are read with ReadByte, matching the UnsignedTinyInt binding used
            // on insert.
            this.Posartikeltyp = ReadByte(reader, "PosArtikelTyp");
            this.Poslagerverbuchung = ReadByte(reader, "PosLagerVerbuchung");
            this.Teillieferposinr = ReadInt32(reader, "TeillieferPosiNr");
            this.Bestellmenge = ReadDecimal(reader, "Bestellmenge");
            this.Geliefert = ReadDecimal(reader, "Geliefert");
            this.Ausstand = ReadDecimal(reader, "Ausstand");
            this.Liefermenge = ReadDecimal(reader, "Liefermenge");
            this.Memposi = this.ReadString(reader, "MemPosi");;
            this.Formelnid = ReadInt32(reader, "FormelnID");
            // The two flags come back through ReadBoolean, mirroring the Boolean parameters
            // written by Insert.
            this.Nichtrabatt = ReadBoolean(reader, "nichtRabatt");
            this.Nichtzuschlag = ReadBoolean(reader, "nichtZuschlag");;
        }
    }
}
