/*
 * Reads the data of one ledger rebuild through a single DbAccess: the settings once at
 * construction, then per call the personal accounts, bookings, open items, addresses and standard
 * bank connections. Each finder and writer is created on that same DbAccess, so after the
 * controller begins its transaction all reads and address inserts run inside it. The bool
 * istKreditor picks the subledger throughout: false for debtors, true for creditors.
 */
using Belvara.Business.Domain;
using Belvara.Business.ExternalAddress;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.DAL.Database;
using Belvara.DAL.Database.Finder.Common;
using Belvara.DAL.Database.Writer.Common;
using Belvara.DAL.DbAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Business.BuecherNeuAufbauen
{
    /// <summary>The data of a ledger rebuild: personal accounts, their bookings, open items and addresses.</summary>
    public class BuecherNeuAufbauenModel
    {
        public BuecherNeuAufbauenModel(DbAccess dbAccess)
        {
            DbAccess = dbAccess;
            // The settings are read once here, so changes made in the database during the rebuild
            // are not seen through Einstellungen.
            Einstellungen = DalObjectFactory.CreateEinstellungFinder(dbAccess).FindAll();
        }

        public DbAccess DbAccess { get; private set; }

        public Einstellungen Einstellungen { get; private set; }

        public List<Personenkonto> ReadPKs(bool istKreditor)
        {
            return DalObjectFactory.CreatePersonenkontoFinder(DbAccess, Typ(istKreditor)).FindAll();
        }

        public List<Buchung> ReadBuchungenByPkKey(int pkID)
        {
            return DalObjectFactory.CreateBuchungFinder(DbAccess).FindByPkID(pkID);
        }

        public List<OffenerPosten> ReadOpByPkId(bool istKreditor, int pkID)
        {
            return DalObjectFactory.CreateOffenerPostenFinder(DbAccess, Typ(istKreditor)).FindByPkID(pkID);
        }

        public IAdresse ReadAdresseByAdresseID(string adresseID)
        {
            return new DbAdresseFinder(DbAccess).FindByAdresseID(adresseID);
        }

        public Adresse ReadAdresseByKuerzel(string kuerzel)
        {
            return new DbAdresseFinder(DbAccess).FindByKuerzel(kuerzel);
        }

        /// <summary>
        /// The address from the external address source. That source is a COM address server
        /// (Interop.ExtAdrInterface) that is not part of this program, so no address is found there.
        /// </summary>
        public IAdresse FindAdresse(string adresseID)
        {
            return null;
        }

        public void AddAdresse(IAdresse adresse)
        {
            // A given Adresse is inserted as it is; any other IAdresse is copied into a new
            // Adresse with only its ID and short name, so its other values are not written.
            new DbAdresseWriter(DbAccess).Insert(adresse as Adresse ?? new Adresse { AdresseID = adresse.AdresseID, AdresseKuerzel = adresse.AdresseKuerzel });
        }

        /// <summary>True when another personal account of the subledger has the short name.</summary>
        public bool HasDuplicatePersonenkontoKurzname(bool istKreditor, string kurzname, int pkID)
        {
            // Reads the whole subledger again on each call and compares trimmed and
            // case-insensitively, skipping the account itself: " meier " on account 7 matches
            // "MEIER" on account 9, but not on account 7.
            return ReadPKs(istKreditor).Any(pk => pk.PkID != pkID && string.Equals(pk.Kurzname.Trim(), kurzname.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public bool HasStandardBankverbindung(bool istKreditor, int pkID)
        {
            var tableType = istKreditor ? DbTableType.BankverbindungKredi : DbTableType.BankverbindungDebi;
            // Both values go in as parameters, and any returned row counts as a hit.
            return DatabaseObjectFactory.Fill(DbAccess, "select pkID from " + DbAccess.SqlGenerator.TableName(new DbTableProperties(tableType))
                + " where pkID = @PkID and bankverbindungID = @BankverbindungID", "@PkID", pkID, "@BankverbindungID", Constants.DefaultBankverbindungID).Rows.Count > 0;
        }

        private static NebenbuecherTyp Typ(bool istKreditor)
        {
            return istKreditor ? NebenbuecherTyp.Kreditoren : NebenbuecherTyp.Debitoren;
        }
    }
}
