/*
 * Holds one column of a cash-account section, with opening balance, debtor inflow, creditor
 * outflow, closing balance, credit limit and total liquidity, all starting at zero.
 */
namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.GeldKonten
{
    public class GeldKontenSpalte
    {
        public GeldKontenSpalte()
        {
            AnfangsBestand = 0m;
            LiqZuflussDebi = 0m;
            LiqAbflussKredi = 0m;
            Schlussbestand = 0m;
            Kreditlimite = 0m;
            GesamtLiquiditaet = 0m;
        }

        public decimal AnfangsBestand { get; set; }
        public decimal LiqZuflussDebi { get; set; }
        public decimal LiqAbflussKredi { get; set; }
        public decimal Schlussbestand { get; set; }
        public decimal Kreditlimite { get; set; }
        public decimal GesamtLiquiditaet { get; set; }

        /// <summary>
        /// Adds each field of sourceSpalte into the same field here. The summary section uses it to
        /// total all banks, which relies on the running values starting at zero.
        /// </summary>
        public void AddiereSpaltenValues(GeldKontenSpalte sourceSpalte)
        {
            AnfangsBestand += sourceSpalte.AnfangsBestand;
            LiqZuflussDebi += sourceSpalte.LiqZuflussDebi;
            LiqAbflussKredi += sourceSpalte.LiqAbflussKredi;
            Schlussbestand += sourceSpalte.Schlussbestand;
            Kreditlimite += sourceSpalte.Kreditlimite;
            GesamtLiquiditaet += sourceSpalte.GesamtLiquiditaet;
        }
    }
}
