using System.Collections.Generic;
using System.Linq;

namespace Belvara.Business.Domain
{
    /// <summary>The rows of a chart of accounts as a tree, and the part (balance sheet or income statement) a report shows.</summary>
    public partial class Kontenplan
    {
        private List<KontenplanEintrag> eintraege = new List<KontenplanEintrag>();

        /// <summary>The rows at the top level (Stufe 1).</summary>
        public List<KontenplanEintrag> Eintraege { get { return eintraege; } }

        public FixpunktTyp FixpunktFilter { get; set; }

        public bool HasBilanzFixpunktEintrag { get { return HatFixpunkt(FixpunktTyp.Bilanz); } }
        public bool HasErfolgsrechnungFixpunktEintrag { get { return HatFixpunkt(FixpunktTyp.Erfolgsrechnung); } }

        /// <summary>All rows in print order.</summary>
        public IEnumerable<KontenplanEintrag> AllNodesUngefiltert
        {
            get { return eintraege.SelectMany(Flach); }
        }

        /// <summary>The rows in print order of the part the fixpoint filter selects: its fixpoint row (the part's title) and the rows up to the next fixpoint.</summary>
        public IEnumerable<KontenplanEintrag> AllNodes
        {
            get
            {
                if (FixpunktFilter == FixpunktTyp.Alle)
                {
                    return AllNodesUngefiltert;
                }
                var teil = AllNodesUngefiltert.SkipWhile(e => !(e.Typ == KontenplanEintragTyp.Fixpunkt && e.FixpunktTyp == FixpunktFilter)).ToList();
                return teil.Take(1).Concat(teil.Skip(1).TakeWhile(e => e.Typ != KontenplanEintragTyp.Fixpunkt));
            }
        }

        /// <summary>The row of the account, or null.</summary>
        public KontenplanEintrag NodeForKonto(Konto konto)
        {
            return AllNodes.FirstOrDefault(e => e.TypIstKontoTyp && e.Konto.KontoID == konto.KontoID);
        }

        private bool HatFixpunkt(FixpunktTyp fixpunktTyp)
        {
            return AllNodesUngefiltert.Any(e => e.Typ == KontenplanEintragTyp.Fixpunkt && e.FixpunktTyp == fixpunktTyp);
        }

        private static IEnumerable<KontenplanEintrag> Flach(KontenplanEintrag eintrag)
        {
            return new[] { eintrag }.Concat(eintrag.Children.SelectMany(Flach));
        }
    }
}
