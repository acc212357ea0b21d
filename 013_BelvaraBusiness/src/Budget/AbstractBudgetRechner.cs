using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Business.Domain;
using Belvara.Components.Extension;
using Belvara.Components.Filter;
using Belvara.DAL.DbAccess;
using Belvara.DAL;

namespace Belvara.Business.Budget
{
	using Budget = Belvara.Business.Domain.Budget;

	/// <summary>
	/// Basisklasse für die Berechnung von Budget- und Budgetset-Sollwerten.
	/// </summary>
	public abstract class AbstractBudgetRechner : IBudgetRechner
	{
		int budgetID;
		DbAccess dbAccess;
		/// <summary>
		/// Signature shared by the account and cost-centre share calculations, so SingleBudgetValue
		/// can split an interval by month once for both.
		/// </summary>
		private delegate decimal BudgetAnteilBerechnenDelegate(Budget budget, Konto kontoOderKostenstelle, Components.Monat kalenderMonat, int anzahlTageGesamterMonat, int anzahlTageBudgetAnteil, IFilter filter);

		/// <summary>
		/// Informationen zu Budgets und Budget-Formeln.
		/// </summary>
		protected BudgetInfos budgetInfos;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="budgetID">ID des Budgets bzw. des Budgetsets, für welches Sollwerte berechnet werden sollen.</param>
		/// <param name="dbAccess">Datenbankzugriff</param>
		public AbstractBudgetRechner(int budgetID, DbAccess dbAccess)
		{
			this.budgetID = budgetID;
			this.budgetInfos = new BudgetInfos(dbAccess.MandateConfiguration);
			this.dbAccess = dbAccess;
		}


		/// <summary>
		/// ID des Budgets bzw. des Budgetsets, für welches Sollwerte berechnet werden sollen.
		/// </summary>
		public int BudgetID
		{
			get
			{
				return this.budgetID;
			}
		}


		/// <summary>
		/// Berechnet den Budget-Sollwert für das angegebene Konto und den angegebenen Time-Interval (Von-Budget-Datum (inklusive), Bis-Budget-Datum (exklusive)).
		/// </summary>
		/// <param name="konto">Konto.</param>
		/// <param name="budgetVon">Von-Budget-Datum, inklusive (UTC).</param>
		/// <param name="budgetBis">Bis-Budget-Datum, exklusive (UTC).</param>
		/// <param name="filter">Kostenstellen-Filter mit Filterkriterien (für die entsprechenden Budgetwerte-Berechnungen), kann auch null sein, keine Fehlerprüfung für Filter !</param>
		/// <returns>Berechneter Sollwert.</returns>
		public abstract decimal BudgetKontoTerminiert(Konto konto, DateTime budgetVon, DateTime budgetBis, IFilter filter);


		/// <summary>
		/// Berechnet den Budget-Sollwert für die angegebene Kostenstelle und den angegebenen Time-Interval (Von-Budget-Datum (inklusive), Bis-Budget-Datum (exklusive)).
		/// </summary>
		/// <param name="kostenstelle">Kostenstelle.</param>
		/// <param name="budgetVon">Von-Budget-Datum, inklusive (UTC).</param>
		/// <param name="budgetBis">Bis-Budget-Datum, exklusive (UTC).</param>
		/// <param name="filter">Kostenstellen-Filter mit Filterkriterien (für die entsprechenden Budgetwerte-Berechnungen), kann auch null sein, keine Fehlerprüfung für Filter !</param>
		/// <returns>Berechneter Sollwert.</returns>
		public abstract decimal BudgetKostenstelleTerminiert(Konto kostenstelle, DateTime budgetVon, DateTime budgetBis, IFilter filter);


		/// <summary>
		/// Liste von Budgets. Wird bei der Berechnung benötigt und verwendet.
		/// </summary>
		private List<Budget> budgetList = new List<Budget>();


