using Belvara.Business.Domain;
using Belvara.Business.ExternalAddress;
using Belvara.Business.KontoBuchungen;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Filter;
using System;
using System.Collections.Generic;

namespace Belvara.DAL.Finder
{
    /// <summary>Finders that read through a column provider return the columns it names.</summary>
    public interface IColumnProviderFinder
    {
        IDbColumnProvider ColumnProvider { get; set; }
    }

    public partial interface IKontoFinder : IColumnProviderFinder
    {
        /// <summary>The accounts of the type in ID order, with their balances.</summary>
        List<Konto> FindAll(AuswahlKontoTyp auswahlKontoTyp);

        /// <summary>The accounts and cost centres with IDs from kontoVon to kontoBis (texts compared ordinally), with their balances.</summary>
        List<Konto> FindByKontoIDRange(string kontoVon, string kontoBis);

        /// <summary>The accounts with these IDs, with their balances.</summary>
        List<Konto> FindByKontoID(List<string> kontoIDs);
    }

    public partial interface IBudgetFinder
    {
        /// <summary>The budget with its entries; null for an unknown ID.</summary>
        Budget FindByBudgetID(int budgetID);
    }

    public partial interface IBuchungFinder : IColumnProviderFinder
    {
        /// <summary>All bookings, each with its counter account, in the order asked; the tax rate of tax bookings is that of their base booking.</summary>
        List<Buchung> FindAllAndFixTaxId(BuchungSortOrder sortOrder);

        /// <summary>The bookings of an account that meet the filter.</summary>
        List<Buchung> FindByKontoID(string kontoID, IFilter filter);

        List<Buchung> FindAllSteuerBuchungen();
        List<Buchung> FindAll();
        List<Buchung> FindByPkID(IFilter filter, int pkID);
        List<Buchung> FindFilteredSteuerBuchungen(IFilter filter, bool istPlausibilisierung);
        IEnumerable<Buchung> FindBelegeByOpID(string opID);
        List<Buchung> FindKostenstellenBuchungen(List<int> belegIDList);
        List<Buchung> FindSteuerBuchungen(List<int> belegIDList);
        IEnumerable<Buchung> FindOPBuchungen(IFilter filter, OPBuchungTyp opBuchungTyp);
        List<Buchung> FindOPBuchungenFromBelegIdList(List<int> belegIDList);
        List<Buchung> FindOPGegenBuchungen(List<int> belegIDList, bool isFaktura);
        IEnumerable<Buchung> FindOPZahlungsBuchungen(IFilter filter, OPBuchungTyp opBuchungTyp, List<int> belegNummerList);

        /// <summary>The date of the last payment per open item.</summary>
        Dictionary<string, DateTime> FindZahldatumProOffenerPosten(NebenbuecherTyp nebenbuecherTyp);
    }

    public partial interface IOffenerPostenFinder : IColumnProviderFinder
    {
        List<OffenerPosten> FindByOpIDList(List<string> opIDList);
        List<OffenerPosten> FindByPkIds(List<int> pkIDs);
        List<OffenerPosten> FindByZahlungslaufAndQRR(int zahlungslaufNummer, bool ohneQRR);
        List<OffenerPosten> FindByMahnStufeUndStichDatum(int mahnStufe, DateTime stichdatum);
        List<OffenerPosten> FindByFaelligkeitsDate(DateTime bisDatum, bool mahnStufeBeachten, int mahnStufe);
        List<OffenerPosten> FindAlleVorerfasstenOPs();
    }

    public partial interface IPersonenkontoFinder : IColumnProviderFinder
    {
        List<Personenkonto> FindByPkIDList(List<int> pkIDList);
        List<Personenkonto> FindIDByPKKurzzeichen(string pkKurzzeichen);
        int CalcBonitaetByPkKey(int pkKey);
        List<Personenkonto> FindOrderedByPkNr(PersonenkontoFilterType filterType, int pkIDVon, int pkIDBis, bool ohneEinmalOderInaktive, bool ohneMahnung, bool ohneMahnGebuehr, string pkCodeFilter);
        List<Personenkonto> FindOrderedByPkName(PersonenkontoFilterType filterType, string vonName, string bisName, bool ohneEinmalOderInaktive, bool ohneMahnung, bool ohneMahnGebuehr, string pkCodeFilter);
    }

    public partial interface IZahlungslaufEintragFinder
    {
        List<ZahlungslaufEintrag> FindAllZahlungslauf();
    }

    /// <summary>The chart of accounts.</summary>
    public interface IKontenplanFinder
    {
        /// <summary>The chart with its rows as a tree; account rows carry their account read with the columns of the provider.</summary>
        Kontenplan FindByKontenplanID(int kontenplanID, IDbColumnProvider kontoColumnProvider);
    }

    /// <summary>The addresses of the mandate's address source.</summary>
    public interface IExterneAdresseFinder : IDisposable
    {
        IAdresse FindByAdresseID(string adresseID);
        List<IAdresse> FindByAdresseID(List<string> adresseIDList);

        List<IAdresse> FindAll();
    }

    public interface IBankverbindungFinder
    {
        List<Bankverbindung> FindAllByPkId(int pkID);
    }

    public interface IDauerauftragFinder
    {
        List<Dauerauftrag> FindByParameters(bool nurAktive, bool mitGeloeschten);
    }

    public interface IInterneBankFinder
    {
        List<InterneBank> FindAll();
        List<InterneBank> FindInterneBankOhneLiqPlanUnterdrueckung();
    }

    public interface IWaehrungFinder
    {
        Waehrungen FindAll();
        Waehrung FindByWaehrungID(string waehrungKuerzel);
    }

    public interface IZahlungslaufFinder
    {
        List<Zahlungslauf> FindAll();
        List<Zahlungslauf> FindByZahlungslaufNummern(List<int> zahlungslaufNummern);
        Zahlungslauf FindByZahlungslaufNummer(int zahlungslaufNummer, bool mitEintraegen);
    }

    /// <summary>The balances of the accounts as the liquidity plan reads them.</summary>
    public interface IKontoBuchungenFinder
    {
        /// <summary>The total of the debit or credit bookings of the accounts and period of the settings.</summary>
        decimal GetTotalAmount(KontoBuchungenEinstellungen einstellungen, AuswahlSollHaben sollHaben, bool inFremdwaehrung);
    }

    public partial interface IZahlungsbedingungFinder
    {
        /// <summary>All terms of payment.</summary>
        List<Zahlungsbedingung> FindAll();
    }
}
