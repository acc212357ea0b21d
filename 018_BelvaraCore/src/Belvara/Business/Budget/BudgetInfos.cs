using Belvara.Components.Configuration.Mandate;
using Belvara.DAL.DbAccess;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Belvara.Business.Budget
{
    /// <summary>
    /// The budget formulas of a mandate. A formula is an expression over budget variables
    /// "budNN" (NN = budget ID, at least two digits), e.g. "bud01 + 0.5 * bud12".
    /// </summary>
    public class BudgetInfos
    {
        private static readonly Regex BudgetVariable = new Regex(@"\bbud(\d+)\b");
        private readonly MandateConfiguration mandateConfiguration;

        public BudgetInfos(MandateConfiguration mandateConfiguration)
        {
            this.mandateConfiguration = mandateConfiguration;
        }

        public string GetBudgetFormel(int budgetFormelID)
        {
            using (var dbAccess = DbAccessFactory.CreateDbAccess(mandateConfiguration))
            {
                return DalObjectFactory.CreateBudgetFinder(dbAccess).FindBudgetFormel(budgetFormelID);
            }
        }

        /// <summary>The IDs of the budgets the formula uses, each once, in the order they first appear.</summary>
        public IEnumerable<int> InvolvierteBudgetsInBudgetFormel(int budgetFormelID)
        {
            return BudgetVariable.Matches(GetBudgetFormel(budgetFormelID))
                .Cast<Match>()
                .Select(match => int.Parse(match.Groups[1].Value))
                .Distinct()
                .ToList();
        }
    }
}
