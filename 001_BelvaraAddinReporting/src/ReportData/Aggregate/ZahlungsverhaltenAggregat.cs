/*
 * A plain row object for a payment-behaviour listing. Its amounts and durations are nullable so a
 * row may leave them empty, and three flags let the consumer tell apart a first row per payment
 * condition, a recap row and a total row.
 */
namespace Belvara.Addin.Reporting.ReportData.Aggregate
{
    public class ZahlungsverhaltenAggregat
    {
        #region Properties
        public int PersonenkontoNr { get; set; }
        public string PersonenkontoBezeichnung { get; set; }
        public decimal? Saldo { get; set; }
        public decimal? SaldoOffen { get; set; }
        public string ZahlungsbedingungBezeichnung { get; set; }
        public decimal? AverageMahnungen { get; set; }
        public decimal? ZahldauerRelativ { get; set; }
        public decimal? ZahldauerAbsolut { get; set; }
        public ZahldauerTrend? ZahldauerTrend { get; set; }
        public bool IsFirstZahlungsbedingung { get; set; }
        public bool IsRecap { get; set; }
        public bool IsTotal { get; set; }
        #endregion
    }
}
