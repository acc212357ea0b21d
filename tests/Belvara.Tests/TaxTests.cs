using Belvara.Business.Domain;
using Belvara.Business.Steuer;
using Belvara.Components.Business;
using Belvara.Components.DatumZeit;
using Belvara.Components.Exception;
using Belvara.DAL.Utility;
using System;
using Xunit;

namespace Belvara.Tests
{
    public class TaxTests
    {
        private static Steuersatz Satz(decimal faktor, decimal pauschal = 0m, decimal? quote = null, bool netto = false)
        {
            return new Steuersatz
            {
                SteuersatzID = "V77",
                SteuersatzFaktor = faktor,
                PauschalSteuersatzFaktor = pauschal,
                HatQuote = quote.HasValue,
                QuoteFaktor = quote ?? 0m,
                EingabewertIstNettobetrag = netto,
            };
        }

        [Fact]
        public void TaxFromGrossAndNet()
        {
            Assert.Equal(7.70m, SteuerRechner.SteuerBetragAusBruttoBetragMitRunden(107.70m, Satz(0.077m), false));
            // The rate decides whether the entered amount is net or gross.
            Assert.Equal(7.70m, SteuerRechner.SteuerBetragMitRunden(100m, Satz(0.077m, netto: true), false));
            Assert.Equal(100m, SteuerRechner.NettoBetragAusSteuerBetragMitRunden(7.70m, Satz(0.077m), false));
        }

        [Fact]
        public void RoundsToFiveCentimesOrToOneCentime()
        {
            // 33 * 8.1 % = 2.673
            Assert.Equal(2.67m, SteuerRechner.SteuerBetragAusNettoBetragMitRunden(33m, Satz(0.081m), false));
            Assert.Equal(2.65m, SteuerRechner.SteuerBetragAusNettoBetragMitRunden(33m, Satz(0.081m), true));
            // Halves round away from zero: 2.675 -> 2.70, 2.005 -> 2.01.
            Assert.Equal(2.70m, SteuerRechner.SteuerBetragAusNettoBetragMitRunden(25m, Satz(0.107m), true));
            Assert.Equal(2.01m, SteuerRechner.SteuerBetragAusNettoBetragMitRunden(0.5m, Satz(4.01m), false));
        }

        [Fact]
        public void FlatRateAndQuota()
        {
            var satz = Satz(0.081m, pauschal: 0.062m);
            // 1062 gross at the flat rate 6.2 % holds 62 tax; at the full rate it would be 79.58.
            Assert.Equal(62m, SteuerRechner.SteuerBetragAusBruttoBetragMitRunden(1062m, satz, false, BesteuerungsArt.Pauschalbesteuert));
            Assert.Equal(79.58m, SteuerRechner.SteuerBetragAusBruttoBetragMitRunden(1062m, satz, false, BesteuerungsArt.NachVereinnahmtenEntgelten));
            // A quota of 50 % halves the tax split out of the gross amount: 110 at 10 % -> 5.
            Assert.Equal(5m, SteuerRechner.SteuerBetragAusBruttoBetragMitRunden(110m, Satz(0.1m, quote: 0.5m), false));
            // From net with quota: the quota factor is taken back to the net basis, 100 net -> 10 * 0.5 / 1.05 = 4.76.
            Assert.Equal(4.76m, SteuerRechner.SteuerBetragAusNettoBetragMitRunden(100m, Satz(0.1m, quote: 0.5m), false));
        }

        [Fact]
        public void NetFromTaxWithQuotaInvertsTaxFromNet()
        {
            // 105 net at 10 % with a quota of 50 % gives 10.5 * 0.5 / 1.05 = 5 tax, and 5 tax gives 105 net.
            Assert.Equal(5m, SteuerRechner.SteuerBetragAusNettoBetragMitRunden(105m, Satz(0.1m, quote: 0.5m), false));
            Assert.Equal(105m, SteuerRechner.NettoBetragAusSteuerBetragMitRunden(5m, Satz(0.1m, quote: 0.5m), false));
        }

        [Fact]
        public void NetFromTaxFailsAtZeroRateAndUnknownTaxationType()
        {
            Assert.Throws<DivideByZeroException>(() => SteuerRechner.NettoBetragAusSteuerBetragOhneRunden(1m, Satz(0m)));
            Assert.Throws<NotSupportedException>(() => SteuerRechner.SteuerBetragOhneRunden(100m, Satz(0.077m), (BesteuerungsArt)99));
        }