		/// <summary>
		/// Fügt das Budget mit der angegebenen ID zur intern geführten Liste von Budgets hinzu.
		/// </summary>
		/// <param name="budgetID">ID des dazuzufügenden Budgets.</param>
		/// <param name="filterKostenstelleId">ID der Kostenstelle im Auswertungsfilter (falls diese belegt ist).</param>
		protected void AddBudget(int budgetID, string filterKostenstelleId)
		{
			var finder = DalObjectFactory.CreateBudgetFinder(this.dbAccess);
			var budget = finder.FindByBudgetID(budgetID, true);
			// An unknown budget ID adds nothing, so the list can be shorter than expected and
			// index access by derived classes can fail.
			if (budget != null)
			{
				// Entries for other cost centres are removed before aggregating, so the sums only
				// cover the filtered cost centre.
				if (!string.IsNullOrEmpty(filterKostenstelleId))
				{
					// Im Auswertungsfilter sind alle Budget-Einträge, deren Kostenstellen-ID ungleich dem Filterwert sind, aus der Berechnung auszuschließen.
					budget.RemoveBudgetEintraegeExceptKostenstelle(filterKostenstelleId);
				}

				budget.Aggregate();
				this.budgetList.Add(budget);
			}
		}


		/// <summary>
		/// Liste intern vorverwendeter Budgets.
		/// </summary>
		protected List<Budget> SingleBudgets
		{
			get
			{
				return this.budgetList;
			}
		}


		/// <summary>
		/// Berechnet den Budget-Sollwert für das angegebene Konto, den angegebenen Time-Interval (Von-Budget-Datum (inklusive), Bis-Budget-Datum (exklusive))
		/// für das angegebene Budget.
		/// </summary>
		/// <param name="budget">Budget, worauf sich die Berechnung bezieht.</param>
		/// <param name="konto">Konto.</param>
		/// <param name="budgetUTCVon">Von-Budget-Datum, inklusive (UTC).</param>
		/// <param name="budgetUTCBis">Bis-Budget-Datum, exklusive (UTC).</param>
		/// <param name="filter">Kostenstellen-Filter mit Filterkriterien (für die entsprechenden Budgetwerte-Berechnungen), kann auch null sein, keine Fehlerprüfung für Filter !</param>
		/// <returns>Berechneter Sollwert.</returns>
		protected decimal SingleBudgetKontoValue(Budget budget, Konto konto, DateTime budgetUTCVon, DateTime budgetUTCBis, IFilter filter)
		{
			return SingleBudgetValue(budget, konto, budgetUTCVon, budgetUTCBis, filter, BudgetAnteilKonto);
		}


		/// <summary>
		/// Berechnet den Time-based-Anteil (anteil. Budget-Sollwert für den entspr. Monat) für alle Budgeteinträge des im Parameter angegebenen Budgets
		/// in Bezug auf das angegebene Konto. Dabei wird der Filter angewendet.
		/// </summary>
		/// <param name="budget">Budget</param>
		/// <param name="konto">Konto</param>
		/// <param name="kalenderMonat">Kalendermonat</param>
		/// <param name="anzahlTageGesamterMonat">Anzahl Tage des gesamten Monats</param>
		/// <param name="anzahlTageBudgetAnteil">Anzahl Tage, welche auf diesen (teilweisen) Monat innerhalb des Time-Intervals (von/bis) fallen.</param>
		/// <param name="filter">Optionaler Filter der Kostenstellen-Filterkriterien und Aktiv-Status-Filterkriterien enthalten kann. Kann auch null sein.</param>
		/// <returns>Time-based-Anteil.</returns>
		private decimal BudgetAnteilKonto(Budget budget, Konto konto, Components.Monat kalenderMonat, int anzahlTageGesamterMonat, int anzahlTageBudgetAnteil, IFilter filter)
		{
			decimal anteil = default(decimal);
			// A null account gives zero.
			if (konto == null)
			{
				return anteil;
			}

			var eintraege = budget.GetKontoBudgetEintraege(konto.KontoID);
			if (eintraege.Count > 0)
			{
				IFilterCriteria filterKstAktiv = null;
				// Der Filter für die Kostenstelle muss jetzt auch anhand des Budgeteintrags greifen, nicht nur anhand der Buchung.
				if (filter != null)
				{
					filterKstAktiv = FilterUtility.SearchFilterCriteria(filter, Components.DatenfilterTyp.KST_AKTIV);
				}

				foreach (var eintrag in eintraege)
				{
					// An entry counts when there is no active cost-centre filter, when it has no
					// cost centre, or when its cost centre lies in the filter range.
					if (filterKstAktiv == null
						|| !filterKstAktiv.IstAktiv
						|| eintrag.Kostenstelle == null
						|| FilterComparer.IsValueInRange(filterKstAktiv.ToValueRangeCriteria(), eintrag.Kostenstelle.KontoID))
					{
	                    decimal wert = eintrag[kalenderMonat];
						// Monthly value scaled by the covered days. Example: 3100 for a 31-day
						// month with 10 days covered gives 1000.
						anteil += wert * anzahlTageBudgetAnteil / anzahlTageGesamterMonat;
					}
				}
			}

			return anteil;
		}


