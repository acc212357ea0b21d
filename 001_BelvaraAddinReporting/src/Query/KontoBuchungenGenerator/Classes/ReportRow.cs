/*
 * Immutable report row that pairs an optional single posting with an aggregate and a gerafft flag;
 * the two-argument constructor builds a row that holds an aggregate and no posting.
 */
#region

using Belvara.Business.Domain;

#endregion



namespace Belvara.Addin.Reporting.Query.KontoBuchungenGenerator.Classes
{
    /// <summary>
    /// Zeile im Bericht
    /// </summary>
    public class ReportRow
    {
        #region Constructors


        /// <summary>
        /// Delegates with buchung set to null, so Buchung returns null for rows created this way.
        /// </summary>
        public ReportRow(BuchungAggregat aggregat, bool gerafft) : this(buchung: null, aggregat: aggregat, gerafft: gerafft)
        {
        }

        /// <summary>
        /// Stores the values as given and checks none of them for null.
        /// </summary>
        public ReportRow(Buchung buchung, BuchungAggregat aggregat, bool gerafft)
        {
            this.buchung = buchung;
            this.aggregat = aggregat;
            this.gerafft = gerafft;
        }
        #endregion




        #region Properties

        public Buchung Buchung { get { return buchung; } }

        public BuchungAggregat BuchungAggregat { get { return aggregat; } }

        public bool Gerafft { get { return gerafft; } }


        #endregion


        #region Fields and Constants


        #region Locals

        private bool gerafft;
        private Buchung buchung = null;
        private BuchungAggregat aggregat = null;
        #endregion
        #endregion
    }
}
