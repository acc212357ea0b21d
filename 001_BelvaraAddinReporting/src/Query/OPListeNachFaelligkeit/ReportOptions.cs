/*
 * Gives a typed, read-only view of the report's option store. Each property reads one named key
 * through a KeyValueStoreGetter, passing a fallback value of its own type. Nothing is cached here,
 * so every property access goes back to the getter. Several keys differ from their property names,
 * so stored options must match the key strings, not the property names.
 */
using System;
using Belvara.Components.Utility;

namespace Belvara.Addin.Reporting.Query.OPListeNachFaelligkeit
{
    internal class ReportOptions
    {
        /// <summary>
        /// These are the key strings used in the option store. Renaming a property keeps its key,
        /// while changing a string here stops matching existing entries under the old key.
        /// </summary>
        private static string _NeueSeiteProPK = "NeueSeiteProPK";
        private static string _MitLeerenPK = "MitLeerenPK";
        private static string _DruckSelektionKriterien = "DruckSelektionKriterien";
        private static string _MitMWSTRekapitulation = "MitMWSTRekapitulation";
        private static string _PKVon = "PKVon";
        private static string _PKBis = "PKBis";
        private static string _PKIDVon = "PKIDVon";
        private static string _PKIDBis = "PKIDBis";
        /// <summary>
        /// Here the property names part from the keys: UseMitAusgeglichenenOPDatumVon reads
        /// "MitAusgeglichenenOP", and MitAusgeglichenenOPDatumVon reads "AusgeglichenenOPDatumVon".
        /// </summary>
        private static string _UseMitAusgeglichenenOPDatumVon = "MitAusgeglichenenOP";
        private static string _MitAusgeglichenenOPDatumVon = "AusgeglichenenOPDatumVon";
        /// <summary>
        /// OpDatumBis reads "OPDateBis", with Date instead of Datum.
        /// </summary>
        private static string _OpDatumBis = "OPDateBis";
        private static string _PKCodeFilter = "PKCodeFilter";
        /// <summary>
        /// UseOpSaldoNachStichdatum reads this "UseStichDatum" key, and the date property
        /// OpSaldoNachStichdatum reads "Stichdatum" further down.
        /// </summary>
        private static string _UseOpSaldoNachStichdatum = "UseStichDatum";
        private static string _NoDetails = "NoDetails";
        private static string _MitOPInZahlungslauf = "MitOPInZahlungslauf";
        private static string _OpSaldoNachStichdatum = "Stichdatum";
        private static string _NoSinglePK = "NoSinglePK";
        private static string _NoMahnGebuehr = "NoMahnGebuehr";
        private static string _NoMahnung = "NoMahnung";
        private static string _SortModus = "SortModus";
        private static string _UseFibuDate = "UseFibuDate";
        private static string _Kuerzel = "Kuerzel";
        private static string _OnlyGFNr = "OnlyGFNr";
        private static string _OnlyKonto = "OnlyKonto";
        private static string _PastFirstCheckDate = "PastFirstCheckDate";
        private static string _PastSecondCheckDate = "PastSecondCheckDate";
        private static string _InFirstCheckDate = "InFirstCheckDate";
        private static string _InSecondCheckDate = "InSecondCheckDate";
        private static string _IsKredi = "IsKredi";

        private KeyValueStoreGetter reportOptionsGetter;

        /// <summary>
        /// Takes an IKeyValueStore; OPListeNachFaelligkeitReport.CollectData passes its base
        /// ReportOptions here.
        /// </summary>
        public ReportOptions(IKeyValueStore reportOptions)
        {
            this.reportOptionsGetter = new KeyValueStoreGetter(reportOptions);
        }

