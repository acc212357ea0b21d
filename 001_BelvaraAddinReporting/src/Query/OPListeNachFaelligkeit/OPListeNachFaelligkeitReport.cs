/*
 * Builds this report's data. CollectData opens DbAccess from MandateConfiguration and wraps the
 * options. It then loads the Einstellungen and builds from them a WaehrungsRechner and an
 * ExterneAdresseFinder. Finally it lets a DataCollector fill a fresh DataStore. The read-only
 * properties expose these objects and stay null until CollectData has run. Dispose releases
 * DbAccess and the address finder.
 */
using System.Windows.Forms;
using log4net;
using Belvara.Addin.Reporting.Helper;
using Belvara.Business.Domain;
using Belvara.Business.ExternalAddress;
using Belvara.Business.Waehrung;
using Belvara.Components;
using Belvara.Components.Reporting;
using Belvara.Components.Utility;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;

namespace Belvara.Addin.Reporting.Query.OPListeNachFaelligkeit
{
    internal class OPListeNachFaelligkeitReport : AbstractDbReport
    {
        public static string reportName = "Belvara.Addin.Reporting.OPListeNachFaelligkeit";
        private ReportOptions reportOptions;
        private DataStore dataStore;
        private Einstellungen einstellungen;
        private WaehrungsRechner waehrungsRechner;
        private IExterneAdresseFinder externeAdresseFinder;
       
        public OPListeNachFaelligkeitReport() : base(reportName) { }

        #region additional properties

        /// <summary>
        /// This property is publicly settable, but CollectData overwrites it with a new instance on
        /// each run.
        /// </summary>
        public Belvara.DAL.DbAccess.DbAccess DbAccess { get; set; }

        public ReportOptions OPListeReportOptions
        {
            get
            {
                return this.reportOptions;
            }
        }

        public Einstellungen Einstellungen
        {
            get { return this.einstellungen; }
        }

        public DataStore DataStore
        {
            get
            {
                return this.dataStore;
            }
        }

        public WaehrungsRechner WaehrungsRechner
        {
            get { return this.waehrungsRechner;
            }
        }

        public IExterneAdresseFinder ExterneAdresseFinder
        {
            get { return this.externeAdresseFinder; }
        }

        #endregion additional properties

        public override IDbReportDataStore CollectData()
        {
                this.DbAccess = DbAccessFactory.CreateDbAccess(MandateConfiguration);
                // Wraps the base class's option store in the typed ReportOptions of this
                // namespace.
                this.reportOptions = new ReportOptions(this.ReportOptions);
                einstellungen = Belvara.DAL.DbAccess.DalObjectFactory.CreateEinstellungFinder(this.DbAccess).FindAll();

                // WaehrungsRechner and the ExterneAdresseFinder both take einstellungen and
                // DbAccess, so those two are set up first.
                this.waehrungsRechner = new WaehrungsRechner(this.einstellungen, this.DbAccess);
                this.dataStore = new DataStore(this);
                this.dataStore.Einstellungen = einstellungen;
               
                this.externeAdresseFinder = DalObjectFactory.CreateExterneAdresseFinder(this.DbAccess, this.einstellungen);

                // The collector gets the report itself, and every property it could read is
                // already assigned above this point.
                DataCollector dataCollector = new DataCollector(this);
                // A false result from CollectData yields null rather than the partly filled store.
                if (dataCollector.CollectData())
                {
                    return dataStore;
                }
                else
                {
                    return null;
                }
        }

        /// <summary>
        /// Returns at once when already disposed. The owned objects are disposed only when the flag
        /// is true, but both references are cleared either way.
        /// </summary>
        protected override void Dispose(bool invokeDisposeOnDisposableObjects)
        {
            if (this.Disposed)
                return;

            if (invokeDisposeOnDisposableObjects)
            {
                if (DbAccess != null) DbAccess.Dispose();
                if (this.externeAdresseFinder != null) externeAdresseFinder.Dispose();
            }

            if (DbAccess != null) DbAccess = null;
            if (this.externeAdresseFinder != null) externeAdresseFinder = null;
            base.Dispose(invokeDisposeOnDisposableObjects);
        }
    }
}
