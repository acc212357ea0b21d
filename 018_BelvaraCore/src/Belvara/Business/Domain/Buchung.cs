using Belvara.Components;
using Belvara.Components.Database;
using System;
using System.Collections.Generic;

namespace Belvara.Business.Domain
{
    /// <summary>One booking line of a voucher (Beleg).</summary>
    public partial class Buchung : AbstractDatabaseDomainObject
    {
        public Buchung() : this(new string[0])
        {
        }

        public Buchung(string[] columnList) : base(columnList)
        {
            KontoID = string.Empty;
            OpID = string.Empty;
            SteuersatzID = string.Empty;
            BuchungsText = string.Empty;
        }

        public int BelegNummer { get; set; }
        public int Position { get; set; }
        public DateTime BuchungsDatumZeitUTC { get; set; }
        public string KontoID { get; set; }
        public SollHaben SollHaben { get; set; }

        public bool IstHabenBuchung
        {
            get { return SollHaben == SollHaben.Haben; }
        }

        public BuchungsTyp BuchungsTyp { get; set; }
        public BuchungsUrsprung BuchungsUrsprung { get; set; }
        public string BuchungsText { get; set; }
        public decimal NettoBetragLeitwaehrung { get; set; }
        public decimal SteuerBetragLeitwaehrung { get; set; }
        public decimal BruttoBetragFremdwaehrung { get; set; }
        public string SteuersatzID { get; set; }
        public int MwstFixierNummer { get; set; }

        /// <summary>Open-item link: the booking belongs to the open item OpID of personal account PkID.</summary>
        public bool IstOPBuchung { get; set; }
        public string OpID { get; set; }
        public int PkID { get; set; }

        /// <summary>The booking that created its open item (the invoice), not a payment of it.</summary>
        public bool IstEntstehungsbuchungOP { get; set; }

        public override string LockableObjectId => BelegNummer.ToString() + Constants.LockableObjectId_Separator + Position.ToString();

        public override LockableObjectType LockableObjectType => LockableObjectType.Buchung;
    }

    /// <summary>A list of bookings.</summary>
    public class Buchungen : List<Buchung>
    {
        public Buchungen()
        {
        }

        public Buchungen(IEnumerable<Buchung> buchungen) : base(buchungen)
        {
        }
    }

    /// <summary>A voucher: the bookings entered together under one voucher number.</summary>
    public class Beleg
    {
        public Beleg()
        {
            Buchungen = new Buchungen();
            BelegGruppe = string.Empty;
        }

        public int BelegNummer { get; set; }
        public string BelegGruppe { get; set; }
        public DateTime BuchungsDatum { get; set; }
        public BuchungsUrsprung BuchungsUrsprung { get; set; }
        public Buchungen Buchungen { get; set; }

        public int AnzahlBuchungen
        {
            get { return Buchungen.Count; }
        }
    }
}
