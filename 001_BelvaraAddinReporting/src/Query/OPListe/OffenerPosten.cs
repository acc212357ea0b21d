/*
 * Open item specialised for the report. It reads the fixed column list through the domain base
 * constructor, and also reads the currency code, single flag, dunning locks and payment term id
 * from the same row. CalcSaldoByDatePerOp takes given bookings back out of the stored debit and
 * credit totals and stores the resulting balance in lead and foreign currency. SaldoByDate returns
 * one of the two, depending on whether the item is kept in foreign currency. Two lazily created
 * static column providers share the column list, one for the receivables table and one for the
 * payables table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Belvara.Business.Domain;
using Belvara.Components.Database;
using Belvara.Components;

namespace Belvara.Addin.Reporting.Query.OPListe
{
    class OffenerPosten : Belvara.Business.Domain.OffenerPosten
    {
        /// <summary>
        /// The base constructor and both column providers use this one list, so a change here
        /// affects reading and querying alike.
        /// </summary>
        private static String[] columnList = { "m_OpId",
                "m_PkKey",
                "m_IsKredi",
                "m_IsFW",
                "m_OpDatum",
                "m_BuchText",
                "m_NSoll",
                "m_NHaben",
                "m_Betrag",
                "m_BetragFW",
                "m_Vortrag",
                "m_VortragFW",
                "m_Soll",
                "m_SollFW",
                "m_Haben",
                "m_HabenFW",
                "m_LaufNr",
                "m_LzBetrag",
                "m_LzSkonto",
                "m_GFNum",
                "m_OpType",
                "m_MtId",
                "m_KontNr",
                "m_Zahlungsgrund_4",
                "m_Faellig",
                "m_ZbId",
                "m_FibuDate" };

        private static IDbColumnProvider dbColumnProviderDebi = null;
        private static IDbColumnProvider dbColumnProviderKredi = null;

        /// <summary>
        /// Both balances stay 0 until CalcSaldoByDatePerOp has run.
        /// </summary>
        private decimal saldoLwByDate;

        private decimal saldoFwByDate;
        private string fremdwaehrungKuerzel;
        private bool isSinglePK;
        private bool isMahnGebuehrLock;
        private bool isMahnLock;
        private string pkZahlungsbedingungID;
        private int tageNetto;

        public OffenerPosten(DataRow dataRow)
            : base(columnList, dataRow)
        {
            // These casts require non-null values in the extra columns; a DBNull value makes the
            // cast throw.
            this.fremdwaehrungKuerzel = (string)dataRow["m_CurId"];
            // The integer column counts as true for any nonzero value.
            this.isSinglePK = (int)dataRow["single"] != 0;
            this.isMahnGebuehrLock = (int)dataRow["m_MahnGebuehrLock"] != 0;
            this.isMahnLock = (int)dataRow["m_MahnLock"] != 0;
            this.pkZahlungsbedingungID = (string)dataRow["m_PKZbId"];
            // Starts at 0 and is only changed through the TageNetto setter.
            this.tageNetto = 0;
        }

        public decimal SaldoLwByDate
        {
            get { return this.saldoLwByDate; }
        }

        public decimal SaldoFwByDate
        {
            get { return this.saldoFwByDate; }
        }

        public decimal SaldoByDate
        {
            get 
            {
                // Uses the base class's foreign-currency flag to choose the balance.
                if (this.istFremdwaehrungsOP)
                {
                    return this.SaldoFwByDate;
                }

                return this.SaldoLwByDate;
            }
        }

        public bool IsSinglePK
        {
            get { return this.isSinglePK; }
        }

        public bool IsMahnGebuehrLock
        {
            get { return this.isMahnGebuehrLock; }
        }

        public bool IsMahnLock
        {
            get { return this.isMahnLock; }
        }

        public string FremdwaehrungKuerzel
        {
            get 
            {
                return this.fremdwaehrungKuerzel;
            }
        }

        public string PKZahlungsbedingungID
        {
            get
            {
                return this.pkZahlungsbedingungID;
            }
        }
        
        public int TageNetto
        {
            get
            {
                return this.tageNetto;
            }
            set
            {
                this.tageNetto = value;
            }
        }

        /// <summary>
        /// Each booking in the list is subtracted from the matching total. For example, a debit
        /// total of 500 and one listed debit booking of 200 leaves 300 in the debit total.
        /// </summary>
        public void CalcSaldoByDatePerOp(IList<Buchung> buchungenPerOp, ReportOptions OPListeReportOptions)
        {
            decimal lwBetragHaben = this.TotalHabenBuchungenLeitwaehrung;
            decimal lwBetragSoll = this.TotalSollBuchungenLeitwaehrung;
            decimal fwBetragHaben = this.TotalHabenBuchungenFremdwaehrung;
            decimal fwBetragSoll = this.TotalSollBuchungenFremdwaehrung;

            // An empty list leaves the totals untouched, so the balance becomes the
            // carried-forward balance plus the full debit total minus the full credit total
            // (the other way round for payables).
            foreach (Buchung buchung in buchungenPerOp)
            {
                // Any booking that is not a debit booking is treated as a credit.
                if (buchung.IstSollBuchung)
                {
                    // Lead currency uses the net amount, while foreign currency uses the gross
                    // amount.
                    lwBetragSoll -= buchung.NettoBetragLeitwaehrung;
                    fwBetragSoll -= buchung.BruttoBetragFremdwaehrung;
                }
                else
                {
                    lwBetragHaben -= buchung.NettoBetragLeitwaehrung;
                    fwBetragHaben -= buchung.BruttoBetragFremdwaehrung;
                }
            }

            // Receivables add debits to the carried-forward balance and subtract credits; payables
            // reverse the signs. Example for a receivable: carried forward 1000, remaining debit
            // 300, remaining credit 100 gives 1000 + 300 - 100 = 1200.
            if (this.NebenbuecherTyp == NebenbuecherTyp.Debitoren)
            {
                this.saldoLwByDate = this.BruttoSaldoVortragLeitwaehrung + lwBetragSoll - lwBetragHaben;
                this.saldoFwByDate = this.BruttoSaldoVortragFremdwaehrung + fwBetragSoll - fwBetragHaben;
            }
            else
            {
                this.saldoLwByDate = this.BruttoSaldoVortragLeitwaehrung + lwBetragHaben - lwBetragSoll;
                this.saldoFwByDate = this.BruttoSaldoVortragFremdwaehrung + fwBetragHaben - fwBetragSoll;
            }
        }

        /// <summary>
        /// The provider is created on first access and then reused. Both providers share the column
        /// list and differ only in table type.
        /// </summary>
        public static IDbColumnProvider DbColumnProviderDebi
        {
            get
            {
                if (OffenerPosten.dbColumnProviderDebi == null)
                {
                    dbColumnProviderDebi = new DbColumnProvider(DbTableType.OffenerPostenDebitor, columnList);
                }

                return dbColumnProviderDebi;
            }
        }

        public static IDbColumnProvider DbColumnProviderKredi
        {
            get
            {
                if (OffenerPosten.dbColumnProviderKredi == null)
                {
                    dbColumnProviderKredi = new DbColumnProvider(DbTableType.OffenerPostenKreditor, columnList);
                }

                return dbColumnProviderKredi;
            }
        }

        public override string LockableObjectId
        {
            // Both locking members throw, so these items cannot take part in object locking.
            get { throw new NotSupportedException(); }
        }

        public override LockableObjectType LockableObjectType
        {
            get { throw new NotSupportedException(); }
        }
    }
}
