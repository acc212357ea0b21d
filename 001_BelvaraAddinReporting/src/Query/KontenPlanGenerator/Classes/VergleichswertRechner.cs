/*
 * Static helpers for subclasses that compare account figures. GetWert picks a figure from a
 * KontenplanEintrag by kind, CalcBetragAbweichung subtracts two amounts, and CalcProzentWert and
 * CalcProzentAbweichung turn a ratio into a one-decimal percentage text, with fixed texts for very
 * small or very large results. Results travel in ResultStruct: the percentage helpers fill only
 * the text and leave the number at zero, while the difference helpers fill only the number and
 * leave the text empty.
 */
using System;
using Belvara.Business.Domain;
using Belvara.Business.Kontenplan;

namespace Belvara.Addin.Reporting.Query.KontenPlanGenerator.Classes
{
    internal class VergleichswertRechner
    {
        public enum VergleichsWertArt
        {
            Saldo,
            Budget,
            Forecast,
            SaldoVorjahr
        }

        /// <summary>
        /// Chooses what CalcProzentWert shows for results outside the shown band: Blank gives a
        /// single space, and Anzeige gives bound texts such as "&gt;1000".
        /// </summary>
        public enum ResultFormatBeiUeberschreitungMinMax
        {
            Blank,
            Anzeige
        }

        /// <summary>
        /// Value type, so each copy is independent; CalcBetragAbweichung sets ResultZahl on its
        /// local copy before returning it.
        /// </summary>
        public struct ResultStruct
        {
            public string ResultString;
            public decimal ResultZahl;

            public ResultStruct(string resultString, decimal resultZahl)
            {
                ResultString = resultString;
                ResultZahl = resultZahl;
            }
        }

        protected const string spaceString = " ";

        /// <summary>
        /// Computes vergleichswert * prozentBasisWert / basiswert in float and rounds to one
        /// decimal, so 100, 200, 50 gives 25.0 and the text "25.0". A zero basis or comparison
        /// value returns a single space before any division.
        /// </summary>
        protected static ResultStruct CalcProzentWert(decimal prozentBasisWert, decimal basiswert, decimal vergleichswert, ResultFormatBeiUeberschreitungMinMax resultFormat = ResultFormatBeiUeberschreitungMinMax.Anzeige)
        {
            if (vergleichswert == decimal.Zero || basiswert == decimal.Zero) {
                return new ResultStruct(spaceString, decimal.Zero);
            }

            float prozentwert = 0;

            try {
                prozentwert = (((float)vergleichswert) * ((float)prozentBasisWert)) / ((float)basiswert);
                // Rounding happens before the band checks, so 0.04 becomes 0.0 and gives "<0.05".
                // A value of -0.04 also rounds to zero, passes the >= 0 test, and gives "<0.05"
                // rather than ">-0.05".
                prozentwert = (float)Math.Round(prozentwert, 1);
            }
            catch (Exception) {
            }

            string kleiner005 = spaceString;
            string groesser1000 = spaceString;
            string kleinerMinus1000 = spaceString;
            string groesserMinus005 = spaceString;
            if (resultFormat == VergleichswertRechner.ResultFormatBeiUeberschreitungMinMax.Anzeige) {
                kleiner005 = "<0.05";
                groesser1000 = ">1000";
                kleinerMinus1000 = "<-1000";
                groesserMinus005 = ">-0.05";
            }
            // Bands are above 1000 and at or below 0.05 for non-negative values, and below -1000
            // and at or above -0.05 for negative values. With Blank format, every band returns a
            // single space.
            if (prozentwert >= 0) {
                if (prozentwert > 1000) {
                    return new ResultStruct(groesser1000, decimal.Zero);
                }
                else if (prozentwert <= 0.05) {
                    return new ResultStruct(kleiner005, decimal.Zero);
                }
            }
            else {
                if (prozentwert < -1000) {
                    return new ResultStruct(kleinerMinus1000, decimal.Zero);
                }
                else if (prozentwert >= -0.05) {
                    return new ResultStruct(groesserMinus005, decimal.Zero);
                }
            }

            // ToString uses the current culture, so the decimal separator may differ from the '.'
            // in the fixed bound texts.
            return new ResultStruct(prozentwert.ToString("0.0"), decimal.Zero);
        }

        protected static ResultStruct CalcBetragAbweichung(decimal basisWert, decimal vergleichsWert, bool istHabenKonto)
        {
            ResultStruct resultStruct = new ResultStruct(String.Empty, decimal.Zero);
            try {
                // Plain decimal difference: 1500 and 1200 give 300. If the subtraction overflows,
                // the exception is caught and ResultZahl stays 0.
                resultStruct.ResultZahl = (basisWert - vergleichsWert);
            }
            catch (Exception) {
            }
            return resultStruct;
        }

        protected static ResultStruct CalcBetragAbweichung(decimal basisWert, decimal vergleichsWert)
        {
            ResultStruct resultStruct = new ResultStruct(String.Empty, decimal.Zero);
            try {
                resultStruct.ResultZahl = (basisWert - vergleichsWert);
            }
            catch (Exception) {
            }
            return resultStruct;
        }

        protected static ResultStruct CalcProzentAbweichung(decimal basisWert, decimal minuend, decimal subtrahend, VergleichswertRechner.ResultFormatBeiUeberschreitungMinMax resultFormat)
        {
            // Percentage of the difference against basisWert on a base of 100. For example,
            // basisWert 200, minuend 250 and subtrahend 200 give 50 * 100 / 200, shown as "25.0";
            // equal minuend and subtrahend give a single space.
            return CalcProzentWert(100, basisWert, (minuend - subtrahend), resultFormat);
        }

        protected static decimal GetWert(KontenplanEintrag kontenplanEintrag, VergleichsWertArt vergleichsWertArt, bool mitSaldoVortrag = false)
        {
            decimal resultZahl = new decimal(0);

            // A null entry or an unmatched kind returns 0.
            if (kontenplanEintrag != null) {
                switch (vergleichsWertArt) {
                    case VergleichsWertArt.Saldo:
                        // Only Saldo and Forecast use mitSaldoVortrag; Budget and SaldoVorjahr
                        // ignore it.
                        if (mitSaldoVortrag) {
                            resultZahl = KontenplanProvider.SaldoLeitwaehrungMitSaldovortrag(kontenplanEintrag).ResultZahl;
                        }
                        else {
                            resultZahl = KontenplanProvider.SaldoLeitwaehrungOhneSaldovortrag(kontenplanEintrag).ResultZahl;
                        }

                        break;

                    case VergleichsWertArt.Budget:
                        resultZahl = kontenplanEintrag.BudgetTerminiert;
                        break;

                    case VergleichsWertArt.Forecast:
                        resultZahl = KontenplanProvider.Forecast(kontenplanEintrag, mitSaldoVortrag).ResultZahl;
                        break;

                    case VergleichswertRechner.VergleichsWertArt.SaldoVorjahr:
                        resultZahl = KontenplanProvider.SaldoLeitwaehrungVorjahr(kontenplanEintrag).ResultZahl;
                        break;

                    default:
                        break;
                }
            }

            return resultZahl;
        }
    }
}
