/*
 * An internal row object that holds one tax booking: its tax code, rates, quota and gross-entry
 * flag, its account, date, document and item data, and four amounts. The amounts are net, booked
 * tax, computed tax and a difference field, all filled by other code. PrintLine tags the kind of
 * report line the row stands for, and List lets a row hold further rows of the same type.
 */
using Belvara.Business.Domain;
using Belvara.DataModel;
using System;
using System.Collections.Generic;

namespace Belvara.Addin.Reporting.ReportData.Aggregate
{
    internal class MWStVerprobungAggregat
    {
        #region Properties
        public long RecordId { get; set; }
        public string SteuerKuerzel { get; set; }
        public decimal SteuerSatz { get; set; }
        public int PositionSteuerBuchungEinsBasiert { get; set; }
        public decimal PauschalSteuersatz { get; set; }
        public decimal SteuerQuote { get; set; }
        public bool SteuerEingabeBrutto { get; set; }
        public string BuchungKonto { get; set; }
        public string BuchungGegenkonto { get; set; }
        public string KontoBezeichnung { get; set; }
        public DateTime BuchungsDatum { get; set; }
        public long BelegNummer { get; set; }
        public long PkKey { get; set; }
        public string OPId { get; set; }
        public string BuchungsText { get; set; }
        public KontoTyp KontoTyp { get; set; }
        public decimal BetragNetto { get; set; }
        public decimal BetragSteuerGebucht { get; set; }
        public decimal BetragSteuerErrechnet { get; set; }
        public decimal BetragDifferenz { get; set; }

        public ActualPrintLine PrintLine { get; set; }
        #endregion

        #region Feldlisten
        /// <summary>
        /// Not initialised here, so it is null until a caller assigns a list.
        /// </summary>
        public List<MWStVerprobungAggregat> List { get; set; }
        #endregion

        #region Enumlisten
        /// <summary>
        /// A new instance starts with Undefined, the first member, until PrintLine is set.
        /// </summary>
        public enum ActualPrintLine
        {
            Undefined,
            Detail,
            Group,
            UmsatzSteuerTot,
            VorsteuerTot,
            ReportTot
        }
        #endregion
    }
}
