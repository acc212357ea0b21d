/*
 * Exposes report options as typed, read-only properties. The constructor wraps the given
 * IKeyValueStore in a KeyValueStoreGetter. Each property then asks that getter for one fixed key
 * and passes a typed second argument. Nothing is cached, so every read reflects what the store
 * holds at that moment.
 */
namespace Belvara.Addin.Reporting.Query.UmsatzlistenGenerator.Classes
{
    using System;
    using Belvara.Components.Utility;

    internal class ReportOptions
    {
        /// <summary>
        /// One key per property, and each string equals its property name. Renaming a property
        /// leaves its key unchanged, but editing a string here stops it matching entries written
        /// under the old key.
        /// </summary>
        private static string _NurKontoRekapitulation = "NurKontoRekapitulation";
        private static string _MitKontoDetails = "MitKontoDetails";
        private static string _KontoDetailRowCount = "KontoDetailRowCount";

        /// <summary>
        /// There are four numbered periods, each with a Von and a Bis key. Their getters read them
        /// separately, so nothing in this class checks that Von comes before Bis.
        /// </summary>
        private static string _DatumPeriode1Von = "DatumPeriode1Von";
        private static string _DatumPeriode1Bis = "DatumPeriode1Bis";
        private static string _DatumPeriode2Von = "DatumPeriode2Von";
        private static string _DatumPeriode2Bis = "DatumPeriode2Bis";
        private static string _DatumPeriode3Von = "DatumPeriode3Von";
        private static string _DatumPeriode3Bis = "DatumPeriode3Bis";
        private static string _DatumPeriode4Von = "DatumPeriode4Von";
        private static string _DatumPeriode4Bis = "DatumPeriode4Bis";

        private static string _PKIDVon = "PKIDVon";
        private static string _PKIDBis = "PKIDBis";
        private static string _PKNameVon = "PKNameVon";
        private static string _PKNameBis = "PKNameBis";
        private static string _PKSortBy = "PKSortBy";
        private static string _IsKredi = "IsKredi";

        private static string _PkCodeFilter = "PkCodeFilter";
        private static string _KontoFilter = "KontoFilter";
        private static string _InklNichtErfolgsKonti = "InklNichtErfolgsKonti";
        private static string _OhneEinmalPK_InaktivPK = "OhneEinmalPK_InaktivPK";
        private static string _AllPks = "AllPks";
        private static string _UmsatzBrutto = "UmsatzBrutto";

        /// <summary>
        /// Assigned once in the constructor; every property reads through it.
        /// </summary>
        private KeyValueStoreGetter reportOptionsGetter;

        public ReportOptions(IKeyValueStore reportOptions)
        {
            this.reportOptionsGetter = new KeyValueStoreGetter(reportOptions);
        }

        public bool NurKontoRekapitulation
        {
            get { return this.reportOptionsGetter.GetValue(_NurKontoRekapitulation, false); }
        }

        public bool MitKontoDetails
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_MitKontoDetails, true);
            }
        }

        /// <summary>
        /// The value 5 is the second argument for the detail row count. No range check is applied,
        /// so zero or negative values come back from the getter unchanged.
        /// </summary>
        public int KontoDetailRowCount
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_KontoDetailRowCount, 5);
            }
        }

        /// <summary>
        /// Von getters pass DateTime.MinValue and Bis getters pass DateTime.MaxValue. With those as
        /// fallbacks, an unset period spans every representable date.
        /// </summary>
        public DateTime DatumPeriode1Von
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_DatumPeriode1Von, DateTime.MinValue);
            }
        }

        public DateTime DatumPeriode1Bis
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_DatumPeriode1Bis, DateTime.MaxValue);
            }
        }

        public DateTime DatumPeriode2Von
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_DatumPeriode2Von, DateTime.MinValue);
            }
        }

        public DateTime DatumPeriode2Bis
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_DatumPeriode2Bis, DateTime.MaxValue);
            }
        }
        public DateTime DatumPeriode3Von
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_DatumPeriode3Von, DateTime.MinValue);
            }
        }

        public DateTime DatumPeriode3Bis
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_DatumPeriode3Bis, DateTime.MaxValue);
            }
        }

        public DateTime DatumPeriode4Von
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_DatumPeriode4Von, DateTime.MinValue);
            }
        }

        public DateTime DatumPeriode4Bis
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_DatumPeriode4Bis, DateTime.MaxValue);
            }
        }

        /// <summary>
        /// The ID range passes 1 and int.MaxValue, so an unset lower bound starts at 1 rather than
        /// 0 and an unset upper bound reaches the largest int.
        /// </summary>
        public int PKIDVon
        {
            get { return this.reportOptionsGetter.GetValue(_PKIDVon, 1); }
        }

        public int PKIDBis
        {
            get { return this.reportOptionsGetter.GetValue(_PKIDBis, int.MaxValue); }
        }

        /// <summary>
        /// The name bounds and both filters pass string.Empty. Callers have to handle an empty
        /// string as its own case, because nothing here turns it into null.
        /// </summary>
        public string PKNameVon
        {
            get { return this.reportOptionsGetter.GetValue(_PKNameVon, string.Empty); }
        }

        public string PKNameBis
        {
            get { return this.reportOptionsGetter.GetValue(_PKNameBis, string.Empty); }
        }

        /// <summary>
        /// Returned as a plain int; this class gives 0 no meaning of its own.
        /// </summary>
        public int PKSortBy
        {
            get { return this.reportOptionsGetter.GetValue(_PKSortBy, 0); }
        }

        /// <summary>
        /// Like the other flags after it, this passes false. Only the detail flag above passes
        /// true.
        /// </summary>
        public bool IsKredi
        {
            get { return this.reportOptionsGetter.GetValue(_IsKredi, false); }
        }

        public string PkCodeFilter
        {
            get { return this.reportOptionsGetter.GetValue(_PkCodeFilter, string.Empty); }
        }

        public string KontoFilter
        {
            get { return this.reportOptionsGetter.GetValue(_KontoFilter, string.Empty); }
        }

        public bool InklNichtErfolgsKonti
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_InklNichtErfolgsKonti, false);
            }
        }

        public bool OhneEinmalPK_InaktivPK
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_OhneEinmalPK_InaktivPK, false);
            }
        }

        public bool AllPks
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_AllPks, false);
            }
        }

        public bool UmsatzBrutto
        {
            get
            {
                return this.reportOptionsGetter.GetValue(_UmsatzBrutto, false);
            }
        }
    }
}
