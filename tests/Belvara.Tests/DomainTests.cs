/*
 * Tests domain objects read from database rows, their validation, and the consistency check of
 * posting methods. A helper builds one-row DataTables from name and value pairs. The bank
 * connection test instead derives its table from the object's own column list, so reading the row
 * back must restore the same values. Validation is checked through IsValid and Validate results,
 * and through setters that throw once ValidateOnSetValue is on. The posting method tests build
 * distribution rules with a small helper and expect ThrowIfDataIsInvalid to accept, sort or reject
 * them.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Exception;
using Belvara.Components.Validation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace Belvara.Tests
{
    public class DomainTests
    {
        /// <summary>
        /// Each column's type comes from its value's runtime type, so a null value throws
        /// NullReferenceException; the returned row is the single row of a fresh table.
        /// </summary>
        private static DataRow Row(params (string Name, object Value)[] columns)
        {
            var table = new DataTable();
            foreach (var column in columns)
            {
                table.Columns.Add(column.Name, column.Value.GetType());
            }
            return table.Rows.Add(columns.Select(column => column.Value).ToArray());
        }

        [Fact]
        public void EBankingOrderFromRowAndValidation()
        {
            var row = Row(("m_lngID", 42), ("m_lngBelegID", 7), ("m_lngContractRightsID", 3), ("stampdate", new DateTime(2024, 5, 1)),
                ("stampid", "ABC"), ("Revision", 2), ("RevisionTimestamp", new DateTime(2024, 5, 1)), ("RevisionInfoID", 9));
            // The row constructor reads the named columns, and a freshly read object is not dirty.
            var auftrag = new EBankingFreigegebenerAuftrag(row);

            Assert.False(auftrag.IsDirty);
            Assert.Equal(7, auftrag.LngBelegID);
            Assert.Equal("ABC", auftrag["stampid"]);
            // LockableObjectId is the m_lngID value, 42, as a string.
            Assert.Equal("42", auftrag.LockableObjectId);
            Assert.True(auftrag.IsValid);

            // More than 4 characters break the Stampid rule; with ValidateOnSetValue the setter throws.
            auftrag.Stampid = "ABCDE";
            Assert.True(auftrag.IsDirty);
            // Validate returns one result per checked property, and only Stampid is invalid after
            // the change.
            Assert.Equal(new[] { "Stampid" }, auftrag.Validate().Where(result => !result.IsValid).Select(result => result.PropertyName));
            auftrag.ValidateOnSetValue = true;
            // With ValidateOnSetValue on, the setter throws for " X" as well, although it has only
            // two characters; an unknown column name in the indexer throws ArgumentException.
            Assert.Throws<ValidationException>(() => auftrag.Stampid = " X");
            Assert.Throws<ArgumentException>(() => auftrag["nope"]);
        }

        [Fact]
        public void DebtorBankConnectionFromRowAndDeepCopy()
        {
            var verbindung = new BankverbindungDebi();
            verbindung.PkID = 12;
            verbindung.BankverbindungID = "B1";
            verbindung.KontoNummerIBAN = "CH9300762011623852957";
            verbindung.Stampdate = new DateTime(2024, 1, 1);
            verbindung.RevisionTimestampUTC = new DateTime(2024, 1, 1);

            // The table is built from the object's own ColumnList and current values. Every column
            // value must be non-null, because GetType is called on it, and reading the row back
            // has to restore the same properties.
            var table = new DataTable();
            foreach (var column in verbindung.ColumnList)
            {
                table.Columns.Add(column, verbindung[column].GetType());
            }
            var row = table.Rows.Add(verbindung.ColumnList.Select(column => verbindung[column]).ToArray());

            var gelesen = new BankverbindungDebi(verbindung.ColumnList, row);
            Assert.Equal("CH9300762011623852957", gelesen.KontoNummerIBAN);
            // The lock ID joins PkID and BankverbindungID with the library's separator: "12",
            // separator, "B1".
            Assert.Equal("12" + Constants.LockableObjectId_Separator + "B1", gelesen.LockableObjectId);
            Assert.True(gelesen.IsValid);

            // The deep copy keeps the values and the BankverbindungDebi table type.
            var kopie = (BankverbindungDebi)gelesen.DeepCopy();
            Assert.Equal(gelesen.KontoNummerIBAN, kopie.KontoNummerIBAN);
            Assert.Equal(DbTableType.BankverbindungDebi, kopie.TableProperties.TableType);

            // The ID column holds 13 characters.
            kopie.BankverbindungID = "B12345678901234";
            // The 15-character ID is longer than the column allows, so the copy becomes invalid.
            Assert.False(kopie.IsValid);
            // Copying the payment type from a creditor connection onto a debtor connection throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => gelesen.AssignZahlungsartFrom(new BankverbindungKredi()));
        }

        [Fact]
        public void ValidationStoppingAtTheFirstErrorReportsThatError()
        {
            // Stampid holds at most 4 characters, the ID column 13.
            var auftrag = new EBankingFreigegebenerAuftrag { Stampid = "ABCDE", StopValidatingAfterFirstError = true };
            // Stopping at the first error still reports the object as invalid.
            Assert.False(auftrag.IsValid);
            var verbindung = new BankverbindungDebi { BankverbindungID = "B12345678901234", StopValidatingAfterFirstError = true };
            Assert.False(verbindung.IsValid);
        }

        private static VerteilMethode Regel(VerteilMethode regel, int prioritaet, BuchungsmethodeVerteilmethodeTyp typ, decimal basiswert)
        {
            // Sets priority, type and base value on the given rule and returns the same instance,
            // so rules can be built inline.
            regel.Prioritaet = prioritaet;
            regel.BuchungsmethodeVerteilmethodeTyp = typ;
            regel.Basiswert = basiswert;
            return regel;
        }

        [Fact]
        public void PostingMethodCheck()
        {
            // rest and fix share priority 2, while anteil alone has priority 1; rest is passed
            // before fix, so the expected order shows that input order is not kept within a group.
            var rest = Regel(new VerteilMethodeIntern(), 2, BuchungsmethodeVerteilmethodeTyp.Rest, 0m);
            var fix = Regel(new VerteilMethodeIntern(), 2, BuchungsmethodeVerteilmethodeTyp.FixbetragLeitwaehrung, 100m);
            var anteil = Regel(new VerteilMethodeIntern(), 1, BuchungsmethodeVerteilmethodeTyp.Anteil, 3m);
            var methode = new Buchungsmethode("MIETE", BuchungsmethodeVerwaltungsTyp.Intern, "Miete", new[] { rest, fix, anteil });

            // This combination passes without an exception.
            methode.ThrowIfDataIsInvalid();
            // Grouped by ascending priority, then by distribution type within a group.
            Assert.Equal(new[] { new[] { anteil }, new[] { fix, rest } }, methode.VerteilMethodenSortiert.Select(gruppe => gruppe.ToArray()));
        }

        [Theory]
        [InlineData("", BuchungsmethodeVerwaltungsTyp.Intern, BuchungsmethodeVerteilmethodeTyp.Prozent, 1)]
        [InlineData("MIETE", BuchungsmethodeVerwaltungsTyp.Extern, BuchungsmethodeVerteilmethodeTyp.Prozent, 1)]
        [InlineData("MIETE", BuchungsmethodeVerwaltungsTyp.Intern, BuchungsmethodeVerteilmethodeTyp.Anteil, 0)]
        public void PostingMethodRejectsInvalidData(string id, BuchungsmethodeVerwaltungsTyp verwaltungsTyp, BuchungsmethodeVerteilmethodeTyp typ, decimal basiswert)
        {
            // Each data row changes one value: an empty ID, the Extern management type with an
            // internal rule, or an Anteil rule with base value 0. All three are rejected with
            // InvalidDataException.
            var methode = new Buchungsmethode(id, verwaltungsTyp, string.Empty, new[] { Regel(new VerteilMethodeIntern(), 1, typ, basiswert) });
            Assert.Throws<InvalidDataException>(() => methode.ThrowIfDataIsInvalid());
        }

        [Fact]
        public void PostingMethodRejectsNoRulesAndSharesOfAllocations()
        {
            // A method created from an ID alone has no rules and is rejected.
            Assert.Throws<InvalidDataException>(() => new Buchungsmethode("MIETE").ThrowIfDataIsInvalid());
            var umlage = new Buchungsmethode("MIETE", BuchungsmethodeVerwaltungsTyp.Intern, string.Empty,
                new[] { Regel(new VerteilMethodeIntern(), 1, BuchungsmethodeVerteilmethodeTyp.UmlagenAnteil, 1m) });
            // A share-of-allocation rule is reported as unsupported rather than as invalid data.
            Assert.Throws<NotSupportedException>(() => umlage.ThrowIfDataIsInvalid());
        }
    }
}
