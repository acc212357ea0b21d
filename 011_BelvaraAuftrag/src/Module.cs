/*
 * Wraps the per-table data objects from MandantData in classes that each bind to one Module and
 * its database. Every constructor takes a Module, calls GetDatabase on it and builds the matching
 * MandantData object from the result, so a usable Module must exist before any of these types is
 * created. Posi and VHead expose their record field by field through the IPosi and IHead
 * interfaces and persist it with the data object's Insert. The DataBrowser subclasses pass column
 * names to their base and register their data object as m_BaseData. Dokumente and FldDef run their
 * own small writes on an OleDb connection the caller supplies.
 */
using System;
using System.Data.OleDb;
using TorroVel.Data;
using TorroVel.Common;
using TorroVel.Tools;
using MandantData = Belvara.Auftrag.MandantData;

namespace Belvara.Auftrag
{
    /// <summary>
    /// Presents one position record through IPosi, so code written against the interface can fill
    /// or read a position without using MandantData. It keeps no values of its own: every property
    /// reads and writes the private data object, and nothing reaches the database until Insert is
    /// called.
    /// </summary>
    public class Posi : IPosi
    {
        /// <summary>
        /// The only storage behind the interface properties. It is created once in the constructor
        /// and never replaced, so all property accesses and the final Insert act on the same
        /// object.
        /// </summary>
        private Belvara.Auftrag.MandantData.Posi m_Data;
        
        /// <summary>
        /// Public and writable so callers can reach the owning module. Reassigning it later does
        /// not rebuild m_Data, which stays bound to the module passed to the constructor.
        /// </summary>
        public Module m_pModule;
        /// <summary>
        /// pModule must not be null: the constructor calls GetDatabase on it at once, which throws
        /// NullReferenceException for a null module.
        /// </summary>
        public Posi(Belvara.Auftrag.Module pModule)
        {
            m_pModule = pModule;
            // GetDatabase is called only here, once per Posi, and the data object is built from
            // that result.
            m_Data = new MandantData.Posi(m_pModule.GetDatabase());
        }

        #region Interface IPOSI

