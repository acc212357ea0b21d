/*
 * Builds the text for an automatic tax booking from a tax rate's template and the original
 * booking. The template may hold two lines separated by a marker. It may also hold placeholders
 * for rate ID, rate percent, net amount, quota percent and original text, which are replaced in
 * that order. For a tax-only booking the rate shows as 100 percent. Unless such a template uses
 * the original-text placeholder, the result is cut to its first line, and the first line of the
 * original text is appended.
 */
using Belvara.Business.Domain;
using Belvara.Components.Extension;
using Belvara.DAL.Utility;
using System;
using Belvara.Business.Properties;

namespace Belvara.Business.Steuer
{
    public static class SteuerBuchungTextFormatter
    {
        public static string SteuerBuchungsTextErstellen(Steuersatz steuersatz, Buchung ursprungsBuchung, ZahlenFormat zahlenFormat)
        {
            string buchungsText;
            // Only an empty template text is replaced by the default resource text.
            if (steuersatz.Buchungstext == string.Empty)
            {
                buchungsText = Resources.SteuerBuchungsTextDefault;
            }
            else
            {
                buchungsText = steuersatz.Buchungstext;
            }
            decimal steuerSatzInProzent;
            // For a tax-only booking the rate placeholder shows 100 percent whatever the rate
            // factor is; otherwise a factor of 0.077 shows as 7.7 percent.
            if (BuchungsTyp.Steuerbuchung == ursprungsBuchung.BuchungsTyp)
            {
                steuerSatzInProzent = 100.0M;
            }
            else
            {
                steuerSatzInProzent = steuersatz.SteuersatzFaktor * 100;
            }
            decimal steuerSatzQuoteInProzent;
            // Without a quota, the quota placeholder shows 100 percent.
            if (steuersatz.HatQuote)
            {
                steuerSatzQuoteInProzent = steuersatz.QuoteFaktor * 100;
            }
            else
            {
                steuerSatzQuoteInProzent = 100.0M;
            }
            string zeile1SaetzeAusSteuersatz;
            string zeile2SaetzeAusSteuersatz;
            // The template is split at the literal marker, and the original text at a real line
            // break; an empty second part means the text has a single line.
            buchungsText.SplitZeilenMitSeparator(PlatzhalterNewline, out zeile1SaetzeAusSteuersatz, out zeile2SaetzeAusSteuersatz);
            var hatZeile2SaetzeAusSteuersatz = zeile2SaetzeAusSteuersatz != string.Empty;
            string zeile1SaetzeAusUrsprungsBuchung;
            string zeile2SaetzeAusUrsprungsBuchung;
            ursprungsBuchung.BuchungsText.SplitZeilenMitZeilenumbruch(out zeile1SaetzeAusUrsprungsBuchung, out zeile2SaetzeAusUrsprungsBuchung);
            var hatZeile2SaetzeAusUrsprungsBuchung = zeile2SaetzeAusUrsprungsBuchung != string.Empty;
            // Sind Steuersatztext und Ursprungsbuchungstext zweizeilig, wird nur die erste Zeile des Ursprungsbuchungstextes eingesetzt
            var ursprungsBuchungsText =
                hatZeile2SaetzeAusSteuersatz & hatZeile2SaetzeAusUrsprungsBuchung
                ? zeile1SaetzeAusUrsprungsBuchung
                : ursprungsBuchung.BuchungsText;
            // The template lines are rejoined with a line break before the placeholders are
            // replaced, and the tax-only branch below splits again on that break.
            var buchungsTextNormal = zeile1SaetzeAusSteuersatz.JoinZeileMitZeilenumbruch(zeile2SaetzeAusSteuersatz);
            // The original text goes in last, so placeholder-like sequences inside it are not
            // replaced themselves.
            buchungsTextNormal = buchungsTextNormal.Replace(PlatzhalterSteuersatzID, steuersatz.SteuersatzID);
            buchungsTextNormal = buchungsTextNormal.Replace(PlatzhalterSteuersatzInProzent, zahlenFormat.FormatProzent(steuerSatzInProzent));
            buchungsTextNormal = buchungsTextNormal.Replace(PlatzhalterNettobetrag, zahlenFormat.FormatBetrag(ursprungsBuchung.NettoBetragLeitwaehrung));
            buchungsTextNormal = buchungsTextNormal.Replace(PlatzhalterSteuersatzQuoteInProzent, zahlenFormat.FormatProzent(steuerSatzQuoteInProzent));
            buchungsTextNormal = buchungsTextNormal.Replace(PlatzhalterUrsprungsBuchungsText, ursprungsBuchungsText);
            // Checked on the raw template, because after replacement the placeholder is no longer
            // in the text.
            var hatPlatzhalter = buchungsText.Contains(PlatzhalterUrsprungsBuchungsText);
            // Bei Steuerbuchungen ohne Platzhalter für den Ursprungsbuchungstext wird nur die erste Zeile
            // des Textes verwendet und die erste Zeile des Ursprungsbuchungstextes angehängt
            if (
                BuchungsTyp.Steuerbuchung == ursprungsBuchung.BuchungsTyp &&
                !hatPlatzhalter
                )
            {
                string zeile1SpaltenumbruchSteuersatzBuchungstext;
                string zeile2SpaltenumbruchSteuersatzBuchungstext;
                buchungsTextNormal.SplitZeilenMitZeilenumbruch(out zeile1SpaltenumbruchSteuersatzBuchungstext, out zeile2SpaltenumbruchSteuersatzBuchungstext);
                if (zeile2SpaltenumbruchSteuersatzBuchungstext != string.Empty)
                {
                    buchungsTextNormal = zeile1SpaltenumbruchSteuersatzBuchungstext;
                }
                buchungsTextNormal = buchungsTextNormal.JoinZeileMitZeilenumbruch(zeile1SaetzeAusUrsprungsBuchung);
            }
            return buchungsTextNormal;
        }

        /// <summary>
        /// Placeholders are matched literally by string.Replace; in this verbatim string the
        /// newline marker is a backslash followed by n, not a line break.
        /// </summary>
        private static readonly string PlatzhalterNewline = @"\n";
        private static readonly string PlatzhalterSteuersatzID = @"$0";
        private static readonly string PlatzhalterSteuersatzInProzent = @"$1";
        private static readonly string PlatzhalterNettobetrag = @"$2";
        private static readonly string PlatzhalterSteuersatzQuoteInProzent = @"$3";
        private static readonly string PlatzhalterUrsprungsBuchungsText = @"$4";

    }
}
