/*
 * Builds the KontenplanParser objects a Kontenplan report needs and stores them on a ReportData.
 * CollectBaseData must run first: it loads the Einstellungen into a field that
 * GenerateKontenplanParser reads for the Leitwaehrung and the previous-year path. Each public
 * Collect or Generate method chooses a DbAccess, a budget ID, a date range and a booking filter,
 * then hands them to the private GenerateKontenplanParser. That method loads the chart of accounts
 * and can narrow it to one Kostenstelle. It fills the chart with actual values from bookings, then
 * with budget or forecast values. The previous-year variants open a DbAccess for the
 * Vorjahresmandant and dispose it once the parser is built.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Belvara.Business;
using Belvara.Business.Budget;
using Belvara.Business.Domain;
using Belvara.Business.Extension;
using Belvara.Business.Kontenplan;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Filter;
using Belvara.DAL.DbAccess;

namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes
{
	internal class DataCollector
	{
		private DbConnection dbConnection;
		/// <summary>
		/// Taken from the report in the constructor, so every query runs against the report's own
		/// database unless a previous-year DbAccess is created for one call.
		/// </summary>
		private DbAccess dbAccess;
		private KontenPlanReportBase dbReport;
		/// <summary>
		/// The report's DataStore; CollectBaseData replaces its ReportData, and
		/// GenerateKontenplanParser reads Budget and Konto ID lists from it.
		/// </summary>
		private DataStore dataStore;

		/// <summary>
		/// Stays null until CollectBaseData runs; GenerateKontenplanParser dereferences it for
		/// LeitwaehrungKuerzel and FilesystemPfadVorjahresMandant.
		/// </summary>
		private Einstellungen einstellungen;

		#region Constructor

		/// <summary>
		/// Initializes the DataCollector class.
		/// </summary>
		/// <param name="dbConnection">An instance of DbConnection object.</param>
		/// <param name="dbReport">An instance of KontenPlanReportBase object.</param>
		public DataCollector(DbConnection dbConnection, KontenPlanReportBase dbReport)
		{
			this.dbConnection = dbConnection;
			this.dbAccess = dbReport.DbAccess;
			this.dbReport = dbReport;
			this.dataStore = dbReport.DataStore;
		}

		#endregion

		#region Collect-Methods

		/// <summary>
		/// Collects common report data.
		/// </summary>
		public bool CollectBaseData()
		{
			ReportData reportData = new ReportData();
			this.einstellungen = DalObjectFactory.CreateEinstellungFinder(this.dbAccess).FindAll();
			reportData.Einstellungen = this.einstellungen;
			// Assigns a fresh ReportData, so anything stored earlier on dataStore.ReportData, such
			// as a Budget, is dropped.
			this.dataStore.ReportData = reportData;
			this.dataStore.ReportData.KontenPlanReportOptions = this.dbReport.KontenPlanReportOptions;
			// Returns true unconditionally; a failing finder surfaces as an exception, not as
			// false.
			return true;
		}

		/// <summary>
		/// Collects the KontenplanParser used in reports.
		/// </summary>
		public bool CollectMainKontenplanParser(ReportData reportData)
		{
			// Only this call passes ProfitCenterAbrechnungErlauben through; every other caller
			// goes through the overload that forces it to false.
			reportData.KontenplanParser = this.GenerateKontenplanParser(
				this.dbAccess,
				this.dbReport.KontenPlanReportOptions.FixpunktEnum,
				this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
				this.dbReport.KontenPlanReportOptions.ApplyBudgetID,
				this.dbReport.KontenPlanReportOptions.BudgetDatumVonUTC,
				this.dbReport.KontenPlanReportOptions.BudgetDatumBisUTC,
				this.dbReport.Filter,
				this.dbReport.KontenPlanReportOptions.ProfitCenterAbrechnungErlauben
				);
			// Reports success as a non-null parser on reportData.
			return reportData.KontenplanParser != null;
		}

		public bool CollectMainKontenplanParser_BudgetVergleich(ReportData reportData, int budgetID, DateTime budgetDatumVonUTC, DateTime budgetDatumBisUTC)
		{
			// Replaces any booking-date criterion of the report filter with one spanning exactly
			// the given budget range, so actual values and budget values cover the same period.
			IFilter buchungsFilter = this.RebuildBuchungsFilterVonBisBuchungsdatum(budgetDatumVonUTC, budgetDatumBisUTC);
			reportData.KontenplanParser = this.GenerateKontenplanParser(
				this.dbAccess,
				this.dbReport.KontenPlanReportOptions.FixpunktEnum,
				this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
				budgetID,
				budgetDatumVonUTC,
				budgetDatumBisUTC,
				buchungsFilter
				);
			// Returns true regardless of the parser produced.
			return true;
		}

		/// <summary>
		/// Collects the Vergleichskontenplan parser.
		/// </summary>
		public bool CollectMainVergleichsBudgetParser(ReportData reportData)
		{
			// The comparison budget runs from the start of period 1 to the end of period 4 and
			// uses the report filter unchanged.
			reportData.KontenplanVergleichsBudgetParser = this.GenerateKontenplanParser(
				this.dbAccess,
				this.dbReport.KontenPlanReportOptions.FixpunktEnum,
				this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
				this.dbReport.KontenPlanReportOptions.BudgetauszugVergleichsBudgetID,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode1VonDatumUTC,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode4BisDatumUTC,
				this.dbReport.Filter);
			return true;
		}

		public bool CollectVergleichsKontenplanParser_BudgetVergleich(ReportData reportData, int budgetID, DateTime budgetDatumVonUTC, DateTime budgetDatumBisUTC)
		{
			IFilter buchungsFilter = this.RebuildBuchungsFilterVonBisBuchungsdatum(budgetDatumVonUTC, budgetDatumBisUTC);
			// These are the current mandant's settings, loaded again here and used only to locate
			// the previous-year mandant.
			Einstellungen vorjahresMandantEinstellungen = DalObjectFactory.CreateEinstellungFinder(this.dbAccess).FindAll();
			// May yield null, which the checks at the branch and at the dispose step allow for.
			DbAccess vorjahresMandantDbAccess = this.dbAccess.CreateDbAccessVorjahresMandant(vorjahresMandantEinstellungen);

			DbAccess dbAccessToUseForQuery = this.dbAccess;
			// The previous-year mandant is queried only when previous-year data is enabled and its
			// DbAccess exists; otherwise the current mandant is queried.
			if (this.dbReport.KontenPlanReportOptions.VorjahresdatenInUse && vorjahresMandantDbAccess != null)
			{
				Einstellungen vjdMandEinstellugnen = DalObjectFactory.CreateEinstellungFinder(vorjahresMandantDbAccess).FindAll();
				DateTime vjMandGeschJahrVonDatumUTC = vjdMandEinstellugnen.GeschaeftsjahrVonDatumUTC;
				DateTime vjMandGeschJahrBisDatumUTC = vjdMandEinstellugnen.GeschaeftsjahrBisDatumUTC;
				// The whole range must lie inside the previous mandant's fiscal year: start
				// between its start and end, end after start and not after its end. A range that
				// ends one day past that fiscal year stays on the current mandant.
				if (budgetDatumVonUTC >= vjMandGeschJahrVonDatumUTC && budgetDatumVonUTC <= vjMandGeschJahrBisDatumUTC
					&& budgetDatumBisUTC > budgetDatumVonUTC && budgetDatumBisUTC <= vjMandGeschJahrBisDatumUTC)
				{
					// In diesem Fall ist das ganze Budget im Vorjahr.
					dbAccessToUseForQuery = vorjahresMandantDbAccess;
				}
			}

			reportData.KontenplanVergleichsBudgetParser = this.GenerateKontenplanParser(
				dbAccessToUseForQuery,
				this.dbReport.KontenPlanReportOptions.FixpunktEnum,
				this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
				budgetID,
				budgetDatumVonUTC,
				budgetDatumBisUTC,
				buchungsFilter
				);
			// Disposed after the parser is built, even when the current mandant was used for the
			// query.
			if (vorjahresMandantDbAccess != null)
			{
				vorjahresMandantDbAccess.Dispose();
			}
			return true;
		}

		/// <summary>
		/// Builds one actual-value parser per budget period 1 to 4, and optionally one
		/// comparison-budget parser per period, reusing a single filter that carries one period
		/// date criterion at a time.
		/// </summary>
		public bool GeneratePeriodenKontenplanParser_BudgetAuszug(ReportData reportData, IFilter reportFilter)
		{
			IFilter filter = FilterFactory.CreateBuchungFilter();
			if (reportFilter != null)
			{
				// All criteria of reportFilter are copied as they are; the period criterion is
				// added on top of them.
				filter.CriteriaList.AddRange(reportFilter.CriteriaList);
			}

			IFilterCriteria filterCriteria = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode1VonDatumUTC,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode1BisDatumUTC);
			filter.CriteriaList.Add(filterCriteria);
			// Parsers are appended, so period N lands at index N-1 only if the list starts empty.
			reportData.KontenplanPeriodenParser.Add(
				this.GenerateKontenplanParser(
				this.dbAccess,
				this.dbReport.KontenPlanReportOptions.FixpunktEnum,
				this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
				this.dbReport.KontenPlanReportOptions.ApplyBudgetID,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode1VonDatumUTC,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode1BisDatumUTC,
				filter
				));

			// For a value comparison no comparison-budget parsers are added, so that list gains
			// either zero or four entries.
			if (!this.dbReport.KontenPlanReportOptions.BudgetauszugIstWertVergleich)
			{
				reportData.KontenplanPeriodenVergleichsBudgetParser.Add(
					this.GenerateKontenplanParser(
					this.dbAccess,
					this.dbReport.KontenPlanReportOptions.FixpunktEnum,
					this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
					this.dbReport.KontenPlanReportOptions.BudgetauszugVergleichsBudgetID,
					this.dbReport.KontenPlanReportOptions.BudgetPeriode1VonDatumUTC,
					this.dbReport.KontenPlanReportOptions.BudgetPeriode1BisDatumUTC,
					filter
					));
			}

			// The period 1 criterion must be removed before period 2's is added; otherwise the
			// filter would hold both date ranges at once.
			filter.CriteriaList.Remove(filterCriteria);
			filterCriteria = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode2VonDatumUTC,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode2BisDatumUTC);
			filter.CriteriaList.Add(filterCriteria);
			reportData.KontenplanPeriodenParser.Add(
				this.GenerateKontenplanParser(
				this.dbAccess,
				this.dbReport.KontenPlanReportOptions.FixpunktEnum,
				this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
				this.dbReport.KontenPlanReportOptions.ApplyBudgetID,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode2VonDatumUTC,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode2BisDatumUTC,
				filter
				));

			if (!this.dbReport.KontenPlanReportOptions.BudgetauszugIstWertVergleich)
			{
				reportData.KontenplanPeriodenVergleichsBudgetParser.Add(
					this.GenerateKontenplanParser(
					this.dbAccess,
					this.dbReport.KontenPlanReportOptions.FixpunktEnum,
					this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
					this.dbReport.KontenPlanReportOptions.BudgetauszugVergleichsBudgetID,
					this.dbReport.KontenPlanReportOptions.BudgetPeriode2VonDatumUTC,
					this.dbReport.KontenPlanReportOptions.BudgetPeriode2BisDatumUTC,
					filter
					));
			}

			filter.CriteriaList.Remove(filterCriteria);
			filterCriteria = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode3VonDatumUTC,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode3BisDatumUTC);
			filter.CriteriaList.Add(filterCriteria);
			reportData.KontenplanPeriodenParser.Add(
				this.GenerateKontenplanParser(
				this.dbAccess,
				this.dbReport.KontenPlanReportOptions.FixpunktEnum,
				this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
				this.dbReport.KontenPlanReportOptions.ApplyBudgetID,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode3VonDatumUTC,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode3BisDatumUTC,
				filter
				));

			if (!this.dbReport.KontenPlanReportOptions.BudgetauszugIstWertVergleich)
			{
				reportData.KontenplanPeriodenVergleichsBudgetParser.Add(
					this.GenerateKontenplanParser(
					this.dbAccess,
					this.dbReport.KontenPlanReportOptions.FixpunktEnum,
					this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
					this.dbReport.KontenPlanReportOptions.BudgetauszugVergleichsBudgetID,
					this.dbReport.KontenPlanReportOptions.BudgetPeriode3VonDatumUTC,
					this.dbReport.KontenPlanReportOptions.BudgetPeriode3BisDatumUTC,
					filter
					));
			}

			filter.CriteriaList.Remove(filterCriteria);
			filterCriteria = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode4VonDatumUTC,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode4BisDatumUTC);
			filter.CriteriaList.Add(filterCriteria);
			reportData.KontenplanPeriodenParser.Add(
				this.GenerateKontenplanParser(
				this.dbAccess,
				this.dbReport.KontenPlanReportOptions.FixpunktEnum,
				this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
				this.dbReport.KontenPlanReportOptions.ApplyBudgetID,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode4VonDatumUTC,
				this.dbReport.KontenPlanReportOptions.BudgetPeriode4BisDatumUTC,
				filter
				));

			if (!this.dbReport.KontenPlanReportOptions.BudgetauszugIstWertVergleich)
			{
				reportData.KontenplanPeriodenVergleichsBudgetParser.Add(
					this.GenerateKontenplanParser(
					this.dbAccess,
					this.dbReport.KontenPlanReportOptions.FixpunktEnum,
					this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
					this.dbReport.KontenPlanReportOptions.BudgetauszugVergleichsBudgetID,
					this.dbReport.KontenPlanReportOptions.BudgetPeriode4VonDatumUTC,
					this.dbReport.KontenPlanReportOptions.BudgetPeriode4BisDatumUTC,
					filter
					));
			}

			// After the last removal the filter holds only the copied report criteria again.
			filter.CriteriaList.Remove(filterCriteria);

			return true;
		}

		/// <summary>
		/// Collects the Vorjahreskontenplan parser.
		/// </summary>
		public bool GenerateVorjahresKontenplanParser(ReportData reportData, bool setVonDatum2GJBeginn)
		{
			Einstellungen vorjahresMandantEinstellungen = DalObjectFactory.CreateEinstellungFinder(this.dbAccess).FindAll();
			// Resolved from the current mandant's settings; the resulting DbAccess is owned here
			// and disposed at the end.
			DbAccess vorjahresMandantDbAccess = this.dbAccess.CreateDbAccessVorjahresMandant(vorjahresMandantEinstellungen);

			DateTime vorjahresDatenVonDatumUTC = this.dbReport.KontenPlanReportOptions.VorjahresdatenDatumVonUTC;
			DateTime vorjahrBudgetDatenVonDatumUTC = this.dbReport.KontenPlanReportOptions.BudgetDatumVonUTC;
			// When set, both the actual-value start and the budget start move to the first day of
			// the previous mandant's fiscal year; the end dates stay those of the report options.
			if (setVonDatum2GJBeginn)
			{
				Einstellungen vorjahresEinstellungen = DalObjectFactory.CreateEinstellungFinder(vorjahresMandantDbAccess).FindAll();
				vorjahresDatenVonDatumUTC = vorjahresEinstellungen.GeschaeftsjahrVonDatumUTC;
				vorjahrBudgetDatenVonDatumUTC = vorjahresEinstellungen.GeschaeftsjahrVonDatumUTC;
			}

			// The previous-year date range comes first, then every report criterion except
			// booking-date ones, so the report's own date range cannot narrow the previous-year
			// query.
			IFilter buchungsFilter = FilterFactory.CreateBuchungFilter(FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon,
				vorjahresDatenVonDatumUTC,
				this.dbReport.KontenPlanReportOptions.VorjahresdatenDatumBisUTC);
			foreach (IFilterCriteria filterCriteria in this.dbReport.Filter.CriteriaList)
			{
				if (filterCriteria.CriteriaID != (int)FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon)
				{
					buchungsFilter.CriteriaList.Add(filterCriteria);
				}
			}

			// The budget range runs from the chosen start date to the report's BudgetDatumBisUTC,
			// queried on the previous-year mandant.
			KontenplanParser kpp = this.GenerateKontenplanParser(
				vorjahresMandantDbAccess,
				this.dbReport.KontenPlanReportOptions.FixpunktEnum,
				this.dbReport.KontenPlanReportOptions.ApplyKontenplanID,
				this.dbReport.KontenPlanReportOptions.ApplyBudgetID,
				vorjahrBudgetDatenVonDatumUTC,
				this.dbReport.KontenPlanReportOptions.BudgetDatumBisUTC,
				buchungsFilter);

			if (vorjahresMandantDbAccess != null)
			{
				vorjahresMandantDbAccess.Dispose();
			}

			// Set only after the temporary DbAccess is disposed.
			reportData.KontenplanParserVorjahr = kpp;
			return true;
		}

		/// <summary>
		/// Reads KontenplanParser and KontenplanParserVorjahr from reportData, so it belongs after
		/// the calls that collect both.
		/// </summary>
		internal bool CreateVertikalVergleichswertRechner(ReportData reportData)
		{
			reportData.VertikalVergleichsRechner = new VertikalVergleichswertRechner(
				reportData.KontenplanParser,
				reportData.KontenplanParserVorjahr,
				this.dbReport.KontenPlanReportOptions.FixpunktEnum,
				this.dbReport.KontenPlanReportOptions.OptionMitSaldoVortrag);
			return true;
		}
		#endregion

		#region Delegate Methods
		/// <summary>
		/// Asks to ignore a column only when it is the Vorjahr column and the Konto's current and
		/// previous-year Leitwaehrung saldos are both 0. A Konto with current saldo 0 and previous
		/// saldo 0 is ignored; one with current saldo 5 is not.
		/// </summary>
		private static bool FehlenderVorjahresdatenSpaltenIgnorierenDelegate
			(Konto konto, KontenplanUpdater.IgnorierbareSpalte ignierbareSpalte)
		{
			bool ignorieren = false;
			if (ignierbareSpalte == KontenplanUpdater.IgnorierbareSpalte.Vorjahr
				&& konto.SaldoAktuellesJahrLeitwaehrung == 0 && konto.SaldoVorjahrLeitwaehrung == 0)
			{
				ignorieren = true;
			}
			return ignorieren;
		}
		#endregion

		#region Private-Methods
		/// <summary>
		/// Convenience overload that forces profitCenterAbrechnungErlauben to false.
		/// </summary>
		private KontenplanParser GenerateKontenplanParser(
			DbAccess dbAccess,
			FixpunktTyp fixpunkt,
			int kontenplanID,
			int budgetID,
			DateTime budgetDatumVonUTC,
			DateTime budgetDatumBisUTC,
			IFilter buchungsFilter)
		{
			return this.GenerateKontenplanParser(
				dbAccess,
				fixpunkt,
				kontenplanID,
				budgetID,
				budgetDatumVonUTC,
				budgetDatumBisUTC,
				buchungsFilter,
				false);
		}

		/// <summary>
		/// Loads the chart for kontenplanID from dbAccess and optionally narrows it to a
		/// Kostenstelle. Fills it with actual values, then budget or forecast values, and wraps it
		/// in a parser.
		/// </summary>
		private KontenplanParser GenerateKontenplanParser(
			DbAccess dbAccess,
			FixpunktTyp fixpunkt,
			int kontenplanID,
			int budgetID,
			DateTime budgetDatumVonUTC,
			DateTime budgetDatumBisUTC,
			IFilter buchungsFilter,
			bool profitCenterAbrechnungErlauben
			)
		{
			Waehrung umrechnungsWaehrung = this.GenUmrechnungsWaehrung();
			// Only these Konto columns are loaded; the inline notes name the component that needs
			// each group.
			string[] tabelleSpalten = new string[] 
			{
				// unbedingt benoetigte Spalten (siehe DAL.SqlStatementGenerator.DbKontenplanFinder)
				"m_KtoId",		
				// unbedingt benoetigte Spalten (siehe Business.KontenplanParser)
				"m_Descr",	"m_Descr2",	"m_DescrFW","m_DescrFW2", "m_CurId",
				// unbedingt benoetigte Spalten (siehe Business.KontenplanFilter)
				"nprintifnull", "nprintktonr", "secret", "m_TaxId", "ktype"
			};
			IDbColumnProvider columnProvider = new DbColumnProvider(DbTableType.Konto, tabelleSpalten);

			Kontenplan kontenplan = DalObjectFactory.CreateKontenplanFinder(dbAccess)
				.FindByKontenplanID(kontenplanID, columnProvider);
			// Set first so the early returns below can test it; the Kostenstelle branch overrides
			// it with Alle.
			kontenplan.FixpunktFilter = fixpunkt;

			string kostenstelleId = string.Empty;
			// Kostenstelle mode shows all Fixpunkt types and keeps only Kontos budgeted for the
			// Kostenstelle. It removes Fixpunkt entries and any groups left empty.
			if (this.dbReport.KontenPlanReportOptions.FilterKostenstellenId)
			{
				kontenplan.FixpunktFilter = FixpunktTyp.Alle;
				kostenstelleId = this.dbReport.KontenPlanReportOptions.KostenstellenId;
				Budget budget = this.dbReport.DataStore.ReportData.Budget;
				if (budget == null)
				{
					// The fallback uses ApplyBudgetID from the options, not the budgetID
					// parameter.
					budget = DalObjectFactory.CreateBudgetFinder(dbAccess).FindByBudgetID(this.dbReport.KontenPlanReportOptions.ApplyBudgetID);
				}
				List<string> kontoIdListe = this.dbReport.DataStore.ReportData.BudgetKostenstellenKontoIds(budget, kostenstelleId);
				KontenplanFilter kontenplanFilter = new KontenplanFilter(kontenplan);

				// An empty Konto list leaves the Kontos unfiltered, but Fixpunkt entries and empty
				// groups are still removed.
				if (kontoIdListe.Any())
				{
					kontenplanFilter.FilterKontos(kontoIdListe);
				}

				kontenplanFilter.RemoveAllByTyp(KontenplanEintragTyp.Fixpunkt);
				kontenplanFilter.RemoveEmptyGroups();
			}

			KontenplanUpdater kontenplanUpdater = new KontenplanUpdater(
				dbAccess,
				kontenplan,
				this.dbReport.KontenPlanReportOptions.OptionMitSaldoVortrag,
				umrechnungsWaehrung,
				this.einstellungen.LeitwaehrungKuerzel);

			// The previous-year column may be ignored only for Bilanz and Erfolgsrechnung reports,
			// when no previous-year mandant path is configured and balanced Kontos are not
			// requested.
			if ((this.dbReport.ReportName == "Belvara.Addin.Reporting.Bilanz"
				|| this.dbReport.ReportName == "Belvara.Addin.Reporting.Erfolgsrechnung")
				&& string.IsNullOrEmpty(this.einstellungen.FilesystemPfadVorjahresMandant)
				&& !this.dbReport.KontenPlanReportOptions.MitBalancedKonti)
			{
				kontenplanUpdater.SpaltenIgnorieren =
					new KontenplanUpdater.SpaltenIgnorierDelegate(FehlenderVorjahresdatenSpaltenIgnorierenDelegate);
			}

			// A chart lacking a Fixpunkt entry of the requested kind is returned without actual or
			// budget values; in Kostenstelle mode the filter is Alle, so neither early return
			// applies.
			if (kontenplan.FixpunktFilter == FixpunktTyp.Bilanz && kontenplan.HasBilanzFixpunktEintrag == false)
			{
				return new KontenplanParser(kontenplan);
			}

			if (kontenplan.FixpunktFilter == FixpunktTyp.Erfolgsrechnung && kontenplan.HasErfolgsrechnungFixpunktEintrag == false)
			{
				return new KontenplanParser(kontenplan);
			}

			KontenplanUpdaterBuchungFilterEvaluationType kontenplanUpdaterBuchungFilterEvaluationType = KontenplanUpdaterBuchungFilterEvaluationType.DontUseProfitCenter;
			if (profitCenterAbrechnungErlauben)
			{
				kontenplanUpdaterBuchungFilterEvaluationType = KontenplanUpdaterBuchungFilterEvaluationType.AllowFilterOnProfitCenter;
			}

			// Der Field-Kostenstelle-Filter auf den Budgetauszug und die -vergleich funktioniert non-standard Wise, da nur die Buchungen der letzten
			// Bebuchungsstelle betrachtet werden. Dies wird von den Estimate-Formeln gebraucht.
			if (this.dbReport.KontenPlanReportOptions.FilterKostenstellenId 
				&& (this.dbReport.KontenPlanReportOptions.ReportIsBudgetAuszug || this.dbReport.KontenPlanReportOptions.ReportIsBudgetVegleich))
			{
				// In Kostenstelle mode for budget reports, actual values come from the originating
				// bookings plus the bookings posted directly on the Kostenstelle's Konto.
				IEnumerable<Buchung> ursprungsBuchungenDerKostenstelle =
					this.GetKostenstellenUrsprungsBuchungen(buchungsFilter, kostenstelleId, dbAccess);
				IEnumerable<Buchung> echteKostenstellenBuchungen =
						this.GetKostenstellenBuchungen(buchungsFilter, kostenstelleId, dbAccess);
				if (echteKostenstellenBuchungen.Count() > 0)
				{
					((List<Buchung>)ursprungsBuchungenDerKostenstelle).AddRange(echteKostenstellenBuchungen);
				}
				// Without a filter the range is unbounded from MinValue to MaxValue; otherwise it
				// is read from the filter's booking-date criterion.
				DateTime budgetDatumVonUtc = DateTime.MinValue;
				DateTime budgetDatumBisUtc = DateTime.MaxValue;
				if (buchungsFilter != null)
				{
					FilterUtility.ExtractBuchungsDatumFilter(buchungsFilter, out budgetDatumVonUtc, out budgetDatumBisUtc);
				}

				kontenplanUpdater.UpdateMitIstWerten(ursprungsBuchungenDerKostenstelle, budgetDatumVonUtc, budgetDatumBisUtc);
			}
			else
			{
				// With no filter or an empty criteria list, actual values are read from the
				// database as a whole; otherwise they are filtered, optionally on profit center.
				if (buchungsFilter == null || buchungsFilter.CriteriaList.Count() == 0)
				{
					kontenplanUpdater.UpdateMitIstWerten(KontenplanUpdaterDatenQuelle.DatenquelleDatenbank);
				}
				else
				{
					kontenplanUpdater.UpdateMitIstWerten(buchungsFilter, kontenplanUpdaterBuchungFilterEvaluationType);
				}
			}

			// Pruning applies only to plain reports: not a budget comparison or extract, no
			// previous-year data, and empty Kontos not requested.
			if (    this.dbReport.KontenPlanReportOptions.ReportIsBudgetVegleich == false
				&&  this.dbReport.KontenPlanReportOptions.ReportIsBudgetAuszug == false
				&&  this.dbReport.KontenPlanReportOptions.VorjahresdatenInUse == false
				&&	this.dbReport.KontenPlanReportOptions.MitLeerenKontiUndGruppen == false
				)
			{
				// Im Nachhinein Konten und Kontengruppen ohne Saldo und ohne Budget-/Forecastwerte ausfiltern. 
				// Im ListLabel unterdrücken ist nicht möglich da der Rechenvorgang nicht dargestellte Teilsummen ignoriert.
				KontenplanFilter ktplFilter = new KontenplanFilter(kontenplan);
				// Budget IDs below the formula threshold name stored budgets, so a Konto without
				// saldo survives when it has budget values.
				if (this.dbReport.KontenPlanReportOptions.MitBudgetDaten 
					&& budgetID < Constants.MinimaleBudgetFormelIdInnerhalbUILogik)
				{
					Budget budget = DalObjectFactory.CreateBudgetFinder(this.dbAccess).FindByBudgetID(budgetID, true);
					List<string> kontoIds = this.dbReport.DataStore.ReportData.BudgetKontoIds(budget);
					ktplFilter.FilterEmptyKontosWithoutBudget(kontoIds);
				}
				else
				{
					ktplFilter.FilterEmptyKontos();
				}
				// Groups are removed after the Kontos so that groups emptied by the Konto filter
				// disappear as well.
				ktplFilter.RemoveEmptyGroups();

				// Updater bzw. dessen ValueObjects stehen jetzt im Widerspruch zu gefiltertem Kontenplan
				kontenplanUpdater = new KontenplanUpdater(
					dbAccess,
					kontenplan,
					this.dbReport.KontenPlanReportOptions.OptionMitSaldoVortrag,
					umrechnungsWaehrung,
					this.einstellungen.LeitwaehrungKuerzel);
			}

			// Budget values are added for IDs inside the stored-budget range or at or above the
			// formula threshold; any other ID leaves only actual values.
			if ((budgetID >= Constants.MinimumBudgetID && budgetID <= Constants.MaximumBudgetID) ||
				budgetID >= Constants.MinimaleBudgetFormelIdInnerhalbUILogik)
			{
				// kostenstelleId is the empty string unless Kostenstelle mode is on.
				IBudgetRechner budgetRechner = Business.BusinessObjectFactoryRegistry.BusinessObjectFactory
					.CreateBudgetRechner(budgetID, kostenstelleId, dbAccess);

				if (this.dbReport.KontenPlanReportOptions.MitBudgetForecast)
				{
					// Budget and forecast updates use the report filter, not the buchungsFilter
					// passed to this method.
					kontenplanUpdater.UpdateMitBudgetForecastwerten(budgetRechner, budgetDatumVonUTC, budgetDatumBisUTC, this.dbReport.Filter);
				}
				else
				{
					kontenplanUpdater.UpdateMitBudgetWerten(budgetRechner, budgetDatumVonUTC, budgetDatumBisUTC, this.dbReport.Filter);
				}
			}
			// Runs last, after all value updates, on the updater built for the possibly pruned
			// chart.
			kontenplanUpdater.UpdateMitVertikalVergleichsWertEinstellungen();
			return new KontenplanParser(kontenplan);
		}

		/// <summary>
		/// Keeps every report criterion except booking-date ones and appends one booking-date
		/// criterion for the given range. A report filter holding a Konto criterion and a date
		/// criterion yields the Konto criterion plus the new date.
		/// </summary>
		private IFilter RebuildBuchungsFilterVonBisBuchungsdatum(DateTime budgetDatumVonUTC, DateTime budgetDatumBisUTC)
		{
			IFilter buchungsFilter = FilterFactory.CreateBuchungFilter();
			if (this.dbReport.Filter != null)
			{
				List<IFilterCriteria> filterCtrs =
					this.dbReport.Filter.CriteriaList.Where(criteria => criteria.CriteriaID != (int)FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon)
						.ToList();
				buchungsFilter.CriteriaList.AddRange(filterCtrs);
			}

			IFilterCriteria buchungsDatumFilterCtr = FilterFactory.CreateBuchungFilterCriteria(
				FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon, budgetDatumVonUTC, budgetDatumBisUTC);
			buchungsFilter.CriteriaList.Add(buchungsDatumFilterCtr);
			return buchungsFilter;
		}

		/// <summary>
		/// Returns null unless conversion into another currency is requested.
		/// </summary>
		private Waehrung GenUmrechnungsWaehrung()
		{
			Waehrung umrechnungsWaehrung = null;
			if (this.dbReport.KontenPlanReportOptions.UmrechnenInAndereWährung)
			{
				try
				{
					// Defaults to 1 when the currency code is not in the currency table.
					int einheiten = 1;
					Waehrungen waehrungen = DalObjectFactory.CreateWaehrungFinder(this.dbAccess).FindAll();
					if (waehrungen.HatWaehrung(this.dbReport.KontenPlanReportOptions.CurrencyCode))
					{
						einheiten = waehrungen[this.dbReport.KontenPlanReportOptions.CurrencyCode].Einheiten;
					}

					umrechnungsWaehrung = new Waehrung(
						this.dbReport.KontenPlanReportOptions.CurrencyCode,
						this.dbReport.KontenPlanReportOptions.CurrencyRate,
						einheiten);
				}
				catch (Exception ex)
				{
					// Any failure while building the currency is logged as a warning and yields
					// null, so the report proceeds without a conversion currency.
					umrechnungsWaehrung = null;
					string msg = string.Format("Exception by GenUmrechnungsWaehrung(). CurrencyCode:{0} Msg:{1}",
						this.dbReport.KontenPlanReportOptions.CurrencyCode,
						ex.Message);
					DravaLio.DravaLio.GetLogger(this.GetType()).Warn(msg);
				}
			}
			return umrechnungsWaehrung;
		}

		/// <summary>
		/// Collects the originating bookings behind each posting on the Kostenstelle, deduplicated
		/// by BelegNummer and Position, as a List.
		/// </summary>
		private IEnumerable<Buchung> GetKostenstellenUrsprungsBuchungen(IFilter buchungsFilter, string kostenstelleId, DbAccess dbAccess)
		{
			// Der Kostenstellenfilter des Kontenplans funktioniert non-standard Wise, es werden ja nur die letzten Bebuchungen betrachtet.
			// Fuer ein Kostenstellen Hochlegung wollen wir aber auch die Ursprungsbuchungen betrachten.
			//
			// Ziel: Es sollen auch ohne Kostenstellen-FilterCriterium alle Ursprungsbuchungen der Kostenstelle betrachtet werden,
			// also wenn z.B. die Kostenstelle auf 2 dritten Buchungsstellen benutzt werden, sollen auch die entsprechenden 
			// Buchungsstellen der 2 dritten Buchungsstellen betrachtet werden. 
			IFilter usedBuchungsFilter;
			if (buchungsFilter == null)
			{
				usedBuchungsFilter = FilterFactory.CreateBuchungFilter();
			}
			else
			{
				// Works on a clone, so the caller's filter never gains the Kostenstelle criterion
				// added below.
				usedBuchungsFilter = FilterFactory.CloneFilter(buchungsFilter);
			}

			// Adds the Kostenstelle criterion only if the filter has none, so an explicit
			// Kostenstelle criterion from the report is kept.
			if (FilterUtility.HasFilterCriteria(usedBuchungsFilter, (int)FilterBuchungCriteriaID.KostenstelleID) == false)
			{
				IFilterCriteria kstFilterCtr = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.KostenstelleID,
					kostenstelleId, kostenstelleId);
				usedBuchungsFilter.CriteriaList.Add(kstFilterCtr);
			}

			List<Buchung> buchungen = DalObjectFactory.CreateBuchungFinder(dbAccess).FindAll(usedBuchungsFilter);
			if (buchungen == null)
			{
				buchungen = new List<Buchung>();
			}
			// Grouping by BelegNummer lets each Kostenstelle posting be resolved against all
			// bookings of its own Beleg.
			var belegNummerBuchungenMap = buchungen.GroupByBelegNummer();
			List<Buchung> ursprungsBuchungen = new List<Buchung>();
			foreach (var belegNummer in belegNummerBuchungenMap.Keys)
			{
				IEnumerable<Buchung> belegBuchungen;
				if (belegNummerBuchungenMap.TryGetValue(belegNummer, out belegBuchungen))
				{
					// Nur nach den gefilterten Buchungen der Kst suchen
					foreach (Buchung kstBuchung in belegBuchungen.Where(buchung => buchung.KontoID == kostenstelleId))
					{
						// A Beleg is built from the full group for each Kostenstelle posting, and
						// the originating booking is looked up by that posting's Position.
						Beleg kstBeleg = new Beleg(belegBuchungen);
						Buchung ursprungsBuchung = kstBeleg.UrsprungsBuchungVonKostenstellenBuchung(kstBuchung.Position);
						// A booking already collected with the same BelegNummer and Position is
						// skipped, so several Kostenstelle postings on one origin add it only
						// once.
						if (ursprungsBuchung != null
							&& ursprungsBuchungen.Any(buchung => buchung.BelegNummer == ursprungsBuchung.BelegNummer && buchung.Position == ursprungsBuchung.Position) == false)
						{
							ursprungsBuchungen.Add(ursprungsBuchung);
						}
					}
				}
			}
			return ursprungsBuchungen;
		}

		/// <summary>
		/// Returns the bookings posted directly on the Konto whose ID equals kostenstelleId, using
		/// a cloned filter with a Kostenstelle criterion added when none is present.
		/// </summary>
		private IEnumerable<Buchung> GetKostenstellenBuchungen(IFilter buchungsFilter, string kostenstelleId, DbAccess dbAccess)
		{
			IFilter usedBuchungsFilter;
			if (buchungsFilter == null)
			{
				usedBuchungsFilter = FilterFactory.CreateBuchungFilter();
			}
			else
			{
				usedBuchungsFilter = FilterFactory.CloneFilter(buchungsFilter);
			}

			if (FilterUtility.HasFilterCriteria(usedBuchungsFilter, (int)FilterBuchungCriteriaID.KostenstelleID) == false)
			{
				IFilterCriteria kstFilterCtr = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.KostenstelleID,
					kostenstelleId, kostenstelleId);
				usedBuchungsFilter.CriteriaList.Add(kstFilterCtr);
			}

			return DalObjectFactory.CreateBuchungFinder(dbAccess).FindByKontoID(kostenstelleId, usedBuchungsFilter);
		}
		#endregion
	}
}
