/*
 * Drives the open-items report. CollectData opens database access for the mandate configuration
 * and wraps the raw options in ReportOptions. It then loads the settings and builds the currency
 * calculator, the data store and the external address finder. Finally it hands the report itself
 * to a DataCollector, which can reach these objects through the public properties. The data store
 * is returned only when the collector reports success, otherwise null. Dispose releases the
 * database access and the address finder.
 */
using Belvara.Components;
using Belvara.DAL.DbAccess;
using Belvara.Business.Domain;
using Belvara.Components.Reporting;
using Belvara.Components.Utility;
using Belvara.DAL.Finder;
using Belvara.Business.Waehrung;
using Belvara.Components.Database;

namespace Belvara.Addin.Reporting.Query.OPListe
{
    class OPListeReport : AbstractDbReport
    {
        private ReportOptions reportOptions;
        private DataStore dataStore;
        /// <summary>
        /// Passed to the base constructor as the report's name.
        /// </summary>
        public static string reportName = "Belvara.Addin.Reporting.OPListe";
        private Einstellungen einstellungen = null;
        private WaehrungsRechner waehrungsRechner = null;

        private IExterneAdresseFinder externeAdresseFinder;

        public OPListeReport()
            : base(reportName)
        {
        }

        public Belvara.DAL.DbAccess.DbAccess DbAccess
        {
            get;
            set;
        }

        public ReportOptions OPListeReportOptions
        {
            get { return this.reportOptions; }
        }

        public Einstellungen Einstellungen
        {
            get { return this.einstellungen; }
        }

        public DataStore DataStore
        {
            get { return this.dataStore; }
        }

        public WaehrungsRechner WaehrungsRechner
        {
            get { return this.waehrungsRechner; }
        }

        public IExterneAdresseFinder ExterneAdresseFinder
        {
            get { return this.externeAdresseFinder; }
        }

        /// <summary>
        /// All the properties above return null until this method has run.
        /// </summary>
        public override IDbReportDataStore CollectData()
        {
            this.DbAccess = DbAccessFactory.CreateDbAccess(this.MandateConfiguration);
            this.reportOptions = new ReportOptions(this.ReportOptions);
            this.einstellungen = DalObjectFactory.CreateEinstellungFinder(this.DbAccess).FindAll();
            this.waehrungsRechner = new WaehrungsRechner(this.einstellungen, this.DbAccess);
            this.dataStore = new DataStore(this);
            // Settings are set on the store after construction, in addition to the report
            // reference it receives.
            this.dataStore.Einstellungen = this.einstellungen;
            this.externeAdresseFinder = DalObjectFactory.CreateExterneAdresseFinder(this.DbAccess, this.einstellungen);

            // Every shared object is assigned before the collector is created, so whatever it
            // reads through the properties is already set.
            DataCollector dataCollector = new DataCollector(this);

            if (dataCollector.CollectData())
            {
                return this.dataStore;
            }

            // A failed collection yields null rather than a partly filled store.
            return null;
        }

        protected override void Dispose(bool invokeDisposeOnDisposableObjects)
        {
            // A second call returns at once, so resources are not disposed twice.
            if (this.Disposed)
            {
                return;
            }

            // The two objects are disposed only when the flag is set. Their references are cleared
            // below in either case.
            if (invokeDisposeOnDisposableObjects)
            {
                if (this.DbAccess != null)
                {
                    this.DbAccess.Dispose();
                }

                if (this.externeAdresseFinder != null)
                {
                    this.externeAdresseFinder.Dispose();
                }
            }

            if (this.DbAccess != null)
            {
                this.DbAccess = null;
            }

            if (this.externeAdresseFinder != null)
            {
                this.externeAdresseFinder = null;
            }

            // The base class is disposed last, after this class has released its own objects.
            base.Dispose(invokeDisposeOnDisposableObjects);
        }
    }
}
