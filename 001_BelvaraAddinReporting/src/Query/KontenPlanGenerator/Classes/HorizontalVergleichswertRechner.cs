/*
 * Computes one horizontal comparison figure for a chart-of-accounts entry by setting its balance
 * against a reference value from the previous year, the budget or the forecast. Rechne picks a
 * per-reference method by ReferenzDaten, and that method picks by ResultType whether to call
 * CalcProzentWert, CalcBetragAbweichung or CalcProzentAbweichung from VergleichswertRechner.
 * Values are read through GetWert. Previous-year values go through GetWertVorjahr, which can fall
 * back to the current entry's stored previous-year balance and prorate it by the report's
 * previous-year date range. All methods are static and keep no state between calls.
 */
using System;

using Belvara.Business.Domain;
using Belvara.Business.Kontenplan;

namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes
{
    class HorizontalVergleichswertRechner : VergleichswertRechner
    {
        /// <summary>
        /// Selects where the reference value comes from; Budget reads the Budget value from the
        /// current entry, BudgetPeriode2 from the comparison entry.
        /// </summary>
        public enum ReferenzDaten
        {
            Vorjahr,
            Budget,
            BudgetPeriode2,
            Forecast
        }

        /// <summary>
        /// Selects how the balance meets the reference: InProzent passes 100, the reference and the
        /// balance to CalcProzentWert; AlsBetragAbweichung passes balance and reference to
        /// CalcBetragAbweichung; AlsProzentAbweichung goes to CalcProzentAbweichung.
        /// </summary>
        public enum ResultType
        {
            InProzent,
            AlsBetragAbweichung,
            AlsProzentAbweichung
        }

        /// <summary>
        /// For Vorjahr the comparison entry may be null, and the previous-year value is then
        /// derived from the current entry; kontenPlanReportOptions only reaches the Vorjahr path,
        /// where it drives the proration. An unmatched ReferenzDaten returns the initial result
        /// with text string.Empty and number 0.
        /// </summary>
        public static ResultStruct Rechne(KontenplanEintrag aktuellesJahrKontenplanEintrag, KontenplanEintrag vergleichsKontenplanEintrag, ResultType resultType, ReferenzDaten referenzDaten, Boolean mitSaldoVortrag, ReportOptions kontenPlanReportOptions = null)
        {
            ResultStruct result = new ResultStruct(string.Empty, 0);

            switch (referenzDaten)
            {
                case ReferenzDaten.Vorjahr:
                    result = RechneVorjahr(aktuellesJahrKontenplanEintrag, vergleichsKontenplanEintrag, resultType, mitSaldoVortrag, kontenPlanReportOptions);
                    break;
                    
                case ReferenzDaten.Budget:
                    result = RechneBudget(aktuellesJahrKontenplanEintrag, resultType, mitSaldoVortrag);
                    break;
                    
                case ReferenzDaten.BudgetPeriode2:
                    // Both Budget and Saldo are read from the comparison entry here, so the
                    // current entry's values play no part in this figure.
                    result = RechneBudgetPeriode2(vergleichsKontenplanEintrag, resultType, mitSaldoVortrag);
                    break;
                    
                case ReferenzDaten.Forecast:
                    result = RechneForecast(aktuellesJahrKontenplanEintrag, vergleichsKontenplanEintrag, resultType, mitSaldoVortrag);
                    break;
            }
            return result;
        }

        private static ResultStruct RechneVorjahr(KontenplanEintrag aktuellesJahrKontenplanEintrag, KontenplanEintrag vorjahrKontenplanEintrag, ResultType resultType, Boolean mitSaldoVortrag, ReportOptions kontenplanReportOptions = null)
        {
            ResultStruct result = new ResultStruct(string.Empty, 0);

            switch (resultType)
            {
                case ResultType.InProzent:
                    // The previous-year balance is the reference; with a null previous-year entry
                    // it comes from the current entry and may be prorated, see GetWertVorjahr.
                    decimal vorjahrwert = GetWertVorjahr(vorjahrKontenplanEintrag, aktuellesJahrKontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag, kontenplanReportOptions);
                    decimal vorjahrKorrigiert = GetWert(aktuellesJahrKontenplanEintrag, VergleichsWertArt.SaldoVorjahr, mitSaldoVortrag);
                    decimal vorjahrMax = vorjahrwert;

                    // Percentage of the reference reached by this year's balance, with Anzeige
                    // passed through as the overflow format.
                    result = CalcProzentWert(100, vorjahrMax, GetWert(aktuellesJahrKontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag), VergleichswertRechner.ResultFormatBeiUeberschreitungMinMax.Anzeige);
                    break;
                    
                case ResultType.AlsBetragAbweichung:
                    // The entry's IstHabenEintrag flag is handed to the helper as well; the budget
                    // and forecast paths leave it out.
                    result = CalcBetragAbweichung(GetWert(aktuellesJahrKontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag), GetWertVorjahr(vorjahrKontenplanEintrag, aktuellesJahrKontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag, kontenplanReportOptions), aktuellesJahrKontenplanEintrag.IstHabenEintrag);
                    break;
                    
                case ResultType.AlsProzentAbweichung:
                    // The previous-year value is fetched twice with identical arguments, once as
                    // first and once as third argument.
                    result = CalcProzentAbweichung(GetWertVorjahr(vorjahrKontenplanEintrag, aktuellesJahrKontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag, kontenplanReportOptions), GetWert(aktuellesJahrKontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag), GetWertVorjahr(vorjahrKontenplanEintrag, aktuellesJahrKontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag, kontenplanReportOptions), VergleichswertRechner.ResultFormatBeiUeberschreitungMinMax.Anzeige);
                    break;
            }
            return result;
        }

        private static ResultStruct RechneBudget(KontenplanEintrag kontenplanEintrag, ResultType resultType, Boolean mitSaldoVortrag)
        {
            ResultStruct result = new ResultStruct(string.Empty, 0);

            switch (resultType)
            {
                case ResultType.InProzent:
                    // Budget is read without the mitSaldoVortrag setting, while the balance
                    // honours it.
                    result = CalcProzentWert(100, GetWert(kontenplanEintrag, VergleichsWertArt.Budget), GetWert(kontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag), VergleichswertRechner.ResultFormatBeiUeberschreitungMinMax.Anzeige);
                    break;
                    
                case ResultType.AlsBetragAbweichung:
                    result = CalcBetragAbweichung(GetWert(kontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag), GetWert(kontenplanEintrag, VergleichsWertArt.Budget));
                    break;
                    
                case ResultType.AlsProzentAbweichung:
                    result = CalcProzentAbweichung(GetWert(kontenplanEintrag, VergleichsWertArt.Budget), GetWert(kontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag), GetWert(kontenplanEintrag, VergleichsWertArt.Budget), VergleichswertRechner.ResultFormatBeiUeberschreitungMinMax.Anzeige);
                    break;
            }
            return result;
        }

        private static ResultStruct RechneForecast(KontenplanEintrag kontenplanEintrag, KontenplanEintrag vergleichsKontenplanEintrag, ResultType resultType, Boolean mitSaldoVortrag)
        {
            ResultStruct result = new ResultStruct(string.Empty, 0);
            // Locals shared by the three branches; each branch assigns only what it needs.
            decimal forecast = default(decimal), saldo = default(decimal), abweichung = default(decimal);

            switch (resultType)
            {
                case ResultType.InProzent:
                    // InProzent reads the forecast through GetWert, while the two deviation
                    // branches below take it from KontenplanProvider.Forecast with the comparison
                    // entry.
                    forecast = GetWert(kontenplanEintrag, VergleichsWertArt.Forecast, mitSaldoVortrag);
                    saldo = GetWert(kontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag);
                    result = CalcProzentWert(100, forecast, saldo, VergleichswertRechner.ResultFormatBeiUeberschreitungMinMax.Anzeige);
                    break;
                    
                case ResultType.AlsBetragAbweichung:
                    forecast = KontenplanProvider.Forecast(kontenplanEintrag, vergleichsKontenplanEintrag, mitSaldoVortrag).ResultZahl;

                    saldo = GetWert(kontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag);
                    result = CalcBetragAbweichung(saldo, forecast);
                    break;
                    
                case ResultType.AlsProzentAbweichung:
                    KontenplanProvider.ResultStruct forecastResult = KontenplanProvider.Forecast(kontenplanEintrag, vergleichsKontenplanEintrag, mitSaldoVortrag);
                    forecast = forecastResult.ResultZahl;
                    saldo = GetWert(kontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag);

                    // First the amount deviation of balance against forecast is computed, then
                    // saldo is reused to hold the forecast, so CalcProzentAbweichung gets
                    // forecast, deviation and 0, unlike the budget and previous-year paths, which
                    // pass reference, balance, reference.
                    VergleichswertRechner.ResultStruct abweichungResult = CalcBetragAbweichung(saldo, forecast);
                    saldo = forecastResult.ResultZahl;
                    abweichung = abweichungResult.ResultZahl;

                    result = CalcProzentAbweichung(saldo, abweichung, 0, VergleichswertRechner.ResultFormatBeiUeberschreitungMinMax.Anzeige);
                    break;


            }
            return result;
        }

        private static ResultStruct RechneBudgetPeriode2(KontenplanEintrag kontenplanEintrag, ResultType resultType, Boolean mitSaldoVortrag)
        {
            ResultStruct result = new ResultStruct(string.Empty, 0);

            switch (resultType)
            {
                case ResultType.InProzent:
                    result = CalcProzentWert(100, GetWert(kontenplanEintrag, VergleichsWertArt.Budget), GetWert(kontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag), VergleichswertRechner.ResultFormatBeiUeberschreitungMinMax.Anzeige);
                    break;
                    
                case ResultType.AlsBetragAbweichung:
                    result = CalcBetragAbweichung(GetWert(kontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag), GetWert(kontenplanEintrag, VergleichsWertArt.Budget));
                    break;
                    
                case ResultType.AlsProzentAbweichung:
                    result = CalcProzentAbweichung(GetWert(kontenplanEintrag, VergleichsWertArt.Budget), GetWert(kontenplanEintrag, VergleichsWertArt.Saldo, mitSaldoVortrag), GetWert(kontenplanEintrag, VergleichsWertArt.Budget), VergleichswertRechner.ResultFormatBeiUeberschreitungMinMax.Anzeige);
                    break;
            }
            return result;
        }

        private static decimal GetWertVorjahr(KontenplanEintrag kontenplanEintragVorjahr, KontenplanEintrag kontenplanEintragAkuell, VergleichsWertArt vergleichsWertArt, Boolean mitSaldoVortrag, ReportOptions kontenPlanReportOptions = null)
        {
            decimal result = default(decimal);
            // A present previous-year entry supplies the value from its own data with the
            // requested kind and the caller's carry-forward setting.
            if (kontenplanEintragVorjahr != null)
            {
                result = GetWert(kontenplanEintragVorjahr, vergleichsWertArt, mitSaldoVortrag);
            }
            else
            {
                // Fallback: the current entry's stored SaldoVorjahr, read with mitSaldoVortrag
                // false whatever the caller asked for.
                result = GetWert(kontenplanEintragAkuell, VergleichsWertArt.SaldoVorjahr, false);

                // wenn ich ein Abschluss mache von z.B. 01.04.2016 bis 31.12.2016 muss wir als Vorjahreswert auch den Wert von  01.04.2015 bis 31.12.2015 nehmen und nicht den Wert für das ganze Jahr 2015
                if (kontenPlanReportOptions != null)
                {
                    // The option dates are held in UTC and are converted to local time before the
                    // days are counted.
                    var vonDatum = kontenPlanReportOptions.VorjahresdatenDatumVonUTC.ToLocalTime();
                    var bisDatum = kontenPlanReportOptions.VorjahresdatenDatumBisUTC.ToLocalTime();
                    // An inverted range skips the proration and keeps the full-year value; null
                    // options do the same.
                    if (bisDatum >= vonDatum)
                    {
                        int tage = new Belvara.Components.DatumZeit.DateRange(vonDatum, bisDatum).DateTimeSpan.Days;
                        // The cap keeps the factor at most 365/365, so a range longer than a year
                        // never scales the value above its full-year amount.
                        if (tage > 365)
                        {
                            tage = 365;
                        }

                        // Daily average times days; for example a full-year value of 36500 over a
                        // range of 275 days gives 36500 / 365 * 275 = 27500.
                        result = (result / 365) * tage;
                    }
                }
            }
            return result;
        }
    }
}
