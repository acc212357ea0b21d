#region

using Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes;
using Belvara.Components.Reporting;

#endregion



namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator
{
    /// <summary>
    /// Erfolgsrechnung Bericht
    /// Alle Parameter für CollectData wurden bereits im Constructor über KontenPlasnReportOptions
    /// gesetzt.
    /// </summary>
    internal class ErfolgsrechnungReport : KontenPlanReportBase
    {
        #region Constructors

        public ErfolgsrechnungReport()
            : base (reportName, false)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// sammelt alle Daten die für den Erfolgsrechnung Bericht benötigt werden
        /// </summary>
        /// <returns></returns>
        public override IDbReportDataStore CollectData()

        {
            IDbReportDataStore result = null;

            result = base.CollectData();

            if (result != null)
            {
                // Initialize current year parser with given parameters
                bool ok = this.dataCollector.CollectMainKontenplanParser(DataStore.ReportData);

                // Initialize previous year parser, if needed
                if (ok && KontenPlanReportOptions.VorjahresdatenInUse)
                {
                    // False here versus true for the balance sheet; this flag is the only
                    // difference between the two reports.
                    ok = this.dataCollector.GenerateVorjahresKontenplanParser(DataStore.ReportData, false);
                }

                // Created VertikalVergleichswertRechner
                if (ok && !KontenPlanReportOptions.OhneSpalteProzentvergleich)
                {
                    // The percentage column calculator is built only when that column is shown;
                    // its failure also returns null.
                    ok = this.dataCollector.CreateVertikalVergleichswertRechner(DataStore.ReportData);
                }

                if (!ok)
                {
                    result = null;
                }
            }

            return result;
        }
        #endregion
        #region Fields and Constants

        public static string reportName = "Belvara.Addin.Reporting.Erfolgsrechnung";
        #endregion
    }
}
