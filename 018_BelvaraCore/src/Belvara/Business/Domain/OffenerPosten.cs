/*
 * Holds the stored core of an open item: its IDs, subledger, payment terms, invoice date and text,
 * and the gross amount still open in both currencies. It locks under its OpID with the open-item
 * lock type.
 */
using Belvara.Components;
using Belvara.Components.Database;
using System;

namespace Belvara.Business.Domain
{
    /// <summary>An open item (invoice) of a debtor or creditor.</summary>
    public partial class OffenerPosten : AbstractDatabaseDomainObject
    {
        public OffenerPosten() : this(new string[0])
        {
        }

        /// <summary>
        /// The column list goes to the base. OpID and BuchungsText start empty rather than null, so
        /// a new item already has a non-null lock key and a text that can be joined without null
        /// checks.
        /// </summary>
        public OffenerPosten(string[] columnList) : base(columnList)
        {
            OpID = string.Empty;
            BuchungsText = string.Empty;
        }

        public string OpID { get; set; }
        public int PkID { get; set; }
        public NebenbuecherTyp NebenbuecherTyp { get; set; }
        public int ZahlungsbedingungID { get; set; }
        public DateTime RechnungsDatum { get; set; }
        public string BuchungsText { get; set; }

        /// <summary>Gross amount still open, in the lead currency.</summary>
        public decimal BruttoSaldoLeitwaehrung { get; set; }
        public decimal BruttoSaldoFremdwaehrung { get; set; }

        public override string LockableObjectId => OpID;

        public override LockableObjectType LockableObjectType => LockableObjectType.OffenerPosten;
    }
}
