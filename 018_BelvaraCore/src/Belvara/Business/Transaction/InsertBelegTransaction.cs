using Belvara.Business.Domain;
using Belvara.DAL.DbAccess;
using System.Linq;

namespace Belvara.Business.Transaction
{
    /// <summary>
    /// Child transaction that books a voucher: it checks that debit and credit balance, then the
    /// voucher gets the next number of its number range and its bookings are written.
    /// </summary>
    public class InsertBelegTransaction : AbstractBusinessTransaction
    {
        private readonly Beleg beleg;

        public InsertBelegTransaction(IBusinessTransaction parentTransaction, DbAccess dbAccess, Beleg beleg)
            : base(parentTransaction, dbAccess)
        {
            this.beleg = beleg;
        }

        public int BelegNummernkreisID { get; set; }

        public override void Execute()
        {
            Begin();
            var soll = beleg.Buchungen.Where(b => !b.IstHabenBuchung).Sum(b => b.NettoBetragLeitwaehrung);
            var haben = beleg.Buchungen.Where(b => b.IstHabenBuchung).Sum(b => b.NettoBetragLeitwaehrung);
            if (soll != haben)
            {
                AbortAndThrow(string.Format(Properties.Resources.InsertBeleg_SollHabenUngleich, soll, haben));
            }
            DalObjectFactory.CreateBelegWriter(TransactionContext.DbAccess).Insert(beleg, BelegNummernkreisID);
            BusinessTransactionHelper.ProtocolAddProtocolItem(TransactionContext.ProtocolComposer,
                string.Format(Properties.Resources.InsertBeleg_Verbucht, beleg.BelegNummer, beleg.AnzahlBuchungen));
            Commit();
        }
    }
}
