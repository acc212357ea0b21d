using System.Collections.Generic;
using System.Data;
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Database;

namespace Belvara.Addin.Reporting.Query.OPListeNachFaelligkeit
{
    internal class OffenerPosten : Belvara.Business.Domain.OffenerPosten
    {
        private static string[] columnList =
        {
            "m_OpId",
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
            "m_TaxId",
            "m_Faellig",
            "m_ZbId",
            "m_FibuDate"
        };

        private static IDbColumnProvider dbColumnProviderDebi = null;
        
        private static IDbColumnProvider dbColumnProviderKredi = null;

        #region properties defined by columnList

        // "m_OpId" -> Wird von den Basisklassen ausgewertet

        // "m_PkKey" -> Wird von den Basisklassen ausgewertet

        //"m_IsKredi" -> Wird von den Basisklassen ausgewertet

        // "m_IsFW", -> Wird von den Basisklassen ausgewertet

        // "m_OpDatum" -> Wird von den Basisklassen ausgewertet

        // "m_BuchText" -> Wird von den Basisklassen ausgewertet

        // "m_NSoll" -> Wird in Basisklassen deklariert

        // "m_NHaben" -> Wird in Basisklassen deklariert

        // "m_Betrag" -> Wird von den Basisklassen ausgewertet

        // "m_BetragFW" -> Wird von den Basisklassen ausgewertet

        // "m_Vortrag" -> Wird von den Basisklassen ausgewertet

        // "m_VortragFW" -> Wird von den Basisklassen ausgewertet

        // "m_Soll" -> Wird von den Basisklassen ausgewertet

        // "m_SollFW" -> Wird von den Basisklassen ausgewertet

        // "m_Haben" -> Wird von den Basisklassen ausgewertet

        // "m_HabenFW" -> Wird von den Basisklassen ausgewertet

        // "m_LaufNr" -> Wird von den Basisklassen ausgewertet

        // "m_LzBetrag" -> Wird von den Basisklassen ausgewertet

        // "m_LzSkonto" -> Wird von den Basisklassen ausgewertet

        // "m_GFNum" -> Wird von den Basisklassen ausgewertet

        // "m_OpType" -> Wird von den Basisklassen ausgewertet

        // "m_TaxId" -> Wird von den Basisklassen ausgewertet
        
        // "m_Faellig" -> Wird von den Basisklassen ausgewertet

        // "m_ZbId" -> Wird von den Basisklassen ausgewertet von PK

        // "m_FibuDate" -> Wird von den Basisklassen ausgewertet

        #endregion properties defined by columnList

        #region  additional properties

        private decimal saldoLwByDate = 0.0M;
        private decimal saldoFwByDate = 0.0M;
        private bool isSinglePK = false;
        private bool isMahnGebuehrLock = false;
        private bool isMahnLock = false;
        private string code2;
        private string kurzname;
        private string fibuKonto;
        private string fremdwaehrungKuerzel;
        private string pkZahlungsbedingungID;
        private int tageNetto;

        #endregion additional properties

        /// <summary>
        /// Maps the columns named in columnList through the base class; the extra columns read
        /// below must also be present in dataRow or the indexer throws.
        /// </summary>
        public OffenerPosten(DataRow dataRow) : base(columnList, dataRow)
        {
            // Direct casts throw on DBNull, so the query must deliver non-null strings for these
            // columns.
            this.code2 = (string)dataRow["m_Code2"];
            this.kurzname = (string)dataRow["m_SortId2"];
            this.fibuKonto = (string)dataRow["m_KtoId"];
            this.fremdwaehrungKuerzel = (string)dataRow["m_CurId"];
            this.pkZahlungsbedingungID = (string)dataRow["m_PKZbId"];
            // Always starts at 0 here; the value is assigned later through the TageNetto setter.
            this.tageNetto = 0;

            // The flag columns are read as int and treated as true when nonzero; a column of
            // another numeric type makes the unboxing cast throw.
            this.isSinglePK = (int)dataRow["single"] != 0;
            this.isMahnGebuehrLock = (int)dataRow["m_MahnGebuehrLock"] != 0;
            this.isMahnLock = (int)dataRow["m_MahnLock"] != 0;
        }

        #region properties

        public decimal SaldoLwByDate
        {
            get { return this.saldoLwByDate; }
        }

