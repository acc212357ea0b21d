/*
 * Declares the accounting line's licence queries and setters: line type and line, their Sage-Extra
 * variants, options, marker licenses, feature limits, and mappings between these enums and license
 * code strings. LicensesCalculated carries an ILicenseServiceRewe as its event argument, and
 * CalculateLicenses is the member that is declared alongside it.
 */
#region Using Directives
using System;
using Torrovel.Privolia.Foundation;
#endregion

namespace Torrovel.Privolia.Foundation.Service
{
    /// <summary>
    /// Licence rules of the accounting ("Rewe") line; see LicenseServiceReweProvider.
    /// </summary>
    public interface ILicenseServiceRewe : ILicenseServiceAisa
    {
        LicenseLineTypeRewe LicenseLineType { get; set; }
        bool IsLicenseLineType(LicenseLineTypeRewe licenseLineType);
        LicenseLineRewe LicenseLine { get; set; }
        bool IsLicenseLine(LicenseLineRewe licenseLine);
        bool IsLicenseLineOrHigher(LicenseLineRewe licenseLine);
        bool HasSageExtra { get; }
        LicenseLineTypeReweSageExtra LicenseLineTypeSageExtra { get; set; }
        bool IsLicenseLineTypeSageExtra(LicenseLineTypeReweSageExtra licenseLineType);
        /// <summary>
        /// LicenseLineSageExtra has no setter, unlike the other line and line-type properties.
        /// </summary>
        LicenseLineReweSageExtra LicenseLineSageExtra { get; }
        bool IsLicenseLineSageExtra(LicenseLineReweSageExtra licenseLineSageExtra);
        bool IsLicenseLineSageExtraOrHigher(LicenseLineReweSageExtra licenseLineSageExtra);
        bool HasLicenseForOption(LicenseOptionRewe licenseOption);
        void SetHasLicenseForOption(LicenseOptionRewe licenseOption, bool hasLicenseForOption);
        bool MarkerLicenseExists(MarkerLicenseRewe markerLicense);
        void SetMarkerLicenseExists(MarkerLicenseRewe markerLicense, bool markerLicenseExists);
        bool IsLicensedFeatureAllowed(LicensedFeatureRewe licensedFeature);
        /// <summary>
        /// Constants.LicenseFeatureNoLimit (-1) is the value defined for a feature with no upper
        /// bound.
        /// </summary>
        int GetLicensedFeatureLimit(LicensedFeatureRewe licensedFeature);
        /// <summary>
        /// Each Map method returns a bool alongside its out result, so callers check the bool
        /// before using the code or enum.
        /// </summary>
        bool MapLicenseLineToCode(LicenseLineTypeRewe licenseLineType, LicenseLineRewe licenseLine, out string licenseCode);
        bool MapLicenseOptionToCode(LicenseOptionRewe licenseOption, out string licenseCode);
        bool MapMarkerLicenseToCode(MarkerLicenseRewe markerLicense, out string licenseCode);
        bool MapCodeToLicenseLineToCode(string licenseCode, out LicenseLineTypeRewe licenseLineType, out LicenseLineRewe licenseLine);
        bool MapCodeToLicenseOption(string licenseCode, out LicenseOptionRewe licenseOption);
        bool MapCodeToMarkerLicense(string licenseCode, out MarkerLicenseRewe markerLicense);
        void CalculateLicenses();
        event EventHandler<ILicenseServiceRewe> LicensesCalculated;
    }
}
