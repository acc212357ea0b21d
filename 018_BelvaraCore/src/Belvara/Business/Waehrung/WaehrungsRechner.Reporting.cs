using System;
using System.Linq;

namespace Belvara.Business.Waehrung
{
    /// <summary>The conversions the reports make: between any two currencies through the lead currency, with the rates of the day or the latest.</summary>
    public partial class WaehrungsRechner
    {
        /// <summary>The currencies that were replaced by the euro, and the euro itself.</summary>
        private static readonly string[] euroWaehrungen = { "EUR", "ATS", "BEF", "DEM", "ESP", "FIM", "FRF", "IEP", "ITL", "LUF", "NLG", "PTE", "GRD" };

        private static readonly DateTime euroEinfuehrungUTC = new DateTime(1999, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private bool tageskurseVerwenden = true;

        /// <summary>When false, every conversion takes the latest rate instead of the rate of its date.</summary>
        public bool TageskurseVerwenden
        {
            get { return tageskurseVerwenden; }
            set { tageskurseVerwenden = value; }
        }

        public bool SkontoBetraegeAufFuenferRunden { get; set; }

        public bool FremwaehrungsBetraegeAufFuenferRunden { get; set; }

        public bool IstEuroAktiv(DateTime datumZeitUTC)
        {
            return datumZeitUTC >= euroEinfuehrungUTC;
        }

        public bool IstEuroWaehrung(string waehrungKuerzel)
        {
            return euroWaehrungen.Contains(waehrungKuerzel);
        }

        /// <summary>The currency with its rate of today; Einheiten 1.</summary>
        public Domain.Waehrung Waehrung(string waehrungKuerzel)
        {
            var kurs = KursMitEuroHandling(waehrungKuerzel, DateTime.UtcNow, false);
            return new Domain.Waehrung(waehrungKuerzel, kurs == null ? 1m : kurs.Kurs, 1);
        }

        /// <summary>The rate of the currency on the date (or the latest), in the lead currency; null without a rate.</summary>
        public KursUmrechnung KursMitEuroHandling(string waehrungKuerzel, DateTime datumZeitUTC, bool refreshKurseIfNeeded)
        {
            if (string.IsNullOrEmpty(waehrungKuerzel) || waehrungKuerzel == einstellungen.Leitwaehrung)
            {
                return new KursUmrechnung(1m, true);
            }
            return KursOhneEuroHandling(waehrungKuerzel, TageskurseVerwenden ? datumZeitUTC : DateTime.MaxValue, true);
        }

        /// <summary>The rate that the two booked amounts give (lead-currency units per einheiten foreign units).</summary>
        public KursUmrechnung KursAusBetragMitEuroHandling(decimal fremdwaehrungBetrag, decimal leitwaehrungBetrag, string waehrungKuerzel, int einheiten, DateTime datumZeitUTC)
        {
            return fremdwaehrungBetrag == 0 ? null : new KursUmrechnung(leitwaehrungBetrag / fremdwaehrungBetrag * einheiten, true);
        }

        /// <summary>Converts the amount from one currency to another through the lead currency; false when a rate is missing.</summary>
        public bool UmrechnenMitEuroHandling(decimal betrag, string vonWaehrungKuerzel, string nachWaehrungKuerzel, DateTime datumZeitUTC, out decimal ergebnis)
        {
            ergebnis = betrag;
            if (string.IsNullOrEmpty(nachWaehrungKuerzel) || vonWaehrungKuerzel == nachWaehrungKuerzel)
            {
                return true;
            }
            var vonKurs = KursMitEuroHandling(vonWaehrungKuerzel, datumZeitUTC, false);
            var nachKurs = KursMitEuroHandling(nachWaehrungKuerzel, datumZeitUTC, false);
            if (vonKurs == null || nachKurs == null || nachKurs.Kurs == 0)
            {
                return false;
            }
            ergebnis = Math.Round(betrag * vonKurs.Kurs / nachKurs.Kurs, 2, MidpointRounding.AwayFromZero);
            return true;
        }
    }

    public partial class KursUmrechnung
    {
        /// <summary>Units of the second currency for one unit of the first.</summary>
        public decimal KursErstInZweitWaehrung
        {
            get { return InLeitwaehrung ? Kurs : 1m / Kurs; }
        }
    }
}
