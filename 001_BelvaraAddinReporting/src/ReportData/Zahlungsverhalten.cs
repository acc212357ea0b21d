/*
 * Builds a payment-behaviour report over debtor or creditor accounts, depending on
 * reportOptions.IstKrediModus. CollectData loads accounts, their open items, all payment terms and
 * a payment date per open item, then GroupData and GroupPersonenkonto bucket each account's items
 * by payment term into ZahlungsverhaltenItem values. CreateReportRows flattens this into rows: a
 * first row and further rows per payment term, a recap row per account, and one closing total row.
 * The report engine then calls InterpretProcessDataCode for each placeholder; codes from the
 * private enum are answered from the current row and sent back through the data store's callback,
 * while all other codes go to the DataStore. CollectData must run before any code is interpreted,
 * because it is what assigns the rows.
 */
using DravaLio;
using log4net;
using Belvara.Addin.Reporting.Helper;
using Belvara.Addin.Reporting.ReportData.Aggregate;
using Belvara.Addin.Reporting.Query.DebiKrediGenerator;
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Reporting;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;
using Belvara.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Addin.Reporting.ReportData
{
    public class Zahlungsverhalten : ReportDataBase<ZahlungsverhaltenAggregat>
    {
        /// <summary>
        /// Supplies the debtor/creditor mode, the account filters, the sort choice and the trend
        /// window length in days used throughout the calculation.
        /// </summary>
        private readonly Query.DebiKrediGenerator.Classes.ReportOptions reportOptions;
        private readonly ILog logger;

        /// <summary>
        /// Codes this class answers itself; InterpretProcessDataCode checks a numeric code against
        /// these members with Enum.IsDefined before casting.
        /// </summary>
        private enum ProcessDataCode
        {
            IsLastRow = 88,
            CurrentPersonenkontoNumber = 300,
            CurrentPersonenkontoName = 600,
            CurrentZahlungsbedingung = 1000,
            Obsolete = 1001,
            CurrentPersonenkonto = 1002,
            Total = 1003,
            CurrentZahlungsbedingungTrendAnalysis = 1005,
            CurrentPersonenkontoTrendAnalysis = 1006,
            TotalTrendAnalysis = 1007,
            CurrentPersonenkontoInFirstLine = 1010,
            CurrentPersonenkontoInBetweenLine = 1011,
            CurrentPersonenkontoLastLine = 1012,
            CurrentPersonenkontoHasValidZahlungsbedingung1 = 1013,
            CurrentPersonenkontoHasValidZahlungsbedingung2 = 1014
        }

        /// <summary>
        /// Starts with an empty row list and an enumerator over it; the real rows arrive only when
        /// CollectData assigns Records.
        /// </summary>
        public Zahlungsverhalten(Query.DebiKrediGenerator.Classes.ReportOptions reportOptions) : base(ProcessDataCodeInterpreter.ProcessDataTable.Zahlungsverhalten)
        {
            records = new List<ZahlungsverhaltenAggregat>();

            recordEnumerator = records.GetEnumerator();

            this.reportOptions = reportOptions;
            logger = DravaLio.DravaLio.GetLogger(GetType());
        }

        /// <summary>
        /// Any code not defined in ProcessDataCode, including unknown numbers, is passed to the
        /// DataStore unchanged.
        /// </summary>
        public override ProcessDataResult InterpretProcessDataCode(int code, string parameter)
        {
            if (Enum.IsDefined(typeof(ProcessDataCode), code))
            {
                return InterpretDataCode((ProcessDataCode)code, parameter);
            }

            return DataStore.InterpretProcessDataCode(code, parameter);
        }

        /// <summary>
        /// Reports success without changing the position, so child data has no effect on which row
        /// is current.
        /// </summary>
        public override bool SetPositionByChild(IReportData reportData)
        {
            return true;
        }

        /// <summary>
        /// Ignored; row order is fixed at collection time by reportOptions.SortId (account number
        /// or account name).
        /// </summary>
        public override void SetSortingBy(string sortField)
        {
            return;
        }

        /// <summary>
        /// Value codes fill a CallbackValue and push it back through the data store callback;
        /// condition codes only return Successful or FalseConditionalBlock so the template shows or
        /// hides a block.
        /// </summary>
        private ProcessDataResult InterpretDataCode(ProcessDataCode code, string parameter)
        {
            logger.Debug(string.Format("Interpretiere {0}({1}) {2}", code, (int) code, parameter));

            ProcessDataResult result = ProcessDataResult.Successful;
            CallbackValue value = new CallbackValue();

            switch (code)
            {
                case ProcessDataCode.IsLastRow:
                    // Only the closing row built last by CreateReportRows has IsTotal set, so this
                    // is true only on that row.
                    result = Current.IsTotal ? ProcessDataResult.Successful : ProcessDataResult.FalseConditionalBlock;
                    break;

                case ProcessDataCode.CurrentPersonenkontoNumber:
                    value.ValueString = currentRecord.PersonenkontoNr.ToString();
                    result = ProcessDataResult.Successful;
                    Helper.Reporting.SendValueBack(((IDbReportQueryDataStore)DataStore).DbReportDataStoreCallback, value);

                    break;

                case ProcessDataCode.CurrentPersonenkontoName:
                    // Only parameter "1" sends the name; any other parameter sends nothing but
                    // still reports success.
                    if (parameter == "1")
                    {
                        value.ValueString = currentRecord.PersonenkontoBezeichnung.ToString();
                        result = ProcessDataResult.Successful;
                        Helper.Reporting.SendValueBack(((IDbReportQueryDataStore)DataStore).DbReportDataStoreCallback, value);
                    }

                    break;

                // Answers with an empty string so old templates using this code still receive a
                // value.
                case ProcessDataCode.Obsolete:
                    value.ValueString = string.Empty;
                    result = ProcessDataResult.Successful;
                    Helper.Reporting.SendValueBack(((IDbReportQueryDataStore)DataStore).DbReportDataStoreCallback, value);

                    break;

                case ProcessDataCode.CurrentZahlungsbedingung:
                case ProcessDataCode.CurrentPersonenkonto:
                case ProcessDataCode.Total:

                    // The parameter picks the column: 0 term text, 1 relative duration, 2 absolute
                    // duration, 3 balance, 4 overdue balance, 5 average dunning level; a null
                    // value becomes "-", and an unknown parameter sends a default CallbackValue.
                    if (parameter == "0")
                    {
                        value.ValueString = currentRecord.ZahlungsbedingungBezeichnung ?? "-";
                    }

                    if (parameter == "1")
                    {
                        // N0 rounds to a whole number with group separators; recap and total rows
                        // carry null here when there are no items, which prints "-".
                        value.ValueString = currentRecord.ZahldauerRelativ?.ToString("N0") ?? "-";
                    }

                    if (parameter == "2")
                    {
                        value.ValueString = currentRecord.ZahldauerAbsolut?.ToString("N0") ?? "-";
                    }

                    // Balances are sent as numbers rather than text so the template can format
                    // them; only a missing value falls back to the "-" string.
                    if (parameter == "3")
                    {
                        if (currentRecord.Saldo != null)
                        {
                            value.ValueZahl = currentRecord.Saldo.Value;
                        }
                        else
                        {
                            value.ValueString = "-";
                        }
                    }

                    if (parameter == "4")
                    {
                        if (currentRecord.SaldoOffen != null)
                        {
                            value.ValueZahl = currentRecord.SaldoOffen.Value;
                        }
                        else
                        {
                            value.ValueString = "-";
                        }
                    }

                    if (parameter == "5")
                    {
                        value.ValueString = currentRecord.AverageMahnungen?.ToString("N1") ?? "-";
                    }

                    // The value is sent for all three row kinds (term row, account recap, total),
                    // since each row carries its own figures.
                    result = ProcessDataResult.Successful;
                    Helper.Reporting.SendValueBack(((IDbReportQueryDataStore)DataStore).DbReportDataStoreCallback, value);

                    break;

                case ProcessDataCode.CurrentZahlungsbedingungTrendAnalysis:
                case ProcessDataCode.CurrentPersonenkontoTrendAnalysis:
                case ProcessDataCode.TotalTrendAnalysis:
                    // A null trend, as on a first row of an account with no items, falls into the
                    // neutral branch.
                    if (currentRecord.ZahldauerTrend == ZahldauerTrend.Negative)
                    {
                        value.ValueString = Properties.Resources.TrendNegativ;
                    }
                    else if (currentRecord.ZahldauerTrend == ZahldauerTrend.Positive)
                    {
                        value.ValueString = Properties.Resources.TrendPositiv;
                    }
                    else
                    {
                        value.ValueString = Properties.Resources.TrendNeutral;
                    }

                    result = ProcessDataResult.Successful;
                    Helper.Reporting.SendValueBack(((IDbReportQueryDataStore)DataStore).DbReportDataStoreCallback, value);

                    break;

                // Selects the first row of each account, the only one carrying account number and
                // name.
                case ProcessDataCode.CurrentPersonenkontoInFirstLine:
                    if (currentRecord.IsTotal == false && currentRecord.IsFirstZahlungsbedingung)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }

                    break;

                // Selects the term rows after the first within an account: neither first, recap
                // nor total.
                case ProcessDataCode.CurrentPersonenkontoInBetweenLine:
                    if (currentRecord.IsTotal == false && currentRecord.IsFirstZahlungsbedingung == false && currentRecord.IsRecap == false)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }

                    break;

                // Selects the per-account recap row that holds the account totals.
                case ProcessDataCode.CurrentPersonenkontoLastLine:
                    if (currentRecord.IsTotal == false && currentRecord.IsRecap)
                    {
                        result = ProcessDataResult.Successful;
                    }
                    else
                    {
                        result = ProcessDataResult.FalseConditionalBlock;
                    }

                    break;


                // Codes 1013 and 1014 are complements: the first holds on every row except the
                // grand total, the second only on it.
                case ProcessDataCode.CurrentPersonenkontoHasValidZahlungsbedingung1:
                    result = currentRecord.IsTotal ? ProcessDataResult.FalseConditionalBlock : ProcessDataResult.Successful;
                    break;

                case ProcessDataCode.CurrentPersonenkontoHasValidZahlungsbedingung2:
                    result = currentRecord.IsTotal ? ProcessDataResult.Successful : ProcessDataResult.FalseConditionalBlock;
                    break;
            }

            // Logs the numeric value when the callback value is not of string type, otherwise the
            // string.
            logger.Debug(string.Format("Result code: {0}({1}), Value: ", result, (int)result) + (value.Type == CallbackValue.DataType.Type_String ? value.ValueString : value.ValueZahl.ToString()));
            return result;
        }

        /// <summary>
        /// Maps a day difference to a trend with a dead band of two days: 5 gives Positive, -3
        /// gives Negative, anything from -2 to 2 gives Neutral.
        /// </summary>
        private static ZahldauerTrend CalculateTrend(int zahldauer)
        {
            if (zahldauer > 2)
            {
                return ZahldauerTrend.Positive;
            }

            if (zahldauer < -2)
            {
                return ZahldauerTrend.Negative;
            }

            return ZahldauerTrend.Neutral;
        }

        /// <summary>
        /// Reads all inputs once, then builds and assigns the rows; any failure is logged and
        /// rethrown with `throw;`, keeping the original stack trace.
        /// </summary>
        public void CollectData(DbAccess dbAccess, DateTime until)
        {
            try
            {
                logger.Info("Sammle Daten fuer Zahlungsverhalten");
                // Mode selects the creditor or the debtor tables for both accounts and open items,
                // so both finders always look at the same side.
                var personenkontoFinder = DalObjectFactory.CreatePersonenkontoFinder(dbAccess, reportOptions.IstKrediModus ? DbTableType.PersonenkontoKreditor : DbTableType.PersonenkontoDebitor);
                var offenerPostenFinder = DalObjectFactory.CreateOffenerPostenFinder(dbAccess, reportOptions.IstKrediModus ? DbTableType.OffenerPostenKreditor : DbTableType.OffenerPostenDebitor);
                var zahlungsbedingungFinder = DalObjectFactory.CreateZahlungsbedingungFinder(dbAccess);
                var buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess);

                logger.Info($"Sammle Personenkonten mit " +
                            $"{nameof(reportOptions.SortId)}: {reportOptions.SortId}, " +
                            $"{nameof(reportOptions.Pkfilter)}: {reportOptions.Pkfilter}, " +
                            $"{nameof(reportOptions.PKIDVon)}: {reportOptions.PKIDVon}, " +
                            $"{nameof(reportOptions.PKIDBis)}: {reportOptions.PKIDBis}, " +
                            $"VonPID: {reportOptions.VonPID}, " +
                            $"BisPID: {reportOptions.BisPID}, " +
                            $"{nameof(reportOptions.OhneEinmalkundenOderInaktive)}: {reportOptions.OhneEinmalkundenOderInaktive}, " +
                            $"{nameof(reportOptions.OhneMahnung)}: {reportOptions.OhneMahnung}, " +
                            $"{nameof(reportOptions.OhneMahnungGebuehr)}: {reportOptions.OhneMahnungGebuehr}, " +
                            $"PkCodeFilter: {reportOptions.PkCodeFilter}");

                // SortId 0 filters by the PKIDVon/PKIDBis range and orders by account number; any
                // other value filters by VonPID/BisPID and orders by name.
                IEnumerable<Personenkonto> konten = reportOptions.SortId == 0 ? personenkontoFinder.FindOrderedByPkNr(
                        (PersonenkontoFilterType)reportOptions.Pkfilter,
                        reportOptions.PKIDVon,
                        reportOptions.PKIDBis,
                        reportOptions.OhneEinmalkundenOderInaktive,
                        reportOptions.OhneMahnung,
                        reportOptions.OhneMahnungGebuehr,
                        reportOptions.PkCodeFilter)
                    : personenkontoFinder.FindOrderedByPkName((PersonenkontoFilterType)reportOptions.Pkfilter, reportOptions.VonPID, reportOptions.BisPID, reportOptions.OhneEinmalkundenOderInaktive, reportOptions.OhneMahnung, reportOptions.OhneMahnungGebuehr, reportOptions.PkCodeFilter);

                logger.Info($"{konten.Count()} Personenkonten gefunden");

                logger.Info("Sammle offene Posten");
                // Open items are fetched only for the found accounts and are later split per
                // account in GroupData.
                List<Business.Domain.OffenerPosten> offenePosten = offenerPostenFinder.FindByPkIds(konten.Select(k => k.PkID).ToList());
                logger.Info($"{offenePosten.Count()} offene Posten gefunden");

                logger.Info("Sammle Zahlungsbedingungen");
                List<Zahlungsbedingung> zahlungsbedingungen = zahlungsbedingungFinder.FindAll();
                logger.Info($"{zahlungsbedingungen.Count()} Zahlungsbedingungen gefunden");

                logger.Info("Sammle Zahldaten");
                // Maps an open item's OpID to its payment date for the whole ledger side; items
                // missing here are treated as unpaid by GetZahldatum.
                var zahldaten = buchungFinder.FindZahldatumProOffenerPosten(reportOptions.IstKrediModus ? NebenbuecherTyp.Kreditoren : NebenbuecherTyp.Debitoren);
                logger.Info($"{zahldaten.Count()} Zahldaten gefunden");

                // `until` is the end of the current trend window; the previous window is placed
                // directly before it.
                Records = CreateReportRows(GroupData(konten, offenePosten, zahlungsbedingungen, zahldaten, until));
            }
            catch (Exception ex)
            {
                logger.Error("Error in CollectData of Zahlungsverhalten", ex);
                throw;
            }
        }

        /// <summary>
        /// Each account scans the full open-item list for its own items; the Select is deferred, so
        /// the grouping runs when the rows are built.
        /// </summary>
        private ZahlungsverhaltenReportData GroupData(IEnumerable<Personenkonto> konten, IEnumerable<Business.Domain.OffenerPosten> offenePosten, IEnumerable<Zahlungsbedingung> zahlungsbedingungen, IDictionary<string, DateTime> zahldaten, DateTime until)
        {
            var personenkonten = konten
                .Select(pk => GroupPersonenkonto(pk, offenePosten.Where(op => op.PkID == pk.PkID), zahlungsbedingungen, zahldaten, until));

            return new ZahlungsverhaltenReportData(personenkonten);
        }

        /// <summary>
        /// Items without a payment term (ID 0) or with a term ID absent from the loaded list are
        /// dropped, which also guarantees the FirstOrDefault lookup below finds a term; term groups
        /// are ordered by term text.
        /// </summary>
        private ZahlungsverhaltenPersonenkonto GroupPersonenkonto(Personenkonto konto, IEnumerable<Business.Domain.OffenerPosten> offenePosten, IEnumerable<Zahlungsbedingung> zahlungsbedingungen, IDictionary<string, DateTime> zahldaten, DateTime until)
        {
            var zbIds = zahlungsbedingungen.Select(zb => zb.ZahlungsbedingungID);

            // An account whose items all get filtered out ends up with empty Items, which
            // CreateReportRows turns into null figures on its first row.
            var items = offenePosten
                .Where(op => op.ZahlungsbedingungID != 0 && zbIds.Contains(op.ZahlungsbedingungID))
                .GroupBy(op => op.ZahlungsbedingungID)
                .Select(g => GroupZahlungsverhalten(g, zahlungsbedingungen.FirstOrDefault(zb => g.Key == zb.ZahlungsbedingungID), zahldaten, until))
                .OrderBy(zv => zv.Zahlungsbedingung);

            return new ZahlungsverhaltenPersonenkonto(konto.PkID, konto.Bezeichnung, items);
        }

        /// <summary>
        /// Builds two back-to-back windows of ZeitraumTrendberechnung days: with 90, the current
        /// window runs from until-90 to until and the previous one from until-180 to until-90.
        /// </summary>
        private ZahlungsverhaltenItem GroupZahlungsverhalten(IEnumerable<Business.Domain.OffenerPosten> offenePosten, Zahlungsbedingung zahlungsbedingung, IDictionary<string, DateTime> zahldaten, DateTime until)
        {
            DateTime currentDateTo = until;
            DateTime currentDateFrom = currentDateTo.AddDays(reportOptions.ZeitraumTrendberechnung * -1);
            DateTime previousDateTo = currentDateFrom;
            DateTime previousDateFrom = previousDateTo.AddDays(reportOptions.ZeitraumTrendberechnung * -1);

            // Balance, overdue balance and dunning average use only items relevant in the current
            // window: still open, or settled with a payment date inside it.
            var relevanteOffenen = offenePosten.Where(op => IsOffenerPostenRelevant(op, zahlungsbedingung.TageNetto, currentDateFrom, currentDateTo, zahldaten));

            // Overdue balance counts only items due strictly before the window end; DefaultIfEmpty
            // makes sums and averages 0 instead of throwing when no item is relevant.
            var item = new ZahlungsverhaltenItem()
            {
                Zahlungsbedingung = zahlungsbedingung.Text,
                Saldo = relevanteOffenen.Select(op => CalculateSaldo(op)).DefaultIfEmpty().Sum(),
                SaldoOffen = relevanteOffenen.Select(op => GetFaelligkeitsdatum(op, zahlungsbedingung.TageNetto) < currentDateTo ? CalculateSaldo(op) : 0).DefaultIfEmpty().Sum(),
                AverageMahnungen = Convert.ToDecimal(relevanteOffenen.Select(op => op.MahnStufe).DefaultIfEmpty().Average()),
                ZahldauerAbsolut = CalculateZahldauer(offenePosten, zahlungsbedingung.TageNetto, currentDateFrom, currentDateTo, zahldaten)
            };

            // Absolute duration as a percentage of net days, truncated: 45 days on 30 net days
            // gives 150; net days of 0 or less divide by 1, so 45 becomes 4500.
            item.ZahldauerRelativ = (int)(item.ZahldauerAbsolut / (decimal)Math.Max(1, zahlungsbedingung.TageNetto) * 100);
            // Previous minus current duration, so paying faster now gives a positive value: 30
            // then 25 days gives 5, which CalculateTrend reads as Positive.
            item.ZahldauerTrendAbsolut = CalculateZahldauer(offenePosten, zahlungsbedingung.TageNetto, previousDateFrom, previousDateTo, zahldaten) - item.ZahldauerAbsolut;
            return item;
        }

        /// <summary>
        /// Averages days per relevant item and truncates to int: settled items count invoice date
        /// to payment date, open items already due count invoice date to dateTo, and open items not
        /// yet due count 0 but still lower the average; e.g. 20, 40 and 0 give 20.
        /// </summary>
        private int CalculateZahldauer(IEnumerable<Business.Domain.OffenerPosten> offenePosten, int nettoTage, DateTime dateFrom, DateTime dateTo, IDictionary<string, DateTime> zahldaten)
        {
            return (int)offenePosten
                .Where(op => IsOffenerPostenRelevant(op, nettoTage, dateFrom, dateTo, zahldaten))
                .Select(op =>
                {
                    // A zero balance marks a settled item, whose payment date lies inside the
                    // window because the relevance filter required it.
                    if (CalculateSaldo(op) == 0)
                    {
                        return (GetZahldatum(op, zahldaten) - op.RechnungsDatum).Days;
                    }

                    if (GetFaelligkeitsdatum(op, nettoTage) <= dateTo)
                    {
                        return (dateTo - op.RechnungsDatum).Days;
                    }

                    return 0;
                })
                .DefaultIfEmpty()
                .Average();
        }

        /// <summary>
        /// Open items (non-zero balance) are relevant in every window regardless of dates; settled
        /// items only when their payment date falls within dateFrom to dateTo inclusive.
        /// </summary>
        private bool IsOffenerPostenRelevant(Business.Domain.OffenerPosten offenerPosten, int nettoTage, DateTime dateFrom, DateTime dateTo, IDictionary<string, DateTime> zahldaten)
        {
            var saldo = CalculateSaldo(offenerPosten);
            return (saldo != 0 || (saldo == 0 && GetZahldatum(offenerPosten, zahldaten) >= dateFrom && GetZahldatum(offenerPosten, zahldaten) <= dateTo));
        }

        /// <summary>
        /// DateTime.MaxValue for a missing payment date keeps settled items without a recorded date
        /// out of every window.
        /// </summary>
        private DateTime GetZahldatum(Business.Domain.OffenerPosten op, IDictionary<string, DateTime> zahldaten)
        {
            return zahldaten.TryGetValue(op.OpID, out var zahlungsdatum) ? zahlungsdatum : DateTime.MaxValue;
        }

        /// <summary>
        /// Debtor balance is carry-forward plus debits minus credits, e.g. 0 + 100 - 40 = 60;
        /// creditor mode swaps the signs of debits and credits.
        /// </summary>
        private decimal CalculateSaldo(Business.Domain.OffenerPosten op)
        {
            if (!reportOptions.IstKrediModus)
            {
                return op.BruttoSaldoVortragLeitwaehrung
                       + op.TotalSollBuchungenLeitwaehrung
                       - op.TotalHabenBuchungenLeitwaehrung;
            }

            return op.BruttoSaldoVortragLeitwaehrung
                   - op.TotalSollBuchungenLeitwaehrung
                   + op.TotalHabenBuchungenLeitwaehrung;
        }

        /// <summary>
        /// When the stored due date falls on the fixed date parsed here, the due date is instead
        /// taken as invoice date plus net days, e.g. invoice day D with 30 net days gives D+30.
        /// </summary>
        private DateTime GetFaelligkeitsdatum(Business.Domain.OffenerPosten op, int nettoTage)
        {
            if (op.FaelligDatum.Date != DateTime.Parse("1970-01-01"))
            {
                return op.FaelligDatum;
            }

            return op.RechnungsDatum.AddDays(nettoTage);
        }

        /// <summary>
        /// Emits, per account, one first row with number, name and the first term's figures, one
        /// row per further term, and one recap row, then a single total row across all accounts.
        /// </summary>
        private List<ZahlungsverhaltenAggregat> CreateReportRows(ZahlungsverhaltenReportData data)
        {
            var rows = new List<ZahlungsverhaltenAggregat>();

            // Items is a deferred query, so each FirstOrDefault and Count below re-runs the term
            // grouping for this account.
            foreach (var pk in data.Personenkonten)
            {
                rows.Add(new ZahlungsverhaltenAggregat()
                {
                    PersonenkontoNr = pk.PersonenkontoNr,
                    PersonenkontoBezeichnung = pk.Bezeichnung,
                    Saldo = pk.Items.FirstOrDefault()?.Saldo,
                    SaldoOffen = pk.Items.FirstOrDefault()?.SaldoOffen,
                    ZahlungsbedingungBezeichnung = pk.Items.FirstOrDefault()?.Zahlungsbedingung,
                    AverageMahnungen = pk.Items.FirstOrDefault()?.AverageMahnungen,
                    ZahldauerRelativ = pk.Items.FirstOrDefault()?.ZahldauerRelativ,
                    ZahldauerAbsolut = pk.Items.FirstOrDefault()?.ZahldauerAbsolut,
                    ZahldauerTrend = pk.Items.FirstOrDefault()?.ZahldauerTrend,
                    IsFirstZahlungsbedingung = true
                });

                // Follow-up term rows leave account number and name empty; only the first row of
                // an account carries them.
                foreach (var i in pk.Items.Skip(1))
                {
                    rows.Add(new ZahlungsverhaltenAggregat()
                    {
                        Saldo = i.Saldo,
                        SaldoOffen = i.SaldoOffen,
                        ZahlungsbedingungBezeichnung = i.Zahlungsbedingung,
                        AverageMahnungen = i.AverageMahnungen,
                        ZahldauerRelativ = i.ZahldauerRelativ,
                        ZahldauerAbsolut = i.ZahldauerAbsolut,
                        ZahldauerTrend = i.ZahldauerTrend,
                    });
                }

                // Account totals sum the items' balances; averages become null when the account
                // has no items, which prints "-" rather than 0.
                rows.Add(new ZahlungsverhaltenAggregat()
                {
                    Saldo = pk.TotalSaldo,
                    SaldoOffen = pk.TotalUeberfaellig,
                    AverageMahnungen = pk.Items.Count() != 0 ? pk.AverageMahnungCount : (decimal?)null,
                    ZahldauerRelativ = pk.Items.Count() != 0 ? pk.AverageZahldauerPercentage : (decimal?)null,
                    ZahldauerAbsolut = pk.Items.Count() != 0 ? pk.AverageZahldauerAbsolute : (decimal?)null,
                    ZahldauerTrend = pk.ZahldauerTrend,
                    IsRecap = true
                });
            }

            // Report-wide averages average the per-account averages, and accounts without items
            // contribute 0 to them.
            rows.Add(new ZahlungsverhaltenAggregat()
            {
                Saldo = data.TotalSaldo,
                SaldoOffen = data.TotalUeberfaellig,
                AverageMahnungen = data.Personenkonten.Count() != 0 ? data.AverageMahnungCount : (decimal?)null,
                ZahldauerRelativ = data.Personenkonten.Count() != 0 ? data.AverageZahldauerPercentage : (decimal?)null,
                ZahldauerAbsolut = data.Personenkonten.Count() != 0 ? data.AverageZahldauerAbsolute : (decimal?)null,
                ZahldauerTrend = data.ZahldauerTrend,
                IsTotal = true
            });

            return rows;
        }

        /// <summary>
        /// Account-level totals computed on demand from its term items: balances are summed,
        /// dunning level and durations are unweighted averages of the items' values, truncated to
        /// int for durations.
        /// </summary>
        private class ZahlungsverhaltenPersonenkonto
        {
            public int PersonenkontoNr { get; }
            public string Bezeichnung { get; }
            public decimal TotalSaldo => Items.Select(i => i.Saldo).DefaultIfEmpty().Sum();
            public decimal TotalUeberfaellig => Items.Select(i => i.SaldoOffen).DefaultIfEmpty().Sum();
            public decimal AverageMahnungCount => Items.Select(i => i.AverageMahnungen).DefaultIfEmpty().Average();
            public int AverageZahldauerPercentage => (int)Items.Select(i => i.ZahldauerRelativ).DefaultIfEmpty().Average();
            public int AverageZahldauerAbsolute => (int)Items.Select(i => i.ZahldauerAbsolut).DefaultIfEmpty().Average();
            /// <summary>
            /// Trend for an account sums the item differences before the two-day dead band is
            /// applied, so three items each 1 day faster give 3 and thus Positive.
            /// </summary>
            public int ZahldauerTrendAbsolut => Items.Select(i => i.ZahldauerTrendAbsolut).DefaultIfEmpty().Sum();
            public ZahldauerTrend ZahldauerTrend => CalculateTrend(ZahldauerTrendAbsolut);
            public IEnumerable<ZahlungsverhaltenItem> Items { get; }

            public ZahlungsverhaltenPersonenkonto(int personenkontoNr, string bezeichnung, IEnumerable<ZahlungsverhaltenItem> items)
            {
                PersonenkontoNr = personenkontoNr;
                Bezeichnung = bezeichnung;
                Items = items;
            }
        }

        /// <summary>
        /// Report-wide figures derived the same way from the per-account values, each re-evaluated
        /// on every access.
        /// </summary>
        private class ZahlungsverhaltenReportData
        {
            public decimal TotalSaldo => Personenkonten.Select(i => i.TotalSaldo).DefaultIfEmpty().Sum();
            public decimal TotalUeberfaellig => Personenkonten.Select(i => i.TotalUeberfaellig).DefaultIfEmpty().Sum();
            public decimal AverageMahnungCount => Personenkonten.Select(i => i.AverageMahnungCount).DefaultIfEmpty().Average();
            public int AverageZahldauerPercentage => (int)Personenkonten.Select(i => i.AverageZahldauerPercentage).DefaultIfEmpty().Average();
            public int AverageZahldauerAbsolute => (int)Personenkonten.Select(i => i.AverageZahldauerAbsolute).DefaultIfEmpty().Average();
            /// <summary>
            /// Sums the account trend sums, so the dead band of CalculateTrend applies to the total
            /// over all accounts.
            /// </summary>
            public int ZahldauerTrendAbsolut => Personenkonten.Select(i => i.ZahldauerTrendAbsolut).DefaultIfEmpty().Sum();
            public ZahldauerTrend ZahldauerTrend => CalculateTrend(ZahldauerTrendAbsolut);

            public IEnumerable<ZahlungsverhaltenPersonenkonto> Personenkonten { get; }

            public ZahlungsverhaltenReportData(IEnumerable<ZahlungsverhaltenPersonenkonto> personenkonten)
            {
                Personenkonten = personenkonten;
            }
        }

        /// <summary>
        /// Figures for one payment term of one account; ZahldauerTrendAbsolut is previous-window
        /// duration minus current-window duration.
        /// </summary>
        private class ZahlungsverhaltenItem
        {
            public string Zahlungsbedingung { get; set; }
            public int ZahldauerAbsolut { get; set; }
            public int ZahldauerRelativ { get; set; }
            public decimal Saldo { get; set; }
            public decimal SaldoOffen { get; set; }
            public decimal AverageMahnungen { get; set; }
            public int ZahldauerTrendAbsolut { get; set; }
            /// <summary>
            /// Derived on each read from ZahldauerTrendAbsolut, so it always matches the stored
            /// difference.
            /// </summary>
            public ZahldauerTrend ZahldauerTrend => CalculateTrend(ZahldauerTrendAbsolut);
        }
    }
}