        /// <summary>
        /// Like every property in this region, a plain pass-through. Nothing here checks that
        /// Headnr refers to an existing head or that Posinr is unique.
        /// </summary>
        public Int32 Posinr
        {
            get { return m_Data.Posinr; }
            set { m_Data.Posinr = value; }
        }
        public Int32 Headnr
        {
            get { return m_Data.Headnr; }
            set { m_Data.Headnr = value; }
        }
        public Decimal Headposnr
        {
            get { return m_Data.Headposnr; }
            set { m_Data.Headposnr = value; }
        }
        public Decimal Grpnr
        {
            get { return m_Data.Grpnr; }
            set { m_Data.Grpnr = value; }
        }
        public String Grpstatus
        {
            get { return m_Data.Grpstatus; }
            set { m_Data.Grpstatus = value; }
        }
        public Int32 Autom_artikelnr
        {
            get { return m_Data.Autom_artikelnr; }
            set { m_Data.Autom_artikelnr = value; }
        }
        public String Artnr
        {
            get { return m_Data.Artnr; }
            set { m_Data.Artnr = value; }
        }
        public String Artbez
        {
            get { return m_Data.Artbez; }
            set { m_Data.Artbez = value; }
        }
        /// <summary>
        /// Quantities such as Anz and O_anz, and prices such as Ep, Vp and Rabatt, are stored
        /// exactly as given. This wrapper does no rounding and no range check.
        /// </summary>
        public Decimal Anz
        {
            get { return m_Data.Anz; }
            set { m_Data.Anz = value; }
        }
        public Decimal O_anz
        {
            get { return m_Data.O_anz; }
            set { m_Data.O_anz = value; }
        }
        public String Mengeneinheit
        {
            get { return m_Data.Mengeneinheit; }
            set { m_Data.Mengeneinheit = value; }
        }
        public Decimal Ep
        {
            get { return m_Data.Ep; }
            set { m_Data.Ep = value; }
        }
        public Decimal Vp
        {
            get { return m_Data.Vp; }
            set { m_Data.Vp = value; }
        }
        public Decimal Rabatt
        {
            get { return m_Data.Rabatt; }
            set { m_Data.Rabatt = value; }
        }
        public String Mwstcode
        {
            get { return m_Data.Mwstcode; }
            set { m_Data.Mwstcode = value; }
        }
        public String Ertragskonto
        {
            get { return m_Data.Ertragskonto; }
            set { m_Data.Ertragskonto = value; }
        }
        public String Kostenstelle
        {
            get { return m_Data.Kostenstelle; }
            set { m_Data.Kostenstelle = value; }
        }
        /// <summary>
        /// Positot is not derived from Anz, Ep or Rabatt in this class, and Mwstbtrg is not derived
        /// from Mwstcode. Whatever computes the position total and tax must set both before Insert.
        /// Otherwise Insert writes whatever the data object held before.
        /// </summary>
        public Decimal Positot
        {
            get { return m_Data.Positot; }
            set { m_Data.Positot = value; }
        }
        /// <summary>
        /// Each amount has a separate lw property, for example Positot and Positotlw. The wrapper
        /// keeps the two independent and never converts one into the other.
        /// </summary>
        public Decimal Positotlw
        {
            get { return m_Data.Positotlw; }
            set { m_Data.Positotlw = value; }
        }
        public Decimal Mwstbtrg
        {
            get { return m_Data.Mwstbtrg; }
            set { m_Data.Mwstbtrg = value; }
        }
        public Decimal Mwstbtrglw
        {
            get { return m_Data.Mwstbtrglw; }
            set { m_Data.Mwstbtrglw = value; }
        }
        /// <summary>
        /// Posityp and Posisteuerung are free strings here. No set of allowed values is checked in
        /// this wrapper.
        /// </summary>
        public String Posityp
        {
            get { return m_Data.Posityp; }
            set { m_Data.Posityp = value; }
        }
        public String Posisteuerung
        {
            get { return m_Data.Posisteuerung; }
            set { m_Data.Posisteuerung = value; }
        }
        public Decimal Marge
        {
            get { return m_Data.Marge; }
            set { m_Data.Marge = value; }
        }
        public Decimal Einzelgewicht
        {
            get { return m_Data.Einzelgewicht; }
            set { m_Data.Einzelgewicht = value; }
        }
        /// <summary>
        /// Totalgewicht is not computed from Einzelgewicht and Anz here. For example, Einzelgewicht
        /// 2 with Anz 5 leaves Totalgewicht unchanged unless the caller assigns 10.
        /// </summary>
        public Decimal Totalgewicht
        {
            get { return m_Data.Totalgewicht; }
            set { m_Data.Totalgewicht = value; }
        }
        public Int32 Sernrid
        {
            get { return m_Data.Sernrid; }
            set { m_Data.Sernrid = value; }
        }
        public String Sernr
        {
            get { return m_Data.Sernr; }
            set { m_Data.Sernr = value; }
        }
        public Decimal Verkaufseinheit
        {
            get { return m_Data.Verkaufseinheit; }
            set { m_Data.Verkaufseinheit = value; }
        }
        /// <summary>
        /// Stklistelinks and Stklisterechts are independent Int32 values. The wrapper enforces no
        /// relation between them or with Stklistegrundmenge.
        /// </summary>
        public Int32 Stklistelinks
        {
            get { return m_Data.Stklistelinks; }
            set { m_Data.Stklistelinks = value; }
        }
        public Int32 Stklisterechts
        {
            get { return m_Data.Stklisterechts; }
            set { m_Data.Stklisterechts = value; }
        }
        public Decimal Stklistegrundmenge
        {
            get { return m_Data.Stklistegrundmenge; }
            set { m_Data.Stklistegrundmenge = value; }
        }
        public Int32 Stklistenichtlager
        {
            get { return m_Data.Stklistenichtlager; }
            set { m_Data.Stklistenichtlager = value; }
        }
        public String Posinum
        {
            get { return m_Data.Posinum; }
            set { m_Data.Posinum = value; }
        }
        public String Subnum
        {
            get { return m_Data.Subnum; }
            set { m_Data.Subnum = value; }
        }
        /// <summary>
        /// Posartikeltyp and Poslagerverbuchung are Byte, so only 0 to 255 fit. A wider value needs
        /// a cast by the caller, and an unchecked cast wraps around instead of failing.
        /// </summary>
        public Byte Posartikeltyp
        {
            get { return m_Data.Posartikeltyp; }
            set { m_Data.Posartikeltyp = value; }
        }
        public Byte Poslagerverbuchung
        {
            get { return m_Data.Poslagerverbuchung; }
            set { m_Data.Poslagerverbuchung = value; }
        }
        public Int32 Teillieferposinr
        {
            get { return m_Data.Teillieferposinr; }
            set { m_Data.Teillieferposinr = value; }
        }
        /// <summary>
        /// Bestellmenge, Geliefert, Ausstand and Liefermenge are stored separately. For example,
        /// setting Geliefert to 3 on a Bestellmenge of 10 does not change Ausstand, which keeps its
        /// last assigned value.
        /// </summary>
        public Decimal Bestellmenge
        {
            get { return m_Data.Bestellmenge; }
            set { m_Data.Bestellmenge = value; }
        }
        public Decimal Geliefert
        {
            get { return m_Data.Geliefert; }
            set { m_Data.Geliefert = value; }
        }
        public Decimal Ausstand
        {
            get { return m_Data.Ausstand; }
            set { m_Data.Ausstand = value; }
        }
        public Decimal Liefermenge
        {
            get { return m_Data.Liefermenge; }
            set { m_Data.Liefermenge = value; }
        }
        public String Memposi
        {
            get { return m_Data.Memposi; }
            set { m_Data.Memposi = value; }
        }
        public Int32 Formelnid
        {
            get { return m_Data.Formelnid; }
            set { m_Data.Formelnid = value; }
        }
        /// <summary>
        /// Nichtrabatt and Nichtzuschlag are plain flags. This class does not apply them to Rabatt
        /// or to any amount.
        /// </summary>
        public Boolean Nichtrabatt
        {
            get { return m_Data.Nichtrabatt; }
            set { m_Data.Nichtrabatt = value; }
        }
        public Boolean Nichtzuschlag
        {
            get { return m_Data.Nichtzuschlag; }
            set { m_Data.Nichtzuschlag = value; }
        }
        /// <summary>
        /// Writes the current field values of m_Data through the given connection, so call it only
        /// after all properties are set. The connection's open state and any transaction belong to
        /// the caller. Exceptions from the data object propagate unchanged because nothing here
        /// catches them.
        /// </summary>
        public void Insert(OleDbConnection conn)
        {
            m_Data.Insert(conn);
        }
        #endregion
    }
	/// <summary>
	/// Browser over the MandantData.Preisliste_kunde object. The base constructor receives the
	/// column name PL_ID, and m_BaseData is pointed at the same object that m_Data exposes.
	/// </summary>
	public class Preisliste_kunde : DataBrowser
	{
        /// <summary>
        /// Public so callers can work on the typed object directly. It is the same instance the
        /// base class holds as m_BaseData.
        /// </summary>
        public MandantData.Preisliste_kunde m_Data;