        public decimal SaldoFwByDate
        {
            get { return this.saldoFwByDate; }
        }

        /// <summary>
        /// Picks the balance in the item's own currency, so callers must read FremdwaehrungKuerzel
        /// to know which currency the value is in.
        /// </summary>
        public decimal SaldoByDate
        {
            get
            {
                if (this.IstFremdwaehrungsOP)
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

        public string Kurzname
        {
            get { return this.kurzname; }
        }

        public string FibuKonto
        {
            get { return this.fibuKonto; }
        }

        public string FremdwaehrungKuerzel
        {
            get { return this.fremdwaehrungKuerzel; }
        }

        public string PKZahlungsbedingungID
        {
            get { return this.pkZahlungsbedingungID; }
        }

        public int TageNetto
        {
            get { return this.tageNetto; }

            set { this.tageNetto = value; }
        }

        #endregion properties
        
        /// <summary>
        /// Rebuilds the balance as of the cut-off date by taking back the bookings in
        /// buchungenPerOp from the booking totals. Example for a receivable with Vortrag 100, total
        /// debit 500, total credit 200, and 150 credit booked after the date: credit becomes 50 and
        /// the balance is 100 + 500 - 50 = 550.
        /// </summary>
        public void CalcSaldoByDatePerOp(IList<Buchung> buchungenPerOp, ReportOptions OPListeReportOptions)
        {
            decimal habenBetragLw = this.TotalHabenBuchungenLeitwaehrung;
            decimal sollBetragLw = this.TotalSollBuchungenLeitwaehrung;

            decimal habenBetragFw = this.TotalHabenBuchungenFremdwaehrung;
            decimal sollBetragFw = this.TotalSollBuchungenFremdwaehrung;

            foreach (Buchung item in buchungenPerOp)
            {
                if (item.IstSollBuchung)
                {
                    // Local currency uses the net amount and foreign currency the gross amount, so
                    // the two balances are built from different booking fields.
                    sollBetragLw -= item.NettoBetragLeitwaehrung;
                    sollBetragFw -= item.BruttoBetragFremdwaehrung;
                }
                else
                {
                    habenBetragLw -= item.NettoBetragLeitwaehrung;
                    habenBetragFw -= item.BruttoBetragFremdwaehrung;
                }
            }

            // Receivables and payables use opposite signs: debit minus credit on the receivables
            // side, credit minus debit otherwise.
            if (this.NebenbuecherTyp == NebenbuecherTyp.Debitoren)
            {
                this.saldoLwByDate = this.BruttoSaldoVortragLeitwaehrung + sollBetragLw - habenBetragLw;
                this.saldoFwByDate = this.BruttoSaldoVortragFremdwaehrung + sollBetragFw - habenBetragFw;
            }
            else
            {
                this.saldoLwByDate = this.BruttoSaldoVortragLeitwaehrung + habenBetragLw - sollBetragLw;
                this.saldoFwByDate = this.BruttoSaldoVortragFremdwaehrung + habenBetragFw - sollBetragFw;
            }
        }

        /// <summary>
        /// Substring match on code2; an empty filter matches every item with a non-null code2, and
        /// a null code2 never matches.
        /// </summary>
        public bool IsPkCodeMatched(string PkCodeFilter)
        {
            bool isPkCodeMatched = false;
            if (code2 != null)
            {
                isPkCodeMatched = code2.Contains(PkCodeFilter);
            }

            return isPkCodeMatched;
        }

        /// <summary>
        /// Lazily created and shared across instances; the check and the assignment are not
        /// synchronized.
        /// </summary>
        public static IDbColumnProvider DbColumnProviderDebi
        {
            get
            {
                if (dbColumnProviderDebi == null)
                {
                    dbColumnProviderDebi = new DbColumnProvider(DbTableType.OffenerPostenDebitor, columnList);
                }
                return OffenerPosten.dbColumnProviderDebi;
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
                return OffenerPosten.dbColumnProviderKredi;
            }
        }

        /// <summary>
        /// These items are read for the report only and cannot be locked; any access throws.
        /// </summary>
        public override string LockableObjectId
        {
            get { throw new System.NotSupportedException(); }
        }

        public override LockableObjectType LockableObjectType
        {
            get { throw new System.NotSupportedException(); }
        }
    }
}
