using Belvara.Components;
using Belvara.Components.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Business.Domain
{
    /// <summary>Which part of the chart of accounts a report shows: all, the balance sheet or the income statement (split at their fixpoint rows).</summary>
    public enum FixpunktTyp
    {
        Alle,
        Bilanz,
        Erfolgsrechnung,
    }

    /// <summary>Which bookings of open items a report reads: those that created them, or their payments.</summary>
    public enum OPBuchungTyp
    {
        OPBuchung,
        Zahlung,
    }

    /// <summary>A currency with its rate (lead-currency units per Einheiten foreign units) and the account its rate differences are booked to.</summary>
    public class Waehrung
    {
        public Waehrung()
        {
            Kuerzel = string.Empty;
            DifferenzKontoID = string.Empty;
            Einheiten = 1;
        }

        public Waehrung(string kuerzel, decimal kurs, int einheiten) : this()
        {
            Kuerzel = kuerzel;
            Kurs = kurs;
            Einheiten = einheiten;
        }

        public string Kuerzel { get; set; }
        public decimal Kurs { get; set; }
        public int Einheiten { get; set; }
        public string DifferenzKontoID { get; set; }
    }

    /// <summary>The currencies of the mandate by code.</summary>
    public class Waehrungen : Dictionary<string, Waehrung>
    {
        public bool HatWaehrung(string kuerzel)
        {
            return kuerzel != null && ContainsKey(kuerzel);
        }
    }

    /// <summary>
    /// A row of the chart of accounts: group, account, cost centre, fixpoint, comment, counter or key figure,
    /// with its level, and the values the chart updater computes (period debits and credits, carried-forward balance,
    /// prior-year balance, budget). A group's values are the sums of its rows.
    /// </summary>
    public class KontenplanEintrag
    {
        private decimal betragSollLeitwaehrung;
        private decimal betragHabenLeitwaehrung;
        private decimal saldoVortragLeitwaehrung;
        private decimal saldoVorjahrLeitwaehrung;
        private decimal budgetTerminiert;

        public KontenplanEintrag()
        {
            ID = string.Empty;
            Bezeichnung = string.Empty;
            BasisIDFuerProzentVergleich = string.Empty;
            Children = new List<KontenplanEintrag>();
        }

        /// <summary>The account ID for account rows, the row's own ID otherwise.</summary>
        public string ID { get; set; }
        public KontenplanEintragTyp Typ { get; set; }
        public string Bezeichnung { get; set; }

        /// <summary>Depth in the chart, 1 for the main groups.</summary>
        public int Stufe { get; set; }

        /// <summary>The account of account and cost-centre rows; null otherwise.</summary>
        public Konto Konto { get; set; }

        /// <summary>For fixpoint rows: the part of the chart that starts here.</summary>
        public FixpunktTyp FixpunktTyp { get; set; }

        /// <summary>The ID of the row whose balance is 100 % in the vertical comparison; empty for the default base.</summary>
        public string BasisIDFuerProzentVergleich { get; set; }
        public KontenplanVertikalVergleichsTyp VertikalVergleichsTyp { get; set; }
        public KontenplanEintrag ParentEintrag { get; set; }
        public List<KontenplanEintrag> Children { get; private set; }

        /// <summary>Rows that hold an account or a cost centre.</summary>
        public bool TypIstKontoTyp
        {
            get { return Konto != null; }
        }

        /// <summary>Rows whose balance lies on the credit side: credit accounts, and groups of only such rows.</summary>
        public bool IstHabenEintrag
        {
            get { return Konto != null ? Konto.IstHabenKonto : Children.Count > 0 && Children.All(c => c.IstHabenEintrag); }
        }

        public decimal BetragSollLeitwaehrung { get { return Summe(e => e.betragSollLeitwaehrung); } set { betragSollLeitwaehrung = value; } }
        public decimal BetragHabenLeitwaehrung { get { return Summe(e => e.betragHabenLeitwaehrung); } set { betragHabenLeitwaehrung = value; } }
        public decimal SaldoVortragLeitwaehrung { get { return Summe(e => e.saldoVortragLeitwaehrung); } set { saldoVortragLeitwaehrung = value; } }
        public decimal SaldoVorjahrLeitwaehrung { get { return Summe(e => e.saldoVorjahrLeitwaehrung); } set { saldoVorjahrLeitwaehrung = value; } }

        /// <summary>The budget of the period (debit side positive).</summary>
        public decimal BudgetTerminiert { get { return Summe(e => e.budgetTerminiert); } set { budgetTerminiert = value; } }

        /// <summary>The budget value is a forecast (actual values so far plus the budget of the rest).</summary>
        public bool IstForecast { get; set; }

        private decimal Summe(Func<KontenplanEintrag, decimal> eigenerWert)
        {
            if (Children.Count == 0 || Typ != KontenplanEintragTyp.Gruppe)
            {
                return eigenerWert(this);
            }
            return Children.Where(c => c.Typ != KontenplanEintragTyp.Spiegelkonto).Sum(c => c.Summe(eigenerWert));
        }
    }
}
