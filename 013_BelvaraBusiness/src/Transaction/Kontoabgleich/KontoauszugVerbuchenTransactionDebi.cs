using Belvara.Business.Domain;
using Belvara.Business.Extension;
using Belvara.Business.Transaction.Helper;
using Belvara.Components;
using Belvara.Components.Configuration.Mandate;
using System;
using System.Globalization;
using System.Linq;

namespace Belvara.Business.Transaction.Kontoabgleich
{
    /// <summary>
    /// Geschäftstransaktionenklasse KontoauszugVerbuchen Personenkonto Debitor
    /// </summary>
    public class KontoauszugVerbuchenTransactionDebi : KontoauszugVerbuchenTransaction
    {

        #region "Constructors"

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="mandateConfiguration">die Mandantenkonfiguration</param>
        /// <param name="positionDetailIDs">Die DetailPositionsliste</param>
        /// <param name="opRestschuldVerbuchen">der Modus für die Differenzen die bei den Debitorischen Offenen Posten bleiben</param>
        public KontoauszugVerbuchenTransactionDebi(MandateConfiguration mandateConfiguration, System.Collections.Generic.List<string> positionDetailIDs, OpRestschuldVerbuchen opRestschuldVerbuchen)
            : base(mandateConfiguration, positionDetailIDs, opRestschuldVerbuchen, NebenbuecherTyp.Debitoren)
        {
        }

        /// <summary>
        /// Handles a single line with a chosen open item; it is fixed to the debtor subledger, like
        /// the list constructor.
        /// </summary>
        public KontoauszugVerbuchenTransactionDebi(MandateConfiguration mandateConfiguration, string positionDetailID, string openItemId, OpRestschuldVerbuchen opRestschuldVerbuchen)
            : base(mandateConfiguration, positionDetailID, openItemId, opRestschuldVerbuchen, NebenbuecherTyp.Debitoren)
        {
        }

        #endregion

        /// <summary> 
        /// prüfe die Eingabedaten 
        /// </summary>
        protected override void CheckInputDaten()
        {
            // The base checks run first, so the error for missing IDs or data-load messages takes
            // precedence over an unsupported mode.
            base.CheckInputDaten();

            // Only these four modes are accepted; any other value, such as an undefined cast,
            // aborts before anything is posted.
            switch (this.opRestschuldVerbuchen)
            {
                case OpRestschuldVerbuchen.KeineErfassung:
                case OpRestschuldVerbuchen.BeiVollstaendigemAusgleichErfassen:
                case OpRestschuldVerbuchen.BeiNegativerBuchungErfassen:
                case OpRestschuldVerbuchen.BeiPositiverBuchungErfassen:
                    break;
                default:
                    base.AbortAndThrow(Belvara.Business.Properties.Resources.KontoauszugVerbuchen_ModusRestbetragNichtUnterstuetzt);
                    break;
            }
        }

        /// <summary>
        /// nurAbschluss is always forced to false, so debtor lines are always worked out and built
        /// in full and never get only a closing call.
        /// </summary>
        protected override void TryVerbuchenBeleg(KontoauszugPosition position, KontoauszugPositionDetail positionDetail, InterneBank interneBank, ref Beleg beleg, bool nurAbschluss = false)
        {
            base.TryVerbuchenBeleg(position, positionDetail, interneBank, ref beleg, false);
        }

        /// <summary>
        /// Left empty because each debtor voucher is already saved within its own line's call, so
        /// nothing is left over at the end.
        /// </summary>
        protected override void VerbuchenLetzterBeleg(KontoauszugPositionDetail positionDetail, ref Beleg beleg)
        {

        }

