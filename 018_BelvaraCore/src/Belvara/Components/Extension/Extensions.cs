using System;

namespace Belvara.Components.Extension
{
    /// <summary>Rounding and range checks of amounts.</summary>
    public static class DecimalExtension
    {
        /// <summary>Largest amount the amount columns (decimal(15,2)) can store.</summary>
        public const decimal MaximumBetrag = 9999999999999.99m;

        public static bool IstGroesserGleichNull(this decimal value)
        {
            return value >= 0m;
        }

        /// <summary>True when the amount fits the amount columns, positive or negative.</summary>
        public static bool IstImWertebereich(this decimal value)
        {
            return value >= -MaximumBetrag && value <= MaximumBetrag;
        }

        /// <summary>Commercial rounding to 0.01 (halves away from zero).</summary>
        public static decimal KaufmaennischRundenAufEiner(this decimal value)
        {
            return Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>Commercial rounding to 0.05 (halves away from zero), e.g. 7.725 gives 7.75 and 7.72 gives 7.70.</summary>
        public static decimal KaufmaennischRundenAufFuenfer(this decimal value)
        {
            return Math.Round(value * 20m, MidpointRounding.AwayFromZero) / 20m;
        }
    }

    /// <summary>Texts of at most two lines, as booking texts hold them.</summary>
    public static class StringExtension
    {
        /// <summary>Splits at the first separator; the second line is empty when there is none.</summary>
        public static void SplitZeilenMitSeparator(this string text, string separator, out string zeile1, out string zeile2)
        {
            int index = text.IndexOf(separator, StringComparison.Ordinal);
            if (index < 0)
            {
                zeile1 = text;
                zeile2 = string.Empty;
                return;
            }
            zeile1 = text.Substring(0, index);
            zeile2 = text.Substring(index + separator.Length);
        }

        /// <summary>Splits at the first line break (\r\n or \n).</summary>
        public static void SplitZeilenMitZeilenumbruch(this string text, out string zeile1, out string zeile2)
        {
            text.SplitZeilenMitSeparator("\n", out zeile1, out zeile2);
            zeile1 = zeile1.TrimEnd('\r');
        }

        /// <summary>Joins two lines with a line break; an empty second line adds nothing.</summary>
        public static string JoinZeileMitZeilenumbruch(this string zeile1, string zeile2)
        {
            return string.IsNullOrEmpty(zeile2) ? zeile1 : zeile1 + "\r\n" + zeile2;
        }
    }

    public static class DateTimeExtension
    {
        public static DateTime ToDateTimeKindUnspecified(this DateTime value)
        {
            return DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
        }

        public static Monat ToKalendermonat(this DateTime value)
        {
            return (Monat)value.Month;
        }
    }
}
