using Belvara.Business.Domain;
using System;
using System.Collections.Generic;

namespace Belvara.DAL.Finder
{
    /// <summary>Bank statements with their lines and payment details, and the internal banks.</summary>
    public partial interface IKontoauszugFinder
    {
        List<KontoauszugPositionDetail> FindDetailsByIDs(IEnumerable<string> positionDetailIDs);
        KontoauszugPosition FindPosition(string positionID);
        Kontoauszug FindKontoauszug(string kontoauszugID);
        InterneBank FindInterneBank(string interneBankID);
    }

    public partial interface IZahlungsbedingungFinder
    {
        /// <summary>The terms of payment, or null.</summary>
        Zahlungsbedingung FindByZahlungsbedingungID(int zahlungsbedingungID);
    }

    public partial interface IWaehrungskursFinder
    {
        /// <summary>The rate (lead-currency units per foreign unit) valid on the date: the latest rate on or before it; null when there is none.</summary>
        decimal? FindKurs(string waehrungKuerzel, DateTime datum);
    }
}
