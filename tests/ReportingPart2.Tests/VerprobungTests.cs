using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace ReportingPart2.Tests
{
    /// <summary>The VAT cross-check on the demo mandate.</summary>
    [Collection("Demo mandate")]
    public class VerprobungTests
    {
        private const string Beleg = "252", SteuerCode = "286", Netto = "283", Errechnet = "162", Differenz = "163", DetailZeile = "82";
        private readonly DemoMandantFixture demo;

        public VerprobungTests(DemoMandantFixture demo)
        {
            this.demo = demo;
        }

        [Fact]
        public void ThePlausibilityCheckListsOnlyBookingsWhoseTaxIsNotTheRateOfTheirNetAmount()
        {
            var rows = demo.Run("MWStVerprobung", new Dictionary<string, object> { { "Detailliert", true } }, DetailZeile, Beleg, SteuerCode, Netto, Errechnet, Differenz);

            var details = rows.Where(row => row.ContainsKey(DetailZeile)).ToList();
            var beleg = Assert.Single(details);
            decimal netto = decimal.Parse(beleg[Netto], CultureInfo.InvariantCulture);
            Assert.Equal(demo.Summe("select beleg from Buchung where taxid = 'V81' and tax <> round(amount * 0.081, 2)"), decimal.Parse(beleg[Beleg], CultureInfo.InvariantCulture));
            Assert.Equal(decimal.Round(netto * 0.081m, 2), decimal.Parse(beleg[Errechnet], CultureInfo.InvariantCulture));
            Assert.Equal(demo.Summe("select sum(tax - round(amount * 0.081, 2)) from Buchung where taxid = 'V81'"), decimal.Parse(beleg[Differenz], CultureInfo.InvariantCulture));
        }
    }
}
