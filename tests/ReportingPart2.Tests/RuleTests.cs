/*
 * Tests the date and amount rules of DauerauftragContainer directly, with no database, through one
 * shared container built from an empty currency dictionary. The expected dates show the rules. A
 * monthly order started on 31 January falls on the 28th from February on and keeps that day. An
 * order in days steps from its start and stops at its end, and the amount per cut-off period sums
 * the due dates inside it.
 */
using Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Dauerauftrag;
using Belvara.Business.Domain;
using System;
using System.Collections.Generic;
using Xunit;
using static Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes.Base.DataContainerBase;

namespace ReportingPart2.Tests
{
    /// <summary>The rules the liquidity plan's standing orders rest on.</summary>
    public class RuleTests
    {
        private static readonly DauerauftragContainer Container = new DauerauftragContainer(new Dictionary<string, Waehrung>());

        [Fact]
        public void AMonthlyOrderKeepsTheMonthEndItWasClampedToAndAnOpenEndRunsOn()
        {
            // Dates after this DatumEnd are still expected, so this end value does not stop the
            // order.
            var auftrag = new Dauerauftrag { DatumStart = new DateTime(2026, 1, 31), DatumEnd = new DateTime(1970, 1, 1), Periode = (int)Periode.Monatlich, Betrag = 100m };

            var termine = Container.CalcDauerAuftragRepetition(auftrag, new DateTime(2026, 2, 1), new DateTime(2026, 5, 31));

            Assert.Equal(new[] { new DateTime(2026, 2, 28), new DateTime(2026, 3, 28), new DateTime(2026, 4, 28), new DateTime(2026, 5, 28) }, termine);
        }

        [Fact]
        public void AnOrderInDaysStepsFromItsStartAndStopsAtItsEnd()
        {
            var auftrag = new Dauerauftrag { DatumStart = new DateTime(2026, 1, 1), DatumEnd = new DateTime(2026, 6, 30), Periode = (int)Periode.InTagen, Tage = 60 };

            var termine = Container.CalcDauerAuftragRepetition(auftrag, new DateTime(2026, 2, 1), new DateTime(2026, 12, 31));

            // 1 January plus 60 days is 2 March, then 1 May, then 30 June, which equals DatumEnd
            // and is kept; the start lies before the window.
            Assert.Equal(new[] { new DateTime(2026, 3, 2), new DateTime(2026, 5, 1), new DateTime(2026, 6, 30) }, termine);
        }

        [Fact]
        public void ACutOffPeriodSumsTheDueDatesInsideItPositiveForSubledgersNegativeForTheGivingBank()
        {
            var auftrag = new Dauerauftrag { BankNr = "BANK1", Betrag = 250m };
            var termine = new List<DateTime> { new DateTime(2026, 1, 15), new DateTime(2026, 2, 15), new DateTime(2026, 3, 15) };

            // Only 15 January and 15 February fall before 28 February: 2 × 250 = 500. The
            // Hauptbuch case covers all three dates and is negative: -750.
            Assert.Equal(500m, Container.CalcDauerauftragBetragProStichdatum(auftrag, termine, new DateTime(2026, 1, 1), new DateTime(2026, 2, 28), BuchArt.Kreditoren, false));
            Assert.Equal(-750m, Container.CalcDauerauftragBetragProStichdatum(auftrag, termine, new DateTime(2026, 1, 1), new DateTime(2026, 3, 31), BuchArt.Hauptbuch, false));
        }
    }
}
