/*
 * Sets up debtor and creditor reports. CollectData creates a database access from the mandate
 * configuration, wraps the report options and then builds the DataStore and DataCollector, which
 * read these fields back through the properties. Because of that, the order of the assignments
 * must stay. The data store is returned only when CollectBaseData succeeds, otherwise null.
 */
using Belvara.Components.Reporting;
using Belvara.DAL.DbAccess;


namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes
{
    public class DebiKrediReportBase : AbstractDbReport
    {
        #region Fields

        protected DbAccess dbAccess;
        protected ReportOptions reportOptions;
        protected DataStore dataStore;
        protected DataCollector dataCollector;

        #endregion

        #region Construction and Destruction

        public DebiKrediReportBase(string reportName) : base(reportName)
        { }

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

        public ReportOptions DebiKrediReportOptions
        {
            get { return reportOptions; }
        }

        #endregion

        #region Methods

        public override IDbReportDataStore CollectData()
        {
            // DbAccess and DataStore must be set before the DataCollector below is constructed.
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
            // is cleared in both cases; once Disposed is set, the method returns at once.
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
