/*
 * Holds one report row: a label, due date, currency and account as text, plus five decimal
 * amounts, one for each StichDatumSpalte column, which DataContainerBase reads by column and sums
 * across rows.
 */
namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Base
{
    public class ZeileBase
    {
        public decimal BetragStichdatum { get; set; }
        public decimal BetragStichdatumX1 { get; set; }
        public decimal BetragStichdatumX2 { get; set; }
        public decimal BetragStichdatumX3 { get; set; }
        public decimal BetragStichdatumX4 { get; set; }

        /// <summary>
        /// Adds each argument to its matching amount, so repeated calls accumulate instead of
        /// overwriting.
        /// </summary>
        public void AddBetragForStichdaten(decimal betragStichdatum, decimal betragStichdatumX1, decimal betragStichdatumX2,
            decimal betragStichdatumX3, decimal betragStichdatumX4)
        {
            BetragStichdatum += betragStichdatum;
            BetragStichdatumX1 += betragStichdatumX1;
            BetragStichdatumX2 += betragStichdatumX2;
            BetragStichdatumX3 += betragStichdatumX3;
            BetragStichdatumX4 += betragStichdatumX4;
        }

        /// <summary>
        /// Text fields start as empty strings, not null.
        /// </summary>
        public string Bezeichnung { get; set; } = string.Empty;
        public string FaelligkeitsDatum { get; set; } = string.Empty;
        public string Waehrung { get; set; } = string.Empty;
        public string GeldKonto { get; set; } = string.Empty;
    }
}
