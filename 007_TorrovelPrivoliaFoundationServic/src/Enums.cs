/*
 * License enums: the type and mode from the security component, and the lines, options, markers
 * and feature keys of the accounting line.
 */
namespace Torrovel.Privolia.Foundation
{
    /// <summary>
    /// Same numbering as the component's answer to MELRADEXGetInfo(1): 0 Demo, 1 Kauf, 2 Grace, 3 Miete.
    /// </summary>
    public enum LicenseType
    {
        /// <summary>
        /// Unbekannt (-1) lies outside the component's 0 to 3 numbering.
        /// </summary>
        Unbekannt = -1,
        Demolizenz = 0,
        Kauflizenz = 1,
        Grace = 2,
        Mietlizenz = 3,
    }

    public enum LicenseMode
    {
        /// <summary>
        /// Normal is 0, the default of an uninitialized LicenseMode.
        /// </summary>
        Normal,
        Auswertung,
    }

    /// <summary>
    /// Unknown is member 0 of each enum from here to MarkerLicenseRewe, so a default value reads as
    /// Unknown; LicensedFeatureRewe has no such member.
    /// </summary>
    public enum LicenseLineTypeRewe
    {
        Unknown,
        Fibu,
        Buha,
    }

    public enum LicenseLineRewe
    {
        Unknown,
        Vorerfassung,
        Lite,
        Standard,
        Professional,
    }

    public enum LicenseLineTypeReweSageExtra
    {
        Unknown,
        Fibu,
        Buha,
        Handel,
    }

    public enum LicenseLineReweSageExtra
    {
        Unknown,
        /// <summary>
        /// Keine is a separate member from Unknown, numbered 1.
        /// </summary>
        Keine,
        Vorerfassung,
        Entry,
        Basic,
        Advanced,
        Expert,
    }

    public enum LicenseOptionRewe
    {
        Unknown,
        NRM,
        BeamNT,
        DMS,
        EBPP,
        Treuhand,
        SQL,
    }

    public enum MarkerLicenseRewe
    {
        Unknown,
        SageExtra,
        SageExtraFibuEntry,
        FakturierungLite,
    }

    public enum LicensedFeatureRewe
    {
        Zahlungsbedingungen,
        InterneBanken,
        Bankenstamm,
        NebenbuecherAuswertungen,
        BudgetKonfigurieren,
        BudgetEditieren,
        Valutaausgleich,
        AnzahlAktivierbareWaehrungen,
    }
}
