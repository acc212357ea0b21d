/*
 * Holds one open item together with the report rows built for it, and walks those rows with a
 * forward-only cursor. Rows are added with AddReportRow. They are then read by checking
 * HasMoreRportRows before each NextReportRow call. ResetIterator rewinds the cursor to before the
 * first row.
 */
using System.Collections.Generic;

namespace Belvara.Addin.Reporting.Query.OPListe
{
    class OPListeInfo
    {
        private OffenerPosten op;

        private List<ReportRow> reportRows = new List<ReportRow>();

        /// <summary>
        /// -1 means the cursor stands before the first row.
        /// </summary>
        private int indexOfCurrentReportRow = -1;

        private ReportRow currentReportRow = null;

        public OPListeInfo(OffenerPosten op)
        {
            this.op = op;
        }

        public void AddReportRow(ReportRow reportRow)
        {
            reportRows.Add(reportRow);
        }

        public OffenerPosten OffenerPosten
        {
            get 
            {
                return op;
            }
            
        }

        public bool HasReportRows
        {
            get { return reportRows.Count > 0; }
        }

        public bool HasMoreRportRows
        {
            get
            {
                // There are more rows while a row exists after the cursor; with two rows and the
                // index at 1, 2 > 2 is false.
                if (this.reportRows.Count > this.indexOfCurrentReportRow + 1)
                {
                    return true;
                }

                return false;
            }
        }

        public ReportRow NextReportRow()
        {
            // The index is advanced without a bounds check, so calling this past the last row
            // makes the list indexer throw.
            indexOfCurrentReportRow++;
            currentReportRow = reportRows[indexOfCurrentReportRow];
            return currentReportRow;
        }

        /// <summary>
        /// Resets the index and clears currentReportRow, so HasCurrentReportRow is false
        /// after a reset.
        /// </summary>
        public void ResetIterator()
        {
            indexOfCurrentReportRow = -1;
            currentReportRow = null;
        }

        public bool HasCurrentReportRow
        {
            get { return this.currentReportRow != null; }
        }

        public ReportRow CurrentReportRow 
        {
            // The row is read by index, so at index -1 (before the first NextReportRow or after a
            // reset) this throws; check HasCurrentReportRow first.
            get { return this.reportRows[this.indexOfCurrentReportRow]; }
        } 
    }
}
