using Belvara.Business.Domain;
using Belvara.Components.Database;

namespace Belvara.DAL.Writer
{
    public enum DatabaseDomainObjectUpdateResult
    {
        Success,
        Error,
    }

    public interface IDatabaseDomainObjectWriter
    {
        DatabaseDomainObjectUpdateResult Update(AbstractDatabaseDomainObject domainObject, IDbTableProperties tableProperties);
    }

    public interface IBudgetWriter
    {
        /// <summary>Writes the budget's entries.</summary>
        void UpdateBudget(IDomainObjectCollection budgetEintraege, int budgetID);
    }

    public interface IBankverbindungWriter
    {
        void CreateStandardBankverbindung(Bankverbindung bankverbindung);
    }
}
