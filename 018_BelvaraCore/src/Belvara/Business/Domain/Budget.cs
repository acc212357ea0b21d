using Belvara.Business.Extension;
using Belvara.Components;
using System.Collections.Generic;
using System.Linq;

namespace Belvara.Business.Domain
{
    /// <summary>Marker of a collection of domain objects that is written as a whole.</summary>
    public interface IDomainObjectCollection : System.Collections.IEnumerable
    {
    }

    /// <summary>A budget: its entries of twelve monthly values per account (and cost centre).</summary>
    public partial class Budget : List<BudgetEintrag>, IDomainObjectCollection
    {
        public int BudgetID { get; set; }

        public string Bezeichnung { get; set; }

        /// <summary>The entries of the account, whatever their cost centre.</summary>
        public List<BudgetEintrag> GetKontoBudgetEintraege(string kontoID)
        {
            return this.Where(eintrag => eintrag.Konto != null && eintrag.Konto.KontoID == kontoID).ToList();
        }

        /// <summary>The entries booked on the cost centre.</summary>
        public List<BudgetEintrag> GetKostenstelleBudgetEintraege(string kostenstelleID)
        {
            return this.Where(eintrag => eintrag.Kostenstelle != null && eintrag.Kostenstelle.KontoID == kostenstelleID).ToList();
        }

        /// <summary>Keeps only the entries of the cost centre.</summary>
        public void RemoveBudgetEintraegeExceptKostenstelle(string kostenstelleID)
        {
            RemoveAll(eintrag => eintrag.Kostenstelle == null || eintrag.Kostenstelle.KontoID != kostenstelleID);
        }

        /// <summary>Merges the entries of the same account and cost centre into one, adding their monthly values.</summary>
        public void Aggregate()
        {
            var aggregiert = this
                .GroupBy(eintrag => new { KontoID = eintrag.Konto?.KontoID, KostenstelleID = eintrag.Kostenstelle?.KontoID })
                .Select(gruppe => gruppe.Skip(1).Aggregate(gruppe.First().Kopie(), (summe, eintrag) => summe.Addiere(eintrag)))
                .ToList();
            Clear();
            AddRange(aggregiert);
        }
    }

    /// <summary>The budget of one account (and cost centre): a value per calendar month.</summary>
    public partial class BudgetEintrag : AbstractDomainObject
    {
        private readonly decimal[] werte = new decimal[12];

        public Konto Konto { get; set; }

        /// <summary>The cost centre, or null.</summary>
        public Konto Kostenstelle { get; set; }

        public decimal this[Monat monat]
        {
            get { return werte[(int)monat - 1]; }
            set { if (werte[(int)monat - 1] != value) { werte[(int)monat - 1] = value; IsDirty = true; } }
        }

        /// <summary>
        /// The entry with the sign it has on a cost centre: the values of a credit-side account
        /// (e.g. Ertrag) are negated, those of a debit-side account kept.
        /// </summary>
        public BudgetEintrag BudgetEintragVorzeichen()
        {
            var result = Kopie();
            if (Konto != null && Konto.KontoTyp.IstHabenKontoTyp())
            {
                for (int i = 0; i < 12; i++)
                {
                    result.werte[i] = -werte[i];
                }
            }
            return result;
        }

        internal BudgetEintrag Kopie()
        {
            var kopie = new BudgetEintrag { Konto = Konto, Kostenstelle = Kostenstelle };
            werte.CopyTo(kopie.werte, 0);
            return kopie;
        }

        internal BudgetEintrag Addiere(BudgetEintrag other)
        {
            for (int i = 0; i < 12; i++)
            {
                werte[i] += other.werte[i];
            }
            return this;
        }

        public override string LockableObjectId => (Konto?.KontoID ?? string.Empty) + Constants.LockableObjectId_Separator + (Kostenstelle?.KontoID ?? string.Empty);

        public override LockableObjectType LockableObjectType => LockableObjectType.Budget;
    }

    /// <summary>A chart of accounts.</summary>
    public partial class Kontenplan
    {
        public int KontenplanID { get; set; }
    }
}
