/*
 * Holds one open item together with the report rows collected for it, and walks those rows with a
 * forward cursor. Rows are appended with AddReportRow. A caller checks HasMoreRportRows, advances
 * with NextReportRow, and can rewind with ResetIterator to walk the same list again.
 */
using System.Collections.Generic;

namespace Belvara.Addin.Reporting.Query.OPListeNachPK
{


    internal class OPListeInfo

    {
        private OffenerPosten op;
        private ReportRow currentReportRow;
        private List<ReportRow> reportRows = new List<ReportRow>();
        /// <summary>
        /// Minus one means the cursor sits before the first row; NextReportRow increments before
        /// reading, so the first call yields index 0.
        /// </summary>
        private int indexOfCurrentReportRow = -1;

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
            get { return op; }
        }


        public bool HasReportRows
        {
            get { return reportRows.Count > 0; }
        }


        public bool HasMoreRportRows
        {
            get
            {
                // True while at least one row lies after the cursor, e.g. three rows and index 1
                // gives 3 > 2.
                if (reportRows.Count > indexOfCurrentReportRow + 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }


        /// <summary>
        /// Call only after HasMoreRportRows returned true; past the last row the index is already
        /// advanced when the list indexer throws.
        /// </summary>
        public ReportRow NextReportRow()
        {
            indexOfCurrentReportRow++;
            currentReportRow = reportRows[indexOfCurrentReportRow];
            return currentReportRow;
        }


        /// <summary>
        /// Resets the index and clears currentReportRow, so HasCurrentReportRow is false after a
        /// reset.
        /// </summary>
        public void ResetIterator()
        {
            indexOfCurrentReportRow = -1;
            currentReportRow = null;
        }


        public bool HasCurrentReportRow
        {
            get { return (currentReportRow != null); }
        }

        /// <summary>
        /// Throws when the cursor sits before the first row; HasCurrentReportRow is then false.
        /// </summary>
        public ReportRow CurrentReportRow
        {
            get { return reportRows[indexOfCurrentReportRow]; }
        }
    }
}
