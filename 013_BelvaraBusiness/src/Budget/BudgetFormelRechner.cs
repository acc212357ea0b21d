using System;
using Belvara.Business.Domain;
using Belvara.Components.Filter;
using Belvara.DAL.DbAccess;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using DravaLio;

namespace Belvara.Business.Budget
{
	/// <summary>
	/// Berechnung von Budget- und Budgetset-Sollwerte, basierend auf der Budget-Formel.
	/// </summary>
	public class BudgetFormelRechner : AbstractBudgetRechner
	{
		int budgetFormelID; 


		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="budgetFormelID">ID der Budget-Formel, worauf sich die Berechnungen für Budget- und Budgetset-Sollwerte beziehen.</param>
		/// <param name="filterKostenstelleId">KostenstellenID der im Filter-Kriterium eingestellten Kostenstelle, falls zutreffend. Für die Berechnung von Sollwerten sind berücksichtigt damit nur <br/>die Buchungen und Budgets, die sich auf diese Kostenstelle beziehen.</param>
		/// <param name="dbAccess">Datenbankzugriff.</param>
		public BudgetFormelRechner(int budgetFormelID, string filterKostenstelleId, DbAccess dbAccess)
			: base(budgetFormelID, dbAccess)
		{
			this.budgetFormelID = budgetFormelID;	
			AddNeededBudgets(this.budgetFormelID, filterKostenstelleId);
		}


		/// <summary>
		/// Berechnet den Budgetset-Sollwert für das angegebene Konto und den angegebenen Time-Interval (Von-Budget-Datum (inklusive), Bis-Budget-Datum (exklusive)).
		/// </summary>
		/// <param name="konto">Konto.</param>
		/// <param name="budgetUTCVon">Von-Budget-Datum, inklusive (UTC).</param>
		/// <param name="budgetUTCBis">Bis-Budget-Datum, exklusive (UTC).</param>
		/// <param name="filter">Kostenstellen-Filter mit Filterkriterien, wird nicht verwendet.</param>
		/// <returns>Berechneter Sollwert.</returns>
		public override decimal BudgetKontoTerminiert(Konto konto, DateTime budgetUTCVon, DateTime budgetUTCBis, IFilter filter)
		{
			return CalcBudgetTerminiert(konto, budgetUTCVon, budgetUTCBis);
		}


		/// <summary>
		/// Berechnet den Budget-Sollwert für die angegebene Kostenstelle und den angegebenen Time-Interval (Von-Budget-Datum (inklusive), Bis-Budget-Datum (exklusive)).
		/// </summary>
		/// <param name="kostenstelle">Kostenstelle.</param>
		/// <param name="budgetUTCVon">Von-Budget-Datum, inklusive (UTC).</param>
		/// <param name="budgetUTCBis">Bis-Budget-Datum, exklusive (UTC).</param>
		/// <param name="filter">Kostenstellen-Filter mit Filterkriterien (für die entsprechenden Budgetwerte-Berechnungen), kann auch null sein, wird nicht verwendet.</param>
		/// <returns>Berechneter Sollwert.</returns>
		public override decimal BudgetKostenstelleTerminiert(Konto kostenstelle, DateTime budgetUTCVon, DateTime budgetUTCBis, IFilter filter)
		{
			return CalcBudgetTerminiert(kostenstelle, budgetUTCVon, budgetUTCBis);
		}


		/// <summary>
		/// Fügt die Budgets, die für die Berechnung des entsprechenden Budgetset-Sollwerts erforderlich sind, der Liste an für die Berechnung erforderlichen Budgets hinzu.
		/// </summary>
		/// <param name="budgetFormelID"></param>
		/// <param name="filterKostenstelleId">KostenstellenID der im Filter-Kriterium eingestellten Kostenstelle, falls zutreffend. Für die Berechnung von Sollwerten sind berücksichtigt damit nur <br/>die Buchungen und Budgets, die sich auf diese Kostenstelle beziehen.</param>
		private void AddNeededBudgets(int budgetFormelID, string filterKostenstelleId)
		{
			// The budgets are added in the order the formula lists them; ReplaceVarWithValues
			// relies on the same order to index SingleBudgets.
			foreach (var budgetID in this.budgetInfos.InvolvierteBudgetsInBudgetFormel(budgetFormelID))
			{
				AddBudget(budgetID, filterKostenstelleId);
			}
		}