        [Fact]
        public void TaxBookingTextFromTemplate()
        {
            var buchung = new Buchung { BuchungsText = "Rechnung 4711\r\nKunde Muster", NettoBetragLeitwaehrung = 1234.5m };
            var text = SteuerBuchungTextFormatter.SteuerBuchungsTextErstellen(Satz(0.081m), buchung, new ZahlenFormat());
            // The default template "$0 $1% von $2\n$4"; both texts have two lines, so only the
            // first line of the booking text is put in.
            Assert.Equal("V77 8.10% von 1'234.50\r\nRechnung 4711", text);

            var steuerBuchung = new Buchung { BuchungsTyp = BuchungsTyp.Steuerbuchung, BuchungsText = "Rechnung 4711\r\nKunde Muster" };
            var satz = Satz(0.081m);
            satz.Buchungstext = "MWST $0 $1%\\nzweite Zeile";
            // A tax booking without $4 keeps the template's first line, shows 100 %, and appends
            // the booking text's first line.
            Assert.Equal("MWST V77 100.00%\r\nRechnung 4711", SteuerBuchungTextFormatter.SteuerBuchungsTextErstellen(satz, steuerBuchung, new ZahlenFormat()));
        }

        [Fact]
        public void VatReturnHeader()
        {
            var einstellungen = new Einstellungen
            {
                MandantName = "Demo AG",
                UID = new UnternehmensIdentifikationsNummer("CHE-123.456.789"),
                MwstAbrechnungNachPauschalSteuersatz = true,
                // Business-year dates are stored as the UTC instants of Swiss midnight.
                GeschaeftsjahrVonDatumUTC = new DateTime(2023, 12, 31, 23, 0, 0, DateTimeKind.Utc),
                GeschaeftsjahrBisDatumUTC = new DateTime(2024, 12, 30, 23, 0, 0, DateTimeKind.Utc),
            };
            var abrechnung = new MwstAbrechnung(einstellungen, new DateTime(2024, 4, 10), new DateRange(new DateTime(2024, 1, 1), new DateTime(2024, 3, 31)));

            Assert.Equal(MwstAbrechnungMethode.PauschaleVersteuerung, abrechnung.AbrechnungMethode);
            Assert.Equal(MwstAbrechnungTyp.Abrechnung, abrechnung.AbrechnungTyp);
            Assert.Equal("CHE-123.456.789 20240101 20240331", abrechnung.Aktenzeichen.ToString());
            // A period that runs over the start of the business year is rejected.
            Assert.Throws<InvalidDataException>(() => new MwstAbrechnung(einstellungen, DateTime.Now, new DateRange(new DateTime(2023, 12, 1), new DateTime(2024, 2, 29))));
        }

        [Fact]
        public void VatReturnForTheFirstAndLastQuarterOfTheBusinessYear()
        {
            var einstellungen = new Einstellungen
            {
                UID = new UnternehmensIdentifikationsNummer("CHE-123.456.789"),
                GeschaeftsjahrVonDatumUTC = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Local).ToUniversalTime(),
                GeschaeftsjahrBisDatumUTC = new DateTime(2024, 12, 31, 0, 0, 0, DateTimeKind.Local).ToUniversalTime(),
            };
            Assert.Equal("CHE-123.456.789 20240101 20240331", new MwstAbrechnung(einstellungen, new DateTime(2024, 4, 10), new DateRange(new DateTime(2024, 1, 1), new DateTime(2024, 3, 31))).Aktenzeichen.ToString());
            Assert.Equal("CHE-123.456.789 20241001 20241231", new MwstAbrechnung(einstellungen, new DateTime(2025, 1, 10), new DateRange(new DateTime(2024, 10, 1), new DateTime(2024, 12, 31))).Aktenzeichen.ToString());
            // A period that runs over the end of the business year is rejected.
            Assert.Throws<InvalidDataException>(() => new MwstAbrechnung(einstellungen, DateTime.Now, new DateRange(new DateTime(2024, 12, 1), new DateTime(2025, 1, 31))));
        }
    }
}
