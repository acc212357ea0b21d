/*
 * Repairs denormalized data of debtor and creditor person accounts and their linked addresses
 * while the books are rebuilt. Reads and error reporting go through the model and controller
 * passed in. SyncPersonenKonto recomputes ledger type, booking counts, totals and the
 * carry-forward balance from bookings and open items. The address and KorrigiereInkonsistente
 * methods relink, copy or fill address, bank and contact data. Most changes stay on the in-memory
 * Personenkonto until UpdatePersonenkonto writes a dirty account, while SyncAdress and the bank
 * repair write at once. IsRunning lets a caller stop the loops, and FixedRowsCounter counts
 * accounts fixed by the two Sync methods that take isKreditor.
 */
using Belvara.Business.Domain;
using Belvara.Business.ExternalAddress;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Utility;
using Belvara.DAL;
using Belvara.DAL.Database.Finder.Common;
using Belvara.DAL.Database.Writer.Common;
using Belvara.DAL.DbAccess;
using Belvara.DAL.Finder;
using Belvara.DAL.Writer;
using Belvara.Business.Extension;
using System;
using Belvara.Business.Properties;
using System.Linq;

namespace Belvara.Business.BuecherNeuAufbauen
{
    /// <summary>
    /// Klasse zur Synchronisierung von denormalisierten Daten in den PersonenKonten.
    /// </summary>
    internal class PersonenkontoUpdater
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="controller">Controller, der diese Instanz aufruft.</param>
        /// <param name="model">Model, der diese Instanz aufruft.</param>
        public PersonenkontoUpdater(BuecherNeuAufbauenController controller, BuecherNeuAufbauenModel model)
        {
            // The controller receives every error report raised here. The model supplies bookings,
            // open items, addresses, settings and the database access.
            this.controller = controller;
            this.model = model;
        }


        /// <summary>
        /// Controller
        /// </summary>
        private BuecherNeuAufbauenController controller;


        /// <summary>
        /// Model
        /// </summary>
        private BuecherNeuAufbauenModel model;


        /// <summary>
        /// Gibt an, ob der Update-Job noch läuft.
        /// </summary>
        public bool IsRunning { get; set; }


        /// <summary>
        /// Die Anzahl von behobenen Zeilen.
        /// </summary>
        public int FixedRowsCounter { get; set; }


