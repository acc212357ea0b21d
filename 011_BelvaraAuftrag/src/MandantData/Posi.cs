/*
 * Maps one row of the POSI table onto the public fields of a DataRecord subclass and moves it to
 * and from the database over OLE DB. Each Parameter__ method wraps one field in a typed
 * OleDbParameter, and string fields that are null go out as DBNull. Insert adds these parameters
 * in the exact order of its positional column list, runs the INSERT, and then reuses the same
 * command to read the new identity into Posinr. ReadData works the other way: it fills every field
 * from the reader's current row by column name. The identity query comes from the inherited
 * m_pDatabase.
 */
namespace Belvara.Auftrag.MandantData
{
    /// <summary>
    /// Each instance holds a single position row in public fields with no checks on assignment.
    /// Changing a field has no effect on the table until Insert is called, and ReadData overwrites
    /// every field at once.
    /// </summary>
    public class Posi : TorroVel.Data.DataRecord
    {
        #region data members

        /// <summary>
        /// Eindeutige, interne Nummer des Records
        /// </summary>
        public int Posinr;

        /// <summary>
        /// Nummer des Kopfes, zu dem der Record gehört.
        /// </summary>
        public int Headnr;

        /// <summary>
        /// Held as decimal but bound in Parameter__HeadPosNr as an eight-byte Double, like every
        /// decimal field of this record. ReadData loads it back through ReadDecimal.
        /// </summary>
        public decimal Headposnr;

        /// <summary>
        /// Beinhaltet die Nummer des Records, also entspricht dem Headposnr.
        /// Optionales Feld und wird zur Gruppierung von Positionen verwendet.
        /// </summary>
        public decimal Grpnr;

        /// <summary>
        /// Status der Gruppe Grp Standard/KoPa/Pview
        /// </summary>
        public string Grpstatus;

        /// <summary>
        /// Wird dieses Feld auf unique gesetzt, so wird für jeden neuen Artikel eine nummer in der Eingabereihenfolge erstellt
        /// und in das erste Guellige Feld gestellt. Das ganze in Verbindung mit automatischen Zeilenumbruch
        /// kann in der Dokumentengenerierung dafür verwendet werden das die Artikel verschiedene Felder nummeriert werden   
        /// </summary>
        public int Autom_artikelnr;

        /// <summary>
        /// Artikelnummer aus der Artikeldatei oder bei Freitext <none>
        /// </summary>
        public string Artnr;

        /// <summary>
        /// Bound as LongVarChar with a declared size of 65500, the same as Memposi. A null value is
        /// written as SQL NULL.
        /// </summary>
        public string Artbez;

        /// <summary>
        /// Anzahl des Artikels
        /// </summary>
        public decimal Anz;

        /// <summary>
        /// Anzahl des Artikels vor etwaigen Sätzen (Sprungfunktion)
        /// </summary>
        public decimal O_anz;

        /// <summary>
        /// Written to the Mengeneinheit column as VarChar with a declared size of 8. Null is sent
        /// as SQL NULL, not as an empty string.
        /// </summary>
        public string Mengeneinheit;

        /// <summary>
        /// Einkaufspreis des Artikels
        /// </summary>
        public decimal Ep;

        /// <summary>
        /// Verkaufspreis des Artikels
        /// </summary>
        public decimal Vp;

        /// <summary>
        /// Um wieviel Prozent der Verkaufspreis reduziert werden soll
        /// </summary>
        public decimal Rabatt;

        /// <summary>
        /// VarChar with a declared size of 5 in the MWSTCode column. Null becomes SQL NULL.
        /// </summary>
        public string Mwstcode;

        /// <summary>
        /// VarChar with a declared size of 13, the same size as Kostenstelle. Null becomes SQL
        /// NULL.
        /// </summary>
        public string Ertragskonto;

        /// <summary>
        /// VarChar with a declared size of 13 in the Kostenstelle column. Null is stored as SQL
        /// NULL.
        /// </summary>
        public string Kostenstelle;

        /// <summary>
        /// Gesamtpreis Total Anzahl*Verkaufspreis
        /// </summary>
        public decimal Positot;

        /// <summary>
        /// Wird nicht verwendet
        /// </summary>
        public decimal Positotlw;

        /// <summary>
        /// Mehrwertsteuerbetrag des gesamten Artikels(Total)
        /// </summary>
        public decimal Mwstbtrg;

