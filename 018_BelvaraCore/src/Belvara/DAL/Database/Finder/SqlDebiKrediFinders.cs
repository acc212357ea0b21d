/*
 * Finder partials for the debtor/creditor reports and the liquidity plan. Most methods read whole
 * tables through the base finders' FindAll, Find and Fill, then narrow the result in memory with
 * LINQ. Bookings are matched to vouchers through sets of voucher numbers. Open items, personal
 * accounts and internal banks get extra columns from a second raw query, keyed by record, account
 * or bank ID, and each object from the base finder must have a matching raw row, or the dictionary
 * lookup throws KeyNotFoundException. The subledger type held by a finder picks the debtor or the
 * creditor tables.
 */
using Belvara.Business.Domain;
using Belvara.Components;
using Belvara.Components.Database;
using Belvara.Components.Filter;
using Belvara.DAL.Finder;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Belvara.DAL.Database.Finder
{
    /// <summary>The bookings of the debtor/creditor reports: open-item bookings, their vouchers and the payments.</summary>
    public partial class SqlBuchungFinder
    {
        /// <summary>
        /// Every booking is read and the tax bookings are kept, so no criterion reaches the
        /// database.
        /// </summary>
        public List<Buchung> FindAllSteuerBuchungen()
        {
            return FindAll().Where(b => b.BuchungsTyp == BuchungsTyp.Steuerbuchung).ToList();
        }

        /// <summary>The tax bookings that meet the filter; for the plausibility check also their base bookings (those with a tax rate).</summary>
        public List<Buchung> FindFilteredSteuerBuchungen(IFilter filter, bool istPlausibilisierung)
        {
            // A null filter is replaced by an empty Filter, so FindAll always receives one. In the
            // plausibility check a booking with a tax rate passes even when it is not a tax
            // booking.
            return MitGegenKonto(FindAll(filter ?? new Components.Filter.Filter()))
                .Where(b => b.BuchungsTyp == BuchungsTyp.Steuerbuchung || (istPlausibilisierung && !string.IsNullOrEmpty(b.SteuersatzID))).ToList();
        }

        /// <summary>All bookings of the vouchers that book the open item.</summary>
        public IEnumerable<Buchung> FindBelegeByOpID(string opID)
        {
            // FindAll is read once and used for both passes, so the voucher set and the result
            // come from the same read.
            var alle = FindAll();
            // If bookings with this OpID sit in vouchers 7 and 9, the result is every booking of
            // vouchers 7 and 9, the open-item bookings included.
            var belege = new HashSet<int>(alle.Where(b => b.OpID == opID).Select(b => b.BelegNummer));
            return alle.Where(b => belege.Contains(b.BelegNummer)).ToList();
        }

        public List<Buchung> FindKostenstellenBuchungen(List<int> belegIDList)
        {
            // The cost-centre account IDs are read once per call, before the voucher bookings are
            // scanned.
            var kostenstellen = Kostenstellen();
            return ImBeleg(belegIDList).Where(b => kostenstellen.Contains(b.KontoID)).ToList();
        }

        public List<Buchung> FindSteuerBuchungen(List<int> belegIDList)
        {
            return ImBeleg(belegIDList).Where(b => b.BuchungsTyp == BuchungsTyp.Steuerbuchung).ToList();
        }

        /// <summary>The open-item bookings that meet the filter: those that raise an item, or the payments.</summary>
        public IEnumerable<Buchung> FindOPBuchungen(IFilter filter, OPBuchungTyp opBuchungTyp)
        {
            // OPBuchung keeps the bookings that raise an item, and any other OPBuchungTyp keeps
            // the rest, which are the payments.
            return OPBuchungen(filter).Where(b => b.IstEntstehungsbuchungOP == (opBuchungTyp == OPBuchungTyp.OPBuchung)).ToList();
        }

        public List<Buchung> FindOPBuchungenFromBelegIdList(List<int> belegIDList)
        {
            return ImBeleg(belegIDList).Where(b => b.IstOPBuchung).ToList();
        }

        /// <summary>
        /// The other bookings of the vouchers: revenue/expense of an invoice, bank of a payment; not the open-item,
        /// tax or cost-centre lines (those hang on the counter booking).
        /// </summary>
        public List<Buchung> FindOPGegenBuchungen(List<int> belegIDList, bool isFaktura)
        {
            var kostenstellen = Kostenstellen();
            // A booking is kept only if it is not an open-item booking, not a tax booking and not
            // posted to a cost-centre account.
            return ImBeleg(belegIDList).Where(b => !b.IstOPBuchung && b.BuchungsTyp != BuchungsTyp.Steuerbuchung && !kostenstellen.Contains(b.KontoID)).ToList();
        }

        /// <summary>The payment bookings within the given vouchers (an invoice voucher that also settles an item), within the filter.</summary>
        public IEnumerable<Buchung> FindOPZahlungsBuchungen(IFilter filter, OPBuchungTyp opBuchungTyp, List<int> belegNummerList)
        {
            // Duplicate voucher numbers in the list collapse in the set, and an empty list yields
            // no bookings.
            var belege = new HashSet<int>(belegNummerList);
            return OPBuchungen(filter).Where(b => !b.IstEntstehungsbuchungOP && belege.Contains(b.BelegNummer)).ToList();
        }

        /// <summary>The date of the last payment per open item of the subledger.</summary>
        public Dictionary<string, DateTime> FindZahldatumProOffenerPosten(NebenbuecherTyp nebenbuecherTyp)
        {
            // Any subledger type other than Kreditoren selects debtor bookings.
            var ursprung = nebenbuecherTyp == NebenbuecherTyp.Kreditoren ? BuchungsUrsprung.Kreditorenbuchhaltung : BuchungsUrsprung.Debitorenbuchhaltung;
            // Only payments count, meaning open-item bookings that do not raise the item. The
            // latest timestamp per OpID wins, so payments on the 3rd and the 10th give the 10th.
            // An item with no payment has no key.
            return FindAll().Where(b => b.IstOPBuchung && !b.IstEntstehungsbuchungOP && b.BuchungsUrsprung == ursprung)
                .GroupBy(b => b.OpID).ToDictionary(g => g.Key, g => g.Max(b => b.BuchungsDatumZeitUTC));
        }

        private HashSet<string> Kostenstellen()
        {
            // Reads the cost-centre accounts through a new account finder on the same session.
            return new HashSet<string>(new SqlKontoFinder(DbAccess).FindAll(AuswahlKontoTyp.Kostenstellen).Select(k => k.KontoID));
        }

        /// <summary>
        /// Keeps every booking whose voucher number is in the list, and an empty list keeps none.
        /// </summary>
        private List<Buchung> ImBeleg(List<int> belegIDList)
        {
            var belege = new HashSet<int>(belegIDList);
            return FindAll().Where(b => belege.Contains(b.BelegNummer)).ToList();
        }

        /// <summary>The open-item bookings of the filter; the criteria the SQL dialect leaves (open item, subledger, business case) apply here.</summary>
        private IEnumerable<Buchung> OPBuchungen(IFilter filter)
        {
            // The filter first goes to FindAll, and the loop then adds the criteria handled in
            // memory. Each Where wraps the previous sequence, so all active criteria must hold
            // together.
            IEnumerable<Buchung> buchungen = MitGegenKonto(FindAll(filter)).Where(b => b.IstOPBuchung);
            foreach (var criteria in filter.CriteriaList.Where(c => c.IstAktiv))
            {
                // range is declared inside the loop, so each deferred business-case filter
                // captures its own criterion's range.
                var range = criteria.ToValueRangeCriteria();
                // Criterion IDs not named in this switch add no filter here.
                switch ((FilterBuchungCriteriaID)criteria.CriteriaID)
                {
                    case FilterBuchungCriteriaID.IstDebitorenBuchung:
                        buchungen = buchungen.Where(b => b.BuchungsUrsprung == BuchungsUrsprung.Debitorenbuchhaltung);
                        break;
                    case FilterBuchungCriteriaID.IstKreditorenBuchung:
                        buchungen = buchungen.Where(b => b.BuchungsUrsprung == BuchungsUrsprung.Kreditorenbuchhaltung);
                        break;
                    case FilterBuchungCriteriaID.GeschaeftsfallNummer:
                        buchungen = buchungen.Where(b => FilterComparer.IsValueInRange(range, b.GeschaeftsfallNummer));
                        break;
                }
            }
            // The sequence is lazy and is filtered when enumerated. The public callers do that at
            // once with ToList.
            return buchungen;
        }
    }

    /// <summary>The open items as the debtor/creditor reports and the liquidity plan select them.</summary>
    public partial class SqlOffenerPostenFinder
    {
        public List<OffenerPosten> FindByOpIDList(List<string> opIDList)
        {
            // An empty where reads every item. The list test then keeps the wanted IDs, scanning
            // opIDList once per item.
            return FindMitDetails(string.Empty).Where(op => opIDList.Contains(op.OpID)).ToList();
        }

        public List<OffenerPosten> FindByPkIds(List<int> pkIDs)
        {
            return FindMitDetails(string.Empty).Where(op => pkIDs.Contains(op.PkID)).ToList();
        }

        /// <summary>The items taken into the payment run.</summary>
        public List<OffenerPosten> FindByZahlungslaufAndQRR(int zahlungslaufNummer, bool ohneQRR)
        {
            // Compares against the run number that FindMitDetails reads from m_LaufNr, where a
            // missing value becomes 0.
            return FindMitDetails(string.Empty).Where(op => op.ZahlungslaufNummer == zahlungslaufNummer).ToList();
        }

        /// <summary>The open items invoiced by the cut-off date that have reached the dunning level.</summary>
        public List<OffenerPosten> FindByMahnStufeUndStichDatum(int mahnStufe, DateTime stichdatum)
        {
            // Items with a zero lead-currency balance are skipped. The level test is at or above,
            // so mahnStufe 2 keeps items at level 2 and higher.
            return FindMitDetails(string.Empty).Where(op => op.BruttoSaldoLeitwaehrung != 0 && op.MahnStufe >= mahnStufe && op.RechnungsDatum <= stichdatum).ToList();
        }

        /// <summary>
        /// The open items due by the date that no payment run settles yet (those are the runs' rows);
        /// with mahnStufeBeachten only those below the dunning level.
        /// </summary>
        public List<OffenerPosten> FindByFaelligkeitsDate(DateTime bisDatum, bool mahnStufeBeachten, int mahnStufe)
        {
            // With mahnStufeBeachten false the level is ignored. With true and mahnStufe 2, only
            // items below level 2 pass.
            return FindMitDetails(string.Empty).Where(op => op.BruttoSaldoLeitwaehrung != 0 && op.FaelligDatum <= bisDatum && op.ZahlungslaufNummer == 0
                && (!mahnStufeBeachten || op.MahnStufe < mahnStufe)).ToList();
        }

        /// <summary>The items entered in advance (not yet booked): those without a booking date.</summary>
        public List<OffenerPosten> FindAlleVorerfasstenOPs()
        {
            // DateTime.MinValue is the value FindMitDetails passes for m_FibuDate. SpecifyKind
            // keeps the ticks, and DateTime equality ignores Kind, so the comparison still
            // matches.
            return FindMitDetails(string.Empty).Where(op => op.BruttoSaldoLeitwaehrung != 0 && op.ValutaDatumZeitUTC == DateTime.MinValue).ToList();
        }

        /// <summary>The items with the columns beyond the core ones: due date, dunning level, payment run, currency, totals.</summary>
        private List<OffenerPosten> FindMitDetails(string where, params object[] parameters)
        {
            // A second raw query over the same table and where clause fetches every column, keyed
            // by RecordId. A duplicate RecordId makes ToDictionary throw.
            var zeilen = Fill("select * from " + OpTable + where, parameters).Rows.Cast<DataRow>().ToDictionary(r => Convert.ToInt64(r["RecordId"]));
            // The same parameters go to both queries, so both read the same rows for the later
            // RecordId lookup.
            var posten = Find(where, parameters);
            foreach (var op in posten)
            {
                var row = zeilen[op.RecordId];
                // The invoice date is passed as the due-date value, and both dates are marked as
                // UTC without shifting their clock time.
                op.FaelligDatumZeitUTC = DateTime.SpecifyKind(SqlKontoFinder.Spalte(row, "m_Faellig", op.RechnungsDatum), DateTimeKind.Utc);
                op.ValutaDatumZeitUTC = DateTime.SpecifyKind(SqlKontoFinder.Spalte(row, "m_FibuDate", DateTime.MinValue), DateTimeKind.Utc);
                op.MahnStufe = SqlKontoFinder.Spalte(row, "m_MtId", 0);
                op.ZahlungslaufNummer = SqlKontoFinder.Spalte(row, "m_LaufNr", 0);
                op.GeschaeftsfallNummer = SqlKontoFinder.Spalte(row, "m_GFNum", 0);
                op.FremdwaehrungKuerzel = SqlKontoFinder.Spalte(row, "m_CurId", string.Empty);
                op.OffenerPostenTyp = (OffenerPostenTyp)SqlKontoFinder.Spalte(row, "m_OpType", 0);
                op.SteuersatzID = SqlKontoFinder.Spalte(row, "m_TaxId", string.Empty);
                op.BruttoBetragLeitwaehrung = SqlKontoFinder.Spalte(row, "m_Betrag", 0m);
                op.BruttoBetragFremdwaehrung = SqlKontoFinder.Spalte(row, "m_BetragFW", 0m);
                op.TotalSollBuchungenLeitwaehrung = SqlKontoFinder.Spalte(row, "m_Soll", 0m);
                op.TotalHabenBuchungenLeitwaehrung = SqlKontoFinder.Spalte(row, "m_Haben", 0m);
                op.TotalSollBuchungenFremdwaehrung = SqlKontoFinder.Spalte(row, "m_SollFW", 0m);
                op.TotalHabenBuchungenFremdwaehrung = SqlKontoFinder.Spalte(row, "m_HabenFW", 0m);
                op.LzBetrag = SqlKontoFinder.Spalte(row, "m_LzBetrag", 0m);
                op.LzSkonto = SqlKontoFinder.Spalte(row, "m_LzSkonto", 0m);
                op.BankNr = SqlKontoFinder.Spalte(row, "m_BankId", string.Empty);
            }
            return posten;
        }
    }

    /// <summary>The personal accounts as the debtor/creditor reports select them.</summary>
    public partial class SqlPersonenkontoFinder
    {
        public List<Personenkonto> FindByPkIDList(List<int> pkIDList)
        {
            // Every account of the finder's subledger is read, and the list test keeps the wanted
            // IDs.
            return FindAll().Where(pk => pkIDList.Contains(pk.PkID)).ToList();
        }

        public List<Personenkonto> FindIDByPKKurzzeichen(string pkKurzzeichen)
        {
            return FindAll().Where(pk => pk.Kurzname == pkKurzzeichen).ToList();
        }

        /// <summary>The creditworthiness: the share (0..100) of the account's paid items that were paid by their due date.</summary>
        public int CalcBonitaetByPkKey(int pkKey)
        {
            // All items of the account are loaded, along with the last payment date of every item
            // in the subledger. The two are then matched by OpID.
            var posten = new SqlOffenerPostenFinder(DbAccess, nebenbuecherTyp).FindByPkIds(new List<int> { pkKey });
            var zahldaten = new SqlBuchungFinder(DbAccess).FindZahldatumProOffenerPosten(nebenbuecherTyp);
            var bezahlt = posten.Where(op => zahldaten.ContainsKey(op.OpID)).ToList();
            // Only paid items count, and none gives 100. Dates are compared by day, so payment on
            // the due date is on time. Integer division rounds down, so 2 of 3 on time gives 200/3
            // = 66.
            return bezahlt.Count == 0 ? 100 : 100 * bezahlt.Count(op => zahldaten[op.OpID].Date <= op.FaelligDatumZeitUTC.Date) / bezahlt.Count;
        }

        public List<Personenkonto> FindOrderedByPkNr(PersonenkontoFilterType filterType, int pkIDVon, int pkIDBis, bool ohneEinmalOderInaktive, bool ohneMahnung, bool ohneMahnGebuehr, string pkCodeFilter)
        {
            // A bound of 0 leaves that side open, so 0 and 500 keeps every account up to 500,
            // sorted by account ID.
            return Gefiltert(filterType, ohneEinmalOderInaktive, ohneMahnung, ohneMahnGebuehr, pkCodeFilter)
                .Where(pk => (pkIDVon == 0 || pk.PkID >= pkIDVon) && (pkIDBis == 0 || pk.PkID <= pkIDBis)).OrderBy(pk => pk.PkID).ToList();
        }

        public List<Personenkonto> FindOrderedByPkName(PersonenkontoFilterType filterType, string vonName, string bisName, bool ohneEinmalOderInaktive, bool ohneMahnung, bool ohneMahnGebuehr, string pkCodeFilter)
        {
            // Empty bounds are passed to ValueRangeCriteria as null. The result is sorted by short
            // name, ignoring case.
            var range = new ValueRangeCriteria(string.IsNullOrEmpty(vonName) ? null : vonName, string.IsNullOrEmpty(bisName) ? null : bisName);
            return Gefiltert(filterType, ohneEinmalOderInaktive, ohneMahnung, ohneMahnGebuehr, pkCodeFilter)
                .Where(pk => FilterComparer.IsValueInRange(range, pk.Kurzname)).OrderBy(pk => pk.Kurzname, StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>The reports' default code filter: no filter.</summary>
        private const string KeinCodeFilter = "0";

        private IEnumerable<Personenkonto> Gefiltert(PersonenkontoFilterType filterType, bool ohneEinmalOderInaktive, bool ohneMahnung, bool ohneMahnGebuehr, string pkCodeFilter)
        {
            // One raw query reads the one-off and dunning-lock flags per account key, from the
            // table the subledger type selects. m_PkKey must be an int column for the cast.
            var zeilen = Fill("select m_PkKey, m_MahnLock, m_MahnGebuehrLock, single from " + Table(nebenbuecherTyp == NebenbuecherTyp.Kreditoren
                ? DbTableType.PersonenkontoKreditor : DbTableType.PersonenkontoDebitor)).Rows.Cast<DataRow>().ToDictionary(r => (int)r["m_PkKey"]);
            foreach (var pk in FindAll())
            {
                var row = zeilen[pk.PkID];
                // The flags are written onto the account objects before the filter test, including
                // accounts that are then skipped.
                pk.IstEinmalPersonenkonto = SqlKontoFinder.Spalte(row, "single", false);
                var debi = pk as PersonenkontoDebi;
                if (debi != null)
                {
                    debi.IstKeineMahnungen = SqlKontoFinder.Spalte(row, "m_MahnLock", false);
                    debi.IstKeineMahngebuehr = SqlKontoFinder.Spalte(row, "m_MahnGebuehrLock", false);
                }
                // An account is skipped when it is inactive and the filter is active-only or
                // ohneEinmalOderInaktive is set, or when it is a one-off account and
                // ohneEinmalOderInaktive is set. It is also skipped when a requested dunning lock
                // is set (debtors only), or when a code filter other than empty or KeinCodeFilter
                // does not occur in its code, ignoring case.
                if ((filterType == PersonenkontoFilterType.Aktive || ohneEinmalOderInaktive) && (pk.IstInaktiv || (ohneEinmalOderInaktive && pk.IstEinmalPersonenkonto))
                    || (ohneMahnung && debi != null && debi.IstKeineMahnungen) || (ohneMahnGebuehr && debi != null && debi.IstKeineMahngebuehr)
                    || (!string.IsNullOrEmpty(pkCodeFilter) && pkCodeFilter != KeinCodeFilter && (pk.Code ?? string.Empty).IndexOf(pkCodeFilter, StringComparison.OrdinalIgnoreCase) < 0))
                {
                    continue;
                }
                // yield return makes the method lazy, so the query and the flag reads run on first
                // enumeration.
                yield return pk;
            }
        }
    }

    public partial class SqlInterneBankFinder
    {
        /// <summary>The internal banks that the liquidity plan shows (not suppressed there), with their credit limit.</summary>
        public List<InterneBank> FindInterneBankOhneLiqPlanUnterdrueckung()
        {
            // Bank rows are keyed by m_BankId text, and a duplicate ID makes ToDictionary throw.
            var zeilen = Fill("select * from " + Table(DbTableType.InterneBank)).Rows.Cast<DataRow>().ToDictionary(r => Text(r, "m_BankId"));
            // Banks with m_NoLiqPlan set are dropped. The credit limit is written onto each kept
            // bank object.
            return FindAll().Where(bank => !SqlKontoFinder.Spalte(zeilen[bank.InterneBankID], "m_NoLiqPlan", false)).Select(bank =>
            {
                bank.Kreditlimite = SqlKontoFinder.Spalte(zeilen[bank.InterneBankID], "m_Kreditlimite", 0m);
                return bank;
            }).ToList();
        }
    }

    /// <summary>The standing orders.</summary>
    public class SqlDauerauftragFinder : SqlFinder, IDauerauftragFinder
    {
        public SqlDauerauftragFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        /// <summary>The end date of an order without end.</summary>
        private static readonly DateTime OhneEnde = new DateTime(1970, 1, 1);

        /// <summary>The orders; nurAktive: those not yet ended today. A deleted order is not stored, so mitGeloeschten adds none.</summary>
        public List<Dauerauftrag> FindByParameters(bool nurAktive, bool mitGeloeschten)
        {
            // Rows are mapped in order-number order. The direct casts need non-null values in
            // those columns.
            return Fill("select * from " + Table(DbTableType.Dauerauftrag) + " order by m_AuftragsNr").Rows.Cast<DataRow>().Select(row => new Dauerauftrag
            {
                AuftragsNr = (int)row["m_AuftragsNr"],
                Text = Text(row, "m_Text"),
                BankNr = Text(row, "m_BankId"),
                Empfaenger = Text(row, "m_Empfaenger"),
                Betrag = (decimal)row["m_Betrag"],
                DatumStart = (DateTime)row["m_DatumStart"],
                DatumEnd = (DateTime)row["m_DatumEnd"],
                Periode = (int)row["m_Periode"],
                Tage = (int)row["m_Tage"],
                Buecher = (int)row["m_Buecher"],
            }).Where(auftrag => !nurAktive || auftrag.DatumEnd.Date == OhneEnde || auftrag.DatumEnd >= DateTime.Today).ToList();
        }
    }

    /// <summary>The bank connections of a personal account.</summary>
    public class SqlBankverbindungFinder : SqlFinder, IBankverbindungFinder
    {
        private readonly NebenbuecherTyp nebenbuecherTyp;

        public SqlBankverbindungFinder(DbAccess.DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp) : base(dbAccess)
        {
            this.nebenbuecherTyp = nebenbuecherTyp;
        }

        public List<Bankverbindung> FindAllByPkId(int pkID)
        {
            // Any subledger type other than Kreditoren uses the debtor table and the debtor type.
            bool kredi = nebenbuecherTyp == NebenbuecherTyp.Kreditoren;
            // The column list is taken once from a blank instance and shared by every row's
            // constructor.
            var spalten = kredi ? new BankverbindungKredi().ColumnList : new BankverbindungDebi().ColumnList;
            // The account ID goes in as @PkID, and the connections come back ordered by
            // bankverbindungID.
            return Fill("select * from " + Table(kredi ? DbTableType.BankverbindungKredi : DbTableType.BankverbindungDebi) + " where pkID = @PkID order by bankverbindungID",
                "@PkID", pkID).Rows.Cast<DataRow>()
                .Select(row => kredi ? (Bankverbindung)new BankverbindungKredi(spalten, row) : new BankverbindungDebi(spalten, row)).ToList();
        }
    }

    /// <summary>The payment runs of a subledger.</summary>
    public class SqlZahlungslaufFinder : SqlFinder, IZahlungslaufFinder
    {
        private readonly NebenbuecherTyp nebenbuecherTyp;

        public SqlZahlungslaufFinder(DbAccess.DbAccess dbAccess, NebenbuecherTyp nebenbuecherTyp) : base(dbAccess)
        {
            this.nebenbuecherTyp = nebenbuecherTyp;
        }

        public List<Zahlungslauf> FindAll()
        {
            bool kredi = nebenbuecherTyp == NebenbuecherTyp.Kreditoren;
            return Fill("select * from " + Table(kredi ? DbTableType.ZahlungslaufKredi : DbTableType.ZahlungslaufDebi) + " order by m_LaufNr").Rows.Cast<DataRow>()
                .Select(row =>
                {
                    // The concrete run type follows the subledger type.
                    var lauf = kredi ? (Zahlungslauf)new ZahlungslaufKredi() : new ZahlungslaufDebi();
                    lauf.ZahlungslaufNummer = (int)row["m_LaufNr"];
                    lauf.ZahlungsDatum = (DateTime)row["m_Datum"];
                    lauf.ValutaDatumZeitUTC = Utc(row, "m_Valuta");
                    lauf.WaehrungKuerzel = Text(row, "m_CurId");
                    lauf.ZahlungslaufInfo = Text(row, "m_Info");
                    // The info text fills both the info property and the advice/payment-type text.
                    lauf.AvisAndZahlungslaufVerguetungTypText = lauf.ZahlungslaufInfo;
                    return lauf;
                }).ToList();
        }

        public List<Zahlungslauf> FindByZahlungslaufNummern(List<int> zahlungslaufNummern)
        {
            // Reads every run and keeps the listed numbers, which stay in run-number order.
            return FindAll().Where(lauf => zahlungslaufNummern.Contains(lauf.ZahlungslaufNummer)).ToList();
        }

        /// <summary>The run with the number; null for none. Its entries are read by the entry finder.</summary>
        public Zahlungslauf FindByZahlungslaufNummer(int zahlungslaufNummer, bool mitEintraegen)
        {
            // Returns the first run with that number from the ordered list, or null.
            return FindAll().FirstOrDefault(lauf => lauf.ZahlungslaufNummer == zahlungslaufNummer);
        }
    }
}
