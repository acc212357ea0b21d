/*
 * Accumulates counts and decimal sums for three booking categories, plus a document count and a
 * VAT total; Clear zeroes every field, and the two total methods add up the three category values.
 */
using System;

namespace Belvara.Addin.Reporting.Query.DebiKrediGenerator.Classes
{
    /// <summary>
    /// Uebersicht bestimmter Buchungsmerkmale
    /// </summary>
    class BuchungRecap
    {
        public int RechCnt;
        public int GutCnt;
        public int AktoCnt;
        public int BelegCnt;

        public decimal RechSum;
        public decimal GutSum;
        public decimal AktoSum;

        public decimal TotalMWST;


        public void Clear()
        {
            RechCnt = GutCnt = AktoCnt = BelegCnt = 0;
            RechSum = GutSum = AktoSum = TotalMWST = Decimal.Zero;
        }

        public int TotalOPCount()
        {
            // BelegCnt and TotalMWST stay out of these totals.
            return RechCnt + GutCnt + AktoCnt;
        }

        public decimal TotalSumme()
        {
            return RechSum + GutSum + AktoSum;
        }
    }
}
