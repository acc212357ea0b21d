/*
 * Checks the budget calculation and the budget validators on budgets built in memory. A nested
 * calculator subclass holds the given budget at index 0 of SingleBudgets and answers both the
 * account query and the cost-centre query from it. That lets the tests assert pro-rata sums over
 * date intervals, cost-centre filters and the sign of revenue on cost centres. Dates go through a
 * helper that turns local midnight into UTC, and entries get values for January to March only. The
 * validator test builds a budget chart from such entries and checks which entries are examined and
 * when the error code is reset.
 */
using Belvara.Business.Budget;
using Belvara.Business.BudgetKontenplan;
using Belvara.Business.Domain;
using Belvara.Business.Validation;
using Belvara.Components;
using Belvara.Components.Configuration.Mandate;
using Belvara.Components.Filter;
using Belvara.DAL.DbAccess;
using System;
using Xunit;

namespace Belvara.Tests
{
    public class BudgetTests
    {
        /// <summary>
        /// A budget calculator over a budget already in memory, computing as StandardBudgetRechner
        /// does; the stored budgets are read through the SQL Server data access.
        /// </summary>
        private class BudgetRechner : AbstractBudgetRechner
        {
            /// <summary>
            /// The base receives the budget's ID and a data access built from a default mandate
            /// configuration. The budget itself is added to SingleBudgets, where both overrides
            /// below read it at index 0.
            /// </summary>
            public BudgetRechner(Budget budget) : base(budget.BudgetID, new DbAccess(new MandateConfiguration()))
            {
                SingleBudgets.Add(budget);
            }

            /// <summary>
            /// Uses only SingleBudgets[0], the budget given to the constructor, and passes interval
            /// and filter on unchanged. The tests treat budgetBis as exclusive, so 22 January to 11
            /// March covers 22 January through 10 March.
            /// </summary>
            public override decimal BudgetKontoTerminiert(Konto konto, DateTime budgetVon, DateTime budgetBis, IFilter filter)
            {
                return SingleBudgetKontoValue(SingleBudgets[0], konto, budgetVon, budgetBis, filter);
            }

            /// <summary>
            /// Same as the account query but by cost centre; the test below expects revenue entries
            /// on that cost centre to be subtracted.
            /// </summary>
            public override decimal BudgetKostenstelleTerminiert(Konto kostenstelle, DateTime budgetVon, DateTime budgetBis, IFilter filter)
            {
                return SingleBudgetKostenstelleValue(SingleBudgets[0], kostenstelle, budgetVon, budgetBis, filter);
            }
        }

        /// <summary>
        /// Two accounts and two cost centres shared by every test; the fields are static readonly
        /// but the objects are mutable, so a test that changed their properties would affect the
        /// others.
        /// </summary>
        private static readonly Konto Aufwand = new Konto { KontoID = "4000", KontoTyp = KontoTyp.Aufwand };
        private static readonly Konto Ertrag = new Konto { KontoID = "3000", KontoTyp = KontoTyp.Ertrag };
        private static readonly Konto Kst100 = new Konto { KontoID = "100", KontoTyp = KontoTyp.KostenstelleSoll };
        private static readonly Konto Kst200 = new Konto { KontoID = "200", KontoTyp = KontoTyp.KostenstelleSoll };

        /// <summary>The UTC instant of local midnight, as budget dates are given.</summary>
        private static DateTime Utc(int year, int month, int day)
        {
            // DateTimeKind.Local makes ToUniversalTime subtract the machine's offset; in a UTC+1
            // zone, for example, 22 January gives 21 January 23:00 UTC.
            return new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Local).ToUniversalTime();
        }

        /// <summary>
        /// Fills January to March only, and the other months keep the entry's initial values.
        /// Passing null as kostenstelle gives an entry without a cost centre, as the account tests
        /// use.
        /// </summary>
        private static BudgetEintrag Eintrag(Konto konto, Konto kostenstelle, decimal januar, decimal februar, decimal maerz)
        {
            var eintrag = new BudgetEintrag { Konto = konto, Kostenstelle = kostenstelle };
            eintrag[Monat.Januar] = januar;
            eintrag[Monat.Februar] = februar;
            eintrag[Monat.Maerz] = maerz;
            return eintrag;
        }

