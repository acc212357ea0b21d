/*
 * Walks a list of Buchung records with one shared enumerator. First and Next move it,
 * CurrentRecord reads it, and the page hooks and running totals derive their results from the
 * current position. Journal numbers are the list index offset by the VonJourNr option, so
 * ReportOptions must be set before the index properties are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belvara.Addin.Reporting.Helper;
using Belvara.Business.Domain;

namespace Belvara.Addin.Reporting.Query.BuchungslisteGenerator.Classes
{
    public class ReportData
    {
        public List<Buchung> Records
        {
            get { return records; }
            // Setting the list replaces the enumerator too, so any earlier position is lost; First
            // and Next need this set first.
            set
            {
                records = value;
                recordsEnumerator = records.GetEnumerator();
            }
        }

        public bool First()
        {
            var retVal = true;
            if (records.Count() <= 0) retVal = false;
            else
            {
                recordsEnumerator.Reset();
                retVal = recordsEnumerator.MoveNext();
            }
            return retVal;
        }

        public bool Next()
        {
            return (recordsEnumerator.MoveNext());
        }

        public Buchung CurrentRecord
        {
            get { return recordsEnumerator.Current; }
        }

        /// <summary>
        /// Example: with VonJourNr 100 and the third record current (index 2) this gives 102. If
        /// the current record is not in the list, IndexOf yields -1, which Math.Max lifts to 0,
        /// giving 100.
        /// </summary>
        public int CurrentRecordIndex
        {
            get
            {
                return Math.Max(records.IndexOf(recordsEnumerator.Current), 0) + reportOptions.VonJourNr;
            }
        }

        public int StartRecordIndex { get; set; }

        public int EndRecordIndex { get; set; }

        public bool IsLastRecord(Buchung testRecord)
        {
            return Equals(records.Last(), testRecord);
        }

        /// <summary>
        /// Running total up to and including the current record, leaving out records with
        /// cost-centre postings. With the third record current only the first three are summed; a
        /// null current record sums the whole list.
        /// </summary>
        public CallbackValue TotalLeitwaehrung(BuchungsArt buchungsArt)
        {
            var retVal = new CallbackValue();
            switch (buchungsArt)
            {
                case BuchungsArt.Haben:
                    retVal.ValueZahl =
                        (from x in (records.GetRange(0, CurrentRecord == null ? records.Count : records.IndexOf(CurrentRecord) + 1))
                         where ((x.IstHabenBuchung && !x.HatKostenstellenBuchung))
                         select x.NettoBetragLeitwaehrung).Sum();
                    break;
                case BuchungsArt.Soll:
                    retVal.ValueZahl =
                        (from x in (records.GetRange(0, CurrentRecord == null ? records.Count : records.IndexOf(CurrentRecord) + 1))
                         where ((x.IstSollBuchung && !x.HatKostenstellenBuchung))
                         select x.NettoBetragLeitwaehrung).Sum();
                    break;
            }
            return retVal;
        }

        public Belvara.Business.Domain.Einstellungen Einstellungen
        {
            get { return einstellungen; }
            set { einstellungen = value; }
        }

        public Dictionary<string, string> Fremdwaehrungkuerzel
        {
            get { return fremdwaehrungkuerzel; }
            set { fremdwaehrungkuerzel = value; }
        }

        public ReportOptions ReportOptions
        {
            get { return reportOptions; }
            set { reportOptions = value; }
        }

        public void Startseite()
        {
            this.StartRecordIndex = CurrentRecordIndex + 1;
        }

        /// <summary>
        /// When the index offset is 0 the page end is set past the list, so 5 records with
        /// VonJourNr 100 give 105; otherwise it is the current journal number.
        /// </summary>
        public void Endseite()
        {
            if (CurrentRecordIndex - reportOptions.VonJourNr == 0)
                EndRecordIndex = records.Count() + reportOptions.VonJourNr;
            else
                EndRecordIndex = CurrentRecordIndex;
        }

        private Einstellungen einstellungen;

        private ReportOptions reportOptions;

        private List<Buchung> records;
        private IEnumerator<Buchung> recordsEnumerator;
        private Dictionary<string, string> fremdwaehrungkuerzel;

        public enum BuchungsArt
        {
            Haben,
            Soll
        }
    }
}
