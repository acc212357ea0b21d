/*
 * Creates report objects by name for the reporting infrastructure. CreateDbReport compares the
 * requested name with each report class's static reportName, in a fixed sequence grouped by the
 * menu or generator the reports come from. It returns a new instance for the first match. An
 * unknown name yields null, which callers must handle. No instance is cached, so every request
 * gets its own report object.
 */
using Belvara.Components.Reporting;
using Belvara.Addin.Reporting.Query;
using Belvara.Addin.Reporting.Query.KontoBuchungenGenerator;
using Belvara.Addin.Reporting.Query.OPListe;
using Belvara.Addin.Reporting.Query.OPListeNachPK;
using Belvara.Addin.Reporting.Query.OPListeNachFaelligkeit;
using Belvara.Addin.Reporting.Query.UmsatzlistenGenerator;
using Belvara.Addin.Reporting.Query.KontenPlanGenerator;
using Belvara.Addin.Reporting.Query.BuchungslisteGenerator;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator;
using Belvara.Addin.Reporting.Query.LiqplanGenerator;
using Belvara.Addin.Reporting.Query.BuchungenGenerator;

namespace Belvara.Addin.Reporting
{
	#region ReportFactory
	/// <summary>
	/// ReportFactory stellt die Reports bereit
	/// </summary>
	class ReportFactory : IDbReportFactory
	{
		#region IReportFactory Members

		/// <summary>
		/// The comparison uses string equality, so it is ordinal and case-sensitive; a name that
		/// differs only in case or whitespace gives null. If two classes ever declared the same
		/// reportName, the one checked earlier would always win, so adding a report means choosing
		/// a distinct name.
		/// </summary>
		public IDbReport CreateDbReport(string reportName)
		{
			// Laden der Berichte aus der Auftragsliste
			if (KontoblattReport.reportName == reportName)
			{
				// A fresh report is returned on every call, so state kept by one report run is not
				// shared with another.
				return new KontoblattReport();
			}
			else if (KontoblattReportGerafft.reportName == reportName)
			{
				return new KontoblattReportGerafft();
			}
			else if (KostenstellenAuszugReport.reportName == reportName)
			{
				return new KostenstellenAuszugReport();
			}
			else if (KostenstellenAuswertungReport.reportName == reportName)
			{
				return new KostenstellenAuswertungReport();
			}
			else if (SaldolisteReport.reportName == reportName)
			{
				return new SaldolisteReport();
			}
			else if (ProbebilanzReport.reportName == reportName)
			{
				return new ProbebilanzReport();
			}
			else if (ValutaAusgleichslisteReport.reportName == reportName)
			{
				return new ValutaAusgleichslisteReport();
			}
			// Berichte aus dem Menu Debikredi
			else if (OPListeReport.reportName == reportName)
			{
				return new OPListeReport();
			}
			else if (OPListeNachPKReport.reportName == reportName)
			{
				return new OPListeNachPKReport();
			}
			else if (OPListeNachFaelligkeitReport.reportName == reportName)
			{
				return new OPListeNachFaelligkeitReport();
			}
			else if (UmsatzlistenReport.reportName == reportName)
			{
				return new UmsatzlistenReport();
			}
			// Berichte aus dem Menu Kontenplan
			else if (KontenplanReport.reportName == reportName)
			{
				return new KontenplanReport();
			}
			else if (BilanzReport.reportName == reportName)
			{
				return new BilanzReport();
			}
			else if (BudgetAuszugReport.reportName == reportName)
			{
				return new BudgetAuszugReport();
			}
			else if (BudgetVergleichReport.reportName == reportName)
			{
				return new BudgetVergleichReport();
			}
			else if (ErfolgsrechnungReport.reportName == reportName)
			{
				return new ErfolgsrechnungReport();
			}

			// Berichte aus dem Buchungsgenerator
			else if (BuchungslisteReport.reportName == reportName)
			{
				return new BuchungslisteReport();
			}
			else if (JournalReport.reportName == reportName)
			{
				return new JournalReport();
			}
			else if (BuchungslisteArchivReport.reportName == reportName)
			{
				return new BuchungslisteArchivReport();
			}

			// Berichte aus dem Debikredigenerator
			else if (FakturaJournalReport.reportName == reportName)
			{
				// The reports from here to the avis report belong to the debtor/creditor generator
				// and live in its query namespace imported above.
				return new FakturaJournalReport();
			}
			else if (ZahlungsJournalReport.reportName == reportName)
			{
				return new ZahlungsJournalReport();
			}
			else if (BetreibungReport.reportName == reportName)
			{
				return new BetreibungReport();
			}
			else if (PKAuszugReport.reportName == reportName)
			{
				return new PKAuszugReport();
			}
			else if (PKSaldoReport.reportName == reportName)
			{
				return new PKSaldoReport();
			}
			else if (PKAdressReport.reportName == reportName)
			{
				return new PKAdressReport();
			}
			else if (PKStammReport.reportName == reportName)
			{
				return new PKStammReport();
			}
			else if (ZahlungsverhaltenReport.reportName == reportName)
			{
				return new ZahlungsverhaltenReport();
			}
			else if (AvisReport.reportName == reportName)
			{
				return new AvisReport();
			}
			// Berichte aus dem Liqplangenerator
			else if (LiqplanReport.reportName == reportName)
			{
				// Each report class must be visible through the using directives at the top; a new
				// report in another namespace needs its namespace added there.
				return new LiqplanReport();
			}
			// Berichte aus dem Buchungenliste
			else if (VerprobungReport.reportName == reportName)
			{
				return new VerprobungReport();
			}

			// This is reached only when no reportName matched; the factory signals an unknown
			// report with null rather than an exception.
			return null;
		}
		#endregion // IReportFactory Members
	}

	#endregion //class ReportFactory
}
