/*
 * Holds the per-rate totals that MwstRechner adds up, keyed by tax rate ID. It has booked and
 * recalculated net and tax amounts, plus SteuerBetragLeitwaehrungBerechnetEmwst, which is filled
 * in afterwards from the summed booked net.
 */
namespace Belvara.Business.Steuer
{
    public class MwstRechnerResultat
    {
        public string SteuersatzID
        {
            get;
            set;
        } = string.Empty;

        public decimal NettoBetragLeitwaehrung
        {
            get;
            set;
        }

        public decimal NettoBetragLeitwaehrungBerechnet
        {
            get;
            set;
        }

        public decimal SteuerBetragLeitwaehrung
        {
            get;
            set;
        }

        public decimal SteuerBetragLeitwaehrungBerechnet
        {
            get;
            set;
        }

        public decimal SteuerBetragLeitwaehrungBerechnetEmwst
        {
            get;
            set;
        }
    }
}