        /// <summary>
        /// Aktualisiert die denormalisierten Daten für das angegebene PersonenKonto.
        /// </summary>
        /// <param name="pkset">PersonenKonto</param>
        /// <param name="isKreditor">Gibt an, ob es sich bei diesem PersonenKonto um ein Kreditorenkonto handelt.</param>
        /// <returns>true, falls das PersonenKonto unwirksame Daten enthielt und aktualisiert wurde, sonst false.</returns>
        public bool SyncPersonenKonto(Personenkonto pkset, bool isKreditor)
        {
            // Works in three passes: ledger type and currency flag, then booking counts and
            // totals, then the carry-forward balance from open items. A stop through IsRunning
            // returns false and leaves FixedRowsCounter unchanged.
            var hasChanges = false;

            // The ledger type follows the account side: a credit (Haben) account becomes
            // Kreditoren and any other becomes Debitoren. The sign rules and balance formula below
            // read this corrected type.
            if (pkset.KontoIsHaben)
            {
                if (pkset.NebenbuecherTyp != NebenbuecherTyp.Kreditoren)
                {
                    pkset.NebenbuecherTyp = NebenbuecherTyp.Kreditoren;
                    hasChanges = true;
                }
            }
            else
                if (pkset.NebenbuecherTyp != NebenbuecherTyp.Debitoren)
                    {
                        pkset.NebenbuecherTyp = NebenbuecherTyp.Debitoren;
                        hasChanges = true;
                    }

            // The foreign-currency flag is aligned with whether the account has a currency.
            if (pkset.IstFremdwaehrungsPK != pkset.HasCurrency)
            {
                pkset.IstFremdwaehrungsPK = pkset.HasCurrency;
                hasChanges = true;
            }

            // Counters and sums start at zero, so an account with no counted bookings ends with
            // every figure at zero, and stored non-zero values are then corrected to zero.
            short anzahlSollBuchungen = 0;
            short anzahlHabenBuchungen = 0;
            short anzahlOffenePosten = 0;

            decimal totalSollBuchungenLeitwaehrung = default(decimal);
            decimal totalHabenBuchungenLeitwaehrung = default(decimal);
            decimal totalSollBuchungenFremdwaehrung = default(decimal);
            decimal totalHabenBuchungenFremdwaehrung = default(decimal);
            decimal saldoAktuellesJahr = default(decimal);

            var buchungen = model.ReadBuchungenByPkKey(pkset.PkID);
            // Only bookings from the subledger that matches isKreditor, plus main-ledger bookings,
            // are counted. Bookings of any other origin are skipped.
            var buchungsUrsprung = isKreditor ? BuchungsUrsprung.Kreditorenbuchhaltung : BuchungsUrsprung.Debitorenbuchhaltung;

            var buchungsCounter = 0;
            var buchungsWriter = DalObjectFactory.CreateDatabaseDomainObjectWriter(model.DbAccess);
            foreach (var buchung in buchungen)
            {
                // Checked before each booking, so a caller who clears IsRunning ends the loop. The
                // check after the loop then returns false and drops the partial sums, although
                // ledger-type and currency changes stay on the object.
                if (!IsRunning)
                {
                    break;
                }

                buchungsCounter++;

                if ((buchung.BuchungsUrsprung == buchungsUrsprung) || (buchung.BuchungsUrsprung == BuchungsUrsprung.Hauptbuchhaltung))
                {
                    //die Umsatzberechnung/Kontocheck in den Personenkonten orientiert sich an den
                    //Entstehungsbuchungen der OP's, ist diese in Hand nicht dementsprechend nach Ursprung gesetzt,
                    //werden die auszugleichenden Buchungen falsch berechnet
                    if (buchung.IstEntstehungsbuchungOP)
                    {
                        // Open-item origin bookings build the current-year amount. For Kreditoren
                        // a credit adds and a debit subtracts, and for Debitoren the reverse.
                        // Example: a creditor with a 200 credit and a 50 debit origin booking gets
                        // 150.
                        anzahlOffenePosten++;

                        if ((pkset.NebenbuecherTyp == NebenbuecherTyp.Kreditoren && buchung.IstHabenBuchung)
                            || (pkset.NebenbuecherTyp == NebenbuecherTyp.Debitoren && !buchung.IstHabenBuchung))
                        {
                            saldoAktuellesJahr += buchung.NettoBetragLeitwaehrung;
                        }
                        else
                        {
                            saldoAktuellesJahr -= buchung.NettoBetragLeitwaehrung;
                        }
                    }


                    //Ausgleichsbuchungen
                    if (buchung.IstHabenBuchung)
                    {
                        // Every counted booking, whether an origin booking or not, adds to the
                        // credit or debit count and to both sums. Local currency uses the net
                        // amount and foreign currency the gross amount.
                        anzahlHabenBuchungen++;
                        totalHabenBuchungenLeitwaehrung += buchung.NettoBetragLeitwaehrung;
                        totalHabenBuchungenFremdwaehrung += buchung.BruttoBetragFremdwaehrung;
                    }
                    else
                    {
                        anzahlSollBuchungen++;
                        totalSollBuchungenLeitwaehrung += buchung.NettoBetragLeitwaehrung;
                        totalSollBuchungenFremdwaehrung += buchung.BruttoBetragFremdwaehrung;
                    }
                }
            }
            if (!IsRunning)
            {
                return false;
            }

            // A change is detected by comparing each recomputed figure with the stored one, or by
            // an earlier step that already changed something.
            hasChanges = hasChanges
                || (pkset.AnzahlOffenePosten != anzahlOffenePosten)
                || (pkset.UmsatzAktuellesJahrLeitwaehrung != saldoAktuellesJahr);

            hasChanges = hasChanges
                || (pkset.AnzahlSollBuchungen != anzahlSollBuchungen)
                || (pkset.AnzahlHabenBuchungen != anzahlHabenBuchungen);

            hasChanges = hasChanges
                || (pkset.TotalSollBuchungenLeitwaehrung != totalSollBuchungenLeitwaehrung)
                || (pkset.TotalHabenBuchungenLeitwaehrung != totalHabenBuchungenLeitwaehrung);

            hasChanges = hasChanges
                || (pkset.TotalSollBuchungenFremdwaehrung != totalSollBuchungenFremdwaehrung)
                || (pkset.TotalHabenBuchungenFremdwaehrung != totalHabenBuchungenFremdwaehrung);

            // Once any difference is found, all recomputed counts and totals are assigned
            // together.
            if (hasChanges)
            {
                pkset.AnzahlOffenePosten = anzahlOffenePosten;
                pkset.UmsatzAktuellesJahrLeitwaehrung = saldoAktuellesJahr;

                pkset.AnzahlSollBuchungen = anzahlSollBuchungen;
                pkset.AnzahlHabenBuchungen = anzahlHabenBuchungen;

                pkset.TotalSollBuchungenLeitwaehrung = totalSollBuchungenLeitwaehrung;
                pkset.TotalHabenBuchungenLeitwaehrung = totalHabenBuchungenLeitwaehrung;

                pkset.TotalSollBuchungenFremdwaehrung = totalSollBuchungenFremdwaehrung;
                pkset.TotalHabenBuchungenFremdwaehrung = totalHabenBuchungenFremdwaehrung;
            }


            // Saldo-Vortrag WH           
            var offeneposten = model.ReadOpByPkId(isKreditor, pkset.PkID);

            // Sums the gross open-item balances in local and foreign currency for this account,
            // again stopping early when IsRunning is cleared.
            buchungsCounter = 0;
            decimal opSaldoLW = default(decimal);
            decimal opSaldoFW = default(decimal);
            foreach (var op in offeneposten)
            {
                if (!IsRunning)
                {
                    break;
                }

                opSaldoLW += op.BruttoSaldoLeitwaehrung;
                opSaldoFW += op.BruttoSaldoFremdwaehrung;

                buchungsCounter++;
            }
            if (!IsRunning)
            {
                return false;
            }

            decimal saldoWH;
            decimal saldoFW;

            // Uses the totals just written to pkset, so this step must come after the update
            // above. Example for Kreditoren: open items 500, credit total 300 and debit total 100
            // give 500 - 300 + 100 = 300. Debitoren swap the roles of the two totals.
            if (pkset.NebenbuecherTyp == NebenbuecherTyp.Kreditoren)
            {
                saldoWH = opSaldoLW - pkset.TotalHabenBuchungenLeitwaehrung + pkset.TotalSollBuchungenLeitwaehrung;
                saldoFW = opSaldoFW - pkset.TotalHabenBuchungenFremdwaehrung + pkset.TotalSollBuchungenFremdwaehrung;
            }
            else
            {
                saldoWH = opSaldoLW - pkset.TotalSollBuchungenLeitwaehrung + pkset.TotalHabenBuchungenLeitwaehrung;
                saldoFW = opSaldoFW - pkset.TotalSollBuchungenFremdwaehrung + pkset.TotalHabenBuchungenFremdwaehrung;
            }

            if ((saldoWH != pkset.SaldoVortragLeitwaehrung)
                || (saldoFW != pkset.SaldoVortragFremdwaehrung))
            {
                pkset.SaldoVortragLeitwaehrung = saldoWH;
                pkset.SaldoVortragFremdwaehrung = saldoFW;
                hasChanges = true;
            }

            //alte Kontobezeichnungen ebenfalls übernehmen
            if (string.IsNullOrEmpty(pkset.Bezeichnung))
            {
                // An empty current name is filled from the obsolete name field.
                pkset.Bezeichnung = pkset.BezeichnungObsolet;
                hasChanges = true;
            }

            if (hasChanges)
            {
                // The counter goes up once per account, however many values changed.
                FixedRowsCounter++;
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Aktualisiert die denormalisierten Daten in der verknüpften Adresse.
        /// </summary>
        /// <param name="pkset">PersonenKonto</param>
        /// <param name="isKreditor">Gibt an, ob es sich bei diesem PersonenKonto um ein Kreditorenkonto handelt.</param>
        /// <returns>true, falls das PersonenKonto unwirksame Daten enthielt und aktualisiert wurde, sonst false.</returns>
        public bool SyncPersonenKontoAdress(Personenkonto pkset, bool isKreditor)
        {
            // Returns true when the account was relinked by short name or its short name was
            // rewritten. The result of SyncAdress does not affect the return value.
            bool hasChanges = false;
            // GetOrAddAddress may first pull the address from the external source into the model.
            var adresse = GetOrAddAddress(pkset.AdresseID);
            if (adresse == null)
            {
                // When no address is found by ID, an address whose short code equals the account's
                // Kurzname is tried as a replacement.
                var adresseFuerKurzname = model.ReadAdresseByKuerzel(pkset.Kurzname);
                if (adresseFuerKurzname != null)
                {
                    // Relinking is refused when another account of the same kind has this
                    // Kurzname. The duplicate is reported and the account is left as is.
                    if (model.HasDuplicatePersonenkontoKurzname(isKreditor, pkset.Kurzname, pkset.PkID))
                    {
                        string error = string.Format(Resources.BuecherNeuAufb_PKsWithSameKurzname, pkset.PkID, pkset.Kurzname);
                        controller.RaisEventReportError(error);
                        return false;
                    }

                    //Adresse inkl. Beziehung zum PK korrigieren
                    pkset.AdresseID = adresseFuerKurzname.AdresseID;
                    // After relinking, the new address's fields are synced. This path returns true
                    // but does not increment FixedRowsCounter.
                    SyncAdress(pkset);
                    return true;
                }

                //PK protokollieren
                string errorMsg = string.Format(Belvara.Business.Properties.Resources.CanNotReadAdresse, pkset.PkID);
                // Found neither by ID nor by short name: the account is reported as unreadable and
                // false is returned.
                controller.RaisEventReportError(errorMsg);
                return false;
            }

            var kuerzel = adresse.AdresseKuerzel;
            if (pkset.Kurzname.CompareTo(kuerzel) != 0)
            {
                // The account's Kurzname takes at most the first 21 characters of the address
                // code. A code of 21 characters or fewer is copied whole, and a 30-character code
                // is cut to 21.
                pkset.Kurzname = kuerzel.Substring(0, kuerzel.Length < 22 ? kuerzel.Length : 21);
                hasChanges = true;
            }

            // Runs whether or not the short name changed. Any address fix is written by SyncAdress
            // itself.
            SyncAdress(pkset);

            if (hasChanges)
            {
                FixedRowsCounter++;
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Aktualisiert die denormalisierten Daten in der verknüpften Adresse.
        /// </summary>
        /// <param name="pkset">PersonenKonto</param>
        /// <returns>true, falls das PersonenKonto unwirksame Daten enthielt und aktualisiert wurde, sonst false.</returns>
        public bool SyncAdress(Personenkonto pkset)
        {
            bool hasChanges = false;

            var addressFinder = new DbAdresseFinder(model.DbAccess);
            // The address is read from the database through its own finder, not from the model's
            // list. A missing address returns false.
            var address = addressFinder.FindByAdresseID(pkset.AdresseID);
            if (address == null)
            {
                return false;
            }

            // Each empty current field (Firma, Zusatz1, Zusatz2, Strasse, PLZ, Ort) is filled from
            // its obsolete counterpart. Non-empty fields are kept.
            if (string.IsNullOrEmpty(address.Firma))
            {
                address.Firma = address.FirmaObsolet;
                hasChanges = true;
            }
            if (string.IsNullOrEmpty(address.Zusatz1))
            {
                address.Zusatz1 = address.Zusatz1Obsolet;
                hasChanges = true;
            }
            if (string.IsNullOrEmpty(address.Zusatz2))
            {
                address.Zusatz2 = address.Zusatz2Obsolet;
                hasChanges = true;
            }
            if (string.IsNullOrEmpty(address.Strasse))
            {
                address.Strasse = address.StrasseObsolet;
                hasChanges = true;
            }
            if (string.IsNullOrEmpty(address.PLZ))
            {
                address.PLZ = address.PLZObsolet;
                hasChanges = true;
            }
            if (string.IsNullOrEmpty(address.Ort))
            {
                address.Ort = address.OrtObsolet;
                hasChanges = true;
            }

            // Unlike the Personenkonto changes, the address is written immediately, but only when
            // a field was filled.
            if (hasChanges)
            {
                var addressWriter = new DbAdresseWriter(model.DbAccess);
                addressWriter.Update(address);
            }

            return hasChanges;
        }


        /// <summary>
        /// Default-Bankverbindung auf Personenebene fehlt, muss erstellt werden.
        /// </summary>
        /// <param name="personenkonto"></param>
        /// <param name="istKreditor"></param>
        public void KorrigiereInkonsistenteStandardBankverbindung(Personenkonto personenkonto, bool istKreditor)
        {
            // Builds a standard bank connection for the account's ledger type, writes it at once,
            // and then always reports the correction as an error event carrying the account ID.
            DebitorKreditor debitorKreditor = istKreditor ? DebitorKreditor.Kreditoren : DebitorKreditor.Debitoren;
            NebenbuecherTyp nebenbuecherTyp = debitorKreditor.ToNebenbuecherTyp();
            int pkID = personenkonto.PkID;

            Bankverbindung stdBankverbindung = debitorKreditor.CreateStandardBankverbindung(pkID);

            nebenbuecherTyp = debitorKreditor.ToNebenbuecherTyp();
            //BankverbindungWriter für jede Verabeitung neu erzeugen,
            //da z.B. nach der Ausführung der Nebenbücheraufbau via Datenbankfunktionen die geänderten Tabellen evtl. nicht neu erkannt werden.
            var bankverbindungWriter = DalObjectFactory.CreateBankverbindungWriter(model.DbAccess, nebenbuecherTyp);
            bankverbindungWriter.CreateStandardBankverbindung(stdBankverbindung);

            var eventArgs = new BuecherNeuAufbauenEventArgs();
            eventArgs.ErrorMessage = string.Format(Resources.BuecherNeuAufb_PKUpdater_StdBankVerb_ErrMsg1, personenkonto.PkID);
            controller.RaisEventReportError(eventArgs);
        }


        /// <summary>
        /// Vorbelegung der Kontaktperson und TelefonKontaktperson im Personenkonto
        /// nachträglich in der Erweiterung ergänzt und bereits angelegte NB-Daten
        /// müssen angepasst werden.
        /// </summary>
        /// <param name="personenkonto">Personenkonto</param>
        /// <param name="istKreditor">Gibt an, ob es sich bei diesem PersonenKonto um ein Kreditorenkonto handelt.</param>
        /// <returns></returns>
        internal bool KorrigiereInkonsistenteKontaktInfo(Personenkonto personenkonto, bool istKreditor)
        {
            bool hasChanges = false;

            // Settings are read on every call and passed to the finders for contacts and their
            // postal details.
            var einstellungen = DalObjectFactory.CreateEinstellungFinder(model.DbAccess).FindAll();
            var kontaktFinder = DalObjectFactory.CreateExternerKontaktFinder(model.DbAccess, einstellungen);
            var anschriftFinder = DalObjectFactory.CreateExterneAnschriftFinder(model.DbAccess, einstellungen);

            var kontaktID = string.Empty;
            KontaktTyp kontaktTyp = KontaktTyp.Unbekannt;
            // Debtor accounts look for a customer contact and creditor accounts for a supplier
            // contact on the account's address.
            if (istKreditor == false)
            {
                kontaktTyp = KontaktTyp.Kundenkontakt;
            }
            else
            {
                kontaktTyp = KontaktTyp.Lieferantenkontakt;
            }
            var kontakt = kontaktFinder.FindByAdresseID(personenkonto.AdresseID, kontaktTyp);
            if (kontakt != null)
            {
                kontaktID = kontakt.KontaktID;
            }

            // The name is first name and surname joined by a space. TrimStart removes the leading
            // space left by an empty first name, so only the surname remains.
            var ansprechpartner = (kontakt != null) ? string.Join(" ", kontakt.Vorname, kontakt.Name) : string.Empty;
            ansprechpartner = ansprechpartner.TrimStart(' ');

            // Only a non-empty name that differs from the stored one overwrites the contact
            // person. An empty result never clears the stored value.
            if ((string.IsNullOrEmpty(ansprechpartner) == false)
                && (personenkonto.Kontaktperson.Equals(ansprechpartner) == false))
            {
                personenkonto.Kontaktperson = ansprechpartner;
                hasChanges = true;
            }

            AnschriftTyp anschriftTyp = AnschriftTyp.Geschäftlich;
            Anschrift anschrift = null;
            // The business phone number comes from the contact's business postal record, so it is
            // looked up only when a contact was found.
            if (string.IsNullOrEmpty(kontaktID) == false)
            {
                anschrift = anschriftFinder.FindByKontaktNrAndAnschriftTyp(kontaktID, anschriftTyp);
            }

            var telefon = (anschrift != null) ? anschrift.TelefonnummerGeschaeft : string.Empty;
            // Same rule as for the name: only a non-empty, different number replaces the stored
            // one.
            if ((string.IsNullOrEmpty(telefon) == false)
                && (personenkonto.TelefonKontaktperson.Equals(telefon) == false))
            {
                personenkonto.TelefonKontaktperson = telefon;
                hasChanges = true;
            }

            // Changes stay in memory and FixedRowsCounter is not touched. Writing them is left to
            // UpdatePersonenkonto.
            return hasChanges;
        }


        /// <summary>
        /// Persistiert die Änderungen des Personenkontos.
        /// </summary>
        /// <param name="personenkonto">Personenkonto</param>
        /// <param name="istKreditor">Gibt an, ob es sich bei diesem PersonenKonto um ein Kreditorenkonto handelt.</param>
        public void UpdatePersonenkonto(Personenkonto personenkonto, bool istKreditor)
        {
            // Creditor and debtor accounts are kept in separate tables, chosen here by
            // istKreditor. Nothing is written unless the account is dirty.
            var tableProperties = istKreditor ? new DbTableProperties(DbTableType.PersonenkontoKreditor) : new DbTableProperties(DbTableType.PersonenkontoDebitor);
            var personenkontoWriter = DalObjectFactory.CreateDatabaseDomainObjectWriter(model.DbAccess);

            //Daten persistieren
            if (personenkonto.IsDirty)
            {
                personenkonto.TimestampDatumZeitUTC = DateTime.UtcNow; // das Datum muss am Update-Objekt aktualisiert werden
                // An Error result is reported through the controller rather than thrown. Other
                // results are not reported.
                var pkResult = personenkontoWriter.Update(personenkonto, tableProperties);

                if (pkResult == DatabaseDomainObjectUpdateResult.Error)
                {
                    string error = string.Format(Resources.CanNotSavePK, personenkonto.PkID);
                    controller.RaisEventReportError(error);
                }
            }
        }


        /// <summary>
        /// Lädt die zugeordnete Adresse anhand der AddressID. Falls noch nicht vorhanden,
        /// wird die externe Adresse übernommen und ebenfalls in die Adressliste eingetragen.
        /// </summary>
        /// <param name="adresseId">AdresseID</param>
        /// <returns>Adresse</returns>
        private IAdresse GetOrAddAddress(string adresseId)
        {
            // The model's address list is searched first. The external source is asked only when
            // the address is missing and the settings say addresses do not come from the internal
            // address master.
            var adresse = model.ReadAdresseByAdresseID(adresseId);

            //Adresse lokal nicht vorhanden, externe Adresse ermitteln und einfügen
            if (adresse == null
                    && model.Einstellungen.AdressDatenquelleIstInternerAdressenstamm == false)
            {
                adresse = model.FindAdresse(adresseId);
                if (adresse != null)
                {
                    // A found external address is added to the model, so later lookups by ID find
                    // it there.
                    model.AddAdresse(adresse);
                }
            }

            return adresse;
        }


        /// <summary>
        /// Protokolliert alle Personenkonten, deren normierter Kurzname mehrfach vorhanden ist,
        /// gruppiert nach Kurzname und innerhalb der Gruppe sortiert nach PkID.
        /// </summary>
        /// <param name="istKreditor">
        /// true für die Kreditorenkonten, false für die Debitorenkonten.
        /// </param>
        internal void ProtokollierePersonenkontenMitGleichemKurzname(bool istKreditor)
        {
            var personenkonten = model.ReadPKs(istKreditor);

            // Accounts without a real short name are skipped. Names are trimmed and compared
            // case-insensitively, so "AB1" and " ab1 " fall into one group.
            var duplicateKurznamenGroups = personenkonten
                .Where(pk => pk != null && !string.IsNullOrWhiteSpace(pk.Kurzname))          // Nur mit echtem Kurzname
                .GroupBy(pk => pk.Kurzname.Trim(), StringComparer.OrdinalIgnoreCase)          // Groß-/Kleinschreibung ignorieren
                .Where(gruppe => gruppe.Count() > 1)                                          // Duplikate filtern
                ;

            foreach (var gruppe in duplicateKurznamenGroups)
            {
                // Every member of a duplicate group is reported, the first included, in ascending
                // PkID order, using the same message as SyncPersonenKontoAdress.
                foreach (var duplikat in gruppe.OrderBy(pk => pk.PkID))
                {
                    string warningMsg = string.Format(Resources.BuecherNeuAufb_PKsWithSameKurzname, duplikat.PkID, duplikat.Kurzname);
                    controller.RaisEventReportError(warningMsg);
                }
            }
        }
    }
}
