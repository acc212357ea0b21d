/*
 * Runs the VAT cross-check report in detailed mode and compares its detail rows with SQL over
 * bookings whose tax differs from the net amount times the rate, rounded to two places. It
 * compares the row count and the summed difference, and checks that each row's difference equals
 * booked minus computed tax.
 */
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
        /// <summary>
        /// Codes read per row; a row counts as a detail line only when code 82 sent a value.
        /// </summary>
        private const string Beleg = "252", Netto = "283", Gebucht = "284", Errechnet = "162", Differenz = "163", DetailZeile = "82";
        private readonly DemoMandantFixture demo;

        public VerprobungTests(DemoMandantFixture demo)
        {
            this.demo = demo;
        }

        private static decimal Zahl(Dictionary<string, string> row, string code)
        {
            return decimal.Parse(row[code], CultureInfo.InvariantCulture);
        }

        [Fact]
        public void ThePlausibilityCheckListsOnlyBookingsWhoseTaxIsNotTheRateOfTheirNetAmount()
        {
            var rows = demo.Run("MWStVerprobung", new Dictionary<string, object> { { "Detailliert", true } }, DetailZeile, Beleg, Netto, Gebucht, Errechnet, Differenz);

            var details = rows.Where(row => row.ContainsKey(DetailZeile)).ToList();
            const string Abweichend = " from Buchung b inner join Steuersatz s on s.m_Id = b.taxid where b.tax <> round(b.amount * s.m_Rate, 2)";
            Assert.Equal(demo.Summe("select count(*)" + Abweichend), details.Count);
            Assert.Equal(demo.Summe("select sum(b.tax - round(b.amount * s.m_Rate, 2))" + Abweichend), details.Sum(row => Zahl(row, Differenz)));
            Assert.All(details, row => Assert.Equal(Zahl(row, Gebucht) - Zahl(row, Errechnet), Zahl(row, Differenz)));
        }
    }
}
