/*
 * Loads the Liqplan report's data into its DataStore. CollectBaseData hands the report's options
 * to the store. CollectLicPlanData puts a new LiqPlan entry into the store and lets it read
 * through the report's DbAccess. The constructor copies both references from the report once, so
 * later changes on the report aren't seen here.
 */
using System.Windows.Forms;
using log4net;
using log4net.Appender;
using Belvara.Addin.Reporting.Helper;
using Belvara.Addin.Reporting.ReportData;
using static Belvara.Addin.Reporting.ReportData.ProcessDataCodeInterpreter;
using Belvara.Business.Domain;
using Belvara.Business.ExternalAddress;
using Belvara.Components.Reporting;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes
{
    public class DataCollector
    {
        private DbAccess dbAccess;
        private LiqplanReportBase dbReport;
        private DataStore dataStore;

        #region ctor
        public DataCollector(LiqplanReportBase dbReport)
        {
            this.dbAccess = dbReport.DbAccess;
            this.dbReport = dbReport;
            this.dataStore = dbReport.DataStore;
        }
        #endregion ctor

        #region external data acquisition
        public bool CollectBaseData()
        {
            bool ok = true;

            this.dataStore.ReportOptions = this.dbReport.LiqplanReportOptions;

            return ok;
        }

        public bool CollectLicPlanData()
        {
            // Storing through the indexer gives the LiqPlan its DataStore before CollectData runs,
            // and any earlier LiqplanData entry is replaced.
            this.dataStore[ProcessDataTable.LiqplanData] = new Belvara.Addin.Reporting.ReportData.LiqPlan(ProcessDataTable.LiqplanData);
            return ((Belvara.Addin.Reporting.ReportData.LiqPlan)this.dataStore[ProcessDataTable.LiqplanData]).CollectData(dbAccess);
        }
        #endregion
    }
}
