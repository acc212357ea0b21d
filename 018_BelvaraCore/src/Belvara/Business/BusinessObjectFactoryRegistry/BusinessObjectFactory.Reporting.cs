using Belvara.Business.Budget;
using Belvara.Components;
using Belvara.DAL.DbAccess;

namespace Belvara.Business.BusinessObjectFactoryRegistry
{
    public static partial class BusinessObjectFactory
    {
        /// <summary>The calculator of a stored budget, or of a budget formula for IDs from Constants.MinimaleBudgetFormelIdInnerhalbUILogik on.</summary>
        public static IBudgetRechner CreateBudgetRechner(int budgetID, string filterKostenstelleId, DbAccess dbAccess)
        {
            if (budgetID >= Constants.MinimaleBudgetFormelIdInnerhalbUILogik)
            {
                return new BudgetFormelRechner(budgetID - Constants.MinimaleBudgetFormelIdInnerhalbUILogik, filterKostenstelleId, dbAccess);
            }
            return new StandardBudgetRechner(budgetID, filterKostenstelleId, dbAccess);
        }
    }
}
