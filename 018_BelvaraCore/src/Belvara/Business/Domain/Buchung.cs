/*
 * Models a voucher and its booking lines. Buchung keeps each value in a protected field behind a
 * plain property whose setter does no dirty tracking, and it can be filled from a data row of
 * given columns; the protected istSollBuchung flag maps onto the SollHaben side. Buchungen is a
 * list of bookings, and Beleg groups the bookings entered under one voucher number together with
 * their group, date and origin. For locking, a booking is identified by voucher number and
 * position.
 */
using Belvara.Components;
using Belvara.Components.Database;
using System;
using System.Collections.Generic;

namespace Belvara.Business.Domain
{
    /// <summary>One booking line of a voucher (Beleg). The values are kept in protected fields, which derived bookings of the reports fill.</summary>
    public partial class Buchung : AbstractDatabaseDomainObject
    {
        protected int belegNummer;
        protected int position;
        protected string belegGruppe = string.Empty;
        protected DateTime buchungsDatumZeitUTC;
        protected string kontoID = string.Empty;
        protected string gegenKontoID = string.Empty;
        protected SollHaben sollHaben;
        protected BuchungsTyp buchungsTyp;
        protected BuchungsUrsprung buchungsUrsprung;
        protected string buchungsText = string.Empty;
        protected decimal nettoBetragLeitwaehrung;
        protected decimal steuerBetragLeitwaehrung;
        protected decimal bruttoBetragFremdwaehrung;
        protected string steuersatzID = string.Empty;
        protected int mwstFixierNummer;
        protected string opID = string.Empty;
        protected int pkID;
        protected bool istEntstehungsbuchungOP;

        /// <summary>
        /// A booking built this way has an empty column list.
        /// </summary>
        public Buchung() : this(new string[0])
        {
        }

        public Buchung(string[] columnList) : base(columnList)
        {
        }

        /// <summary>A booking read from a row with the given columns.</summary>
        public Buchung(string[] columnList, System.Data.DataRow dataRow) : base(columnList)
        {
            // DomainObjectUtility copies the row's values in according to the given column list.
            DomainObjectUtility.ReadFromDataRow(dataRow, this);
        }

        public int BelegNummer { get { return belegNummer; } set { belegNummer = value; } }
        public int Position { get { return position; } set { position = value; } }
        public string BelegGruppe { get { return belegGruppe; } set { belegGruppe = value; } }
        public DateTime BuchungsDatumZeitUTC { get { return buchungsDatumZeitUTC; } set { buchungsDatumZeitUTC = value; } }
        public string KontoID { get { return kontoID; } set { kontoID = value; } }

        /// <summary>The account on the other side of the voucher.</summary>
        public string GegenKontoID { get { return gegenKontoID; } set { gegenKontoID = value; } }

        public SollHaben SollHaben { get { return sollHaben; } set { sollHaben = value; } }

        public bool IstHabenBuchung
        {
            get { return SollHaben == SollHaben.Haben; }
        }

        public bool IstSollBuchung
        {
            get { return SollHaben == SollHaben.Soll; }
        }

        /// <summary>Sets the side as a flag, as derived bookings copy it.</summary>
        protected bool istSollBuchung
        {
            get { return IstSollBuchung; }
            // true gives Soll and false gives Haben, so a derived booking that copies a flag
            // always ends on one of these two sides.
            set { sollHaben = value ? SollHaben.Soll : SollHaben.Haben; }
        }

        public BuchungsTyp BuchungsTyp { get { return buchungsTyp; } set { buchungsTyp = value; } }
        public BuchungsUrsprung BuchungsUrsprung { get { return buchungsUrsprung; } set { buchungsUrsprung = value; } }
        public string BuchungsText { get { return buchungsText; } set { buchungsText = value; } }
        public decimal NettoBetragLeitwaehrung { get { return nettoBetragLeitwaehrung; } set { nettoBetragLeitwaehrung = value; } }
        public decimal SteuerBetragLeitwaehrung { get { return steuerBetragLeitwaehrung; } set { steuerBetragLeitwaehrung = value; } }
        public decimal BruttoBetragFremdwaehrung { get { return bruttoBetragFremdwaehrung; } set { bruttoBetragFremdwaehrung = value; } }
        public string SteuersatzID { get { return steuersatzID; } set { steuersatzID = value; } }
        public int MwstFixierNummer { get { return mwstFixierNummer; } set { mwstFixierNummer = value; } }

        /// <summary>Open-item link: the booking belongs to the open item OpID of personal account PkID.</summary>
        public bool IstOPBuchung { get; set; }
        /// <summary>
        /// OpID and PkID together name the open item; IstOPBuchung is an auto-property and is not
        /// among the protected fields that derived bookings fill.
        /// </summary>
        public string OpID { get { return opID; } set { opID = value; } }
        public int PkID { get { return pkID; } set { pkID = value; } }

        /// <summary>The booking that created its open item (the invoice), not a payment of it.</summary>
        public bool IstEntstehungsbuchungOP { get { return istEntstehungsbuchungOP; } set { istEntstehungsbuchungOP = value; } }

        /// <summary>
        /// Voucher 1005, position 3 gives "1005", then the separator, then "3", so each line of a
        /// voucher locks separately.
        /// </summary>
        public override string LockableObjectId => BelegNummer.ToString() + Constants.LockableObjectId_Separator + Position.ToString();

        public override LockableObjectType LockableObjectType => LockableObjectType.Buchung;
    }

    /// <summary>A list of bookings.</summary>
    public class Buchungen : List<Buchung>
    {
        public Buchungen()
        {
        }

        /// <summary>
        /// Copies the references of the given bookings into the new list; later changes to the
        /// source sequence do not affect it.
        /// </summary>
        public Buchungen(IEnumerable<Buchung> buchungen) : base(buchungen)
        {
        }
    }

    /// <summary>A voucher: the bookings entered together under one voucher number.</summary>
    public partial class Beleg
    {
        public Beleg()
        {
            // Starting with an empty list and an empty group lets AnzahlBuchungen return 0 on a
            // new voucher instead of failing on a null list.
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
            // Counts whatever list Buchungen holds at the time, so replacing the list through its
            // setter changes the count.
            get { return Buchungen.Count; }
        }
    }
}
