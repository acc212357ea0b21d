namespace Belvara.Components
{
    /// <summary>Tables (and views) of the mandate database, as the domain objects and the DAL name them.</summary>
    public enum DbTableType
    {
        Unbekannt = 0,
        PersonenkontoDebitor,
        PersonenkontoKreditor,
        OffenerPostenDebitor,
        OffenerPostenKreditor,
        BankverbindungDebi,
        BankverbindungKredi,
        V_EBanking_FreigegebenerAuftrag,
        Konto,
        Buchung,
        Steuersatz,
        Einstellung,
        Budget,
        BudgetEintrag,
        BudgetFormel,
        Kontoauszug,
        KontoauszugPosition,
        KontoauszugPositionDetail,
        InterneBank,
        Zahlungsbedingung,
        Waehrungskurs,
        Adresse,
        Kontakt,
        Anschrift,
        BelegNummernkreis,
        ZahlungslaufEintragDebi,
        ZahlungslaufEintragKredi,
        ZahlungslaufDebi,
        ZahlungslaufKredi,
        Kontenplan,
        Dauerauftrag,
        /// <summary>General values by ID, e.g. a currency's account.</summary>
        Allgemein,
    }

    /// <summary>Database systems the DAL can work with.</summary>
    public enum DbmsType
    {
        Unbekannt = 0,
        MsSqlServer,
    }

    /// <summary>The two subledgers (Nebenbücher) of the personal accounts.</summary>
    public enum NebenbuecherTyp
    {
        Debitoren = 1,
        Kreditoren = 2,
        Sachkonto,
    }

    /// <summary>Debtor or creditor side of a personal account.</summary>
    public enum DebitorKreditor
    {
        Debitoren = 1,
        Kreditoren = 2,
    }

    /// <summary>Kind of an external contact.</summary>
    public enum KontaktTyp
    {
        Unbekannt = 0,
        Kundenkontakt,
        Lieferantenkontakt,
    }

    /// <summary>Kinds of objects that can be locked for editing.</summary>
    public enum LockableObjectType
    {
        Buchungsmethode,
        BankverbindungDebi,
        BankverbindungKredi,
        VEBanking_FreigegebenerAuftrag,
        Personenkonto,
        OffenerPosten,
        Buchung,
        Konto,
        Steuersatz,
        Budget,
        KontoauszugPositionDetail,
    }

    /// <summary>Calendar months, numbered as DateTime.Month.</summary>
    public enum Monat
    {
        Januar = 1,
        Februar,
        Maerz,
        April,
        Mai,
        Juni,
        Juli,
        August,
        September,
        Oktober,
        November,
        Dezember,
    }

    /// <summary>General (not booking-specific) filter criteria; numbered apart from FilterBuchungCriteriaID.</summary>
    public enum DatenfilterTyp
    {
        KST_AKTIV = 1000,
    }
}
