using Belvara.Business.Domain;
using Belvara.Components.Filter;
using System.Collections.Generic;

namespace Belvara.DAL.Finder
{
    public interface IBudgetFinder
    {
        /// <summary>The budget, with its entries when mitEintraegen is set; null for an unknown ID.</summary>
        Budget FindByBudgetID(int budgetID, bool mitEintraegen);

        /// <summary>The expression of the budget formula.</summary>
        string FindBudgetFormel(int budgetFormelID);
    }

    public interface IEinstellungFinder
    {
        /// <summary>The settings with the one value of the section and key read.</summary>
        Einstellungen FindBySectionAndKey(EinstellungSection section, EinstellungKey key);
    }

    public interface ISteuersatzFinder
    {
        /// <summary>All tax rates; with mitSteuerKonto their tax accounts too.</summary>
        Steuersaetze FindAll(bool mitSteuerKonto);
    }

    public interface IBuchungFinder
    {
        List<Buchung> FindAll(IFilter filter);
    }
}
