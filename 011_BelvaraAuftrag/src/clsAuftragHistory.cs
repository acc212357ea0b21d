/*
 * Wraps two row objects, Hhead and Hposi, behind the IHead and IPosi interfaces so callers can
 * fill them property by property and then write each one to the database. Both classes take a
 * Module, ask it for its database once in the constructor and build their row object from it.
 * Every property then only reads or writes that row object, with no checks, conversions or side
 * effects. Writing happens only through Insert, on whatever connection the caller passes.
 */
using System;

namespace Belvara.Auftrag
{
    /// <summary>
    /// Holds no state besides the row object and the module. An HHead is filled by setting
    /// properties and persisted by Insert, and this class offers no load or update path.
    /// </summary>
    public class HHead:IHead
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so every property and Insert act on
        /// the same row. Defaults and value rules for fields that are never set come from Hhead.
        /// </summary>
        Belvara.Auftrag.MandantData.Hhead m_Data;
        /// <summary>
        /// Public and writable, but assigning it after construction does not rebind m_Data, which
        /// keeps the database it got from the original module.
        /// </summary>
        public Module m_pModule;
        /// <summary>
        /// The module is stored before GetDatabase is called on it. A null pModule throws a
        /// NullReferenceException on the next line, so no instance is produced.
        /// </summary>
        public HHead(Module pModule)
        {
            m_pModule = pModule;
            m_Data = new Belvara.Auftrag.MandantData.Hhead(m_pModule.GetDatabase());
        }

        /// <summary>
        /// HPosi has properties with the same names, Historynr and Headnr. Nothing here copies them
        /// between an HHead and its HPosi objects, so a caller that wants them equal must set both.
        /// </summary>
        public int Historynr
        {
            get { return m_Data.Historynr; }
            set { m_Data.Historynr = value; }
        }

        public int Headnr
        {
            get { return m_Data.Headnr; }
            set { m_Data.Headnr = value; }
        }

        public string Doknr
        {
            get { return m_Data.Doknr; }
            set { m_Data.Doknr = value; }
        }

        public string Doktyp
        {
            get { return m_Data.Doktyp; }
            set { m_Data.Doktyp = value; }
        }

        /// <summary>
        /// DateTime is a value type, so this property never returns null. What an unassigned date
        /// holds depends on Hhead.
        /// </summary>
        public DateTime Dokdat
        {
            get { return m_Data.Dokdat; }
            set { m_Data.Dokdat = value; }
        }

        /// <summary>
        /// Adrdnr is an int while Kdnr beside it is a string, so moving a value from one to the
        /// other needs an explicit conversion.
        /// </summary>
        public int Adrdnr
        {
            get { return m_Data.Adrdnr; }
            set { m_Data.Adrdnr = value; }
        }

        public string Kdnr
        {
            get { return m_Data.Kdnr; }
            set { m_Data.Kdnr = value; }
        }

        public string Firma
        {
            get { return m_Data.Firma; }
            set { m_Data.Firma = value; }
        }

        public string Zustaendig
        {
            get { return m_Data.Zustaendig; }
            set { m_Data.Zustaendig = value; }
        }

        /// <summary>
        /// The L-prefixed fields, from here to Lzustaendig, are stored apart from Adrdnr, Firma and
        /// Zustaendig. Setting one set never fills the other, so a caller that wants both equal
        /// must assign both.
        /// </summary>
        public int Ladrdnr
        {
            get { return m_Data.Ladrdnr; }
            set { m_Data.Ladrdnr = value; }
        }

        public string Lfirma
        {
            get { return m_Data.Lfirma; }
            set { m_Data.Lfirma = value; }
        }

        public string Lbranche
        {
            get { return m_Data.Lbranche; }
            set { m_Data.Lbranche = value; }
        }

        public string Lstrasse
        {
            get { return m_Data.Lstrasse; }
            set { m_Data.Lstrasse = value; }
        }

        public string Lplz
        {
            get { return m_Data.Lplz; }
            set { m_Data.Lplz = value; }
        }

        public string Lort
        {
            get { return m_Data.Lort; }
            set { m_Data.Lort = value; }
        }

