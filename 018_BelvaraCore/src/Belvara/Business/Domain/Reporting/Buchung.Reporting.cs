/*
 * Extends the booking with what the reports and the journal reader need. It provides backing
 * fields for bookkeeping metadata, flags derived from positions and numbers, and local-time views
 * of the UTC timestamps. It also offers a two-line view of the booking text, the lead-currency
 * gross amount and the exchange rates. Rows are loaded by setting the column indexer once per
 * stored column. Known names are converted, trimmed or inverted here; all other names go on to the
 * base indexer. The text-line properties read and rewrite the buchungsText field as a whole.
 */
using System;

namespace Belvara.Business.Domain
{
    /// <summary>The booking values the reports read besides the stored amounts.</summary>
    public partial class Buchung
    {
        /// <summary>
        /// These fields are protected and can be reached from subclasses. The string fields start
        /// empty, not null.
        /// </summary>
        protected string benutzername = string.Empty;
        protected int buchungsMaskeTyp;
        protected string code = string.Empty;
        protected int dokumentID;
        protected int geschaeftsfallNummer;
        protected int positionKostenstellenBuchungEinsBasiert;
        protected int positionSteuerBuchungEinsBasiert;
        protected bool istTransitorischeBuchung;
        protected DateTime timestampDatumZeitUTC;
        protected string timestampID = string.Empty;
        protected bool istEntstehungsbuchungGF;
        protected int journalzeilenNummer;
        protected bool istBeimTreuhaender;
        protected int revision;
        protected DateTime revisionTimestampUTC;
        protected int revisionInfoID;
        protected bool istRueckbuchung;
        protected int originObsolete;
        protected bool kontoIstFremdwaehrungsKonto;
        protected DateTime valdate;
        protected DateTime taxdate;
        protected DateTime periodVon;
        protected DateTime periodBis;
        protected int futGFNum;
        protected int periodType;
        protected int roundType;
        protected bool isAntizipative;
        protected bool isRestored;
        protected string res = string.Empty;

        public Beleg Beleg { get; set; }
        public string Benutzername { get { return benutzername; } set { benutzername = value; } }
        public BuchungsMaskeTyp BuchungsMaskeTyp { get { return (BuchungsMaskeTyp)buchungsMaskeTyp; } set { buchungsMaskeTyp = (int)value; } }
        public string Code { get { return code; } set { code = value; } }
        public int DokumentID { get { return dokumentID; } set { dokumentID = value; } }
        public int GeschaeftsfallNummer { get { return geschaeftsfallNummer; } set { geschaeftsfallNummer = value; } }
        public object UnitOfWork { get; set; }

        /// <summary>Position (counted from 1) of the cost-centre booking that belongs to this booking; 0 for none.</summary>
        public int PositionKostenstellenBuchungEinsBasiert { get { return positionKostenstellenBuchungEinsBasiert; } set { positionKostenstellenBuchungEinsBasiert = value; } }

        /// <summary>Position (counted from 1) of the tax booking that belongs to this booking; 0 for none.</summary>
        public int PositionSteuerBuchungEinsBasiert { get { return positionSteuerBuchungEinsBasiert; } set { positionSteuerBuchungEinsBasiert = value; } }

        /// <summary>
        /// Positions count from 1, and 0 or a negative value means there is no linked booking.
        /// </summary>
        public bool HatKostenstellenBuchung { get { return PositionKostenstellenBuchungEinsBasiert > 0; } }
        public bool HatSteuerBuchung { get { return PositionSteuerBuchungEinsBasiert > 0; } }
        /// <summary>
        /// Any non-zero number, negative ones included, counts as a business case.
        /// </summary>
        public bool HatGeschaeftsfall { get { return GeschaeftsfallNummer != 0; } }

        public TransitorischerBuchungsTyp TransitorischerBuchungsTyp { get; set; }
        /// <summary>
        /// The property is true when the flag is set or when the transitory type is anything but
        /// None. Setting it to false therefore has no visible effect while
        /// TransitorischerBuchungsTyp is not None.
        /// </summary>
        public bool IstTransitorischeBuchung { get { return istTransitorischeBuchung || TransitorischerBuchungsTyp != TransitorischerBuchungsTyp.None; } set { istTransitorischeBuchung = value; } }

        public DateTime TimestampDatumZeitUTC { get { return timestampDatumZeitUTC; } set { timestampDatumZeitUTC = value; } }
        public string TimestampID { get { return timestampID; } set { timestampID = value; } }
        public bool IstEntstehungsbuchungGF { get { return istEntstehungsbuchungGF; } set { istEntstehungsbuchungGF = value; } }