        public Module m_pModule;
        /// <summary>
        /// The base constructor runs before this body, so m_BaseData is not yet set while
        /// DataBrowser's constructor executes. It is assigned only in the last step below.
        /// </summary>
        public Preisliste_kunde(Belvara.Auftrag.Module pModule)
            : base("PL_ID")
        {
            m_pModule = pModule;
            m_Data = new MandantData.Preisliste_kunde(m_pModule.GetDatabase());
            // Keep this after m_Data is created: assigning any earlier would store null in the
            // base class.
            m_BaseData = m_Data;
        }
	}
	/// <summary>
	/// Same pattern as Preisliste_kunde, except the base receives two column names in one
	/// comma-separated string.
	/// </summary>
	public class Preisliste_artikel : DataBrowser
	{
        public MandantData.Preisliste_artikel m_Data;

        public Module m_pModule;
        /// <summary>
        /// Passed to the base as a single argument, comma and space included. How DataBrowser reads
        /// it is decided in the base class.
        /// </summary>
        public Preisliste_artikel(Belvara.Auftrag.Module pModule)
            : base("PL_ID, Autom_Artikelnr")
        {
            m_pModule = pModule;
            m_Data = new MandantData.Preisliste_artikel(m_pModule.GetDatabase());
            // Registers the typed object with the base, in the same order as the other browsers:
            // create first, then assign.
            m_BaseData = m_Data;
        }
	}
	/// <summary>
	/// Browser over the MandantData.Preisliste object. The base call uses PL_ID, the same column
	/// name Preisliste_kunde passes and the first name Preisliste_artikel passes.
	/// </summary>
	public class Preisliste : DataBrowser
	{
        public MandantData.Preisliste m_Data;

        public Module m_pModule;
        public Preisliste(Belvara.Auftrag.Module pModule)
            : base("PL_ID")
        {
            m_pModule = pModule;
            m_Data = new MandantData.Preisliste(m_pModule.GetDatabase());
            m_BaseData = m_Data;
        }
	}
	/// <summary>
	/// One of five browsers with the same shape, together with Irabatt, Ilagrpreis, Rabattkdgrp and
	/// Rabattartgrp. Each passes "ID" to the base, creates its data object from the module's
	/// database, then registers it as m_BaseData.
	/// </summary>
	public class Mgrabatte : DataBrowser
	{
        public MandantData.Mgrabatte m_Data;
        
        public Module m_pModule;
        public Mgrabatte(Belvara.Auftrag.Module pModule)
            : base("ID")
        {
			m_pModule = pModule;
            m_Data = new MandantData.Mgrabatte(m_pModule.GetDatabase());
            // Must follow the creation of m_Data; the base class would otherwise hold null.
            m_BaseData = m_Data;
		}
	}
    /// <summary>
    /// Differs from Mgrabatte only in the MandantData type it wraps.
    /// </summary>
    public class Irabatt : DataBrowser
    {
        public MandantData.Irabatt m_Data;

        public Module m_pModule;
        public Irabatt(Belvara.Auftrag.Module pModule)
            : base("ID")
        {
            m_pModule = pModule;
            m_Data = new MandantData.Irabatt(m_pModule.GetDatabase());
            m_BaseData = m_Data;
        }
    }
    /// <summary>
    /// Browser over MandantData.Ilagrpreis, with the base given the column name ID.
    /// </summary>
    public class Ilagrpreis : DataBrowser
    {
        public MandantData.Ilagrpreis m_Data;

        public Module m_pModule;
        public Ilagrpreis(Belvara.Auftrag.Module pModule)
            : base("ID")
        {
            m_pModule = pModule;
            m_Data = new MandantData.Ilagrpreis(m_pModule.GetDatabase());
            m_BaseData = m_Data;
        }
    }
    /// <summary>
    /// Browser over MandantData.Rabattkdgrp, with the base given the column name ID.
    /// </summary>
    public class Rabattkdgrp : DataBrowser
    {
        public MandantData.Rabattkdgrp m_Data;

