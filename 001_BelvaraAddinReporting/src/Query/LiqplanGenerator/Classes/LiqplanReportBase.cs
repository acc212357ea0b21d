/*
 * Base report for the liquidity plan: CollectData opens database access for the mandate, wraps the
 * raw report options, then builds the data store and the collector around this report and returns
 * the store only when base data collection succeeds.
 */
using log4net;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Zahlungslauf;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;
using Belvara.Business.Domain;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.DebiKrediDetail;
using Belvara.Components.Reporting;
using Belvara.Business;
using Belvara.Components;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes
{
    public class LiqplanReportBase : AbstractDbReport
    {
        protected DbAccess dbAccess;
        protected DataStore dataStore;
        protected DataCollector dataCollector;
        protected ReportOptions reportOptions;

        public LiqplanReportBase(string reportName) : base(reportName)
        {

        }

        public DbAccess DbAccess { get => this.dbAccess; set => this.dbAccess = value; }
        public DataStore DataStore { get => this.dataStore; }
        public ReportOptions LiqplanReportOptions { get => reportOptions; }

        public override IDbReportDataStore CollectData()
        {
            // These fields are set before DataStore and DataCollector are built, so both receive a
            // report whose dbAccess and reportOptions are already assigned.
            this.dbAccess = DbAccessFactory.CreateDbAccess(this.MandateConfiguration);
            this.reportOptions = new ReportOptions(this.ReportOptions);
            dataStore = new DataStore(this);
            dataCollector = new DataCollector(this);

            if (dataCollector.CollectBaseData() == true)
            {
                return this.dataStore;
            }

            // A failed base collection yields null instead of a partly filled store, so callers
            // must check the result.
            return null;

        }


    }
}
