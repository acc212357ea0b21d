using System;
using System.Collections.Generic;

namespace Belvara.Components.DatumZeit
{
    /// <summary>
    /// A range of calendar days, both ends included. The UTC form used in the database holds the
    /// local midnight of the first day and of the day after the last day (exclusive), as UTC
    /// instants. DateTime.MinValue and DateTime.MaxValue.Date mark open ends.
    /// </summary>
    public partial class DateRange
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

        /// <summary>From UTC bounds: von included, bis excluded. Example: the local midnights of 5 January and 15 March give 5 January to 14 March.</summary>
        public static DateRange FromUtcDates(DateTime vonUtc, DateTime bisUtc)
        {
            return new DateRange(vonUtc.ToLocalTime(), bisUtc.ToLocalTime().AddTicks(-1));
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

        /// <summary>The UTC bounds of the range (bis excluded); open ends give DateTime.MinValue and DateTime.MaxValue.</summary>
        public void GetReweDatesUTC(out DateTime vonUtc, out DateTime bisUtc)
        {
            vonUtc = IstNachUntenOffen ? DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc) : DateTime.SpecifyKind(VonDatum, DateTimeKind.Local).ToUniversalTime();
            bisUtc = IstNachObenOffen ? DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc) : DateTime.SpecifyKind(BisDatum.AddDays(1), DateTimeKind.Local).ToUniversalTime();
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
