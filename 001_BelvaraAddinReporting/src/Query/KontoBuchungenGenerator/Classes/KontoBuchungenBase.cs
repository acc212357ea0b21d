/*
 * Base report for the account posting reports. The constructor records how the work data is filled
 * and how postings are sorted. CollectData opens a database access from the mandate configuration,
 * wraps the raw report options, loads the settings and a currency calculator, and then hands this
 * report to a new DataStore and DataCollector. Those objects receive this instance, so the state
 * exposed by the properties here is set before they are created. Dispose releases the database
 * access and drops the data store.
 */
#region

using System;
using Belvara.Business.Domain;
using Belvara.Business.Waehrung;
using Belvara.Components.Filter;
using Belvara.Components.Reporting;
using Belvara.Components.Utility;
using Belvara.DAL.DbAccess;

#endregion



namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes
{
    /// <summary>
    /// Die Basis Klasse für alle Konto-Buchungen Berichte
    /// </summary>
    public class KontoBuchungenBase : AbstractDbReport
    {
        #region Constructors

        /// <summary>
        /// Allogemeine Klasse für alle Konto-Buchungen Berichte
        /// </summary>
        /// <param name="reportName">Name des Berichts</param>
        /// <param name="workDataType">Zeigt wie das IDataRow der belvara.Report gefüllt werden muss</param>
        /// <param name="sortOrderBuchung">sortierversion der Buchungen</param>
        public KontoBuchungenBase(string reportName, WorkDataTypes workDataType, SortOrderBuchungen sortOrderBuchung)
            : base(reportName)
        {
            this.workDataType = workDataType;
            this.sortOrderBuchung = sortOrderBuchung;
        }

        #endregion



        #region Properties

        /// <summary>
        /// CollectData replaces this with a fresh access on every run; Dispose disposes it only
        /// when asked to dispose owned objects.
        /// </summary>
        public DbAccess DbAccess { get; set; }

        /// <summary>
        /// Typed view over the raw ReportOptions store, created in CollectData; it is null before
        /// the first run, as are Einstellungen, WaehrungsRechner and DataStore.
        /// </summary>
        public ReportOptions KontoBuchungenReportOptions { get { return reportOptions; } }

        public Einstellungen Einstellungen { get { return einstellungen; } }

        public WaehrungsRechner WaehrungsRechner { get { return waehrungsRechner; } }


        public DataStore DataStore { get { return dataStore; } }

        public WorkDataTypes WorkDataType { get { return workDataType; } }

        public SortOrderBuchungen SortOrderBuchung { get { return sortOrderBuchung; } }

        /// <summary>
        /// Exposes the protected field below, which stays null unless a subclass assigns it.
        /// </summary>
        public Func<Konto, bool> AdditionalShouldSkipKontoCondition { get { return additionalShouldSkipKontoCondition; } }

        #endregion



        #region Methods

        /// <summary>
        /// sammelt alle Daten die für den Kontobuchungs Bericht benötigt werden
        /// </summary>
        /// <returns></returns>
        public override IDbReportDataStore CollectData()
        {
            DbAccess = DbAccessFactory.CreateDbAccess(MandateConfiguration);

            // Wraps the inherited raw ReportOptions key-value store in the typed accessor class.
            reportOptions = new ReportOptions(ReportOptions);

            einstellungen = DalObjectFactory.CreateEinstellungFinder(DbAccess).FindAll();
            waehrungsRechner = new WaehrungsRechner(einstellungen, DbAccess);

            // Only for the ValutaAusgleichsliste report, the calculator is told not to use daily
            // rates; every other report keeps the calculator's own setting.
            if (ValutaAusgleichslisteReport.reportName == ReportName)
            {
                waehrungsRechner.TageskurseVerwenden = false;
            }

            // Da im Kostenstellen-Auszug die Saldobildung vom dem Vergleichskonto abhängt,
            // muss im Filter Vergleichskonto anstelle von VergleichskostenstellenID treten.
            if (KostenstellenAuszugReport.reportName == ReportName && Filter != null)
            {
                FilterUtility.KontoIDMitGegenKontoIDVergleichen(Filter);
            }

            // Created only after the options, settings and calculator are in place, because it
            // receives this report.
            dataStore = new DataStore(this);
            DataCollector dataCollector = new DataCollector(this);
            // Passes the work data type from the constructor and false; a false result makes the
            // method return null instead of the store.
            Boolean dataAvailable = dataCollector.CollectData(workDataType, false);
            // Forces a full garbage collection after collection, before the result is returned.
            GC.Collect();

            // Datenrow über alle beachten Buchungen an Datastore übergeben
            return ((dataAvailable) ? dataStore : null);
        }

        /// <summary>
        /// Returns at once if already disposed. DbAccess is disposed only when
        /// invokeDisposeOnDisposableObjects is true, but the DbAccess and dataStore references are
        /// cleared in both cases before the base class finishes disposing.
        /// </summary>
        protected override void Dispose(Boolean invokeDisposeOnDisposableObjects)
        {
            if (Disposed)
            {
                return;
            }

            if (invokeDisposeOnDisposableObjects)
            {
                if (DbAccess != null)
                {
                    DbAccess.Dispose();
                }
            }

            if (DbAccess != null)
            {
                DbAccess = null;
            }

            if (dataStore != null)
            {
                dataStore = null;
            }

            base.Dispose(invokeDisposeOnDisposableObjects);
        }

        #endregion






        #region Fields and Constants

        private Belvara.Business.Domain.Einstellungen einstellungen;
        private Belvara.Business.Waehrung.WaehrungsRechner waehrungsRechner;
        private ReportOptions reportOptions;
        private DataStore dataStore;

        #region WorkDataType

        /// <summary>
        /// gibt an wie Data gefüllt werden muss
        /// </summary>
        public enum WorkDataTypes
        {
            Konten = 0,
            Kostenstellen = 1,
            KontenGerafft = 2,
            Undefined = 3
        }

        /// <summary>
        /// Fixed at construction and passed to DataCollector.CollectData on each run.
        /// </summary>
        private readonly WorkDataTypes workDataType;
        #endregion

        #region SortOrderBuchungen

        public enum SortOrderBuchungen
        {
            Standard = 0,
            Gegenkonto = 1
        }

        /// <summary>
        /// Fixed at construction and exposed through SortOrderBuchung.
        /// </summary>
        private readonly SortOrderBuchungen sortOrderBuchung;
        #endregion




        #region COnstants

        /// <summary>
        /// Report name keys for the posting reports, held as public static strings.
        /// </summary>
        public static string KontoBuchungenReportKontoblatt = "Belvara.Addin.Reporting.Kontoblatt";
        public static string KontoBuchungenReportKontoblattGerafft = "Belvara.Addin.Reporting.KontoblattGerafft";
        public static string KontoBuchungenReportKostenstellenAuswertung = "Belvara.Addin.Reporting.KostenstellenAuswertung";
        public static string KontoBuchungenReportKostenstellenAuszug = "Belvara.Addin.Reporting.KostenstellenAuszug";
        public static string KontoBuchungenReportSaldoliste = "Belvara.Addin.Reporting.Saldoliste";
        public static string KontoBuchungenReportProbebilanz = "Belvara.Addin.Reporting.Probebilanz";
        public static string KontoBuchungenReportValutaAusgleichsliste = "Belvara.Addin.Reporting.ValutaAusgleichsliste";
        #endregion



        /// <summary>
        /// Diese Funktion wird für Erfolgsrechnung übersteuert, da die Erfolgsrechnung eine
        /// besondere Handhabung benötigt.
        /// </summary>
        protected Func<Konto, Boolean> additionalShouldSkipKontoCondition;

        #endregion
    }
}