        /// <summary>Number of the journal line; 0 while the booking is not journalised.</summary>
        public int JournalzeilenNummer { get { return journalzeilenNummer; } set { journalzeilenNummer = value; } }
        /// <summary>
        /// A booking counts as journalised only once a positive line number has been set.
        /// </summary>
        public bool IstJournalisiert { get { return JournalzeilenNummer > 0; } }
        public bool IstBeimTreuhaender { get { return istBeimTreuhaender; } set { istBeimTreuhaender = value; } }
        public int Revision { get { return revision; } set { revision = value; } }
        public DateTime RevisionTimestampUTC { get { return revisionTimestampUTC; } set { revisionTimestampUTC = value; } }
        public int RevisionInfoID { get { return revisionInfoID; } set { revisionInfoID = value; } }
        public bool IstRueckbuchung { get { return istRueckbuchung; } set { istRueckbuchung = value; } }
        public int OriginObsolete { get { return originObsolete; } set { originObsolete = value; } }

        /// <summary>The booked account is a foreign-currency account.</summary>
        public bool KontoIstFremdwaehrungsKonto { get { return kontoIstFremdwaehrungsKonto; } set { kontoIstFremdwaehrungsKonto = value; } }
        public DateTime Valdate { get { return valdate; } set { valdate = value; } }
        public DateTime Taxdate { get { return taxdate; } set { taxdate = value; } }
        public DateTime PeriodVon { get { return periodVon; } set { periodVon = value; } }
        public DateTime PeriodBis { get { return periodBis; } set { periodBis = value; } }
        public int FutGFNum { get { return futGFNum; } set { futGFNum = value; } }
        public int PeriodType { get { return periodType; } set { periodType = value; } }
        public int RoundType { get { return roundType; } set { roundType = value; } }
        public bool IsAntizipative { get { return isAntizipative; } set { isAntizipative = value; } }
        public bool IsRestored { get { return isRestored; } set { isRestored = value; } }
        public string Res { get { return res; } set { res = value; } }

        /// <summary>The booking date in local time (the stored instant is UTC).</summary>
        public DateTime BuchungsDatum
        {
            // The getter converts the UTC instant to local time and drops the time of day. The
            // setter treats the given value as local, whatever its Kind, and stores it as UTC. For
            // example, at UTC+1, local midnight on the 1st is stored as 23:00 UTC on the previous
            // day and reads back as the 1st.
            get { return BuchungsDatumZeitUTC.ToLocalTime().Date; }
            set { BuchungsDatumZeitUTC = DateTime.SpecifyKind(value, DateTimeKind.Local).ToUniversalTime(); }
        }

        public DateTime BuchungsDatumZeitLocalTime { get { return BuchungsDatumZeitUTC.ToLocalTime(); } }
        public DateTime TimestampDatumLocalTime { get { return TimestampDatumZeitUTC.ToLocalTime(); } }

        /// <summary>User and local time of the last change, as the journal prints them.</summary>
        public string TimestampUserAndDatumLocalTime
        {
            // The "g" format gives the current culture's short date and time. Trim removes the
            // leading blank when Benutzername is empty.
            get { return (Benutzername + " " + TimestampDatumLocalTime.ToString("g")).Trim(); }
        }

        /// <summary>First line of the booking text.</summary>
        public string BuchungsTextZeile1
        {
            get { return Zeile(0); }
            // The whole text is rebuilt from the new first line and the current second line, so
            // any third or later line is dropped.
            set { buchungsText = Zeilen(value, BuchungsTextZeile2); }
        }

        /// <summary>Second line of the booking text; empty for one-line texts.</summary>
        public string BuchungsTextZeile2
        {
            get { return Zeile(1); }
            // The whole text is rebuilt from the current first line and the new second line.
            // Setting this to empty leaves a one-line text.
            set { buchungsText = Zeilen(BuchungsTextZeile1, value); }
        }

        /// <summary>
        /// The lead-currency gross is not kept as a value of its own; it is the sum of net and tax.
        /// </summary>
        public decimal BruttoBetragLeitwaehrung { get { return NettoBetragLeitwaehrung + SteuerBetragLeitwaehrung; } }

        /// <summary>The net amount in the foreign currency, in the ratio of net to gross in the lead currency, not rounded.</summary>
        public decimal NettoBetragFremdwaehrungUngerundet
        {
            // The foreign gross is scaled by the lead currency's ratio of net to gross. For
            // example, a foreign gross of 110, a net of 90.91 and a tax of 9.09 (gross 100) give
            // 110 × 90.91 / 100 = 100.001. When the lead gross is zero, the foreign gross is
            // returned unchanged, which avoids dividing by zero.
            get { return BruttoBetragLeitwaehrung == 0 ? BruttoBetragFremdwaehrung : BruttoBetragFremdwaehrung * NettoBetragLeitwaehrung / BruttoBetragLeitwaehrung; }
        }

