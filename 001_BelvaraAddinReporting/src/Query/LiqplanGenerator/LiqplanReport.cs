/*
 * Liqplan report: the base collection runs first, then the LiqPlan data is loaded into the
 * resulting store.
 */
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes;
using Belvara.Components;
using Belvara.Components.Reporting;
using Belvara.Components.UI;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator
{
    public class LiqplanReport : LiqplanReportBase
    {
        public static string reportName = "Belvara.Addin.Reporting.Liqplan";
        
        public LiqplanReport() : base(reportName) { }

        public override IDbReportDataStore CollectData()
        {
            BusyStateHelper.SetBusyState();
          
            // LiqPlan data is loaded only when the base collection produced a store. The bool from
            // CollectLicPlanData is not checked, so the store is returned either way.
            IDbReportDataStore dbReportDataStore = base.CollectData();
            if (dbReportDataStore != null)
            {
                dataCollector.CollectLicPlanData();
            }
            return dbReportDataStore;
        }

        /// <summary>
        /// Does nothing once Disposed. DbAccess is disposed only when the flag is true, but it is
        /// cleared in both cases.
        /// </summary>
        protected override void Dispose(bool invokeDisposeOnDisposableObjects)
        {
            if (this.Disposed)
                return;

            if (invokeDisposeOnDisposableObjects)
            {
                if (DbAccess != null) DbAccess.Dispose();
            }

            if (DbAccess != null) DbAccess = null;
            base.Dispose(invokeDisposeOnDisposableObjects);
        }
    }
}