        #region "Buchungsmethoden"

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
        protected override void FillBeleg(KontoauszugVerbuchenTransactionHelper.BelegAufbauArt aufbauart,
            ref Beleg beleg, decimal diffBetragLeitwaehrung, decimal neuerOpSaldo, DateTime buchungsdatum,
            OffenerPosten offenerPosten, string buchungsText, decimal betragLeitwaehrung, InterneBank interneBank,
            Konto diffKonto, out bool belegverbuchen)
        {
            // Defaults to true, and only the KeineBuchung case and unknown kinds reset it to
            // false, which stops the voucher from being saved.
            belegverbuchen = true;

            // The aufbauart passed in is ignored and replaced; the kind depends only on the
            // difference, the new open-item balance and the mode for the remaining amount.
            aufbauart = new KontoauszugVerbuchenTransactionHelper().GetBelegAufbauart(diffBetragLeitwaehrung,
                   neuerOpSaldo, this.opRestschuldVerbuchen);

            switch (aufbauart)
            {
                case KontoauszugVerbuchenTransactionHelper.BelegAufbauArt.KeineBuchung:
                    belegverbuchen = false;
                    return;
                // ---------------------------------------------------------------------------
                case KontoauszugVerbuchenTransactionHelper.BelegAufbauArt.KeineDifferenz:
                case KontoauszugVerbuchenTransactionHelper.BelegAufbauArt.MitDifferenz:
                    {
                        this.BelegAufbauen(aufbauart, ref beleg, buchungsdatum, offenerPosten, buchungsText, betragLeitwaehrung,
                            interneBank, diffBetragLeitwaehrung, diffKonto);
                    }
                    break;
                // ------------------------------------------------------------------
                default:
                    belegverbuchen = false;
                    return;
            }
        }
        /// <summary> 
        /// Baue den Beleg ggf. auf unter Hilfenahme der Daten im BusinessDataCollectors um später die Verbuchung 
        /// 
        /// </summary>
        /// <param name="aufbauart">die Aufbauart für die Buchung</param>
        /// <param name="beleg">der beleg der mittels new Beleg() zu instanziieren ist</param>
        /// <param name="diffBetragLeitwaehrung">ein Skontobetrag oder Erlösminderungsbetrag</param>
        protected override void BelegAufbauen(KontoauszugVerbuchenTransactionHelper.BelegAufbauArt aufbauart,
            ref Beleg beleg, DateTime buchungsdatum, OffenerPosten offenerPosten, string buchungsText,
            decimal betragLeitwaehrung, InterneBank interneBank, decimal diffBetragLeitwaehrung, Konto diffKonto)
        {
            // A new voucher is always created for each line, replacing whatever the caller passed
            // in, so two lines never share one voucher.
            beleg = new Beleg();
            beleg.BelegGruppe = this.dataCollector.BelegGruppe;
            beleg.BuchungsDatum = buchungsdatum;
            beleg.BuchungsUrsprung = offenerPosten.NebenbuecherTyp.ToBuchungsUrsprung();
            var belegComposer = BusinessObjectFactoryRegistry.BusinessObjectFactory.CreateBelegComposer(base.TransactionContext.DbAccess, beleg);

            if (aufbauart == KontoauszugVerbuchenTransactionHelper.BelegAufbauArt.KeineDifferenz)
            {
                // No difference: a single open-item payment voucher against the bank's
                // general-ledger account, in the lead currency.
                belegComposer.CreateOPZahlungsBeleg(offenerPosten, buchungsText, betragLeitwaehrung, WaehrungTyp.Leitwaehrung, interneBank.FibuKontoID /* verbindungskonto */);
            }
            else
            {
                // The open item is cleared with payment plus difference. Example: payment 98,
                // discount 2, so the open item gets 100, the bank 98 and the discount account 2,
                // each on the opposite side.
                Buchung opBuchung = belegComposer.CreateOPZahlungsBuchung(offenerPosten, buchungsText, betragLeitwaehrung + diffBetragLeitwaehrung);
                belegComposer.CreateFibuBuchungAutoSteuer(interneBank.FibuKontoID, opBuchung.SollHaben /* verbindungskonto */.Umkehren(), buchungsText, betragLeitwaehrung);

                // If there is no difference account, only the bank line opposes the open-item
                // line, and the amounts then match only when the difference is 0.
                if (diffKonto != null)
                    belegComposer.CreateFibuBuchungAutoSteuer(diffKonto.KontoID, opBuchung.SollHaben.Umkehren(), buchungsText, diffBetragLeitwaehrung);
            }
        }

