/*
 * Pairs a standing order with its precomputed due dates, as built by DauerauftragContainer.
 */
using System;
using System.Collections.Generic;
using Belvara.Business.Domain;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag
{
  public class DauerauftragWithRepetition
  {
    public Business.Domain.Dauerauftrag Dauerauftrag { get; set; }
    public List<DateTime>  PaymentRepetition { get; set; }
  }
}
