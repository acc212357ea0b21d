using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Business;
using Belvara.Business.Budget;
using Belvara.Business.BusinessObjectFactoryRegistry;
using Belvara.Business.Domain;
using Belvara.Business.Filter;
using Belvara.Business.Kontenplan;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Filter;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;
using Belvara.DataModel.DataDictionary;

namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes
{
    /// <summary>
    /// Class to collect all data from the database.
    /// </summary>
    internal class DataCollector
    {
        #region constants
        /// <summary>
        /// DIV: Wert für Kostenstelle, wenn die Buchung selbst eine Kostenstellenbuchung ist.
        ///      Der Wert kann nicht die KostenstellenID enthalten, weil die im Report nicht angezeigt wird,
        ///      daher wird schon im DataCollector ein Marker gesetzt.
        /// </summary>
        private const string DIV = "div.";
        #endregion constants
        #region private members
        private DbAccess dbAccess;
        private ReportOptions reportOptions;
        private IFilter filter;
        private DataStore dataStore;
        private KontoBuchungenBase dbReport;
        private List<Buchung> allBuchungen;
        private ILookup<string, Buchung> buchungenPerKontoID;
        private string leitWaehrungKuerzel = string.Empty;
        private IBuchungFinder buchungFinder;
        private IKontoFinder kontoFinder;
        private IDbColumnProvider kontoColumnProvider = new DbColumnProvider(DbTableType.Konto, kontoColumnList);
        #endregion private members

        #region constructor
        public DataCollector(KontoBuchungenBase dbReport)
        {
            this.dbReport = dbReport;
            this.dbAccess = dbReport.DbAccess;
            this.reportOptions = dbReport.KontoBuchungenReportOptions;
            this.filter = dbReport.Filter;
            this.dataStore = dbReport.DataStore;
            //
            this.leitWaehrungKuerzel = DalObjectFactory.CreateEinstellungFinder(this.dbAccess).FindAll().LeitwaehrungKuerzel;
            this.buchungFinder = DalObjectFactory.CreateBuchungFinder(this.dbAccess);
            this.kontoFinder = DalObjectFactory.CreateKontoFinder(this.dbAccess);

            // A reporting addin can use the AdditionalShouldSkipKontoCondition as a Func delegate to skip irrelevant konti.
            this.AdditionalShouldSkipKontoCondition = this.dbReport.AdditionalShouldSkipKontoCondition;
        }
        #endregion constructor

        #region additional ShouldSkip Konto condition
        /// <summary>
        /// Additional ShouldSkip Konto condition.
        /// </summary>
        /// <remarks>
        /// This Func delegate can skip further index entries for the KBListe rows (KbkBericht.xml).
        ///
        /// Example:
        /// <code>
        /// this.AdditionalShouldSkipKontoCondition = (konto) =>
        /// {
        ///     return !konto.EineoderMehrereImKontenMappingZugewiesen;
        /// };
        /// </code>
        /// </remarks>
        public Func<Konto, bool> AdditionalShouldSkipKontoCondition { get; set; }
        #endregion

        #region CollectData
        /// <summary>
        /// Collect report data from the database.
        /// </summary>
        /// <param name="workDataType">Work mode ID: Konten, Kostenstellen, konenGerafft.</param>
        /// <returns>True if data collection was successful. False otherwise.</returns>
        /// <remarks>NOTE: Additional attributes, that are added in the Konto/Buchung finder are not evaluated in this report. The reason is
        /// that createe search statement for this report becomes too large. e.g. EmpfaengerBankleitzahl.</remarks>
        public bool CollectData(KontoBuchungenBase.WorkDataTypes workDataType, bool showNoDetails = false)
        {
            // Loads the konto list only for its side effect: an empty KontoVon or KontoBis in the
            // report options is replaced with the open range bounds before CollectKontoDaten reads
            // them. Moving this call after CollectKontoDaten would hand null or empty bounds to
            // the finder.
            this.GetKontoDaten();

            // Preload all Konto data into a dictionary for faster, in-memory retrieval.
            Dictionary<string, Konto> gegenKontoDict = this.CollectGegenKontoDaten();
            // A null from any collector step aborts with false, and the data store is left
            // untouched, because the assignments below come after all the checks.
            if (gegenKontoDict == null)
                return false;

            // Determines what should be the type of report. If Konto/Kostenstelle/Konto Raffen?
            KontoBuchungenBase.WorkDataTypes workType = this.GetWorkDataType();

            // Collect konto data. Different konto types can be raffen.
            IEnumerable<Konto> kontoListe = this.CollectKontoDaten(workType);
            if (kontoListe == null)
                return false;

            // Collect buchung data for active konti.
            List<KontoInfo> itemList = this.CollectBuchungsDaten(kontoListe, workType);
            if (itemList == null)
                return false;

            // Kontenplan-daten werden gesammelt.
            List<KontenplanEintrag> buchungsDatenKonto = CollectKontenplanEintraege();
            if (buchungsDatenKonto == null)
                return false;

            // Preload all buchungen for Stornobuchungen access
            if (this.allBuchungen == null) return false;
            // The data store takes ownership of the loaded lists here. From this point the
            // collector only drops its own reference, so the data store is the one place the
            // bookings are still held.
            dataStore.GegenKontoInfos = gegenKontoDict;
            dataStore.KontoInfos = itemList;
            dataStore.HauptKontenplanEintraege = buchungsDatenKonto;
            dataStore.Buchungen = this.allBuchungen;
            dataStore.ShowNoDetails = showNoDetails;

            // Clearing the field lets the forced collection below reclaim the intermediate
            // structures. The booking list itself stays reachable through the data store.
            this.allBuchungen = null;
            
            //release memory of all large data and call the GC
            System.GC.Collect();
            return true;
        }
        #endregion CollectData

        #region private methods
        /// <summary>
        /// Reads the database and determines what should be the type of report.
        /// </summary>
        /// <returns>Work data type. Undefined, konten, kostenstellen.</returns>
        private KontoBuchungenBase.WorkDataTypes GetWorkDataType()
        {
            KontoBuchungenBase.WorkDataTypes workDataType;

            // An explicit work data type on the report wins. Only Undefined falls back to the
            // options, and then MitKonten decides between Konten and Kostenstellen. KontenGerafft
            // is never chosen here, so it only comes from the report.
            if (this.dbReport.WorkDataType == KontoBuchungenBase.WorkDataTypes.Undefined)
            {
                if (this.reportOptions.MitKonten)
                    workDataType = KontoBuchungenBase.WorkDataTypes.Konten;
                else
                    workDataType = KontoBuchungenBase.WorkDataTypes.Kostenstellen;
            }
            else
                workDataType = this.dbReport.WorkDataType;

            return workDataType;
        }

        /// <summary>
        /// Erzeugt Liste von KontenplanEintrag, welche für den kompakten Bericht benutzt wird.
        /// </summary>
        /// <returns>Liste von KontenplanEintrag.</returns>
        private List<KontenplanEintrag> CollectKontenplanEintraege()
        {
            // Kontenplan holen.
            Kontenplan kontenplan = DalObjectFactory.CreateKontenplanFinder(this.dbAccess).FindByKontenplanID(
                Constants.HauptKontenplanID, this.kontoColumnProvider);
            // FixpunktTyp.Alle turns off the fixpoint filter, so AllNodes returns every entry of
            // the main chart of accounts.
            kontenplan.FixpunktFilter = FixpunktTyp.Alle;

            return kontenplan.AllNodes.ToList();
        }

        /// <summary>
        /// Liest die Daten für den KostenstellenBudget Report ein
        /// </summary>
        /// <returns>Liste von KosenstellenEintraegen.</returns>
        public List<KontenplanEintrag> CollectKostenstellenBudgetDaten(List<KontoInfo> kontoInfoListe)
        {
            // Kontenplan holen.
            int kontenplanId = Constants.HauptKontenplanID;
            Kontenplan kontenplan = DalObjectFactory.CreateKontenplanFinder(this.dbAccess).FindByKontenplanID(
                kontenplanId, this.kontoColumnProvider);
            // As in CollectKontenplanEintraege, the fixpoint filter is cleared so that
            // NodeForKonto can find every konto.
            kontenplan.FixpunktFilter = FixpunktTyp.Alle;

            // Ist Werte updaten.
            var kontenplanUpdater =  new KontenplanUpdater(this.dbAccess, kontenplan, false, null, string.Empty);
            
            // The actual values are limited by the report filter when one is set. Without a
            // filter, all bookings go into the actual values.
            if(dbReport.Filter != null)
                kontenplanUpdater.UpdateMitIstWerten(dbReport.Filter);
            else
                kontenplanUpdater.UpdateMitIstWerten();
            
            // Budget Werte updaten.
            int budgetplanId = 0;
            // The budget calculator is created with plan id 0 and an empty string. The budget
            // values then cover DatumVonUTC up to the adjusted DatumBisUTC.
            IBudgetRechner budgetRechner = BusinessObjectFactory.CreateBudgetRechner(budgetplanId, string.Empty, this.dbAccess);

            kontenplanUpdater.UpdateMitBudgetWerten(budgetRechner, dbReport.KontoBuchungenReportOptions.DatumVonUTC, 
                dbReport.KontoBuchungenReportOptions.DatumBisUTCAdjusted, dbReport.Filter);

            List<KontenplanEintrag> kostenstellenEintragListe = new List<KontenplanEintrag>();

            // The result follows the order of kontoInfoListe. A konto without a node in the main
            // chart of accounts is dropped without any error.
            foreach (KontoInfo kontoInfoEintrag in kontoInfoListe)
            {
                KontenplanEintrag eintrag = kontenplan.NodeForKonto(kontoInfoEintrag.Konto);
                
                if (eintrag != null)
                {
                    kostenstellenEintragListe.Add(eintrag);
                }
            }

            return kostenstellenEintragListe;
        }

        /// <summary>
        /// Collects the Konto data that should be buffered for Gegenkonto access purposes
        /// </summary>
        /// <returns>Dictionary of Konto for Gegenkonto access</returns>
        private Dictionary<string, Konto> CollectGegenKontoDaten()
        {
            List<Konto> gegenKontoListe = this.kontoFinder.FindAll(AuswahlKontoTyp.Alle);
            Dictionary<string, Konto> gegenKontoDict = new Dictionary<string, Konto>();
            // Dictionary.Add throws on a duplicate KontoID, so this relies on konto IDs being
            // unique across all konto types.
            gegenKontoListe.ForEach((konto) => gegenKontoDict.Add(konto.KontoID, konto));
            return gegenKontoDict;
        }

        private IEnumerable<Konto> CollectKontoDaten(KontoBuchungenBase.WorkDataTypes workDataType)
        {
            IEnumerable<Konto> kontoListe = null;

            // Get list of sorted Konto data
            //
            if (this.reportOptions.NachKontenplanSortiert)
            {
                // Ermittle den Hauptkontenplan.
                Kontenplan kontenplan = DalObjectFactory.CreateKontenplanFinder(this.dbAccess).FindByKontenplanID(
                    Constants.HauptKontenplanID, this.kontoColumnProvider);

                // Kontenplan parser erzeugen.
                KontenplanParser kontenplanParser = new KontenplanParser(kontenplan);

                // Hole die Kto-Von und Kto-Bis Angaben.
                string kontoVon = null;
                // A null bound is passed to the parser when the option is not set, so an open
                // range stays open on that side.
                if (this.reportOptions.IstKontoVonGesetzt)
                    kontoVon = this.reportOptions.KontoVon;

                string kontoBis = null;
                if (this.reportOptions.IstKontoBisGesetzt)
                    kontoBis = this.reportOptions.KontoBis;

                // Jetzt wird nach gewünschte Elemente der KontoListe genau gefiltert.
                switch(workDataType)
                {
                    case KontoBuchungenBase.WorkDataTypes.Konten:
                    // Konten and KontenGerafft select the same kontos. Raffen only affects how
                    // bookings are turned into rows.
                    case KontoBuchungenBase.WorkDataTypes.KontenGerafft:
                {
                        kontoListe = kontenplanParser.KontoListeFiltered(kontoVon, kontoBis);
                        break;
                    } 

                    // With no matching case, for example Undefined, kontoListe stays null and
                    // CollectData returns false.
                    case KontoBuchungenBase.WorkDataTypes.Kostenstellen:
                    {
                        kontoListe = kontenplanParser.KostenstelleListeFiltered(kontoVon, kontoBis);
                        break;
                    }
                }
            }
            else
            {
                // Hole unsortierte Konto Daten.
                if (workDataType == KontoBuchungenBase.WorkDataTypes.Konten || workDataType == KontoBuchungenBase.WorkDataTypes.KontenGerafft)
                    kontoListe = this.GetKontoDaten();
                else if (workDataType == KontoBuchungenBase.WorkDataTypes.Kostenstellen)
                    kontoListe = this.GetKostenstellenDaten();
            }

            // May be null in the unsorted branch as well if the work data type is none of the
            // three handled values.
            return kontoListe;
        }

        /// <summary>
        /// Collect booking data from the database it is read into the aggregator
        /// </summary>
        /// <param name="kontoListe">List of konti to be reported</param>
        /// <returns>List of aggregators containing the filter booking parameters</returns>
        private List<KontoInfo> CollectBuchungsDaten(IEnumerable<Konto> kontoListe, KontoBuchungenBase.WorkDataTypes workDataType)
        {
            // allBuchungen must be loaded before the loop below, because
            // FindKostenstellenIDFromBuchung searches this same list.
            this.allBuchungen = this.GetBuchungDaten();
            
            //release memory of all large data and call the GC
            System.GC.Collect();
            // Grouping by KontoID keeps the finder's sort order within each group. An unknown
            // KontoID gives an empty sequence, not null.
            this.buchungenPerKontoID = this.allBuchungen.ToLookup(o => o.KontoID);

            List<KontoInfo> itemList = new List<KontoInfo>();
            foreach (Konto konto in kontoListe)
            {
                // Skipped kontos get no KontoInfo at all, so they are missing from the report
                // rather than shown as empty rows.
                if (this.ShouldSkipKonto(konto, this.buchungenPerKontoID))
                {
                    continue;
                }

                KontoInfo item = new KontoInfo(konto, BuchungAggregator.CreateAggregate(konto));

                IEnumerable<Buchung> sortedBuchungen = buchungenPerKontoID[item.Konto.KontoID];

                this.FilterBuchungenAddReportRow(item, sortedBuchungen, workDataType);
                itemList.Add(item);
            }

            // The lookup is dropped once all kontos are processed. allBuchungen is still kept for
            // the data store.
            buchungenPerKontoID = null;
            return itemList;
        }

        /// <summary>
        /// Liest die Daten für die Buchungen entsprechend Sortierung.
        /// </summary>
        /// <returns>Liste an Buchungsdaten.</returns>
        private List<Buchung> GetBuchungDaten()
        {
            var sortOrder = BuchungSortOrder.BelegNrPosition;

            // The sort order decides the order of bookings within each konto, and the month
            // grouping in FilterBuchungenAddReportRow depends on that order.
            if (this.dbReport.SortOrderBuchung == KontoBuchungenBase.SortOrderBuchungen.Gegenkonto)
                sortOrder = BuchungSortOrder.GegenkontoBelegNrPosition;

            // When all data is to be read, that is current year and previous year, we read allways in to
            // read this data in to the largest aggregator and we need to filter for a range of lines for the previous years data.
            return buchungFinder.FindAllAndFixTaxId(sortOrder)
                .Select(item => new Buchung(item)).ToList();
        }

        /// <summary>
        /// Filters the bookings of a konto and adds the resulting report rows to the konto info.
        /// </summary>
        /// <param name="kontoInfo">Konto info that receives the report rows.</param>
        /// <param name="sortedBuchungen">Sorted bookings of the konto.</param>
        /// <param name="workDataType">Work data type of the report.</param>
        private void FilterBuchungenAddReportRow(KontoInfo kontoInfo, IEnumerable<Buchung> sortedBuchungen, KontoBuchungenBase.WorkDataTypes workDataType)
        {
            // counter is 1-based and only increases for bookings that reach the aggregation
            // branch. It is compared with the total booking count of the konto to detect the last
            // booking.
            int counter = 1;
            Buchung lastBuchung = null;
            // lastBuchungWasInPeriod actually stores whether the previous booking matched the
            // filter. It starts as true so that the first booking is not held back.
            bool lastBuchungWasInPeriod = true;

            foreach (Buchung buchung in sortedBuchungen)
            {
                bool wasBeforeReportedPeriod = buchung.IsBeforeReportedPeriod(this.reportOptions);
                bool isInReportedPeriod = buchung.IsInReportedPeriod(this.reportOptions);
                
                // Addition: Temporary overriding of wasBeforeReportedPeriod and isInReportedPeriod, due to altered criteria 
                //           regarding the Datum vom/bis filtering.
                // Recalculation needed. Even if the zeit is after datumbis beforeBuchungsDatumZeitUTC could be true.
                // Example DatumZeitVon to DatumZeitBis:
                // after bis is the reason, that wasBeforeReportedPeriod is not false and isInReportedPeriod is 
                // not true, therefore we need to calculate seperatly the loading data filter condition
                // values and then check if we can continue or not.
                //
                if (this.IsFilterCriteriaBuchungsDatumZeitUTCSet())
                {
                    // An active BuchungsdatumZeitUTC filter criterion replaces the period check
                    // from the report options. It compares the full date and time, not just the
                    // date.
                    wasBeforeReportedPeriod = this.IsBeforeTempFilterPeriod(buchung);
                    isInReportedPeriod = this.IsInTempFilterPeriod(buchung);
                }

                
                // Filter buchung either by ReportName or via Fiterkonditionen.
                // Ermitteln, ob die Buchung in kostenstellen gefiltert werden muss.
                string kostenstelleID = FindKostenstellenIDFromBuchung(buchung);

                // Wenn der Report Kostenstellenauswertung oder Valuta Ausgleichsliste ist, dann werden alle
                // Buchungen angezeigt, welche in der Reportsperiode liegen oder Buchungen, welche Steuerbuchungen
                // in der Reportsperiode haben.
                // Ansonsten filtert wir nach Kostenstelle hier.
                if ((this.dbReport.ReportName == KontoBuchungenBase.KontoBuchungenReportKostenstellenAuswertung ||
                    this.dbReport.ReportName == KontoBuchungenBase.KontoBuchungenReportValutaAusgleichsliste) && 
                    !isInReportedPeriod)
                {
                    // These two reports only keep bookings inside the period. Bookings before the
                    // period are not even aggregated into the carried-forward balance.
                    continue;
                }
                else
                {
                    // Ermittle, ob die Buchung in Kostenstellen- oder Kontenfilter enthalten ist (nur bei globalfilter).
                    bool buchungInFilter = true;
                    // The second check ignores the booking date. This lets the aggregator still
                    // count bookings outside the filter period that otherwise match the filter.
                    bool buchungInFilterIgnoreBuDatum = true;
                    if (this.filter != null && this.filter.FilterType == FilterType.Buchung)
                    {
                        var buchungFilter = new BuchungFilter(this.filter);
                        buchungInFilter = this.IsBuchungInFilter(buchung, kostenstelleID);
                        buchungInFilterIgnoreBuDatum = this.IsBuchungInFilter(buchung, kostenstelleID, true);
                    }

                    // Ohne Aggregieren
                    if (!wasBeforeReportedPeriod && !isInReportedPeriod)
                    {
                        // Während ohne Aggregieren und erste Buchung liegt vor Reportperiode haben wir keine lastBuchung zum Vergleichen
                        // Also erst mal Addieren und wenn lastBuchung am ersten Tag des Monat liegt, dann Anzeigen.
                        if (lastBuchung != null)
                        {
                            if (lastBuchungWasInPeriod && lastBuchung.IsInReportedPeriod(this.reportOptions))
                            {
                                var reportRow = new ReportRow(buchung, kontoInfo.aggregat.Clone(), true);
                                kontoInfo.AddReportRow(reportRow); //add a new row
                                lastBuchung = null;
                            }
                        }
                    }
                    else
                    {
                        // This condition is needed if the non-displaying of only transitorisch buchungen option is set
                        // and an transitorisch buchung was found in the reported period, otherwise we would
                        // add another ReportRow.
                        if (isInReportedPeriod && reportOptions.UnsichtbareBuchungenUnterdruecken && 
                            this.ShouldSkipTransitorischeBuchung(buchung))
                            continue;
                        
                        // Auswahl GeraffterBuchung ist
                        if (this.reportOptions.KontenRaffen == KontenRaffen.AlleKontenRaffen ||
                            this.reportOptions.KontenRaffen == KontenRaffen.MarkierteKontenRaffen && kontoInfo.Konto.Raffen)
                        {
                          
                            // Aggregiere Buchung, die im Monat oder dem Konto noch am gleichen Tag sind.
                            if (lastBuchung != null)
                            {

                              
                                // Only the month is compared, not the year. For example, January
                                // 2023 followed by January 2024 stays in one group when no other
                                // month lies between them.
                                if (lastBuchung.BuchungsDatum.Month == buchung.BuchungsDatum.Month)
                                {
                                    BuchungAggregator.Aggregate(kontoInfo.aggregat, buchung, kontoInfo.Konto, kostenstelleID, wasBeforeReportedPeriod,
                                        isInReportedPeriod, buchungInFilter, buchungInFilterIgnoreBuDatum,dbReport.ReportName, true);
                                   
                                }
                                else
                                {
                                    //  Wenn beide lastBuchungen im Reportperiodenbereich fallen und nicht zusammengehören, dann eine Aggregiertebuchung weitergeben.
                                    if (lastBuchungWasInPeriod && lastBuchung.IsInReportedPeriod(this.reportOptions))
                                    {
                                        // The clone freezes the running month sum into the row
                                        // before the reset below clears the gerafft values.
                                        var reportRow = new ReportRow(kontoInfo.aggregat.Clone(), true);
                                        kontoInfo.AddReportRow(reportRow);
                                    }

                                    // Order matters: emit the previous month, reset, then
                                    // aggregate the current booking into the new month.
                                    BuchungAggregator.ResetAggregateValueByGerafft(kontoInfo.aggregat);
                                    
                                    BuchungAggregator.Aggregate(kontoInfo.aggregat, buchung, kontoInfo.Konto, kostenstelleID, wasBeforeReportedPeriod,
                                        isInReportedPeriod, buchungInFilter,buchungInFilterIgnoreBuDatum,dbReport.ReportName, true);
                                }

                                // !!! WICHTIG: fuer Monatsraffung muss die ActBuchung immer nach der LastBuchung (case vorher) in die Kalkulationssummen werden. fuer alle anderen cases
                                // macht das nichts aus
                                // If the buchung was before the Reporting period and the the last buchung ist also bevor, then continue..
                                // If the buchung wasn't in the reporting period reprot the last if available and continue.
                                if (!isInReportedPeriod & lastBuchungWasInPeriod && lastBuchung.IsInReportedPeriod(reportOptions))
                                {
                                    var reportRow = new ReportRow(buchung, kontoInfo.aggregat.Clone(), true);
                                    kontoInfo.AddReportRow(reportRow);
                                }

                                // Wenn es die letzte Buchung im Filter-Period bzw. die letzte im Konto ist, dann bearbeite hier.
                                if (counter == sortedBuchungen.Count() && buchungInFilter && isInReportedPeriod)
                                {
                                    var reportRow = new ReportRow(buchung, kontoInfo.aggregat.Clone(), true);
                                    kontoInfo.AddReportRow(reportRow);
                                }
                            }
                            else
                            {
                                BuchungAggregator.Aggregate(kontoInfo.aggregat, buchung, kontoInfo.Konto, kostenstelleID, wasBeforeReportedPeriod,
                                      isInReportedPeriod, buchungInFilter,buchungInFilterIgnoreBuDatum,dbReport.ReportName, true);

                                // Wenn es die erste Buchung im Filter-Period bzw. die erste im Konto ist, aber auch die einzige,
                                // dann bearbeite hier.
                                if (sortedBuchungen.Count() == 1 && buchungInFilter && isInReportedPeriod)
                                {
                                    var reportRow = new ReportRow(buchung, kontoInfo.aggregat.Clone(), true);
                                    kontoInfo.AddReportRow(reportRow);
                                }
                            }

                            lastBuchung = buchung;
                            lastBuchungWasInPeriod = buchungInFilter;
                        }

                        // Auswahl GeraffterBuchungen ist nicht gesetzt.
                        else
                        {
                            BuchungAggregator.Aggregate(kontoInfo.aggregat, buchung, kontoInfo.Konto, kostenstelleID, wasBeforeReportedPeriod,
                                isInReportedPeriod, buchungInFilter,buchungInFilterIgnoreBuDatum,dbReport.ReportName, false);

                            // Fuer die Valuta Ausgleichsliste muessen alle Sachbuchungen mit Steuerbuchungen in im Berichtszeitraum landen
                            // und alle Steuerbuchungen im Berichtszeitraum
                            if (buchungInFilter && isInReportedPeriod)
                            {
                                var reportRow = new ReportRow(buchung, kontoInfo.aggregat.Clone(), false);
                                kontoInfo.AddReportRow(reportRow); //add a new row
                            }
                            // Only the gerafft values are reset after each booking. The remaining
                            // aggregate values keep running from one row to the next.
                            BuchungAggregator.ResetAggregateValueByGerafft(kontoInfo.aggregat);
                        }
                        counter++;
                    }
                }
            }
        }

        private string FindKostenstellenIDFromBuchung(Buchung buchung)
        {
            //-----------------------------START Nicht schoen, sondern effizient!----------------------------------
            string stringE = string.Empty;
            if (buchung.HatKostenstellenBuchung)
            {
                // Hintergrund ist, dass die Konto Klasse >= 7 die Buchung keine KontoID sondern als Ahnzeichen ID/Wert // nothing/div. enthält.
                // hier muss die erste der 2 Buchungen mit ktoklasse>=7 gelesen werden, und diese muss in der Liste ganz oben stehen
                Buchung buchungE = this.allBuchungen.Find(o => o.BelegNummer == buchung.BelegNummer && o.Position == buchung.PositionKostenstellenBuchungEinsBasiert - 1);
                if (buchungE != null)
                {
                    stringE = buchungE.KontoID;
                    // If the partner is itself a cost-centre booking, the DIV marker is returned
                    // instead of an ID. An empty string means no partner was found.
                    if (buchungE.HatKostenstellenBuchung)
                        stringE = DIV;
                }
            }
            return stringE;
            //--------------------------------STOP Nicht schoen, sondern effizient!-----------------------------------
        }

        /// <summary>
        /// Reads the konto data and orders it.
        /// </summary>
        private List<Konto> GetKontoDaten()
        {
            if (string.IsNullOrEmpty(this.reportOptions.KontoVon))
            {
                // The option values are written back so that later reads of KontoVon and KontoBis
                // see an explicit range.
                this.dbReport.ReportOptions.SetValue(ReportOptions._KontoVon, 0);
            }
            if (string.IsNullOrEmpty(this.reportOptions.KontoBis))
            {
                this.dbReport.ReportOptions.SetValue(ReportOptions._KontoBis, "zzzzzzzzzzzzz");
            }

            //Liste von konto-Instanzen als Ergebnis zurückgeben
            return this.kontoFinder.FindByKontoIDRange(reportOptions.KontoVon, reportOptions.KontoBis).OrderBy(x => x.KontoID).ToList();
        }

        /// <summary>
        /// Reads the kostenstellenkonto data and orders it.
        /// </summary>
        /// <returns></returns>
        private List<Konto> GetKostenstellenDaten()
        {
            // Only kontos whose type is above KontoTyp.Ertrag count as cost centres. The range is
            // not sorted again here.
            return this.kontoFinder.FindByKontoIDRange(reportOptions.KontoVon, reportOptions.KontoBis).Where(konto => konto.KontoTyp > KontoTyp.Ertrag).ToList();
        }

        private bool ShouldSkipKonto(Konto konto, ILookup<string, Buchung> buchungen)
        {
            bool res = false;

            // Probebilanz and Saldoliste use balance-based skip rules. The later checks overwrite
            // res, so each one only forces a skip and never forces inclusion back.
            if (this.dbReport.ReportName == KontoBuchungenBase.KontoBuchungenReportProbebilanz ||
                this.dbReport.ReportName == KontoBuchungenBase.KontoBuchungenReportSaldoliste)
            {
                // if there is no entry in toolkontiprot.db2
                if (konto.KontoIstLeerUndSaldoVorjahrUndBudgetSindNull && !this.reportOptions.MitLeerenKonten)
                    res = true;

                // If KontoIstLeer, but there are buchungen, that can be reported.
                // Wenn das Konto nicht leer ist, muss der Saldo berechnet werden.
                decimal kontoSaldo = konto.SaldoLeitwaehrung;
                decimal kontoSaldoFW = konto.SaldoFremdwaehrung;
                // With an end date, the balance is rebuilt as the carried-forward amount plus
                // debit minus credit up to DatumBisUTC. For example, a carry of 100, a debit of 50
                // and a credit of 30 gives 120.
                if (this.reportOptions.DatumBisUTC != DateTime.MaxValue)
                {
                    kontoSaldo = konto.SaldoVortragLeitwaehrung;
                    kontoSaldoFW = konto.SaldoVortragFremdwaehrung;
                    foreach(Buchung buchung in buchungen[konto.KontoID].Where(n => n.BuchungsDatumZeitUTC <= this.reportOptions.DatumBisUTC))
                    {
                        if (buchung.IstSollBuchung)
                        {
                            kontoSaldo += buchung.NettoBetragLeitwaehrung;
                            kontoSaldoFW += buchung.NettoBetragFremdwaehrungUngerundet;
                        }
                        else
                        {
                            kontoSaldo -= buchung.NettoBetragLeitwaehrung;
                            kontoSaldoFW -= buchung.NettoBetragFremdwaehrungUngerundet;
                        }
                    }
                }

                // If Kontoistleer und saldo == 0  und nicht mitNullGesaldetenKontisKST, dann werden diese nicht im Bericht angezeigt.
                if (kontoSaldo == 0 && kontoSaldoFW == 0 && !this.reportOptions.MitNullSaldoKontiKST)
                    res = true;

                // Wenn die MitKonten oder MitKostenstellen Eigenschaft nicht gestetzt ist, dann werden diese auch
                // nicht in den Bericht eingetragen.
                if (konto.KontoKostenstelle == KontoKostenstelle.Stelle && this.reportOptions.MitKonten ||
                    konto.KontoKostenstelle == KontoKostenstelle.Konto && this.reportOptions.MitKostenstellen)
                    res = true;
            }
            else
            {
                // In the other reports, MitNullSaldoKontiKST clears an earlier skip. This check
                // comes before the secret-account check, so a secret account can still be skipped
                // afterwards.
                if (konto.KontoIstLeer && !this.reportOptions.MitLeerenKonten)
                    res = true;

                if (this.reportOptions.MitNullSaldoKontiKST)
                    res = false;
            }

            // Wenn es Geheimkonten zu lesen gibt und das im Filter nicht ausgewählt wurde, dann wird das Konto
            // nicht ausgelesen.
            if (konto.KontoSaldiGeheim && !this.reportOptions.MitGeheimSaldoKontiKST)
                res = true;

            // A reporting addin can use the AdditionalShouldSkipKontoCondition as a Func delegate to skip irrelevant konti.
            if (AdditionalShouldSkipKontoCondition != null)
            {
                // The delegate can only skip further kontos; kontos skipped above, such as secret
                // or empty ones, stay skipped.
                res = res || AdditionalShouldSkipKontoCondition(konto);
            }

            return res;
        }

        /// <summary>
        /// Determines if a Buchung should be skipped, since it is not to be displayed.
        /// </summary>
        /// <param name="buchung">Buchung to be evaluated.</param>
        /// <returns>True, if the buchung has to be skipped and should not be displayed. False, if
        /// it has to be displayed.</returns>
        private bool ShouldSkipTransitorischeBuchung(Belvara.Business.Domain.Buchung buchung)
        {
            // Closing bookings are kept only on exactly DatumBisUTC, and opening bookings only on
            // exactly DatumVonUTC. When the matching bound is not set, they are always kept.
            bool res = true;

            switch (buchung.TransitorischerBuchungsTyp)
            {
                case TransitorischerBuchungsTyp.KontoAbschluss:
                    if (this.reportOptions.IstDatumBisUTCGesetzt)
                    {
                        if (buchung.BuchungsDatumZeitUTC.CompareTo(this.reportOptions.DatumBisUTC) == 0)
                            res = false;
                    }
                    else
                    {
                        res = false; // No filter condition, doesn't matter if kontoabschluss period begins with Reportperiod
                        // or not. Report the konto anyway.
                    }
                    break;

                case TransitorischerBuchungsTyp.KontoEroeffnung:
                    if (this.reportOptions.IstDatumVonUTCGesetzt)
                    {
                        if (buchung.BuchungsDatumZeitUTC.CompareTo(this.reportOptions.DatumVonUTC) == 0)
                            res = false;
                    }
                    else
                    {
                        res = false; // No filter condition, doesn't matter if konteareoeffnung period ends with Reportperiod
                        // or not. Report the konto anyway.
                    }
                    break;

                default:
                    res = false;
                    break;
            }

            return res;
        }

        /// <summary>
        /// Determines if the filter buchungsdatumzeit criteria is active for the report.
        /// </summary>
        /// <returns>True if buchungsdatumzeit criteria is contained in the report filter. False otherwise.</returns>
        public bool IsFilterCriteriaBuchungsDatumZeitUTCSet()
        {
            if (this.filter != null)
            {
                foreach (IFilterCriteria criteria in this.filter.CriteriaList)
                {
                    if (criteria.IstAktiv && criteria.CriteriaID == (int)FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether or not the checked criteria value is before the filter period.
        /// </summary>
        /// <param name="buchung">Buchung to determine the buchungsdatumzeit from.</param>
        /// <returns>True if the value is before the range. False otherwise.</returns>
        public bool IsBeforeTempFilterPeriod(Buchung buchung)
        {
            // Unlike IsFilterCriteriaBuchungsDatumZeitUTCSet, this does not check IstAktiv. The
            // first criterion with this ID is used, and filter must not be null.
            foreach (IFilterCriteria criteria in filter.CriteriaList)
            {
                if (criteria.CriteriaID == (int)FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon)
                {
                    return ((FilterComparer.IsValueBeforeRange(
                        criteria.ToValueRangeCriteria(),
                        buchung.BuchungsDatumZeitUTC)));
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether or not the checked criteria value is in the filter period.
        /// </summary>
        /// <param name="buchung">Buchung to determine the buchungsdatumzeit from.</param>
        /// <returns>True if the value is in the range. False otherwise.</returns>
        public bool IsInTempFilterPeriod(Buchung buchung)
        {
            foreach (IFilterCriteria criteria in filter.CriteriaList)
            {
                if (criteria.CriteriaID == (int)FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon)
                {
                    return ((FilterComparer.IsValueInRange(
                        criteria.ToValueRangeCriteria(),
                        buchung.BuchungsDatumZeitUTC)));
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if a buchungsline should be loaded depending on its kostenstelle, date/time and konto values.
        /// </summary>
        /// <param name="buchung">Buchung to evaluate.</param>
        /// <returns>True if filtered. False otherwise.</returns>
        public bool IsBuchungInFilter(Buchung buchung, string kostenstelleID, bool ignoreBuchungsDatumZeitUTC = false)
        {
            // All active criteria are combined with AND: the first one that does not match returns
            // false. filter must not be null.
            foreach (IFilterCriteria criteria in this.filter.CriteriaList)
            {
                if (!criteria.IstAktiv)
                    continue;

                var criteriaID = (FilterBuchungCriteriaID)criteria.CriteriaID;
                switch (criteriaID)
                {
                    case FilterBuchungCriteriaID.BelegNummer:
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.BelegNummer)) continue;
                        return false;

                    case FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon:
                        if (ignoreBuchungsDatumZeitUTC || FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.BuchungsDatumZeitUTC)) continue;
                        return false;

                    case FilterBuchungCriteriaID.KontoID:
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.KontoID)) continue;
                        return false;

                    case FilterBuchungCriteriaID.GegenKontoID:
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.GegenKontoID)) continue;
                        return false;

                    case FilterBuchungCriteriaID.KostenstelleID:
                        // A booking without a cost-centre partner never matches a cost-centre
                        // criterion.
                        if (kostenstelleID == string.Empty) return false;
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), kostenstelleID)) continue;
                        return false;

                    case FilterBuchungCriteriaID.TimestampDatumZeitUTC:
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.TimestampDatumZeitUTC)) continue;
                        return false;

                    case FilterBuchungCriteriaID.GeschaeftsfallNummer:
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.GeschaeftsfallNummer)) continue;
                        return false;

                    case FilterBuchungCriteriaID.Benutzername:
                        if (FilterComparer.IsValueEqual(criteria.ToSingleValueCriteria(), buchung.Benutzername, true)) continue;
                        return false;

                    case FilterBuchungCriteriaID.DokumentID:
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.DokumentID)) continue;
                        return false;

                    case FilterBuchungCriteriaID.PersonalKarteiID:
                        // Kartei criteria only match bookings from that kartei. Bookings from any
                        // other origin fail, whatever the range is.
                        if (BuchungsUrsprung.Kreditorenbuchhaltung != buchung.BuchungsUrsprung) return false;
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.PkID)) continue;
                        return false;

                    case FilterBuchungCriteriaID.PersonalKarteiOPID:
                        if (BuchungsUrsprung.Kreditorenbuchhaltung != buchung.BuchungsUrsprung) return false;
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.OpID)) continue;
                        return false;

                    case FilterBuchungCriteriaID.DebitorenkarteiID:
                        if (BuchungsUrsprung.Debitorenbuchhaltung != buchung.BuchungsUrsprung) return false;
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.PkID)) continue;
                        return false;

                    case FilterBuchungCriteriaID.DebitorenkarteiOPID:
                        if (BuchungsUrsprung.Debitorenbuchhaltung != buchung.BuchungsUrsprung) return false;
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.OpID)) continue;
                        return false;

                    case FilterBuchungCriteriaID.NettoBetrag:
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.NettoBetragLeitwaehrung)) continue;
                        return false;

                    case FilterBuchungCriteriaID.BruttoBetrag:
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.BruttoBetragLeitwaehrung)) continue;
                        return false;

                    case FilterBuchungCriteriaID.SteuerBetrag:
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.SteuerBetragLeitwaehrung)) continue;
                        return false;

                    case FilterBuchungCriteriaID.BruttoBetragFW:
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.BruttoBetragFremdwaehrung)) continue;
                        return false;

                    case FilterBuchungCriteriaID.BuchungsText:
                        if (FilterComparer.ValueContains(criteria.ToSingleValueCriteria(), buchung.BuchungsText, true)) continue;
                        return false;

                    case FilterBuchungCriteriaID.BuchungsTextExact:
                        if (FilterComparer.ValueContains(criteria.ToSingleValueCriteria(), buchung.BuchungsText, false)) continue;
                        return false;

                    case FilterBuchungCriteriaID.BelegGruppeEnthalten:
                        if (FilterComparer.IsValueInList(criteria.ToSingleValueCriteria(), buchung.BelegGruppe)) continue;
                        return false;

                    case FilterBuchungCriteriaID.BelegGruppeNichtEnthalten:
                        if (!FilterComparer.IsValueInList(criteria.ToSingleValueCriteria(), buchung.BelegGruppe)) continue;
                        return false;

                    case FilterBuchungCriteriaID.BuchungsText2:
                        if (FilterComparer.ValueContains(criteria.ToSingleValueCriteria(), buchung.Code, true)) continue;
                        return false;

                    case FilterBuchungCriteriaID.SteuersatzIDIstNichtLeer:
                        if (string.Empty == buchung.SteuersatzID) continue;
                        return false;

                    case FilterBuchungCriteriaID.SteuersatzIDIstLeer:
                        if (string.Empty != buchung.SteuersatzID) continue;
                        return false;

                    case FilterBuchungCriteriaID.SteuersatzIDEnthalten:
                        if (FilterComparer.IsValueInList(criteria.ToSingleValueCriteria(), buchung.SteuersatzID)) continue;
                        return false;

                    case FilterBuchungCriteriaID.SteuersatzIDNichtEnthalten:
                        if (!FilterComparer.IsValueInList(criteria.ToSingleValueCriteria(), buchung.SteuersatzID)) continue;
                        return false;

                    case FilterBuchungCriteriaID.MwstFixierung:
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.MwstFixierNummer)) continue;
                        return false;

                    case FilterBuchungCriteriaID.JournalNummer:
                        if (FilterComparer.IsValueInRange(criteria.ToValueRangeCriteria(), buchung.JournalzeilenNummer)) continue;
                        return false;

                    case FilterBuchungCriteriaID.UmbuchungA:
                        if (FilterComparer.IsValueTrue(criteria.ToSingleValueCriteria()))
                        {
                            // Filter wurde gesetzt, muss !=UmbuchungA werden, damit gefiltert
                            if ((BuchungsTyp.UmbuchungA != buchung.BuchungsTyp)) return false;
                        }
                        else
                        {
                            // Filter wurde nicht gesetzt , also filtern auf =UmbuchungA
                            if ((BuchungsTyp.UmbuchungA == buchung.BuchungsTyp)) return false;
                        }
                        break;

                    case FilterBuchungCriteriaID.Journalisiert:
                        if (FilterComparer.IsValueTrue(criteria.ToSingleValueCriteria()))
                        {
                            // Filter wurde gesetzt, muss journalisiert sein, damit nicht gefiltert
                            if (!buchung.IstJournalisiert) return false;
                        }
                        else
                        {
                            // Filter wurde nicht gesetzt, also filtern auf journalisiert
                            if (buchung.IstJournalisiert) return false;
                        }
                        break;

                    case FilterBuchungCriteriaID.Transitorisch:
                        if (FilterComparer.IsValueTrue(criteria.ToSingleValueCriteria()))
                        {
                            // Filter wurde gesetzt, muss == none werden, damit gefiltert
                            if (buchung.TransitorischerBuchungsTyp == TransitorischerBuchungsTyp.None) return false;
                        }
                        else
                        {
                            // Filter wurde nicht gesetzt , also filtern auf !=none
                            if (buchung.TransitorischerBuchungsTyp != TransitorischerBuchungsTyp.None) return false;
                        }
                        break;

                    case FilterBuchungCriteriaID.Storno:
                        if (FilterComparer.IsValueTrue(criteria.ToSingleValueCriteria()))
                        {
                            // Filter wurde gesetzt, muss != StornoA werden, damit gefiltert
                            if (BuchungsTyp.StornoA != buchung.BuchungsTyp) return false;
                        }
                        else
                        {
                            // Filter wurde nicht gesetzt , also filtern auf ==StornoA
                            if (BuchungsTyp.StornoA == buchung.BuchungsTyp) return false;
                        }
                        break;

                    case FilterBuchungCriteriaID.B2be:
                        // When the flag is set, bookings of the named origin are excluded. When it
                        // is not set, the criterion accepts every booking.
                        if (!FilterComparer.IsValueTrue(criteria.ToSingleValueCriteria()) || BuchungsUrsprung.Hauptbuchhaltung != buchung.BuchungsUrsprung) continue;
                        return false;
                    case FilterBuchungCriteriaID.Geb:
                        if (!FilterComparer.IsValueTrue(criteria.ToSingleValueCriteria()) || BuchungsUrsprung.Kreditorenbuchhaltung != buchung.BuchungsUrsprung) continue;
                        return false;
                    case FilterBuchungCriteriaID.Lohn:
                        if (!FilterComparer.IsValueTrue(criteria.ToSingleValueCriteria()) || BuchungsUrsprung.Debitorenbuchhaltung != buchung.BuchungsUrsprung) continue;
                        return false;
                    case FilterBuchungCriteriaID.WebApp:
                        if (!FilterComparer.IsValueTrue(criteria.ToSingleValueCriteria()) || BuchungsUrsprung.WebApp != buchung.BuchungsUrsprung) continue;
                        return false;
                    default:
                        // Should never happen.
                        string error = string.Format("Unsupported criteria ID {0}", criteriaID);
                        DravaLio.DravaLio.GetLogger(GetType()).Error(error);
                        // An unknown criterion ID stops the whole collection with an exception
                        // instead of silently ignoring the criterion.
                        throw new ApplicationException(error);
                }
            }

            return true; // Everything fits.
        }
        #endregion private methods

        #region kontoColumnList
        private static string[] kontoColumnList = 
		{
			"m_KtoId",
			"m_Descr",
			"m_Descr2",
			"ktype",
			"secret",
			"ktoraffen",
			"m_CurId",
			"m_nSoll",
			"m_nHaben",
            "m_Vortrag",
            "m_VortragFW",
            "m_Vorjahr",
            "m_DescrFW",
            "m_DescrFW2",
			"m_Soll",
			"m_Haben",
			"m_SollFW",
			"m_HabenFW"
		};
        #endregion kontoColumnList
    }
}
