/*
 * Feeds a report engine with open items (OffenerPosten) grouped by PK, then with one recap row per
 * foreign currency and one per tax id. FirstData sets the cursor on the first OPListeInfo, and
 * each NextData call moves one entry on, keeping per-PK sums and counters and looking one entry
 * ahead to mark the last item of each PK. When the list runs out, lastDataFlag is set and later
 * NextData calls step through FWRecaps and then TAXRecaps. ProcessData answers the template's
 * numeric codes in one of two ways: it writes a value through the callback, or it returns a result
 * that shows or hides a conditional block. CumulateTotal and CumulateTAX fill the report-wide
 * totals and both recap lists, and nothing in this class calls them, so they must have seen every
 * OP before the recap rows are read. OPListeInfos, Einstellungen and DbReportDataStoreCallback
 * must be set before FirstData and ProcessData are used.
 */
using log4net;
using Belvara.Addin.Reporting.Query.OPListe;
using Belvara.Addin.Reporting.Query.OPListeNachPK;
using Belvara.Business;
using Belvara.Business.Domain;
using Belvara.Business.Waehrung;
using Belvara.Components.Extension;
using Belvara.Components.Utility;
using Belvara.Components.Reporting;
using Belvara.DAL.Database;
using Belvara.DAL.Utility;
using Belvara.Addin.Reporting.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;


