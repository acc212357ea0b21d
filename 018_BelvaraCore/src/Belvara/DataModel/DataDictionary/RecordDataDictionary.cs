/*
 * Maps each table type to a fixed array of its stored column names in table order. The constructor
 * looks up the array for the table's type in a static dictionary and hands unmapped types to
 * ExceptionUtility. ColumnList exposes the shared array, while FieldNames hands out copies.
 * Several table types share one array, such as the debtor and creditor variants. Static fields are
 * initialized in textual order, so every array must be declared before the fields that use it.
 */
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Utility;
using System.Collections.Generic;

namespace Belvara.DataModel.DataDictionary
{
    /// <summary>
    /// The data dictionary of one table: its stored column names in their table order (see the schema sql/Mandant.sql).
    /// </summary>
    public class RecordDataDictionary : IDbColumnProvider
    {
        /// <summary>
        /// The stamp and revision columns that some tables append after their own columns.
        /// </summary>
        private static readonly string[] RecordColumns = { "stampdate", "stampid", "revision", "revisionTimestampUTC", "revisionInfoID" };

        /// <summary>
        /// Yields 15 names: the 10 bank columns, then the 5 record columns. This field must stay
        /// below RecordColumns. Otherwise RecordColumns is still null here, AddRange throws, and
        /// the whole type fails to initialize.
        /// </summary>
        private static readonly string[] BankverbindungColumns = Concat(new[]
        {
            "pkID", "bankverbindungID", "zahlungsart", "bankId", "kontoNummerBankPost", "kontoNummerIBAN",
            "ESRTeilnehmerNummerKreditor", "reserved", "lsvPlus", "reserve",
        }, RecordColumns);

        /// <summary>
        /// The same array instance serves both the debtor and the creditor personal-account tables.
        /// </summary>
        private static readonly string[] PersonenkontoColumns =
        {
            "m_PkKey", "m_AdrId", "m_SortId2", "m_Bezeichnung2", "m_DescrObsolet", "m_Kontaktperson", "m_TelKontakt", "m_KtoId", "m_ZbId",
            "m_CurId", "m_IsFW", "m_AnzOp", "m_NSoll", "m_NHaben", "m_Umsatz", "m_Soll", "m_Haben", "m_SollFW", "m_HabenFW", "m_Vortrag",
            "m_VortragFW", "m_Timestamp", "m_MahnLock", "m_MahnGebuehrLock", "single", "m_Umsatz1", "m_Umsatz2", "m_Code2", "notActive",
        };

        /// <summary>
        /// The same array instance serves both the debtor and the creditor open-item tables.
        /// </summary>
        private static readonly string[] OffenerPostenColumns =
        {
            "m_OpId", "m_PkKey", "m_ZbId", "m_OpDatum", "m_FibuDate", "m_BuchText", "m_Betrag", "m_BetragFW", "m_Saldo", "m_SaldoFW", "m_CurId", "m_OpType",
            "m_IsKredi", "m_IsFW", "m_NSoll", "m_NHaben", "m_Vortrag", "m_VortragFW", "m_Soll", "m_SollFW", "m_Haben", "m_HabenFW", "m_LaufNr",
            "m_LzBetrag", "m_LzSkonto", "m_GFNum", "m_MtId", "m_KontNr", "m_Zahlungsgrund_4", "m_Faellig", "m_TaxId", "m_BankId",
        };

        /// <summary>
        /// The twelve monthly value columns, appended after the three key columns of BudgetEintrag,
        /// which gives 15 names.
        /// </summary>
        private static readonly string[] Monatswerte = { "m_M01", "m_M02", "m_M03", "m_M04", "m_M05", "m_M06", "m_M07", "m_M08", "m_M09", "m_M10", "m_M11", "m_M12" };

