/*
 * Collects the data for the Bilanz report. It first runs the base collection, then builds parsers
 * on the shared data collector over DataStore.ReportData. The steps form a chain guarded by ok:
 * the main parser always runs, the previous-year parser only when previous-year data is in use,
 * and the vertical comparison calculator unless the percentage column is switched off. A failure
 * at any step turns the whole result into null.
 */
#region

using Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes;
using Belvara.Components.Reporting;

#endregion



namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator
{
    /// <summary>
    /// Bilanz Bericht
    /// </summary>
    internal class BilanzReport : KontenPlanReportBase
    {
        #region Constructors

        /// <summary>
        /// Passes the static reportName and false to the base constructor.
        /// </summary>
        public BilanzReport() 
            : base (reportName, false)
        {
        }
        #endregion



        #region Methods

        /// <summary>
        /// sammelt alle Daten die für den Bilanz Bericht benötigt werden
        /// </summary>
        /// <returns></returns>
        public override IDbReportDataStore CollectData()
        {
            IDbReportDataStore result = null;

            result = base.CollectData();

            if (result != null)
            {
                // Initialize Bilanz parser with given parameters
                bool ok = this.dataCollector.CollectMainKontenplanParser(DataStore.ReportData);

                // Initialize previous year parser, if needed
                if (ok && KontenPlanReportOptions.VorjahresdatenInUse)
                {
                    // Passes true as the second argument, where the Erfolgsrechnung report passes
                    // false for the same call.
                    ok = this.dataCollector.GenerateVorjahresKontenplanParser(DataStore.ReportData, true);
                }

                // Created VertikalVergleichswertRechner
                if (ok && !KontenPlanReportOptions.OhneSpalteProzentvergleich)
                {
                    // Runs only while the chain is still ok and the percentage column is wanted.
                    ok = this.dataCollector.CreateVertikalVergleichswertRechner(DataStore.ReportData);
                }

                if (!ok)
                {
                    // A null result tells the caller that no report data is available, even though
                    // the base collection succeeded.
                    result = null;
                }
            }

            return result;
        }
        #endregion




        #region Fields and Constants

        public static string reportName = "Belvara.Addin.Reporting.Bilanz";
        #endregion
    }
}
