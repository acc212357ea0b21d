/*
 * Answers the report engine's field requests for the chart-of-accounts reports. The engine moves
 * the row cursor with FirstData and NextData, both handed on to ReportData, and then calls
 * ProcessData once per field code of the current row. A value code pushes one value through
 * DbReportDataStoreCallback.SetValue, while a condition code only returns Successful or
 * FalseConditionalBlock. Amounts come from the current entry, the previous-year entry and the
 * comparison calculators, chosen by the report options. ReportData and DbReportDataStoreCallback
 * are set from outside and used without null checks, so both must be assigned before the first
 * FirstData or ProcessData.
 */
using System;
using Belvara.Business.Domain;
using Belvara.Business.Kontenplan;
using Belvara.Components.Reporting;

namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes
{
    /// <summary>
    /// The data store of the chart-of-accounts reports (Kontenplan, Bilanz, Erfolgsrechnung, BudgetAuszug,
    /// BudgetVergleich): the engine walks the printed rows of ReportData (group titles, accounts, comments,
    /// group totals) and asks for each field code through ProcessData.
    /// </summary>
    internal class DataStore : IDbReportQueryDataStore
    {
        /// <summary>The field and condition codes: the contract with the layout.</summary>
        private enum ProcessDataCode
        {
            MandantName = 2,
            ID = 50,
            Bezeichnung = 51,
            Stufe = 52,
            Zeilenart = 53,
            /// <summary>
            /// Codes 60 to 70 print amounts or comparison results of the current row; 66 and 70 can
            /// return FalseConditionalBlock instead of sending a value.
            /// </summary>
            Saldo = 60,
            Soll = 61,
            Haben = 62,
            SaldoVortrag = 63,
            SaldoVorjahr = 64,
            Budget = 65,
            VertikalProzent = 66,
            BudgetAbweichung = 67,
            BudgetAbweichungProzent = 68,
            VorjahrAbweichung = 69,
            VergleichsBudget = 70,
            /// <summary>
            /// Codes 80 to 83 set no value: each only tests the print type of the current row.
            /// </summary>
            If_GruppenTitel = 80,
            If_Konto = 81,
            If_GruppenTotal = 82,
            If_Kommentar = 83,
        }

        /// <summary>
        /// The report this store belongs to, fixed at construction and returned by DbReport.
        /// </summary>
        private readonly KontenPlanReportBase dbReport;

        public DataStore(KontenPlanReportBase dbReport)
        {
            this.dbReport = dbReport;
        }

        public ReportData ReportData { get; set; }

        /// <summary>
        /// Always QueryDataStore, matching ToQueryDataStore returning this store and
        /// ToFileDataStore throwing.
        /// </summary>
        public DbReportDataStoreType ReportDataStoreType
        {
            get { return DbReportDataStoreType.QueryDataStore; }
        }

        public IDbReport DbReport
        {
            get { return this.dbReport; }
        }

        public IDbReportDataStoreCallback DbReportDataStoreCallback { get; set; }

        public IDbReportQueryDataStore ToQueryDataStore()
        {
            return this;
        }

        /// <summary>
        /// Only the query form exists, so a caller must check ReportDataStoreType before asking for
        /// the file form.
        /// </summary>
        public IDbReportFileDataStore ToFileDataStore()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// No per-page state is kept, so page start and page end do nothing.
        /// </summary>
        public void StartPage()
        {
        }

        public void EndPage()
        {
        }

        /// <summary>
        /// The result of ReportData.First is passed through unchanged; NextData does the same with
        /// Next.
        /// </summary>
        public bool FirstData()
        {
            return this.ReportData.First();
        }

        public bool NextData()
        {
            return this.ReportData.Next();
        }

        public ProcessDataResult ProcessData(int code, string parameter)
        {
            // Enum.IsDefined tests the exact value, so a gap such as 54 or 71 is reported unknown
            // before the current record is touched.
            if (!Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                return ProcessDataResult.UnknownProcessDataCode;
            }
            // Read for every known code, even MandantName and the condition codes, which need only
            // the settings or the print type.
            KontenplanEintrag eintrag = this.ReportData.CurrentRecord;
            bool mitSaldoVortrag = this.ReportData.KontenPlanReportOptions.OptionMitSaldoVortrag;
            ReportData.RecordPrintTyp zeilenart = this.ReportData.CurrentRecordPrintTyp;
            switch ((ProcessDataCode)code)
            {
                case ProcessDataCode.MandantName:
                    this.DbReportDataStoreCallback.SetValue(this.ReportData.Einstellungen.MandantName);
                    break;
                case ProcessDataCode.ID:
                    this.DbReportDataStoreCallback.SetValue(eintrag.ID);
                    break;
                case ProcessDataCode.Bezeichnung:
                    this.DbReportDataStoreCallback.SetValue(eintrag.Bezeichnung);
                    break;
                case ProcessDataCode.Stufe:
                    this.DbReportDataStoreCallback.SetValue(eintrag.Stufe);
                    break;
                case ProcessDataCode.Zeilenart:
                    // Prints the enum member name of the row type, for example Konto or
                    // GruppenTotal.
                    this.DbReportDataStoreCallback.SetValue(zeilenart.ToString());
                    break;
                case ProcessDataCode.Saldo:
                    // OptionMitSaldoVortrag decides whether the carried-forward balance is part of
                    // the printed balance.
                    this.DbReportDataStoreCallback.SetValue(mitSaldoVortrag
                        ? KontenplanProvider.SaldoLeitwaehrungMitSaldovortrag(eintrag).ResultZahl
                        : KontenplanProvider.SaldoLeitwaehrungOhneSaldovortrag(eintrag).ResultZahl);
                    break;
                case ProcessDataCode.Soll:
                    this.DbReportDataStoreCallback.SetValue(eintrag.BetragSollLeitwaehrung);
                    break;
                case ProcessDataCode.Haben:
                    this.DbReportDataStoreCallback.SetValue(eintrag.BetragHabenLeitwaehrung);
                    break;
                case ProcessDataCode.SaldoVortrag:
                    this.DbReportDataStoreCallback.SetValue(eintrag.SaldoVortragLeitwaehrung);
                    break;
                case ProcessDataCode.SaldoVorjahr:
                    // A separate previous-year record wins and is always taken with its
                    // carried-forward balance, whatever the option; without one the balance comes
                    // from the current entry through SaldoLeitwaehrungVorjahr.
                    KontenplanEintrag vorjahr = this.ReportData.PreviousYearRecord;
                    this.DbReportDataStoreCallback.SetValue(vorjahr != null
                        ? KontenplanProvider.SaldoLeitwaehrungMitSaldovortrag(vorjahr).ResultZahl
                        : KontenplanProvider.SaldoLeitwaehrungVorjahr(eintrag).ResultZahl);
                    break;
                case ProcessDataCode.Budget:
                    this.DbReportDataStoreCallback.SetValue(eintrag.BudgetTerminiert);
                    break;
                case ProcessDataCode.VertikalProzent:
                    // Without a vertical calculator the code returns FalseConditionalBlock and
                    // sends no value.
                    if (this.ReportData.VertikalVergleichsRechner == null)
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    // The percentage of the current balance comes back as text from ResultString,
                    // not as a number.
                    this.DbReportDataStoreCallback.SetValue(this.ReportData.VertikalVergleichsRechner
                        .Rechne(VertikalerVergleichswertTyp.AktuellerSaldo, eintrag, mitSaldoVortrag, this.ReportData.KontenPlanReportOptions).ResultString);
                    break;
                case ProcessDataCode.BudgetAbweichung:
                    // Null goes in as the second record and ReferenzDaten.Budget names the budget
                    // as the reference; the next case makes the same call but asks for the
                    // percentage as text.
                    this.DbReportDataStoreCallback.SetValue(HorizontalVergleichswertRechner.Rechne(eintrag, null,
                        HorizontalVergleichswertRechner.ResultType.AlsBetragAbweichung, HorizontalVergleichswertRechner.ReferenzDaten.Budget, mitSaldoVortrag).ResultZahl);
                    break;
                case ProcessDataCode.BudgetAbweichungProzent:
                    this.DbReportDataStoreCallback.SetValue(HorizontalVergleichswertRechner.Rechne(eintrag, null,
                        HorizontalVergleichswertRechner.ResultType.AlsProzentAbweichung, HorizontalVergleichswertRechner.ReferenzDaten.Budget, mitSaldoVortrag).ResultString);
                    break;
                case ProcessDataCode.VorjahrAbweichung:
                    // Compares with the previous-year record, which can be null, and also hands
                    // over the report options.
                    this.DbReportDataStoreCallback.SetValue(HorizontalVergleichswertRechner.Rechne(eintrag, this.ReportData.PreviousYearRecord,
                        HorizontalVergleichswertRechner.ResultType.AlsBetragAbweichung, HorizontalVergleichswertRechner.ReferenzDaten.Vorjahr, mitSaldoVortrag,
                        this.ReportData.KontenPlanReportOptions).ResultZahl);
                    break;
                case ProcessDataCode.VergleichsBudget:
                    // Null when no comparison-budget parser is loaded or it finds no entry like
                    // the current one; either way the block is false and nothing is sent.
                    KontenplanEintrag vergleich = this.ReportData.KontenplanVergleichsBudgetParser == null
                        ? null : this.ReportData.KontenplanVergleichsBudgetParser.FindLike(eintrag);
                    if (vergleich == null)
                    {
                        return ProcessDataResult.FalseConditionalBlock;
                    }
                    this.DbReportDataStoreCallback.SetValue(vergleich.BudgetTerminiert);
                    break;
                // Condition codes return here directly and so skip the Successful at the end.
                case ProcessDataCode.If_GruppenTitel:
                    return Bedingung(zeilenart == ReportData.RecordPrintTyp.GruppenTitel);
                case ProcessDataCode.If_Konto:
                    return Bedingung(zeilenart == ReportData.RecordPrintTyp.Konto);
                case ProcessDataCode.If_GruppenTotal:
                    return Bedingung(zeilenart == ReportData.RecordPrintTyp.GruppenTotal);
                case ProcessDataCode.If_Kommentar:
                    return Bedingung(zeilenart == ReportData.RecordPrintTyp.Kommentar);
            }
            return ProcessDataResult.Successful;
        }

        /// <summary>
        /// Maps a row-type test to the result a conditional block expects: true gives Successful,
        /// false gives FalseConditionalBlock.
        /// </summary>
        private static ProcessDataResult Bedingung(bool erfuellt)
        {
            return erfuellt ? ProcessDataResult.Successful : ProcessDataResult.FalseConditionalBlock;
        }
    }
}