        /// <summary>
        /// Each key appears once; a repeated key would make the initializer's Add throw during type
        /// initialization. This field must follow the arrays it references, for the same
        /// initialization-order reason.
        /// </summary>
        private static readonly Dictionary<DbTableType, string[]> Columns = new Dictionary<DbTableType, string[]>
        {
            { DbTableType.PersonenkontoDebitor, PersonenkontoColumns },
            { DbTableType.PersonenkontoKreditor, PersonenkontoColumns },
            { DbTableType.OffenerPostenDebitor, OffenerPostenColumns },
            { DbTableType.OffenerPostenKreditor, OffenerPostenColumns },
            { DbTableType.BankverbindungDebi, BankverbindungColumns },
            { DbTableType.BankverbindungKredi, BankverbindungColumns },
            { DbTableType.V_EBanking_FreigegebenerAuftrag, new[]
                { "m_lngID", "m_lngBelegID", "m_lngContractRightsID", "stampdate", "stampid", "Revision", "RevisionTimestamp", "RevisionInfoID" } },
            { DbTableType.Konto, new[] { "m_KtoId", "m_Descr", "m_KtoTyp", "m_CurId", "m_TaxId", "m_Vortrag", "m_VortragFW", "m_SaldoVJ", "m_DescrFW", "m_Secret", "m_Raffen", "ktype" } },
            { DbTableType.Buchung, new[] { "beleg", "index", "m_BelegGruppe", "date", "konto", "fhaben", "buchtype", "origin", "_origin", "m_BuchText",
                "amount", "tax", "fwamount", "taxid", "m_MwstFix", "m_MwstAkonto", "m_IsOp", "firstBOP", "OpId", "PkKey", "m_KstId", "kstidx", "m_JourNr", "gkonto" } },
            { DbTableType.Steuersatz, new[] { "m_Id", "m_Descr", "m_Rate", "m_PauschalRate", "m_Quote", "m_HatQuote", "m_IstNetto", "m_BuchText", "m_KtoId" } },
            { DbTableType.Einstellung, new[] { "m_Section", "m_Key", "m_Value" } },
            { DbTableType.Budget, new[] { "m_BudgetId", "m_Descr" } },
            { DbTableType.BudgetEintrag, Concat(new[] { "m_BudgetId", "m_KtoId", "m_KstId" }, Monatswerte) },
            { DbTableType.BudgetFormel, new[] { "m_FormelId", "m_Descr", "m_Formel" } },
            { DbTableType.Kontoauszug, new[] { "m_KaId", "m_BankId", "m_Datum" } },
            { DbTableType.KontoauszugPosition, new[] { "m_PosId", "m_KaId", "m_Buchungsdatum", "m_Text" } },
            { DbTableType.KontoauszugPositionDetail, new[] { "m_DetailId", "m_PosId", "m_Betrag", "m_CurId", "m_Referenz", "m_Status", "m_BelegNr", "m_Kontoinhaber" } },
            { DbTableType.InterneBank, new[] { "m_BankId", "m_Descr", "m_KtoId", "m_Kreditlimite", "m_NoLiqPlan" } },
            { DbTableType.Zahlungsbedingung, new[] { "m_ZbId", "m_Descr", "m_TageNetto", "m_Skonto1Tage", "m_Skonto1Satz", "m_Skonto2Tage", "m_Skonto2Satz" } },
            { DbTableType.Waehrungskurs, new[] { "m_CurId", "m_Datum", "m_Kurs" } },
            { DbTableType.Adresse, new[] { "m_AdrId", "m_Kuerzel", "m_Firma", "m_Zusatz1", "m_Zusatz2", "m_Strasse", "m_PLZ", "m_Ort",
                "m_FirmaAlt", "m_Zusatz1Alt", "m_Zusatz2Alt", "m_StrasseAlt", "m_PLZAlt", "m_OrtAlt" } },
            { DbTableType.Kontakt, new[] { "m_KontNr", "m_AdrId", "m_Typ", "m_Vorname", "m_Name" } },
            { DbTableType.Anschrift, new[] { "m_KontNr", "m_Typ", "m_TelGeschaeft" } },
            { DbTableType.BelegNummernkreis, new[] { "m_NkId", "m_Descr", "m_LetzteNr" } },
            { DbTableType.Kontenplan, new[] { "m_KplId", "m_Pos", "m_Stufe", "m_Typ", "m_KtoId", "m_Descr", "m_Fixpunkt" } },
            { DbTableType.ZahlungslaufDebi, new[] { "m_LaufNr", "m_Datum", "m_Valuta", "m_CurId", "m_Info" } },
            { DbTableType.ZahlungslaufKredi, new[] { "m_LaufNr", "m_Datum", "m_Valuta", "m_CurId", "m_Info" } },
            { DbTableType.ZahlungslaufEintragDebi, new[] { "m_LaufNr", "m_OpId" } },
            { DbTableType.ZahlungslaufEintragKredi, new[] { "m_LaufNr", "m_OpId" } },
            { DbTableType.Dauerauftrag, new[] { "m_AuftragsNr", "m_Text", "m_BankId", "m_Empfaenger", "m_Betrag", "m_DatumStart", "m_DatumEnd", "m_Periode", "m_Tage", "m_Buecher" } },
            { DbTableType.Allgemein, new[] { "id", "konto" } },
        };

        public RecordDataDictionary(IDbTableProperties tableProperties)
        {
            // Set before the lookup, so it is already assigned when an unmapped type is reported.
            TableProperties = tableProperties;
            // A null tableProperties fails here on reading TableType.
            if (!Columns.TryGetValue(tableProperties.TableType, out var columnList))
            {
                // ExceptionUtility.ThrowUnhandledTableType receives the unmapped type and this
                // class as context.
                ExceptionUtility.ThrowUnhandledTableType(tableProperties.TableType, typeof(RecordDataDictionary));
            }
            // The stored array is the shared static one, not a copy.
            ColumnList = columnList;
        }

        public IDbTableProperties TableProperties { get; private set; }

        /// <summary>A copy of the column names, for the caller to keep.</summary>
        public string[] FieldNames
        {
            // Each read allocates a new array. Strings are immutable, so the shallow clone is
            // fully independent: replacing one of its elements leaves the dictionary untouched.
            get { return (string[])ColumnList.Clone(); }
        }

        /// <summary>
        /// Writing into this array's elements would rename columns for every instance of the table
        /// type, and for any other type that shares the array.
        /// </summary>
        public string[] ColumnList { get; private set; }

        /// <summary>
        /// Returns a new array with first's elements, then second's. For example, 3 budget key
        /// columns plus 12 month columns give 15 names.
        /// </summary>
        private static string[] Concat(string[] first, string[] second)
        {
            var result = new List<string>(first);
            result.AddRange(second);
            return result.ToArray();
        }
    }
}
