/*
 * Computes tax amounts from net or gross amounts, and net amounts back from tax amounts, each in
 * an unrounded and a rounded form. Every calculation first picks a rate factor from the Steuersatz
 * by taxation kind. When the rate has a quota, the tax is then scaled by QuoteFaktor on a gross
 * basis. Rounded variants call the matching unrounded method and apply one of two rounding
 * extensions chosen by fuenferRundung. Overloads without a taxation kind default to
 * NachVereinnahmtenEntgelten.
 */
using Belvara.Business.Domain;
using Belvara.Components.Extension;
using Belvara.Components.Utility;

namespace Belvara.Business.Steuer
{
    public static class SteuerRechner
    {
        /// <summary>
        /// Routes to the net or gross path depending on EingabewertIstNettobetrag, so callers need
        /// not know how the rate interprets betrag.
        /// </summary>
        public static decimal SteuerBetragMitRunden(decimal betrag, Steuersatz steuersatz, bool fuenferRundung, BesteuerungsArt besteuerungsArt)
        {
            if (steuersatz.EingabewertIstNettobetrag)
            {
                return SteuerBetragAusNettoBetragMitRunden(betrag, steuersatz, fuenferRundung, besteuerungsArt);
            }
            else
            {
                return SteuerBetragAusBruttoBetragMitRunden(betrag, steuersatz, fuenferRundung, besteuerungsArt);
            }
        }

        /// <summary>
        /// Same as the four-argument overload with NachVereinnahmtenEntgelten as taxation kind; the
        /// other short overloads below follow the same pattern.
        /// </summary>
        public static decimal SteuerBetragMitRunden(decimal betrag, Steuersatz steuersatz, bool fuenferRundung)
        {
            return SteuerBetragMitRunden(betrag, steuersatz, fuenferRundung, BesteuerungsArt.NachVereinnahmtenEntgelten);
        }

        /// <summary>
        /// Unrounded counterpart of the dispatch above; the same EingabewertIstNettobetrag flag
        /// decides the path.
        /// </summary>
        public static decimal SteuerBetragOhneRunden(decimal betrag, Steuersatz steuersatz, BesteuerungsArt besteuerungsArt)
        {
            if (steuersatz.EingabewertIstNettobetrag)
            {
                return SteuerBetragAusNettoBetragOhneRunden(betrag, steuersatz, besteuerungsArt);
            }
            else
            {
                return SteuerBetragAusBruttoBetragOhneRunden(betrag, steuersatz, besteuerungsArt);
            }
        }

        public static decimal SteuerBetragOhneRunden(decimal betrag, Steuersatz steuersatz)
        {
            return SteuerBetragOhneRunden(betrag, steuersatz, BesteuerungsArt.NachVereinnahmtenEntgelten);
        }

        /// <summary>
        /// Rounding happens once, on the final quota-adjusted tax, never on the intermediate net
        /// amount.
        /// </summary>
        public static decimal SteuerBetragAusBruttoBetragMitRunden(decimal bruttoBetrag, Steuersatz steuersatz, bool fuenferRundung, BesteuerungsArt besteuerungsArt)
        {
            // Ausgehender Wert
            var steuerBetrag = SteuerBetragAusBruttoBetragOhneRunden(bruttoBetrag, steuersatz, besteuerungsArt);

            // Wert runden
            if (fuenferRundung)
            {
                return steuerBetrag.KaufmaennischRundenAufFuenfer();
            }
            else
            {
                return steuerBetrag.KaufmaennischRundenAufEiner();
            }
        }

        public static decimal SteuerBetragAusBruttoBetragMitRunden(decimal bruttoBetrag, Steuersatz steuersatz, bool fuenferRundung)
        {
            return SteuerBetragAusBruttoBetragMitRunden(bruttoBetrag, steuersatz, fuenferRundung, BesteuerungsArt.NachVereinnahmtenEntgelten);
        }

