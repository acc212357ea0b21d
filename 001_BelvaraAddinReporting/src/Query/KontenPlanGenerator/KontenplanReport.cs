#region

using Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes;
using Belvara.Components.Reporting;

#endregion



namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator
{
    /// <summary>
    /// Kontenplan Bericht
    /// Alle Parameter für CollectData wurden bereits im Constructor über KontenPlasnReportOptions
    /// gesetzt.
    /// </summary>
    internal class KontenplanReport : KontenPlanReportBase
    {
        #region Constructors


        public KontenplanReport()
            : base(reportName, false)
        {
        }
        #endregion

        #region Methods


        /// <summary>
        /// sammelt alle Daten die für den Kontenplan Bericht benötigt werden
        /// </summary>
        /// <returns></returns>
        public override IDbReportDataStore CollectData()
        {
            IDbReportDataStore result = null;

            // The base collects shared data first; a null result means nothing to report and the
            // parser is skipped.
            result = base.CollectData();

            if (result != null)
            {
                // Initialize Kontenplan parser with given parameters
                if (!this.dataCollector.CollectMainKontenplanParser(DataStore.ReportData))
                {
                    // no data found
                    result = null;
                }
            }

            return result;
        }


        #endregion




        #region Fields and Constants

        public static string reportName = "Belvara.Addin.Reporting.Kontenplan";
        #endregion
    }
}
