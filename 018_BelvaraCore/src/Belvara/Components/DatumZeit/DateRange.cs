using System;
using System.Collections.Generic;

namespace Belvara.Components.DatumZeit
{
    /// <summary>
    /// A range of calendar days, both ends included. The UTC form used in the database holds the
    /// first day and the day after the last day (exclusive), each at midnight with kind Utc.
    /// DateTime.MinValue and DateTime.MaxValue.Date mark open ends.
    /// </summary>
    public class DateRange
    {
        public DateRange(DateTime vonDatum, DateTime bisDatum)
        {
            VonDatum = vonDatum.Date.ToUnspecified();
            BisDatum = bisDatum.Date.ToUnspecified();
        }

        public DateTime VonDatum { get; private set; }

        public DateTime BisDatum { get; private set; }

        public static DateRange MaximumRange
        {
            get { return new DateRange(DateTime.MinValue, DateTime.MaxValue); }
        }

        /// <summary>From UTC bounds: von included, bis excluded. Example: 2024-01-05 to 2024-03-15 gives 5 January to 14 March.</summary>
        public static DateRange FromUtcDates(DateTime vonUtc, DateTime bisUtc)
        {
            return new DateRange(vonUtc, bisUtc.AddTicks(-1));
        }

        public bool IstNachUntenOffen
        {
            get { return VonDatum == DateTime.MinValue; }
        }

        public bool IstNachObenOffen
        {
            get { return BisDatum == DateTime.MaxValue.Date; }
        }

        /// <summary>The first day of each calendar month the range touches.</summary>
        public IEnumerable<DateTime> Kalendermonate
        {
            get
            {
                for (var monat = new DateTime(VonDatum.Year, VonDatum.Month, 1); monat <= BisDatum; monat = monat.AddMonths(1))
                {
                    yield return monat;
                }
            }
        }

        /// <summary>The UTC bounds of the range (bis excluded); an open upper end gives DateTime.MaxValue.</summary>
        public void GetReweDatesUTC(out DateTime vonUtc, out DateTime bisUtc)
        {
            vonUtc = DateTime.SpecifyKind(VonDatum, DateTimeKind.Utc);
            bisUtc = IstNachObenOffen ? DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc) : DateTime.SpecifyKind(BisDatum.AddDays(1), DateTimeKind.Utc);
        }

        public bool IsDateInRange(DateTime datum)
        {
            return datum.Date >= VonDatum && datum.Date <= BisDatum;
        }
    }

    internal static class DateRangeDateTimeExtension
    {
        public static DateTime ToUnspecified(this DateTime value)
        {
            return DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
        }
    }
}
