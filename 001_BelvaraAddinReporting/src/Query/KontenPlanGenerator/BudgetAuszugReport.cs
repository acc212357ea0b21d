#region

using Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes;
using Belvara.Components.Reporting;

#endregion



namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator
{
    /// <summary>
    /// Budget-Auszug Bericht.
    /// Alle Parameter für CollectData wurden bereits im Constructor über KontenPlasnReportOptions
    /// gesetzt.
    /// </summary>
    internal class BudgetAuszugReport : KontenPlanReportBase
    {
        #region Constructors

        /// <summary>
        /// Only this report passes true to the base constructor among those shown.
        /// </summary>
        public BudgetAuszugReport() 
            : base (reportName, true)
        {
        }
        #endregion



        #region Methods

        /// <summary>
        /// sammelt alle Daten die für den BudgetAuszug Bericht benötigt werden
        /// </summary>
        /// <returns></returns>
        public override IDbReportDataStore CollectData()
        {
            IDbReportDataStore result = null;

            result = base.CollectData();

            if (result != null)
            {
                // create kontenplan parser for main result calculation
                bool ok = this.dataCollector.CollectMainKontenplanParser(DataStore.ReportData);

                // The comparison budget parser is built only when the excerpt is not a value
                // comparison.
                if (ok && !KontenPlanReportOptions.BudgetauszugIstWertVergleich)
                {
                    // create kontenplan parser for source of budget calculation
                    ok = this.dataCollector.CollectMainVergleichsBudgetParser(DataStore.ReportData);
                }

                if (ok)
                {
                    // The period parser also receives the report filter and runs last, after both
                    // parsers it may rely on.
                    ok = this.dataCollector.GeneratePeriodenKontenplanParser_BudgetAuszug(DataStore.ReportData, DataStore.DbReport.Filter);
                }

                // Any failed step turns the result into null, so partial data is never returned.
                if (!ok)
                {
                    result = null;
                }
            }

            return result;
        }
        #endregion




        #region Fields and Constants

        public static string reportName = "Belvara.Addin.Reporting.BudgetAuszug";



		#endregion
	}
}
