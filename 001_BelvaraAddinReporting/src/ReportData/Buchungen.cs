/*
 * Loads posting records (Buchung) through a posting finder created per call, keeps them as the
 * report's record set, and answers the report engine's numeric process-data codes with values from
 * the current record. The constructors or the Load methods fill Records, and several Load methods
 * then sort by document number so that FirstBelegBuchung and NextBelegBuchung can walk one
 * document's postings as a contiguous run. SetPositionByChild moves this cursor to match the
 * current posting of a child instance that holds counter postings. Codes that are not defined here
 * are forwarded to the DataStore. Each amount gets its sign from KrediKorrektur, which reads the
 * IstKrediModus report option.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Belvara.Business.Domain;

using Belvara.Components;
using Belvara.Components.Reporting;
using Belvara.Components.Filter;
using Belvara.DAL;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Database;
using Belvara.DAL.Finder;
using Belvara.Addin.Reporting.Helper;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using Belvara.Components.Database;

namespace Belvara.Addin.Reporting.ReportData
{
    /// <summary>
    /// Report data source over Buchung records, built on the shared cursor of ReportDataBase
    /// (Records, Current, Reset, Next, currentRecord).
    /// </summary>
    class Buchungen : ReportDataBase<Buchung>
    {
        /// <summary>
        /// Set only by the constructors that take a DbAccess, and read only by GetBuchungen and
        /// GetBuchung. The Load methods use the DbAccess passed to them instead.
        /// </summary>
        private DbAccess dbAccess;

        /// <summary>
        /// Codes the report engine sends to InterpretProcessDataCode. Only these numeric values are
        /// handled here. For example, 283 selects Amount, while 300 is not defined and is forwarded
        /// to the DataStore. PseudoCode 0 is defined, so it is not forwarded and yields
        /// UnknownProcessDataCode.
        /// </summary>
        private enum ProcessDataCode
        {   PseudoCode = 0,
            KontoNummer = 250,
            Buchungsdatum = 251,
            Belegnummer = 252,
            Amount = 283,
            AmountTax = 284,
            KostenstelleNummer = 285,
            SteuersatzID = 286
        }

        /// <summary>
        /// Creates an empty instance for the given table and leaves dbAccess unset, so GetBuchungen
        /// and GetBuchung would hand a null DbAccess to the finder factory. Records must be filled
        /// through a Load method.
        /// </summary>
        public Buchungen(ProcessDataCodeInterpreter.ProcessDataTable processDataTable)
            : base(processDataTable)
        {
        }

        /// <summary>
        /// Loads open-item postings for the filter with only the requested result columns. For the
        /// OPBuchung type it also loads the payment postings that share those document numbers.
        /// </summary>
        public Buchungen(DbAccess dbAccess, IFilter filter, string[] resultSetFieldList, ProcessDataCodeInterpreter.ProcessDataTable processDataTable, OPBuchungTyp opBuchungTyp) :
            base(processDataTable)
        {
            this.dbAccess = dbAccess;

            const DbTableType dbTableType = DbTableType.Buchung;
            IBuchungFinder buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess, dbTableType);
            buchungFinder.ColumnProvider = new DbColumnProvider(dbTableType, resultSetFieldList);
            IEnumerable<Buchung> buchungen = buchungFinder.FindOPBuchungen(filter, opBuchungTyp);

            // Bei der extra OP Liste auch die Zahlungsbuchungen berücksichtigen
            if (opBuchungTyp == OPBuchungTyp.OPBuchung)
            {
                // Distinct keeps each document number once, so a document with three open-item
                // postings adds one entry to the payment lookup. If no postings were found, the
                // list is empty and is still passed on.
                List<int> belegNummerList = buchungen.Select(item => item.BelegNummer).Distinct().ToList();
                IEnumerable<Buchung> zahlungsBuchungen = buchungFinder.FindOPZahlungsBuchungen(filter, opBuchungTyp, belegNummerList);
                // Records ends up with the open-item postings first, followed by their payment
                // postings. ToList builds a single list from both sequences.
                buchungen = buchungen.Concat(zahlungsBuchungen).ToList();
            }
            // For any type other than OPBuchung, Records is the finder result as returned, with no
            // payment postings and no sorting.
            Records = buchungen;
        }

        /// <summary>
        /// Creates an instance that represents no process-data table (None) and holds no records
        /// until a Load method fills them.
        /// </summary>
        public Buchungen(DbAccess dbAccess) :
            base(ProcessDataCodeInterpreter.ProcessDataTable.None)
        {
            this.dbAccess = dbAccess;
        }

        /// <summary>
        /// Reduces the records of this Buchungen instance by looking into the given PkID list
        /// </summary>
        /// <param name="pkIDList"></param>
        public void ReduceByPkID(List<int> pkIDList)
        {
            // Keeps only the records whose PkID appears in the list. List.Contains scans linearly,
            // so the cost grows with the record count times the list length. An empty list removes
            // every record.
            var filteredRecords = Records.Where(buchung => pkIDList.Contains(buchung.PkID));
            Records = filteredRecords;
        }

        /// <summary>
        /// Reduces the records of this Buchungen instance by looking into the given Belegnummer list
        /// </summary>
        /// <param name="belegnummerList"></param>
        public void ReduceByBelegnummer(List<int> belegnummerList)
        {
            // Same filtering as ReduceByPkID, but matches on document number, so all postings of a
            // listed document stay.
            var filteredRecords = Records.Where(buchung => belegnummerList.Contains(buchung.BelegNummer));
            Records = filteredRecords;
        }

        /// <summary>
        /// Alle Buchungen laden
        /// </summary>
        /// <param name="dbAccess"></param>
        /// <param name="nebenbuecherTyp"></param>
        /// <returns></returns>
        public bool LoadAll(DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp)
        {
            // isDataLoaded is never changed, so this method returns true whenever the finder call
            // does not throw. The same holds for the other Load methods.
            bool isDataLoaded = true;

            const DbTableType dbTableType = DbTableType.Buchung;
            IBuchungFinder buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess, dbTableType);
            // Uses the finder without a column provider and ignores nebenbuecherTyp, so the finder
            // decides which columns and rows come back.
            Records = buchungFinder.FindAll();

            return isDataLoaded;
        }

        /// <summary>
        /// Buchungen nach Filter laden
        /// </summary>
        /// <param name="dbAccess"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool LoadFiltered(DbAccess dbAccess, IFilter filter)
        {
            bool isDataLoaded = true;

            const DbTableType dbTableType = DbTableType.Buchung;
            IBuchungFinder buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess, dbTableType);
            // Like LoadAll, but the finder applies the filter. No sorting is done afterwards.
            Records = buchungFinder.FindAll(filter);

            return isDataLoaded;
        }

        /// <summary>
        /// Gegenbuchungen zu den als Parameter übergebenen Belegen laden
        /// </summary>
        /// <param name="dbAccess">Datenbankschnittstelle</param>
        /// <param name="nebenbuecherTyp">Nebenbüchertype</param>
        /// <param name="belegIDList">Liste der Belege, für die Gegenbuchungen geladen werden sollen</param>
        /// <param name="isFaktura">Flag ob Ursprung Faktura ist</param>
        /// <param name="resultSetFieldList">ResultSet Felder</param>
        /// <returns></returns>
        public bool LoadOPGegenBuchungen(DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp, List<int> belegIDList, bool isFaktura, string[] resultSetFieldList)
        {
            bool isDataLoaded = true;
            const DbTableType dbTableType = DbTableType.Buchung;
            IBuchungFinder buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess, dbTableType);
            // Limits the query to the requested result columns. Properties whose columns are not
            // listed hold whatever the finder sets for them.
            buchungFinder.ColumnProvider = new DbColumnProvider(dbTableType, resultSetFieldList);

            Records = buchungFinder.FindOPGegenBuchungen(belegIDList, isFaktura);
            // LINQ OrderBy is stable, so postings keep the finder's order within each document
            // number. Grouping by document is what FirstBelegBuchung and NextBelegBuchung need to
            // find a document's postings as one run.
            SetSortingBy("beleg");

            return isDataLoaded;
        }

        /// <summary>
        /// Kostenstellenbuchungen zu den als Parameter übergebenen Belegen laden
        /// </summary>
        /// <param name="dbAccess">Datenbankschnittstelle</param>
        /// <param name="nebenbuecherTyp">Nebenbüchertype</param>
        /// <param name="belegIDList">Liste der Belege, für die Kostenstellenbuchungen geladen werden sollen</param>
        /// <returns></returns>
        public bool LoadKostenstelleBuchungen(DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp, List<int> belegIDList, string[] resultSetFieldList)
        {
            bool isDataLoaded = true;
            const DbTableType dbTableType = DbTableType.Buchung;
            IBuchungFinder buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess, dbTableType);
            buchungFinder.ColumnProvider = new DbColumnProvider(dbTableType, resultSetFieldList);

            // Loads cost-centre postings for the given documents and then groups them by document
            // number, as LoadOPGegenBuchungen does.
            Records = buchungFinder.FindKostenstellenBuchungen(belegIDList);
            SetSortingBy("beleg");

            return isDataLoaded;
        }

        /// <summary>
        /// Steuerbuchungen zu den als Parameter übergebenen Belegen laden
        /// </summary>
        /// <param name="dbAccess">Datanbankschnittstelle</param>
        /// <param name="nebenbuecherTyp">Nebenbüchertype</param>
        /// <param name="belegIDList">Liste der Belege, für die Steuerbuchungen geladen werden sollen</param>
        /// <returns></returns>
        public bool LoadSteuerBuchungen(DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp, List<int> belegIDList, string[] resultSetFieldList)
        {
            bool isDataLoaded = true;
            const DbTableType dbTableType = DbTableType.Buchung;
            IBuchungFinder buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess, dbTableType);
            buchungFinder.ColumnProvider = new DbColumnProvider(dbTableType, resultSetFieldList);

            // Loads tax postings for the given documents and then groups them by document number,
            // so SetPositionByChild and the cursor scan work per document.
            Records = buchungFinder.FindSteuerBuchungen(belegIDList);
            SetSortingBy("beleg");

            return isDataLoaded;
        }

        /// <summary>
        /// Loads tax postings with their tax rate. A null filter loads every tax posting and
        /// ignores istPlausibilisierung. Otherwise both the filter and the flag go to the finder.
        /// No column provider or sorting is applied.
        /// </summary>
        public bool LoadSteuerbuchungenMitSteuersatz(DbAccess dbAccess, IFilter filter, bool istPlausibilisierung)
        {
            bool isDataLoaded = true;
            const DbTableType dbTableType = DbTableType.Buchung;
            IBuchungFinder buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess, dbTableType);
            if (filter == null)
            {
                Records = buchungFinder.FindAllSteuerBuchungen();
            }
            else
            {
                Records = buchungFinder.FindFilteredSteuerBuchungen(filter, istPlausibilisierung);
            }
            return isDataLoaded;
        }

        /// <summary>
        /// Alle OP Buchungen zu den gegebenen Belegnummern herausfinden
        /// </summary>
        /// <param name="dbAccess"></param>
        /// <param name="belegIDList"></param>
        /// <returns></returns>
        public bool LoadOPBuchungenZuSteuerbuchungen(DbAccess dbAccess, List<int> belegIDList)
        {
            bool isDataLoaded = true;

            // Benötigte Felder sind beleg, PkKey und OPId
            IBuchungFinder buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess);

            // Only these three columns are requested, so other properties of the returned postings
            // are not read from the database.
            List<String> neededFields = new List<string>() {"beleg", "PkKey", "OpId" };
            buchungFinder.ColumnProvider = new DbColumnProvider(DbTableType.Buchung, neededFields.ToArray());

            Records = buchungFinder.FindOPBuchungenFromBelegIdList(belegIDList);
            return isDataLoaded;
        }

        /// <summary>
        /// Moves the cursor to the first record whose document number equals belegID. It returns
        /// false if no such record exists, and the cursor is then left where Next stopped.
        /// </summary>
        public bool FirstBelegBuchung(int belegID)
        {
            bool valueExists = true;

            Reset();
            if (Current == null) return false;
            // Scans from the first record. An empty Records returns false. Records must be sorted
            // by document number for the match to be the first posting of that document.
            while (Current.BelegNummer != belegID)
            {
                // Next returning false means the end was reached without a match.
                if (!Next()) return false;
            }
            return valueExists;
        }

        /// <summary>
        /// Advances the cursor one record and reports whether that record still belongs to belegID.
        /// It is meant to follow FirstBelegBuchung. For example, with documents [5, 5, 7],
        /// FirstBelegBuchung(5) lands on index 0, the first NextBelegBuchung(5) gives true at index
        /// 1, and the second gives false at index 2. The cursor has moved even when the result is
        /// false.
        /// </summary>
        public bool NextBelegBuchung(int belegID)
        {
            bool valueExists = true;
            if (Next())
            {
                if (Current.BelegNummer != belegID) valueExists = false;
            }
            else
            {
                valueExists = false;
            }

            return valueExists;
        }

        /// <summary>
        /// Loads every posting for the given PkID, orders it by OpID, date, document number and
        /// position, and keeps only the creditor (IstKrediModus) or debtor origin. Postings of any
        /// other origin are never returned. reportOptions is not read.
        /// </summary>
        public IEnumerable<Buchung> GetBuchungen(ReportOptions reportOptions, int PkID, bool IstKrediModus)
        {
            IEnumerable<Buchung> aBuchung;
            IFilter filter = null;

            const DbTableType dbTableType = DbTableType.Buchung;

            IBuchungFinder buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess, dbTableType);
            // The filter is always null here, so only the PkID restricts the query.
            IEnumerable<Buchung> allBuchungen = buchungFinder.FindByPkID(filter, PkID);

            aBuchung = allBuchungen.OrderBy(buchung => buchung.OpID).ThenBy(buchung => buchung.BuchungsDatum).ThenBy(buchung => buchung.BelegNummer).ThenBy(buchung => buchung.Position);

            if (IstKrediModus)
            {
                // ToList runs the ordered query once, so the caller receives a list.
                aBuchung = aBuchung.Where(x => x.BuchungsUrsprung == BuchungsUrsprung.Kreditorenbuchhaltung).ToList();
            }
            else
            {
                aBuchung = aBuchung.Where(x => x.BuchungsUrsprung == BuchungsUrsprung.Debitorenbuchhaltung).ToList();
            }

            return aBuchung;
        }

        /// <summary>
        /// Positions this instance's cursor on the record that belongs to the child's current
        /// counter posting. This happens only when the child represents OPGegenBuchungen and this
        /// instance represents cost-centre or tax postings. In every other combination,
        /// currentRecord is left untouched and false is returned.
        /// </summary>
        public override bool SetPositionByChild(IReportData reportData)
        {
            bool hasValue = false;

            if (reportData.RepresentingDataTable == ProcessDataCodeInterpreter.ProcessDataTable.OPGegenBuchungen)
            {
                if (RepresentingDataTable == ProcessDataCodeInterpreter.ProcessDataTable.KostenstelleBuchungen)
                {
                    // Achtung: SysDBNav beginnt mit 0!! Kostenstellenindex beginnt bei 1
                    currentRecord = Records.Where(buchung => buchung.BelegNummer == ((Buchungen)reportData).Current.BelegNummer && buchung.Position == ((Buchungen)reportData).Current.PositionKostenstellenBuchungEinsBasiert - 1).FirstOrDefault();
                    if (currentRecord != null)
                    {
                        hasValue = true;
                    }
                }
                if (RepresentingDataTable == ProcessDataCodeInterpreter.ProcessDataTable.SteuerBuchungen)
                {
                    // Same lookup for tax postings. A one-based tax index of 1 matches Position 0.
                    currentRecord = Records.Where(buchung => buchung.BelegNummer == ((Buchungen)reportData).Current.BelegNummer && buchung.Position == ((Buchungen)reportData).Current.PositionSteuerBuchungEinsBasiert - 1).FirstOrDefault();
                    if (currentRecord != null)
                    {
                        hasValue = true;
                    }
                }
            }
            return hasValue;
        }

        /// <summary>
        /// Display Felder sortieren
        /// </summary>
        /// <param name="sortField"></param>
        public override void SetSortingBy(string sortField)
        {
            IEnumerable<Buchung> resultBuchungen = null;

            // Keys must match exactly, with commas and no spaces. For example, "beleg, index"
            // falls into default and leaves the order unchanged.
            switch (sortField)
            {
                case "opid,date,beleg,index":
                    // Same four-level order that GetBuchungen applies.
                    resultBuchungen = Records.OrderBy(buchung => buchung.OpID).ThenBy(buchung => buchung.BuchungsDatum).ThenBy(buchung => buchung.BelegNummer).ThenBy(buchung => buchung.Position);

                    break;
                case "beleg":
                    resultBuchungen = Records.OrderBy(buchung => buchung.BelegNummer);
                    break;
                case "beleg,index":
                    resultBuchungen = Records.OrderBy(buchung => buchung.BelegNummer).ThenBy(buchung => buchung.Position);
                    break;
                case "date":
                    resultBuchungen = Records.OrderBy(buchung => buchung.BuchungsDatum);
                    break;
                case "konto":
                    resultBuchungen = Records.OrderBy(buchung => buchung.KontoID);
                    break;
                default:
                    break;
            }

            // An unknown key keeps the current Records instead of clearing them.
            if (resultBuchungen != null)
            {
                Records = resultBuchungen;
            }
        }

        /// <summary>
        /// User Data interpretieren
        /// </summary>
        /// <param name="code"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        #region public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            // This initial value is always overwritten by one of the two branches below.
            var rc = ProcessDataResult.UnknownProcessDataCode;

            // Falls der Wert nicht in ProcessDataCode definiert ist, rufe den Code im DataStore auf
            if (!Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                // Lade die Werte nicht aus diesem Datatable, sondern aus einer anderen DataStore Instanz
                rc = this.DataStore.InterpretProcessDataCode(code, parameter);
            }
            else
            {
                // Enum.IsDefined passed, so the cast in InterpretDataCode hits one of the named
                // cases.
                rc = InterpretDataCode(code, parameter);
            }

            // zurücksenden
            return rc;
        }

        /// <summary>
        /// Each handled code sends its value back through DataStoreCallback and returns Successful.
        /// PseudoCode and any defined member without a case return UnknownProcessDataCode without
        /// sending anything.
        /// </summary>
        private ProcessDataResult InterpretDataCode(int code, string parameter)
        {
            var reportDataResult = ProcessDataResult.Successful;

            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.PseudoCode:
                    // Pseudocode
                    reportDataResult = ProcessDataResult.UnknownProcessDataCode;
                    break;

                case ProcessDataCode.KontoNummer:
                    // Each value builder returns an empty CallbackValue when there is no current
                    // record, so the engine still receives a value.
                    Helper.Reporting.SendValueBack(DataStoreCallback, KontoNummerValue());
                    break;

                case ProcessDataCode.KostenstelleNummer:
                    Helper.Reporting.SendValueBack(DataStoreCallback, KostenstelleNummerValue());
                    break;

                case ProcessDataCode.Belegnummer:
                    Helper.Reporting.SendValueBack(DataStoreCallback, BelegnummerValue());
                    break;

                case ProcessDataCode.Buchungsdatum:
                    Helper.Reporting.SendValueBack(DataStoreCallback, BuchungsdatumValue());
                    break;

                case ProcessDataCode.Amount:
                    // The parameter string selects the amount variant inside AmountValue and
                    // AmountTaxValue.
                    Helper.Reporting.SendValueBack(DataStoreCallback, AmountValue(parameter));
                    break;

                case ProcessDataCode.AmountTax:
                    Helper.Reporting.SendValueBack(DataStoreCallback, AmountTaxValue(parameter));
                    break;

                case ProcessDataCode.SteuersatzID:
                    Helper.Reporting.SendValueBack(DataStoreCallback, SteuersatzIDValue());
                    break;

                default:
                    // ungültiges ProcesDataCode gefunden
                    reportDataResult = ProcessDataResult.UnknownProcessDataCode;
                    break;
            }

            return reportDataResult;
        }

        /// <summary>
        /// get KontoNummerValue
        /// </summary>
        /// <returns></returns>
        private CallbackValue KontoNummerValue()
        {
            CallbackValue callBackValue = new CallbackValue();
            if (Current != null)
            {
                // Sends KontoID as the account number, taken from the current record without any
                // lookup.
                callBackValue.ValueString = Current.KontoID;
            }
            return callBackValue;
        }

        /// <summary>
        /// get KostenstelleNummer
        /// </summary>
        /// <returns></returns>
        private CallbackValue KostenstelleNummerValue()
        {
            // Finds the cost-centre posting of the current record inside this same Records set. A
            // cost-centre posting held by a different instance is never found, and the value then
            // stays empty.
            CallbackValue callBackValue = new CallbackValue();
            if (Current == null)
                return callBackValue;

            // Prüfung ob für Buchung Kostenstellenkontoid gesetzt werden braucht
            if (!Current.HatKostenstellenBuchung)
                return callBackValue;

            // Kostenstellenbuchung finden
            var kostenBuchung = Records.Where(bu => bu.BelegNummer == Current.BelegNummer && bu.Position == Current.PositionKostenstellenBuchungEinsBasiert - 1).FirstOrDefault();

            // The match uses the zero-based Position, computed as the one-based cost-centre index
            // minus 1, within the same document.
            if (kostenBuchung != null)
            {
                callBackValue.ValueString = kostenBuchung.KontoID;
            }

            return callBackValue;
        }

        /// <summary>
        /// get Buchungsdatum
        /// </summary>
        /// <returns></returns>
        private CallbackValue BuchungsdatumValue()
        {
            // Formats with the current thread culture's short date pattern, so the same posting
            // prints differently under de-DE and en-US.
            var aktuelleKulturInformation = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            string datumsFormat = aktuelleKulturInformation.ShortDatePattern;

            CallbackValue callBackValue = new CallbackValue();
            if (Current != null)
            {
                // ToLocalTime treats a DateTime whose Kind is Unspecified as UTC, so the printed
                // date can move to the neighbouring day depending on the local time zone.
                callBackValue.ValueString = Current.BuchungsDatum.ToLocalTime().ToString(datumsFormat);
            }

            return callBackValue;
        }

        /// <summary>
        /// get Belegnummer
        /// </summary>
        /// <returns></returns>
        private CallbackValue BelegnummerValue()
        {
            CallbackValue callBackValue = new CallbackValue();
            if (Current != null)
            {
                // The document number is sent as text in ValueString.
                callBackValue.ValueString = Current.BelegNummer.ToString();
            }

            return callBackValue;
        }

        /// <summary>
        /// get SteuersatzID
        /// </summary>
        /// <returns></returns>
        private CallbackValue SteuersatzIDValue()
        {
            CallbackValue callBackValue = new CallbackValue();
            if (Current != null)
            {
                // SteuersatzID is passed through as a string, with no lookup of the rate itself.
                callBackValue.ValueString = Current.SteuersatzID;
            }

            return callBackValue;
        }

        /// <summary>
        /// get Amount
        /// </summary>
        /// <returns></returns>
        private CallbackValue AmountValue(string parameter)
        {
            // The parameter must be numeric. Convert.ToInt32 throws a FormatException for text
            // such as "x" and returns 0 for null, which selects case 0.
            CallbackValue callBackValue = new CallbackValue();
            if (Current == null)
                return callBackValue;

            // A foreign-currency posting uses its foreign gross amount, and any other posting uses
            // its net amount in the lead currency. For example, foreign gross 119 and lead net 100
            // give 119 when the posting is foreign, and 100 otherwise.
            decimal betrag = Current.IstFremdwaehrungsBuchung == true ? Current.BruttoBetragFremdwaehrung : Current.NettoBetragLeitwaehrung;
            switch (Convert.ToInt32(parameter))
            {
                case 0:     // Netto/Brutto (je nach Aktiv/Passiv)
                    betrag = KrediKorrektur(Current, betrag);
                    callBackValue.ValueZahl = betrag;
                    // A zero amount also gets an empty ValueString next to ValueZahl 0.
                    if (callBackValue.ValueZahl == 0)
                        callBackValue.ValueString = string.Empty;
                    break;

                case 2:
                    // Nur Netto
                    betrag = Current.BruttoBetragFremdwaehrung == 0 ? Current.NettoBetragLeitwaehrung : Current.BruttoBetragFremdwaehrung;
                    betrag = KrediKorrektur(Current, betrag);
                    callBackValue.ValueZahl = betrag;
                    if (callBackValue.ValueZahl == 0)
                        callBackValue.ValueString = string.Empty;
                    break;

                default:
                    // Any other value, including 1, sends 0 without applying a sign correction or
                    // clearing ValueString.
                    callBackValue.ValueZahl = 0;
                    break;
            }

            return callBackValue;
        }

        /// <summary>
        /// get SteuerBetrag
        /// </summary>
        /// <returns></returns>
        private CallbackValue AmountTaxValue(string parameter)
        {
            CallbackValue callBackValue = new CallbackValue();
            if (Current == null)
                return callBackValue;

            decimal steuerBetrag = Current.SteuerBetragLeitwaehrung;

            // Values above 10 apply the Kredi sign correction, and 10 or below send the raw tax
            // amount. For example, 11 with tax 19.00 on a debit posting outside Kredi mode sends
            // -19.00.
            int betragAnweisung = Convert.ToInt32(parameter);
            if (betragAnweisung > 10)
            {
                steuerBetrag = KrediKorrektur(Current, steuerBetrag);
            }

            callBackValue.ValueZahl = steuerBetrag;
            // As with amounts, a zero tax amount also gets an empty ValueString.
            if (callBackValue.ValueZahl == 0)
                callBackValue.ValueString = string.Empty;

            return callBackValue;
        }

        // Prüfbetrag
        private decimal KrediKorrektur(Belvara.Business.Domain.Buchung buchung, decimal betrag)
        {
            // Flips the sign by mode. In Kredi mode a credit posting (IstSollBuchung false) is
            // negated. Otherwise, including when the option is missing, a debit posting is
            // negated. For example, 100 becomes -100 in either case.
            bool isKrediModus;
            // The "IstKrediModus" option must exist and be true to take the first branch.
            var krediModusValueExists = ((IDbReportDataStore)this.DataStore).DbReport.ReportOptions.GetValue("IstKrediModus", out isKrediModus);
            if (krediModusValueExists == true && isKrediModus)
            {
                // auf dem Passiv Bericht
                if (buchung.IstSollBuchung == false)
                {
                    betrag = -betrag;
                }
            }
            else
            {
                // auf dem Aktiveinspeisungsbericht
                if (buchung.IstSollBuchung == true)
                {
                    betrag = -betrag;
                }
            }
            return betrag;
        }
        #endregion


        //getBuchung
        #region    public IEnumerable<Buchung> GetBuchung(string opId)
        public IEnumerable<Buchung> GetBuchung(string opId)
        {
            // Fixed column list for loading full postings by OpID. Columns not listed here are not
            // requested from the database.
            List<string> wunschFelder = new List<string>() {"RecId","beleg", "index" ,"konto" ,"date" ,"fixno" ,"taxfixno" ,"origin" ,"masktype" ,"buchtype" ,"fhaben" ,"firstBOP" ,"_origin" ,"locked" ,"invisible","isausbuchung","bNoFwKonto" ,"group" ,"code" ,"kstidx" ,"taxidx" ,"gkonto" ,"taxid" ,"amount" ,"tax" ,"fwamount" ,"text" ,"stampdate" ,"stampid" ,"OpId" ,"PkKey" ,"valdate" ,"taxdate" ,"DocId" ,"periodVon" ,"periodBis" ,"futGFNum" ,"GFNum" ,"isEntBng" ,"periodType" ,"roundType" ,"isAntizipative" ,"isRestored" ,"res" ,"lastuserchanged" };

            const DbTableType dbTableType = DbTableType.Buchung;
            IBuchungFinder buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess, dbTableType);
            buchungFinder.ColumnProvider = new DbColumnProvider(dbTableType, wunschFelder.ToArray());
            // Uses the dbAccess field, so the instance must come from a constructor that set it.
            IEnumerable<Buchung> buchung = buchungFinder.FindBelegeByOpID(opId);

            return buchung;
        }
        #endregion

        /// <summary>
        /// Returns the posting date of the first record that GetBuchung yields, in the finder's
        /// order with no sorting applied, or null when the OpID has no postings.
        /// </summary>
        public DateTime? GetBuchungsDatum(string opId)
        {
            DateTime? bDatum;
            bDatum = null;
            IEnumerable<Buchung> buchungen = GetBuchung(opId);
            // Count() and FirstOrDefault() each enumerate the result. The null check covers a
            // finder that returns null.
            if (buchungen != null && buchungen.Count() > 0)
            {
                bDatum = buchungen.FirstOrDefault().BuchungsDatum;
            }

            return bDatum;
        }

    }
}