        public Module m_pModule;
        public Rabattkdgrp(Belvara.Auftrag.Module pModule)
            : base("ID")
        {
            m_pModule = pModule;
            m_Data = new MandantData.Rabattkdgrp(m_pModule.GetDatabase());
            m_BaseData = m_Data;
        }
    }
    /// <summary>
    /// Holds a MandantData.Dokumente object and offers one targeted update. That update changes
    /// only the Bezeichnung column of a single row, without an insert or a browser.
    /// </summary>
    public class Dokumente
    {
        public MandantData.Dokumente m_Data;
        
        public Module m_pModule;
        public Dokumente(Belvara.Auftrag.Module pModule)
        {
            m_pModule = pModule;
            m_Data = new MandantData.Dokumente(m_pModule.GetDatabase());
        }

        /// <summary>
        /// conn must already be open and is not closed here; only the command is disposed. If no
        /// row has the given Id, ExecuteNonQuery changes nothing and no error is raised, because
        /// the returned row count is ignored.
        /// </summary>
        public void UpdateText(OleDbConnection conn, Int32 Id, String Bezeichnung)
        {
            // The values go into m_Data first because the two parameters below are obtained from
            // m_Data. They also stay in m_Data after the call, so later use of this object sees
            // the last Id and Bezeichnung.
            m_Data.Bezeichnung = Bezeichnung;
            m_Data.Id = Id;
            using (OleDbCommand cmd = conn.CreateCommand())
            {
                // OleDb binds ? placeholders by position, not by name. The first parameter added
                // fills Bezeichnung and the second fills ID.
                cmd.CommandText = String.Format("UPDATE Dokumente SET Bezeichnung = ? WHERE ID = ?");
                // The order must match the placeholders. Swapping this line and the next would
                // write the Id into Bezeichnung and match rows by the text.
                cmd.Parameters.Add(m_Data.Parameter__Bezeichnung());
                cmd.Parameters.Add(m_Data.Parameter__ID());
                cmd.ExecuteNonQuery();
            }
        }
    }
    /// <summary>
    /// Adds one row of field definition data for a given table and column. Each call builds a fresh
    /// MandantData.Flddef, so no values carry over between inserts.
    /// </summary>
    public class FldDef
    {
        /// <summary>
        /// Private, unlike the module field in the other classes here. It is used only to fetch the
        /// database for each new data object.
        /// </summary>
        private Module m_pModule;
        public FldDef(Module pModule)
        {
            m_pModule = pModule;
        }
        /// <summary>
        /// Each call writes exactly one record through the given connection. Calling twice with the
        /// same arguments attempts two inserts; whether the second is rejected depends on the
        /// table, not on this code.
        /// </summary>
        public void Insert(OleDbConnection conn, 
            string tabelleName, 
            string feld, 
            string defTyp,
            string wert)
        {
            MandantData.Flddef Data;
            // GetDatabase is called on every Insert rather than once in the constructor, so each
            // record uses the module's database as of that call.
            Data = new MandantData.Flddef(m_pModule.GetDatabase());
            // The four arguments map in order to Tabelle, Feld, Deftyp and Definition. Nothing
            // here checks them for null or empty before the write.
            Data.Tabelle = tabelleName;
            Data.Feld = feld;
            Data.Deftyp = defTyp;
            Data.Definition = wert;
            // Runs last, after all four fields are set. Exceptions from the insert reach the
            // caller, since nothing here catches them.
            Data.Insert(conn);
        }
    }
    /// <summary>
    /// Along with Inventurposi, Kontakt, Lagerbewposi, PkKredi and Vertreter, it only creates and
    /// exposes its data object. All reading and writing is done by callers through the public
    /// m_Data.
    /// </summary>
    public class Inventur
    {
        public MandantData.Inventur m_Data;

        public Module m_pModule;
        public Inventur(Belvara.Auftrag.Module pModule)
        {
			m_pModule = pModule;
            m_Data = new MandantData.Inventur(m_pModule.GetDatabase());
        }
	}
    /// <summary>
    /// Wraps MandantData.Inventurposi and binds it to the module's database. No other members are
    /// added.
    /// </summary>
    public class Inventurposi
    {
        public MandantData.Inventurposi m_Data;

        public Module m_pModule;
        public Inventurposi(Belvara.Auftrag.Module pModule)
        {
			m_pModule = pModule;
            m_Data = new MandantData.Inventurposi(m_pModule.GetDatabase());
        }
	}
    /// <summary>
    /// Wraps MandantData.Kontakt. The constructor is the only logic here.
    /// </summary>
    public class Kontakt
    {
        public MandantData.Kontakt m_Data;

        public Module m_pModule;
        public Kontakt(Belvara.Auftrag.Module pModule)
		{
			m_pModule = pModule;
            m_Data = new MandantData.Kontakt(m_pModule.GetDatabase());
		}
	}
	/// <summary>
	/// Wraps MandantData.Lagerbewposi. Callers use m_Data directly.
	/// </summary>
	public class Lagerbewposi
	{
        public MandantData.Lagerbewposi m_Data;

