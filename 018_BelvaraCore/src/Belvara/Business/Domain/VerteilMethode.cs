using System;

namespace Belvara.Business.Domain
{
    /// <summary>
    /// A distribution rule of a posting method. Rules of one priority sort by their distribution
    /// type: fixed amounts first, then percentages and shares, the rest last.
    /// </summary>
    public abstract class VerteilMethode : IComparable<VerteilMethode>, IComparable
    {
        public int Prioritaet { get; set; }

        public BuchungsmethodeVerteilmethodeTyp BuchungsmethodeVerteilmethodeTyp { get; set; }

        /// <summary>The rule's value: amount, percentage or share.</summary>
        public decimal Basiswert { get; set; }

        public int CompareTo(VerteilMethode other)
        {
            return BuchungsmethodeVerteilmethodeTyp.CompareTo(other.BuchungsmethodeVerteilmethodeTyp);
        }

        int IComparable.CompareTo(object obj)
        {
            return CompareTo((VerteilMethode)obj);
        }
    }

    /// <summary>A rule of an internally managed posting method: it distributes onto an account of the mandate.</summary>
    public class VerteilMethodeIntern : VerteilMethode
    {
        public string KontoID { get; set; }
    }

    /// <summary>A rule of an externally managed posting method.</summary>
    public class VerteilMethodeExtern : VerteilMethode
    {
    }
}
