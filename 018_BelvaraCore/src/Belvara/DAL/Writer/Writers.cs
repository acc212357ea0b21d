using Belvara.Business.Domain;

namespace Belvara.DAL.Writer
{
    public interface IBudgetWriter
    {
        /// <summary>Writes the budget's entries.</summary>
        void UpdateBudget(IDomainObjectCollection budgetEintraege, int budgetID);
    }
}