		/// <summary>
		/// Berechnet den Budget-Sollwert für den gesetzten Budget-FormelID
		/// </summary>
		/// <param name="konto">Konto.</param>
		/// <param name="budgetUTCVon">Von-Budget-Datum, inklusive (UTC).</param>
		/// <param name="budgetUTCBis">Bis-Budget-Datum, exklusive (UTC).</param>
		/// <returns>Berechneter Sollwert.</returns>
		private decimal CalcBudgetTerminiert(Konto konto, DateTime budgetUTCVon, DateTime budgetUTCBis)
		{
			string budgetSetFormel = this.budgetInfos.GetBudgetFormel(this.budgetFormelID);

			//Die Formel enthält mindestens ein Budget, welches kann mehrfach vorkommen, mit der BudgetID vorgemerkt 
			//wobei es im die BudgetNr umbenannt wird "budxx"
			budgetSetFormel = ReplaceVarWithValues(konto, budgetUTCVon, budgetUTCBis, budgetSetFormel);

			return CalcFormel(budgetSetFormel, konto.KontoID);
		}


		/// <summary>
		/// Die Formel enthält mindestens ein Budget, welches kann mehrfach vorkommen, mit der BudgetID vorgemerkt 
		/// wobei es im die BudgetNr umbenannt wird "budxx". Wird bei dieser Prozedur ersetzt mit den entsprechenden Budgetsollwerten für 
		/// das angegebene Konto bzw. die angegebene Kostenstelle, den angegebenen Time-Interval (Von-Budget-Datum (inklusive), Bis-Budget-Datum (exklusive)).
		/// </summary>
		/// <param name="konto">Konto oder Kostenstelle</param>
		/// <param name="budgetUTCVon">Von-Budget-Datum, inklusive (UTC).</param>
		/// <param name="budgetUTCBis">Bis-Budget-Datum, exklusive (UTC).</param>
		/// <param name="budgetSetFormel">Budgetset-Formel für die Berechnung.</param>
		/// <returns></returns>
		private string ReplaceVarWithValues(Konto konto, DateTime budgetUTCVon, DateTime budgetUTCBis, string budgetSetFormel)
		{
			int budgetIndex = 0;
			foreach (var budgetID in this.budgetInfos.InvolvierteBudgetsInBudgetFormel(this.budgetFormelID))
			{ 
				// A variable is "bud" plus the ID with at least two digits. Example: ID 7 becomes
				// bud07.
				string budgetNr = "bud" + budgetID.ToString("D2");

				decimal budgetValue = default(decimal);
				try
				{
					// The index only lines up with the IDs when every budget was found by
					// AddBudget; a skipped budget shifts every later value.
					var singleBudget = this.SingleBudgets[budgetIndex];
					// An account with no entries in a budget puts zero into the formula.
					if (singleBudget.GetKontoBudgetEintraege(konto.KontoID).Count > 0)
					{
						budgetValue = this.SingleBudgetKontoValue(singleBudget, konto, budgetUTCVon, budgetUTCBis, filter: null);
					}
				}
				catch (Exception ex)
				{
					budgetValue = default(decimal);
					string msg = string.Format("Exception by selecting budget value by Konto ({0}).  Msg:{1}", konto.KontoID, ex.Message);
					DravaLio.DravaLio.GetLogger(GetType()).Warn(msg, ex);
				}

				// Invariant culture keeps the decimal point, which DataTable.Compute needs when
				// parsing.
				string strBudgetValue = budgetValue.ToString(CultureInfo.InvariantCulture);

				//die Budget-Nr als Variable wird in der Formel mit den ermittelten Budgetsollwert ersetzt
				budgetSetFormel = Regex.Replace(budgetSetFormel, Regex.Escape(budgetNr) + @"(?!\d)", strBudgetValue);

				budgetIndex++;
			}

			return budgetSetFormel;
		}


		/// <summary>
		/// Berechnet die Formel und returniert den Wert als decimal
		/// </summary>
		/// <param name="budgetSetFormel"></param>
		/// <param name="kontoID"></param>
		/// <returns></returns>
		private decimal CalcFormel(string budgetSetFormel, string kontoID)
		{
			decimal sollBudgetWert = default(decimal);

			try
			{
				var dt = new DataTable();
				// DataTable.Compute evaluates the expression. A malformed formula or a leftover
				// variable throws, and the result then becomes zero.
				sollBudgetWert = Convert.ToDecimal(dt.Compute(budgetSetFormel, ""));
			}
			catch (Exception ex)
			{
				sollBudgetWert = default(decimal);
				string msg = string.Format("Exception by calculating budgetset formula by Konto ({0}). Msg:{1}", kontoID, ex.Message);
				DravaLio.DravaLio.GetLogger(GetType()).Warn(msg, ex);
			}

			return sollBudgetWert;
		}
	}
}