        public string Lland
        {
            get { return m_Data.Lland; }
            set { m_Data.Lland = value; }
        }

        public string Lzustaendig
        {
            get { return m_Data.Lzustaendig; }
            set { m_Data.Lzustaendig = value; }
        }

        /// <summary>
        /// Liefdat is a DateTime while Liefzeitpunkt below is a free string. The two are never
        /// combined or cross-checked here.
        /// </summary>
        public DateTime Liefdat
        {
            get { return m_Data.Liefdat; }
            set { m_Data.Liefdat = value; }
        }

        public string Liefzeitpunkt
        {
            get { return m_Data.Liefzeitpunkt; }
            set { m_Data.Liefzeitpunkt = value; }
        }

        public string Lieferbemerkung
        {
            get { return m_Data.Lieferbemerkung; }
            set { m_Data.Lieferbemerkung = value; }
        }

        /// <summary>
        /// Totalpos and Totalposlw are stored independently. Setting one never derives the other,
        /// and Kurs is not applied between them.
        /// </summary>
        public decimal Totalpos
        {
            get { return m_Data.Totalpos; }
            set { m_Data.Totalpos = value; }
        }

        public decimal Totalposlw
        {
            get { return m_Data.Totalposlw; }
            set { m_Data.Totalposlw = value; }
        }

        /// <summary>
        /// The Steuer, Steuerlw, Steuersatz, Totalsatz and Totalsatzlw groups each have slots 1 to
        /// 5 that exist only as separate named properties. Code that handles slot n must name the
        /// nth property directly, because there is no indexed form to loop over.
        /// </summary>
        public decimal Steuer1
        {
            get { return m_Data.Steuer1; }
            set { m_Data.Steuer1 = value; }
        }

        public decimal Steuerlw1
        {
            get { return m_Data.Steuerlw1; }
            set { m_Data.Steuerlw1 = value; }
        }

        public decimal Steuer2
        {
            get { return m_Data.Steuer2; }
            set { m_Data.Steuer2 = value; }
        }

        public decimal Steuerlw2
        {
            get { return m_Data.Steuerlw2; }
            set { m_Data.Steuerlw2 = value; }
        }

        public decimal Steuer3
        {
            get { return m_Data.Steuer3; }
            set { m_Data.Steuer3 = value; }
        }

        public decimal Steuerlw3
        {
            get { return m_Data.Steuerlw3; }
            set { m_Data.Steuerlw3 = value; }
        }

        public decimal Steuer4
        {
            get { return m_Data.Steuer4; }
            set { m_Data.Steuer4 = value; }
        }

        public decimal Steuerlw4
        {
            get { return m_Data.Steuerlw4; }
            set { m_Data.Steuerlw4 = value; }
        }

        public decimal Steuer5
        {
            get { return m_Data.Steuer5; }
            set { m_Data.Steuer5 = value; }
        }

        public decimal Steuerlw5
        {
            get { return m_Data.Steuerlw5; }
            set { m_Data.Steuerlw5 = value; }
        }

        /// <summary>
        /// Kept exactly as assigned. Setting Steuersatz1 leaves Steuer1, Steuerlw1 and Totalsatz1
        /// untouched, so the caller must give them matching values.
        /// </summary>
        public decimal Steuersatz1
        {
            get { return m_Data.Steuersatz1; }
            set { m_Data.Steuersatz1 = value; }
        }

        public decimal Steuersatz2
        {
            get { return m_Data.Steuersatz2; }
            set { m_Data.Steuersatz2 = value; }
        }

        public decimal Steuersatz3
        {
            get { return m_Data.Steuersatz3; }
            set { m_Data.Steuersatz3 = value; }
        }

        public decimal Steuersatz4
        {
            get { return m_Data.Steuersatz4; }
            set { m_Data.Steuersatz4 = value; }
        }

        public decimal Steuersatz5
        {
            get { return m_Data.Steuersatz5; }
            set { m_Data.Steuersatz5 = value; }
        }

        /// <summary>
        /// Each Totalsatz value and its lw partner are separate decimals. Writing Totalsatz1 = 100
        /// leaves Totalsatzlw1 at whatever it held before.
        /// </summary>
        public decimal Totalsatz1
        {
            get { return m_Data.Totalsatz1; }
            set { m_Data.Totalsatz1 = value; }
        }

