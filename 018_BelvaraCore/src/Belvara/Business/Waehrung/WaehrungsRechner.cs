using Belvara.Business.Domain;
using Belvara.DAL.DbAccess;
using System;

namespace Belvara.Business.Waehrung
{
    /// <summary>Converts amounts between the lead currency and foreign currencies with the stored daily rates.</summary>
    public partial class WaehrungsRechner
    {
        private readonly Einstellungen einstellungen;
        private readonly DbAccess dbAccess;

        public WaehrungsRechner(Einstellungen einstellungen, DbAccess dbAccess)
        {
            this.einstellungen = einstellungen;
            this.dbAccess = dbAccess;
        }

        /// <summary>
        /// The conversion of the currency at the rate valid on the date, into the lead currency
        /// (inLeitwaehrung) or from it; null when the currency has no rate, as the lead currency itself.
        /// </summary>
        public KursUmrechnung KursOhneEuroHandling(string waehrungKuerzel, DateTime datum, bool inLeitwaehrung)
        {
            var kurs = DalObjectFactory.CreateWaehrungskursFinder(dbAccess).FindKurs(waehrungKuerzel, datum);
            return kurs.HasValue && kurs.Value != 0 ? new KursUmrechnung(kurs.Value, inLeitwaehrung) : null;
        }
    }

    /// <summary>A conversion at one rate (lead-currency units per foreign unit), rounded to 0.01.</summary>
    public partial class KursUmrechnung
    {
        public KursUmrechnung(decimal kurs, bool inLeitwaehrung)
        {
            Kurs = kurs;
            InLeitwaehrung = inLeitwaehrung;
        }

        public decimal Kurs { get; private set; }

        public bool InLeitwaehrung { get; private set; }

        public decimal Umrechnen(decimal betrag)
        {
            return Math.Round(InLeitwaehrung ? betrag * Kurs : betrag / Kurs, 2, MidpointRounding.AwayFromZero);
        }
    }
}
