/*
 * Groups the report rows of one OffenerPosten and walks them with a forward cursor. Rows are added
 * with AddReportRow, and NextReportRow steps the cursor. HasMoreRportRows tells whether a further
 * step is possible, and ResetIterator puts the cursor back before the first row.
 */
using System.Collections.Generic;
using Belvara.Business.ExternalAddress;

namespace Belvara.Addin.Reporting.Query.OPListeNachFaelligkeit
{
    internal class OPListeInfo
    {
        private OffenerPosten op;

        private List<ReportRow> reportRows = new List<ReportRow>();
        private ReportRow currentReportRow;
        /// <summary>
        /// -1 means the cursor is before the first row; after NextReportRow it indexes reportRows.
        /// </summary>
        private int indexOfCurrentReportRow = -1;

        public OPListeInfo(OffenerPosten op)
        {
            this.op = op;
        }

        public void AddReportRow(ReportRow reportRow)
        {
            this.reportRows.Add(reportRow);
        }

        public OffenerPosten OffenerPosten
        {
            get
            {
                return this.op;
            }
        }

        public bool HasReportRows
        {
            get
            {
                return this.reportRows.Count > 0;
            }
        }

        public bool HasMoreRportRows
        {
            get
            {
                // Example with 2 rows: at index -1, 2 > 0 is true; after two NextReportRow calls
                // the index is 1, and 2 > 2 is false.
                if (this.reportRows.Count > this.indexOfCurrentReportRow + 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public ReportRow NextReportRow()
        {
            // Call this only when HasMoreRportRows is true. Past the end, the list indexer throws
            // ArgumentOutOfRangeException after the index has already been raised.
            this.indexOfCurrentReportRow += 1;
            this.currentReportRow = this.reportRows[this.indexOfCurrentReportRow];
            return this.currentReportRow;
        }

        public void ResetIterator()
        {
            this.indexOfCurrentReportRow = -1;
            this.currentReportRow = null;
        }

        /// <summary>
        /// True once NextReportRow has returned a row and ResetIterator has not been called since.
        /// </summary>
        public bool HasCurrentReportRow
        {
            get
            {
                if (this.currentReportRow != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public ReportRow CurrentReportRow
        {
            get
            {
                // Throws ArgumentOutOfRangeException while the cursor is at -1, so check
                // HasCurrentReportRow first.
                return this.reportRows[this.indexOfCurrentReportRow];
            }
        }
    }
}
