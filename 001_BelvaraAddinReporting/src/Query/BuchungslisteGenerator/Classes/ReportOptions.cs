/*
 * Reads the posting-list options from a key-value store. By default invisible bookings are not
 * suppressed and the journal range runs from 0 to int.MaxValue, so an unset range covers every
 * number.
 */
using Belvara.Components.Utility;

namespace Belvara.Addin.Reporting.Query.BuchungslisteGenerator.Classes
{
    public class ReportOptions
    {
        public static string _UnsichtbareBuchungenUnterdruecken = "UnsichtbareBuchungenUnterdruecken";
        public static string _VonJourNr = "VonJourNr";
        public static string _BisJourNr = "BisJourNr";

        private KeyValueStoreGetter reportOptionsGetter;

        public ReportOptions(IKeyValueStore reportOptions)
        {
            this.reportOptionsGetter = new KeyValueStoreGetter(reportOptions);
        }

        public bool UnsichtbareBuchungenUnterdruecken
        {
            get
            {
                return reportOptionsGetter.GetValue<bool>(_UnsichtbareBuchungenUnterdruecken, false);
            }
        }

        /// <summary>
        /// ReportData adds this value to list indexes to form journal numbers.
        /// </summary>
        public int VonJourNr
        {
            get
            {
                return reportOptionsGetter.GetValue<int>(_VonJourNr,0);
            }
        }

        public int BisJourNr
        {
            get
            {
                return reportOptionsGetter.GetValue<int>(_BisJourNr, int.MaxValue);
            }
        }
    }
}
