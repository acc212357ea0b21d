namespace Belvara.Addin.Reporting.Query.OPListeNachPK
{
  /// <summary>
  /// Recaps groupes by tax id
  /// </summary>
  class TAXRecap
  {
    /// <summary>
    /// One entry per tax id.
    /// </summary>
    public string TaxId;
    public int Count;
    public decimal Betrag;
    public decimal SteuerBetrag;
  }
}