        /// <summary> 
        /// verbuche einen zuvoriger aufgebauten Beleg
        /// </summary>
        /// <param name="beleg">der beleg der mittels new Beleg() zu instanziieren ist</param>
        /// <param name="offenerPosten">der zu buchende offene Posten</param>
        /// <param name="positionDetail">die Position des Kontoauszug die in die Belegverbuchung einbezogen werden soll</param>
        protected override void VerbuchenBeleg(ref Beleg beleg, OffenerPosten offenerPosten, KontoauszugPositionDetail positionDetail)
        {
            // Nothing to save when no voucher was built, so the line's result stays marked as not
            // posted.
            if (beleg == null)
                return;

            using (var insertBelegTransaction = new InsertBelegTransaction(this, base.TransactionContext.DbAccess, beleg))
            {
                // The voucher number range must be set before the child transaction runs, which is
                // where the number is assigned.
                insertBelegTransaction.BelegNummernkreisID = this.dataCollector.BelegNummerkreisId;

                base.ExecuteChildTransaction(insertBelegTransaction);

                // A line counts as posted only if the saved voucher really has postings.
                if (beleg.AnzahlBuchungen > 0)
                    VerbuchtSetzen(positionDetail, beleg, true);
            }

            // Cleared so that the next line can never save this voucher a second time.
            beleg = null;
        }

        /// <summary> 
        /// Virtuelle Methode für das Verbuchenr einer Position. 
        /// Hier können interne Kurzinformationen in Bezug auf Verbucht gesetzt werden
        /// 
        /// </summary>
        /// <param name="positionDetail">die Position den Kontoauszuges die verbucht wurde</param>
        /// <param name="beleg">der verbuche Buchungs-Beleg</param>
        /// <param name="verbucht">die Verbuchung war erfolgreich</param>
        protected override void VerbuchtSetzen(KontoauszugPositionDetail positionDetail, Beleg beleg, bool verbucht)
        {
            if (positionDetail == null)
                return;

            if (beleg != null)
            {
                // The number is read after the insert, so the number assigned by the child
                // transaction is written to the statement line.
                int belegNr = beleg.BelegNummer;

                positionDetail.KontoabgleichStatus = KontoabgleichStatus.Verbucht;
                positionDetail.BelegNummer = belegNr;

                try
                {
                    // If the line is not in the sorted list or has no person account, the
                    // expression throws; the account holder is then set to empty and posting is
                    // not blocked.
                    positionDetail.Kontoinhaber = base.dataCollector.SortedVerbuchPositionen.FirstOrDefault(posi => posi.KontoauszugPositionDetail.PositionDetailID == positionDetail.PositionDetailID).PersonenKonto.Bezeichnung;
                }
                catch (Exception)
                {
                    positionDetail.Kontoinhaber = string.Empty;
                }
            }

            // The result is always marked as posted, whatever the verbucht argument says.
            base.VerbuchtSetzen(positionDetail, beleg, true);
        }
        #endregion

