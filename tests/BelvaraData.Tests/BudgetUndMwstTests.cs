/*
 * Checks budget and VAT figures against known demo data. The first class shares one read-only demo
 * mandate through the fixture, so its tests must not write to it. The second class creates a
 * mandate per test because it renumbers budgets, writes a budget chart or inserts bookings. Budget
 * calculators are built from a budget or formula id, a cost-centre filter and an open session,
 * then asked for a period with UTC bounds. The VAT calculator is built from the mandate and a
 * filter and returns one result per tax rate.
 */
using Belvara.Business.Budget;
using Belvara.Business.BudgetKontenplan;
using Belvara.Business.Domain;
using Belvara.Business.Steuer;
using Belvara.Business.Validation;
using Belvara.Components;
using Belvara.Components.DatumZeit;
using Belvara.Components.Exception;
using Belvara.Components.Filter;
using Belvara.DAL.DbAccess;
using System;
using System.Linq;
using Xunit;

namespace BelvaraData.Tests
{
    /// <summary>J10 budget values from stored budgets and formulas, J13 VAT per tax rate, on the unchanged demo mandate.</summary>
    public class BudgetUndMwstTests : IClassFixture<DemoMandantFixture>
    {
        private readonly DemoMandantFixture fixture;

        public BudgetUndMwstTests(DemoMandantFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Turns local midnight of the given day into UTC, so period bounds fall on local day
        /// boundaries. The end bound is exclusive: the start of April closes a period that ends
        /// with March.
        /// </summary>
        private static DateTime Utc(int jahr, int monat, int tag)
        {
            return new DateTime(jahr, monat, tag, 0, 0, 0, DateTimeKind.Local).ToUniversalTime();
        }

        [Fact]
        public void StoredBudget_IsProRatedByDays_PerAccount_PerCostCentre_AndForACostCentreFilter()
        {
            // Income account 3200 has two stored budget entries in the demo data, and one of them
            // lies on cost centre K100.
            var warenertrag = new Konto { KontoID = "3200", KontoTyp = KontoTyp.Ertrag };
            using (var dbAccess = DbAccessFactory.CreateDbAccess(fixture.Mandant))
            {
                var rechner = new StandardBudgetRechner(1, string.Empty, dbAccess);
                // 16 of 31 days of January, all of February and March; both entries of 3200 count (1000 + 500 a month).
                Assert.Equal(1500m * 16 / 31 + 1500m + 1500m, rechner.BudgetKontoTerminiert(warenertrag, Utc(2026, 1, 16), Utc(2026, 4, 1), null));
                // On a cost centre an income account's budget counts negative.
                Assert.Equal(-500m, rechner.BudgetKostenstelleTerminiert(new Konto { KontoID = "K100", KontoTyp = KontoTyp.KostenstelleSoll }, Utc(2026, 1, 1), Utc(2026, 2, 1), null));
                // A period whose start equals its end covers no day and yields zero.
                Assert.Equal(0m, rechner.BudgetKontoTerminiert(warenertrag, Utc(2026, 2, 1), Utc(2026, 2, 1), null));

                // The string argument filters by cost centre. With K100, only the 500 entry of
                // 3200 counts, and through the income account it is positive, unlike the -500 on
                // the cost-centre account itself.
                var nurK100 = new StandardBudgetRechner(1, "K100", dbAccess);
                Assert.Equal(500m, nurK100.BudgetKontoTerminiert(warenertrag, Utc(2026, 1, 1), Utc(2026, 2, 1), null));
            }
        }

        [Fact]
        public void BudgetFormula_CombinesTheStoredBudgets()
        {
            using (var dbAccess = DbAccessFactory.CreateDbAccess(fixture.Mandant))
            {
                // Formula id 1 takes the place of the budget id that the stored-budget calculator
                // receives.
                var rechner = new BudgetFormelRechner(1, string.Empty, dbAccess);
                // bud01 * 0.5 + bud02 for February: 1500 * 0.5 + 280.
                Assert.Equal(1030m, rechner.BudgetKontoTerminiert(new Konto { KontoID = "3200", KontoTyp = KontoTyp.Ertrag }, Utc(2026, 2, 1), Utc(2026, 3, 1), null));
            }
        }

        [Fact]
        public void Vat_PerTaxRate_BookedAndRecalculated_AlsoForOneMonth()
        {
            // No booking-date range is set, so the results cover every tax rate used by the demo
            // bookings.
            var resultate = new MwstRechner(fixture.Mandant, new Filter()).BerechneMehrwertsteuer();
            // Each line shows the net amount, the booked tax and the recalculated tax. For V81,
            // 2669.57 × 8.1 % = 216.235, which rounds to 216.24, while the booked tax sums to
            // 216.28, so the two columns differ.
            Assert.Equal(new[] { "V26 200.00 5.20 5.20", "V81 2669.57 216.28 216.24", "VS81 500.00 40.50 40.50" },
                resultate.Values.OrderBy(r => r.SteuersatzID).Select(r => string.Format("{0} {1:0.00} {2:0.00} {3:0.00}", r.SteuersatzID, r.NettoBetragLeitwaehrung, r.SteuerBetragLeitwaehrung, r.SteuerBetragLeitwaehrungBerechnetEmwst)));

            // The range is set after construction and uses plain local dates. In the first month
            // only V81 and VS81 have bookings, and V81's net drops to 1300.00.
            var januar = new MwstRechner(fixture.Mandant, new Filter()) { BuchungsDatumFilter = new DateRange(new DateTime(2026, 1, 1), new DateTime(2026, 1, 31)) };
            Assert.Equal(new[] { "V81 1300.00", "VS81 500.00" },
                januar.BerechneMehrwertsteuer().Values.OrderBy(r => r.SteuersatzID).Select(r => string.Format("{0} {1:0.00}", r.SteuersatzID, r.NettoBetragLeitwaehrung)));
        }
    }

