using Belvara.Business.Domain;
using Belvara.Business.Transaction.Helper;
using Belvara.Business.Waehrung;
using Belvara.Components;
using Belvara.Components.Configuration.Mandate;
using Belvara.Components.Extension;
using Belvara.DAL.DbAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Business.Transaction.Kontoabgleich
{
    /// <summary>
    /// Geschäftstransaktionenklasse Konto Abgleich online verbuchen
    /// </summary>
    public class KontoauszugVerbuchenTransaction : AbstractBusinessTransaction
    {
        #region "Declarations"
        /// <summary>
        /// Nested enum with no uses in this class; FillBeleg and BelegAufbauen take
        /// KontoauszugVerbuchenTransactionHelper.BelegAufbauArt instead, so values added here never
        /// steer how a voucher is built.
        /// </summary>
        public enum BelegAufbauArt 
        {
            KeineBuchung,
            KeineDifferenz,
            MitDifferenz,
        }

        /// <summary>
        /// The caller's list is kept by reference, not copied, so changes the caller makes before
        /// Execute show up both in the checks and in the result entries.
        /// </summary>
        private readonly List<string> positionDetailIDs;

        /// <summary>
        /// Das Ergebnis des Verbuchens
        /// </summary>
        protected IDictionary<string, KontoauszugVerbuchenResultat> verbuchenResultate;

        /// <summary>
        /// Die vorgeschlagenen Buchungen mit ihrem gefundenen Offenen Posten
        /// </summary>
        protected List<KontoauszugVerbuchenResultat> proposedBookings;

        /// <summary>
        /// Der Modus für die Differenzen die bei den Debitorischen Offenen Posten bleiben.
        /// </summary>
        protected readonly OpRestschuldVerbuchen opRestschuldVerbuchen;

        /// <summary>
        /// Die Datenlieferung dieser Transaktion
        /// </summary>
        protected readonly KontoauszugVerbuchenDataConnector dataCollector;
        #endregion

        #region "Constructors"

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="mandateConfiguration">die Mandantenkonfiguration</param>
        /// <param name="positionDetailIDs">Die DetailPositionsliste</param>
        public KontoauszugVerbuchenTransaction(MandateConfiguration mandateConfiguration, List<string> positionDetailIDs, OpRestschuldVerbuchen opRestschuldVerbuchen, NebenbuecherTyp nebenbuecherTyp)
            : base(mandateConfiguration)
        {
            // This reference is also passed to the data connector, so validation, the data load
            // and the result loop all see the same list of detail IDs.
            this.positionDetailIDs = positionDetailIDs;
            this.opRestschuldVerbuchen = opRestschuldVerbuchen;
            this.dataCollector = new KontoauszugVerbuchenDataConnector(TransactionContext.DbAccess, nebenbuecherTyp, this.positionDetailIDs);
            this.verbuchenResultate = new Dictionary<string, KontoauszugVerbuchenResultat>();
            this.proposedBookings = new List<KontoauszugVerbuchenResultat>();
        }

        /// <summary>
        /// Single-position variant: the data connector also receives openItemId, which lets it work
        /// with one chosen open item for this line.
        /// </summary>
        public KontoauszugVerbuchenTransaction(MandateConfiguration mandateConfiguration, string positionDetailID, string openItemId, OpRestschuldVerbuchen opRestschuldVerbuchen, NebenbuecherTyp nebenbuecherTyp)
            : base(mandateConfiguration)
        {
            // Wrapped in a one-element list so the loops and CheckInputDaten treat the
            // single-position case exactly like the list case.
            this.positionDetailIDs = new List<string>() { positionDetailID };
            this.opRestschuldVerbuchen = opRestschuldVerbuchen;
            this.dataCollector = new KontoauszugVerbuchenDataConnector(TransactionContext.DbAccess, nebenbuecherTyp, this.positionDetailIDs, openItemId);
            this.verbuchenResultate = new Dictionary<string, KontoauszugVerbuchenResultat>();
            this.proposedBookings = new List<KontoauszugVerbuchenResultat>();
        }

        /// <summary>
        /// Child-transaction variant: it runs on the parent's database access, so its work becomes
        /// part of the parent's unit of work.
        /// </summary>
        public KontoauszugVerbuchenTransaction(IBusinessTransaction parentTransaction, DbAccess dbAccess, List<string> positionDetailIDs, OpRestschuldVerbuchen opRestschuldVerbuchen, NebenbuecherTyp nebenbuecherTyp)
            : base(parentTransaction, dbAccess)
        {
            this.positionDetailIDs = positionDetailIDs;
            this.opRestschuldVerbuchen = opRestschuldVerbuchen;
            this.dataCollector = new KontoauszugVerbuchenDataConnector(TransactionContext.DbAccess, nebenbuecherTyp, this.positionDetailIDs);
            this.verbuchenResultate = new Dictionary<string, KontoauszugVerbuchenResultat>();
            this.proposedBookings = new List<KontoauszugVerbuchenResultat>();
        }
        #endregion

        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public KontoauszugVerbuchenTransaction()
        {
        }

        #region "Transaction execute operations"
        /// <summary>
        /// Geschäftstransaktion ausführen
        /// </summary>
        public override void Execute()
        {
            // The processing protocol section is opened before Begin, so the start message and any
            // later abort messages land in that section.
            BusinessTransactionHelper.ProtocolStartNewSection(
                base.TransactionContext.ProtocolComposer,
                ProtocolSectionType.Verarbeitung);

            base.Begin();

            BusinessTransactionHelper.ProtocolAddProtocolItem(
                base.TransactionContext.ProtocolComposer,
                Properties.Resources.KontoauszugVerbuchen_Start,
                ProtocolLevel.Info);

            // Validation runs inside the open transaction, so an abort from CheckInputDaten
            // happens before Commit and nothing is committed.
            CheckInputDaten();
            // A single line's failure is recorded in its result entry and does not abort the run;
            // only CheckInputDaten and exceptions end the whole transaction.
            PositionenVerbuchen();


            BusinessTransactionHelper.ProtocolAddProtocolItem(
                base.TransactionContext.ProtocolComposer,
                Properties.Resources.KontoauszugVerbuchen_Ende);

            // Reached only when nothing threw, and then it commits every voucher saved by the
            // child transactions in a single step.
            base.Commit();
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// Das Ergebnis des Verbuchten
        /// </summary>
        public List<KontoauszugVerbuchenResultat> VerbuchenResultate
        {
            // Builds a new list on each read, in dictionary order, with one entry per distinct
            // requested ID and no duplicates.
            get { return this.verbuchenResultate.Values.ToList(); }
        }

        /// <summary>
        /// Die Positionen die verrbucht werden können
        /// </summary>
        public List<KontoauszugVerbuchenResultat> ProposedBookings
        {
            // Returns the live list rather than a copy; it is filled only by CheckInputDaten, so
            // it stays empty until Execute has run.
            get { return this.proposedBookings; }
        }
        #endregion

        /// <summary> 
        /// prüfe die Eingabedaten 
        /// </summary>
        protected virtual void CheckInputDaten()
        {
            // A null list is rejected before the Count check below, which would otherwise throw a
            // NullReferenceException.
            if (this.positionDetailIDs == null)
                AbortAndThrow(Properties.Resources.KontoauszugVerbuchen_KeineDetailpositionenIDs);

            if (this.positionDetailIDs.Count <= 0)
                AbortAndThrow(Properties.Resources.KontoauszugVerbuchen_KeineDetailpositionenIDs);

            // Suggestions are collected before the message-stack check below, so ProposedBookings
            // is filled even when the run then aborts.
            foreach (KontoauszugVerbuchenVerbuchPosition propPosi in this.dataCollector.ProposedVerbuchPositionen)
            {
                KontoauszugVerbuchenResultat resultat = new KontoauszugVerbuchenResultat(propPosi.KontoauszugPositionDetail.PositionDetailID);
                resultat.OffenerPosten = propPosi.OffenerPosten;
                this.proposedBookings.Add(resultat);
            }

            // Any message from the data load aborts the whole run, and all messages are joined
            // into one text, each on its own new line.
            if (this.dataCollector.MessageStack.Count > 0)
            {
                string msg = string.Empty;
                foreach (string m in this.dataCollector.MessageStack)
                    msg += System.Environment.NewLine + m;

                AbortAndThrow(msg);
            }
        }

        /// <summary> 
        /// Verbuche die übergebenen Detailpositionen in aufsteigender Folge der Kontoauszugpositionen
        /// und führe pro Position einzeln die Buchung aus. Nach Beendigung der Buchung wird falls erforderlich
        /// die Buchungsposition auf verbucht geändert und evlt. ein Fehler 
        /// im Resultat-Objekte eingetragen. 
        /// </summary>
        protected void PositionenVerbuchen()
        {
            KontoauszugPosition kontoauszugPosition = null;
            Kontoauszug kontoauszug = null;
            string errorMessage = string.Empty;
            Beleg beleg = null;
            KontoauszugPositionDetail letztePosition = null;

            // A result entry is created for every requested ID before any posting, because
            // ErrMsgSetzen and VerbuchtSetzen index the dictionary and would throw on a missing
            // key.
            foreach (string posiDetailID in this.positionDetailIDs)
            {
                KontoauszugVerbuchenResultat newResult = new KontoauszugVerbuchenResultat(posiDetailID);
                if (this.dataCollector.positionDetail(posiDetailID) == null)
                    newResult.ErrorMessage = string.Format(Belvara.Business.Properties.Resources.KontoauszugVerbuchen_DetailpositionenExistiertNicht, posiDetailID);

                // If an ID is repeated, only its first entry is kept, so an "ID does not exist"
                // message is recorded once per distinct ID.
                if (!this.verbuchenResultate.ContainsKey(newResult.PositionDetailID))
                    this.verbuchenResultate.Add(newResult.PositionDetailID, newResult);
            }

            errorMessage = string.Empty;
            beleg = null;
            letztePosition = null;

            // Posting runs in the connector's sorted order, not in request order, and one beleg
            // reference is passed along from line to line.
            foreach (KontoauszugVerbuchenVerbuchPosition verbuchPosi in this.dataCollector.SortedVerbuchPositionen)
            {
                kontoauszugPosition = null;
                kontoauszug = null;
                // Set before any status check, so it always ends up as the last line visited, even
                // if that line was skipped because of an error.
                letztePosition = verbuchPosi.KontoauszugPositionDetail;

                //Statusabfrage
                if (verbuchPosi.KontoauszugPositionDetail.KontoabgleichStatus != KontoabgleichStatus.Offen)
                {
                    errorMessage = string.Format(Belvara.Business.Properties.Resources.KontoauszugVerbuchen_DetailpositionenStatusNichtOffen, dataCollector.KontoauszugPositionDetailInfoText(verbuchPosi.KontoauszugPositionDetail));
                    this.ErrMsgSetzen(verbuchPosi.KontoauszugPositionDetail.PositionDetailID, errorMessage);
                    continue;
                }

                if (!this.dataCollector.FindKontoauszugDaten(verbuchPosi.KontoauszugPositionDetail, out kontoauszugPosition, out kontoauszug))
                {
                    errorMessage = string.Format(Belvara.Business.Properties.Resources.KontoauszugVerbuchen_DetailpositionenDatenNichtGefunden, dataCollector.KontoauszugPositionDetailInfoText(verbuchPosi.KontoauszugPositionDetail));
                    this.ErrMsgSetzen(verbuchPosi.KontoauszugPositionDetail.PositionDetailID, errorMessage);
                    continue;
                }

                InterneBank interneBank = null;
                // An empty or whitespace bank ID is not looked up, so it falls into the same "bank
                // does not exist" error as an unknown ID.
                if (!string.IsNullOrWhiteSpace(kontoauszug.InterneBankID))
                    interneBank = this.dataCollector.InterneBank(kontoauszug.InterneBankID);

                if (interneBank == null)
                {
                    errorMessage = string.Format(Belvara.Business.Properties.Resources.KontoauszugVerbuchen_InterneBankExistiertNicht, this.dataCollector.KontoauszugPositionDetailInfoText(verbuchPosi.KontoauszugPositionDetail), kontoauszug.InterneBankID);
                    this.ErrMsgSetzen(verbuchPosi.KontoauszugPositionDetail.PositionDetailID, errorMessage);
                    continue;
                }

                // Every check has passed at this point, but the posting itself can still record
                // its own error on this line.
                TryVerbuchenBeleg(kontoauszugPosition, verbuchPosi.KontoauszugPositionDetail, interneBank, ref beleg);
            }

            // Called once after the loop so subclasses can finish a voucher still collected in
            // beleg; the Debi override does nothing here.
            VerbuchenLetzterBeleg(letztePosition, ref beleg);
            ZahlungslaeufeAufloesen(this.verbuchenResultate);
        }

        protected virtual void TryVerbuchenBeleg(KontoauszugPosition position, KontoauszugPositionDetail positionDetail, InterneBank interneBank, ref Beleg beleg, bool nurAbschluss = false)
        {
            // This value is used only when nurAbschluss is true, because otherwise
            // BuchungsdatenErmitteln overwrites it with the statement line's date.
            DateTime buchungsdatum = DateTime.Now;
            OffenerPosten offenerPosten = null;
            Personenkonto personenKonto = null;
            string buchungsText = string.Empty;
            WaehrungTyp buchungsBetragWaehrungTyp = 0;
            decimal buchungsBetragLeitwaehrung = 0M;
            decimal buchungsBetragFremdwaehrung = 0M;
            Konto diffKonto = null;
            decimal diffBetrag = 0M;
            decimal opSaldo = 0M;

            // When nurAbschluss is true, nothing is looked up or built, and offenerPosten stays
            // null in the call to VerbuchenBeleg below.
            if (!nurAbschluss)
            {
                // The statement line's posting date is converted to local time before use; a false
                // return means an error was already recorded on this line.
                if (!BuchungsdatenErmitteln(position.Buchungsdatum.ToLocalTime(), positionDetail, out offenerPosten, out personenKonto, 
                    out buchungsdatum, out buchungsText, out buchungsBetragWaehrungTyp, out buchungsBetragLeitwaehrung, 
                    out buchungsBetragFremdwaehrung, out diffBetrag, out diffKonto, out opSaldo))
                {
                    return;
                }

                // The open item is stored in the result as soon as it is found, so the result
                // shows it even when building or saving the voucher later fails.
                this.verbuchenResultate[positionDetail.PositionDetailID].OffenerPosten = offenerPosten;
            }

            bool belegverbuchen = false;
            if (!nurAbschluss)
            {
                // Undefiniert is only a starting value; the Debi FillBeleg works out the real kind
                // of voucher from the difference and the remaining balance.
                KontoauszugVerbuchenTransactionHelper.BelegAufbauArt aufbauArt = KontoauszugVerbuchenTransactionHelper.BelegAufbauArt.Undefiniert;

                FillBeleg(aufbauArt, ref beleg,
                    diffBetrag, opSaldo, buchungsdatum, offenerPosten,
                    buchungsText, buchungsBetragLeitwaehrung, interneBank, diffKonto, out belegverbuchen);

                // This runs even when no voucher was built, so the result may hold null or the
                // voucher left behind by an earlier line.
                this.verbuchenResultate[positionDetail.PositionDetailID].Beleg = beleg;
            }

            // The voucher is saved right after it is built, once for each statement line, unless
            // this is only a closing call.
            if (belegverbuchen || nurAbschluss)
            {
                VerbuchenBeleg(ref beleg, offenerPosten, positionDetail);
            }
        }

        protected virtual void VerbuchenLetzterBeleg(KontoauszugPositionDetail positionDetail, ref Beleg beleg)
        {

        }

        protected virtual void ZahlungslaeufeAufloesen(IDictionary<string, KontoauszugVerbuchenResultat> verbuchtePosi)
        {

        }

        /// <summary> 
        /// Ermittle alle Zusatzdaten die für das Verbuchen einer Kontoauszugposition erforderlich sind.
        /// </summary>
        /// <param name="positionDetail">die Position des Kontoauszug welche Verbucht werden soll</param>
        /// <param name="offenerPosten">der Ermittelte OP</param>
        /// <param name="personenKonto">der zugehörige Personenkonto</param>
        protected virtual bool BuchungsdatenErmitteln
            (DateTime valutaDatum,
            KontoauszugPositionDetail positionDetail,
            out OffenerPosten offenerPosten,
            out Personenkonto personenKonto,
            out DateTime buchungsdatum,
            out string buchungsText,
            out WaehrungTyp buchungsBetragWaehrungTyp,
            out decimal buchungsBetragLeitwaehrung,
            out decimal buchungsBetragFremdwaehrung,
            out decimal diffBetragLeitwaehrung,
            out Konto diffKonto,
            out decimal neuerOpSaldo)
        {
            string message = string.Empty;
            decimal skontoBetrag = decimal.Zero;
            decimal erloesminderungsBetrag = decimal.Zero;
            buchungsdatum = DateTime.Now;
            offenerPosten = null;
            personenKonto = null;
            buchungsText = string.Empty;
            buchungsBetragWaehrungTyp = WaehrungTyp.Leitwaehrung;
            buchungsBetragLeitwaehrung = 0M;
            buchungsBetragFremdwaehrung = 0M;
            diffKonto = null;
            diffBetragLeitwaehrung = 0M;
            neuerOpSaldo = 0M;

            // The Kind is cleared so the posting date keeps its local clock time, which was
            // converted from the statement line's date.
            buchungsdatum = valutaDatum.ToDateTimeKindUnspecified();

            // Reports a missing open item and a missing person account separately, and the open
            // item is checked first.
            dataCollector.FindOPInSortedList(positionDetail, out offenerPosten, out personenKonto);
            if (offenerPosten == null)
            {
                message = String.Format(Belvara.Business.Properties.Resources.KontoauszugVerbuchen_OffenePostenExistiertNicht, this.dataCollector.KontoauszugPositionDetailInfoText(positionDetail));
                this.ErrMsgSetzen(positionDetail.PositionDetailID, message);
                return false;
            }

            if (personenKonto == null)
            {
                message = String.Format(Belvara.Business.Properties.Resources.KontoauszugVerbuchen_PersonenKontoExistiertNicht, dataCollector.KontoauszugPositionDetailInfoText(positionDetail));
                this.ErrMsgSetzen(positionDetail.PositionDetailID, message);
                return false;
            }

            buchungsText = this.BuchungstextGenerieren(offenerPosten, personenKonto);

            //Umrechnung ausführen da die Beträge unterschiedliche Währungen haben können
            if (positionDetail.BetragWaehrung == this.dataCollector.MandantLeitwaehrung)
            {
                buchungsBetragWaehrungTyp = WaehrungTyp.Leitwaehrung;
                buchungsBetragLeitwaehrung = positionDetail.Betrag;
                // If no rate is found, the foreign-currency amount stays 0 and no error is raised.
                KursUmrechnung umrechnung = dataCollector.WaehrungsRechner.KursOhneEuroHandling(positionDetail.BetragWaehrung, buchungsdatum, false);
                if (umrechnung != null)
                    buchungsBetragFremdwaehrung = umrechnung.Umrechnen(positionDetail.Betrag);
            }
            else
            {
                buchungsBetragWaehrungTyp = WaehrungTyp.Fremdwaehrung;
                buchungsBetragFremdwaehrung = positionDetail.Betrag;
                // A true argument asks for the conversion into the lead currency; with no rate,
                // the lead-currency amount stays 0 and no error is raised, so the line is then
                // posted as 0.
                KursUmrechnung umrechnung = dataCollector.WaehrungsRechner.KursOhneEuroHandling(positionDetail.BetragWaehrung, buchungsdatum, true);
                if (umrechnung != null)
                    buchungsBetragLeitwaehrung = umrechnung.Umrechnen(positionDetail.Betrag);
            }

            // The discount and write-off amounts found here are only local variables; only the
            // combined difference, its account and the new open-item balance come back to the
            // caller.
            return this.DifferenzBetraegeAnalysieren(positionDetail, offenerPosten, buchungsdatum,
                buchungsBetragLeitwaehrung, ref diffBetragLeitwaehrung, ref diffKonto, ref neuerOpSaldo,
                ref message, ref skontoBetrag, ref erloesminderungsBetrag);
        }

        /// <summary> 
        /// das Beleg Objects des letzten Belegs zu erzeugen
        /// </summary>
        /// <param name="aufbauart">die Aufbauart für die Buchung</param>
        /// <param name="beleg">der beleg der mittels new Beleg() zu instanziieren ist</param>
        /// <param name="diffBetragLeitwaehrung">ein Erlösminderungsbetrag</param>
        /// <param name="neuerOpSaldo">der Restbetrag des letzten Buchungssatzes den anzulegen wäre in der Leitwährung</param>
        /// <param name="buchungsdatum">das Beleg/Buchungsdatum</param>
        /// <param name="offenerPosten">der zu buchende offene Posten</param>
        /// <param name="buchungsText">der Buchungstext</param>
        /// <param name="betragLeitwaehrung">der Beleg/Buchungsbetrag in der Leitwährung des Mandanten</param>
        /// <param name="interneBank">die interne Bank (KontoID</param>
        /// <param name="diffKonto">das OP-Fibukonto (Debitoren/Kreditoren)</param>
        protected virtual void FillBeleg(KontoauszugVerbuchenTransactionHelper.BelegAufbauArt aufbauart, ref Beleg beleg, 
            decimal diffBetragLeitwaehrung, decimal neuerOpSaldo, DateTime buchungsdatum,
            OffenerPosten offenerPosten, string buchungsText, decimal betragLeitwaehrung, InterneBank interneBank,
            Konto diffKonto, out bool belegverbuchen)
        {
            // The base class never builds a voucher, so TryVerbuchenBeleg saves nothing unless a
            // subclass overrides this method.
            belegverbuchen = false;
        }

        /// <summary> 
        /// verbuche einen zuvoriger aufgebauten Beleg
        /// </summary>
        /// <param name="beleg">der beleg der mittels new Beleg() zu instanziieren ist</param>
        /// <param name="offenerPosten">der zu buchende offene Posten</param>
        /// <param name="positionDetail">die Position des Kontoauszug die in die Belegverbuchung einbezogen werden soll</param>
        protected virtual void VerbuchenBeleg(ref Beleg beleg, OffenerPosten offenerPosten, KontoauszugPositionDetail positionDetail)
        {

        }

        /// <summary> 
        /// Analysiere den Differenzbetrag falls einer zwischen Zahlungsbetrag und Offenem Posten besteht, ob ein
        /// Skontobetrag oder ein Erlösminderungsbetrag auf Grund des Zahlungsbedingungen vorliegt.
        /// </summary>
        /// <param name="positionDetail">die Zu analysierende Detailposition des Kontoauszugs</param>
        /// <param name="offenerPosten">der Ausgewählte Offene Posten</param>
        /// <param name="buchungsdatum">das zukünftige Buchungsdatum</param>
        /// <param name="buchungsBetragLeitwaehrung">der Buchungsbetrag in der Leitwährung</param>
        /// <param name="diffBetragLeitwaehrung">der zu determinierende Differenzbetrag</param>
        /// <param name="diffKonto">das Finanzbuchhaltungskonto wohin die Differenz fließt</param>
        /// <param name="neuerOpSaldo">der neue Restsaldo des Offenen Postens</param>
        /// <param name="message">eine zu ermittelnde Fehlermeldung</param>
        protected virtual bool DifferenzBetraegeAnalysieren(KontoauszugPositionDetail positionDetail, OffenerPosten offenerPosten, DateTime buchungsdatum, decimal buchungsBetragLeitwaehrung,
            ref decimal diffBetragLeitwaehrung, ref Konto diffKonto, ref decimal neuerOpSaldo, ref string message, ref decimal skontoBetrag, ref decimal erloesminderungsBetrag)
        {
            // Returning false means "stop this line". In the base class every line stops here
            // without an error message being recorded.
            return false;
        }

        /// <summary> 
        /// Baue den Buchungstext zusammen unter Hinzunahme von Bruttobetrag des Offenen Postens,
        /// den Rechnungstext des Offenen Postens, des Skontosatzes falls er vorhanden ist,
        /// der Bezeichnung des Personenkontos (Lieferantenname, Kundenname о.ä.) und der Aufmonierungstexten
        /// aus der Finanzbuchhaltung.
        /// </summary>
        /// <param name="offenerPosten">zu betrachtenden Offenen Posten</param>
        /// <param name="personenKonto">der Personenkonto zum Offenen Posten</param>
        /// <returns>der Buchungstext zum Buchungssatz</returns>
        protected virtual string BuchungstextGenerieren(OffenerPosten offenerPosten, Personenkonto personenKonto)
        {
            return String.Empty;
        }

        /// <summary> 
        /// Virtuelle Methode die ggf. einen Beleg für die spätere Verbuchung aufbaut
        /// </summary>
        protected virtual void BelegAufbauen(KontoauszugVerbuchenTransactionHelper.BelegAufbauArt aufbauart, ref Beleg beleg,
            DateTime buchungsdatum, OffenerPosten offenerPosten, string buchungsText, decimal betragLeitwaehrung,
            InterneBank interneBank, decimal diffBetragLeitwaehrung, Konto diffKonto)
        {

        }

        /// <summary> 
        /// Virtuelle Methode für das Verbuchenr einer Position. 
        /// Hier können interne Kurzinformationen in Bezug auf Verbucht gesetzt werden
        /// 
        /// </summary>
        /// <param name="positionDetail">die Position den Kontoauszuges die verbucht wurde</param>
        /// <param name="beleg">der verbuche Buchungs-Beleg</param>
        /// <param name="verbucht">die Verbuchung war erfolgreich</param>
        protected virtual void VerbuchtSetzen(KontoauszugPositionDetail positionDetail, Beleg beleg, bool verbucht)
        {
            // VerbuchenLetzterBeleg can be given a null position when no line was processed, so
            // that case is ignored.
            if (positionDetail == null)
                return;

            // The key must already exist; it is created in the first loop of PositionenVerbuchen,
            // and the indexer would throw otherwise.
            this.verbuchenResultate[positionDetail.PositionDetailID].Verbucht = verbucht;
        }

        protected void ErrMsgSetzen(string positionDetailID, string text)
        {
            // Overwrites any earlier message for the same ID, so only the last error recorded for
            // a line is kept.
            this.verbuchenResultate[positionDetailID].ErrorMessage = text;
        }
    }
}