        public decimal Totalsatzlw1
        {
            get { return m_Data.Totalsatzlw1; }
            set { m_Data.Totalsatzlw1 = value; }
        }

        public decimal Totalsatz2
        {
            get { return m_Data.Totalsatz2; }
            set { m_Data.Totalsatz2 = value; }
        }

        public decimal Totalsatzlw2
        {
            get { return m_Data.Totalsatzlw2; }
            set { m_Data.Totalsatzlw2 = value; }
        }

        public decimal Totalsatz3
        {
            get { return m_Data.Totalsatz3; }
            set { m_Data.Totalsatz3 = value; }
        }

        public decimal Totalsatzlw3
        {
            get { return m_Data.Totalsatzlw3; }
            set { m_Data.Totalsatzlw3 = value; }
        }

        public decimal Totalsatz4
        {
            get { return m_Data.Totalsatz4; }
            set { m_Data.Totalsatz4 = value; }
        }

        public decimal Totalsatzlw4
        {
            get { return m_Data.Totalsatzlw4; }
            set { m_Data.Totalsatzlw4 = value; }
        }

        public decimal Totalsatz5
        {
            get { return m_Data.Totalsatz5; }
            set { m_Data.Totalsatz5 = value; }
        }

        public decimal Totalsatzlw5
        {
            get { return m_Data.Totalsatzlw5; }
            set { m_Data.Totalsatzlw5 = value; }
        }

        /// <summary>
        /// This is not summed from the five Steuer slots. If Steuer1 is 10 and Steuer2 is 5, it
        /// still returns whatever value was last assigned here, not 15.
        /// </summary>
        public decimal Totalsteuer
        {
            get { return m_Data.Totalsteuer; }
            set { m_Data.Totalsteuer = value; }
        }

        public decimal Totalsteuerlw
        {
            get { return m_Data.Totalsteuerlw; }
            set { m_Data.Totalsteuerlw = value; }
        }

        /// <summary>
        /// Banknr, Esr and Referenz are stored as given, with no length or format check in this
        /// class.
        /// </summary>
        public string Banknr
        {
            get { return m_Data.Banknr; }
            set { m_Data.Banknr = value; }
        }

        public string Esr
        {
            get { return m_Data.Esr; }
            set { m_Data.Esr = value; }
        }

        public string Referenz
        {
            get { return m_Data.Referenz; }
            set { m_Data.Referenz = value; }
        }

        /// <summary>
        /// Abzugart, Abzugprozent, Abzug and Abzuglw are independent fields. Setting Abzugprozent
        /// to 2 leaves Abzug and Abzuglw unchanged, so the caller must store every value it needs.
        /// </summary>
        public string Abzugart
        {
            get { return m_Data.Abzugart; }
            set { m_Data.Abzugart = value; }
        }

        public decimal Abzugprozent
        {
            get { return m_Data.Abzugprozent; }
            set { m_Data.Abzugprozent = value; }
        }

        public decimal Abzug
        {
            get { return m_Data.Abzug; }
            set { m_Data.Abzug = value; }
        }

        public decimal Abzuglw
        {
            get { return m_Data.Abzuglw; }
            set { m_Data.Abzuglw = value; }
        }

        /// <summary>
        /// Abzugkonto and Abzugkostenstelle are strings, while Portokonto further down is a
        /// decimal. Copying between these fields therefore needs a conversion.
        /// </summary>
        public string Abzugkonto
        {
            get { return m_Data.Abzugkonto; }
            set { m_Data.Abzugkonto = value; }
        }

        public string Abzugkostenstelle
        {
            get { return m_Data.Abzugkostenstelle; }
            set { m_Data.Abzugkostenstelle = value; }
        }

        /// <summary>
        /// The Zuschlag fields match the Abzug fields one for one, and they follow the same rule:
        /// no value is derived from another.
        /// </summary>
        public string Zuschlagart
        {
            get { return m_Data.Zuschlagart; }
            set { m_Data.Zuschlagart = value; }
        }

        public decimal Zuschlagprozent
        {
            get { return m_Data.Zuschlagprozent; }
            set { m_Data.Zuschlagprozent = value; }
        }

