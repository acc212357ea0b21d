using Belvara.Business.Domain;
using Belvara.Components.Exception;
using Belvara.Components.Extension;
using System;

namespace Belvara.Business.Transaction.Helper
{
    /// <summary>The amounts of a payment on an open item: discount, write-off and the rest left open.</summary>
    public class KontoauszugVerbuchenTransactionHelper
    {
        public enum BelegAufbauArt
        {
            Undefiniert,
            KeineBuchung,
            KeineDifferenz,
            MitDifferenz,
        }

        /// <summary>With a difference (discount or write-off) the voucher gets a difference line; without one it is a plain payment.</summary>
        public BelegAufbauArt GetBelegAufbauart(decimal diffBetragLeitwaehrung, decimal neuerOpSaldo, OpRestschuldVerbuchen opRestschuldVerbuchen)
        {
            return diffBetragLeitwaehrung != decimal.Zero ? BelegAufbauArt.MitDifferenz : BelegAufbauArt.KeineDifferenz;
        }

        /// <summary>
        /// Splits the rest (open balance minus payment). Paid within the first or second discount
        /// period, a rest up to the discount of that period is the discount. Otherwise a rest
        /// within the write-off limit is written off when the mode records rests of its sign
        /// (BeiPositiverBuchungErfassen: underpayments, BeiNegativerBuchungErfassen: overpayments,
        /// BeiVollstaendigemAusgleichErfassen: both). Any other rest stays open.
        /// </summary>
        public void BuchungsBetraegeErmitteln(OpRestschuldVerbuchen opRestschuldVerbuchen, Zahlungsbedingung zahlungsbedingung,
            bool skontoBetraegeAufFuenferRunden, decimal erloesminderungsLimit, decimal opSaldoLeitwaehrung, decimal zahlungLeitwaehrung,
            DateTime rechnungsDatum, DateTime buchungsDatum, out decimal skontoBetrag, out decimal erloesminderungsBetrag, out decimal neuerOpSaldo)
        {
            skontoBetrag = decimal.Zero;
            erloesminderungsBetrag = decimal.Zero;
            neuerOpSaldo = opSaldoLeitwaehrung - zahlungLeitwaehrung;
            if (zahlungsbedingung == null)
            {
                throw new InvalidReferenceException(string.Format(Properties.Resources.KontoauszugVerbuchen_ZahlungsbedingungFehlt, string.Empty));
            }
            if (neuerOpSaldo == decimal.Zero)
            {
                return;
            }

            int tage = (buchungsDatum.Date - rechnungsDatum.Date).Days;
            decimal skontoProzent = tage <= zahlungsbedingung.Skonto1Tage ? zahlungsbedingung.Skonto1Prozent
                : tage <= zahlungsbedingung.Skonto2Tage ? zahlungsbedingung.Skonto2Prozent : decimal.Zero;
            decimal skonto = opSaldoLeitwaehrung * skontoProzent / 100m;
            skonto = skontoBetraegeAufFuenferRunden ? skonto.KaufmaennischRundenAufFuenfer() : Math.Round(skonto, 2, MidpointRounding.AwayFromZero);
            if (neuerOpSaldo > decimal.Zero && neuerOpSaldo <= skonto)
            {
                skontoBetrag = neuerOpSaldo;
                neuerOpSaldo = decimal.Zero;
                return;
            }

            bool erfassen = opRestschuldVerbuchen == OpRestschuldVerbuchen.BeiVollstaendigemAusgleichErfassen
                || (opRestschuldVerbuchen == OpRestschuldVerbuchen.BeiPositiverBuchungErfassen && neuerOpSaldo > decimal.Zero)
                || (opRestschuldVerbuchen == OpRestschuldVerbuchen.BeiNegativerBuchungErfassen && neuerOpSaldo < decimal.Zero);
            if (erfassen && Math.Abs(neuerOpSaldo) <= erloesminderungsLimit)
            {
                erloesminderungsBetrag = neuerOpSaldo;
                neuerOpSaldo = decimal.Zero;
            }
        }
    }
}
