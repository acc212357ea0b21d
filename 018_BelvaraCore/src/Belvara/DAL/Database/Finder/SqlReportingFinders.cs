/*
 * Extends the finders with reporting queries that load whole tables and compute the rest in
 * memory. Accounts come back with balances built from carried-forward amounts and aggregated
 * bookings. Bookings get their counter account and their cost-centre and tax line references from
 * the other lines of their voucher. The chart of accounts is rebuilt as a tree from its level
 * numbers, and currencies keep their latest rate. Range, id and address selections filter after
 * loading, so each call reads the full table.
 */
using Belvara.Business.Domain;
using Belvara.Business.ExternalAddress;
using Belvara.Business.KontoBuchungen;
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
    public partial class SqlKontoFinder
    {
        public IDbColumnProvider ColumnProvider { get; set; }

        public List<Konto> FindAll(AuswahlKontoTyp auswahlKontoTyp)
        {
            // Alle returns every account; Kostenstellen keeps only cost centres, and any other
            // choice keeps only the accounts that are not cost centres.
            var konten = FindMitSalden(string.Empty);
            return auswahlKontoTyp == AuswahlKontoTyp.Alle ? konten
                : konten.Where(konto => konto.IstKostenstelle == (auswahlKontoTyp == AuswahlKontoTyp.Kostenstellen)).ToList();
        }

        public List<Konto> FindByKontoIDRange(string kontoVon, string kontoBis)
        {
            var range = new ValueRangeCriteria(kontoVon, kontoBis);
            // All accounts with balances are loaded and filtered in memory; FilterComparer decides
            // whether an id lies between kontoVon and kontoBis.
            return FindMitSalden(string.Empty).Where(konto => FilterComparer.IsValueInRange(range, konto.KontoID)).ToList();
        }

        public List<Konto> FindByKontoID(List<string> kontoIDs)
        {
            return FindMitSalden(string.Empty).Where(konto => kontoIDs.Contains(konto.KontoID)).ToList();
        }

        /// <summary>The accounts with their balances: carried forward, plus the net amounts of their bookings.</summary>
        internal List<Konto> FindMitSalden(string where, params object[] parameters)
        {
            // One aggregate per account and side over all bookings, read once before the accounts
            // so every account is matched against the same list.
            var summen = Fill("select konto, fhaben, count(*) as Anzahl, sum(amount) as Betrag, sum(fwamount) as BetragFW from "
                + Table(DbTableType.Buchung) + " group by konto, fhaben").Rows.Cast<DataRow>().ToList();
            return Fill("select * from " + Table(DbTableType.Konto) + where + " order by m_KtoId", parameters).Rows.Cast<DataRow>().Select(row =>
            {
                var konto = ToKonto(row);
                // Columns read through Spalte fall back to their defaults when the table lacks
                // them or holds NULL; the carried-forward values from ToKonto are overwritten with
                // that fallback.
                konto.BezeichnungAlternativ = Spalte(row, "m_DescrFW", string.Empty);
                konto.KontoSaldiGeheim = Spalte(row, "m_Secret", false);
                konto.Raffen = Spalte(row, "m_Raffen", false);
                konto.SaldoVortragLeitwaehrung = Spalte(row, "m_Vortrag", 0m);
                konto.SaldoVortragFremdwaehrung = Spalte(row, "m_VortragFW", 0m);
                konto.SaldoVorjahrLeitwaehrung = Spalte(row, "m_SaldoVJ", 0m);
                // The trimmed booking account is compared with the trimmed KontoID; the aggregate
                // list is scanned once per account.
                var kontoSummen = summen.Where(s => Text(s, "konto") == konto.KontoID).ToList();
                konto.AnzahlBuchungen = kontoSummen.Sum(s => Convert.ToInt32(s["Anzahl"]));
                // Soll groups add and Haben groups subtract: a carried-forward 100 with Soll
                // bookings of 50 and Haben bookings of 30 gives 100 + 50 - 30 = 120.
                Func<string, decimal> saldo = spalte => kontoSummen.Sum(s => (Convert.ToInt32(s["fhaben"]) == (int)SollHaben.Soll ? 1 : -1) * Convert.ToDecimal(s[spalte]));
                konto.SaldoLeitwaehrung = konto.SaldoVortragLeitwaehrung + saldo("Betrag");
                konto.SaldoFremdwaehrung = konto.SaldoVortragFremdwaehrung + saldo("BetragFW");
                // The current-year balance is set to the same total, carried-forward amount
                // included.
                konto.SaldoAktuellesJahrLeitwaehrung = konto.SaldoLeitwaehrung;
                return konto;
            }).ToList();
        }

        /// <summary>A column that an older mandate database may not have yet reads as the default.</summary>
        internal static T Spalte<T>(DataRow row, string column, T vorgabe)
        {
            // Columns.Contains lets one query serve tables with and without the column.
            if (!row.Table.Columns.Contains(column) || row[column] is DBNull)
            {
                return vorgabe;
            }
            var value = row[column];
            // Strings are trimmed at the end and returned as they are; other values are converted
            // with Convert.ChangeType, such as a bit column to bool or a numeric column to
            // decimal.
            return value is string text ? (T)(object)text.TrimEnd() : (T)Convert.ChangeType(value, typeof(T));
        }
    }

    public partial class SqlBuchungFinder
    {
        public IDbColumnProvider ColumnProvider { get; set; }

        public List<Buchung> FindAllAndFixTaxId(BuchungSortOrder sortOrder)
        {
            // Loads every booking through an empty filter and enriches the bookings before
            // sorting.
            var buchungen = MitGegenKonto(FindAll(new Components.Filter.Filter()));
            // The counter-account order compares ids ordinally, then voucher and position; any
            // other order keeps the voucher and index order of the query.
            return sortOrder == BuchungSortOrder.GegenkontoBelegNrPosition
                ? buchungen.OrderBy(b => b.GegenKontoID, StringComparer.Ordinal).ThenBy(b => b.BelegNummer).ThenBy(b => b.Position).ToList()
                : buchungen;
        }

        public List<Buchung> FindByKontoID(string kontoID, IFilter filter)
        {
            // Enrichment runs on all filtered bookings before selecting the account, so counter
            // accounts come from the voucher's other lines; a null filter counts as no filter.
            return MitGegenKonto(FindAll(filter ?? new Components.Filter.Filter())).Where(b => b.KontoID == kontoID).ToList();
        }

        /// <summary>
        /// Sets per booking its cost-centre line (PositionKostenstellenBuchungEinsBasiert: that line's Position + 1), its
        /// counter account (the first booking of the voucher on the other side) and the tax rate of tax bookings
        /// from the booking they belong to (the one before them in the voucher), marking that booking's tax line.
        /// </summary>
        private List<Buchung> MitGegenKonto(List<Buchung> buchungen)
        {
            // The cost-centre line of a booking (kstidx: its [index]).
            var zusatz = Fill("select beleg, [index], kstidx from " + Table(DbTableType.Buchung)).Rows.Cast<DataRow>()
                .ToDictionary(row => Convert.ToInt32(row["beleg"]) + "/" + Convert.ToInt32(row["index"]));
            // The lookup keys are voucher and index joined by a slash, so each pair must be unique
            // in the table or ToDictionary throws; a booking without a matching row keeps its
            // cost-centre line unchanged.
            foreach (var buchung in buchungen)
            {
                DataRow row;
                if (zusatz.TryGetValue(buchung.BelegNummer + "/" + buchung.Position, out row))
                {
                    // A kstidx above 0 is a zero-based line index, made one-based: 2 gives 3, and
                    // 0 gives 0 for no cost-centre line.
                    int kstIndex = Convert.ToInt32(row["kstidx"]);
                    buchung.PositionKostenstellenBuchungEinsBasiert = kstIndex > 0 ? kstIndex + 1 : 0;
                }
            }
            // Each voucher is handled in position order, using only the bookings passed in.
            foreach (var beleg in buchungen.GroupBy(b => b.BelegNummer))
            {
                var zeilen = beleg.OrderBy(b => b.Position).ToList();
                for (int i = 0; i < zeilen.Count; i++)
                {
                    // The counter account is the first line in position order on the opposite
                    // side: for lines Soll 1000, Haben 3000 and Haben 2200, the first line gets
                    // 3000 and the other two get 1000; a voucher with only one side gets an empty
                    // string.
                    var gegenBuchung = zeilen.FirstOrDefault(b => b.SollHaben != zeilen[i].SollHaben);
                    zeilen[i].GegenKontoID = gegenBuchung != null ? gegenBuchung.KontoID : string.Empty;
                    // A tax booking without a rate takes the rate of the line before it, which may
                    // itself have been filled in the previous step; the first line of a voucher is
                    // never filled this way.
                    if (zeilen[i].BuchungsTyp == BuchungsTyp.Steuerbuchung && string.IsNullOrEmpty(zeilen[i].SteuersatzID) && i > 0)
                    {
                        zeilen[i].SteuersatzID = zeilen[i - 1].SteuersatzID;
                        // The line before records the tax line one-based, so a tax line at
                        // Position 2 gives 3.
                        zeilen[i - 1].PositionSteuerBuchungEinsBasiert = zeilen[i].Position + 1;
                    }
                }
            }
            return buchungen;
        }

        public List<Buchung> FindAll() { return MitGegenKonto(FindAll(new Components.Filter.Filter())); }
        /// <summary>
        /// A null filter counts as no filter; the personal-account selection happens after
        /// enrichment, so counter accounts still see the whole filtered voucher.
        /// </summary>
        public List<Buchung> FindByPkID(IFilter filter, int pkID) { return MitGegenKonto(FindAll(filter ?? new Components.Filter.Filter())).Where(b => b.PkID == pkID).ToList(); }

    }

    public partial class SqlBudgetFinder
    {
        /// <summary>
        /// Always loads the budget together with its entries.
        /// </summary>
        public Budget FindByBudgetID(int budgetID)
        {
            return FindByBudgetID(budgetID, true);
        }
    }

    public partial class SqlOffenerPostenFinder
    {
        public IDbColumnProvider ColumnProvider { get; set; }
    }

    public partial class SqlPersonenkontoFinder
    {
        public IDbColumnProvider ColumnProvider { get; set; }
    }

    /// <summary>The chart of accounts from the table Kontenplan (rows in print order with their level), with the accounts of its account rows.</summary>
    public class SqlKontenplanFinder : SqlFinder, IKontenplanFinder
    {
        public SqlKontenplanFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        public Kontenplan FindByKontenplanID(int kontenplanID, IDbColumnProvider kontoColumnProvider)
        {
            // All accounts with balances, keyed by id, so each account row of the plan takes its
            // Konto without another query.
            var konten = new SqlKontoFinder(DbAccess).FindMitSalden(string.Empty).ToDictionary(k => k.KontoID);
            var kontenplan = new Kontenplan { KontenplanID = kontenplanID };
            var offeneGruppen = new Stack<KontenplanEintrag>();
            // Rows are processed in m_Pos order, which the stack-based nesting below depends on.
            foreach (DataRow row in Fill("select * from " + Table(DbTableType.Kontenplan) + " where m_KplId = @KplId order by m_Pos", "@KplId", kontenplanID).Rows)
            {
                Konto konto;
                var eintrag = new KontenplanEintrag
                {
                    Typ = (KontenplanEintragTyp)(int)row["m_Typ"],
                    Stufe = (int)row["m_Stufe"],
                    ID = Text(row, "m_KtoId"),
                    Bezeichnung = Text(row, "m_Descr"),
                    FixpunktTyp = (FixpunktTyp)(int)row["m_Fixpunkt"],
                };
                // An id without a matching account leaves Konto unset; a blank description takes
                // the account's description.
                if (eintrag.ID.Length > 0 && konten.TryGetValue(eintrag.ID, out konto))
                {
                    eintrag.Konto = konto;
                    if (eintrag.Bezeichnung.Length == 0)
                    {
                        eintrag.Bezeichnung = konto.Bezeichnung;
                    }
                }
                // Closes every open group at the same or a deeper level, so the stack top is the
                // nearest shallower group: after group level 1, account level 2, group level 2 and
                // account level 3, an account at level 2 pops the level-2 group and goes under the
                // level-1 group.
                while (offeneGruppen.Count > 0 && offeneGruppen.Peek().Stufe >= eintrag.Stufe)
                {
                    offeneGruppen.Pop();
                }
                eintrag.ParentEintrag = offeneGruppen.Count > 0 ? offeneGruppen.Peek() : null;
                (eintrag.ParentEintrag != null ? eintrag.ParentEintrag.Children : kontenplan.Eintraege).Add(eintrag);
                // Only entries of type Gruppe become parents; an entry with no open shallower
                // group goes to the plan's top level.
                if (eintrag.Typ == KontenplanEintragTyp.Gruppe)
                {
                    offeneGruppen.Push(eintrag);
                }
            }
            return kontenplan;
        }
    }

    /// <summary>The addresses of the mandate's own address table.</summary>
    public class SqlExterneAdresseFinder : SqlFinder, IExterneAdresseFinder
    {
        public SqlExterneAdresseFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        public IAdresse FindByAdresseID(string adresseID)
        {
            // Null when the id is not found.
            return FindByAdresseID(new List<string> { adresseID }).FirstOrDefault();
        }

        public List<IAdresse> FindByAdresseID(List<string> adresseIDList)
        {
            // Loads the whole address table and filters in memory.
            return FindAll().Where(adresse => adresseIDList.Contains(adresse.AdresseID)).ToList();
        }

        public List<IAdresse> FindAll()
        {
            return Fill("select * from " + Table(DbTableType.Adresse) + " order by m_AdrId").Rows.Cast<DataRow>()
                .Select(row => (IAdresse)new Adresse
                {
                    AdresseID = Text(row, "m_AdrId"),
                    AdresseKuerzel = Text(row, "m_Kuerzel"),
                    Firma = Text(row, "m_Firma"),
                    Strasse = Text(row, "m_Strasse"),
                    PLZ = Text(row, "m_PLZ"),
                    Ort = Text(row, "m_Ort"),
                }).ToList();
        }

        public void Dispose()
        {
        }
    }

    public partial class SqlInterneBankFinder : SqlFinder, IInterneBankFinder
    {
        public SqlInterneBankFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        public List<InterneBank> FindAll()
        {
            return Fill("select * from " + Table(DbTableType.InterneBank) + " order by m_BankId").Rows.Cast<DataRow>().Select(row => new InterneBank
            {
                InterneBankID = Text(row, "m_BankId"),
                Bezeichnung = Text(row, "m_Descr"),
                FibuKontoID = Text(row, "m_KtoId"),
            }).ToList();
        }

    }

    /// <summary>The currencies with their latest rate.</summary>
    public class SqlWaehrungFinder : SqlFinder, IWaehrungFinder
    {
        public SqlWaehrungFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        public Waehrungen FindAll()
        {
            var waehrungen = new Waehrungen();
            // Rows run by currency and then by date, so each later rate overwrites the earlier one
            // and the latest-dated rate remains for each currency.
            foreach (DataRow row in Fill("select * from " + Table(DbTableType.Waehrungskurs) + " order by m_CurId, m_Datum").Rows)
            {
                waehrungen[Text(row, "m_CurId")] = new Waehrung(Text(row, "m_CurId"), (decimal)row["m_Kurs"], 1);
            }
            return waehrungen;
        }

        public Waehrung FindByWaehrungID(string waehrungKuerzel)
        {
            Waehrung waehrung;
            // Reloads every rate on each call; null for an unknown code.
            return FindAll().TryGetValue(waehrungKuerzel, out waehrung) ? waehrung : null;
        }
    }

    public class SqlKontoBuchungenFinder : SqlFinder, IKontoBuchungenFinder
    {
        public SqlKontoBuchungenFinder(DbAccess.DbAccess dbAccess) : base(dbAccess)
        {
        }

        public decimal GetTotalAmount(KontoBuchungenEinstellungen einstellungen, AuswahlSollHaben sollHaben, bool inFremdwaehrung)
        {
            // Account and date bounds are inclusive, and account ids compare as text;
            // AuswahlSollHaben.Soll selects Soll bookings, any other choice Haben bookings.
            var total = Fill("select sum(" + (inFremdwaehrung ? "fwamount" : "amount") + ") as Total from " + Table(DbTableType.Buchung)
                + " where konto >= @Von and konto <= @Bis and [date] >= @DatumVon and [date] <= @DatumBis and fhaben = @SollHaben",
                "@Von", einstellungen.KontoVon, "@Bis", einstellungen.KontoBis, "@DatumVon", einstellungen.DatumVonUTC, "@DatumBis", einstellungen.DatumBisUTC,
                "@SollHaben", sollHaben == AuswahlSollHaben.Soll ? (int)SollHaben.Soll : (int)SollHaben.Haben).Rows[0]["Total"];
            // SUM gives NULL when no booking matches, which becomes 0.
            return total is DBNull ? 0m : Convert.ToDecimal(total);
        }
    }




    /// <summary>The open items taken into the payment runs of a subledger (table ZahlungslaufEintragDebi or ...Kredi).</summary>
    public class SqlZahlungslaufEintragFinder : SqlFinder, IZahlungslaufEintragFinder
    {
        /// <summary>
        /// The table queried, fixed per instance by the caller.
        /// </summary>
        private readonly DbTableType tableType;

        public SqlZahlungslaufEintragFinder(DbAccess.DbAccess dbAccess, DbTableType tableType) : base(dbAccess)
        {
            this.tableType = tableType;
        }

        public int ZahlungslaufAnzahlOp(int zahlungslaufNummer)
        {
            // count(*) always returns one row, so Rows[0] exists; a run with no items gives 0.
            return Convert.ToInt32(Fill("select count(*) from " + Table(tableType) + " where m_LaufNr = @LaufNr", "@LaufNr", zahlungslaufNummer).Rows[0][0]);
        }

        public List<ZahlungslaufEintrag> FindAllZahlungslauf()
        {
            return Fill("select * from " + Table(tableType) + " order by m_LaufNr, m_OpId").Rows.Cast<DataRow>().Select(row => new ZahlungslaufEintrag
            {
                ZahlungslaufNummer = (int)row["m_LaufNr"],
                OpId = Text(row, "m_OpId"),
            }).ToList();
        }
    }

    public partial class SqlZahlungsbedingungFinder
    {
        public List<Zahlungsbedingung> FindAll()
        {
            // Reads every id, then runs one query per id; an id that doesn't parse is looked up as
            // 0, and an id without a row adds null to the list.
            return Fill("select m_ZbId from " + Table(DbTableType.Zahlungsbedingung) + " order by m_ZbId").Rows.Cast<DataRow>()
                .Select(row => FindByZahlungsbedingungID(IdAusText(Text(row, "m_ZbId")))).ToList();
        }
    }
}
