/*
 * Runs the report's data collection. CollectData opens a database connection for the mandate,
 * wraps the base options in ReportOptions, creates the DataStore and lets a DataCollector fill it.
 * Dispose later releases the connection.
 */
namespace Belvara.Addin.Reporting.Query.UmsatzlistenGenerator.Classes
{
    using Belvara.Components.Reporting;
    using Belvara.DAL.DbAccess;
    using Belvara.Components.Utility;

    internal class UmsatzlistenBase : AbstractDbReport
    {
        private DataStore dataStore;

        private ReportOptions reportOptions;

        public UmsatzlistenBase(string reportName)
            : base(reportName)
        {
        }

        public DbAccess DbAccess { get; set; }

        public ReportOptions UmsatzlistenReportOptions { get { return this.reportOptions; } }

        public DataStore DataStore { get { return this.dataStore; } }

        /// <summary>
        /// UmsatzlistenReportOptions and DataStore stay null until this runs.
        /// </summary>
        public override IDbReportDataStore CollectData()
        {
            this.DbAccess = DbAccessFactory.CreateDbAccess(this.MandateConfiguration);
            this.reportOptions = new ReportOptions(base.ReportOptions);
            this.dataStore = new DataStore(this);

            // DataStore and DataCollector both receive this report, so the connection and options
            // are assigned first. A false result returns null instead of the store.
            if (new DataCollector(this).CollectData())
            {
                return this.dataStore;
            }

            return null;
        }

        protected override void Dispose(bool invokeDisposeOnDisposableObjects)
        {
            if (Disposed)
            {
                return;
            }

            // The connection is disposed only when the flag asks for it, but the reference is
            // cleared in both cases.
            if (invokeDisposeOnDisposableObjects && this.DbAccess != null)
            {
                this.DbAccess.Dispose();
            }

            if (this.DbAccess != null)
            {
                this.DbAccess = null;
            }

            base.Dispose(invokeDisposeOnDisposableObjects);
        }
    }
}
