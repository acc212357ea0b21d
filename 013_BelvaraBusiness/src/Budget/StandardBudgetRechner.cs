using System;
using Belvara.Business.Domain;
using Belvara.Components.Filter;
using Belvara.DAL.DbAccess;

namespace Belvara.Business.Budget
{
	/// <summary>
	/// Berechnung von Budget- und Budgetset-Sollwerte, basierend auf den Standard-Budgetdefinitionen (für verschiedene Monate).
	/// Anzeige der Berechnungen werden zeitanteilsmäßig durchgeführt.
	/// </summary>
	public class StandardBudgetRechner : AbstractBudgetRechner
	{
		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="budgetID">ID des Budgets, für welches Sollwerte berechnet werden sollen.</param>
		/// <param name="filterKostenstelleId">KostenstellenID der im Filter-Kriterium eingestellten Kostenstelle, falls zutreffend. Für die Berechnung von Sollwerten sind berücksichtigt damit nur <br/>die Buchungen und Budgets, die sich auf diese Kostenstelle beziehen.</param>
		/// <param name="dbAccess">Datenbankzugriff</param>
		public StandardBudgetRechner(int budgetID, string filterKostenstelleId, DbAccess dbAccess)
			: base(budgetID, dbAccess)
		{
			AddBudget(budgetID, filterKostenstelleId);
		}


		/// <summary>
		/// Berechnet den Budget-Sollwert für das angegebene Konto und den angegebenen Time-Interval (Von-Budget-Datum (inklusive), Bis-Budget-Datum (exklusive)).
		/// </summary>
		/// <param name="konto">Konto.</param>
		/// <param name="budgetUTCVon">Von-Budget-Datum, inklusive (UTC).</param>
		/// <param name="budgetUTCBis">Bis-Budget-Datum, exklusive (UTC).</param>
		/// <param name="filter">Kostenstellen-Filter mit Filterkriterien (für die entsprechenden Budgetwerte-Berechnungen), kann auch null sein, keine Fehlerprüfung für Filter !</param>
		/// <returns>Berechneter Sollwert.</returns>
		public override decimal BudgetKontoTerminiert(Konto konto, DateTime budgetUTCVon, DateTime budgetUTCBis, IFilter filter)
		{
			// The constructor added exactly one budget; if it was not found, the list is empty and
			// index 0 throws.
			return SingleBudgetKontoValue(this.SingleBudgets[0], konto, budgetUTCVon, budgetUTCBis, filter);
		}


		/// <summary>
		/// Berechnet den Budget-Sollwert für die angegebene Kostenstelle und den angegebenen Time-Interval (Von-Budget-Datum (inklusive), Bis-Budget-Datum (exklusive)).
		/// </summary>
		/// <param name="kostenstelle">Kostenstelle.</param>
		/// <param name="budgetUTCVon">Von-Budget-Datum, inklusive (UTC).</param>
		/// <param name="budgetUTCBis">Bis-Budget-Datum, exklusive (UTC).</param>
		/// <param name="filter">Kostenstellen-Filter mit Filterkriterien (für die entsprechenden Budgetwerte-Berechnungen), kann auch null sein, keine Fehlerprüfung für Filter !</param>
		/// <returns>Berechneter Sollwert.</returns>
		public override decimal BudgetKostenstelleTerminiert(Konto kostenstelle, DateTime budgetUTCVon, DateTime budgetUTCBis, IFilter filter)
		{
			return SingleBudgetKostenstelleValue(this.SingleBudgets[0], kostenstelle, budgetUTCVon, budgetUTCBis, filter);
		}
	}
}