        [Fact]
        public void AccountBudgetProRataByDays()
        {
            var budget = new Budget { BudgetID = 1 };
            budget.Add(Eintrag(Aufwand, null, 3100m, 2900m, 3100m));
            var rechner = new BudgetRechner(budget);

            // 22 January to 10 March: 10/31 of January, all of February, 10/31 of March.
            Assert.Equal(4900m, rechner.BudgetKontoTerminiert(Aufwand, Utc(2024, 1, 22), Utc(2024, 3, 11), null));
            // Within one month: 5 to 14 February is 10/29 of February.
            Assert.Equal(1000m, rechner.BudgetKontoTerminiert(Aufwand, Utc(2024, 2, 5), Utc(2024, 2, 15), null));
            // An empty or reversed interval and an account without entries give zero.
            Assert.Equal(0m, rechner.BudgetKontoTerminiert(Aufwand, Utc(2024, 2, 5), Utc(2024, 2, 5), null));
            // Ertrag has no entries in this budget, so even a full January gives 0.
            Assert.Equal(0m, rechner.BudgetKontoTerminiert(Ertrag, Utc(2024, 1, 1), Utc(2024, 2, 1), null));
        }

        [Fact]
        public void CostCentreFilterAndCostCentreSigns()
        {
            var budget = new Budget { BudgetID = 1 };
            budget.Add(Eintrag(Aufwand, Kst100, 3100m, 0m, 0m));
            budget.Add(Eintrag(Aufwand, Kst200, 6200m, 0m, 0m));
            budget.Add(Eintrag(Ertrag, Kst100, 1000m, 0m, 0m));
            var rechner = new BudgetRechner(budget);

            var filter = new Filter();
            // A cost-centre criterion with both values "100"; while it is active only the Kst100
            // entry of the Aufwand account counts, 3100.
            filter.CriteriaList.Add(new FilterCriteria((int)DatenfilterTyp.KST_AKTIV, "100", "100"));
            // Unfiltered, both Aufwand entries count for January, 3100 + 6200 = 9300; the Ertrag
            // entry belongs to another account.
            Assert.Equal(9300m, rechner.BudgetKontoTerminiert(Aufwand, Utc(2024, 1, 1), Utc(2024, 2, 1), null));
            Assert.Equal(3100m, rechner.BudgetKontoTerminiert(Aufwand, Utc(2024, 1, 1), Utc(2024, 2, 1), filter));
            // A switched-off criterion makes the filter act like no filter at all.
            filter.CriteriaList[0].IstAktiv = false;
            Assert.Equal(9300m, rechner.BudgetKontoTerminiert(Aufwand, Utc(2024, 1, 1), Utc(2024, 2, 1), filter));

            // On a cost centre, revenue budgets count negative: 3100 - 1000.
            Assert.Equal(2100m, rechner.BudgetKostenstelleTerminiert(Kst100, Utc(2024, 1, 1), Utc(2024, 2, 1), null));
        }

        [Fact]
        public void ValidatorsReportTheFirstChangedValueOutOfRange()
        {
            var budget = new Budget { BudgetID = 1 };
            var gespeichert = Eintrag(Aufwand, null, 1e14m, 0m, 0m);
            // Marked as unchanged, so the validator skips it despite its out-of-range January
            // value.
            gespeichert.IsDirty = false;
            budget.Add(gespeichert);
            var budgetKontenplan = new BudgetKontenplan(budget, new Kontenplan());
            var validator = new BudgetKontenplanValidator();

            // Only changed entries are checked.
            Assert.True(validator.Validate(budgetKontenplan, ValidationType.Update));

            // Eintrag does not clear IsDirty, so this entry counts as changed, and its February
            // value of -1e14 makes the check fail.
            budget.Add(Eintrag(Ertrag, null, 0m, -1e14m, 0m));
            Assert.False(validator.Validate(budgetKontenplan, ValidationType.Update));
            Assert.Equal(BudgetKontenplanValidatorErrorCode.Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich, validator.ErrorCode);

            // Deleting is always allowed, and the error code is cleared.
            Assert.True(validator.Validate(budgetKontenplan, ValidationType.Delete));
            Assert.Equal(BudgetKontenplanValidatorErrorCode.KeinError, validator.ErrorCode);

            var eintragValidator = new BudgetKontenplanEintragValidator();
            // An entry with only an account and no BudgetEintrag passes; one whose BudgetEintrag
            // holds 1e14 fails with the entry validator's own error code.
            Assert.True(eintragValidator.Validate(new BudgetKontenplanEintrag { Konto = Aufwand }, ValidationType.Update));
            Assert.False(eintragValidator.Validate(new BudgetKontenplanEintrag { BudgetEintrag = Eintrag(Aufwand, null, 1e14m, 0m, 0m) }, ValidationType.Update));
            Assert.Equal(BudgetKontenplanEintragValidatorErrorCode.Hinzufuegen_Aendern_MindestensEinWertNichtImWertebereich, eintragValidator.ErrorCode);
        }
    }
}