        /// <summary>
        /// Extracts the tax contained in a gross amount. With factor 0.1 and gross 110, net is 110
        /// / 1.1 = 100 and tax is 10; a quota of 0.5 then reduces it to 5.
        /// </summary>
        public static decimal SteuerBetragAusBruttoBetragOhneRunden(decimal bruttoBetrag, Steuersatz steuersatz, BesteuerungsArt besteuerungsArt)
        {
            // Faktor für Berechnung ermitteln (Normaler Steuersatz oder Pauschalsteuersatz)
            var steuersatzFaktor = SteuersatzFaktorNachBesteuerungsArt(steuersatz, besteuerungsArt);

            // Nettbetrag berechnen
            var nettoBetrag = bruttoBetrag / (steuersatzFaktor + 1.0m);

            // Wert Steuerbetrag berechnen auf Basis Nettobetrag
            var steuerBetrag = bruttoBetrag - nettoBetrag;

            // Quote wird auf Brutto angewendet, d.h. auch wieder auf Basis Brutto die Steuer auf weniger Betrag reduzieren
            if (steuersatz.HatQuote)
            {
                // The quota scales the tax already extracted from the gross amount; a QuoteFaktor
                // of 1 yields the full tax.
                return steuerBetrag * steuersatz.QuoteFaktor;
            }
            else
            {
                return steuerBetrag;
            }
        }

        public static decimal SteuerBetragAusBruttoBetragOhneRunden(decimal bruttoBetrag, Steuersatz steuersatz)
        {
            return SteuerBetragAusBruttoBetragOhneRunden(bruttoBetrag, steuersatz, BesteuerungsArt.NachVereinnahmtenEntgelten);
        }

        /// <summary>
        /// Without a quota this is net times factor. With a quota the tax is chosen so that it
        /// equals QuoteFaktor times the tax contained in net plus that same tax, which matches the
        /// gross-based path.
        /// </summary>
        public static decimal SteuerBetragAusNettoBetragOhneRunden(decimal nettoBetrag, Steuersatz steuersatz, BesteuerungsArt besteuerungsArt)
        {
            // Faktor für Berechnung ermitteln (Normaler Steuersatz oder Pauschalsteuersatz)
            var steuersatzFaktor = SteuersatzFaktorNachBesteuerungsArt(steuersatz, besteuerungsArt);

            var steuerBetragVorQuote = nettoBetrag * steuersatzFaktor;

            // Quote wird auf Brutto angewendet, d.h. wieder zurück auf Basis des Nettobetrags rechnen
            if (steuersatz.HatQuote)
            {
                // Faktor für spätere Berechnung muss mit dem Satz auf Brutto rechnen
                var faktor = steuersatz.QuoteFaktor / (steuersatzFaktor + 1.0m - steuersatzFaktor * steuersatz.QuoteFaktor);
                // The divisor comes from solving T = q·f·(N+T)/(1+f) for T. With f = 0.1, q = 0.5,
                // N = 100: factor 0.5 / 1.05 ≈ 0.47619, so tax ≈ 4.7619. Check: gross 104.7619
                // contains 9.5238 full tax, half of which is 4.7619.
                return steuerBetragVorQuote * faktor;
            }
            else
            {
                return steuerBetragVorQuote;
            }
        }

        public static decimal SteuerBetragAusNettoBetragMitRunden(decimal nettoBetrag, Steuersatz steuersatz, bool fuenferRundung, BesteuerungsArt besteuerungsArt)
        {
            // Ausgehender Wert
            var steuerBetrag = SteuerBetragAusNettoBetragOhneRunden(nettoBetrag, steuersatz, besteuerungsArt);

            // Wert runden
            if (fuenferRundung)
            {
                return steuerBetrag.KaufmaennischRundenAufFuenfer();
            }
            else
            {
                return steuerBetrag.KaufmaennischRundenAufEiner();
            }
        }

        public static decimal SteuerBetragAusNettoBetragMitRunden(decimal nettoBetrag, Steuersatz steuersatz, bool fuenferRundung)
        {
            return SteuerBetragAusNettoBetragMitRunden(nettoBetrag, steuersatz, fuenferRundung, BesteuerungsArt.NachVereinnahmtenEntgelten);
        }

