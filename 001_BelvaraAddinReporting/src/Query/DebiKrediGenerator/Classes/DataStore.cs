/*
 * Feeds a report engine with records and values for Debitoren/Kreditoren reports. The engine calls
 * FirstData once, then NextData until it returns false, and between moves asks ProcessData about
 * numeric codes. Each code is answered with a conditional-block result or with a value pushed
 * through the callback. For the named list reports, moves go to one flat record table, a string
 * context dictionary and a list of recap objects. All other reports run a journal state machine
 * over Entstehungs- and Gegenbuchungen, followed by totals, account, foreign-currency and VAT
 * recaps, all cumulated in FirstData. Tables, ReportOptions, Einstellungen and the callback must
 * be assigned before FirstData.
 */
using Belvara.Addin.Reporting.Helper;
using Belvara.Addin.Reporting.ReportData;
using Belvara.Addin.Reporting.ReportData.Aggregate;
using static Belvara.Addin.Reporting.ReportData.ProcessDataCodeInterpreter;
using Belvara.Business.Domain;
using Buchungen = Belvara.Addin.Reporting.ReportData.Buchungen;
using Adresse = Belvara.Addin.Reporting.ReportData.Adresse;
using Belvara.Components;
using Belvara.Components.Reporting;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes
{
    using Reporting = Belvara.Addin.Reporting.Helper.Reporting;

    /// <summary>
    /// Datenspeicher für Report Engine pp - Kreditoren
    /// </summary>
    public class DataStore : IDataStore, IDbReportQueryDataStore
    {
        /// <summary>
        /// Report whose ReportName picks the branch taken in FirstData and NextData. Its
        /// DebiKrediReportOptions.SortByBuchungsDatum also decides how the two posting tables are
        /// sorted for printing after cumulation.
        /// </summary>
        private DebiKrediReportBase dbReport;
        /// <summary>
        /// Receiver of every value this store produces. Each value code hands its CallbackValue to
        /// Helper.Reporting.SendValueBack together with this reference.
        /// </summary>
        private IDbReportDataStoreCallback dbReportDataStoreCallback;
        /// <summary>
        /// Options for the run, filled only through the write-only ReportOptions property. The
        /// journal path reads IstZahlungsjournal, NoDetails, IstKrediModus and the Zeitraum dates
        /// from it, and NextDataPKAuszug reads CalcFWKurs. It is dereferenced without a check, so
        /// it must be set before FirstData on those paths.
        /// </summary>
        private ReportOptions reportOptions;
        /// <summary>
        /// Mandant settings. They supply the Leitwaehrung code that separates foreign-currency
        /// accounts in CumulateFremdwaehrung and GetRecapList, and the Mandant texts sent for
        /// MandantName, DiverseStammdaten, Leitwaehrungskuerzel and AuswertungsdatumUnterdruecken.
        /// </summary>
        private Einstellungen einstellungen;

        /// <summary>
        /// Position of the KostenstelleBuchungen record read by the last KostenstelleNummerValue
        /// call. It starts at 0, and the next call compares against it to decide whether the
        /// Kostenstelle cursor is first re-positioned from the current Gegenbuchung.
        /// </summary>
        private int positioinOfKostenstelleItemBuchungen;
        /// <summary>
        /// Cursor into kontoRecap during KontoRekapitulation. It starts at 0, so the first account
        /// row is shown without a prior NextKontoRecap call, and NextKontoRecap only ever moves it
        /// forward.
        /// </summary>
        private int kontoRecapIdx;
        /// <summary>
        /// Cursor into fwRecap, read by the foreign-currency codes while the state is
        /// Fremdwaehrungsrekapitulation or KontoTotal. Only NextFwRecap advances it.
        /// </summary>
        private int fwRecapIdx;
        /// <summary>
        /// Cursor into MWSTRecap for the MWSTrekapitulation state. IsFirstTaxZeile tests it against
        /// 0, and NextMWSTRecap advances it.
        /// </summary>
        private int MWSTRecapIdx;
        /// <summary>
        /// Current phase of the journal walk. It selects which table a code reads from, and its
        /// numeric order is also used in the range tests of InterpretDataCode.
        /// </summary>
        private ActualPrintState actualPrintState;
        /// <summary>
        /// True while the record being printed opens the Gegenbuchungen of a Beleg, and in the
        /// Zahlungsjournal also on one transition to a new Beleg. NextData clears it at the start
        /// of every step.
        /// </summary>
        private bool isFirstBooking;
        /// <summary>
        /// Set by the journal walk to mark the end of a Beleg group and answered by the
        /// IsLastBooking code. Only some steps reset it, so it can stay true across several
        /// records.
        /// </summary>
        private bool isLastBooking;
        /// <summary>
        /// BelegNummer of the Entstehungsbuchung whose group is being printed. Gegenbuchungen are
        /// matched to this value through FirstBelegBuchung and NextBelegBuchung.
        /// </summary>
        private int actualBelegID;
        /// <summary>
        /// BelegNummer of the last record in OPGegenBuchungen, captured in FirstData for
        /// IsLastBuchung. It is left unchanged when that table has no records.
        /// </summary>
        private int lastGegenBuchungBelegID;
        /// <summary>
        /// BelegNummer of the last record in OPEntstehungsBuchungen, captured in FirstData for
        /// IsLastBuchung.
        /// </summary>
        private int lastEntstehungsBuchunungBelegID;

        /// <summary>
        /// Source tables keyed by ProcessDataTable and filled through the indexer. Which keys are
        /// present also routes ProcessData: a FlacheStruktur, Zahlungsverhalten or Avis table sends
        /// every code to the shared interpreter.
        /// </summary>
        private Dictionary<ProcessDataTable, IReportData> reportData = new Dictionary<ProcessDataTable, IReportData>();

        /// <summary>
        /// Journal totals: sums and counts per open-item type, the VAT total and the Beleg count.
        /// They are sent on the Buchungstotal record through SummeOP and AnzahlOPTyp.
        /// </summary>
        private BuchungRecap buchungRecap = new BuchungRecap();
        /// <summary>
        /// One entry per KontoID with Soll/Haben counts and amounts. CumulateKonto builds it, and
        /// it is shown during KontoRekapitulation and KontoTotal.
        /// </summary>
        private List<KontoRecap> kontoRecap = new List<KontoRecap>();
        /// <summary>
        /// One entry per foreign currency code, built by CumulateFremdwaehrung from the
        /// Entstehungs- and Gegenbuchungen.
        /// </summary>
        private List<FremdwaehrungRecap> fwRecap = new List<FremdwaehrungRecap>();
        /// <summary>
        /// One entry per SteuersatzID found on the Gegenbuchungen. CumulateMWST builds it, and only
        /// for the Faktura journal.
        /// </summary>
        private List<MWSTRecap> MWSTRecap = new List<MWSTRecap>();

        /// <summary>
        /// Recap objects for the flat reports, all of them ExpandoObject instances. GetRecapList
        /// replaces the list on every call, and NextRecap and GetRecapElement walk it with
        /// RecapIdx. It stays null until GetRecapList has run.
        /// </summary>
        private List<object> FWRecaps;

        #region Enums

        /// <summary>
        /// Recapitulation enum
        /// </summary>
        public enum DictionaryKey
        {
            /// <summary>
            /// Erste Daten
            /// </summary>
            FirstData,
            /// <summary>
            /// EOF
            /// </summary>
            EOF,
            /// <summary>
            /// Recap
            /// </summary>
            Recap,
            /// <summary>
            /// Finished
            /// </summary>
            Finished
        }

        /// <summary>
        /// Data SPeicher Status Enum
        /// </summary>
        private enum ActualPrintState
        {
            /// <summary>
            /// The declared order is part of the logic. InterpretDataCode uses &lt;, &lt;= and
            /// &gt;= on these values, so the posting states up to Buchungstotal must stay before
            /// the recap states. NextData also steps through the recap states in this order, so
            /// inserting or reordering members changes which codes are true and which records are
            /// printed.
            /// </summary>
            Undefined,
            OPEntstehungsBuchung,
            OPGegenBuchung,
            /// <summary>
            /// Boundary between the posting phase and the recap phase. IsJournal is true up to and
            /// including this state, while IsNotLastJournalRecord and IsOPBuchung are evaluated
            /// only below it.
            /// </summary>
            Buchungstotal,
            /// <summary>
            /// First recap state; IsReCap holds from here to the last member.
            /// </summary>
            KontoRekapitulation,
            KontoTotal,
            Fremdwaehrungsrekapitulation,
            Fremdwaehrungstotal,
            MWSTrekapitulation
        }

        /// <summary>
        /// Enum Datum type
        /// </summary>
        private enum DatumTyp
        {
            /// <summary>
            /// Zeitraum casts the first parameter part to this type. A value of 0 selects
            /// ReportOptions.ZeitraumVon, 1 selects ZeitraumBis, and any other number sends
            /// nothing.
            /// </summary>
            Von,
            Bis
        }

        /// <summary>
        /// ProcessDataCode enum
        /// </summary>
        /// <remarks>Getrennt nach Tabellen</remarks>
        private enum ProcessDataCode
        {
            /// <summary>
            /// 0
            /// </summary>
            PseudoCode = 0,

            /// <summary>
            /// 2
            /// </summary>
            MandantName = 2,

            /// <summary>
            /// 13
            /// </summary>
            DiverseStammdaten = 13,

            /// <summary>
            /// 18
            /// </summary>
            Leitwaehrungskuerzel = 18,

            /// <summary>
            /// 20
            /// </summary>
            AuswertungsdatumUnterdruecken = 20,

            /// <summary>
            /// 50
            /// </summary>
            IsFirstBooking = 50,

            /// <summary>
            /// 51
            /// </summary>
            IsNotFirstBooking = 51,

            /// <summary>
            /// 52
            /// </summary>
            IsLastBooking = 52,

            /// <summary>
            /// 56
            /// </summary>
            IsLastJournalRecord = 56,

            /// <summary>
            /// 57
            /// </summary>
            IsNotLastJournalRecord = 57,

            /// <summary>
            /// 58
            /// </summary>
            IsDetail = 58,

            /// <summary>
            /// 59
            /// </summary>
            IsNoDetail = 59,

            /// <summary>
            /// 70
            /// </summary>
            IsJournal = 70,

            /// <summary>
            /// 71
            /// </summary>
            IsNotJournal = 71,

            /// <summary>
            /// 72
            /// </summary>
            IsReCap = 72,

            /// <summary>
            /// 73
            /// </summary>
            IsNotReCap = 73,

            /// <summary>
            /// 84
            /// </summary>
            IsRead = 84,

            /// <summary>
            /// 85
            /// </summary>
            IsNotRead = 85,

            /// <summary>
            /// 86
            /// </summary>
            IsTaxZeile = 86,

            /// <summary>
            /// 88
            /// </summary>
            IsFirstTaxZeile = 88,

            /// <summary>
            /// 90
            /// </summary>
            IsFirstKontoZeile = 90,

            /// <summary>
            /// 92
            /// </summary>
            IsLastKonto = 92,

            /// <summary>
            /// 94
            /// </summary>
            IsKonto = 94,

            /// <summary>
            /// 95
            /// </summary>
            IsNoMoreKonto = 95,




            /// <summary>
            /// 100
            /// </summary>
            SummeOP = 100,

            /// <summary>
            /// 101
            /// </summary>
            AnzahlOPTyp = 101,

            /// <summary>
            /// 110
            /// </summary>
            BetragFWRecap = 110,

            /// <summary>
            /// 111
            /// </summary>
            Code_111 = 111,

            /// <summary>
            /// 112
            /// </summary>
            Code_112 = 112,

            /// <summary>
            /// 113
            /// </summary>
            MWSTRecapValue = 113,

            /// <summary>
            /// 120
            /// </summary>
            AnzahlBuchungenProKontoRecap = 120,

            /// <summary>
            /// 123
            /// </summary>
            BetragBuchungenProKontoRecap = 123,

            /// <summary>
            /// 124
            /// </summary>
            AnzahlAlleKontoRecap = 124,

            /// <summary>
            /// 125
            /// </summary>
            AnzahlBuchungenAlleKontoRecap = 125,

            /// <summary>
            /// 126
            /// </summary>
            BetragBuchungenAlleKontoRecap = 126,



            /// <summary>
            /// 127 Zeitraum (Von | Bis)
            /// </summary>
            Zeitraum = 127,


            /// <summary>
            /// 128
            /// </summary>
            BetragFWRecap_128 = 128,

            /// <summary>
            /// 129
            /// </summary>
            Code_129 = 129,

            /// <summary>
            /// 250
            /// </summary>
            KontoNummer = 250,

            /// <summary>
            /// 251
            /// </summary>
            Buchungsdatum = 251,

            /// <summary>
            /// 252
            /// </summary>
            Belegnummer = 252,

            /// <summary>
            /// 259
            /// </summary>
            PrintFirstBookText = 259,

            /// <summary>
            /// 283
            /// </summary>
            Amount = 283,

            /// <summary>
            /// 284
            /// </summary>
            AmountTax = 284,

            /// <summary>
            /// 285
            /// </summary>
            KostenstelleNummer = 285,

            /// <summary>
            /// 286
            /// </summary>
            SteuersatzID = 286,

            /// <summary>
            /// 287
            /// </summary>
            Buchungsbetrag = 287,

            /// <summary>
            /// 288
            /// </summary>
            IsOPBuchung = 288,

            /// <summary>
            /// 407
            /// </summary>
            DiverseBetrag = 407,

            /// <summary>
            /// 408
            /// </summary>
            Rechnungsdatum = 408,

            /// <summary>
            /// 448
            /// </summary>
            IsFWOp = 448,

            /// <summary>
            /// 449
            /// </summary>
            IsNotFWOp = 449,
            /// <summary>
            /// 701
            /// </summary>
            KontoNummer_701 = 701,

            /// <summary>
            /// 702
            /// </summary>
            KontoBezeichnung = 702,

            /// <summary>
            /// 708
            /// </summary>
            Fremdwaehrungskuerzel = 708,

            /// <summary>
            /// 800
            /// </summary>
            Code_800 = 800,

            /// <summary>
            /// 801
            /// </summary>
            Code_801 = 801,

            /// <summary>
            /// 810
            /// </summary>
            IsFWRecap = 810,

            /// <summary>
            /// 811
            /// </summary>
            IsNoFWRecap = 811,

            /// <summary>
            /// 812
            /// </summary>
            IsFWZeile = 812,
            /// <summary>
            /// 814
            /// </summary>
            IsLastFWRecap = 814,
            /// <summary>
            /// 820
            /// </summary>
            Fremdwaehrungskuerzel_820 = 820,

            /// <summary>
            /// 822
            /// </summary>
            BetragFWRecapGesamt = 822,

            /// <summary>
            /// 823
            /// </summary>
            AnzahlFWRecap = 823
        };
        #endregion

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="dbReport"></param>
        public DataStore(DebiKrediReportBase dbReport)
        {
            // Only the report reference is taken here. Tables, options, settings and the callback
            // are assigned later through the indexer and the properties.
            this.dbReport = dbReport;
            // The flat-report FirstData methods overwrite this with -1, so that the first
            // NextRecap lands on index 0.
            this.RecapIdx = 0;
        }

        /// <summary>
        /// Erweiterung Nebenbuch-ER EinstellungsMaske
        /// </summary>
        /// <param name="reportOptions">Einstellungen</param>
        public ReportOptions ReportOptions
        {
            set
            {
                // Write-only: the options are read back only inside this class.
                this.reportOptions = value;
            }
        }

        /// <summary>
        /// Dictionary für die Kontext-Variablen
        /// </summary>
        public Dictionary<DictionaryKey, string> dictContext = new Dictionary<DictionaryKey, string>();

        /// <summary>
        /// Einstellungen des Mandanten
        /// </summary>
        public Belvara.Business.Domain.Einstellungen Einstellungen
        {
            get
            {
                return einstellungen;
            }

            // Must be assigned before journal cumulation or any Mandant code, because
            // einstellungen is dereferenced directly there.
            set
            {
                einstellungen = value;
            }
        }
        #region IDataStore Members

        /// <summary>
        /// ReportData
        /// </summary>
        /// <param name="processDataTable"></param>
        /// <returns></returns>
        public IReportData this[ProcessDataTable processDataTable]
        {
            get
            {
                // Plain dictionary lookup, so a table that was never assigned throws
                // KeyNotFoundException. The journal path reads several tables this way: the
                // posting tables, OffenerPosten, PersonenKonten, Adresse, Konto and
                // SteuerBuchungen.
                return this.reportData[processDataTable];
            }
            set
            {
                // Assigning replaces any earlier table for the key. The back-reference set next
                // lets the table reach this store.
                this.reportData[processDataTable] = value;
                this.reportData[processDataTable].DataStore = this;
            }
        }

        #endregion

        #region IDbReportDataStore Members


        /// <summary>
        /// Gibt die Form des abgelegten Datenspeichers an.
        /// </summary>
        public DbReportDataStoreType ReportDataStoreType
        {
            // Always the query variant, which is why ToQueryDataStore returns the store itself and
            // ToFileDataStore throws.
            get { return DbReportDataStoreType.QueryDataStore; }
        }

        /// <summary>
        /// Speichert eine Refernz auf den diesen Datenspeicher
        /// verwendenden Report ab.
        /// </summary>
        public IDbReport DbReport
        {
            get { return dbReport; }
        }

        /// <summary>
        /// Wandelt den DbReportDataStore in einen DbReportQueryDataStore,
        /// falls der Datenspeicher vom entsprechenden Typ ist.
        /// </summary>
        public IDbReportQueryDataStore ToQueryDataStore()
        {
            return this;
        }

        /// <summary>
        /// Wandelt den DbReportDataStore in einen DbReportFileDataStore,
        /// falls der Datenspeicher vom entsprechenden Typ ist.
        /// </summary>
        public IDbReportFileDataStore ToFileDataStore()
        {
            // There is no file form of this store, so this conversion is refused.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Zentrale Datenmodul Cb für den Report
        /// </summary>
        public IDbReportDataStoreCallback DbReportDataStoreCallback
        {
            get
            {
                return this.dbReportDataStoreCallback;
            }
            set
            {
                this.dbReportDataStoreCallback = value;
            }
        }

        /// <summary>
        /// Setzt den Datenspeicher auf den einleitenden
        /// Zustand vor der Ausgabe einer neuen Seite.
        /// </summary>
        public void StartPage()
        {
        }

        /// <summary>
        /// Beendet den aktuellen Zustand des Datenspeichers
        /// am Ende einer Seite und löst damit alle für dieses
        /// abschliessende Aktionen aus.
        /// </summary>
        public void EndPage()
        {
        }

        /// <summary>
        /// Ist true, wenn die ersten Daten verfuegbar sind.
        /// </summary>
        public bool FirstData()
        {
            // On the journal path this stays true unless the Entstehungsbuchungen table is empty
            // or SetRelationalData fails to position the related tables for the first record.
            bool result = true;
            // Flat Struktur >>>>

            // Auszug Offene Posten
            if (this.dbReport.ReportName == PKAuszugReport.reportName)
            {
                // Aggregation
                this.GetRecapList<PkAuszug>();

                // GetRecapList reads the whole flat table before FirstDataPKAuszug resets its
                // cursor. The recap objects are therefore ready when NextData reaches the end of
                // the records.
                return this.FirstDataPKAuszug();
            }

            // Salden Offene Posten
            if (this.dbReport.ReportName == PKSaldoReport.reportName)
            {
                // Aggregation
                this.GetRecapList<PkSaldo>();

                // Same order as above: the per-currency recaps of the PkSaldo records are built
                // first, then the cursor is reset.
                return this.FirstDataPKSaldo();
            }
            
            // Mahnung
            if (this.dbReport.ReportName == BetreibungReport.reportName)
            {
                // Aggregation
                this.GetRecapList<Betreibung>();

                // The Betreibung recap list holds a single entry with the summed OffenerBetrag.
                return FirstDataBetreibung();
            }

            // Stammliste
            if (this.dbReport.ReportName == PKStammReport.reportName)
            {
                // The list reports from here on build no recap list; their FirstData only resets
                // the table cursor and the FirstData flag.
                return FirstDataPKStammliste();
            }

            // Adressliste
            if (this.dbReport.ReportName == PKAdressReport.reportName)
            {
                return FirstDataPkAdressliste();
            }

            // Stammliste
            if (this.dbReport.ReportName == PKStammReport.reportName)
            {
                return FirstDataPKStammliste();
            }

            // Zahlungsverhalten
            if (this.dbReport.ReportName == ZahlungsverhaltenReport.reportName)
            {
                // Zahlungsverhalten and Avis use their own table keys instead of FlacheStruktur.
                return FirstDataZahlungsverhalten();
            }

            // Avisreport
            if (this.dbReport.ReportName == AvisReport.reportName)
            {
                return FirstDataAvis();
            }

            // Flat Struktur <<<<

            actualPrintState = ActualPrintState.OPEntstehungsBuchung;

            // The state was set to OPEntstehungsBuchung just before this, so SetRelationalData,
            // which the cumulation methods call, positions Konto from the Entstehungsbuchungen
            // table. These three accumulators are emptied so that a repeated FirstData starts its
            // totals from zero.
            this.buchungRecap.Clear();
            this.kontoRecap.Clear();
            this.fwRecap.Clear();

            // The Zahlungsjournal sums tax and Soll amounts of both posting tables. The Faktura
            // journal instead classifies the open item of each Entstehungsbuchung as Rechnung,
            // Gutschrift or Akonto.
            if (this.reportOptions.IstZahlungsjournal)
            {
                this.CumulateBuchungZahlung();
            }
            else
            {
                this.CumulateBuchungFaktura();
            }

            // Both methods re-sort OPEntstehungsBuchungen and OPGegenBuchungen into print order
            // and reset them. The Reset calls that follow therefore start the walk from the first
            // record in that order.
            this.CumulateKonto();
            this.CumulateFremdwaehrung();
            if (!this.reportOptions.IstZahlungsjournal)
            {
                // The VAT recap is built only for the Faktura journal. In the Zahlungsjournal,
                // NextData ends after the foreign-currency recap, so MWSTRecap is not shown there.
                this.CumulateMWST();
            }

            ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Reset();
            ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Reset();

            // An empty Entstehungsbuchungen table makes FirstData return false, so nothing is
            // printed, not even the totals or the recaps.
            if (this.reportData[ProcessDataTable.OPEntstehungsBuchungen].Count > 0)
            {
                // Aligns OffenerPosten, PersonenKonten, Adresse and Konto with the first
                // Entstehungsbuchung before the first record is printed.
                result = this.SetRelationalData(result);
                // The first Beleg becomes the group whose Gegenbuchungen NextData looks for next.
                this.actualBelegID = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BelegNummer;
                // The last BelegNummer of each table is captured once here and later compared by
                // IsLastBuchung.
                this.lastEntstehungsBuchunungBelegID = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records.LastOrDefault().BelegNummer;
                // Read only when Gegenbuchungen exist; otherwise lastGegenBuchungBelegID keeps its
                // previous value.
                if (((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Records.Count() > 0)
                {
                    this.lastGegenBuchungBelegID = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Records.LastOrDefault().BelegNummer;
                }

                isFirstBooking = false;
                isLastBooking = false;

                // Counts the first Beleg. NextDataZahlung counts each further Beleg when the
                // Entstehungsbuchungen cursor reaches a new BelegNummer, which gives the Beleg
                // count AnzahlOPTyp 0 reports in the Zahlungsjournal.
                buchungRecap.BelegCnt++;
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Ist true, wenn die nächsten Daten verfuegbar sind.
        /// </summary>
        public bool NextData()
        {
            bool result = true;
            // Cleared on every move, so IsFirstBooking holds only on a step that sets it again
            // explicitly.
            isFirstBooking = false;

            // Flat Struktur >>>>

            // Auszug Offene Posten
            if (this.dbReport.ReportName == PKAuszugReport.reportName)
            {
                // Flat reports return before the journal state machine below, so actualPrintState
                // is not touched for them.
                return this.NextDataPKAuszug();
            }

            // Salden Offene Posten
            if (this.dbReport.ReportName == PKSaldoReport.reportName)
            {
                return this.NextDataPKSaldo();
            }
            
            // Mahnung
            if (this.dbReport.ReportName == BetreibungReport.reportName)
            {
                return NextDataBetreibung();
            }

            // Adressliste
            if (this.dbReport.ReportName == PKAdressReport.reportName)
            {
                return NextDataPkAdressliste();
            }

            // Stammliste
            if (this.dbReport.ReportName == PKStammReport.reportName)
            {
                return NextDataPKStammliste();
            }

            // Zahlungsverhalten
            if (this.dbReport.ReportName == ZahlungsverhaltenReport.reportName)
            {
                return NextDataZahlungsverhalten();
            }

            // Avisreport
            if (this.dbReport.ReportName == AvisReport.reportName)
            {
                return NextDataAvis();
            }

            // Flat Struktur <<<<

            if (this.actualPrintState == ActualPrintState.Buchungstotal)
            {
                // Recap phase: each state below returns true, so one more record is printed in the
                // new state. Trace with three kontoRecap entries: Buchungstotal moves to
                // KontoRekapitulation at index 0, then to index 1 and index 2, then to KontoTotal,
                // then to Fremdwaehrungsrekapitulation at fwRecapIdx 0.
                this.actualPrintState = ActualPrintState.KontoRekapitulation;
                return true;
            }

            if (this.actualPrintState == ActualPrintState.KontoRekapitulation)
            {
                // When no further account exists, the state moves to KontoTotal but the method
                // still returns true, so the total record is printed once.
                if (!this.NextKontoRecap())
                {
                    this.actualPrintState = ActualPrintState.KontoTotal;
                }
                return true;
            }

            if (this.actualPrintState == ActualPrintState.KontoTotal)
            {
                this.actualPrintState = ActualPrintState.Fremdwaehrungsrekapitulation;
                return true;
            }

            if (this.actualPrintState == ActualPrintState.Fremdwaehrungsrekapitulation)
            {
                // Same pattern for currencies. The Zahlungsjournal stops here with false, while
                // the Faktura journal goes on to print Fremdwaehrungstotal and then the VAT recap.
                if (!this.NextFwRecap())
                {
                    if (this.reportOptions.IstZahlungsjournal)
                    {
                        return false;
                    }

                    this.actualPrintState = ActualPrintState.Fremdwaehrungstotal;
                }
                return true;
            }

            if (this.actualPrintState == ActualPrintState.Fremdwaehrungstotal)
            {
                this.actualPrintState = ActualPrintState.MWSTrekapitulation;
                return true;
            }

            if (this.actualPrintState == ActualPrintState.MWSTrekapitulation)
            {
                // End of the whole journal: after the last VAT entry has been printed, NextData
                // returns false.
                if (!this.NextMWSTRecap())
                {
                    return false;
                }
                return true;
            }

            // Still in the posting phase, so the walk over Entstehungs- and Gegenbuchungen
            // continues in the form matching the journal type.
            if (this.reportOptions.IstZahlungsjournal)
            {
                result = this.NextDataZahlung(result);
            }
            else
            {
                result = this.NextDataFaktura(result);
            }

            return result;
        }

        /// <summary>
        /// Ruft die mit diesem Datenspeicher verknuepfte Query ab.
        /// </summary>
        public string ReportName { get; set; }

        #endregion

        /// <summary>
        /// Ist true, wenn die nächsten Daten OPEntstehungsBuchungen und dahinter OPGegenBuchungen verfuegbar sind.
        /// </summary>
        private bool NextDataFaktura(bool result)
        {
            // Faktura order: each Entstehungsbuchung is followed by all Gegenbuchungen carrying
            // its BelegNummer, then comes the next Entstehungsbuchung. Trace for Beleg 7 with two
            // Gegenbuchungen: E7, then G7 flagged as first, then G7 again, then the next
            // Entstehungsbuchung, or Buchungstotal after the last one.
            isFirstBooking = false;

            switch (this.actualPrintState)
            {
                case ActualPrintState.OPEntstehungsBuchung:
                    {
                        // Checked before the Entstehungsbuchungen advance, so the Gegenbuchungen
                        // of the current Beleg are printed before the next Beleg starts. The state
                        // is set before SetRelationalData, so Konto is positioned from the
                        // Gegenbuchung.
                        if (((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).FirstBelegBuchung(this.actualBelegID))
                        {
                            this.actualPrintState = ActualPrintState.OPGegenBuchung;
                            isFirstBooking = true;
                            isLastBooking = false;
                            result = this.SetRelationalData(result);
                        }
                        else if (this.reportData[ProcessDataTable.OPEntstehungsBuchungen].Next())
                        {
                            // No Gegenbuchung for this Beleg: the walk moves straight to the next
                            // Entstehungsbuchung, and its BelegNummer becomes the current group.
                            this.actualPrintState = ActualPrintState.OPEntstehungsBuchung;
                            this.actualBelegID = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BelegNummer;
                            result = this.SetRelationalData(result);
                        }
                        else
                        {
                            // No more Entstehungsbuchungen: the Buchungstotal record is printed
                            // next. On the following call, the Buchungstotal branch in NextData
                            // moves into the recaps before this method is reached again.
                            this.actualPrintState = ActualPrintState.Buchungstotal;
                            result = true;
                        }
                    }
                    break;

                case ActualPrintState.OPGegenBuchung:
                    {
                        // A further Gegenbuchung of the same Beleg; the related tables are not
                        // re-positioned on this step.
                        if (((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).NextBelegBuchung(this.actualBelegID))
                        {
                            isFirstBooking = false;
                            isLastBooking = false;
                        }
                        else
                        {
                            // The group is exhausted. isLastBooking is set on the same step that
                            // advances to the next Entstehungsbuchung or to Buchungstotal, so it
                            // is true while that next record is printed. It stays true until a
                            // step that enters a Gegenbuchung group clears it.
                            isFirstBooking = false;
                            isLastBooking = true;

                            if (this.reportData[ProcessDataTable.OPEntstehungsBuchungen].Next())
                            {
                                this.actualPrintState = ActualPrintState.OPEntstehungsBuchung;
                                this.actualBelegID = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BelegNummer;
                                result = this.SetRelationalData(result);
                            }
                            else
                            {
                                this.actualPrintState = ActualPrintState.Buchungstotal;
                                result = true;
                            }
                        }
                    }
                    break;

                case ActualPrintState.Buchungstotal:
                    result = false;
                    break;

            }

            return result;
        }


        /// <summary>
        /// Ist true, wenn die nächsten Daten OPEntstehungsBuchungen und dahinter OPGegenBuchungen verfuegbar sind. (Zahlungsjournal)
        /// </summary>
        private bool NextDataZahlung(bool result)
        {
            // Zahlungsjournal order: all Entstehungsbuchungen of a Beleg, then its Gegenbuchungen,
            // then the next Beleg. isLastBooking starts false on every step and is recomputed
            // where needed.
            isLastBooking = false;
            switch (this.actualPrintState)
            {
                case ActualPrintState.OPEntstehungsBuchung:
                    {
                        // Another Entstehungsbuchung in the same Beleg. It closes the group when
                        // the Beleg has no Gegenbuchung and the next Position holds no
                        // Entstehungsbuchung with an OpID. The flag is still withheld when
                        // IsLastBuchung marks this Beleg as the final one.
                        if (((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).NextBelegBuchung(this.actualBelegID))
                        {
                            isFirstBooking = false;
                            isLastBooking = !this.hatGegenbuchung() && this.isLastEntstehungsBuchung() && !this.IsLastBuchung(this.actualBelegID);
                            result = this.SetRelationalData(result);
                        }
                        else
                        {
                            // The Entstehungsbuchungen cursor now stands on another BelegNummer,
                            // so that new Beleg is counted once here. The Gegenbuchungen of the
                            // old Beleg, still held in actualBelegID, are handled below before the
                            // switch.
                            if (((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BelegNummer != this.actualBelegID)
                            {
                                buchungRecap.BelegCnt++;
                            }
                            else if (!hatGegenbuchung())
                            {
                                // The cursor did not move and the Beleg has no Gegenbuchung: the
                                // journal ends with the Buchungstotal record, flagged as last
                                // booking.
                                isFirstBooking = false;
                                isLastBooking = true;
                                this.actualPrintState = ActualPrintState.Buchungstotal;

                                return true;
                            }

                            // Gegenbuchungen are looked up for the Beleg still held in
                            // actualBelegID. If none match, or the table is empty, the walk
                            // switches to the Beleg under the Entstehungsbuchungen cursor.
                            if (this.reportData[ProcessDataTable.OPGegenBuchungen].Count > 0)
                            {
                                if (((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).FirstBelegBuchung(this.actualBelegID))
                                {
                                    // Entering the Gegenbuchungen of the Beleg sets first-booking.
                                    // Last-booking is set already when this first one is also the
                                    // highest Position of the Beleg, except for the final Beleg.
                                    // SetRelationalData is not called on this step.
                                    this.actualPrintState = ActualPrintState.OPGegenBuchung;
                                    isFirstBooking = true;
                                    isLastBooking = this.isLastGegenbuchungZahlung(this.actualBelegID) && !this.IsLastBuchung(this.actualBelegID);
                                    result = true;
                                }
                                else
                                {
                                    // No Gegenbuchung for the old Beleg: the new Beleg under the
                                    // cursor becomes current, and the related tables follow it.
                                    this.actualPrintState = ActualPrintState.OPEntstehungsBuchung;
                                    this.actualBelegID = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BelegNummer;
                                    isLastBooking = false;
                                    result = this.SetRelationalData(result);
                                }
                            }
                            else
                            {
                                this.actualPrintState = ActualPrintState.OPEntstehungsBuchung;
                                this.actualBelegID = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BelegNummer;
                                isLastBooking = false;
                                result = this.SetRelationalData(result);
                            }
                        }
                    }
                    break;

                case ActualPrintState.OPGegenBuchung:
                    {
                        // Next Gegenbuchung of the same Beleg, with the same last-booking test as
                        // on entry.
                        if (((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).NextBelegBuchung(this.actualBelegID))
                        {
                            this.isLastBooking = this.isLastGegenbuchungZahlung(this.actualBelegID) && !this.IsLastBuchung(this.actualBelegID);
                            this.actualPrintState = ActualPrintState.OPGegenBuchung;
                            result = true;
                        }
                        else if (((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BelegNummer != this.actualBelegID)
                        {
                            isFirstBooking = true;
                            this.actualPrintState = ActualPrintState.OPEntstehungsBuchung;
                            this.actualBelegID = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BelegNummer;
                            result = this.SetRelationalData(result);
                        }
                        else if (((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current.BelegNummer == this.actualBelegID)
                        {
                            // Both cursors still on the current Beleg means neither table has
                            // further records for it. The Buchungstotal record follows, flagged as
                            // last booking.
                            isFirstBooking = false;
                            isLastBooking = true;
                            this.actualPrintState = ActualPrintState.Buchungstotal;

                            result = true;
                        }
                        else
                        {
                            // Any other combination also ends the posting phase, without the
                            // last-booking flag.
                            this.actualPrintState = ActualPrintState.Buchungstotal;
                            result = true;
                        }
                    }
                    break;

                case ActualPrintState.Buchungstotal:                    
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Ist true, wenn die nächsten KontoRecaps verfuegbar sind.
        /// </summary>
        public bool NextKontoRecap()
        {
            // The cursor moves only while another entry exists. With three entries: 0 to 1 returns
            // true, 1 to 2 returns true, and at 2 it returns false. An empty list gives Count - 1
            // = -1, so the first call returns false and the index stays 0.
            if (this.kontoRecapIdx >= this.kontoRecap.Count - 1)
            {
                return false;
            }

            this.kontoRecapIdx++;
            return true;
        }

        /// <summary>
        /// Ist true, wenn die nächsten FremdWaehrungsRecaps verfuegbar sind.
        /// </summary>
        public bool NextFwRecap()
        {
            // Same rule as NextKontoRecap: the index stops at the last currency, and the call that
            // would pass it returns false.
            if (this.fwRecapIdx >= this.fwRecap.Count - 1)
            {
                return false;
            }

            this.fwRecapIdx++;
            return true;
        }

        /// <summary>
        /// Ist true, wenn die nächsten MWSTRecaps verfuegbar sind.
        /// </summary>
        public bool NextMWSTRecap()
        {
            // Same rule for the VAT entries. False here ends the journal in NextData.
            if (this.MWSTRecapIdx >= this.MWSTRecap.Count - 1)
            {
                return false;
            }

            this.MWSTRecapIdx++;

            return true;
        }

        /// <summary>
        /// Liefert alle ReportData als Liste
        /// </summary>
        public List<IReportData> ReportData
        {
            get
            {
                // Builds a new list from the current values on every access, so a copy taken
                // earlier does not contain tables assigned later.
                return this.reportData.Values.ToList();
            }
        }

        /// <summary>
        /// Liefert den Index des gerade verfügbaren Recaps
        /// </summary>
        public int RecapIdx { get; set; }

        #region IDbReportQueryDataStore Members

        /// <summary>
        /// Liefert das zu dieser Abfrage gehörige Datenbankobjekt.
        /// </summary>
        /// <param name="code">the process data code</param>
        /// <param name="parameter">the parameter</param>
        /// <returns></returns>
        public ProcessDataResult ProcessData(int code, string parameter)
        {
            ProcessDataResult result = ProcessDataResult.UnknownProcessDataCode;

            // Für relationale List Reports keinen ProcessDataCode interpretieren
            if (this.reportData.ContainsKey(ProcessDataTable.FlacheStruktur))
            {
                if (result == ProcessDataResult.UnknownProcessDataCode)
                {
                    // List reports with a FlacheStruktur table hand every code to the shared
                    // ProcessDataCodeInterpreter and never reach the journal codes below.
                    result = ProcessDataCodeInterpreter.Do(code, parameter, this);
                }
                return result;
            }

            // Zahlungsverhalten
            if (this.reportData.ContainsKey(ProcessDataTable.Zahlungsverhalten))
            {
                // Zahlungsverhalten reports also use only the shared interpreter.
                return ProcessDataCodeInterpreter.Do(code, parameter, this);
            }

            // Avis
            if (this.reportData.ContainsKey(ProcessDataTable.Avis))
            {
                // Avis reports likewise use only the shared interpreter.
                return ProcessDataCodeInterpreter.Do(code, parameter, this);
            }

            // Testen, ob der Datacode hier interpriteirt werden soll
            if (Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                // Codes declared in the private ProcessDataCode enum are answered by the journal
                // logic, and that answer is returned as is, even when it is unknown, as for
                // PseudoCode 0. Only undeclared codes fall through to the shared interpreter.
                result = this.InterpretProcessDataCode(code, parameter);
                return result;
            }

            result = ProcessDataCodeInterpreter.Do(code, parameter, this);
            return result;
        }

        /// <summary>
        /// Interpretiert den Datacode von Debi Kredi
        /// </summary>
        /// <param name="code">the process data code</param>
        /// <param name="parameter">the parameter</param>
        /// <returns></returns>
        public ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            ProcessDataResult result = ProcessDataResult.UnknownProcessDataCode;

            if (Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                // Public entry that skips the table-based routing of ProcessData. The enum check
                // keeps undeclared numbers out of the cast in InterpretDataCode.
                result = this.InterpretDataCode(code, parameter);
            }
            return result;
        }
        #endregion

        #region Utilities

        /// <summary>
        /// Prüft ob es zur EntstehungsBuchung eine GegenBuchung gibt
        /// </summary>
        private bool hatGegenbuchung()
        {
            // Looks up the BelegNummer under the Entstehungsbuchungen cursor, not actualBelegID.
            // The two differ right after that cursor has moved to a new Beleg.
            int Belegnummer = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BelegNummer;

            // Full scan of the Gegenbuchungen on every call; true when at least one shares the
            // BelegNummer.
            return ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Records.Where(buchung => buchung.BelegNummer == Belegnummer).Count() > 0;
        }

        /// <summary>
        /// Prüft ob es die letzte Entstehungsbuchung des Beleges ist
        /// </summary>
        private bool isLastEntstehungsBuchung()
        {
            int Belegnummer = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BelegNummer;
            int NextPosition = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.Position + 1;
            // True when the Entstehungsbuchungen hold no record of the same Beleg at the next
            // Position with a non-empty OpID. Example: current Beleg 7, Position 2. A Beleg 7
            // record at Position 3 with an OpID makes the result false; one at Position 4 is not
            // looked at.
            return ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records.Where(buchung => buchung.BelegNummer == Belegnummer && buchung.Position == NextPosition && buchung.OpID != string.Empty).Count() <= 0;
        }

        /// <summary>
        /// Prüft ob es die letzte Gegenbuchung des Beleges ist
        /// </summary>
        private bool isLastGegenbuchung(int BelegNummer)
        {
            int NextPosition = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.Position + 1;
            return ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records.Where(buchung => buchung.BelegNummer == BelegNummer && buchung.Position == NextPosition && buchung.OpID == string.Empty).Count() <= 0;
        }

        /// <summary>
        /// Prüft ob es die letzte Gegenbuchung des Beleges bei der Zahlungen ist
        /// </summary>
        private bool isLastGegenbuchungZahlung(int Belegnummer)
        {
            int NextPosition = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current.Position + 1;
            // Compares against the highest Position among the Gegenbuchungen of the Beleg. With
            // Positions 1, 2 and 4, the record at 2 gives next Position 3 against last 4, so
            // false; the record at 4 gives 5, so true. Last() throws if the Beleg has no
            // Gegenbuchung, so callers invoke this only after FirstBelegBuchung or
            // NextBelegBuchung succeeded.
            return ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Records.Where(buchung => buchung.BelegNummer == Belegnummer).Last().Position < NextPosition;
        }

        /// <summary>
        /// Prüft ob die nächste Bucdhung eine Gegenbuchung ist
        /// </summary>
        private bool NextBuchungIsGegenbuchung(int Belegnummer)
        {
            int NextPosition = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.Position + 1;
            return ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Records.Where(buchung => buchung.BelegNummer == Belegnummer && buchung.Position == NextPosition && buchung.OpID == string.Empty).Count() > 0;
        }

        /// <summary>
        /// Prüft ob die nächste Bucdhung eine Gegenbuchung ist 
        /// die zu einer Entstehungsbuchung gehört!
        /// </summary>
        private bool NextBuchungIsEntstehungsBuchung(int Belegnummer)
        {
            int NextPosition = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current.Position + 1;
            int LastPosition = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Records.Where(buchung => buchung.BelegNummer == Belegnummer).Last().Position;
            while (NextPosition <= LastPosition)
            {
                if (((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records.Where(buchung => buchung.BelegNummer == Belegnummer && buchung.Position == NextPosition && buchung.OpID != string.Empty).Count() > 0)
                {
                    return true;
                }
                NextPosition++;
            }

            return false;
        }

        /// <summary>
        /// Pruft ob es die letzte Buchung ist
        /// </summary>
        private bool IsLastBuchung(int actualBelegID)
        {
            bool result = false;

            // True for a Beleg that is the last one in one table and not exceeded by the last
            // Beleg of the other table. Example: with the last Gegenbuchung in Beleg 12 and the
            // last Entstehungsbuchung in Beleg 10, Beleg 12 gives true and Beleg 10 gives false,
            // because 12 > 10.
            if ((actualBelegID == this.lastGegenBuchungBelegID && this.lastEntstehungsBuchunungBelegID <= actualBelegID)
                ||
                (actualBelegID == this.lastEntstehungsBuchunungBelegID && this.lastGegenBuchungBelegID <= actualBelegID))
            {
                result = true;
            }

            return result;
        }
        #endregion

        #region Configuration


        /// <summary>
        /// Ensure all incomming Backdata/BackObjects are at the same position than this.
        /// </summary>
        private bool SetRelationalData(bool result)
        {
            // Positions the related tables in a fixed chain, each from the one before:
            // OffenerPosten from the current Entstehungsbuchung, PersonenKonten from the
            // OffenerPosten, Adresse from the PersonenKonten. The incoming argument is overwritten
            // by this first call, and the chain stops at the first step that fails.
            result = this.reportData[ProcessDataTable.OffenerPosten].SetPositionByChild(this.reportData[ProcessDataTable.OPEntstehungsBuchungen]);

            if (result)
            {
                result = this.reportData[ProcessDataTable.PersonenKonten].SetPositionByChild(this.reportData[ProcessDataTable.OffenerPosten]);
            }

            if (result)
            {
                result = this.reportData[ProcessDataTable.Adresse].SetPositionByChild(this.reportData[ProcessDataTable.PersonenKonten]);
                // A missing address does not stop the chain; the remaining tables are still
                // positioned.
                if (!result)
                {
                    result = true;
                }
            }
            if (result)
            {
                // Konto follows whichever posting table matches actualPrintState, so callers set
                // the state before calling this.
                if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
                {
                    result = this.reportData[ProcessDataTable.Konto].SetPositionByChild(this.reportData[ProcessDataTable.OPEntstehungsBuchungen]);
                }
                else
                {
                    result = this.reportData[ProcessDataTable.Konto].SetPositionByChild(this.reportData[ProcessDataTable.OPGegenBuchungen]);
                }
            }
            if (result)
            {
                // Kostenstelle and Steuer records follow the current Gegenbuchung only when it
                // flags them. When both apply, the Steuer result replaces the Kostenstelle result
                // as the return value.
                if (((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current != null && ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current.HatKostenstellenBuchung)
                {
                    result = this.reportData[ProcessDataTable.KostenstelleBuchungen].SetPositionByChild(this.reportData[ProcessDataTable.OPGegenBuchungen]);
                }

                if (((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current != null && ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current.HatSteuerBuchung)
                {
                    result = this.reportData[ProcessDataTable.SteuerBuchungen].SetPositionByChild(this.reportData[ProcessDataTable.OPGegenBuchungen]);
                }
            }

            return result;
        }


        /// <summary>
        /// Vorinterpretierung des Datacodes
        /// </summary>
        /// <param name="code">the process data code</param>
        /// <param name="parameter">the parameter</param>
        private ProcessDataResult InterpretDataCode(int code, string parameter)
        {
            // Value codes leave this Successful, even when their state test fails and nothing is
            // sent. Conditional codes replace it with Successful or FalseConditionalBlock.
            ProcessDataResult result = ProcessDataResult.Successful;
            CallbackValue callbackValue = new CallbackValue();

            // Für relationale ListReports keinen ProcessDataCode interpretieren
            if (this.reportData.ContainsKey(ProcessDataTable.FlacheStruktur))
            {
                // InterpretProcessDataCode is public, so a FlacheStruktur store can get here
                // without going through ProcessData; such stores get no journal answers.
                return ProcessDataResult.UnknownProcessDataCode;
            }
            
            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.PseudoCode:
                    {
                        // Code 0 is declared but answered as unknown.
                        result = ProcessDataResult.UnknownProcessDataCode;
                    }
                    break;

                // Ist Journal
                case ProcessDataCode.IsJournal:
                    // True throughout the posting phase, including the Buchungstotal record, and
                    // false in every recap state.
                    if (this.actualPrintState <= ActualPrintState.Buchungstotal)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                // Ist Detail
                case ProcessDataCode.IsDetail:
                    // Follows ReportOptions.NoDetails directly; IsNoDetail below is its exact
                    // inverse.
                    if (this.reportOptions.NoDetails == false)
                    {
                        return ProcessDataResult.Successful;
                    }
                    else
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }

                // Ist nicht Detail
                case ProcessDataCode.IsNoDetail:
                    if (this.reportOptions.NoDetails == false)
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    else
                    {
                        return ProcessDataResult.Successful;
                    }

                // Ist der letzte Journaldatensatz
                case ProcessDataCode.IsLastJournalRecord:
                    // Only the Buchungstotal record counts as the last journal record.
                    if (this.actualPrintState == ActualPrintState.Buchungstotal)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                // Ist nicht der letzte Journaldatensatz
                case ProcessDataCode.IsNotLastJournalRecord:
                    // True for posting records only, excluding Buchungstotal; the Undefined state
                    // also counts.
                    if (this.actualPrintState < ActualPrintState.Buchungstotal)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsReCap:
                    // True in every state from KontoRekapitulation to the end of the recaps.
                    if (this.actualPrintState >= ActualPrintState.KontoRekapitulation)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsFirstBooking:
                    // Mirrors the flag the journal walk sets when it enters a Gegenbuchung group.
                    if (this.isFirstBooking)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsNotFirstBooking:
                    // Matches only Gegenbuchung rows after the first one; Entstehungsbuchung rows
                    // never match.
                    if (this.actualPrintState == ActualPrintState.OPGegenBuchung && this.isFirstBooking != true)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsLastBooking:
                    // Answers with the flag left by the last journal step, which can be set on the
                    // record that follows the end of a group.
                    if (isLastBooking)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }

                    break;

                case ProcessDataCode.IsRead:
                    // Constant answers, independent of the state.
                    return ProcessDataResult.Successful;

                case ProcessDataCode.IsNotRead:
                    return ProcessDataResult.FalseConditionalBlock;

                case ProcessDataCode.IsTaxZeile:
                    // True on every VAT recap row.
                    if (this.actualPrintState == ActualPrintState.MWSTrekapitulation)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsFirstTaxZeile:
                    // True only on the VAT row at index 0.
                    if (this.actualPrintState == ActualPrintState.MWSTrekapitulation
                        && this.MWSTRecapIdx == 0)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsFirstKontoZeile:
                    // True only on the account row at index 0.
                    if (this.actualPrintState == ActualPrintState.KontoRekapitulation
                        && this.kontoRecapIdx == 0)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsKonto:
                    // Covers the account rows and the KontoTotal record that follows them.
                    if (this.actualPrintState >= ActualPrintState.KontoRekapitulation
                        && this.actualPrintState <= ActualPrintState.KontoTotal)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsLastKonto:
                    // True from the KontoTotal record to the end of the recaps.
                    if (this.actualPrintState >= ActualPrintState.KontoTotal)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsNoMoreKonto:
                    // True from the foreign-currency recap on.
                    if (this.actualPrintState >= ActualPrintState.Fremdwaehrungsrekapitulation)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsFWRecap:
                    // Tested on the KontoTotal record, one step before the foreign-currency
                    // section, and true only when any foreign-currency recap exists.
                    if (this.actualPrintState == ActualPrintState.KontoTotal && this.fwRecap.Count > 0)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsNoFWRecap:
                    // True only on the first foreign-currency row, index 0, when recaps exist.
                    if (this.actualPrintState == ActualPrintState.Fremdwaehrungsrekapitulation && this.fwRecap.Count > 0 && this.fwRecapIdx == 0)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsFWZeile:
                    // True on every foreign-currency row.
                    if (this.actualPrintState == ActualPrintState.Fremdwaehrungsrekapitulation && this.fwRecap.Count > 0)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsLastFWRecap:
                    // True only on the row at the last index; with three currencies that is
                    // fwRecapIdx 2.
                    if (this.actualPrintState == ActualPrintState.Fremdwaehrungsrekapitulation && this.fwRecap.Count > 0 && this.fwRecapIdx == this.fwRecap.Count - 1)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;




                case ProcessDataCode.Zeitraum:
                    // DatumVonBisValue sends the date itself, so its return value is not used
                    // here.
                    this.DatumVonBisValue((DatumTyp)ProcessDataHelper.GetParamPart(0, parameter));
                    break;

                case ProcessDataCode.MandantName:
                    // Sends the Mandant name from Einstellungen.
                    callbackValue.ValueString = this.einstellungen.MandantName;
                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                    break;

                case ProcessDataCode.DiverseStammdaten:

                    // Parameter "1" sends the street and "2" sends PLZ/Ort; any other text, null
                    // included, sends the Mandant name.
                    switch (parameter)
                    {
                        case "1": callbackValue.ValueString = this.einstellungen.MandantStrasse; break;
                        case "2": callbackValue.ValueString = this.einstellungen.MandantPLZOrt; break;
                        default:
                            callbackValue.ValueString = this.einstellungen.MandantName; break;
                    }

                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);

                    break;

                case ProcessDataCode.Leitwaehrungskuerzel:
                    callbackValue.ValueString = this.einstellungen.LeitwaehrungKuerzel;
                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                    break;

                case ProcessDataCode.AuswertungsdatumUnterdruecken:

                    // When suppression is off, sends the current date and time in the current
                    // culture's short patterns, joined by " / ". When it is on, an empty
                    // CallbackValue is still sent.
                    if (!this.einstellungen.AuswertungsdatumUnterdruecken)
                    {
                        string dateFormatText = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                        DateTime dt = DateTime.Now;
                        // DateTime.Now already has Kind Local, so ToLocalTime leaves it unchanged.
                        dt = dt.ToLocalTime();
                        string s = dt.ToString(dateFormatText) + " / ";

                        dateFormatText = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                        dt = DateTime.Now;
                        dt = dt.ToLocalTime();

                        s = s + dt.ToString(dateFormatText);

                        callbackValue.ValueString = s;
                    }

                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);

                    break;



                case ProcessDataCode.KontoNummer:
                    // The Entstehungsbuchung state reads that table; every other state, the recaps
                    // included, reads the current Gegenbuchung.
                    if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
                    {
                        callbackValue.ValueString = ((Buchungen)(this.reportData[ProcessDataTable.OPEntstehungsBuchungen])).Current.KontoID;
                    }
                    else
                    {
                        callbackValue.ValueString = ((Buchungen)(this.reportData[ProcessDataTable.OPGegenBuchungen])).Current.KontoID;
                    }
                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                    break;

                case ProcessDataCode.Buchungsdatum:
                    {
                        string dateFormatText = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                        // Outside both posting states, the date comes from the payment date of the
                        // current OffenerPosten instead of a posting.
                        if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
                        {
                            DateTime dt = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BuchungsDatum;
                            // ToLocalTime converts from UTC unless the value is already marked
                            // Local.
                            dt = dt.ToLocalTime();
                            callbackValue.ValueString = dt.ToString(dateFormatText);
                        }
                        else if (this.actualPrintState == ActualPrintState.OPGegenBuchung)
                        {
                            DateTime dt = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current.BuchungsDatum;
                            dt = dt.ToLocalTime();
                            callbackValue.ValueString = dt.ToString(dateFormatText);
                        }
                        else
                        {
                            DateTime dt = ((Belvara.Addin.Reporting.ReportData.OffenerPosten)this.reportData[ProcessDataTable.OffenerPosten]).Current.ZahlungsDatum;
                            dt = dt.ToLocalTime();
                            callbackValue.ValueString = dt.ToString(dateFormatText);
                        }

                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);

                        break;
                    }

                case ProcessDataCode.Belegnummer:
                    // Same table choice as KontoNummer: the Entstehungsbuchung in its own state,
                    // the Gegenbuchung otherwise.
                    if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
                    {
                        callbackValue.ValueString = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BelegNummer.ToString();
                    }
                    else
                    {
                        callbackValue.ValueString = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current.BelegNummer.ToString();
                    }
                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                    break;

                case ProcessDataCode.PrintFirstBookText:
                    // Booking text, with the same table choice as above.
                    if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
                    {
                        callbackValue.ValueString = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.BuchungsText;
                    }
                    else
                    {
                        callbackValue.ValueString = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current.BuchungsText;
                    }

                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                    break;


                case ProcessDataCode.Amount:
                    // The parameter selects the amount variant; see AmountValue.
                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.AmountValue(parameter));
                    break;


                case ProcessDataCode.AmountTax:
                    // Tax amount, sign-corrected only for parameters above 10; see AmountTaxValue.
                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.AmountTaxValue(parameter));
                    break;

                case ProcessDataCode.KostenstelleNummer:
                    // Kostenstelle numbers are read only for Gegenbuchungen. In other states
                    // nothing is sent, and the code still reports Successful.
                    if (this.actualPrintState == ActualPrintState.OPGegenBuchung)
                    {
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.KostenstelleNummerValue());
                    }
                    break;


                case ProcessDataCode.SteuersatzID:
                    // Steuersatz ID of the current posting, with the same table choice as
                    // KontoNummer.
                    if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
                    {
                        callbackValue.ValueString = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current.SteuersatzID;
                    }
                    else
                    {
                        callbackValue.ValueString = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current.SteuersatzID;
                    }
                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                    break;


                case ProcessDataCode.Buchungsbetrag:
                    // Parameters 10 to 12 also produce a text with a Soll/Haben marker; see
                    // BuchungsbetragValue.
                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.BuchungsbetragValue(parameter));
                    break;


                case ProcessDataCode.DiverseBetrag:
                    // Amounts of the current OffenerPosten rather than of a posting; see
                    // DiverseBetragValue.
                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.DiverseBetragValue(parameter));
                    break;


                case ProcessDataCode.IsOPBuchung:
                    // Only posting states are evaluated; the Buchungstotal record and the recap
                    // records count as no OP-Buchung.
                    if (this.actualPrintState < ActualPrintState.Buchungstotal)
                    {
                        result = this.IsOPBuchungValue(parameter);
                        break;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                case ProcessDataCode.IsFWOp:
                    // The OffenerPosten tested is the one positioned by SetRelationalData. The
                    // Faktura journal answers on Gegenbuchung rows and the Zahlungsjournal on
                    // Entstehungsbuchung rows; in every other state the result stays Successful.
                    if (this.reportOptions.IstZahlungsjournal == false)
                    {
                        if (this.actualPrintState == ActualPrintState.OPGegenBuchung)
                        {
                            if (((Belvara.Addin.Reporting.ReportData.OffenerPosten)this.reportData[ProcessDataTable.OffenerPosten]).Current.IstFremdwaehrungsOP)
                            {
                                result = ProcessDataResult.Successful;
                            }
                            else
                            {
                                result = ProcessDataResult.FalseConditionalBlock;
                            }
                            break;
                        }
                    }
                    else
                    {
                        if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
                        {
                            if (((Belvara.Addin.Reporting.ReportData.OffenerPosten)this.reportData[ProcessDataTable.OffenerPosten]).Current.IstFremdwaehrungsOP)
                            {
                                result = ProcessDataResult.Successful;
                            }
                            else
                            {
                                result = ProcessDataResult.FalseConditionalBlock;
                            }
                            break;
                        }
                    }

                    break;

                case ProcessDataCode.IsNotFWOp:
                    // Inverse of IsFWOp for the same states; outside them the result likewise
                    // stays Successful.
                    if (this.reportOptions.IstZahlungsjournal == false)
                    {
                        if (this.actualPrintState == ActualPrintState.OPGegenBuchung)
                        {
                            if (((Belvara.Addin.Reporting.ReportData.OffenerPosten)this.reportData[ProcessDataTable.OffenerPosten]).Current.IstFremdwaehrungsOP)
                            {
                                result = ProcessDataResult.FalseConditionalBlock;
                            }
                            else
                            {
                                result = ProcessDataResult.Successful;
                            }
                            break;
                        }
                    }
                    else
                    {
                        if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
                        {
                            if (((Belvara.Addin.Reporting.ReportData.OffenerPosten)this.reportData[ProcessDataTable.OffenerPosten]).Current.IstFremdwaehrungsOP)
                            {
                                result = ProcessDataResult.FalseConditionalBlock;
                            }
                            else
                            {
                                result = ProcessDataResult.Successful;
                            }
                            break;
                        }
                    }

                    break;



                case ProcessDataCode.Rechnungsdatum:
                    // Sent only in the Undefined, Entstehungsbuchung and Gegenbuchung states.
                    if (this.actualPrintState <= ActualPrintState.OPGegenBuchung)
                    {
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.RechnungsdatumValue(parameter));
                    }
                    break;



                case ProcessDataCode.KontoNummer_701:
                    // Reads the account at kontoRecapIdx while the account recap is shown.
                    if (this.actualPrintState == ActualPrintState.KontoRekapitulation)
                    {
                        callbackValue.ValueString = this.kontoRecap[this.kontoRecapIdx].KontoId;
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                    }
                    break;


                case ProcessDataCode.KontoBezeichnung:
                    // Account name without line breaks, as stored in the recap by CumulateKonto.
                    if (this.actualPrintState == ActualPrintState.KontoRekapitulation)
                    {
                        callbackValue.ValueString = this.kontoRecap[this.kontoRecapIdx].KontoBezeichung;
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                    }
                    break;



                case ProcessDataCode.Fremdwaehrungskuerzel:
                    // In the account recap this is the recap's currency code. For a Gegenbuchung
                    // it is the currency of the Konto record matching its GegenKontoID, or an
                    // empty string if none matches. For an Entstehungsbuchung it is the positioned
                    // Konto's code. Other states send an empty CallbackValue.
                    if (this.actualPrintState == ActualPrintState.KontoRekapitulation)
                    {
                        callbackValue.ValueString = this.kontoRecap[this.kontoRecapIdx].Fremdwaehrungskuerzel;
                    }
                    else if (this.actualPrintState == ActualPrintState.OPGegenBuchung)
                    {
                        var GegenKonto = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current.GegenKontoID;
                        callbackValue.ValueString = ((Belvara.Addin.Reporting.ReportData.Konto)this.reportData[ProcessDataTable.Konto]).Records.Where(konto => konto.KontoID == GegenKonto).Select(item => item.FremdwaehrungKuerzel).FirstOrDefault() ?? string.Empty;
                    }
                    else if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
                    {
                        callbackValue.ValueString = ((Belvara.Addin.Reporting.ReportData.Konto)this.reportData[ProcessDataTable.Konto]).Current.FremdwaehrungKuerzel;
                    }
                    Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                    break;

                case ProcessDataCode.Fremdwaehrungskuerzel_820:
                    // Currency code of the foreign-currency row at fwRecapIdx.
                    if (this.actualPrintState == ActualPrintState.Fremdwaehrungsrekapitulation && this.fwRecap.Count > 0)
                    {
                        callbackValue.ValueString = this.fwRecap[this.fwRecapIdx].FWKuerzel;
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                    }
                    break;

                case ProcessDataCode.SummeOP:
                    // Journal totals are sent only on the Buchungstotal record.
                    if (this.actualPrintState == ActualPrintState.Buchungstotal)
                    {
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.SummeOPValue(parameter));
                    }
                    break;


                case ProcessDataCode.AnzahlOPTyp:
                    // Counts are sent only on the Buchungstotal record; see AnzahlOPTypValue for
                    // the parameter meanings.
                    if (this.actualPrintState == ActualPrintState.Buchungstotal)
                    {
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.AnzahlOPTypValue(parameter));
                    }
                    break;

                case ProcessDataCode.AnzahlBuchungenProKontoRecap:
                    if (this.actualPrintState == ActualPrintState.KontoRekapitulation)
                    {
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.AnzahlBuchungenProKontoRecapValue(parameter));
                    }
                    break;


                case ProcessDataCode.BetragBuchungenProKontoRecap:
                    if (this.actualPrintState == ActualPrintState.KontoRekapitulation)
                    {
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.BetragBuchungenProKontoRecapValue(parameter));
                    }
                    break;


                case ProcessDataCode.AnzahlAlleKontoRecap:
                    // Number of distinct accounts in the recap, sent on the KontoTotal record.
                    if (this.actualPrintState == ActualPrintState.KontoTotal)
                    {
                        callbackValue.ValueString = this.kontoRecap.Count.ToString();
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                    }
                    break;


                case ProcessDataCode.AnzahlBuchungenAlleKontoRecap:
                    if (this.actualPrintState == ActualPrintState.KontoTotal)
                    {
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.AnzahlBuchungenAlleKontoRecapValue(parameter));
                    }
                    break;

                case ProcessDataCode.BetragBuchungenAlleKontoRecap:
                    if (this.actualPrintState == ActualPrintState.KontoTotal)
                    {
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.BetragBuchungenAlleKontoRecapValue(parameter));
                    }
                    break;

                case ProcessDataCode.MWSTRecapValue:
                    if (this.actualPrintState == ActualPrintState.MWSTrekapitulation)
                    {
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.MWSTRecapValue(parameter));
                    }
                    break;

                case ProcessDataCode.BetragFWRecap:
                    if (this.actualPrintState == ActualPrintState.Fremdwaehrungsrekapitulation && this.fwRecap.Count > 0)
                    {
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.BetragFWRecapValue(parameter));
                    }
                    break;


                case ProcessDataCode.BetragFWRecap_128:
                    // Allowed on the KontoTotal record and on foreign-currency rows when recaps
                    // exist; otherwise the block is false.
                    if ((this.actualPrintState == ActualPrintState.KontoTotal || this.actualPrintState == ActualPrintState.Fremdwaehrungsrekapitulation))
                    {
                        if (this.fwRecap.Count > 0)
                        {
                            // A parameter containing 800 or 801 after its first character only
                            // answers Successful and sends nothing. Example: "2 800" has IndexOf 2
                            // and matches; "800" alone has IndexOf 0 and is passed on.
                            if (parameter.IndexOf("800") > 0 || parameter.IndexOf("801") > 0)
                            {
                                result = ProcessDataResult.Successful;
                            }
                            else
                            {
                                // A parameter containing 814 after its first character becomes the
                                // last-currency condition, the same test as IsLastFWRecap.
                                if (parameter.IndexOf("814") > 0)
                                {
                                    if (this.actualPrintState == ActualPrintState.Fremdwaehrungsrekapitulation && this.fwRecap.Count > 0 && this.fwRecapIdx == this.fwRecap.Count - 1)
                                    {
                                        result = ProcessDataResult.Successful;
                                    }
                                    else
                                    {
                                        result = ProcessDataResult.FalseConditionalBlock;
                                    }
                                    break;
                                }

                                // In all other cases the value is sent and the result stays
                                // Successful.
                                Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.BetragFWRecap_128Value(parameter));
                            }
                            break;
                        }
                    }

                    result = ProcessDataResult.FalseConditionalBlock;
                    break;


                case ProcessDataCode.BetragFWRecapGesamt:
                    if (this.actualPrintState == ActualPrintState.Fremdwaehrungsrekapitulation && this.fwRecap.Count > 0)
                    {
                        // Signed total of the current currency; see BetragFWRecapGesamtValue.
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, this.BetragFWRecapGesamtValue(parameter));
                    }
                    break;


                case ProcessDataCode.Code_129:
                    // Declared code answered Successful without a value.
                    result = ProcessDataResult.Successful;
                    break;

                case ProcessDataCode.Code_800:
                    result = ProcessDataResult.Successful;
                    break;


                case ProcessDataCode.Code_801:
                    result = ProcessDataResult.Successful;
                    break;

                case ProcessDataCode.AnzahlFWRecap:
                    // The currency count is sent only on the last foreign-currency row.
                    if (this.actualPrintState == ActualPrintState.Fremdwaehrungsrekapitulation && this.fwRecap.Count > 0 && this.fwRecapIdx == this.fwRecap.Count - 1)
                    {
                        callbackValue.ValueString = this.fwRecap.Count.ToString();
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                    }
                    break;

                default:
                    // Any declared code without a case of its own is reported as unknown.
                    return ProcessDataResult.UnknownProcessDataCode;

                case ProcessDataCode.Code_111:
                case ProcessDataCode.Code_112:
                    // Answered Successful with no value sent.
                    break;
            }

            return result;
        }


        /// <summary>
        /// Retrieve DatumVonBis value or parameter value
        /// </summary>
        /// <param name="DatumsTyp"></param>
        private CallbackValue DatumVonBisValue(DatumTyp DatumsTyp)
        {
            CallbackValue callbackValue = new CallbackValue();

            string dateFormatText = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            // Sends the formatted date and also returns it. A DatumTyp outside Von and Bis sends
            // nothing and returns an empty CallbackValue.
            switch (DatumsTyp)
            {
                case DatumTyp.Von:
                    {
                        DateTime dt = this.reportOptions.ZeitraumVon;
                        dt = dt.ToLocalTime();
                        callbackValue.ValueString = dt.ToString(dateFormatText);
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                        break;
                    }

                case DatumTyp.Bis:
                    {
                        DateTime dt = this.reportOptions.ZeitraumBis;
                        dt = dt.ToLocalTime();
                        callbackValue.ValueString = dt.ToString(dateFormatText);
                        Helper.Reporting.SendValueBack(this.dbReportDataStoreCallback, callbackValue);
                        break;
                    }
            }

            return callbackValue;
        }

        /// <summary>
        /// Retrieve DiverseStammdaten value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue DiverseStammdatenValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();
            if (Convert.ToInt32(parameter) == 2)
            {
                callbackValue.ValueString = this.einstellungen.MandantPLZOrt;
            }
            else
            {
                callbackValue.ValueString = "";
            }

            return callbackValue;
        }


        /// <summary>
        /// Retrieve KostenstelleNummer value or parameter value
        /// </summary>
        private CallbackValue KostenstelleNummerValue()
        {
            CallbackValue callbackValue = new CallbackValue();

            // Every early return hands back an empty CallbackValue, which the caller still sends.
            if (((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current == null)
            {
                return callbackValue;
            }

            if (!((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current.HatKostenstellenBuchung)
            {
                return callbackValue;
            }

            // The as-cast makes a KostenstelleBuchungen table of another type return empty instead
            // of failing the casts below.
            if ((this.reportData[ProcessDataTable.KostenstelleBuchungen] as Buchungen) != null)
            {
                if (((Buchungen)this.reportData[ProcessDataTable.KostenstelleBuchungen]).Current == null)
                {
                    return callbackValue;
                }

                // When the Kostenstelle cursor still stands on the Position read last time, it is
                // first re-positioned from the current Gegenbuchung; otherwise the current record
                // is read as it is. Example: a first call with remembered 0 and current Position 3
                // reads directly and stores 3; a later call still at 3 re-positions first.
                if (this.positioinOfKostenstelleItemBuchungen == ((Buchungen)this.reportData[ProcessDataTable.KostenstelleBuchungen]).Current.Position)
                {
                    ((Buchungen)this.reportData[ProcessDataTable.KostenstelleBuchungen]).SetPositionByChild(this.reportData[ProcessDataTable.OPGegenBuchungen]);
                    callbackValue.ValueString = ((Buchungen)this.reportData[ProcessDataTable.KostenstelleBuchungen]).Current.KontoID;
                }
                else
                {
                    callbackValue.ValueString = ((Buchungen)this.reportData[ProcessDataTable.KostenstelleBuchungen]).Current.KontoID;
                }
            }
            else
            {
                return callbackValue;
            }

            // Remembers the Position just read, for the comparison on the next call.
            this.positioinOfKostenstelleItemBuchungen = ((Buchungen)this.reportData[ProcessDataTable.KostenstelleBuchungen]).Current.Position;
            return callbackValue;
        }


        /// <summary>
        /// Retrieve Amount value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue AmountValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();

            Buchungen buchung = null;
            // The Entstehungsbuchung state reads that table; all other states read the
            // Gegenbuchungen.
            if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
            {
                buchung = (Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen];
            }
            else
            {
                buchung = (Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen];
            }

            // Without a current posting an empty CallbackValue is returned.
            if (buchung.Current == null)
            {
                return callbackValue;
            }

            decimal betrag = buchung.Current.NettoBetragLeitwaehrung;
            // Convert.ToInt32 turns a null parameter into 0 and throws FormatException on
            // non-numeric text.
            switch (Convert.ToInt32(parameter))
            {
                // 0: net amount in Leitwaehrung with the Debi/Kredi sign applied; a zero result
                // also gets an empty ValueString.
                case 0:
                    betrag = KrediKorrektur(buchung.Current, betrag);
                    callbackValue.ValueZahl = betrag;
                    if (callbackValue.ValueZahl == 0)
                    {
                        callbackValue.ValueString = string.Empty;
                    }
                    break;

                // 1: gross foreign-currency amount, sign-corrected, without the zero handling.
                case 1:
                    betrag = buchung.Current.BruttoBetragFremdwaehrung;
                    betrag = KrediKorrektur(buchung.Current, betrag);
                    callbackValue.ValueZahl = betrag;
                    break;

                // 2: gross foreign-currency amount, or the net Leitwaehrung amount when the
                // foreign one is 0. Example: foreign 0 and net 100 on a Soll posting outside Kredi
                // mode give -100.
                case 2:
                    betrag = buchung.Current.BruttoBetragFremdwaehrung;
                    betrag = betrag == 0 ? buchung.Current.NettoBetragLeitwaehrung : buchung.Current.BruttoBetragFremdwaehrung;
                    betrag = KrediKorrektur(buchung.Current, betrag);
                    callbackValue.ValueZahl = betrag;
                    if (callbackValue.ValueZahl == 0)
                    {
                        callbackValue.ValueString = string.Empty;
                    }
                    break;

                // 3: tax amount in Leitwaehrung, sign-corrected, with an empty text when it is
                // zero.
                case 3:
                    betrag = buchung.Current.SteuerBetragLeitwaehrung;
                    betrag = KrediKorrektur(buchung.Current, betrag);
                    callbackValue.ValueZahl = betrag;
                    if (callbackValue.ValueZahl == 0)
                    {
                        callbackValue.ValueString = string.Empty;
                    }

                    break;

                default:
                    {
                        // Any other variant sends 0.
                        callbackValue.ValueZahl = 0;
                    }
                    break;
            }
            return callbackValue;
        }


        /// <summary>
        /// Retrieve AmountTax value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue AmountTaxValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();

            Buchungen buchung = null;
            if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
            {
                buchung = (Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen];
            }
            else
            {
                buchung = (Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen];
            }

            if (buchung.Current == null)
            {
                return callbackValue;
            }

            decimal betrag = buchung.Current.SteuerBetragLeitwaehrung;
            // Parameters above 10 get the Debi/Kredi sign correction, lower ones the raw amount:
            // "11" gives the corrected tax, "3" the raw tax.
            if (Convert.ToInt32(parameter) > 10)
            {
                betrag = KrediKorrektur(buchung.Current, betrag);
            }

            callbackValue.ValueZahl = betrag;

            return callbackValue;
        }

        /// <summary>
        /// Retrieve Rechnungsdatum value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue RechnungsdatumValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();
            string dateFormatText = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            Belvara.Business.Domain.OffenerPosten op = ((Belvara.Addin.Reporting.ReportData.OffenerPosten)this.reportData[ProcessDataTable.OffenerPosten]).Current;
            // Only parameter 0 sends the Valuta date of the current OffenerPosten, converted to
            // local time; any other number sends an empty string.
            if (Convert.ToInt32(parameter) == 0)
            {
                DateTime dt = op.ValutaDatumZeitUTC;
                dt = dt.ToLocalTime();
                callbackValue.ValueString = dt.ToString(dateFormatText);
            }
            else
            {
                callbackValue.ValueString = string.Empty;
            }

            return callbackValue;
        }


        /// <summary>
        /// Retrieve Buchungsbetrag value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue BuchungsbetragValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();

            Buchungen buchungen = null;
            // Same table choice as AmountValue.
            if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
            {
                buchungen = (Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen];
            }
            else
            {
                buchungen = (Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen];
            }

            if (buchungen.Current == null)
            {
                return callbackValue;
            }

            int parameterToInt32 = Convert.ToInt32(parameter);
            // 10 gives the net Leitwaehrung amount; 1 and 11 the gross foreign amount; 2 and 12
            // the gross foreign amount, or the net Leitwaehrung amount when that is 0; 3 the tax,
            // only for Steuerbuchung postings. Any other value gives an empty string.
            switch (parameterToInt32)
            {
                case 10:
                    callbackValue.ValueZahl = buchungen.Current.NettoBetragLeitwaehrung;
                    break;

                case 1: 
                case 11:
                    callbackValue.ValueZahl = buchungen.Current.BruttoBetragFremdwaehrung;
                    break;

                case 2: 
                case 12:
                    callbackValue.ValueZahl = buchungen.Current.BruttoBetragFremdwaehrung == 0 ? buchungen.Current.NettoBetragLeitwaehrung
                        : buchungen.Current.BruttoBetragFremdwaehrung;
                    break;

                case 3:
                    if (buchungen.Current.BuchungsTyp == BuchungsTyp.Steuerbuchung)
                    {
                        callbackValue.ValueZahl = buchungen.Current.SteuerBetragLeitwaehrung;
                    }
                    break;

                default:
                    callbackValue.ValueString = string.Empty;
                    break;
            }

            
            // Parameters 10 to 12 also get a text form: the amount formatted with "N" in the
            // current culture plus " H" for Haben or " S" otherwise, for example "1,234.50 S"
            // under an English culture.
            if (parameterToInt32 >= 10 && parameterToInt32 <= 12)
            {
                if (buchungen.Current.IstHabenBuchung)
                {
                    callbackValue.ValueString = callbackValue.ValueZahl.ToString("N") + " H";
                }
                else
                {
                    callbackValue.ValueString = callbackValue.ValueZahl.ToString("N") + " S";
                }
            }

            return callbackValue;
        }


        /// <summary>
        /// Retrieve DiverseBetrag value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue DiverseBetragValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();

            Belvara.Business.Domain.OffenerPosten op = ((Belvara.Addin.Reporting.ReportData.OffenerPosten)this.reportData[ProcessDataTable.OffenerPosten]).Current;
            // Without a current OffenerPosten an empty CallbackValue is returned.
            if (op == null)
            {
                return callbackValue;
            }

            // 0 gives the gross amount and 1 the gross balance of the current OffenerPosten, both
            // in Leitwaehrung; other values give an empty string.
            switch (Convert.ToInt32(parameter))
            {
                case 0:
                    callbackValue.ValueZahl = op.BruttoBetragLeitwaehrung;
                    break;

                case 1:
                    callbackValue.ValueZahl = op.BruttoSaldoLeitwaehrung;
                    break;

                default:
                    callbackValue.ValueString = string.Empty;
                    break;
            }
            return callbackValue;
        }


        /// <summary>
        /// Retrieve IsOPBuchung value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private ProcessDataResult IsOPBuchungValue(string parameter)
        {
            var result = ProcessDataResult.Successful;

            Buchungen buchung = null;
            if (this.actualPrintState == ActualPrintState.OPEntstehungsBuchung)
            {
                buchung = (Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen];
            }
            else
            {
                buchung = (Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen];
            }

            // No current posting counts as Successful.
            if (buchung.Current == null)
            {
                return result;
            }

            // A missing parameter is treated as "0".
            if (string.IsNullOrEmpty(parameter))
            {
                parameter = "0";
            }

            switch (Convert.ToInt32(parameter))
            {
                // 0 is true when the posting carries an OpID, 1 is true when it does not, and any
                // other value is false.
                case 0:
                    if (string.IsNullOrEmpty(buchung.Current.OpID))
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    else
                    {
                        result = ProcessDataResult.Successful;
                    }
                    break;

                case 1:
                    if (string.IsNullOrEmpty(buchung.Current.OpID))
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }
                    break;

                default:
                    result = ProcessDataResult.FalseConditionalBlock;
                    break;
            }
            return result;
        }


        /// <summary>
        /// Retrieve SummeOP value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue SummeOPValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();

            // 0 and 1 both give TotalSumme of the journal recap, 2 the VAT total, 3 the Rechnung
            // sum, 5 the Gutschrift sum and 7 the Akonto sum; other numbers give an empty string.
            switch (Convert.ToInt32(parameter))
            {
                case 0:
                    callbackValue.ValueZahl = this.buchungRecap.TotalSumme();
                    break;

                case 1:
                    callbackValue.ValueZahl = this.buchungRecap.TotalSumme();
                    break;

                case 2:
                    callbackValue.ValueZahl = this.buchungRecap.TotalMWST;
                    break;

                case 3:
                    callbackValue.ValueZahl = this.buchungRecap.RechSum;
                    break;

                case 5:
                    callbackValue.ValueZahl = this.buchungRecap.GutSum;
                    break;

                case 7:
                    callbackValue.ValueZahl = this.buchungRecap.AktoSum;
                    break;

                default:
                    callbackValue.ValueString = string.Empty;
                    break;
            }

            return callbackValue;
        }


        /// <summary>
        /// Retrieve AnzahlOPTyp value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue AnzahlOPTypValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();

            switch (Convert.ToInt32(parameter))
            {
                case 0:
                    // 0 counts Belege in the Zahlungsjournal and open items (TotalOPCount) in the
                    // Faktura journal. 1 to 3 give the Rechnung, Gutschrift and Akonto counts
                    // filled by CumulateBuchungFaktura.
                    callbackValue.ValueString = this.reportOptions.IstZahlungsjournal ? this.buchungRecap.BelegCnt.ToString() : this.buchungRecap.TotalOPCount().ToString();
                    break;

                case 1:
                    callbackValue.ValueString = this.buchungRecap.RechCnt.ToString();
                    break;

                case 2:
                    callbackValue.ValueString = this.buchungRecap.GutCnt.ToString();
                    break;

                case 3:
                    callbackValue.ValueString = this.buchungRecap.AktoCnt.ToString();
                    break;

                default:
                    callbackValue.ValueString = string.Empty;
                    break;
            }

            return callbackValue;
        }


        /// <summary>
        /// Retrieve AnzahlBuchungenProKontoRecap value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue AnzahlBuchungenProKontoRecapValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();

            // 0 is the Soll count, 1 the Haben count and 2 both together; SollCnt 3 and HabenCnt 2
            // give "5".
            switch (Convert.ToInt32(parameter))
            {
                case 0:
                    callbackValue.ValueString = this.kontoRecap[this.kontoRecapIdx].SollCnt.ToString();
                    break;

                case 1:
                    callbackValue.ValueString = this.kontoRecap[this.kontoRecapIdx].HabenCnt.ToString();
                    break;

                case 2:
                    callbackValue.ValueString = (this.kontoRecap[this.kontoRecapIdx].SollCnt + this.kontoRecap[this.kontoRecapIdx].HabenCnt).ToString();
                    break;

                default:
                    callbackValue.ValueString = string.Empty;
                    break;
            }

            return callbackValue;
        }


        /// <summary>
        /// Retrieve BetragBuchungenProKontoRecap value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue BetragBuchungenProKontoRecapValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();

            switch (Convert.ToInt32(parameter))
            {
                // 0 and 1 use the foreign-currency sums for a foreign-currency account and the
                // Leitwaehrung sums otherwise.
                case 0:
                    callbackValue.ValueZahl = this.kontoRecap[this.kontoRecapIdx].IstFremdwaehrungsKonto ? this.kontoRecap[this.kontoRecapIdx].SollBetragFW : this.kontoRecap[this.kontoRecapIdx].SollBetrag;
                    break;

                case 1:
                    callbackValue.ValueZahl = this.kontoRecap[this.kontoRecapIdx].IstFremdwaehrungsKonto ? this.kontoRecap[this.kontoRecapIdx].HabenBetragFW : this.kontoRecap[this.kontoRecapIdx].HabenBetrag;
                    break;

                case 2:
                    // 2 is the balance, signed by account type: Aktiven and Aufwand accounts give
                    // Soll minus Haben, all other types Haben minus Soll. Example: Soll 500 and
                    // Haben 200 give 300 on an Aktiven account and -300 on any other type.
                    if (this.kontoRecap[this.kontoRecapIdx].kontoTyp == KontoTyp.Aktiven || this.kontoRecap[this.kontoRecapIdx].kontoTyp == KontoTyp.Aufwand)
                    {
                        if (this.kontoRecap[this.kontoRecapIdx].IstFremdwaehrungsKonto)
                        {
                            callbackValue.ValueZahl = this.kontoRecap[this.kontoRecapIdx].SollBetragFW - this.kontoRecap[this.kontoRecapIdx].HabenBetragFW;
                        }
                        else
                        {
                            callbackValue.ValueZahl = this.kontoRecap[this.kontoRecapIdx].SollBetrag - this.kontoRecap[this.kontoRecapIdx].HabenBetrag;
                        }
                    }
                    else
                    {
                        if (this.kontoRecap[this.kontoRecapIdx].IstFremdwaehrungsKonto)
                        {
                            callbackValue.ValueZahl = this.kontoRecap[this.kontoRecapIdx].HabenBetragFW - this.kontoRecap[this.kontoRecapIdx].SollBetragFW;
                        }
                        else
                        {
                            callbackValue.ValueZahl = this.kontoRecap[this.kontoRecapIdx].HabenBetrag - this.kontoRecap[this.kontoRecapIdx].SollBetrag;
                        }
                    }
                    break;

                default:
                    callbackValue.ValueString = string.Empty;
                    break;
            }


            return callbackValue;
        }


        /// <summary>
        /// Retrieve AnzahlBuchungenAlleKontoRecap value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue AnzahlBuchungenAlleKontoRecapValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();

            // Sums over all account recaps; an empty list gives "0".
            switch (Convert.ToInt32(parameter))
            {
                case 0:
                    callbackValue.ValueString = this.kontoRecap.Sum(x => x.SollCnt).ToString();
                    break;

                case 1:
                    callbackValue.ValueString = this.kontoRecap.Sum(x => x.HabenCnt).ToString();
                    break;

                case 2:
                    callbackValue.ValueString = (this.kontoRecap.Sum(x => x.SollCnt) + this.kontoRecap.Sum(x => x.HabenCnt)).ToString();
                    break;

                default:
                    callbackValue.ValueString = string.Empty;
                    break;
            }

            return callbackValue;
        }


        /// <summary>
        /// Retrieve BetragBuchungenAlleKontoRecap value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue BetragBuchungenAlleKontoRecapValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();

            // Leitwaehrung sums only, also for foreign-currency accounts. 2 adds Soll and Haben,
            // so Soll 500 and Haben 200 give 700.
            switch (Convert.ToInt32(parameter))
            {
                case 0:
                    callbackValue.ValueZahl = this.kontoRecap.Sum(x => x.SollBetrag);
                    break;

                case 1:
                    callbackValue.ValueZahl = this.kontoRecap.Sum(x => x.HabenBetrag);
                    break;

                case 2:
                    callbackValue.ValueZahl = this.kontoRecap.Sum(x => x.SollBetrag) + this.kontoRecap.Sum(x => x.HabenBetrag);
                    break;

                default:
                    callbackValue.ValueString = string.Empty;
                    break;
            }

            return callbackValue;
        }


        /// <summary>
        /// Retrieve BetragFWRecap value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue BetragFWRecapValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();

            // Only the first space-separated token counts, so "2 800" selects 2, the signed total.
            switch (Convert.ToInt32(parameter.Split(' ')[0]))
            {
                case 0:
                    callbackValue.ValueZahl = this.fwRecap[this.fwRecapIdx].SollBetrag;
                    break;

                case 1:
                    callbackValue.ValueZahl = this.fwRecap[this.fwRecapIdx].HabenBetrag;
                    break;

                case 2:
                    callbackValue.ValueZahl = this.fwRecap[this.fwRecapIdx].TotalBetrag;
                    break;

                default:
                    callbackValue.ValueString = string.Empty;
                    break;
            }

            return callbackValue;
        }


        /// <summary>
        /// Retrieve BetragFWRecap_128 value or parameter value
        /// Steuerungs-Code 128: wertet mehrere durch Leerzeichen getrennte Parameter aus
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue BetragFWRecap_128Value(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();
            // An empty parameter is read as "0", the Soll amount.
            if (string.IsNullOrEmpty(parameter))
            {
                parameter = "0";
            }

            string[] parameters = parameter.Split(' ');
            int theParameteValue;
            // Each token is applied in turn to the same CallbackValue, so a later token overwrites
            // the number or text set by an earlier one. "2 820" leaves the total as the number and
            // the currency code as the text.
            foreach (string parameterString in parameters)
            {
                theParameteValue = Convert.ToInt32(parameterString);
                switch (theParameteValue)
                {
                    case 0:
                        callbackValue.ValueZahl = this.fwRecap[this.fwRecapIdx].SollBetrag;
                        break;

                    case 1:
                        callbackValue.ValueZahl = this.fwRecap[this.fwRecapIdx].HabenBetrag;
                        break;

                    case 2:
                        callbackValue.ValueZahl = this.fwRecap[this.fwRecapIdx].TotalBetrag;
                        break;

                    case 820:
                        callbackValue.ValueString = this.fwRecap[this.fwRecapIdx].FWKuerzel;
                        break;

                    case 822:
                        // Starts over with only the first token, so "1 822" returns the Haben
                        // amount.
                        return this.BetragFWRecap_128Value(parameter.Split(' ')[0]);

                    case 823:
                        callbackValue.ValueString = this.fwRecap.Count.ToString();
                        break;

                    case 821:
                    default:
                        // 821 and unknown tokens set an empty text.
                        callbackValue.ValueString = string.Empty;
                        break;
                }
            }

            return callbackValue;
        }


        /// <summary>
        /// Retrieve BetragFWRecapGesamt value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue BetragFWRecapGesamtValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();

            // 0 and 1 both give the signed total of the current currency; other values give an
            // empty string.
            switch (Convert.ToInt32(parameter))
            {
                case 0:
                    callbackValue.ValueZahl = this.fwRecap[this.fwRecapIdx].TotalBetrag;
                    break;

                case 1:
                    callbackValue.ValueZahl = this.fwRecap[this.fwRecapIdx].TotalBetrag;
                    break;

                default:
                    callbackValue.ValueString = string.Empty;
                    break;
            }

            return callbackValue;
        }


        /// <summary>
        /// Retrieve MWSTRecapValue value or parameter value
        /// </summary>
        /// <param name="parameter"></param>
        private CallbackValue MWSTRecapValue(string parameter)
        {
            CallbackValue callbackValue = new CallbackValue();
            // An empty VAT recap returns an empty CallbackValue before any index is read.
            if (this.MWSTRecap.Count <= 0)
            {
                return callbackValue;
            }

            // 0 gives the Steuersatz ID, 9 the posting count, 10 the net amount, 11 the tax and 12
            // their sum; net 1000 and tax 77 give 1077.
            switch (Convert.ToInt32(parameter))
            {
                case 0:
                    callbackValue.ValueString = this.MWSTRecap[this.MWSTRecapIdx].MWSTKuerzel;
                    break;

                case 9:
                    callbackValue.ValueString = this.MWSTRecap[this.MWSTRecapIdx].MWSTCount.ToString();
                    break;

                case 10:
                    callbackValue.ValueZahl = this.MWSTRecap[this.MWSTRecapIdx].NettoBetrag;
                    break;

                case 11:
                    callbackValue.ValueZahl = this.MWSTRecap[this.MWSTRecapIdx].SteuerBetrag;
                    break;

                case 12:
                    callbackValue.ValueZahl = this.MWSTRecap[this.MWSTRecapIdx].NettoBetrag + this.MWSTRecap[this.MWSTRecapIdx].SteuerBetrag;
                    break;

                default:
                    callbackValue.ValueString = string.Empty;
                    break;
            }

            return callbackValue;
        }

        /// <summary>
        /// Setzt vorzeichen für KrediReport um
        /// </summary>
        /// <param name="buchung">Buchung</param>
        /// <param name="betrag">betrag</param>
        /// <returns>decimal</returns>
        private decimal KrediKorrektur(Buchung buchung, decimal betrag)
        {
            // In Kredi mode Haben postings are negated, otherwise Soll postings are. Example: a
            // Soll amount of 50 stays 50 in Kredi mode and becomes -50 in Debi mode.
            if (this.reportOptions.IstKrediModus)
            {
                if (!buchung.IstSollBuchung)
                {
                    betrag = -betrag;
                }
            }
            else
            {
                if (buchung.IstSollBuchung)
                {
                    betrag = -betrag;
                }
            }
            return betrag;
        }
        #endregion

        #region Cumulate Buchung, Konto, Fremdwaehrung und MWST Recap

        /// <summary>
        /// Sammelt die Buchunge nach Faktura auf
        /// </summary>
        private void CumulateBuchungFaktura()
        {
            // Buchungen auf Beleg Nummer Cumullieren
            bool result = this.reportData[ProcessDataTable.OPEntstehungsBuchungen].First();
            IEnumerable<Buchung> bookingResult;

            // Walks all Entstehungsbuchungen and positions the related tables for each one, so the
            // OffenerPosten read below belongs to the current posting.
            while (result)
            {
                this.SetRelationalData(result);

                if (!result)
                {
                    break;
                }

                var buchung = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current;
                var offenerPosten = ((Belvara.Addin.Reporting.ReportData.OffenerPosten)this.reportData[ProcessDataTable.OffenerPosten]).Current;

                // Gutschrift, Rechnung, Akonto
                if (offenerPosten.OffenerPostenTyp == OffenerPostenTyp.Akontozahlung)
                {
                    // Akonto payments form their own group; all other items are split by the sign
                    // of their gross Leitwaehrung amount. Example: items of 200 and -50 and an
                    // Akonto of 30 give RechSum 200, GutSum -50 and AktoSum 30, one count each. A
                    // zero amount counts as Rechnung, and counting is per Entstehungsbuchung, not
                    // per open item.
                    this.buchungRecap.AktoSum += offenerPosten.BruttoBetragLeitwaehrung;
                    this.buchungRecap.AktoCnt++;
                }
                else
                {
                    // Gutschrift
                    if (offenerPosten.BruttoBetragLeitwaehrung < 0)
                    {
                        this.buchungRecap.GutSum += offenerPosten.BruttoBetragLeitwaehrung;
                        this.buchungRecap.GutCnt++;
                    }
                    else
                    {
                        // Rechnung
                        this.buchungRecap.RechSum += offenerPosten.BruttoBetragLeitwaehrung;
                        this.buchungRecap.RechCnt++;
                    }
                }

                // Advances to the next Entstehungsbuchung; false ends the loop.
                result = this.reportData[ProcessDataTable.OPEntstehungsBuchungen].Next();
            }

            bookingResult = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records;

            ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records = bookingResult;
            ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Reset();
        }

        /// <summary>
        /// Sammelt die Buchunge nach Zahlung auf
        /// </summary>
        private void CumulateBuchungZahlung()
        {
            // Buchungen auf Beleg Nummer Cumullieren
            bool result = this.reportData[ProcessDataTable.OPEntstehungsBuchungen].First();
            IEnumerable<Buchung> bookingResult;

            // Adds the tax of every Entstehungsbuchung to TotalMWST and the net amount of each
            // Soll posting to RechSum. No related tables are positioned here.
            while (result)
            {
                Buchung buchung = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current;

                this.buchungRecap.TotalMWST += buchung.SteuerBetragLeitwaehrung;
                if (buchung.IstSollBuchung)
                {
                    this.buchungRecap.RechSum += buchung.NettoBetragLeitwaehrung;
                }

                result = this.reportData[ProcessDataTable.OPEntstehungsBuchungen].Next();
            }

            bookingResult = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records;

            ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records = bookingResult;

            ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Reset();

            // Same sums for the Gegenbuchungen, so RechSum covers the Soll postings of both
            // tables. Example: a Soll Entstehungsbuchung of 100 and a Haben Gegenbuchung of 100
            // add 100, not 200.
            result = this.reportData[ProcessDataTable.OPGegenBuchungen].First();
            while (result)
            {
                Buchung buchung = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current;

                this.buchungRecap.TotalMWST += buchung.SteuerBetragLeitwaehrung;
                if (buchung.IstSollBuchung)
                {
                    this.buchungRecap.RechSum += buchung.NettoBetragLeitwaehrung;
                }

                result = this.reportData[ProcessDataTable.OPGegenBuchungen].Next();
            }

            bookingResult = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Records;
            ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Records = bookingResult;

            ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Reset();
        }

        /// <summary>
        /// Sammelt die KontoRecaps auf
        /// </summary>
        private void CumulateKonto()
        {
            // Buchungen auf Beleg Nummer Cumullieren
            var oldRecord = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records;

            // Concat Kosten und Gegenbuchung to OP
            ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records.Concat(((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Records);
            ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records.Concat(((Buchungen)this.reportData[ProcessDataTable.SteuerBuchungen]).Records);
            // The Gegenbuchungen and Steuerbuchungen were appended to the Entstehungsbuchungen
            // records just before this, so this one pass with the "konto" sort key covers all
            // three. The original records are put back after the loop.
            this.reportData[ProcessDataTable.OPEntstehungsBuchungen].SetSortingBy("konto");

            bool execute = this.reportData[ProcessDataTable.OPEntstehungsBuchungen].First();

            while (execute)
            {
                // Positions Konto and the other related tables for the current record while the
                // state is OPEntstehungsBuchung.
                this.SetRelationalData(execute);

                if (!execute)
                {
                    break;
                }

                Buchung buchung = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current;
                // Every KontoID reached here needs a Konto record, because xKonto is dereferenced
                // when a new recap is created.
                Belvara.Business.Domain.Konto xKonto = ((Belvara.Addin.Reporting.ReportData.Konto)this.reportData[ProcessDataTable.Konto]).Records.Where(_konto => _konto.KontoID == buchung.KontoID).FirstOrDefault();

                KontoRecap xRecap = this.kontoRecap.Find(recap => recap.KontoId == buchung.KontoID);
                // Each posting adds its net Leitwaehrung amount and its gross foreign-currency
                // amount to the Soll or Haben side. Example: Soll 100 and Haben 40 on one account
                // give SollCnt 1, SollBetrag 100, HabenCnt 1 and HabenBetrag 40.
                decimal amount = buchung.NettoBetragLeitwaehrung;
                decimal fwAmount = buchung.BruttoBetragFremdwaehrung;

                if (xRecap != null)
                {
                    if (buchung.IstSollBuchung)
                    {
                        xRecap.SollCnt++;
                        xRecap.SollBetrag += amount;
                        xRecap.SollBetragFW += fwAmount;
                    }
                    else
                    {
                        xRecap.HabenCnt++;
                        xRecap.HabenBetrag += amount;
                        xRecap.HabenBetragFW += fwAmount;
                    }
                }
                else
                {
                    // First posting for this account: the recap takes its name, type and
                    // foreign-currency code from the Konto record.
                    xRecap = new KontoRecap();
                    xRecap.KontoId = buchung.KontoID;
                    xRecap.KontoBezeichung = xKonto.BezeichnungOhneZeilenumbruch;
                    xRecap.kontoTyp = xKonto.KontoTyp;
                    xRecap.IstFremdwaehrungsKonto = false;
                    if (xKonto.IstFremdwaehrungsKonto)
                    {
                        xRecap.IstFremdwaehrungsKonto = true;
                        xRecap.Fremdwaehrungskuerzel = xKonto.FremdwaehrungKuerzel;
                    }
                    else
                    {
                        xRecap.Fremdwaehrungskuerzel = string.Empty;
                    }

                    if (buchung.IstSollBuchung)
                    {
                        xRecap.SollCnt++;
                        xRecap.SollBetrag += amount;
                        xRecap.SollBetragFW += fwAmount;
                    }
                    else
                    {
                        xRecap.HabenCnt++;
                        xRecap.HabenBetrag += amount;
                        xRecap.HabenBetragFW += fwAmount;
                    }

                    this.kontoRecap.Add(xRecap);
                }

                execute = this.reportData[ProcessDataTable.OPEntstehungsBuchungen].Next();
            }

            ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records = oldRecord;

            // After the records are restored, both posting tables get the print order: the "date"
            // key when sorting by booking date is requested, "beleg,index" in the Zahlungsjournal,
            // and "opid,date,beleg,index" otherwise.
            if (dbReport.DebiKrediReportOptions.SortByBuchungsDatum)
            {
                reportData[ProcessDataTable.OPEntstehungsBuchungen].SetSortingBy("date");
                reportData[ProcessDataTable.OPGegenBuchungen].SetSortingBy("date");
            }
            else if (reportOptions.IstZahlungsjournal)
            {
                reportData[ProcessDataTable.OPEntstehungsBuchungen].SetSortingBy("beleg,index");
                reportData[ProcessDataTable.OPGegenBuchungen].SetSortingBy("beleg,index");
            }
            else
            {
                reportData[ProcessDataTable.OPEntstehungsBuchungen].SetSortingBy("opid,date,beleg,index");
                reportData[ProcessDataTable.OPGegenBuchungen].SetSortingBy("opid,date,beleg,index");
            }

            ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Reset();
            ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Reset();
        }

        /// <summary>
        /// Sammelt die FWRecaps auf
        /// </summary>
        private void CumulateFremdwaehrung()
        {
            // Buchungen auf Beleg Nummer Cumullieren
            var oldRecord = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records;

            // Concat Kosten und Gegenbuchung to OP
            ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records.Concat(((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Records);
            // Entstehungs- and Gegenbuchungen only; the Steuerbuchungen are not part of the
            // currency recap.
            this.reportData[ProcessDataTable.OPEntstehungsBuchungen].SetSortingBy("konto");

            bool execute = this.reportData[ProcessDataTable.OPEntstehungsBuchungen].First();

            while (execute)
            {
                this.SetRelationalData(execute);

                if (!execute)
                {
                    break;
                }

                Buchung buchung = ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Current;
                Belvara.Business.Domain.Konto xKonto = ((Belvara.Addin.Reporting.ReportData.Konto)this.reportData[ProcessDataTable.Konto]).Records.Where(_konto => _konto.KontoID == buchung.KontoID).FirstOrDefault();

                // An account without a foreign-currency code counts as Leitwaehrung and is skipped
                // by the test below. Einstellungen must be set for this comparison.
                string sWaehrungKuerzel = string.IsNullOrEmpty(xKonto.FremdwaehrungKuerzel) ? einstellungen.LeitwaehrungKuerzel : xKonto.FremdwaehrungKuerzel;
                if (sWaehrungKuerzel != this.einstellungen.LeitwaehrungKuerzel)
                {
                    // Soll postings add to SollBetrag and Haben postings to HabenBetrag.
                    // TotalBetrag adds the amount when the posting side matches the account side
                    // and subtracts it otherwise. Example on an account with IstSollKonto true and
                    // IstHabenKonto false: Soll 100 and Haben 40 give Soll 100, Haben 40 and Total
                    // 60.
                    FremdwaehrungRecap xRecap = this.fwRecap.Find(recap => recap.FWKuerzel == sWaehrungKuerzel);
                    if (xRecap != null)
                    {
                        if (buchung.IstSollBuchung)
                        {
                            xRecap.SollBetrag += buchung.BruttoBetragFremdwaehrung;
                            if (xKonto.IstSollKonto)
                            {
                                xRecap.TotalBetrag += buchung.BruttoBetragFremdwaehrung;
                            }
                            else
                            {
                                xRecap.TotalBetrag += (-1 * buchung.BruttoBetragFremdwaehrung);
                            }
                        }
                        else
                        {
                            xRecap.HabenBetrag += buchung.BruttoBetragFremdwaehrung;
                            if (xKonto.IstHabenKonto)
                            {
                                xRecap.TotalBetrag += buchung.BruttoBetragFremdwaehrung;
                            }
                            else
                            {
                                xRecap.TotalBetrag += (-1 * buchung.BruttoBetragFremdwaehrung);
                            }
                        }
                    }
                    else
                    {
                        // First posting in this currency: the recap starts from zero and is then
                        // filled with the same rules.
                        xRecap = new FremdwaehrungRecap();
                        xRecap.FWKuerzel = sWaehrungKuerzel;

                        if (buchung.IstSollBuchung)
                        {
                            xRecap.SollBetrag += buchung.BruttoBetragFremdwaehrung;
                            if (xKonto.IstSollKonto)
                            {
                                xRecap.TotalBetrag += buchung.BruttoBetragFremdwaehrung;
                            }
                            else
                            {
                                xRecap.TotalBetrag += (-1 * buchung.BruttoBetragFremdwaehrung);
                            }
                        }
                        else
                        {
                            xRecap.HabenBetrag += buchung.BruttoBetragFremdwaehrung;
                            if (xKonto.IstHabenKonto)
                            {
                                xRecap.TotalBetrag += buchung.BruttoBetragFremdwaehrung;
                            }
                            else
                            {
                                xRecap.TotalBetrag += (-1 * buchung.BruttoBetragFremdwaehrung);
                            }
                        }

                        this.fwRecap.Add(xRecap);
                    }
                }

                execute = this.reportData[ProcessDataTable.OPEntstehungsBuchungen].Next();
            }

            ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Records = oldRecord;


            // Same print order as in CumulateKonto. FirstData calls this method after
            // CumulateKonto, so the sort set here is the one used for printing.
            if (dbReport.DebiKrediReportOptions.SortByBuchungsDatum)
            {
                reportData[ProcessDataTable.OPEntstehungsBuchungen].SetSortingBy("date");
                reportData[ProcessDataTable.OPGegenBuchungen].SetSortingBy("date");
            }
            else if (reportOptions.IstZahlungsjournal)
            {
                reportData[ProcessDataTable.OPEntstehungsBuchungen].SetSortingBy("beleg,index");
                reportData[ProcessDataTable.OPGegenBuchungen].SetSortingBy("beleg,index");
            }
            else
            {
                reportData[ProcessDataTable.OPEntstehungsBuchungen].SetSortingBy("opid,date,beleg,index");
                reportData[ProcessDataTable.OPGegenBuchungen].SetSortingBy("opid,date,beleg,index");
            }

            ((Buchungen)this.reportData[ProcessDataTable.OPEntstehungsBuchungen]).Reset();
            ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Reset();
        }

        /// <summary>
        /// Sammelt die MWSTRecaps auf
        /// </summary>
        private void CumulateMWST()
        {
            ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Reset();
            // Walks the Gegenbuchungen from the start. It relies on Reset leaving Current on the
            // first record, as FirstData also does.
            bool execute = this.reportData[ProcessDataTable.OPGegenBuchungen].Count > 0;

            while (execute)
            {
                this.SetRelationalData(execute);

                if (!execute)
                {
                    break;
                }

                Buchung buchung = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Current;

                // Only postings with a SteuersatzID contribute.
                if (!string.IsNullOrEmpty(buchung.SteuersatzID))
                {
                    decimal amount = buchung.NettoBetragLeitwaehrung;
                    // Soll postings are negated, so Haben amounts count as positive. Example: a
                    // Soll posting with net 200 and tax 15 adds -200 and -15, and the tax also
                    // goes into buchungRecap.TotalMWST.
                    amount = buchung.IstSollBuchung ? -1 * amount : amount;

                    decimal tax = buchung.SteuerBetragLeitwaehrung;
                    tax = buchung.IstSollBuchung ? -1 * tax : tax;

                    this.buchungRecap.TotalMWST += tax;

                    // One recap per SteuersatzID, created at its first posting.
                    MWSTRecap xRecap = this.MWSTRecap.Find(recap => recap.MWSTKuerzel == buchung.SteuersatzID);
                    if (xRecap != null)
                    {
                        xRecap.MWSTCount++;
                        xRecap.NettoBetrag += amount;
                        xRecap.SteuerBetrag += tax;
                    }
                    else
                    {
                        xRecap = new MWSTRecap();
                        xRecap.MWSTKuerzel = buchung.SteuersatzID;
                        xRecap.MWSTCount++;
                        xRecap.NettoBetrag += amount;
                        xRecap.SteuerBetrag += tax;
                        this.MWSTRecap.Add(xRecap);
                    }
                }

                execute = this.reportData[ProcessDataTable.OPGegenBuchungen].Next();
            }

            var sortedRes = ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Records;
            ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Records = sortedRes;

            ((Buchungen)this.reportData[ProcessDataTable.OPGegenBuchungen]).Reset();
        }
        #endregion


        #region PKAuszug

        /// <summary>
        /// Bereitet den FirstData eines PKAuszuges vor
        /// </summary>
        private bool FirstDataPKAuszug()
        {
            // RecapIdx -1 makes the first NextRecap return index 0. The context flags are stored
            // as the strings "True" and "False" and read back with Convert.ToBoolean.
            this.RecapIdx = -1;
            this.SetValueOfDictionary(DataStore.DictionaryKey.EOF, false.ToString());
            this.SetValueOfDictionary(DataStore.DictionaryKey.Recap, false.ToString());
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, true.ToString());
            ((PkAuszug)this.reportData[ProcessDataTable.FlacheStruktur]).Reset();
            
            // Always true, even for an empty table.
            return true;
        }

        /// <summary>
        /// Bereitet den NextData eines PKAuszuges vor
        /// </summary>
        private bool NextDataPKAuszug()
        {
            
            // The FirstData flag is false from the second record on.
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, false.ToString());

            // After the records the recap list follows, unless CalcFWKurs is set; then the report
            // ends without recaps.
            if (Convert.ToBoolean(this.GetValueOfDictionary(DataStore.DictionaryKey.EOF)))
            {
                if (reportOptions.CalcFWKurs)
                {
                    return false;
                }
                return this.NextRecap();
            }

            _ = ((PkAuszug)this.reportData[ProcessDataTable.FlacheStruktur]).Current;
            // When the cursor cannot advance, EOF is set but true is still returned, so one more
            // record is printed with EOF true before the recaps start. Trace with two records and
            // two recaps: FirstData gives record 1, then NextData gives record 2, the EOF record,
            // recap 0, recap 1, and finally false.
            if (!((PkAuszug)this.reportData[ProcessDataTable.FlacheStruktur]).Next())
            {
                this.SetValueOfDictionary(DataStore.DictionaryKey.EOF, true.ToString());
            }
            return true;
        }
        #endregion

        #region PKSaldo

        /// <summary>
        /// Bereitet den FirstData eines PKSaldos vor
        /// </summary>
        private bool FirstDataPKSaldo()
        {
            this.RecapIdx = -1;
            this.SetValueOfDictionary(DataStore.DictionaryKey.EOF, false.ToString());
            this.SetValueOfDictionary(DataStore.DictionaryKey.Recap, false.ToString());
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, true.ToString());
            ((PkSaldo)this.reportData[ProcessDataTable.FlacheStruktur]).Reset();
            
            return true;
        }

        /// <summary>
        /// Bereitet den NextData eines PKSaldos vor
        /// </summary>
        private bool NextDataPKSaldo()
        {
            // Clears the FirstData flag so that only the first record reports it.
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, false.ToString());

            // Same EOF-then-recap sequence as the PKAuszug report, without the CalcFWKurs exit.
            if (Convert.ToBoolean(this.GetValueOfDictionary(DataStore.DictionaryKey.EOF)))
            {
                return this.NextRecap();
            }

            _ = ((PkSaldo)this.reportData[ProcessDataTable.FlacheStruktur]).Current;
            if (!((PkSaldo)this.reportData[ProcessDataTable.FlacheStruktur]).Next())
            {
                this.SetValueOfDictionary(DataStore.DictionaryKey.EOF, true.ToString());
            }
            
            return true;
        }

        #endregion

        #region FWRecap

        /// <summary>
        /// Erstellt die Recap Liste
        /// </summary>
        public List<object> GetRecapList<T>()
        {
            // Replaces any earlier list; for a type other than the three handled here the list
            // stays empty.
            this.FWRecaps = new List<object>();
            if (typeof(T) == typeof(PkAuszug))
            {
                // Lokale Projektion je Konto mit Vortrag, Soll, Haben und Waehrung
                var res = ((PkAuszug)this.reportData[ProcessDataTable.FlacheStruktur]).Records.Where(x => x.Konto != null).OrderBy(item => item.Konto);
                // Each grouped account must appear among these PersonenKonten, since First throws
                // otherwise.
                var PKs = ((PersonenKonten)this.reportData[ProcessDataTable.PersonenKonten]).GetPersonenKonten(this.reportOptions).ToList();
                // One group per account in ascending account order, with records without an
                // account left out. Sums in Leitwaehrung and in foreign currency are kept side by
                // side, and an account counts as foreign-currency when any of its records is.
                var Recaps = res.GroupBy(item => item.Konto).Select(group => new
                {
                    Konto = group.Key,
                    NebenbuecherTyp = PKs.First(pk => pk.KontoID == group.Key).NebenbuecherTyp,
                    IstFremdwaehrung = Convert.ToBoolean(group.ToList().Max(x => x.IstFremdwaehrung)),
                    SaldoVortrag = group.ToList().Sum(x => x.Vortrag),
                    TotalSoll = group.ToList().Sum(x => x.Soll),
                    TotalHaben = group.ToList().Sum(x => x.Haben),
                    SaldoVortragFw = group.ToList().Sum(x => x.VortragFW),
                    TotalSollFw = group.ToList().Sum(x => x.SollFW),
                    TotalHabenFw = group.ToList().Sum(x => x.HabenFW),
                    Currency = group.ToList().Max(x => x.CurId)
                });

                // Ergebnisliste mit sortierten Saldo-Vortraegen kontospezifisch auffuellen
                foreach (var item in Recaps.ToList())
                {
                    // Kreditoren balances are Vortrag minus Soll plus Haben; all others are
                    // Vortrag plus Soll minus Haben. Example: Vortrag 100, Soll 30 and Haben 50
                    // give 120 for Kreditoren and 80 otherwise. Foreign-currency accounts use the
                    // FW sums and their largest CurId; the others use the Leitwaehrung.
                    dynamic recap = new System.Dynamic.ExpandoObject();
                    if (item.IstFremdwaehrung)
                    {
                        if (item.NebenbuecherTyp == NebenbuecherTyp.Kreditoren)
                        {
                            recap.Betrag = item.SaldoVortragFw - item.TotalSollFw + item.TotalHabenFw;
                        }
                        else
                        {
                            recap.Betrag = item.SaldoVortragFw + item.TotalSollFw - item.TotalHabenFw;
                        }

                        recap.Currency = item.Currency;
                        recap.Konto = item.Konto;
                        this.FWRecaps.Add(recap);
                    }
                    else
                    {
                        if (item.NebenbuecherTyp == NebenbuecherTyp.Kreditoren)
                        {
                            recap.Betrag = item.SaldoVortrag - item.TotalSoll + item.TotalHaben;
                        }
                        else
                        {
                            recap.Betrag = item.SaldoVortrag + item.TotalSoll - item.TotalHaben;
                        }

                        recap.Currency = einstellungen.LeitwaehrungKuerzel;
                        recap.Konto = item.Konto;
                        this.FWRecaps.Add(recap);
                    }
                }
            }
            else if (typeof(T) == typeof(PkSaldo))
            {
                // Only foreign-currency records, one group per currency. Vortrag values take the
                // largest in the group, the Soll and Haben totals sum only records marked
                // LastData, the FW Soll/Haben and both balances sum all records, and AnzahlFW
                // counts the records.
                var Recaps = ((PkSaldo)this.reportData[ProcessDataTable.FlacheStruktur]).Records.Where(x => x.IstFremdwaehrung).GroupBy(item => item.CurId).Select(group => new
                {
                    Waehrung = group.Key,
                    TotalVortrag = group.ToList().Max(x => x.Vortrag),
                    TotalSoll = group.Where(x => x.LastData).ToList().Sum(x => x.SollTotalPK),
                    TotalHaben = group.Where(x => x.LastData).ToList().Sum(x => x.HabenTotalPK),
                    TotalSaldo = group.ToList().Sum(x => x.Saldo),
                    TotalVortragFW = group.ToList().Max(x => x.VortragFW),
                    TotalSollFWPK = group.ToList().Sum(x => x.SollFWTotalPK),
                    TotalHabenFWPK = group.ToList().Sum(x => x.HabenFWTotalPK),
                    TotalSaldoFW = group.ToList().Sum(x => x.SaldoFW),
                    AnzahlFW = group.Count()
                });

                foreach (var item in Recaps.ToList())
                {
                    // The anonymous values are copied into an ExpandoObject, whose members callers
                    // of GetRecapElement read dynamically.
                    dynamic recap = new System.Dynamic.ExpandoObject();
                    recap.Waehrung = item.Waehrung;
                    recap.TotalVortrag = item.TotalVortrag;
                    recap.TotalSoll = item.TotalSoll;
                    recap.TotalHaben = item.TotalHaben;
                    recap.TotalSaldo = item.TotalSaldo;
                    recap.TotalVortragFW = item.TotalVortragFW;
                    recap.TotalSollFWPK = item.TotalSollFWPK;
                    recap.TotalHabenFWPK = item.TotalHabenFWPK;
                    recap.TotalSaldoFW = item.TotalSaldoFW;
                    recap.AnzahlFW = item.AnzahlFW;
                    this.FWRecaps.Add(recap);
                }
            }
            else if (typeof(T) == typeof(Betreibung))
            {
                // A single recap with the sum of OffenerBetrag over all records; an empty table
                // gives 0.
                var TotalBetrag = ((Betreibung)this.reportData[ProcessDataTable.FlacheStruktur]).Records.Sum(x => x.OffenerBetrag);

                dynamic recap = new System.Dynamic.ExpandoObject();
                recap.TotalBetrag = TotalBetrag;
                this.FWRecaps.Add(recap);
            }

            return this.FWRecaps;
        }


        /// <summary>
        /// Liefert den Value aus dem Dictionary
        /// </summary>
        public string GetValueOfDictionary(DataStore.DictionaryKey key)
        {
            string result = "";
            if (this.dictContext != null)
            {
                // A missing key yields the default pair, whose Value is null. Convert.ToBoolean
                // reads null as false, so an unset EOF counts as false.
                result = this.dictContext.Where(x => x.Key == key).FirstOrDefault().Value;
            }
            return result;
        }


        /// <summary>
        /// Ergänzt oder ändert das Dictionary
        /// </summary>
        public void SetValueOfDictionary(DataStore.DictionaryKey key, string value)
        {
            if (this.dictContext != null)
            {
                // Remove followed by Add overwrites an existing key.
                if (this.dictContext.ContainsKey(key))
                {
                    this.dictContext.Remove(key);
                }
                this.dictContext.Add(key, value);
            }
        }


        /// <summary>
        /// Anzahl Recaps
        /// </summary>
        public int CountOfFWRecaps()
        {
            // FWRecaps is created only by GetRecapList, so this needs a prior FirstData of the
            // PKAuszug, PKSaldo or Betreibung report.
            return this.FWRecaps.Count();
        }


        /// <summary>
        /// Recap der Position 'index'
        /// </summary>
        public dynamic GetRecapElement(int index)
        {
            // An index outside 0..Count-1 throws.
            return this.FWRecaps[index];
        }

        /// <summary>
        /// Positioniert auf dem nächsen verfügbaren Recap.
        /// </summary>
        /// <returns>
        /// False wenn das Ende der Dataenliste erreicht ist.
        /// </returns>
        public bool NextRecap()
        {
            // Advances before testing, so from the initial -1 the first call lands on 0. With two
            // recaps the calls return true at 0, true at 1 and false at 2. The Recap flag is set
            // to true even on the call that returns false.
            this.IncreaseRecapIdx();
            this.SetValueOfDictionary(DataStore.DictionaryKey.Recap, true.ToString());
            if (this.RecapIdx >= this.FWRecaps.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Zaehler seitens des Datenspeichers
        /// 0..n
        /// </summary>
        public void IncreaseRecapIdx()
        {
            this.RecapIdx++;
        }

        #endregion
        #region Betreibung Report

        /// <summary>
        /// Bereitet den FirstData eines BetreibungReports vor
        /// </summary>
        private bool FirstDataBetreibung()
        {
            // Same start state as the PKAuszug report: RecapIdx -1, EOF and Recap false, FirstData
            // true.
            this.RecapIdx = -1;
            this.SetValueOfDictionary(DataStore.DictionaryKey.EOF, false.ToString());
            this.SetValueOfDictionary(DataStore.DictionaryKey.Recap, false.ToString());
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, true.ToString());

            ((Betreibung)this.reportData[ProcessDataTable.FlacheStruktur]).Reset();
            return true;
        }

        /// <summary>
        /// Bereitet den NextData eines BetreibungReports vor
        /// </summary>
        private bool NextDataBetreibung()
        {
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, false.ToString());

            // Same EOF-then-recap sequence as the PKSaldo report.
            if (Convert.ToBoolean(this.GetValueOfDictionary(DataStore.DictionaryKey.EOF)))
            {
                return this.NextRecap();
            }

            if (!((Betreibung)this.reportData[ProcessDataTable.FlacheStruktur]).Next())
            {
                this.SetValueOfDictionary(DataStore.DictionaryKey.EOF, true.ToString());
            }
            return true;
        }
        #endregion

        #region PK-Adressliste-Report

        /// <summary>
        /// Bereitet den FirstData einer Adressliste vor
        /// </summary>
        private bool FirstDataPkAdressliste()
        {
            // The recap index and flags are reset as for the other flat reports, although this
            // report walks no recaps.
            this.RecapIdx = -1;
            this.SetValueOfDictionary(DataStore.DictionaryKey.EOF, false.ToString());
            this.SetValueOfDictionary(DataStore.DictionaryKey.Recap, false.ToString());
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, true.ToString());

            ((PkAdress)this.reportData[ProcessDataTable.FlacheStruktur]).Reset();
            
            return true;
        }

        /// <summary>
        /// Bereitet den NextData eines Adresslistenreports vor
        /// </summary>
        private bool NextDataPkAdressliste()
        {
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, false.ToString());
            // No EOF record and no recaps: the result of Next ends the report directly.
            return ((PkAdress)this.reportData[ProcessDataTable.FlacheStruktur]).Next();
        }

        #endregion

        #region PK-Stamm-Report

        /// <summary>
        /// Bereitet den FirstData einer Stammliste vor
        /// </summary>
        private bool FirstDataPKStammliste()
        {
            // RecapIdx and the EOF and Recap flags are left as they are; only the FirstData flag
            // and the cursor are reset.
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, true.ToString());

            ((PkStamm)this.reportData[ProcessDataTable.FlacheStruktur]).Reset();

            return true;
        }

        /// <summary>
        /// Bereitet den NextData eines Stammlistenreports vor
        /// </summary>
        private bool NextDataPKStammliste()
        {            
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, false.ToString());
            // The report ends as soon as the table cursor cannot advance.
            return ((PkStamm)this.reportData[ProcessDataTable.FlacheStruktur]).Next();
        }

        #endregion

        #region Zahlungsverhalten

        /// <summary>
        /// Bereitet den FirstData eines Zahlungsverhalten vor
        /// </summary>
        private bool FirstDataZahlungsverhalten()
        {
            // Uses the Zahlungsverhalten table, whose presence also routes ProcessData to the
            // shared interpreter.
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, true.ToString());

            ((Zahlungsverhalten)this.reportData[ProcessDataTable.Zahlungsverhalten]).Reset();

            return true;
        }

        /// <summary>
        /// Bereitet den NextData eines Zahlungsverhalten vor
        /// </summary>
        private bool NextDataZahlungsverhalten()
        {
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, false.ToString());
            // Ends when the Zahlungsverhalten cursor cannot advance.
            return ((Zahlungsverhalten)this.reportData[ProcessDataTable.Zahlungsverhalten]).Next();
        }

        #endregion

        #region AVIS (Zahlungshinweis)

        /// <summary>
        /// Bereitet den FirstData eines Avis vor
        /// </summary>
        private bool FirstDataAvis()
        {
            // Uses the Avis table, whose presence also routes ProcessData to the shared
            // interpreter.
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, true.ToString());

            ((Avis)this.reportData[ProcessDataTable.Avis]).Reset();

            return true;
        }

        /// <summary>
        /// Bereitet den NextData eines Avis vor
        /// </summary>
        private bool NextDataAvis()
        {
            this.SetValueOfDictionary(DataStore.DictionaryKey.FirstData, false.ToString());
            // Ends when the Avis cursor cannot advance.
            return ((Avis)this.reportData[ProcessDataTable.Avis]).Next();
        }

        #endregion

    }
}
