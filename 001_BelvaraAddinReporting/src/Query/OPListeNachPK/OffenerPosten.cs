/*
 * Loads an open item from a DataRow and adds the fields the report needs beyond the base open
 * item: account code, short name, ledger account, currency code, lock flags and payment terms.
 * CalcSaldoByDatePerOp subtracts the bookings passed in from the item's own debit and credit
 * totals to form a balance in both currencies. SaldoByDate then picks the foreign or base currency
 * result. Static column providers for the debtor and creditor tables share one column list, so
 * both queries deliver the columns the base constructor reads.
 */
#region Imports

using System.Collections.Generic;
using System.Data;
using Belvara.Components;
using Belvara.Components.Database;

#endregion

namespace Belvara.Addin.Reporting.Query.OPListeNachPK
{


    internal class OffenerPosten : Business.Domain.OffenerPosten
    {
        /// <summary>
        /// Passed to the base constructor and to both column providers; the extra columns read in
        /// the constructor below come straight from the DataRow and are not part of this list.
        /// </summary>
        private static string[] columnList = new string[] {"m_OpId", "m_PkKey",  // Very important:  m_PkKey must be the
																														// second column in list
                                                           "m_IsKredi", "m_IsFW", "m_OpDatum", "m_BuchText",
                                                           "m_Betrag", "m_BetragFW", "m_Vortrag", "m_VortragFW",
                                                           "m_Soll", "m_SollFW", "m_Haben", "m_HabenFW",
                                                           "m_LaufNr", "m_LzBetrag", "m_LzSkonto", "m_GFNum",
                                                           "m_OpType", "m_TaxId", "m_ZbId", "m_Faellig", "m_FibuDate"};

        private static IDbColumnProvider dbColumnProviderDebi = null;
        private static IDbColumnProvider dbColumnProviderKredi = null;

        private decimal saldoLwByDate;
        private decimal saldoFwByDate;
        private bool isSinglePK;
        private bool isMahnGebuehrLock;
        private bool isMahnLock;

        private string code2;
        private string kurzname;
        private string fibuKonto;
        private string fremdwaehrungKuerzel;	//leer falls OP in  Leitwährung geführt wird.
        private string pkZahlungsbedingungID;
        private int tageNetto;
        private decimal valutaausgleich;

        /// <summary>
        /// Each extra column is cast directly, so the DataRow must hold it with a non-null value of
        /// the cast type; the integer flag columns count any nonzero value as true.
        /// </summary>
        public OffenerPosten(DataRow dataRow)
            : base(columnList, dataRow)
        {
            code2 = (string)dataRow["m_Code2"];
            kurzname = (string)dataRow["m_SortId2"];
            fibuKonto = (string)dataRow["m_KtoId"];
            fremdwaehrungKuerzel = (string)dataRow["m_CurId"];
            isSinglePK = ((int)dataRow["single"]) != 0;
            isMahnGebuehrLock = ((int)dataRow["m_MahnGebuehrLock"]) != 0;
            isMahnLock = ((int)dataRow["m_MahnLock"]) != 0;
            pkZahlungsbedingungID = (string)dataRow["m_PKZbId"];
            // Both start at zero and change only through their setters.
            tageNetto = 0;
            valutaausgleich = 0;
        }


        public decimal SaldoLwByDate
        {
            get { return saldoLwByDate; }
        }


        public decimal SaldoFwByDate
        {
            get { return saldoFwByDate; }
        }


        /// <summary>
        /// Returns the foreign currency balance for foreign currency items and the base currency
        /// balance otherwise; both stay zero until CalcSaldoByDatePerOp has run.
        /// </summary>
        public decimal SaldoByDate
        {
            get { return (this.IstFremdwaehrungsOP) ? SaldoFwByDate : SaldoLwByDate; }
        }


        public bool IsSinglePK
        {
            get { return isSinglePK; }
        }


        public bool IsMahnGebuehrLock
        {
            get { return isMahnGebuehrLock; }
        }


        public bool IsMahnLock
        {
            get { return isMahnLock; }
        }


        public string Kurzname
        {
            get { return kurzname; }
        }


        public string FibuKonto
        {
            get { return fibuKonto; }
        }


        public string FremdwaehrungKuerzel
        {
            get { return fremdwaehrungKuerzel; }
        }


        public string PKZahlungsbedingungID
        {
            get { return pkZahlungsbedingungID; }
        }


        public int TageNetto
        {
            get { return tageNetto; }
            set { tageNetto = value; }
        }


        public decimal Valutaausgleich
        {
            get { return valutaausgleich; }
            set { valutaausgleich = value; }
        }


        public void CalcSaldoByDatePerOp(IList<Buchung> buchungenPerOp, ReportOptions OPListeReportOptions)
        {
            // Starts from the item's own debit and credit totals; each listed booking is then
            // removed from the side it was posted on. Example: a debit total of 50 and one listed
            // debit booking of 20 leave 30.
            decimal totalHabenLw = this.TotalHabenBuchungenLeitwaehrung;
            decimal totalSollLw = this.TotalSollBuchungenLeitwaehrung;
            decimal totalHabenFw = this.TotalHabenBuchungenFremdwaehrung;
            decimal totalSollFw = this.TotalSollBuchungenFremdwaehrung;

            foreach (Buchung worker in buchungenPerOp)
            {
                if (worker.IstSollBuchung)
                {
                    // The base currency side removes the net amount, while the foreign currency
                    // side removes the gross amount.
                    totalSollLw -= worker.NettoBetragLeitwaehrung;
                    totalSollFw -= worker.BruttoBetragFremdwaehrung;
                }
                else
                {
                    totalHabenLw -= worker.NettoBetragLeitwaehrung;
                    totalHabenFw -= worker.BruttoBetragFremdwaehrung;
                }
            }

            // Debit items add the debit side and subtract the credit side. Example:
            // carry-forward 100, debit 30, credit 10 gives 100 + 30 - 10 = 120.
            if (this.NebenbuecherTyp == NebenbuecherTyp.Debitoren)
            {
                saldoLwByDate = BruttoSaldoVortragLeitwaehrung + totalSollLw - totalHabenLw;
                saldoFwByDate = BruttoSaldoVortragFremdwaehrung + totalSollFw - totalHabenFw;
            }
            else
            {
                // Every other ledger type mirrors the debit case: carry-forward 100, credit 30,
                // debit 10 gives 100 + 30 - 10 = 120.
                saldoLwByDate = BruttoSaldoVortragLeitwaehrung + totalHabenLw - totalSollLw;
                saldoFwByDate = BruttoSaldoVortragFremdwaehrung + totalHabenFw - totalSollFw;
            }
        }


        /// <summary>
        /// Substring match on the account code: a null code never matches, and an empty filter
        /// matches every non-null code.
        /// </summary>
        public bool IsPkCodeMatched(string PkCodeFilter)
        {
            bool result = false;
            if (code2 != null)
            {
                result = code2.Contains(PkCodeFilter);
            }

            return result;
        }

        public static IDbColumnProvider DbColumnProviderDebi
        {
            get
            {
                // Each provider is built once on first access and reused; the debtor and creditor
                // providers differ only in table type.
                if (dbColumnProviderDebi == null)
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
                if (dbColumnProviderKredi == null)
                {
                    dbColumnProviderKredi = new DbColumnProvider(DbTableType.OffenerPostenKreditor, columnList);
                }
                return dbColumnProviderKredi;
            }
        }
    }
}
