/*
 * Forms a VAT file reference as one string: the client UID, then the period's start date and its
 * end date, each written as yyyyMMdd and separated by single spaces. ToString returns that string
 * unchanged.
 */
using Belvara.Components.Business;
using Belvara.Components.DatumZeit;

namespace Belvara.Business.Steuer
{
    public class MwstAktenzeichen
    {
        #region Constructor

        public MwstAktenzeichen(UnternehmensIdentifikationsNummer UID, DateRange abrechnungsperiode)
        {
            Aktenzeichen = string.Format("{0} {1} {2}", UID.UID, abrechnungsperiode.VonDatum.ToString(DatumsFormat), abrechnungsperiode.BisDatum.ToString(DatumsFormat));
        }

        #endregion

        #region Public members

        public string Aktenzeichen { get; private set; }

        public override string ToString()
        {
            return Aktenzeichen;
        }

        #endregion

        #region Private members

        private static readonly string DatumsFormat = "yyyyMMdd";

        #endregion
    }
}
