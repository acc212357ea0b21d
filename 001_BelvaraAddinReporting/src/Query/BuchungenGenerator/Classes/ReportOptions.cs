/*
 * Reads the MWStVerprobung report's options from a key-value store. Each property looks up its key
 * through KeyValueStoreGetter on every access, passing a per-option default as the second
 * argument.
 */
using Belvara.Components.Utility;

namespace Belvara.Addin.Reporting.Query.BuchungenGenerator.Classes
{
    public class ReportOptions
    {
        public enum SortiertNach
        {
            SteuerID,
            PersonenKonto,
            FibuKonto
        }

        /// <summary>
        /// Key names looked up in the option store; renaming one would stop values stored under the
        /// old key from being read.
        /// </summary>
        private static string _Plausibilisierung = "Plausibilisierung";
        private static string _SortierArt = "SortierArt";
        private static string _Detailliert = "Detailliert";
        private static string _Show_Steuer_Ohne = "Show_Steuer_Ohne";
        private static string _MinimalDifferenz = "MinimalDifferenz";
        private static string _DatumVon = "DatumVon";
        private static string _DatumBis = "DatumBis";

        private KeyValueStoreGetter reportOptionsGetter;

        public ReportOptions(IKeyValueStore reportOptions)
        {
            this.reportOptionsGetter = new KeyValueStoreGetter(reportOptions);
        }

        public bool IstPlausibilisierung
        {
            get { return this.reportOptionsGetter.GetValue<bool>(_Plausibilisierung, true); }
        }

        /// <summary>
        /// Stored as an int and cast to the enum: 0 is SteuerID, 1 is PersonenKonto and 2 is
        /// FibuKonto. The cast does not check the range, so other numbers pass through as unnamed
        /// values.
        /// </summary>
        public SortiertNach SortierArt
        {
            get { return (SortiertNach)this.reportOptionsGetter.GetValue<int>(_SortierArt, 0); }
        }

        public bool Detailliert
        {
            get { return this.reportOptionsGetter.GetValue<bool>(_Detailliert, false); }
        }

        public bool Show_Steuer_Ohne
        {
            get { return this.reportOptionsGetter.GetValue<bool>(_Show_Steuer_Ohne, true); }
        }

        public decimal MinimalDifferenz
        {
            get { return this.reportOptionsGetter.GetValue<decimal>(_MinimalDifferenz, 0); }
        }

        /// <summary>
        /// The defaults DateTime.MinValue here and DateTime.MaxValue for DatumBis leave the date
        /// range open at either end when no date is set.
        /// </summary>
        public System.DateTime DatumVon
        {
            get { return this.reportOptionsGetter.GetValue<System.DateTime>(_DatumVon, System.DateTime.MinValue); }
        }

        public System.DateTime DatumBis
        {
            get { return this.reportOptionsGetter.GetValue<System.DateTime>(_DatumBis, System.DateTime.MaxValue); }
        }
    }
}
