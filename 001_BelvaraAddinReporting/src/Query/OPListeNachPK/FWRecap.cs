namespace Belvara.Addin.Reporting.Query.OPListeNachPK
{
  /// <summary>
  /// Recaps groupes by Currency
  /// </summary>
  class FWRecap
  {
    /// <summary>
    /// One entry per currency.
    /// </summary>
    public string Currency;
    public decimal Betrag;
    public decimal OffenerBetrag;
    public decimal Valutaausgleich;
  }
}
