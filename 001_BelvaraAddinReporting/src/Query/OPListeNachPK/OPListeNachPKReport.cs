/*
 * Runs the open item list per PK as a database report. CollectData opens database access from the
 * mandate configuration, then wraps the options, loads settings, and builds the currency
 * calculator, data store and external address finder. Only then does it hand itself to a
 * DataCollector, which reaches these through the report's properties. If collection fails, null is
 * returned in place of the data store.
 */
using Belvara.Business.ExternalAddress;
using Belvara.Business.Waehrung;
using Belvara.Components.Reporting;
using Belvara.Components.Utility;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;

namespace Belvara.Addin.Reporting.Query.OPListeNachPK
{
    internal class OPListeNachPKReport : AbstractDbReport
    {
        public static string reportName = "Belvara.Addin.Reporting.OPListeNachPK";


        private ReportOptions reportOptions;
        private DataStore dataStore;
        private Business.Domain.Einstellungen einstellungen;
        private WaehrungsRechner waehrungsRechner;
        private IExterneAdresseFinder externeAdresseFinder;


        public OPListeNachPKReport()
            : base(reportName)
        {
        }


        public DbAccess DbAccess { get; set; }

        public ReportOptions OPListeReportOptions
        {
            get { return reportOptions; }
        }

        public Business.Domain.Einstellungen Einstellungen
        {
            get { return einstellungen; }
        }


        public DataStore DataStore
        {
            get { return dataStore; }
        }


        public WaehrungsRechner WaehrungsRechner
        {
            get { return waehrungsRechner; }
        }


        public IExterneAdresseFinder ExterneAdresseFinder
        {
            get { return externeAdresseFinder; }
        }


        public override IDbReportDataStore CollectData()
        {
            // Every later step uses this access, so it must exist first; the settings loaded next
            // feed both the currency calculator and the address finder.
            DbAccess = DbAccessFactory.CreateDbAccess(base.MandateConfiguration);
            reportOptions = new ReportOptions(this.ReportOptions);
            einstellungen = DalObjectFactory.CreateEinstellungFinder(DbAccess).FindAll();
            waehrungsRechner = new WaehrungsRechner(einstellungen, DbAccess);

            dataStore = new DataStore(this);
            dataStore.Einstellungen = einstellungen;
			externeAdresseFinder = DalObjectFactory.CreateExterneAdresseFinder(DbAccess, einstellungen);

            DataCollector dataCollector = new DataCollector(this);
            bool retVal = dataCollector.CollectData();

			// A false result from the collector means no data store is returned, even though one
			// was built.
			if (retVal)
			{
				return dataStore;
			}
			else
			{
				return null;
			}
		}
		protected override void Dispose(bool invokeDisposeOnDisposableObjects)
		{
			if (!Disposed)
			{
				// The references are cleared whether or not they were disposed here, so the report
				// holds neither afterwards.
				if (invokeDisposeOnDisposableObjects)
				{
					DbAccess?.Dispose();
					externeAdresseFinder?.Dispose();
				}
				if (DbAccess != null)
				{
					DbAccess = null;
				}
				if (externeAdresseFinder != null)
				{
					externeAdresseFinder = null;
				}

				base.Dispose(invokeDisposeOnDisposableObjects);
			}
		}
	}
}
