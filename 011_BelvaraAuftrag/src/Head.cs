/*
 * Wraps a single MandantData.Head record behind the IHead interface. The constructor builds that
 * record from the database of the Module it is given. Every property reads or writes the matching
 * member of the record with no checks, conversion or derived values. Insert passes a
 * caller-supplied connection to the same record, so the expected order is: construct with a
 * Module, set the properties, then call Insert.
 */
using System;

namespace Belvara.Auftrag
{
    public class Head : IHead
    {
        /// <summary>
        /// The one backing record for the whole object. It is assigned only in the constructor, so
        /// all property reads and writes, and Insert, act on the same instance.
        /// </summary>
        private MandantData.Head m_Data;

        /// <summary>
        /// Public and writable from outside. Assigning a different module after construction does
        /// not rebuild m_Data, which keeps the database it was created from.
        /// </summary>
        public Module m_pModule;

        /// <summary>
        /// pModule must not be null: the second statement calls GetDatabase on it, so a null module
        /// throws NullReferenceException before any record exists.
        /// </summary>
        public Head(Module pModule)
        {
            // This assignment must come before the next line, which reads the database through
            // m_pModule rather than through the parameter.
            m_pModule = pModule;
            m_Data = new MandantData.Head(m_pModule.GetDatabase());
        }

        /// <summary>
        /// Every property below follows this pattern: the getter returns whatever m_Data currently
        /// holds and the setter stores the value unchanged, so ranges, nulls and negative numbers
        /// are accepted here as given.
        /// </summary>
        public int Headnr
        {
            get { return m_Data.Headnr; }
            set { m_Data.Headnr = value; }
        }

        /// <summary>
        /// String properties pass null and empty strings straight through; any length or format
        /// rules are left to MandantData.Head or to whatever Insert does with the record.
        /// </summary>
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
        /// DateTime values are stored as given, including time-of-day parts; this class does not
        /// truncate them to a date.
        /// </summary>
        public DateTime Dokdat
        {
            get { return m_Data.Dokdat; }
            set { m_Data.Dokdat = value; }
        }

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
        /// Steuer1 to Steuer5, Steuersatz1 to Steuersatz5 and Totalsatz1 to Totalsatz5, plus their
        /// lw variants, are independent slots. Nothing in this class computes one from another or
        /// keeps the groups in step. For example, setting Steuer1 to 10 leaves Steuerlw1 and
        /// Totalsteuer at whatever they held before.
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
        /// Totalsteuer is not summed from the numbered Steuer slots here. A caller that changes any
        /// of them must also set this total, and Totalsteuerlw, itself.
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

        public string Abzugart
        {
            get { return m_Data.Abzugart; }
            set { m_Data.Abzugart = value; }
        }

        /// <summary>
        /// Abzugprozent and Abzug are stored separately. Changing the percentage does not recompute
        /// Abzug or Abzuglw in this class.
        /// </summary>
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

        public string Zuschlagart
        {
            get { return m_Data.Zuschlagart; }
            set { m_Data.Zuschlagart = value; }
        }

        /// <summary>
        /// Zuschlagprozent, Zuschlag and Zuschlaglw behave like the Abzug group: each is a plain
        /// stored value with no recalculation when another changes.
        /// </summary>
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
        /// Totaldok is not derived from Totalpos, the Steuer values, Abzug or Zuschlag in this
        /// class. It holds exactly what was last assigned.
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

        public decimal Saldo
        {
            get { return m_Data.Saldo; }
            set { m_Data.Saldo = value; }
        }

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
        /// A plain flag stored on the record. Setting it triggers no other change in this class.
        /// </summary>
        public bool Checked
        {
            get { return m_Data.Checked; }
            set { m_Data.Checked = value; }
        }

        /// <summary>
        /// Only stored here. Nothing in this class increments it, so a caller that wants it to
        /// advance must read it, add to it and write it back.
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
        /// Kurs is not applied by this class to any amount. Totaldok and Totaldoklw, like the other
        /// paired amounts, are set separately.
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

        public decimal Portobetrag
        {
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
        /// Unlike Abzugkonto and Zuschlagkonto, which are strings, this member is a decimal.
        /// Callers must supply a number, not text.
        /// </summary>
        public decimal Portokonto
        {
            get { return m_Data.Portokonto; }
            set { m_Data.Portokonto = value; }
        }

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

        public DateTime Faellig
        {
            get { return m_Data.Faellig; }
            set { m_Data.Faellig = value; }
        }

        /// <summary>
        /// Gfnr, Vorgangsnr, Vorgang and Teillieferheadnr are plain integers. This class does not
        /// look up or check that any record they might refer to exists.
        /// </summary>
        public int Gfnr
        {
            get { return m_Data.Gfnr; }
            set { m_Data.Gfnr = value; }
        }

        /// <summary>
        /// Vdoknr and Ndoknr are stored as given strings. No link to another Head object is made or
        /// checked here.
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

        public string Bankid
        {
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
        /// Stored as given. No bounds are enforced in this class, so any int value, including zero
        /// or negative, reaches the record.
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
        /// Passes the caller's connection, which may be null, straight to the backing record. This
        /// class does not open, close or dispose it, and does not catch exceptions from the call.
        /// The values sent are whatever the properties were last set to, because they all live on
        /// that same record.
        /// </summary>
        public void Insert(System.Data.OleDb.OleDbConnection conn) { m_Data.Insert(conn); }
    }
}
