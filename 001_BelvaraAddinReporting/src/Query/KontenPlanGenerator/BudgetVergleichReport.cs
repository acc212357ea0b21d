#region

using Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes;
using Belvara.Components.Reporting;

#endregion



namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator
{
    /// <summary>
    /// Budget-Vergleich Bericht
    /// Alle Parameter für CollectData wurden bereits im Constructor über KontenPlasnReportOptions
    /// gesetzt.
    /// </summary>
    internal class BudgetVergleichReport : KontenPlanReportBase
    {
        #region Constructors

        public BudgetVergleichReport()
            : base (reportName, false)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// sammelt alle Daten die für den Budget Vergleich Bericht benötigt werden
        /// </summary>
        /// <returns></returns>
        public override IDbReportDataStore CollectData()
        {
            IDbReportDataStore result = null;

            result = base.CollectData();

            if (result != null)
            {
                // Initialize parsers with given parameters

                int budgetIDPeriode1 = KontenPlanReportOptions.BudgetVergleichBudgetIDPeriode1;
                // With forecast, both periods use the budget id of period 1, so the forecast
                // compares one budget over two date ranges.
                int budgetIDPeriode2 = KontenPlanReportOptions.BudgetVergleichBudgetIDPeriode2;

                if (KontenPlanReportOptions.MitBudgetForecast) // Beim Budget-Forcast muss Periode2 mit dem grösseren Datum für Parser1 benützt werden.
                {
                    budgetIDPeriode2 = KontenPlanReportOptions.BudgetVergleichBudgetIDPeriode1;
                }

                bool ok;

                // The more recent period always goes to the main parser; equal start dates take
                // the else branch with period 1 as main.
                if (KontenPlanReportOptions.BudgetPeriode1VonDatumUTC < KontenPlanReportOptions.BudgetPeriode2VonDatumUTC) // Das aktuellere Datum immer für Parser1
                {
                    if (KontenPlanReportOptions.MitBudgetForecast)
                    {
                        // Forecast with period 2 later: the later dates of period 2 drive the main
                        // parser.
                        ok = this.dataCollector.CollectMainKontenplanParser_BudgetVergleich(DataStore.ReportData, budgetIDPeriode1, KontenPlanReportOptions.BudgetPeriode2VonDatumUTC, KontenPlanReportOptions.BudgetPeriode2BisDatumUTC);
                        if (ok)
                        {
                            ok = this.dataCollector.CollectVergleichsKontenplanParser_BudgetVergleich(DataStore.ReportData, budgetIDPeriode2, KontenPlanReportOptions.BudgetPeriode1VonDatumUTC, KontenPlanReportOptions.BudgetPeriode1BisDatumUTC);
                        }
                    }
                    else
                    {
                        // Without forecast, period 2 with its own budget id drives the main parser,
                        // and period 1 with its own id is the comparison.
                        ok = this.dataCollector.CollectMainKontenplanParser_BudgetVergleich(DataStore.ReportData, budgetIDPeriode2, KontenPlanReportOptions.BudgetPeriode2VonDatumUTC, KontenPlanReportOptions.BudgetPeriode2BisDatumUTC);
                        if (ok)
                        {
                            ok = this.dataCollector.CollectVergleichsKontenplanParser_BudgetVergleich(DataStore.ReportData, budgetIDPeriode1, KontenPlanReportOptions.BudgetPeriode1VonDatumUTC, KontenPlanReportOptions.BudgetPeriode1BisDatumUTC);
                        }
                    }
                }
                else
                {
                    // Period 1 starts at or after period 2, so each id stays with its own dates.
                    ok = this.dataCollector.CollectMainKontenplanParser_BudgetVergleich(DataStore.ReportData, budgetIDPeriode1, KontenPlanReportOptions.BudgetPeriode1VonDatumUTC, KontenPlanReportOptions.BudgetPeriode1BisDatumUTC);
                    if (ok)
                    {
                        ok = this.dataCollector.CollectVergleichsKontenplanParser_BudgetVergleich(DataStore.ReportData, budgetIDPeriode2, KontenPlanReportOptions.BudgetPeriode2VonDatumUTC, KontenPlanReportOptions.BudgetPeriode2BisDatumUTC);
                    }
                }

                // Failure of either parser discards the whole result.
                if (!ok)
                {
                    result = null;
                }
            }

            return result;
        }
		#endregion
		#region Fields and Constants

		public static string reportName = "Belvara.Addin.Reporting.BudgetVergleich";



		#endregion
	}
}