        /// <summary> 
        /// Baue den Buchungstext zusammen unter Hinzunahme von Bruttobetrag des Offenen Postens,
        /// den Rechnungstext des Offenen Postens, des Skontosatzes falls er vorhanden ist,
        /// der Bezeichnung des Personenkontos (Lieferantenname, Kundenname о.ä.) und der Aufmonierungstexten
        /// aus der Finanzbuchhaltung.
        /// </summary>
        /// <param name="offenerPosten">zu betrachtenden Offenen Posten</param>
        /// <param name="personenKonto">der Personenkonto zum Offenen Posten</param>
        /// <returns>der Buchungstext zum Buchungssatz</returns>
        protected override string BuchungstextGenerieren(OffenerPosten offenerPosten, Personenkonto personenKonto)
        {
            // The configured text can hold $1 to $4 placeholders; if no text is configured, the
            // open item's own posting text is used.
            string buchungsText = dataCollector.BuchungsText;

            if (!string.IsNullOrWhiteSpace(buchungsText))
            {
                // vergebe die Referenzen im Buchungstext
                //$1	Kurzbezeichnung des Debitorenkontos		                CDEBI.CDEBITOR	      =	Tabelle Debitor Feld KURZNAME
                //$2	Matchcode des Debitors			                            CDEBI.CDEBIMAT	    	=	Tabelle Debitor Feld MATCHCODE
                //$3	Rechnungsnummer				                                  OHEA.CREBR	      	=	Tabelle OP-Rechnungsdaten Feld REBNR	
                //$4	interne Debitorennummer			                              CDEBI.KDEBI	      	=	Tabelle Debitor Feld DEBINR
                buchungsText = buchungsText.Replace("$1", personenKonto.Kurzname);
                // $2 is always removed, so a matchcode never appears in the text.
                buchungsText = buchungsText.Replace("$2", string.Empty);
                buchungsText = buchungsText.Replace("$3", offenerPosten.OpID);
                // Formatted with the invariant culture, so the number's text does not depend on
                // the server's regional settings.
                buchungsText = buchungsText.Replace("$4", personenKonto.PkID.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                buchungsText = offenerPosten.BuchungsText;
            }

            return buchungsText;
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
        protected override bool DifferenzBetraegeAnalysieren(KontoauszugPositionDetail positionDetail, OffenerPosten offenerPosten, 
            DateTime buchungsdatum, decimal buchungsBetragLeitwaehrung, ref decimal diffBetragLeitwaehrung, ref Konto diffKonto, ref decimal neuerOpSaldo, 
            ref string message, ref decimal skontoBetrag, ref decimal erloesminderungsBetrag)
        {
            KontoauszugVerbuchenTransactionHelper helper = new KontoauszugVerbuchenTransactionHelper();
            try
            {
                // Any error from the calculation, such as a missing payment term, is recorded as
                // this line's message, and the line is skipped.
                helper.BuchungsBetraegeErmitteln(opRestschuldVerbuchen, dataCollector.Zahlungsbedingung(offenerPosten.ZahlungsbedingungID),
                    dataCollector.SkontoBetraegeAufFuenferRunden, dataCollector.ErloesminderungsLimit,
                    offenerPosten.BruttoSaldoLeitwaehrung, buchungsBetragLeitwaehrung, offenerPosten.RechnungsDatum, buchungsdatum,
                    out skontoBetrag, out erloesminderungsBetrag, out neuerOpSaldo);
            }
            catch (Exception ex)
            {
                message = ex.Message;
                ErrMsgSetzen(positionDetail.PositionDetailID, message);
                return false;
            }

            // A discount needs a discount account; if the configured ID is empty or unknown, the
            // line stops with an error.
            if (skontoBetrag != decimal.Zero)
            {
                diffBetragLeitwaehrung = skontoBetrag;

                if (!string.IsNullOrWhiteSpace(dataCollector.DebiSkontoKontoID))
                    diffKonto = dataCollector.Konto(dataCollector.DebiSkontoKontoID);

                if (diffKonto == null)
                {
                    message = string.Format(Belvara.Business.Properties.Resources.KontoauszugVerbuchen_SkontoKontoNotExist, dataCollector.DebiSkontoKontoID);
                    ErrMsgSetzen(positionDetail.PositionDetailID, message);
                    return false;
                }
            }

            // This check comes after the discount check, so if both amounts are non-zero the
            // write-off replaces the discount amount and keeps the discount account already found.
            if (erloesminderungsBetrag != decimal.Zero)
            {
                diffBetragLeitwaehrung = erloesminderungsBetrag;

                if (!string.IsNullOrWhiteSpace(dataCollector.DebiErloesminderungKontoID))
                    diffKonto = dataCollector.Konto(dataCollector.DebiErloesminderungKontoID);

                if (diffKonto == null)
                {
                    message = string.Format(Belvara.Business.Properties.Resources.KontoauszugVerbuchen_ErloesminderungKontoNotExist, dataCollector.DebiErloesminderungKontoID);
                    ErrMsgSetzen(positionDetail.PositionDetailID, message);
                    return false;
                }
            }

            // The difference stays 0 when neither a discount nor a write-off applies, and the
            // voucher kind then depends only on the new open-item balance.
            return true;
        }
    }
}