        public decimal Zuschlag
        {
            get { return m_Data.Zuschlag; }
            set { m_Data.Zuschlag = value; }
        }

        public decimal Zuschlaglw
        {
            get { return m_Data.Zuschlaglw; }
            set { m_Data.Zuschlaglw = value; }
        }

        public string Zuschlagkonto
        {
            get { return m_Data.Zuschlagkonto; }
            set { m_Data.Zuschlagkonto = value; }
        }

        public string Zuschlagkostenstelle
        {
            get { return m_Data.Zuschlagkostenstelle; }
            set { m_Data.Zuschlagkostenstelle = value; }
        }

        /// <summary>
        /// Totaldok and Totaldoklw are not recomputed from Totalpos, Totalsteuer, Abzug or
        /// Zuschlag. They hold only what was last stored.
        /// </summary>
        public decimal Totaldok
        {
            get { return m_Data.Totaldok; }
            set { m_Data.Totaldok = value; }
        }

        public decimal Totaldoklw
        {
            get { return m_Data.Totaldoklw; }
            set { m_Data.Totaldoklw = value; }
        }

        /// <summary>
        /// Uzeichen, Izeichen, Ibestellung, Versandart and Vertreter are plain strings, written
        /// through without trimming or validation.
        /// </summary>
        public string Uzeichen
        {
            get { return m_Data.Uzeichen; }
            set { m_Data.Uzeichen = value; }
        }

        public string Izeichen
        {
            get { return m_Data.Izeichen; }
            set { m_Data.Izeichen = value; }
        }

        public string Ibestellung
        {
            get { return m_Data.Ibestellung; }
            set { m_Data.Ibestellung = value; }
        }

        public string Versandart
        {
            get { return m_Data.Versandart; }
            set { m_Data.Versandart = value; }
        }

        public string Vertreter
        {
            get { return m_Data.Vertreter; }
            set { m_Data.Vertreter = value; }
        }

        /// <summary>
        /// Zahlung and Zahlungid are both strings and are not linked here. Changing one does not
        /// update the other.
        /// </summary>
        public string Zahlung
        {
            get { return m_Data.Zahlung; }
            set { m_Data.Zahlung = value; }
        }

        public string Zahlungid
        {
            get { return m_Data.Zahlungid; }
            set { m_Data.Zahlungid = value; }
        }

        public string Bemerkung
        {
            get { return m_Data.Bemerkung; }
            set { m_Data.Bemerkung = value; }
        }

        /// <summary>
        /// Verrechnet, Verbucht, Archiviert and Bezahlt are strings, not bools like Checked and
        /// Pooldetail. The values they hold are whatever the caller sets, and this class never
        /// tests them.
        /// </summary>
        public string Verrechnet
        {
            get { return m_Data.Verrechnet; }
            set { m_Data.Verrechnet = value; }
        }

        public string Verbucht
        {
            get { return m_Data.Verbucht; }
            set { m_Data.Verbucht = value; }
        }

        public string Archiviert
        {
            get { return m_Data.Archiviert; }
            set { m_Data.Archiviert = value; }
        }

        public string Bezahlt
        {
            get { return m_Data.Bezahlt; }
            set { m_Data.Bezahlt = value; }
        }

        /// <summary>
        /// Saldo is a settable decimal, not a value computed from Totaldok or any payment field.
        /// </summary>
        public decimal Saldo
        {
            get { return m_Data.Saldo; }
            set { m_Data.Saldo = value; }
        }

        /// <summary>
        /// Buchtyp is an int, whereas Mwstart and Rechnungsart are strings. Each is passed through
        /// unchanged.
        /// </summary>
        public int Buchtyp
        {
            get { return m_Data.Buchtyp; }
            set { m_Data.Buchtyp = value; }
        }

        public string Mwstart
        {
            get { return m_Data.Mwstart; }
            set { m_Data.Mwstart = value; }
        }

        /// <summary>
        /// Marge and Margep are stored independently. Setting Marge to 50 leaves Margep as it was.
        /// </summary>
        public decimal Marge
        {
            get { return m_Data.Marge; }
            set { m_Data.Marge = value; }
        }