    /// <summary>J10 budget formula, J11 budget chart writer, J13 error paths; each on its own mandate.</summary>
    public class BudgetSchreibenUndMwstFehlerTests
    {
        /// <summary>
        /// Keeps the last error code the validator reports, so the test can check why a write was
        /// refused.
        /// </summary>
        private class Delegate : IBusinessObjectValidatorDelegate<BudgetKontenplanValidatorErrorCode>
        {
            public BudgetKontenplanValidatorErrorCode? ErrorCode;

            public void ValidationFailed(object businessObject, ValidationType validationType, BudgetKontenplanValidatorErrorCode errorCode)
            {
                ErrorCode = errorCode;
            }
        }

        [Fact]
        public void BudgetFormula_WithAVariableThatStartsAnother()
        {
            // Each test here gets its own named mandate, so the updates below change no data that
            // another test reads.
            var mandant = Mandant.Neu("J10");
            // Budgets 1 and 2 become 10 and 100: bud10 * 0.5 + bud100 for February is 1500 * 0.5 + 280.
            Mandant.Schreiben(mandant, "update Budget set m_BudgetId = case m_BudgetId when 1 then 10 else 100 end where m_BudgetId in (1, 2)");
            // Entries are renumbered the same way as their budgets, so they still belong to them.
            Mandant.Schreiben(mandant, "update BudgetEintrag set m_BudgetId = case m_BudgetId when 1 then 10 else 100 end where m_BudgetId in (1, 2)");
            // bud10 is a prefix of bud100, so 1030 only comes out if the formula reads each
            // variable name whole.
            Mandant.Schreiben(mandant, "update BudgetFormel set m_Formel = 'bud10 * 0.5 + bud100' where m_FormelId = 1");
            using (var dbAccess = DbAccessFactory.CreateDbAccess(mandant))
            {
                // These are the same local-midnight-to-UTC bounds that the Utc helper of the other
                // class builds.
                Assert.Equal(1030m, new BudgetFormelRechner(1, string.Empty, dbAccess).BudgetKontoTerminiert(new Konto { KontoID = "3200", KontoTyp = KontoTyp.Ertrag },
                    new DateTime(2026, 2, 1, 0, 0, 0, DateTimeKind.Local).ToUniversalTime(), new DateTime(2026, 3, 1, 0, 0, 0, DateTimeKind.Local).ToUniversalTime(), null));
            }
        }

        [Fact]
        public void BudgetChart_WritesValidEntries_AndRejectsAnOutOfRangeValue()
        {
            var mandant = Mandant.Neu("J11");
            using (var dbAccess = DbAccessFactory.CreateDbAccess(mandant))
            {
                // Changing a month value in the loaded budget is what the writer saves afterwards.
                var budget = DalObjectFactory.CreateBudgetFinder(dbAccess).FindByBudgetID(2, true);
                budget[0][Monat.Februar] = 333m;
                var kontenplan = new BudgetKontenplan(budget, new Kontenplan { KontenplanID = 1 });
                // With a null delegate, a valid chart is written and the call returns true.
                Assert.True(new BudgetKontenplanWriter(kontenplan, dbAccess).UpdateBudgetKontenplanInDatabase(null));

                // 1e15 lies outside the allowed value range, so the next write is refused and the
                // delegate receives the range error code.
                budget[0][Monat.Maerz] = 1e15m;
                var validatorDelegate = new Delegate();
                Assert.False(new BudgetKontenplanWriter(kontenplan, dbAccess).UpdateBudgetKontenplanInDatabase(validatorDelegate));
                Assert.Equal(BudgetKontenplanValidatorErrorCode.Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich, validatorDelegate.ErrorCode);
            }
            // Read after the session is closed. February keeps the 333 that was written and March
            // still holds 310, so the refused write stored nothing of its change.
            var gespeichert = Mandant.Lesen(mandant, "select m_M02, m_M03 from BudgetEintrag where m_BudgetId = 2").Rows[0];
            Assert.Equal(new[] { 333m, 310m }, new[] { (decimal)gespeichert[0], (decimal)gespeichert[1] });
        }

        [Fact]
        public void Vat_StopsOnATaxOnlyBookingUnderFlatRate_AndOnAnUnknownTaxRate()
        {
            var mandant = Mandant.Neu("J13");
            // Adds a booking on account 2200 with tax id V81 and buchtype 1 on voucher 9. Once the
            // flat-rate setting below is switched on, the calculation throws InvalidDataException.
            Mandant.Schreiben(mandant, "insert into Buchung (beleg, [index], [date], konto, fhaben, buchtype, amount, tax, taxid) values (9, 1, @Datum, '2200', 1, 1, 8.10, 100.00, 'V81')",
                "@Datum", new DateTime(2026, 3, 1));
            Mandant.Schreiben(mandant, "update Einstellung set m_Value = '1' where m_Key = 'MwstAbrechnungNachPauschalSteuersatz'");
            Assert.Throws<InvalidDataException>(() => new MwstRechner(mandant, new Filter()).BerechneMehrwertsteuer());

            // The same booking, changed to buchtype 0 with the unknown tax id XX, makes the
            // calculation fail on the reference instead.
            Mandant.Schreiben(mandant, "update Buchung set buchtype = 0, taxid = 'XX' where beleg = 9");
            Assert.Throws<InvalidReferenceException>(() => new MwstRechner(mandant, new Filter()).BerechneMehrwertsteuer());
        }
    }
}
