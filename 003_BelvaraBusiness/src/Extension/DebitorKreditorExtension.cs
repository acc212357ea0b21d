/*
 * Maps the DebitorKreditor side (Debitoren or Kreditoren) onto the matching Debi or Kredi variant
 * of bank connections, person accounts, table types, table properties, ledger types and contact
 * types. It also does the side-specific work on them: creating, copying, adding, removing and
 * listing bank connections, and flattening a person account into a key/value dictionary. Most
 * methods branch on IstDebitor and IstKreditor and send any other value to
 * ThrowNotSupportedDebitorKreditorType, which logs and throws. The DbTableType lookups instead
 * return DbTableType.Unbekannt. Callers must pass objects whose runtime type matches the side,
 * because the methods cast with as and use the result directly.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.DataModel.DataDictionary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Business.Extension
{
    /// <summary>
    /// Extension for DebitorKreditor enum
    /// </summary>
    public static class DebitorKreditorExtension
    {
        /// <summary>
        /// Is Debitor
        /// </summary>
        public static bool IstDebitor(this DebitorKreditor debitorKreditor)
        {
            // Only Debitoren gives true; Kreditoren and any other enum value give false, so
            // IstDebitor and IstKreditor can both be false for the same value.
            if (debitorKreditor == DebitorKreditor.Debitoren)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Is Kreditor
        /// </summary>
        public static bool IstKreditor(this DebitorKreditor debitorKreditor)
        {
            // Only Kreditoren gives true. Together with IstDebitor this decides, in most methods
            // here, between the Kredi branch and the unsupported-value path.
            if (debitorKreditor == DebitorKreditor.Kreditoren)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// To Einstellung section
        /// </summary>
        public static EinstellungSection ToEinstellungSection(this DebitorKreditor debitorKreditor)
        {
            // Unlike most mappings in this class, an unsupported value does not throw here but
            // falls through to EinstellungSection.NichtDefiniert.
            if (debitorKreditor.IstDebitor())
            {
                return EinstellungSection.Debitoren;
            }
            else if (debitorKreditor.IstKreditor())
            {
                return EinstellungSection.Kreditoren;
            }

            return EinstellungSection.NichtDefiniert;
        }

        /// <summary>
        /// To Bankverbindung type
        /// </summary>
        public static Type ToBankverbindungType(this DebitorKreditor debitorKreditor)
        {
            // Maps to the runtime type of the bank connection record.
            switch (debitorKreditor)
            {
                case DebitorKreditor.Debitoren:
                    return typeof(BankverbindungDebi);

                case DebitorKreditor.Kreditoren:
                    return typeof(BankverbindungKredi);

                // Any other value goes to the helper, which always throws, so the null return
                // below is never reached.
                default:
                    ThrowNotSupportedDebitorKreditorType(debitorKreditor);
                    return null;
            }
        }

        /// <summary>
        /// To Bankverbindung DBTableType
        /// </summary>
        public static DbTableType ToBankverbindungDbTableType(this DebitorKreditor debitorKreditor)
        {
            // Returns DbTableType.Unbekannt instead of throwing for an unsupported value, so
            // callers must check the result themselves; ToBankverbindungDbTableProperties throws
            // for the same input.
            switch (debitorKreditor)
            {
                case DebitorKreditor.Debitoren:
                    return DbTableType.BankverbindungDebi;
                case DebitorKreditor.Kreditoren:
                    return DbTableType.BankverbindungKredi;

                default:
                    return DbTableType.Unbekannt;
            }
        }

        /// <summary>
        /// To Nebenbuechertyp
        /// </summary>
        public static NebenbuecherTyp ToNebenbuecherTyp(this DebitorKreditor debitorKreditor)
        {
            switch (debitorKreditor)
            {
                case DebitorKreditor.Debitoren:
                    return NebenbuecherTyp.Debitoren;
                
                case DebitorKreditor.Kreditoren:
                    return NebenbuecherTyp.Kreditoren;

                // The helper always throws, so Debitoren is never actually returned for an
                // unsupported value.
                default:
                    ThrowNotSupportedDebitorKreditorType(debitorKreditor);
                    return NebenbuecherTyp.Debitoren;
            }
        }

        /// <summary>
        /// To Offene Posten DBTableType
        /// </summary>
        public static DbTableType ToOffenePostenDbTableType(this DebitorKreditor debitorKreditor)
        {
            // Like ToBankverbindungDbTableType, this maps unsupported values to
            // DbTableType.Unbekannt without throwing.
            switch (debitorKreditor)
            {
                case DebitorKreditor.Debitoren:
                    return DbTableType.OffenerPostenDebitor;
                case DebitorKreditor.Kreditoren:
                    return DbTableType.OffenerPostenKreditor;

                default:
                    return DbTableType.Unbekannt;
            }
        }

        /// <summary>
        /// To Bankverbindung DBColumnProvider
        /// </summary>
        public static DbColumnProvider ToBankverbindungDbColumnProvider(this DebitorKreditor debitorKreditor)
        {
            switch (debitorKreditor)
            {
                case DebitorKreditor.Debitoren:
                    // A new BankverbindungDebi is created only to read its ColumnList, which is
                    // then paired with the Debi bank connection table type; the Kredi case works
                    // the same way.
                    return new DbColumnProvider(DbTableType.BankverbindungDebi, new BankverbindungDebi().ColumnList);

                case DebitorKreditor.Kreditoren:
                    return new DbColumnProvider(DbTableType.BankverbindungKredi, new BankverbindungKredi().ColumnList);

                default:
                    ThrowNotSupportedDebitorKreditorType(debitorKreditor);
                    return null;
            }
        }

        /// <summary>
        /// To Bankverbindung
        /// </summary>
        public static Bankverbindung ToBankverbindung(this DebitorKreditor debitorKreditor, string[] columnList, System.Data.DataRow row)
        {
            // Builds the side's bank connection subtype from a data row, handing columnList and
            // row to its constructor unchanged; an unsupported side throws.
            if (debitorKreditor.IstDebitor())
            {
                return new BankverbindungDebi(columnList, row);
            }
            else if (debitorKreditor.IstKreditor())
            {
                return new BankverbindungKredi(columnList, row);
            }

            ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            return null;
        }

        /// <summary>
        /// To Bankverbindung
        /// </summary>
        public static Bankverbindung ToBankverbindung(this DebitorKreditor debitorKreditor)
        {
            // Passes a primary key of 0, which gives an unsaved connection with the side's Manuell
            // payment type and bank connection table properties.
            return debitorKreditor.ToBankverbindung(0);
        }

        /// <summary>
        /// To Bankverbindung
        /// </summary>
        public static Bankverbindung ToBankverbindung(this DebitorKreditor debitorKreditor, int pkId)
        {
            // The connection is created as the side's subtype and given that side's Manuell
            // payment type. Its table properties and primary key are assigned afterwards. An
            // unsupported side throws before bankverbindung is dereferenced.
            Bankverbindung bankverbindung = null;
            if (debitorKreditor.IstDebitor())
            {
                bankverbindung = new BankverbindungDebi();
                ((BankverbindungDebi)bankverbindung).ZahlungsartTyp = ZahlungsartDebiTyp.Manuell;
            }
            else if (debitorKreditor.IstKreditor())
            {
                bankverbindung = new BankverbindungKredi();
                ((BankverbindungKredi)bankverbindung).ZahlungsartTyp = ZahlungsartKrediTyp.Manuell;
            }
            else
            {
                ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            }

            // Table properties come from ToBankverbindungDbTableProperties, which ties the object
            // to the BankverbindungDebi or BankverbindungKredi table.
            bankverbindung.TableProperties = debitorKreditor.ToBankverbindungDbTableProperties();
            bankverbindung.PkID = pkId;
            return bankverbindung;
        }

        /// <summary>
        /// To standard Bankverbindung
        /// </summary>
        public static Bankverbindung CreateStandardBankverbindung(this DebitorKreditor debitorKreditor, int pkId)
        {
            Bankverbindung bankverbindung = null;

            // ToBankverbindung already sets TableProperties, PkID and the Manuell payment type.
            // This method then marks the connection as the standard one and gives it
            // Constants.DefaultBankverbindungID.
            bankverbindung = debitorKreditor.ToBankverbindung(pkId);
            bankverbindung.IstStandardBankverbindung = true;
            bankverbindung.BankverbindungID = Constants.DefaultBankverbindungID;

            if (debitorKreditor.IstDebitor())
            {
                (bankverbindung as BankverbindungDebi).ZahlungsartTyp = ZahlungsartDebiTyp.Manuell;
            }
            else if (debitorKreditor.IstKreditor())
            {
                (bankverbindung as BankverbindungKredi).ZahlungsartTyp = ZahlungsartKrediTyp.Manuell;
            }
            else
            {
                ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            }

            return bankverbindung;
        }

        /// <summary>
        /// To Zahlungsart manuell
        /// </summary>
        public static int ToZahlungsartManuell(this DebitorKreditor debitorKreditor)
        {
            // The two sides use separate payment type enums, so the integer for Manuell comes from
            // a different enum on each side and must be used with the side it came from.
            if (debitorKreditor.IstDebitor())
            {
                return (int)ZahlungsartDebiTyp.Manuell;
            }
            else if (debitorKreditor.IstKreditor())
            {
                return (int)ZahlungsartKrediTyp.Manuell;
            }

            ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            return -1;
        }

        /// <summary>
        /// To Bankverbindung DBTableProperties
        /// </summary>
        public static DbTableProperties ToBankverbindungDbTableProperties(this DebitorKreditor debitorKreditor)
        {
            // Each call builds a new DbTableProperties from the table type alone; an unsupported
            // side throws.
            if (debitorKreditor.IstDebitor())
            {
                return new DbTableProperties(DbTableType.BankverbindungDebi);
            }
            else if (debitorKreditor.IstKreditor())
            {
                return new DbTableProperties(DbTableType.BankverbindungKredi);
            }

            ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            return null;
        }

        /// <summary>
        /// Remove Bankverbindung from Personenkonto
        /// </summary>
        public static void RemoveBankverbindungFromPersonenkonto(this DebitorKreditor debitorKreditor, Bankverbindung bankverbindung, Personenkonto personenkonto)
        {
            // The passed connection is matched by BankverbindungID rather than by reference, so a
            // copy with the same ID removes the account's own instance.
            if (debitorKreditor.IstDebitor())
            {
                // personenkonto must be a PersonenkontoDebi here; as yields null for any other
                // type, and the following Bankverbindungen access then fails.
                var debiPersonenkonto = personenkonto as PersonenkontoDebi;
                var bankverbindungID = bankverbindung.BankverbindungID;
                // Only the first connection with that ID is removed. If none matches, the method
                // returns and leaves the list unchanged.
                var bankverbindungDebi = debiPersonenkonto.Bankverbindungen.Where(bankverbindungTemp => bankverbindungTemp.BankverbindungID == bankverbindungID).ToList().FirstOrDefault();
                if (bankverbindungDebi == null) { return; }
                debiPersonenkonto.Bankverbindungen.Remove(bankverbindungDebi);
            }
            else if (debitorKreditor.IstKreditor())
            {
                // Same as the Debitor branch, but personenkonto must be a PersonenkontoKredi.
                var krediPersonenkonto = personenkonto as PersonenkontoKredi;
                var bankverbindungID = bankverbindung.BankverbindungID;
                var bankverbindungKredi = krediPersonenkonto.Bankverbindungen.Where(bankverbindungTemp => bankverbindungTemp.BankverbindungID == bankverbindungID).ToList().FirstOrDefault();
                if (bankverbindungKredi == null) { return; }
                krediPersonenkonto.Bankverbindungen.Remove(bankverbindungKredi);
            }
            else
            {
                ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            }
        }

        /// <summary>
        /// Insert/Add Bankverbindung to Personenkonto
        /// </summary>
        public static void InsertBankverbindungToPersonenkonto(this DebitorKreditor debitorKreditor, Bankverbindung bankverbindung, Personenkonto personenkonto)
        {
            if (debitorKreditor.IstDebitor())
            {
                // The connection is added without any BankverbindungID check. It must be the
                // side's subtype, because as turns a mismatched object into null before it is
                // added.
                var bankverbindungDebi = bankverbindung as BankverbindungDebi;
                (personenkonto as PersonenkontoDebi).Bankverbindungen.Add(bankverbindungDebi);
            }
            else if (debitorKreditor.IstKreditor())
            {
                var bankverbindungKredi = bankverbindung as BankverbindungKredi;
                (personenkonto as PersonenkontoKredi).Bankverbindungen.Add(bankverbindungKredi);
            }
            else
            {
                ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            }
        }

        /// <summary>
        /// To standard Bankverbindung of a Personenkonto
        /// </summary>
        public static Bankverbindung ToStandardBankverbindung(this DebitorKreditor debitorKreditor, Personenkonto personenkonto)
        {
            if (debitorKreditor.IstDebitor())
            {
                // Returns the first connection flagged IstStandardBankverbindung, or null when
                // none is flagged; if several are flagged, their order in the collection decides.
                return (personenkonto as PersonenkontoDebi).Bankverbindungen.FirstOrDefault(bankverbindung => { return bankverbindung.IstStandardBankverbindung; });
            }
            else if (debitorKreditor.IstKreditor())
            {
                return (personenkonto as PersonenkontoKredi).Bankverbindungen.FirstOrDefault(bankverbindung => { return bankverbindung.IstStandardBankverbindung; });
            }
            else
            {
                ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            }

            // Never reached: both sides return above, and the helper throws for any other value.
            return null;
        }

        /// <summary>
        /// To Bankverbindung DeepCopy
        /// </summary>
        public static Bankverbindung ToBankverbindungDeepCopy(this DebitorKreditor debitorKreditor, Bankverbindung bankverbindung)
        {
            if (debitorKreditor.IstDebitor())
            {
                // DeepCopy's result is cast with as, so the method returns null if the copy is not
                // of the side's subtype.
                return (bankverbindung as BankverbindungDebi).DeepCopy() as BankverbindungDebi;
            }
            else if (debitorKreditor.IstKreditor())
            {
                return (bankverbindung as BankverbindungKredi).DeepCopy() as BankverbindungKredi;
            }
            else
            {
                ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            }

            return null;
        }

        /// <summary>
        /// Transfer to Bankverbindung
        /// </summary>
        public static void TransferToBankverbindung(this DebitorKreditor debitorKreditor, Bankverbindung deepCopy, Bankverbindung bankverbindung)
        {
            // Copies fields from deepCopy into the existing bankverbindung object. PkID is not
            // copied, so the target keeps its own record key.
            bankverbindung.IstStandardBankverbindung = deepCopy.IstStandardBankverbindung;
            bankverbindung.BankverbindungID = deepCopy.BankverbindungID;

            if (debitorKreditor.IstDebitor())
            {
                var bankverbindungDebi = deepCopy as BankverbindungDebi;
                (bankverbindung as BankverbindungDebi).ZahlungsartTyp = bankverbindungDebi.ZahlungsartTyp;
            }
            else if (debitorKreditor.IstKreditor())
            {
                // For Kreditoren, ESRTeilnehmerNummerKreditor is copied in addition to the payment
                // type; the Debitor branch copies only the payment type.
                var bankverbindungKredi = deepCopy as BankverbindungKredi;
                (bankverbindung as BankverbindungKredi).ZahlungsartTyp = bankverbindungKredi.ZahlungsartTyp;
                (bankverbindung as BankverbindungKredi).ESRTeilnehmerNummerKreditor = bankverbindungKredi.ESRTeilnehmerNummerKreditor;
            }
            else
            {
                ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            }
            
            // Bank ID and both account numbers are copied for either side after the side-specific
            // fields.
            bankverbindung.BankId = deepCopy.BankId;
            bankverbindung.KontoNummerBankPost = deepCopy.KontoNummerBankPost;
            bankverbindung.KontoNummerIBAN = deepCopy.KontoNummerIBAN;

            // When the copied connection is the standard one, the target's table properties are
            // replaced with the side's Personenkonto table properties rather than a bank
            // connection table.
            if (deepCopy.IstStandardBankverbindung)
            {
                bankverbindung.TableProperties = debitorKreditor.ToPersonenkontoDbTableProperties();
            }
        }

        /// <summary>
        /// To Personenkonto
        /// </summary>
        public static Personenkonto ToPersonenkonto(this DebitorKreditor debitorKreditor)
        {
            // Creates the side's account subtype with the matching NebenbuecherTyp, then sets
            // table properties and default flags; an unsupported value throws through the helper.
            Personenkonto personenkonto = null;
            if (debitorKreditor == DebitorKreditor.Debitoren)
            {
                personenkonto = new PersonenkontoDebi();
                personenkonto.NebenbuecherTyp = NebenbuecherTyp.Debitoren;
            }
            else if (debitorKreditor == DebitorKreditor.Kreditoren)
            {
                personenkonto = new PersonenkontoKredi();
                personenkonto.NebenbuecherTyp = NebenbuecherTyp.Kreditoren;
            }
            else
            {
                ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            }

            if (personenkonto != null)
            {
                // Every new account starts as neither a one-off account nor inactive. Debitor
                // accounts also start with IstKeineMahngebuehr, IstKeineMahnungen and
                // IstMahnungPerEMail all false.
                personenkonto.TableProperties = debitorKreditor.ToPersonenkontoDbTableProperties();
                personenkonto.IstEinmalPersonenkonto = false;
                if (debitorKreditor == DebitorKreditor.Debitoren)
                {
                    ((PersonenkontoDebi)personenkonto).IstKeineMahngebuehr = false;
                    ((PersonenkontoDebi)personenkonto).IstKeineMahnungen = false;
                    ((PersonenkontoDebi)personenkonto).IstMahnungPerEMail = false;
                }
                personenkonto.IstInaktiv = false;
            }

            return personenkonto;
        }

        /// <summary>
        /// To Personenkonto type
        /// </summary>
        public static Type ToPersonenkontoType(this DebitorKreditor debitorKreditor)
        {
            // Throws for an unsupported value, unlike ToPersonenkontoDbTableType below, which
            // returns Unbekannt.
            switch (debitorKreditor)
            {
                case DebitorKreditor.Debitoren:
                    return typeof(PersonenkontoDebi);

                case DebitorKreditor.Kreditoren:
                    return typeof(PersonenkontoKredi);

                default:
                    ThrowNotSupportedDebitorKreditorType(debitorKreditor);
                    return null;
            }
        }

        /// <summary>
        /// To Personenkonto DBTableType
        /// </summary>
        public static DbTableType ToPersonenkontoDbTableType(this DebitorKreditor debitorKreditor)
        {
            switch (debitorKreditor)
            {
                case DebitorKreditor.Debitoren:
                    return DbTableType.PersonenkontoDebitor;

                case DebitorKreditor.Kreditoren:
                    return DbTableType.PersonenkontoKreditor;
            }

            // Any value the switch does not name, including unsupported ones, ends here as
            // DbTableType.Unbekannt.
            return DbTableType.Unbekannt;
        }

        /// <summary>
        /// To Personenkonto DBTableProperties
        /// </summary>
        public static DbTableProperties ToPersonenkontoDbTableProperties(this DebitorKreditor debitorKreditor)
        {
            // Builds new properties for the side's Personenkonto table on each call; an
            // unsupported side throws.
            if (debitorKreditor.IstDebitor())
            {
                return new DbTableProperties(DbTableType.PersonenkontoDebitor);
            }
            else if (debitorKreditor.IstKreditor())
            {
                return new DbTableProperties(DbTableType.PersonenkontoKreditor);
            }

            ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            return null;
        }

        /// <summary>
        /// To Belvara.Data DataObject Dictionary
        /// </summary>
        public static Dictionary<string, Object> ToBelvaraDataProviderDataObjectDictionary(this DebitorKreditor debitorKreditor, Personenkonto personenkonto, string leitwaehrungKuerzel)
        {
            // The keys are the field names the Belvara.Data provider expects and must not be
            // renamed. Dictionary.Add throws on a duplicate key.
            Dictionary<string, Object> dataObjectDictionary = new Dictionary<string, Object>();
            // Fields shared by both sides come first, taken from the account as they stand, so a
            // null property becomes a null value in the dictionary.
            dataObjectDictionary.Add("PKNr", personenkonto.PkID);
            dataObjectDictionary.Add("AdressID", personenkonto.AdresseID);
            dataObjectDictionary.Add("Bezeichnung", personenkonto.Bezeichnung);
            dataObjectDictionary.Add("Kontaktperson", personenkonto.Kontaktperson);
            dataObjectDictionary.Add("Telefon", personenkonto.TelefonKontaktperson);
            dataObjectDictionary.Add("KundenNr", personenkonto.UnsereKundennummer);
            dataObjectDictionary.Add("EGIdent", personenkonto.UmsatzsteuerIdentifikation);
            dataObjectDictionary.Add("Code", personenkonto.Code);
            dataObjectDictionary.Add("KontoNr", personenkonto.KontoID);
            // The currency is the FibuKonto's foreign currency code when it is a foreign-currency
            // account, and otherwise the leitwaehrungKuerzel passed in. FibuKonto must therefore
            // not be null.
            if (personenkonto.FibuKonto.IstFremdwaehrungsKonto)
            {
                dataObjectDictionary.Add("Waehrung", personenkonto.FibuKonto.FremdwaehrungKuerzel);
            }
            else
            {
                dataObjectDictionary.Add("Waehrung", leitwaehrungKuerzel);
            }

            dataObjectDictionary.Add("KonditionsTyp", personenkonto.ZahlungsbedingungID);
            dataObjectDictionary.Add("BankNr", personenkonto.InterneBankID);
            dataObjectDictionary.Add("Budget", personenkonto.BudgetierterUmsatz);
            dataObjectDictionary.Add("KreditLimite", personenkonto.Kreditlimite);
            dataObjectDictionary.Add("RechnungsartTyp", personenkonto.RechnungsartTyp);
            // The provider field is the inverse of IstInaktiv, so an inactive account is written
            // with Aktiv false.
            dataObjectDictionary.Add("Aktiv", personenkonto.IstInaktiv == false);
            // Any value other than Debitoren, including an unsupported one, takes the Kreditor
            // path without throwing. Worked count: a Debitor account yields 16 shared entries, 4
            // Debitor entries and 3 trailing ones, 23 in all; a Kreditor account yields 16 + 1 + 3
            // = 20.
            if (debitorKreditor.IstDebitor())
            {
                var personenkontoDebi = personenkonto as PersonenkontoDebi;
                dataObjectDictionary.Add("Einmalkunde", personenkonto.IstEinmalPersonenkonto);
                dataObjectDictionary.Add("MahnLock", personenkontoDebi.IstKeineMahnungen);
                dataObjectDictionary.Add("MahngebuehrLock", personenkontoDebi.IstKeineMahngebuehr);
                dataObjectDictionary.Add("MahnungPerEmail", personenkontoDebi.IstMahnungPerEMail);
            }
            else
            {
                dataObjectDictionary.Add("Einmallieferant", personenkonto.IstEinmalPersonenkonto);
            }

            // Bankverbindung and Mutation_von are always sent as empty strings and are not taken
            // from the account.
            dataObjectDictionary.Add("Bankverbindung", string.Empty);
            dataObjectDictionary.Add("Mutation_von", string.Empty);
            dataObjectDictionary.Add("EBPPID", personenkonto.EBPPNummer);

            return dataObjectDictionary;
        }

        /// <summary>
        /// Get Bankverbindung List
        /// </summary>
        public static List<Bankverbindung> GetBankverbindungList(this DebitorKreditor debitorKreditor, Personenkonto personenkonto)
        {
            // The result is a new list holding the account's connection references. Adding or
            // removing entries in it leaves the account's own collection unchanged. A null
            // collection gives an empty list.
            List<Bankverbindung>  bankverbindungen = new List<Bankverbindung>();

            if (debitorKreditor.IstDebitor())
            {
                var debiPersonenkonto = personenkonto as PersonenkontoDebi;
                if (debiPersonenkonto.Bankverbindungen == null) { return bankverbindungen; }

                foreach (var bankverbindung in debiPersonenkonto.Bankverbindungen)
                {
                    bankverbindungen.Add(bankverbindung);
                }
            }
            else if (debitorKreditor.IstKreditor())
            {
                var krediPersonenkonto = personenkonto as PersonenkontoKredi;
                if (krediPersonenkonto.Bankverbindungen == null) { return bankverbindungen; }

                foreach (var bankverbindung in krediPersonenkonto.Bankverbindungen)
                {
                    bankverbindungen.Add(bankverbindung);
                }
            }
            else
            {
                ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            }

            return bankverbindungen;
        }

        /// <summary>
        /// To Lieferanten or Kunden KontaktTyp
        /// </summary>
        public static KontaktTyp ToLieferantenOderKundenKontaktTyp(this DebitorKreditor debitorKreditor)
        {
            // Debitoren map to customer contacts and Kreditoren to supplier contacts; any other
            // value throws.
            if (debitorKreditor.IstDebitor())
            {
                return KontaktTyp.Kundenkontakt;
            }
            else if (debitorKreditor.IstKreditor())
            {
                return KontaktTyp.Lieferantenkontakt;
            }

            ThrowNotSupportedDebitorKreditorType(debitorKreditor);
            return KontaktTyp.Unbekannt;
        }

        /// <summary>
        /// Throw not supported debitor/kreditor type
        /// </summary>
        private static void ThrowNotSupportedDebitorKreditorType(DebitorKreditor debitorKreditor)
        {
            // The message is logged at debug level before the ApplicationException is thrown.
            // Because this always throws, every return placed after a call to it is unreachable.
            var errorMessage = String.Format("Not Supported DebitorKreditor Type = {0}", debitorKreditor);
            DravaLio.DravaLio.GetLogger(typeof(DebitorKreditorExtension).ToString()).DebugFormat(errorMessage);
            throw new ApplicationException(errorMessage);
        }
    }
}