		/// <summary>
		/// Berechnet den Budget-Sollwert für die angegebene Kostenstelle, den angegebenen Time-Interval (Von-Budget-Datum (inklusive), Bis-Budget-Datum (exklusive))
		/// für das angegebene Budget.
		/// </summary>
		/// <param name="budget">Budget, worauf sich die Berechnung bezieht.</param>
		/// <param name="kostenstelle">Kostenstelle.</param>
		/// <param name="budgetUTCVon">Von-Budget-Datum, inklusive (UTC).</param>
		/// <param name="budgetUTCBis">Bis-Budget-Datum, exklusive (UTC).</param>
		/// <param name="filter">Kostenstellen-Filter mit Filterkriterien (für die entsprechenden Budgetwerte-Berechnungen), kann auch null sein, keine Fehlerprüfung für Filter !</param>
		/// <returns>Berechneter Sollwert.</returns>
		protected decimal SingleBudgetKostenstelleValue(Budget budget, Konto kostenstelle, DateTime budgetUTCVon, DateTime budgetUTCBis, IFilter filter)
		{
			return SingleBudgetValue(budget, kostenstelle, budgetUTCVon, budgetUTCBis, filter, BudgetAnteilKostenstelle);
		}


		/// <summary>
		/// Berechnet den Time-based-Anteil (anteil. Budget-Sollwert für den entspr. Monat) für alle Budgeteinträge des im Parameter angegebenen Budgets
		/// in Bezug auf die angegebene Kostenstelle.
		/// </summary>
		/// <param name="budget">Budget</param>
		/// <param name="kostenstelle">Kostenstelle</param>
		/// <param name="kalenderMonat">Kalendermonat</param>
		/// <param name="anzahlTageGesamterMonat">Anzahl Tage des gesamten Monats</param>
		/// <param name="anzahlTageBudgetAnteil">Anzahl Tage, welche auf diesen (teilweisen) Monat innerhalb des Time-Intervals (von/bis) fallen.</param>
		/// <param name="filter">Nicht relevant bzw. nicht verwendet bei der Berechnung der Budget-Sollwerte für Kostenstellen. Wird ignoriert !</param>
		/// <returns>Time-based-Anteil.</returns>
		private decimal BudgetAnteilKostenstelle(Budget budget, Konto kostenstelle, Components.Monat kalenderMonat, int anzahlTageGesamterMonat, int anzahlTageBudgetAnteil, IFilter filter)
		{
			decimal anteil = default(decimal);

			// Cost-centre values are sign-adjusted per entry; the filter is not applied here.
			var eintraege = budget.GetKostenstelleBudgetEintraege(kostenstelle.KontoID);
			foreach (var eintrag in eintraege)
			{
                decimal wert = eintrag.BudgetEintragVorzeichen()[kalenderMonat];
				anteil += wert * anzahlTageBudgetAnteil / anzahlTageGesamterMonat;
			}

			return anteil;
		}