        public decimal Margep
        {
            get { return m_Data.Margep; }
            set { m_Data.Margep = value; }
        }

        /// <summary>
        /// Checked and Pooldetail are bools. Whether a row starts true or false depends on Hhead.
        /// </summary>
        public bool Checked
        {
            get { return m_Data.Checked; }
            set { m_Data.Checked = value; }
        }

        /// <summary>
        /// This class never increments it. To count, a caller reads it, adds one and sets it back,
        /// for example reading 2 and assigning 3.
        /// </summary>
        public int Druckcount
        {
            get { return m_Data.Druckcount; }
            set { m_Data.Druckcount = value; }
        }

        public string Waehrung
        {
            get { return m_Data.Waehrung; }
            set { m_Data.Waehrung = value; }
        }

        /// <summary>
        /// Stored as given. Changing Kurs from 1 to 1.5 does not touch any lw amount that was
        /// already set.
        /// </summary>
        public decimal Kurs
        {
            get { return m_Data.Kurs; }
            set { m_Data.Kurs = value; }
        }

        public bool Pooldetail
        {
            get { return m_Data.Pooldetail; }
            set { m_Data.Pooldetail = value; }
        }

        /// <summary>
        /// Kopftext, Fusstext1 and Fusstext2 pass through as strings of any length. Any limit is
        /// set by Hhead or the database.
        /// </summary>
        public string Kopftext
        {
            get { return m_Data.Kopftext; }
            set { m_Data.Kopftext = value; }
        }

        public string Fusstext1
        {
            get { return m_Data.Fusstext1; }
            set { m_Data.Fusstext1 = value; }
        }

        public string Fusstext2
        {
            get { return m_Data.Fusstext2; }
            set { m_Data.Fusstext2 = value; }
        }

        // Portokosten
        public decimal Portobetrag
        {
            // Portobetrag, Portogrundgewicht and Portogewicht are independent decimals. A change
            // in weight does not recompute the amount here.
            get { return m_Data.Portobetrag; }
            set { m_Data.Portobetrag = value; }
        }

        public decimal Portogrundgewicht
        {
            get { return m_Data.Portogrundgewicht; }
            set { m_Data.Portogrundgewicht = value; }
        }

        public decimal Portogewicht
        {
            get { return m_Data.Portogewicht; }
            set { m_Data.Portogewicht = value; }
        }

        /// <summary>
        /// Portokonto is typed decimal, unlike the string Abzugkonto and Zuschlagkonto, so a string
        /// account value must be parsed before it is assigned.
        /// </summary>
        public decimal Portokonto
        {
            get { return m_Data.Portokonto; }
            set { m_Data.Portokonto = value; }
        }

        /// <summary>
        /// Wiranteil, Wirbetrag and Esrbetrag are separate decimals. Setting Wiranteil leaves
        /// Wirbetrag and Esrbetrag as they were.
        /// </summary>
        public decimal Wiranteil
        {
            get { return m_Data.Wiranteil; }
            set { m_Data.Wiranteil = value; }
        }

        public decimal Wirbetrag
        {
            get { return m_Data.Wirbetrag; }
            set { m_Data.Wirbetrag = value; }
        }

        public decimal Esrbetrag
        {
            get { return m_Data.Esrbetrag; }
            set { m_Data.Esrbetrag = value; }
        }

        /// <summary>
        /// Faellig is a DateTime with no link to Dokdat. This class derives no date from another.
        /// </summary>
        public DateTime Faellig
        {
            get { return m_Data.Faellig; }
            set { m_Data.Faellig = value; }
        }

        public int Gfnr
        {
            get { return m_Data.Gfnr; }
            set { m_Data.Gfnr = value; }
        }

        /// <summary>
        /// Vdoknr and Ndoknr are strings like Doknr. Nothing here checks them against Doknr or
        /// against each other.
        /// </summary>
        public string Vdoknr
        {
            get { return m_Data.Vdoknr; }
            set { m_Data.Vdoknr = value; }
        }

        public string Ndoknr
        {
            get { return m_Data.Ndoknr; }
            set { m_Data.Ndoknr = value; }
        }

