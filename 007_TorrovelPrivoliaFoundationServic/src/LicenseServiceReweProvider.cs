/*
 * Holds one license state (a mode, a base line type and line, option flags and marker flags) and
 * answers tier and feature questions from it. Callers set LicenseMode, LicenseLineType,
 * LicenseLine and the option and marker flags, then call CalculateLicenses once. That call derives
 * the SageExtra line type and line from the markers and the base line, grants the SQL option in
 * Auswertung mode, and raises LicensesCalculated. After that, IsLicensedFeatureAllowed and
 * GetLicensedFeatureLimit use HasSageExtra to choose between SageExtra rules and base-line rules.
 * The Map methods convert between the enums and license code strings in both directions and read
 * no instance state.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using Torrovel.Privolia.Foundation;
using Torrovel.Privolia.Foundation.Utility;
#endregion

namespace Torrovel.Privolia.Foundation.Service
{
    internal class LicenseServiceReweProvider : ILicenseServiceRewe
    {
        #region Constructor

        /// <summary>
        /// Starts in Normal mode with every line and SageExtra value at Unknown. Until
        /// CalculateLicenses runs, HasSageExtra is false outside Auswertung mode, and every "or
        /// higher" tier check returns false.
        /// </summary>
        public LicenseServiceReweProvider()
        {
            LicenseMode = LicenseMode.Normal;

            LicenseLineType = LicenseLineTypeRewe.Unknown;
            LicenseLine = LicenseLineRewe.Unknown;
            // LicenseLineSageExtra has a private setter, so after construction only
            // CalculateSageExtraLicense changes it; LicenseLineTypeSageExtra can also be set from
            // outside.
            LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Unknown;
            LicenseLineSageExtra = LicenseLineReweSageExtra.Unknown;
        }

        #endregion

        #region ILicenseServiceAisa Members

        /// <summary>
        /// Set this before CalculateLicenses, because the Auswertung step and the quiet path in
        /// CalculateSageExtraLicense read it during that call; HasSageExtra and
        /// IsLicensedFeatureAllowed also read it on every call.
        /// </summary>
        public LicenseMode LicenseMode { get; set; }

        #endregion

        #region ILicenseServiceRewe Members

        /// <summary>
        /// Together with LicenseLine this is the input from which CalculateSageExtraLicense derives
        /// the SageExtra values, so both must be set before CalculateLicenses.
        /// </summary>
        public LicenseLineTypeRewe LicenseLineType { get; set; }

        public bool IsLicenseLineType(LicenseLineTypeRewe licenseLineType)
        {
            return LicenseLineType == licenseLineType;
        }

        public LicenseLineRewe LicenseLine { get; set; }

        public bool IsLicenseLine(LicenseLineRewe licenseLine)
        {
            return LicenseLine == licenseLine;
        }

        /// <summary>
        /// Ranks the base lines as Vorerfassung, Lite, Standard, Professional and returns true when
        /// the current LicenseLine is at or above the requested one. Example: current Standard
        /// asked for Lite gives true, and asked for Professional gives false. Unknown never
        /// matches, whether as the request or as the current line.
        /// </summary>
        public bool IsLicenseLineOrHigher(LicenseLineRewe licenseLine)
        {
            switch (licenseLine)
            {
                case LicenseLineRewe.Vorerfassung:
                    switch (LicenseLine)
                    {
                        case LicenseLineRewe.Vorerfassung:
                        case LicenseLineRewe.Lite:
                        case LicenseLineRewe.Standard:
                        case LicenseLineRewe.Professional:
                            return true;
                        default:
                            return false;
                    }
                case LicenseLineRewe.Lite:
                    switch (LicenseLine)
                    {
                        case LicenseLineRewe.Lite:
                        case LicenseLineRewe.Standard:
                        case LicenseLineRewe.Professional:
                            return true;
                        default:
                            return false;
                    }
                case LicenseLineRewe.Standard:
                    switch (LicenseLine)
                    {
                        case LicenseLineRewe.Standard:
                        case LicenseLineRewe.Professional:
                            return true;
                        default:
                            return false;
                    }
                case LicenseLineRewe.Professional:
                    switch (LicenseLine)
                    {
                        case LicenseLineRewe.Professional:
                            return true;
                        default:
                            return false;
                    }
                // Any requested value outside the four ranked lines, Unknown included, yields
                // false.
                default:
                    return false;
            }
        }

        /// <summary>
        /// In Auswertung mode the answer comes straight from the SageExtra marker flag, so it holds
        /// even before CalculateLicenses. In other modes it depends on LicenseLineSageExtra, which
        /// only the calculation sets, so it is false until then.
        /// </summary>
        public bool HasSageExtra
        {
            get
            {
                if (LicenseMode == LicenseMode.Auswertung)
                {
                    return MarkerLicenseExists(MarkerLicenseRewe.SageExtra);
                }

                // Any calculated line other than Keine or Unknown counts as having SageExtra; for
                // example, Entry or Basic gives true.
                switch (LicenseLineSageExtra)
                {
                    case LicenseLineReweSageExtra.Keine:
                    case LicenseLineReweSageExtra.Unknown:
                        return false;
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Unlike LicenseLineSageExtra, this has a public setter, but CalculateSageExtraLicense
        /// assigns it on every path and so overwrites any earlier value.
        /// </summary>
        public LicenseLineTypeReweSageExtra LicenseLineTypeSageExtra { get; set; }

        public bool IsLicenseLineTypeSageExtra(LicenseLineTypeReweSageExtra licenseLineType)
        {
            return LicenseLineTypeSageExtra == licenseLineType;
        }

        public LicenseLineReweSageExtra LicenseLineSageExtra { get; private set; }

        public bool IsLicenseLineSageExtra(LicenseLineReweSageExtra licenseLineSageExtra)
        {
            return LicenseLineSageExtra == licenseLineSageExtra;
        }

        /// <summary>
        /// Uses the same scheme as IsLicenseLineOrHigher, with the SageExtra lines ranked
        /// Vorerfassung, Entry, Basic, Advanced, Expert. Example: current Advanced asked for Basic
        /// gives true, and current Entry asked for Basic gives false. Keine and Unknown never match
        /// on either side.
        /// </summary>
        public bool IsLicenseLineSageExtraOrHigher(LicenseLineReweSageExtra licenseLineSageExtra)
        {
            switch (licenseLineSageExtra)
            {
                case LicenseLineReweSageExtra.Vorerfassung:
                    switch (LicenseLineSageExtra)
                    {
                        case LicenseLineReweSageExtra.Vorerfassung:
                        case LicenseLineReweSageExtra.Entry:
                        case LicenseLineReweSageExtra.Basic:
                        case LicenseLineReweSageExtra.Advanced:
                        case LicenseLineReweSageExtra.Expert:
                            return true;
                        default:
                            return false;
                    }
                case LicenseLineReweSageExtra.Entry:
                    switch (LicenseLineSageExtra)
                    {
                        case LicenseLineReweSageExtra.Entry:
                        case LicenseLineReweSageExtra.Basic:
                        case LicenseLineReweSageExtra.Advanced:
                        case LicenseLineReweSageExtra.Expert:
                            return true;
                        default:
                            return false;
                    }
                case LicenseLineReweSageExtra.Basic:
                    switch (LicenseLineSageExtra)
                    {
                        case LicenseLineReweSageExtra.Basic:
                        case LicenseLineReweSageExtra.Advanced:
                        case LicenseLineReweSageExtra.Expert:
                            return true;
                        default:
                            return false;
                    }
                case LicenseLineReweSageExtra.Advanced:
                    switch (LicenseLineSageExtra)
                    {
                        case LicenseLineReweSageExtra.Advanced:
                        case LicenseLineReweSageExtra.Expert:
                            return true;
                        default:
                            return false;
                    }
                case LicenseLineReweSageExtra.Expert:
                    switch (LicenseLineSageExtra)
                    {
                        case LicenseLineReweSageExtra.Expert:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// A key that was never set and a key set to false both read as false; only an explicit
        /// true grants the option.
        /// </summary>
        public bool HasLicenseForOption(LicenseOptionRewe licenseOption)
        {
            bool hasLicenseNullable;
            if (licenseOptions.TryGetValue(licenseOption, out hasLicenseNullable))
            {
                return hasLicenseNullable;
            }

            return false;
        }

        /// <summary>
        /// The indexer adds the key when absent and overwrites it otherwise, so repeated calls
        /// simply replace the stored value.
        /// </summary>
        public void SetHasLicenseForOption(LicenseOptionRewe licenseOption, bool hasLicenseForOption)
        {
            licenseOptions[licenseOption] = hasLicenseForOption;
        }

        /// <summary>
        /// Uses the same lookup rule as HasLicenseForOption, applied to marker flags: an absent
        /// marker counts as not present.
        /// </summary>
        public bool MarkerLicenseExists(MarkerLicenseRewe markerLicense)
        {
            bool markerLicenseExists;
            if (markerLicenses.TryGetValue(markerLicense, out markerLicenseExists))
            {
                return markerLicenseExists;
            }

            return false;
        }

        /// <summary>
        /// Marker flags must be set before CalculateLicenses, because CalculateSageExtraLicense
        /// reads SageExtra, SageExtraFibuEntry and FakturierungLite from here. In Auswertung mode,
        /// HasSageExtra also reads the SageExtra marker live on each call.
        /// </summary>
        public void SetMarkerLicenseExists(MarkerLicenseRewe markerLicense, bool markerLicenseExists)
        {
            markerLicenses[markerLicense] = markerLicenseExists;
        }

        /// <summary>
        /// Each feature has two rule sets: one keyed on the SageExtra line type and line when
        /// HasSageExtra is true, and one keyed on the base LicenseLineType and LicenseLine
        /// otherwise.
        /// </summary>
        public bool IsLicensedFeatureAllowed(LicensedFeatureRewe licensedFeature)
        {
            switch (licensedFeature)
            {
                case LicensedFeatureRewe.Zahlungsbedingungen:
                case LicensedFeatureRewe.InterneBanken:
                case LicensedFeatureRewe.Bankenstamm:
                    // With SageExtra, a Fibu type is allowed only when the SageExtra line is
                    // exactly Vorerfassung, Buha and Handel are always allowed, and any other type
                    // is refused. Example: Fibu with Entry gives false.
                    if (HasSageExtra)
                    {
                        switch (LicenseLineTypeSageExtra)
                        {
                            case LicenseLineTypeReweSageExtra.Fibu:
                                if (IsLicenseLineSageExtra(LicenseLineReweSageExtra.Vorerfassung))
                                {
                                    return true;
                                }

                                return false;
                            case LicenseLineTypeReweSageExtra.Buha:
                            case LicenseLineTypeReweSageExtra.Handel:
                                return true;
                            default:
                                return false;
                        }
                    }
                    else
                    {
                        // Without SageExtra, either a Buha line type or a Vorerfassung line is
                        // enough; for example, Fibu with Standard gives false.
                        if (LicenseLineType == LicenseLineTypeRewe.Buha ||
                            LicenseLine == LicenseLineRewe.Vorerfassung)
                        {
                            return true;
                        }
                        return false;
                    }
                case LicensedFeatureRewe.NebenbuecherAuswertungen:
                    // Auswertung mode allows this feature before any line is checked.
                    if (LicenseMode.Auswertung == LicenseMode)
                    {
                        return true;
                    }

                    // With SageExtra, only the Buha type at Basic or higher qualifies, so Fibu
                    // Expert and Handel are refused while Buha Basic is allowed. Without
                    // SageExtra, the Buha type alone decides.
                    if (HasSageExtra)
                    {
                        if (IsLicenseLineTypeSageExtra(LicenseLineTypeReweSageExtra.Buha))
                        {
                            if (IsLicenseLineSageExtraOrHigher(LicenseLineReweSageExtra.Basic))
                            {
                                return true;
                            }

                            return false;
                        }
                        
                        return false;
                    }
                    else
                    {
                        if (LicenseLineType == LicenseLineTypeRewe.Buha)
                        {
                            return true;
                        }
                        return false;
                    }
                // With SageExtra, the SageExtra line must be Advanced or higher. Without it,
                // Standard or higher is enough, and the Treuhand option also opens the feature for
                // lower lines; for example, Lite plus Treuhand gives true.
                case LicensedFeatureRewe.BudgetKonfigurieren:
                    if (HasSageExtra)
                    {
                        if (IsLicenseLineSageExtraOrHigher(LicenseLineReweSageExtra.Advanced))
                        {
                            return true;
                        }
                        
                        return false;
                    }
                    else
                    {
                        if (IsLicenseLineOrHigher(LicenseLineRewe.Standard))
                        {
                            return true;
                        }
                        if (HasLicenseForOption(LicenseOptionRewe.Treuhand))
                        {
                            return true;
                        }
                        return false;
                    }
                // With SageExtra, only the Fibu type is restricted, and it needs Basic or higher;
                // every other SageExtra type returns true. Without SageExtra, only the
                // Vorerfassung line is restricted, and it needs the Treuhand option; every other
                // base line, Unknown included, returns true.
                case LicensedFeatureRewe.BudgetEditieren:
                    if (HasSageExtra)
                    {
                        if (LicenseLineTypeSageExtra == LicenseLineTypeReweSageExtra.Fibu)
                        {
                            if (IsLicenseLineSageExtraOrHigher(LicenseLineReweSageExtra.Basic))
                            {
                                return true;
                            }
                            
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        if (LicenseLine == LicenseLineRewe.Vorerfassung)
                        {
                            if (HasLicenseForOption(LicenseOptionRewe.Treuhand))
                            {
                                return true;
                            }
                            return false;
                        }
                        return true;
                    }
                // The limit from GetLicensedFeatureLimit must be unlimited or at least 1, and the
                // base LicenseLine must not be Vorerfassung; the second test reads the base line
                // even when SageExtra applies. Example: SageExtra Vorerfassung, which comes from
                // base Vorerfassung, gets an unlimited count but is still refused here. Base Lite
                // without SageExtra gets limit 0 and false.
                case LicensedFeatureRewe.Valutaausgleich:
                    {
                        int limit = GetLicensedFeatureLimit(LicensedFeatureRewe.AnzahlAktivierbareWaehrungen);
                        // The no-limit constant is tested on its own so that the result does not
                        // depend on its numeric value.
                        if ((Constants.LicenseFeatureNoLimit == limit) || (limit >= 1))
                        {
                            if (IsLicenseLine(LicenseLineRewe.Vorerfassung))
                            {
                                return false;
                            }

                            return true;
                        }
                        
                        return false;
                    }
                // Features without a rule are passed to ExceptionUtility.ThrowUnhandledEnumValue
                // along with this type; the false after it is returned only if that call comes
                // back.
                default:
                    ExceptionUtility.ThrowUnhandledEnumValue(licensedFeature, GetType());
                    return false;
            }
        }

        /// <summary>
        /// Only AnzahlAktivierbareWaehrungen has a limit. With SageExtra, Basic gives 1,
        /// Vorerfassung, Advanced and Expert give the no-limit constant, and Entry or any other
        /// line gives 0. Without SageExtra, Vorerfassung, Standard and Professional are unlimited,
        /// and Lite or Unknown gives 0.
        /// </summary>
        public int GetLicensedFeatureLimit(LicensedFeatureRewe licensedFeature)
        {
            switch (licensedFeature)
            {
                case LicensedFeatureRewe.AnzahlAktivierbareWaehrungen:
                    if (HasSageExtra)
                    {
                        switch (LicenseLineSageExtra)
                        {
                            case LicenseLineReweSageExtra.Basic:
                                return 1;
                            case LicenseLineReweSageExtra.Vorerfassung:
                            case LicenseLineReweSageExtra.Advanced:
                            case LicenseLineReweSageExtra.Expert:
                                return Constants.LicenseFeatureNoLimit;
                            default:
                                return 0;
                        }
                    }
                    else
                    {
                        switch (LicenseLine)
                        {
                            case LicenseLineRewe.Vorerfassung:
                            case LicenseLineRewe.Standard:
                            case LicenseLineRewe.Professional:
                                return Constants.LicenseFeatureNoLimit;
                                
                            case LicenseLineRewe.Unknown:
                            default:
                                return 0;
                        }
                    }
                // Other features take the same unhandled-enum path as IsLicensedFeatureAllowed and
                // return 0 if that call comes back.
                default:
                    ExceptionUtility.ThrowUnhandledEnumValue(licensedFeature, GetType());
                    return 0;
            }
        }

        /// <summary>
        /// Maps a base line type and line to a code string. This table must stay the exact mirror
        /// of MapCodeToLicenseLineToCode, or a code written and read back would change meaning.
        /// Example: Fibu with Standard gives "5", and Buha with Standard gives "7".
        /// </summary>
        public bool MapLicenseLineToCode(LicenseLineTypeRewe licenseLineType, LicenseLineRewe licenseLine,
            out string licenseCode)

        {
            switch (licenseLineType)
            {
                case LicenseLineTypeRewe.Fibu:
                    switch (licenseLine)
                    {
                        case LicenseLineRewe.Vorerfassung:
                            licenseCode = "34";
                            return true;
                        case LicenseLineRewe.Lite:
                            licenseCode = "1";
                            return true;
                        case LicenseLineRewe.Standard:
                            licenseCode = "5";
                            return true;
                        case LicenseLineRewe.Professional:
                            licenseCode = "9";
                            return true;
                        default:
                            break;
                    }
                    break;
                // Buha has no Vorerfassung entry, so Buha with Vorerfassung falls through to the
                // empty code and false.
                case LicenseLineTypeRewe.Buha:
                    switch (licenseLine)
                    {
                        case LicenseLineRewe.Lite:
                            licenseCode = "3";
                            return true;
                        case LicenseLineRewe.Standard:
                            licenseCode = "7";
                            return true;
                        case LicenseLineRewe.Professional:
                            licenseCode = "11";
                            return true;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            // Every unmatched pair, including Unknown on either side, ends here with an empty code
            // and false, so the return value, not the string, tells whether a code exists.
            licenseCode = string.Empty;
            return false;
        }

        /// <summary>
        /// A fixed option-to-code table, reversed by MapCodeToLicenseOption; Unknown and any other
        /// unlisted option give an empty code and false.
        /// </summary>
        public bool MapLicenseOptionToCode(LicenseOptionRewe licenseOption, out string licenseCode)
        {
            switch (licenseOption)
            {
                case LicenseOptionRewe.NRM:
                    licenseCode = "25";
                    return true;
                case LicenseOptionRewe.BeamNT:
                    licenseCode = "28";
                    return true;
                case LicenseOptionRewe.DMS:
                    licenseCode = "163";
                    return true;
                case LicenseOptionRewe.EBPP:
                    licenseCode = "189";
                    return true;
                case LicenseOptionRewe.Treuhand:
                    licenseCode = "198";
                    return true;
                case LicenseOptionRewe.SQL:
                    licenseCode = "10000";
                    return true;
                default:
                    licenseCode = string.Empty;
                    return false;
            }
        }

        /// <summary>
        /// A fixed marker-to-code table, reversed by MapCodeToMarkerLicense; unlisted markers give
        /// an empty code and false.
        /// </summary>
        public bool MapMarkerLicenseToCode(MarkerLicenseRewe markerLicense, out string licenseCode)
        {
            switch (markerLicense)
            {
                case MarkerLicenseRewe.SageExtra:
                    licenseCode = "10003";
                    return true;
                case MarkerLicenseRewe.SageExtraFibuEntry:
                    licenseCode = "10008";
                    return true;
                case MarkerLicenseRewe.FakturierungLite:
                    licenseCode = "165";
                    return true;
                default:
                    licenseCode = string.Empty;
                    return false;
            }
        }

        /// <summary>
        /// The reverse of MapLicenseLineToCode. Strings are compared by exact ordinal equality, so
        /// "05" or " 5" does not match. Null or any unlisted code yields Unknown for both outputs
        /// and false. Example: "11" gives Buha and Professional.
        /// </summary>
        public bool MapCodeToLicenseLineToCode(string licenseCode, out LicenseLineTypeRewe licenseLineType,
            out LicenseLineRewe licenseLine)
        {
            if ("34" == licenseCode)
            {
                licenseLineType = LicenseLineTypeRewe.Fibu;
                licenseLine = LicenseLineRewe.Vorerfassung;
                return true;
            }
            if ("1" == licenseCode)
            {
                licenseLineType = LicenseLineTypeRewe.Fibu;
                licenseLine = LicenseLineRewe.Lite;
                return true;
            }
            if ("5" == licenseCode)
            {
                licenseLineType = LicenseLineTypeRewe.Fibu;
                licenseLine = LicenseLineRewe.Standard;
                return true;
            }
            if ("9" == licenseCode)
            {
                licenseLineType = LicenseLineTypeRewe.Fibu;
                licenseLine = LicenseLineRewe.Professional;
                return true;
            }
            if ("3" == licenseCode)
            {
                licenseLineType = LicenseLineTypeRewe.Buha;
                licenseLine = LicenseLineRewe.Lite;
                return true;
            }
            if ("7" == licenseCode)
            {
                licenseLineType = LicenseLineTypeRewe.Buha;
                licenseLine = LicenseLineRewe.Standard;
                return true;
            }
            if ("11" == licenseCode)
            {
                licenseLineType = LicenseLineTypeRewe.Buha;
                licenseLine = LicenseLineRewe.Professional;
                return true;
            }

            licenseLineType = LicenseLineTypeRewe.Unknown;
            licenseLine = LicenseLineRewe.Unknown;
            return false;
        }

        /// <summary>
        /// The reverse of MapLicenseOptionToCode with the same exact-match rule; for example,
        /// "10000" gives SQL, and unmatched input gives Unknown and false.
        /// </summary>
        public bool MapCodeToLicenseOption(string licenseCode, out LicenseOptionRewe licenseOption)
        {
            if ("25" == licenseCode)
            {
                licenseOption = LicenseOptionRewe.NRM;
                return true;
            }
            if ("28" == licenseCode)
            {
                licenseOption = LicenseOptionRewe.BeamNT;
                return true;
            }
            if ("163" == licenseCode)
            {
                licenseOption = LicenseOptionRewe.DMS;
                return true;
            }
            if ("189" == licenseCode)
            {
                licenseOption = LicenseOptionRewe.EBPP;
                return true;
            }
            if ("198" == licenseCode)
            {
                licenseOption = LicenseOptionRewe.Treuhand;
                return true;
            }
            if ("10000" == licenseCode)
            {
                licenseOption = LicenseOptionRewe.SQL;
                return true;
            }

            licenseOption = LicenseOptionRewe.Unknown;
            return false;
        }

        /// <summary>
        /// The reverse of MapMarkerLicenseToCode; unmatched input, null included, gives Unknown and
        /// false.
        /// </summary>
        public bool MapCodeToMarkerLicense(string licenseCode, out MarkerLicenseRewe markerLicense)
        {
            if ("10003" == licenseCode)
            {
                markerLicense = MarkerLicenseRewe.SageExtra;
                return true;
            }
            if ("10008" == licenseCode)
            {
                markerLicense = MarkerLicenseRewe.SageExtraFibuEntry;
                return true;
            }
            if ("165" == licenseCode)
            {
                markerLicense = MarkerLicenseRewe.FakturierungLite;
                return true;
            }
            markerLicense = MarkerLicenseRewe.Unknown;
            return false;
        }

        /// <summary>
        /// A one-shot step that turns the state set so far into the derived SageExtra values, adds
        /// the SQL option in Auswertung mode, and then notifies subscribers. A second call throws
        /// InvalidOperationException, even after a handler has failed.
        /// </summary>
        public void CalculateLicenses()
        {
            if (licensesAreCalculated)
            {
                throw new InvalidOperationException("Cannot calculate licenses more than once");
            }

            DravaLio.DravaLio.GetLogger(GetType()).Info("Begin calculating licenses");

            // Runs first in every mode and overwrites both SageExtra properties from the markers
            // and the base line.
            CalculateSageExtraLicense();
            // Only Auswertung mode adds options here; in Normal mode nothing is derived beyond the
            // SageExtra values.
            if (LicenseMode.Auswertung == LicenseMode)
            {
                CalculateLicensesAuswertungsmodus();
            }

            // The flag is set before notifying, so a handler that calls CalculateLicenses again
            // gets an exception instead of a second run. If CalculateSageExtraLicense throws, the
            // flag stays false.
            licensesAreCalculated = true;
            DravaLio.DravaLio.GetLogger(GetType()).Info("Finished calculating licenses");

            try
            {
                if (LicensesCalculated != null)
                {
                    DravaLio.DravaLio.GetLogger(GetType()).Info("Notifying handlers that wait for license calculation");
                    // Handlers receive this instance as both sender and argument, so they can
                    // query the calculated state directly.
                    LicensesCalculated.Invoke(this, this);
                    DravaLio.DravaLio.GetLogger(GetType()).Info("Finished notifying handlers that wait for license calculation");
                }
            }
            catch (Exception e)
            {
                DravaLio.DravaLio.GetLogger(GetType()).Error("Exception occurred while notifying handlers that wait for license calculation", e);
                // The handler's exception is logged and rethrown unchanged. Handlers later in the
                // invocation list do not run, and licensesAreCalculated stays true.
                throw;
            }
        }

        /// <summary>
        /// Raised only from CalculateLicenses, which can run at most once per instance, so
        /// subscribers must attach before that call.
        /// </summary>
        public event EventHandler<ILicenseServiceRewe> LicensesCalculated;

        #endregion

        #region Private License Calculation Code

        /// <summary>
        /// Without the SageExtra marker, the result is Unknown and Keine whatever the base line is.
        /// With the marker, each mapped Fibu or Buha line gives one SageExtra type and tier.
        /// </summary>
        private void CalculateSageExtraLicense()
        {
            if (!MarkerLicenseExists(MarkerLicenseRewe.SageExtra))
            {
                LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Unknown;
                LicenseLineSageExtra = LicenseLineReweSageExtra.Keine;
                return;
            }

            // Fibu Vorerfassung, Standard and Professional map to Vorerfassung, Advanced and
            // Expert; Fibu Lite depends on further markers.
            switch (LicenseLineType)
            {
                case LicenseLineTypeRewe.Fibu:
                    switch (LicenseLine)
                    {
                        case LicenseLineRewe.Vorerfassung:
                            LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Fibu;
                            LicenseLineSageExtra = LicenseLineReweSageExtra.Vorerfassung;
                            return;
                        case LicenseLineRewe.Lite:
                            // Markers are checked in priority order: SageExtraFibuEntry gives Fibu
                            // Entry, otherwise FakturierungLite gives Handel Entry, otherwise the
                            // result is Fibu Basic. If both markers are set, the Fibu result wins.
                            if (MarkerLicenseExists(MarkerLicenseRewe.SageExtraFibuEntry))
                            {
                                LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Fibu;
                                LicenseLineSageExtra = LicenseLineReweSageExtra.Entry;
                                return;
                            }
                            if (MarkerLicenseExists(MarkerLicenseRewe.FakturierungLite))
                            {
                                LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Handel;
                                LicenseLineSageExtra = LicenseLineReweSageExtra.Entry;
                                return;
                            }
                            LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Fibu;
                            LicenseLineSageExtra = LicenseLineReweSageExtra.Basic;
                            return;
                        case LicenseLineRewe.Standard:
                            LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Fibu;
                            LicenseLineSageExtra = LicenseLineReweSageExtra.Advanced;
                            return;
                        case LicenseLineRewe.Professional:
                            LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Fibu;
                            LicenseLineSageExtra = LicenseLineReweSageExtra.Expert;
                            return;
                        default:
                            break;
                    }
                    break;
                // Buha Lite, Standard and Professional map to Basic, Advanced and Expert. Buha
                // with Vorerfassung or Unknown has no mapping and falls through to the warning.
                case LicenseLineTypeRewe.Buha:
                    switch (LicenseLine)
                    {
                        case LicenseLineRewe.Lite:
                            LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Buha;
                            LicenseLineSageExtra = LicenseLineReweSageExtra.Basic;
                            return;
                        case LicenseLineRewe.Standard:
                            LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Buha;
                            LicenseLineSageExtra = LicenseLineReweSageExtra.Advanced;
                            return;
                        case LicenseLineRewe.Professional:
                            LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Buha;
                            LicenseLineSageExtra = LicenseLineReweSageExtra.Expert;
                            return;
                        default:
                            break;
                    }
                    break;
                default:
                    // In Auswertung mode, a line type other than Fibu or Buha gets Unknown and
                    // Keine without a warning. In Normal mode it falls through to the logged
                    // fallback.
                    if (LicenseMode == LicenseMode.Auswertung)
                    {
                        LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Unknown;
                        LicenseLineSageExtra = LicenseLineReweSageExtra.Keine;
                        return;
                    }
                    break;
            }
            
            // The fallback for every pair with no mapping turns SageExtra off through Keine and
            // logs both base values, for example Buha with Vorerfassung. This path is also reached
            // in Auswertung mode when the type is Fibu or Buha.
            LicenseLineTypeSageExtra = LicenseLineTypeReweSageExtra.Unknown;
            LicenseLineSageExtra = LicenseLineReweSageExtra.Keine;
            string message = string.Format("Cannot calculate Suiteify Extra license line. LicenseLineType = {0}, LicenseLine = {1}", LicenseLineType, LicenseLine);
            DravaLio.DravaLio.GetLogger(GetType()).Warn(message);
        }

        /// <summary>
        /// CalculateLicenses calls this only in Auswertung mode, so HasSageExtra here reads the
        /// SageExtra marker directly. SQL is never cleared, so an option already set to true stays
        /// true.
        /// </summary>
        private void CalculateLicensesAuswertungsmodus()
        {
            if (HasSageExtra)
            {
                SetHasLicenseForOption(LicenseOptionRewe.SQL, true);
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Guards CalculateLicenses against a second run; it is set only after the SageExtra values
        /// have been derived.
        /// </summary>
        private bool licensesAreCalculated;

        /// <summary>
        /// Absent keys in either dictionary read as false through HasLicenseForOption and
        /// MarkerLicenseExists.
        /// </summary>
        private Dictionary<LicenseOptionRewe, bool> licenseOptions = new Dictionary<LicenseOptionRewe, bool>();
        private Dictionary<MarkerLicenseRewe, bool> markerLicenses = new Dictionary<MarkerLicenseRewe, bool>();

        #endregion
    }
}
