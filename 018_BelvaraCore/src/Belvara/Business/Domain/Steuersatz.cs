using Belvara.Components;
using Belvara.Components.Database;
using System.Collections.Generic;

namespace Belvara.Business.Domain
{
    /// <summary>A VAT rate with its flat rate, optional quota and booking text template.</summary>
    public class Steuersatz : AbstractDatabaseDomainObject
    {
        public Steuersatz() : this(new string[0])
        {
        }

        public Steuersatz(string[] columnList) : base(columnList)
        {
            SteuersatzID = string.Empty;
            Buchungstext = string.Empty;
        }

        public string SteuersatzID { get; set; }

        /// <summary>The rate as a factor, e.g. 0.081 for 8.1 %.</summary>
        public decimal SteuersatzFaktor { get; set; }

        /// <summary>The flat rate (Saldo-/Pauschalsteuersatz) as a factor.</summary>
        public decimal PauschalSteuersatzFaktor { get; set; }

        /// <summary>Share of the tax that is deductible, as a factor; used only when HatQuote is set.</summary>
        public decimal QuoteFaktor { get; set; }
        public bool HatQuote { get; set; }

        /// <summary>True when amounts entered with this rate are net amounts, false for gross amounts.</summary>
        public bool EingabewertIstNettobetrag { get; set; }

        /// <summary>Template of the tax booking text (placeholders $0 to $4, \n).</summary>
        public string Buchungstext { get; set; }

        public Konto SteuerKonto { get; set; }

        public override string LockableObjectId => SteuersatzID;

        public override LockableObjectType LockableObjectType => LockableObjectType.Steuersatz;
    }

    public class Steuersaetze : List<Steuersatz>
    {
    }
}
