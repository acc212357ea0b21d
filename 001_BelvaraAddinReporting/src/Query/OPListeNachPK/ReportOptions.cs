/*
 * Exposes the report's user options as typed properties over a key-value store. Each property
 * reads its key through a KeyValueStoreGetter on every access and passes a fixed default as the
 * second argument, so no value is held in this class. Flags default to false, numbers to 0 and
 * strings to empty. The end dates default to DateTime.MaxValue and the start date to
 * DateTime.MinValue.
 */
using System;
using Belvara.Components.Utility;

namespace Belvara.Addin.Reporting.Query.OPListeNachPK
{
    internal class ReportOptions
    {
        #region Constant Strings For Report Options

        /// <summary>
        /// The values, not the field names, are the keys looked up in the options store, so
        /// changing a value changes which option is read.
        /// </summary>
        private static string _NeueSeiteProPK = "NeueSeiteProPK";
        private static string _MitLeerenPK = "MitLeerenPK";
        private static string _DruckSelektionKriterien = "DruckSelektionKriterien";
        private static string _MitMWSTRekapitulation = "MitMWSTRekapitulation";
        private static string _PKVon = "PKVon";
        private static string _PKBis = "PKBis";
        private static string _PKIDVon = "PKIDVon";
        private static string _PKIDBis = "PKIDBis";
        private static string _UseMitAusgeglichenenOPDatumVon = "MitAusgeglichenenOP";
        private static string _MitAusgeglichenenOPDatumVon = "AusgeglichenenOPDatumVon";

        /// <summary>
        /// Stichtag für offene Posten
        /// </summary>
        private static string _OpDatumBis = "OPDateBis";
        private static string _PKCodeFilter = "PKCodeFilter";
        private static string _UseOpSaldoNachStichdatum = "UseStichDatum";
        private static string _OpSaldoNachStichdatum = "Stichdatum";
        private static string _NoDetails = "NoDetails";
        private static string _MitOPInZahlungslauf = "MitOPInZahlungslauf";
        private static string _NoSinglePK = "NoSinglePK";
        private static string _NoMahnGebuehr = "NoMahnGebuehr";
        private static string _NoMahnung = "NoMahnung";
        private static string _SortModus = "SortModus";
        private static string _UseFibuDate = "UseFibuDate";
        private static string _Kuerzel = "Kuerzel";
        private static string _OnlyGFNr = "OnlyGFNr";
        private static string _OnlyKonto = "OnlyKonto";
        private static string _IsKredi = "IsKredi";

        #endregion

        #region Fields

        /// <summary>
        /// Wraps the store passed to the constructor; every property getter goes through it.
        /// </summary>
        private KeyValueStoreGetter reportOptionsGetter;

        #endregion

        #region Constructors

        /// <summary>
        /// Only the getter is kept; the constructor reads no values.
        /// </summary>
        public ReportOptions(IKeyValueStore reportOptions)
        {
            reportOptionsGetter = new KeyValueStoreGetter(reportOptions);
        }

        #endregion

        #region Properties

		public bool UseOpSaldoNachStichdatum
        {
            get { return reportOptionsGetter.GetValue(_UseOpSaldoNachStichdatum, false); }
        }


        /// <summary>
        /// Stichtag für den Saldo der offenen Posten.
        /// </summary>
        public DateTime OpSaldoNachStichdatum
        {
            get { return reportOptionsGetter.GetValue(_OpSaldoNachStichdatum, DateTime.MaxValue); }
        }

        public bool UseMitAusgeglichenenOPDatumVon
        {
            get { return reportOptionsGetter.GetValue(_UseMitAusgeglichenenOPDatumVon, false); }
        }

        /// <summary>
        /// Reads the key AusgeglichenenOPDatumVon, while the flag above reads MitAusgeglichenenOP;
        /// the MinValue default lies before every real date.
        /// </summary>
        public DateTime MitAusgeglichenenOPDatumVon
        {
            get { return reportOptionsGetter.GetValue(_MitAusgeglichenenOPDatumVon, DateTime.MinValue); }
        }


        /// <summary>
        /// Datum bis und in diesem Datum mit eingebunden.
        /// </summary>
        public DateTime OpDatumBis
        {
            // The MaxValue default lies after every real date.
            get { return reportOptionsGetter.GetValue(_OpDatumBis, DateTime.MaxValue); }
        }

        public bool NoDetails
        {
            get { return reportOptionsGetter.GetValue(_NoDetails, false); }
        }

        public bool MitOPInZahlungslauf
        {
            get { return reportOptionsGetter.GetValue(_MitOPInZahlungslauf, false); }
        }


        public bool NoSinglePK
        {
            get { return reportOptionsGetter.GetValue(_NoSinglePK, false); }
        }


        public bool NoMahnGebuehr
        {
            get { return reportOptionsGetter.GetValue(_NoMahnGebuehr, false); }
        }


        public bool NoMahnung
        {
            get { return reportOptionsGetter.GetValue(_NoMahnung, false); }
        }


        /// <summary>
        /// Returned as an integer with no range check, so any stored number passes through.
        /// </summary>
        public int SortModus
        {
            get { return reportOptionsGetter.GetValue(_SortModus, 0); }
        }


        public bool UseFibuDate
        {
            get { return reportOptionsGetter.GetValue(_UseFibuDate, false); }
        }


        public string Kuerzel
        {
            // An empty string, not null, is the default here.
            get { return reportOptionsGetter.GetValue(_Kuerzel, string.Empty); }
        }


        public int OnlyGFNr
        {
            get { return reportOptionsGetter.GetValue(_OnlyGFNr, 0); }
        }


        /// <summary>
        /// Reads the key OnlyKonto, with an empty default.
        /// </summary>
        public string NurFibuKonto
        {
            get { return reportOptionsGetter.GetValue(_OnlyKonto, string.Empty); }
        }


        /// <summary>
        /// Defaults to an empty string, which OffenerPosten.IsPkCodeMatched treats as a match for
        /// every non-null account code.
        /// </summary>
        public string PKCodeFilter
        {
            get { return reportOptionsGetter.GetValue(_PKCodeFilter, string.Empty); }
        }


        public bool IsKredi
        {
            get { return reportOptionsGetter.GetValue(_IsKredi, false); }
        }


        public bool NeueSeiteProPK
        {
            get { return reportOptionsGetter.GetValue(_NeueSeiteProPK, false); }
        }


        public bool MitLeerenPK
        {
            get { return reportOptionsGetter.GetValue(_MitLeerenPK, false); }
        }


        public bool DruckSelektionKriterien
        {
            get { return reportOptionsGetter.GetValue(_DruckSelektionKriterien, false); }
        }


        public bool MitMWSTRekapitulation
        {
            get { return reportOptionsGetter.GetValue(_MitMWSTRekapitulation, false); }
        }


        /// <summary>
        /// Both bounds default to 0, so an unset range runs from 0 to 0.
        /// </summary>
        public int PKVon
        {
            get { return reportOptionsGetter.GetValue(_PKVon, 0); }
        }


        public int PKBis
        {
            get { return reportOptionsGetter.GetValue(_PKBis, 0); }
        }


        /// <summary>
        /// The text bounds default to empty strings rather than null.
        /// </summary>
        public string PKIDVon
        {
            get { return reportOptionsGetter.GetValue(_PKIDVon, string.Empty); }
        }


        public string PKIDBis
        {
            get { return reportOptionsGetter.GetValue(_PKIDBis, string.Empty); }
        }

        #endregion
    }
}
