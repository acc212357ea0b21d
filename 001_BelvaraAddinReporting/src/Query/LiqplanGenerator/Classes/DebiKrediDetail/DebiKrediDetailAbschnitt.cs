/*
 * Holds one detail section of the liquidity plan as plain data: row lists for open items, standing
 * orders, payment runs and pre-entered open items, each paired with its own total row, plus one
 * combined inflow/outflow total row.
 */
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag;
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Zahlungslauf;
using System.Collections.Generic;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.DebiKrediDetail
{
    public class DebiKrediDetailAbschnitt
    {
        /// <summary>
        /// Every list and total row is created at construction, so code that fills or reads a
        /// section needs no null checks unless a caller assigns null through a setter.
        /// </summary>
        public List<DebiKrediDetailZeile> OffenePostenZeilen { get; set; } = new List<DebiKrediDetailZeile>();
        public DebiKrediDetailZeile TotalBetragOffenePostenForStichdatenZeile { get; set; } = new DebiKrediDetailZeile();
        public List<DauerauftragZeile> DauerauftragZeilen { get; set; } = new List<DauerauftragZeile>();
        public DauerauftragZeile TotalBetragDauerauftragForStichdatenZeile { get; set; } = new DauerauftragZeile();
        public List<ZahlungslaufZeile> ZahlungslaufZeilen { get; set; } = new List<ZahlungslaufZeile>();
        public ZahlungslaufZeile TotalBetragZahlungslaufZeilenForStichdatenZeile { get; set; } = new ZahlungslaufZeile();
        public List<DebiKrediDetailZeile> OffenePostenZeilenVorerfasste { get; set; } = new List<DebiKrediDetailZeile>();
        public DebiKrediDetailZeile TotalBetragOffenePostenZeilenVorerfasste { get; set; } = new DebiKrediDetailZeile();
        public DebiKrediDetailZeile TotalBetragLiqZuAbFlussForStichdatenZeile { get; set; } = new DebiKrediDetailZeile();
    }
}