        /// <summary>The booking lies on a foreign-currency account.</summary>
        public bool IstFremdwaehrungsBuchung { get { return KontoIstFremdwaehrungsKonto; } }

        /// <summary>The booking carries a foreign-currency amount.</summary>
        public bool IstFremdwaehrungsBuchungBruttoDa { get { return BruttoBetragFremdwaehrung != 0; } }

        /// <summary>The rate of the voucher's foreign-currency booking, which the voucher's other bookings print.</summary>
        public decimal KursFremdwaehrungVonVater { get; set; }

        /// <summary>Lead-currency units per foreign unit of this booking; 0 without a foreign amount.</summary>
        public decimal KursFremdwaehrung
        {
            // For example, a lead gross of 100 and a foreign gross of 110 give 0.90909… A zero
            // foreign amount gives 0 instead of dividing by zero.
            get { return BruttoBetragFremdwaehrung == 0 ? 0 : BruttoBetragLeitwaehrung / BruttoBetragFremdwaehrung; }
        }

        private string Zeile(int index)
        {
            var zeilen = (buchungsText ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            return index < zeilen.Length ? zeilen[index] : string.Empty;
        }

        private static string Zeilen(string zeile1, string zeile2)
        {
            // The line break is left out when the second line is null or empty, so a one-line text
            // never ends with a break.
            return string.IsNullOrEmpty(zeile2) ? zeile1 ?? string.Empty : (zeile1 ?? string.Empty) + "\n" + zeile2;
        }

        /// <summary>The stored columns of the journal as the reports read them.</summary>
        public override object this[string columnName]
        {
            get { return base[columnName]; }
            // The switch compares names case-sensitively, so a name that differs only in case
            // falls through to the base.
            set
            {
                switch (columnName)
                {
                    // Convert.ToInt32 accepts any convertible number or numeric text. A DBNull
                    // value throws here.
                    case "beleg": BelegNummer = Convert.ToInt32(value); break;
                    case "origin": BuchungsUrsprung = (BuchungsUrsprung)Convert.ToInt32(value); break;
                    case "_origin": OriginObsolete = Convert.ToInt32(value); break;
                    // The value must be a non-null string: another type fails the cast, and null
                    // fails at Trim. Trim removes leading and trailing blanks.
                    case "OpId": OpID = ((string)value).Trim(); break;
                    case "index": Position = Convert.ToInt32(value); break;
                    case "konto": KontoID = ((string)value).Trim(); break;
                    // The value is only marked as UTC, not shifted. BuchungsDatum then converts it
                    // to local time.
                    case "date": BuchungsDatumZeitUTC = DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc); break;
                    case "buchtype": BuchungsTyp = (BuchungsTyp)Convert.ToInt32(value); break;
                    // A true flag means the credit side, and false means the debit side.
                    case "fhaben": SollHaben = Convert.ToBoolean(value) ? SollHaben.Haben : SollHaben.Soll; break;
                    case "invisible": IstTransitorischeBuchung = Convert.ToBoolean(value); break;
                    case "isausbuchung": IstRueckbuchung = Convert.ToBoolean(value); break;
                    // The column states the opposite, that the account is not a foreign-currency
                    // account, so the value is inverted.
                    case "bNoFwKonto": KontoIstFremdwaehrungsKonto = !Convert.ToBoolean(value); break;
                    case "gkonto": GegenKontoID = ((string)value).Trim(); break;
                    // The columns amount and tax are the lead-currency net and tax, which
                    // BruttoBetragLeitwaehrung adds together.
                    case "amount": NettoBetragLeitwaehrung = Convert.ToDecimal(value); break;
                    case "tax": SteuerBetragLeitwaehrung = Convert.ToDecimal(value); break;
                    // The column fwamount is the foreign gross, on which KursFremdwaehrung and
                    // NettoBetragFremdwaehrungUngerundet are based.
                    case "fwamount": BruttoBetragFremdwaehrung = Convert.ToDecimal(value); break;
                    case "text": BuchungsText = (string)value; break;
                    case "stampdate": TimestampDatumZeitUTC = DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc); break;
                    case "stampid": TimestampID = Convert.ToString(value); break;
                    case "GFNum": GeschaeftsfallNummer = Convert.ToInt32(value); break;
                    case "taxid": SteuersatzID = ((string)value).Trim(); break;
                    case "kstidx": PositionKostenstellenBuchungEinsBasiert = Convert.ToInt32(value); break;
                    case "code": Code = (string)value; break;
                    case "lastuserchanged": Benutzername = (string)value; break;
                    // Any other column name is passed to the base indexer unchanged.
                    default: base[columnName] = value; break;
                }
            }
        }
    }
}