        /// <summary>
        /// Vorgangsnr and Vorgang are separate ints. Setting one leaves the other untouched.
        /// </summary>
        public int Vorgangsnr
        {
            get { return m_Data.Vorgangsnr; }
            set { m_Data.Vorgangsnr = value; }
        }

        public int Vorgang
        {
            get { return m_Data.Vorgang; }
            set { m_Data.Vorgang = value; }
        }

        public bool Posinumprint
        {
            get { return m_Data.Posinumprint; }
            set { m_Data.Posinumprint = value; }
        }

        /// <summary>
        /// Teillieferheadnr is an int that HPosi pairs by name with Teillieferposinr. Neither class
        /// fills one from the other.
        /// </summary>
        public int Teillieferheadnr
        {
            get { return m_Data.Teillieferheadnr; }
            set { m_Data.Teillieferheadnr = value; }
        }

        public string Rechnungsart
        {
            get { return m_Data.Rechnungsart; }
            set { m_Data.Rechnungsart = value; }
        }

        // Bankangaben für Zahlungsverkehr
        public string Bankid
        {
            // Bankid, Bankkto, Zahlungsart, Iban and Bvid are stored as given. No format or
            // checksum test on Iban happens in this class.
            get { return m_Data.Bankid; }
            set { m_Data.Bankid = value; }
        }

        public string Bankkto
        {
            get { return m_Data.Bankkto; }
            set { m_Data.Bankkto = value; }
        }

        public string Zahlungsart
        {
            get { return m_Data.Zahlungsart; }
            set { m_Data.Zahlungsart = value; }
        }

        public string Iban
        {
            get { return m_Data.Iban; }
            set { m_Data.Iban = value; }
        }

        public string Bvid
        {
            get { return m_Data.Bvid; }
            set { m_Data.Bvid = value; }
        }

        /// <summary>
        /// Mahnstufe is a plain int. This class does not bound it or step it up, so any int,
        /// negative included, is passed to the row.
        /// </summary>
        public int Mahnstufe
        {
            get { return m_Data.Mahnstufe; }
            set { m_Data.Mahnstufe = value; }
        }

        public string Kontaktid
        {
            get { return m_Data.Kontaktid; }
            set { m_Data.Kontaktid = value; }
        }

