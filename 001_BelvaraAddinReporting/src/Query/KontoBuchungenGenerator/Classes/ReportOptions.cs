/*
 * Gives typed read-only access to a key-value store of report options. Each property asks the
 * wrapped getter for the key held in the matching underscore field and falls back to a fixed
 * default when no value is there. The Ist…Gesetzt properties report whether a key holds a value of
 * the expected type, so callers can tell an unset bound from its default. Nothing is cached here;
 * every property read goes back to the getter.
 */
#region

using System;
using Belvara.Components.Utility;

#endregion



namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes
{
    /// <summary>
    /// Diese Klasse gibt einfachen Zugriff auf die Report Optionen
    /// Es kann auf alle ReportOptions gezugriffen werden die man für die 
    /// Buchungsberichte bentigt sein.
    /// Auch die Angabe des vorhandenseins erleichtert es die Reportoptions abzufragen
    /// </summary>
    public class ReportOptions
    {
        #region Constructors


        public ReportOptions(IKeyValueStore reportOptions)
        {
            this.reportOptionsGetter = new KeyValueStoreGetter(reportOptions);
        }

        #endregion






        #region Properties

        /// <summary>
        /// Boolean flags default to false unless stated otherwise below.
        /// </summary>
        public bool NeueSeiteProKonto { get { return reportOptionsGetter.GetValue(_NeueSeiteProKonto, false); } }

        public bool MitLeerenKonten { get { return reportOptionsGetter.GetValue(_MitLeerenKonten, false); } }

        public bool NachKontenplanSortiert { get { return reportOptionsGetter.GetValue(_NachKontenplanSortiert, false); } }

        public KontenRaffen KontenRaffen
        {
            get
            {
                // The stored value is read as an int. An integer that is not a defined
                // KontenRaffen member, such as 99, yields NichtRaffen rather than an undefined
                // enum value.
                KontenRaffen defaultOption = KontenRaffen.NichtRaffen;
                int intValue = reportOptionsGetter.GetValue(_KontenRaffen, (Int32)defaultOption);

                if (Enum.IsDefined(typeof(KontenRaffen), intValue))
                {
                    return (KontenRaffen)intValue;
                }

                return defaultOption;
            }
        }

        public Boolean UnsichtbareBuchungenUnterdruecken { get { return reportOptionsGetter.GetValue(_UnsichtbareBuchungenUnterdruecken, false); } }

        public Boolean AlternativeKontobezeichnung { get { return reportOptionsGetter.GetValue(_AlternativeKontobezeichnung, false); } }

        public Boolean MitFremdWaehrungen { get { return reportOptionsGetter.GetValue(_MitFremdWaehrungen, false); } }

        /// <summary>
        /// Defaults to true, so a missing key reads as true.
        /// </summary>
        public Boolean MitGeheimSaldoKontiKST { get { return reportOptionsGetter.GetValue(_MitGeheimSaldoKontiKST, true); } }

        /// <summary>
        /// Checks for a string value under the key. KontoVon alone returns an empty string when
        /// absent, which looks the same as an empty value without this check.
        /// </summary>
        public Boolean IstKontoVonGesetzt { get { return reportOptionsGetter.HasValue(_KontoVon, typeof(string)); } }

        public string KontoVon { get { return reportOptionsGetter.GetValue(_KontoVon, string.Empty); } }

        public Boolean IstKontoBisGesetzt { get { return reportOptionsGetter.HasValue(_KontoBis, typeof(string)); } }

        public string KontoBis { get { return reportOptionsGetter.GetValue(_KontoBis, string.Empty); } }

        public Boolean IstDatumVonUTCGesetzt { get { return reportOptionsGetter.HasValue(_DatumVonUTC, typeof(DateTime)); } }

        /// <summary>
        /// An unset start reads as DateTime.MinValue and an unset end as DateTime.MaxValue, the
        /// widest possible values.
        /// </summary>
        public DateTime DatumVonUTC { get { return reportOptionsGetter.GetValue(_DatumVonUTC, DateTime.MinValue); } }

        public Boolean IstDatumBisUTCGesetzt { get { return reportOptionsGetter.HasValue(_DatumBisUTC, typeof(DateTime)); } }

        public DateTime DatumBisUTC { get { return reportOptionsGetter.GetValue(_DatumBisUTC, DateTime.MaxValue); } }

        /// <summary>
        /// Read from its own key, separate from DatumBisUTC; this class does not derive it and has
        /// no presence check for it.
        /// </summary>
        public DateTime DatumBisUTCAdjusted { get { return reportOptionsGetter.GetValue(_DatumBisUTCAdjusted, DateTime.MaxValue); } }

        public string ZusatzTitel { get { return reportOptionsGetter.GetValue(_ZusatzTitel, string.Empty); } }

        public Boolean SaldoNieRapportieren { get { return reportOptionsGetter.GetValue(_SaldoNieRapportieren, false); } }

        public Boolean SaldoImmerRapportieren { get { return reportOptionsGetter.GetValue(_SaldoImmerRapportieren, false); } }

        public Boolean LinieIstLite { get { return reportOptionsGetter.GetValue(_LinieIstLite, false); } }

        public Boolean MitBuchungsdetail { get { return reportOptionsGetter.GetValue(_MitBuchungsdetail, false); } }

        /// <summary>
        /// Defaults to true when the key is missing.
        /// </summary>
        public Boolean MitKonten { get { return reportOptionsGetter.GetValue(_MitKonten, true); } }

        public Boolean MitKostenstellen { get { return reportOptionsGetter.GetValue(_MitKostenstellen, false); } }

        public Boolean MitNullSaldoKontiKST { get { return reportOptionsGetter.GetValue(_MitNullSaldoKontiKST, false); } }

        /// <summary>
        /// The field is named _FilterBeutzen but holds the key FilterBenutzen.
        /// </summary>
        public Boolean FilterBenutzen { get { return reportOptionsGetter.GetValue(_FilterBeutzen, false); } }

        public string CurrencyCode { get { return reportOptionsGetter.GetValue(_CurrencyCode, string.Empty); } }

        public string CurrencyRateDescription { get { return reportOptionsGetter.GetValue(_CurrencyRateDescription, string.Empty); } }

        public Boolean UmrechnenInAndereWährung { get { return reportOptionsGetter.GetValue(_UmrechnenInAndereWährung, false); } }

        /// <summary>
        /// Exceptions from the getter are caught and logged as a warning, and the rate then reads
        /// as zero. This is the same value as a missing key, so callers cannot tell the two cases
        /// apart.
        /// </summary>
        public decimal CurrencyRate
        {
            get
            {
                decimal result = decimal.Zero;
                try
                {
                    result = reportOptionsGetter.GetValue(_CurrencyRate, decimal.Zero);
                }
                catch (Exception ex)
                {
                    result = decimal.Zero;
                    string msg = string.Format("Exception by converting CurrencyRate.  Msg:{0}", ex.Message);
                    DravaLio.DravaLio.GetLogger(this.GetType()).Warn(msg);
                }

                return result;
            }
        }
        #endregion

        #region Fields and Constants


        /// <summary>
        /// Key strings used by the properties above; they are public static, so other code can fill
        /// the store with the same keys.
        /// </summary>
        public static string _NeueSeiteProKonto = "NeueSeiteProKonto";
        public static string _MitLeerenKonten = "MitLeerenKonten";
        public static string _NachKontenplanSortiert = "NachKontenplanSortiert";
        public static string _KontenRaffen = "KontenRaffen";
        public static string _UnsichtbareBuchungenUnterdruecken = "UnsichtbareBuchungenUnterdruecken";
        public static string _AlternativeKontobezeichnung = "AlternativeKontobezeichnung";
        public static string _MitFremdWaehrungen = "MitFremdWaehrungen";
        public static string _MitGeheimSaldoKontiKST = "MitGeheimSaldoKontiKST";
        public static string _KontoVon = "KontoVon";
        public static string _KontoBis = "KontoBis";
        public static string _DatumVonUTC = "DatumVonUTC";
        public static string _DatumBisUTC = "DatumBisUTC";
        public static string _DatumBisUTCAdjusted = "DatumBisUTCAdjusted";
        public static string _ZusatzTitel = "ZusatzTitel";
        public static string _SaldoNieRapportieren = "SaldoNieRapportieren";
        public static string _SaldoImmerRapportieren = "SaldoImmerRapportieren";
        public static string _LinieIstLite = "LinieIstLite";
        public static string _MitBuchungsdetail = "MitBuchungsdetail";
        public static string _MitKonten = "MitKonten";
        public static string _MitKostenstellen = "MitKostenstellen";
        public static string _MitNullSaldoKontiKST = "MitNullSaldoKontiKST";
        public static string _FilterBeutzen = "FilterBenutzen";
        public static string _CurrencyCode = "CurrencyCode";
        public static string _CurrencyRateDescription = "CurrencyRateDescription";
        public static string _UmrechnenInAndereWährung = "UmrechnenInAndereWährung";
        public static string _CurrencyRate = "CurrencyRate";

        #region Locals

        /// <summary>
        /// Created once in the constructor around the store passed in.
        /// </summary>
        private KeyValueStoreGetter reportOptionsGetter;

        #endregion
        #endregion
    }
}