namespace Belvara.Addin.Reporting.Query.OPListeNachPK
{
    /// <summary>
    /// Query data store for the open-item list by PK. FirstData resets only the per-PK counters,
    /// the flags and the recap indexes, never the report-wide totals or the recap lists, which are
    /// cleared only by the constructor.
    /// </summary>
    class DataStore :
        IDbReportQueryDataStore
    {
        /// <summary>
        /// Report whose OPListeReportOptions decide the amounts, dates and selection output and
        /// which conditional blocks are shown. FirstData also takes its Einstellungen and
        /// WaehrungsRechner from it.
        /// </summary>
        private OPListeNachPKReport dbReport;
        /// <summary>
        /// Target of every value ProcessData writes; each handler calls SetValue on it, so it must
        /// be assigned before ProcessData runs.
        /// </summary>
        private IDbReportDataStoreCallback dbReportDataStoreCallback;

        /// <summary>
        /// Entries walked by index in list order, each holding report rows behind an iterator. Rows
        /// of one PK must lie next to each other, because the last-of-PK test only compares with
        /// the next entry. Must be assigned before FirstData, which reads its Count.
        /// </summary>
        private List<OPListeInfo> OPListeInfos;
        public List<OPListeInfo> opListeInfos
        {
            get { return OPListeInfos; }
            set { OPListeInfos = value; }
        }
        /// <summary>
        /// Gross Leitwaehrung amounts summed by CumulateTotal over the whole report. The split is
        /// Akto for OffenerPostenTyp.Akontozahlung, Gut for any other OP with a negative gross
        /// amount, and Rech for the rest, zero included.
        /// </summary>
        private decimal  OpAmountAkto, OpAmountGut, OpAmountRech;
        /// <summary>
        /// Same three-way split, applied to the open amount from calcOffenerBetrag. One OP can
        /// therefore fall in Rech by its gross amount and in Gut by its open amount. AktoCount,
        /// GutCount and RechCount follow this split.
        /// </summary>
        private decimal  OpenAmountAkto, OpenAmountGut, OpenAmountRech;
        /// <summary>
        /// Gross and open sums of OPs whose IstFremdwaehrungsOP is false; code 105 serves them.
        /// </summary>
        private decimal OpSaldoLW, OpenSaldoLW;
        
        /// <summary>
        /// Per-PK sums built by CumulatePKTotal. FirstData and NextData zero them at the first OP
        /// of each PK, so they hold the running total of the current PK up to and including the
        /// current row.
        /// </summary>
        private decimal  PkAmount, PkAmountOpen;
        /// <summary>
        /// Foreign-currency parts of the per-PK sums. They are added only for OPs with
        /// IstFremdwaehrungsOP and regardless of currency code.
        /// </summary>
        private decimal  PkAmountFW, PkAmountOpenFW;
        /// <summary>
        /// Running sum of the Valutaausgleich values that CumulateTotal stored on the OPs of the
        /// current PK.
        /// </summary>
        private decimal  PkValutaausgleich;
        private int AktoCount, GutCount, RechCount;
        /// <summary>
        /// PKCount counts PKs as FirstData and the lookahead in IsLastOPOfPK detect them.
        /// PostenCount counts all journal rows. PKPostenCount counts rows within the current PK and
        /// drops to zero when a PK closes.
        /// </summary>
        private int PKCount, PostenCount, PKPostenCount;
        /// <summary>
        /// One entry per foreign currency code, in the order the codes first reach CumulateTotal.
        /// The recap pass reads it with the 1-based RecapFWIdx.
        /// </summary>
        private List<FWRecap> FWRecaps = new List<FWRecap>();
        /// <summary>
        /// One entry per tax id, merged by CumulateTAX. On its first successful call NextRecapTAX
        /// replaces this list with a copy sorted by TaxId.
        /// </summary>
        private List<TAXRecap> TAXRecaps = new List<TAXRecap>();
        /// <summary>
        /// Template codes that ProcessData accepts. Any int that is not a value here is rejected up
        /// front with UnknownProcessDataCode, so a new switch case also needs a member here.
        /// </summary>
        private enum ProcessDataCode
        {
            #region "Code sources - hand-picked from belvaraReport"

            Ignore_codes_for_Write_1 = 104,  // 104 :  Nothing to do
            Ignore_codes_for_Write_2 = 112,  // 112 :  Nothing to do
            Ignore_codes_for_Write_3 = 116,  // 116 :  Nothing to do

            LeitwaehrungKuerzel = 18,   //  18 :  give the currency key of the default currency, defaults to CHF  

            //
            //---- Simple1 flow control                                       // ------------------------------------
            NoOPFound = 80,     //  80 :  no OP found

            //
            //---- Simple2 flow control                                       // ------------------------------------
            FormfeedEachPK = 81,    //  81 :  always show the current PK on a new page

            FirstOPOfPK = 84,   //  84 :  First posten of PK
            LastOPOfPK  = 86,   //  86 :  Last posten of PK
            NotLastOP   = 87,   //  87 :  Not last op of journal
            LastOP      = 88,   //  88 :  Last op of journal
            IsJournal   = 91,   //  91 :  the current record is in the journal area
            IsReCap     = 92,   //  92 :  the current record is in the revap area

            //
            //---- Simple3 flow control                                       // ------------------------------------
            PrintSetting    = 93,   //  93 :  Print selection conditions
            SettingOptions  = 95,   //  95 :  Print options

            IsReCapTAX      = 96,   //  96 :  the current record is in the RecapTax area
            FirstTaxRecapPos= 98,   //  98 :  First TaxRecap-Line

            //
            //---- Sums                                                       // ------------------------------------
            Total_100 = 100,    // 100 :  Sum of selected OP in Leitwährung
            Total_101 = 101,    // 101 :  Sum of selected OP in Fremdwährung
            Total_102 = 102,    // 102 :  Sum of selected OP (autodetect Fremd-/Leitwährung)

            //
            Stichdatum = 103,   // 103 :  Print date  

            TotalLW = 105,      // 105 :  Sum total (Leitwährung)
            
            MitarbeiterID = 106,// 106 :  Mitarbeiter-ID

            PkVonBis = 109,     // 109 :  PK von - bis

            Zaehler = 110,      // 110 :  Counter PK, OP, ...

            FWRekapitulation = 111,   // 111 :  Recap for every currency

            TAXRekapitulation = 117,  // 117 :  Recap for every tax id

            Valutaausgleich = 120,  // 120 :  Valutaausgleich

            PKNummer = 300,

            FibuKonto = 307,    // 307 :  give the fibu-account for a transaction
            
            IstFremdwaehrung =  348,
            IstNichtFremdwaehrung =  349,

            OpId = 400,         // 400 :  OP-ID
            PkKey = 401,        // 401 :  PK-ID

            OPTypeText = 404,   // 404 :  OPTyp Text
            Buchungstext      = 405,   // 405 :  Buchungstext

            Betrag = 407,       // 407 :  Betrag des offenen Postens
            Datum  = 408,       // 408 :  Liefert verschiedene Datumsangaben

            BetragFW_Q = 411,   // 411 : Betrag des offenen Postens Fremdwährung
            BetragFW_H = 412,   // 412 : Betrag des offenen Postens Fremdwährung

            Faelligkeit = 414,  // 414 :  Fällig in ... Tagen

            DatumsLabel = 419,  // 419 :  Datumslabel bei Verwendung von Fibu-Datum bzw. OP-Datum

            Firma = 600,

            #endregion

            CurrencyOP = 708,   // 708 : The currency of the OP 
            CurrencyPK = 739,   // 739 : The currency of the PK

            RecapOffenerBetrag = 822,   // 822 : Summe Offener Betrag pro Währung in Währung

            CountOfFW = 823,    // 823 : Anzahl Fremdwährung

        }

        //First and last Flag replacements
        private bool lastDataFlag = false;
        /// <summary>
        /// Set by IsLastOPOfPK when the row just loaded is the last of its PK. The next NextData
        /// call reads it first to reset the PK counters.
        /// </summary>
        private bool lastOPOfPK = false;

        //journal, recap flags
        private bool journalFlag = false;
        /// <summary>
        /// journalFlag is true while journal rows are served. recapFlag is set by NextRecapFW and
        /// stays on through the tax recap. recapTAXFlag is set on the first successful
        /// NextRecapTAX.
        /// </summary>
        private bool recapFlag = false;
        private bool recapTAXFlag = false;
        /// <summary>
        /// 1-based positions in FWRecaps and TAXRecaps. 0 means that recap has not started, and the
        /// handlers read element index minus one.
        /// </summary>
        private int RecapFWIdx = 0;
        private int RecapTAXIdx = 0;
        /// <summary>
        /// True on the row that opens a PK; codes 81 and 84 test it.
        /// </summary>
        private bool FirstOPOfPK;
        /// <summary>
        /// Starts at -1 so that stepping forward lands on index 0.
        /// </summary>
        private int indexOfCurrentOPListeInfo = -1;
        private OPListeInfo currentOPListeInfo;
        /// <summary>
        /// PkID the lookahead compares against. IsLastOPOfPK moves it to the next PK as soon as it
        /// sees a change.
        /// </summary>
        private int LastOPKey;
        /// <summary>
        /// Copied from OPListeReportOptions.NoDetails. When true, codes 80, 81 and 86 hide their
        /// blocks.
        /// </summary>
        private bool bNoDetails = false;
        private List<TAXRecap>  TAXRecapsSorted;
        /// <summary>
        /// Ledger origin derived from IsKredi. CumulateTAX skips bookings that carry this same
        /// origin.
        /// </summary>
        private BuchungsUrsprung AppOrigin;
        private ZahlenFormat zahlenFormat;
        private WaehrungsRechner waehrungsRechner;

        /// <summary>
        /// Captures the options needed during iteration and zeroes all totals. Einstellungen, the
        /// callback and OPListeInfos are assigned separately afterwards.
        /// </summary>
        public DataStore(OPListeNachPKReport dbReport)
        {
            this.dbReport = dbReport;

            this.bNoDetails = this.dbReport.OPListeReportOptions.NoDetails;
            this.AppOrigin = (this.dbReport.OPListeReportOptions.IsKredi ? BuchungsUrsprung.Kreditorenbuchhaltung : BuchungsUrsprung.Debitorenbuchhaltung);

            this.InitializeTotalizer();
        }

        /// <summary>
        /// Supplies the Leitwaehrung code and the MwstAbrechnungNachPauschalSteuersatz switch.
        /// CumulateTotal, CumulateTAX and codes 18 and 739 dereference it, so it must be set before
        /// any of them run.
        /// </summary>
        private Einstellungen _einstellungen;
        public Einstellungen Einstellungen
        {
            get { return this._einstellungen; }
            set { this._einstellungen = value; }
        }

        /// <summary>
        /// Declares this store a query store, so ToQueryDataStore is the usable view and
        /// ToFileDataStore throws NotSupportedException.
        /// </summary>
        public DbReportDataStoreType ReportDataStoreType
        {
            get { return DbReportDataStoreType.QueryDataStore; }
        }

        public IDbReport DbReport
        {
            get { return this.dbReport; }
        }
        public IDbReportQueryDataStore ToQueryDataStore()
        {
            return this;
        }

        public IDbReportFileDataStore ToFileDataStore()
        {
            throw new NotSupportedException();
        }

        public IDbReportDataStoreCallback DbReportDataStoreCallback
        {
            get { return this.dbReportDataStoreCallback; }
            set { this.dbReportDataStoreCallback = value; }
        }

        /// <summary>
        /// Page events need no work here; page breaks come from the InsertFormFeed result of code
        /// 81.
        /// </summary>
        public void StartPage()
        {
            ;
        }

        public void EndPage()
        {
            ;
        }


        /// <summary>
        /// Adds one OP to the report-wide totals and, for a foreign-currency OP, to FWRecaps. Gross
        /// and open amounts are split separately. Example: an invoice with gross LW 100 and open
        /// amount -20 adds 100 to OpAmountRech, adds -20 to OpenAmountGut and raises GutCount, not
        /// RechCount. Open amounts come from calcOffenerBetrag, so the cut-off date and the
        /// payment-run deduction apply here too.
        /// </summary>
        public void CumulateTotal(DataCollector dataCollector, OffenerPosten opset, System.Data.DataRowCollection BelegRows)
        {
            decimal OffenerBetrag;
            decimal OffenerBetragFW;

            OffenerBetrag = 0;

            OffenerBetragFW = 0;
            
            // calcOffenerBetrag assigns both out values on every path, so the zeros above are
            // always replaced.
            calcOffenerBetrag(opset, this.dbReport.OPListeReportOptions, out OffenerBetrag, out OffenerBetragFW);

            // An empty currency code means the OP is in Leitwaehrung. Only codes that differ from
            // LeitwaehrungKuerzel reach the currency recap, so an OP whose FremdwaehrungKuerzel
            // equals the Leitwaehrung code is treated as domestic here.
            var String = (string.IsNullOrEmpty(opset.FremdwaehrungKuerzel)) ? this.Einstellungen.LeitwaehrungKuerzel : opset.FremdwaehrungKuerzel;
            if (String != this.Einstellungen.LeitwaehrungKuerzel)
            {
                // The exchange difference is written back onto the OP, where CumulatePKTotal and
                // code 120 read it later. Those values therefore depend on CumulateTotal having
                // run for the OP first.
                decimal _Valutaausgleich = GetValutaausgleich(dataCollector, opset, BelegRows);

                opset.Valutaausgleich = _Valutaausgleich;
                // Linear search by currency code. A new code appends an entry; an existing entry
                // accumulates gross FW amount, open FW amount and exchange difference.
                var FWRecap = FWRecaps.Find(recap => recap.Currency == String);
                if (FWRecap != null)
                {

                    FWRecap.Betrag = FWRecap.Betrag + opset.BruttoBetragFremdwaehrung;
                    FWRecap.OffenerBetrag = FWRecap.OffenerBetrag + OffenerBetragFW;
                    //this is a total, do not use Add here
                    FWRecap.Valutaausgleich = FWRecap.Valutaausgleich + _Valutaausgleich;
                }
                else
                {
                    FWRecap = new FWRecap();
                    FWRecap.Currency = String;
                    FWRecap.Betrag = opset.BruttoBetragFremdwaehrung;
                    FWRecap.OffenerBetrag = OffenerBetragFW;
                    FWRecap.Valutaausgleich = _Valutaausgleich;
                    FWRecaps.Add(FWRecap);
                }
                
            }


            // Gross split: Akontozahlung is checked first regardless of sign, then a negative
            // gross amount counts as Gut, and zero or positive counts as Rech.
            if (opset.OffenerPostenTyp == OffenerPostenTyp.Akontozahlung)
            {
                //AKTO
                this.OpAmountAkto = this.OpAmountAkto + opset.BruttoBetragLeitwaehrung;
            }
            else if (opset.BruttoBetragLeitwaehrung < 0M)
            {
                //Guthaben
                this.OpAmountGut = this.OpAmountGut + opset.BruttoBetragLeitwaehrung;
            }
            else
            {
                //Rechnung
                this.OpAmountRech = this.OpAmountRech + opset.BruttoBetragLeitwaehrung;
            }
           

            //OPAMOUNT_OPEN
            var tmpbruttobetrag = OffenerBetrag;
            // Same split on the open amount, so a fully paid invoice with open amount 0 still
            // raises RechCount.
            if (opset.OffenerPostenTyp == OffenerPostenTyp.Akontozahlung)
            {
                //Akto
                this.OpenAmountAkto = this.OpenAmountAkto + tmpbruttobetrag;
                //CountAKTO
                this.AktoCount++;
            }
            else if (tmpbruttobetrag < 0M)
            {
                //Guthaben
                this.OpenAmountGut = this.OpenAmountGut + tmpbruttobetrag;
                //CountGUT
                this.GutCount++;
            }
            else
            {
                //Rechnung
                this.OpenAmountRech = this.OpenAmountRech + tmpbruttobetrag;
                //CountRECH
                this.RechCount++;
            }

            //SALDO_LW
            if (opset.IstFremdwaehrungsOP == false)
            {
                // Only OPs with IstFremdwaehrungsOP false feed these two sums, which code 105
                // reads.
                this.OpSaldoLW = this.OpSaldoLW + opset.BruttoBetragLeitwaehrung;
                this.OpenSaldoLW = this.OpenSaldoLW + OffenerBetrag;
            }
        }

        /// <summary>
        /// Sums NettoBetragLeitwaehrung over the bookings in BelegRows that carry this OP's id and
        /// post against the exchange-difference account of the OP's currency. Example: matching
        /// rows of 3.50 and -1.20 give 2.30; no match gives 0.
        /// </summary>
        private decimal GetValutaausgleich(DataCollector dataCollector, OffenerPosten opset, System.Data.DataRowCollection BelegRows)
        {
            var Counts = BelegRows.Count;
            decimal result = 0;
            for (int i = 0; i < Counts; i++)
            {
                Buchung Buchung = new Buchung(BelegRows[i]);
                // Bookings without an OpID are skipped before the account lookup, because && stops
                // at the first false test.
                if (!string.IsNullOrEmpty(Buchung.OpID) && 
                    Buchung.OpID == opset.OpID && 
                    Buchung.GegenKontoID == GetFWAusgleichskonto(dataCollector, opset.FremdwaehrungKuerzel)) 
                {
                    result += Buchung.NettoBetragLeitwaehrung;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Returns the konto column of the first row the currency query yields, or an empty string
        /// when it yields no rows. A DBNull in that column makes the string cast throw
        /// InvalidCastException.
        /// </summary>
        private string GetFWAusgleichskonto(DataCollector dataCollector, string FWId)
        {
            var result = string.Empty;

            var dt = dataCollector.GetDataTable(DataCollector.QueryType.Fremdwaehrungsdaten, FWId);
            var rows = dt.Rows;

            if (rows.Count > 0)
            {
                result = (string)rows[0]["konto"];
            }

            return result;
        }

        /// <summary>
        /// Adds one OP to the running sums of its PK. The open part is the saldo at the cut-off
        /// date when UseOpSaldoNachStichdatum is set, otherwise the gross saldo. It is taken
        /// directly, without the payment-run deduction that calcOffenerBetrag applies, so for OPs
        /// in a payment run the PK open totals can differ from the per-row open amounts.
        /// </summary>
        public void CumulatePKTotal(OffenerPosten opset)
            {
                decimal toBeConsideredFW;
                decimal toBeConsideredLW;

                toBeConsideredFW = 0;
                toBeConsideredLW = 0;

                if (this.dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
                {
                    toBeConsideredFW = opset.SaldoFwByDate;
                    toBeConsideredLW = opset.SaldoLwByDate;
                }
                else
                {
                    toBeConsideredFW = opset.BruttoSaldoFremdwaehrung;
                    toBeConsideredLW = opset.BruttoSaldoLeitwaehrung;
                }

                //OpAmountPk + Valutaausgleich + OPAmountPKOpenFW + OpAmountPKOpen
                PkAmount = PkAmount + opset.BruttoBetragLeitwaehrung;
                PkAmountOpen = PkAmountOpen + toBeConsideredLW;

                // Reads the Valutaausgleich that CumulateTotal stored on the OP.
                PkValutaausgleich = PkValutaausgleich + opset.Valutaausgleich;
                if (opset.IstFremdwaehrungsOP)
                {
                    //for better performance : not separate total or assingments
                    PkAmountFW += opset.BruttoBetragFremdwaehrung;
                    PkAmountOpenFW += toBeConsideredFW;
                }
            }


        /// <summary>
        /// Builds the tax recap for one OP from the bookings of its voucher. A booking counts if it
        /// has a tax id, an origin other than this ledger, no OpID, and a type other than Skonto or
        /// Rabatt. Each counted booking adds its net and tax amounts, sign-adjusted and scaled to
        /// the open share of the OP, to the entry of its tax id. If no booking counts, the tax
        /// comes from the OP's own gross amount and SteuersatzID instead.
        /// </summary>
        public void CumulateTAX(DataCollector dataCollector, OffenerPosten opset, System.Data.DataRowCollection BelegRows, Steuer steuer)
        {

            var Counts = BelegRows.Count;
            bool data_found = false;

            // The tax recap always works from BruttoSaldoLeitwaehrung, even when the options
            // select the saldo at the cut-off date.
            decimal toBeConsideredLW = opset.BruttoSaldoLeitwaehrung;              
            // Divisor for the open share. When the gross amount is zero, the saldo itself is used,
            // so the ratio is 1. Example: gross 0 and saldo 50 give total 50 and a scale of 50/50.
            decimal totalBetragLW = (opset.BruttoBetragLeitwaehrung == 0 ? toBeConsideredLW : opset.BruttoBetragLeitwaehrung);
            for (int i = 0; i < Counts; i++)
            {
                Buchung Buchung = new Buchung(BelegRows[i]);
                if (!string.IsNullOrEmpty(Buchung.SteuersatzID) && Buchung.BuchungsUrsprung != this.AppOrigin &&
                    string.IsNullOrEmpty(Buchung.OpID) && Buchung.BuchungsTyp != BuchungsTyp.Skonto && 
                    Buchung.BuchungsTyp != BuchungsTyp.Rabatt) 
                {

                    TAXRecap TAXRecap;
                  
                    data_found = true;

                    decimal nbetragLW = Buchung.NettoBetragLeitwaehrung;
                    decimal steuerbetragLW = Buchung.SteuerBetragLeitwaehrung;

                    // With IsKredi, bookings that are not Soll are negated; otherwise Soll
                    // bookings are negated.
                    if ((this.dbReport.OPListeReportOptions.IsKredi) ? !Buchung.IstSollBuchung : Buchung.IstSollBuchung)
                    {
                        nbetragLW = -nbetragLW;
                        steuerbetragLW = -steuerbetragLW;
                    }

                    // MulDiv multiplies by toBeConsideredLW and divides by totalBetragLW, scaling
                    // to the open share. Example: net 200, saldo 60 and gross 240 give 50. The
                    // zero check keeps the divisor from being zero.
                    if (totalBetragLW != 0)
                    {

                        nbetragLW = nbetragLW.MulDiv(toBeConsideredLW, totalBetragLW);
                        steuerbetragLW = steuerbetragLW.MulDiv(toBeConsideredLW, totalBetragLW);
                     } 


                    // An existing entry for the tax id gets both amounts added and its Count
                    // raised. Otherwise the code below appends a new entry with Count 1.
                    TAXRecap = TAXRecaps.Find (recap => recap.TaxId == Buchung.SteuersatzID);
                    if (TAXRecap != null)
                    {
                        
                        TAXRecap.Betrag = TAXRecap.Betrag + nbetragLW;
                        TAXRecap.SteuerBetrag = TAXRecap.SteuerBetrag + steuerbetragLW;
                        TAXRecap.Count = TAXRecap.Count + 1;
                        // Move on to the next booking of this voucher.
                        continue;
                    }

                    TAXRecap = new TAXRecap();
                    TAXRecap.TaxId = Buchung.SteuersatzID;
                    TAXRecap.Betrag = nbetragLW;
                    TAXRecap.SteuerBetrag = steuerbetragLW;
                    TAXRecap.Count = 1;

                    TAXRecaps.Add(TAXRecap);
                }
            }

            // Fallback for a voucher with no qualifying booking. An OP without SteuersatzID then
            // adds nothing.
            if (!data_found)
            {

                // Same zero-gross fallback as the one used for totalBetragLW.
                decimal toTaxBetragLW = opset.BruttoBetragLeitwaehrung;
                if (toTaxBetragLW == 0)
                {
                    toTaxBetragLW = opset.BruttoSaldoLeitwaehrung;
                }

                if (!string.IsNullOrEmpty(opset.SteuersatzID))
                {
                    // The steuer object derives the tax part of the gross amount, using
                    // MwstAbrechnungNachPauschalSteuersatz from the settings. The net part is
                    // gross minus that tax, and both are then scaled to the open share as in the
                    // booking path.
                    decimal steuerBetragLW = steuer.SteuerBetragAusBruttoBetragMitEinerRundung(toTaxBetragLW, this.Einstellungen.MwstAbrechnungNachPauschalSteuersatz);
                    toTaxBetragLW = toTaxBetragLW - steuerBetragLW;

                    if (totalBetragLW != 0)
                    {
                        toTaxBetragLW = toTaxBetragLW.MulDiv(toBeConsideredLW, totalBetragLW);
                        steuerBetragLW = steuerBetragLW.MulDiv(toBeConsideredLW, totalBetragLW);
                    }

                    TAXRecap TAXRecap;

                    TAXRecap = TAXRecaps.Find(recap => recap.TaxId == opset.SteuersatzID);
                    if (TAXRecap != null)
                    {
                        TAXRecap.Betrag = TAXRecap.Betrag + toTaxBetragLW;
                        TAXRecap.SteuerBetrag = TAXRecap.SteuerBetrag + steuerBetragLW;
                        TAXRecap.Count = TAXRecap.Count + 1;
                        // Returning here ends the method just as falling through would, since the
                        // fallback is the last step.
                        return;
                    }

                    TAXRecap = new TAXRecap();
                    TAXRecap.TaxId = opset.SteuersatzID;
                    TAXRecap.Betrag = toTaxBetragLW;
                    TAXRecap.SteuerBetrag = steuerBetragLW;
                    TAXRecap.Count = 1;

                    TAXRecaps.Add(TAXRecap);
                }
            }
        }

        /// <summary>
        /// Moves the cursor only for a valid index. An out-of-range index returns false and leaves
        /// indexOfCurrentOPListeInfo and currentOPListeInfo unchanged.
        /// </summary>
        private bool SetNewOPListeInfo(int indexOfNewOPListeInfo)
        {
            if (indexOfNewOPListeInfo < 0 || indexOfNewOPListeInfo >= OPListeInfos.Count)
            {
                return false;
            }

            indexOfCurrentOPListeInfo = indexOfNewOPListeInfo;
            currentOPListeInfo = OPListeInfos[indexOfNewOPListeInfo];

            return true;
        }
        /// <summary>
        /// Compares LastOPKey with the PkID of the next entry. On a change, the current row is the
        /// last of its PK, PKCount is raised for the coming PK and LastOPKey moves to it. With no
        /// next entry, the current row is last. Trace for PKs 5, 5, 7: row 0 sees 5, so not last.
        /// Row 1 sees 7, so last, PKCount becomes 2 and LastOPKey 7. Row 2 has no next entry, so
        /// last.
        /// </summary>
        private void IsLastOPOfPK()
        {
            var nextOPListeInfo = this.NextOPListeInfo();
            if (nextOPListeInfo != null)
            {
                lastOPOfPK = LastOPKey != nextOPListeInfo.OffenerPosten.PkID;
                if (lastOPOfPK)
                {
                    PKCount++;
                    LastOPKey = nextOPListeInfo.OffenerPosten.PkID;
                }
            }
            else
            {
                lastOPOfPK = true;
            }
        }

        /// <summary>
        /// ElementAtOrDefault returns null past the end, which IsLastOPOfPK treats as the end of
        /// the list.
        /// </summary>
        private OPListeInfo NextOPListeInfo()
        {
            return OPListeInfos.ElementAtOrDefault(indexOfCurrentOPListeInfo + 1);
        }

        /// <summary>
        /// Starts the journal. Loads the first entry and its first row, clears per-PK counters and
        /// sums, flags and recap indexes, then books the first row into the PK sums. Report-wide
        /// totals and recap lists are left as they are. With an empty list, or a first entry
        /// without rows, it sets the end flags, turns the journal off and returns false.
        /// </summary>
        public bool FirstData()
        {
            this.zahlenFormat = new ZahlenFormat(dbReport.Einstellungen);
            this.waehrungsRechner = this.dbReport.WaehrungsRechner;
            if (!SetNewOPListeInfo(0))
            {
                lastDataFlag = true;
                lastOPOfPK = true;
                journalFlag = false;
                return false;
            }

            PKPostenCount = 0;
            PostenCount = 0;
            PKCount = 0;
            PkAmount = 0;
            PkAmountOpen = 0;
            PkAmountFW = 0;
            PkAmountOpenFW = 0;
            PkValutaausgleich = 0;

            // The iterator is reset and advanced once so that CurrentReportRow is the entry's
            // first row.
            currentOPListeInfo.ResetIterator();

            //Resets for smooth/fast running
            lastDataFlag = false;
            journalFlag = true;
            recapFlag = false;
            recapTAXFlag = false;
            RecapFWIdx = 0;
            RecapTAXIdx = 0;

            if (currentOPListeInfo.HasReportRows)
            {
                currentOPListeInfo.NextReportRow();
            }
            else
            {
                
                lastDataFlag = true;
                lastOPOfPK = true;
                journalFlag = false;
                return false;
            }

            //Summen
            FirstOPOfPK = true;
            // LastOPKey must hold the first PK before the lookahead runs, or the first comparison
            // would use a stale key.
            LastOPKey = currentOPListeInfo.CurrentReportRow.OffenerPosten.PkID;
            IsLastOPOfPK();
            CumulatePKTotal(currentOPListeInfo.CurrentReportRow.OffenerPosten);
            // Counts the first PK after the lookahead. If that PK has only one row, the lookahead
            // has already counted the next PK, so PKCount is 2 here.
            PKCount++;

            // Both row counters start at 1 for the first row.
            this.PKPostenCount++;
            this.PostenCount++;

            return true;

        }
        
        /// <summary>
        /// Advances one step. If a PK closed on the previous row, PKPostenCount is reset and the
        /// coming row is marked first of a PK. After the last entry, one extra true is returned
        /// with lastDataFlag set and the last row still current, so the template can render the end
        /// of the journal. Later calls step through the currency recap and then the tax recap, and
        /// return false once both are exhausted.
        /// </summary>
        public bool NextData()
        {
            if (lastOPOfPK)
            {
                lastOPOfPK = false;
                this.PKPostenCount = 0;
                FirstOPOfPK = true;
            }

            if (lastDataFlag)
            {
                // || stops at the first true, so tax rows start only after NextRecapFW returns
                // false.
                return NextRecapFW() || NextRecapTAX();
            }

            // Past the end, lastDataFlag is set and true is returned for the closing record; the
            // index and current row stay on the last entry.
            if (!SetNewOPListeInfo(indexOfCurrentOPListeInfo + 1))
            {
                lastDataFlag = true;
                return true;
            }

            currentOPListeInfo.ResetIterator();

            // An entry without further rows ends the data with false and no closing record.
            if (currentOPListeInfo.HasMoreRportRows)
            {
                currentOPListeInfo.NextReportRow();
            }
            else
            {
                lastDataFlag = true;
                return false;
            }

            
            IsLastOPOfPK();

            //Summen
            if (this.PKPostenCount == 0)
            {
                // PKPostenCount is zero only right after a PK closed, so the PK sums are cleared
                // before this row is added to them.
                this.FirstOPOfPK = true;
                PkAmount = 0;
                PkAmountOpen = 0;
                PkAmountFW = 0;
                PkAmountOpenFW = 0;
                PkValutaausgleich = 0;
            }
            else
            {
                FirstOPOfPK = false;
            }

            CumulatePKTotal(currentOPListeInfo.CurrentReportRow.OffenerPosten);
            this.PKPostenCount++;
            this.PostenCount++;

            return true;
        }

        /// <summary>
        /// Steps through FWRecaps. The first call switches from journal flags to recap flags even
        /// when there are no currencies. With two currencies the calls return true (index 1), true
        /// (index 2), then false, and RecapFWIdx stays at the count.
        /// </summary>
        public bool NextRecapFW()
        {
            
            journalFlag = false;
            recapFlag = true;

            if (RecapFWIdx >= FWRecaps.Count)
            {
                return false;
            }

            ++RecapFWIdx;
            
            return true;
        }

        /// <summary>
        /// Steps through TAXRecaps, but only when MitMWSTRekapitulation is set. On the first
        /// successful step the list is replaced by a copy ordered by TaxId, so the index then
        /// refers to sorted order. recapFlag stays on from the currency pass.
        /// </summary>
        public bool NextRecapTAX()
        {
            if (!this.dbReport.OPListeReportOptions.MitMWSTRekapitulation)
            {
                return false;
            }

            if (RecapTAXIdx >= TAXRecaps.Count)
            {
                return false;
            }

            if (!recapTAXFlag)
            {
                // The sort happens only once, because recapTAXFlag is set right after it.
                this.TAXRecapsSorted = this.TAXRecaps.OrderBy(o => o.TaxId).ToList();
                this.TAXRecaps = this.TAXRecapsSorted;
            }

            recapTAXFlag = true;
            ++RecapTAXIdx;

            return true;
        }

        /// <summary>
        /// Dispatches one template code. Flag codes return Successful to show a block,
        /// FalseConditionalBlock to hide it, or InsertFormFeed. Value codes write through the
        /// callback and break to the final Successful. A failed HasCurrentReportRow guard breaks
        /// without writing a value and still reports Successful.
        /// </summary>
        public ProcessDataResult ProcessData(int code, string parameter)
        {
            if (!Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                return ProcessDataResult.UnknownProcessDataCode;
            }

            ProcessDataCode processDataCode = (ProcessDataCode)code;
            switch (processDataCode)
            {
                case ProcessDataCode.LeitwaehrungKuerzel:
                    {
                        // Writes the Leitwaehrung code from Einstellungen.
                        this.dbReportDataStoreCallback.SetValue(this.Einstellungen.LeitwaehrungKuerzel);
                        return ProcessDataResult.Successful;
                    }
                // Shows the block only while journal rows are served and details are on. It is
                // hidden in the closing record and in every recap row.
                case ProcessDataCode.NoOPFound:
                    {
                        if (this.bNoDetails && !this.lastDataFlag)
                        {
                            return ProcessDataResult.FalseConditionalBlock;
                        }

                        if (lastDataFlag)
                        {
                            return ProcessDataResult.FalseConditionalBlock; //FdReport.Error.noValue;
                        }

                        return ProcessDataResult.Successful;
                    }

                // Fires in the journal on the first row of every PK after the first, that is when
                // PKCount is above 1. With NeueSeiteProPK a form feed is inserted; otherwise the
                // block just shows.
                case ProcessDataCode.FormfeedEachPK:    //  81 :  always show the current PK on a new page
                    {
                        if (bNoDetails)
                        {
                            return ProcessDataResult.FalseConditionalBlock;
                        }

                        if (this.journalFlag && this.FirstOPOfPK && this.PKCount > 1)
                        {
                            if (this.dbReport.OPListeReportOptions.NeueSeiteProPK)
                            {
                                return ProcessDataResult.InsertFormFeed;
                            }

                            return ProcessDataResult.Successful;
                        }

                        return ProcessDataResult.FalseConditionalBlock; //FdReport.Error.noValue;
                    }
                // lastDataFlag stays set through both recap passes, so code 88 also holds there
                // and code 87 does not.
                case ProcessDataCode.LastOP:  //  88 :  Last op of journal
                    {
                        if (!lastDataFlag)
                        {
                            return ProcessDataResult.FalseConditionalBlock; //FdReport.Error.noValue;
                        }
                        return ProcessDataResult.Successful;
                    }
                case ProcessDataCode.NotLastOP:  //  87 :  Not last op of journal
                    {
                        if (!lastDataFlag)
                        {
                            return ProcessDataResult.Successful;
                        }
                        return ProcessDataResult.FalseConditionalBlock; //FdReport.Error.noValue;
                    }
                // Unlike code 86, this is not hidden by NoDetails.
                case ProcessDataCode.FirstOPOfPK: //  84 :  First posten of PK
                    {
                        if (!FirstOPOfPK)
                        {
                            return ProcessDataResult.FalseConditionalBlock; //FdReport.Error.noValue;
                        }
                        return ProcessDataResult.Successful;
                    }
                case ProcessDataCode.LastOPOfPK:  //  86 :  Last posten of PK
                    {
                        if (bNoDetails)
                        {
                            return ProcessDataResult.FalseConditionalBlock;
                        }

                        if (!lastOPOfPK)
                        {
                            return ProcessDataResult.FalseConditionalBlock; //FdReport.Error.noValue;
                        }
                        return ProcessDataResult.Successful;
                    }
                // Shows the block only when DruckSelektionKriterien is set.
                case ProcessDataCode.PrintSetting:  //  93 :  Print selection conditions
                    {
                        if(!this.dbReport.OPListeReportOptions.DruckSelektionKriterien)
                        {
                            return ProcessDataResult.FalseConditionalBlock; //FdReport.Error.noValue;
                        }
                        return ProcessDataResult.Successful;
                    }
                case ProcessDataCode.SettingOptions:  //  95 :  Print options
                    {
                        return this.HandleSettingOptions(parameter, this.dbReportDataStoreCallback);
                    }
                case ProcessDataCode.IsJournal:  //  91 :  the current record is in the journal area
                    {
                        if(!journalFlag)
                        {
                            return ProcessDataResult.FalseConditionalBlock; //FdReport.Error.noValue;
                        }
                        return ProcessDataResult.Successful;
                    }
                // recapFlag is also true during the tax pass, so code 92 holds in both recaps.
                case ProcessDataCode.IsReCap:  //  92 :  the current record is in the recap area
                    {
                        if (!recapFlag)
                        {
                            return ProcessDataResult.FalseConditionalBlock; //FdReport.Error.noValue;
                        }
                        return ProcessDataResult.Successful;
                    }
                case ProcessDataCode.IsReCapTAX:
                    {
                        if (!recapTAXFlag)
                        {
                            return ProcessDataResult.FalseConditionalBlock; //FdReport.Error.noValue;
                        }
                        return ProcessDataResult.Successful;
                    }
                // True only on the first tax recap row, for a header above the tax lines.
                case ProcessDataCode.FirstTaxRecapPos:
                    {
                        if (RecapTAXIdx != 1)
                        {
                            return ProcessDataResult.FalseConditionalBlock; //FdReport.Error.noValue;
                        }
                        return ProcessDataResult.Successful;
                    }
                // Reads the current OP directly, without a HasCurrentReportRow guard.
                case ProcessDataCode.IstFremdwaehrung:
                    {
                        if (!currentOPListeInfo.CurrentReportRow.OffenerPosten.IstFremdwaehrungsOP)
                        {
                            return ProcessDataResult.FalseConditionalBlock;
                        }
                        return ProcessDataResult.Successful;
                    }
                case ProcessDataCode.IstNichtFremdwaehrung:
                     {
                        if (currentOPListeInfo.CurrentReportRow.OffenerPosten.IstFremdwaehrungsOP)
                        {
                            return ProcessDataResult.FalseConditionalBlock;
                        }                      
                        return ProcessDataResult.Successful;
                    }

                    //------------------------------------------------------------------
                    //  1xx-7xx : all other
                    //------------------------------------------------------------------
                case ProcessDataCode.PkVonBis:
                    {
                        // Writes the start or end of the PK range of the selection, as chosen by
                        // the parameter.
                        HandlePkVonBis(parameter, dbReport.OPListeReportOptions, this.dbReportDataStoreCallback);
                        break;
                    }
                case ProcessDataCode.Zaehler:  // 110 :  Counter PK, OP, ...
                    {
                        HandleZaehler(parameter, this.dbReportDataStoreCallback);
                        break;
                    }
                // Code 300 writes the same PkID as code 401.
                case ProcessDataCode.PKNummer:
                {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.PkID);
                        break;
                }
                case ProcessDataCode.FibuKonto:  // 307 :  give the fibu-account for a transaction
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        HandleFibuKonto(parameter, currentOPListeInfo.CurrentReportRow, this.dbReportDataStoreCallback);
                        break;
                    }
                case ProcessDataCode.OpId:  // 400 :  OpID
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        this.dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.OpID);
                        break;
                    }
                case ProcessDataCode.PkKey: //401:  PK-ID
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.PkID);
                        break;
                    }
                case ProcessDataCode.Datum:
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        HandleDatum(parameter, currentOPListeInfo.CurrentReportRow, this.dbReport.OPListeReportOptions, this.dbReportDataStoreCallback);
                        break;
                    }
                case ProcessDataCode.Faelligkeit: // 414 :  Fällig in ... Tagen
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        break;
                    }
                // Writes "FirmenName, Ort", or an empty string when the row has no address. A null
                // part becomes empty in the concatenation, leaving for example ", Ort".
                case ProcessDataCode.Firma:
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        if (currentOPListeInfo.CurrentReportRow.Adresse == null)
                        {
                            dbReportDataStoreCallback.SetValue("");
                            break;
                        }

                        string firmenname = currentOPListeInfo.CurrentReportRow.Adresse.FirmenName;
                        string ort = currentOPListeInfo.CurrentReportRow.Adresse.Ort;
                        dbReportDataStoreCallback.SetValue(firmenname + ", " + ort);
                        break;
                    }
                // Same choice as Belegdatum in HandleDatum: the Fibu date label when UseFibuDate
                // is set, the OP date label otherwise.
                case ProcessDataCode.DatumsLabel:
                    {
                        if (this.dbReport.OPListeReportOptions.UseFibuDate)
                        {
                            dbReportDataStoreCallback.SetValue(Resources.OPListeDatumsLabelFibuDatum);
                        }
                        else
                        {
                            dbReportDataStoreCallback.SetValue(Resources.OPListeDatumsLabelOPDatum);
                        }
                        break;
                    }
                // For a Leitwaehrung OP, code 739 writes the Leitwaehrung code and code 708 an
                // empty string. For a foreign OP, both write its currency code.
                case ProcessDataCode.CurrencyOP:
                case ProcessDataCode.CurrencyPK:
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        if (string.IsNullOrEmpty(currentOPListeInfo.CurrentReportRow.OffenerPosten.FremdwaehrungKuerzel))
                        {
                            dbReportDataStoreCallback.SetValue(processDataCode == ProcessDataCode.CurrencyPK ? this.Einstellungen.LeitwaehrungKuerzel : "");
                            break;
                        }

                        dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.FremdwaehrungKuerzel);
                        break;
                    }
                case ProcessDataCode.OPTypeText:  // 404 :  OPTyp Text
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        HandleOPTypeText(parameter, currentOPListeInfo.CurrentReportRow.OffenerPosten, dbReport.OPListeReportOptions, this.dbReportDataStoreCallback);
                        break;
                    }
                case ProcessDataCode.Buchungstext:  // 405 :  Buchungstext
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.BuchungsText);
                        break;
                    }
                case ProcessDataCode.Betrag:  // 407 :  Betrag des offenen Postens
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        HandleBetrag(parameter, currentOPListeInfo.CurrentReportRow.OffenerPosten, this.dbReport.OPListeReportOptions, this.dbReportDataStoreCallback);
                        break;
                    }
                // Code 411 always goes through HandleBetragFW, which writes 0 for a Leitwaehrung
                // OP. Code 412 chooses the handler by OP kind.
                case ProcessDataCode.BetragFW_Q:    // 411 : Betrag des offenen Postens Fremdwährung
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        HandleBetragFW(parameter, currentOPListeInfo.CurrentReportRow.OffenerPosten, this.dbReport.OPListeReportOptions, this.dbReportDataStoreCallback);
                        break;
                    }
                case ProcessDataCode.BetragFW_H:    // 412 : Betrag des offenen Postens Fremdwährung
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        if (currentOPListeInfo.CurrentReportRow.OffenerPosten.IstFremdwaehrungsOP)
                        {
                            HandleBetragFW(parameter, currentOPListeInfo.CurrentReportRow.OffenerPosten, this.dbReport.OPListeReportOptions, this.dbReportDataStoreCallback);
                        }
                        else
                        {
                            HandleBetrag(parameter, currentOPListeInfo.CurrentReportRow.OffenerPosten, this.dbReport.OPListeReportOptions, this.dbReportDataStoreCallback);
                        }
                        break;
                    }
                // Total_100 writes Leitwaehrung totals. Total_101 runs without a row guard.
                // Total_102 chooses the FW or LW handler by the current OP.
                case ProcessDataCode.Total_100:
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        HandleTotal(parameter, this.dbReportDataStoreCallback);
                        break;
                    }
                case ProcessDataCode.Total_101:
                    {
                        HandleTotalFW(parameter, this.dbReportDataStoreCallback);
                        break;
                    }
                case ProcessDataCode.Total_102:
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        if (currentOPListeInfo.CurrentReportRow.OffenerPosten.IstFremdwaehrungsOP)
                        {   
                            HandleTotalFW(parameter, this.dbReportDataStoreCallback);
                            break;
                        }
                        HandleTotal(parameter, this.dbReportDataStoreCallback);
                        break;
                    }
                case ProcessDataCode.TotalLW:
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        HandleTotalLW(parameter, this.dbReportDataStoreCallback);
                        break;
                    }
                case ProcessDataCode.Stichdatum: // 103 :  Print date  
                    {
                        HandleStichDatum(parameter, this.dbReport.OPListeReportOptions, this.dbReportDataStoreCallback);
                        break;
                    }
                // Returns the handler's result so the template can use recap flags as conditions.
                // Code 117, by contrast, always ends Successful.
                case ProcessDataCode.FWRekapitulation:
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        return this.HandleFWRekapitulation(parameter, false, this.dbReportDataStoreCallback);
                    }
                case ProcessDataCode.TAXRekapitulation:
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }
                        this.HandleTAXRekapitulation(parameter, false, this.dbReportDataStoreCallback);
                        break;
                    }
                // Parameter "1" selects the PK sum, anything else the current OP's value. A zero
                // is not written, which leaves the field empty.
                case ProcessDataCode.Valutaausgleich:
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }

                        if (parameter == "1")
                        {  
                            if (!(PkValutaausgleich == 0))
                            {
                                dbReportDataStoreCallback.SetValue(PkValutaausgleich);
                            }
                        }
                        else
                        {
                            if (!(currentOPListeInfo.CurrentReportRow.OffenerPosten.Valutaausgleich == 0))
                            {
                                dbReportDataStoreCallback.SetValue(currentOPListeInfo.CurrentReportRow.OffenerPosten.Valutaausgleich);
                            }
                        }
                        break;
                    }

                // Passes the code number itself as the flag string and ignores the handler's
                // result.
                case ProcessDataCode.CountOfFW:
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }

                        this.HandleFWRekapitulation("823", false, this.dbReportDataStoreCallback);
                        break;
                    }
                // bOffene set to true makes the OffenerBetrag flag write the open FW amount
                // instead of the gross one.
                case ProcessDataCode.RecapOffenerBetrag:
                    {
                        if (!currentOPListeInfo.HasCurrentReportRow)
                        {
                            break;
                        }

                        this.HandleFWRekapitulation("822", true, this.dbReportDataStoreCallback);
                        break;
                    }
                // These codes are accepted and ignored.
                case ProcessDataCode.Ignore_codes_for_Write_1:
                case ProcessDataCode.Ignore_codes_for_Write_2:
                case ProcessDataCode.Ignore_codes_for_Write_3:
                    {
                        return ProcessDataResult.Successful;
                    }
                default:
                    {
                        return ProcessDataResult.UnknownProcessDataCode; 
                    }
            }

            // Every value code ends here, including those whose guard wrote nothing.
            return ProcessDataResult.Successful;
        }

        /// <summary>
        /// Zeroes all totals and counters and empties both recap lists; the constructor calls it.
        /// </summary>
        private  void InitializeTotalizer()
        {
            this.OpAmountAkto = 0;
            this.OpAmountGut = 0;
            this.OpAmountRech = 0;
            this.OpenAmountAkto = 0;
            this.OpenAmountGut = 0;
            this.OpenAmountRech = 0;
            this.OpSaldoLW = 0;
            this.OpenSaldoLW = 0;
            this.AktoCount = 0;
            this.GutCount = 0;
            this.RechCount = 0;
            this.PKCount = 0;
            this.PKPostenCount = 0;
            this.PostenCount = 0;
            this.PkAmount = 0;
            this.PkAmountOpen = 0;
            this.PkAmountFW = 0;
            this.PkAmountOpenFW = 0;
            this.PkValutaausgleich = 0;
            this.FWRecaps.Clear();
            this.TAXRecaps.Clear();
        }

        /// <summary>
        /// Writes a selection date, converted to local time and formatted with the current
        /// culture's short date pattern. The date-from and cut-off dates are written only when
        /// their option is on; SkinDatum always writes OpDatumBis. Convert.ToInt32 gives 0 for null
        /// but throws FormatException for an empty or non-numeric string. Unknown flags write
        /// nothing.
        /// </summary>
        private static void HandleStichDatum(string parameter, ReportOptions OPListeReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            string sPattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            switch (Convert.ToInt32(parameter))
            {
                case (int)OPListeDatumsFlags.PrintDateFrom:
                    {
                        if (OPListeReportOptions.UseMitAusgeglichenenOPDatumVon)
                        {
                            dbReportDataStoreCallback.SetValue(OPListeReportOptions.MitAusgeglichenenOPDatumVon.ToLocalTime().ToString(sPattern));
                        }
                    }
                    break;
                case (int)OPListeDatumsFlags.SkinDatum:
                    {
                        dbReportDataStoreCallback.SetValue(OPListeReportOptions.OpDatumBis.ToLocalTime().ToString(sPattern));
                    }
                    break;
                case (int)OPListeDatumsFlags.OPSaldoStichDatum:
                    {
                        if (OPListeReportOptions.UseOpSaldoNachStichdatum)
                        {
                            dbReportDataStoreCallback.SetValue(OPListeReportOptions.OpSaldoNachStichdatum.ToLocalTime().ToString(sPattern));
                        }
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Writes one date of the current OP in local time, short date format. Belegdatum is
        /// RechnungsDatum with UseFibuDate, otherwise the valuta date. Valuta always writes the
        /// valuta date.
        /// </summary>
        private static void HandleDatum(string parameter, ReportRow ReportRow, ReportOptions OPListeReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            string sPattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            int iDatumArt = Convert.ToInt32(parameter);
            switch (iDatumArt)
            {
                case (int)OPListeDatumsFlags.Belegdatum:
                    {
                        DateTime aktDatumsZeitUtc;
                        if (OPListeReportOptions.UseFibuDate)
                        {
                            aktDatumsZeitUtc = ReportRow.OffenerPosten.RechnungsDatum;
                        }
                        else
                        {
                            aktDatumsZeitUtc = ReportRow.OffenerPosten.ValutaDatumZeitUTC;
                        }

                        dbReportDataStoreCallback.SetValue(aktDatumsZeitUtc.ToLocalTime().ToString(sPattern));
                    }
                    break;
                case (int)OPListeDatumsFlags.Faellig:
                    {
                        DateTime aktDatumsZeitUtc = ReportRow.OffenerPosten.FaelligDatumZeitUTC;
                        // A due date equal to 1970-01-01 is treated as unset. The date is then
                        // valuta plus TageNetto days, for example valuta plus 30.
                        if (aktDatumsZeitUtc.CompareTo(new DateTime(1970, 1, 1)) != 0)
                        {
                            aktDatumsZeitUtc = ReportRow.OffenerPosten.FaelligDatumZeitUTC;
                            dbReportDataStoreCallback.SetValue(aktDatumsZeitUtc.ToLocalTime().ToString(sPattern));
                        }
                        else
                        {
                            aktDatumsZeitUtc = ReportRow.OffenerPosten.ValutaDatumZeitUTC.AddDays(ReportRow.OffenerPosten.TageNetto);
                            dbReportDataStoreCallback.SetValue(aktDatumsZeitUtc.ToLocalTime().ToString(sPattern));
                        }
                    }
                    break;
                case (int)OPListeDatumsFlags.Valuta:
                    {
                        DateTime aktDatumsZeitUtc = ReportRow.OffenerPosten.ValutaDatumZeitUTC;
                        dbReportDataStoreCallback.SetValue(aktDatumsZeitUtc.ToLocalTime().ToString(sPattern));
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Liquidation writes the gross Leitwaehrung amount; Offen writes the open Leitwaehrung
        /// amount from calcOffenerBetrag; other flags write nothing. The return value matches what
        /// was written, or is zero when nothing was.
        /// </summary>
        private static decimal HandleBetrag(string parameter, OffenerPosten OffenerPosten, ReportOptions OPListeReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            switch (Convert.ToInt32(parameter))
            {
                case (int)OPListeBetragFlags.Liquidation:
                    {
                        dbReportDataStoreCallback.SetValue(OffenerPosten.BruttoBetragLeitwaehrung);
                        return OffenerPosten.BruttoBetragLeitwaehrung;
                    }
                case (int)OPListeBetragFlags.Offen:
                    {
                        decimal OffenerBetragLW;
                        decimal OffenerBetragFW;
                        OffenerBetragLW = 0;
                        OffenerBetragFW = 0;

                        calcOffenerBetrag(OffenerPosten, OPListeReportOptions, out OffenerBetragLW, out OffenerBetragFW);
                        dbReportDataStoreCallback.SetValue(OffenerBetragLW);

                        return OffenerBetragLW;

                    }
            }

            return decimal.Zero;
        }
        
        /// <summary>
        /// An empty parameter counts as "0". SortModus 0 selects PKVon or PKBis; any other mode
        /// selects PKIDVon or PKIDBis. An unmatched flag writes an empty string.
        /// </summary>
        private static void HandlePkVonBis(string parameter, ReportOptions OPListeReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (string.IsNullOrEmpty(parameter))
            {
                parameter = "0";
            }

            switch (Convert.ToInt32(parameter))
            {
                case (int)PKVonBis.Von:
                    {
                        if (OPListeReportOptions.SortModus == 0)
                        {
                            dbReportDataStoreCallback.SetValue(OPListeReportOptions.PKVon);
                        }
                        else
                        {
                            dbReportDataStoreCallback.SetValue(OPListeReportOptions.PKIDVon);
                        }
                    }
                    break;
                case (int)PKVonBis.Bis:
                    {
                        if (OPListeReportOptions.SortModus == 0)
                        {
                            dbReportDataStoreCallback.SetValue(OPListeReportOptions.PKBis);
                        }
                        else
                        {
                            dbReportDataStoreCallback.SetValue(OPListeReportOptions.PKIDBis);
                        }
                    }
                    break;
                default:
                    {
                        dbReportDataStoreCallback.SetValue(string.Empty);
                    }
                    break;
            }
        }
        
        /// <summary>
        /// The parameter holds three labels separated by spaces: invoice, credit, Akontozahlung.
        /// Example: "R G A" writes "A" for an Akontozahlung, "R" for gross at or above zero and "G"
        /// below zero. Selecting a part the parameter does not have throws
        /// IndexOutOfRangeException. An empty parameter writes nothing.
        /// </summary>
        private static void HandleOPTypeText(string parameter, OffenerPosten OffenerPosten, ReportOptions OPListeReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (string.IsNullOrEmpty(parameter))
            {
                return;
            }

            var parameters = parameter.Split(' ');

            if (OffenerPosten.OffenerPostenTyp == OffenerPostenTyp.Akontozahlung)
            {
                dbReportDataStoreCallback.SetValue(parameters[2]);
                return;
            }

            if (OffenerPosten.BruttoBetragLeitwaehrung >= 0)
            {
                //Rechnung
                dbReportDataStoreCallback.SetValue(parameters[0]);
                return;
            }

            //Guthaben
            dbReportDataStoreCallback.SetValue(parameters[1]);
            return;
        }

        /// <summary>
        /// Writes the foreign-currency amount, gross for Liquidation and open for Offen, and writes
        /// 0 for a Leitwaehrung OP. For such an OP the return value is the Leitwaehrung amount,
        /// which differs from what was written.
        /// </summary>
        private static decimal HandleBetragFW(string parameter, OffenerPosten OffenerPosten, ReportOptions OPListeReportOptions, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            switch (Convert.ToInt32(parameter))
            {
                case (int)OPListeBetragFlags.Liquidation:
                    {
                        dbReportDataStoreCallback.SetValue(OffenerPosten.IstFremdwaehrungsOP ? OffenerPosten.BruttoBetragFremdwaehrung : 0);
                        return OffenerPosten.IstFremdwaehrungsOP ? OffenerPosten.BruttoBetragFremdwaehrung : OffenerPosten.BruttoBetragLeitwaehrung;
                    }
                case (int)OPListeBetragFlags.Offen:
                    {
                        decimal OffenerBetragLW;
                        decimal OffenerBetragFW;
                        OffenerBetragLW = 0;
                        OffenerBetragFW = 0;

                        calcOffenerBetrag(OffenerPosten, OPListeReportOptions, out OffenerBetragLW, out OffenerBetragFW);
                    
                        dbReportDataStoreCallback.SetValue(OffenerPosten.IstFremdwaehrungsOP ? OffenerBetragFW : 0);
                        return OffenerPosten.IstFremdwaehrungsOP ? OffenerBetragFW : OffenerBetragLW;
                    }
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Computes an OP's open amount in both currencies. The base is the saldo at the cut-off
        /// date or the gross saldo. When the OP is in a payment run (ZahlungslaufNummer above 0)
        /// and MitOPInZahlungslauf is off, LzBetrag plus LzSkonto is deducted.
        /// </summary>
        private static void calcOffenerBetrag(OffenerPosten OffenerPosten, ReportOptions OPListeReportOptions, out decimal betragLeitW, out decimal betragFremdW)
        {         
            if (OPListeReportOptions.UseOpSaldoNachStichdatum)
            {
                betragLeitW = OffenerPosten.SaldoLwByDate;
                betragFremdW = OffenerPosten.SaldoFwByDate;
            }
            else
            {
                betragLeitW = OffenerPosten.BruttoSaldoLeitwaehrung;
                betragFremdW = OffenerPosten.BruttoSaldoFremdwaehrung;
            }

            if (OffenerPosten.ZahlungslaufNummer > 0 && !(OPListeReportOptions.MitOPInZahlungslauf))
            {
                decimal zahlungslaufBetrag = OffenerPosten.LzBetrag + OffenerPosten.LzSkonto;
                // For a foreign OP with nonzero FW gross, the deduction is made in FW and
                // converted to LW by the OP's own gross ratio. Example: run 200, gross LW 1100,
                // gross FW 1000: the FW saldo drops by 200 and the LW saldo by 220. The nonzero
                // check keeps the divisor from being zero. In every other case the deduction goes
                // straight to LW.
                if (OffenerPosten.IstFremdwaehrungsOP && OffenerPosten.BruttoBetragFremdwaehrung != 0)
                {

                    betragFremdW = betragFremdW - zahlungslaufBetrag;
                    betragLeitW = betragLeitW - zahlungslaufBetrag.MulDiv(OffenerPosten.BruttoBetragLeitwaehrung, OffenerPosten.BruttoBetragFremdwaehrung);
                }
                else
                {
                    betragLeitW = betragLeitW - zahlungslaufBetrag;
                }

            }
        }
    
        /// <summary>
        /// Writes the counter chosen by the parameter. Rech, Gut and Akto counts follow the
        /// open-amount split in CumulateTotal; the PK and row counts come from the iteration.
        /// </summary>
        private void HandleZaehler(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            switch (Convert.ToInt32(parameter))
            {
                case (int)OPListeZaehlerFlags.PKPostCount:
                    {
                        dbReportDataStoreCallback.SetValue(PKPostenCount);
                    }
                    break;
                case (int)OPListeZaehlerFlags.RechCount:
                    {
                        dbReportDataStoreCallback.SetValue(RechCount);
                    }
                    break;
                case (int)OPListeZaehlerFlags.GutCount:
                    {
                        dbReportDataStoreCallback.SetValue(GutCount);
                    }
                    break;
                case (int)OPListeZaehlerFlags.PostCount:
                    {
                        dbReportDataStoreCallback.SetValue(PostenCount);
                    }
                    break;
                case (int)OPListeZaehlerFlags.PKCount:
                    {
                        dbReportDataStoreCallback.SetValue(PKCount);
                    }
                    break;
                // This returns the invoice count plus the down-payment count.
                case (int)OPListeZaehlerFlags.RechAndAktoCount:
                    {
                        dbReportDataStoreCallback.SetValue(RechCount + AktoCount);
                    }
                    break;
                case (int)OPListeZaehlerFlags.AktoCount:
                    {
                        dbReportDataStoreCallback.SetValue(AktoCount);
                    }
                    break;
                case (int)OPListeZaehlerFlags.UmgebuchtCount:
                    {
                        // do nothing here
                    }
                    break;
            }
        }

        /// <summary>
        /// Only flag 0, which an empty parameter also becomes, writes the OP's FibuKonto; other
        /// values write nothing.
        /// </summary>
        private void HandleFibuKonto(string parameter, ReportRow ReportRow, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (string.IsNullOrEmpty(parameter))
            {
                parameter = "0";
            }

            if (Convert.ToInt32(parameter) == 0)
            {
                //Kontonummer oder Gegenkonto als parameter !!! "
                dbReportDataStoreCallback.SetValue(ReportRow.OffenerPosten.FibuKonto);
                return;
            }
        }

        /// <summary>
        /// Writes one Leitwaehrung total per space-separated flag, in order, so one code can emit
        /// several values. Open* values come from the open-amount split, OpAmount* from the gross
        /// split, and Pk* from the running PK sums. Unknown flags are skipped; a non-numeric part
        /// throws FormatException.
        /// </summary>
        private void HandleTotal(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (string.IsNullOrEmpty(parameter))
            {
                return;
            }

            string[] parameters = parameter.Split(' ');

            foreach (string parameterPart in parameters)
            {
                switch (Convert.ToInt32(parameterPart))
                {
                    case (int)OPListeTotalFlags.OpAmountRechAkto:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountRech + OpenAmountAkto);
                        }
                        break;
                    case (int)OPListeTotalFlags.OpAmountGut:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountGut);
                        }
                        break;
                    case (int)OPListeTotalFlags.OpAmountPKOpen:
                        {
                            dbReportDataStoreCallback.SetValue(PkAmountOpen);
                        }
                        break;
                    case (int)OPListeTotalFlags.OpAmountRecap:
                        {
                            dbReportDataStoreCallback.SetValue(OpAmountRech + OpAmountAkto);
                        }
                        break;
                    case (int)OPListeTotalFlags.OpAmountRecapGut:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountGut);
                        }
                        break;
                    case (int)OPListeTotalFlags.OpAmountRecapAll:
                        {
                            dbReportDataStoreCallback.SetValue(this.OpenAmountRech + this.OpenAmountGut + this.OpenAmountAkto);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountRechRecap:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountRech);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountGutRecap:
                        {
                            dbReportDataStoreCallback.SetValue(OpAmountGut);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountAllRecap:
                        {
                            dbReportDataStoreCallback.SetValue(this.OpAmountRech + this.OpAmountGut + this.OpAmountAkto);
                        }
                        break;
                    case (int)OPListeTotalFlags.OpAmountAktoRecap:
                        {
                            dbReportDataStoreCallback.SetValue(OpAmountAkto);
                        }
                        break;
                    case (int)OPListeTotalFlags.PKAmountStuff:
                        {
                            dbReportDataStoreCallback.SetValue(PkAmount);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountRechOpenTotal:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountRech);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountAktoOpenTotal:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountAkto);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountRechTotal:
                        {
                            dbReportDataStoreCallback.SetValue(OpAmountRech);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountAktoTotal:
                        {
                            dbReportDataStoreCallback.SetValue(OpAmountAkto);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Takes the same flags as HandleTotal. Only OpAmountPKOpen and PKAmountStuff switch to the
        /// foreign-currency PK sums; every other flag writes the same Leitwaehrung report totals.
        /// </summary>
        private void HandleTotalFW(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (string.IsNullOrEmpty(parameter))
            {
                return;
            }

            string[] parameters = parameter.Split(' ');

            foreach (string parameterPart in parameters)
            {
                switch (Convert.ToInt32(parameterPart))
                {
                    case (int)OPListeTotalFlags.OpAmountRechAkto:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountRech + OpenAmountAkto);
                        }
                        break;
                    case (int)OPListeTotalFlags.OpAmountGut:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountGut);
                        }
                        break;
                    case (int)OPListeTotalFlags.OpAmountPKOpen:
                        {
                            dbReportDataStoreCallback.SetValue(PkAmountOpenFW);
                        }
                        break;
                    case (int)OPListeTotalFlags.OpAmountRecap:
                        {
                            dbReportDataStoreCallback.SetValue(OpAmountRech + OpAmountAkto);
                        }
                        break;
                    case (int)OPListeTotalFlags.OpAmountRecapGut:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountGut);
                        }
                        break;
                    case (int)OPListeTotalFlags.OpAmountRecapAll:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountRech + OpenAmountGut + OpenAmountAkto);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountRechRecap:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountRech);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountGutRecap:
                        {
                            dbReportDataStoreCallback.SetValue(OpAmountGut);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountAllRecap:
                        {
                            dbReportDataStoreCallback.SetValue(OpAmountRech + OpAmountGut + OpAmountAkto);
                        }
                        break;
                    case (int)OPListeTotalFlags.OpAmountAktoRecap:
                        {
                            dbReportDataStoreCallback.SetValue(OpAmountAkto);
                        }
                        break;
                    case (int)OPListeTotalFlags.PKAmountStuff:
                        {
                            dbReportDataStoreCallback.SetValue(PkAmountFW);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountRechOpenTotal:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountRech);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountAktoOpenTotal:
                        {
                            dbReportDataStoreCallback.SetValue(OpenAmountAkto);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountRechTotal:
                        {
                            dbReportDataStoreCallback.SetValue(OpAmountRech);
                        }
                        break;
                    case (int)OPListeTotalFlags.OPAmountAktoTotal:
                        {
                            dbReportDataStoreCallback.SetValue(OpAmountAkto);
                        }
                        break;
                }
            }
        }
        
        /// <summary>
        /// Brutto writes the gross saldo of domestic OPs and Netto their open saldo.
        /// </summary>
        private void HandleTotalLW(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            switch (Convert.ToInt32(parameter))
            {
                case (int)OPListeFremdwaehrungFlags.Brutto:
                    {
                        dbReportDataStoreCallback.SetValue(OpSaldoLW);
                    }
                    break;
                case (int)OPListeFremdwaehrungFlags.Netto:
                    {
                        dbReportDataStoreCallback.SetValue(OpenSaldoLW);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the first space-separated flag matters, because every case returns. Date shows the
        /// block when UseMitAusgeglichenenOPDatumVon is set, and Stichdatum when
        /// UseOpSaldoNachStichdatum is set. Any other value hides it, and an empty parameter is
        /// read as flag 0.
        /// </summary>
        private ProcessDataResult HandleSettingOptions(string parameter, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (string.IsNullOrEmpty(parameter))
            {
                parameter = "0";
            }

            string[] parameters = parameter.Split(' ');

            foreach (string parameterPart in parameters)
            {
                switch (Convert.ToInt32(parameterPart))
                {
                    case (int)SettingOptions.Date:
                        {
                            if (this.dbReport.OPListeReportOptions.UseMitAusgeglichenenOPDatumVon)
                            {
                                return ProcessDataResult.Successful;
                            }
                            return ProcessDataResult.FalseConditionalBlock; 
                        }
                    case (int)SettingOptions.Stichdatum:
                        {
                            if (this.dbReport.OPListeReportOptions.UseOpSaldoNachStichdatum)
                            {
                                return ProcessDataResult.Successful;
                            }
                            return ProcessDataResult.FalseConditionalBlock; 
                        }
                    default:
                        {
                            return ProcessDataResult.FalseConditionalBlock;
                        }
                }
            }

            return ProcessDataResult.Successful;
        }

        /// <summary>
        /// Serves the current currency recap row, and hides the block while RecapFWIdx is still 0.
        /// Flags are read in order: value flags write and continue, condition flags return at once,
        /// and an unknown flag returns UnknownProcessDataCode. During the tax pass the index stays
        /// on the last currency, so value flags repeat that entry.
        /// </summary>
        private ProcessDataResult HandleFWRekapitulation(string parameter, bool bOffene, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            // True when at least one currency recap entry exists.
            bool bNoFW = FWRecaps.Count > 0;
            //Begin proecessing
            if (RecapFWIdx <= 0)
            {
                return ProcessDataResult.FalseConditionalBlock;
            }

            if (string.IsNullOrEmpty(parameter))
            {
                parameter = "0";
            }

            string[] parameters = parameter.Split(' ');
            bool bAusgleich = false;
            foreach (string parameterPart in parameters)
            {
                switch (Convert.ToInt32(parameterPart))
                {
                    case (int)ReCapFlags.Unknown:
                        {

                        }
                        break;
                    case (int)ReCapFlags.Unknown_2:
                        {
                        }
                        break;
                    // This flag only sets bAusgleich. A later OffenerBetrag flag in the same list
                    // then writes the exchange difference instead of an amount, so the order of
                    // flags matters.
                    case (int)ReCapFlags.Unknown_1:
                        {
                            bAusgleich = true;
                        }
                        break;
                    // Writes the gross FW amount plus the exchange difference of the current
                    // currency.
                    case (int)ReCapFlags.BuchungsTotal:
                        {
                            dbReportDataStoreCallback.SetValue(FWRecaps[RecapFWIdx - 1].Valutaausgleich + FWRecaps[RecapFWIdx - 1].Betrag);
                        }
                        break;
                    // FW shows the block when currency entries exist; LW shows it when none exist.
                    case (int)ReCapFlags.FW:
                        {
                            if (!bNoFW)
                            {
                                return ProcessDataResult.FalseConditionalBlock;
                            }

                            return ProcessDataResult.Successful; 
                        }
                    case (int)ReCapFlags.LW:
                        {
                            if (!bNoFW)
                            {
                                return ProcessDataResult.Successful;
                            }

                            return ProcessDataResult.FalseConditionalBlock; 
                        }
                    // Shows only outside the tax pass and only when currency entries exist.
                    case (int)ReCapFlags.FW_LW:
                        {
                            if (recapTAXFlag)
                            {
                                return ProcessDataResult.FalseConditionalBlock; 
                            }

                            if (bNoFW)
                            {
                                return ProcessDataResult.Successful;
                            }

                            return ProcessDataResult.FalseConditionalBlock; 
                        }
                    // Shows on the last currency row outside the tax pass, for example on row 2 of
                    // 2.
                    case (int)ReCapFlags.Neu:
                        {
                            if (recapTAXFlag)
                            {
                                return ProcessDataResult.FalseConditionalBlock; 
                            }

                            if (RecapFWIdx == FWRecaps.Count)
                            {
                                return ProcessDataResult.Successful;
                            }

                            return ProcessDataResult.FalseConditionalBlock; 
                        }
                    case (int)ReCapFlags.Currency:
                        {
                            dbReportDataStoreCallback.SetValue(FWRecaps[RecapFWIdx - 1].Currency);
                        }
                        break;
                    // Without bAusgleich, bOffene chooses the open FW amount over the gross one.
                    case (int)ReCapFlags.OffenerBetrag:
                        {

                            if (bAusgleich)
                            {
                                dbReportDataStoreCallback.SetValue(FWRecaps[RecapFWIdx - 1].Valutaausgleich);
                            }
                            else
                            {
                                dbReportDataStoreCallback.SetValue((bOffene) ? FWRecaps[RecapFWIdx - 1].OffenerBetrag : FWRecaps[RecapFWIdx - 1].Betrag);
                            }
                        }
                        break;
                    case (int)ReCapFlags.Count:
                        {
                            dbReportDataStoreCallback.SetValue(FWRecaps.Count);
                        }
                        break;
                    default:
                        {
                            return ProcessDataResult.UnknownProcessDataCode; 
                        }
                }
            }

            return ProcessDataResult.Successful;

        }

        /// <summary>
        /// Serves the current tax recap row and writes nothing before the first tax step. Each
        /// space-separated flag writes one value of the entry at RecapTAXIdx - 1, in sorted TaxId
        /// order. An empty parameter becomes "0".
        /// </summary>
        private void HandleTAXRekapitulation(string parameter, bool bOffene, IDbReportDataStoreCallback dbReportDataStoreCallback)
        {
            if (RecapTAXIdx <= 0)
            {
                return;
            }

            if (string.IsNullOrEmpty(parameter))
            {
                parameter = "0";
            }

            string[] parameters = parameter.Split(' ');
            foreach (string parameterPart in parameters)
            {
                int RecapParam = Convert.ToInt32(parameterPart);
                switch (RecapParam)
                {
                    case (int)TaxReCapFlags.TaxId:
                        {
                            dbReportDataStoreCallback.SetValue(TAXRecaps[RecapTAXIdx - 1].TaxId);
                        }
                        break;
                    case (int)TaxReCapFlags.Count:
                        {
                            dbReportDataStoreCallback.SetValue(TAXRecaps[RecapTAXIdx - 1].Count);
                        }
                        break;
                    case (int)TaxReCapFlags.Betrag:
                        {
                            dbReportDataStoreCallback.SetValue(TAXRecaps[RecapTAXIdx - 1].Betrag);
                        }
                        break;
                    case (int)TaxReCapFlags.SteuerBetrag:
                        {
                            dbReportDataStoreCallback.SetValue(TAXRecaps[RecapTAXIdx - 1].SteuerBetrag);
                        }
                        break;
                    case (int)TaxReCapFlags.SteuerBetragPlusBetrag:
                        {
                            dbReportDataStoreCallback.SetValue(TAXRecaps[RecapTAXIdx - 1].Betrag + TAXRecaps[RecapTAXIdx - 1].SteuerBetrag);
                        }
                        break;
                    default:
                        {
                            // An unknown flag writes "@" plus its number, so an unhandled flag
                            // shows up in the output.
                            dbReportDataStoreCallback.SetValue("@"+RecapParam.ToString());
                        }
                        break;
                }
            }

        }
    }
}
