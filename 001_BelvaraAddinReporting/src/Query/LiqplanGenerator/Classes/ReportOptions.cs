/*
 * Typed read-only view over the report's key-value options: each property looks up its key through
 * a KeyValueStoreGetter and passes a fallback value, and the public static key strings let other
 * code address the same entries. Nothing is cached, so every property access reads the store
 * again.
 */
using Belvara.Components.Utility;
using System;

namespace Belvara.Addin.Reporting.Query.LiqplanGenerator.Classes
{
    public class ReportOptions
    {
        private KeyValueStoreGetter reportOptionsGetter;
        public ReportOptions(IKeyValueStore reportOptions)
        {
            reportOptionsGetter = new KeyValueStoreGetter(reportOptions);
        }

        public static readonly string _Stichdatum = "Stichdatum";
        public DateTime Stichdatum { 
            // Each of the five date options passes DateTime.MaxValue as its fallback; a cutoff at
            // that value is later than any due date, so a <= comparison against it always passes.
            get => reportOptionsGetter.GetValue(_Stichdatum, DateTime.MaxValue);
        }

        public static readonly string _StichdatumX1Tg = "StichdatumX1Tg";
        public DateTime StichdatumX1Tg { 
            get => reportOptionsGetter.GetValue(_StichdatumX1Tg, DateTime.MaxValue);
        }

        public static readonly string _StichdatumX2Tg = "StichdatumX2Tg";
        public DateTime StichdatumX2Tg {
            get => reportOptionsGetter.GetValue(_StichdatumX2Tg, DateTime.MaxValue);
        }

        public static readonly string _StichdatumX3Tg = "StichdatumX3Tg";
        public DateTime StichdatumX3Tg { 
            get => reportOptionsGetter.GetValue(_StichdatumX3Tg, DateTime.MaxValue);
        }

        public static readonly string _StichdatumX4Tg = "StichdatumX4Tg";
        public DateTime StichdatumX4Tg {
            get => reportOptionsGetter.GetValue(_StichdatumX4Tg, DateTime.MaxValue);
        }

        public static readonly string _GeldkontiDetailliert = "GeldkontiDetailliert";
        public bool GeldkontiDetailliert {
            // GeldkontiDetailliert is the only boolean option here whose fallback is true;
            // DebiKrediDetailliert and every other boolean option fall back to false.
            get => reportOptionsGetter.GetValue(_GeldkontiDetailliert, true);
        }

        public static readonly string _DebiKrediDetailliert = "DebiKrediDetailliert";
        public bool DebiKrediDetailliert {
            get => reportOptionsGetter.GetValue(_DebiKrediDetailliert, false);
        }

        public static readonly string _DebitorenBonitaetBeachten = "DebitorenBonitaetBeachten";

        public static readonly string _DetailStufe = "DetailStufe";
        public int DetailStufe {
            // DetailStufe and MahnStufe both pass 4 as their fallback.
            get => reportOptionsGetter.GetValue(_DetailStufe, 4);
        }

        public static readonly string _OPErstrecken = "OPErstrecken";
        public bool DebitorenBonitaetBeachten
        {
            get => reportOptionsGetter.GetValue(_DebitorenBonitaetBeachten, false);
        }

        public bool OPErstrecken
        {
            get => reportOptionsGetter.GetValue(_OPErstrecken, false);
        }

        public static readonly string _OPErstreckenInTagen = "OPErstreckenInTagen";
        public int OPErstreckenInTagen
        {
            // The day count falls back to 0, matching OPErstrecken, which falls back to false.
            get => reportOptionsGetter.GetValue(_OPErstreckenInTagen, 0);
        }

        public static readonly string _MahnStufeBeachten = "MahnStufeBeachten";
        public bool MahnStufeBeachten
        {
            get => reportOptionsGetter.GetValue(_MahnStufeBeachten, false);
        }

        public static readonly string _MahnStufe = "MahnStufe";
        public int MahnStufe
        {
            get => reportOptionsGetter.GetValue(_MahnStufe, 4);
        }

        /// <summary>
        /// Other code should use this field rather than retyping the key, because the lookup
        /// matches on the string value and not on the field name.
        /// </summary>
        public static readonly string _VorerfasssteOPsAusschliessen = "VorerfassteOPsAusschliessen";
        public bool VorerfasssteOPsAusschliessen
        {
            get => reportOptionsGetter.GetValue(_VorerfasssteOPsAusschliessen, false);
        }
    }
}
