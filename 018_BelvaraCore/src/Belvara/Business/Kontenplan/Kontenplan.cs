using Belvara.Business.Budget;
using Belvara.Business.Domain;
using Belvara.Components.Filter;
using Belvara.DAL.DbAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Business.Kontenplan
{
    /// <summary>Which bookings the chart updater reads.</summary>
    public enum KontenplanUpdaterDatenQuelle
    {
        DatenquelleDatenbank,
    }

    /// <summary>Whether a booking filter may select bookings by their cost centre (profit centre).</summary>
    public enum KontenplanUpdaterBuchungFilterEvaluationType
    {
        DontUseProfitCenter,
        AllowFilterOnProfitCenter,
    }

    /// <summary>The rows of a chart in print order (each group before its rows), as far as its fixpoint filter shows them.</summary>
    public class KontenplanParser
    {
        private readonly List<KontenplanEintrag> eintraege;

        public KontenplanParser(Domain.Kontenplan kontenplan)
        {
            eintraege = kontenplan.AllNodes.ToList();
        }

        public int Count
        {
            get { return eintraege.Count; }
        }

        public KontenplanEintrag this[int index]
        {
            get { return eintraege[index]; }
        }

        public List<KontenplanEintrag> KontenplanEintragListe
        {
            get { return eintraege; }
        }

        /// <summary>The top group whose accounts are of the main group's account type; null when the chart has none.</summary>
        public KontenplanEintrag HauptgruppenEintrag(KontenplanHauptGruppen hauptGruppe)
        {
            var kontoTyp = hauptGruppe == KontenplanHauptGruppen.BilanzAktiven ? KontoTyp.Aktiven
                : hauptGruppe == KontenplanHauptGruppen.BilanzPassiven ? KontoTyp.Passiven
                : hauptGruppe == KontenplanHauptGruppen.ErfolgAufwand ? KontoTyp.Aufwand : KontoTyp.Ertrag;
            return eintraege.FirstOrDefault(eintrag => eintrag.Typ == KontenplanEintragTyp.Gruppe && eintrag.ParentEintrag == null
                && Konten(eintrag).Any() && Konten(eintrag).All(konto => konto.KontoTyp == kontoTyp));
        }

        /// <summary>The row of this chart that stands for the same account or group (by ID and type, groups also by description).</summary>
        public KontenplanEintrag FindLike(KontenplanEintrag eintrag)
        {
            if (eintrag == null)
            {
                return null;
            }
            return eintraege.FirstOrDefault(e => e.Typ == eintrag.Typ && e.ID == eintrag.ID
                && (e.TypIstKontoTyp || e.Bezeichnung == eintrag.Bezeichnung));
        }

        /// <summary>The accounts (not cost centres) from kontoVon to kontoBis in chart order; a null bound is open.</summary>
        public List<Konto> KontoListeFiltered(string kontoVon, string kontoBis)
        {
            return Gefiltert(kontoVon, kontoBis, false);
        }

        /// <summary>The cost centres from kontoVon to kontoBis in chart order; a null bound is open.</summary>
        public List<Konto> KostenstelleListeFiltered(string kontoVon, string kontoBis)
        {
            return Gefiltert(kontoVon, kontoBis, true);
        }

        private List<Konto> Gefiltert(string kontoVon, string kontoBis, bool kostenstellen)
        {
            var range = new ValueRangeCriteria(kontoVon, kontoBis);
            return eintraege.Where(e => e.TypIstKontoTyp && e.Konto.IstKostenstelle == kostenstellen && FilterComparer.IsValueInRange(range, e.Konto.KontoID))
                .Select(e => e.Konto).Distinct().ToList();
        }

        private static IEnumerable<Konto> Konten(KontenplanEintrag eintrag)
        {
            return eintrag.TypIstKontoTyp ? new[] { eintrag.Konto } : eintrag.Children.SelectMany(Konten);
        }
    }

    /// <summary>Fills the values of a chart's rows: actual values from the bookings, budget or forecast values, and the base of the vertical comparison.</summary>
    public class KontenplanUpdater
    {
        public enum IgnorierbareSpalte
        {
            Vorjahr,
        }

        public delegate bool SpaltenIgnorierDelegate(Konto konto, IgnorierbareSpalte ignorierbareSpalte);

        private readonly DbAccess dbAccess;
        private readonly Domain.Kontenplan kontenplan;
        private readonly bool mitSaldoVortrag;

        /// <param name="umrechnungsWaehrung">Currency the values are shown in; null for the lead currency.</param>
        public KontenplanUpdater(DbAccess dbAccess, Domain.Kontenplan kontenplan, bool mitSaldoVortrag, Domain.Waehrung umrechnungsWaehrung, string leitwaehrungKuerzel)
        {
            this.dbAccess = dbAccess;
            this.kontenplan = kontenplan;
            this.mitSaldoVortrag = mitSaldoVortrag;
            UmrechnungsWaehrung = umrechnungsWaehrung;
            LeitwaehrungKuerzel = leitwaehrungKuerzel;
        }

        public Domain.Waehrung UmrechnungsWaehrung { get; private set; }
        public string LeitwaehrungKuerzel { get; private set; }

        /// <summary>Decides per account whether a column stays empty.</summary>
        public SpaltenIgnorierDelegate SpaltenIgnorieren { get; set; }

        public void UpdateMitIstWerten()
        {
            UpdateMitIstWerten(KontenplanUpdaterDatenQuelle.DatenquelleDatenbank);
        }

        /// <summary>All bookings of the database.</summary>
        public void UpdateMitIstWerten(KontenplanUpdaterDatenQuelle datenQuelle)
        {
            UpdateMitIstWerten(new Components.Filter.Filter(), KontenplanUpdaterBuchungFilterEvaluationType.DontUseProfitCenter);
        }

        public void UpdateMitIstWerten(IFilter buchungsFilter)
        {
            UpdateMitIstWerten(buchungsFilter, KontenplanUpdaterBuchungFilterEvaluationType.DontUseProfitCenter);
        }

        /// <summary>The bookings that meet the filter; without profit-centre evaluation the cost-centre criterion is left out.</summary>
        public void UpdateMitIstWerten(IFilter buchungsFilter, KontenplanUpdaterBuchungFilterEvaluationType evaluationType)
        {
            var filter = FilterFactory.CloneFilter(buchungsFilter);
            if (evaluationType == KontenplanUpdaterBuchungFilterEvaluationType.DontUseProfitCenter)
            {
                filter.CriteriaList.RemoveAll(criteria => criteria.CriteriaID == (int)FilterBuchungCriteriaID.KostenstelleID);
            }
            SetzeIstWerte(DalObjectFactory.CreateBuchungFinder(dbAccess).FindAll(filter));
        }

        /// <summary>The given bookings, as far as they lie between von and bis.</summary>
        public void UpdateMitIstWerten(IEnumerable<Buchung> buchungen, DateTime von, DateTime bis)
        {
            SetzeIstWerte(buchungen.Where(buchung => buchung.BuchungsDatumZeitUTC >= von && buchung.BuchungsDatumZeitUTC <= bis));
        }

        public void UpdateMitBudgetWerten(IBudgetRechner budgetRechner, DateTime von, DateTime bis, IFilter filter)
        {
            foreach (var eintrag in KontoEintraege())
            {
                eintrag.BudgetTerminiert = Budget(budgetRechner, eintrag.Konto, von, bis, filter);
                eintrag.IstForecast = false;
            }
        }

        /// <summary>Forecast: the actual value up to today plus the budget of the rest of the period.</summary>
        public void UpdateMitBudgetForecastwerten(IBudgetRechner budgetRechner, DateTime von, DateTime bis, IFilter filter)
        {
            var heute = DateTime.UtcNow.Date;
            foreach (var eintrag in KontoEintraege())
            {
                var rest = heute < von ? Budget(budgetRechner, eintrag.Konto, von, bis, filter)
                    : heute >= bis ? 0m : Budget(budgetRechner, eintrag.Konto, heute.AddDays(1), bis, filter);
                eintrag.BudgetTerminiert = eintrag.BetragSollLeitwaehrung - eintrag.BetragHabenLeitwaehrung + rest;
                eintrag.IstForecast = true;
            }
        }

        /// <summary>Sets what each row is compared with vertically: accounts with the balance of their main group.</summary>
        public void UpdateMitVertikalVergleichsWertEinstellungen()
        {
            foreach (var eintrag in kontenplan.AllNodes.Where(e => e.TypIstKontoTyp))
            {
                switch (eintrag.Konto.KontoTyp)
                {
                    case KontoTyp.Aktiven: eintrag.VertikalVergleichsTyp = KontenplanVertikalVergleichsTyp.Aktiven; break;
                    case KontoTyp.Passiven: eintrag.VertikalVergleichsTyp = KontenplanVertikalVergleichsTyp.Passiven; break;
                    case KontoTyp.Aufwand:
                    case KontoTyp.Ertrag: eintrag.VertikalVergleichsTyp = KontenplanVertikalVergleichsTyp.Ertrag; break;
                    default: eintrag.VertikalVergleichsTyp = KontenplanVertikalVergleichsTyp.Sachkonto; break;
                }
            }
        }

        private void SetzeIstWerte(IEnumerable<Buchung> buchungen)
        {
            var proKonto = buchungen.GroupBy(buchung => buchung.KontoID).ToDictionary(g => g.Key, g => g.ToList());
            foreach (var eintrag in KontoEintraege())
            {
                List<Buchung> kontoBuchungen;
                proKonto.TryGetValue(eintrag.Konto.KontoID, out kontoBuchungen);
                kontoBuchungen = kontoBuchungen ?? new List<Buchung>();
                eintrag.BetragSollLeitwaehrung = kontoBuchungen.Where(b => b.IstSollBuchung).Sum(b => b.NettoBetragLeitwaehrung);
                eintrag.BetragHabenLeitwaehrung = kontoBuchungen.Where(b => b.IstHabenBuchung).Sum(b => b.NettoBetragLeitwaehrung);
                eintrag.SaldoVortragLeitwaehrung = mitSaldoVortrag ? eintrag.Konto.SaldoVortragLeitwaehrung : 0m;
                eintrag.SaldoVorjahrLeitwaehrung = SpaltenIgnorieren != null && SpaltenIgnorieren(eintrag.Konto, IgnorierbareSpalte.Vorjahr)
                    ? 0m : eintrag.Konto.SaldoVorjahrLeitwaehrung;
                eintrag.Konto.AnzahlBuchungen = kontoBuchungen.Count;
                eintrag.Konto.SaldoAktuellesJahrLeitwaehrung = eintrag.SaldoVortragLeitwaehrung + eintrag.BetragSollLeitwaehrung - eintrag.BetragHabenLeitwaehrung;
            }
        }

        private static decimal Budget(IBudgetRechner budgetRechner, Konto konto, DateTime von, DateTime bis, IFilter filter)
        {
            return konto.IstKostenstelle
                ? budgetRechner.BudgetKostenstelleTerminiert(konto, von, bis, filter)
                : budgetRechner.BudgetKontoTerminiert(konto, von, bis, filter);
        }

        private IEnumerable<KontenplanEintrag> KontoEintraege()
        {
            return kontenplan.AllNodes.Where(e => e.TypIstKontoTyp).ToList();
        }
    }

    /// <summary>Removes rows from a chart: accounts not wanted, rows of a type, accounts without values, groups left empty.</summary>
    public class KontenplanFilter
    {
        private readonly Domain.Kontenplan kontenplan;

        public KontenplanFilter(Domain.Kontenplan kontenplan)
        {
            this.kontenplan = kontenplan;
        }

        /// <summary>Keeps only the accounts in the list.</summary>
        public void FilterKontos(List<string> kontoIds)
        {
            Entferne(e => e.TypIstKontoTyp && !kontoIds.Contains(e.ID));
        }

        public void RemoveAllByTyp(KontenplanEintragTyp typ)
        {
            Entferne(e => e.Typ == typ);
        }

        /// <summary>Removes accounts without bookings and balances.</summary>
        public void FilterEmptyKontos()
        {
            Entferne(IstLeer);
        }

        /// <summary>As FilterEmptyKontos, but keeps the accounts that have a budget.</summary>
        public void FilterEmptyKontosWithoutBudget(List<string> kontoIdsMitBudget)
        {
            Entferne(e => IstLeer(e) && !kontoIdsMitBudget.Contains(e.ID));
        }

        /// <summary>Removes groups that hold no rows (after their empty subgroups are gone).</summary>
        public void RemoveEmptyGroups()
        {
            while (kontenplan.AllNodesUngefiltert.Any(e => e.Typ == KontenplanEintragTyp.Gruppe && e.Children.Count == 0))
            {
                Entferne(e => e.Typ == KontenplanEintragTyp.Gruppe && e.Children.Count == 0);
            }
        }

        private static bool IstLeer(KontenplanEintrag e)
        {
            return e.TypIstKontoTyp && e.BetragSollLeitwaehrung == 0 && e.BetragHabenLeitwaehrung == 0 && e.SaldoVortragLeitwaehrung == 0;
        }

        private void Entferne(Func<KontenplanEintrag, bool> bedingung)
        {
            foreach (var eintrag in kontenplan.AllNodesUngefiltert.Where(bedingung).ToList())
            {
                (eintrag.ParentEintrag != null ? eintrag.ParentEintrag.Children : kontenplan.Eintraege).Remove(eintrag);
            }
        }
    }

    /// <summary>The values of a row the comparison columns show.</summary>
    public static class KontenplanProvider
    {
        /// <summary>A computed value; ResultZahl is 0 when the row has no value.</summary>
        public struct ResultStruct
        {
            public ResultStruct(decimal resultZahl) : this()
            {
                ResultZahl = resultZahl;
            }

            public decimal ResultZahl { get; private set; }
        }

        public static ResultStruct SaldoLeitwaehrungMitSaldovortrag(KontenplanEintrag eintrag)
        {
            return new ResultStruct(eintrag.SaldoVortragLeitwaehrung + eintrag.BetragSollLeitwaehrung - eintrag.BetragHabenLeitwaehrung);
        }

        public static ResultStruct SaldoLeitwaehrungOhneSaldovortrag(KontenplanEintrag eintrag)
        {
            return new ResultStruct(eintrag.BetragSollLeitwaehrung - eintrag.BetragHabenLeitwaehrung);
        }

        public static ResultStruct SaldoLeitwaehrungVorjahr(KontenplanEintrag eintrag)
        {
            return new ResultStruct(eintrag.SaldoVorjahrLeitwaehrung);
        }

        /// <summary>The forecast value of the row: its budget value when that is a forecast, else the actual balance.</summary>
        public static ResultStruct Forecast(KontenplanEintrag eintrag, bool mitSaldoVortrag)
        {
            return Forecast(eintrag, eintrag, mitSaldoVortrag);
        }

        /// <summary>The forecast from the actual values of eintrag and the forecast (budget) row of vergleichsEintrag.</summary>
        public static ResultStruct Forecast(KontenplanEintrag eintrag, KontenplanEintrag vergleichsEintrag, bool mitSaldoVortrag)
        {
            var ist = mitSaldoVortrag ? SaldoLeitwaehrungMitSaldovortrag(eintrag) : SaldoLeitwaehrungOhneSaldovortrag(eintrag);
            return vergleichsEintrag != null && vergleichsEintrag.IstForecast ? new ResultStruct(vergleichsEintrag.BudgetTerminiert) : ist;
        }
    }
}
