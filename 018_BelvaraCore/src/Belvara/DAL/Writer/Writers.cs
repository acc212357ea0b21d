using Belvara.Business.Domain;
using Belvara.Components.Database;

namespace Belvara.DAL.Writer
{
    public interface IBudgetWriter
    {
        /// <summary>Writes the budget's entries.</summary>
        void UpdateBudget(IDomainObjectCollection budgetEintraege, int budgetID);
    }

    public enum DatabaseDomainObjectUpdateResult
    {
        Success,
        Error,
    }

    public interface IDatabaseDomainObjectWriter
    {
        DatabaseDomainObjectUpdateResult Update(AbstractDatabaseDomainObject domainObject, IDbTableProperties tableProperties);
    }

    public interface IBankverbindungWriter
    {
        void CreateStandardBankverbindung(Bankverbindung bankverbindung);
    }

    public interface IBelegWriter
    {
        /// <summary>Gives the voucher the next number of the number range and writes its bookings; open items booked on get their new balance.</summary>
        void Insert(Beleg beleg, int belegNummernkreisID);
    }
}
