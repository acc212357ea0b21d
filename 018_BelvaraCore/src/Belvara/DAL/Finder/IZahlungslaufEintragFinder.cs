namespace Belvara.DAL.Finder
{
    public partial interface IZahlungslaufEintragFinder
    {
        /// <summary>The number of entries of the payment run (Zahlungslauf) with this number.</summary>
        int ZahlungslaufAnzahlOp(int zahlungslaufNummer);
    }
}