        /// <summary>
        /// Mehrwertsteuerbetrag des gesamten Artikels(Total)inkl. Rabatt etc...  Werden noch andere Mwst-Sätze verwendet müssen diese berechnet  werden.
        /// </summary>
        public decimal Mwstbtrglw;

        /// <summary>
        /// Posityp L=Lager,S=Service(Arbeiten),F=Freitext
        /// </summary>
        public string Posityp;

        /// <summary>
        /// Wird nicht verwendet
        /// </summary>
        public string Posisteuerung;

        /// <summary>
        /// Wird nicht verwendet.
        /// </summary>
        public decimal Marge;

        /// <summary>
        /// Einzelgewicht des Artikels
        /// </summary>
        public decimal Einzelgewicht;

        /// <summary>
        /// Gesamtgewicht der Artikelposition Anzahl*Einzelgewicht
        /// </summary>
        public decimal Totalgewicht;

        /// <summary>
        /// Integer column SerNrID. As a value type it has no null state, so an unset field is
        /// written to the database as 0.
        /// </summary>
        public int Sernrid;

        /// <summary>
        /// VarChar with a declared size of 30 in the SerNr column, kept beside Sernrid. Null is
        /// written as SQL NULL.
        /// </summary>
        public string Sernr;

        /// <summary>
        /// Wird nicht verwendet
        /// </summary>
        public decimal Verkaufseinheit;

        /// <summary>
        /// Written and read as a plain four-byte integer in StklisteLinks. An unset field goes out
        /// as 0.
        /// </summary>
        public int Stklistelinks;

        /// <summary>
        /// Written and read as a plain four-byte integer in StklisteRechts. An unset field goes out
        /// as 0.
        /// </summary>
        public int Stklisterechts;

        /// <summary>
        /// Decimal held here and bound as a Double parameter under StklisteGrundMenge.
        /// </summary>
        public decimal Stklistegrundmenge;

        /// <summary>
        /// Wird an JDUpdAbgangSV__AuftragKomp weitergeben.
        /// 1=	Lagerabgang wird nicht gebucht.
        /// 0=	Lagerabgang wird gebucht.
        /// 
        /// Zusätzlich verwendet bei Lohnfertiger:
        /// 0=	Material ist im Lager vorhanden, Entnahme wird auch gebucht  
        /// 1=	Lohnverrechnung, es soll aber kein Lagerbestand  bezogen werden.
        /// 3=	Nicht-Lagerbestand, und wird nicht im Lager verbucht (z.B. Dienstleistung)
        /// </summary>
        public int Stklistenichtlager;

        /// <summary>
        /// VarChar with a declared size of 50 under PosiNum, the same size as Subnum. Null becomes
        /// SQL NULL.
        /// </summary>
        public string Posinum;

        /// <summary>
        /// VarChar with a declared size of 50 under SubNum. Null becomes SQL NULL.
        /// </summary>
        public string Subnum;

        /// <summary>
        /// Article type of the position. It is sent as an UnsignedTinyInt, so only values 0 to 255 fit in
        /// the field.
        /// </summary>
        public byte Posartikeltyp;

        /// <summary>
        /// 0=Lager nur verbuchen, Artikel bei diesem Auftragstyp nicht im Lager abziehen
        /// 1=Lager verbuchen und Artikel bei diesem Auftragstyp im Lager abziehen
        /// NULL=Lager verbuchen und Auftragstyp Einstellung ignorieren, also den Artikel im Lager abziehen.
        /// </summary>
        public byte Poslagerverbuchung;

        /// <summary>
        /// Integer column TeillieferPosiNr. An unset field is written as 0 because an int cannot
        /// carry NULL.
        /// </summary>
        public int Teillieferposinr;

        /// <summary>
        /// Bestellmenge
        /// </summary>
        public decimal Bestellmenge;

        /// <summary>
        /// Like Bestellmenge, this is a decimal bound as Double. This record stores the value as
        /// given and does not derive it from the other quantity fields.
        /// </summary>
        public decimal Geliefert;

        /// <summary>
        /// Decimal bound as Double. It is stored as set by the caller, with no calculation from
        /// Bestellmenge or Geliefert inside this class.
        /// </summary>
        public decimal Ausstand;

        /// <summary>
        /// Decimal bound as Double under Liefermenge and read back through ReadDecimal.
        /// </summary>
        public decimal Liefermenge;

