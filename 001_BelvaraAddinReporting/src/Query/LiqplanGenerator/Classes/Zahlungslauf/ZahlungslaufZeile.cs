/*
 * Row type for payment-run output: a parent row carries its run's LaufNummer and nests one child
 * row per open item in ZahlungslaufZeilen.
 */
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Base;
using Belvara.Business.Domain;
using System.Collections.Generic;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Zahlungslauf
{
    public class ZahlungslaufZeile : ZeileBase
    {
        public ZahlungslaufZeile() : base()
        {
        }

        public int LaufNummer { get; set; }
        public List<ZahlungslaufZeile> ZahlungslaufZeilen { get; set; } = new List<ZahlungslaufZeile>();

    }
}
