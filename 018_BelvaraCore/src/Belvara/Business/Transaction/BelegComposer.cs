using Belvara.Business.Domain;
using Belvara.Business.Extension;
using Belvara.Business.Steuer;
using Belvara.Components.Exception;
using Belvara.DAL.DbAccess;
using System;
using System.Linq;

namespace Belvara.Business.Transaction
{
    /// <summary>
    /// Adds the bookings of a voucher. A booking's NettoBetragLeitwaehrung is the amount booked on
    /// its account; on an account with a tax rate the tax is split off onto the rate's tax account,
    /// and the account's booking carries the rate and the tax amount.
    /// </summary>
    public class BelegComposer
    {
        private readonly DbAccess dbAccess;

        public BelegComposer(DbAccess dbAccess, Beleg beleg)
        {
            this.dbAccess = dbAccess;
            Beleg = beleg;
        }

        public Beleg Beleg { get; private set; }

        /// <summary>A payment of the open item: the open-item booking and its counter booking on the connecting account (e.g. the bank).</summary>
        public void CreateOPZahlungsBeleg(OffenerPosten offenerPosten, string buchungsText, decimal betrag, WaehrungTyp waehrungTyp, string verbindungsKontoID)
        {
            var opBuchung = CreateOPZahlungsBuchung(offenerPosten, buchungsText, betrag);
            CreateFibuBuchungAutoSteuer(verbindungsKontoID, opBuchung.SollHaben.Umkehren(), buchungsText, betrag);
        }

        /// <summary>The payment booking of the open item on its personal account's collective account: credit for a debtor, debit for a creditor.</summary>
        public Buchung CreateOPZahlungsBuchung(OffenerPosten offenerPosten, string buchungsText, decimal betrag)
        {
            var personenkonto = DalObjectFactory.CreatePersonenkontoFinder(dbAccess, offenerPosten.NebenbuecherTyp).FindByPkID(offenerPosten.PkID);
            if (personenkonto == null)
            {
                throw new InvalidReferenceException("Personenkonto " + offenerPosten.PkID + " does not exist.");
            }
            var buchung = NeueBuchung(personenkonto.KontoID, offenerPosten.NebenbuecherTyp == Components.NebenbuecherTyp.Kreditoren ? SollHaben.Soll : SollHaben.Haben, buchungsText, betrag);
            buchung.IstOPBuchung = true;
            buchung.OpID = offenerPosten.OpID;
            buchung.PkID = offenerPosten.PkID;
            return buchung;
        }

        /// <summary>A general-ledger booking; a negative amount is booked positive on the other side.</summary>
        public Buchung CreateFibuBuchungAutoSteuer(string kontoID, SollHaben sollHaben, string buchungsText, decimal betrag)
        {
            if (betrag < 0)
            {
                sollHaben = sollHaben.Umkehren();
                betrag = -betrag;
            }
            var konto = DalObjectFactory.CreateKontoFinder(dbAccess).FindByKontoID(kontoID);
            if (konto == null)
            {
                throw new InvalidReferenceException("Konto " + kontoID + " does not exist.");
            }
            if (string.IsNullOrEmpty(konto.SteuersatzID))
            {
                return NeueBuchung(kontoID, sollHaben, buchungsText, betrag);
            }

            var steuersatz = DalObjectFactory.CreateSteuersatzFinder(dbAccess).FindAll(true).FirstOrDefault(s => s.SteuersatzID == konto.SteuersatzID);
            if (steuersatz == null || steuersatz.SteuerKonto == null)
            {
                throw new InvalidReferenceException("Steuersatz " + konto.SteuersatzID + " of Konto " + kontoID + " does not exist or has no tax account.");
            }
            var einstellungen = DalObjectFactory.CreateEinstellungFinder(dbAccess).FindAll();
            var steuer = SteuerRechner.SteuerBetragAusBruttoBetragMitRunden(betrag, steuersatz, einstellungen.SteuerBetraegeAufFuenferRunden);
            var buchung = NeueBuchung(kontoID, sollHaben, buchungsText, betrag - steuer);
            buchung.SteuersatzID = steuersatz.SteuersatzID;
            buchung.SteuerBetragLeitwaehrung = steuer;
            NeueBuchung(steuersatz.SteuerKonto.KontoID, sollHaben, buchungsText, steuer);
            return buchung;
        }

        private Buchung NeueBuchung(string kontoID, SollHaben sollHaben, string buchungsText, decimal betrag)
        {
            var buchung = new Buchung
            {
                KontoID = kontoID,
                SollHaben = sollHaben,
                BuchungsText = buchungsText ?? string.Empty,
                NettoBetragLeitwaehrung = betrag,
                BuchungsUrsprung = Beleg.BuchungsUrsprung,
                BuchungsDatumZeitUTC = DateTime.SpecifyKind(Beleg.BuchungsDatum.Date, DateTimeKind.Local).ToUniversalTime(),
            };
            Beleg.Buchungen.Add(buchung);
            return buchung;
        }
    }
}
