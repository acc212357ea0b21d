/*
 * Base for the chart-of-accounts reports: CollectData opens a database access for the mandate
 * configuration, copies the report options, creates the DataStore and a DataCollector over the
 * connection, and returns the store only when the collector's base data load succeeds. Dispose
 * releases the database access.
 */
using Belvara.Components.Reporting;
using Belvara.DAL;
using Belvara.DAL.DbAccess;

namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes
{
    internal class KontenPlanReportBase : AbstractDbReport
    {
        private ReportOptions reportOptions;
        private DataStore dataStore;

        protected DataCollector dataCollector;

        public KontenPlanReportBase(string reportName, bool isBudgetReport = false) : base(reportName)
        {
            this.isBudgetReport = isBudgetReport;
        }

        public DbAccess DbAccess { get; set; }

        public ReportOptions KontenPlanReportOptions
        {
            get { return reportOptions; }
        }

        public DataStore DataStore
        {
            get { return dataStore; }
        }

        /// <summary>
        /// Fixed at construction through the optional constructor argument.
        /// </summary>
        public readonly bool isBudgetReport;


        public override IDbReportDataStore CollectData()
        {
            DbAccess = DbAccessFactory.CreateDbAccess(MandateConfiguration);
            // Options and store are assigned before the collector is built, so the
            // KontenPlanReportOptions and DataStore properties already hold them when the
            // collector receives this report.
            reportOptions = new ReportOptions(ReportOptions);
            dataStore = new DataStore(this);
            dataCollector = new DataCollector(DbAccess.DbConnection, this);
            if (dataCollector.CollectBaseData())
            {
                return dataStore;
            }
            // A failed base load returns null rather than the store; the database access stays
            // open until Dispose.
            return null;
        }

        protected override void Dispose(bool invokeDisposeOnDisposableObjects)
        {
            if (Disposed)
            {
                return;
            }
            // DbAccess is disposed only when asked to, but the reference is cleared in both cases
            // before the base class runs.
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
            base.Dispose(invokeDisposeOnDisposableObjects);
        }
    }
}
