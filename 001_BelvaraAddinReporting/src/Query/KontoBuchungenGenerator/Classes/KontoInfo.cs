/*
 * Holds one account with its aggregate and the ordered list of report rows built for it, plus a
 * cursor for walking those rows. Rows are appended with AddReportRow. ResetIterator puts the
 * cursor before the first row, MoveNextReportRow advances it, and the previous and next properties
 * look one row on either side of the cursor.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Belvara.Business.Domain;

#endregion



namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes
{
    /// <summary>
    /// Information über zu rapportierendes Konto.
    /// </summary>
    public class KontoInfo
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public KontoInfo(Konto konto, BuchungAggregat aggregat)
        {
            this.konto = konto;
            this.aggregat = aggregat;
        }

        #endregion

        #region Methods


        public void AddReportRow(ReportRow reportRow)
        {
            reportRows.Add(reportRow);
        }

        #endregion




        #region Properties

        public Konto Konto { get { return konto; } }

        /// <summary>
        /// ElementAtOrDefault returns null out of range: before the first move the index is -2, and
        /// on the first row it is -1, so both give null.
        /// </summary>
        public ReportRow PreviousReportRow { get { return reportRows.ElementAtOrDefault(indexOfCurrentReportRow - 1); } }

        public ReportRow NextReportRow { get { return reportRows.ElementAtOrDefault(indexOfCurrentReportRow + 1); } }

        public bool HasReportRows { get { return (reportRows.Count > 0); } }

        public bool HasMoreRportRows
        {
            get
            {
                // With 3 rows and the cursor on index 1, 3 > 2 gives true; on index 2, 3 > 3 gives
                // false.
                if (reportRows.Count > (indexOfCurrentReportRow + 1))
                {
                    return true;
                }

                return false;
            }
        }

        public int CountReportRows { get { return reportRows.Count; } }

        /// <summary>
        /// Call only when HasMoreRportRows is true; past the end the list indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ReportRow MoveNextReportRow()
        {
            indexOfCurrentReportRow++;
            currentReportRow = reportRows[indexOfCurrentReportRow];

            return currentReportRow;
        }

        /// <summary>
        /// Needed before walking the rows again, since adding rows never moves the cursor.
        /// </summary>
        public void ResetIterator()
        {
            indexOfCurrentReportRow = -1;
            currentReportRow = null;
        }

        public bool HasCurrentReportRow { get { return (currentReportRow != null); } }

        public ReportRow CurrentReportRow { get { return currentReportRow; } }

        public int IndexOfCurrentReportRow
        {
            get
            {
                return indexOfCurrentReportRow;
            }
        }
        #endregion

        #region Fields


        /// <summary>
        /// Public field, set once in the constructor.
        /// </summary>
        public BuchungAggregat aggregat;
        Konto konto;
        List<ReportRow> reportRows = new List<ReportRow>();
        /// <summary>
        /// -1 means the cursor sits before the first row.
        /// </summary>
        int indexOfCurrentReportRow = -1;
        ReportRow currentReportRow = null;
        #endregion

    }
}
