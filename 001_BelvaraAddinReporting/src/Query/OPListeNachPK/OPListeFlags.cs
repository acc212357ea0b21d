/*
 * Enumerations whose numeric values are the parameters carried by the layout's field codes. Each
 * value is fixed by the member's position, so inserting a member anywhere but at the end shifts
 * every later value. ReCapFlags alone starts at 0.
 */
namespace Belvara.Addin.Reporting.Query.OPListeNachPK
{
    // The parameters of the layout's field codes: which total, counter, date, amount, foreign-currency
    // column or recap value a code prints. Numbered from 1 in the order the data store handles them.

    internal enum OPListeTotalFlags
    {
        /// <summary>
        /// Counting up by one gives OpAmountRecap the value 4 and OPAmountAktoTotal the value 15.
        /// </summary>
        OpAmountRechAkto = 1,
        OpAmountGut,
        OpAmountPKOpen,
        OpAmountRecap,
        OpAmountRecapGut,
        OpAmountRecapAll,
        OPAmountRechRecap,
        OPAmountGutRecap,
        OPAmountAllRecap,
        OpAmountAktoRecap,
        PKAmountStuff,
        OPAmountRechOpenTotal,
        OPAmountAktoOpenTotal,
        OPAmountRechTotal,
        OPAmountAktoTotal,
    }

    internal enum OPListeZaehlerFlags
    {
        PKPostCount = 1,
        RechCount,
        GutCount,
        PostCount,
        PKCount,
        RechAndAktoCount,
        AktoCount,
        UmgebuchtCount,
    }

    internal enum OPListeDatumsFlags
    {
        PrintDateFrom = 1,
        SkinDatum,
        OPSaldoStichDatum,
        Belegdatum,
        Faellig,
        Valuta,
    }

    internal enum OPListeBetragFlags
    {
        Liquidation = 1,
        Offen,
    }

    internal enum OPListeFremdwaehrungFlags
    {
        Brutto = 1,
        Netto,
    }

    internal enum ReCapFlags
    {
        /// <summary>
        /// Starting at 0 puts BuchungsTotal at 3 and Count at 10; the three Unknown members hold 0
        /// to 2.
        /// </summary>
        Unknown = 0,
        Unknown_1,
        Unknown_2,
        BuchungsTotal,
        FW,
        LW,
        FW_LW,
        Neu,
        Currency,
        OffenerBetrag,
        Count,
    }

    internal enum TaxReCapFlags
    {
        /// <summary>
        /// TaxId is 1, so SteuerBetragPlusBetrag is 5.
        /// </summary>
        TaxId = 1,
        Count,
        Betrag,
        SteuerBetrag,
        SteuerBetragPlusBetrag,
    }

    internal enum PKVonBis
    {
        Von = 1,
        Bis,
    }

    internal enum SettingOptions
    {
        Date = 1,
        Stichdatum,
    }
}
