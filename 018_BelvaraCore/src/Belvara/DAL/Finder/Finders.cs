using Belvara.Business.Domain;
using Belvara.Business.ExternalAddress;
using Belvara.Components;
using Belvara.Components.Filter;
using System.Collections.Generic;

namespace Belvara.DAL.Finder
{
    public partial interface IBudgetFinder
    {
        /// <summary>The budget, with its entries when mitEintraegen is set; null for an unknown ID.</summary>
        Budget FindByBudgetID(int budgetID, bool mitEintraegen);

        /// <summary>The expression of the budget formula.</summary>
        string FindBudgetFormel(int budgetFormelID);
    }

    public partial interface IEinstellungFinder
    {
        /// <summary>The settings with the one value of the section and key read.</summary>
        Einstellungen FindBySectionAndKey(EinstellungSection section, EinstellungKey key);

        /// <summary>All settings of the mandate.</summary>
        Einstellungen FindAll();
    }

    public partial interface ISteuersatzFinder
    {
        /// <summary>All tax rates; with mitSteuerKonto their tax accounts too.</summary>
        Steuersaetze FindAll(bool mitSteuerKonto);
    }

    public partial interface IBuchungFinder
    {
        /// <summary>The bookings that meet the filter's active booking criteria, in voucher and position order.</summary>
        List<Buchung> FindAll(IFilter filter);

        /// <summary>The bookings of a personal account.</summary>
        List<Buchung> FindByPkID(int pkID);

        /// <summary>The bookings of a voucher.</summary>
        List<Buchung> FindByBelegNummer(int belegNummer);
    }

    public partial interface IKontoFinder
    {
        /// <summary>The account or cost centre, or null.</summary>
        Konto FindByKontoID(string kontoID);
    }

    public partial interface IOffenerPostenFinder
    {
        /// <summary>The open item, or null.</summary>
        OffenerPosten FindByOpID(string opID);

        /// <summary>The open items of a personal account.</summary>
        List<OffenerPosten> FindByPkID(int pkID);
    }

    public partial interface IPersonenkontoFinder
    {
        /// <summary>The personal account, or null.</summary>
        Personenkonto FindByPkID(int pkID);

        List<Personenkonto> FindAll();
    }

    public interface IExternerKontaktFinder
    {
        Kontakt FindByAdresseID(string adresseID, KontaktTyp kontaktTyp);
    }

    public interface IExterneAnschriftFinder
    {
        Anschrift FindByKontaktNrAndAnschriftTyp(string kontaktNr, AnschriftTyp anschriftTyp);
    }
}
