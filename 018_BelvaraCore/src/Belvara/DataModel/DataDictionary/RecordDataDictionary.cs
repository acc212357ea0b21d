using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Utility;
using System.Collections.Generic;

namespace Belvara.DataModel.DataDictionary
{
    /// <summary>
    /// The data dictionary of one table: its stored column names in their table order.
    /// </summary>
    public class RecordDataDictionary : IDbColumnProvider
    {
        private static readonly string[] RecordColumns = { "stampdate", "stampid", "revision", "revisionTimestampUTC", "revisionInfoID" };

        private static readonly string[] BankverbindungColumns = Concat(new[]
        {
            "pkID", "bankverbindungID", "zahlungsart", "bankId", "kontoNummerBankPost", "kontoNummerIBAN",
            "ESRTeilnehmerNummerKreditor", "reserved", "lsvPlus", "reserve",
        }, RecordColumns);

        private static readonly string[] PersonenkontoColumns = Concat(new[]
        {
            "pkID", "adresseID", "kurzname", "bezeichnung", "kontaktperson", "telefonKontaktperson", "unsereKundennummer",
            "umsatzsteuerIdentifikation", "code", "kontoID", "zahlungsbedingungID", "interneBankID", "budgetierterUmsatz",
            "kreditlimite", "rechnungsartTyp", "istInaktiv", "istEinmalPersonenkonto", "ebppNummer",
        }, RecordColumns);

        private static readonly string[] OffenerPostenColumns = Concat(new[]
        {
            "opID", "pkID", "zahlungsbedingungID", "rechnungsDatum", "buchungsText", "bruttoSaldoLeitwaehrung", "bruttoSaldoFremdwaehrung",
        }, RecordColumns);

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
        };

        public RecordDataDictionary(IDbTableProperties tableProperties)
        {
            TableProperties = tableProperties;
            if (!Columns.TryGetValue(tableProperties.TableType, out var columnList))
            {
                ExceptionUtility.ThrowUnhandledTableType(tableProperties.TableType, typeof(RecordDataDictionary));
            }
            ColumnList = columnList;
        }

        public IDbTableProperties TableProperties { get; private set; }

        /// <summary>A copy of the column names, for the caller to keep.</summary>
        public string[] FieldNames
        {
            get { return (string[])ColumnList.Clone(); }
        }

        public string[] ColumnList { get; private set; }

        private static string[] Concat(string[] first, string[] second)
        {
            var result = new List<string>(first);
            result.AddRange(second);
            return result.ToArray();
        }
    }
}