        /// <summary>
        /// LongVarChar with a declared size of 65500 under MemPosi. Null becomes SQL NULL.
        /// </summary>
        public string Memposi;

        /// <summary>
        /// Integer column FormelnID. An unset field is written as 0.
        /// </summary>
        public int Formelnid;

        /// <summary>
        /// Bound as an OLE DB Boolean parameter of size 1 and read back through ReadBoolean.
        /// </summary>
        public bool Nichtrabatt;

        /// <summary>
        /// Bound as an OLE DB Boolean parameter of size 1, like Nichtrabatt.
        /// </summary>
        public bool Nichtzuschlag;


        #endregion

        #region methods

        /// <summary>
        /// Hands the database object to the base record. Insert later calls
        /// GetCommand__ReadIdentity on the inherited m_pDatabase.
        /// </summary>
        public Posi(TorroVel.Data.IDatabase pDatabase)
            : base(pDatabase)
        {
            // This inherited field carries the same table name that Insert writes literally into
            // its SQL and passes to the identity query. A change to one should be mirrored in the
            // other.
            m_TableName = "POSI";
        }

        #region Parameters for insert and update

        /// <summary>
        /// Builds a named Integer parameter of size 4 from Posinr. Insert does not add it, because
        /// the PosiNr column is filled by the database.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__PosiNr()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("PosiNr", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Posinr;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__HeadNr()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("HeadNr", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Headnr;
            return param;
        }

