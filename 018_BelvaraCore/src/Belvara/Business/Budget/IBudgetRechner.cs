using Belvara.Business.Domain;
using Belvara.Components.Filter;
using System;

namespace Belvara.Business.Budget
{
    /// <summary>Computes budget target values of an account or cost centre for a period.</summary>
    public interface IBudgetRechner
    {
        decimal BudgetKontoTerminiert(Konto konto, DateTime budgetVon, DateTime budgetBis, IFilter filter);

        decimal BudgetKostenstelleTerminiert(Konto kostenstelle, DateTime budgetVon, DateTime budgetBis, IFilter filter);
    }
}
