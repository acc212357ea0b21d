/*
 * Shared set-up for the booking-list reports. CollectData opens a database access from the mandate
 * configuration, wraps the raw report options and then creates the DataStore and DataCollector,
 * both of which read these fields back through the public properties. It returns the data store
 * only when CollectBaseData succeeds, so derived reports check for null before asking the
 * protected dataCollector for bookings. Dispose releases the database access.
 */
using Belvara.Components.Reporting;
using Belvara.DAL.DbAccess;

namespace Belvara.Addin.Reporting.Query.BuchungslisteGenerator.Classes
{
    public class BuchungslisteReportBase : AbstractDbReport
    {
        #region Fields

        protected DbAccess dbAccess;
        protected ReportOptions reportOptions;
        protected DataStore dataStore;
        protected DataCollector dataCollector;

        #endregion

        #region Construction and Destruction

        public BuchungslisteReportBase(string reportName)
            : base(reportName)
        {
        }

        #endregion

        #region Properties

        public DbAccess DbAccess
        {
            get { return dbAccess; }
        }

        public DataStore DataStore
        {
            get { return dataStore; }
        }

        public ReportOptions BuchungslisteReportOptions
        {
            get { return reportOptions; }
        }

        #endregion

        #region Methods

        public override IDbReportDataStore CollectData()
        {
            // Keep this order: DataCollector's constructor reads DbAccess and DataStore, so both
            // must be assigned before it is created.
            dbAccess = DbAccessFactory.CreateDbAccess(MandateConfiguration);
            reportOptions = new ReportOptions(ReportOptions);
            dataStore = new DataStore(this);
            dataCollector = new DataCollector(this);

            if ( dataCollector.CollectBaseData() )
            {
                return dataStore;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region IDisposable Members

        protected override void Dispose(bool invokeDisposeOnDisposableObjects)
        {
            if ( Disposed ) return;

            // The access is disposed only when owned objects are to be disposed, but the reference
            // is cleared in both cases.
            if ( invokeDisposeOnDisposableObjects && null != dbAccess )
            {
                dbAccess.Dispose();
            }
            if ( null != dbAccess )
            {
                dbAccess = null;
            }

            base.Dispose(invokeDisposeOnDisposableObjects);
        }

        #endregion
    }
}
