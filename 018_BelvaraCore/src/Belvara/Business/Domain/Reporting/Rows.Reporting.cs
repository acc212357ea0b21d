/*
 * Adds reporting members to accounts, open items, vouchers and budgets. The indexer setters turn
 * stored column names into typed properties, trim string columns and pass unknown columns to the
 * base indexer. For open items, BruttoSaldoLeitwaehrung is built up as the carried-forward, debit
 * and credit columns arrive. The sign of debits and credits depends on NebenbuecherTyp at the
 * moment those columns are written. Vouchers take their header from their first booking, and
 * budget entries sum their months into a yearly figure.
 */
using Belvara.Components.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Belvara.Business.Domain
{
    public partial class Konto
    {
        /// <summary>An account read from a row of the account table with the given columns.</summary>
        public Konto(string[] columnList, DataRow dataRow) : this(columnList)
        {
            DomainObjectUtility.ReadFromDataRow(dataRow, this);
        }

        /// <summary>The stored columns of the account table.</summary>
        public override object this[string columnName]
        {
            get { return base[columnName]; }
            set
            {
                switch (columnName)
                {
                    // String columns must arrive as strings; the cast fails on any other type, and
                    // Trim removes padding from fixed-width columns.
                    case "m_KtoId": KontoID = ((string)value).Trim(); break;
                    case "m_Descr": Bezeichnung = ((string)value).Trim(); break;
                    // The stored type is read as an integer and cast straight to the enum, so it
                    // is not checked against the defined members.
                    case "m_KtoTyp": KontoTyp = (KontoTyp)Convert.ToInt32(value); break;
                    case "m_CurId": FremdwaehrungKuerzel = ((string)value).Trim(); break;
                    case "m_TaxId": SteuersatzID = ((string)value).Trim(); break;
                    default: base[columnName] = value; break;
                }
            }
        }
    }

    public partial class OffenerPosten
    {
        /// <summary>An open item read from a row of the open-item table with the given columns.</summary>
        public OffenerPosten(string[] columnList, DataRow dataRow) : this(columnList)
        {
            DomainObjectUtility.ReadFromDataRow(dataRow, this);
        }

        /// <summary>The stored columns of the open-item tables.</summary>
        public override object this[string columnName]
        {
            get { return base[columnName]; }
            set
            {
                switch (columnName)
                {
                    case "m_OpId": OpID = ((string)value).Trim(); break;
                    case "m_PkKey": PkID = Convert.ToInt32(value); break;
                    case "m_OpDatum": RechnungsDatum = (DateTime)value; break;
                    case "m_BuchText": BuchungsText = ((string)value).Trim(); break;
                    case "m_Betrag": BruttoBetragLeitwaehrung = Convert.ToDecimal(value); break;
                    case "m_BetragFW": BruttoBetragFremdwaehrung = Convert.ToDecimal(value); break;
                    // Added, not assigned, so the balance is the running sum of carried-forward,
                    // debit and credit; a debtor with Vortrag 100, Soll 50 and Haben 30 ends at
                    // 100 + 50 − 30 = 120.
                    case "m_Vortrag": BruttoSaldoVortragLeitwaehrung = Convert.ToDecimal(value); BruttoSaldoLeitwaehrung += BruttoSaldoVortragLeitwaehrung; break;
                    case "m_VortragFW": BruttoSaldoVortragFremdwaehrung = Convert.ToDecimal(value); break;
                    // NebenbuecherTyp must already be set when this column arrives, because
                    // m_IsKredi is read as its own column. For a creditor a debit lowers the
                    // balance: Vortrag 200, Soll 50, Haben 80 gives 200 − 50 + 80 = 230.
                    case "m_Soll": TotalSollBuchungenLeitwaehrung = Convert.ToDecimal(value); BruttoSaldoLeitwaehrung += NebenbuecherTyp == Components.NebenbuecherTyp.Kreditoren ? -TotalSollBuchungenLeitwaehrung : TotalSollBuchungenLeitwaehrung; break;
                    case "m_SollFW": TotalSollBuchungenFremdwaehrung = Convert.ToDecimal(value); break;
                    case "m_Haben": TotalHabenBuchungenLeitwaehrung = Convert.ToDecimal(value); BruttoSaldoLeitwaehrung += NebenbuecherTyp == Components.NebenbuecherTyp.Kreditoren ? TotalHabenBuchungenLeitwaehrung : -TotalHabenBuchungenLeitwaehrung; break;
                    case "m_HabenFW": TotalHabenBuchungenFremdwaehrung = Convert.ToDecimal(value); break;
                    case "m_LaufNr": ZahlungslaufNummer = Convert.ToInt32(value); break;
                    case "m_LzBetrag": LzBetrag = Convert.ToDecimal(value); break;
                    case "m_LzSkonto": LzSkonto = Convert.ToDecimal(value); break;
                    case "m_GFNum": GeschaeftsfallNummer = Convert.ToInt32(value); break;
                    case "m_OpType": OffenerPostenTyp = (OffenerPostenTyp)Convert.ToInt32(value); break;
                    case "m_MtId": MahnStufe = Convert.ToInt32(value); break;
                    // The stored time is only marked as UTC; its value is not shifted.
                    case "m_Faellig": FaelligDatumZeitUTC = DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc); break;
                    case "m_FibuDate": ValutaDatumZeitUTC = DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc); break;
                    case "m_ZbId": ZahlungsbedingungID = Convert.ToInt32(value); break;
                    case "m_TaxId": SteuersatzID = ((string)value).Trim(); break;
                    case "m_IsKredi": NebenbuecherTyp = Convert.ToBoolean(value) ? Components.NebenbuecherTyp.Kreditoren : Components.NebenbuecherTyp.Debitoren; break;
                    // These columns are accepted and dropped, so they never reach the base
                    // indexer.
                    case "m_IsFW": case "m_NSoll": case "m_NHaben": case "m_KontNr": case "m_Zahlungsgrund_4": break;
                    default: base[columnName] = value; break;
                }
            }
        }
    }

    /// <summary>An open item of the debtors, with the columns of the debtors' open-item table.</summary>
    public class OffenerPostenDebi : OffenerPosten
    {
        public OffenerPostenDebi()
            : base(new DataModel.DataDictionary.RecordDataDictionary(new DbTableProperties(Components.DbTableType.OffenerPostenDebitor)).ColumnList)
        {
            // Marks the item as a debtor item, so debits raise its balance and credits lower it.
            NebenbuecherTyp = Components.NebenbuecherTyp.Debitoren;
        }
    }

    public partial class Beleg
    {
        /// <summary>A voucher of the given bookings (all of one voucher number).</summary>
        public Beleg(IEnumerable<Buchung> buchungen) : this()
        {
            // The sequence is enumerated here and again by FirstOrDefault. With no bookings, the
            // header keeps the defaults from this().
            Buchungen = new Buchungen(buchungen);
            var erste = buchungen.FirstOrDefault();
            if (erste != null)
            {
                BelegNummer = erste.BelegNummer;
                BelegGruppe = erste.BelegGruppe;
                BuchungsDatum = erste.BuchungsDatum;
                BuchungsUrsprung = erste.BuchungsUrsprung;
            }
        }

        /// <summary>The booking whose cost-centre booking stands at the position; null for none.</summary>
        public Buchung UrsprungsBuchungVonKostenstellenBuchung(int position)
        {
            // The position is zero-based and the booking stores it one-based, so position 0
            // matches value 1. The first match wins.
            return Buchungen.FirstOrDefault(buchung => buchung.PositionKostenstellenBuchungEinsBasiert == position + 1);
        }
    }

    public partial class Budget
    {
        public List<BudgetEintrag> GetBudgetEintraege()
        {
            // Returns a new list, so changes to it leave the budget unchanged.
            return this.ToList();
        }
    }

    public partial class BudgetEintrag
    {
        /// <summary>
        /// An entry without an account yields an empty ID, so HatKontoID is false.
        /// </summary>
        public string KontoID { get { return Konto != null ? Konto.KontoID : string.Empty; } }
        public bool HatKontoID { get { return !string.IsNullOrEmpty(KontoID); } }

        /// <summary>The budget of the whole year (sum of the months).</summary>
        public decimal JahresBudget
        {
            // Sums the indexer over every member of Monat; a month without a value adds whatever
            // the indexer returns for it.
            get { return Enum.GetValues(typeof(Components.Monat)).Cast<Components.Monat>().Sum(monat => this[monat]); }
        }
    }
}
