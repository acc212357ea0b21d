using Belvara.Business.Extension;
using Belvara.Components;
using Belvara.Components.Database;

namespace Belvara.Business.Domain
{
    /// <summary>An account or cost centre of the chart of accounts.</summary>
    public partial class Konto : AbstractDatabaseDomainObject
    {
        public Konto() : this(new string[0])
        {
        }

        public Konto(string[] columnList) : base(columnList)
        {
            KontoID = string.Empty;
            FremdwaehrungKuerzel = string.Empty;
        }

        public string KontoID { get; set; }

        public string Bezeichnung { get; set; }

        public KontoTyp KontoTyp { get; set; }

        /// <summary>The tax rate that bookings on the account carry by default; empty for none.</summary>
        public string SteuersatzID { get; set; }

        /// <summary>True for accounts whose balance lies on the credit side (see KontoTyp).</summary>
        public bool IstHabenKonto
        {
            get { return KontoTyp.IstHabenKontoTyp(); }
        }

        public bool IstFremdwaehrungsKonto
        {
            get { return !string.IsNullOrEmpty(FremdwaehrungKuerzel); }
        }

        /// <summary>Currency code of a foreign-currency account; empty for the lead currency.</summary>
        public string FremdwaehrungKuerzel { get; set; }

        public override string LockableObjectId => KontoID;

        public override LockableObjectType LockableObjectType => LockableObjectType.Konto;
    }
}