        public Module m_pModule;
		public Lagerbewposi(Belvara.Auftrag.Module pModule)
		{
			m_pModule = pModule;
            m_Data = new MandantData.Lagerbewposi(m_pModule.GetDatabase());
		}
	}
    /// <summary>
    /// Wraps MandantData.Pkkredi; note that the class and data type names differ in letter case.
    /// </summary>
    public class PkKredi
    {
        public MandantData.Pkkredi m_Data;

        public Module m_pModule;
        public PkKredi(Belvara.Auftrag.Module pModule)
		{
			m_pModule = pModule;
            m_Data = new MandantData.Pkkredi(m_pModule.GetDatabase());
		}
	}
	/// <summary>
	/// Browser over MandantData.Rabattartgrp. It follows the same ID-keyed pattern as Mgrabatte.
	/// </summary>
	public class Rabattartgrp : DataBrowser
	{
        public MandantData.Rabattartgrp m_Data;

        public Module m_pModule;
        public Rabattartgrp(Belvara.Auftrag.Module pModule)
            : base("ID")
        {
			m_pModule = pModule;
            m_Data = new MandantData.Rabattartgrp(m_pModule.GetDatabase());
            m_BaseData = m_Data;
		}
	}
	/// <summary>
	/// Wraps MandantData.Vertreter. Callers work through the public m_Data.
	/// </summary>
	public class Vertreter
	{
        public MandantData.Vertreter m_Data;

        public Module m_pModule;
        public Vertreter(Belvara.Auftrag.Module pModule)
		{
			m_pModule = pModule;
            m_Data = new MandantData.Vertreter(m_pModule.GetDatabase());
		}
	}
    /// <summary>
    /// Presents one head record through IHead, for code that builds or reads documents without
    /// using MandantData directly. Like Posi, it stores nothing itself and persists only through
    /// Insert.
    /// </summary>
    public class VHead : IHead
    {
        /// <summary>
        /// The single backing object for every IHead property. It is created once and never
        /// replaced.
        /// </summary>
        private MandantData.Vhead m_Data;
        
        public Module m_pModule;
        /// <summary>
        /// Throws NullReferenceException for a null pModule, because GetDatabase is called
        /// immediately.
        /// </summary>
        public VHead(Belvara.Auftrag.Module pModule)
        {
            m_pModule = pModule;
            m_Data = new MandantData.Vhead(m_pModule.GetDatabase());
        }

        #region Interface IHead

