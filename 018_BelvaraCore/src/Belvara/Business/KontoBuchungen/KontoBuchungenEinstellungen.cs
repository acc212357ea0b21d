using System;

namespace Belvara.Business.KontoBuchungen
{
    /// <summary>Which bookings the account-bookings finder totals: an account range and a period (UTC).</summary>
    public class KontoBuchungenEinstellungen
    {
        public DateTime DatumVonUTC { get; set; }
        public DateTime DatumBisUTC { get; set; }
        public string KontoVon { get; set; }
        public string KontoBis { get; set; }
    }
}
