/*
 * Tests extension methods that map enums to domain types, table types and column providers, and
 * helpers that filter and group bookings. The DebitorKreditor value decides which bank connection
 * and personal account classes are created and how bank connections are attached to and removed
 * from a personal account. It also decides which keys the data provider dictionary gets. Further
 * tests cover chart-of-accounts record types, booking origins, and the debit and credit sides of
 * account types. The booking filter is applied through FilterBy and Where, and the grouping
 * helpers are expected to throw on duplicate unique keys.
 */
using Belvara.Business.Domain;
using Belvara.Business.Extension;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Filter;
using Belvara.DataModel.DataDictionary;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Belvara.Tests
{
    public class ExtensionTests
    {
        [Fact]
        public void DebitorKreditorCreatesBankConnectionsAndPersonalAccounts()
        {
            // For creditors the standard connection is a BankverbindungKredi flagged as standard,
            // carrying the default ID and the given PkID.
            var standard = DebitorKreditor.Kreditoren.CreateStandardBankverbindung(42);
            Assert.IsType<BankverbindungKredi>(standard);
            Assert.True(standard.IstStandardBankverbindung);
            Assert.Equal(Constants.DefaultBankverbindungID, standard.BankverbindungID);
            Assert.Equal(42, standard.PkID);
            Assert.Equal(DbTableType.BankverbindungKredi, standard.TableProperties.TableType);
            // The type mappings return the classes for the creditor side.
            Assert.Equal(typeof(BankverbindungKredi), DebitorKreditor.Kreditoren.ToBankverbindungType());
            Assert.Equal(typeof(PersonenkontoKredi), DebitorKreditor.Kreditoren.ToPersonenkontoType());

            // For debtors ToPersonenkonto gives a PersonenkontoDebi set to the debtor subledger
            // and table type.
            var personenkonto = (PersonenkontoDebi)DebitorKreditor.Debitoren.ToPersonenkonto();
            Assert.Equal(NebenbuecherTyp.Debitoren, personenkonto.NebenbuecherTyp);
            Assert.Equal(DbTableType.PersonenkontoDebitor, personenkonto.TableProperties.TableType);
        }

        [Fact]
        public void DebitorKreditorAddsFindsAndRemovesBankConnectionsById()
        {
            // Both connections belong to PkID 7; the second gets ID "B2" so that it differs from
            // the standard connection's default ID.
            var personenkonto = DebitorKreditor.Debitoren.ToPersonenkonto();
            var standard = DebitorKreditor.Debitoren.CreateStandardBankverbindung(7);
            var zweite = DebitorKreditor.Debitoren.ToBankverbindung(7);
            zweite.BankverbindungID = "B2";
            DebitorKreditor.Debitoren.InsertBankverbindungToPersonenkonto(zweite, personenkonto);
            // The standard connection is inserted last, yet the lookup returns that same instance,
            // so it does not depend on insertion order.
            DebitorKreditor.Debitoren.InsertBankverbindungToPersonenkonto(standard, personenkonto);

            Assert.Same(standard, DebitorKreditor.Debitoren.ToStandardBankverbindung(personenkonto));

            // A copy removes the original: bank connections are matched by their ID.
            var kopie = DebitorKreditor.Debitoren.ToBankverbindungDeepCopy(zweite);
            Assert.NotSame(zweite, kopie);
            DebitorKreditor.Debitoren.RemoveBankverbindungFromPersonenkonto(kopie, personenkonto);
            // Removing the copy left only the standard connection.
            Assert.Equal(new[] { standard }, DebitorKreditor.Debitoren.GetBankverbindungList(personenkonto));
        }

        [Fact]
        public void DebitorKreditorDictionaryForTheDataProvider()
        {
            var personenkonto = (PersonenkontoDebi)DebitorKreditor.Debitoren.ToPersonenkonto();
            personenkonto.PkID = 1001;
            personenkonto.FibuKonto = new Konto { KontoID = "1100", FremdwaehrungKuerzel = "EUR" };
            personenkonto.IstInaktiv = true;
            personenkonto.IstKeineMahnungen = true;

            // PKNr takes PkID, and Waehrung takes the FibuKonto's foreign currency. Aktiv is the
            // inverse of IstInaktiv, and MahnLock follows IstKeineMahnungen. A debtor account gets
            // no Einmallieferant key.
            var dictionary = DebitorKreditor.Debitoren.ToBelvaraDataProviderDataObjectDictionary(personenkonto, "CHF");
            Assert.Equal(1001, dictionary["PKNr"]);
            Assert.Equal("EUR", dictionary["Waehrung"]);
            Assert.Equal(false, dictionary["Aktiv"]);
            Assert.Equal(true, dictionary["MahnLock"]);
            Assert.False(dictionary.ContainsKey("Einmallieferant"));

            // Without a foreign currency on the FibuKonto, the passed default "CHF" is used.
            personenkonto.FibuKonto = new Konto { KontoID = "1100" };
            Assert.Equal("CHF", DebitorKreditor.Debitoren.ToBelvaraDataProviderDataObjectDictionary(personenkonto, "CHF")["Waehrung"]);
        }

        [Fact]
        public void DebitorKreditorRejectsOtherValues()
        {
            // A value cast from 0, which the creating mappings reject with ApplicationException.
            var unbekannt = (DebitorKreditor)0;
            Assert.Throws<ApplicationException>(() => unbekannt.ToPersonenkonto());
            Assert.Throws<ApplicationException>(() => unbekannt.ToBankverbindung());
            // The table type mappings answer Unbekannt instead.
            Assert.Equal(DbTableType.Unbekannt, unbekannt.ToOffenePostenDbTableType());
            Assert.Equal(DbTableType.Unbekannt, unbekannt.ToPersonenkontoDbTableType());
        }

        [Fact]
        public void TableTypeColumnProviders()
        {
            // The provider's columns match the data dictionary for the table type, and the
            // argument becomes the table ID, 3 here.
            var provider = DbTableType.BankverbindungDebi.ToColumnProvider(3);
            Assert.Equal(new RecordDataDictionary(new DbTableProperties(DbTableType.BankverbindungDebi)).ColumnList, provider.ColumnList);
            Assert.Equal(3, provider.TableProperties.TableID);

            // A caller's column list wins over the data dictionary.
            Assert.Equal(new[] { "pkID" }, DbTableType.BankverbindungDebi.ToColumnProvider(new[] { "pkID" }).ColumnList);
            // Unbekannt cannot be mapped and throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => DbTableType.Unbekannt.ToColumnProvider());
        }

        [Fact]
        public void EnumMappings()
        {
            // Record type numbers map to entry types; 1 is not mapped and throws
            // ApplicationException.
            Assert.Equal(KontenplanEintragTyp.Konto, KontenplanEintragTypExtension.FromKplanRectype(3));
            Assert.Equal(KontenplanEintragTyp.KontoKopie10, KontenplanEintragTypExtension.FromKplanRectype(19));
            Assert.Throws<ApplicationException>(() => KontenplanEintragTypExtension.FromKplanRectype(1));

            Assert.Equal(DbTableType.OffenerPostenKreditor, BuchungsUrsprung.Kreditorenbuchhaltung.OPTableType());
            Assert.Equal(DbTableType.PersonenkontoDebitor, BuchungsUrsprung.Debitorenbuchhaltung.PKTableType());
            // For Hauptbuchhaltung, OPTableType answers Unbekannt while ToNebenbuecherTyp throws
            // NotSupportedException; for creditors the mapping to the subledger type and back is
            // lossless.
            Assert.Equal(DbTableType.Unbekannt, BuchungsUrsprung.Hauptbuchhaltung.OPTableType());
            Assert.Equal(BuchungsUrsprung.Kreditorenbuchhaltung, BuchungsUrsprung.Kreditorenbuchhaltung.ToNebenbuecherTyp().ToBuchungsUrsprung());
            Assert.Throws<NotSupportedException>(() => BuchungsUrsprung.Hauptbuchhaltung.ToNebenbuecherTyp());
        }

        [Fact]
        public void AccountTypeSides()
        {
            // An expense account books zero and positive amounts to Soll and negative ones to
            // Haben; a revenue account takes a negative amount to Soll, the opposite side.
            Assert.Equal(SollHaben.Soll, KontoTyp.Aufwand.SollHabenFuerBetragMitVorzeichen(0m));
            Assert.Equal(SollHaben.Haben, KontoTyp.Aufwand.SollHabenFuerBetragMitVorzeichen(-5m));
            Assert.Equal(SollHaben.Soll, KontoTyp.Ertrag.SollHabenFuerBetragMitVorzeichen(-5m));
            // Kostentraeger counts as a Haben type. ToLocalizedString gives its German name and
            // throws for the cast value 0.
            Assert.True(KontoTyp.Kostentraeger.IstHabenKontoTyp());
            Assert.Equal("Kostenträger", KontoTyp.Kostentraeger.ToLocalizedString());
            Assert.Throws<NotSupportedException>(() => ((KontoTyp)0).ToLocalizedString());
        }

        [Fact]
        public void BookingFilter()
        {
            // Three bookings on one document, dated January, February and March, with two tax rate
            // IDs.
            var beleg = new Beleg { BelegNummer = 5 };
            beleg.Buchungen.Add(new Buchung { Position = 1, BuchungsDatumZeitUTC = new DateTime(2024, 1, 10), SteuersatzID = "V81" });
            beleg.Buchungen.Add(new Buchung { Position = 2, BuchungsDatumZeitUTC = new DateTime(2024, 2, 10), SteuersatzID = "V81" });
            beleg.Buchungen.Add(new Buchung { Position = 3, BuchungsDatumZeitUTC = new DateTime(2024, 3, 10), SteuersatzID = "V26" });

            var filter = new Filter();
            // Starts at 1 February with null as the other value; the March booking still passes
            // below, so no upper date limit applies.
            filter.CriteriaList.Add(FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.BuchungsdatumzeitUTCVon, new DateTime(2024, 2, 1), null));
            filter.CriteriaList.Add(FilterFactory.CreateBuchungFilterCriteria(FilterBuchungCriteriaID.SteuersatzID, "V81"));
            // Position 1 is before 1 February and position 3 has rate V26, so only position 2
            // remains; FilterBy returns a document with the same BelegNummer.
            var gefiltert = beleg.FilterBy(filter);
            Assert.Equal(5, gefiltert.BelegNummer);
            Assert.Equal(new[] { 2 }, gefiltert.Buchungen.Select(b => b.Position));

            // A switched-off criterion does not restrict.
            filter.CriteriaList[1].IstAktiv = false;
            // Where applies the same filter directly to the bookings; with only the date criterion
            // active, positions 2 and 3 remain.
            Assert.Equal(new[] { 2, 3 }, beleg.Buchungen.Where(filter).Select(b => b.Position));
        }

        [Fact]
        public void LookupDictionaries()
        {
            var buchungen = new List<Buchung>
            {
                new Buchung { BelegNummer = 1, OpID = "R1", IstOPBuchung = true, PkID = 10 },
                new Buchung { BelegNummer = 1, OpID = "R1", IstOPBuchung = true, PkID = 10 },
                new Buchung { BelegNummer = 2, OpID = "R9", IstOPBuchung = false },
            };
            // The booking with IstOPBuchung false gives no key, and the two R1 bookings share one
            // key.
            Assert.Equal(new[] { "R1" }, buchungen.GroupByOpID().Keys);
            // Grouping by document number keeps both bookings of document 1 under one key.
            Assert.Equal(2, buchungen.GroupByBelegNummer()[1].Count());
            // Only PkID 10 appears; the third booking sets no PkID and is no OP booking.
            Assert.Equal(new[] { 10 }, buchungen.GroupByPkID().Keys);
            // Keys that must be unique throw on a duplicate.
            Assert.Throws<ArgumentException>(() => new[] { new Steuersatz { SteuersatzID = "V" }, new Steuersatz { SteuersatzID = "V" } }.GroupBySteuersatzID());
        }
    }
}
