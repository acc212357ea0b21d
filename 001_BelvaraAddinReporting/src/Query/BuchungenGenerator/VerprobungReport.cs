/*
 * Names the MWStVerprobung report, shows the busy state and, after the base class has collected
 * settings and options, loads the MWStVerprobung data; when base collection returns null that step
 * is skipped and null is passed on.
 */
using Belvara.Addin.Reporting.Query.BuchungenGenerator.Classes;
using Belvara.Components.Reporting;
using Belvara.Components.UI;

namespace Belvara.Addin.Reporting.Query.BuchungenGenerator
{
    public class VerprobungReport:BuchungenReportBase
    {
        public static string reportName = "Belvara.Addin.Reporting.MWStVerprobung";

        public VerprobungReport()
            : base(reportName)
        {
        }

        public override IDbReportDataStore CollectData()
        {
            BusyStateHelper.SetBusyState();
            IDbReportDataStore retVal = null;

            retVal = base.CollectData();
            if (retVal != null)
            {
                dataCollector.CollectMWStVerprobung();
            }
            return retVal;
        }
    }
}
