/*
 * Collects data for the PKAdress report: after the busy state is set and pending window messages
 * are processed, the base CollectData supplies the store, which is returned only if
 * dataCollector.Collect_PKAdressList succeeds with the report options.
 */
using System.Collections.Generic;
using Belvara.Components.Reporting;
using Belvara.DataModel;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes;
using Belvara.Components.UI;
using System.Windows.Forms;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator
{
    public class PKAdressReport : DebiKrediReportBase
    {
        public static string reportName = "Belvara.Addin.Reporting.PKAdress";

        public PKAdressReport()
            : base(reportName)
        {
        }

        public override IDbReportDataStore CollectData()
        {
            BusyStateHelper.SetBusyState();
            // Application.DoEvents lets the UI handle queued messages before the collection
            // occupies the thread.
            Application.DoEvents();

            IDbReportDataStore dataStore = null;
            // Starts false, so a null store from the base also ends in a null result.
            bool collectData = false;
            dataStore = base.CollectData();
            if (dataStore != null)
            {
                collectData = dataCollector.Collect_PKAdressList(this.reportOptions);
            }

            if (!collectData)
            {
                dataStore = null;
            }
            return dataStore;
        }

        public static void ReportOptionsFilter(ref List<ReportData.Aggregate.PkAdressAggregat> pKAuszug, ReportOptions reportOptions)
        {
            var ohneEinmalkundeOderInaktive = reportOptions.OhneEinmalkundenOderInaktive;
            var pkFilterMitNullsaldoUnterdruecken = reportOptions.PK_Filter_MitNullsaldo_Unterdruecken;
        }
    }
}