        /// <summary>
        /// This Headnr and Posi.Headnr are separate values. Nothing in these classes copies one
        /// into the other, so linking positions to a head is up to the caller.
        /// </summary>
        public Int32 Headnr
        {
            get { return m_Data.Headnr; }
            set { m_Data.Headnr = value; }
        }
        public String Doknr
        {
            get { return m_Data.Doknr; }
            set { m_Data.Doknr = value; }
        }
        public String Doktyp
        {
            get { return m_Data.Doktyp; }
            set { m_Data.Doktyp = value; }
        }
        public DateTime Dokdat
        {
            get { return m_Data.Dokdat; }
            set { m_Data.Dokdat = value; }
        }
        public Int32 Adrdnr
        {
            get { return m_Data.Adrdnr; }
            set { m_Data.Adrdnr = value; }
        }
        public String Kdnr
        {
            get { return m_Data.Kdnr; }
            set { m_Data.Kdnr = value; }
        }
        public String Firma
        {
            get { return m_Data.Firma; }
            set { m_Data.Firma = value; }
        }
        public String Zustaendig
        {
            get { return m_Data.Zustaendig; }
            set { m_Data.Zustaendig = value; }
        }
        public Int32 Ladrdnr
        {
            get { return m_Data.Ladrdnr; }
            set { m_Data.Ladrdnr = value; }
        }
        public String Lfirma
        {
            get { return m_Data.Lfirma; }
            set { m_Data.Lfirma = value; }
        }
        public String Lbranche
        {
            get { return m_Data.Lbranche; }
            set { m_Data.Lbranche = value; }
        }
        public String Lstrasse
        {
            get { return m_Data.Lstrasse; }
            set { m_Data.Lstrasse = value; }
        }
        public String Lplz
        {
            get { return m_Data.Lplz; }
            set { m_Data.Lplz = value; }
        }
        public String Lort
        {
            get { return m_Data.Lort; }
            set { m_Data.Lort = value; }
        }
        public String Lland
        {
            get { return m_Data.Lland; }
            set { m_Data.Lland = value; }
        }
        public String Lzustaendig
        {
            get { return m_Data.Lzustaendig; }
            set { m_Data.Lzustaendig = value; }
        }
        public DateTime Liefdat
        {
            get { return m_Data.Liefdat; }
            set { m_Data.Liefdat = value; }
        }
        public String Liefzeitpunkt
        {
            get { return m_Data.Liefzeitpunkt; }
            set { m_Data.Liefzeitpunkt = value; }
        }
        public String Lieferbemerkung
        {
            get { return m_Data.Lieferbemerkung; }
            set { m_Data.Lieferbemerkung = value; }
        }
        /// <summary>
        /// Totalpos and its lw counterpart are set independently. No conversion using Kurs happens
        /// in this class.
        /// </summary>
        public Decimal Totalpos
        {
            get { return m_Data.Totalpos; }
            set { m_Data.Totalpos = value; }
        }
        public Decimal Totalposlw
        {
            get { return m_Data.Totalposlw; }
            set { m_Data.Totalposlw = value; }
        }
        /// <summary>
        /// Steuer, Steuerlw, Steuersatz, Totalsatz and Totalsatzlw come in five numbered slots. The
        /// wrapper treats every slot as an unrelated field, so slot 2 can be filled while slot 1
        /// stays empty.
        /// </summary>
        public Decimal Steuer1
        {
            get { return m_Data.Steuer1; }
            set { m_Data.Steuer1 = value; }
        }
        public Decimal Steuerlw1
        {
            get { return m_Data.Steuerlw1; }
            set { m_Data.Steuerlw1 = value; }
        }
        public Decimal Steuer2
        {
            get { return m_Data.Steuer2; }
            set { m_Data.Steuer2 = value; }
        }
        public Decimal Steuerlw2
        {
            get { return m_Data.Steuerlw2; }
            set { m_Data.Steuerlw2 = value; }
        }
        public Decimal Steuer3
        {
            get { return m_Data.Steuer3; }
            set { m_Data.Steuer3 = value; }
        }
        public Decimal Steuerlw3
        {
            get { return m_Data.Steuerlw3; }
            set { m_Data.Steuerlw3 = value; }
        }
        public Decimal Steuer4
        {
            get { return m_Data.Steuer4; }
            set { m_Data.Steuer4 = value; }
        }
        public Decimal Steuerlw4
        {
            get { return m_Data.Steuerlw4; }
            set { m_Data.Steuerlw4 = value; }
        }
        public Decimal Steuer5
        {
            get { return m_Data.Steuer5; }
            set { m_Data.Steuer5 = value; }
        }
        public Decimal Steuerlw5
        {
            get { return m_Data.Steuerlw5; }
            set { m_Data.Steuerlw5 = value; }
        }
        /// <summary>
        /// A Steuersatz value is only stored. Changing it recomputes neither the matching Steuer
        /// nor Totalsatz slot.
        /// </summary>
        public Decimal Steuersatz1
        {
            get { return m_Data.Steuersatz1; }
            set { m_Data.Steuersatz1 = value; }
        }
        public Decimal Steuersatz2
        {
            get { return m_Data.Steuersatz2; }
            set { m_Data.Steuersatz2 = value; }
        }
        public Decimal Steuersatz3
        {
            get { return m_Data.Steuersatz3; }
            set { m_Data.Steuersatz3 = value; }
        }
        public Decimal Steuersatz4
        {
            get { return m_Data.Steuersatz4; }
            set { m_Data.Steuersatz4 = value; }
        }
        public Decimal Steuersatz5
        {
            get { return m_Data.Steuersatz5; }
            set { m_Data.Steuersatz5 = value; }
        }
        public Decimal Totalsatz1
        {
            get { return m_Data.Totalsatz1; }
            set { m_Data.Totalsatz1 = value; }
        }
        public Decimal Totalsatzlw1
        {
            get { return m_Data.Totalsatzlw1; }
            set { m_Data.Totalsatzlw1 = value; }
        }
        public Decimal Totalsatz2
        {
            get { return m_Data.Totalsatz2; }
            set { m_Data.Totalsatz2 = value; }
        }
        public Decimal Totalsatzlw2
        {
            get { return m_Data.Totalsatzlw2; }
            set { m_Data.Totalsatzlw2 = value; }
        }
        public Decimal Totalsatz3
        {
            get { return m_Data.Totalsatz3; }
            set { m_Data.Totalsatz3 = value; }
        }
        public Decimal Totalsatzlw3
        {
            get { return m_Data.Totalsatzlw3; }
            set { m_Data.Totalsatzlw3 = value; }
        }
        public Decimal Totalsatz4
        {
            get { return m_Data.Totalsatz4; }
            set { m_Data.Totalsatz4 = value; }
        }
        public Decimal Totalsatzlw4
        {
            get { return m_Data.Totalsatzlw4; }
            set { m_Data.Totalsatzlw4 = value; }
        }
        public Decimal Totalsatz5
        {
            get { return m_Data.Totalsatz5; }
            set { m_Data.Totalsatz5 = value; }
        }
        public Decimal Totalsatzlw5
        {
            get { return m_Data.Totalsatzlw5; }
            set { m_Data.Totalsatzlw5 = value; }
        }
        /// <summary>
        /// Totalsteuer is not the sum of Steuer1 to Steuer5 here. For example, slots holding 10 and
        /// 5 leave Totalsteuer at its last value unless the caller assigns 15.
        /// </summary>
        public Decimal Totalsteuer
        {
            get { return m_Data.Totalsteuer; }
            set { m_Data.Totalsteuer = value; }
        }
        public Decimal Totalsteuerlw
        {
            get { return m_Data.Totalsteuerlw; }
            set { m_Data.Totalsteuerlw = value; }
        }
        public String Banknr
        {
            get { return m_Data.Banknr; }
            set { m_Data.Banknr = value; }
        }
        public String Esr
        {
            get { return m_Data.Esr; }
            set { m_Data.Esr = value; }
        }
        public String Referenz
        {
            get { return m_Data.Referenz; }
            set { m_Data.Referenz = value; }
        }
        public String Abzugart
        {
            get { return m_Data.Abzugart; }
            set { m_Data.Abzugart = value; }
        }
        /// <summary>
        /// Abzugprozent and Abzug are stored side by side. The wrapper computes neither from the
        /// other nor from Totalpos.
        /// </summary>
        public Decimal Abzugprozent
        {
            get { return m_Data.Abzugprozent; }
            set { m_Data.Abzugprozent = value; }
        }
        public Decimal Abzug
        {
            get { return m_Data.Abzug; }
            set { m_Data.Abzug = value; }
        }
        public Decimal Abzuglw
        {
            get { return m_Data.Abzuglw; }
            set { m_Data.Abzuglw = value; }
        }
        public String Abzugkonto
        {
            get { return m_Data.Abzugkonto; }
            set { m_Data.Abzugkonto = value; }
        }
        public String Abzugkostenstelle
        {
            get { return m_Data.Abzugkostenstelle; }
            set { m_Data.Abzugkostenstelle = value; }
        }
        public String Zuschlagart
        {
            get { return m_Data.Zuschlagart; }
            set { m_Data.Zuschlagart = value; }
        }
        public Decimal Zuschlagprozent
        {
            get { return m_Data.Zuschlagprozent; }
            set { m_Data.Zuschlagprozent = value; }
        }
        public Decimal Zuschlag
        {
            get { return m_Data.Zuschlag; }
            set { m_Data.Zuschlag = value; }
        }
        public Decimal Zuschlaglw
        {
            get { return m_Data.Zuschlaglw; }
            set { m_Data.Zuschlaglw = value; }
        }
        public String Zuschlagkonto
        {
            get { return m_Data.Zuschlagkonto; }
            set { m_Data.Zuschlagkonto = value; }
        }
        public String Zuschlagkostenstelle
        {
            get { return m_Data.Zuschlagkostenstelle; }
            set { m_Data.Zuschlagkostenstelle = value; }
        }
        /// <summary>
        /// Totaldok is stored as given. It is not derived from Totalpos, Totalsteuer, Abzug or
        /// Zuschlag in this class.
        /// </summary>
        public Decimal Totaldok
        {
            get { return m_Data.Totaldok; }
            set { m_Data.Totaldok = value; }
        }
        public Decimal Totaldoklw
        {
            get { return m_Data.Totaldoklw; }
            set { m_Data.Totaldoklw = value; }
        }
        public String Uzeichen
        {
            get { return m_Data.Uzeichen; }
            set { m_Data.Uzeichen = value; }
        }
        public String Izeichen
        {
            get { return m_Data.Izeichen; }
            set { m_Data.Izeichen = value; }
        }
        public String Ibestellung
        {
            get { return m_Data.Ibestellung; }
            set { m_Data.Ibestellung = value; }
        }
        public String Versandart
        {
            get { return m_Data.Versandart; }
            set { m_Data.Versandart = value; }
        }
        public String Vertreter
        {
            get { return m_Data.Vertreter; }
            set { m_Data.Vertreter = value; }
        }
        public String Zahlung
        {
            get { return m_Data.Zahlung; }
            set { m_Data.Zahlung = value; }
        }
        public String Zahlungid
        {
            get { return m_Data.Zahlungid; }
            set { m_Data.Zahlungid = value; }
        }
        public String Bemerkung
        {
            get { return m_Data.Bemerkung; }
            set { m_Data.Bemerkung = value; }
        }
        public String Verrechnet
        {
            get { return m_Data.Verrechnet; }
            set { m_Data.Verrechnet = value; }
        }
        public String Verbucht
        {
            get { return m_Data.Verbucht; }
            set { m_Data.Verbucht = value; }
        }
        public String Archiviert
        {
            get { return m_Data.Archiviert; }
            set { m_Data.Archiviert = value; }
        }
        public String Bezahlt
        {
            get { return m_Data.Bezahlt; }
            set { m_Data.Bezahlt = value; }
        }
        /// <summary>
        /// Saldo and Bezahlt are independent here; setting one does not update the other.
        /// </summary>
        public Decimal Saldo
        {
            get { return m_Data.Saldo; }
            set { m_Data.Saldo = value; }
        }
        public Int32 Buchtyp
        {
            get { return m_Data.Buchtyp; }
            set { m_Data.Buchtyp = value; }
        }
        public String Mwstart
        {
            get { return m_Data.Mwstart; }
            set { m_Data.Mwstart = value; }
        }
        public Decimal Marge
        {
            get { return m_Data.Marge; }
            set { m_Data.Marge = value; }
        }
        public Decimal Margep
        {
            get { return m_Data.Margep; }
            set { m_Data.Margep = value; }
        }
        public Boolean Checked
        {
            get { return m_Data.Checked; }
            set { m_Data.Checked = value; }
        }
        public Int32 Druckcount
        {
            get { return m_Data.Druckcount; }
            set { m_Data.Druckcount = value; }
        }
        public String Waehrung
        {
            get { return m_Data.Waehrung; }
            set { m_Data.Waehrung = value; }
        }
        /// <summary>
        /// Kurs is only stored. Neither Waehrung nor any lw amount is recalculated when it changes.
        /// </summary>
        public Decimal Kurs
        {
            get { return m_Data.Kurs; }
            set { m_Data.Kurs = value; }
        }
        public Boolean Pooldetail
        {
            get { return m_Data.Pooldetail; }
            set { m_Data.Pooldetail = value; }
        }
        public String Kopftext
        {
            get { return m_Data.Kopftext; }
            set { m_Data.Kopftext = value; }
        }
        public String Fusstext1
        {
            get { return m_Data.Fusstext1; }
            set { m_Data.Fusstext1 = value; }
        }
        public String Fusstext2
        {
            get { return m_Data.Fusstext2; }
            set { m_Data.Fusstext2 = value; }
        }
        /// <summary>
        /// Portobetrag, Portogrundgewicht and Portogewicht are independent fields. No postage is
        /// computed from the weights in this class.
        /// </summary>
        public Decimal Portobetrag
        {
            get { return m_Data.Portobetrag; }
            set { m_Data.Portobetrag = value; }
        }
        public Decimal Portogrundgewicht
        {
            get { return m_Data.Portogrundgewicht; }
            set { m_Data.Portogrundgewicht = value; }
        }
        public Decimal Portogewicht
        {
            get { return m_Data.Portogewicht; }
            set { m_Data.Portogewicht = value; }
        }
        public Decimal Portokonto
        {
            get { return m_Data.Portokonto; }
            set { m_Data.Portokonto = value; }
        }
        public Decimal Wiranteil
        {
            get { return m_Data.Wiranteil; }
            set { m_Data.Wiranteil = value; }
        }
        public Decimal Wirbetrag
        {
            get { return m_Data.Wirbetrag; }
            set { m_Data.Wirbetrag = value; }
        }
        public Decimal Esrbetrag
        {
            get { return m_Data.Esrbetrag; }
            set { m_Data.Esrbetrag = value; }
        }
        /// <summary>
        /// Faellig is a non-nullable DateTime, so a due date that was never assigned reads as
        /// whatever the data object holds, never null.
        /// </summary>
        public DateTime Faellig
        {
            get { return m_Data.Faellig; }
            set { m_Data.Faellig = value; }
        }
        public Int32 Gfnr
        {
            get { return m_Data.Gfnr; }
            set { m_Data.Gfnr = value; }
        }
        public String Vdoknr
        {
            get { return m_Data.Vdoknr; }
            set { m_Data.Vdoknr = value; }
        }
        public String Ndoknr
        {
            get { return m_Data.Ndoknr; }
            set { m_Data.Ndoknr = value; }
        }
        public Int32 Vorgangsnr
        {
            get { return m_Data.Vorgangsnr; }
            set { m_Data.Vorgangsnr = value; }
        }
        public Int32 Vorgang
        {
            get { return m_Data.Vorgang; }
            set { m_Data.Vorgang = value; }
        }
        public Boolean Posinumprint
        {
            get { return m_Data.Posinumprint; }
            set { m_Data.Posinumprint = value; }
        }
        public Int32 Teillieferheadnr
        {
            get { return m_Data.Teillieferheadnr; }
            set { m_Data.Teillieferheadnr = value; }
        }
        public String Rechnungsart
        {
            get { return m_Data.Rechnungsart; }
            set { m_Data.Rechnungsart = value; }
        }
        public String Bankid
        {
            get { return m_Data.Bankid; }
            set { m_Data.Bankid = value; }
        }
        public String Bankkto
        {
            get { return m_Data.Bankkto; }
            set { m_Data.Bankkto = value; }
        }
        public String Zahlungsart
        {
            get { return m_Data.Zahlungsart; }
            set { m_Data.Zahlungsart = value; }
        }
        public String Iban
        {
            get { return m_Data.Iban; }
            set { m_Data.Iban = value; }
        }
        public String Bvid
        {
            get { return m_Data.Bvid; }
            set { m_Data.Bvid = value; }
        }
        public Int32 Mahnstufe
        {
            get { return m_Data.Mahnstufe; }
            set { m_Data.Mahnstufe = value; }
        }
        public String Kontaktid
        {
            get { return m_Data.Kontaktid; }
            set { m_Data.Kontaktid = value; }
        }
        /// <summary>
        /// Persists the head through the caller's connection. Set every needed property first,
        /// totals included, since none are computed here.
        /// </summary>
        public void Insert(OleDbConnection conn)
        {
            // Exceptions from the data object's insert propagate unchanged to the caller.
            m_Data.Insert(conn);
        }

        #endregion
    }
}
