/*
 * Standing-order row: the ZeileBase fields plus the VonInterneBank account that the container
 * fills.
 */
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Base;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag
{
  public class DauerauftragZeile : ZeileBase
  {
    public string VonInterneBank { get; set; } = string.Empty;
  }
}
