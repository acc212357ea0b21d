/*
 * Typed, read-only view over the report's key-value option store. Each property asks
 * KeyValueStoreGetter for its key with a default that applies when the key is missing. Flags
 * default to false, the key date to DateTime.MinValue, text options to an empty string and the
 * number option to 0. No value is cached here; every access asks the getter again.
 */
using System;
using Belvara.Components.Utility;

namespace Belvara.Addin.Reporting.Query.OPListe
{
    class ReportOptions
    {
        /// <summary>
        /// These strings are the keys looked up in the store, and some differ from the property
        /// names. For example, UseOpSaldoNachStichdatum reads "UseStichDatum" and
        /// OpSaldoNachStichdatum reads "Stichdatum". Changing a string breaks the link to options
        /// stored under the old key.
        /// </summary>
        private static string _UseOpSaldoNachStichdatum = "UseStichDatum";
        private static string _NoDetails = "NoDetails";
        private static string _IncludeZahlung = "IncludeZahlung";
        private static string _OpSaldoNachStichdatum = "Stichdatum";
        private static string _NoSinglePK = "NoSinglePK";
        private static string _NoMahnGebuehr = "NoMahnGebuehr";
        private static string _NoMahnung = "NoMahnung";
        private static string _SortByDebKre = "SortByDebKre";
        private static string _UseFibuDate = "UseFibuDate";
        private static string _Kuerzel = "Kuerzel";
        private static string _OnlyGFNr = "OnlyGFNr";
        private static string _SortStatus = "SortStatus";
        private static string _MAFilter = "MAFilter";
        private static string _IsKredi = "IsKredi";
        private static string _IsKNVMode = "IsKNVMode";

        private KeyValueStoreGetter reportOptionsGetter;

        public ReportOptions(IKeyValueStore reportOptions)
        {
            // The store is wrapped once, and every property reads through this getter.
            this.reportOptionsGetter = new KeyValueStoreGetter(reportOptions);
        }

        public bool UseOpSaldoNachStichdatum
        {
            get
            {
                return this.reportOptionsGetter.GetValue<bool>(_UseOpSaldoNachStichdatum, false);
            }
        }

        public DateTime OpSaldoNachStichdatum
        {
            get
            {
                // A missing key yields DateTime.MinValue, which no real key date will equal.
                return this.reportOptionsGetter.GetValue<DateTime>(_OpSaldoNachStichdatum, DateTime.MinValue);
            }
        }

        public bool NoDetails
        {
            get
            {
                return this.reportOptionsGetter.GetValue<bool>(_NoDetails, false);
            }
        }

        public bool IncludeZahlung
        {
            get
            {
                return this.reportOptionsGetter.GetValue<bool>(_IncludeZahlung, false);
            }
        }

        public bool NoSinglePK
        {
            get
            {
                return this.reportOptionsGetter.GetValue<bool>(_NoSinglePK, false);
            }
        }

        public bool NoMahnGebuehr
        {
            get
            {
                return this.reportOptionsGetter.GetValue<bool>(_NoMahnGebuehr, false);
            }
        }

        public bool NoMahnung
        {
            get
            {
                return this.reportOptionsGetter.GetValue<bool>(_NoMahnung, false);
            }
        }

        public bool SortByDebKre
        {
            get
            {
                return this.reportOptionsGetter.GetValue<bool>(_SortByDebKre, false);
            }
        }

        public bool UseFibuDate
        {
            get
            {
                return this.reportOptionsGetter.GetValue<bool>(_UseFibuDate, false);
            }
        }

        public string Kuerzel
        {
            get
            {
                // A missing key gives an empty string, not null.
                return this.reportOptionsGetter.GetValue<string>(_Kuerzel, string.Empty);
            }
        }

        public int OnlyGFNr
        {
            get
            {
                // A missing key gives 0.
                return this.reportOptionsGetter.GetValue<int>(_OnlyGFNr, 0);
            }
        }

        public bool SortStatus
        {
            get
            {
                return this.reportOptionsGetter.GetValue<bool>(_SortStatus, false);
            }
        }

        public string MAFilter
        {
            get
            {
                // A missing key gives an empty string, not null.
                return this.reportOptionsGetter.GetValue<string>(_MAFilter, string.Empty);
            }
        }

        public bool IsKredi
        {
            get
            {
                // Defaults to false when the key is missing.
                return this.reportOptionsGetter.GetValue<bool>(_IsKredi, false);
            }
        }

        public bool IsKNVMode
        {
            get
            {
                // Defaults to false when the key is missing.
                return this.reportOptionsGetter.GetValue<bool>(_IsKNVMode, false);
            }
        }
    }
}