        /// <summary>
        /// Passes the caller's connection straight to the row object, so it can differ from the
        /// database the constructor obtained. Exceptions from m_Data.Insert propagate unchanged.
        /// Calling it twice hands the same row to m_Data.Insert twice.
        /// </summary>
        public void Insert(System.Data.OleDb.OleDbConnection conn)
        {
            m_Data.Insert(conn);
        }


    }

    /// <summary>
    /// Counterpart of HHead for an Hposi row, built and persisted the same way: a module in the
    /// constructor, property writes, then Insert.
    /// </summary>
    public class HPosi:IPosi
    {
        /// <summary>
        /// Created once in the constructor and kept for the object's lifetime, so the properties
        /// and Insert share one row.
        /// </summary>
        Belvara.Auftrag.MandantData.Hposi m_Data;
        /// <summary>
        /// Reassigning this field later does not change the database that m_Data was built with.
        /// </summary>
        public Module m_pModule;
        /// <summary>
        /// As in HHead, a null pModule makes GetDatabase throw a NullReferenceException, and no
        /// instance results.
        /// </summary>
        public HPosi(Module pModule)
        {
            m_pModule = pModule;
            m_Data = new Belvara.Auftrag.MandantData.Hposi(m_pModule.GetDatabase());
        }

        public int Posinr
        {
            get { return m_Data.Posinr; }
            set { m_Data.Posinr = value; }
        }

        public int Historynr
        {
            get { return m_Data.Historynr; }
            set { m_Data.Historynr = value; }
        }

        public int Headnr
        {
            get { return m_Data.Headnr; }
            set { m_Data.Headnr = value; }
        }

        /// <summary>
        /// Headposnr and Grpnr are decimals while Posinr and Headnr are ints. Int to decimal
        /// converts implicitly, but decimal to int needs an explicit cast that drops any fraction.
        /// </summary>
        public decimal Headposnr
        {
            get { return m_Data.Headposnr; }
            set { m_Data.Headposnr = value; }
        }

        public decimal Grpnr
        {
            get { return m_Data.Grpnr; }
            set { m_Data.Grpnr = value; }
        }

        public string Grpstatus
        {
            get { return m_Data.Grpstatus; }
            set { m_Data.Grpstatus = value; }
        }

        public int Autom_artikelnr
        {
            get { return m_Data.Autom_artikelnr; }
            set { m_Data.Autom_artikelnr = value; }
        }

        public string Artnr
        {
            get { return m_Data.Artnr; }
            set { m_Data.Artnr = value; }
        }

        public string Artbez
        {
            get { return m_Data.Artbez; }
            set { m_Data.Artbez = value; }
        }

        /// <summary>
        /// Setting Anz does not touch O_anz, Positot or Totalgewicht. Each keeps the value it was
        /// last given.
        /// </summary>
        public decimal Anz
        {
            get { return m_Data.Anz; }
            set { m_Data.Anz = value; }
        }

        public decimal O_anz
        {
            get { return m_Data.O_anz; }
            set { m_Data.O_anz = value; }
        }

        public string Mengeneinheit
        {
            get { return m_Data.Mengeneinheit; }
            set { m_Data.Mengeneinheit = value; }
        }

        /// <summary>
        /// Positot is not derived from Ep, Vp, Rabatt or Anz here. With Anz 3 and Ep 10 it still
        /// returns whatever the caller last stored, not necessarily 30.
        /// </summary>
        public decimal Ep
        {
            get { return m_Data.Ep; }
            set { m_Data.Ep = value; }
        }

        public decimal Vp
        {
            get { return m_Data.Vp; }
            set { m_Data.Vp = value; }
        }

        public decimal Rabatt
        {
            get { return m_Data.Rabatt; }
            set { m_Data.Rabatt = value; }
        }

        /// <summary>
        /// Mwstcode is a per-row string, separate from HHead's Mwstart. The two are not
        /// cross-checked here.
        /// </summary>
        public string Mwstcode
        {
            get { return m_Data.Mwstcode; }
            set { m_Data.Mwstcode = value; }
        }

        public string Ertragskonto
        {
            get { return m_Data.Ertragskonto; }
            set { m_Data.Ertragskonto = value; }
        }

        public string Kostenstelle
        {
            get { return m_Data.Kostenstelle; }
            set { m_Data.Kostenstelle = value; }
        }

        /// <summary>
        /// Positot and Positotlw, like Mwstbtrg and Mwstbtrglw, are independent pairs. No exchange
        /// rate is applied between them.
        /// </summary>
        public decimal Positot
        {
            get { return m_Data.Positot; }
            set { m_Data.Positot = value; }
        }

        public decimal Positotlw
        {
            get { return m_Data.Positotlw; }
            set { m_Data.Positotlw = value; }
        }

        public decimal Mwstbtrg
        {
            get { return m_Data.Mwstbtrg; }
            set { m_Data.Mwstbtrg = value; }
        }

        public decimal Mwstbtrglw
        {
            get { return m_Data.Mwstbtrglw; }
            set { m_Data.Mwstbtrglw = value; }
        }

        /// <summary>
        /// Posityp and Posisteuerung are strings that pass through unchanged. Any allowed set of
        /// values is not enforced in this class.
        /// </summary>
        public string Posityp
        {
            get { return m_Data.Posityp; }
            set { m_Data.Posityp = value; }
        }

        public string Posisteuerung
        {
            get { return m_Data.Posisteuerung; }
            set { m_Data.Posisteuerung = value; }
        }

        public decimal Marge
        {
            get { return m_Data.Marge; }
            set { m_Data.Marge = value; }
        }

        /// <summary>
        /// Totalgewicht is not computed from Einzelgewicht and Anz. Weights of 2 and a quantity of
        /// 5 leave it at its previous value rather than 10.
        /// </summary>
        public decimal Einzelgewicht
        {
            get { return m_Data.Einzelgewicht; }
            set { m_Data.Einzelgewicht = value; }
        }

        public decimal Totalgewicht
        {
            get { return m_Data.Totalgewicht; }
            set { m_Data.Totalgewicht = value; }
        }

        /// <summary>
        /// Sernrid is an int and Sernr a string, and they are stored without any link between them.
        /// </summary>
        public int Sernrid
        {
            get { return m_Data.Sernrid; }
            set { m_Data.Sernrid = value; }
        }

        public string Sernr
        {
            get { return m_Data.Sernr; }
            set { m_Data.Sernr = value; }
        }

        public decimal Verkaufseinheit
        {
            get { return m_Data.Verkaufseinheit; }
            set { m_Data.Verkaufseinheit = value; }
        }

        /// <summary>
        /// Stklistelinks and Stklisterechts are independent ints. This class does not check that
        /// one is smaller than the other.
        /// </summary>
        public int Stklistelinks
        {
            get { return m_Data.Stklistelinks; }
            set { m_Data.Stklistelinks = value; }
        }

        public int Stklisterechts
        {
            get { return m_Data.Stklisterechts; }
            set { m_Data.Stklisterechts = value; }
        }

        public decimal Stklistegrundmenge
        {
            get { return m_Data.Stklistegrundmenge; }
            set { m_Data.Stklistegrundmenge = value; }
        }

        /// <summary>
        /// An int rather than a bool, so any int value, not only 0 or 1, reaches the row.
        /// </summary>
        public int Stklistenichtlager
        {
            get { return m_Data.Stklistenichtlager; }
            set { m_Data.Stklistenichtlager = value; }
        }

        public string Posinum
        {
            get { return m_Data.Posinum; }
            set { m_Data.Posinum = value; }
        }

        public string Subnum
        {
            get { return m_Data.Subnum; }
            set { m_Data.Subnum = value; }
        }

        /// <summary>
        /// Typed byte, so only 0 to 255 fit. An int needs a cast: 256 wraps to 0 in an unchecked
        /// context and throws OverflowException in a checked one. The same holds for
        /// Poslagerverbuchung.
        /// </summary>
        public byte Posartikeltyp
        {
            get { return m_Data.Posartikeltyp; }
            set { m_Data.Posartikeltyp = value; }
        }

        public byte Poslagerverbuchung
        {
            get { return m_Data.Poslagerverbuchung; }
            set { m_Data.Poslagerverbuchung = value; }
        }

        public int Teillieferposinr
        {
            get { return m_Data.Teillieferposinr; }
            set { m_Data.Teillieferposinr = value; }
        }

        /// <summary>
        /// Bestellmenge, Geliefert, Ausstand and Liefermenge are stored independently. Setting
        /// Bestellmenge to 10 and Geliefert to 4 leaves Ausstand at its previous value rather than
        /// 6.
        /// </summary>
        public decimal Bestellmenge
        {
            get { return m_Data.Bestellmenge; }
            set { m_Data.Bestellmenge = value; }
        }

        public decimal Geliefert
        {
            get { return m_Data.Geliefert; }
            set { m_Data.Geliefert = value; }
        }

        public decimal Ausstand
        {
            get { return m_Data.Ausstand; }
            set { m_Data.Ausstand = value; }
        }

        public decimal Liefermenge
        {
            get { return m_Data.Liefermenge; }
            set { m_Data.Liefermenge = value; }
        }

        public string Memposi
        {
            get { return m_Data.Memposi; }
            set { m_Data.Memposi = value; }
        }

        public int Formelnid
        {
            get { return m_Data.Formelnid; }
            set { m_Data.Formelnid = value; }
        }

        /// <summary>
        /// Nichtrabatt and Nichtzuschlag are plain bools. Neither changes Rabatt or any amount when
        /// it is set.
        /// </summary>
        public bool Nichtrabatt
        {
            get { return m_Data.Nichtrabatt; ; }
            set { m_Data.Nichtrabatt = value; }
        }

        public bool Nichtzuschlag
        {
            get { return m_Data.Nichtzuschlag; }
            set { m_Data.Nichtzuschlag = value; }
        }

        /// <summary>
        /// Hands the caller's connection to the row object unchanged. Exceptions propagate, and
        /// each call passes the same row again.
        /// </summary>
        public void Insert(System.Data.OleDb.OleDbConnection conn)
        {
            m_Data.Insert(conn);
        }




    }
}