        public static decimal SteuerBetragAusNettoBetragOhneRunden(decimal nettoBetrag, Steuersatz steuersatz)
        {
            return SteuerBetragAusNettoBetragOhneRunden(nettoBetrag, steuersatz, BesteuerungsArt.NachVereinnahmtenEntgelten);
        }

        /// <summary>
        /// This inverts the tax from a net amount. When a quota is set it removes the quota
        /// conversion first.
        /// </summary>
        public static decimal NettoBetragAusSteuerBetragOhneRunden(decimal steuerBetrag, Steuersatz steuersatz, BesteuerungsArt besteuerungsArt)
        {
            // Faktor für Berechnung ermitteln (Normaler Steuersatz oder Pauschalsteuersatz)
            var steuersatzFaktor = SteuersatzFaktorNachBesteuerungsArt(steuersatz, besteuerungsArt);

            // Quote wird auf Brutto angewendet, d.h. die Umrechnung der Quote wieder rückgängig machen
            var steuerBetragNachQuote = steuersatz.HatQuote ? steuerBetrag * (steuersatzFaktor + 1.0m - steuersatzFaktor * steuersatz.QuoteFaktor) / steuersatz.QuoteFaktor : steuerBetrag;
            
            // Inverse of SteuerBetragAusNettoBetragOhneRunden. Tax 4.7619 with f = 0.1 and q = 0.5
            // becomes 4.7619 · 1.05 / 0.5 = 10, then 10 / 0.1 = 100. A zero factor, or a zero
            // QuoteFaktor with HatQuote set, makes the decimal division throw
            // DivideByZeroException.
            return steuerBetragNachQuote / steuersatzFaktor;
        }

        /// <summary>
        /// Rounds the recovered net amount, using the same two-way rounding choice as the tax
        /// methods.
        /// </summary>
        public static decimal NettoBetragAusSteuerBetragMitRunden(decimal steuerBetrag, Steuersatz steuersatz, bool fuenferRundung, BesteuerungsArt besteuerungsArt)
        {
            // Ausgehender Wert
            var nettoBetrag = NettoBetragAusSteuerBetragOhneRunden(steuerBetrag, steuersatz, besteuerungsArt);

            // Wert runden
            if (fuenferRundung)
            {
                return nettoBetrag.KaufmaennischRundenAufFuenfer();
            }
            else
            {
                return nettoBetrag.KaufmaennischRundenAufEiner();
            }
        }

        public static decimal NettoBetragAusSteuerBetragMitRunden(decimal steuerBetrag, Steuersatz steuersatz, bool fuenferRundung)
        {
            return NettoBetragAusSteuerBetragMitRunden(steuerBetrag, steuersatz, fuenferRundung, BesteuerungsArt.NachVereinnahmtenEntgelten);
        }

        public static decimal NettoBetragAusSteuerBetragOhneRunden(decimal steuerBetrag, Steuersatz steuersatz)
        {
            return NettoBetragAusSteuerBetragOhneRunden(steuerBetrag, steuersatz, BesteuerungsArt.NachVereinnahmtenEntgelten);
        }

        /// <summary>
        /// Every public calculation gets its rate through here. Both the quota formulas and the
        /// inversion use the factor returned for the given kind.
        /// </summary>
        private static decimal SteuersatzFaktorNachBesteuerungsArt(Steuersatz steuersatz, BesteuerungsArt besteuerungsArt)
        {
            decimal result = default(decimal);

            // NachVereinnahmtenEntgelten uses SteuersatzFaktor and Pauschalbesteuert uses
            // PauschalSteuersatzFaktor.
            switch (besteuerungsArt)
            {
                case BesteuerungsArt.NachVereinnahmtenEntgelten:
                    result = steuersatz.SteuersatzFaktor;
                    break;
                case BesteuerungsArt.Pauschalbesteuert:
                    result = steuersatz.PauschalSteuersatzFaktor;
                    break;
                default:
                    // Any other enum value is passed to ExceptionUtility.ThrowUnhandledEnumValue
                    // with this class as context; result was initialised to zero before the
                    // switch.
                    ExceptionUtility.ThrowUnhandledEnumValue(besteuerungsArt, typeof(SteuerRechner));
                    break;
            }

            return result;
        }
    }
}