        public bool UseOpSaldoNachStichdatum
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._UseOpSaldoNachStichdatum, false); }
        }

        public DateTime OpSaldoNachStichdatum
        {
            // DateTime can't be null, so DateTime.MinValue is the fallback passed for this and for
            // every date option below. Compare against it to tell a real date apart from the
            // fallback.
            get { return this.reportOptionsGetter.GetValue(ReportOptions._OpSaldoNachStichdatum, DateTime.MinValue); }
        }

        public bool UseMitAusgeglichenenOPDatumVon
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._UseMitAusgeglichenenOPDatumVon, false); }
        }

        public DateTime MitAusgeglichenenOPDatumVon
        {
            get
            {
                return this.reportOptionsGetter.GetValue(ReportOptions._MitAusgeglichenenOPDatumVon, DateTime.MinValue);
            }
        }

        public DateTime OpDatumBis
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._OpDatumBis, DateTime.MinValue); }
        }

        public bool NoDetails
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._NoDetails, false); }
        }

        public bool MitOPInZahlungslauf
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._MitOPInZahlungslauf, false); }
        }

        public bool NoSinglePK
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._NoSinglePK, false); }
        }

        public bool NoMahnGebuehr
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._NoMahnGebuehr, false); }
        }

        public bool NoMahnung
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._NoMahnung, false); }
        }

        public int SortModus
        {
            // Integer options fall back to 0 (SortModus, OnlyGFNr, PKVon and PKBis), so a stored 0
            // can't be told apart from the fallback by value alone.
            get { return this.reportOptionsGetter.GetValue(ReportOptions._SortModus, 0); }
        }

        public bool UseFibuDate
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._UseFibuDate, false); }
        }

        public string Kuerzel
        {
            // String options fall back to string.Empty rather than null: Kuerzel, NurFibuKonto,
            // PKCodeFilter, PKIDVon and PKIDBis.
            get { return this.reportOptionsGetter.GetValue(ReportOptions._Kuerzel, string.Empty); }
        }

        public int OnlyGFNr
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._OnlyGFNr, 0); }
        }

        /// <summary>
        /// The property name and the key differ; this property reads the key "OnlyKonto".
        /// </summary>
        public string NurFibuKonto
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._OnlyKonto, string.Empty); }
        }

        /// <summary>
        /// OffenerPosten.IsPkCodeMatched takes a filter of this name and tests it with
        /// string.Contains against the item's code, returning false when that code is null.
        /// </summary>
        public string PKCodeFilter
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._PKCodeFilter, string.Empty); }
        }

        public bool IsKredi
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._IsKredi, false); }
        }

        /// <summary>
        /// Every bool option in this class falls back to false.
        /// </summary>
        public bool NeueSeiteProPK
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._NeueSeiteProPK, false); }
        }

        public bool MitLeerenPK
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._MitLeerenPK, false); }
        }

        public bool DruckSelektionKriterien
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._DruckSelektionKriterien, false); }
        }

        public bool MitMWSTRekapitulation
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._MitMWSTRekapitulation, false); }
        }

        /// <summary>
        /// PKVon and PKBis are ints, while PKIDVon and PKIDBis are strings. Each reads its own key,
        /// and none is derived from another.
        /// </summary>
        public int PKVon
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._PKVon, 0); }
        }

        public int PKBis
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._PKBis, 0); }
        }

        public string PKIDVon
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._PKIDVon, string.Empty); }
        }

        public string PKIDBis
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._PKIDBis, string.Empty); }
        }

        /// <summary>
        /// The four check dates are read independently, and this class enforces no order between
        /// them.
        /// </summary>
        public DateTime PastFirstCheckDate
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._PastFirstCheckDate, DateTime.MinValue); }
        }

        public DateTime PastSecondCheckDate
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._PastSecondCheckDate, DateTime.MinValue); }
        }

        public DateTime InFirstCheckDate
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._InFirstCheckDate, DateTime.MinValue); }
        }

        public DateTime InSecondCheckDate
        {
            get { return this.reportOptionsGetter.GetValue(ReportOptions._InSecondCheckDate, DateTime.MinValue); }
        }
    }
}
