/*
 * Sets up a database-backed report. CollectData opens database access for the configured mandate
 * and wraps the report's option store. It then builds the DataStore and DataCollector, which read
 * these through the public getters, and returns the store once base data is collected.
 */
using Belvara.Components.Reporting;
using Belvara.DAL.DbAccess;
using Belvara.DataModel;
using Belvara.Components.UI;

namespace Belvara.Addin.Reporting.Query.BuchungenGenerator.Classes
{
    public class BuchungenReportBase : AbstractDbReport
    {
        protected DbAccess dbAccess;
        protected ReportOptions reportOptions;
        protected DataStore dataStore;
        protected DataCollector dataCollector;
        
        public BuchungenReportBase(string reportName) : base(reportName)
        {
        }

        public DbAccess DbAccess { get { return this.dbAccess; } }
        public DataStore DataStore { get { return this.dataStore; } }
        public ReportOptions BuchungenReportOptions { get { return this.reportOptions; } }

        public override IDbReportDataStore CollectData()
        {
            IDbReportDataStore retVal = null;
            
            this.dbAccess = DbAccessFactory.CreateDbAccess(MandateConfiguration);
            this.reportOptions = new ReportOptions(ReportOptions);
            // DataStore must exist before DataCollector, because its constructor copies DbAccess
            // and DataStore from this report; swapping the lines would hand it a null store.
            this.dataStore = new DataStore(this);
            this.dataCollector = new DataCollector(this);

            if (dataCollector.CollectBaseData())
                retVal = dataStore;
            return retVal;
        }
    }
}