        /// <summary>
        /// The decimal is declared as OleDbType.Double, so it is sent as an eight-byte floating
        /// value. For example, 1.5 and 1.50 both arrive as the same double.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__HeadPosNr()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("HeadPosNr", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Headposnr;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__GrpNr()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("GrpNr", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Grpnr;
            return param;
        }

        /// <summary>
        /// A null string maps to DBNull.Value because ADO.NET expects DBNull, not null, to mean SQL
        /// NULL. An empty string is not null and is sent as an empty string; for example, null
        /// gives NULL and "" gives ''.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__GrpStatus()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("GrpStatus", System.Data.OleDb.OleDbType.VarChar, 5);
            if (Grpstatus == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Grpstatus;
            return param;
        }

        /// <summary>
        /// Integer parameter of size 4. Being an int, the field is always sent as a number.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__Autom_ArtikelNr()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Autom_ArtikelNr", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Autom_artikelnr;
            return param;
        }

        /// <summary>
        /// VarChar of declared size 20, with the same null-to-DBNull mapping as the other string
        /// parameters.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__ArtNr()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("ArtNr", System.Data.OleDb.OleDbType.VarChar, 20);
            if (Artnr == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Artnr;
            return param;
        }

        /// <summary>
        /// LongVarChar with a declared size of 65500, so long texts are bound as a large character
        /// type rather than a short VarChar.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__ArtBez()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("ArtBez", System.Data.OleDb.OleDbType.LongVarChar, 65500);
            if (Artbez == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Artbez;
            return param;
        }

        /// <summary>
        /// Anz and o_Anz are both sent as Double parameters of size 8.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__Anz()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Anz", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Anz;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__o_Anz()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("o_Anz", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.O_anz;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Mengeneinheit()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Mengeneinheit", System.Data.OleDb.OleDbType.VarChar, 8);
            if (Mengeneinheit == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Mengeneinheit;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__EP()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("EP", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Ep;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__VP()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("VP", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Vp;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Rabatt()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Rabatt", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Rabatt;
            return param;
        }

        /// <summary>
        /// VarChar of declared size 5. A null code is written as SQL NULL.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__MWSTCode()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("MWSTCode", System.Data.OleDb.OleDbType.VarChar, 5);
            if (Mwstcode == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Mwstcode;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__ErtragsKonto()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("ErtragsKonto", System.Data.OleDb.OleDbType.VarChar, 13);
            if (Ertragskonto == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Ertragskonto;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Kostenstelle()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Kostenstelle", System.Data.OleDb.OleDbType.VarChar, 13);
            if (Kostenstelle == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Kostenstelle;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__PosiTot()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("PosiTot", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Positot;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__PosiTotLW()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("PosiTotLW", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Positotlw;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__MWStBtrg()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("MWStBtrg", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Mwstbtrg;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__MWStBtrgLW()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("MWStBtrgLW", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Mwstbtrglw;
            return param;
        }

        /// <summary>
        /// Declared with size 1 for the single-character type code. Null becomes DBNull.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__PosiTyp()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("PosiTyp", System.Data.OleDb.OleDbType.VarChar, 1);
            if (Posityp == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Posityp;
            return param;
        }

        /// <summary>
        /// Also a size-1 VarChar, with the same null handling as PosiTyp.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__PosiSteuerung()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("PosiSteuerung", System.Data.OleDb.OleDbType.VarChar, 1);
            if (Posisteuerung == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Posisteuerung;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Marge()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Marge", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Marge;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Einzelgewicht()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Einzelgewicht", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Einzelgewicht;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__TotalGewicht()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("TotalGewicht", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Totalgewicht;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__SerNrID()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("SerNrID", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Sernrid;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__SerNr()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("SerNr", System.Data.OleDb.OleDbType.VarChar, 30);
            if (Sernr == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Sernr;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Verkaufseinheit()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Verkaufseinheit", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Verkaufseinheit;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__StklisteLinks()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("StklisteLinks", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Stklistelinks;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__StklisteRechts()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("StklisteRechts", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Stklisterechts;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__StklisteGrundMenge()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("StklisteGrundMenge", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Stklistegrundmenge;
            return param;
        }

        /// <summary>
        /// Sends the int exactly as stored. The code does not check it against the 0, 1 or 3 values
        /// listed on the field.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__StklisteNichtLager()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("StklisteNichtLager", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Stklistenichtlager;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__PosiNum()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("PosiNum", System.Data.OleDb.OleDbType.VarChar, 50);
            if (Posinum == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Posinum;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__SubNum()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("SubNum", System.Data.OleDb.OleDbType.VarChar, 50);
            if (Subnum == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Subnum;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__PosArtikelTyp()
        {
            // The byte field is sent as an UnsignedTinyInt, so the full range 0 to 255 passes through.
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("PosArtikelTyp", System.Data.OleDb.OleDbType.UnsignedTinyInt, 1);
            param.Value = this.Posartikeltyp;
            return param;
        }

        /// <summary>
        /// Same UnsignedTinyInt binding with size 1 as Parameter__PosArtikelTyp.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__PosLagerVerbuchung()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("PosLagerVerbuchung", System.Data.OleDb.OleDbType.UnsignedTinyInt, 1);
            param.Value = this.Poslagerverbuchung;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__TeillieferPosiNr()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("TeillieferPosiNr", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Teillieferposinr;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Bestellmenge()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Bestellmenge", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Bestellmenge;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Geliefert()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Geliefert", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Geliefert;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Ausstand()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Ausstand", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Ausstand;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__Liefermenge()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("Liefermenge", System.Data.OleDb.OleDbType.Double, 8);
            param.Value = this.Liefermenge;
            return param;
        }

        /// <summary>
        /// Large text parameter like ArtBez, with null mapped to DBNull.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__MemPosi()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("MemPosi", System.Data.OleDb.OleDbType.LongVarChar, 65500);
            if (Memposi == null)
                param.Value = System.DBNull.Value;
            else
                param.Value = this.Memposi;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__FormelnID()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("FormelnID", System.Data.OleDb.OleDbType.Integer, 4);
            param.Value = this.Formelnid;
            return param;
        }

        /// <summary>
        /// Boolean parameter of size 1. The bool field always supplies true or false.
        /// </summary>
        public System.Data.OleDb.OleDbParameter Parameter__nichtRabatt()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("nichtRabatt", System.Data.OleDb.OleDbType.Boolean, 1);
            param.Value = this.Nichtrabatt;
            return param;
        }

        public System.Data.OleDb.OleDbParameter Parameter__nichtZuschlag()
        {
            System.Data.OleDb.OleDbParameter param = new System.Data.OleDb.OleDbParameter("nichtZuschlag", System.Data.OleDb.OleDbType.Boolean, 1);
            param.Value = this.Nichtzuschlag;
            return param;
        }

        #endregion

        /// <summary>
        /// Writes this record as a new POSI row on the given connection and then stores the
        /// database-assigned key in Posinr. The connection must already be open for ExecuteNonQuery
        /// to run. Provider exceptions propagate to the caller, and the using block disposes the
        /// command either way.
        /// </summary>
        public void Insert(System.Data.OleDb.OleDbConnection conn)
        {
            using (System.Data.OleDb.OleDbCommand cmd = conn.CreateCommand())
            {
                // OLE DB binds ? placeholders by position, not by parameter name, so the Add calls
                // below must follow this column list exactly. Moving one of them would shift every
                // later value into the wrong column. PosiNr is left out so the database can assign
                // it.
                cmd.CommandText = string.Format("INSERT INTO POSI (HeadNr, HeadPosNr, GrpNr, GrpStatus, Autom_ArtikelNr, ArtNr, ArtBez, Anz, o_Anz, Mengeneinheit, EP, VP, Rabatt, MWSTCode, ErtragsKonto, Kostenstelle, PosiTot, PosiTotLW, MWStBtrg, MWStBtrgLW, PosiTyp, PosiSteuerung, Marge, Einzelgewicht, TotalGewicht, SerNrID, SerNr, Verkaufseinheit, StklisteLinks, StklisteRechts, StklisteGrundMenge, StklisteNichtLager, PosiNum, SubNum, PosArtikelTyp, PosLagerVerbuchung, TeillieferPosiNr, Bestellmenge, Geliefert, Ausstand, Liefermenge, MemPosi, FormelnID, nichtRabatt, nichtZuschlag) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
                // 45 parameters follow, one for each listed column, in the same order as the
                // column list.
                cmd.Parameters.Add(Parameter__HeadNr());
                cmd.Parameters.Add(Parameter__HeadPosNr());
                cmd.Parameters.Add(Parameter__GrpNr());
                cmd.Parameters.Add(Parameter__GrpStatus());
                cmd.Parameters.Add(Parameter__Autom_ArtikelNr());
                cmd.Parameters.Add(Parameter__ArtNr());
                cmd.Parameters.Add(Parameter__ArtBez());
                cmd.Parameters.Add(Parameter__Anz());
                cmd.Parameters.Add(Parameter__o_Anz());
                cmd.Parameters.Add(Parameter__Mengeneinheit());
                cmd.Parameters.Add(Parameter__EP());
                cmd.Parameters.Add(Parameter__VP());
                cmd.Parameters.Add(Parameter__Rabatt());
                cmd.Parameters.Add(Parameter__MWSTCode());
                cmd.Parameters.Add(Parameter__ErtragsKonto());
                cmd.Parameters.Add(Parameter__Kostenstelle());
                cmd.Parameters.Add(Parameter__PosiTot());
                cmd.Parameters.Add(Parameter__PosiTotLW());
                cmd.Parameters.Add(Parameter__MWStBtrg());
                cmd.Parameters.Add(Parameter__MWStBtrgLW());
                cmd.Parameters.Add(Parameter__PosiTyp());
                cmd.Parameters.Add(Parameter__PosiSteuerung());
                cmd.Parameters.Add(Parameter__Marge());
                cmd.Parameters.Add(Parameter__Einzelgewicht());
                cmd.Parameters.Add(Parameter__TotalGewicht());
                cmd.Parameters.Add(Parameter__SerNrID());
                cmd.Parameters.Add(Parameter__SerNr());
                cmd.Parameters.Add(Parameter__Verkaufseinheit());
                cmd.Parameters.Add(Parameter__StklisteLinks());
                cmd.Parameters.Add(Parameter__StklisteRechts());
                cmd.Parameters.Add(Parameter__StklisteGrundMenge());
                cmd.Parameters.Add(Parameter__StklisteNichtLager());
                cmd.Parameters.Add(Parameter__PosiNum());
                cmd.Parameters.Add(Parameter__SubNum());
                // PosArtikelTyp and PosLagerVerbuchung sit between SubNum and TeillieferPosiNr,
                // matching their place in the column list.
                cmd.Parameters.Add(Parameter__PosArtikelTyp());
                cmd.Parameters.Add(Parameter__PosLagerVerbuchung());
                cmd.Parameters.Add(Parameter__TeillieferPosiNr());
                cmd.Parameters.Add(Parameter__Bestellmenge());
                cmd.Parameters.Add(Parameter__Geliefert());
                cmd.Parameters.Add(Parameter__Ausstand());
                cmd.Parameters.Add(Parameter__Liefermenge());
                cmd.Parameters.Add(Parameter__MemPosi());
                cmd.Parameters.Add(Parameter__FormelnID());
                cmd.Parameters.Add(Parameter__nichtRabatt());
                cmd.Parameters.Add(Parameter__nichtZuschlag());

                // A result of zero or less means no row was written. The method throws before the
                // identity query, so Posinr keeps its previous value.
                if (cmd.ExecuteNonQuery() <= 0)
                    throw new System.Exception("Cannot insert POSI ");

                // Read identity value
                cmd.CommandText = m_pDatabase.GetCommand__ReadIdentity("POSI");
                // Runs on the same command and connection directly after the insert.
                // Convert.ToInt32 accepts whatever numeric type the identity query returns; for
                // example, a decimal 1042 becomes the int 1042.
                Posinr = System.Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Fills every field, including Posinr, from the reader's current row by column name.
        /// Because of this, the order of columns in the query does not matter.
        /// </summary>
        public override void ReadData(System.Data.Common.DbDataReader reader)
        {
            // Posinr is read here even though Insert never writes it, so a loaded record carries
            // its database key.
            this.Posinr = ReadInt32(reader, "PosiNr");
            this.Headnr = ReadInt32(reader, "HeadNr");
            // Decimal fields go through ReadDecimal, while Insert sends the same fields as Double
            // parameters.
            this.Headposnr = ReadDecimal(reader, "HeadPosNr");
            this.Grpnr = ReadDecimal(reader, "GrpNr");
            this.Grpstatus = ReadString(reader, "GrpStatus");
            this.Autom_artikelnr = ReadInt32(reader, "Autom_ArtikelNr");
            this.Artnr = ReadString(reader, "ArtNr");
            this.Artbez = ReadString(reader, "ArtBez");
            this.Anz = ReadDecimal(reader, "Anz");
            this.O_anz = ReadDecimal(reader, "o_Anz");
            this.Mengeneinheit = ReadString(reader, "Mengeneinheit");
            this.Ep = ReadDecimal(reader, "EP");
            this.Vp = ReadDecimal(reader, "VP");
            this.Rabatt = ReadDecimal(reader, "Rabatt");
            this.Mwstcode = ReadString(reader, "MWSTCode");
            this.Ertragskonto = ReadString(reader, "ErtragsKonto");
            this.Kostenstelle = ReadString(reader, "Kostenstelle");
            this.Positot = ReadDecimal(reader, "PosiTot");
            this.Positotlw = ReadDecimal(reader, "PosiTotLW");
            this.Mwstbtrg = ReadDecimal(reader, "MWStBtrg");
            this.Mwstbtrglw = ReadDecimal(reader, "MWStBtrgLW");
            this.Posityp = ReadString(reader, "PosiTyp");
            this.Posisteuerung = ReadString(reader, "PosiSteuerung");
            this.Marge = ReadDecimal(reader, "Marge");
            this.Einzelgewicht = ReadDecimal(reader, "Einzelgewicht");
            this.Totalgewicht = ReadDecimal(reader, "TotalGewicht");
            this.Sernrid = ReadInt32(reader, "SerNrID");
            this.Sernr = ReadString(reader, "SerNr");
            this.Verkaufseinheit = ReadDecimal(reader, "Verkaufseinheit");
            this.Stklistelinks = ReadInt32(reader, "StklisteLinks");
            this.Stklisterechts = ReadInt32(reader, "StklisteRechts");
            this.Stklistegrundmenge = ReadDecimal(reader, "StklisteGrundMenge");
            this.Stklistenichtlager = ReadInt32(reader, "StklisteNichtLager");
            this.Posinum = ReadString(reader, "PosiNum");
            this.Subnum = ReadString(reader, "SubNum");
            // The two tinyint columns are read through ReadByte to match the byte fields bound as
            // UnsignedTinyInt.
            this.Posartikeltyp = ReadByte(reader, "PosArtikelTyp");
            this.Poslagerverbuchung = ReadByte(reader, "PosLagerVerbuchung");
            this.Teillieferposinr = ReadInt32(reader, "TeillieferPosiNr");
            this.Bestellmenge = ReadDecimal(reader, "Bestellmenge");
            this.Geliefert = ReadDecimal(reader, "Geliefert");
            this.Ausstand = ReadDecimal(reader, "Ausstand");
            this.Liefermenge = ReadDecimal(reader, "Liefermenge");
            this.Memposi = ReadString(reader, "MemPosi");
            this.Formelnid = ReadInt32(reader, "FormelnID");
            // The two flag columns come back through ReadBoolean, mirroring their Boolean
            // parameters.
            this.Nichtrabatt = ReadBoolean(reader, "nichtRabatt");
            this.Nichtzuschlag = ReadBoolean(reader, "nichtZuschlag");
        }

        #endregion
    }
}