		/// <summary>
		/// Berechnet den Budget-Sollwert für das angegebene Konto bzw. die angegebene Kostenstelle, den angegebenen Time-Interval (Von-Budget-Datum (inklusive), Bis-Budget-Datum (exklusive))
		/// für das angegebene Budget.
		/// </summary>
		/// <param name="budget">Budget, worauf sich die Berechnung bezieht.</param>
		/// <param name="konto">Konto oder Kostenstelle, worauf sich die Berechnung bezieht.</param>
		/// <param name="budgetUTCVon">Von-Budget-Datum, inklusive (UTC).</param>
		/// <param name="budgetUTCBis">Bis-Budget-Datum, exklusive (UTC).</param>
		/// <param name="filter">Kostenstellen-Filter mit Filterkriterien (für die entsprechenden Budgetwerte-Berechnungen), kann auch null sein.</param>
		/// <param name="budgetAnteilBerechnenDelegate">Delegate, welche den Anteil anhand der Filterkriterien berechnet.</param>
		/// <returns>Berechneter Sollwert.</returns>
		private decimal SingleBudgetValue(Budget budget, Konto konto, DateTime budgetUTCVon, DateTime budgetUTCBis, IFilter filter, BudgetAnteilBerechnenDelegate budgetAnteilBerechnenDelegate)
		{
			decimal wert = default(decimal);

			// An empty or reversed interval gives zero.
			if (budgetUTCBis.CompareTo(budgetUTCVon) <= 0)
			{
				return wert;
			}

			var dateRange = Components.DatumZeit.DateRange.FromUtcDates(budgetUTCVon, budgetUTCBis);
			var monateCount = dateRange.Kalendermonate.Count();
			// Within one month, the covered days run from the start day to the end day inclusive.
			// Example: 5th to 14th gives 10 days.
			if (1 == monateCount)
			{
				var anzahlTageGesamterMonat = DateTime.DaysInMonth(dateRange.VonDatum.Year, dateRange.VonDatum.Month);
				var anzahlTageBudgetAnteil = dateRange.BisDatum.Day - dateRange.VonDatum.Day + 1;
				wert += budgetAnteilBerechnenDelegate(budget, konto, dateRange.VonDatum.ToKalendermonat(), anzahlTageGesamterMonat, anzahlTageBudgetAnteil, filter);
				return wert;
			}

			var vonAnzahlTageGesamterMonat = DateTime.DaysInMonth(dateRange.VonDatum.Year, dateRange.VonDatum.Month);
			// The first month counts from the start day to the month end, the last month from day
			// 1 to the end day.
			var vonAnzahlTageBudgetAnteil = vonAnzahlTageGesamterMonat - dateRange.VonDatum.Day + 1;
			wert += budgetAnteilBerechnenDelegate(budget, konto, dateRange.VonDatum.ToKalendermonat(), vonAnzahlTageGesamterMonat, vonAnzahlTageBudgetAnteil, filter);

			var bisAnzahlTageGesamterMonat = DateTime.DaysInMonth(dateRange.BisDatum.Year, dateRange.BisDatum.Month);
			var bisAnzahlTageBudgetAnteil = dateRange.BisDatum.Day;
			wert += budgetAnteilBerechnenDelegate(budget, konto, dateRange.BisDatum.ToKalendermonat(), bisAnzahlTageGesamterMonat, bisAnzahlTageBudgetAnteil, filter);

			if (monateCount > 2)
			{
				// Months strictly between the first and last are counted in full. The loop starts
				// from the first of the start month so that AddMonths never clips the day.
				var datumEinzelbetrachtung = new DateTime(dateRange.VonDatum.Year, dateRange.VonDatum.Month, day: 1);
				for (int i = 1; i < (monateCount - 1); i++)
				{
					var monatDauereinlaufkontenpositionen = datumEinzelbetrachtung.AddMonths(i);
					var anzahlTageGesamterMonatDauereinlaufkontenpositionen = DateTime.DaysInMonth(monatDauereinlaufkontenpositionen.Year, monatDauereinlaufkontenpositionen.Month);
					var anzahlTageBudgetEintragDauereinlaufkontenpositionen = anzahlTageGesamterMonatDauereinlaufkontenpositionen;
					wert += budgetAnteilBerechnenDelegate(budget, konto, monatDauereinlaufkontenpositionen.ToKalendermonat(), anzahlTageGesamterMonatDauereinlaufkontenpositionen, anzahlTageBudgetEintragDauereinlaufkontenpositionen, filter);
				}
			}

			return wert;
		}
	}
}
