using Belvara.Business.Domain;
using System.Collections.Generic;

namespace Belvara.Business.BudgetKontenplan
{
    /// <summary>A budget shown along a chart of accounts, one row per account.</summary>
    public class BudgetKontenplan
    {
        public BudgetKontenplan(Domain.Budget budget, Domain.Kontenplan kontenplan)
        {
            Budget = budget;
            Kontenplan = kontenplan;
            Eintraege = new List<BudgetKontenplanEintrag>();
        }

        public Domain.Budget Budget { get; private set; }

        public Domain.Kontenplan Kontenplan { get; private set; }

        public List<BudgetKontenplanEintrag> Eintraege { get; private set; }

        /// <summary>The objects to write: the budget's entries.</summary>
        public System.Collections.IEnumerable DomainObjectCollection
        {
            get { return Budget; }
        }
    }

    /// <summary>One account row of a budget chart: the account and its budget entry, or null when it has none.</summary>
    public class BudgetKontenplanEintrag
    {
        public Konto Konto { get; set; }

        public BudgetEintrag BudgetEintrag { get; set; }
    }
}
