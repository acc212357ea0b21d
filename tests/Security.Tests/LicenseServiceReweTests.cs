/*
 * Tests the accounting licence service built by ServiceFactoryRegistry. A helper sets the mode,
 * line type, line and markers, then calls CalculateLicenses once, because a second call throws.
 * The tests cover how the extra line follows base line and markers, which features and limits each
 * line grants, and how the Treuhand option and Auswertung mode change them. They also check that
 * every mapped code round-trips and that invalid feature queries throw
 * InvalidEnumArgumentException.
 */
using System;
using System.ComponentModel;
using Torrovel.Privolia.Foundation;
using Torrovel.Privolia.Foundation.Service;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The accounting licence rules of LicenseServiceReweProvider.
    /// </summary>
    public class LicenseServiceReweTests
    {
        /// <summary>
        /// Mode defaults to Normal; markers is params, so callers pass none, one or two, and every
        /// marker is set before the calculation.
        /// </summary>
        private static ILicenseServiceRewe Calculate(LicenseLineTypeRewe type, LicenseLineRewe line, LicenseMode mode = LicenseMode.Normal, params MarkerLicenseRewe[] markers)
        {
            ILicenseServiceRewe service = ServiceFactoryRegistry.ServiceFactory.CreateLicenseServiceRewe();
            service.LicenseMode = mode;
            service.LicenseLineType = type;
            service.LicenseLine = line;
            foreach (MarkerLicenseRewe marker in markers)
            {
                service.SetMarkerLicenseExists(marker, true);
            }
            service.CalculateLicenses();
            return service;
        }

        [Fact]
        public void CalculateLicensesDerivesTheExtraLineOnceAndNotifies()
        {
            ILicenseServiceRewe service = ServiceFactoryRegistry.ServiceFactory.CreateLicenseServiceRewe();
            service.LicenseLineType = LicenseLineTypeRewe.Fibu;
            service.LicenseLine = LicenseLineRewe.Lite;
            service.SetMarkerLicenseExists(MarkerLicenseRewe.SageExtra, true);
            ILicenseServiceRewe notified = null;
            // The handler keeps the event's second argument so the test can check that it is the
            // service itself.
            service.LicensesCalculated += (sender, calculated) => notified = calculated;

            service.CalculateLicenses();

            Assert.Same(service, notified);
            Assert.True(service.HasSageExtra);
            Assert.Equal(LicenseLineReweSageExtra.Basic, service.LicenseLineSageExtra);
            // Lite with the extra marker allows one activatable currency, whereas Standard without
            // it has no limit.
            Assert.Equal(1, service.GetLicensedFeatureLimit(LicensedFeatureRewe.AnzahlAktivierbareWaehrungen));
            Assert.True(service.IsLicensedFeatureAllowed(LicensedFeatureRewe.Valutaausgleich));
            Assert.False(service.IsLicensedFeatureAllowed(LicensedFeatureRewe.BudgetKonfigurieren));
            // Calculation runs once per service; a second call throws, so each test builds its own
            // service.
            Assert.Throws<InvalidOperationException>(() => service.CalculateLicenses());
        }

        /// <summary>
        /// Each row passes a second marker along with the extra marker. With Fibu Lite, that marker
        /// decides between extra type Fibu and Handel, and Buha Vorerfassung yields no extra line.
        /// </summary>
        [Theory]
        [InlineData(LicenseLineTypeRewe.Fibu, LicenseLineRewe.Lite, LicenseLineTypeReweSageExtra.Fibu, LicenseLineReweSageExtra.Entry, MarkerLicenseRewe.SageExtraFibuEntry)]
        [InlineData(LicenseLineTypeRewe.Fibu, LicenseLineRewe.Lite, LicenseLineTypeReweSageExtra.Handel, LicenseLineReweSageExtra.Entry, MarkerLicenseRewe.FakturierungLite)]
        [InlineData(LicenseLineTypeRewe.Buha, LicenseLineRewe.Professional, LicenseLineTypeReweSageExtra.Buha, LicenseLineReweSageExtra.Expert, MarkerLicenseRewe.Unknown)]
        [InlineData(LicenseLineTypeRewe.Buha, LicenseLineRewe.Vorerfassung, LicenseLineTypeReweSageExtra.Unknown, LicenseLineReweSageExtra.Keine, MarkerLicenseRewe.Unknown)]
        public void TheExtraLineFollowsLineAndMarkers(LicenseLineTypeRewe type, LicenseLineRewe line, LicenseLineTypeReweSageExtra extraType, LicenseLineReweSageExtra extraLine, MarkerLicenseRewe marker)
        {
            ILicenseServiceRewe service = Calculate(type, line, LicenseMode.Normal, MarkerLicenseRewe.SageExtra, marker);

            Assert.Equal(extraType, service.LicenseLineTypeSageExtra);
            Assert.Equal(extraLine, service.LicenseLineSageExtra);
        }

        [Fact]
        public void WithoutTheExtraMarkerTheBaseLineDecides()
        {
            ILicenseServiceRewe service = Calculate(LicenseLineTypeRewe.Fibu, LicenseLineRewe.Standard);

            Assert.False(service.HasSageExtra);
            Assert.Equal(LicenseLineReweSageExtra.Keine, service.LicenseLineSageExtra);
            // Standard counts as Lite or higher but not as Professional, so the line order places
            // Standard between them.
            Assert.True(service.IsLicenseLineOrHigher(LicenseLineRewe.Lite));
            Assert.False(service.IsLicenseLineOrHigher(LicenseLineRewe.Professional));
            Assert.True(service.IsLicensedFeatureAllowed(LicensedFeatureRewe.BudgetKonfigurieren));
            // Standard allows budget configuration, but not Bankenstamm or subledger evaluations,
            // which Auswertung mode grants below.
            Assert.False(service.IsLicensedFeatureAllowed(LicensedFeatureRewe.Bankenstamm));
            Assert.False(service.IsLicensedFeatureAllowed(LicensedFeatureRewe.NebenbuecherAuswertungen));
            Assert.Equal(Constants.LicenseFeatureNoLimit, service.GetLicensedFeatureLimit(LicensedFeatureRewe.AnzahlAktivierbareWaehrungen));
        }

        [Fact]
        public void VorerfassungNeedsTreuhandForBudgetsAndNeverBalancesCurrencies()
        {
            ILicenseServiceRewe service = Calculate(LicenseLineTypeRewe.Fibu, LicenseLineRewe.Vorerfassung);

            Assert.False(service.IsLicensedFeatureAllowed(LicensedFeatureRewe.BudgetEditieren));
            // Setting Treuhand after the calculation is enough to change the answer for
            // BudgetEditieren.
            service.SetHasLicenseForOption(LicenseOptionRewe.Treuhand, true);
            Assert.True(service.IsLicensedFeatureAllowed(LicensedFeatureRewe.BudgetEditieren));
            Assert.True(service.IsLicensedFeatureAllowed(LicensedFeatureRewe.Zahlungsbedingungen));
            Assert.False(service.IsLicensedFeatureAllowed(LicensedFeatureRewe.Valutaausgleich));
        }

        [Fact]
        public void AuswertungModeGrantsSqlAndEvaluationsWithTheExtraMarker()
        {
            // With unknown type and line, Auswertung mode plus the extra marker grants SQL and
            // subledger evaluations, yet still no extra line.
            ILicenseServiceRewe service = Calculate(LicenseLineTypeRewe.Unknown, LicenseLineRewe.Unknown, LicenseMode.Auswertung, MarkerLicenseRewe.SageExtra);

            Assert.True(service.HasSageExtra);
            Assert.Equal(LicenseLineReweSageExtra.Keine, service.LicenseLineSageExtra);
            Assert.True(service.HasLicenseForOption(LicenseOptionRewe.SQL));
            Assert.True(service.IsLicensedFeatureAllowed(LicensedFeatureRewe.NebenbuecherAuswertungen));
        }

        [Fact]
        public void EveryCodeMapsBackToWhatItCameFrom()
        {
            ILicenseServiceRewe service = ServiceFactoryRegistry.ServiceFactory.CreateLicenseServiceRewe();
            // Each line code maps to a type-and-line pair and back to the same string; option and
            // marker codes are checked the same way.
            foreach (string code in new[] { "34", "1", "5", "9", "3", "7", "11" })
            {
                Assert.True(service.MapCodeToLicenseLineToCode(code, out LicenseLineTypeRewe type, out LicenseLineRewe line));
                Assert.True(service.MapLicenseLineToCode(type, line, out string back));
                Assert.Equal(code, back);
            }
            foreach (string code in new[] { "25", "28", "163", "189", "198", "10000" })
            {
                Assert.True(service.MapCodeToLicenseOption(code, out LicenseOptionRewe option));
                Assert.True(service.MapLicenseOptionToCode(option, out string back));
                Assert.Equal(code, back);
            }
            foreach (string code in new[] { "10003", "10008", "165" })
            {
                Assert.True(service.MapCodeToMarkerLicense(code, out MarkerLicenseRewe marker));
                Assert.True(service.MapMarkerLicenseToCode(marker, out string back));
                Assert.Equal(code, back);
            }
            // Matching is exact on the string, so a leading space fails; the Buha Vorerfassung
            // pair has no code, giving false and an empty string.
            Assert.False(service.MapCodeToLicenseLineToCode(" 5", out _, out _));
            Assert.False(service.MapLicenseLineToCode(LicenseLineTypeRewe.Buha, LicenseLineRewe.Vorerfassung, out string none));
            Assert.Equal(string.Empty, none);
        }

        [Fact]
        public void AnUnknownFeatureThrows()
        {
            ILicenseServiceRewe service = Calculate(LicenseLineTypeRewe.Fibu, LicenseLineRewe.Standard);

            // 99 is no defined feature. GetLicensedFeatureLimit also throws for Bankenstamm,
            // although IsLicensedFeatureAllowed accepts that feature.
            Assert.Throws<InvalidEnumArgumentException>(() => service.IsLicensedFeatureAllowed((LicensedFeatureRewe)99));
            Assert.Throws<InvalidEnumArgumentException>(() => service.GetLicensedFeatureLimit(LicensedFeatureRewe.Bankenstamm));
        }
    }
}
