/*
 * Loads everything a bank-statement posting run needs in one pass: the constructor reads the
 * settings snapshot, picks the creditor or debtor settings section, loads the requested payment
 * details, and pairs each one with its open item and personal account into
 * SortedVerbuchPositionen. Callers check MessageStack first, then walk the positions and use the
 * helper lookups for statements, banks, payment terms and accounts. The settings-backed properties
 * read the snapshot taken in the constructor, so settings changed later in the database are not
 * seen. Helper lookups go to the database on each call, while FindOPInSortedList and
 * positionDetail answer only from what the constructor loaded.
 */
using Belvara.Business.Domain;
using Belvara.Business.Waehrung;
using Belvara.Components;
using Belvara.DAL.DbAccess;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Belvara.Business.Transaction.Kontoabgleich
{
    /// <summary>
    /// The data of a bank-statement posting run: the requested payment details (registered with
    /// the session, so their new status is written on commit), their statement lines, the open
    /// item each one pays (named by the detail's reference, or chosen by the caller) with its
    /// personal account, and the subledger's posting settings. Missing settings are collected in
    /// MessageStack.
    /// </summary>
    public class KontoauszugVerbuchenDataConnector
    {
        private readonly DbAccess dbAccess;
        private readonly Einstellungen einstellungen;
        private readonly EinstellungSection section;
        private readonly Dictionary<string, KontoauszugPositionDetail> details;

        public KontoauszugVerbuchenDataConnector(DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp, List<string> positionDetailIDs)
            : this(dbAccess, nebenbuecherTyp, positionDetailIDs, null)
        {
        }

        public KontoauszugVerbuchenDataConnector(DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp, List<string> positionDetailIDs, string openItemId)
        {
            this.dbAccess = dbAccess;
            // Only Kreditoren maps to the creditor section; every other subledger type reads the
            // debtor settings.
            section = nebenbuecherTyp == NebenbuecherTyp.Kreditoren ? EinstellungSection.Kreditoren : EinstellungSection.Debitoren;
            MessageStack = new List<string>();
            // Loaded once, so every setting property below reads this snapshot.
            einstellungen = DalObjectFactory.CreateEinstellungFinder(dbAccess).FindAll();
            WaehrungsRechner = new WaehrungsRechner(einstellungen, dbAccess);
            MandantLeitwaehrung = einstellungen.Leitwaehrung;
            // A missing or non-numeric setting gives 0, which the next checks report as a missing
            // setting.
            BelegNummerkreisId = int.TryParse(Einstellung(EinstellungKey.BelegNummernkreisID), out var nummernkreis) ? nummernkreis : 0;
            if (string.IsNullOrEmpty(MandantLeitwaehrung))
                MessageStack.Add(string.Format(Properties.Resources.KontoauszugVerbuchen_EinstellungFehlt, EinstellungKey.Leitwaehrung));
            if (BelegNummerkreisId == 0)
                MessageStack.Add(string.Format(Properties.Resources.KontoauszugVerbuchen_EinstellungFehlt, section + "." + EinstellungKey.BelegNummernkreisID));

            var kontoauszugFinder = DalObjectFactory.CreateKontoauszugFinder(dbAccess);
            var opFinder = DalObjectFactory.CreateOffenerPostenFinder(dbAccess, nebenbuecherTyp);
            var pkFinder = DalObjectFactory.CreatePersonenkontoFinder(dbAccess, nebenbuecherTyp);
            // A null ID list becomes empty, which leaves details and SortedVerbuchPositionen empty
            // without an error. The dictionary is keyed by PositionDetailID for positionDetail.
            details = kontoauszugFinder.FindDetailsByIDs(positionDetailIDs ?? new List<string>()).ToDictionary(d => d.PositionDetailID);
            SortedVerbuchPositionen = new List<KontoauszugVerbuchenVerbuchPosition>();
            // Ordinal string order, so ID "10" sorts before "9"; positions with equal PositionID
            // are ordered by their detail ID.
            foreach (var detail in details.Values.OrderBy(d => d.PositionID, System.StringComparer.Ordinal).ThenBy(d => d.PositionDetailID, System.StringComparer.Ordinal))
            {
                dbAccess.RegisterForUpdate(detail);
                // With an openItemId every detail is matched to that same open item; without one
                // each detail uses its own Referenz.
                var offenerPosten = opFinder.FindByOpID(string.IsNullOrEmpty(openItemId) ? detail.Referenz : openItemId);
                SortedVerbuchPositionen.Add(new KontoauszugVerbuchenVerbuchPosition
                {
                    KontoauszugPositionDetail = detail,
                    OffenerPosten = offenerPosten,
                    PersonenKonto = offenerPosten == null ? null : pkFinder.FindByPkID(offenerPosten.PkID),
                });
            }
        }

        /// <summary>Messages of the data load; any of them stops the run.</summary>
        public List<string> MessageStack { get; private set; }

        /// <summary>Every found detail with its open item (or null), in statement-line order.</summary>
        public List<KontoauszugVerbuchenVerbuchPosition> SortedVerbuchPositionen { get; private set; }

        /// <summary>The details whose open item was found.</summary>
        public IEnumerable<KontoauszugVerbuchenVerbuchPosition> ProposedVerbuchPositionen
        {
            // Re-filtered on every enumeration, so it reflects later changes to OffenerPosten in
            // the list.
            get { return SortedVerbuchPositionen.Where(p => p.OffenerPosten != null); }
        }

        public WaehrungsRechner WaehrungsRechner { get; private set; }
        public string MandantLeitwaehrung { get; private set; }
        public int BelegNummerkreisId { get; private set; }
        public string BelegGruppe { get { return Einstellung(EinstellungKey.BelegGruppe); } }
        public string BuchungsText { get { return Einstellung(EinstellungKey.BuchungsText); } }
        public string DebiSkontoKontoID { get { return Einstellung(EinstellungKey.SkontoKontoID); } }
        public string DebiErloesminderungKontoID { get { return Einstellung(EinstellungKey.ErloesminderungKontoID); } }
        /// <summary>
        /// Only the exact text "1" counts as true; "true" or "01" give false.
        /// </summary>
        public bool SkontoBetraegeAufFuenferRunden { get { return Einstellung(EinstellungKey.SkontoBetraegeAufFuenferRunden) == "1"; } }

        public decimal ErloesminderungsLimit
        {
            // Parsed with invariant culture, so "12.50" gives 12.50. A missing or unparseable
            // value gives zero.
            get { return decimal.TryParse(Einstellung(EinstellungKey.ErloesminderungsLimit), NumberStyles.Number, CultureInfo.InvariantCulture, out var limit) ? limit : decimal.Zero; }
        }

        /// <summary>The requested detail, or null when it does not exist.</summary>
        public KontoauszugPositionDetail positionDetail(string positionDetailID)
        {
            // A null ID returns null instead of reaching TryGetValue, which would throw. Only
            // details loaded by the constructor are found.
            return positionDetailID != null && details.TryGetValue(positionDetailID, out var detail) ? detail : null;
        }

        public string KontoauszugPositionDetailInfoText(KontoauszugPositionDetail detail)
        {
            // With invariant culture and the 0.00 format, an amount of 12.5 prints as "12.50",
            // e.g. "D1 (CHF 12.50, Ref. R7)".
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1} {2:0.00}, Ref. {3})", detail.PositionDetailID, detail.BetragWaehrung, detail.Betrag, detail.Referenz);
        }

        public bool FindKontoauszugDaten(KontoauszugPositionDetail detail, out KontoauszugPosition position, out Kontoauszug kontoauszug)
        {
            var finder = DalObjectFactory.CreateKontoauszugFinder(dbAccess);
            position = finder.FindPosition(detail.PositionID);
            // The statement is looked up only when the position exists. When false is returned,
            // position may still be set while kontoauszug is null.
            kontoauszug = position == null ? null : finder.FindKontoauszug(position.KontoauszugID);
            return kontoauszug != null;
        }

        public InterneBank InterneBank(string interneBankID)
        {
            return DalObjectFactory.CreateKontoauszugFinder(dbAccess).FindInterneBank(interneBankID);
        }

        public void FindOPInSortedList(KontoauszugPositionDetail detail, out OffenerPosten offenerPosten, out Personenkonto personenKonto)
        {
            // Searches the loaded list rather than the database; an unknown detail gives null for
            // both outputs.
            var position = SortedVerbuchPositionen.FirstOrDefault(p => p.KontoauszugPositionDetail.PositionDetailID == detail.PositionDetailID);
            offenerPosten = position?.OffenerPosten;
            personenKonto = position?.PersonenKonto;
        }

        public Zahlungsbedingung Zahlungsbedingung(int zahlungsbedingungID)
        {
            return DalObjectFactory.CreateZahlungsbedingungFinder(dbAccess).FindByZahlungsbedingungID(zahlungsbedingungID);
        }

        /// <summary>The account, or null.</summary>
        public Konto Konto(string kontoID)
        {
            return DalObjectFactory.CreateKontoFinder(dbAccess).FindByKontoID(kontoID);
        }

        /// <summary>
        /// Every per-subledger setting is read from the section chosen in the constructor.
        /// </summary>
        private string Einstellung(EinstellungKey key)
        {
            return einstellungen[section, key];
        }
    }

    /// <summary>A payment detail with the open item it pays and that item's personal account.</summary>
    public class KontoauszugVerbuchenVerbuchPosition
    {
        public KontoauszugPositionDetail KontoauszugPositionDetail { get; set; }
        public OffenerPosten OffenerPosten { get; set; }
        public Personenkonto PersonenKonto { get; set; }
    }

    /// <summary>The outcome of posting one payment detail.</summary>
    public class KontoauszugVerbuchenResultat
    {
        public KontoauszugVerbuchenResultat(string positionDetailID)
        {
            PositionDetailID = positionDetailID;
            // Starts empty rather than null; Verbucht stays false until set.
            ErrorMessage = string.Empty;
        }

        public string PositionDetailID { get; private set; }
        public string ErrorMessage { get; set; }
        public OffenerPosten OffenerPosten { get; set; }
        public Beleg Beleg { get; set; }
        public bool Verbucht { get; set; }
    }
}
