/*
 * Totals VAT per tax rate over the bookings that a user filter selects. BerechneMehrwertsteuer
 * adds criteria for VAT fixing, booking date and tax rate to a cloned filter. On one database
 * connection it then reads the taxation mode, the rounding-to-five setting, all tax rates and the
 * matching bookings. It sign-normalises each booking, splits it into booked and recalculated net
 * and tax, and adds it to the result for its tax rate ID. A final pass derives each rate's tax
 * from the summed booked net. The settable properties only take effect when the filter is built,
 * so they must be set before the call.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Business;
using Belvara.Components.DatumZeit;
using Belvara.Components.Exception;
using Belvara.Components.Filter;
using Belvara.DAL;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Utility;
using System.Collections.Generic;
using System.Linq;
using Belvara.Business.Properties;
using Belvara.Components.Configuration;
using Belvara.Components.Configuration.Mandate;
using Belvara.Components.Extension;

namespace Belvara.Business.Steuer
{
    public class MwstRechner
    {
        #region Constructor

        public MwstRechner(MandateConfiguration mandateConfiguration, IFilter filter)
        {
            MandateConfiguration = mandateConfiguration;
            Filter = filter;
            // By default VAT fixing is left out of the query; MwstFixierNummer only matters once
            // MwstFixierungIgnorieren is set to false.
            MwstFixierungIgnorieren = true;
            MwstFixierNummer = Constants.NullMwstFixierNummer;
            BuchungsDatumFilter = DateRange.MaximumRange;
        }

        #endregion

        #region Public methods

        public Dictionary<string, MwstRechnerResultat> BerechneMehrwertsteuer()
        {
            // The criteria go onto the filter returned by CloneFilter, not directly onto Filter.
            var localFilter = FilterFactory.CloneFilter(Filter);
            AddFilterCriteria_MwstFixierung(localFilter);
            AddFilterCriteria_BuchungsDatumZeitUTC(localFilter);
            AddFilterCriteria_Steuersatz(localFilter);

            // All reads share this one DbAccess, which the using block disposes when it ends, also
            // when an exception is thrown.
            using (var dbAccess = DbAccessFactory.CreateDbAccess(MandateConfiguration))
            {
                var besteuerungsArt = GetBesteuerungsArt(dbAccess);
                var steuerBetraegeAufFuenferRunden = GetSteuerBetraegeAufFuenferRunden(dbAccess);
                var steuersaetze = GetSteuersaetze(dbAccess);
                var buchungen = GetBuchungen(localFilter, dbAccess);
                // ToDictionary throws if two tax rates share an ID.
                var steuersatzDictionary = steuersaetze.ToDictionary(steuersatz => steuersatz.SteuersatzID);
                var resultDictionary = new Dictionary<string, MwstRechnerResultat>();

                foreach (var buchung in buchungen)
                {
                    // Checked per booking, so a single tax-only booking under flat-rate taxation
                    // aborts the whole run, and no partial result is returned.
                    ThrowIfNurSteuerBuchungAndPauschalBesteuerung(besteuerungsArt, buchung);
                    var steuersatzID = buchung.SteuersatzID;
                    var steuersatz = GetSteuersatz(buchung, steuersatzDictionary);
                    InitializeNettoAndSteuerBetrag(buchung, steuersatz, out var nettoBetragLeitwaehrung, out var steuerBetragLeitwaehrung);
                    CalculateNettoAndSteuerBetrag(steuersatz, buchung.BuchungsTyp, nettoBetragLeitwaehrung, steuerBetragLeitwaehrung, steuerBetraegeAufFuenferRunden,
                        out var nettoBetragLeitwaehrungVerbucht, out var steuerBetragLeitwaehrungVerbucht, out var nettoBetragLeitwaehrungBerechnet, out var steuerBetragLeitwaehrungBerechnet);
                    AddToResultDictionary(resultDictionary, steuersatzID, nettoBetragLeitwaehrungVerbucht, steuerBetragLeitwaehrungVerbucht, nettoBetragLeitwaehrungBerechnet, steuerBetragLeitwaehrungBerechnet);
                }

                // The Emwst tax is computed once per rate from the summed booked net, not per
                // booking, so rounding applies to the total. Every key came from a booking whose
                // rate GetSteuersatz found, so the indexer below cannot miss.
                foreach (var result in resultDictionary.Values)
                {
                    var steuersatz = steuersatzDictionary[result.SteuersatzID];
                    result.SteuerBetragLeitwaehrungBerechnetEmwst = SteuerRechner.SteuerBetragAusNettoBetragMitRunden(result.NettoBetragLeitwaehrung, steuersatz, false, besteuerungsArt);
                }

                return resultDictionary;
            }
        }

        /// <summary>
        /// Die MandateConfiguration über die auf die Datenbank zugegriffen wird.
        /// </summary>
        public MandateConfiguration MandateConfiguration { get; private set; }

        /// <summary>
        /// Der Filter (als anwenderspezifische Sicht auf die Daten) mit dem die Buchungen ausgewählt werden.
        /// </summary>
        public IFilter Filter { get; private set; }

        /// <summary>
        /// When false, the filter gets a VAT fixing criterion with MwstFixierNummer as both its
        /// from-value and its to-value.
        /// </summary>
        public bool MwstFixierungIgnorieren { get; set; }
        public int MwstFixierNummer { get; set; }
        /// <summary>
        /// Only applied when at least one end of the range is closed.
        /// </summary>
        public DateRange BuchungsDatumFilter { get; set; }

        #endregion

        #region Filter

        /// <summary>
        /// Any fixing criterion from the user filter is removed first, so the filter carries the
        /// one built here.
        /// </summary>
        private void AddFilterCriteria_MwstFixierung(IFilter filter)
        {
            if (MwstFixierungIgnorieren)
            {
                return;
            }
            RemoveFilterCriteriaIfExists(filter, FilterBuchungCriteriaID.MwstFixierung);
            var criteria = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.MwstFixierung, MwstFixierNummer, MwstFixierNummer);
            filter.CriteriaList.Add(criteria);
        }

        private void AddFilterCriteria_BuchungsDatumZeitUTC(IFilter filter)
        {
            // A range open at both ends adds nothing and leaves any date criterion from the user
            // filter in place.
            if (BuchungsDatumFilter.IstNachUntenOffen && BuchungsDatumFilter.IstNachObenOffen)
            {
                return;
            }
            // An existing date criterion is replaced. An open end is passed as null, so a range
            // open below yields a criterion with only a to-value.
            RemoveFilterCriteriaIfExists(filter, FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon);
            BuchungsDatumFilter.GetReweDatesUTC(out var buchungsdatumzeitUtcVon, out var buchungsdatumzeitUtcBis);
            object buchungsdatumzeitUtcVonObject = null;
            object buchungsdatumzeitUtcBisObject = null;
            if (!BuchungsDatumFilter.IstNachUntenOffen)
            {
                buchungsdatumzeitUtcVonObject = buchungsdatumzeitUtcVon;
            }
            if (!BuchungsDatumFilter.IstNachObenOffen)
            {
                buchungsdatumzeitUtcBisObject = buchungsdatumzeitUtcBis;
            }
            var criteria = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon, buchungsdatumzeitUtcVonObject, buchungsdatumzeitUtcBisObject);
            filter.CriteriaList.Add(criteria);
        }

        /// <summary>
        /// Die Abfrage nach dem Steuersatz stellt sicher, dass wir nur Buchungen erhalten, die einen Steuersatz haben.
        /// </summary>
        private void AddFilterCriteria_Steuersatz(IFilter filter)
        {
            // User criteria on rate, MwstAkonto and HatEMwst are all removed; rate and MwstAkonto
            // get fixed values, while HatEMwst is not added again.
            RemoveFilterCriteriaIfExists(filter, FilterBuchungCriteriaID.SteuersatzID);
            RemoveFilterCriteriaIfExists(filter, FilterBuchungCriteriaID.MwstAkonto);
            RemoveFilterCriteriaIfExists(filter, FilterBuchungCriteriaID.HatEMwst);
            var criteria = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.SteuersatzID, string.Empty);
            filter.CriteriaList.Add(criteria);
            criteria = FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.MwstAkonto, false);
            filter.CriteriaList.Add(criteria);
        }

        /// <summary>
        /// Removes at most one criterion per call, the one SearchFilterCriteria finds for the ID;
        /// if it finds none, the filter stays unchanged.
        /// </summary>
        private void RemoveFilterCriteriaIfExists(IFilter filter, FilterBuchungCriteriaID criteriaID)
        {
            var criteria = FilterUtility.SearchFilterCriteria(filter, (int)criteriaID);
            if (criteria != null)
            {
                filter.CriteriaList.Remove(criteria);
            }
        }

        #endregion

        #region DB Access

        private static BesteuerungsArt GetBesteuerungsArt(DbAccess dbAccess)
        {
            var einstellungFinder = DalObjectFactory.CreateEinstellungFinder(dbAccess);
            var einstellung = einstellungFinder.FindBySectionAndKey(EinstellungSection.Aktueller_Mandant, EinstellungKey.MwstAbrechnungNachPauschalSteuersatz);
            // Any value other than true falls back to NachVereinnahmtenEntgelten.
            if (einstellung.MwstAbrechnungNachPauschalSteuersatz == true)
            {
                return BesteuerungsArt.Pauschalbesteuert;
            }
            return BesteuerungsArt.NachVereinnahmtenEntgelten;
        }

        private static bool GetSteuerBetraegeAufFuenferRunden(DbAccess dbAccess)
        {
            var einstellungFinder = DalObjectFactory.CreateEinstellungFinder(dbAccess);
            var einstellung = einstellungFinder.FindBySectionAndKey(EinstellungSection.Aktueller_Mandant, EinstellungKey.SteuerBetraegeAufFuenferRunden);
            return einstellung.SteuerBetraegeAufFuenferRunden;
        }

        private static Steuersaetze GetSteuersaetze(DbAccess dbAccess)
        {
            var steuersatzFinder = DalObjectFactory.CreateSteuersatzFinder(dbAccess);
            return steuersatzFinder.FindAll(true);
        }

        private static List<Buchung> GetBuchungen(IFilter localFilter, DbAccess dbAccess)
        {
            var buchungFinder = DalObjectFactory.CreateBuchungFinder(dbAccess);
            return buchungFinder.FindAll(localFilter);
        }

        #endregion

        #region Rechnen

        /// <summary>
        /// Initialisiert die temporären Variablen für den Netto- und Steuer-Betrag der Ursprungsbuchung.
        /// Definiert werden diese temporären Werte aus den entsprechenden Netto- und Steuerbetrag-Feldern
        /// der Buchung. Ist die Buchung vom Typ Steuerbuchung, werden diese Werte vertauscht.
        /// Führt der Steuersatz auf ein Habenkonto oder ist die Buchung eine Habenbuchung, wird das Vorzeichen jeweils umgekehrt.
        /// </summary>
        private void InitializeNettoAndSteuerBetrag(Buchung buchung, Steuersatz steuersatz, out decimal nettoBetragLeitwaehrung, out decimal steuerBetragLeitwaehrung)
        {
            // For a tax-only booking the two stored amounts trade places, so the value later
            // treated as the tax amount comes from the booking's net field.
            if (BuchungsTyp.Steuerbuchung == buchung.BuchungsTyp)
            {
                nettoBetragLeitwaehrung = buchung.SteuerBetragLeitwaehrung;
                steuerBetragLeitwaehrung = buchung.NettoBetragLeitwaehrung;
            }
            else
            {
                nettoBetragLeitwaehrung = buchung.NettoBetragLeitwaehrung;
                steuerBetragLeitwaehrung = buchung.SteuerBetragLeitwaehrung;
            }

            // A rate without a tax account skips the account-based sign flip.
            var steuerKonto = GetSteuerKonto(steuersatz);
            if (steuerKonto != null && steuerKonto.IstHabenKonto)
            {
                nettoBetragLeitwaehrung = -nettoBetragLeitwaehrung;
                steuerBetragLeitwaehrung = -steuerBetragLeitwaehrung;
            }

            // The two flips can cancel: a credit booking on a rate whose tax account is a credit
            // account keeps its stored signs.
            if (buchung.IstHabenBuchung)
            {
                nettoBetragLeitwaehrung = -nettoBetragLeitwaehrung;
                steuerBetragLeitwaehrung = -steuerBetragLeitwaehrung;
            }
        }

        private Steuersatz GetSteuersatz(Buchung buchung, Dictionary<string, Steuersatz> steuersatzDictionary)
        {
            var steuerSatzID = buchung.SteuersatzID;
            // A booking that points at an unknown rate ID is logged and aborts the whole run.
            if (!steuersatzDictionary.TryGetValue(steuerSatzID, out var steuersatz))
            {
                var errorMessage = $"Buchung references an invalid Steuersatz, beleg nummer = {buchung.BelegNummer}, position = {buchung.Position}, steuersatz ID = {steuerSatzID }";
                DravaLio.DravaLio.GetLogger(GetType()).Error(errorMessage);
                throw new InvalidReferenceException(errorMessage);
            }
            return steuersatz;
        }

        private Konto GetSteuerKonto(Steuersatz steuersatz)
        {
            return steuersatz.SteuerKonto;
        }

        private void CalculateNettoAndSteuerBetrag(
            Steuersatz steuersatz, BuchungsTyp buchungsTyp,
            decimal nettoBetragLeitwaehrungPhysikalisch, decimal steuerBetragLeitwaehrungPhysikalisch, bool steuerBetragAufFuenferRunden,
            out decimal nettoBetragLeitwaehrungVerbucht, out decimal steuerBetragLeitwaehrungVerbucht,
            out decimal nettoBetragLeitwaehrungBerechnet, out decimal steuerBetragLeitwaehrungBerechnet)
        {
            // Normal booking: the booked amounts are kept as they are, and the recalculated split
            // comes from their sum. Example: net 100 and tax 7.70 give brutto 107.70; the tax is
            // recomputed from that with the rate, and the net is what remains. So the recalculated
            // net plus tax always equals the brutto.
            if (BuchungsTyp.Steuerbuchung != buchungsTyp)
            {
                // Normale Buchung
                var brutto = nettoBetragLeitwaehrungPhysikalisch + steuerBetragLeitwaehrungPhysikalisch;
                var steuerBetragLeitwaehrung = SteuerRechner.SteuerBetragAusBruttoBetragMitRunden(brutto, steuersatz, steuerBetragAufFuenferRunden);
                var nettoBetragLeitwaehrung = brutto - steuerBetragLeitwaehrung;
                nettoBetragLeitwaehrungVerbucht = nettoBetragLeitwaehrungPhysikalisch;
                steuerBetragLeitwaehrungVerbucht = steuerBetragLeitwaehrungPhysikalisch;
                nettoBetragLeitwaehrungBerechnet = nettoBetragLeitwaehrung;
                steuerBetragLeitwaehrungBerechnet = steuerBetragLeitwaehrung;
            }
            else
            {
                // Steuerbuchung
                decimal nettoBetragLeitwaehrung;
                // Tax-only booking: the booked and the recalculated values are the same, using a
                // net derived from the tax amount. A rate factor of 0 sets the net to 0 without
                // calling the derivation.
                if (0 == steuersatz.SteuersatzFaktor)
                {
                    nettoBetragLeitwaehrung = 0;
                }
                else
                {
                    nettoBetragLeitwaehrung = SteuerRechner.NettoBetragAusSteuerBetragMitRunden(steuerBetragLeitwaehrungPhysikalisch, steuersatz, steuerBetragAufFuenferRunden);
                }
                nettoBetragLeitwaehrungVerbucht = nettoBetragLeitwaehrung;
                steuerBetragLeitwaehrungVerbucht = steuerBetragLeitwaehrungPhysikalisch;
                nettoBetragLeitwaehrungBerechnet = nettoBetragLeitwaehrung;
                steuerBetragLeitwaehrungBerechnet = steuerBetragLeitwaehrungPhysikalisch;
            }
        }

        #endregion

        /// <summary>
        /// Booked and recalculated amounts are summed in separate fields. The first booking for a
        /// rate ID creates its entry with all values at zero.
        /// </summary>
        private void AddToResultDictionary(Dictionary<string, MwstRechnerResultat> resultDictionary, string steuersatzID, decimal nettoBetragLeitwaehrung, decimal steuerBetragLeitwaehrung, decimal nettoBetragLeitwaehrungBerechnet, decimal steuerBetragLeitwaehrungBerechnet)
        {
            if (!resultDictionary.TryGetValue(steuersatzID, out var result))
            {
                result = new MwstRechnerResultat
                {
                    SteuersatzID = steuersatzID,
                    NettoBetragLeitwaehrung = 0.0M,
                    NettoBetragLeitwaehrungBerechnet = 0.0M,
                    SteuerBetragLeitwaehrung = 0.0M,
                    SteuerBetragLeitwaehrungBerechnet = 0.0M
                };
                resultDictionary[steuersatzID] = result;
            }
            result.NettoBetragLeitwaehrung += nettoBetragLeitwaehrung;
            result.NettoBetragLeitwaehrungBerechnet += nettoBetragLeitwaehrungBerechnet;
            result.SteuerBetragLeitwaehrung += steuerBetragLeitwaehrung;
            result.SteuerBetragLeitwaehrungBerechnet += steuerBetragLeitwaehrungBerechnet;
        }

        /// <summary>
        /// Only flat-rate taxation rejects tax-only bookings; the message names document number,
        /// position and account.
        /// </summary>
        private void ThrowIfNurSteuerBuchungAndPauschalBesteuerung(BesteuerungsArt besteuerungsArt, Buchung buchung)
        {
            if (BesteuerungsArt.Pauschalbesteuert == besteuerungsArt)
            {
                if (BuchungsTyp.Steuerbuchung == buchung.BuchungsTyp)
                {
                    var errorMessage = string.Format(Resources.MwstRechner_NurSteuerBuchungNotAllowedWhenPauschalBesteuerung, buchung.BelegNummer, buchung.Position, buchung.KontoID);
                    DravaLio.DravaLio.GetLogger(GetType()).Error(errorMessage);
                    throw new InvalidDataException(errorMessage);
                }
            }
        }

    }
}
